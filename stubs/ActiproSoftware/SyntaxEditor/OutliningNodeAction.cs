// Stands in for ActiproSoftware.SyntaxEditor.OutliningNodeAction: what a token does to outlining.
namespace ActiproSoftware.SyntaxEditor
{
	public enum OutliningNodeAction
	{
		None,
		Start,
		End,
	}
}
