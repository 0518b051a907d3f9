// Stands in for ActiproSoftware.SyntaxEditor.DocumentModification: one change of a document's
// text (the offset, the text deleted and the text inserted), also kept on the undo stack.
namespace ActiproSoftware.SyntaxEditor
{
	public class DocumentModification
	{
		internal DocumentModification(DocumentModificationType type, int offset, string deletedText, string insertedText, DocumentModificationOptions options)
		{
			this.Type = type;
			this.Offset = offset;
			this.DeletedText = deletedText ?? string.Empty;
			this.InsertedText = insertedText ?? string.Empty;
			this.Options = options;
		}

		public DocumentModificationType Type { get; internal set; }

		public int Offset { get; internal set; }

		public string DeletedText { get; internal set; }

		public string InsertedText { get; internal set; }

		public DocumentModificationOptions Options { get; private set; }

		public int DeletionLength
		{
			get { return DeletedText.Length; }
		}

		public int InsertionLength
		{
			get { return InsertedText.Length; }
		}

		/// <summary>Whether the whole text was replaced through code.</summary>
		internal bool IsProgrammaticTextReplacement { get; set; }
	}
}
