/*
 * Keeps the shared find-and-replace settings, mirrors them onto toolbar tools, and passes find,
 * replace and mark commands to the focused control, the active MDI child or the main window,
 * whichever implements IFindReplaceHandler. Each setting is a FindReplaceOption that raises an
 * event when its Enabled, Visible or Value changes. The manager handles each of these events by
 * refreshing the toolbar and raising StateChanged. While an update bracket is open, StateChanged
 * is held back and then raised once when EndUpdate closes the bracket. Update asks the candidate
 * handlers, in a fixed order, to set the options, and disables them all when none of them does.
 * Toolbar clicks reach the manager through UltraToolHandler attributes, and the dialog form is
 * created when needed and dropped when it closes.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using log4net;

using PeltaVik;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;

#endregion

namespace PeltaVik.Combine
{
	/// <summary>
	/// One process-wide manager reached through Instance; it coordinates the option objects, the
	/// toolbar tools, the dialog form and the active find/replace handler.
	/// </summary>
	public class FindReplaceManager : BaseTooledManager
	{
		#region Private Data

		/// <summary>
		/// Logger for this type, used only when a find/replace operation throws.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Protected Data

		/// <summary>
		/// Set by CreateInstance, or lazily by the Instance getter with no main form.
		/// </summary>
		protected static FindReplaceManager instance;

		/// <summary>
		/// Every option starts disabled and visible, and its stored value is null until first
		/// assigned, so the typed getters report empty text, false, Down or Normal until then.
		/// </summary>
		protected FindReplaceOptionString  findText = new FindReplaceOptionString("");
		protected FindReplaceOptionBoolean  matchCase = new FindReplaceOptionBoolean(false);
		protected FindReplaceOptionBoolean  matchWholeWord = new FindReplaceOptionBoolean(false);
		protected FindReplaceOptionString  replaceText = new FindReplaceOptionString("");
		protected FindReplaceOptionSearchDirections  searchDirection = new FindReplaceOptionSearchDirections(SearchDirections.Down);
		protected FindReplaceOptionBoolean  searchHiddenText = new FindReplaceOptionBoolean(false);
		protected FindReplaceOptionBoolean  searchInSelection = new FindReplaceOptionBoolean(false);
		protected FindReplaceOptionSearchTypes  searchType = new FindReplaceOptionSearchTypes(SearchTypes.Normal);

		protected FindReplaceForm findReplaceForm;

		/// <summary>
		/// Set when OnStateChanged is called while an update bracket is open, so EndUpdate can
		/// raise StateChanged once after the bracket closes.
		/// </summary>
		protected bool stateChangedInUpdate = false;

		protected System.Drawing.Size floatingSize;

		/// <summary>
		/// Chooses which handler method InternalFind calls and which status text it shows first.
		/// </summary>
		protected enum FindReplaceOperation
		{
			Find		= 0,	// must be 0
			Replace,
			ReplaceAll,
			MarkAll	= 4
		};

		#endregion

		#region Delegates

		public delegate void StateChangedHandler(object sender, EventArgs e);

		#endregion

		#region Public Events

		/// <summary>
		/// Raised after an option changes, but only once Initialized is true, and deferred while an
		/// update bracket is open.
		/// </summary>
		public event StateChangedHandler StateChanged;

		#endregion

		#region Construction

		/// <summary>
		/// Wires all three change events of each of the eight options to a handler that refreshes
		/// the tools and raises StateChanged, so a change from the toolbar, the dialog or a handler
		/// keeps every view in step.
		/// </summary>
		public FindReplaceManager(MainForm mainForm) : base(mainForm)
		{
			findText.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(findText_PropertyChanged);
			findText.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(findText_PropertyChanged);
			findText.ValueChanged += new FindReplaceOption.ValueChangedHandler(findText_PropertyChanged);

			matchCase.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(matchCase_PropertyChanged);
			matchCase.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(matchCase_PropertyChanged);
			matchCase.ValueChanged += new FindReplaceOption.ValueChangedHandler(matchCase_PropertyChanged);

			matchWholeWord.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(matchWholeWord_PropertyChanged);
			matchWholeWord.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(matchWholeWord_PropertyChanged);
			matchWholeWord.ValueChanged += new FindReplaceOption.ValueChangedHandler(matchWholeWord_PropertyChanged);

			replaceText.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(replaceText_PropertyChanged);
			replaceText.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(replaceText_PropertyChanged);
			replaceText.ValueChanged += new FindReplaceOption.ValueChangedHandler(replaceText_PropertyChanged);

			searchDirection.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(searchDirection_PropertyChanged);
			searchDirection.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(searchDirection_PropertyChanged);
			searchDirection.ValueChanged += new FindReplaceOption.ValueChangedHandler(searchDirection_PropertyChanged);

			searchHiddenText.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(searchHiddenText_PropertyChanged);
			searchHiddenText.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(searchHiddenText_PropertyChanged);
			searchHiddenText.ValueChanged += new FindReplaceOption.ValueChangedHandler(searchHiddenText_PropertyChanged);

			searchInSelection.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(searchInSelection_PropertyChanged);
			searchInSelection.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(searchInSelection_PropertyChanged);
			searchInSelection.ValueChanged += new FindReplaceOption.ValueChangedHandler(searchInSelection_PropertyChanged);

			searchType.EnabledChanged += new FindReplaceOption.EnabledChangedHandler(searchType_PropertyChanged);
			searchType.VisibleChanged += new FindReplaceOption.VisibleChangedHandler(searchType_PropertyChanged);
			searchType.ValueChanged += new FindReplaceOption.ValueChangedHandler(searchType_PropertyChanged);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Lazily builds the manager with no main form; that instance is not Initialized, so
		/// UpdateTools returns false and OnStateChanged drops events until CreateInstance is called
		/// with a real form.
		/// </summary>
		public static FindReplaceManager Instance
		{
			get
			{
				if (instance == null)
					CreateInstance(null);

				return instance;
			}
		}

		public FindReplaceOptionString FindText
		{
			get { return findText; }
		}

		public FindReplaceForm FindReplaceForm
		{
			get { return findReplaceForm; }
		}

		public FindReplaceOptionBoolean MatchCase
		{
			get { return matchCase; }
		}

		public FindReplaceOptionBoolean MatchWholeWord
		{
			get { return matchWholeWord; }
		}

		public FindReplaceOptionString ReplaceText
		{
			get { return replaceText; }
		}

		public FindReplaceOptionSearchDirections SearchDirection
		{
			get { return searchDirection; }
		}

		public FindReplaceOptionBoolean SearchHiddenText
		{
			get { return searchHiddenText; }
		}

		public FindReplaceOptionBoolean SearchInSelection
		{
			get { return searchInSelection; }
		}

		public FindReplaceOptionSearchTypes SearchType
		{
			get { return searchType; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The first call builds the manager, and later calls only replace its main form.
		/// Initialized is set only for a non-null form and is never cleared here, so a later call
		/// with null keeps it true.
		/// </summary>
		public static void CreateInstance(MainForm mainForm)
		{
			if (instance == null)
				instance = new FindReplaceManager(mainForm);
			else
				instance.MainForm = mainForm;

			if (mainForm != null)
				instance.Initialized = true;
		}

		/// <summary>
		/// A result of 0 from base.EndUpdate means the bracket is closed; a state change recorded
		/// during it is then raised once, with the flag cleared before the event fires.
		/// </summary>
		public override uint EndUpdate()
		{
			uint	result = base.EndUpdate();

			if (result == 0 && stateChangedInUpdate)
			{
				stateChangedInUpdate = false;
				OnStateChanged();
			}

			return result;
		}

		/// <summary>
		/// Asks the focused control, then the active MDI child, then the main form; the first whose
		/// UpdateOptions returns true wins. If none does, every option is disabled. The bracket
		/// turns the many option changes into a single StateChanged. The method returns true on
		/// every path.
		/// </summary>
		public override bool Update()
		{
			// While the UI manager is in its own update, the options are left untouched and the
			// call reports success.
			if (UIManager.Instance.IsUpdating) return true;

			BeginUpdate();

			try
			{
				MainForm	mainForm = MainForm;
				Control		control = mainForm.ActiveControl;

				if (control is IFindReplaceHandler)
				{
					IFindReplaceHandler	handler = (IFindReplaceHandler)control;

					// A control that claims the options but is being disposed does not count, so
					// the search moves on to the MDI child.
					if (handler.UpdateOptions() && !control.Disposing) return true;
				}

				Form		form = mainForm.ActiveMdiChild;

				// The MDI child is skipped when it is itself the active control, so one handler is
				// not asked twice.
				if (form is IFindReplaceHandler && !form.Equals(control))
				{
					IFindReplaceHandler	handler = (IFindReplaceHandler)form;

					if (handler.UpdateOptions() && !form.Disposing) return true;
				}

				if (mainForm is IFindReplaceHandler)
				{
					IFindReplaceHandler	handler = (IFindReplaceHandler)mainForm;

					if (handler.UpdateOptions()) return true;
				}

				// No candidate took over the options, so all of them are disabled while their
				// values are kept.
				ResetOptions();
			}
			finally
			{
				// Runs in finally so the bracket closes even if a handler throws; otherwise
				// StateChanged would keep being deferred.
				EndUpdate();
			}

			return true;
		}

		/// <summary>
		/// Pushes each option's Enabled and Value into the matching toolbar tools inside a
		/// ToolManager update bracket, and returns false before initialization.
		/// </summary>
		public override bool UpdateTools()
		{
			if (!Initialized) return false;

			ToolManager.Instance.BeginUpdate();

			try
			{
				ToolManager.Instance.SetToolEnabled("editPopup", true);																// always make sure the edit popup is enabled
				ToolManager.Instance.SetToolEnabled("editFindAndReplacePopup", true);												// always make sure the find & replace popup is enabled
		
				// Find, Find Next, Find Previous and their "selected" variants all follow the find
				// text's Enabled flag.
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceFind", findText.Enabled);
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceReplace", replaceText.Enabled);

				ToolManager.Instance.SetToolEnabled("editFindAndReplaceFindNext", findText.Enabled);
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceFindNextSelected", findText.Enabled);
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceFindPrevious", findText.Enabled);
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceFindPreviousSelected", findText.Enabled);
				// The find combo shows the current find text, so text set through FindNext(true)
				// or the dialog appears there.
				ToolManager.Instance.SetComboToolText("editFindAndReplaceFindCombo", findText.Value);

				ToolManager.Instance.SetToolEnabled("editFindAndReplaceMatchCase", matchCase.Enabled);
				ToolManager.Instance.SetToolChecked("editFindAndReplaceMatchCase", matchCase.Value);

				ToolManager.Instance.SetToolEnabled("editFindAndReplaceMatchWholeWord", matchWholeWord.Enabled);
				ToolManager.Instance.SetToolChecked("editFindAndReplaceMatchWholeWord", matchWholeWord.Value);

				// Direction uses one toggle, which is checked only for Up; Down shows it
				// unchecked.
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceSearchUp", searchDirection.Enabled);
				ToolManager.Instance.SetToolChecked("editFindAndReplaceSearchUp", (SearchDirections.Up == searchDirection.Value));

				ToolManager.Instance.SetToolEnabled("editFindAndReplaceSearchHiddenText", searchHiddenText.Enabled);
				ToolManager.Instance.SetToolChecked("editFindAndReplaceSearchHiddenText", searchHiddenText.Value);

				ToolManager.Instance.SetToolEnabled("editFindAndReplaceSearchInSelection", searchInSelection.Enabled);
				ToolManager.Instance.SetToolChecked("editFindAndReplaceSearchInSelection", searchInSelection.Value);

				// Both search-type toggles share one Enabled flag, and at most one is checked
				// because Value holds a single type.
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceUseWildcards", searchType.Enabled);
				ToolManager.Instance.SetToolEnabled("editFindAndReplaceUseRegularExpressions", searchType.Enabled);
				ToolManager.Instance.SetToolChecked("editFindAndReplaceUseWildcards", (SearchTypes.Wildcard == searchType.Value));
				ToolManager.Instance.SetToolChecked("editFindAndReplaceUseRegularExpressions", (SearchTypes.RegEx == searchType.Value));
			}
			finally
			{
				ToolManager.Instance.EndUpdate();
			}

			return true;
		}

		public void Find()
		{
			ShowForm();
		}

		/// <summary>
		/// An empty argument keeps the previous find text before the dialog opens.
		/// </summary>
		public void Find(string findText)
		{
			if (findText.Length > 0)
				this.FindText.Value = findText;

			this.Find();
		}

		/// <summary>
		/// When selected is true, the handler's current selection replaces the find text before
		/// searching.
		/// </summary>
		public void FindNext(bool selected)
		{
			InternalFind(FindReplaceDirection.Next, FindReplaceOperation.Find, selected);
		}

		public void FindPrevious(bool selected)
		{
			InternalFind(FindReplaceDirection.Previous, FindReplaceOperation.Find, selected);
		}

		/// <summary>
		/// Mark All and Replace All always search forward and never take the selection.
		/// </summary>
		public void MarkAll()
		{
			InternalFind(FindReplaceDirection.Next, FindReplaceOperation.MarkAll, false);
		}

		public void Replace()
		{
			ShowForm();
		}

		/// <summary>
		/// Each empty argument keeps that option's current value.
		/// </summary>
		public void Replace(string findText, string replaceText)
		{
			if (findText.Length > 0)
				this.FindText.Value = findText;

			if (replaceText.Length > 0)
				this.ReplaceText.Value = replaceText;

			this.ShowForm();
		}

		public void ReplaceAll()
		{
			InternalFind(FindReplaceDirection.Next, FindReplaceOperation.ReplaceAll, false);
		}

		public void ReplaceNext()
		{
			InternalFind(FindReplaceDirection.Next, FindReplaceOperation.Replace, false);
		}

		public void ReplacePrevious()
		{
			InternalFind(FindReplaceDirection.Previous, FindReplaceOperation.Replace, false);
		}

		/// <summary>
		/// Closing the form runs findReplaceForm_Closed, which clears the field.
		/// </summary>
		public void StopFind()
		{
			if (findReplaceForm != null)
				findReplaceForm.Close();
		}

		/// <summary>
		/// Only Enabled changes, so the values survive and reappear when a handler enables the
		/// options again. Options that are already disabled raise no event.
		/// </summary>
		public void ResetOptions()
		{
			findText.Enabled = false;
			matchCase.Enabled = false;
			matchWholeWord.Enabled = false;
			replaceText.Enabled = false;
			searchDirection.Enabled = false;
			searchHiddenText.Enabled = false;
			searchInSelection.Enabled = false;
			searchType.Enabled = false;
		}

		#endregion

		#region Tool Handlers

		/// <summary>
		/// Each handler is bound to a toolbar tool key by its attribute and delegates to the shared
		/// Instance.
		/// </summary>
		[UltraToolHandler("editFindAndReplaceFind")]
		public void OnEditFindReplaceFind(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.Find();
		}

		[UltraToolHandler("editFindAndReplaceReplace")]
		public void OnEditFindReplaceReplace(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.Replace();
		}

		/// <summary>
		/// Committing the combo runs Find Next with whatever FindText currently holds.
		/// </summary>
		[UltraToolHandler("editFindAndReplaceFindCombo")]
		public void OnEditFindAndReplaceFindCombo(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.FindNext(false);
		}

		[UltraToolHandler("editFindAndReplaceFindNext")]
		public void OnEditFindReplaceFindNext(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.FindNext(false);
		}

		[UltraToolHandler("editFindAndReplaceFindNextSelected")]
		public void OnEditFindReplaceFindNextSelected(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.FindNext(true);
		}

		[UltraToolHandler("editFindAndReplaceFindPrevious")]
		public void OnEditFindReplaceFindPrevious(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.FindPrevious(false);
		}

		[UltraToolHandler("editFindAndReplaceFindPreviousSelected")]
		public void OnEditFindReplaceFindPreviousSelected(ToolClickEventArgs e)
		{
			FindReplaceManager.Instance.FindPrevious(true);
		}

		/// <summary>
		/// For state-button tools, the Checked state after the click is copied into the option, and
		/// the option's change event then refreshes the toolbar.
		/// </summary>
		[UltraToolHandler("editFindAndReplaceMatchCase")]
		public void OnEditFindAndReplaceMatchCase(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			FindReplaceManager.Instance.MatchCase.Value = tool.Checked;
		}

		[UltraToolHandler("editFindAndReplaceMatchWholeWord")]
		public void OnEditFindAndReplaceMatchWholeWord(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			FindReplaceManager.Instance.MatchWholeWord.Value = tool.Checked;
		}

		[UltraToolHandler("editFindAndReplaceSearchHiddenText")]
		public void OnEditFindAndReplaceSearchHiddenText(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			FindReplaceManager.Instance.SearchHiddenText.Value = tool.Checked;
		}

		[UltraToolHandler("editFindAndReplaceSearchInSelection")]
		public void OnEditFindAndReplaceSearchInSelection(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			FindReplaceManager.Instance.SearchInSelection.Value = tool.Checked;
		}

		[UltraToolHandler("editFindAndReplaceSearchUp")]
		public void OnEditFindAndReplaceSearchUp(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			// Checked means search up; unchecked falls back to Down.
			FindReplaceManager.Instance.SearchDirection.Value = tool.Checked ? SearchDirections.Up : SearchDirections.Down;
		}

		/// <summary>
		/// Wildcards and regular expressions exclude each other: checking one sets the type and
		/// unchecks the other tool. Unchecking resets the type to Normal only when Wildcard is
		/// current, so it never clears an active RegEx setting.
		/// </summary>
		[UltraToolHandler("editFindAndReplaceUseWildcards")]
		public void OnEditFindAndReplaceUseWildcards(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			if (tool.Checked)
			{
				FindReplaceManager.Instance.SearchType.Value = SearchTypes.Wildcard;
				ToolManager.Instance.SetToolChecked("editFindAndReplaceUseRegularExpressions", false);
			}
			else if (SearchTypes.Wildcard == FindReplaceManager.Instance.SearchType.Value)
				FindReplaceManager.Instance.SearchType.Value = SearchTypes.Normal;
		}

		/// <summary>
		/// Mirrors the wildcard handler with the roles of the two search types swapped.
		/// </summary>
		[UltraToolHandler("editFindAndReplaceUseRegularExpressions")]
		public void OnEditFindAndReplaceUseRegularExpressions(ToolClickEventArgs e)
		{
			StateButtonTool	tool = (StateButtonTool)e.Tool;

			if (tool.Checked)
			{
				FindReplaceManager.Instance.SearchType.Value = SearchTypes.RegEx;
				ToolManager.Instance.SetToolChecked("editFindAndReplaceUseWildcards", false);
			}
			else if ((SearchTypes.RegEx == FindReplaceManager.Instance.SearchType.Value))
				FindReplaceManager.Instance.SearchType.Value = SearchTypes.Normal;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Picks a handler in the same order as Update, but takes the first candidate that
		/// implements the interface, with no Disposing check and no fallback. It then records
		/// history, shows a status line, runs the operation and reports the outcome from the result
		/// flags.
		/// </summary>
		protected void InternalFind(FindReplaceDirection direction, FindReplaceOperation operation, bool selected)
		{
			MainForm	mainForm = MainForm;

			if (mainForm != null)
			{
				// Zero carries no flags. It stays zero when there is no handler, the find text is
				// empty or the call throws, and that leads to the "not found" status below.
				FindReplaceResult	result = default(FindReplaceResult);

				try
				{
					IFindReplaceHandler	handler = null;

					if (mainForm.ActiveControl is IFindReplaceHandler)
						handler = (IFindReplaceHandler)mainForm.ActiveControl;
					else if (mainForm.ActiveMdiChild is IFindReplaceHandler && !mainForm.ActiveMdiChild.Equals(mainForm.ActiveControl))
						handler = (IFindReplaceHandler)mainForm.ActiveMdiChild;
					else if (mainForm is IFindReplaceHandler)
						handler = (IFindReplaceHandler)mainForm;

					if (handler != null)
					{
						// Assigning FindText raises ValueChanged, so the toolbar combo is updated
						// with the selection too.
						if (selected) FindText.Value = handler.GetSelectedText();

						string	findTextStr = FindText.Value != null ? FindText.Value : "";

						if (findTextStr.Length > 0)
						{
							// The full text is added to the history before it is shortened for
							// display.
							GeneralSettings.Instance.AddToFindHistory(findTextStr);

							string	replaceTextStr = ReplaceText.Value != null ? ReplaceText.Value : "";

							// Shortens text only for the status line: 45 characters become the
							// first 27 plus "...", which is 30, while 30 or fewer stay as they
							// are.
							if (findTextStr.Length > 30) findTextStr = findTextStr.Substring(0, 27) + "...";
							if (replaceTextStr.Length > 30) replaceTextStr = replaceTextStr.Substring(0, 27) + "...";

							if (FindReplaceOperation.Find == operation)
							{
								MainForm.Instance.UpdateMainStatusPanel(false, "Find: \"" + findTextStr + "\"", 10);
								result = handler.Find(direction);
							}
							else if (FindReplaceOperation.Replace == operation)
							{
								MainForm.Instance.UpdateMainStatusPanel(false, "Replace: \"" + findTextStr + "\", with: \"" + replaceTextStr + "\"", 10);
								result = handler.Replace(direction);
							}
							else if (FindReplaceOperation.ReplaceAll == operation)
							{
								MainForm.Instance.UpdateMainStatusPanel(false, "Replace All: \"" + findTextStr + "\", with: \"" + replaceTextStr + "\"", 10);
								result = handler.ReplaceAll();
							}
							else if (FindReplaceOperation.MarkAll== operation)
							{
								MainForm.Instance.UpdateMainStatusPanel(false, "Mark All: \"" + findTextStr + "\"", 10);
								result = handler.MarkAll();
							}
						}
					}
				}
				catch (Exception e)
				{
					// The failure is logged and reported, and the status checks below still run
					// with the result as it stood.
					Lawg.StdExceptionProcessing("Could not perform find/replace operation.", this.MainForm, log, e);
				}

				// Skipped when Replace All found something. Otherwise the first matching flag
				// decides the message, in the order read-only, not supported, reached start, not
				// found, past end. For example, Found together with ReachedSearchStart shows the
				// starting-point message, and the past-end message appears only when Found is set.
				if (!(FindReplaceOperation.ReplaceAll == operation && (result & FindReplaceResult.Found) != 0))
				{
					if ((result & FindReplaceResult.DocumentIsReadOnly) != 0)
						MainForm.Instance.UpdateMainStatusPanel(false, "Replace cannot be performed on a read-only document", 10);
					else if ((result & FindReplaceResult.NotSupported) != 0)
						MainForm.Instance.UpdateMainStatusPanel(false, "Operation is not supported in the current view", 10);
					else if ((result & FindReplaceResult.ReachedSearchStart) != 0)
						MainForm.Instance.UpdateMainStatusPanel(false, "Find reached the starting point of the search", 10);
					else if ((result & FindReplaceResult.Found) == 0)
						MainForm.Instance.UpdateMainStatusPanel(false, "The specified text was not found", 10);
					else if ((result & FindReplaceResult.PastEndOfDocument) != 0)
						MainForm.Instance.UpdateMainStatusPanel(false, "Past the end of the document", 10);
				}
			}
		}

		/// <summary>
		/// Before initialization the event is dropped rather than deferred; inside an update
		/// bracket only the flag is set.
		/// </summary>
		internal void OnStateChanged()
		{
			if (!Initialized) return;

			if (AutoUpdateCount <= 0)
			{
				if (StateChanged != null)
					StateChanged(this, EventArgs.Empty);
			}
			else
				stateChangedInUpdate = true;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Creates the form on first use and subscribes to Closed; "Ready" is shown only at
		/// creation. A visible form is activated, and a hidden one is shown with the main form as
		/// owner.
		/// </summary>
		private void ShowForm()
		{
			if (findReplaceForm == null)
			{
				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
				findReplaceForm = new FindReplaceForm();
				findReplaceForm.Closed += new System.EventHandler(this.findReplaceForm_Closed);
			}

			if (findReplaceForm.Visible)
				findReplaceForm.Activate();
			else
				findReplaceForm.Show(this.MainForm);
		}

		private void findReplaceForm_Closed(object sender, EventArgs e)
		{
			// Clearing the field makes the next ShowForm build a fresh form.
			findReplaceForm = null;

			MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
			// Focus goes back to the main window so the editor can take keys after the dialog
			// closes (under Mono the main window's foreground gives the editor no focus).
			MainForm.Instance.SetAsForegroundWindow();
			(MainForm.Instance.ActiveMdiChild as SqlScriptChildForm)?.SelectEditorControl(true);
		}

		/// <summary>
		/// All eight option handlers do the same thing: refresh the toolbar first, then raise or
		/// defer StateChanged.
		/// </summary>
		private void findText_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void matchCase_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void matchWholeWord_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void replaceText_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void searchDirection_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void searchHiddenText_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void searchInSelection_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		private void searchType_PropertyChanged(object sender, EventArgs e)
		{
			UpdateTools();
			OnStateChanged();
		}

		#endregion
	}

	/// <summary>
	/// Holds one setting as Enabled, Visible and an untyped Value, each raising its own event only
	/// when the new value differs from the stored one.
	/// </summary>
	public class FindReplaceOption
	{
		#region Delegates

		public delegate void EnabledChangedHandler(object sender, EventArgs e);

		public delegate void ValueChangedHandler(object sender, EventArgs e);

		public delegate void VisibleChangedHandler(object sender, EventArgs e);

		#endregion

		#region Protected Data

		protected bool		enabled;
		/// <summary>
		/// Stored boxed. The typed subclasses hide Value with new, so code holding a
		/// FindReplaceOption reference reaches this untyped property instead.
		/// </summary>
		protected object	value;
		/// <summary>
		/// Options start visible but, because enabled defaults to false, disabled.
		/// </summary>
		protected bool		visible = true;

		#endregion

		#region Public Events

		public event EnabledChangedHandler EnabledChanged;

		public event ValueChangedHandler ValueChanged;

		public event VisibleChangedHandler VisibleChanged;

		#endregion

		#region Public Properties

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				// An unchanged value raises nothing, so repeated assignments cost no toolbar
				// refresh.
				if (value != enabled)
				{
					enabled = value;
					OnEnabledChanged(EventArgs.Empty);
				}
			}
		}

		public object Value
		{
			get { return value; }
			set
			{
				if (value != this.value)
				{
					this.value = value;
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (value != visible)
				{
					visible = value;
					OnVisibleChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Construction

		public FindReplaceOption(object value)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Each raiser fires only when it has subscribers; being internal, they can be called from
		/// the subclasses' setters.
		/// </summary>
		internal void OnEnabledChanged(EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged(this, e);
		}

		internal void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		internal void OnVisibleChanged(EventArgs e)
		{
			if (VisibleChanged != null)
				VisibleChanged(this, e);
		}

		#endregion
	}

	/// <summary>
	/// A null stored value reads as false, and the first assignment always raises ValueChanged,
	/// even when it assigns false.
	/// </summary>
	public class FindReplaceOptionBoolean : FindReplaceOption
	{
		public new bool Value
		{
			get { return value != null && (bool)value; }
			set
			{
				if (this.value == null || value != (bool)this.value)
				{
					this.value = value;
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public FindReplaceOptionBoolean(bool value) : base(value)
		{
		}
	}

	public class FindReplaceOptionSearchDirections : FindReplaceOption
	{
		public new SearchDirections Value
		{
			// A null stored value reads as Down.
			get { return (value as SearchDirections?) ?? SearchDirections.Down; }
			set
			{
				if (this.value == null || value != (SearchDirections)this.value)
				{
					this.value = value;
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public FindReplaceOptionSearchDirections(SearchDirections value) : base(value)
		{
		}
	}

	public class FindReplaceOptionSearchTypes : FindReplaceOption
	{
		public new SearchTypes Value
		{
			// A null stored value reads as Normal.
			get { return (value as SearchTypes?) ?? SearchTypes.Normal; }
			set
			{
				if (this.value == null || value != (SearchTypes)this.value)
				{
					this.value = value;
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public FindReplaceOptionSearchTypes(SearchTypes value) : base(value)
		{
		}
	}

	public class FindReplaceOptionString : FindReplaceOption
	{
		public new string Value
		{
			// A null stored value reads as empty. The setter compares string contents, so
			// assigning "" to an option that still holds null does raise ValueChanged.
			get { return value != null ? (string)value : string.Empty; }
			set
			{
				if (value != (string)this.value)
				{
					this.value = value;
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public FindReplaceOptionString(string value) : base(value)
		{
		}
	}
}
