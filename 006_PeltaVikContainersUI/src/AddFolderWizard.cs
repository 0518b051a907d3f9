using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.Wizard;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Adds a Folder under a parent item, or edits the name and description of a given Folder.
    /// Nothing changes until Commit, so a cancelled wizard leaves the tree as it was.
    /// </summary>
    public class AddFolderWizard : Form
    {
        #region Fields

        private readonly ObjectBase parent;
        private readonly Folder folder;
        private readonly bool isNew;

        #endregion Fields

        #region Designer Fields

        private IContainer components;
        private Wizard wizard1;
        private WizardWelcomePage welcomeWizardPage;
        private Label welcomePageLabel;
        private Label welcomePageDescription;
        private CheckBox doNotShowCheck;
        private WizardPage nameWizardPage;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label descriptionLabel;
        private TextBox descriptionTextBox;
        private WizardWelcomePage reviewWizardPage;
        private Label reviewPageLabel;
        private RichTextBox settingsTextBox;
        private ErrorProvider errorProvider1;

        #endregion Designer Fields

        #region Constructors

        /// <summary>
        /// Creates the wizard for a new Folder under parent (folder null) or for the given Folder.
        /// </summary>
        public AddFolderWizard(ObjectBase parent, Folder folder)
        {
            // Checked before InitializeComponent, so a null parent throws before any control or
            // component is created.
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }

            InitializeComponent();

            ActiveControl = this.wizard1;

            this.parent = parent;
            // Captured before the coalesce below; Commit adds the folder to the parent only when
            // this is true.
            this.isNew = null == folder;
            this.folder = folder ?? new Folder();

            if (!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);

                // A new folder is offered the first free default name under its parent.
                nameTextBox.Text = isNew ? this.folder.GetUniqueName(parent) : this.folder.Name;
                descriptionTextBox.Text = this.folder.Description;

                doNotShowCheck.Checked = !ContainerUISettings.Instance.ShowAddFolderWelcomePage;
                if (doNotShowCheck.Checked)
                {
                    // Index 1 is nameWizardPage in the Pages order. Skipping the welcome page also
                    // skips its Next handler, so the setting stays off.
                    wizard1.SelectedIndex = 1;
                    ActiveControl = nameTextBox;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The Folder the wizard adds or edits.
        /// </summary>
        public Folder RelatedObject
        {
            get { return folder; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the entered name and description into the Folder and, for a new one, adds it to
        /// the parent.
        /// </summary>
        public void Commit()
        {
            folder.Name = nameTextBox.Text;
            folder.Description = descriptionTextBox.Text;

            if (isNew)
            {
                // An edited folder already belongs to a parent, so only a new one is added, and
                // only after its name and description are set.
                parent.Items.Add(folder);
            }
        }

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
                FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }

        private void welcomeWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // Runs only on Next from the welcome page; leaving that page any other way keeps the
            // setting as it was.
            ContainerUISettings.Instance.ShowAddFolderWelcomePage = !doNotShowCheck.Checked;
        }

        private void nameWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // The name is checked against the parent as the Name setter would, which would
            // otherwise drop an invalid name silently.
            ValidateResult result = folder.ValidateName(nameTextBox.Text.Trim(), parent);
            if (ValidateResult.Valid != result)
            {
                errorProvider1.SetError(nameTextBox, result.GetDescription());
                // Keeps the wizard on the name page until the name validates.
                e.Cancel = true;
            }
        }

        private void nameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Any edit clears the message, since it described the earlier text.
            errorProvider1.SetError(nameTextBox, string.Empty);
        }

        private void wizard1_SelectionChanging(object sender, WizardPageCancelEventArgs e)
        {
            // The summary is rebuilt on each move toward the review page, so it shows edits made
            // after going Back.
            if (reviewWizardPage.Name == e.Page.Name)
            {
                var sb = new StringBuilder();
                sb.AppendLine("Folder:").AppendLine();
                sb.AppendLine(string.Format("\tName: {0}", nameTextBox.Text.Trim()));
                sb.AppendLine(string.Format("\tDescription: {0}", descriptionTextBox.Text));
                sb.AppendLine(string.Format("\tLocation: {0}", parent.PathDisplay));
                settingsTextBox.Text = sb.ToString();
            }
        }

        private void wizard1_CancelButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void wizard1_FinishButtonClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form. Nothing is written here; Commit is left
            // to the caller.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.wizard1 = new Wizard();
            this.welcomeWizardPage = new WizardWelcomePage();
            this.welcomePageLabel = new Label();
            this.welcomePageDescription = new Label();
            this.doNotShowCheck = new CheckBox();
            this.nameWizardPage = new WizardPage();
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.descriptionLabel = new Label();
            this.descriptionTextBox = new TextBox();
            this.reviewWizardPage = new WizardWelcomePage();
            this.reviewPageLabel = new Label();
            this.settingsTextBox = new RichTextBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize) (this.wizard1)).BeginInit();
            this.welcomeWizardPage.SuspendLayout();
            this.nameWizardPage.SuspendLayout();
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
                                                this.nameWizardPage,
                                                this.reviewWizardPage
                                            });
            this.wizard1.Size = new Size(536, 405);
            this.wizard1.TabIndex = 0;
            this.wizard1.CancelButtonClick += new EventHandler(this.wizard1_CancelButtonClick);
            this.wizard1.FinishButtonClick += new EventHandler(this.wizard1_FinishButtonClick);
            this.wizard1.SelectionChanging += new WizardPageCancelEventHandler(this.wizard1_SelectionChanging);
            //
            // welcomeWizardPage
            //
            this.welcomeWizardPage.BackColor = SystemColors.Window;
            this.welcomeWizardPage.Controls.Add(this.doNotShowCheck);
            this.welcomeWizardPage.Controls.Add(this.welcomePageLabel);
            this.welcomeWizardPage.Controls.Add(this.welcomePageDescription);
            this.welcomeWizardPage.Name = "welcomeWizardPage";
            this.welcomeWizardPage.Size = new Size(536, 366);
            this.welcomeWizardPage.TabIndex = 0;
            this.welcomeWizardPage.WatermarkImage = Properties.Resources.generalFolder;
            this.welcomeWizardPage.NextButtonClick += new WizardPageCancelEventHandler(this.welcomeWizardPage_NextButtonClick);
            //
            // welcomePageLabel
            //
            this.welcomePageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.welcomePageLabel.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.welcomePageLabel.Location = new Point(176, 13);
            this.welcomePageLabel.Name = "welcomePageLabel";
            this.welcomePageLabel.Size = new Size(309, 55);
            this.welcomePageLabel.TabIndex = 0;
            this.welcomePageLabel.Text = "Welcome to the Folder Wizard";
            //
            // welcomePageDescription
            //
            this.welcomePageDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.welcomePageDescription.Location = new Point(178, 69);
            this.welcomePageDescription.Name = "welcomePageDescription";
            this.welcomePageDescription.Size = new Size(316, 227);
            this.welcomePageDescription.TabIndex = 1;
            this.welcomePageDescription.Text = "Folders group the Containers of an Environment.\r\n\r\nThis wizard names the Folder and describes it.";
            //
            // doNotShowCheck
            //
            this.doNotShowCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.doNotShowCheck.Location = new Point(184, 335);
            this.doNotShowCheck.Name = "doNotShowCheck";
            this.doNotShowCheck.Size = new Size(280, 20);
            this.doNotShowCheck.TabIndex = 2;
            this.doNotShowCheck.Text = "Do not show welcome page next time";
            //
            // nameWizardPage
            //
            this.nameWizardPage.Controls.Add(this.nameLabel);
            this.nameWizardPage.Controls.Add(this.nameTextBox);
            this.nameWizardPage.Controls.Add(this.descriptionLabel);
            this.nameWizardPage.Controls.Add(this.descriptionTextBox);
            this.nameWizardPage.InteriorPageHeaderImage = Properties.Resources.generalFolder;
            this.nameWizardPage.Name = "nameWizardPage";
            this.nameWizardPage.PageCaption = "Name the Folder";
            this.nameWizardPage.PageDescription = "Please enter a name and a description for the Folder.";
            this.nameWizardPage.PageTitleBarText = "Name the Folder";
            this.nameWizardPage.Size = new Size(504, 274);
            this.nameWizardPage.TabIndex = 1;
            this.nameWizardPage.NextButtonClick += new WizardPageCancelEventHandler(this.nameWizardPage_NextButtonClick);
            //
            // nameLabel
            //
            this.nameLabel.Location = new Point(32, 19);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(78, 16);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "&Name:";
            //
            // nameTextBox
            //
            this.nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.nameTextBox.Location = new Point(116, 16);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new Size(328, 20);
            this.nameTextBox.TabIndex = 1;
            this.nameTextBox.TextChanged += new EventHandler(this.nameTextBox_TextChanged);
            //
            // descriptionLabel
            //
            this.descriptionLabel.Location = new Point(32, 51);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(78, 16);
            this.descriptionLabel.TabIndex = 2;
            this.descriptionLabel.Text = "&Description:";
            //
            // descriptionTextBox
            //
            this.descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.descriptionTextBox.Location = new Point(116, 48);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.ScrollBars = ScrollBars.Vertical;
            this.descriptionTextBox.Size = new Size(328, 120);
            this.descriptionTextBox.TabIndex = 3;
            //
            // reviewWizardPage
            //
            this.reviewWizardPage.BackColor = SystemColors.Window;
            this.reviewWizardPage.Controls.Add(this.settingsTextBox);
            this.reviewWizardPage.Controls.Add(this.reviewPageLabel);
            this.reviewWizardPage.Name = "reviewWizardPage";
            this.reviewWizardPage.Size = new Size(536, 366);
            this.reviewWizardPage.TabIndex = 2;
            this.reviewWizardPage.WatermarkImage = Properties.Resources.generalFolder;
            //
            // reviewPageLabel
            //
            this.reviewPageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.reviewPageLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.reviewPageLabel.Location = new Point(176, 9);
            this.reviewPageLabel.Name = "reviewPageLabel";
            this.reviewPageLabel.Size = new Size(348, 50);
            this.reviewPageLabel.TabIndex = 0;
            this.reviewPageLabel.Text = "Ready to save the Folder with these settings:";
            //
            // settingsTextBox
            //
            this.settingsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.settingsTextBox.BackColor = Color.White;
            this.settingsTextBox.Location = new Point(179, 62);
            this.settingsTextBox.Name = "settingsTextBox";
            this.settingsTextBox.ReadOnly = true;
            this.settingsTextBox.Size = new Size(345, 295);
            this.settingsTextBox.TabIndex = 1;
            this.settingsTextBox.Text = "";
            //
            // errorProvider1
            //
            this.errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            //
            // AddFolderWizard
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(536, 405);
            this.ControlBox = false;
            this.Controls.Add(this.wizard1);
            this.MinimumSize = new Size(500, 400);
            this.Name = "AddFolderWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Folder Wizard";
            ((ISupportInitialize) (this.wizard1)).EndInit();
            this.welcomeWizardPage.ResumeLayout(false);
            this.nameWizardPage.ResumeLayout(false);
            this.nameWizardPage.PerformLayout();
            this.reviewWizardPage.ResumeLayout(false);
            ((ISupportInitialize) (this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
