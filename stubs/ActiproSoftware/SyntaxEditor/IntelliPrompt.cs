// Stands in for ActiproSoftware.SyntaxEditor.IntelliPrompt: an editor's IntelliPrompt popups (the
// member list, the parameter info, the code snippets) and the markup their texts are written in
// (<b>, <i>, <u>, <br/> and the entities &lt; &gt; &amp; &quot; &apos;).
namespace ActiproSoftware.SyntaxEditor
{
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	public class IntelliPrompt
	{
		private readonly SyntaxEditor editor;

		internal IntelliPrompt(SyntaxEditor editor)
		{
			this.editor = editor;
			MemberList = new IntelliPromptMemberList(editor);
			ParameterInfo = new IntelliPromptParameterInfo(editor);
			CodeSnippets = new IntelliPromptCodeSnippets(editor);
		}

		public IntelliPromptMemberList MemberList { get; private set; }

		public IntelliPromptParameterInfo ParameterInfo { get; private set; }

		public IntelliPromptCodeSnippets CodeSnippets { get; private set; }

		/// <summary>Escapes text so that markup shows it as written.</summary>
		public static string EscapeMarkupText(string text)
		{
			if (text == null)
				return null;
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					case '&': sb.Append("&amp;"); break;
					case '<': sb.Append("&lt;"); break;
					case '>': sb.Append("&gt;"); break;
					case '"': sb.Append("&quot;"); break;
					case '\'': sb.Append("&apos;"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		/// <summary>The text a markup string shows, without its tags.</summary>
		internal static string MarkupToPlainText(string markup)
		{
			if (markup == null)
				return string.Empty;
			string text = Regex.Replace(markup, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", string.Empty);
			return DecodeEntities(text);
		}

		internal static string DecodeEntities(string text)
		{
			return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
		}

		/// <summary>Gives the open popups the keys they take; returns whether one did.</summary>
		internal bool ProcessKey(EditorView view, Keys keyData)
		{
			if (MemberList.ProcessKey(keyData))
				return true;
			if (CodeSnippets.ProcessKey(view, keyData))
				return true;
			return ParameterInfo.ProcessKey(keyData);
		}

		internal void OnCharacterTyped(EditorView view, char c)
		{
			MemberList.OnCharacterTyped(c);
		}

		internal void OnCaretMoved(EditorView view)
		{
			MemberList.OnCaretMoved();
			ParameterInfo.OnCaretMoved();
		}

		internal void HideAll()
		{
			MemberList.Abort();
			ParameterInfo.Hide();
		}
	}
}
