using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Packages.UI
{
    /// <summary>
    /// The explicit-table-name editor in a dialog. The editor works on its own copy; after OK the
    /// callers copy TableNames back into the collection they handed in.
    /// </summary>
    public class EditExplicitTableNameCollectionDialog : Form
    {
        private IContainer components;
        private EditExplicitTableNameCollectionControl tableNamesControl;
        private Panel buttonPanel;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Callers read TableNames after OK; the collection passed in is not written to here.
        /// </summary>
        public EditExplicitTableNameCollectionDialog(ExplicitTableNameCollection tableNames)
        {
            InitializeComponent();

            if (!DesignMode)
            {
                // Settings are restored only at run time; the designer never reaches this.
                FormSettings.Instance.RestoreState(this, false);
                // Per the class summary, the control edits its own copy, so Cancel leaves the
                // caller's collection as it was.
                tableNamesControl.TableNames = tableNames;
            }
        }

        /// <summary>
        /// The edited copy of the table names.
        /// </summary>
        public ExplicitTableNameCollection TableNames
        {
            get { return tableNamesControl.TableNames; }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!DesignMode)
            {
                // State is saved however the dialog closes, Cancel included.
                FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableNamesControl = new EditExplicitTableNameCollectionControl();
            this.buttonPanel = new Panel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // tableNamesControl
            //
            this.tableNamesControl.Dock = DockStyle.Fill;
            this.tableNamesControl.Name = "tableNamesControl";
            this.tableNamesControl.TabIndex = 0;
            //
            // buttonPanel
            //
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(504, 39);
            this.buttonPanel.TabIndex = 1;
            //
            // okButton
            //
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(340, 8);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "&OK";
            //
            // cancelButton
            //
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(421, 8);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "&Cancel";
            //
            // EditExplicitTableNameCollectionDialog
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(504, 360);
            this.Controls.Add(this.tableNamesControl);
            this.Controls.Add(this.buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 300);
            this.Name = "EditExplicitTableNameCollectionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Explicit Table Names";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
