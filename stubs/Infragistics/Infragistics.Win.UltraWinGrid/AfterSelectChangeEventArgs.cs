// Stands in for Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs and its handler: raised after the selected rows, cells or columns changed.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

	public class AfterSelectChangeEventArgs : EventArgs
	{
		public AfterSelectChangeEventArgs(Type type)
		{
			Type = type;
		}

		/// <summary>The kind of object whose selection changed (UltraGridRow, UltraGridCell or ColumnHeader).</summary>
		public Type Type { get; }
	}
}
