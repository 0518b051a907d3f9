/*
 * Represents a folder node that has no data source of its own. Item creation, database info,
 * population, refresh and layout lookups are all passed to the parent SourceObjectBase, and they
 * return null or do nothing when the parent is not one. When dynamic items load, the parent first
 * fills the folder, and then the subfolders and items declared in the matching layout folder are
 * added. ChildSourceType is the folder's only own state, and it takes part in equality, copying,
 * reset and serialization.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using PeltaVik.Containers;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser
{
	[Serializable()]
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	public class SourceFolderBase : SourceObjectBase
	{
		#region Constructor
		public SourceFolderBase()
			: base()
		{
		}
		#endregion

		#region Public Fields
		[Browsable(false)]
		[XmlIgnore]
		public override bool AllowDerivedChildTypes
		{
			get
			{
				return true;
			}
		}

		public override bool ContainsDynamicItems
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override System.Version Version
		{
			get
			{
				// The version comes from the parent so that the version checks in AddFolders and
				// AddItems use the owning object's version. Without a parent, the base returns an
				// empty Version, whose Major is 0.
				SourceObjectBase source = Parent as SourceObjectBase;

				return (null != source ? source.Version : base.Version);
			}
		}
		#endregion

		#region Public Properties
		[Browsable(false)]
		[XmlIgnore]
		public Type ChildSourceType
		{
			get
			{
				return childSourceType;
			}

			set
			{
				childSourceType = value;
			}
		}
		#endregion

		#region Public Overrides
		public override SourceObjectBase CreateItem(LayoutItem layoutItem)
		{
			// Items inside a folder are built by the parent, which knows the underlying source.
			// Without a parent, nothing is created.
			SourceObjectBase source = Parent as SourceObjectBase;

			return (null != source ? source.CreateItem(layoutItem) : null);
		}

		public override bool Equals(object obj)
		{
			bool value = false;

			// Any exception raised during comparison is swallowed, and the objects are then
			// treated as not equal.
			try
			{
				if (base.Equals(obj))
				{
					var sourceFolderBase = obj as SourceFolderBase;

					if ((null != sourceFolderBase) &&
						(ChildSourceType == sourceFolderBase.ChildSourceType))
					{
						value = true;
					}
				}
			}
			catch (System.Exception)
			{
			}

			return value;
		}

		public override LayoutFolder FindLayoutFolder(string name)
		{
			LayoutFolder layoutFolder = FindLayoutFolder();

			// Searches the subfolders of this folder's own layout folder for the first name that
			// matches exactly and case-sensitively. Returns null when this folder has no layout
			// folder.
			return ((null != layoutFolder) ? layoutFolder.Folders.
											FirstOrDefault<LayoutFolder>(lf => { return (lf.Name == name); }) : null);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override MsSqlDatabaseInfo GetDatabaseInfo()
		{
			var sourceObjectBase = Parent as SourceObjectBase;

			return (null != sourceObjectBase ? sourceObjectBase.GetDatabaseInfo() : null);
		}

		public override Type[] GetValidChildTypes()
		{
			return ValidChildTypes;
		}

		public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
		{
			base.InitializeFrom(source, deep, preserveKeys);

			// The source must be a SourceFolderBase. If it is not, the cast throws after the base
			// members have already been copied.
			SourceFolderBase sourceFolderBase = (SourceFolderBase)source;

			ChildSourceType = sourceFolderBase.ChildSourceType;
		}

		public override void PopulateFolder(SourceFolderBase folder)
		{
			SourceObjectBase source = Parent as SourceObjectBase;
			if (null != source)
			{
				source.PopulateFolder(folder);
			}
		}

		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName)
		{
			if (removeDynamicItems)
			{
				RemoveDynamicItems();
			}

			// The base refresh runs with removal and renaming turned off, because this method
			// handles both steps itself and they must not run twice.
			if (callBaseRefresh)
			{
				base.Refresh(callBaseRefresh, false, false);
			}

			if (updateDisplayName)
			{
				UpdateDisplayName();
			}

			// The parent is asked to refresh this folder only after its dynamic items were
			// removed, so it can fill the folder again.
			if (removeDynamicItems)
			{
				SourceObjectBase source = Parent as SourceObjectBase;
				if (null != source)
				{
					source.RefreshFolder(this);
				}
			}
		}

		public override void RefreshFolder(SourceFolderBase folder)
		{
			SourceObjectBase source = Parent as SourceObjectBase;
			if (null != source)
			{
				source.RefreshFolder(folder);
			}
		}

		public override void Reset()
		{
			base.Reset();

			ResetChildSourceType();
		}

		public override bool ShouldSerialize()
		{
			// The folder is serialized when either the base state needs it or a child type is set.
			return (base.ShouldSerialize() ||
					ShouldSerializeChildSourceType());
		}
		#endregion

		#region Public Methods
		public void ResetChildSourceType()
		{
			ChildSourceType = null;
		}

		public bool ShouldSerializeChildSourceType()
		{
			return (null != ChildSourceType);
		}
		#endregion

		#region Private Data
		#region Private Fields
		private Type childSourceType;
		#endregion

		#region Private Constants
		/// <summary>
		/// This shared array is returned as-is by GetValidChildTypes, so every caller gets the same
		/// instance.
		/// </summary>
		private static readonly Type[] ValidChildTypes =
		{
			typeof(SourceObjectBase),
			typeof(SourceFolderBase)
		};
		#endregion
		#endregion

		#region Protected Overrides
		protected override void InternalLoadDynamicItems()
		{
			SourceObjectBase source = Parent as SourceObjectBase;
			if (null != source)
			{
				// The parent fills the folder first, and the folders and items declared by the
				// layout are added after that.
				source.PopulateFolder(this);

				// add any specific folders/items to this folder per version
				LayoutFolder layoutFolder = FindLayoutFolder();
				if (null != layoutFolder)
				{
					AddFolders(layoutFolder);
					AddItems(layoutFolder);
				}
			}
		}
		#endregion

		#region Public Virtual Methods
		public virtual LayoutFolder FindLayoutFolder()
		{
			SourceObjectBase sourceObjectBase = Parent as SourceObjectBase;

			// The layout folder is found by this folder's Name among the folders of the parent's
			// layout item. The result is null when there is no SourceObjectBase parent.
			return (null != sourceObjectBase ? sourceObjectBase.FindLayoutFolder(Name) : null);
		}
		#endregion
	}
}
