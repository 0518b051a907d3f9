using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;


using PeltaVik;
using PeltaVik.Combine.Documents;
using PeltaVik.Containers;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;
using PeltaVik.UI.Editor;

namespace PeltaVik.Combine
{
    /// <summary>
    /// SQL Scripts Child Form.
    /// </summary>
    public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
    {
        #region Constants

        /// <summary>
        /// SQL Script dialog filter.
        /// </summary>
        public static readonly string SqlScriptFilter = "SQL Scripts (*.sql)|*.sql" +
            "|All files (*.*)|*.*";

        #endregion

        #region Log

        /// <summary>
        /// The application log adapter instance.
        /// </summary>
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Log

        #region Delegates
        #region Private Delegates

        /// <summary>
        /// Connect delegate.
        /// </summary>
        delegate void ConnectDelegate(MsSqlDatabaseInfo dbInfo, bool asynchronous);

        /// <summary>
        /// Delay load delegate.
        /// </summary>
        delegate void DelayLoadDelegate(bool asynchronous);

        /// <summary>
        /// Execute script delegate.
        /// </summary>
        /// <param name="options"></param>
        delegate void ExecuteScriptDelegate(DatabaseExecutionOptions options);

        /// <summary>
        /// Reload delegate.
        /// </summary>
        delegate void ReloadDelegate(DocumentPosition caretPosition, OpenDocument document);
        /// <summary>
        /// Save delegate.
        /// </summary>
        public delegate bool SaveDocumentDelegate(string fileName, bool documentIsPackableSqlScriptOpenDocument,
            bool saved, bool handlingSavePackage);

        /// <summary>
        /// Select editor control.
        /// </summary>
        delegate void SelectEditorControlDelegate(bool asynchronous);

        /// <summary>
        /// Show syntax color information panel delegate.
        /// </summary>
        delegate void ShowSccInfoPanelDelegate(bool visible);

        /// <summary>
        /// Update character position panel delegate.
        /// </summary>
        delegate void UpdateCharacterPositionPanelDelegate(bool asynchronous);

        /// <summary>
        /// Update connection UI info delegate.
        /// </summary>
        delegate void UpdateConnectionInfoPanelsDelegate(bool asynchronous);

        /// <summary>
        /// Update toolbars delegate.
        /// </summary>
        delegate void UpdateEditAdvancedToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update edit bookmarks tools delegate.
        /// </summary>
        delegate void UpdateEditBookmarksToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update edit Intelliprompt tools delegate.
        /// </summary>
        delegate void UpdateEditIntelliPromptToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update edit Outlining tools delegate.
        /// </summary>
        delegate void UpdateEditOutliningToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update edit tools delegate.
        /// </summary>
        delegate void UpdateEditToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update edit undo and redo tools delegate.
        /// </summary>
        delegate void UpdateEditUndoRedoToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update execute progress delegate.
        /// </summary>
        delegate void UpdateExecuteProgressDelegate(bool asynchronous);

        /// <summary>
        /// Update File tools delegate.
        /// </summary>
        delegate void UpdateFileToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update Icon delegate.
        /// </summary>
        delegate void UpdateIconDelegate(bool asynchronous);

        /// <summary>
        /// Update property window delegate.
        /// </summary>
        delegate void UpdatePropertyWindowDelegate(bool asynchronous, bool closed);

        /// <summary>
        /// Update query tools delegate.
        /// </summary>
        delegate void UpdateQueryToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update row count panel delegate.
        /// </summary>
        delegate void UpdateRowCountPanelDelegate(bool asynchronous);

        /// <summary>
        /// Update syntax color information panel delegate.
        /// </summary>
        delegate void UpdateSccInfoPanelDelegate(bool asynchronous, SccInfoPanelData info);

        /// <summary>
        /// Update status panel delegate.
        /// </summary>
        delegate void UpdateStatusPanelDelegate(bool asynchronous, string status);

        /// <summary>
        /// Update time elapsed panel delegate.
        /// </summary>
        delegate void UpdateTimeElapsedPanelDelegate(bool asynchronous);

        /// <summary>
        /// Update title delegate.
        /// </summary>
        delegate void UpdateTitleDelegate(bool asynchronous);

        /// <summary>
        /// Update tools delegate.
        /// </summary>
        delegate void UpdateToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update UI delegate.
        /// </summary>
        delegate void UpdateUIDelegate(bool asynchronous);

        /// <summary>
        /// Update view tools delegate.
        /// </summary>
        delegate void UpdateViewToolsDelegate(bool asynchronous);

        /// <summary>
        /// Update window tools delegate.
        /// </summary>
        delegate void UpdateWindowToolsDelegate(bool asynchronous);
        #endregion Private Delegates
        #region Non-Public Delegates
        #region NPI
        // Database executioner delegates.

        /// <summary>
        /// Database executioner after execute delegate.
        /// </summary>
        delegate void databaseExecutioner_AfterExecuteDelegate(ExecutionerBase sender, AfterExecuteEventArgs e);

        /// <summary>
        /// Database executioner before execute delegate.
        /// </summary>
        delegate void databaseExecutioner_BeforeExecuteDelegate(ExecutionerBase sender,BeforeExecuteEventArgs e);

        /// <summary>
        /// Database executioner server limit violation delegate.
        /// </summary>
        delegate void databaseExecutioner_ServerLimitViolationDelegate(object sender, ServerLimitViolationEventArgs e);

        // Executioner delegates.
        
        /// <summary>
        /// Executioner after execute delegate.
        /// </summary>
        delegate void executioner_AfterExecuteDelegate(ExecutionerBase sender,AfterExecuteEventArgs e);

        /// <summary>
        /// Executioner before execute delegate.
        /// </summary>
        delegate void executioner_BeforeExecuteDelegate(ExecutionerBase sender, BeforeExecuteEventArgs e);

        /// <summary>
        /// Executioner execution progress delegate.
        /// </summary>
        delegate void executioner_ProgressDelegate(ExecutionerBase sender, ProgressEventArgs e);

        /// <summary>
        /// Executioner prompt for credentials delegate.
        /// </summary>
        delegate void executioner_PromptForCredentialsDelegate(object sender, PromptForCredentialsEventArgs e);

        /// <summary>
        /// Executioner prompt for databases delegate.
        /// </summary>
        delegate void executioner_PromptForDatabasesDelegate(object sender, PromptForDatabasesEventArgs e);

        /// <summary>
        /// Executioner prompt for environment variables delegate.
        /// </summary>
        delegate void executioner_PromptForEnvironmentVariablesDelegate(object sender, PromptForEnvironmentVariablesEventArgs e);

        /// <summary>
        /// Executioner prompt for invalid containers delegate.
        /// </summary>
        delegate void executioner_PromptForInvalidContainersDelegate(object sender, PromptForInvalidContainersEventArgs e);

        /// <summary>
        /// Executioner prompt for invalid system variables delegate.
        /// </summary>
        delegate void executioner_PromptForInvalidSystemVariablesDelegate(object sender, PromptForInvalidSystemVariablesEventArgs e);

        /// <summary>
        /// Executioner server limit violation delegate.
        /// </summary>
        delegate void executioner_ServerLimitViolationDelegate(object sender, ServerLimitViolationEventArgs e);
        #endregion
        #endregion Non-Public Delegates
        #endregion Delegates
    }

