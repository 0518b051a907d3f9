using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PeltaVik
{
    /// <summary>
    /// 	This is the base class for all disposable types
    /// </summary>
    /// <remarks>
    /// 	this class implements the IDisposable interface which provides a
    /// 	mechanism for automatic cleanup of reference types
    /// </remarks>
    public abstract class DisposableObject : IDisposable
    {
		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <remarks>
		/// This property indicates whether the instance is currently disposed.
		/// </remarks>
		[Browsable(false)]
		[XmlIgnore]
		public virtual bool IsDisposed { get { return isDisposed; } protected set { isDisposed = value; } }

		/// <summary>
		/// Gets a value indicating whether this instance is disposing.
		/// </summary>
		/// <remarks>
		/// This property indicates whether the instance is currently disposing
		/// </remarks>
		[Browsable(false)]
		[XmlIgnore]
		public virtual bool IsDisposing { get { return isDisposing; } protected set { isDisposing = value; } }

		/// <summary>
		/// This field is used for signaling disposed state
		/// </summary>
		[NonSerialized]
		private bool isDisposed;

		/// <summary>
		/// This field is used for signaling disposing state
		/// </summary>
		[NonSerialized]
		private bool isDisposing;

		/// <param name="disposing">
		/// <see langword="true" /> to release both managed and unmanaged
		/// resources; <see langword="false" /> to release only unmanaged
		/// resources.
		/// </param>
		protected abstract void Dispose(bool disposing);

		/// <summary>
		/// Constructor for the object
		/// </summary>
		protected DisposableObject()
        {
            isDisposed = false;
			isDisposing = false;
        }

        /// <summary>
        /// The destructor for the object
        /// </summary>
        ~DisposableObject()
		{
			// Passes false, so derived classes release only unmanaged resources here.
			Dispose( false );
		}

        /// <summary>
        /// Disposes of the current object
        /// </summary>
        /// <remarks>
        ///	Calls Dispose(true) in a try .. finally scope
        /// </remarks>
		public virtual void Dispose()
        {
			// IsDisposing stays true for the whole of Dispose(true), so derived code can check it
			// during cleanup.
			IsDisposing = true;

			try
			{
				Dispose(true);				
				// Finalization is suppressed only after Dispose(true) returns; if it throws, the
				// finalizer still runs later and calls Dispose(false).
				GC.SuppressFinalize( this );
				// Set last, so IsDisposed stays false when Dispose(true) throws.
				IsDisposed = true;
			}
			finally
			{
				// Cleared even when Dispose(true) throws, so IsDisposing is never left true.
				IsDisposing = false;
			}
		}
    }
}
