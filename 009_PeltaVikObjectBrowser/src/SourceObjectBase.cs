/*
 * Serves as the abstract base for nodes in the source object tree. It gives capabilities that
 * default to false, empty scripts and no-op actions for subclasses to override. The layout manager
 * and the property-retrieval setting are resolved up the parent chain. When dynamic items load,
 * properties are retrieved first. Then the layout item for LayoutGroupName and the runtime type is
 * found, and from it version-filtered folders (as SourceFolderBase) and items (through CreateItem)
 * are added. The ICustomTypeDescriptor members make Name read-only in property grids unless
 * CanRename is true.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.Containers;
using PeltaVik.Design;
using PeltaVik.ServiceProcess;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser
{
	[Serializable()]
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	public abstract class SourceObjectBase : ObjectBase,
												ICustomTypeDescriptor
	{
		#region Public Fields
		[Browsable(false)]
		[XmlIgnore]
		public override bool AllowDuplicateNames
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override bool ContainsDynamicItems
		{
			get
			{
				// True only when the layout defines at least one folder for this type. Child items
				// alone do not count.
				LayoutItem layoutItem = LayoutManagerResolved.FindItem(LayoutGroupName, GetType());

				return (null != layoutItem && 0 < layoutItem.Folders.Count);
			}
		}

		public override string DisplayName
		{
			get
			{
				// An empty value means the display name has not been computed yet. If Name is also
				// empty, it stays empty and is computed again on every read.
				if (0 == displayName.Length)
				{
					UpdateDisplayName();
				}

				return displayName;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override bool IsDynamicItem
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override bool ShouldMergeItems
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public override string Path
		{
			get
			{
				// don't allow control of documentations path directly...
				return base.Path;
			}
		}
		#endregion

		#region Public Properties
		[Browsable(false)]
		public virtual bool CanConnect
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanDelete
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanDisconnect
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanRename
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptCreate
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptDelete
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptDrop
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptExecute
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptInsert
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptSelect
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanScriptUpdate
		{
			get
			{
				return false;
			}
		}

		public virtual string Description
		{
			get;
			set;
		} = string.Empty;

		[Browsable(false)]
		[XmlIgnore]
		public virtual bool IsConnected
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public string ConnectionType
		{
			get;
			set;
		}

		public static LayoutManager LayoutManagerDatabaseSelect
		{
			get
			{
				// Created on first read and loaded from the embedded layout resource. Later reads
				// return the same cached instance.
				if (null == layoutManagerDatabaseSelect)
				{
					layoutManagerDatabaseSelect = new LayoutManager();
					layoutManagerDatabaseSelect.LoadGroupFromResource("Layouts.LayoutDatabaseSelect.xml");
				}

				return layoutManagerDatabaseSelect;
			}
		}

		public static LayoutManager LayoutManagerScript
		{
			get
			{
				// Uses the same lazy caching as LayoutManagerDatabaseSelect, but with the script
				// layout resource.
				if (null == layoutManagerScript)
				{
					layoutManagerScript = new LayoutManager();
					layoutManagerScript.LoadGroupFromResource("Layouts.LayoutScript.xml");
				}

				return layoutManagerScript;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public virtual string LayoutGroupName
		{
			get
			{
				return string.Empty;
			}
		}

		[Browsable(false)]
		public virtual LayoutManager LayoutManager
		{
			get;
			set;
		}

		[Browsable(false)]
		public virtual LayoutManager LayoutManagerResolved
		{
			get
			{
				// The manager is resolved in this order: the one set on this object, then the
				// nearest ancestor's resolved manager, then the shared instance that the static
				// constructor loaded.
				if (null != LayoutManager)
				{
					return LayoutManager;
				}

				SourceObjectBase source = Parent as SourceObjectBase;

				return (null != source ? source.LayoutManagerResolved : LayoutManager.Instance);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public DefaultableBoolean ShouldRetrieveProperties
		{
			get;
			set;
		}

		[Browsable(false)]
		[XmlIgnore]
		public virtual bool ShouldRetrievePropertiesResolved
		{
			get
			{
				// This value has three states. Default defers to the parent. At the root, Default
				// counts as true, since only an explicit False gives false. For example, a child
				// set to Default under a parent set to False resolves to false.
				if ((DefaultableBoolean.Default == ShouldRetrieveProperties) &&
					(null != (Parent as SourceObjectBase)))
				{
					return (Parent as SourceObjectBase).ShouldRetrievePropertiesResolved;
				}

				return (DefaultableBoolean.False != ShouldRetrieveProperties);
			}
		}

		[Browsable(false)]
		public virtual int SortOrder
		{
			get;
			// int.MaxValue means no explicit order, so those items sort after any that have one.
			// ShouldSerializeSortOrder leaves this default out of serialization.
			set;
		} = int.MaxValue;

		[Browsable(false)]
		[XmlIgnore]
		public virtual System.Version Version
		{
			get
			{
				// An empty Version has Major 0, so a layout entry appears only when its MinVersion
				// is 0 or less and its MaxVersion is 0 or more.
				return new System.Version();
			}
		}
		#endregion

		#region Constructor
		static SourceObjectBase()
		{
			// Loads the default layout group into the shared manager before any instance exists,
			// so LayoutManagerResolved always has something to fall back to.
			LayoutManager.Instance.LoadGroupFromResource("Layouts.LayoutDefault.xml");
		}

		protected SourceObjectBase()
			: base()
		{
		}
		#endregion

		#region ICustomTypeDescriptor Methods
		public virtual AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(GetType());
		}

		public virtual string GetClassName()
		{
			return TypeDescriptor.GetClassName(GetType());
		}

		public virtual string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(GetType());
		}

		public virtual TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(GetType());
		}

		public virtual EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(GetType());
		}

		public virtual PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(GetType());
		}

		public virtual object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(GetType(), editorBaseType);
		}

		public virtual EventDescriptorCollection GetEvents()
		{
			return GetEvents(null);
		}

		public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(GetType(), attributes);
		}

		public virtual PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Copies every descriptor into a new collection. j advances together with i, so the
			// array ends up completely filled.
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(GetType(), attributes);
			PropertyDescriptor[] propertyDescriptorArray = new PropertyDescriptor[propertyDescriptorCollection.Count];
			int i, j;

			for (i = j = 0; i < propertyDescriptorCollection.Count; i++)
			{
				PropertyDescriptor propertyDescriptor = propertyDescriptorCollection[i];

				// Any property named Name, compared case-insensitively, is wrapped so that it is
				// read-only whenever CanRename is false.
				if (0 == string.Compare(propertyDescriptor.Name, "Name",
															StringComparison.OrdinalIgnoreCase))
				{
					propertyDescriptor = new ReadOnlyPropertyDescriptor(propertyDescriptor, (! CanRename));
				}

				propertyDescriptorArray[j++] = propertyDescriptor;
			}

			return new PropertyDescriptorCollection(propertyDescriptorArray);
		}

		public virtual object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every property is read and written on this object itself.
			return this;
		}
		#endregion

		#region Public Methods
		public new void Refresh()
		{
			// Hides the base Refresh with a full refresh that removes dynamic items and updates
			// the display name. A call through an ObjectBase reference still runs the base method.
			Refresh(true, true, true);
		}

		public void ResetSortOrder()
		{
			SortOrder = int.MaxValue;
		}

		public bool ShouldSerializeSortOrder()
		{
			return (int.MaxValue != SortOrder);
		}
		#endregion

		#region Public Overrides
		public override bool Equals(object obj)
		{
			if (base.Equals(obj))
			{
				SourceObjectBase source = obj as SourceObjectBase;

				// Base equality is also required to match on SortOrder.
				return (null != source &&
						SortOrder == source.SortOrder);
			}

			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
		{
			base.InitializeFrom(source, deep, preserveKeys);

			// The source must be a SourceObjectBase. The layout manager reference is shared rather
			// than copied, and the sort order is copied.
			SourceObjectBase sourceObjectBase = (SourceObjectBase)source;

			LayoutManager = sourceObjectBase.LayoutManager;
			SortOrder = sourceObjectBase.SortOrder;
		}

		public override void Reset()
		{
			base.Reset();

			ResetSortOrder();
		}

		public override bool ShouldSerialize()
		{
			return (base.ShouldSerialize() ||
					ShouldSerializeSortOrder());
		}
		#endregion

		#region Protected Overrides
		protected override void InternalLoadDynamicItems()
		{
			// Properties are retrieved before the layout lookup, so the children are built only
			// after the node's own data is in place.
			RetrieveProperties();

			LayoutItem layoutItem = LayoutManagerResolved.FindItem(LayoutGroupName, GetType());

			AddFolders(layoutItem);
			AddItems(layoutItem);
		}
		#endregion

		#region Public Virtual Methods
		public virtual void Connect(bool forceConnection = false)
		{
		}

		public virtual SourceObjectBase CreateItem(LayoutItem layoutItem)
		{
			return null;
		}

		public virtual void Delete()
		{
		}

		public virtual void Disconnect()
		{
		}

		public virtual LayoutFolder FindLayoutFolder(string name)
		{
			// Returns the first layout folder whose name matches exactly and case-sensitively, or
			// null when none matches.
			return LayoutManagerResolved.FindItem(LayoutGroupName, GetType()).Folders.
													FirstOrDefault<LayoutFolder>(lf => { return (lf.Name == name); });
		}

		public virtual MsSqlDatabaseInfo GetDatabaseInfo()
		{
			return null;
		}

		public virtual void PopulateFolder(SourceFolderBase folder)
		{
		}

		public virtual void Refresh(bool callBaseRefresh, bool removeDynamicItems,
																	bool updateDisplayName)
		{
			if (removeDynamicItems)
			{
				RemoveDynamicItems();
			}

			if (updateDisplayName)
			{
				UpdateDisplayName();
			}
		}

		public virtual void RefreshFolder(SourceFolderBase folder)
		{
		}

		public virtual void RetrieveProperties()
		{
		}

		public virtual string ScriptDelete()
		{
			return string.Empty;
		}

		public virtual string ScriptExecute()
		{
			return string.Empty;
		}

		public virtual string ScriptInsert()
		{
			return string.Empty;
		}

		public virtual string ScriptSelect()
		{
			return string.Empty;
		}

		public virtual string ScriptUpdate()
		{
			return string.Empty;
		}

		public virtual int SortCompare(SourceObjectBase source)
		{
			// Objects are ordered by SortOrder first. For example, 5 against int.MaxValue gives
			// -1. When the sort orders are equal, the comparison falls back to an ordinal
			// DisplayName comparison, in which "B" sorts before "a".
			if (this.SortOrder < source.SortOrder)
			{
				return -1;
			}
			else
				if (this.SortOrder > source.SortOrder)
				{
					return 1;
				}

			return string.Compare(DisplayName, source.DisplayName, StringComparison.Ordinal);
		}
		#endregion

		#region Protected Virtual Methods
		protected virtual void AddFolder(LayoutFolder layoutFolder)
		{
			// Each layout folder becomes a plain SourceFolderBase that carries the folder's name,
			// child type and sort order.
			Items.Add(new SourceFolderBase { Name = layoutFolder.Name, ChildSourceType = layoutFolder.Type, SortOrder = layoutFolder.SortOrder });
		}

		protected virtual void AddFolders(LayoutItem layoutItem)
		{
			if (null != layoutItem)
			{
				foreach (LayoutFolder layoutFolder in layoutItem.Folders)
				{
					// The version range check is inclusive. For example, with Major 12, a folder
					// with MinVersion 10 and MaxVersion 14 is added, while one with MaxVersion 11
					// is not.
					if ((Version.Major >= layoutFolder.MinVersion) &&
						(Version.Major <= layoutFolder.MaxVersion))
					{
						AddFolder(layoutFolder);
					}
				}
			}
		}

		protected virtual void AddItems(LayoutItem layoutItem)
		{
			if (null != layoutItem)
			{
				foreach (LayoutItem childLayoutItem in layoutItem.Items)
				{
					if ((Version.Major >= childLayoutItem.MinVersion) &&
						(Version.Major <= childLayoutItem.MaxVersion))
					{
						// A null result is skipped. The base CreateItem always returns null, so
						// items come only from subclasses that override it.
						SourceObjectBase item = CreateItem(childLayoutItem);
						if (null != item)
						{
							Items.Add(item);
						}
					}
				}
			}
		}

		protected virtual void SetDisplayName(string name)
		{
			// The change notification fires only when a display name was already set, so the first
			// lazy assignment raises nothing. It also fires when the new name equals the old one.
			bool nameChanged = (0 != displayName.Length);
			displayName = name;
			if (nameChanged)
			{
				OnDisplayNameChanged();
			}
		}

		protected virtual void UpdateDisplayName()
		{
			// An empty Name leaves the current display name unchanged.
			if (0 != Name.Length)
			{
				SetDisplayName(Name);
			}
		}
		#endregion

		#region Private Data
		private static LayoutManager layoutManagerDatabaseSelect;
		private static LayoutManager layoutManagerScript;
		/// <summary>
		/// An empty string marks the display name as not yet computed, which DisplayName checks
		/// before it returns the value.
		/// </summary>
		private string displayName = string.Empty;
		#endregion
	}
}
