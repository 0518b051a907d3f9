// Stands in for ActiproSoftware.SyntaxEditor.ColumnGuideCollection: the editor's column guides.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections.ObjectModel;

	public class ColumnGuideCollection : Collection<ColumnGuide>
	{
		internal ColumnGuideCollection()
		{
		}
	}
}
