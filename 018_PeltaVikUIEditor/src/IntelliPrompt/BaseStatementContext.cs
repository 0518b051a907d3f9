/*
 * Context kind that PushContext makes the CurrentStatement, which receives new markers.
 */
namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public class BaseStatementContext : BaseContext
	{
		#region Constructors

		public BaseStatementContext()
		{
		}
		#endregion
	}
}
