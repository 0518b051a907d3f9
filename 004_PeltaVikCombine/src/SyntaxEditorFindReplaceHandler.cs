using ActiproSoftware.SyntaxEditor;
using System;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Provides an implementation of <see cref="IFindReplaceHandler"/> for a <see cref="SyntaxEditor"/>.
	/// </summary>
	public class SyntaxEditorFindReplaceHandler : IFindReplaceHandler
	{
		#region Public Properties
		/// <summary>
		/// Gets the <see cref="SyntaxEditor"/>.
		/// </summary>
		/// <value>The <see cref="SyntaxEditor"/>.</value>
		public SyntaxEditor Editor { get; }

		/// <summary>
		/// Returns whether the handler supports replace.
		/// </summary>
		/// <value><c>true</c> if the handler supports replace; otherwise, <c>false</c>.</value>
		public bool SupportsReplace { get; }
		#endregion

		#region SyntaxEditorFindReplaceHandler
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="editor">The editor.</param>
		/// <param name="supportsReplace">Whether the handler supports replace.</param>
		/// <exception cref="ArgumentNullException"><paramref name="editor"/> is <c>null</c> (<c>Nothing</c> in Visual Basic).</exception>
		public SyntaxEditorFindReplaceHandler(SyntaxEditor editor, bool supportsReplace)
		{
			// The editor is required because every operation reads Editor.SelectedView.
			Editor = editor ?? throw new ArgumentNullException("editor");
			SupportsReplace = supportsReplace;
		}
		#endregion

		#region Find
		/// <summary>
		/// Searches for the specified text.
		/// </summary>
		/// <param name="direction">The search direction.</param>
		/// <returns>A <see cref="FindReplaceResult"/> enumerator that represents the result.</returns>
		public FindReplaceResult Find(FindReplaceDirection direction)
		{
			FindReplaceOptions options = CreateFindReplaceOptions();
			// Previous flips the direction the dialog chose rather than forcing it upward, so
			// Previous with the dialog set to Up searches down.
			if (FindReplaceDirection.Previous == direction)
				options.SearchUp = !options.SearchUp;

			FindReplaceResultSet frrs = Editor.SelectedView.FindReplace.Find(options);
			// The result starts with no flags set, so a search that finds nothing and wraps
			// nowhere returns 0 rather than an explicit flag.
			FindReplaceResult result = 0;
			if ((frrs != null) && (frrs.Count > 0))
				result |= FindReplaceResult.Found;
			// Only the Found check guards against a null result set; this line and the next read
			// frrs unguarded, so a null result still reaches them.
			if (frrs.PastSearchStartOffset)
				result |= FindReplaceResult.ReachedSearchStart;
			if (frrs.PastDocumentEnd)
				result |= FindReplaceResult.PastEndOfDocument;

			return result;
		}
		#endregion

		#region GetSelectedText
		/// <summary>
		/// Gets the selected text.
		/// </summary>
		/// <returns>The selected text.</returns>
		public string GetSelectedText()
		{
			string text = Editor.SelectedView.SelectedText;

			return text;
		}
		#endregion

		#region MarkAll
		/// <summary>
		/// Marks all occurrences of the current find and replace parameters.
		/// </summary>
		/// <returns>A <see cref="FindReplaceResult"/> enumerator that represents the result.</returns>
		public FindReplaceResult MarkAll()
		{
			// Mark all uses the dialog direction as is, since no direction is passed in.
			FindReplaceOptions options = CreateFindReplaceOptions();
			FindReplaceResultSet frrs = Editor.SelectedView.FindReplace.MarkAll(options);
			FindReplaceResult result = 0;
			if ((frrs != null) && (frrs.Count > 0))
				result |= FindReplaceResult.Found;
			if (frrs.PastSearchStartOffset)
				result |= FindReplaceResult.ReachedSearchStart;
			if (frrs.PastDocumentEnd)
				result |= FindReplaceResult.PastEndOfDocument;

			return result;
		}
		#endregion

		#region Replace
		/// <summary>
		/// Replaces the selected text.
		/// </summary>
		/// <returns>A <see cref="FindReplaceResult"/> enumerator that represents the result.</returns>
		public FindReplaceResult Replace(FindReplaceDirection direction)
		{
			// Check for support
			if (!this.SupportsReplace)
				return FindReplaceResult.NotSupported;

			FindReplaceOptions options = CreateFindReplaceOptions();

			// The direction argument is not used here; the search direction comes only from the
			// dialog setting copied into the options.
			FindReplaceResultSet frrs = Editor.SelectedView.FindReplace.Replace(options);
			FindReplaceResult result = 0;
			if ((frrs != null) && (frrs.Count > 0))
				result |= FindReplaceResult.Found;
			if (frrs.PastSearchStartOffset)
				result |= FindReplaceResult.ReachedSearchStart;
			if (frrs.PastDocumentEnd)
				result |= FindReplaceResult.PastEndOfDocument;

			return result;
		}
		#endregion

		#region ReplaceAll
		/// <summary>
		/// Replaces all occurrences of the current find and replace parameters.
		/// </summary>
		/// <returns>A <see cref="FindReplaceResult"/> enumerator that represents the result.</returns>
		public FindReplaceResult ReplaceAll()
		{
			// Check for support
			if (!this.SupportsReplace)
				return FindReplaceResult.NotSupported;

			FindReplaceOptions options = CreateFindReplaceOptions();
			FindReplaceResultSet frrs = Editor.SelectedView.FindReplace.ReplaceAll(options);
			FindReplaceResult result = 0;
			if ((frrs != null) && (frrs.Count > 0))
			{
				result |= FindReplaceResult.Found;
				// The status message is posted only when something was replaced, so replacing
				// nothing leaves the status panel as it was. The count is the number of entries in
				// the result set, e.g. 3 matches give "3 occurrence(s) replaced.".
				MainForm.Instance.UpdateMainStatusPanel(false, frrs.Count + " occurrence(s) replaced.", 10);
			}
			if (frrs.PastSearchStartOffset)
				result |= FindReplaceResult.ReachedSearchStart;
			if (frrs.PastDocumentEnd)
				result |= FindReplaceResult.PastEndOfDocument;

			return result;
		}
		#endregion

		#region UpdateOptions
		/// <summary>
		/// Updates the handler to synchronize with the <see cref="FindReplaceManager"/> options.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the dialog should remain open, allowing the user to continue to edit; otherwise, <c>false</c>.
		/// </returns>
		public bool UpdateOptions()
		{
			// Update the find and replace manager from the Dialog
			FindReplaceManager.Instance.BeginUpdate();
			// EndUpdate runs in the finally block so the manager is never left inside an update if
			// setting a field throws.
			try
			{
				// Restore the defaults
				FindReplaceManager.Instance.FindText.Enabled = true;
				FindReplaceManager.Instance.MatchCase.Enabled = true;
				FindReplaceManager.Instance.MatchWholeWord.Enabled = true;
				// Replace text is enabled only when this handler supports replace, so the dialog
				// cannot offer replacing for a read-only editor.
				FindReplaceManager.Instance.ReplaceText.Enabled = this.SupportsReplace;
				FindReplaceManager.Instance.SearchDirection.Enabled = true;
				FindReplaceManager.Instance.SearchHiddenText.Enabled = true;
				FindReplaceManager.Instance.SearchInSelection.Enabled = true;
				FindReplaceManager.Instance.SearchType.Enabled = true;
			}
			finally { FindReplaceManager.Instance.EndUpdate(); }

			// Always true, so the dialog stays open after the options are synchronized.
			return true;
		}
		#endregion

		#region CreateFindReplaceOptions
		/// <summary>
		/// Creates a new <see cref="FindReplaceOptions"/> instance from the <see cref="FindReplaceManager"/>.
		/// </summary>
		/// <returns>The new instance.</returns>
		protected FindReplaceOptions CreateFindReplaceOptions()
		{
			// Options are rebuilt from the shared manager on every call, so the latest dialog
			// values apply to each operation.
			FindReplaceOptions options = new FindReplaceOptions()
			{
				FindText = FindReplaceManager.Instance.FindText.Value,
				ReplaceText = FindReplaceManager.Instance.ReplaceText.Value,
				MatchCase = FindReplaceManager.Instance.MatchCase.Value,
				MatchWholeWord = FindReplaceManager.Instance.MatchWholeWord.Value,
				SearchUp = SearchDirections.Up == FindReplaceManager.Instance.SearchDirection.Value,
				SearchHiddenText = FindReplaceManager.Instance.SearchHiddenText.Value,
				SearchInSelection = FindReplaceManager.Instance.SearchInSelection.Value
			};

			// Check search type
			switch (FindReplaceManager.Instance.SearchType.Value)
			{
				case SearchTypes.Normal:
					options.SearchType = FindReplaceSearchType.Normal;
					break;
				case SearchTypes.RegEx:
					options.SearchType = FindReplaceSearchType.RegularExpression;
					break;
				case SearchTypes.Wildcard:
					options.SearchType = FindReplaceSearchType.Wildcard;
					break;
			}

			return options;
		}
		#endregion
	}

}
