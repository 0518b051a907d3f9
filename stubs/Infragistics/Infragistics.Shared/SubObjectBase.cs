// Stands in for Infragistics.Shared.SubObjectBase: the base of the objects that live inside the
// controls (nodes, tabs, panels, appearances), each with a Tag and a change notification.
using System;

namespace Infragistics.Shared
{
	public abstract partial class SubObjectBase : IDisposable
	{
		/// <summary>Whether Dispose was called.</summary>
		public bool Disposed { get; private set; }

		/// <summary>Raised when the object is disposed.</summary>
		public event EventHandler Disposing;

		/// <summary>Lets the object go: it leaves what holds it and frees what it holds (see OnDispose).</summary>
		public void Dispose()
		{
			if (Disposed)
				return;
			Disposed = true;
			Disposing?.Invoke(this, EventArgs.Empty);
			OnDispose();
		}

		protected virtual void OnDispose()
		{
		}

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
