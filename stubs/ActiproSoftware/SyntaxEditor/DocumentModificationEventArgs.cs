// Stands in for ActiproSoftware.SyntaxEditor.DocumentModificationEventArgs and its handler: the
// data of a document's text changing and changed events.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);

	public class DocumentModificationEventArgs : EventArgs
	{
		internal DocumentModificationEventArgs(Document document, DocumentModification modification)
		{
			this.Document = document;
			this.Modification = modification;
		}

		public Document Document { get; private set; }

		public DocumentModification Modification { get; private set; }

		/// <summary>Whether the whole text was replaced through code (setting the text, loading).</summary>
		public bool IsProgrammaticTextReplacement
		{
			get { return Modification.IsProgrammaticTextReplacement; }
		}

		/// <summary>Set by a text changing handler to stop the change.</summary>
		public bool Cancel { get; set; }
	}
}
