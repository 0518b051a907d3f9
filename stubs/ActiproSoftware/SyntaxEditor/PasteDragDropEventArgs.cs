// Stands in for ActiproSoftware.SyntaxEditor.PasteDragDropEventArgs, its handler and
// PasteDragDropSource: raised before text is pasted or dropped into a view; a handler may change
// the text that goes in (empty for none).
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Windows.Forms;

	public delegate void PasteDragDropEventHandler(object sender, PasteDragDropEventArgs e);

	public enum PasteDragDropSource
	{
		/// <summary>A paste from the clipboard.</summary>
		Clipboard,
		/// <summary>A drop from outside the editor.</summary>
		External,
	}

	public class PasteDragDropEventArgs : EventArgs
	{
		internal PasteDragDropEventArgs(IDataObject dataObject, PasteDragDropSource source, string text)
		{
			this.DataObject = dataObject;
			this.Source = source;
			this.Text = text;
		}

		public IDataObject DataObject { get; private set; }

		public PasteDragDropSource Source { get; private set; }

		/// <summary>The text that goes into the document.</summary>
		public string Text { get; set; }
	}
}
