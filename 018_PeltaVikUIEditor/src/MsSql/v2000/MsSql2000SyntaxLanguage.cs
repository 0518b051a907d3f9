/*
 * Defines the outlining and IntelliPrompt behaviour of the T-SQL syntax language. Block comments
 * and region markers open and close outlining nodes, and collapsed nodes get short captions.
 * Member-list and parameter-info requests from the editor are passed to the EditManager of the
 * EditorControl that hosts it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

using PeltaVik.UI.Editor.MsSql.v2000;

namespace PeltaVik.UI.Editor.MsSql.v2000
{
	public class MsSql2000SyntaxLanguage : DynamicOutliningSyntaxLanguage
	{

		#region Constructors / Destructors
		
		public MsSql2000SyntaxLanguage() : base()
		{
		}

		public MsSql2000SyntaxLanguage(string key, bool secure) : base(key, secure)
		{
		}

		#endregion

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override bool IntelliPromptMemberListSupported
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override bool IntelliPromptParameterInfoSupported
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Methods

		public override void GetTokenOutliningAction(ActiproSoftware.SyntaxEditor.TokenStream tokenStream, ref string outliningKey, ref ActiproSoftware.SyntaxEditor.OutliningNodeAction tokenAction)
		{
			IToken peekToken = tokenStream.Peek();
			// Token keys not listed here leave both ref arguments unchanged.
			switch (peekToken.Key)
			{
				case "MultiLineCommentStartToken":			//NOXLATE
					outliningKey = "MultiLineComment";		//NOXLATE
					tokenAction = OutliningNodeAction.Start;
					break;
				case "MultiLineCommentEndToken":			//NOXLATE
					outliningKey = "MultiLineComment";		//NOXLATE
					tokenAction = OutliningNodeAction.End;
					break;
				case "RegionStartToken":					//NOXLATE
					outliningKey = "Region";		//NOXLATE
					tokenAction = OutliningNodeAction.Start;
					break;
				case "EndRegionStartToken":					//NOXLATE
					outliningKey = "Region";		//NOXLATE
					tokenAction = OutliningNodeAction.End;
					break;
			}
		}

		public override bool IntelliPromptCompleteWord(SyntaxEditor syntaxEditor)
		{
			EditorControl editor = syntaxEditor?.Parent as EditorControl;

			// Handled only when the editor's parent is an EditorControl with an EditManager;
			// otherwise false is returned.
			if (null != editor?.EditManager)
			{
				editor.EditManager.StartShowMemberList();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Capture the re-outline complete and collapse all Regions
		/// when the text was replaced programmatically
		/// </summary>
		protected override void OnDocumentAutomaticOutliningComplete(ActiproSoftware.SyntaxEditor.Document document, DocumentModificationEventArgs e)
		{
			// Regions are collapsed only after programmatic text replacement, so folds the user
			// opened while typing stay open.
			if (e.IsProgrammaticTextReplacement)
				document.Outlining.RootNode.CollapseDescendants("Region");
		}

		public override void ResetLineCommentDelimiter()
		{
			base.LineCommentDelimiter = "--";
		}

		/// <summary>
		/// Changes collapsed node title text
		/// </summary>
		public override void SetOutliningNodeCollapsedText(ActiproSoftware.SyntaxEditor.OutliningNode node)
		{
			ActiproSoftware.SyntaxEditor.TokenCollection tokens = node.Document.Tokens;
			int tokenIndex = tokens.IndexOf(node.StartOffset);
			// The key of the node's first token chooses the caption: block comments get a fixed
			// one, regions build one, and any other node keeps its default.
			string startTokenKey = tokens[tokenIndex].Key;

			switch (startTokenKey)
			{
				case "MultiLineCommentStartToken":
					node.CollapsedText = "/**/";
					return;
				case "RegionStartToken":
					break;
				default:
					return;
			}

			
			string replText = string.Empty;
			// Joins the text of every token after the region start up to a CommentStringEndToken,
			// or to the end of the document, then trims it. For example, tokens " ", "Setup", " ",
			// "code" give "Setup code".
			while ((tokenIndex = tokenIndex + 1) < tokens.Count)
			{
				if (tokens[tokenIndex].Key == "CommentStringEndToken")
					break;

				replText += tokens.Document.GetTokenText(tokens[tokenIndex]);
			}

			node.CollapsedText = replText.Trim();
		}

		/// <summary>
		/// Returns whether the line comment delimiter differs from the default
		/// </summary>
		public override bool ShouldSerializeLineCommentDelimiter()
		{
			// Serializes the delimiter only when it differs from "--", the value that
			// ResetLineCommentDelimiter restores.
			return this.LineCommentDelimiter != "--";
		}

		public override bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
		{
			EditorControl editor = syntaxEditor?.Parent as EditorControl;
			
			// Works like IntelliPromptCompleteWord: the request goes to the hosting EditManager,
			// and false is returned when there is none.
			if (null != editor?.EditManager)
			{
				editor.EditManager.StartShowParameterInfo();
				return true;
			}

			return false;
		}

		#endregion
	}
}
