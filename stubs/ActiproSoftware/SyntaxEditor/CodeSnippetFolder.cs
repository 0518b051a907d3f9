// Stands in for ActiproSoftware.SyntaxEditor.CodeSnippetFolder: a folder of code snippets and of
// child folders, read from a directory of .snippet files (and its subdirectories).
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	public class CodeSnippetFolder
	{
		public CodeSnippetFolder(string name)
		{
			this.Name = name;
			ChildFolders = new List<CodeSnippetFolder>();
			CodeSnippets = new List<CodeSnippet>();
		}

		/// <summary>Reads the snippets of a directory, each subdirectory becoming a child folder; unreadable files are left out.</summary>
		public CodeSnippetFolder(string name, string path) : this(name)
		{
			if (!Directory.Exists(path))
				return;
			foreach (string directory in Directory.GetDirectories(path))
				ChildFolders.Add(new CodeSnippetFolder(Path.GetFileName(directory), directory));
			foreach (string file in Directory.GetFiles(path, "*.snippet"))
			{
				try
				{
					CodeSnippets.AddRange(CodeSnippet.LoadFromXml(file));
				}
				catch (Exception)
				{
					// A file that is not a snippet file is not offered
				}
			}
		}

		public string Name { get; set; }

		public List<CodeSnippetFolder> ChildFolders { get; private set; }

		public List<CodeSnippet> CodeSnippets { get; private set; }

		public override string ToString()
		{
			return Name;
		}

		/// <summary>Returns the first snippet (of this folder, then of its child folders) whose shortcut is <paramref name="shortcut"/>, or null.</summary>
		public CodeSnippet FindCodeSnippetWithShortcut(string shortcut, bool caseSensitive)
		{
			if (string.IsNullOrEmpty(shortcut))
				return null;
			StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			foreach (CodeSnippet snippet in CodeSnippets)
			{
				if (string.Equals(snippet.Shortcut, shortcut, comparison))
					return snippet;
			}
			foreach (CodeSnippetFolder folder in ChildFolders)
			{
				CodeSnippet snippet = folder.FindCodeSnippetWithShortcut(shortcut, caseSensitive);
				if (snippet != null)
					return snippet;
			}
			return null;
		}
	}
}
