/*
 * A five-page modal wizard for importing environments from a file. The user picks the file, enters
 * a password when the file's items are encrypted, chooses which environments to import, and
 * reviews the choice before Finish. The select-file page loads the file into a ContainerFileStore
 * held by the form's ContainerStoreManager, then routes either to the password page or straight to
 * the environment tree. Each page has a validation method driven by its Next button and by live
 * edit events, and a per-page skip flag keeps the live checks silent until Next has first been
 * pressed on that page. After Finish, callers can read FileName and SelectedEnvironments, while
 * window state and the welcome-page preference are kept through settings singletons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.Drawing;
using ActiproSoftware.Wizard;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using log4net;
using PeltaVik;
using PeltaVik.Diagnostics;
using PeltaVik.Stores;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraTreeExs;

namespace PeltaVik.Containers.UI
{
    public class ImportEnvironmentWizard : Form
    {
        #region Fields (8) 

        private static readonly ILog Log = LogManager.GetLogger
            (MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds only the store of the most recently loaded file, because the select-file page
        /// clears and refills its store list; the environment tree is bound to it when that page is
        /// entered.
        /// </summary>
        private readonly ContainerStoreManager manager =
            new ContainerStoreManager();
        /// <summary>
        /// Each skip flag starts true so that text and check events raised while the form is being
        /// filled, such as the FileName setter in the constructor, show no errors; a page's Next
        /// handler clears its flag, after which that page validates on every edit.
        /// </summary>
        private bool skipValidateEnterPasswordPage = true;
        private bool skipValidateSelectEnvironmentPage = true;
        private bool skipValidateSelectFilePage = true;
        /// <summary>
        /// Replaced on each successful Next from the select-file page and read by the password and
        /// environment pages; it stays null until a file has been loaded.
        /// </summary>
        private ContainerFileStore store;

        #endregion Fields 

        #region Designer Fields 

        private IContainer components;
        private Wizard wizard1;
        private Label welcomePageLabel;
        private WizardWelcomePage welcomeWizardPage;
        private CheckBox doNotShowCheck;
        private WizardPage selectEnvironmentWizardPage;
        private Label reviewPageLabel;
        private WizardWelcomePage reviewWizardPage;
        private RichTextBox settingsTextBox;
        private ErrorProvider errorProvider1;
        private Label welcomePageDescription;
        private WizardPage selectFileWizardPage;
        private UltraComboEditor fileNameCombo;
        private Label fileNameLabel;
        private ContainerTreeEx ultraTree1;
        private WizardPage enterPasswordWizardPage;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Label selectEnvironmentPageLabel;

        #endregion Designer Fields 

        #region Constructors (1) 

        public ImportEnvironmentWizard()
        {
            InitializeComponent();

            ActiveControl = this.wizard1;

            if (!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);

                doNotShowCheck.Checked =
                    !ContainerUISettings.Instance.ShowImportEnvironmentWelcomePage;

                // Index 1 is the select-file page, given the order in which InitializeComponent
                // adds the pages.
                if (doNotShowCheck.Checked)
                {
                    wizard1.SelectedIndex = 1;
                    ActiveControl = fileNameCombo;
                }

                ultraTree1.CheckableType = typeof (Environment);
                ultraTree1.FilterTypes.Clear();

                // Each history entry is inserted at the top of the combo, so after the loop the
                // last entry in the history is first and selected, and a name repeated in the
                // history appears only once.
                foreach (string fileName in
                    ContainerUISettings.Instance.ExportEnvironmentFileHistory)
                {
                    FileName = fileName;
                }
            }
        }

        #endregion Constructors 

        #region Properties (2) 

        public string FileName
        {
            // Appends the default extension when the typed name has none: "C:\envs\prod" becomes
            // "C:\envs\prod.environment", while "C:\envs\prod.xml" is returned unchanged.
            get
            {
                string result = this.fileNameCombo.Text;
                string extension = Path.GetExtension(result);

                if (0 == extension.Length)
                {
                    result += ".environment";
                }

                return result;
            }
            set
            {
                // Removing an existing entry before inserting keeps the list free of duplicates
                // and moves a reused name to the top.
                if (fileNameCombo.Items.Contains(value))
                {
                    fileNameCombo.Items.Remove(value);
                }

                fileNameCombo.Items.Insert(0, value, value);
                fileNameCombo.SelectedIndex = 0;

                this.fileNameCombo.Text = value;
                this.fileNameCombo.SelectAll();
            }
        }

        /// <summary>
        /// Items checked in the tree; filled once the environment page has been entered and the
        /// tree bound to the manager.
        /// </summary>
        public ObjectBaseCollection SelectedEnvironments
        {
            get
            {
                return ultraTree1.CheckableItems;
            }
        }

        #endregion Properties 

        #region Methods (17) 

        // Protected Methods (2) 

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!DesignMode)
            {
                // Saves the window state that the constructor restores on the next opening.
                FormSettings.Instance.SaveState(this, true);
            }

            base.OnClosing(e);
        }

        // Private Methods (16) 

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var wizardRenderer = new WindowsClassicWizardRenderer();
            var resources = new ComponentResourceManager(typeof (ImportEnvironmentWizard));
            var browseButton = new EditorButton("fileBrowse");
            var treeOverride = new Override();
            var sortComparer = new ContainerTreeExSortComparer();
            this.wizard1 = new Wizard();
            this.welcomeWizardPage = new WizardWelcomePage();
            this.doNotShowCheck = new CheckBox();
            this.welcomePageLabel = new Label();
            this.welcomePageDescription = new Label();
            this.selectFileWizardPage = new WizardPage();
            this.fileNameCombo = new UltraComboEditor();
            this.fileNameLabel = new Label();
            this.enterPasswordWizardPage = new WizardPage();
            this.passwordTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.selectEnvironmentWizardPage = new WizardPage();
            this.selectEnvironmentPageLabel = new Label();
            this.ultraTree1 = new ContainerTreeEx();
            this.reviewWizardPage = new WizardWelcomePage();
            this.settingsTextBox = new RichTextBox();
            this.reviewPageLabel = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize) (this.wizard1)).BeginInit();
            this.welcomeWizardPage.SuspendLayout();
            this.selectFileWizardPage.SuspendLayout();
            ((ISupportInitialize) (this.fileNameCombo)).BeginInit();
            this.enterPasswordWizardPage.SuspendLayout();
            this.selectEnvironmentWizardPage.SuspendLayout();
            ((ISupportInitialize) (this.ultraTree1)).BeginInit();
            this.reviewWizardPage.SuspendLayout();
            ((ISupportInitialize) (this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.Dock = DockStyle.Fill;
            this.wizard1.FormAcceptButton = WizardAcceptButtonDefault.Finish;
            this.wizard1.FormCancelButton = WizardCancelButtonDefault.Cancel;
            this.wizard1.Location = new Point(0, 0);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new WizardPage[]
                                            {
                                                this.welcomeWizardPage,
                                                this.selectFileWizardPage,
                                                this.enterPasswordWizardPage,
                                                this.selectEnvironmentWizardPage,
                                                this.reviewWizardPage
                                            });
            this.wizard1.PageSequenceType = WizardPageSequenceType.Stack;
            this.wizard1.Renderer = wizardRenderer;
            this.wizard1.Size = new Size(536, 405);
            this.wizard1.TabIndex = 0;
            this.wizard1.Text = "wizard1";
            this.wizard1.CancelButtonClick += new EventHandler(this.wizard1_CancelButtonClick);
            this.wizard1.FinishButtonClick += new EventHandler(this.wizard1_FinishButtonClick);
            this.wizard1.HelpButtonClick += new EventHandler(this.welcomeWizardPage_HelpButtonClick);
            this.wizard1.SelectionChanging += new WizardPageCancelEventHandler(this.wizard1_SelectionChanging);
            // 
            // welcomeWizardPage
            // 
            this.welcomeWizardPage.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                | AnchorStyles.Left)
                                                               | AnchorStyles.Right)));
            this.welcomeWizardPage.BackColor = SystemColors.Window;
            this.welcomeWizardPage.BackgroundFill = new SolidColorBackgroundFill(Color.White);
            this.welcomeWizardPage.Controls.Add(this.doNotShowCheck);
            this.welcomeWizardPage.Controls.Add(this.welcomePageLabel);
            this.welcomeWizardPage.Controls.Add(this.welcomePageDescription);
            this.welcomeWizardPage.IsInteriorPage = false;
            this.welcomeWizardPage.Location = new Point(0, 0);
            this.welcomeWizardPage.Name = "welcomeWizardPage";
            this.welcomeWizardPage.PageCaption = "";
            this.welcomeWizardPage.PageDescription = "";
            this.welcomeWizardPage.Size = new Size(536, 366);
            this.welcomeWizardPage.TabIndex = 0;
            this.welcomeWizardPage.WatermarkImage =
                ((Image) (resources.GetObject("welcomeWizardPage.WatermarkImage")));
            this.welcomeWizardPage.HelpButtonClick += new EventHandler(this.welcomeWizardPage_HelpButtonClick);
            this.welcomeWizardPage.NextButtonClick +=
                new WizardPageCancelEventHandler(this.welcomeWizardPage_NextButtonClick);
            // 
            // doNotShowCheck
            // 
            this.doNotShowCheck.Anchor = ((AnchorStyles) (((AnchorStyles.Bottom | AnchorStyles.Left)
                                                           | AnchorStyles.Right)));
            this.doNotShowCheck.Location = new Point(184, 335);
            this.doNotShowCheck.Name = "doNotShowCheck";
            this.doNotShowCheck.Size = new Size(280, 20);
            this.doNotShowCheck.TabIndex = 2;
            this.doNotShowCheck.Text = "Do not show welcome page next time";
            // 
            // welcomePageLabel
            // 
            this.welcomePageLabel.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                                                             | AnchorStyles.Right)));
            this.welcomePageLabel.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.welcomePageLabel.Location = new Point(176, 13);
            this.welcomePageLabel.Name = "welcomePageLabel";
            this.welcomePageLabel.Size = new Size(309, 55);
            this.welcomePageLabel.TabIndex = 0;
            this.welcomePageLabel.Text = "Welcome to the Import Environment Wizard";
            // 
            // welcomePageDescription
            // 
            this.welcomePageDescription.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                     | AnchorStyles.Left)
                                                                    | AnchorStyles.Right)));
            this.welcomePageDescription.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
                                                        ((byte) (0)));
            this.welcomePageDescription.Location = new Point(178, 69);
            this.welcomePageDescription.Name = "welcomePageDescription";
            this.welcomePageDescription.Size = new Size(316, 227);
            this.welcomePageDescription.TabIndex = 3;
            this.welcomePageDescription.Text =
                "Environments can be imported from a local or network file.\r\n\r\nIf the Environments in the selected file have been password protected then you will be required to enter a password to import the file.";
            // 
            // selectFileWizardPage
            // 
            this.selectFileWizardPage.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                   | AnchorStyles.Left)
                                                                  | AnchorStyles.Right)));
            this.selectFileWizardPage.Controls.Add(this.fileNameCombo);
            this.selectFileWizardPage.Controls.Add(this.fileNameLabel);
            this.selectFileWizardPage.InteriorPageHeaderImage =
                ((Image) (resources.GetObject("selectFileWizardPage.InteriorPageHeaderImage")));
            this.selectFileWizardPage.Location = new Point(16, 76);
            this.selectFileWizardPage.Name = "selectFileWizardPage";
            this.selectFileWizardPage.PageCaption = "Select a File";
            this.selectFileWizardPage.PageDescription = "Please select a file to import.";
            this.selectFileWizardPage.PageTitleBarText = "Select a File";
            this.selectFileWizardPage.Size = new Size(504, 274);
            this.selectFileWizardPage.TabIndex = 4;
            this.selectFileWizardPage.NextButtonClick +=
                new WizardPageCancelEventHandler(this.selectFileWizardPage_NextButtonClick);
            // 
            // fileNameCombo
            // 
            this.fileNameCombo.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                                                          | AnchorStyles.Right)));
            browseButton.Key = "fileBrowse";
            browseButton.Text = "...";
            this.fileNameCombo.ButtonsRight.Add(browseButton);
            this.fileNameCombo.Location = new Point(96, 32);
            this.fileNameCombo.Name = "fileNameCombo";
            this.fileNameCombo.Size = new Size(368, 21);
            this.fileNameCombo.TabIndex = 6;
            this.fileNameCombo.EditorButtonClick += new EditorButtonEventHandler(this.fileNameCombo_EditorButtonClick);
            this.fileNameCombo.TextChanged += new EventHandler(this.fileNameCombo_TextChanged);
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.fileNameLabel.Location = new Point(32, 37);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new Size(58, 16);
            this.fileNameLabel.TabIndex = 5;
            this.fileNameLabel.Text = "&Filename:";
            // 
            // enterPasswordWizardPage
            // 
            this.enterPasswordWizardPage.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                      | AnchorStyles.Left)
                                                                     | AnchorStyles.Right)));
            this.enterPasswordWizardPage.Controls.Add(this.passwordTextBox);
            this.enterPasswordWizardPage.Controls.Add(this.passwordLabel);
            this.enterPasswordWizardPage.InteriorPageHeaderImage =
                ((Image) (resources.GetObject("enterPasswordWizardPage.InteriorPageHeaderImage")));
            this.enterPasswordWizardPage.Location = new Point(16, 76);
            this.enterPasswordWizardPage.Name = "enterPasswordWizardPage";
            this.enterPasswordWizardPage.PageCaption = "Enter Password";
            this.enterPasswordWizardPage.PageDescription =
                "The selected file is password protected. In order to import this file you must provide a valid password.";
            this.enterPasswordWizardPage.PageTitleBarText = "Enter Password";
            this.enterPasswordWizardPage.Size = new Size(504, 274);
            this.enterPasswordWizardPage.TabIndex = 5;
            this.enterPasswordWizardPage.NextButtonClick +=
                new WizardPageCancelEventHandler(this.enterPasswordWizardPage_NextButtonClick);
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                                                            | AnchorStyles.Right)));
            this.passwordTextBox.Location = new Point(96, 32);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new Size(239, 20);
            this.passwordTextBox.TabIndex = 7;
            this.passwordTextBox.TextChanged += new EventHandler(this.passwordTextBox_TextChanged);
            // 
            // passwordLabel
            // 
            this.passwordLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.passwordLabel.Location = new Point(33, 35);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(57, 17);
            this.passwordLabel.TabIndex = 6;
            this.passwordLabel.Text = "&Password:";
            // 
            // selectEnvironmentWizardPage
            // 
            this.selectEnvironmentWizardPage.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                          | AnchorStyles.Left)
                                                                         | AnchorStyles.Right)));
            this.selectEnvironmentWizardPage.Controls.Add(this.selectEnvironmentPageLabel);
            this.selectEnvironmentWizardPage.Controls.Add(this.ultraTree1);
            this.selectEnvironmentWizardPage.InteriorPageHeaderImage =
                ((Image) (resources.GetObject("selectEnvironmentWizardPage.InteriorPageHeaderImage")));
            this.selectEnvironmentWizardPage.Location = new Point(16, 76);
            this.selectEnvironmentWizardPage.Name = "selectEnvironmentWizardPage";
            this.selectEnvironmentWizardPage.PageCaption = "Select Environment(s) to Import";
            this.selectEnvironmentWizardPage.PageDescription = "Please select which Environments shoudl be imported.";
            this.selectEnvironmentWizardPage.PageTitleBarText = "Select Environment(s) to Import";
            this.selectEnvironmentWizardPage.Size = new Size(504, 274);
            this.selectEnvironmentWizardPage.TabIndex = 1;
            this.selectEnvironmentWizardPage.BackButtonClick +=
                new WizardPageCancelEventHandler(this.selectEnvironmentWizardPage_BackButtonClick);
            this.selectEnvironmentWizardPage.NextButtonClick +=
                new WizardPageCancelEventHandler(this.selectEnvironmentWizardPage_NextButtonClick);
            // 
            // selectEnvironmentPageLabel
            // 
            this.selectEnvironmentPageLabel.Anchor = ((AnchorStyles) (((AnchorStyles.Bottom | AnchorStyles.Left)
                                                                       | AnchorStyles.Right)));
            this.selectEnvironmentPageLabel.Location = new Point(16, 232);
            this.selectEnvironmentPageLabel.Name = "selectEnvironmentPageLabel";
            this.selectEnvironmentPageLabel.Size = new Size(464, 32);
            this.selectEnvironmentPageLabel.TabIndex = 1;
            this.selectEnvironmentPageLabel.Text =
                "NOTE: Duplicate names will have a number appended to make them unique after import.";
            // 
            // ultraTree1
            // 
            this.ultraTree1.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                         | AnchorStyles.Left)
                                                        | AnchorStyles.Right)));
            this.ultraTree1.ImageSetName = "ContainerTreeEx";
            this.ultraTree1.Location = new Point(16, 0);
            this.ultraTree1.Name = "ultraTree1";
            treeOverride.Sort = SortType.Ascending;
            treeOverride.SortComparer = sortComparer;
            this.ultraTree1.Override = treeOverride;
            this.ultraTree1.SettingsKey = "";
            this.ultraTree1.Size = new Size(472, 224);
            this.ultraTree1.SkipReload = false;
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.TopNodeKey = "";
            this.ultraTree1.AfterCheck += new AfterNodeChangedEventHandler(this.ultraTree1_AfterCheck);
            // 
            // reviewWizardPage
            // 
            this.reviewWizardPage.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                               | AnchorStyles.Left)
                                                              | AnchorStyles.Right)));
            this.reviewWizardPage.BackColor = SystemColors.Window;
            this.reviewWizardPage.BackgroundFill = new SolidColorBackgroundFill(Color.White);
            this.reviewWizardPage.Controls.Add(this.settingsTextBox);
            this.reviewWizardPage.Controls.Add(this.reviewPageLabel);
            this.reviewWizardPage.IsInteriorPage = false;
            this.reviewWizardPage.Location = new Point(0, 0);
            this.reviewWizardPage.Name = "reviewWizardPage";
            this.reviewWizardPage.PageCaption = "";
            this.reviewWizardPage.PageDescription = "";
            this.reviewWizardPage.Size = new Size(536, 366);
            this.reviewWizardPage.TabIndex = 3;
            this.reviewWizardPage.WatermarkImage =
                ((Image) (resources.GetObject("reviewWizardPage.WatermarkImage")));
            // 
            // settingsTextBox
            // 
            this.settingsTextBox.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                              | AnchorStyles.Left)
                                                             | AnchorStyles.Right)));
            this.settingsTextBox.BackColor = Color.White;
            this.settingsTextBox.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.settingsTextBox.Location = new Point(200, 72);
            this.settingsTextBox.Name = "settingsTextBox";
            this.settingsTextBox.ReadOnly = true;
            this.settingsTextBox.Size = new Size(304, 256);
            this.settingsTextBox.TabIndex = 1;
            this.settingsTextBox.Text = "";
            this.settingsTextBox.Enter += new EventHandler(this.settingsTextBox_Enter);
            // 
            // reviewPageLabel
            // 
            this.reviewPageLabel.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                                                            | AnchorStyles.Right)));
            this.reviewPageLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.reviewPageLabel.Location = new Point(176, 24);
            this.reviewPageLabel.Name = "reviewPageLabel";
            this.reviewPageLabel.Size = new Size(344, 32);
            this.reviewPageLabel.TabIndex = 0;
            this.reviewPageLabel.Text = "Ready to import Environment(s) with these settings:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // ImportEnvironmentWizard
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(536, 405);
            this.ControlBox = false;
            this.Controls.Add(this.wizard1);
            this.KeyPreview = true;
            this.MinimumSize = new Size(500, 400);
            this.Name = "ImportEnvironmentWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Import Environment Wizard";
            ((ISupportInitialize) (this.wizard1)).EndInit();
            this.welcomeWizardPage.ResumeLayout(false);
            this.selectFileWizardPage.ResumeLayout(false);
            this.selectFileWizardPage.PerformLayout();
            ((ISupportInitialize) (this.fileNameCombo)).EndInit();
            this.enterPasswordWizardPage.ResumeLayout(false);
            this.enterPasswordWizardPage.PerformLayout();
            this.selectEnvironmentWizardPage.ResumeLayout(false);
            ((ISupportInitialize) (this.ultraTree1)).EndInit();
            this.reviewWizardPage.ResumeLayout(false);
            ((ISupportInitialize) (this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        private void enterPasswordWizardPage_NextButtonClick(object sender,
            ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            // Clearing the flag turns validation on; with setFocus true, ValidateEnterPasswordPage
            // also tries the password against the loaded store.
            skipValidateEnterPasswordPage = false;

            if (!ValidateEnterPasswordPage(true))
            {
                e.Cancel = true;
                return;
            }

            // The flag must be set again before the text is cleared, because the clear raises
            // TextChanged, and with the flag still false the now-empty box would be flagged with
            // an error on a page the user is leaving.
            skipValidateEnterPasswordPage = true;

            this.passwordTextBox.Text = String.Empty;
        }

        private void fileNameCombo_EditorButtonClick(object sender,
            EditorButtonEventArgs e)
        {
            if (e.Button.Key == "fileBrowse")
            {
                var openFileDialog = new OpenFileDialog
                {
                    AddExtension = true,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    DefaultExt = "environment",
                    DereferenceLinks = true,
                    Filter = "Environment files (*.environment)|*.environment|All Files (*.*)|*.*",
                    FilterIndex = 0,
                    Multiselect = false,
                    RestoreDirectory = false,
                    ShowReadOnly = false,
                    Title = "Import Environment(s)",
                    ValidateNames = true,
                };

                if (DialogResult.OK == openFileDialog.ShowDialog(this))
                {
                    // Going through the setter puts the chosen path at the top of the combo
                    // history.
                    FileName = openFileDialog.FileName;
                }
            }
        }

        private void fileNameCombo_TextChanged(object sender, EventArgs e)
        {
            ValidateSelectFilePage(false);
        }

        private void passwordTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateEnterPasswordPage(false);
        }

        private void selectEnvironmentWizardPage_BackButtonClick(object sender,
            ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            // Cancels the default back step and returns directly to the file page, so the password
            // page is passed over whether or not the file needed one.
            e.Cancel = true;
            wizard1.SelectedPage = this.selectFileWizardPage;
        }

        private void selectEnvironmentWizardPage_NextButtonClick(object sender,
            ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            skipValidateSelectEnvironmentPage = false;

            if (!ValidateSelectEnvironmentPage(true))
            {
                e.Cancel = true;
            }
        }

        private void selectFileWizardPage_NextButtonClick(object sender,
            ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            // Validation runs first; on success the default navigation is still cancelled because
            // the next page depends on what the file contains.
            skipValidateSelectFilePage = false;

            if (!ValidateSelectFilePage(true))
            {
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                e.Cancel = true;

                try
                {
                    // A fresh store for each attempt, made the manager's only store, so a file
                    // loaded earlier does not stay in the tree.
                    store = new ContainerFileStore();

                    manager.Stores.Clear();
                    manager.Stores.Add(store);

                    store.FileName = FileName;
                    store.Load();

                    // Encrypted items lead to the password page and a readable file goes straight
                    // to the environment page; a load that yields no StoredObjectBase is treated
                    // as an invalid format.
                    if (null != store.StoredObjectBase &&
                        store.StoredObjectBase.AreItemsEncrypted)
                    {
                        wizard1.SelectedPage = enterPasswordWizardPage;
                    }
                    else if (null != store.StoredObjectBase)
                    {
                        wizard1.SelectedPage = this.selectEnvironmentWizardPage;
                    }
                    else
                    {
                        throw new ApplicationException
                            ("The file is not in a valid format.");
                    }
                }
                catch (Exception processException)
                {
                    // Errors, including the format error above, go to the shared exception
                    // processing with this form and the logger; e.Cancel stays true, so the wizard
                    // remains on the file page.
                    Lawg.StdExceptionProcessing
                        ("An error occurred while importing the Environments.",
                         this, Log, processException);
                }
            }
        }

        private void settingsTextBox_Enter(object sender, EventArgs e)
        {
            // Collapses the selection to the start so the read-only summary does not appear
            // highlighted when it gets focus.
            settingsTextBox.Select(0, 0);
        }

        private void ultraTree1_AfterCheck(object sender, NodeEventArgs e)
        {
            ValidateSelectEnvironmentPage(false);
        }

        /// <summary>
        /// For file C:\a.environment with Dev and Prod checked, this builds "Filename:", the
        /// tab-indented path, a blank line, "Environments:", then "\t1. Dev" and "\t2. Prod",
        /// numbering from 1 in the tree's item order.
        /// </summary>
        private void UpdateReview()
        {
            var result = new StringBuilder(200);

            result.AppendLine("Filename: ");
            result.AppendLine(string.Format("\t{0}", FileName)).AppendLine();

            result.AppendLine("Environments:");

            int i = 1;
            foreach (ObjectBase environment in ultraTree1.CheckableItems)
            {
                result.AppendLine(string.Format("\t{0}. {1}", i++,
                                                environment.Name));
            }

            settingsTextBox.Text = result.ToString();
        }

        /// <summary>
        /// Returns false without touching the UI while the skip flag is set. setFocus true means
        /// Next was pressed, and only then is the password tried through Decrypt; edits alone just
        /// clear the error and enable Next when the box is not empty.
        /// </summary>
        private bool ValidateEnterPasswordPage(bool setFocus)
        {
            if (skipValidateEnterPasswordPage)
            {
                return false;
            }

            bool setError = setFocus;
            bool result = true;

            if (passwordTextBox.Text.Length == 0)
            {
                enterPasswordWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.False;

                errorProvider1.SetError
                    (passwordTextBox, "Please enter a password.");

                if (setFocus)
                {
                    passwordTextBox.Focus();
                }

                result = false;
            }
            else if (null == store &&
                     null == store.StoredObjectBase)
            {
                enterPasswordWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.False;

                errorProvider1.SetError
                    (passwordTextBox,
                     "Unable to read file, please go back and select another file.");

                if (setFocus)
                {
                    passwordTextBox.Focus();
                }

                result = false;
            }
            else
            {
                if (setError)
                {
                    if (store.StoredObjectBase.AreItemsEncrypted)
                    {
                        store.StoredObjectBase.ShouldEncryptItems = true;
                        store.StoredObjectBase.Decrypt(passwordTextBox.Text);
                    }

                    // The encryption flag is checked again after Decrypt, and if it is still set
                    // the password is reported as invalid and Next stays disabled.
                    if (store.StoredObjectBase.AreItemsEncrypted)
                    {
                        enterPasswordWizardPage.NextButtonEnabled =
                            WizardButtonEnabledDefault.False;

                        errorProvider1.SetError
                            (passwordTextBox,
                             "Invalid password, please try again.");

                        if (setFocus)
                        {
                            passwordTextBox.Focus();
                        }

                        result = false;
                    }
                    else
                    {
                        errorProvider1.SetError
                            (passwordTextBox, string.Empty);
                    }
                }
                else
                {
                    errorProvider1.SetError(passwordTextBox, string.Empty);
                }
            }

            // Next is enabled here only when every check passed; each failing branch disables it
            // itself.
            if (result)
            {
                enterPasswordWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.True;
            }

            return result;
        }

        /// <summary>
        /// Requires at least one checked item; it runs on each AfterCheck once Next has been
        /// pressed on this page.
        /// </summary>
        private bool ValidateSelectEnvironmentPage(bool setFocus)
        {
            if (skipValidateSelectEnvironmentPage)
            {
                return false;
            }

            bool result = true;

            if (ultraTree1.CheckableItems.Count == 0)
            {
                this.selectEnvironmentWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.False;

                errorProvider1.SetError
                    (ultraTree1, "Please select 1 or more Environments.");

                if (setFocus)
                {
                    ultraTree1.Focus();
                }

                result = false;
            }
            else
            {
                errorProvider1.SetError(ultraTree1, String.Empty);
            }

            if (result)
            {
                this.selectEnvironmentWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.True;
            }

            return result;
        }

        /// <summary>
        /// Checks the raw text for emptiness but the FileName property for existence, so a typed
        /// "prod" is looked up as "prod.environment".
        /// </summary>
        private bool ValidateSelectFilePage(bool setFocus)
        {
            if (skipValidateSelectFilePage)
            {
                return false;
            }

            bool result = true;

            if (this.fileNameCombo.Text.Length == 0)
            {
                this.selectFileWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.False;

                errorProvider1.SetError
                    (fileNameCombo, "Please specify a valid filename.");

                if (setFocus)
                {
                    fileNameCombo.Focus();
                }

                result = false;
            }
            else if (!File.Exists(FileName))
            {
                this.selectFileWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.False;

                errorProvider1.SetError
                    (fileNameCombo, "The given file does not exist.");

                if (setFocus)
                {
                    fileNameCombo.Focus();
                }

                result = false;
            }
            else
            {
                errorProvider1.SetError(fileNameCombo, string.Empty);
            }

            if (result)
            {
                this.selectFileWizardPage.NextButtonEnabled =
                    WizardButtonEnabledDefault.True;
            }

            return result;
        }

        private void welcomeWizardPage_NextButtonClick(object sender,
            ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            // Stores the inverse of the check box; the constructor reads it back to decide whether
            // to open on the welcome page or the file page.
            ContainerUISettings.Instance.ShowImportEnvironmentWelcomePage =
                !doNotShowCheck.Checked;
        }

        private void wizard1_CancelButtonClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally and tells the caller
            // which button ended the wizard.
            DialogResult = DialogResult.Cancel;
        }

        private void wizard1_FinishButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void wizard1_SelectionChanging(object sender,
            ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            // Pages are matched by the Name set in InitializeComponent, and e.Page is the page
            // about to be shown, so this work happens before that page appears.
            if ("reviewWizardPage" == e.Page.Name)
            {
                UpdateReview();
            }
            else if ("selectEnvironmentWizardPage" == e.Page.Name)
            {
                // An empty root name is replaced before the tree is bound.
                if (null != store &&
                    null != store.StoredObjectBase &&
                    0 == store.StoredObjectBase.Name.Length)
                {
                    store.StoredObjectBase.Name = "Environments";
                }

                // Binding to the manager shows the store loaded on the file page; all items start
                // checked, and the AfterCheck events this raises validate silently until Next has
                // been pressed here.
                ultraTree1.StoreManager = manager;
                ultraTree1.CheckAll();
                ultraTree1.ExpandAll();
            }
        }

        private void welcomeWizardPage_HelpButtonClick(object sender,
            EventArgs e)
        {
            HelpLink.ShowHelp(this, HelpLink.ImportEnvironmentWizard);
        }

        #endregion Methods 
    }
}
