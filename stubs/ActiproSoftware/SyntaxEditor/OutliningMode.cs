// Stands in for ActiproSoftware.SyntaxEditor.OutliningMode: whether a document's outlining nodes
// are made by hand or built from its language.
namespace ActiproSoftware.SyntaxEditor
{
	public enum OutliningMode
	{
		/// <summary>Nodes are made from selections and kept until removed.</summary>
		Manual,
		/// <summary>Nodes are rebuilt from the language after each change.</summary>
		Automatic,
	}
}
