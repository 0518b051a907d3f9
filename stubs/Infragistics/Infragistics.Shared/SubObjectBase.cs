// Stands in for Infragistics.Shared.SubObjectBase: the base of the objects that live inside the
// controls (nodes, tabs, panels, appearances), each with a Tag and a change notification.
using System;

namespace Infragistics.Shared
{
	public abstract partial class SubObjectBase
	{
		public object Tag { get; set; }

		/// <summary>Raised after a property of this object changed.</summary>
		public event EventHandler<PropChangeEventArgs> SubObjectPropChanged;

		protected virtual void NotifyPropChange(object propId)
		{
			SubObjectPropChanged?.Invoke(this, new PropChangeEventArgs(new PropChangeInfo(this, propId, null)));
		}
	}

	public class PropChangeEventArgs : EventArgs
	{
		public PropChangeEventArgs(PropChangeInfo changeInfo)
		{
			ChangeInfo = changeInfo;
		}

		public PropChangeInfo ChangeInfo { get; }
	}
}
