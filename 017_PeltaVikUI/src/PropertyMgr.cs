/*
 * Keeps one shared wrapper around a PropertyGrid so any code can read or replace what the grid
 * shows, with grid access guarded by a reader-writer lock. CreateInstance has to run first with
 * the real form and grid: the first instance created is the one kept, and one created through
 * Instance has no grid, so its selection getters return null and its setters do nothing. When the
 * same object is selected again, the setter puts the grid's highlight back on the row with the
 * same label. BeginUpdate and EndUpdate keep a nesting count under the same lock, and Show asks
 * the main form to open its properties window.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

namespace PeltaVik.UI
{
	public class PropertyMgr
	{
		// The one and only PropertyMgr instance
		protected static PropertyMgr instance;
		public static PropertyMgr Instance
		{
			get
			{
				// Lazily creates an instance with no form and no grid; a later CreateInstance call
				// then leaves that instance in place.
				if (PropertyMgr.instance == null)
				{
					PropertyMgr.CreateInstance(null, null);
				}
				return PropertyMgr.instance;
			}
		}

        /// <summary>
        /// One lock covers the selection properties and the update counter: reads share it, while
        /// selection changes and counter changes take it exclusively.
        /// </summary>
        protected ReaderWriterLock guard = new ReaderWriterLock();
        protected Form mainForm;
        protected PropertyGrid propertyGrid;

		public object SelectedObject
		{
			get
			{
				object o = null;
				if (propertyGrid != null)
				{
					guard.AcquireReaderLock(Timeout.Infinite);
					o = propertyGrid.SelectedObject;
					guard.ReleaseReaderLock();
				}
				return o;
			}
			set
			{
				if (propertyGrid != null)
				{
					guard.AcquireWriterLock(Timeout.Infinite);
					// The object shown again is read anew, its row kept, as .NET's grid does (Mono's kept the values it
					// showed; its Refresh reads them but chooses the first row).
					GridItem row = null != value && value == propertyGrid.SelectedObject ? propertyGrid.SelectedGridItem : null;
					propertyGrid.SelectedObject = value;
					if (null != row)
					{
						propertyGrid.Refresh();
						// The old row is not reused; the code climbs from the current selection to
						// the top item and searches the rebuilt tree by label instead.
						GridItem root = propertyGrid.SelectedGridItem;
						while (null != root?.Parent)
							root = root.Parent;
						row = null == root ? null : FindGridItem(root.GridItems, row.Label);
						if (null != row)
							propertyGrid.SelectedGridItem = row;
					}
					guard.ReleaseWriterLock();
				}
			}
		}
		public object[] SelectedObjects
		{
			get
			{
				object[] o = null;
				if (propertyGrid != null)
				{
					guard.AcquireReaderLock(Timeout.Infinite);
					o = propertyGrid.SelectedObjects;
					guard.ReleaseReaderLock();
				}
				return o;
			}
			set
			{
				if (propertyGrid != null)
				{
					guard.AcquireWriterLock(Timeout.Infinite);
					propertyGrid.SelectedObjects = value;
					guard.ReleaseWriterLock();
				}
			}
		}

		public PropertyMgr(Form mainForm, PropertyGrid propertyGrid)
		{
			this.mainForm = mainForm;
            this.propertyGrid = propertyGrid;
		}

		public static void CreateInstance(Form mainForm, PropertyGrid propertyGrid)
		{
			if (PropertyMgr.instance == null)
			{
				PropertyMgr.instance = new PropertyMgr(mainForm, propertyGrid);
			}
		}

		/// <summary>
		/// Depth-first, pre-order search that returns the first item with that label, so if two
		/// categories share a label the earlier one wins; an empty collection or no match gives
		/// null.
		/// </summary>
		private static GridItem FindGridItem(GridItemCollection items, string label)
		{
			foreach (GridItem item in items)
			{
				GridItem found = label == item.Label ? item : FindGridItem(item.GridItems, label);
				if (null != found)
					return found;
			}
			return null;
		}

		public void Refresh()
		{
            if (propertyGrid != null)
			    propertyGrid.Refresh();
		}

        /// <summary>
        /// Nesting depth: two BeginUpdate calls return 1 then 2, two EndUpdate calls return 1 then
        /// 0, and one more EndUpdate throws instead of dropping below zero.
        /// </summary>
        protected uint autoUpdate;
		public uint BeginUpdate()
		{
			guard.AcquireWriterLock(Timeout.Infinite);
            try
            {
                return ++autoUpdate;
            }
            finally
            {
                guard.ReleaseWriterLock();
            }
		}

		public uint EndUpdate()
		{
			guard.AcquireWriterLock(Timeout.Infinite);
            try
            {
                if (0 == autoUpdate)
                    throw new System.ApplicationException("EndUpdate called to many times");
                return --autoUpdate;
            }
            finally
            {
                guard.ReleaseWriterLock();
            }
		}

		public void Show()
		{
			if (null != mainForm)
			{
				// Looks up a public method with this name on the form's runtime type; if there is
				// none, Show does nothing.
				MethodInfo viewProperties = mainForm.GetType().GetMethod("OnViewPropertiesWindow");
				if (null != viewProperties)
				{
					// A one-element array holds a single null argument, so the target method has
					// to take exactly one parameter.
					viewProperties.Invoke(mainForm, new object[1]);
				}
			}
		}

	}
}
