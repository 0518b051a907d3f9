using ActiproSoftware.SyntaxEditor;

namespace PeltaVik.UI.Editor
{
	/// <summary>
	/// Hands the editor the snippet folder that its insert and surround-with popups and Tab
	/// expansion offer.
	/// </summary>
	public interface ICodeSnippetFolderProvider
	{
		CodeSnippetFolder GetCodeSnippetFolder();
	}
}
