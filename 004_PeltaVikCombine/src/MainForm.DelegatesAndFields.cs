/*
 * Declares, for the partial MainForm class, a set of private delegate types, two static loggers, a
 * static help-file string and two public dialog filter strings. Each delegate type only fixes a
 * signature. The window and panel ones take a bool named asynchronous first. The rest repeat the
 * (sender, e) shapes of the DataResultSaver save events and the ExecutionerBase execute, progress
 * and prompt events. A method with the matching shape can then be wrapped in a delegate instance,
 * as OutputControl does for BeginInvoke. OpenFileFilter follows the dialog format of alternating
 * description and pattern parts: its first entry accepts *.sql, *.cre, *.trn and *.cas together,
 * but only .sql and .cre also get entries of their own. PackageFilter offers *.cpa or all files.
 * Nothing declared here is instance state: the delegates are types and the fields are static.
 */
#region Using

using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabbedMdi;
using ActiproSoftware.SyntaxEditor;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.DataResult;
using PeltaVik.Harvest.Engine;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.Scheduling;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;

using Hashtable = System.Collections.Hashtable;
using log4net;
using System.Reflection;
#endregion Using

namespace PeltaVik.Combine
{
	/// <summary>
	/// The main form for the <b>PeltaVik Combine</b> application</summary>
	public partial class MainForm : BaseForm
	{
		#region Delegates

		#region CloseOrphanedWindowsDelegate
		/// <summary>
		/// A delegate instance built from a method needs exactly this parameter list, so changing a
		/// wrapped method's parameters means changing its delegate here as well, or constructing
		/// the instance no longer compiles.
		/// </summary>
		private delegate void CloseOrphanedWindowsDelegate(bool asynchronous, bool skipClosingSavePrompt);
		#endregion CloseOrphanedWindowsDelegate

		#region CloseWindowsDelegate
		/// <summary>
		/// This is the only window delegate that returns a value, so a method wrapped in it can
		/// pass its bool result back through the invoking call's return value.
		/// </summary>
		private delegate bool CloseWindowsDelegate(bool asynchronous, ObjectBaseCollection items, bool skipClosingSavePrompt);
		#endregion CloseWindowsDelegate

		#region OpenFileDelegate
		/// <summary>
		/// Besides the file name and the recent-file flag, the wrapped open call also receives an
		/// MsSqlDatabaseInfo.
		/// </summary>
		private delegate void OpenFileDelegate(string fileName, bool isRecentFile, MsSqlDatabaseInfo dbInfo);
		#endregion OpenFileDelegate

		#region RefreshMdiChildrenTitlesDelegate
		private delegate void RefreshMdiChildrenTitlesDelegate(bool asynchronous);
		#endregion RefreshMdiChildrenTitlesDelegate

		#region ShowMsdnHelpDelegate
		/// <summary>
		/// Parameterless, so an instance of it needs no argument array when it is invoked.
		/// </summary>
		private delegate void ShowMsdnHelpDelegate();
		#endregion ShowMsdnHelpDelegate

		#region UpdateOverwriteModePanelDelegate
		private delegate void UpdateOverwriteModePanelDelegate(bool asynchronous);
		#endregion UpdateOverwriteModePanelDelegate

		#region UpdateStatusPanelDelegate
		/// <summary>
		/// When an instance is invoked with an object array, the elements must come in this order
		/// (bool, string, int); a mismatch fails at run time, not at compile time.
		/// </summary>
		private delegate void UpdateStatusPanelDelegate(bool asynchronous, string status, int resetSecondsDelay);
		#endregion UpdateStatusPanelDelegate

		#region dataResultFileSaver_AfterExecuteDelegate
		/// <summary>
		/// The four saver delegates have only two shapes. The file and repository pairs differ only
		/// by name: the After ones take DataResultSaver.AfterSaveEventArgs and the Before ones take
		/// BeforeSaveEventArgs.
		/// </summary>
		private delegate void dataResultFileSaver_AfterExecuteDelegate(DataResultSaver sender, DataResultSaver.AfterSaveEventArgs e);
		#endregion dataResultFileSaver_AfterExecuteDelegate

		#region dataResultFileSaver_BeforeExecuteDelegate
		private delegate void dataResultFileSaver_BeforeExecuteDelegate(DataResultSaver sender, DataResultSaver.BeforeSaveEventArgs e);
		#endregion dataResultFileSaver_BeforeExecuteDelegate

		#region dataResultRepositorySaver_AfterExecuteDelegate
		private delegate void dataResultRepositorySaver_AfterExecuteDelegate(DataResultSaver sender, DataResultSaver.AfterSaveEventArgs e);
		#endregion dataResultRepositorySaver_AfterExecuteDelegate

