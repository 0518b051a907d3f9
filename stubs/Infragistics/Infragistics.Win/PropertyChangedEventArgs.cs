// Stands in for Infragistics.Win.PropertyChangedEventArgs: what a control hands to OnPropertyChanged
// when one of its properties changed or one of its methods (e.g. a sort) ran.
using System;
using Infragistics.Shared;

namespace Infragistics.Win
{
	public partial class PropertyChangedEventArgs : EventArgs
	{
		internal PropertyChangedEventArgs(PropChangeInfo changeInfo)
		{
			ChangeInfo = changeInfo;
		}

		public PropChangeInfo ChangeInfo { get; }
	}
}
