/*
 * Wraps an SMO user-defined aggregate as a browser node that can be dropped, reports its return
 * type, and fills child folders with its parameters and return value. PopulateFolder and
 * RefreshFolder each run the base behavior first. They then act only when LockConnection returns
 * true, and they release the lock in a finally block so an SMO call that throws cannot leave it
 * held. The folder's ChildSourceType decides which children are produced, so one aggregate can
 * feed a parameters-only folder, a return-value-only folder, or a combined ParameterBase folder.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik;
using PeltaVik.ComponentModel;
using PeltaVik.IO;
using PeltaVik.ObjectBrowser;
using PeltaVik.ServiceProcess;
using PeltaVik.UI;
using System.Drawing.Design;
using PeltaVik.Data;
using System.Xml;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.Runtime.Remoting;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;


namespace PeltaVik.ObjectBrowser.MsSql
{
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(UITypeEditor))]
    [System.ComponentModel.Description("")]

    public class Aggregate :
        MsSqlSchemaSource
    {
        /// <summary>
        /// The SMO aggregate goes to the base class and is also kept here, so the
        /// aggregate-specific members below can reach its Parameters and DataType.
        /// </summary>
        public Aggregate(global::Microsoft.SqlServer.Management.Smo.UserDefinedAggregate smoAggregate)
            : base(smoAggregate)
        {
            SMOAggregate = smoAggregate;
        }

        /// <summary>
        /// Drops the aggregate on the server through SMO. With no SMO object nothing happens, and a
        /// failure inside Drop is not caught here.
        /// </summary>
        public override void Delete()
        {
            if (this.SMOAggregate != null)
            {
                this.SMOAggregate.Drop();
            }
        }
        
        public override void PopulateFolder(SourceFolderBase folder)
        {
            base.PopulateFolder(folder);

            if (this.SMOAggregate != null)
            {
                // When the lock is not obtained, the folder keeps only what the base call added,
                // and no unlock is attempted.
                if (LockConnection() == true)
                {
                    try
                    {
                        bool populateParameters = false;
                        bool populateResultSets = false;

                        // A folder typed to ParameterBase sets both flags and so gets both kinds
                        // of child. Any other child type sets neither flag, and the method adds
                        // nothing.
                        if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.AggregateParameter))
                        {
                            populateParameters = true;
                        } 
                        else if (folder.ChildSourceType == typeof(MsSql.AggregateReturnValue))
                        {
                            populateResultSets = true;
                        }
                        else if (folder.ChildSourceType == typeof(ParameterBase))
                        {
                            populateParameters = true;
                            populateResultSets = true;
                        }

                        if (populateParameters == true)
                        {
                            // Parameters get SortOrder 1, 2, 3 and so on, in the order SMO
                            // enumerates them. For an aggregate with two parameters the folder
                            // receives orders 1 and 2, and the return value, whose SortOrder is
                            // fixed at int.MaxValue, sorts after them.
                            int sortOrder = 1;

                            foreach (global::Microsoft.SqlServer.Management.Smo.UserDefinedAggregateParameter parameter in SMOAggregate.Parameters)
                            {
                                AggregateParameter parameterItem = new AggregateParameter(parameter);
                                parameterItem.SortOrder = sortOrder++;

                                folder.Items.Add(parameterItem);
                            }
                        }

                        if (populateResultSets == true)
                        {
                            // Reading DataType can raise SmoException. The exception is swallowed
                            // so the parameter rows already added stay, and the folder simply has
                            // no return-value row.
                            try
                            {
                                AggregateReturnValue returnValue = new AggregateReturnValue(SMOAggregate.DataType);
                                folder.Items.Add(returnValue);
                            }
                            catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                            {
                            }
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }
        
        public override void RefreshFolder(SourceFolderBase folder)
        {
            base.RefreshFolder(folder);

            if (this.SMOAggregate != null)
            {
                if (LockConnection() == true)
                {
                    try
                    {
                        // Only folders that hold parameters trigger a refresh, because the return
                        // value comes from DataType and has no collection to reload. Passing true
                        // asks SMO to refresh the child objects as well.
                        if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.AggregateParameter) || folder.ChildSourceType == typeof(ParameterBase))
                        {
                            //Parameters
                            SMOAggregate.Parameters.Refresh(true);
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base refresh, then reloads the Parameters collection so a later PopulateFolder
        /// enumerates the current server state.
        /// </summary>
        public override void RefreshSMOObject()
        {
            base.RefreshSMOObject();

            if (this.SMOAggregate != null)
            {
                this.SMOAggregate.Parameters.Refresh();
            }
        }

        [Browsable(false)]
        public override bool CanDelete
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gives the bare SMO type name. It returns "unknown" when there is no SMO object or when
        /// SMO throws SmoException.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Return Data Type")]
        public virtual string ReturnDataType
        {
            get
            {
                try
                {
                    if (this.SMOAggregate != null)
                    {
                        return this.SMOAggregate.DataType.Name;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return "unknown";
            }
        }


        /// <summary>
        /// Set once in the constructor. It is hidden from the property grid and skipped by XML
        /// serialization because it is a live server object.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual global::Microsoft.SqlServer.Management.Smo.UserDefinedAggregate SMOAggregate
        {
            get;
        }
    }
}
