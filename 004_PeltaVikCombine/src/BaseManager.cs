/*
 * Base for managers tied to the main form. It provides a nesting counter for BeginUpdate/EndUpdate
 * pairs and an overridable Update hook that reports success.
 */
namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for Manager.
	/// </summary>
	public class BaseManager
	{
		protected bool Initialized = false;

		public MainForm MainForm { get; set; }

		#region BeginUpdate / EndUpdate

		protected uint AutoUpdateCount { get; private set; }

		public BaseManager(MainForm mainForm)
		{
			MainForm = mainForm;
		}

		public virtual uint BeginUpdate()
		{
			return ++AutoUpdateCount;
		}
		/// <summary>
		/// The count never drops below zero: an extra EndUpdate at zero returns 0 and leaves the
		/// count unchanged.
		/// </summary>
		public virtual uint EndUpdate()
		{
			if (0 == AutoUpdateCount)
			{
				return 0;
			}
			return --AutoUpdateCount;
		}

		#endregion

		public virtual bool Update()
		{
			return true;
		}
	}
}
