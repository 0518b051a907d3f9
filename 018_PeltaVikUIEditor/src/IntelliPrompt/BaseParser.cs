/*
 * This is an ANTLR LLk parser base that builds a tree of start, scope and statement contexts while
 * parsing, through PushContext and PopContext. It attaches member-list markers at text positions
 * to the current statement. Parse runs the subclass's "start" production. GetMemberListData then
 * finds the innermost statement or scope around the caret, picks the last marker before the caret
 * and asks the subclass to build the list. Parse errors add an Error marker, so no list is offered
 * after that point. StartContext must be set before GetMemberListData runs, and a statement must
 * have been pushed, or every marker insert is ignored.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using antlr;

using PeltaVik.Collections;
using PeltaVik.ObjectBrowser;

namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public abstract class BaseParser : LLkParser
	{
		#region Fields

		/// <summary>
		/// Open contexts, innermost on top; each newly pushed context is also added to the Items of
		/// the context below it.
		/// </summary>
		private Stack<BaseContext> contextStack = new Stack<BaseContext>();

		#endregion

		#region Constructors

		protected BaseParser(ParserSharedInputState state, int k) : base(state, k) { }

		protected BaseParser(TokenBuffer tokenBuf, int k) : base(tokenBuf, k) { }

		protected BaseParser(TokenStream lexer, int k) : base(lexer, k) { }

		#endregion

		#region Properties

		public BaseScopeContext CurrentScope { get; private set; }

		public BaseStatementContext CurrentStatement { get; private set; }

		public Stack<BaseContext> ContextStack
		{
			get { return this.contextStack; }
		}

		public List<RecognitionException> Errors { get; set; } = new List<RecognitionException>();

		public BaseStartContext StartContext { get; set; }

		public TokenBuffer TokenBuffer { get; set; }

		public BaseScopeContext TopScope { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Records the error and places an Error marker at the start of the next lookahead token.
		/// The marker is placed only if a statement is current.
		/// </summary>
		public override void reportError(RecognitionException ex)
		{
			this.InsertMemberListMarker(1, false, BaseMemberLists.Error);
			this.Errors.Add(ex);
		}

		/// <summary>
		/// Keeps the buffer in the TokenBuffer property as well as passing it to the base parser.
		/// </summary>
		public override void setTokenBuffer(TokenBuffer t)
		{
			this.TokenBuffer = t;
			base.setTokenBuffer(t);
		}

		/// <summary>
		/// Returns null when no statement or scope contains the caret, when no marker lies strictly
		/// before the caret, when the chosen marker holds Error, None or ForceNone, or when the
		/// generated list has no items.
		/// </summary>
		public BaseMemberListData GetMemberListData(CharacterPosition caretPosition, SourceObjectBase intelliPromptProvider, string currentDatabase, bool allowDbConnection)
		{
			BaseMemberListData result = null;

			BaseContext statementContext = this.GetStatementContext(this.StartContext.Items, caretPosition);
			if (statementContext != null)
			{
				MemberListMarker listMarker = null;
				foreach (MemberListMarker marker in statementContext.MemberListMarkers)
				{
					// The comparison is strict, so a marker exactly at the caret is not used.
					if (caretPosition > marker.Position)
					{
						// Takes the marker with the greatest position. At an equal position a
						// later marker replaces the earlier one only if the earlier holds None or
						// the later holds ForceNone. Example: A {Error} then B {ForceNone} at the
						// same spot gives B. A {Error} then B {Error} keeps A.
						if (listMarker == null || (listMarker.Position < marker.Position) || ((listMarker.Position == marker.Position) && (listMarker.MemberLists.Contains(BaseMemberLists.None) || marker.MemberLists.Contains(BaseMemberLists.ForceNone))))
						{
							listMarker = marker;
						}
					}
				}

				if (listMarker != null)
				{
					if (listMarker.MemberLists.Contains(BaseMemberLists.Error)) { return null; }

					if (listMarker.MemberLists.Contains(BaseMemberLists.None) || listMarker.MemberLists.Contains(BaseMemberLists.ForceNone)) { return null; }

					result = this.GenerateMemberListData(caretPosition, intelliPromptProvider, currentDatabase, allowDbConnection, statementContext, listMarker);
				}
			}

			// An empty list counts as no list.
			if ((result != null) && (result.Items.Count == 0)) { return null; }

			return result;
		}

		protected abstract BaseMemberListData GenerateMemberListData(CharacterPosition caretPosition, SourceObjectBase intelliPromptProvider, string currentDatabase, bool allowDbConnection, BaseContext context, MemberListMarker marker);

		/// <summary>
		/// tokenIndex is a lookahead offset passed to LT, where 1 is the next token;
		/// setToEndOfToken is passed on to the CharacterPosition built from that token.
		/// </summary>
		public void InsertMemberListMarker(int tokenIndex, bool setToEndOfToken, params int[] memberLists)
		{
			if (this.CurrentStatement == null) { return; }

			BitArrayEx bitArrayExMemberLists = new BitArrayEx(memberLists);
			this.InsertMemberListMarker(tokenIndex, setToEndOfToken, bitArrayExMemberLists);
		}

		/// <summary>
		/// The arrays are merged by OR into one set, so a marker can carry several member lists.
		/// </summary>
		public void InsertMemberListMarker(int tokenIndex, bool setToEndOfToken, params int[][] listOfMemberLists)
		{
			if (this.CurrentStatement == null) { return; }

			BitArrayEx bitArrayExMemberLists = new BitArrayEx();
			foreach (int[] memberLists in listOfMemberLists)
			{
				bitArrayExMemberLists.Or(memberLists);
			}
			this.InsertMemberListMarker(tokenIndex, setToEndOfToken, bitArrayExMemberLists);
		}

		public void InsertMemberListMarker(int tokenIndex, bool setToEndOfToken, BitArrayEx memberLists)
		{
			if (this.CurrentStatement == null) { return; }

			IToken token = this.LT(tokenIndex);
			if (token == null) { return; }

			CharacterPosition characterPosition = new CharacterPosition(token, setToEndOfToken);
			this.InsertMemberListMarker(characterPosition, memberLists);
		}

		public void InsertMemberListMarker(int line, int column, params int[] memberLists)
		{
			if (this.CurrentStatement == null) { return; }

			CharacterPosition characterPosition = new CharacterPosition(line, column);
			this.InsertMemberListMarker(characterPosition, memberLists);
		}

		public void InsertMemberListMarker(int line, int column, params int[][] listOfMemberLists)
		{
			if (this.CurrentStatement == null) { return; }

			CharacterPosition characterPosition = new CharacterPosition(line, column);
			this.InsertMemberListMarker(characterPosition, listOfMemberLists);
		}

		public void InsertMemberListMarker(CharacterPosition position, params int[] memberLists)
		{
			if (this.CurrentStatement == null) { return; }

			BitArrayEx bitArrayExMemberLists = new BitArrayEx(memberLists);
			this.InsertMemberListMarker(position, bitArrayExMemberLists);
		}

		public void InsertMemberListMarker(CharacterPosition position, params int[][] listOfMemberLists)
		{
			if (this.CurrentStatement == null) { return; }

			BitArrayEx bitArrayExMemberLists = new BitArrayEx();
			foreach (int[] memberLists in listOfMemberLists)
			{
				bitArrayExMemberLists.Or(memberLists);
			}
			this.InsertMemberListMarker(position, bitArrayExMemberLists);
		}

		public void InsertMemberListMarker(CharacterPosition position, BitArrayEx memberLists)
		{
			if (this.CurrentStatement == null) { return; }

			// Markers stay in non-decreasing position order. A new marker earlier than the last
			// one is dropped, for example one at column 5 after one at column 8 on the same line.
			if (this.CurrentStatement.MemberListMarkers.Count > 0)
			{
				MemberListMarker marker = this.CurrentStatement.MemberListMarkers[this.CurrentStatement.MemberListMarkers.Count - 1];
				if (position < marker.Position)
				{
					return;
				}
			}

			MemberListMarker result = new MemberListMarker();
			result.MemberLists.Or(memberLists);
			result.Position = position;
			this.CurrentStatement.MemberListMarkers.Add(result);
		}

		/// <summary>
		/// Parse invokes, with no arguments, every public method named "start". Exceptions thrown
		/// by the invoked method arrive wrapped in TargetInvocationException and are unwrapped
		/// below. Recognition errors become reported errors; anything else is rethrown.
		/// </summary>
		public void Parse()
		{
			try
			{
				// call the first production method defined in the sub class; use reflection to handle this dynamically
				MethodInfo[] mis = this.GetType().GetMethods();
				foreach (MethodInfo mi in mis)
				{
					if ("start" == mi.Name)
					{
						mi.Invoke(this, null);
					}
				}
			}
			catch (RecognitionException ex)
			{
				this.reportError(ex);
			}
			catch (TokenStreamRecognitionException tsre)
			{
				this.reportError(tsre.recog);
			}
			catch (TargetInvocationException tie)
			{
				if (tie.InnerException is RecognitionException)
				{
					this.reportError(tie.InnerException as RecognitionException);
				}
				else if (tie.InnerException is TokenStreamRecognitionException)
				{
					this.reportError(tie.InnerException as TokenStreamRecognitionException);
				}
				else
				{
					throw tie;
				}
			}
		}

		/// <summary>
		/// Uses the wrapped exception's line and column for the Error marker; nothing is recorded
		/// when it carries none.
		/// </summary>
		public virtual void reportError(TokenStreamRecognitionException ex)
		{
			if (ex.recog != null)
			{
				this.InsertMemberListMarker(ex.recog.line, ex.recog.column, BaseMemberLists.Error);
				this.Errors.Add(ex.recog);
			}
		}

		/// <summary>
		/// A depth-first search of statement and scope contexts only; other context kinds are
		/// skipped and not descended into. It returns the deepest one whose range contains the
		/// caret. The scan stops at the first item that starts after the caret, so Items must be in
		/// start order.
		/// </summary>
		protected virtual BaseContext GetStatementContext(List<BaseContext> items, CharacterPosition caretPosition)
		{
			BaseContext result = null;

			foreach (BaseContext item in items)
			{
				if ((item is BaseStatementContext) || (item is BaseScopeContext))
				{
					if (item.CharacterRange.Contains(caretPosition))
					{
						result = this.GetStatementContext(item.Items, caretPosition) ?? item;
					}
					else if (item.CharacterRange.StartPosition > caretPosition)
					{
						break;
					}
				}
			}

			return result;
		}

		protected void PopContext(BaseContext context)
		{
			this.PopContext(context, false);
		}

		/// <summary>
		/// Pops until a context with the same Id is found, discarding any contexts above it; if
		/// none matches, the stack is emptied. When a popped context was a scope, CurrentScope
		/// becomes the new top if it is a scope, or else the top's ScopeContext. An empty stack
		/// clears both CurrentScope and TopScope. CurrentStatement is not changed here.
		/// </summary>
		protected void PopContext(BaseContext context, bool removeFromParent)
		{
			if (context == null) { return; }

			bool isScope = false;

			while (this.ContextStack.Count > 0)
			{
				BaseContext currentContext = this.ContextStack.Pop();
				if (currentContext is BaseScopeContext) { isScope = true; }
				if ((currentContext != null) && (currentContext.Id == context.Id))
				{
					if (removeFromParent && (this.ContextStack.Count > 0))
					{
						// Runs after the pop, so Peek returns the parent of the removed context.
						this.ContextStack.Peek().Items.Remove(context);
					}
					break;
				}
			}

			if (isScope)
			{
				if (this.ContextStack.Count > 0)
				{
					BaseContext parentContext = this.ContextStack.Peek();
					if (parentContext != null)
					{
						this.CurrentScope = (parentContext as BaseScopeContext) ?? parentContext.ScopeContext;
					}
				}
				else
				{
					this.CurrentScope = null;
					this.TopScope = null;
				}
			}
		}

		/// <summary>
		/// Records the enclosing scope and the start context on the new context before it becomes
		/// current, so a new scope's ScopeContext is its outer scope. TopScope is set by the first
		/// scope pushed while it is null.
		/// </summary>
		protected void PushContext(BaseContext context)
		{
			if (context == null) { return; }

			context.ScopeContext = this.CurrentScope;
			context.StartContext = this.StartContext;

			if (this.ContextStack.Count > 0)
			{
				this.ContextStack.Peek().Items.Add(context);
			}

			this.ContextStack.Push(context);

			if (context is BaseStatementContext)
			{
				this.CurrentStatement = context as BaseStatementContext;
			}
			else if (context is BaseScopeContext)
			{
				this.CurrentScope = context as BaseScopeContext;
				if (this.TopScope == null)
				{
					this.TopScope = this.CurrentScope;
				}
			}
		}

		#endregion
	}
}