    /// <summary>
    /// Help token class.
    /// </summary>
    public sealed class HelpToken
    {
        /// <summary>
        /// Identifier for the Language.
        /// </summary>
        private string language = string.Empty;
        /// <summary>
        /// Sets and gets the Language.
        /// </summary>
        public string Language
        {
            // The value is stored unchanged and upper-cased on every read, using the current
            // culture.
            get { return (language.ToUpper()); }
            set { language = value; }
        }

        /// <summary>
        /// Identifier for the Token.
        /// </summary>
        private string token = string.Empty;
        /// <summary>
        /// Sets and gets the Token.
        /// </summary>
        public string Token
        {
            // Upper-cased on read, using the current culture. A token set through the property is
            // not truncated; only the two-argument constructor applies MaxTokenLength.
            get { return (token.ToUpper()); }
            set { token = value; }
        }

        /// <summary>
        /// Fixed upper bound that the two-argument constructor applies to tokens.
        /// </summary>
        public int MaxTokenLength
        {
            get { return (350); }
        }

        /// <summary>
        /// HelpToken constructor.
        /// </summary>
        public HelpToken()
        {; }


        /// <summary>
        /// HelpToken constructor.
        /// </summary>
        /// <param name="language"></param>
        /// <param name="token"></param>
        public HelpToken(string language, string token)
        {
            // The language is stored as given. A null language makes the Language getter throw,
            // because it calls ToUpper on the stored value.
            this.language = language;
            // Tokens longer than MaxTokenLength are cut to MaxTokenLength - 1 characters: a
            // 400-character token keeps 349 characters, while a 350-character token is kept whole
            // at 350. A null token throws NullReferenceException here.
            this.token = (token.Length>MaxTokenLength?token.Substring(0,MaxTokenLength-1):token);
        }
    }

    /// <summary>
    /// Form reload data class.
    /// </summary>
    public sealed class FormReloadData
    {
        /// <summary>
        /// Sets and gets whether the item with which this data is associated was closed.
        /// </summary>
        public bool ItemClosed { get; set; }

        /// <summary>
        /// Sets and gets the caret position.
        /// </summary>
        public DocumentPosition CaretPosition { get; set; }

        /// <summary>
        /// FormReloadData constructor.
        /// </summary>
        /// <param name="itemClosed">Item closed.</param>
        /// <param name="caretPosition">Caret position.</param>
        public FormReloadData(bool itemClosed, DocumentPosition caretPosition)
        {
            // Plain data holder: it records whether the item was closed and where the caret was,
            // so a reload can restore the caret position.
            ItemClosed = itemClosed;
            CaretPosition = caretPosition;
        }
    }

