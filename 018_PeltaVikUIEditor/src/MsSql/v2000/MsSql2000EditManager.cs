/*
 * Connects the T-SQL (SQL Server 2000 dialect) grammar and parser to the editor control for
 * highlighting, case correction, member lists, parameter info and quick-info tooltips. One syntax
 * language is loaded lazily from an embedded XML resource and shared by every instance, while each
 * instance keeps its own lexer and reuses it for every parse. The member-list and parameter-info
 * handlers receive a state object, read the parser under the parser reader lock, and show results
 * under a writer lock. They drop the result whenever the document version has moved on. Settings
 * changes rewrite the shared keyword patterns and re-case the open document.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using antlr;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

using log4net;

using PeltaVik;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.Parsing;
using PeltaVik.ObjectBrowser;

using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.Editor.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData;
using PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt.MetaData;

namespace PeltaVik.UI.Editor.MsSql.v2000
{
	public class MsSql2000EditManager : MsSqlEditManager
	{

		#region Constants, Static Initialization

		/// <summary>
		/// Logger named after the declaring type; LoadSyntaxLanguage uses it to record failures.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Shared by all instances; read it through the SyntaxLanguage property, which fills it on
		/// first use.
		/// </summary>
		private static SyntaxLanguage syntaxLanguage = null;

		#endregion

		#region Declarations

		/// <summary>
		/// Created on the first CreateParser call and reset with new text on later calls, so one
		/// lexer serves every parse of this manager.
		/// </summary>
		private SqlLexer lexer = null;

		#endregion

		#region Constructors / Destructors

		/// <summary>
		/// Static constructor
		/// </summary>
		static MsSql2000EditManager()
		{
			// Runs before any instance exists, so the shared keyword patterns already follow the
			// saved case style when the first editor gets the language.
			UpdateAutoCaseCorrectStyle();
			MsSqlSettings.Instance.SettingsChanged += new PeltaVik.Configuration.Settings.SettingsChangedHandler(MsSqlSettings_SettingsChangedGlobal);
		}

		public MsSql2000EditManager() : base()
		{
			// Each instance subscribes on its own, so every live editor re-cases its document when
			// the settings change.
			MsSqlSettings.Instance.SettingsChanged += new PeltaVik.Configuration.Settings.SettingsChangedHandler(MsSqlSettings_SettingsChangedLocal);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns True
		/// </summary>
		public override bool SupportsMemberLists
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns True
		/// </summary>
		public override bool SupportsParameterInfos
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns True
		/// </summary>
		public override bool SupportsQuickInfos
		{
			get
			{
				return true;
			}
		}

		public static SyntaxLanguage SyntaxLanguage
		{
			get
			{
				// Lazy load; if loading failed earlier, the field is still null and the next read
				// tries again.
				if (null == syntaxLanguage)
					LoadSyntaxLanguage();

				return syntaxLanguage;
			}
		}

		protected virtual SqlParser SqlParser
		{
			get
			{
				return this.Parser as SqlParser;
			}
		}
		
		protected override bool SupportsParsing
		{
			get 
			{
				return true;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the syntax language from the embedded resource
		/// </summary>
		protected static void LoadSyntaxLanguage()
		{
			Stream stream = null;

			try
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				stream = assembly.GetManifestResourceStream("PeltaVik.UI.Editor.Data.MsSql.v2000.Syntax.xml");		//NOXLATE
				// The finally block closes the stream whether parsing the XML succeeds or throws.
				syntaxLanguage = DynamicSyntaxLanguage.LoadFromXml(stream, 0);
			}
			catch (Exception e)
			{
				// The error is logged and not rethrown, so the field stays null.
				Lawg.Error(Log, e);
			}
			finally
			{
				if (null != stream)
					stream.Close();
			}
		}

		/// <summary>
		/// Global settings change event
		/// </summary>
		private static void MsSqlSettings_SettingsChangedGlobal(object sender, EventArgs e)
		{
			UpdateAutoCaseCorrectStyle();
		}

		protected static void UpdateAutoCaseCorrectStyle()
		{
			AutoCaseCorrectStyle style = MsSqlSettings.Instance.AutoCaseCorrectStyle;

			// Marks the language as updating while patterns are rewritten in place, and the
			// finally block clears the mark even if the loop throws.
			SyntaxLanguage.IsUpdating = true;

			try
			{
				// Only keyword groups in this lexical state are rewritten; if no state has that
				// key, the method changes nothing.
				DynamicLexicalState lexicalState = SyntaxLanguage.LexicalStates["DefaultState"] as DynamicLexicalState;	//NOXLATE

				if (null != lexicalState)
				{
					foreach (LexicalPatternGroup lexicalPatternGroup in lexicalState.LexicalPatternGroups)
					{
						if (CaseSensitivity.AutoCorrect == lexicalPatternGroup.CaseSensitivity)
						{
							foreach (LexicalPattern lexicalPattern in lexicalPatternGroup)
							{
								// Keeps the first pattern seen in Tag and derives every later
								// style from it rather than from an already cased pattern. For
								// example, a stored "Select" becomes "SELECT" for Upper, "select"
								// for Lower, and "Select" again for any other style.
								if (lexicalPattern.Tag == null)
									lexicalPattern.Tag = lexicalPattern.Pattern;

								if (AutoCaseCorrectStyle.Upper == style)
								{
									lexicalPattern.Pattern = lexicalPattern.Tag.ToString().ToUpper();
								}
								else if (AutoCaseCorrectStyle.Lower == style)
								{
									lexicalPattern.Pattern = lexicalPattern.Tag.ToString().ToLower();
								}
								else
								{
									lexicalPattern.Pattern = lexicalPattern.Tag.ToString();
								}
							}
						}
					}
				}
			}
			finally 
			{
				SyntaxLanguage.IsUpdating = false;
			}
		}

		/// <summary>
		/// Create a parser
		/// </summary>
		protected override BaseParser CreateParser(string text)
		{
			// Each parse gets a fresh reader over the full text.
			StringReader reader = new StringReader(text);
			
			if (null == lexer)
			{
				lexer = new SqlLexer(reader);
				// The token creator is set only here; resetState on later calls reuses the lexer
				// as it is.
				lexer.setTokenCreator(new TokenExTokenCreator());
			}
			else
			{
				lexer.resetState(reader);
			}

			// The lexer is wrapped in a token stream and then a token buffer before SqlParser
			// reads from it.
			TokenStreamEx lexerEx = new TokenStreamEx(lexer);
			TokenBufferEx tokenBufferEx = new TokenBufferEx(lexerEx);

			SqlParser parser = new SqlParser(tokenBufferEx);
			return parser;
		}

		public override void InitializeEditor(EditorControl editor)
		{
			editor.SyntaxEditor.Document.Language = SyntaxLanguage;
			// Adds the characters that start or wrap variable, bracketed and temp-table names to
			// the member list's allowed characters.
			editor.SyntaxEditor.IntelliPrompt.MemberList.AllowedCharacters.Add('@');
			editor.SyntaxEditor.IntelliPrompt.MemberList.AllowedCharacters.Add('[');
			editor.SyntaxEditor.IntelliPrompt.MemberList.AllowedCharacters.Add(']');
			editor.SyntaxEditor.IntelliPrompt.MemberList.AllowedCharacters.Add('#');
			
			// Runs before the base initialization, so the document is case-corrected once with the
			// current setting.
			UpdateAutoCaseCorrectSettings(editor);

			base.InitializeEditor(editor);
		}

		protected override void ShowMemberList(object state)
		{
			BaseShowMemberListState showMemberListState = state as BaseShowMemberListState;

			if (null == showMemberListState)
				return;

			// An offset of -1 means there is no caret position, so no list can be anchored.
			if (-1 == showMemberListState.CaretOffset)
				return;

			try
			{
				// The document version is checked three times: here, again once the parser lock is
				// held, and again under the member-list lock. This is because the text can change
				// while waiting, and a list built for old text must not be shown.
				if (this.LastMemberListDocumentVersion != showMemberListState.Version)
					return;

				BaseMemberListData data = null;
				ImageList imageList = null;

				// A timeout of -1 waits with no limit; the finally block always releases the lock,
				// even on the early returns.
				this.ParserLock.AcquireReaderLock(-1);
				try
				{
					if (null == this.Parser)
						return;

					if (this.LastMemberListDocumentVersion != showMemberListState.Version)
						return;

					if (0 == string.Compare(showMemberListState.TriggerKey, "AmpersandTrigger", StringComparison.OrdinalIgnoreCase))	//NOXLATE
					{
                        // Steps back one character to read the token just typed. The decremented
                        // offset is also where the list is shown later.
                        showMemberListState.CaretOffset--;
						string tokenText = this.Editor.GetTokenText(showMemberListState.CaretOffset);

						if ("@" == tokenText)		//NOXLATE
						{
							// A single "@" and a double "@@" call the same method with the two
							// flags swapped, so each gets a different variable list.
							data = this.SqlParser.GetMemberListVariableData(showMemberListState.Position, true, false);
						}
						else if ("@@" == tokenText)		//NOXLATE
						{
							data = this.SqlParser.GetMemberListVariableData(showMemberListState.Position, false, true);
						}
						else
						{
							data = null;
						}
					}
					else if (0 == string.Compare(showMemberListState.TriggerKey, "PoundTrigger", StringComparison.OrdinalIgnoreCase))	//NOXLATE
					{
                        showMemberListState.CaretOffset--;
						string tokenText = this.Editor.GetTokenText(showMemberListState.CaretOffset);

						// Both "#" and "##" prefixes ask for the temp-table list.
						if ("#" == tokenText || "##" == tokenText)	//NOXLATE
						{
							data = this.SqlParser.GetMemberListTempTableData(showMemberListState.Position);
						}
						else
						{
							data = null;
						}
					}
					else if (0 == string.Compare(showMemberListState.TriggerKey, "DollarSignTrigger", StringComparison.OrdinalIgnoreCase))	//NOXLATE
					{
						if (this.SupportsCombineEnvironmentVariables)
						{
							string val = this.Editor.GetTokenText(showMemberListState.CaretOffset - 1);
							// The list appears only when the token before the caret begins with
							// "<$". For example, "<$" qualifies but "$" alone does not.
							if (null != val && 2 <= val.Length && "<$" == val.Substring(0, 2))	//NOXLATE
							{
								data = this.GetMemberListEnvironmentVariableData(false);
							}
						}
					}
					else if (0 == string.Compare(showMemberListState.TriggerKey, "PercentSignTrigger", StringComparison.OrdinalIgnoreCase))	//NOXLATE
					{
						if (this.SupportsCombineSystemVariables)
						{
							string val = this.Editor.GetTokenText(showMemberListState.CaretOffset - 1);
							if (null != val && 2 <= val.Length && "<%" == val.Substring(0, 2))	//NOXLATE
							{
								data = this.GetMemberListSystemVariableData(false);
							}
						}
					}
					else
					{
						SourceObjectBase objProvider = null;

						// While prefetching, the object provider is left null and the parser
						// builds the list without it.
						if (false == this.IsPrefetching)
						{
							objProvider = this.IntelliPromptProvider;
						}

						data = this.Parser.GetMemberListData(showMemberListState.Position, objProvider, this.CurrentDatabase, this.IntelliPromptDbConnectionEnabled);
					}

					imageList = GetMemberListImageList();

				}
				finally
				{
					this.ParserLock.ReleaseReaderLock();
				}

				// Nothing is shown when no data was built, the data has no items, or there is no
				// image list.
				if (null != data && 0 != data.Items.Count && null != imageList)
				{
					this.MemberListLock.AcquireWriterLock(-1);
					try
					{
						if (this.LastMemberListDocumentVersion != showMemberListState.Version)
							return;

						this.Editor.ShowMemberList(showMemberListState.CaretOffset, -1, data.Items, imageList, true);
					}
					finally
					{
						this.MemberListLock.ReleaseWriterLock();
					}
				}
			}
			catch (Exception e)
			{
				// Failures are written to debug output only, so a failed list just does not
				// appear.
				Debug.WriteLine(e);
			}

		}

		protected override void ShowParameterInfo(object state)
		{
			BaseShowParameterInfoState showParameterInfoState = state as BaseShowParameterInfoState;
			if (null == showParameterInfoState)
				return;

			if (-1 == showParameterInfoState.CaretOffset)
				return;

			if (this.LastParameterInfoDocumentVersion != showParameterInfoState.Version)
				return;

			string text = string.Empty;
			// Defaults to the caret position; a match below moves the popup to the start of the
			// call.
			CharacterPosition position = new CharacterPosition(showParameterInfoState.Position);
				
			this.ParserLock.AcquireReaderLock(-1);
			try
			{
				if (null == this.Parser)
					return;

				if (this.LastParameterInfoDocumentVersion != showParameterInfoState.Version)
					return;

				FunctionContext functionContext = this.SqlParser.FindFunctionContext(showParameterInfoState.Position);
				if (null != functionContext)
				{
					FunctionContext descendantFunctionContext;

					// Walks down into nested calls to reach the innermost call that contains the
					// caret. It stops at a nested call whose range ends exactly at the caret, so
					// the caret just past an inner call's end still reports the outer call.
					for (; ; )
					{
						descendantFunctionContext = functionContext.FindFirstContext<FunctionContext>(showParameterInfoState.Position, true);
						if (null == descendantFunctionContext)
							break;		//for (; ; )

						if (showParameterInfoState.Position == descendantFunctionContext.CharacterRange.EndPosition)
							break;		//for (; ; )

						functionContext = descendantFunctionContext;
					}

					SqlBuiltinFunction sqlBuiltinFunction = MsSql2000IntelliPrompt.Instance.FindBuiltinFunction(functionContext.Name);
					if (null != sqlBuiltinFunction)
					{
						// The parameter index comes from where the caret sits in the argument
						// list, so the matching parameter's text is chosen.
						text = sqlBuiltinFunction.GetParameterInfoText(functionContext.GetParameterIndex(showParameterInfoState.Position));

						position = functionContext.CharacterRange.StartPosition;
					}
				}
				else
				{
					ExecuteStoredProcExpressionContext executeStoredProcExpressionContext = this.SqlParser.FindExecuteStoredProcExpressionContext(showParameterInfoState.Position);
					if (null != executeStoredProcExpressionContext)
					{
						// Takes the column from the start of the EXEC expression and the line from
						// the caret, so the popup stays on the caret line.
						position.Column = executeStoredProcExpressionContext.CharacterRange.StartPosition.Column;
						position.Line = showParameterInfoState.Position.Line;
						text = executeStoredProcExpressionContext.GetParameterInfoText(this.IntelliPromptProvider as PeltaVik.ObjectBrowser.MsSql.Server, this.CurrentDatabase, showParameterInfoState.Position);
					}
				}
			}
			finally
			{
				this.ParserLock.ReleaseReaderLock();
			}

			this.ParameterInfoLock.AcquireWriterLock(-1);
			try
			{
				if (this.LastParameterInfoDocumentVersion != showParameterInfoState.Version)
					return;

				// Empty text means no call was recognized, so any open popup is hidden instead of
				// left stale.
				if (0 != text.Length)
				{
					this.Editor.ShowParameterInfo(position, text);
				}
				else
				{
					this.Editor.HideParameterInfo();
				}
			}
			finally
			{
				this.ParameterInfoLock.ReleaseWriterLock();
			}
		}

		protected override bool ShowQuickInfo(EditorViewMouseEventArgs e)
		{
			// The base class gets the first chance to supply a tooltip; only when it declines are
			// T-SQL tokens checked here.
			if (base.ShowQuickInfo(e))
				return true;

			try
			{
				ActiproSoftware.SyntaxEditor.IToken m_Token = e.HitTestResult.Token;

				if (null != m_Token)
				{
					if (m_Token.Key == "SystemVariableToken")	//NOXLATE
					{
						string text = this.Editor.SyntaxEditor.Document.GetTokenText(m_Token);

						SqlSystemVariable sqlSystemVariable = MsSql2000IntelliPrompt.Instance.FindSystemVariable(text);
						if (null != sqlSystemVariable)
						{
							e.ToolTipText = sqlSystemVariable.ToolTipText;
							return true;
						}
					}
					else if (m_Token.Key == "FunctionToken")	//NOXLATE
					{
						string text = this.Editor.SyntaxEditor.Document.GetTokenText(m_Token);

						SqlBuiltinFunction sqlBuiltinFunction = MsSql2000IntelliPrompt.Instance.FindBuiltinFunction(text);
						if (null != sqlBuiltinFunction)
						{
							e.ToolTipText = sqlBuiltinFunction.ToolTipText;
							return true;
						}
					}
					else if (m_Token.Key == "VariableToken" && null != this.SqlParser)	//NOXLATE
					{
						string text = this.Editor.SyntaxEditor.Document.GetTokenText(m_Token);

						DocumentPosition docPosition = this.Editor.OffsetToPosition(m_Token.StartOffset);
						CharacterPosition charPosition = new CharacterPosition(docPosition.Line + 1, docPosition.Character + 1);

						e.ToolTipText = this.SqlParser.GetVariableToolTip(text, charPosition);
						// An empty tooltip from the parser falls through and is cleared below.
						if (0 != e.ToolTipText.Length)
							return true;
					}
					else if (m_Token.Key == "RegionStartToken")			//NOXLATE
					{
						return true;
					}
				}
			}
			catch (Exception exc)
			{
				Debug.WriteLine(exc);
			}

			// Every path that finds no tooltip clears the text before returning false.
			e.ToolTipText = null;
			return false;
		}

		protected void UpdateAutoCaseCorrectSettings()
		{
			UpdateAutoCaseCorrectSettings(this.Editor);
		}

		protected void UpdateAutoCaseCorrectSettings(EditorControl editor)
		{
			// Returns quietly when there is no editor, SyntaxEditor or document, such as before
			// InitializeEditor has run.
			if (null == editor?.SyntaxEditor?.Document)
				return;

			editor.SyntaxEditor.Document.AutoCaseCorrectEnabled = MsSqlSettings.Instance.AutoCaseCorrectEnabledForEntireDocument;

			if (editor.SyntaxEditor.Document.AutoCaseCorrectEnabled)
			{
				// Re-cases every line from 0 to the last, then repaints so the new casing shows at
				// once.
				editor.SyntaxEditor.Document.CaseCorrectText(0, editor.SyntaxEditor.Document.Lines.Count - 1);
				editor.SyntaxEditor.Invalidate();
			}
		}

		/// <summary>
		/// Local settings change event
		/// </summary>
		void MsSqlSettings_SettingsChangedLocal(object sender, EventArgs e)
		{
			UpdateAutoCaseCorrectSettings();
		}

		#endregion
	}
}
