using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// The environment-variable editor in a dialog. The editor works on its own copy; after OK the
    /// callers copy Variables back into the collection they handed in.
    /// </summary>
    public class EditEnvironmentVariableCollectionDialog : Form
    {
        private IContainer components;
        private EditEnvironmentVariableCollectionControl variablesControl;
        private Panel buttonPanel;
        private Button okButton;
        private Button cancelButton;

        public EditEnvironmentVariableCollectionDialog(EnvironmentVariableCollection variables)
        {
            InitializeComponent();

            // Settings and the collection are only touched at run time, never while the designer
            // builds the form.
            if (!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);
                // Callers read the edited values back through Variables, and only after OK.
                variablesControl.Variables = variables;
            }
        }

        /// <summary>
        /// The edited copy of the variables.
        /// </summary>
        public EnvironmentVariableCollection Variables
        {
            get { return variablesControl.Variables; }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!DesignMode)
            {
                // The size and position are saved on every close, OK or Cancel, so the next dialog
                // opens as this one was left.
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
            this.variablesControl = new EditEnvironmentVariableCollectionControl();
            this.buttonPanel = new Panel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // variablesControl
            //
            this.variablesControl.Dock = DockStyle.Fill;
            this.variablesControl.Name = "variablesControl";
            this.variablesControl.TabIndex = 0;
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
            // EditEnvironmentVariableCollectionDialog
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(504, 360);
            this.Controls.Add(this.variablesControl);
            this.Controls.Add(this.buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 300);
            this.Name = "EditEnvironmentVariableCollectionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Environment Variables";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
