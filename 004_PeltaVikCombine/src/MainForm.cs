/*
 * Runs the main MDI window: it starts up the settings and the UI singletons, restores and saves
 * the toolbar, dock and form layout, opens files and packages, and keeps toolbar tools enabled or
 * disabled to match the application's state. The constructor does setup in two phases around
 * InitializeComponent, both skipped in design mode, and OnLoad makes the hidden form visible only
 * after the layouts are restored and the splash screen is closed. The volatile executioner and
 * result-saver fields are shared state. UpdateTools reads them to enable package editing, and
 * OnClosing reads them to decide whether the window may close. Command handlers are bound to
 * toolbar tool keys through UltraToolHandler attributes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Configuration;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Threading;

using log4net;

using Infragistics.Win;
using Infragistics.Win.IGControls;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;

using PeltaVik.Combine.Documents;
using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.DataResult;
using PeltaVik.Diagnostics;
using PeltaVik.Harvest.Engine;
using PeltaVik.Imaging;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.Scheduling;
using PeltaVik.Security;
using PeltaVik.CYDEBEX;
using PeltaVik.Snippets;
using PeltaVik.Threading;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Windows.Shell;
using PeltaVik.Combine.Autosave;
using PeltaVik.ExecutionPlan.UI;
using PeltaVik.Licensing;

namespace PeltaVik.Combine
{
	public partial class MainForm : BaseForm
	{

		#region Member Variables
		/// <summary>
		/// Kept without its leading dot; OnLoad prepends "." and compares case-insensitively, so
		/// "report.CPA" matches.
		/// </summary>
		protected const string PackageFileExtension = "cpa";
		/// <summary>
		/// The quoted slashes are literal, so the separator stays '/' whatever the culture's date
		/// separator is; "fff" adds milliseconds.
		/// </summary>
		protected const string LogDateTimeFormat = "MM'/'dd'/'yyyy HH:mm:ss.fff";

		private const int DockVersion = 4;
		private const int ToolbarVersion = 32;

		private static Form dummyHelpWindowParent;

		private string onlineHelpUrl = string.Empty;

		private readonly IGMenuItem menuItemClose;
		private readonly IGMenuItem menuItemCloseAll;
		private readonly IGMenuItem menuItemCloseAllButThis;
		private readonly IGMenuItem menuItemSeparator;

		private SplashScreen splashScreen;

		/// <summary>
		/// Captured first thing in the constructor, before the splash screen and
		/// InitializeComponent, so the start time reported at the end of OnLoad covers the whole
		/// construction and load.
		/// </summary>
		private readonly long startLoadTicks;
		private System.Threading.Timer statusResetTimer;
		private readonly object statusResetLock = new object();
		/// <summary>
		/// EnsureActiveTabInView scrolls the active tab back into view only when this is set or the
		/// call forces it, and then clears it.
		/// </summary>
		private bool tabGroupScrolled;
		private bool updatingEditFindAndReplaceFindCombo;
		private bool updatingQueryDatabasesCombo;

		private bool formWithFocusIsCRE;

		private FindResultsControl findResults1Control;

		private SnippetManagerControl snippetManager;
		private OutputControl outputControl;
		private PropertyWindowControl propertyWindow;
		private ResultControl resultControl;
		private DropDownContainerTreeEx containerTree;
		private bool includeActualExecutionPlan;
		/// <summary>
		/// Non-null while a package run is in progress; UpdateTools disables package editing and
		/// OnClosing blocks the close while it is set.
		/// </summary>
		private volatile PackageExecutioner executioner;

		/// <summary>
		/// Either saver being non-null makes OnClosing show a wait message and cancel the close.
		/// </summary>
		private volatile DataResultFileSaver dataResultFileSaver;

		private volatile DataResultRepositorySaver dataResultRepositorySaver;

		/// <summary>
		/// Set when the user agrees, during a close, to cancel a running package; that close
		/// attempt is itself canceled.
		/// </summary>
		private volatile bool combineShouldBeClosed;

		private System.ComponentModel.IContainer components;
		private HelpProviderEx helpProvider;
		private UltraPopupControlContainer containerTreePopup;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Panel objectBrowserPanel;
		private System.Windows.Forms.Panel containerManagerPanel;
		private System.Windows.Forms.Panel packageExplorerPanel;
		private System.Windows.Forms.Panel propertyWindowPanel;
		private System.Windows.Forms.Panel executionStatusPanel;
		private System.Windows.Forms.Panel resultPanel;
		private System.Windows.Forms.Panel outputPanel;
		private UltraDockManager ultraDockManager1;
		private AutoHideControl _MainFormAutoHideControl;
		private DockableWindow dockableWindow5;
		private DockableWindow dockableWindow6;
		private DockableWindow dockableWindow4;
		private DockableWindow dockableWindow3;
		private DockableWindow dockableWindow1;
		private DockableWindow dockableWindow2;
		private UnpinnedTabArea _MainFormUnpinnedTabAreaTop;
		private UnpinnedTabArea _MainFormUnpinnedTabAreaBottom;
		private UnpinnedTabArea _MainFormUnpinnedTabAreaLeft;
		private UnpinnedTabArea _MainFormUnpinnedTabAreaRight;
		private UltraStatusBar ultraStatusBar1;
		private UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Left;
		private UltraToolbarsManagerEx toolbarsManager;
		private UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Bottom;
		private UltraTabbedMdiManager tabbedMdiManager;
		private System.Windows.Forms.Panel snippetsManagerPanel;
		private DockableWindow dockableWindow7;
		private WindowDockingArea windowDockingArea6;
		private WindowDockingArea windowDockingArea5;
		private WindowDockingArea windowDockingArea3;
		private WindowDockingArea windowDockingArea7;
		private WindowDockingArea windowDockingArea4;
		private System.Windows.Forms.Panel findResults1Panel;
		private WindowDockingArea windowDockingArea9;
		private DockableWindow dockableWindow8;
		private WindowDockingArea windowDockingArea1;
		private System.Windows.Forms.Timer timerAutosave;
		private DockableWindow dockableWindow9;

		#endregion

		#region Properties
		/// <summary>
		/// Builds the help path lazily on first use, placing the .chm file beside the executable,
		/// and caches it so later reads skip Path work.
		/// </summary>
		public static string HelpFile
		{
			get
			{
				if (helpFile.Length == 0)
					helpFile = Path.Combine(
						Path.GetDirectoryName(Application.ExecutablePath), "TorvoLioCombineHelp.chm");

				return helpFile;
			}
		}

		public static MainForm Instance
		{
			get;
			set;
		}

		public ContainerManagerControl ContainerManager
		{
			get;
			private set;
		}

		public ObjectBrowserControl ObjectBrowser
		{
			get;
			private set;
		}

		public ExecutionStatusControl ExecutionStatus
		{
			get;
			private set;
		}

		public PackageExplorerControl PackageExplorer
		{
			get;
			private set;
		}

		/// <summary>
		/// Starts as an empty array, but the constructor may assign null from its argument, which
		/// is why OnLoad checks for null before indexing.
		/// </summary>
		public string[] CmdLineArgs
		{
			get;
			set;
		} = new string[0];

		public string MainStatusPanelText
		{
			get
			{
				return this.ultraStatusBar1.Panels[0].Text;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Construction runs in two phases around InitializeComponent: before it, settings and the
		/// optional splash screen; after it, the user controls, singletons, event subscriptions and
		/// the autosave timer.
		/// </summary>
		public MainForm( string[] args )
		{
			this.startLoadTicks = HiResTimer.Ticks;

			if ( ! this.DesignMode )
			{
				this.CmdLineArgs = args;

				this.Cursor = Cursors.AppStarting;
				// The form stays hidden until OnLoad sets Visible after restoring layouts and
				// closing the splash screen.
				this.Visible = false;

				// Created before the splash check, because
				// GeneralSettings.Instance.ShowSplashScreen is read a few lines below.
				GeneralSettings.CreateInstance();

				bool showSplash = true;
				// A missing key leaves splash on; a present key must parse as a boolean, and text
				// such as "yes" makes Convert.ToBoolean throw FormatException, which nothing here
				// catches.
				if ( System.Configuration.ConfigurationManager.AppSettings.Get("Startup.ShowSplashScreen") != null )
					showSplash = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["Startup.ShowSplashScreen"]);

				// The splash appears only when both the config key and the user setting allow it.
				if ( showSplash && GeneralSettings.Instance.ShowSplashScreen )
					this.splashScreen = new SplashScreen(Combine.Properties.Resources.splash);
			}

			this.InitializeComponent();

			if ( ! this.DesignMode )
			{
				// Must run before PropertyMgr.CreateInstance below, which reads
				// this.propertyWindow.PropertyGrid.
				this.InitializeUserControls();

				this.helpProvider.HelpNamespace = HelpFile;
				
				// Create the UIManager singleton
				UIManager.CreateInstance();

				// Create the find and replace singleton
				FindReplaceManager.CreateInstance(this);

				// Create the tool manager singleton
				ToolManager.CreateInstance(this, this.toolbarsManager);

				// Create the property manager singleton
				PropertyMgr.CreateInstance(this, this.propertyWindow.PropertyGrid);

				GeneralSettings.Instance.SettingsChanged += this.GeneralSettings_SettingsChanged;

				ContainerSettings.Instance.SettingsChanged += this.ContainerSettings_SettingsChanged;

				PeltaVik.Combine.FileAssociationSettings.Instance.UpdateFileAssociations();

				ExecutionEngineSettings.CreateInstance();

				UpdateOverwriteModePanel(false);

				PeltaVik.UI.Editor.EditorSettings.Instance.SettingsChanged += this.EditorSettings_SettingsChanged;

				GlobalModifyComponentEventHandlers.RegisterEventHandlers();

				this.Cursor = Cursors.Default;

				// Readonly menu items are created only outside design mode, so they stay null in
				// the designer.
				this.menuItemClose = new IGMenuItem("&Close", this.OnMenuItemCloseClick);
				this.menuItemCloseAll = new IGMenuItem("Close &All", this.OnMenuItemCloseAllClick);
				this.menuItemCloseAllButThis = new IGMenuItem("Close All &But This", this.OnMenuItemCloseAllButThisClick);
				this.menuItemSeparator = new IGMenuItem("-");

				// The tick handler is hooked before timerAutosaveSetup runs, and later changes to
				// the autosave settings go through Autosave_SettingsChanged.
				this.timerAutosave.Tick += this.timerAutosave_Tick;
				WorkDataAutosaveSettings.Instance.SettingsChanged += this.Autosave_SettingsChanged;
				this.timerAutosaveSetup();
			}
		}
		
		/// <summary>
		/// Refreshes every tool group inside a BeginUpdate/EndUpdate pair on the ToolManager
		/// singleton; the finally block makes sure EndUpdate runs even if one of the updates
		/// throws. It always returns true.
		/// </summary>
		public override bool UpdateTools()
		{
			var tempTool = this.toolbarsManager.Tools["fileExportData"];
			var tempTool2 = ToolManager.Instance.UltraToolbarsManager.Tools["fileExportData"];

			base.UpdateTools();
			ToolManager instance = ToolManager.Instance;
			instance.BeginUpdate();
			try
			{
				var tempTool3 = this.toolbarsManager.Tools["fileExportData"];
				var tempTool4 = ToolManager.Instance.UltraToolbarsManager.Tools["fileExportData"];

				this.UpdateEditTools();
				this.UpdateFileTools();
				this.UpdateViewTools();
				this.UpdateWindowTools();
				this.UpdateToolsTools();
				this.UpdateHelpTools();
				this.UpdateCreateMenuTools();
				this.UpdateSourceControlTools();

				// The query container and database combos belong to script windows, so they are
				// cleared whenever another kind of child, or no child, is active.
				if ( ! ( this.ActiveMdiChild is SqlScriptChildForm ) )
				{
					SetQueryContainerCombo(null, false);
					SetQueryDatabasesComboText(string.Empty, true, false);
				}

				instance.SetToolEnabled("packagePopup", true);
				// For example, while a package runs the executioner is non-null, so parse, both
				// plan tools and package editing are all disabled even if CanExecute is true.
				bool canEditPackages = this.PackageExplorer.CanExecute && this.executioner == null;
				this.PackageExplorer.UpdatePackageTools(canEditPackages);
				this.PackageExplorer.EnableEditing = this.executioner == null;
				instance.SetToolEnabled("packageParse", canEditPackages);
				instance.SetToolEnabled("packageDisplayEstimatedExecutionPlan", canEditPackages);
				instance.SetToolEnabled("packageIncludeActualExecutionPlan", canEditPackages);

				// Cancel is offered only while an executioner exists and reports that it is
				// executing.
				bool executing = this.executioner != null && this.executioner.IsExecuting;
				instance.SetToolEnabled("packageCancelExecutingPackage", executing);
			}
			finally
			{
				instance.EndUpdate();
			}

			return true;
		}

		#region Virtual Method Overrides

		/// <summary>
		/// Closing stops at the first blocker: a script query the user won't cancel, pending result
		/// saves, a running package, or a package that refuses to close. Only when none of these
		/// applies does it stop the service monitor, autosave, and persist settings and layouts.
		/// </summary>
		protected override void OnClosing( CancelEventArgs e )
		{
			// Asks each script window in turn; the first refusal cancels the close without asking
			// the rest.
			foreach ( Form frm in MdiChildren )
			{
				if ( frm is SqlScriptChildForm && ! ((SqlScriptChildForm) frm).AskCancelExecutingQuery() )
				{
					e.Cancel = true;
					base.OnClosing(e);
					return;
				}
			}

			// Shows only a notice; the close is then canceled further down, because a saver is
			// still non-null.
			if ( this.dataResultFileSaver != null || this.dataResultRepositorySaver != null )
			{
				DialogResult result = MessageBox.Show("Please wait until Combine saves the package results",
					"Information", MessageBoxButtons.OK);
			}
			else if (this.executioner != null)
			{
				DialogResult result = MessageBox.Show("Are you sure to cancel the package execution?",
					"Confirmation", MessageBoxButtons.YesNo);

				// Checked again after the modal dialog, because the volatile field may have been
				// cleared while the dialog was open.
				if ( result == DialogResult.Yes && this.executioner != null )
				{
					this.executioner.Cancel(false, true);
					this.UpdateMainStatusPanel(false, "Canceling Package execution");
					this.combineShouldBeClosed = true;
					e.Cancel = true;
					base.OnClosing(e);
					return;
				}
			}

			// Reached when the user answered No, or when no run or save is active; any remaining
			// executioner or saver keeps the window open.
			e.Cancel = this.executioner != null || this.dataResultFileSaver != null || this.dataResultRepositorySaver != null;

			if (!e.Cancel)
			{
				if ( this.PackageExplorer != null )
				{
					// A false result means the package was not closed, so the close is canceled
					// and the method returns at once.
					if ( ! this.PackageExplorer.ClosePackage() )
					{
						e.Cancel = true;
						return;
					}

					this.PackageExplorer.CloseScc();
				}

				ServiceProcess.ServiceMonitor.Instance.Stop();

				// Hidden first so the window disappears while autosave and the settings, dock and
				// toolbar writes run.
				this.Hide();
				if ( WorkDataAutosaveSettings.Instance.SavingOnClose )
					WorkDataAutosave.SafeSave(WorkDataAutosave.AutosaveType.OnExit);
				FormSettings.Instance.SaveState(this, true);
				Settings.SaveAll();
				this.SaveDockSettings();
				SaveToolbarSettings();
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// Opens each dropped file that exists, against the database of the script window that was
		/// active before the drop, and reports any missing files in one warning after the loop.
		/// </summary>
		protected override void OnDragDrop( DragEventArgs e )
		{
			base.OnDragDrop(e);

			if ( e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop) )
			{
				Array data = e.Data.GetData(DataFormats.FileDrop) as System.Array;

				if ( data != null )
				{
					// Read once before the loop, so every dropped file gets the same database even
					// if an opened file becomes the active child.
					MsSqlDatabaseInfo databaseInfo = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();

					this.SetAsForegroundWindow();

					bool fileNotFound = false;

					string filename = string.Empty;

					foreach ( object item in data )
					{
						// Non-string entries are skipped silently. For example, dropping three
						// files where one is missing opens two and shows a single warning.
						if ( item is string )
						{
							filename = (string) item;

							if ( File.Exists(filename) )
							{
								this.OpenFile(filename, databaseInfo);
							}
							else
							{
								fileNotFound = true;
							}
						}
					}

					if (fileNotFound)
					{
						MessageBox.Show(this, "One or more files were not found and could not be opened.",
							"File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);

			// Only file drops show the copy cursor; any other data is refused.
			e.Effect = e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop) ? 
				DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>
		/// Restores the layout in this order: toolbars, form state, dock panes, then the tabbed MDI
		/// and dock managers. It then picks a visual style, closes the splash, shows the window and
		/// handles the first command-line argument.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			if ( ! this.DesignMode )
			{
				this.LoadToolbarSettings();
				FormSettings.Instance.RestoreState(this, true);
				this.LoadDockSettings();
				this.UpdateTabbedMdiAndDockManagers();

				// The container stores load at start, not only once the Container Manager pane is
				// first shown: a package run and the active-environment combo need them.
				this.ContainerManager.LoadSettings();

				// On 256-color displays, alpha blending is turned off and the VisualStudio2005
				// styles are used; otherwise Office2003 styles with standard blending.
				if ( this.Is256Color )
				{
					this.toolbarsManager.Style = ToolbarStyle.VisualStudio2005;
					this.toolbarsManager.AlphaBlendMode = AlphaBlendMode.Disabled;
					this.ultraDockManager1.AlphaBlendMode = AlphaBlendMode.Disabled;
					this.tabbedMdiManager.AlphaBlendMode = AlphaBlendMode.Disabled;
					this.tabbedMdiManager.ViewStyle = Infragistics.Win.UltraWinTabbedMdi.ViewStyle.VisualStudio2005;
				}
				else
				{
					this.toolbarsManager.Style = ToolbarStyle.Office2003;
					this.toolbarsManager.AlphaBlendMode = AlphaBlendMode.Standard;
					this.ultraDockManager1.AlphaBlendMode = AlphaBlendMode.Standard;
					this.tabbedMdiManager.AlphaBlendMode = AlphaBlendMode.Standard;
					this.tabbedMdiManager.ViewStyle = Infragistics.Win.UltraWinTabbedMdi.ViewStyle.Office2003;
				}

				// Closed before the main window is made visible, so the two never show together.
				if ( this.splashScreen != null )
				{
					this.splashScreen.Close();
					this.splashScreen = null;
				}

				this.Visible = true;

				this.Activate();

				UIManager.Instance.EndUpdate();

				// Only the first argument is used. An existing .cpa or .cpe file opens as a
				// package and shows the Package Explorer; any other existing file opens as a
				// script with no database; a path that does not exist is ignored without a
				// message.
				if (CmdLineArgs != null && CmdLineArgs.Length > 0)
				{
					string arg = CmdLineArgs[0];
					if ( File.Exists(arg) )
					{
						string extension = Path.GetExtension(arg);

						if ( string.Compare(extension,
							"." + PackageFileExtension,
							StringComparison.OrdinalIgnoreCase) == 0
							|| string.Compare(extension,
							".cpe",
							StringComparison.OrdinalIgnoreCase) == 0
							)
						{
							this.PackageExplorer.OpenPackage(arg, this.OnSaveChildScriptFormDoc);
							UIManager.Instance.Update();
							OnViewPackageExplorer(null);
						}
						else
						{
							this.OpenFile(arg, null);
						}
					}
				}

				// Start the service monitor
				//
				ServiceProcess.ServiceMonitor.Instance.Start(5000);

				// Prompt the user to setup file associations on the first run
				//
				try
				{
					// The prompt appears only when the association settings file is missing and
					// the user may change associations; any exception is swallowed so startup
					// carries on.
					if (FileAssociationSettings.Instance.SettingsFileMissing && ShellFileTypeAssociation.CheckUserAccess())
					{
						this.HandleOnToolsOptions(null, "File Associations");
						FileAssociationSettings.Instance.Save();
					}
				}
				catch (Exception)
				{
				}

				if (WorkDataAutosaveSettings.Instance.SavingOnOpen)
					WorkDataAutosave.SafeSave(WorkDataAutosave.AutosaveType.OnExit);
			}

			// Called after the custom startup, so Load event subscribers run once the window is
			// visible and any file is already open.
			base.OnLoad(e);

			// Parse failures are swallowed and leave this false. For example, a startup of 1.23456
			// seconds is shown as "Started in 1.235 seconds."
			bool showStartTime = false;
			try
			{
				if (System.Configuration.ConfigurationManager.AppSettings.Get("Startup.ShowStartTime") != null)
					showStartTime = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["Startup.ShowStartTime"]);
			}
			catch (Exception) { }

			if (showStartTime)
			{
				string message = string.Format("Started in {0:0.000} seconds.", HiResTimer.Seconds(this.startLoadTicks));
				this.UpdateMainStatusPanel(false, message);
			}
		}

		protected override void OnMdiChildActivate(EventArgs e)
		{
			// Tools are refreshed before base raises MdiChildActivate, so subscribers see the tool
			// states of the new child.
			UpdateSourceControlTools();
			this.UpdateWindowTools();
			base.OnMdiChildActivate(e);
		}

		protected override void OnSizeChanged( EventArgs e )
		{
			base.OnSizeChanged(e);

			// Dock pane limits are enforced after every resize, except in the designer.
			if ( ! this.DesignMode )
				this.EnforceDockPaneLimits();
		}

		protected override void WndProc(ref Message m)
		{
			if ( 0x0010 == m.Msg ) // WM_CLOSE
			{
				// Returning without calling base swallows WM_CLOSE, so the window stays open when
				// SaveDocuments reports the save was not completed.
				if (!SaveDocuments())
					return;
            }
			else if ( 0x0011 == m.Msg ) // WM_QUERYENDSESSION
			{
				// Each source control handler is flagged only if it exists; the message then still
				// goes to base.
				if ( this.PackageExplorer != null
					&& this.PackageExplorer.SourceControlHandler != null )
				{
					this.PackageExplorer.SourceControlHandler.LoggingOut = true;
				}

				if (this.PackageExplorer != null
					&& this.PackageExplorer.SourceControlHandlerNonPackage != null)
				{
					this.PackageExplorer.SourceControlHandlerNonPackage.LoggingOut = true;
				}
			}
			

			base.WndProc (ref m);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Ctrl+Alt+P saves a PNG capture of this window; returning true consumes the key so no
			// other handler sees it.
			if ( ( Keys.P | Keys.Control | Keys.Alt ) == keyData )
			{
				ScreenCap.CaptureWindowAsFile(this.Handle, "User", ImageFormat.Png, SizeF.Empty, 255, 8);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region Other Methods

		public void ClearActiveTool()
		{
			this.toolbarsManager.ActiveTool = null;
		}

		/// <summary>
		/// Called off the UI thread or with asynchronous set, it re-posts itself with asynchronous
		/// false and returns without waiting. The queued call then closes every script window whose
		/// document is orphaned.
		/// </summary>
		public void CloseOrphanedWindows( bool asynchronous, bool skipClosingSavePrompt )
		{
			if ( asynchronous || this.InvokeRequired )
			{
				this.BeginInvoke(new CloseOrphanedWindowsDelegate(this.CloseOrphanedWindows),
					new object[] { false, skipClosingSavePrompt });
				return;
			}

			// The queued call may run after the form is disposed, so it quits at once in that
			// case.
			if ( this.IsDisposed )
				return;

			UIManager.Instance.BeginUpdate();
			try
			{
				foreach ( Form childFrm in this.MdiChildren )
				{
					if ( childFrm is SqlScriptChildForm )
					{
						SqlScriptChildForm childFrm2 = (SqlScriptChildForm) childFrm;

						if ( null != childFrm2.Document
							&& childFrm2.Document.IsOrphaned )
						{
							childFrm2.Close(skipClosingSavePrompt);
						}
					}
				}
			}
			finally
			{
				UIManager.Instance.EndUpdate();
			}
		}

		/// <summary>
		/// Unlike CloseOrphanedWindows, a marshaled call waits through EndInvoke and returns the
		/// real result. False means the form has no live handle or the user canceled the save
		/// prompt.
		/// </summary>
		public bool CloseWindows( bool asynchronous, ObjectBaseCollection items, bool skipClosingSavePrompt )
		{
			if ( this.IsDisposed || ! this.IsHandleCreated )
				return false;

			if (asynchronous || this.InvokeRequired)
			{
				IAsyncResult asyncResult = this.BeginInvoke(new CloseWindowsDelegate(this.CloseWindows),
					new object[] { false, items, skipClosingSavePrompt });

				return (bool)EndInvoke(asyncResult);
			}

			using ( WaitCursor waitCursor = new WaitCursor() )
			{
				// A snapshot array, so closing children inside the loops does not change the
				// collection being walked.
				Form[] mdiChides = this.MdiChildren;

				// With the prompt skipped, matching windows close at once, unsaved changes
				// included.
				if ( skipClosingSavePrompt )
				{
					UIManager.Instance.BeginUpdate();
					try
					{
						foreach ( Form frm in mdiChides )
						{
							SqlScriptChildForm sqlFrm = frm as SqlScriptChildForm;

							if ( sqlFrm != null )
							{
								PackableSqlScriptOpenDocument doc = sqlFrm.Document as PackableSqlScriptOpenDocument;

								if ( null != doc
									&& null != doc.Script
									&& items.ContainsKey(doc.Script.Key) )
								{
									sqlFrm.Close(true);
									waitCursor.ResetWaitCursor();
								}
							}
						}
					}
					finally
					{
						UIManager.Instance.EndUpdate();
					}
				}
				else
				{
					OpenDocumentCollection modifiedDocs = new OpenDocumentCollection();

					List<SqlScriptChildForm> childrenToRemove = new List<SqlScriptChildForm>();

					foreach ( Form frm in mdiChides )
					{
						SqlScriptChildForm sqlFrm = frm as SqlScriptChildForm;

						if ( sqlFrm != null )
						{
							PackableSqlScriptOpenDocument doc = sqlFrm.Document as PackableSqlScriptOpenDocument;

							if ( null != doc
								&& null != doc.Script
								&& items.ContainsKey(doc.Script.Key, true) )
							{
								if ( doc.Modified )
									modifiedDocs.Add(doc);

								childrenToRemove.Add(sqlFrm);
							}
						}
					}

					// One dialog covers all modified documents; Cancel returns false before any
					// window is closed, so the close is all or nothing.
					if ( modifiedDocs.Count > 0 )
					{
						SaveChangesForm sform = new SaveChangesForm(modifiedDocs, false);
						if ( DialogResult.Cancel == sform.ShowDialog(this) )
							return false;

						waitCursor.ResetWaitCursor();
					}

					// now remove the windows
					//
					if ( childrenToRemove.Count > 0 )
					{
						UIManager.Instance.BeginUpdate();
						try
						{
							foreach ( SqlScriptChildForm itemToClose in childrenToRemove )
							{
								itemToClose.Close(false);
								waitCursor.ResetWaitCursor();
							}
						}
						finally
						{
							UIManager.Instance.EndUpdate();
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Pass force to scroll even when no tab-group scroll was recorded.
		/// </summary>
		public void EnsureActiveTabInView( bool force )
		{
			if ( force || this.tabGroupScrolled )
			{
				MdiTab activeMdiTab = this.tabbedMdiManager.ActiveTab;

				if ( null != activeMdiTab )
					activeMdiTab.EnsureTabInView();

				this.tabGroupScrolled = false;
			}
		}

		/// <summary>
		/// True selects the license error text and icon, false the warning; each appears only if
		/// LicenseManager says it should.
		/// </summary>
		public void HandleServerLimitViolation( bool isError )
		{
			if ( isError )
			{
				if ( PeltaVik.Licensing.LicenseManager.ShouldShowErrorMessage() )
					MessageBox.Show(this, PeltaVik.Licensing.LicenseManager.ErrorMessage, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				if ( PeltaVik.Licensing.LicenseManager.ShouldShowWarningMessage() )
					MessageBox.Show(this, PeltaVik.Licensing.LicenseManager.WarningMessage, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#endregion

		#region Command Handlers

		// Command Handlers

		[UltraToolHandler("editFindAndReplaceFindInPackage")]
		public void OnEditFindAndReplaceFindInPackage(ToolClickEventArgs e)
		{
			// The find tools only forward to the find results pane, which holds the search state.
			findResults1Control.OnEditFindAndReplaceFindInPackage(e);
		}

		[UltraToolHandler("editFindAndReplaceFindResultsClearAll")]
		public void OnEditFindAndReplaceFindResultsClearAll(ToolClickEventArgs e)
		{
			findResults1Control.OnEditFindAndReplaceFindResultsClearAll(e);
		}

		[UltraToolHandler("editFindAndReplaceFindResultsGotoCurrent")]
		public void OnEditFindAndReplaceFindResultsGotoCurrent(ToolClickEventArgs e)
		{
			findResults1Control.OnEditFindAndReplaceFindResultsGotoCurrent(e);
		}

		[UltraToolHandler("editFindAndReplaceFindResultsGotoNext")]
		public void OnEditFindAndReplaceFindResultsGotoNext(ToolClickEventArgs e)
		{
			findResults1Control.OnEditFindAndReplaceFindResultsGotoNext(e);
		}

		[UltraToolHandler("editFindAndReplaceFindResultsGotoPrevious")]
		public void OnEditFindAndReplaceFindResultsGotoPrevious(ToolClickEventArgs e)
		{
			findResults1Control.OnEditFindAndReplaceFindResultsGotoPrevious(e);
		}

		[UltraToolHandler("editFindAndReplaceRefreshFind")]
		public void OnEditFindAndReplaceRefreshFind(ToolClickEventArgs e)
		{
			findResults1Control.OnEditFindAndReplaceRefreshFind(e);
		}

		[UltraToolHandler("editFindAndReplaceStopFind")]
		public void OnEditFindAndReplaceStopFind(ToolClickEventArgs e)
		{
			findResults1Control.OnEditFindAndReplaceStopFind(e);
		}

		[UltraToolHandler("fileClosePackage")]
		public void OnFileClosePackage( ToolClickEventArgs e )
		{
			// A false result means the package stayed open, so the UI is refreshed only after a
			// successful close.
			if ( this.PackageExplorer.ClosePackage() )
				UIManager.Instance.Update();
		}

		[UltraToolHandler("fileExit")]
		public void OnFileExit( ToolClickEventArgs e )
		{
			this.Close();
		}

		[UltraToolHandler("fileNewFile")]
		public void OnFileNewFile( ToolClickEventArgs e )
		{
			// The save callback is passed in so the new script window saves through the main
			// form's handler.
			SqlScriptChildForm.Create(this.OnSaveChildScriptFormDoc);
		}

		/// <summary>
		/// Creates a package only after the dialog returns OK and the current package has closed.
		/// Any failure, including an empty name, is reported through Lawg instead of propagating.
		/// </summary>
		[UltraToolHandler("fileNewPackage")]
		public void OnFileNewPackage( ToolClickEventArgs e )
		{
			try
			{
				NewPackageDialog dialog = new NewPackageDialog();
				if ( DialogResult.OK != dialog.ShowDialog(this) )
					return;

				if ( this.PackageExplorer.ClosePackage() )
				{
					string filename = dialog.FileName.Trim();
					// Trimmed first, so a name of only spaces counts as empty and is thrown to the
					// catch below.
					if ( filename.Length == 0 )
						throw new ApplicationException("Filename was invalid");

					this.ShowPackageExplorer(true);
					this.PackageExplorer.NewPackage(filename, (DefaultPackageType.Wrapped == PackageSettings.Instance.DefaultPackageType), this.OnSaveChildScriptFormDoc);

					// Source control status is refreshed only when a provider is initialized and a
					// project is open.
					if (this.PackageExplorer.SourceControlHandler.ProviderInitialized && this.PackageExplorer.SourceControlHandler.ProjectOpen)
					    this.PackageExplorer.RefreshSCCStatusOfCurrentPackage(PackageExplorerControl.SourceControlRefreshType.Package);
                   
                    UIManager.Instance.Update();
				}
			}
			catch ( Exception ex )
			{
				Lawg.StdExceptionProcessing("Combine was unable to create the new Package.", this, log, ex);
			}
		}

		#endregion

		#endregion
	}
}
