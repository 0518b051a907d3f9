using System;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks for the name and description of a new server group in the object browser. OK is
	/// enabled once a name is entered.
	/// </summary>
	public class NewServerGroupDialog : Form
	{
		private TextBox nameText;
		private TextBox descriptionText;
		private Button okButton;
		private Button cancelButton;

		public NewServerGroupDialog()
		{
			InitializeComponent();
			// Runs once here so that OK starts disabled while the name box is still empty.
			UpdateControls();
		}

		/// <summary>
		/// The name entered, without leading and trailing blanks.
		/// </summary>
		public string FolderName
		{
			get { return nameText.Text.Trim(); }
		}

		public string FolderDescription
		{
			get { return descriptionText.Text; }
		}

		private void UpdateControls()
		{
			// A name made only of blanks counts as empty, because FolderName trims before the
			// length test.
			okButton.Enabled = 0 != FolderName.Length;
		}

		private void InitializeComponent()
		{
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

			nameText = new TextBox { Name = "nameText", Dock = DockStyle.Fill };
			descriptionText = new TextBox { Name = "descriptionText", Dock = DockStyle.Fill, Multiline = true, Height = 60 };
			table.Controls.Add(new Label { Text = "&Name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
			table.Controls.Add(nameText, 1, 0);
			table.Controls.Add(new Label { Text = "&Description:", AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top }, 0, 1);
			table.Controls.Add(descriptionText, 1, 1);

			okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK };
			cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			table.Controls.Add(buttons, 0, 2);
			table.SetColumnSpan(buttons, 2);

			nameText.TextChanged += delegate { UpdateControls(); };

			Text = "New Server Group";
			Name = "NewServerGroupDialog";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(360, 150);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.Add(table);
		}
	}
}