    /// <summary>
    /// Toolbar and menu state manager wrapped around one UltraToolbarsManager, kept as a
    /// process-wide instance. Most of its overloads also take a second toolbars manager and apply
    /// the same change to both.
    /// </summary>
    public class ToolManager : BaseManager
    {
        #region Variables

        /// <summary>
        /// Array of keys for auto-hide menus.
        /// </summary>
        protected static readonly string[] autoHideTools = new string[]
        {
            "editAdvancedPopup", "editBookmarksPopup", "editInsertFileAsText", "editOutliningPopup",
            "packagePopup", "containerPopup", "queryPopup",
            "windowFourWaySplit", "windowHorizontalSplit", "windowVerticalSplit"
        };

        /// <summary>
        /// Emulated Singleton pattern.
        /// </summary>
        protected static ToolManager instance;

        /// <summary>
        /// The ultraToolbarsManager instance.
        /// </summary>
        protected Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager;

        #endregion Variables

        #region Properties
        /// <summary>
        /// Derived classes should inherit an accessor to the emulated Singleton instance.
        /// Although all managers are instances they should emulate the Singleton pattern.
        /// </summary>
        public static ToolManager Instance
        {
            get
            {
                // Lazy creation passes nulls, so the instance exists but is not marked Initialized
                // until CreateInstance is called with both a main form and a toolbars manager.
                if (instance == null)
                {
                    CreateInstance(null, null);
                }
                return instance;
            }
        }

        /// <summary>
        /// Sets and gets  the ultraToolbarsManager.
        /// </summary>
        public Infragistics.Win.UltraWinToolbars.UltraToolbarsManager UltraToolbarsManager
        {
            get { return ultraToolbarsManager; }
            set { ultraToolbarsManager = value; }
        }
        #endregion Properties

        #region Constructor

