using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PeltaVik.ConnectionProperties;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks for several servers to register at once, one name a line, all with the same
	/// credentials. OK hands back one connection per server in ConnectionPropertiesCollection.
	/// </summary>
	public class MultiConnectDialog : Form
	{
		/// <summary>
		/// These are indexes into authenticationCombo's items, so they must follow the order of the
		/// AddRange in InitializeComponent.
		/// </summary>
		private const int WindowsAuthentication = 0;
		private const int SqlServerAuthentication = 1;

		private readonly List<SqlConnectionProperties> connectionPropertiesCollection = new List<SqlConnectionProperties>();

		private TextBox serversText;
		private ComboBox authenticationCombo;
		private TextBox loginText;
		private TextBox passwordText;
		private Button okButton;
		private Button cancelButton;

		public MultiConnectDialog()
		{
			InitializeComponent();
			authenticationCombo.SelectedIndex = WindowsAuthentication;
			UpdateControls();
		}

		/// <summary>
		/// One connection for each server name entered, in the order entered; blank lines are
		/// skipped. Filled when OK is clicked.
		/// </summary>
		public List<SqlConnectionProperties> ConnectionPropertiesCollection
		{
			get { return connectionPropertiesCollection; }
		}

		/// <summary>
		/// This is rebuilt from the text box on every read. Lines are trimmed, blank ones dropped
		/// and duplicates kept, so " a \n\n b " gives ["a", "b"].
		/// </summary>
		private List<string> ServerNames
		{
			get
			{
				List<string> names = new List<string>();
				foreach (string line in serversText.Lines)
				{
					string name = line.Trim();
					if (0 != name.Length)
					{
						names.Add(name);
					}
				}
				return names;
			}
		}

		private void UpdateControls()
		{
			bool sqlServerAuthentication = (SqlServerAuthentication == authenticationCombo.SelectedIndex);
			loginText.Enabled = sqlServerAuthentication;
			passwordText.Enabled = sqlServerAuthentication;
			// OK needs at least one server name and, under SQL Server authentication, a non-blank
			// login. An empty password is allowed.
			okButton.Enabled = 0 != ServerNames.Count && (!sqlServerAuthentication || 0 != loginText.Text.Trim().Length);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Cleared first, so the collection only ever holds the servers of the latest click.
			connectionPropertiesCollection.Clear();
			bool integratedSecurity = (WindowsAuthentication == authenticationCombo.SelectedIndex);
			foreach (string name in ServerNames)
			{
				SqlConnectionProperties cp = new SqlConnectionProperties { DataSource = name, IntegratedSecurity = integratedSecurity };
				if (!integratedSecurity)
				{
					// The login is trimmed, but the password is kept exactly as typed.
					cp.UserID = loginText.Text.Trim();
					cp.Password = passwordText.Text;
				}
				connectionPropertiesCollection.Add(cp);
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(8) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

			serversText = new TextBox { Name = "serversText", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 100, AcceptsReturn = true };
			authenticationCombo = new ComboBox { Name = "authenticationCombo", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
			authenticationCombo.Items.AddRange(new object[] { "Windows Authentication", "SQL Server Authentication" });
			loginText = new TextBox { Name = "loginText", Dock = DockStyle.Fill };
			passwordText = new TextBox { Name = "passwordText", Dock = DockStyle.Fill, UseSystemPasswordChar = true };

			table.Controls.Add(new Label { Text = "&Servers (one a line):", AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top }, 0, 0);
			table.Controls.Add(serversText, 1, 0);
			table.Controls.Add(new Label { Text = "&Authentication:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
			table.Controls.Add(authenticationCombo, 1, 1);
			table.Controls.Add(new Label { Text = "&Login:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
			table.Controls.Add(loginText, 1, 2);
			table.Controls.Add(new Label { Text = "&Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
			table.Controls.Add(passwordText, 1, 3);

			okButton = new Button { Name = "okButton", Text = "&Register" };
			cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			table.Controls.Add(buttons, 0, 4);
			table.SetColumnSpan(buttons, 2);

			serversText.TextChanged += delegate { UpdateControls(); };
			loginText.TextChanged += delegate { UpdateControls(); };
			authenticationCombo.SelectedIndexChanged += delegate { UpdateControls(); };
			okButton.Click += okButton_Click;

			Text = "Register Servers";
			Name = "MultiConnectDialog";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(420, 260);
			CancelButton = cancelButton;
			Controls.Add(table);
		}
	}
}
