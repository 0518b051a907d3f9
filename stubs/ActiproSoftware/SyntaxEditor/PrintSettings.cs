// Stands in for ActiproSoftware.SyntaxEditor.PrintSettings: how the editor prints its document;
// its PrintDocument prints the text in the editor's font, with the title at the top of each page.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Drawing;
	using System.Drawing.Printing;

	public class PrintSettings
	{
		private readonly SyntaxEditor editor;
		private PrintDocument printDocument;
		private string[] lines;
		private int nextLine;

		internal PrintSettings(SyntaxEditor editor)
		{
			this.editor = editor;
			DocumentTitle = string.Empty;
		}

		/// <summary>The title printed at the top of each page (and the print job's name).</summary>
		public string DocumentTitle { get; set; }

		public PrintDocument PrintDocument
		{
			get
			{
				if (printDocument == null)
				{
					printDocument = new PrintDocument();
					printDocument.BeginPrint += PrintDocument_BeginPrint;
					printDocument.PrintPage += PrintDocument_PrintPage;
				}
				printDocument.DocumentName = DocumentTitle;
				return printDocument;
			}
		}

		private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			int tabSize = Math.Max(1, editor.Document.TabSize);
			lines = editor.Document.Text.Replace("\t", new string(' ', tabSize)).Split('\n');
			nextLine = 0;
		}

		private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Font font = editor.Font;
			float lineHeight = font.GetHeight(e.Graphics);
			float y = e.MarginBounds.Top;
			if (!string.IsNullOrEmpty(DocumentTitle))
			{
				using (Font titleFont = new Font(font, FontStyle.Bold))
					e.Graphics.DrawString(DocumentTitle, titleFont, Brushes.Black, e.MarginBounds.Left, y);
				y += lineHeight * 2;
			}
			while ((nextLine < lines.Length) && (y + lineHeight <= e.MarginBounds.Bottom))
			{
				e.Graphics.DrawString(lines[nextLine], font, Brushes.Black, e.MarginBounds.Left, y);
				y += lineHeight;
				nextLine++;
			}
			e.HasMorePages = nextLine < lines.Length;
		}
	}
}
