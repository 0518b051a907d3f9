/*
 * Editor manager for SQL Server text. It supplies SQL member-list data and images, and hooks the
 * view's mouse-down event to change double- and triple-click selection. When a database connection
 * is allowed, its prefetch step also loads the object lists of the current database on a Server
 * provider.
 */
using System;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

using PeltaVik.Collections;
using PeltaVik.UI.Editor.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql
{
	public abstract class MsSqlEditManager : BaseEditManager
	{
		protected override BaseMemberListData CreateMemberListData() { return new SqlMemberListData(); }

		public override ImageList GetMemberListImageList() { return SqlImageList.Instance.ImageList; }

		public override void InitializeEditor(EditorControl editor)
		{
			base.InitializeEditor(editor);

			editor.SyntaxEditor.ViewMouseDown += editor_ViewMouseDown;
		}

		/// <summary>
		/// The prefetch count goes up first and down in finally, so it stays balanced on early
		/// returns and on exceptions, which are swallowed. Databases load only when the connection
		/// is enabled, the state is a BasePrefetchDataState, the provider is a Server and a current
		/// database name is given.
		/// </summary>
		protected override void PrefetchData(object state)
		{
			this.IncrementPrefetchCount();
			try
			{
				base.PrefetchData(state);
				if (!this.IntelliPromptDbConnectionEnabled) { return; }

				BasePrefetchDataState prefetchDataState = state as BasePrefetchDataState;
				if (prefetchDataState == null) { return; }

				ObjectBrowser.MsSql.Server server = prefetchDataState.IntelliPromptProvider as ObjectBrowser.MsSql.Server;
				if (null == server) { return; }

				if (String.IsNullOrEmpty(prefetchDataState.CurrentDatabase)) { return; }

				foreach (ObjectBrowser.MsSql.Database database in server.DatabasesLight)
				{
					// Matches names case-insensitively and loads only the first match.
					if (String.Compare(database.Name, prefetchDataState.CurrentDatabase, StringComparison.OrdinalIgnoreCase) == 0)
					{
						database.LoadFunctions();
						database.LoadRoles();
						database.LoadStoredProcedures();
						database.LoadTables();
						database.LoadUsers();
						database.LoadViews();
						break;
					}
				}
			}
			catch (Exception)
			{
				// do nothing
			}
			finally
			{
				this.DecrementPrefetchCount();
			}
		}

		/// <summary>
		/// A double click on any other non-whitespace token selects exactly that token and cancels
		/// the default action. On comment and string tokens a double click falls through to the
		/// default action. A triple click on them extends the selection over the delimiters: two
		/// characters before a comment (and two after a multi-line one), and one character on each
		/// side of a string. Exceptions are swallowed.
		/// </summary>
		private void editor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
		{
			try
			{
				// must be a double click to do anything
				if ((MouseButtons.Left == e.Button) && (2 <= e.Clicks))
				{
					IToken token = e.HitTestResult.Token;
					if ((token != null) && !token.IsDocumentEnd && !token.IsWhitespace)
					{
						Selection selection = this.Editor.SyntaxEditor.SelectedView.Selection;

						if ("CommentDefaultToken" == token.Key)
						{
							if (3 <= e.Clicks)
							{
								e.Cancel = true;
								selection.StartOffset = token.StartOffset - 2;
								selection.EndOffset = token.EndOffset;
							}
						}
						else if ("MultiLineCommentDefaultToken" == token.Key)
						{
							if (3 <= e.Clicks)
							{
								e.Cancel = true;
								selection.StartOffset = token.StartOffset - 2;
								selection.EndOffset = token.EndOffset + 2;
							}
						}
						else if ("StringDefaultToken" == token.Key)
						{
							if (3 <= e.Clicks)
							{
								e.Cancel = true;
								selection.StartOffset = token.StartOffset - 1;
								selection.EndOffset = token.EndOffset + 1;
							}
						}
						else if ("SquareStringDefaultToken" == token.Key)
						{
							if (3 <= e.Clicks)
							{
								IToken parentToken = token.ParentToken;
								if (parentToken != null)
								{
									// Reads forward from the parent token: start tokens set the
									// selection start and default tokens move the end. The loop
									// stops at any other token. The click is cancelled only if
									// that token is the end token.
									TokenStream tokenStream = this.Editor.SyntaxEditor.Document.GetTokenStream(parentToken);
									while (true)
									{
										parentToken = tokenStream.Read();
										if (parentToken == null) { break; }
										if ("SquareStringStartToken" == parentToken.Key)
										{
											selection.StartOffset = parentToken.StartOffset;
										}
										else if ("SquareStringDefaultToken" == parentToken.Key)
										{
											selection.EndOffset = parentToken.EndOffset;
										}
										else
										{
											break;
										}
									}

									if ((parentToken != null) && ("SquareStringEndToken" == parentToken.Key))
									{
										e.Cancel = true;
										selection.EndOffset = parentToken.EndOffset;
									}
								}
								else
								{
									// With no parent token, the selection runs from one character
									// before the token to its end.
									e.Cancel = true;
									selection.StartOffset = token.StartOffset - 1;
									selection.EndOffset = token.EndOffset;
								}
							}
						}
            else if ("InfoSchemaObjectToken" == token.Key)
            {
              if (3 <= e.Clicks)
              {
                e.Cancel = true;
                selection.StartOffset = token.StartOffset;
                selection.EndOffset = token.EndOffset;
              }
            }
            else
						{
							e.Cancel = true;
							selection.StartOffset = token.StartOffset;
							selection.EndOffset = token.EndOffset;
						}
					}
				}
			}
			catch (Exception)
			{
				// do nothing
			}
		}
	}
}
