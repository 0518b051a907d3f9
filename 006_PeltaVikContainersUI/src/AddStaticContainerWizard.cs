using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.Wizard;
using Microsoft.SqlServer.MessageBox;
using PeltaVik.ConnectionProperties;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Adds a Static Container under a parent item, or edits the name, description and databases
    /// of a given one. Nothing changes until Commit, so a cancelled wizard leaves the tree as it
    /// was.
    /// </summary>
    public class AddStaticContainerWizard : Form
    {
        #region Fields

        private readonly ObjectBase parent;
        private readonly Container container;
        private readonly bool isNew;
        /// <summary>
        /// Cache of the database names of the server in the server box; cleared when it changes.
        /// </summary>
        private IEnumerable<string> databases;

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
        private WizardPage databasesWizardPage;
        private Label serverLabel;
        private ComboBox serverCombo;
        private Button findServersButton;
        private Label databaseLabel;
        private ComboBox databaseCombo;
        private Button addButton;
        private Button removeButton;
        private ListView databasesListView;
        private ColumnHeader serverColumn;
        private ColumnHeader databaseColumn;
        private WizardWelcomePage reviewWizardPage;
        private Label reviewPageLabel;
        private RichTextBox settingsTextBox;
        private ErrorProvider errorProvider1;

        #endregion Designer Fields

        #region Constructors

        /// <summary>
        /// Creates the wizard for a new Static Container under parent (container null) or for the
        /// given one; addDatabases opens it on the databases page.
        /// </summary>
        public AddStaticContainerWizard(ObjectBase parent, Container container, bool addDatabases)
        {
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }

            InitializeComponent();

            ActiveControl = this.wizard1;

            this.parent = parent;
            // isNew must be taken from the argument before the null is replaced by a fresh
            // Container below, since Commit relies on it to add the container to the parent only
            // once.
            this.isNew = null == container;
            this.container = container ?? new Container();

            if (!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);

                // A new container is offered the first free default name under its parent.
                nameTextBox.Text = isNew ? this.container.GetUniqueName(parent) : this.container.Name;
                descriptionTextBox.Text = this.container.Description;

                // Only database items are listed. Other item types in the container are left alone
                // here and in Commit.
                foreach (MsSqlDatabaseInfo database in this.container.Items.Cast<ObjectBase>().OfType<MsSqlDatabaseInfo>())
                {
                    AddDatabaseItem(database);
                }

                // History entries are added from last to first, as the repository wizard does.
                var server_history = ObjectBrowserUISettings.Instance.ServerHistory;
                for (int i = server_history.Count - 1; i >= 0; i--)
                {
                    serverCombo.Items.Add(server_history[i]);
                }

                // The check box holds the inverse of the stored setting.
                doNotShowCheck.Checked = !ContainerUISettings.Instance.ShowAddStaticContainerWelcomePage;
                if (addDatabases)
                {
                    // Opening on the databases page wins over the welcome-page setting.
                    wizard1.SelectedPage = databasesWizardPage;
                    ActiveControl = serverCombo;
                }
                else if (doNotShowCheck.Checked)
                {
                    // Index 1 is nameWizardPage, going by the page order set in
                    // InitializeComponent.
                    wizard1.SelectedIndex = 1;
                    ActiveControl = nameTextBox;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The Static Container the wizard adds or edits.
        /// </summary>
        public Container RelatedObject
        {
            get { return container; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the entered name and description into the Static Container, brings its databases
        /// in line with the list and, for a new one, adds it to the parent.
        /// </summary>
        public void Commit()
        {
            container.Name = nameTextBox.Text;
            container.Description = descriptionTextBox.Text;

            // Taken once so the check below does not walk the list view again for every contained
            // database.
            List<MsSqlDatabaseInfo> listed = ListedDatabases().ToList();
            // The snapshot is needed because database.Remove() changes container.Items while this
            // loop runs over it.
            foreach (MsSqlDatabaseInfo database in container.Items.Cast<ObjectBase>().OfType<MsSqlDatabaseInfo>().ToList())
            {
                // Compared by reference: a database removed and entered again is a new item.
                if (!listed.Any(item => ReferenceEquals(item, database)))
                {
                    database.Remove();
                }
            }

            foreach (MsSqlDatabaseInfo database in listed)
            {
                // Items entered on the databases page have no parent yet. The ones loaded from the
                // container already sit in it and are not added twice.
                if (null == database.Parent)
                {
                    container.Items.Add(database);
                }
            }

            // An edited container is already under its parent, so only a new one is attached.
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
                // State is saved on every close, cancelled or not.
                FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }

        private void welcomeWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
        {
            // The setting is stored only when the welcome page is left with Next, so a skipped
            // welcome page keeps it as it was.
            ContainerUISettings.Instance.ShowAddStaticContainerWelcomePage = !doNotShowCheck.Checked;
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
            // Drops the validation message as soon as the name is edited.
            errorProvider1.SetError(nameTextBox, string.Empty);
        }

        private IEnumerable<MsSqlDatabaseInfo> ListedDatabases()
        {
            // Every Tag is an MsSqlDatabaseInfo, because AddDatabaseItem is the only place that
            // fills the list.
            return databasesListView.Items.Cast<ListViewItem>().Select(item => (MsSqlDatabaseInfo) item.Tag);
        }

        private void AddDatabaseItem(MsSqlDatabaseInfo database)
        {
            var item = new ListViewItem(new[] { database.DataSource, database.DatabaseName }) { Tag = database };
            databasesListView.Items.Add(item);
        }

        /// <summary>
        /// The connection the databases of this container resolve to, pointed at the server in the
        /// server box; a new container resolves through its parent.
        /// </summary>
        private SqlConnectionProperties ServerConnectionProperties()
        {
            OrgUnitBase unit = isNew ? parent as OrgUnitBase : container;
            // Cloned so setting the server below does not alter the unit's own resolved
            // properties. A parent that is not an OrgUnitBase falls back to default properties.
            SqlConnectionProperties properties = (null != unit ? unit.ResolvedConnectionProperties.Clone() : new SqlConnectionProperties());
            properties.DataSource = serverCombo.Text.Trim();
            // Cleared so the connection used to list databases is not tied to one catalog.
            properties.InitialCatalog = string.Empty;
            return properties;
        }

        private void serverCombo_TextChanged(object sender, EventArgs e)
        {
            // A new server makes the cached list and the chosen database stale.
            databases = null;
            databaseCombo.Items.Clear();
            errorProvider1.SetError(findServersButton, string.Empty);
        }

        private void databaseCombo_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.SetError(databaseCombo, string.Empty);
        }

        private void findServersButton_Click(object sender, EventArgs e)
        {
            using (var select_server_dialog = new SelectServerDialog())
            {
                if (DialogResult.OK == select_server_dialog.ShowDialog(this))
                {
                    Server server = select_server_dialog.Server;
                    if (null != server)
                    {
                        serverCombo.Text = server.ConnectionProperties.DataSource;
                    }
                }
            }
        }

        private void databaseCombo_DropDown(object sender, EventArgs e)
        {
            // Skips the query when no server is entered or the list is already filled.
            // serverCombo_TextChanged empties it, so it refills only after the server changes.
            if (0 == serverCombo.Text.Trim().Length || 0 != databaseCombo.Items.Count)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The cache is set only when the query and ToList succeed. A failed connection
                // leaves it null, so the next drop-down tries again.
                var dbs = this.databases ?? (this.databases = Server.GetDatabaseNames(ServerConnectionProperties()).ToList());
                foreach (var db in dbs)
                {
                    databaseCombo.Items.Add(db);
                }
            }
            catch (Exception exception)
            {
                // Reset before the message box so the wait cursor does not stay up while the box
                // is shown.
                Cursor.Current = Cursors.Default;
                var exceptionMessageBox =
                    new ExceptionMessageBox(new ApplicationException(string.Format("Could not connect to {0}", serverCombo.Text.Trim()), exception))
                    {
                        Caption = "Combine",
                        Symbol = ExceptionMessageBoxSymbol.Error
                    };
                exceptionMessageBox.Show(this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            string server = serverCombo.Text.Trim();
            string database_name = databaseCombo.Text.Trim();
            if (0 == server.Length)
            {
                // The missing-server error is shown beside the find button and cleared when the
                // server text changes.
                errorProvider1.SetError(findServersButton, "Please specify a server.");
                return;
            }

            if (0 == database_name.Length)
            {
                errorProvider1.SetError(databaseCombo, "Please specify a database.");
                return;
            }

            var database = new MsSqlDatabaseInfo { DataSource = server, DatabaseName = database_name };
            if (ListedDatabases().Any(listed => database.IsDuplicateItem(listed)))
            {
                errorProvider1.SetError(databaseCombo, "The database is already in the container.");
                return;
            }

            AddDatabaseItem(database);
            // A server enters the history only once a database on it has been added.
            ObjectBrowserUISettings.Instance.AddToServerHistory(server);
            // Clearing the text also clears any database error through databaseCombo_TextChanged.
            databaseCombo.Text = string.Empty;
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // Copied first because removing an item changes SelectedItems.
            foreach (ListViewItem item in databasesListView.SelectedItems.Cast<ListViewItem>().ToList())
            {
                databasesListView.Items.Remove(item);
            }
        }

        private void wizard1_SelectionChanging(object sender, WizardPageCancelEventArgs e)
        {
            // The summary is rebuilt whenever the review page is selected, so it reflects edits
            // made after going back.
            if (reviewWizardPage.Name == e.Page.Name)
            {
                var sb = new StringBuilder();
                sb.AppendLine("Static Container:").AppendLine();
                // Shown trimmed, the same way the name page validates it.
                sb.AppendLine(string.Format("\tName: {0}", nameTextBox.Text.Trim()));
                sb.AppendLine(string.Format("\tDescription: {0}", descriptionTextBox.Text));
                sb.AppendLine(string.Format("\tLocation: {0}", parent.PathDisplay));
                sb.AppendLine().AppendLine("Databases:").AppendLine();
                foreach (MsSqlDatabaseInfo database in ListedDatabases())
                {
                    sb.AppendLine(string.Format("\t{0}", database.Name));
                }
                settingsTextBox.Text = sb.ToString();
            }
        }

        private void wizard1_CancelButtonClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes a form that was shown modally.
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
            this.databasesWizardPage = new WizardPage();
            this.serverLabel = new Label();
            this.serverCombo = new ComboBox();
            this.findServersButton = new Button();
            this.databaseLabel = new Label();
            this.databaseCombo = new ComboBox();
            this.addButton = new Button();
            this.removeButton = new Button();
            this.databasesListView = new ListView();
            this.serverColumn = new ColumnHeader();
            this.databaseColumn = new ColumnHeader();
            this.reviewWizardPage = new WizardWelcomePage();
            this.reviewPageLabel = new Label();
            this.settingsTextBox = new RichTextBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize) (this.wizard1)).BeginInit();
            this.welcomeWizardPage.SuspendLayout();
            this.nameWizardPage.SuspendLayout();
            this.databasesWizardPage.SuspendLayout();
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
                                                this.databasesWizardPage,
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
            this.welcomeWizardPage.WatermarkImage = Properties.Resources.containerStaticContainer;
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
            this.welcomePageLabel.Text = "Welcome to the Static Container Wizard";
            //
            // welcomePageDescription
            //
            this.welcomePageDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.welcomePageDescription.Location = new Point(178, 69);
            this.welcomePageDescription.Name = "welcomePageDescription";
            this.welcomePageDescription.Size = new Size(316, 227);
            this.welcomePageDescription.TabIndex = 1;
            this.welcomePageDescription.Text = "A Static Container holds the databases that scripts run against together.\r\n\r\nThis wizard names the Static Container, describes it and lists its databases.";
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
            this.nameWizardPage.InteriorPageHeaderImage = Properties.Resources.containerStaticContainer;
            this.nameWizardPage.Name = "nameWizardPage";
            this.nameWizardPage.PageCaption = "Name the Static Container";
            this.nameWizardPage.PageDescription = "Please enter a name and a description for the Static Container.";
            this.nameWizardPage.PageTitleBarText = "Name the Static Container";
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
            // databasesWizardPage
            //
            this.databasesWizardPage.Controls.Add(this.serverLabel);
            this.databasesWizardPage.Controls.Add(this.serverCombo);
            this.databasesWizardPage.Controls.Add(this.findServersButton);
            this.databasesWizardPage.Controls.Add(this.databaseLabel);
            this.databasesWizardPage.Controls.Add(this.databaseCombo);
            this.databasesWizardPage.Controls.Add(this.addButton);
            this.databasesWizardPage.Controls.Add(this.removeButton);
            this.databasesWizardPage.Controls.Add(this.databasesListView);
            this.databasesWizardPage.InteriorPageHeaderImage = Properties.Resources.containerStaticContainer;
            this.databasesWizardPage.Name = "databasesWizardPage";
            this.databasesWizardPage.PageCaption = "Select Databases";
            this.databasesWizardPage.PageDescription = "Please add the databases of the Static Container.";
            this.databasesWizardPage.PageTitleBarText = "Select Databases";
            this.databasesWizardPage.Size = new Size(504, 274);
            this.databasesWizardPage.TabIndex = 2;
            //
            // serverLabel
            //
            this.serverLabel.Location = new Point(32, 19);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new Size(78, 16);
            this.serverLabel.TabIndex = 0;
            this.serverLabel.Text = "SQL &Server:";
            //
            // serverCombo
            //
            this.serverCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.serverCombo.Location = new Point(116, 16);
            this.serverCombo.Name = "serverCombo";
            this.serverCombo.Size = new Size(298, 21);
            this.serverCombo.TabIndex = 1;
            this.serverCombo.TextChanged += new EventHandler(this.serverCombo_TextChanged);
            //
            // findServersButton
            //
            this.findServersButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.findServersButton.Location = new Point(420, 15);
            this.findServersButton.Name = "findServersButton";
            this.findServersButton.Size = new Size(24, 23);
            this.findServersButton.TabIndex = 2;
            this.findServersButton.Text = "...";
            this.findServersButton.Click += new EventHandler(this.findServersButton_Click);
            //
            // databaseLabel
            //
            this.databaseLabel.Location = new Point(32, 51);
            this.databaseLabel.Name = "databaseLabel";
            this.databaseLabel.Size = new Size(78, 16);
            this.databaseLabel.TabIndex = 3;
            this.databaseLabel.Text = "&Database:";
            //
            // databaseCombo
            //
            this.databaseCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.databaseCombo.Location = new Point(116, 48);
            this.databaseCombo.Name = "databaseCombo";
            this.databaseCombo.Size = new Size(298, 21);
            this.databaseCombo.Sorted = true;
            this.databaseCombo.TabIndex = 4;
            this.databaseCombo.DropDown += new EventHandler(this.databaseCombo_DropDown);
            this.databaseCombo.TextChanged += new EventHandler(this.databaseCombo_TextChanged);
            //
            // addButton
            //
            this.addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.addButton.Location = new Point(420, 47);
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(75, 23);
            this.addButton.TabIndex = 5;
            this.addButton.Text = "&Add";
            this.addButton.Click += new EventHandler(this.addButton_Click);
            //
            // databasesListView
            //
            this.databasesListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.databasesListView.Columns.AddRange(new ColumnHeader[] { this.serverColumn, this.databaseColumn });
            this.databasesListView.FullRowSelect = true;
            this.databasesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.databasesListView.HideSelection = false;
            this.databasesListView.Location = new Point(32, 80);
            this.databasesListView.Name = "databasesListView";
            this.databasesListView.Size = new Size(382, 180);
            this.databasesListView.TabIndex = 6;
            this.databasesListView.UseCompatibleStateImageBehavior = false;
            this.databasesListView.View = System.Windows.Forms.View.Details;
            //
            // serverColumn
            //
            this.serverColumn.Text = "Server";
            this.serverColumn.Width = 190;
            //
            // databaseColumn
            //
            this.databaseColumn.Text = "Database";
            this.databaseColumn.Width = 188;
            //
            // removeButton
            //
            this.removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.removeButton.Location = new Point(420, 80);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new Size(75, 23);
            this.removeButton.TabIndex = 7;
            this.removeButton.Text = "&Remove";
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            //
            // reviewWizardPage
            //
            this.reviewWizardPage.BackColor = SystemColors.Window;
            this.reviewWizardPage.Controls.Add(this.settingsTextBox);
            this.reviewWizardPage.Controls.Add(this.reviewPageLabel);
            this.reviewWizardPage.Name = "reviewWizardPage";
            this.reviewWizardPage.Size = new Size(536, 366);
            this.reviewWizardPage.TabIndex = 3;
            this.reviewWizardPage.WatermarkImage = Properties.Resources.containerStaticContainer;
            //
            // reviewPageLabel
            //
            this.reviewPageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.reviewPageLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.reviewPageLabel.Location = new Point(176, 9);
            this.reviewPageLabel.Name = "reviewPageLabel";
            this.reviewPageLabel.Size = new Size(348, 50);
            this.reviewPageLabel.TabIndex = 0;
            this.reviewPageLabel.Text = "Ready to save the Static Container with these settings:";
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
            // AddStaticContainerWizard
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(536, 405);
            this.ControlBox = false;
            this.Controls.Add(this.wizard1);
            this.MinimumSize = new Size(500, 400);
            this.Name = "AddStaticContainerWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Static Container Wizard";
            ((ISupportInitialize) (this.wizard1)).EndInit();
            this.welcomeWizardPage.ResumeLayout(false);
            this.nameWizardPage.ResumeLayout(false);
            this.nameWizardPage.PerformLayout();
            this.databasesWizardPage.ResumeLayout(false);
            this.reviewWizardPage.ResumeLayout(false);
            ((ISupportInitialize) (this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
