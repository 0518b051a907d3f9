// Stands in for Infragistics.Shared.SubObjectBase: the base of the objects that live inside the
// controls (nodes, tabs, panels, appearances), each with a Tag, and disposable.
using System;

namespace Infragistics.Shared
{
	public abstract partial class SubObjectBase : IDisposable
	{
		bool disposed;

		public object Tag { get; set; }

		/// <summary>Lets the object go: it leaves what holds it and frees what it holds (see OnDispose).</summary>
		public void Dispose()
		{
			if (disposed)
				return;
			disposed = true;
			OnDispose();
		}

		protected virtual void OnDispose()
		{
		}
	}
}
