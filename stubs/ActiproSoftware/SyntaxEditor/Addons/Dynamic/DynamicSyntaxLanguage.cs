// Stands in for ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicSyntaxLanguage: a language read
// from an XML definition, whose lexer matches the patterns of its lexical states.
//
// The definition this stand-in reads (element and attribute names are matched as written):
//
//   <SyntaxLanguage Key="SQL" Secure="True" LineCommentDelimiter="--"
//                   LanguageType="Namespace.LanguageClass, Assembly">   (optional; a class derived
//                                         from DynamicSyntaxLanguage with a (string key, bool secure) constructor)
//     <Styles>
//       <Style Key="KeywordStyle" ForeColor="Blue" BackColor="#FFFFE0" Bold="True" Italic="False" Underline="False" />
//     </Styles>
//     <Triggers>
//       <KeyPressTrigger Key="AmpersandTrigger" Character="@">
//         <State Key="DefaultState" />      (optional: the states in which it fires; none for all)
//       </KeyPressTrigger>
//     </Triggers>
//     <States>                              (the first state is the default state)
//       <State Key="DefaultState" TokenKey="DefaultToken" Style="DefaultStyle">
//         <PatternGroup TokenKey="KeywordToken" Style="KeywordStyle" Type="Explicit"
//                       CaseSensitivity="AutoCorrect" LookAhead="regex (optional)">
//           <Pattern Value="SELECT" />
//           <Patterns>FROM WHERE ORDER</Patterns>     (Explicit only: words split at whitespace)
//         </PatternGroup>
//         <PatternGroup TokenKey="WhitespaceToken" Type="Regex" Pattern="[ \t]+" />
//         <ChildState Key="StringState" />
//       </State>
//       <State Key="StringState" TokenKey="StringDefaultToken" Style="StringStyle">
//         <ScopeStart TokenKey="StringStartToken" Style="StringStyle" Pattern="'" />
//         <ScopeEnd TokenKey="StringEndToken" Style="StringStyle" Pattern="'" />
//         <PatternGroup TokenKey="StringEscapeToken" Pattern="''" />
//       </State>
//     </States>
//   </SyntaxLanguage>
//
// Type is Explicit (literal text, the default) or Regex; CaseSensitivity is Sensitive,
// Insensitive (the default) or AutoCorrect. A literal pattern that ends in a letter, digit or "_"
// only matches a whole word. At each offset the longest match wins among the current state's
// scope end, the scope starts of its child states and its pattern groups (on a tie, in that
// order); text that nothing matches makes the state's default tokens.
namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Xml;

	public class DynamicSyntaxLanguage : SyntaxLanguage
	{
		public DynamicSyntaxLanguage() : this(string.Empty, false)
		{
		}

		public DynamicSyntaxLanguage(string key, bool secure) : base(key, secure)
		{
		}

		#region Loading

		/// <summary>
		/// Reads a language definition. The key is for encrypted definitions, which this stand-in
		/// does not read: only 0 (a plain definition) is accepted.
		/// </summary>
		public static DynamicSyntaxLanguage LoadFromXml(Stream stream, int encryptionKey)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (encryptionKey != 0)
				throw new NotSupportedException("Only plain (not encrypted) language definitions can be read.");

			XmlDocument xml = new XmlDocument();
			xml.Load(stream);
			XmlElement root = xml.DocumentElement;
			if ((root == null) || (root.LocalName != "SyntaxLanguage"))
				throw new XmlException("The language definition has no SyntaxLanguage element.");

			string key = root.GetAttribute("Key");
			bool secure = ReadBool(root, "Secure", false);

			// Create the language
			DynamicSyntaxLanguage language;
			string typeName = root.GetAttribute("LanguageType");
			if (typeName.Length != 0)
			{
				Type type = Type.GetType(typeName, true);
				if (!typeof(DynamicSyntaxLanguage).IsAssignableFrom(type))
					throw new XmlException("The language type " + typeName + " is not a dynamic syntax language.");
				language = (DynamicSyntaxLanguage)Activator.CreateInstance(type, new object[] { key, secure });
			}
			else
				language = new DynamicSyntaxLanguage(key, secure);

			language.IsUpdating = true;
			try
			{
				if (root.HasAttribute("LineCommentDelimiter"))
					language.LineCommentDelimiter = root.GetAttribute("LineCommentDelimiter");

				// Styles
				foreach (XmlElement element in Children(root, "Styles", "Style"))
				{
					HighlightingStyle style = new HighlightingStyle(element.GetAttribute("Key"), ReadColor(element, "ForeColor"), ReadColor(element, "BackColor"));
					style.Bold = ReadBool(element, "Bold", false);
					style.Italic = ReadBool(element, "Italic", false);
					style.Underline = ReadBool(element, "Underline", false);
					language.HighlightingStyles.Add(style);
				}

				// States, then their child states
				List<XmlElement> stateElements = Children(root, "States", "State");
				foreach (XmlElement element in stateElements)
				{
					DynamicLexicalState state = new DynamicLexicalState(element.GetAttribute("Key"));
					if (element.HasAttribute("TokenKey"))
						state.DefaultTokenKey = element.GetAttribute("TokenKey");
					state.DefaultHighlightingStyle = language.HighlightingStyles[element.GetAttribute("Style")];
					foreach (XmlNode node in element.ChildNodes)
					{
						XmlElement child = node as XmlElement;
						if (child == null)
							continue;
						switch (child.LocalName)
						{
							case "PatternGroup":
								state.LexicalPatternGroups.Add(language.ReadPatternGroup(child));
								break;
							case "ScopeStart":
								state.ScopeStart = language.ReadPatternGroup(child);
								break;
							case "ScopeEnd":
								state.ScopeEnd = language.ReadPatternGroup(child);
								break;
						}
					}
					language.LexicalStates.Add(state);
				}
				foreach (XmlElement element in stateElements)
				{
					DynamicLexicalState state = (DynamicLexicalState)language.LexicalStates[element.GetAttribute("Key")];
					foreach (XmlNode node in element.ChildNodes)
					{
						XmlElement child = node as XmlElement;
						if ((child == null) || (child.LocalName != "ChildState"))
							continue;
						DynamicLexicalState childState = language.LexicalStates[child.GetAttribute("Key")] as DynamicLexicalState;
						if ((childState == null) || (childState.ScopeStart == null))
							throw new XmlException("The child state " + child.GetAttribute("Key") + " is not a state with a ScopeStart.");
						state.ChildLexicalStates.Add(childState);
					}
				}

				// Triggers
				foreach (XmlElement element in Children(root, "Triggers", "KeyPressTrigger"))
				{
					string character = element.GetAttribute("Character");
					if (character.Length != 1)
						throw new XmlException("The trigger " + element.GetAttribute("Key") + " needs one Character.");
					KeyPressTrigger trigger = new KeyPressTrigger(element.GetAttribute("Key"), character[0]);
					foreach (XmlNode node in element.ChildNodes)
					{
						XmlElement child = node as XmlElement;
						if ((child != null) && (child.LocalName == "State"))
							trigger.ValidLexicalStates.Add(child.GetAttribute("Key"));
					}
					language.Triggers.Add(trigger);
				}
			}
			finally
			{
				language.IsUpdating = false;
			}

			if (language.LexicalStates.Count == 0)
				throw new XmlException("The language definition has no State.");
			return language;
		}

		private LexicalPatternGroup ReadPatternGroup(XmlElement element)
		{
			LexicalPatternType type = element.HasAttribute("Type") ? (LexicalPatternType)Enum.Parse(typeof(LexicalPatternType), element.GetAttribute("Type"), true) : LexicalPatternType.Explicit;
			LexicalPatternGroup group = new LexicalPatternGroup(type, element.GetAttribute("TokenKey"), HighlightingStyles[element.GetAttribute("Style")]);
			group.Language = this;
			group.CaseSensitivity = element.HasAttribute("CaseSensitivity") ? (CaseSensitivity)Enum.Parse(typeof(CaseSensitivity), element.GetAttribute("CaseSensitivity"), true) : CaseSensitivity.Insensitive;
			if (element.HasAttribute("LookAhead"))
				group.LookAhead = element.GetAttribute("LookAhead");
			if (element.HasAttribute("Pattern"))
				group.Add(new LexicalPattern(element.GetAttribute("Pattern")));
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				if (child.LocalName == "Pattern")
					group.Add(new LexicalPattern(child.HasAttribute("Value") ? child.GetAttribute("Value") : child.InnerText));
				else if ((child.LocalName == "Patterns") && (type == LexicalPatternType.Explicit))
				{
					foreach (string word in child.InnerText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
						group.Add(new LexicalPattern(word));
				}
			}
			if (group.Count == 0)
				throw new XmlException("The pattern group " + group.TokenKey + " has no pattern.");
			return group;
		}

		private static List<XmlElement> Children(XmlElement root, string listName, string itemName)
		{
			List<XmlElement> result = new List<XmlElement>();
			foreach (XmlNode list in root.ChildNodes)
			{
				if ((list is XmlElement) && (list.LocalName == listName))
				{
					foreach (XmlNode item in list.ChildNodes)
					{
						if ((item is XmlElement) && (item.LocalName == itemName))
							result.Add((XmlElement)item);
					}
				}
			}
			return result;
		}

		private static bool ReadBool(XmlElement element, string name, bool defaultValue)
		{
			string value = element.GetAttribute(name);
			return (value.Length == 0) ? defaultValue : bool.Parse(value);
		}

		private static Color ReadColor(XmlElement element, string name)
		{
			string value = element.GetAttribute(name);
			if ((value.Length == 0) || string.Equals(value, "Default", StringComparison.OrdinalIgnoreCase))
				return Color.Empty;
			return ColorTranslator.FromHtml(value);
		}

		#endregion

		#region Lexing

		internal override List<DynamicToken> Lex(string text)
		{
			DynamicLexicalState defaultState = (LexicalStates.Count > 0) ? LexicalStates[0] as DynamicLexicalState : null;
			if (defaultState == null)
				return LexPlain(text);

			List<DynamicToken> tokens = new List<DynamicToken>();
			Stack<DynamicLexicalState> states = new Stack<DynamicLexicalState>();
			Stack<DynamicToken> parents = new Stack<DynamicToken>();
			states.Push(defaultState);
			parents.Push(null);

			int runStart = -1;
			int offset = 0;
			while (offset < text.Length)
			{
				DynamicLexicalState state = states.Peek();
				int bestLength = 0;
				int bestKind = 0;
				LexicalPatternGroup bestGroup = null;
				LexicalPattern bestPattern = null;
				DynamicLexicalState bestChild = null;
				LexicalPattern pattern;
				int length;

				// Scope end of the current state
				if ((state.ScopeEnd != null) && (states.Count > 1))
				{
					length = state.ScopeEnd.Match(text, offset, out pattern);
					if ((length == 0) && (pattern != null))
					{
						// An empty scope end (a look-ahead) closes the state without a token
						if (runStart >= 0)
						{
							tokens.Add(MakeToken(text, state.DefaultTokenKey, runStart, offset, parents.Peek(), state.DefaultHighlightingStyle, state));
							runStart = -1;
						}
						states.Pop();
						parents.Pop();
						continue;
					}
					if (length > bestLength)
					{
						bestLength = length;
						bestKind = 1;
						bestGroup = state.ScopeEnd;
						bestPattern = pattern;
					}
				}
				// Scope starts of the child states
				foreach (DynamicLexicalState child in state.ChildLexicalStates)
				{
					length = child.ScopeStart.Match(text, offset, out pattern);
					if (length > bestLength)
					{
						bestLength = length;
						bestKind = 2;
						bestGroup = child.ScopeStart;
						bestPattern = pattern;
						bestChild = child;
					}
				}
				// Pattern groups of the state
				foreach (LexicalPatternGroup group in state.LexicalPatternGroups)
				{
					length = group.Match(text, offset, out pattern);
					if (length > bestLength)
					{
						bestLength = length;
						bestKind = 3;
						bestGroup = group;
						bestPattern = pattern;
					}
				}

				if (bestLength == 0)
				{
					// Unmatched text joins the state's default run
					if (runStart < 0)
						runStart = offset;
					offset++;
					continue;
				}

				DynamicToken parent = parents.Peek();
				if (runStart >= 0)
				{
					tokens.Add(MakeToken(text, state.DefaultTokenKey, runStart, offset, parent, state.DefaultHighlightingStyle, state));
					runStart = -1;
				}

				DynamicToken token;
				switch (bestKind)
				{
					case 1:
						token = MakeToken(text, bestGroup.TokenKey, offset, offset + bestLength, parent, bestGroup.Style ?? state.DefaultHighlightingStyle, state);
						states.Pop();
						parents.Pop();
						break;
					case 2:
						token = MakeToken(text, bestGroup.TokenKey, offset, offset + bestLength, parent, bestGroup.Style ?? bestChild.DefaultHighlightingStyle, bestChild);
						states.Push(bestChild);
						parents.Push(token);
						break;
					default:
						token = MakeToken(text, bestGroup.TokenKey, offset, offset + bestLength, parent, bestGroup.Style ?? state.DefaultHighlightingStyle, state);
						token.LexicalPattern = bestPattern;
						if ((bestGroup.CaseSensitivity == CaseSensitivity.AutoCorrect) && (bestGroup.Type == LexicalPatternType.Explicit))
							token.CaseCorrectedText = bestPattern.Pattern;
						break;
				}
				tokens.Add(token);
				offset += bestLength;
			}
			if (runStart >= 0)
				tokens.Add(MakeToken(text, states.Peek().DefaultTokenKey, runStart, text.Length, parents.Peek(), states.Peek().DefaultHighlightingStyle, states.Peek()));

			tokens.Add(new DynamicToken("DocumentEndToken", text.Length, text.Length, false, null, null) { IsDocumentEnd = true });
			return tokens;
		}

		private DynamicToken MakeToken(string text, string key, int start, int end, DynamicToken parent, HighlightingStyle style, DynamicLexicalState state)
		{
			bool whitespace = true;
			for (int i = start; i < end; i++)
			{
				if (!char.IsWhiteSpace(text[i]))
				{
					whitespace = false;
					break;
				}
			}
			return new DynamicToken(key, start, end, whitespace, parent, style) { LexicalStateKey = state.Key, Language = this };
		}

		#endregion
	}
}
