// Stands in for ActiproSoftware.SyntaxEditor.CodeSnippet: a code snippet read from a .snippet file
// in the Visual Studio code snippet format (CodeSnippets/CodeSnippet with a Header holding Title,
// Shortcut, Description, Author and SnippetTypes, and a Snippet holding Declarations/Literal
// (ID, Default) and Code). In the code, $id$ stands for a literal, $selected$ for the selected
// text, $end$ for where the caret ends and $$ for a dollar sign.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	public class CodeSnippet
	{
		public CodeSnippet()
		{
			Title = string.Empty;
			Shortcut = string.Empty;
			Description = string.Empty;
			Author = string.Empty;
			CodeText = string.Empty;
			SnippetTypes = CodeSnippetTypes.Expansion;
			Literals = new Dictionary<string, string>();
		}

		public string Title { get; set; }

		public string Shortcut { get; set; }

		public string Description { get; set; }

		public string Author { get; set; }

		/// <summary>The code of the snippet, with its $...$ placeholders.</summary>
		public string CodeText { get; set; }

		public CodeSnippetTypes SnippetTypes { get; set; }

		/// <summary>The literals of the snippet: their ID and default text.</summary>
		public Dictionary<string, string> Literals { get; private set; }

		public override string ToString()
		{
			return Title;
		}

		/// <summary>Reads the snippets of a .snippet file.</summary>
		public static CodeSnippet[] LoadFromXml(string path)
		{
			return LoadFromXml(path, false);
		}

		/// <summary>Reads the snippets of a .snippet file; when <paramref name="strict"/>, a snippet without code throws, else it is left out.</summary>
		public static CodeSnippet[] LoadFromXml(string path, bool strict)
		{
			XmlDocument xml = new XmlDocument();
			xml.Load(path);
			List<CodeSnippet> snippets = new List<CodeSnippet>();
			foreach (XmlElement element in Elements(xml.DocumentElement, "CodeSnippet", true))
			{
				CodeSnippet snippet = new CodeSnippet();
				XmlElement header = First(element, "Header");
				if (header != null)
				{
					snippet.Title = Text(header, "Title");
					snippet.Shortcut = Text(header, "Shortcut");
					snippet.Description = Text(header, "Description");
					snippet.Author = Text(header, "Author");
					XmlElement types = First(header, "SnippetTypes");
					if (types != null)
					{
						CodeSnippetTypes snippetTypes = CodeSnippetTypes.None;
						foreach (XmlElement type in Elements(types, "SnippetType", false))
						{
							CodeSnippetTypes value;
							if (Enum.TryParse(type.InnerText.Trim(), true, out value))
								snippetTypes |= value;
						}
						if (snippetTypes != CodeSnippetTypes.None)
							snippet.SnippetTypes = snippetTypes;
					}
				}
				XmlElement body = First(element, "Snippet");
				XmlElement code = (body != null) ? First(body, "Code") : null;
				if (code == null)
				{
					if (strict)
						throw new XmlException("The code snippet '" + snippet.Title + "' has no Code.");
					continue;
				}
				snippet.CodeText = Document.Normalize(code.InnerText);
				XmlElement declarations = First(body, "Declarations");
				if (declarations != null)
				{
					foreach (XmlNode node in declarations.ChildNodes)
					{
						XmlElement literal = node as XmlElement;
						if ((literal == null) || ((literal.LocalName != "Literal") && (literal.LocalName != "Object")))
							continue;
						string id = Text(literal, "ID");
						if (id.Length > 0)
							snippet.Literals[id] = Text(literal, "Default");
					}
				}
				if (snippet.Title.Length == 0)
					snippet.Title = snippet.Shortcut;
				snippets.Add(snippet);
			}
			return snippets.ToArray();
		}

		private static List<XmlElement> Elements(XmlElement parent, string name, bool includeSelf)
		{
			List<XmlElement> result = new List<XmlElement>();
			if (parent == null)
				return result;
			if (includeSelf && (parent.LocalName == name))
			{
				result.Add(parent);
				return result;
			}
			foreach (XmlNode node in parent.ChildNodes)
			{
				if ((node is XmlElement) && (node.LocalName == name))
					result.Add((XmlElement)node);
			}
			return result;
		}

		private static XmlElement First(XmlElement parent, string name)
		{
			List<XmlElement> list = Elements(parent, name, false);
			return (list.Count > 0) ? list[0] : null;
		}

		private static string Text(XmlElement parent, string name)
		{
			XmlElement element = First(parent, name);
			return (element != null) ? element.InnerText.Trim() : string.Empty;
		}
	}
}
