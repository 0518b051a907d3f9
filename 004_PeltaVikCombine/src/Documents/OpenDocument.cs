using System;
using System.Threading;

namespace PeltaVik.Combine.Documents
{
	/// <summary>
	/// A document open in an editor window: its name, its modified state and the text it loads
	/// and saves. The kinds of document (a file, a package script, a container query) say where
	/// the text comes from.
	/// </summary>
	public abstract class OpenDocument : IDisposable
	{
		#region Fields

		private string name = string.Empty;
		private bool modified;
		private string loadedText;
		private Exception loadException;

		#endregion

		#region Events

		public event EventHandler AfterNameChanged;

		public event EventHandler DisplayNameChanged;

		public event EventHandler ModifiedChanged;

		/// <summary>
		/// Raised when a load started by BeginLoad has finished (EndLoad then gives the text), on
		/// the thread that called BeginLoad when that thread has a synchronization context.
		/// </summary>
		public event EventHandler LoadFinished;

		#endregion

		#region Properties

		public virtual string Name
		{
			get { return name; }
			set
			{
				string newName = value ?? string.Empty;
				if (newName == name)
					return;

				name = newName;
				OnAfterNameChanged();
				OnDisplayNameChanged();
			}
		}

		/// <summary>
		/// The name shown in the window title; unsaved edits add " *".
		/// </summary>
		public virtual string DisplayName
		{
			get { return Modified ? Name + " *" : Name; }
		}

		public virtual bool Modified
		{
			get { return modified; }
			set
			{
				if (value == modified)
					return;

				modified = value;
				OnModifiedChanged();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public abstract bool Exists { get; }

		[System.ComponentModel.Browsable(false)]
		public abstract bool IsOutOfDate { get; }

		/// <summary>
		/// True when the item the document was opened from no longer exists.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public virtual bool IsOrphaned
		{
			get { return false; }
		}

		/// <summary>
		/// What closing the document's window does with unsaved changes; the save prompt sets it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public SaveOnCloseAction SaveOnCloseAction { get; set; } = SaveOnCloseAction.Prompt;

		#endregion

		#region Methods

		/// <summary>
		/// Reads the document's text.
		/// </summary>
		public abstract string Load();

		/// <summary>
		/// Writes <paramref name="text"/> as the document's content.
		/// </summary>
		public abstract bool Save(string text);

		/// <summary>
		/// Loads the text on a worker thread; LoadFinished tells when EndLoad can give it.
		/// </summary>
		public void BeginLoad()
		{
			SynchronizationContext context = SynchronizationContext.Current;

			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					loadedText = Load();
					loadException = null;
				}
				catch (Exception ex)
				{
					loadedText = null;
					loadException = ex;
				}

				if (null != context)
					context.Post(delegate { OnLoadFinished(); }, null);
				else
					OnLoadFinished();
			});
		}

		/// <summary>
		/// The text a BeginLoad read; throws what the load threw.
		/// </summary>
		public string EndLoad()
		{
			if (null != loadException)
				throw new InvalidOperationException(loadException.Message, loadException);

			string text = loadedText ?? string.Empty;
			loadedText = null;
			return text;
		}

		public void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		protected virtual void OnAfterNameChanged()
		{
			AfterNameChanged?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnDisplayNameChanged()
		{
			DisplayNameChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Tells that Modified changed; the display name changes with it.
		/// </summary>
		protected virtual void OnModifiedChanged()
		{
			ModifiedChanged?.Invoke(this, EventArgs.Empty);
			OnDisplayNameChanged();
		}

		protected virtual void OnLoadFinished()
		{
			LoadFinished?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
