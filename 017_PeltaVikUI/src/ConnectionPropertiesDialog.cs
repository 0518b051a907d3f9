using System;
using System.Data.Common;
using System.Windows.Forms;
using PeltaVik.ConnectionProperties;

namespace PeltaVik.UI
{
    /// <summary>
    /// Edits every keyword of a connection's connection string builder in a property grid. The
    /// callers hand in a clone and read it back through ConnectionProperties after OK.
    /// </summary>
    public class ConnectionPropertiesDialog<T> : Form
        where T : IConnectionProperties<DbConnectionStringBuilder>
    {
        private PropertyGridEx propertyGrid;
        private Button okButton;
        private Button cancelButton;
        private Panel buttonPanel;

        public ConnectionPropertiesDialog(T connectionProperties)
        {
            // The argument is checked before any control is created.
            if (null == connectionProperties)
            {
                throw new ArgumentNullException("connectionProperties");
            }

            InitializeComponent();

            // The grid edits the builder in place, so changes stay in this object even when the
            // dialog is cancelled.
            ConnectionProperties = connectionProperties;

            // The builder holds all the keywords; its browsable properties are the advanced
            // connection settings, grouped by category.
            propertyGrid.SelectedObject = connectionProperties.ConnectionStringBuilder;
        }

        public T ConnectionProperties
        {
            get;
            private set;
        }

        /// <summary>
        /// The buttons are anchored right: 311 + 75 = 386 in the 394-wide panel leaves an 8 px
        /// margin, which holds as the form widens.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyGrid = new PropertyGridEx();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.buttonPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // propertyGrid
            //
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            //
            // okButton
            //
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(230, 8);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            //
            // cancelButton
            //
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(311, 8);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            //
            // buttonPanel
            //
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(394, 39);
            this.buttonPanel.TabIndex = 1;
            //
            // ConnectionPropertiesDialog
            //
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(394, 440);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "ConnectionPropertiesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Connection Properties";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
