using System.Collections.Generic;

namespace PeltaVik.Combine.Documents
{
	/// <summary>
	/// A list of open documents (for example the modified ones to offer for saving).
	/// </summary>
	public class OpenDocumentCollection : List<OpenDocument>
	{
	}
}
