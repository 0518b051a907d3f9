// Stands in for ActiproSoftware.SyntaxEditor.SyntaxLanguage: the base of the languages that split
// a document into tokens, colour them (highlighting styles), fire triggers and answer the
// IntelliPrompt requests of the editor. Without a derived lexer the whole text is one token.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
	using System.Collections.Generic;

	public abstract class SyntaxLanguage
	{
		private bool isUpdating;
		private bool changedWhileUpdating;
		private string lineCommentDelimiter;

		protected SyntaxLanguage(string key, bool secure)
		{
			this.Key = key;
			this.Secure = secure;
			this.LexicalStates = new LexicalStateCollection();
			this.Triggers = new TriggerCollection();
			this.HighlightingStyles = new HighlightingStyleCollection();
			ResetLineCommentDelimiter();
		}

		public string Key { get; set; }

		/// <summary>Whether the definition was loaded as secure (not shown to the user for editing).</summary>
		public bool Secure { get; private set; }

		public LexicalStateCollection LexicalStates { get; private set; }

		public TriggerCollection Triggers { get; private set; }

		public HighlightingStyleCollection HighlightingStyles { get; private set; }

		/// <summary>While true, pattern changes are gathered; setting it back to false applies them to the documents.</summary>
		public bool IsUpdating
		{
			get { return isUpdating; }
			set
			{
				isUpdating = value;
				if (!isUpdating && changedWhileUpdating)
				{
					changedWhileUpdating = false;
					PatternsChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>The text that starts a line comment (used by comment and uncomment commands).</summary>
		public string LineCommentDelimiter
		{
			get { return lineCommentDelimiter; }
			set { lineCommentDelimiter = value; }
		}

		public virtual void ResetLineCommentDelimiter()
		{
			lineCommentDelimiter = null;
		}

		public virtual bool ShouldSerializeLineCommentDelimiter()
		{
			return lineCommentDelimiter != null;
		}

		/// <summary>Whether the language offers member lists (Ctrl+Space calls <see cref="IntelliPromptCompleteWord"/>).</summary>
		public virtual bool IntelliPromptMemberListSupported
		{
			get { return false; }
		}

		/// <summary>Whether the language offers parameter info (Ctrl+Shift+Space calls <see cref="ShowIntelliPromptParameterInfo"/>).</summary>
		public virtual bool IntelliPromptParameterInfoSupported
		{
			get { return false; }
		}

		/// <summary>Completes the word at the caret; returns whether the language handled it.</summary>
		public virtual bool IntelliPromptCompleteWord(SyntaxEditor syntaxEditor)
		{
			return false;
		}

		/// <summary>Shows parameter info at the caret; returns whether the language handled it.</summary>
		public virtual bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
		{
			return false;
		}

		internal event EventHandler PatternsChanged;

		/// <summary>Called when a pattern of the language changed.</summary>
		internal void OnPatternsChanged()
		{
			if (isUpdating)
				changedWhileUpdating = true;
			else
				PatternsChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Splits the text into tokens, the last one the document-end token.</summary>
		internal virtual List<DynamicToken> Lex(string text)
		{
			return LexPlain(text);
		}

		/// <summary>The tokens of a document without a lexer: the text as one token, then the end token.</summary>
		internal static List<DynamicToken> LexPlain(string text)
		{
			List<DynamicToken> tokens = new List<DynamicToken>();
			if (text.Length > 0)
				tokens.Add(new DynamicToken("DefaultToken", 0, text.Length, text.Trim().Length == 0, null, null));
			tokens.Add(new DynamicToken("DocumentEndToken", text.Length, text.Length, false, null, null) { IsDocumentEnd = true });
			return tokens;
		}
	}
}
