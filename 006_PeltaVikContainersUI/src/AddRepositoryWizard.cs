/*
 * Runs a wizard dialog that collects SQL Server connection settings for an existing repository,
 * checks them on a worker thread, and shows a summary before closing with OK. Edits on the
 * database page write straight into the one shared ConnectionProperties object, and the page's
 * Next handler checks that the required fields are filled. Entering the verify page queues
 * RunAddExistingVerification, which runs a duplicate check, a connection test and a version check.
 * It reports each step back through two helpers that marshal their work onto the UI thread. The
 * cached list of database names is dropped whenever the server, the credentials or the whole
 * property set changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using PeltaVik.ConnectionProperties;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.Stores;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using ActiproSoftware.Wizard;
	using Diagnostics;
	using Microsoft.SqlServer.MessageBox;
	using Repository;
	using PeltaVik.Threading.SimpleThreadPool;
	using ListView = System.Windows.Forms.ListView;

	public class AddRepositoryWizard : System.Windows.Forms.Form
	{
		/// <summary>
		/// The getter creates an empty instance on first use, so callers never see null. The setter
		/// refreshes every control through UpdateControls.
		/// </summary>
		public SqlConnectionProperties ConnectionProperties
		{
			get
			{
				return _connectionProperties ??
				       ( _connectionProperties = new SqlConnectionProperties() );
			}
			set
			{
				_connectionProperties = value;
				UpdateControls();
			}
		}

		/// <summary>
		/// Throws ArgumentNullException for a null store manager. Settings, history and the initial
		/// authentication mode are only applied outside the designer.
		/// </summary>
		public AddRepositoryWizard( StoreManager storeManager )
		{
			if( null == storeManager )
			{
				throw new System.ArgumentNullException( "storeManager" );
			}

			InitializeComponent();

			ActiveControl = wizard1;

			if( false == DesignMode )
			{
				FormSettings.Instance.RestoreState( this, false );
				this.storeManager = storeManager;

				doNotShowCheckBox.Checked =
					false == ContainerUISettings.Instance.ShowAddRepositoryWelcomePage;
				// With the welcome page turned off, the wizard opens on index 1, which is the
				// database page in the order InitializeComponent adds the pages.
				if( true == doNotShowCheckBox.Checked )
				{
					wizard1.SelectedIndex = 1;
					ActiveControl = serverCombo;
				}

				var server_history =
					ObjectBrowserUISettings.Instance.ServerHistory;
				if( server_history.Count > 0 )
				{
					// History entries are added from the last one to the first.
					for( int i = server_history.Count - 1; i >= 0; i-- )
					{
						serverCombo.Items.Add( server_history[ i ] );
					}
				}

				// Changing the index from none to 0 raises SelectedIndexChanged. That handler
				// switches to Windows authentication and disables the login fields.
				authTypeComboBox.SelectedIndex = 0; // force an update
			}
		}

		/// <summary>
		/// Saves the window state restored in the constructor, again only outside the designer.
		/// </summary>
		protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
		{
			if( false == DesignMode )
			{
				FormSettings.Instance.SaveState( this, false );
			}

			base.OnClosing( e );
		}

		/// <summary>
		/// The default advance is always cancelled, so the page changes only through the explicit
		/// jump at the end. Every missing field gets its own error marker, so all problems show at
		/// once. Login name and password are required only for SQL Server authentication, and an
		/// empty password counts as missing.
		/// </summary>
		private void selectDatabasePage_NextButtonClick( object sender, WizardPageCancelEventArgs e )
		{
			e.Cancel = true;

			Boolean can_move_on = true;
			if( String.IsNullOrEmpty( ConnectionProperties.DataSource ) )
			{
				errorProvider1.SetError( findServersButton, "Please specify a server." );
				can_move_on = false;
			}

			if( false == ConnectionProperties.IntegratedSecurity )
			{
				if( String.IsNullOrEmpty( ConnectionProperties.UserID ) )
				{
					errorProvider1.SetError( loginNameTextBox, "Please specify a login name." );
					can_move_on = false;
				}

				if( String.IsNullOrEmpty( ConnectionProperties.Password ) )
				{
					errorProvider1.SetError( passwordTextBox, "Please specify the password." );
					can_move_on = false;
				}
			}

			if( String.IsNullOrEmpty( ConnectionProperties.InitialCatalog ) )
			{
				errorProvider1.SetError( databaseCombo, "Please select a database." );
				can_move_on = false;
			}

			if( true == can_move_on )
			{
				wizard1.SelectedPage = verifyAddExistingPage;
			}
		}

		/// <summary>
		/// Going back from the review page lands on the database page and skips the verify page.
		/// Moving forward again therefore reruns the verification.
		/// </summary>
		private void reviewWizardPage_BackButtonClick( object sender, WizardPageCancelEventArgs e )
		{
			// jump back to the previous page
			e.Cancel = true;

			wizard1.SelectedPage = selectDatabasePage;
		}

		private void welcomeWizardPage_NextButtonClick( object sender, WizardPageCancelEventArgs e )
		{
			// The stored flag is the inverse of the checkbox.
			ContainerUISettings.Instance.ShowAddRepositoryWelcomePage = !doNotShowCheckBox.Checked;
		}

		private void wizard1_CancelButtonClick( object sender, System.EventArgs e )
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void wizard1_FinishButtonClick( object sender, System.EventArgs e )
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Runs after the verify page becomes current. The item keys "1" to "3" are the keys
		/// SetVerifyAddExistingStepStatus looks up. Each visit starts a new one-thread pool,
		/// passing ConnectionProperties as the work item state.
		/// </summary>
		private void wizard1_SelectionChanged( object sender, System.EventArgs e )
		{
			if( verifyAddExistingPage.Name == wizard1.SelectedPage.Name )
			{
				verifyListView.Items.Clear();
				verifyListView.Items.Add( "1", "Check for duplicate entry", -1 );
				verifyListView.Items.Add( "2", "Connect to database", -1 );
				verifyListView.Items.Add( "3", "Verify repository version", -1 );
				var pool = new SimpleThreadPool( 1 );
				pool.QueueUserWorkItem( RunAddExistingVerification, ConnectionProperties );
			}
		}

		/// <summary>
		/// Runs before the target page is shown. For the review page, only keys for which
		/// ShouldSerialize returns true are listed, so unset defaults are left out. For the verify
		/// page, both buttons are disabled until the worker re-enables them.
		/// </summary>
		private void wizard1_SelectionChanging( object sender, WizardPageCancelEventArgs e )
		{
			if( reviewWizardPage.Name == e.Page.Name )
			{
				var sb = new StringBuilder();

				sb.AppendLine( "Connection Properties:" ).AppendLine();
				foreach( string key in ConnectionProperties.ConnectionStringBuilder.Keys )
				{
					if( true ==
					    ConnectionProperties.ConnectionStringBuilder.ShouldSerialize( key ) )
					{
						sb.AppendLine(
							String.Format( "\t{0}: {1}", key, ConnectionProperties.ConnectionStringBuilder[key] ) );
					}
				}

				this.settingsRichTextBox.Text = sb.ToString();
			}
			else if( verifyAddExistingPage.Name == e.Page.Name )
			{
				SetVerifyAddExistingButtons( false, false );
			}
		}

		private void welcomeWizardPage_HelpButtonClick( object sender, System.EventArgs e )
		{
			HelpLink.ShowHelp( this, HelpLink.AddRepository );
		}

		/// <summary>
		/// The dialog edits a clone, so Cancel leaves the current properties untouched. OK replaces
		/// them through the setter, which refreshes the controls.
		/// </summary>
		private void advancedButton_Click( object sender, System.EventArgs e )
		{
			var connection_properties_dialog =
				new ConnectionPropertiesDialog<SqlConnectionProperties>( ConnectionProperties.Clone() );
			if( System.Windows.Forms.DialogResult.OK ==
			    connection_properties_dialog.ShowDialog( this ) )
			{
				ConnectionProperties = connection_properties_dialog.ConnectionProperties;
			}
		}

		/// <summary>
		/// The names come from the cache or from a single server query. If the query throws, the
		/// cache stays null, so the next drop-down tries again.
		/// </summary>
		private void databaseCombo_BeforeDropDown( object sender, System.EventArgs e )
		{
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				databaseCombo.Items.Clear();

				var dbs = this.databases ??
				          ( this.databases = Server.GetDatabaseNames( this.ConnectionProperties ) );
				foreach( var db in dbs )
				{
					databaseCombo.Items.Add( db );
				}
			}
			catch( Exception exception )
			{
				// The cursor is reset before the message box opens, so the box is not shown under
				// a wait cursor. The finally block resets it again on every path.
				Cursor.Current = System.Windows.Forms.Cursors.Default;
				var server = ConnectionProperties.DataSource;
				// A blank or whitespace data source is shown as "server", for example "Could not
				// connect to server".
				var message =
					String.Format(
						"Could not connect to {0}", String.IsNullOrWhiteSpace( server ) ? "server" : server );
				var exceptionMessageBox =
					new ExceptionMessageBox( new System.ApplicationException( message, exception ) )
					{
						Caption = "Combine",
						Symbol = ExceptionMessageBoxSymbol.Error
					};
				exceptionMessageBox.Show( this );
			}
			finally
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// A clone of the chosen server's properties replaces the current set. A null server or a
		/// cancelled dialog changes nothing.
		/// </summary>
		private void findServersButton_Click( object sender, System.EventArgs e )
		{
			using( var select_server_dialog = new SelectServerDialog() )
			{
				if( System.Windows.Forms.DialogResult.OK ==
				    select_server_dialog.ShowDialog( this ) )
				{
					Server server = select_server_dialog.Server;
					if( null != server )
					{
						ConnectionProperties = server.ConnectionProperties.Clone();
					}
				}
			}
		}

		/// <summary>
		/// Database names belong to the old server, so the cache, the combo contents and
		/// InitialCatalog are all cleared. The database page then requires a new choice.
		/// </summary>
		private void serverCombo_ValueChanged( object sender, System.EventArgs e )
		{
			ConnectionProperties.DataSource = ( sender as UltraComboEditor )?.Text;
			databases = null;

			databaseCombo.Items.Clear();
			databaseCombo.Text = string.Empty;
			databaseCombo.Value = null;
			ConnectionProperties.InitialCatalog = string.Empty;

			errorProvider1.SetError( findServersButton, String.Empty );
		}

		private void authTypeComboBox_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			// Index 0 is "Windows" and 1 is "SQL Server". A sender that is not a ComboBox yields
			// -1, which takes the SQL Server branch.
			int index = ( sender as System.Windows.Forms.ComboBox )?.SelectedIndex ?? -1;
			if( 0 == index )
			{
				ConnectionProperties.IntegratedSecurity = true;
				ConnectionProperties.UserID = String.Empty;
				ConnectionProperties.Password = String.Empty;

				errorProvider1.SetError( loginNameTextBox, String.Empty );
				errorProvider1.SetError( passwordTextBox, String.Empty );
			}
			else
			{
				ConnectionProperties.IntegratedSecurity = false;
				ConnectionProperties.UserID = loginNameTextBox.Text;
				ConnectionProperties.Password = passwordTextBox.Text;
			}

			UpdateControls();
		}

		private void loginNameTextBox_TextChanged( object sender, System.EventArgs e )
		{
			// The database list depends on the login, so every keystroke drops the cache.
			databases = null;
			ConnectionProperties.UserID = ( sender as System.Windows.Forms.TextBox )?.Text;
			errorProvider1.SetError( loginNameTextBox, String.Empty );
		}

		private void passwordTextBox_TextChanged( object sender, System.EventArgs e )
		{
			databases = null;
			ConnectionProperties.Password = ( sender as System.Windows.Forms.TextBox )?.Text;
			errorProvider1.SetError( passwordTextBox, String.Empty );
		}

		private void databaseCombo_ValueChanged( object sender, System.EventArgs e )
		{
			ConnectionProperties.InitialCatalog = ( sender as UltraComboEditor )?.Text;
			errorProvider1.SetError( databaseCombo, String.Empty );
		}

		/// <summary>
		/// Runs on the pool thread, so it touches the UI only through the two marshaling helpers.
		/// Each failure marks its step with the error image, enables only Back and returns, leaving
		/// later steps blank. Only full success enables Next. A 500 ms pause comes before each
		/// step.
		/// </summary>
		private void RunAddExistingVerification( object state )
		{
			SetVerifyAddExistingStepStatus( 1, "Working...", VerifyItemListImage.StopWatch );
			System.Threading.Thread.Sleep( 500 );

			var connection_properties = state as SqlConnectionProperties;
			if( null == connection_properties )
			{
				SetVerifyAddExistingStepStatus( 1, "Unable to retrieve database information",
				                                VerifyItemListImage.Error );
				SetVerifyAddExistingButtons( false, true );
				return;
			}

			// duplicate check
			if( storeManager.Stores.Cast<StoreBase>()
			                .Any(
				                store =>
				                {
					                // Only a DatabaseStore can match. It counts as a duplicate
					                // only when server name, instance name, port and initial
					                // catalog are all equal.
					                var database_store = store as DatabaseStore;
					                if( ( null != database_store ) &&
					                    ConnectionProperties.ServerName.Equals(
						                    database_store.ConnectionProperties.ServerName ) &&
					                    ConnectionProperties.InstanceName.Equals(
						                    database_store.ConnectionProperties.InstanceName ) )
					                {
						                if( ConnectionProperties.ServerPort.Equals(
							                database_store.ConnectionProperties.ServerPort ) )
						                {
							                return ConnectionProperties.InitialCatalog.Equals(
								                database_store.ConnectionProperties.InitialCatalog );
						                }
					                }
					                return false;
				                } ) )
			{
				SetVerifyAddExistingStepStatus( 1,
				                                "Repository already exists in Container Manager",
				                                VerifyItemListImage.Error );
				SetVerifyAddExistingButtons( false, true );
				return;
			}

			SetVerifyAddExistingStepStatus( 1, "Success", VerifyItemListImage.Check );
			SetVerifyAddExistingStepStatus( 2, "Working...", VerifyItemListImage.StopWatch );
			System.Threading.Thread.Sleep( 500 );

			// The using block disposes the connection on every early return too.
			using( var connection = new SqlConnection( connection_properties.ConnectionString ) )
			{
				try
				{
					connection.Open();
				}
				catch( Exception )
				{
					SetVerifyAddExistingStepStatus( 2,
					                                "Unable to connect to the database",
					                                VerifyItemListImage.Error );
					SetVerifyAddExistingButtons( false, true );
					return;
				}
				SetVerifyAddExistingStepStatus( 2, "Success", VerifyItemListImage.Check );

				try
				{
					SetVerifyAddExistingStepStatus( 3, "Working...", VerifyItemListImage.StopWatch );
					System.Threading.Thread.Sleep( 500 );

					var ufn_get_version = new ufnGetVersion( connection );
					ufn_get_version.Execute();
					// Any version other than 1 is rejected. Exceptions from the version call are
					// shown with the text from Lawg.GetExceptionMessages.
					if( 1 != ufn_get_version.ReturnValue )
					{
						SetVerifyAddExistingStepStatus( 3, "Unsupported version detected",
						                                VerifyItemListImage.Error );
						SetVerifyAddExistingButtons( false, true );
						return;
					}
				}
				catch( Exception exception )
				{
					SetVerifyAddExistingStepStatus( 3, Lawg.GetExceptionMessages( exception ),
					                                VerifyItemListImage.Error );
					SetVerifyAddExistingButtons( false, true );
					return;
				}

				SetVerifyAddExistingStepStatus( 3, "Success", VerifyItemListImage.Check );
			}

			SetVerifyAddExistingButtons( true, true );
		}

		/// <summary>
		/// Can be called from the worker thread. BeginInvoke queues the call without blocking the
		/// worker. After the form is disposed, the call does nothing.
		/// </summary>
		private void SetVerifyAddExistingButtons( bool nextEnabled, bool backEnabled )
		{
			if( true == IsDisposed )
			{
				return;
			}

			if( true == InvokeRequired )
			{
				BeginInvoke( new SetVerifyAddExistingButtonsDelegate( SetVerifyAddExistingButtons ),
				             nextEnabled,
				             backEnabled );
				return;
			}

			verifyAddExistingPage.BackButtonEnabled = backEnabled
				                                          ? WizardButtonEnabledDefault.True
				                                          : WizardButtonEnabledDefault.False;
			verifyAddExistingPage.NextButtonEnabled = nextEnabled
				                                          ? WizardButtonEnabledDefault.True
				                                          : WizardButtonEnabledDefault.False;
		}

		/// <summary>
		/// Follows the same threading and disposal rules as SetVerifyAddExistingButtons.
		/// </summary>
		private void SetVerifyAddExistingStepStatus( int step, string status, VerifyItemListImage image )
		{
			if( true == IsDisposed )
			{
				return;
			}

			if( true == InvokeRequired )
			{
				BeginInvoke( new SetVerifyAddExistingStepStatusDelegate( SetVerifyAddExistingStepStatus ),
				             step,
				             status,
				             image );
				return;
			}

			// The key is the step number as text, matching the keys "1" to "3" added on page
			// entry. An unknown step is ignored.
			var key = step.ToString().Trim();
			if( false == verifyListView.Items.ContainsKey( key ) )
			{
				return;
			}
			var item = verifyListView.Items[ key ];
			// A new item holds only its step text, so the status column is added the first time.
			if( 1 == item.SubItems.Count )
			{
				item.SubItems.Add( String.Empty );
			}
			item.SubItems[ 1 ].Text = status;
			// The enum value is used directly as an index into the image list.
			item.ImageIndex = (int)image;
		}

		/// <summary>
		/// Copies the connection properties into the controls. Setting control values can raise
		/// their change handlers, which write back into the properties. The cache is dropped
		/// because the properties may now name another server.
		/// </summary>
		private void UpdateControls()
		{
			databases = null;

			serverCombo.Text = ConnectionProperties.DataSource;

			if( true == ConnectionProperties.IntegratedSecurity )
			{
				// The index is set before the boxes are cleared. The boxes' TextChanged handlers
				// then also clear UserID and Password.
				authTypeComboBox.SelectedIndex = 0;
				loginNameTextBox.Text = String.Empty;
				passwordTextBox.Text = String.Empty;

				loginNameLabel.Enabled = false;
				loginNameTextBox.Enabled = false;

				passwordLabel.Enabled = false;
				passwordTextBox.Enabled = false;
			}
			else
			{
				loginNameLabel.Enabled = true;
				loginNameTextBox.Enabled = true;

				passwordLabel.Enabled = true;
				passwordTextBox.Enabled = true;

				// The boxes are filled before the index changes: its handler copies them into the
				// connection properties.
				loginNameTextBox.Text = ConnectionProperties.UserID;
				passwordTextBox.Text = ConnectionProperties.Password;
				authTypeComboBox.SelectedIndex = 1;
			}

			databaseCombo.Text = ConnectionProperties.InitialCatalog;
		}

		protected override void Dispose( bool disposing )
		{
			if( true == disposing )
			{
				components?.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Adds the pages in the order welcome, database, verify, review, which the constructor's
		/// index 1 depends on. The wizard's and the welcome page's help buttons share one handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.Wizard.WindowsClassicWizardRenderer windowsClassicWizardRenderer1 =
				new ActiproSoftware.Wizard.WindowsClassicWizardRenderer();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager( typeof( AddRepositoryWizard ) );
			this.wizard1 = new ActiproSoftware.Wizard.Wizard();
			this.welcomeWizardPage = new ActiproSoftware.Wizard.WizardWelcomePage();
			this.welcomePageLabel2 = new System.Windows.Forms.Label();
			this.doNotShowCheckBox = new System.Windows.Forms.CheckBox();
			this.welcomePageLabel1 = new System.Windows.Forms.Label();
			this.selectDatabasePage = new ActiproSoftware.Wizard.WizardPage();
			this.advancedButton = new System.Windows.Forms.Button();
			this.findServersButton = new System.Windows.Forms.Button();
			this.authTypeLabel = new System.Windows.Forms.Label();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.loginNameLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.loginNameTextBox = new System.Windows.Forms.TextBox();
			this.authTypeComboBox = new System.Windows.Forms.ComboBox();
			this.databaseCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.databaseLabel = new System.Windows.Forms.Label();
			this.serverCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.sqlServerLabel = new System.Windows.Forms.Label();
			this.verifyAddExistingPage = new ActiproSoftware.Wizard.WizardPage();
			this.verifyListView = new System.Windows.Forms.ListView();
			this.stepColumn = new System.Windows.Forms.ColumnHeader();
			this.statusColumn = new System.Windows.Forms.ColumnHeader();
			this.verifyListViewImageList = new System.Windows.Forms.ImageList( this.components );
			this.reviewWizardPage = new ActiproSoftware.Wizard.WizardWelcomePage();
			this.settingsRichTextBox = new System.Windows.Forms.RichTextBox();
			this.reviewPageLabel = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider( this.components );
			( (System.ComponentModel.ISupportInitialize)( this.wizard1 ) ).BeginInit();
			this.welcomeWizardPage.SuspendLayout();
			this.selectDatabasePage.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.databaseCombo ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.serverCombo ) ).BeginInit();
			this.verifyAddExistingPage.SuspendLayout();
			this.reviewWizardPage.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.errorProvider1 ) ).BeginInit();
			this.SuspendLayout();
			//
			// wizard1
			//
			this.wizard1.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) |
				( System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) );
			this.wizard1.FormAcceptButton = ActiproSoftware.Wizard.WizardAcceptButtonDefault.FinishButton;
			this.wizard1.FormCancelButton = ActiproSoftware.Wizard.WizardCancelButtonDefault.CancelButton;
			this.wizard1.Location = new System.Drawing.Point( 0, 0 );
			this.wizard1.Name = "wizard1";
			this.wizard1.Pages.AddRange(
				new ActiproSoftware.Wizard.WizardPage[] {
															this.welcomeWizardPage,
															this.selectDatabasePage,
															this.verifyAddExistingPage,
															this.reviewWizardPage} );
			this.wizard1.Renderer = windowsClassicWizardRenderer1;
			this.wizard1.Size = new System.Drawing.Size( 536, 405 );
			this.wizard1.TabIndex = 0;
			this.wizard1.Text = "wizard1";
			this.wizard1.CancelButtonClick +=
				new System.EventHandler( this.wizard1_CancelButtonClick );
			this.wizard1.FinishButtonClick +=
				new System.EventHandler( this.wizard1_FinishButtonClick );
			this.wizard1.HelpButtonClick +=
				new System.EventHandler( this.welcomeWizardPage_HelpButtonClick );
			this.wizard1.SelectionChanged +=
				new System.EventHandler( this.wizard1_SelectionChanged );
			this.wizard1.SelectionChanging +=
				new ActiproSoftware.Wizard.WizardPageCancelEventHandler( 
					this.wizard1_SelectionChanging );
			//
			// welcomeWizardPage
			//
			this.welcomeWizardPage.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) |
				( System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) );
			this.welcomeWizardPage.BackColor = System.Drawing.SystemColors.Window;
			this.welcomeWizardPage.Controls.Add( this.welcomePageLabel2 );
			this.welcomeWizardPage.Controls.Add( this.doNotShowCheckBox );
			this.welcomeWizardPage.Controls.Add( this.welcomePageLabel1 );
			this.welcomeWizardPage.IsInteriorPage = false;
			this.welcomeWizardPage.Location = new System.Drawing.Point( 0, 0 );
			this.welcomeWizardPage.Name = "welcomeWizardPage";
			this.welcomeWizardPage.PageCaption = "";
			this.welcomeWizardPage.PageDescription = "";
			this.welcomeWizardPage.Size = new System.Drawing.Size( 536, 366 );
			this.welcomeWizardPage.TabIndex = 0;
			this.welcomeWizardPage.WatermarkImage =
				( (System.Drawing.Image)( Properties.Resources.containerRepositoryNew ) );
			this.welcomeWizardPage.HelpButtonClick +=
				new System.EventHandler( this.welcomeWizardPage_HelpButtonClick );
			this.welcomeWizardPage.NextButtonClick +=
				new ActiproSoftware.Wizard.WizardPageCancelEventHandler( 
					this.welcomeWizardPage_NextButtonClick );
			//
			// welcomePageLabel2
			//
			this.welcomePageLabel2.Anchor =
				( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) |
				System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.welcomePageLabel2.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.welcomePageLabel2.Location = new System.Drawing.Point( 179, 69 );
			this.welcomePageLabel2.Name = "welcomePageLabel2";
			this.welcomePageLabel2.Size = new System.Drawing.Size( 345, 227 );
			this.welcomePageLabel2.TabIndex = 4;
			this.welcomePageLabel2.Text = "Repositories store Environments and Containers in a centralized database, which can be shared between users. " +
			                              "Repositories allow changes made by one user to be easily retrieved and used by other users.";
			//
			// doNotShowCheckBox
			//
			this.doNotShowCheckBox.Anchor =
				( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left );
			this.doNotShowCheckBox.Location = new System.Drawing.Point( 184, 335 );
			this.doNotShowCheckBox.Name = "doNotShowCheckBox";
			this.doNotShowCheckBox.Size = new System.Drawing.Size( 280, 20 );
			this.doNotShowCheckBox.TabIndex = 3;
			this.doNotShowCheckBox.Text = "Do not show welcome page next time";
			//
			// welcomePageLabel1
			//
			this.welcomePageLabel1.Anchor =
				( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
				( System.Windows.Forms.AnchorStyles.Right ) );
			this.welcomePageLabel1.Font =
				new System.Drawing.Font(
					"Verdana",
					12F,
					System.Drawing.FontStyle.Bold );
			this.welcomePageLabel1.Location = new System.Drawing.Point( 176, 9 );
			this.welcomePageLabel1.Name = "welcomePageLabel1";
			this.welcomePageLabel1.Size = new System.Drawing.Size( 348, 59 );
			this.welcomePageLabel1.TabIndex = 0;
			this.welcomePageLabel1.Text = "Welcome to the Add Repository Wizard";
			//
			// selectDatabasePage
			//
			this.selectDatabasePage.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) |
				( System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) );
			this.selectDatabasePage.Controls.Add( this.advancedButton );
			this.selectDatabasePage.Controls.Add( this.findServersButton );
			this.selectDatabasePage.Controls.Add( this.authTypeLabel );
			this.selectDatabasePage.Controls.Add( this.passwordLabel );
			this.selectDatabasePage.Controls.Add( this.loginNameLabel );
			this.selectDatabasePage.Controls.Add( this.passwordTextBox );
			this.selectDatabasePage.Controls.Add( this.loginNameTextBox );
			this.selectDatabasePage.Controls.Add( this.authTypeComboBox );
			this.selectDatabasePage.Controls.Add( this.databaseCombo );
			this.selectDatabasePage.Controls.Add( this.databaseLabel );
			this.selectDatabasePage.Controls.Add( this.serverCombo );
			this.selectDatabasePage.Controls.Add( this.sqlServerLabel );
			this.selectDatabasePage.InteriorPageHeaderImage =
				( (System.Drawing.Image)( Properties.Resources.containerRepositoryNew ) );
			this.selectDatabasePage.Location = new System.Drawing.Point( 16, 76 );
			this.selectDatabasePage.Name = "selectDatabasePage";
			this.selectDatabasePage.PageCaption = "Add Existing Repository";
			this.selectDatabasePage.PageDescription = "Please enter the connection information for the existing repository.";
			this.selectDatabasePage.PageTitleBarText = "Add Existing Repository";
			this.selectDatabasePage.Size = new System.Drawing.Size( 504, 274 );
			this.selectDatabasePage.TabIndex = 2;
			this.selectDatabasePage.NextButtonClick +=
				new ActiproSoftware.Wizard.WizardPageCancelEventHandler( this.selectDatabasePage_NextButtonClick );
			//
			// advancedButton
			//
			this.advancedButton.Location = new System.Drawing.Point( 35, 196 );
			this.advancedButton.Name = "advancedButton";
			this.advancedButton.Size = new System.Drawing.Size( 75, 23 );
			this.advancedButton.TabIndex = 12;
			this.advancedButton.Text = "Advanced";
			this.advancedButton.UseVisualStyleBackColor = true;
			this.advancedButton.Click += new System.EventHandler( this.advancedButton_Click );
			//
			// findServersButton
			//
			this.findServersButton.Anchor =
				( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right );
			this.findServersButton.Image =
				( (System.Drawing.Image)( Properties.Resources.magnifyingGlass ) );
			this.findServersButton.Location = new System.Drawing.Point( 420, 16 );
			this.findServersButton.Name = "findServersButton";
			this.findServersButton.Size = new System.Drawing.Size( 24, 22 );
			this.findServersButton.TabIndex = 2;
			this.findServersButton.Click += new System.EventHandler( this.findServersButton_Click );
			//
			// authTypeLabel
			//
			this.authTypeLabel.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.authTypeLabel.Location = new System.Drawing.Point( 32, 51 );
			this.authTypeLabel.Name = "authTypeLabel";
			this.authTypeLabel.Size = new System.Drawing.Size( 80, 16 );
			this.authTypeLabel.TabIndex = 3;
			this.authTypeLabel.Text = "&Authentication:";
			//
			// passwordLabel
			//
			this.passwordLabel.Enabled = false;
			this.passwordLabel.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.passwordLabel.Location = new System.Drawing.Point( 32, 112 );
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size( 80, 16 );
			this.passwordLabel.TabIndex = 8;
			this.passwordLabel.Text = "&Password:";
			//
			// loginNameLabel
			//
			this.loginNameLabel.Enabled = false;
			this.loginNameLabel.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.loginNameLabel.Location = new System.Drawing.Point( 32, 88 );
			this.loginNameLabel.Name = "loginNameLabel";
			this.loginNameLabel.Size = new System.Drawing.Size( 80, 16 );
			this.loginNameLabel.TabIndex = 6;
			this.loginNameLabel.Text = "&Login Name:";
			//
			// passwordTextBox
			//
			this.passwordTextBox.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) |
				( System.Windows.Forms.AnchorStyles.Right ) );
			this.passwordTextBox.Enabled = false;
			this.passwordTextBox.Location = new System.Drawing.Point( 116, 109 );
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size( 328, 20 );
			this.passwordTextBox.TabIndex = 9;
			this.passwordTextBox.TextChanged += new System.EventHandler( this.passwordTextBox_TextChanged );
			//
			// loginNameTextBox
			//
			this.loginNameTextBox.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) |
				( System.Windows.Forms.AnchorStyles.Right ) );
			this.loginNameTextBox.Enabled = false;
			this.loginNameTextBox.Location = new System.Drawing.Point( 116, 85 );
			this.loginNameTextBox.Name = "loginNameTextBox";
			this.loginNameTextBox.Size = new System.Drawing.Size( 328, 20 );
			this.loginNameTextBox.TabIndex = 7;
			this.loginNameTextBox.TextChanged += new System.EventHandler( this.loginNameTextBox_TextChanged );
			//
			// authTypeComboBox
			//
			this.authTypeComboBox.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) |
				( System.Windows.Forms.AnchorStyles.Right ) );
			this.authTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.authTypeComboBox.Items.AddRange(
				new object[] {
								"Windows",
								"SQL Server"} );
			this.authTypeComboBox.Location = new System.Drawing.Point( 116, 48 );
			this.authTypeComboBox.Name = "authTypeComboBox";
			this.authTypeComboBox.Size = new System.Drawing.Size( 328, 21 );
			this.authTypeComboBox.TabIndex = 4;
			this.authTypeComboBox.SelectedIndexChanged +=
				new System.EventHandler( this.authTypeComboBox_SelectedIndexChanged );
			//
			// databaseCombo
			//
			this.databaseCombo.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) |
				( System.Windows.Forms.AnchorStyles.Right ) );
			appearance1.Image = Properties.Resources.database;
			this.databaseCombo.Appearance = appearance1;
			this.databaseCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			appearance2.Image = Properties.Resources.database;
			this.databaseCombo.ItemAppearance = appearance2;
			this.databaseCombo.Location = new System.Drawing.Point( 116, 151 );
			this.databaseCombo.Name = "databaseCombo";
			this.databaseCombo.Nullable = false;
			this.databaseCombo.NullText = "<Select Repository Database>";
			appearance3.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.databaseCombo.NullTextAppearance = appearance3;
			this.databaseCombo.Size = new System.Drawing.Size( 328, 22 );
			this.databaseCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.databaseCombo.TabIndex = 11;
			this.databaseCombo.BeforeDropDown +=
				new System.ComponentModel.CancelEventHandler( this.databaseCombo_BeforeDropDown );
			this.databaseCombo.ValueChanged += new System.EventHandler( this.databaseCombo_ValueChanged );
			//
			// databaseLabel
			//
			this.databaseLabel.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.databaseLabel.Location = new System.Drawing.Point( 32, 156 );
			this.databaseLabel.Name = "databaseLabel";
			this.databaseLabel.Size = new System.Drawing.Size( 56, 16 );
			this.databaseLabel.TabIndex = 10;
			this.databaseLabel.Text = "&Database:";
			//
			// serverCombo
			//
			this.serverCombo.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) |
				( System.Windows.Forms.AnchorStyles.Right ) );
			appearance4.Image = Properties.Resources.server;
			this.serverCombo.Appearance = appearance4;
			this.serverCombo.AutoComplete = true;
			appearance5.Image = Properties.Resources.server;
			this.serverCombo.ItemAppearance = appearance5;
			this.serverCombo.Location = new System.Drawing.Point( 116, 16 );
			this.serverCombo.Name = "serverCombo";
			this.serverCombo.Size = new System.Drawing.Size( 298, 22 );
			this.serverCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.serverCombo.TabIndex = 1;
			this.serverCombo.ValueChanged += new System.EventHandler( this.serverCombo_ValueChanged );
			//
			// sqlServerLabel
			//
			this.sqlServerLabel.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Regular,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.sqlServerLabel.Location = new System.Drawing.Point( 32, 21 );
			this.sqlServerLabel.Name = "sqlServerLabel";
			this.sqlServerLabel.Size = new System.Drawing.Size( 78, 16 );
			this.sqlServerLabel.TabIndex = 0;
			this.sqlServerLabel.Text = "SQL &Server:";
			//
			// verifyAddExistingPage
			//
			this.verifyAddExistingPage.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) |
				( System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) );
			this.verifyAddExistingPage.Controls.Add( this.verifyListView );
			this.verifyAddExistingPage.InteriorPageHeaderImage =
				( (System.Drawing.Image)( Properties.Resources.containerRepositoryNew ) );
			this.verifyAddExistingPage.Location = new System.Drawing.Point( 16, 76 );
			this.verifyAddExistingPage.Name = "verifyAddExistingPage";
			this.verifyAddExistingPage.PageCaption = "Verify Repository Connection";
			this.verifyAddExistingPage.PageDescription = "The wizard is now verifying the connection to the repository";
			this.verifyAddExistingPage.PageTitleBarText = "Verify Repository Connection";
			this.verifyAddExistingPage.Size = new System.Drawing.Size( 504, 274 );
			this.verifyAddExistingPage.TabIndex = 4;
			//
			// verifyListView
			//
			this.verifyListView.Anchor =
				( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
				| System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right );
			this.verifyListView.Columns.AddRange(
				new System.Windows.Forms.ColumnHeader[] {
															this.stepColumn,
															this.statusColumn} );
			this.verifyListView.FullRowSelect = true;
			this.verifyListView.GridLines = true;
			this.verifyListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.verifyListView.Location = new System.Drawing.Point( 32, 14 );
			this.verifyListView.Name = "verifyListView";
			this.verifyListView.Size = new System.Drawing.Size( 440, 242 );
			this.verifyListView.SmallImageList = this.verifyListViewImageList;
			this.verifyListView.TabIndex = 0;
			this.verifyListView.UseCompatibleStateImageBehavior = false;
			this.verifyListView.View = System.Windows.Forms.View.Details;
			//
			// stepColumn
			//
			this.stepColumn.Text = "Step";
			this.stepColumn.Width = 200;
			//
			// statusColumn
			//
			this.statusColumn.Text = "Status";
			this.statusColumn.Width = 236;
			//
			// verifyListViewImageList
			//
			this.verifyListViewImageList.ImageStream =
				( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "verifyListViewImageList.ImageStream" ) ) );
			this.verifyListViewImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.verifyListViewImageList.Images.SetKeyName( 0, "stopWatch.png" );
			this.verifyListViewImageList.Images.SetKeyName( 1, "greenCheck.png" );
			this.verifyListViewImageList.Images.SetKeyName( 2, "errorSmall.png" );
			//
			// reviewWizardPage
			//
			this.reviewWizardPage.Anchor =
				( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) |
				( System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) );
			this.reviewWizardPage.BackColor = System.Drawing.SystemColors.Window;
			this.reviewWizardPage.Controls.Add( this.settingsRichTextBox );
			this.reviewWizardPage.Controls.Add( this.reviewPageLabel );
			this.reviewWizardPage.FinishButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.Default;
			this.reviewWizardPage.IsInteriorPage = false;
			this.reviewWizardPage.Location = new System.Drawing.Point( 0, 0 );
			this.reviewWizardPage.Name = "reviewWizardPage";
			this.reviewWizardPage.PageCaption = "";
			this.reviewWizardPage.PageDescription = "";
			this.reviewWizardPage.Size = new System.Drawing.Size( 536, 366 );
			this.reviewWizardPage.TabIndex = 3;
			this.reviewWizardPage.WatermarkImage =
				( (System.Drawing.Image)( Properties.Resources.containerRepositoryNew ) );
			this.reviewWizardPage.BackButtonClick +=
				new ActiproSoftware.Wizard.WizardPageCancelEventHandler( this.reviewWizardPage_BackButtonClick );
			//
			// settingsRichTextBox
			//
			this.settingsRichTextBox.Anchor =
				( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
				| System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right );
			this.settingsRichTextBox.BackColor = System.Drawing.Color.White;
			this.settingsRichTextBox.Location = new System.Drawing.Point( 179, 62 );
			this.settingsRichTextBox.Name = "settingsRichTextBox";
			this.settingsRichTextBox.ReadOnly = true;
			this.settingsRichTextBox.Size = new System.Drawing.Size( 345, 301 );
			this.settingsRichTextBox.TabIndex = 3;
			this.settingsRichTextBox.Text = "";
			//
			// reviewPageLabel
			//
			this.reviewPageLabel.Anchor =
				( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
				( System.Windows.Forms.AnchorStyles.Right ) );
			this.reviewPageLabel.Font =
				new System.Drawing.Font(
					"Tahoma",
					8.25F,
					System.Drawing.FontStyle.Bold,
					System.Drawing.GraphicsUnit.Point,
					( (byte)( 0 ) ) );
			this.reviewPageLabel.Location = new System.Drawing.Point( 176, 9 );
			this.reviewPageLabel.Name = "reviewPageLabel";
			this.reviewPageLabel.Size = new System.Drawing.Size( 348, 50 );
			this.reviewPageLabel.TabIndex = 2;
			this.reviewPageLabel.Text = "Ready to add a Repository with these settings:";
			//
			// errorProvider1
			//
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider1.ContainerControl = this;
			//
			// AddRepositoryWizard
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 536, 405 );
			this.ControlBox = false;
			this.Controls.Add( this.wizard1 );
			this.MinimumSize = new System.Drawing.Size( 500, 400 );
			this.Name = "AddRepositoryWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Repository Wizard";
			( (System.ComponentModel.ISupportInitialize)( this.wizard1 ) ).EndInit();
			this.welcomeWizardPage.ResumeLayout( false );
			this.selectDatabasePage.ResumeLayout( false );
			this.selectDatabasePage.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this.databaseCombo ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.serverCombo ) ).EndInit();
			this.verifyAddExistingPage.ResumeLayout( false );
			this.reviewWizardPage.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.errorProvider1 ) ).EndInit();
			this.ResumeLayout( false );
		}

		/// <summary>
		/// Database names for the current server and login. Null means they must be fetched again.
		/// </summary>
		private IEnumerable<String> databases;
		/// <summary>
		/// Supplies the existing stores that the duplicate check compares against.
		/// </summary>
		private readonly StoreManager storeManager;
		/// <summary>
		/// Backing field for ConnectionProperties, created lazily by its getter.
		/// </summary>
		private SqlConnectionProperties _connectionProperties;
		private System.ComponentModel.IContainer components;

		private ActiproSoftware.Wizard.Wizard               wizard1;
		private ActiproSoftware.Wizard.WizardWelcomePage    welcomeWizardPage;
		private System.Windows.Forms.Label                  welcomePageLabel1;
		private System.Windows.Forms.CheckBox               doNotShowCheckBox;
		private System.Windows.Forms.Label                  welcomePageLabel2;
		private ActiproSoftware.Wizard.WizardPage           selectDatabasePage;
		private System.Windows.Forms.Label                  authTypeLabel;
		private System.Windows.Forms.Label                  passwordLabel;
		private System.Windows.Forms.Label                  loginNameLabel;
		private System.Windows.Forms.TextBox                passwordTextBox;
		private System.Windows.Forms.TextBox                loginNameTextBox;
		private System.Windows.Forms.ComboBox               authTypeComboBox;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor databaseCombo;
		private System.Windows.Forms.Label                  databaseLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor serverCombo;
		private System.Windows.Forms.Label                  sqlServerLabel;
		private ActiproSoftware.Wizard.WizardWelcomePage    reviewWizardPage;
		private System.Windows.Forms.RichTextBox            settingsRichTextBox;
		private System.Windows.Forms.Label                  reviewPageLabel;
        private System.Windows.Forms.ErrorProvider          errorProvider1;
        private ActiproSoftware.Wizard.WizardPage           verifyAddExistingPage;
        private System.Windows.Forms.ListView               verifyListView;
        private System.Windows.Forms.ColumnHeader           stepColumn;
        private System.Windows.Forms.ColumnHeader           statusColumn;
        private System.Windows.Forms.ImageList              verifyListViewImageList;
		/// <summary>
		/// Lets BeginInvoke call SetVerifyAddExistingButtons again on the UI thread.
		/// </summary>
		private delegate void SetVerifyAddExistingButtonsDelegate( bool nextEnabled, bool backEnabled );

		/// <summary>
		/// The values match the image order set in InitializeComponent: stopwatch, check, error.
		/// </summary>
		private enum VerifyItemListImage
		{
			StopWatch = 0,
			Check = 1,
			Error = 2
		}

		/// <summary>
		/// Lets BeginInvoke call SetVerifyAddExistingStepStatus again on the UI thread.
		/// </summary>
		private delegate void SetVerifyAddExistingStepStatusDelegate( int step, string status, VerifyItemListImage image );
        private System.Windows.Forms.Button         findServersButton;
        private System.Windows.Forms.Button         advancedButton;
    }
}
