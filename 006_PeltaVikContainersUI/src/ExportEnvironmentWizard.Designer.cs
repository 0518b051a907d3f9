namespace PeltaVik.Containers.UI
{
    partial class ExportEnvironmentWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.Wizard.WindowsClassicWizardRenderer windowsClassicWizardRenderer1 = new ActiproSoftware.Wizard.WindowsClassicWizardRenderer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportEnvironmentWizard));
            Infragistics.Win.UltraWinTree.Override ultraTree1_Override = new Infragistics.Win.UltraWinTree.Override();
            ContainerTreeExSortComparer ultraTree1_SortComparator = new ContainerTreeExSortComparer();
            Infragistics.Win.UltraWinEditors.EditorButton fileNameCombo_FileBrowseButton = new Infragistics.Win.UltraWinEditors.EditorButton("fileBrowse");
            this.wizard1 = new ActiproSoftware.Wizard.Wizard();
            this.welcomeWizardPage = new ActiproSoftware.Wizard.WizardWelcomePage();
            this.doNotShowCheck = new System.Windows.Forms.CheckBox();
            this.welcomePageLabel = new System.Windows.Forms.Label();
            this.welcomePageDescription = new System.Windows.Forms.Label();
            this.selectEnvironmentWizardPage = new ActiproSoftware.Wizard.WizardPage();
            this.ultraTree1 = new PeltaVik.Containers.UI.ContainerTreeEx();
            this.selectFileWizardPage = new ActiproSoftware.Wizard.WizardPage();
            this.selectFilePageLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordCheck = new System.Windows.Forms.CheckBox();
            this.fileNameCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.reviewWizardPage = new ActiproSoftware.Wizard.WizardWelcomePage();
            this.settingsTextBox = new System.Windows.Forms.RichTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.wizard1)).BeginInit();
            this.welcomeWizardPage.SuspendLayout();
            this.selectEnvironmentWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.selectFileWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileNameCombo)).BeginInit();
            this.reviewWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizard1.FormAcceptButton = ActiproSoftware.Wizard.WizardAcceptButtonDefault.Finish;
            this.wizard1.FormCancelButton = ActiproSoftware.Wizard.WizardCancelButtonDefault.Cancel;
            this.wizard1.Location = new System.Drawing.Point(0, 0);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new ActiproSoftware.Wizard.WizardPage[] {
            this.welcomeWizardPage,
            this.selectEnvironmentWizardPage,
            this.selectFileWizardPage,
            this.reviewWizardPage});
            this.wizard1.Renderer = windowsClassicWizardRenderer1;
            this.wizard1.Size = new System.Drawing.Size(536, 405);
            this.wizard1.TabIndex = 0;
            this.wizard1.Text = "wizard1";
            this.wizard1.CancelButtonClick += new System.EventHandler(this.wizard1_CancelButtonClick);
            this.wizard1.FinishButtonClick += new System.EventHandler(this.wizard1_FinishButtonClick);
            this.wizard1.HelpButtonClick += new System.EventHandler(this.welcomeWizardPage_HelpButtonClick);
            this.wizard1.SelectionChanging += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.wizard1_SelectionChanging);
            // 
            // welcomeWizardPage
            // 
            this.welcomeWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.welcomeWizardPage.BackColor = System.Drawing.SystemColors.Window;
            this.welcomeWizardPage.BackgroundFill = new ActiproSoftware.Drawing.SolidColorBackgroundFill(System.Drawing.Color.White);
            this.welcomeWizardPage.Controls.Add(this.doNotShowCheck);
            this.welcomeWizardPage.Controls.Add(this.welcomePageLabel);
            this.welcomeWizardPage.Controls.Add(this.welcomePageDescription);
            this.welcomeWizardPage.IsInteriorPage = false;
            this.welcomeWizardPage.Location = new System.Drawing.Point(0, 0);
            this.welcomeWizardPage.Name = "welcomeWizardPage";
            this.welcomeWizardPage.PageCaption = "";
            this.welcomeWizardPage.PageDescription = "";
            this.welcomeWizardPage.Size = new System.Drawing.Size(536, 366);
            this.welcomeWizardPage.TabIndex = 0;
            this.welcomeWizardPage.WatermarkImage = ((System.Drawing.Image)(resources.GetObject("welcomeWizardPage.WatermarkImage")));
            this.welcomeWizardPage.HelpButtonClick += new System.EventHandler(this.welcomeWizardPage_HelpButtonClick);
            this.welcomeWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.welcomeWizardPage_NextButtonClick);
            // 
            // doNotShowCheck
            // 
            this.doNotShowCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.doNotShowCheck.Location = new System.Drawing.Point(184, 335);
            this.doNotShowCheck.Name = "doNotShowCheck";
            this.doNotShowCheck.Size = new System.Drawing.Size(280, 20);
            this.doNotShowCheck.TabIndex = 2;
            this.doNotShowCheck.Text = "Do not show welcome page next time";
            // 
            // welcomePageLabel
            // 
            this.welcomePageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.welcomePageLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomePageLabel.Location = new System.Drawing.Point(176, 13);
            this.welcomePageLabel.Name = "welcomePageLabel";
            this.welcomePageLabel.Size = new System.Drawing.Size(309, 55);
            this.welcomePageLabel.TabIndex = 0;
            this.welcomePageLabel.Text = "Welcome to the Export Environment Wizard";
            // 
            // welcomePageDescription
            // 
            this.welcomePageDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.welcomePageDescription.Location = new System.Drawing.Point(178, 69);
            this.welcomePageDescription.Name = "welcomePageDescription";
            this.welcomePageDescription.Size = new System.Drawing.Size(316, 227);
            this.welcomePageDescription.TabIndex = 3;
            this.welcomePageDescription.Text = resources.GetString("welcomePageDescription.Text");
            // 
            // selectEnvironmentWizardPage
            // 
            this.selectEnvironmentWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectEnvironmentWizardPage.Controls.Add(this.ultraTree1);
            this.selectEnvironmentWizardPage.InteriorPageHeaderImage = ((System.Drawing.Image)(resources.GetObject("selectEnvironmentWizardPage.InteriorPageHeaderImage")));
            this.selectEnvironmentWizardPage.Location = new System.Drawing.Point(16, 76);
            this.selectEnvironmentWizardPage.Name = "selectEnvironmentWizardPage";
            this.selectEnvironmentWizardPage.PageCaption = "Select Environment(s) to Export";
            this.selectEnvironmentWizardPage.PageDescription = "Please select one or more Environments to export.";
            this.selectEnvironmentWizardPage.PageTitleBarText = "Select Environment(s) to Export";
            this.selectEnvironmentWizardPage.Size = new System.Drawing.Size(504, 274);
            this.selectEnvironmentWizardPage.TabIndex = 1;
            this.selectEnvironmentWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.selectEnvironmentWizardPage_NextButtonClick);
            // 
            // ultraTree1
            // 
            this.ultraTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraTree1.ImageSetName = "ContainerTreeEx";
            this.ultraTree1.Location = new System.Drawing.Point(16, 0);
            this.ultraTree1.Name = "ultraTree1";
            ultraTree1_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ultraTree1_Override.SortComparer = ultraTree1_SortComparator;
            this.ultraTree1.Override = ultraTree1_Override;
            this.ultraTree1.SettingsKey = "";
            this.ultraTree1.Size = new System.Drawing.Size(472, 256);
            this.ultraTree1.SkipReload = false;
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.TopNodeKey = "";
            this.ultraTree1.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree1_AfterCheck);
            // 
            // selectFileWizardPage
            // 
            this.selectFileWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFileWizardPage.Controls.Add(this.selectFilePageLabel);
            this.selectFileWizardPage.Controls.Add(this.passwordTextBox);
            this.selectFileWizardPage.Controls.Add(this.passwordLabel);
            this.selectFileWizardPage.Controls.Add(this.passwordCheck);
            this.selectFileWizardPage.Controls.Add(this.fileNameCombo);
            this.selectFileWizardPage.Controls.Add(this.fileNameLabel);
            this.selectFileWizardPage.InteriorPageHeaderImage = ((System.Drawing.Image)(resources.GetObject("selectFileWizardPage.InteriorPageHeaderImage")));
            this.selectFileWizardPage.Location = new System.Drawing.Point(16, 76);
            this.selectFileWizardPage.Name = "selectFileWizardPage";
            this.selectFileWizardPage.PageCaption = "Select a File";
            this.selectFileWizardPage.PageDescription = "Please select a destination file and whether the Environments should be password p" +
                "rotected.";
            this.selectFileWizardPage.PageTitleBarText = "Select a File";
            this.selectFileWizardPage.Size = new System.Drawing.Size(504, 274);
            this.selectFileWizardPage.TabIndex = 2;
            this.selectFileWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.selectFileWizardPage_NextButtonClick);
            // 
            // selectFilePageLabel
            // 
            this.selectFilePageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFilePageLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectFilePageLabel.Location = new System.Drawing.Point(32, 250);
            this.selectFilePageLabel.Name = "selectFilePageLabel";
            this.selectFilePageLabel.Size = new System.Drawing.Size(351, 24);
            this.selectFilePageLabel.TabIndex = 5;
            this.selectFilePageLabel.Text = "NOTE: Credentials will be saved in clear text if not password protected.";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordTextBox.Enabled = false;
            this.passwordTextBox.Location = new System.Drawing.Point(96, 109);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(239, 20);
            this.passwordTextBox.TabIndex = 4;
            this.passwordTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
            // 
            // passwordLabel
            // 
            this.passwordLabel.Enabled = false;
            this.passwordLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordLabel.Location = new System.Drawing.Point(32, 112);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(58, 17);
            this.passwordLabel.TabIndex = 3;
            this.passwordLabel.Text = "&Password:";
            // 
            // passwordCheck
            // 
            this.passwordCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordCheck.Location = new System.Drawing.Point(96, 83);
            this.passwordCheck.Name = "passwordCheck";
            this.passwordCheck.Size = new System.Drawing.Size(239, 20);
            this.passwordCheck.TabIndex = 2;
            this.passwordCheck.Text = "Password Protect the Exported Environments";
            this.passwordCheck.CheckedChanged += new System.EventHandler(this.passwordCheck_CheckedChanged);
            // 
            // fileNameCombo
            // 
            this.fileNameCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            fileNameCombo_FileBrowseButton.Key = "fileBrowse";
            fileNameCombo_FileBrowseButton.Text = "...";
            this.fileNameCombo.ButtonsRight.Add(fileNameCombo_FileBrowseButton);
            this.fileNameCombo.Location = new System.Drawing.Point(96, 32);
            this.fileNameCombo.Name = "fileNameCombo";
            this.fileNameCombo.Size = new System.Drawing.Size(368, 21);
            this.fileNameCombo.TabIndex = 1;
            this.fileNameCombo.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.fileNameCombo_EditorButtonClick);
            this.fileNameCombo.TextChanged += new System.EventHandler(this.fileNameCombo_TextChanged);
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileNameLabel.Location = new System.Drawing.Point(32, 37);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(58, 16);
            this.fileNameLabel.TabIndex = 0;
            this.fileNameLabel.Text = "&Filename:";
            // 
            // reviewWizardPage
            // 
            this.reviewWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reviewWizardPage.BackColor = System.Drawing.SystemColors.Window;
            this.reviewWizardPage.BackgroundFill = new ActiproSoftware.Drawing.SolidColorBackgroundFill(System.Drawing.Color.White);
            this.reviewWizardPage.Controls.Add(this.settingsTextBox);
            this.reviewWizardPage.Controls.Add(this.label5);
            this.reviewWizardPage.IsInteriorPage = false;
            this.reviewWizardPage.Location = new System.Drawing.Point(0, 0);
            this.reviewWizardPage.Name = "reviewWizardPage";
            this.reviewWizardPage.PageCaption = "";
            this.reviewWizardPage.PageDescription = "";
            this.reviewWizardPage.Size = new System.Drawing.Size(536, 366);
            this.reviewWizardPage.TabIndex = 3;
            this.reviewWizardPage.WatermarkImage = ((System.Drawing.Image)(resources.GetObject("reviewWizardPage.WatermarkImage")));
            // 
            // settingsTextBox
            // 
            this.settingsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.settingsTextBox.BackColor = System.Drawing.Color.White;
            this.settingsTextBox.Location = new System.Drawing.Point(200, 72);
            this.settingsTextBox.Name = "settingsTextBox";
            this.settingsTextBox.ReadOnly = true;
            this.settingsTextBox.Size = new System.Drawing.Size(304, 256);
            this.settingsTextBox.TabIndex = 1;
            this.settingsTextBox.Text = "";
            this.settingsTextBox.Enter += new System.EventHandler(this.settingsTextBox_Enter);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(176, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(348, 32);
            this.label5.TabIndex = 0;
            this.label5.Text = "Ready to export Environment(s) with these settings:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // ExportEnvironmentWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(536, 405);
            this.ControlBox = false;
            this.Controls.Add(this.wizard1);
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "ExportEnvironmentWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Environment Wizard";
            ((System.ComponentModel.ISupportInitialize)(this.wizard1)).EndInit();
            this.welcomeWizardPage.ResumeLayout(false);
            this.selectEnvironmentWizardPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.selectFileWizardPage.ResumeLayout(false);
            this.selectFileWizardPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileNameCombo)).EndInit();
            this.reviewWizardPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Instance Controls and Containers

        private ActiproSoftware.Wizard.Wizard wizard1;
        private System.Windows.Forms.Label welcomePageLabel;
        private ActiproSoftware.Wizard.WizardWelcomePage welcomeWizardPage;
        private System.Windows.Forms.CheckBox doNotShowCheck;
        private ActiproSoftware.Wizard.WizardPage selectEnvironmentWizardPage;
        private ActiproSoftware.Wizard.WizardPage selectFileWizardPage;
        private System.Windows.Forms.Label fileNameLabel;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor fileNameCombo;
        private System.Windows.Forms.CheckBox passwordCheck;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label label5;
        private ActiproSoftware.Wizard.WizardWelcomePage reviewWizardPage;
        private System.Windows.Forms.RichTextBox settingsTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label welcomePageDescription;
        private PeltaVik.Containers.UI.ContainerTreeEx ultraTree1;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.Label selectFilePageLabel;

        #endregion
    }
}