		#region dataResultRepositorySaver_BeforeExecuteDelegate
		private delegate void dataResultRepositorySaver_BeforeExecuteDelegate(DataResultSaver sender, DataResultSaver.BeforeSaveEventArgs e);
		#endregion dataResultRepositorySaver_BeforeExecuteDelegate

		#region executioner_AfterExecuteDelegate
		/// <summary>
		/// The execute and progress delegates type the sender as ExecutionerBase. The prompt and
		/// server-limit delegates further down take object instead, so methods wrapped in those
		/// must accept object as their first parameter.
		/// </summary>
		private delegate void executioner_AfterExecuteDelegate(ExecutionerBase sender, AfterExecuteEventArgs e);
		#endregion executioner_AfterExecuteDelegate

		#region executioner_BeforeExecuteDelegate
		private delegate void executioner_BeforeExecuteDelegate(ExecutionerBase sender, BeforeExecuteEventArgs e);
		#endregion executioner_BeforeExecuteDelegate

		#region executioner_ProgressDelegate
		private delegate void executioner_ProgressDelegate(ExecutionerBase sender, ProgressEventArgs e);
		#endregion executioner_ProgressDelegate

		#region executioner_PromptForBadScriptsDelegate
		private delegate void executioner_PromptForBadScriptsDelegate(object sender, PromptForBadScriptsEventArgs e);
		#endregion executioner_PromptForBadScriptsDelegate

		#region executioner_PromptForCredentialsDelegate
		private delegate void executioner_PromptForCredentialsDelegate(object sender, PromptForCredentialsEventArgs e);
		#endregion executioner_PromptForCredentialsDelegate

		#region executioner_PromptForDatabasesDelegate
		private delegate void executioner_PromptForDatabasesDelegate(object sender, PromptForDatabasesEventArgs e);
		#endregion executioner_PromptForDatabasesDelegate

		#region executioner_PromptForEnvironmentVariablesDelegate
		private delegate void executioner_PromptForEnvironmentVariablesDelegate(object sender, PromptForEnvironmentVariablesEventArgs e);
		#endregion executioner_PromptForEnvironmentVariablesDelegate

		#region executioner_PromptForInvalidContainersDelegate
		private delegate void executioner_PromptForInvalidContainersDelegate(object sender, PromptForInvalidContainersEventArgs e);
		#endregion executioner_PromptForInvalidContainersDelegate

		#region executioner_PromptForInvalidSystemVariablesDelegate
		private delegate void executioner_PromptForInvalidSystemVariablesDelegate(object sender, PromptForInvalidSystemVariablesEventArgs e);
		#endregion executioner_PromptForInvalidSystemVariablesDelegate

		#region executioner_PromptForMissingContainersDelegate
		private delegate void executioner_PromptForMissingContainersDelegate(object sender, PromptForMissingContainersEventArgs e);
		#endregion executioner_PromptForMissingContainersDelegate

		#region executioner_PromptOnErrorsDelegate
		private delegate void executioner_PromptOnErrorsDelegate(object sender, PromptOnErrorsEventArgs e);
		#endregion executioner_PromptOnErrorsDelegate

		#region executioner_ServerLimitViolationDelegate
		private delegate void executioner_ServerLimitViolationDelegate(object sender, ServerLimitViolationEventArgs e);
		#endregion executioner_ServerLimitViolationDelegate

		#endregion Delegates

		#region Fields

		#region Logger
		/// <summary>
		/// This logger is keyed to the BingUtil type, so its entries appear under that type's
		/// logger name; the log field below is the one named for this class.
		/// </summary>
		private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(BingUtil));
		#endregion Logger

		#region helpFile
		/// <summary>
		/// Because the field is static, the value is shared by every MainForm instance, and it
		/// stays empty until something assigns it.
		/// </summary>
		private static string helpFile = string.Empty;
		#endregion helpFile

		#region log
		/// <summary>
		/// GetCurrentMethod runs here inside the static initializer, so DeclaringType resolves to
		/// MainForm and this logger takes the form's own type name.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion log

		#endregion Fields

		#region Properties

		#region Public Static (Shared) Properties

		#region OpenFileFilter

		/// <summary>
		/// Gets the filter used on the <b>OpenFileDialog</b></summary>
		public static readonly string OpenFileFilter =
			"Supported File Types|*.sql;*.cre;*.trn;*.cas|SQL Scripts (*.sql)|*.sql|Combine Result Files (*.cre)|*.cre|All files (*.*)|*.*";

		#endregion OpenFileFilter

		#region PackageFilter

		/// <summary>
		/// Gets the filter used on the <b>OpenFileDialog</b> for packages</summary>
		public static readonly string PackageFilter =
			"Combine Packages (*.cpa)|*.cpa|All files (*.*)|*.*";

		#endregion PackageFilter

		#endregion Public Static (Shared) Properties

		#endregion Properties
	}
}
