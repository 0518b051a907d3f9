using System;

namespace PeltaVik.Windows
{
	/// <summary>
	/// Values match the Win32 BST_ button states; Unchecked is zero so it cannot be tested with
	/// HasFlag.
	/// </summary>
	[Flags]
	public enum ButtonStates
	{
		/// <summary>
		/// BST_UNCHECKED : Specifies that the state of the button is cleared (that is, the button is not checked).
		/// </summary>
		Unchecked = 0x0000,
		/// <summary>
		///  BST_CHECKED : Specifies that the state of the button is checked.
		/// </summary>
		Checked = 0x0001,
		/// <summary>
		/// BST_INDETERMINATE : Specifies that the state of the button is indeterminate, and the 
		/// application must determine which one of the previous two button states the button 
		/// is to display. Note that this state is valid only if the button has the BS_3STATE 
		/// or BS_AUTO3STATE style. 
		/// </summary>
		Indeterminate = 0x0002,
		/// <summary>
		/// BST_PUSHED : Specifies that the button is being pushed.
		/// </summary>
		Pushed = 0x0004,
		/// <summary>
		/// BST_FOCUS : Specifies whether the button currently has the focus.
		/// </summary>
		Focus = 0x0008
	}
}
