using System;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.ConnectionProperties;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks where result rows are exported to: the server and login (ConnectionProperties), the
	/// table to create (TableName) and whether an existing table of that name is dropped first
	/// (DropTable).
	/// </summary>
	public class ExportToTableDialog : Form
	{
		private const string WindowsAuthentication = "Windows Authentication";
		private const string SqlServerAuthentication = "SQL Server Authentication";

		private TextBox serverTextBox;
		private ComboBox authenticationComboBox;
		private TextBox userTextBox;
		private TextBox passwordTextBox;
		private TextBox databaseTextBox;
		private TextBox tableTextBox;
		private CheckBox dropTableCheckBox;
		private Button okButton;
		private Button cancelButton;

		public ExportToTableDialog()
		{
			serverTextBox = new TextBox();
			authenticationComboBox = new ComboBox();
			userTextBox = new TextBox();
			passwordTextBox = new TextBox();
			databaseTextBox = new TextBox();
			tableTextBox = new TextBox();
			dropTableCheckBox = new CheckBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			// y is the top of the next row; each AddRow moves it down 28, so after six rows y is
			// 12 + 6 * 28 = 180.
			int y = 12;
			AddRow("&Server:", serverTextBox, ref y);
			authenticationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			authenticationComboBox.Items.AddRange(new object[] { WindowsAuthentication, SqlServerAuthentication });
			authenticationComboBox.SelectedIndex = 0;
			// The handler is attached after SelectedIndex is set, so it does not run at that
			// point; UpdateCredentialFields is called below instead.
			authenticationComboBox.SelectedIndexChanged += new EventHandler(authenticationComboBox_SelectedIndexChanged);
			AddRow("&Authentication:", authenticationComboBox, ref y);
			AddRow("&Login:", userTextBox, ref y);
			passwordTextBox.UseSystemPasswordChar = true;
			AddRow("&Password:", passwordTextBox, ref y);
			AddRow("&Database:", databaseTextBox, ref y);
			AddRow("&Table:", tableTextBox, ref y);

			dropTableCheckBox.Text = "D&rop the table first if it exists";
			dropTableCheckBox.Location = new Point(120, y);
			dropTableCheckBox.Size = new Size(250, 20);
			Controls.Add(dropTableCheckBox);
			// The buttons go at 180 + 32 = 212, and the client height is 212 + 35 = 247.
			y += 32;

			okButton.Text = "OK";
			okButton.Location = new Point(214, y);
			okButton.Size = new Size(75, 23);
			// OK sets no DialogResult of its own; okButton_Click sets it only once the server and
			// table are filled in.
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(295, y);
			cancelButton.Size = new Size(75, 23);
			Controls.Add(okButton);
			Controls.Add(cancelButton);

			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(382, y + 35);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Export to Table";
			UpdateCredentialFields();
			ResumeLayout(false);
		}

		/// <summary>The connection to the server and database the table is created in.</summary>
		public SqlConnectionProperties ConnectionProperties
		{
			get
			{
				SqlConnectionProperties properties = new SqlConnectionProperties();
				properties.DataSource = serverTextBox.Text.Trim();
				// The login and password are passed only for SQL Server Authentication; text left
				// in those fields is ignored otherwise.
				properties.IntegratedSecurity = !IsSqlServerAuthentication;
				if (IsSqlServerAuthentication)
				{
					properties.UserID = userTextBox.Text;
					properties.Password = passwordTextBox.Text;
				}
				// An empty database field leaves InitialCatalog unset.
				if (databaseTextBox.Text.Trim().Length > 0)
				{
					properties.InitialCatalog = databaseTextBox.Text.Trim();
				}
				return properties;
			}
		}

		public bool DropTable
		{
			get { return dropTableCheckBox.Checked; }
		}

		public string TableName
		{
			get { return tableTextBox.Text.Trim(); }
			set { tableTextBox.Text = value; }
		}

		private bool IsSqlServerAuthentication
		{
			// The constant is compared with the selected item, so no selection gives false.
			get { return SqlServerAuthentication.Equals(authenticationComboBox.SelectedItem); }
		}

		private void AddRow(string caption, Control control, ref int y)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new Point(12, y + 3);
			label.Size = new Size(105, 20);
			control.Location = new Point(120, y);
			control.Size = new Size(250, 20);
			Controls.Add(label);
			Controls.Add(control);
			y += 28;
		}

		private void UpdateCredentialFields()
		{
			userTextBox.Enabled = IsSqlServerAuthentication;
			passwordTextBox.Enabled = IsSqlServerAuthentication;
		}

		private void authenticationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateCredentialFields();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (serverTextBox.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Enter the server to export to.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				serverTextBox.Focus();
				return;
			}
			if (TableName.Length == 0)
			{
				MessageBox.Show(this, "Enter the name of the table to export to.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				tableTextBox.Focus();
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
