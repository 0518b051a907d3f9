// Stands in for ActiproSoftware.SyntaxEditor.SyntaxLanguageEventArgs and its handler: raised when a
// document takes a syntax language.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public delegate void SyntaxLanguageEventHandler(object sender, SyntaxLanguageEventArgs e);

	public class SyntaxLanguageEventArgs : EventArgs
	{
		internal SyntaxLanguageEventArgs(SyntaxLanguage language)
		{
			this.Language = language;
		}

		public SyntaxLanguage Language { get; private set; }
	}
}
