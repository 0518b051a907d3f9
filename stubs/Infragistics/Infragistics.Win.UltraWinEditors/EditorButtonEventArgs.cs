// Stands in for Infragistics.Win.UltraWinEditors.EditorButtonEventArgs: the editor button that was
// clicked.
using System;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class EditorButtonEventArgs : EventArgs
	{
		internal EditorButtonEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }
	}

	public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);
}
