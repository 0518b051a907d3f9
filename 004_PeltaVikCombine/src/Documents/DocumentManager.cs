using System.Collections.Generic;
using System.Windows.Forms;

namespace PeltaVik.Combine.Documents
{
	/// <summary>
	/// Keeps the open documents and the window each is open in, so a document is opened once and
	/// the modified ones can be found on closing.
	/// </summary>
	public class DocumentManager
	{
		private static DocumentManager instance;

		private readonly OpenDocumentCollection documents = new OpenDocumentCollection();
		private readonly Dictionary<OpenDocument, Form> forms = new Dictionary<OpenDocument, Form>();

		public static DocumentManager Instance
		{
			get
			{
				if (null == instance)
					instance = new DocumentManager();
				return instance;
			}
		}

		public OpenDocumentCollection Documents
		{
			get { return documents; }
		}

		public void AddDocument(OpenDocument document, Form form)
		{
			if (!documents.Contains(document))
				documents.Add(document);
			forms[document] = form;
		}

		public void RemoveDocument(OpenDocument document)
		{
			if (null == document)
				return;

			documents.Remove(document);
			forms.Remove(document);
		}

		/// <summary>
		/// The window <paramref name="document"/> is open in, or null.
		/// </summary>
		public Form GetForm(OpenDocument document)
		{
			Form form;
			if (null != document && forms.TryGetValue(document, out form))
				return form;
			return null;
		}

		public int GetModifiedCount()
		{
			return GetModifiedCount(null);
		}

		/// <summary>
		/// The number of modified documents, leaving out the one open in <paramref name="excludeForm"/>.
		/// </summary>
		public int GetModifiedCount(Form excludeForm)
		{
			int count = 0;
			foreach (OpenDocument document in documents)
			{
				if (document.Modified && (null == excludeForm || GetForm(document) != excludeForm))
					count++;
			}
			return count;
		}
	}
}
