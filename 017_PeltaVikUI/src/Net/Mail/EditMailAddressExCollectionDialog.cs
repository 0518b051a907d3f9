using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PeltaVik.Net.Mail;
using PeltaVik.UI.FormExs;

namespace PeltaVik.UI.Net.Mail
{
	/// <summary>
	/// Edits a list of mail addresses, one a line. The collection handed in is only read; after OK
	/// the callers copy MailAddresses back into it.
	/// </summary>
	public class EditMailAddressExCollectionDialog : Form
	{
		private IContainer components;
		private Label addressesLabel;
		private TextBox addressesText;
		private Panel buttonPanel;
		private Button okButton;
		private Button cancelButton;

		public EditMailAddressExCollectionDialog(MailAddressExCollection addresses)
		{
			InitializeComponent();

			// Settings are restored only outside the designer, and they are saved under the same
			// condition in OnClosing.
			if (!DesignMode)
			{
				FormSettings.Instance.RestoreState(this, false);

				// Each address is followed by a line break, so the text ends in an empty line.
				// MailAddresses drops that line as blank.
				StringBuilder lines = new StringBuilder();
				if (addresses != null)
				{
					foreach (MailAddressEx address in addresses)
						lines.AppendLine(address.Address);
				}
				addressesText.Text = lines.ToString();
			}
		}

		/// <summary>
		/// The addresses as edited: one for each line that is not blank, trimmed.
		/// </summary>
		public MailAddressExCollection MailAddresses
		{
			get
			{
				MailAddressExCollection addresses = new MailAddressExCollection();
				foreach (string line in addressesText.Lines)
				{
					string address = line.Trim();
					if (address.Length > 0)
						addresses.Add(new MailAddressEx(address));
				}
				return addresses;
			}
		}

		/// <summary>
		/// OK is refused while a line is not a valid mail address.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (DialogResult.OK == DialogResult)
			{
				// The getter builds new MailAddressEx objects from the text on every read. The
				// check runs on these objects, not on the collection handed in.
				foreach (MailAddressEx address in MailAddresses)
				{
					try
					{
						// The result is discarded. Only the FormatException matters here.
						address.ToMailAddress();
					}
					catch (FormatException)
					{
						MessageBox.Show(this, string.Format("'{0}' is not a valid mail address.", address.Address), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.Cancel = true;
						// Only the first invalid line is reported. Returning here skips SaveState
						// and base.OnClosing while the dialog stays open.
						return;
					}
				}
			}

			if (!DesignMode)
			{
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
			this.addressesLabel = new Label();
			this.addressesText = new TextBox();
			this.buttonPanel = new Panel();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// addressesLabel
			//
			this.addressesLabel.Dock = DockStyle.Top;
			this.addressesLabel.Name = "addressesLabel";
			this.addressesLabel.Padding = new Padding(4, 4, 4, 0);
			this.addressesLabel.Size = new Size(384, 24);
			this.addressesLabel.TabIndex = 0;
			this.addressesLabel.Text = "&Mail addresses (one a line):";
			//
			// addressesText
			//
			this.addressesText.AcceptsReturn = true;
			this.addressesText.Dock = DockStyle.Fill;
			this.addressesText.Multiline = true;
			this.addressesText.Name = "addressesText";
			this.addressesText.ScrollBars = ScrollBars.Vertical;
			this.addressesText.TabIndex = 1;
			//
			// buttonPanel
			//
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = DockStyle.Bottom;
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new Size(384, 39);
			this.buttonPanel.TabIndex = 2;
			//
			// okButton
			//
			this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(220, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "&OK";
			//
			// cancelButton
			//
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(301, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "&Cancel";
			//
			// EditMailAddressExCollectionDialog
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(384, 300);
			this.Controls.Add(this.addressesText);
			this.Controls.Add(this.addressesLabel);
			this.Controls.Add(this.buttonPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(300, 200);
			this.Name = "EditMailAddressExCollectionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Mail Addresses";
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
