namespace PeltaVik.Combine
{
	partial class PackageSettingsChangeHistoryControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Label serverLabel;
		private System.Windows.Forms.Button findServersButton;
		private System.Windows.Forms.Label databaseLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor serverCombo;
		private System.Windows.Forms.ComboBox databaseCombo;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.Label loginNameLabel;
		private System.Windows.Forms.TextBox passwordTextBox;
		private System.Windows.Forms.TextBox loginNameTextBox;
		private System.Windows.Forms.Label authTypeLabel;
		private System.Windows.Forms.ComboBox authTypeComboBox;
		private System.Windows.Forms.Button testConnectButton;
		private System.Windows.Forms.CheckBox saveDetailsCheck;
		private System.Windows.Forms.Label ultraLabel2;
		private System.Windows.Forms.Label ultraLabel4;
		private System.Windows.Forms.CheckBox testConnectivityCheck;
		private System.Windows.Forms.Button resetButton;
		private System.Windows.Forms.Button advancedButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox compressDataCheck;
		private System.Windows.Forms.Label label1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance serverAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance itemAppearance = new Infragistics.Win.Appearance();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.advancedButton = new System.Windows.Forms.Button();
			this.resetButton = new System.Windows.Forms.Button();
			this.testConnectButton = new System.Windows.Forms.Button();
			this.serverLabel = new System.Windows.Forms.Label();
			this.findServersButton = new System.Windows.Forms.Button();
			this.databaseLabel = new System.Windows.Forms.Label();
			this.serverCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.databaseCombo = new System.Windows.Forms.ComboBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.loginNameLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.loginNameTextBox = new System.Windows.Forms.TextBox();
			this.authTypeLabel = new System.Windows.Forms.Label();
			this.authTypeComboBox = new System.Windows.Forms.ComboBox();
			this.saveDetailsCheck = new System.Windows.Forms.CheckBox();
			this.ultraLabel2 = new System.Windows.Forms.Label();
			this.ultraLabel4 = new System.Windows.Forms.Label();
			this.testConnectivityCheck = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.compressDataCheck = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.serverCombo)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox.Controls.Add(this.advancedButton);
			this.groupBox.Controls.Add(this.resetButton);
			this.groupBox.Controls.Add(this.testConnectButton);
			this.groupBox.Controls.Add(this.serverLabel);
			this.groupBox.Controls.Add(this.findServersButton);
			this.groupBox.Controls.Add(this.databaseLabel);
			this.groupBox.Controls.Add(this.serverCombo);
			this.groupBox.Controls.Add(this.databaseCombo);
			this.groupBox.Controls.Add(this.passwordLabel);
			this.groupBox.Controls.Add(this.loginNameLabel);
			this.groupBox.Controls.Add(this.passwordTextBox);
			this.groupBox.Controls.Add(this.loginNameTextBox);
			this.groupBox.Controls.Add(this.authTypeLabel);
			this.groupBox.Controls.Add(this.authTypeComboBox);
			this.groupBox.Location = new System.Drawing.Point(3, 3);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(491, 195);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Change History Repository Database";
			// 
			// advancedButton
			// 
			this.advancedButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.advancedButton.Location = new System.Drawing.Point(410, 166);
			this.advancedButton.Name = "advancedButton";
			this.advancedButton.Size = new System.Drawing.Size(75, 23);
			this.advancedButton.TabIndex = 15;
			this.advancedButton.Text = "Advanced";
			this.advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
			// 
			// resetButton
			// 
			this.resetButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.resetButton.Location = new System.Drawing.Point(118, 166);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new System.Drawing.Size(70, 23);
			this.resetButton.TabIndex = 14;
			this.resetButton.Text = "Reset";
			this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
			// 
			// testConnectButton
			// 
			this.testConnectButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.testConnectButton.Location = new System.Drawing.Point(6, 166);
			this.testConnectButton.Name = "testConnectButton";
			this.testConnectButton.Size = new System.Drawing.Size(106, 23);
			this.testConnectButton.TabIndex = 13;
			this.testConnectButton.Text = "Test Connection";
			this.testConnectButton.Click += new System.EventHandler(this.testConnectButton_Click);
			// 
			// serverLabel
			// 
			this.serverLabel.AutoSize = true;
			this.serverLabel.Location = new System.Drawing.Point(6, 24);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.Size = new System.Drawing.Size(41, 13);
			this.serverLabel.TabIndex = 1;
			this.serverLabel.Text = "&Server:";
			this.serverLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// findServersButton
			// 
			this.findServersButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.findServersButton.Image = PeltaVik.Combine.Properties.Resources.magnifyingGlass;
			this.findServersButton.Location = new System.Drawing.Point(461, 19);
			this.findServersButton.Name = "findServersButton";
			this.findServersButton.Size = new System.Drawing.Size(24, 22);
			this.findServersButton.TabIndex = 3;
			this.findServersButton.Click += new System.EventHandler(this.findServersButton_Click);
			// 
			// databaseLabel
			// 
			this.databaseLabel.AutoSize = true;
			this.databaseLabel.Location = new System.Drawing.Point(6, 142);
			this.databaseLabel.Name = "databaseLabel";
			this.databaseLabel.Size = new System.Drawing.Size(56, 13);
			this.databaseLabel.TabIndex = 11;
			this.databaseLabel.Text = "&Database:";
			this.databaseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// serverCombo
			// 
			this.serverCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			serverAppearance.Image = PeltaVik.Combine.Properties.Resources.databaseServer;
			this.serverCombo.Appearance = serverAppearance;
			itemAppearance.Image = PeltaVik.Combine.Properties.Resources.databaseServer;
			this.serverCombo.ItemAppearance = itemAppearance;
			this.serverCombo.Location = new System.Drawing.Point(90, 19);
			this.serverCombo.MaxMRUItems = 10;
			this.serverCombo.Name = "serverCombo";
			this.serverCombo.Size = new System.Drawing.Size(365, 22);
			this.serverCombo.TabIndex = 2;
			this.serverCombo.ValueChanged += new System.EventHandler(this.serverCombo_ValueChanged);
			// 
			// databaseCombo
			// 
			this.databaseCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.databaseCombo.Location = new System.Drawing.Point(90, 137);
			this.databaseCombo.Name = "databaseCombo";
			this.databaseCombo.Size = new System.Drawing.Size(395, 21);
			this.databaseCombo.TabIndex = 12;
			this.databaseCombo.DropDown += new System.EventHandler(this.databaseCombo_DropDown);
			this.databaseCombo.TextChanged += new System.EventHandler(this.databaseCombo_TextChanged);
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(6, 110);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(56, 13);
			this.passwordLabel.TabIndex = 9;
			this.passwordLabel.Text = "&Password:";
			this.passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// loginNameLabel
			// 
			this.loginNameLabel.AutoSize = true;
			this.loginNameLabel.Location = new System.Drawing.Point(6, 86);
			this.loginNameLabel.Name = "loginNameLabel";
			this.loginNameLabel.Size = new System.Drawing.Size(67, 13);
			this.loginNameLabel.TabIndex = 7;
			this.loginNameLabel.Text = "&Login Name:";
			this.loginNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.passwordTextBox.Location = new System.Drawing.Point(90, 107);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(395, 20);
			this.passwordTextBox.TabIndex = 10;
			this.passwordTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
			// 
			// loginNameTextBox
			// 
			this.loginNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.loginNameTextBox.Location = new System.Drawing.Point(90, 83);
			this.loginNameTextBox.Name = "loginNameTextBox";
			this.loginNameTextBox.Size = new System.Drawing.Size(395, 20);
			this.loginNameTextBox.TabIndex = 8;
			this.loginNameTextBox.TextChanged += new System.EventHandler(this.loginNameTextBox_TextChanged);
			// 
			// authTypeLabel
			// 
			this.authTypeLabel.AutoSize = true;
			this.authTypeLabel.Location = new System.Drawing.Point(6, 54);
			this.authTypeLabel.Name = "authTypeLabel";
			this.authTypeLabel.Size = new System.Drawing.Size(78, 13);
			this.authTypeLabel.TabIndex = 4;
			this.authTypeLabel.Text = "&Authentication:";
			this.authTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// authTypeComboBox
			// 
			this.authTypeComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.authTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.authTypeComboBox.Items.AddRange(new object[] {
			"Windows",
			"SQL Server"});
			this.authTypeComboBox.Location = new System.Drawing.Point(90, 51);
			this.authTypeComboBox.Name = "authTypeComboBox";
			this.authTypeComboBox.Size = new System.Drawing.Size(395, 21);
			this.authTypeComboBox.TabIndex = 5;
			this.authTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.authTypeComboBox_SelectedIndexChanged);
			// 
			// saveDetailsCheck
			// 
			this.saveDetailsCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.saveDetailsCheck.AutoSize = true;
			this.saveDetailsCheck.Location = new System.Drawing.Point(6, 19);
			this.saveDetailsCheck.Name = "saveDetailsCheck";
			this.saveDetailsCheck.Size = new System.Drawing.Size(239, 17);
			this.saveDetailsCheck.TabIndex = 1;
			this.saveDetailsCheck.Text = "Store Extended Package Deployment Details";
			this.saveDetailsCheck.CheckedChanged += new System.EventHandler(this.saveDetailsCheck_CheckedChanged);
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ultraLabel2.Location = new System.Drawing.Point(6, 39);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(479, 35);
			this.ultraLabel2.TabIndex = 2;
			this.ultraLabel2.Text = "This option indicates whether package deployment details should be saved to the Change History Repository. When disabled, only general package delpoyment information will be saved.";
			// 
			// ultraLabel4
			// 
			this.ultraLabel4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ultraLabel4.Location = new System.Drawing.Point(6, 39);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(479, 31);
			this.ultraLabel4.TabIndex = 4;
			this.ultraLabel4.Text = "This option indicates whether Combine should test the connectivity to the Change History repository before executing a package.";
			// 
			// testConnectivityCheck
			// 
			this.testConnectivityCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.testConnectivityCheck.AutoSize = true;
			this.testConnectivityCheck.Location = new System.Drawing.Point(6, 19);
			this.testConnectivityCheck.Name = "testConnectivityCheck";
			this.testConnectivityCheck.Size = new System.Drawing.Size(295, 17);
			this.testConnectivityCheck.TabIndex = 3;
			this.testConnectivityCheck.Text = "Test Connectivity to Change History Repository database";
			this.testConnectivityCheck.CheckedChanged += new System.EventHandler(this.testConnectivityCheck_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox1.Controls.Add(this.saveDetailsCheck);
			this.groupBox1.Controls.Add(this.ultraLabel2);
			this.groupBox1.Location = new System.Drawing.Point(3, 204);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(491, 77);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox2.Controls.Add(this.testConnectivityCheck);
			this.groupBox2.Controls.Add(this.ultraLabel4);
			this.groupBox2.Location = new System.Drawing.Point(3, 283);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(491, 77);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox3.Controls.Add(this.compressDataCheck);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Location = new System.Drawing.Point(3, 362);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(491, 81);
			this.groupBox3.TabIndex = 7;
			this.groupBox3.TabStop = false;
			// 
			// compressDataCheck
			// 
			this.compressDataCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.compressDataCheck.AutoSize = true;
			this.compressDataCheck.Location = new System.Drawing.Point(6, 19);
			this.compressDataCheck.Name = "compressDataCheck";
			this.compressDataCheck.Size = new System.Drawing.Size(360, 17);
			this.compressDataCheck.TabIndex = 3;
			this.compressDataCheck.Text = "Compress package results data in Change History Repository database";
			this.compressDataCheck.CheckedChanged += new System.EventHandler(this.compressDataCheck_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label1.Location = new System.Drawing.Point(6, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(479, 35);
			this.label1.TabIndex = 4;
			this.label1.Text = "This option indicates whether Combine should compress package result data when saving to the Change History repository.";
			// 
			// PackageSettingsChangeHistoryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.groupBox1);
			this.Name = "PackageSettingsChangeHistoryControl";
			this.Size = new System.Drawing.Size(497, 449);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.serverCombo)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
