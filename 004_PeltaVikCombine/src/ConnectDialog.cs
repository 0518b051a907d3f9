namespace PeltaVik.Combine
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using PeltaVik.ConnectionProperties;

	/// <summary>
	/// Asks for the connection to a SQL Server: the server, and Windows authentication or a SQL
	/// Server login with its password. OK hands the result on as ConnectionProperties. Opened with
	/// existing properties (a server that needs its password), it shows them and takes the
	/// password.
	/// </summary>
	public class ConnectDialog : Form
	{
		private SqlConnectionProperties connectionProperties;

		private Label serverLabel;
		private TextBox serverText;
		private Label authenticationLabel;
		private ComboBox authenticationCombo;
		private Label loginLabel;
		private TextBox loginText;
		private Label passwordLabel;
		private TextBox passwordText;
		private Button okButton;
		private Button cancelButton;

		public ConnectDialog()
			: this(new SqlConnectionProperties { IntegratedSecurity = true })
		{
		}

		public ConnectDialog(SqlConnectionProperties connectionProperties)
		{
			InitializeComponent();
			// A script window not yet connected has no properties: a new connection is asked for.
			this.connectionProperties = (null != connectionProperties) ? connectionProperties.Clone() : new SqlConnectionProperties { IntegratedSecurity = true };
			this.serverText.Text = this.connectionProperties.DataSource;
			// Index 0 is Windows Authentication and 1 is SQL Server Authentication, the order of
			// the items in InitializeComponent. SqlServerAuthentication relies on the same order.
			this.authenticationCombo.SelectedIndex = this.connectionProperties.IntegratedSecurity ? 0 : 1;
			this.loginText.Text = this.connectionProperties.UserID;
			this.UpdateControls();
		}

		/// <summary>
		/// The connection the user asked for; set when the dialog closes with OK.
		/// </summary>
		public SqlConnectionProperties ConnectionProperties
		{
			get { return this.connectionProperties; }
		}

		private bool SqlServerAuthentication
		{
			get { return 1 == this.authenticationCombo.SelectedIndex; }
		}

		private void UpdateControls()
		{
			this.loginText.Enabled = this.SqlServerAuthentication;
			this.passwordText.Enabled = this.SqlServerAuthentication;
			// Connect needs a non-blank server and, with SQL Server authentication, a non-blank
			// login. The password may be empty and does not change this, so its box has no change
			// handler.
			this.okButton.Enabled = this.serverText.Text.Trim().Length > 0
				&& (!this.SqlServerAuthentication || this.loginText.Text.Trim().Length > 0);
		}

		private void control_Changed(object sender, EventArgs e)
		{
			this.UpdateControls();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			this.connectionProperties.DataSource = this.serverText.Text.Trim();
			this.connectionProperties.IntegratedSecurity = !this.SqlServerAuthentication;
			// With Windows authentication, the UserID and Password already held are left as they
			// were.
			if (this.SqlServerAuthentication)
			{
				this.connectionProperties.UserID = this.loginText.Text.Trim();
				// The password is taken exactly as typed, spaces included, unlike the server and
				// login.
				this.connectionProperties.Password = this.passwordText.Text;
			}
		}

		private void InitializeComponent()
		{
			this.serverLabel = new Label();
			this.serverText = new TextBox();
			this.authenticationLabel = new Label();
			this.authenticationCombo = new ComboBox();
			this.loginLabel = new Label();
			this.loginText = new TextBox();
			this.passwordLabel = new Label();
			this.passwordText = new TextBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			//
			// serverLabel
			//
			this.serverLabel.AutoSize = true;
			this.serverLabel.Location = new Point(12, 15);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.TabIndex = 0;
			this.serverLabel.Text = "&Server name:";
			//
			// serverText
			//
			this.serverText.Location = new Point(120, 12);
			this.serverText.Name = "serverText";
			this.serverText.Size = new Size(232, 20);
			this.serverText.TabIndex = 1;
			this.serverText.TextChanged += new EventHandler(this.control_Changed);
			//
			// authenticationLabel
			//
			this.authenticationLabel.AutoSize = true;
			this.authenticationLabel.Location = new Point(12, 42);
			this.authenticationLabel.Name = "authenticationLabel";
			this.authenticationLabel.TabIndex = 2;
			this.authenticationLabel.Text = "&Authentication:";
			//
			// authenticationCombo
			//
			this.authenticationCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.authenticationCombo.Items.AddRange(new object[] { "Windows Authentication", "SQL Server Authentication" });
			this.authenticationCombo.Location = new Point(120, 39);
			this.authenticationCombo.Name = "authenticationCombo";
			this.authenticationCombo.Size = new Size(232, 21);
			this.authenticationCombo.TabIndex = 3;
			this.authenticationCombo.SelectedIndexChanged += new EventHandler(this.control_Changed);
			//
			// loginLabel
			//
			this.loginLabel.AutoSize = true;
			this.loginLabel.Location = new Point(28, 69);
			this.loginLabel.Name = "loginLabel";
			this.loginLabel.TabIndex = 4;
			this.loginLabel.Text = "&Login:";
			//
			// loginText
			//
			this.loginText.Location = new Point(136, 66);
			this.loginText.Name = "loginText";
			this.loginText.Size = new Size(216, 20);
			this.loginText.TabIndex = 5;
			this.loginText.TextChanged += new EventHandler(this.control_Changed);
			//
			// passwordLabel
			//
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new Point(28, 96);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.TabIndex = 6;
			this.passwordLabel.Text = "&Password:";
			//
			// passwordText
			//
			this.passwordText.Location = new Point(136, 93);
			this.passwordText.Name = "passwordText";
			this.passwordText.Size = new Size(216, 20);
			this.passwordText.TabIndex = 7;
			this.passwordText.UseSystemPasswordChar = true;
			//
			// okButton
			//
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(196, 128);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 8;
			this.okButton.Text = "Connect";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(277, 128);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 9;
			this.cancelButton.Text = "Cancel";
			//
			// ConnectDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(364, 163);
			this.Controls.Add(this.serverLabel);
			this.Controls.Add(this.serverText);
			this.Controls.Add(this.authenticationLabel);
			this.Controls.Add(this.authenticationCombo);
			this.Controls.Add(this.loginLabel);
			this.Controls.Add(this.loginText);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.passwordText);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Connect to Server";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
