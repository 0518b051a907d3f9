// Stands in for Infragistics.Win.UltraWinGrid.InitializeRowEventArgs and its handler: raised when the grid creates a row (or refreshes its values), so the handler can set the row's cells up.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

	public class InitializeRowEventArgs : EventArgs
	{
		public InitializeRowEventArgs(UltraGridRow row, bool reInitialize)
		{
			Row = row;
			ReInitialize = reInitialize;
		}

		public UltraGridRow Row { get; }

		/// <summary>True when the row existed already and its values changed.</summary>
		public bool ReInitialize { get; }
	}
}
