using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.Wizard;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Adds a Dynamic Container under a parent item, or edits the name, description, reference
    /// container and query of a given one. Nothing changes until Commit, so a cancelled wizard
    /// leaves the tree as it was.
    /// </summary>
    public class AddDynamicContainerWizard : Form
    {
        #region Fields

        private readonly ObjectBase parent;
        private readonly DynamicContainer container;
        /// <summary>
        /// Fixed at construction. It decides whether Commit adds the container to parent and
        /// whether the open-query option is shown.
        /// </summary>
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
        private WizardPage referenceWizardPage;
        private Label referenceLabel;
        private ComboBox referenceCombo;
        private WizardPage queryWizardPage;
        private TextBox queryTextBox;
        private CheckBox openQueryCheck;
        private WizardWelcomePage reviewWizardPage;
        private Label reviewPageLabel;
        private RichTextBox settingsTextBox;
        private ErrorProvider errorProvider1;

        #endregion Designer Fields

        #region Constructors

        /// <summary>
        /// Creates the wizard for a new Dynamic Container under parent (container null) or for the
        /// given one.
        /// </summary>
        public AddDynamicContainerWizard(ObjectBase parent, DynamicContainer container)
        {
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }

            InitializeComponent();

            ActiveControl = this.wizard1;

            this.parent = parent;
            this.isNew = null == container;
            this.container = container ?? new DynamicContainer();

            // Settings and tree data are not touched while the form is hosted in the designer.
            if (!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);

                // A new container is offered the first free default name under its parent.
                nameTextBox.Text = isNew ? this.container.GetUniqueName(parent) : this.container.Name;
                descriptionTextBox.Text = this.container.Description;

                // The reference can be any Static Container of the Environment the dynamic
                // container belongs to (dynamic ones are not listed).
                Environment environment = isNew ? (parent as OrgUnitBase)?.Environment : this.container.Environment;
                ObjectBaseCollection containers = null != environment
                    ? environment.Items.GetAllOfType(typeof(Container), true, null, false)
                    : null;
                if (null != containers)
                {
                    foreach (Container item in containers)
                    {
                        referenceCombo.Items.Add(item);
                    }
                }

                // An existing container without a reference falls back to the first listed Static
                // Container. An empty list leaves nothing selected.
                Container reference = isNew ? null : this.container.Reference.Container;
                if (null != reference)
                {
                    referenceCombo.SelectedItem = reference;
                }
                else if (0 < referenceCombo.Items.Count)
                {
                    referenceCombo.SelectedIndex = 0;
                }

                queryTextBox.Text = isNew ? DynamicContainerQuery.DefaultText : this.container.Query.Text;
                // Only a new container's query is opened afterwards by the container manager.
                openQueryCheck.Visible = isNew;

                doNotShowCheck.Checked = !ContainerUISettings.Instance.ShowAddDynamicContainerWelcomePage;
                if (doNotShowCheck.Checked)
                {
                    // Index 1 is nameWizardPage because of the page order set in
                    // InitializeComponent. Reordering the pages changes which page this skips to.
                    wizard1.SelectedIndex = 1;
                    ActiveControl = nameTextBox;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The Dynamic Container the wizard adds or edits.
        /// </summary>
        public DynamicContainer RelatedObject
        {
            get { return container; }
        }

        /// <summary>
        /// Whether the new container's query is to be opened in an editor once it is added.
        /// </summary>
        public bool OpenQueryWhenDone
        {
            get { return openQueryCheck.Checked; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the entered name, description, reference container and query into the Dynamic
        /// Container and, for a new one, adds it to the parent.
        /// </summary>
        public void Commit()
        {
            // Fields are written before the container joins parent, so the parent only ever
            // receives a filled-in container. For an existing container they change it in place.
            container.Name = nameTextBox.Text;
            container.Description = descriptionTextBox.Text;
            container.Reference.Container = referenceCombo.SelectedItem as Container;
            container.Query.Text = queryTextBox.Text;

            if (isNew)
            {
                parent.Items.Add(container);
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
                // Saved on every close, cancelled or finished, so size and position persist either
                // way.
                FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }

        private void welcomeWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // Stored only when Next is pressed on the welcome page. When the page is skipped, the
            // setting is left unchanged.
            ContainerUISettings.Instance.ShowAddDynamicContainerWelcomePage = !doNotShowCheck.Checked;
        }

        private void nameWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // The name is checked against the parent as the Name setter would, which would
            // otherwise drop an invalid name silently.
            ValidateResult result = container.ValidateName(nameTextBox.Text.Trim(), parent);
            if (ValidateResult.Valid != result)
            {
                errorProvider1.SetError(nameTextBox, result.GetDescription());
                e.Cancel = true;
            }
        }

        private void nameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Any edit clears the error, so an old message does not outlive the text it described.
            errorProvider1.SetError(nameTextBox, string.Empty);
        }

        private void referenceWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // This can only be null when no Static Container was listed.
            if (null == referenceCombo.SelectedItem)
            {
                errorProvider1.SetError(referenceCombo, "Please select the Static Container that holds the Reference database.");
                e.Cancel = true;
            }
        }

        private void referenceCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(referenceCombo, string.Empty);
        }

        private void queryWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // A query of only spaces or line breaks counts as empty.
            if (0 == queryTextBox.Text.Trim().Length)
            {
                errorProvider1.SetError(queryTextBox, "Please enter the query that lists the databases.");
                e.Cancel = true;
            }
        }

        private void queryTextBox_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(queryTextBox, string.Empty);
        }

        private void wizard1_SelectionChanging(object sender, WizardPageCancelEventArgs e)
        {
            // The summary is rebuilt on page changes that involve the review page, so it reflects
            // edits made after going back.
            if (reviewWizardPage.Name == e.Page.Name)
            {
                var sb = new StringBuilder();
                sb.AppendLine("Dynamic Container:").AppendLine();
                sb.AppendLine(string.Format("\tName: {0}", nameTextBox.Text.Trim()));
                sb.AppendLine(string.Format("\tDescription: {0}", descriptionTextBox.Text));
                sb.AppendLine(string.Format("\tLocation: {0}", parent.PathDisplay));
                Container reference = referenceCombo.SelectedItem as Container;
                sb.AppendLine(string.Format("\tReference: {0}", null != reference ? reference.RelativePath : string.Empty));
                sb.AppendLine().AppendLine("Query:").AppendLine();
                sb.AppendLine(queryTextBox.Text);
                settingsTextBox.Text = sb.ToString();
            }
        }

        private void wizard1_CancelButtonClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form and passes through OnClosing.
            DialogResult = DialogResult.Cancel;
        }

        private void wizard1_FinishButtonClick(object sender, EventArgs e)
        {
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
            this.referenceWizardPage = new WizardPage();
            this.referenceLabel = new Label();
            this.referenceCombo = new ComboBox();
            this.queryWizardPage = new WizardPage();
            this.queryTextBox = new TextBox();
            this.openQueryCheck = new CheckBox();
            this.reviewWizardPage = new WizardWelcomePage();
            this.reviewPageLabel = new Label();
            this.settingsTextBox = new RichTextBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize) (this.wizard1)).BeginInit();
            this.welcomeWizardPage.SuspendLayout();
            this.nameWizardPage.SuspendLayout();
            this.referenceWizardPage.SuspendLayout();
            this.queryWizardPage.SuspendLayout();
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
                                                this.referenceWizardPage,
                                                this.queryWizardPage,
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
            this.welcomeWizardPage.WatermarkImage = Properties.Resources.containerDynamicContainer;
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
            this.welcomePageLabel.Text = "Welcome to the Dynamic Container Wizard";
            //
            // welcomePageDescription
            //
            this.welcomePageDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.welcomePageDescription.Location = new Point(178, 69);
            this.welcomePageDescription.Name = "welcomePageDescription";
            this.welcomePageDescription.Size = new Size(316, 227);
            this.welcomePageDescription.TabIndex = 1;
            this.welcomePageDescription.Text = "A Dynamic Container finds its databases when scripts run: its query, run against the Reference database of a Static Container, lists the servers and databases.\r\n\r\nThis wizard names the Dynamic Container, chooses its Static Container and sets its query.";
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
            this.nameWizardPage.InteriorPageHeaderImage = Properties.Resources.containerDynamicContainer;
            this.nameWizardPage.Name = "nameWizardPage";
            this.nameWizardPage.PageCaption = "Name the Dynamic Container";
            this.nameWizardPage.PageDescription = "Please enter a name and a description for the Dynamic Container.";
            this.nameWizardPage.PageTitleBarText = "Name the Dynamic Container";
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
            // referenceWizardPage
            //
            this.referenceWizardPage.Controls.Add(this.referenceLabel);
            this.referenceWizardPage.Controls.Add(this.referenceCombo);
            this.referenceWizardPage.InteriorPageHeaderImage = Properties.Resources.containerDynamicContainer;
            this.referenceWizardPage.Name = "referenceWizardPage";
            this.referenceWizardPage.PageCaption = "Select the Reference";
            this.referenceWizardPage.PageDescription = "Please select the Static Container that holds the Reference database.";
            this.referenceWizardPage.PageTitleBarText = "Select the Reference";
            this.referenceWizardPage.Size = new Size(504, 274);
            this.referenceWizardPage.TabIndex = 2;
            this.referenceWizardPage.NextButtonClick += new WizardPageCancelEventHandler(this.referenceWizardPage_NextButtonClick);
            //
            // referenceLabel
            //
            this.referenceLabel.Location = new Point(32, 19);
            this.referenceLabel.Name = "referenceLabel";
            this.referenceLabel.Size = new Size(92, 16);
            this.referenceLabel.TabIndex = 0;
            this.referenceLabel.Text = "&Static Container:";
            //
            // referenceCombo
            //
            this.referenceCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.referenceCombo.DisplayMember = "RelativePath";
            this.referenceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.referenceCombo.Location = new Point(130, 16);
            this.referenceCombo.Name = "referenceCombo";
            this.referenceCombo.Size = new Size(314, 21);
            this.referenceCombo.TabIndex = 1;
            this.referenceCombo.SelectedIndexChanged += new EventHandler(this.referenceCombo_SelectedIndexChanged);
            //
            // queryWizardPage
            //
            this.queryWizardPage.Controls.Add(this.queryTextBox);
            this.queryWizardPage.Controls.Add(this.openQueryCheck);
            this.queryWizardPage.InteriorPageHeaderImage = Properties.Resources.containerDynamicContainer;
            this.queryWizardPage.Name = "queryWizardPage";
            this.queryWizardPage.PageCaption = "Enter the Query";
            this.queryWizardPage.PageDescription = "Please enter the query that lists the servers and databases of the Dynamic Container.";
            this.queryWizardPage.PageTitleBarText = "Enter the Query";
            this.queryWizardPage.Size = new Size(504, 274);
            this.queryWizardPage.TabIndex = 3;
            this.queryWizardPage.NextButtonClick += new WizardPageCancelEventHandler(this.queryWizardPage_NextButtonClick);
            //
            // queryTextBox
            //
            this.queryTextBox.AcceptsReturn = true;
            this.queryTextBox.AcceptsTab = true;
            this.queryTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.queryTextBox.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.queryTextBox.Location = new Point(8, 8);
            this.queryTextBox.Multiline = true;
            this.queryTextBox.Name = "queryTextBox";
            this.queryTextBox.ScrollBars = ScrollBars.Both;
            this.queryTextBox.Size = new Size(488, 232);
            this.queryTextBox.TabIndex = 0;
            this.queryTextBox.WordWrap = false;
            this.queryTextBox.TextChanged += new EventHandler(this.queryTextBox_TextChanged);
            //
            // openQueryCheck
            //
            this.openQueryCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.openQueryCheck.Location = new Point(8, 248);
            this.openQueryCheck.Name = "openQueryCheck";
            this.openQueryCheck.Size = new Size(488, 20);
            this.openQueryCheck.TabIndex = 1;
            this.openQueryCheck.Text = "&Open the query in an editor when done";
            //
            // reviewWizardPage
            //
            this.reviewWizardPage.BackColor = SystemColors.Window;
            this.reviewWizardPage.Controls.Add(this.settingsTextBox);
            this.reviewWizardPage.Controls.Add(this.reviewPageLabel);
            this.reviewWizardPage.Name = "reviewWizardPage";
            this.reviewWizardPage.Size = new Size(536, 366);
            this.reviewWizardPage.TabIndex = 4;
            this.reviewWizardPage.WatermarkImage = Properties.Resources.containerDynamicContainer;
            //
            // reviewPageLabel
            //
            this.reviewPageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.reviewPageLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.reviewPageLabel.Location = new Point(176, 9);
            this.reviewPageLabel.Name = "reviewPageLabel";
            this.reviewPageLabel.Size = new Size(348, 50);
            this.reviewPageLabel.TabIndex = 0;
            this.reviewPageLabel.Text = "Ready to save the Dynamic Container with these settings:";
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
            // AddDynamicContainerWizard
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(536, 405);
            this.ControlBox = false;
            this.Controls.Add(this.wizard1);
            this.MinimumSize = new Size(500, 400);
            this.Name = "AddDynamicContainerWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Dynamic Container Wizard";
            ((ISupportInitialize) (this.wizard1)).EndInit();
            this.welcomeWizardPage.ResumeLayout(false);
            this.nameWizardPage.ResumeLayout(false);
            this.nameWizardPage.PerformLayout();
            this.referenceWizardPage.ResumeLayout(false);
            this.queryWizardPage.ResumeLayout(false);
            this.queryWizardPage.PerformLayout();
            this.reviewWizardPage.ResumeLayout(false);
            ((ISupportInitialize) (this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
