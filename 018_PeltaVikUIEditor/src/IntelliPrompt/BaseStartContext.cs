/*
 * Root context kind; GetMemberListData searches its Items.
 */
namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public class BaseStartContext : BaseContext
	{
		#region Constructors

		public BaseStartContext() : base() { }
		#endregion
	}
}
