using Infragistics.Win.UltraWinToolbars;

namespace PeltaVik.Combine
{
	/// <summary>
	/// To be implemented by child controls that wish to act upon
	/// UI toolbar events on the parent, such as button clicked.
	/// 
	/// On selecting a tab, the container must call these methods
	/// to show its current toolbar state, and sets toolbars' visibility.
	/// </summary>
	public interface IUltraToolbarHandler
	{
		/// <summary>
		/// Returns a bool, which suggests whether the child handled the click.
		/// </summary>
		bool HandleToolClick(ToolClickEventArgs e);
		bool UpdateTools();
	}
}
