using System;

namespace PeltaVik.UI.MessageBoxExs
{
	/// <summary>
	/// Sets of buttons that <see cref="MessageBoxEx.AddButton(MessageBoxExButtons)"/> adds at once.
	/// </summary>
	public enum MessageBoxExButtons
	{
		/// <summary>OK (value "OK"), also the cancel button.</summary>
		OK,
		/// <summary>Yes, Yes to All, No and No to All (values "Yes", "Yes to All", "No", "No to All").</summary>
		YesYesAllNoNoAll
	}
}
