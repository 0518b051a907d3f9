/*
 * Hooks five static GlobalModifyComponent events so that editing one of these component values
 * opens a matching Windows Forms dialog. Each handler casts e.Value to the type it expects and
 * does nothing when the cast fails. On an OK result it writes the dialog's result back into the
 * existing object. On any other result it leaves the object unchanged. RegisterEventHandlers must
 * run before these events are raised, or no dialog appears.
 */
using System;

namespace PeltaVik.Combine
{
    class GlobalModifyComponentEventHandlers
    {
        /// <summary>
        /// The events are reached through type names, so one subscription here covers every
        /// instance of each type.
        /// </summary>
        public static void RegisterEventHandlers()
        {
            Data.SqlClient.SqlCollation.GlobalModifyComponent += new EventHandler<ComponentModel.ModifyComponentEventArgs>(SqlCollation_GlobalModifyComponent);
            Net.Mail.MailAddressExCollection.GlobalModifyComponent += new EventHandler<ComponentModel.ModifyComponentEventArgs>(MailAddressExCollection_GlobalModifyComponent);
            Containers.EnvironmentVariableCollection.GlobalModifyComponent += new EventHandler<ComponentModel.ModifyComponentEventArgs>(EnvironmentVariables_GlobalModifyComponent);
            // A static event on a generic class exists separately for each closed type. This
            // handler only sees properties built from SqlConnectionStringBuilder and
            // SqlConnectionProperties.
            ConnectionProperties.ConnectionProperties<System.Data.SqlClient.SqlConnectionStringBuilder, ConnectionProperties.SqlConnectionProperties>.GlobalModifyComponent += new EventHandler<ComponentModel.ModifyComponentEventArgs>(ConnectionProperties_GlobalModifyComponent);
            Packages.ExplicitTableNameCollection.GlobalModifyComponent += new EventHandler<ComponentModel.ModifyComponentEventArgs>(ExplicitTableNames_GlobalModifyComponent);
        }

        static void SqlCollation_GlobalModifyComponent(object sender, ComponentModel.ModifyComponentEventArgs e)
        {
            Data.SqlClient.SqlCollation sqlCollation;
            // A null value, or one of another type, makes the cast yield null, so the handler
            // returns without showing a dialog.
            if (null != (sqlCollation = e.Value as Data.SqlClient.SqlCollation))
            {
                UI.Data.SqlClient.SelectCollationDialog dialog = new UI.Data.SqlClient.SelectCollationDialog(sqlCollation.Name);
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    Packages.PackableSqlScript packableSqlScript;
                    // When the owning instance is a PackableSqlScript, the chosen collation goes
                    // to its SaveResultsCollationText and the collation object itself keeps its
                    // old Name. For any other owner, the Name is overwritten.
                    if (null != (packableSqlScript = e.Instance as Packages.PackableSqlScript))
                    {
                        packableSqlScript.SaveResultsCollationText = dialog.Collation;
                    }
                    else
                    {
                        sqlCollation.Name = dialog.Collation;
                    }
                }
            }
        }

        static void MailAddressExCollection_GlobalModifyComponent(object sender, ComponentModel.ModifyComponentEventArgs e)
        {
            Net.Mail.MailAddressExCollection collection;
            if (null != (collection = e.Value as Net.Mail.MailAddressExCollection))
            {
                PeltaVik.UI.Net.Mail.EditMailAddressExCollectionDialog dialog = new UI.Net.Mail.EditMailAddressExCollectionDialog(collection);
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    // InitializeFrom refills the same collection object, so holders of a reference
                    // to it see the edited addresses.
                    collection.InitializeFrom(dialog.MailAddresses);
                }
            }
        }
        static void EnvironmentVariables_GlobalModifyComponent(object sender, ComponentModel.ModifyComponentEventArgs e)
        {
            Containers.EnvironmentVariableCollection variables;
            if (null != (variables = e.Value as Containers.EnvironmentVariableCollection))
            {
                PeltaVik.Containers.UI.EditEnvironmentVariableCollectionDialog dialog = new Containers.UI.EditEnvironmentVariableCollectionDialog(variables);
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    // As with mail addresses, the existing collection is refilled rather than
                    // replaced.
                    variables.InitializeFrom(dialog.Variables);
                }
            }
        }
        static void ConnectionProperties_GlobalModifyComponent(object sender, ComponentModel.ModifyComponentEventArgs e)
        {
            ConnectionProperties.SqlConnectionProperties source;
            if (null != (source = e.Value as ConnectionProperties.SqlConnectionProperties))
            {
                // The dialog works on a clone, so cancelling leaves source untouched.
                PeltaVik.UI.ConnectionPropertiesDialog<ConnectionProperties.SqlConnectionProperties> dialog = new UI.ConnectionPropertiesDialog<ConnectionProperties.SqlConnectionProperties>(source.Clone());
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    // Only the connection string is copied back. Other changes made on the clone
                    // are discarded.
                    source.ConnectionString = dialog.ConnectionProperties.ConnectionString;
                }
            }
        }
        static void ExplicitTableNames_GlobalModifyComponent(object sender, ComponentModel.ModifyComponentEventArgs e)
        {
            Packages.ExplicitTableNameCollection names;
            if (null != (names = e.Value as Packages.ExplicitTableNameCollection))
            {
                PeltaVik.Packages.UI.EditExplicitTableNameCollectionDialog dialog = new Packages.UI.EditExplicitTableNameCollectionDialog(names);
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    // The edited names are loaded into the existing collection only on OK.
                    names.InitializeFrom(dialog.TableNames);
                }
            }
        }
    }
}
