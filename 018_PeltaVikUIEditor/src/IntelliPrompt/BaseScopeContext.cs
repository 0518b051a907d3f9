/*
 * Context kind that PushContext makes the CurrentScope.
 */
namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public class BaseScopeContext : BaseContext
	{
		#region Constructors

		public BaseScopeContext()
		{
		}
		#endregion
	}
}
