using System;

namespace PeltaVik.UI.MessageBoxExs
{
	/// <summary>
	/// The icon a <see cref="MessageBoxEx"/> shows beside its text.
	/// </summary>
	public enum MessageBoxExIcon
	{
		None,
		Question,
		Warning
	}
}