        public ToolManager(MainForm mainForm, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
            : base(mainForm)
        {
            this.ultraToolbarsManager = ultraToolbarsManager;
        }
        #endregion Constructor
        #region Methods

        /// <summary>
        /// Replaces the CreateInstance method of the SingleTon pattern to be compliant with the Instance accessor.
        /// </summary>
        public static void CreateInstance(MainForm mainForm, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
        {
            // create instance.
            if (instance == null)
            {
                // Not thread-safe; this is expected to run only on the UI thread.
                instance = new ToolManager(mainForm, ultraToolbarsManager);
            }
            else
            {
                // Calling CreateInstance again rebinds the existing instance rather than replacing
                // it, so callers holding Instance see the new form and toolbars manager. Passing
                // null here clears them.
                instance.MainForm = mainForm;
                instance.UltraToolbarsManager = ultraToolbarsManager;
            }

            // initialize instance.
            if ((null != mainForm) && (null != ultraToolbarsManager))
                instance.Initialized = true;
        }

        /// <summary>
        /// Gets the reference to the MethodInfo for a given tool key.
        /// </summary>
        /// <param name="o">Object containing tools.</param>
        /// <param name="key">The tool key.</param>
        /// <returns>The MethodInfo mapped to the tool identified by the tool key.</returns>
        public static MethodInfo GetToolHandler(object o, string key)
        {
            MethodInfo mi = null;
            // Only public methods are scanned, because GetMethods() with no flags returns public
            // members only. Inherited attributes are not considered.
            MethodInfo[] mis = o.GetType().GetMethods();
            foreach (MethodInfo m in mis)
            {
                object[] tools = m.GetCustomAttributes(typeof(PeltaVik.UI.UltraToolbarExs.UltraToolHandlerAttribute), false);
                if (0 < tools.Length)
                {
                    bool exists = tools.Any(o2 => key == ((PeltaVik.UI.UltraToolbarExs.UltraToolHandlerAttribute)o2).Key);

                    // The loop does not break, so if several methods carry the same key, the last
                    // one reflection returns wins. Returns null when no method matches.
                    if (exists)
                        mi = m;
                }
            }
            return mi;
        }

        /// <summary>
        /// These overrides return 0 and never touch the reference count. Update nesting goes
        /// through BeginUpdate2/EndUpdate2, which call the base counting directly.
        /// </summary>
        public override uint BeginUpdate()
        {
            return (0);
        }

        public override uint EndUpdate()
        {
            return (0);
        }

        /// <summary>
        /// Updates tools.
        /// </summary>
        public override bool Update()
        {
            // don't update if the UIManager is updating.
            if (UIManager.Instance.IsUpdating)
            {
                return (true);
            }

            // The begin/end pair is taken before base.Update so that all the enable and visibility
            // changes below happen inside one toolbars update with AfterToolActivate suppressed.
            // The finally block always closes it.
            BeginUpdate2();
            base.Update();
            try
            {
                // reset all tools to disabled, and then update them appropriately.
                ResetAllTools();

                MainForm mainForm = MainForm;
                if (null != mainForm)
                {
                    if (null != FindReplaceManager.Instance)
                    {
                        ((IUltraToolbarHandler)FindReplaceManager.Instance).UpdateTools();
                    }
                    if (null != mainForm)
                    {
                        ((IUltraToolbarHandler)mainForm).UpdateTools();
                    }
                    // The active MDI child is skipped when it is also the active control, so the
                    // check below does not update it twice.
                    if (mainForm.ActiveMdiChild is IUltraToolbarHandler
                            && !mainForm.ActiveMdiChild.Equals(mainForm.ActiveControl))
                    {
                        ((IUltraToolbarHandler)mainForm.ActiveMdiChild).UpdateTools();
                    }
                    // The active control updates last, so its settings override those made by the
                    // form and the MDI child.
                    if (mainForm.ActiveControl is IUltraToolbarHandler)
                    {
                        ((IUltraToolbarHandler)mainForm.ActiveControl).UpdateTools();
                    }
                }
            }
            finally
            {
                EndUpdate2();
            }
            return (true);
        }

        public uint BeginUpdate2()
        {
            uint beginRef = base.BeginUpdate();
            // Only the outermost begin, where the base count reaches 1, opens the toolbars update
            // and suppresses AfterToolActivate. Nested begins just raise the count, so tool
            // changes made during an update do not fire activation handlers.
            if (1 == beginRef && null != ultraToolbarsManager)
            {
                ultraToolbarsManager.BeginUpdate();
                ultraToolbarsManager.EventManager.SetEnabled(Infragistics.Win.UltraWinToolbars.ToolbarEventIds.AfterToolActivate, false);
            }
            return (beginRef);
        }

        public uint EndUpdate2()
        {
            uint endRef = base.EndUpdate();
            // Only the final end, where the count returns to 0, restores AfterToolActivate and
            // closes the toolbars update. The events are re-enabled before EndUpdate, in reverse
            // order of BeginUpdate2.
            if (0 == endRef && null != ultraToolbarsManager)
            {
                ultraToolbarsManager.EventManager.SetEnabled(Infragistics.Win.UltraWinToolbars.ToolbarEventIds.AfterToolActivate, true);
                ultraToolbarsManager.EndUpdate();
            }
            return (endRef);
        }

        /// <summary>
        /// Gets a checked setting for a tool.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <returns>True if checked; otherwise false.</returns>
        public bool GetToolChecked(string key)
        {
            if (null != ultraToolbarsManager)
            {
                // The cast assumes the key names a StateButtonTool. Any other tool type throws
                // InvalidCastException.
                Infragistics.Win.UltraWinToolbars.StateButtonTool tool = (Infragistics.Win.UltraWinToolbars.StateButtonTool)
                    ultraToolbarsManager.Tools[key];
                return (tool.Checked);
            }
            return (false);
        }

        /// <summary>
        /// Gets a checked setting for a tool in a range of toolbars (a manager instance and the main form's instance).
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        /// <returns>True if checked; otherwise false.</returns>
        public bool GetToolChecked(string key, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
        {
            // The passed manager must not be null and must contain the key; only the main manager
            // is null-checked. Returns true if the tool is checked in either manager.
            Infragistics.Win.UltraWinToolbars.StateButtonTool tool = (Infragistics.Win.UltraWinToolbars.StateButtonTool)
                ultraToolbarsManager.Tools[key];
            if (tool.Checked)
            {
                return (true);
            }

            if (null != this.ultraToolbarsManager)
            {
                tool = (Infragistics.Win.UltraWinToolbars.StateButtonTool)this.ultraToolbarsManager.Tools[key];
                if (tool.Checked)
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Resets all tools to a disabled state and resets a few known auto hide tools.
        /// </summary>
        public void ResetAllTools()
        {
            if (null != ultraToolbarsManager)
            {
                foreach (Infragistics.Win.UltraWinToolbars.ToolBase tool in ultraToolbarsManager.Tools)
                {
                    string key = tool.Key;
                    // These keys stay enabled after every reset, so the listed combos and tools
                    // menu entries remain usable even when no handler claims them. Every other
                    // tool is disabled.
                    switch (key)
                    {
                        case "containerActiveEnvironmentCombo":
                        case "editFindAndReplaceFindCombo":
                        case "queryContainersCombo":
                        case "queryDatabasesCombo":
                        case "toolsAdvancedScripting":
                        case "toolsDockToolbars":
                        case "toolsOptions":
                        case "toolsPopup":
                        case "toolsScheduledPackages":
                            tool.SharedProps.Enabled = true;
                            continue;
                        default:
                            tool.SharedProps.Enabled = false;
                            break;
                    }
                }

                // Runs after the enable pass. Hiding the auto-hide tools disables them again
                // through InternalSetToolVisible.
                ResetAutoHideTools();
            }
        }

        /// <summary>
        /// Sets a combo tool to the specified text.
        /// </summary>
        /// <param name="toolKey">Tool key.</param>
        /// <param name="text">Text.</param>
        public void SetComboToolText(string toolKey, string text)
        {
            if (null != ultraToolbarsManager)
            {
                Infragistics.Win.UltraWinToolbars.ComboBoxTool cbt = (Infragistics.Win.UltraWinToolbars.ComboBoxTool)
                    ultraToolbarsManager.Tools[toolKey];

                // The value is cleared before the text is set, so the combo shows free text rather
                // than a list item. Unchanged text is skipped to avoid redundant tool updates.
                if (text != cbt.Text)
                {
                    cbt.Value = null;
                    cbt.Text = text;
                }
            }
        }

        /// <summary>
        /// Sets a tool to checked or unchecked.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="check">Check value.</param>
        public void SetToolChecked(string key, bool check)
        {
            if (null != ultraToolbarsManager)
            {
                object o = ultraToolbarsManager.Tools[key];
                // Tools that are neither state buttons nor popup menus are silently ignored.
                if (o is Infragistics.Win.UltraWinToolbars.StateButtonTool)
                    InternalSetToolChecked(o as Infragistics.Win.UltraWinToolbars.StateButtonTool, check);
                else if (o is Infragistics.Win.UltraWinToolbars.PopupMenuTool)
                    InternalSetToolChecked(o as Infragistics.Win.UltraWinToolbars.PopupMenuTool, check);
            }
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers to checked or unchecked.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="check">Check value.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        public void SetToolChecked(string key, bool check, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
        {
            SetToolChecked(key, check, ultraToolbarsManager, true);
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers to checked or unchecked, relative to whether the second toolbar
        /// manager instance is set.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="check">Check value.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        /// <param name="setMain">True if the second toolbars manager should also be changed.</param>
        public void SetToolChecked(string key, bool check, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager, bool setMain)
        {
            // Here the passed manager is not null-checked and must contain the key, unlike in
            // SetToolVisible.
            object o = ultraToolbarsManager.Tools[key];
            if (o is Infragistics.Win.UltraWinToolbars.StateButtonTool)
                InternalSetToolChecked(o as Infragistics.Win.UltraWinToolbars.StateButtonTool, check);
            else if (o is Infragistics.Win.UltraWinToolbars.PopupMenuTool)
                InternalSetToolChecked(o as Infragistics.Win.UltraWinToolbars.PopupMenuTool, check);

            if (setMain && null != this.ultraToolbarsManager)
            {
                o = this.ultraToolbarsManager.Tools[key];
                if (o is Infragistics.Win.UltraWinToolbars.StateButtonTool)
                    InternalSetToolChecked(o as Infragistics.Win.UltraWinToolbars.StateButtonTool, check);
                else if (o is Infragistics.Win.UltraWinToolbars.PopupMenuTool)
                    InternalSetToolChecked(o as Infragistics.Win.UltraWinToolbars.PopupMenuTool, check);
            }
        }

        /// <summary>
        /// Sets a tool to enabled or disabled.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="enabled">Enabled value.</param>
        public void SetToolEnabled(string key, bool enabled)
        {
            if (null != ultraToolbarsManager)
            {
                InternalSetToolEnabled(ultraToolbarsManager.Tools[key], enabled);
            }
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers to enabled or disabled.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="enabled">Enabled value.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        public void SetToolEnabled(string key, bool enabled, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
        {
            SetToolEnabled(key, enabled, ultraToolbarsManager, true);
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers to enabled or disabled, relative to whether the second toolbar
        /// manager instance is set.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="enabled"></param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        /// <param name="setMain">True if the second toolbars manager should also be changed.</param>
        public void SetToolEnabled(string key, bool enabled, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager,
            bool setMain)
        {
            SetToolEnabled(key, enabled, ultraToolbarsManager, setMain, true);
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers to enabled or disabled, relative to whether the second toolbar
        /// manager instance is set.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="enabled">Enabled value.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        /// <param name="setMain">True if the second toolbars manager should also be changed.</param>
        /// <param name="copyShortcut">True if the main toolbar's shortcut should be copied.</param>
        public void SetToolEnabled(string key, bool enabled, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager,
            bool setMain, bool copyShortcut)
        {
            Infragistics.Win.UltraWinToolbars.ToolBase tb = ultraToolbarsManager.Tools[key];
            // Enabling a tool also makes its menu instances visible; see InternalSetToolEnabled.
            InternalSetToolEnabled(tb, enabled);

            if (setMain && null != this.ultraToolbarsManager)
            {
                Infragistics.Win.UltraWinToolbars.ToolBase mainTb = this.ultraToolbarsManager.Tools[key];
                InternalSetToolEnabled(mainTb, enabled);
                // The passed manager's tool takes the main manager's shortcut, so both show the
                // same key combination. Copying happens only when the main manager is also being
                // updated.
                if (copyShortcut && tb.SharedProps.Shortcut != mainTb.SharedProps.Shortcut)
                {
                    tb.SharedProps.Shortcut = mainTb.SharedProps.Shortcut;
                }
            }
        }

        /// <summary>
        /// Sets a tool to a caption.
        /// </summary>
        /// <param name="toolKey">Tool key.</param>
        /// <param name="caption">Tool caption.</param>
        public void SetToolCaption(string toolKey, string caption)
        {
            if (null != ultraToolbarsManager)
            {
                Infragistics.Win.UltraWinToolbars.ToolBase tb = ultraToolbarsManager.Tools[toolKey];
                tb.SharedProps.Caption = caption;
            }
        }

        /// <summary>
        /// Sets a tool to visible or hidden.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="visible">Visible value.</param>
        public void SetToolVisible(string key, bool visible)
        {
            // Passing null updates only the main manager, since the helper skips a null manager.
            SetToolVisible(key, visible, null, true);
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers to visible or hidden.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="visible">Visible value.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        public void SetToolVisible(string key, bool visible, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
        {
            SetToolVisible(key, visible, ultraToolbarsManager, true);
        }

        /// <summary>
        /// Sets a tool on a range of toolbar managers either to visible or hidden, relative to whether the second
        /// toolbar manager instance is set.
        /// </summary>
        /// <param name="key">Tool key.</param>
        /// <param name="visible">Visible value.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        /// <param name="setMain">True if the second toolbars manager should also be changed.</param>
        public void SetToolVisible(string key, bool visible, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager,
            bool setMain)
        {
            // A false value also disables the tool; see InternalSetToolVisible.
            Infragistics.Win.DefaultableBoolean dbVisible = visible ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
            if (null != ultraToolbarsManager)
            {
                InternalSetToolVisible(ultraToolbarsManager.Tools[key], dbVisible);
            }

            if (setMain && null != this.ultraToolbarsManager)
            {
                InternalSetToolVisible(this.ultraToolbarsManager.Tools[key], dbVisible);
            }
        }

        /// <summary>
        /// Sets a group of tools to begin a group.
        /// </summary>
        /// <param name="keys">Array of tool keys.</param>
        public void SetToolsBeginGroup(string[] keys)
        {
            InternalSetToolsBeginGroup(ultraToolbarsManager, keys);
        }

        /// <summary>
        /// Sets a group of tools on a range of toolbar managers to begin a group.
        /// </summary>
        /// <param name="keys">Array of tool keys.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        public void SetToolsBeginGroup(string[] keys, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager)
        {
            SetToolsBeginGroup(keys, ultraToolbarsManager, true);
        }

        /// <summary>
        /// Sets a group of tools on a range of toolbar managers to begin a group, relative to whether the second
        /// toolbar manager instance is set.
        /// </summary>
        /// <param name="keys">Array of tool keys.</param>
        /// <param name="ultraToolbarsManager">Toolbar manager not kept by main form.</param>
        /// <param name="setMain">True if the second toolbar manager should also be changed.</param>
        public void SetToolsBeginGroup(string[] keys, Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager, bool setMain)
        {
            // The main manager goes first. Each manager is grouped separately, and a null manager
            // is skipped inside the helper.
            if (setMain)
            {
                InternalSetToolsBeginGroup(this.ultraToolbarsManager, keys);
            }
            InternalSetToolsBeginGroup(ultraToolbarsManager, keys);
        }

        /// <summary>
        /// Sets a group of tools to visible or hidden.
        /// </summary>
        /// <param name="keys">Keys of the tools to hide or show.</param>
        /// <param name="visible">True if the menu tools should be made visible; otherwise
        /// false.</param>
        public void SetToolsVisible(string[] keys, bool visible)
        {
            if (null != ultraToolbarsManager)
            {
                Infragistics.Win.DefaultableBoolean dbVisible = visible ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
                foreach (string key in keys)
                {
                    InternalSetToolVisible(ultraToolbarsManager.Tools[key], dbVisible);
                }
            }
        }
        #endregion Methods

        #region Non-Public Methods
        #region NPI
        // InternalSetToolChecked; see SetToolChecked.

        /// <summary>
        /// Internal set tool checked for a popup menu tool.
        /// </summary>
        /// <param name="pmt">Popup menu tool.</param>
        /// <param name="check">True if checked; otherwise false.</param>
        protected void InternalSetToolChecked(Infragistics.Win.UltraWinToolbars.PopupMenuTool pmt, bool check)
        {
            if (check != pmt.Checked)
            {
                pmt.Checked = check;
            }
        }

        /// <summary>
        /// Internal set tool checked for a state button tool.
        /// </summary>
        /// <param name="sbt">State button tool.</param>
        /// <param name="check">True if checked; otherwise false.</param>
        protected void InternalSetToolChecked(Infragistics.Win.UltraWinToolbars.StateButtonTool sbt, bool check)
        {
            if (check != sbt.Checked)
            {
                sbt.Checked = check;
            }
        }

        // InternalSetToolEnabled see SetToolEnabled.

        /// <summary>
        /// See SetToolEnabled.
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="enabled"></param>
        protected void InternalSetToolEnabled(Infragistics.Win.UltraWinToolbars.ToolBase tb, bool enabled)
        {
            // Disabling leaves the visibility as it is. Only enabling forces the menu instances
            // visible, so a tool hidden earlier reappears once it is enabled again.
            tb.SharedProps.Enabled = enabled;

            if (enabled)
            {
                InternalSetToolVisible(tb, Infragistics.Win.DefaultableBoolean.True);
            }
        }

        /// <summary>
        /// Internal set tool group begin on a range of toolbar managers.
        /// </summary>
        /// <param name="ultraToolbarsManager"></param>
        /// <param name="keys"></param>

        protected void InternalSetToolsBeginGroup(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager,
            string[] keys)
        {
            // Across every menu instance of every listed key, only the first visible instance
            // keeps IsFirstInGroup. All the others lose it, so the group shows a single separator.
            // If none is visible, no separator is set. Toolbar instances are not changed.
            if (null != ultraToolbarsManager)
            {
                Infragistics.Win.UltraWinToolbars.ToolBase isFirstTool = null;
                foreach (string key in keys)
                {
                    // Every key must exist in the manager, or this throws.
                    Infragistics.Win.UltraWinToolbars.ToolBase tool = (Infragistics.Win.UltraWinToolbars.ToolBase)ultraToolbarsManager.Tools[key];

                    foreach (Infragistics.Win.UltraWinToolbars.ToolBase t in tool.SharedProps.ToolInstances)
                    {
                        if (!t.OwnerIsToolbarsManager &&
                            (t.OwnerIsMenu))
                        {
                            if (null == isFirstTool && t.VisibleResolved)
                                isFirstTool = t;
                            t.InstanceProps.IsFirstInGroup = false;
                        }
                    }
                }
                if (null != isFirstTool)
                    isFirstTool.InstanceProps.IsFirstInGroup = true;
            }
        }

        /// <summary>
        /// Internal set tool visible.
        /// </summary>
        /// <param name="tb">Tool.</param>
        /// <param name="visible">Visible value.</param>
        protected void InternalSetToolVisible(Infragistics.Win.UltraWinToolbars.ToolBase tb, Infragistics.Win.DefaultableBoolean visible)
        {
            // Hiding also disables the tool, so its shortcut cannot reach a hidden command.
            // Showing does not enable it.
            if (Infragistics.Win.DefaultableBoolean.False == visible)
            {
                tb.SharedProps.Enabled = false;
            }

            foreach (Infragistics.Win.UltraWinToolbars.ToolBase t in tb.SharedProps.ToolInstances)
            {
                if (!t.OwnerIsToolbarsManager)
                {
                    // Only menu instances and instances on the toolbar keyed mainMenuBar change
                    // visibility. Instances on other toolbars stay as they are.
                    if (t.OwnerIsMenu || t.OwnerIsToolbar && null != t.OwningToolbar &&
                        "mainMenuBar" == t.OwningToolbar.Key)
                    {
                        t.InstanceProps.Visible = visible;
                    }
                }
            }
        }


        // ResetAutoHideTools.

        /// <summary>
        /// Resets auto hide tools to be hidden.
        /// </summary>
        protected void ResetAutoHideTools()
        {
            SetToolsVisible(autoHideTools, false);
        }
        #endregion
        #endregion Non-Public Methods
    }

    /// <summary>
    /// Process-wide batch counter for UI updates. While it is nonzero, ToolManager.Update is a
    /// no-op. Closing the outermost batch triggers one combined refresh.
    /// </summary>
    public class UIManager
    {
        #region Variables

        /// <summary>
        /// Emulated Singleton pattern.
        /// </summary>
        private static UIManager instance;
        #endregion Variables

        #region Properties

        /// <summary>
        /// Derived classes should inherit an accessor to the emulated Singleton instance.
        /// Although all managers are instances they should emulate the Singleton pattern.
        /// </summary>
        public static UIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    CreateInstance();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns true if an update is in progress.
        /// </summary>
        public bool IsUpdating
        {
            get { return (UpdateRefCount != 0); }
        }

        protected int UpdateRefCount { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Replaces the CreateInstance method of the SingleTon pattern to be compliant with the Instance accessor.
        /// </summary>
        public static void CreateInstance()
        {
            // create instance.
            if (instance == null)
            {
                instance = new UIManager();
            }
        }

        /// <summary>
        /// Begins a UI manager update.
        /// </summary>
        public void BeginUpdate()
        {
            // A count that is zero or has gone below zero restarts at 1, so extra EndUpdate calls
            // cannot leave it negative.
            if (UpdateRefCount <= 0)
            {
                UpdateRefCount = 1;
            }
            else
            {
                UpdateRefCount++;
            }
        }

        /// <summary>
        /// Ends a UI manager update.
        /// </summary>
        public void EndUpdate()
        {
            UpdateRefCount--;
            // Unbalanced EndUpdate calls clamp at 0. Reaching 0, even through such an extra call,
            // runs Update.
            if (UpdateRefCount <= 0)
            {
                UpdateRefCount = 0;
                Update();
            }
        }

        /// <summary>
        /// Updates all UI managers (find-and-replace-manager and tool-manager) after all updates
        /// have completed.
        /// </summary>
        public void Update()
        {
            // don't update if the UIManager isn't updating.
            if (!IsUpdating)
            {
                // Find-replace updates before the tools, since ToolManager.Update asks the
                // find-replace manager to update its tools.
                FindReplaceManager.Instance.Update();
                ToolManager.Instance.Update();
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Find-and-replace handler that searches node text in an UltraTree. It supports forward find
    /// only.
    /// </summary>
    public class UltraTreeFindReplaceHandler : IFindReplaceHandler
    {
        #region Constructor
        public UltraTreeFindReplaceHandler(Infragistics.Win.UltraWinTree.UltraTree tree)
        {
            // The tree is required here because every member dereferences it without checking.
            if (null == tree)
                throw new ArgumentNullException("tree");
            this.Tree = tree;
        }
        #endregion
        #region Properties
        public Infragistics.Win.UltraWinTree.UltraTree Tree { get; private set; }
        #endregion
        #region Methods
        /// <summary>
        /// Walks the tree's visible nodes in order, starting after the active node, and selects the
        /// first node whose text contains the find text. The direction is ignored and the search
        /// always runs forward. Returns Found or None; an empty tree returns None.
        /// </summary>
        public FindReplaceResult Find(FindReplaceDirection direction)
        {
            string findText = FindReplaceManager.Instance.FindText.Value;
            Infragistics.Win.UltraWinTree.UltraTreeNode initialNode = this.Tree.ActiveNode;
            // With no active node, the first root node becomes the start. Because the start is
            // checked last, a match on the first root node is found only after a full lap.
            if (null == initialNode && 0 != this.Tree.Nodes.Count)
                initialNode = this.Tree.Nodes[0];
            FindReplaceResult result = FindReplaceResult.None;
            Infragistics.Win.UltraWinTree.UltraTreeNode node = initialNode;
            while (null != node)
            {
                // The search starts with the node after the active one, so repeating Find moves on
                // to the next match instead of finding the current node again. Only visible nodes
                // are visited, so text inside collapsed branches is never searched.
                node = node.NextVisibleNode;
                // Wraps around to the first root node once the last visible node has been passed.
                if (null == node && 0 != this.Tree.Nodes.Count)
                    node = this.Tree.Nodes[0];
                // Stops after one full lap of the visible nodes: reaching the starting node's key
                // again (or a tree with no nodes) means no match. Comparing keys means two nodes
                // with the same key end the search early. The starting node itself is tested last,
                // only after every other node has been visited.
                if (null == node || initialNode.Key == node.Key)
                    break;
                // This is an ordinal, case-sensitive substring test. The match case and whole word
                // options are enabled in UpdateOptions but never consulted here. An empty find
                // text matches the first node visited.
                if (node.Text.Contains(findText))
                {
                    // Clears the selection before selecting the match, so afterwards only the
                    // found node is selected and active.
                    this.Tree.SelectedNodes.Clear();
                    this.Tree.ActiveNode = node;
                    node.Selected = true;
                    result |= FindReplaceResult.Found;
                    break;
                }
            }
            return (result);
        }

        public string GetSelectedText()
        {
            if (null == this.Tree.ActiveNode)
                return (string.Empty);
            return (this.Tree.ActiveNode.Text);
        }

        /// <summary>
        /// Tree views support Find only; marking and replacing report NotSupported.
        /// </summary>
        public FindReplaceResult MarkAll()
        {
            return (FindReplaceResult.NotSupported);
        }

        public FindReplaceResult Replace(FindReplaceDirection direction)
        {
            return (FindReplaceResult.NotSupported);
        }

        public FindReplaceResult ReplaceAll()
        {
            return (FindReplaceResult.NotSupported);
        }

        /// <summary>
        /// Turns on only the find text, match case and match whole word options; replace,
        /// direction, hidden text, selection and search type are all turned off, since this handler
        /// can only find. The changes are wrapped in a begin/end update pair on the find-replace
        /// manager, and the try/finally makes sure EndUpdate runs even if a setter throws.
        /// </summary>
        public bool UpdateOptions()
        {
            FindReplaceManager.Instance.BeginUpdate();
            try
            {

                FindReplaceManager.Instance.FindText.Enabled = true;
                FindReplaceManager.Instance.MatchCase.Enabled = true;
                FindReplaceManager.Instance.MatchWholeWord.Enabled = true;
                FindReplaceManager.Instance.ReplaceText.Enabled = false;
                FindReplaceManager.Instance.SearchDirection.Enabled = false;
                FindReplaceManager.Instance.SearchHiddenText.Enabled = false;
                FindReplaceManager.Instance.SearchInSelection.Enabled = false;
                FindReplaceManager.Instance.SearchType.Enabled = false;
            }
            finally
            {
                FindReplaceManager.Instance.EndUpdate();
            }
            return (true);
        }
        #endregion
    }
}
