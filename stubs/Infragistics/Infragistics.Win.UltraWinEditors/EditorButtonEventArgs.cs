// Stands in for Infragistics.Win.UltraWinEditors.EditorButtonEventArgs: the editor button that was
// clicked.
using System;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class EditorButtonEventArgs : EventArgs
	{
		public EditorButtonEventArgs(EditorButton button, object context)
		{
			Button = button;
			Context = context;
		}

		public EditorButton Button { get; }

		/// <summary>The editor the button belongs to.</summary>
		public object Context { get; }
	}

	public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);
}
