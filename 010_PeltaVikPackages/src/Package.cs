using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using PeltaVik;
using PeltaVik.Containers;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.Data;
using PeltaVik.IO;
using PeltaVik.Stores;
using PeltaVik.Net.Mail;

using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Packages
{
	/// <summary>
	/// Represents a container of scripts that are executed.
	/// </summary>
	[Serializable]
	[Description("Package")]
	[Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers")]
	public class Package : PackableFolder
	{
		/// <summary>
		/// Gets the set of properties that can be hidden if settings indicate not to show them.
		/// </summary>
		private static readonly Dictionary<string, string> EmailNotificationHidableProperties = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase)
		{
			{ "EmailNotificationAddresses", string.Empty }
		};

		/// <summary>
		/// Returns the environment in which this package is to execute.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override Environment EnvironmentResolved
		{
			get
			{
				Environment environment = null;

				// Resolution order is the override container's environment, then this package's
				// Environment, then the active environment from settings. Environment already
				// falls back to the active environment, so the last step only applies when
				// settings themselves return null.
				if (null != ContainerOverride)
				{
					environment = ContainerOverride.Environment;
				}

				if (null == environment)
				{
					environment = Environment;
				}

				return environment ?? ContainerSettings.Instance.ActiveEnvironment;
			}
		}

		/// <summary>
		/// Returns the default file extensions used for this type of OrgUnit.
		/// </summary>
		/// <remarks>
		/// Expected format: .ext
		/// </remarks>
		[Browsable(false)]
		[XmlIgnore]
		public override string Extension
		{
			get
			{
				return ".cpa";
			}
		}

		/// <summary>
		/// Gets the filename of this container.
		/// </summary>
		[Browsable(true)]
		public override string FileName
		{
			get
			{
				return System.IO.Path.GetFileName(PackageFileName);
			}
		}

		/// <summary>
		/// Returns the folder name to be used as a base path for related files.
		/// </summary>
		public override string FolderName
		{
			get
			{
				return System.IO.Path.GetDirectoryName(PackageFileName);
			}
		}

		/// <summary>
		/// Gets the file path for this package.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override string FullPath
		{
			get
			{
				// A wrapped package is identified by its Name rather than a file path.
				if (!Wrapped)
				{
					return PackageFileName;
				}

				return Name;
			}
		}

		/// <summary>
		/// Gets the state of this package.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override string State
		{
			get
			{
				if (!Wrapped)
				{
					return base.State;
				}

				// Gives wrapped packages a distinct state key, for example "Open" becomes
				// "Open_wrapped".
				return base.State + "_wrapped";
			}
			set
			{
				base.State = value;
			}
		}

		/// <summary>
		/// Gets the relative path for this package.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override string RelativePath
		{
			get
			{
				return base.RelativePath;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the items should include their ordinal position in their name.
		/// Note: This is for display purposes only.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates whether the items should include their ordinal position in their name. This is for display purposes only.")]
		[DisplayName("Auto Number Items")]
		public virtual bool AutoNumberItems
		{
			get
			{
				return autoNumberItems;
			}
			set
			{
				// The change is applied only when OnBeforeItemModified allows it; the display name
				// is refreshed because item names depend on this flag.
				if (value != autoNumberItems && OnBeforeItemModified())
				{
					autoNumberItems = value;
					Modified = true;
					OnDisplayNameChanged(true);
				}
			}
		}
		private bool autoNumberItems = true;

		/// <summary>
		/// Gets or sets a value indicating the type of aggregation to apply to the results of scripts executed.
		/// </summary>
		[Description("Indicates the method used to aggregate results returned from scripts in this Package.")]
		[DisplayName("Aggregation Type")]
		public AggregationType AggregationType
		{
			get
			{
				return aggregationType;
			}
			set
			{
				if (value != aggregationType && OnBeforeItemModified())
				{
					aggregationType = value;
					Modified = true;
				}
			}
		}
		private AggregationType aggregationType;

		/// <summary>
		/// Gets or sets the set of e-mail addresses to send an e-mail to.
		/// </summary>
		[Category("Notifications (E-mail)")]
		[Description("Indicates the addresses that should be sent an e-mail notfication after this Package is executed.")]
		[DisplayName("E-mail Addresses")]
		[ReadOnly(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public MailAddressExCollection EmailNotificationAddresses
		{
			get
			{
				return emailNotificationAddresses;
			}
			set
			{
				// Handlers move from the old collection to the new one so that only the current
				// collection can mark this package modified or cancel an edit. A null value is
				// accepted and leaves no subscriptions.
				if (value != emailNotificationAddresses && OnBeforeItemModified())
				{
					if (emailNotificationAddresses != null)
					{
						emailNotificationAddresses.PropertyChanged -= new PropertyChangedEventHandler(emailNotificationAddresses_PropertyChanged);
						emailNotificationAddresses.PropertyChanging -= new PeltaVik.ComponentModel.PropertyChangingEventHandler(emailNotificationAddresses_PropertyChanging);
					}

					emailNotificationAddresses = value;

					if (emailNotificationAddresses != null)
					{
						emailNotificationAddresses.PropertyChanged += new PropertyChangedEventHandler(emailNotificationAddresses_PropertyChanged);
						emailNotificationAddresses.PropertyChanging += new PeltaVik.ComponentModel.PropertyChangingEventHandler(emailNotificationAddresses_PropertyChanging);
					}

					Modified = true;
				}
			}
		}
		private MailAddressExCollection emailNotificationAddresses;

		/// <summary>
		/// Not serialized, so a deserialized package runs in the active environment until one is
		/// assigned again.
		/// </summary>
		[NonSerialized]
		private Environment environment;

		/// <summary>
		/// Gets or sets the Environment in which to execute this package.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Environment Environment
		{
			get
			{
				return environment ?? ContainerSettings.Instance.ActiveEnvironment;
			}
			set
			{
				environment = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this package is wrapped.
		/// </summary>
		[ReadOnly(true)]
		public bool Wrapped
		{
			get
			{
				return wrapped;
			}
			set
			{
				// Unlike the other setters, this one does not consult OnBeforeItemModified, so it
				// can be set on a package that refuses edits, as CloneForExecution does.
				if (value != wrapped)
				{
					wrapped = value;
					Modified = true;
				}
			}
		}
		private bool wrapped = true;

		/// <summary>
		/// Gets or sets some version information.
		/// </summary>
		/// <remarks>
		/// Free form.
		/// </remarks>
		[Description("Holds a user configurable version string.")]
		[DisplayName("Version")]
		public string Version
		{
			get
			{
				return version;
			}
			set
			{
				if (value != version && OnBeforeItemModified())
				{
					version = value;
					Modified = true;
				}
			}
		}
		private string version = string.Empty;

		/// <summary>
		/// Gets or sets the filename of this package.
		/// </summary>
		/// <remarks>
		/// Not used to display path information in the editor or anywhere else.
		/// </remarks>
		[Browsable(false)]
		[XmlIgnore]
		public string PackageFileName
		{
			get
			{
				return packageFileName;
			}
			set
			{
				packageFileName = value;
			}
		}
		/// <summary>
		/// Not serialized; LoadPackage sets it after loading from disk, so packages built from a
		/// string or a stream have an empty file name.
		/// </summary>
		[NonSerialized]
		private string packageFileName = string.Empty;

		/// <summary>
		/// Instantiates a new Package.
		/// </summary>
		public Package()
		{
			emailNotificationAddresses = new MailAddressExCollection();
			emailNotificationAddresses.PropertyChanged += new PropertyChangedEventHandler(emailNotificationAddresses_PropertyChanged);
			emailNotificationAddresses.PropertyChanging += new PeltaVik.ComponentModel.PropertyChangingEventHandler(emailNotificationAddresses_PropertyChanging);
		}

		/// <summary>
		/// Instantiates a new Package.
		/// </summary>
		protected Package(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			aggregationType = SerializableHelper.GetValue<AggregationType>(info, "Package+aggregationType");
			autoNumberItems = SerializableHelper.GetBoolean(info, "Package+autoNumberItems");
			emailNotificationAddresses = SerializableHelper.GetValue<MailAddressExCollection>(info, "Package+emailNotificationAddresses");
			wrapped = SerializableHelper.GetBoolean(info, "Package+wrapped");
			version = SerializableHelper.GetString(info, "Package+version");

			// A stream saved without this entry yields null; an empty collection keeps
			// EmailNotificationAddresses non-null for OnDeserialization, which subscribes to it
			// unconditionally.
			if (emailNotificationAddresses == null)
			{
				emailNotificationAddresses = new MailAddressExCollection();
			}
		}

		/// <summary>
		/// Loads the scripts contained within this package from a string.
		/// </summary>
		public static Package FromStream(string stream)
		{
			if (!string.IsNullOrEmpty(stream))
			{
				var stringStore = new PackageStringStore();
				stringStore.Text = stream;

				stringStore.Load();

				// Only the first stored item is returned, and null when it is not a Package or the
				// store is empty.
				if ((null != stringStore.StoredObjectBase) && (0 != stringStore.StoredObjectBase.Items.Count))
				{
					return stringStore.StoredObjectBase.Items[0] as Package;
				}
			}

			return null;
		}

		/// <summary>
		/// Loads the scripts contained within this package file.
		/// </summary>
		/// <param name="packageFile">The package file to load from.</param>
		public static Package LoadPackage(string packageFile)
		{
			if (string.IsNullOrEmpty(packageFile))
			{
				return null;
			}

			if (!File.Exists(packageFile))
			{
				return null;
			}

			var fileStore = new PackageFileStore();
			fileStore.FileName = packageFile;

			// The file store is registered with a manager before Load is called.
			var masterStore = new PackageStoreManager();
			masterStore.Stores.Add(fileStore);

			fileStore.Load();

			// Freshly loaded content starts unmodified, so load-time property sets do not count as
			// user edits.
			fileStore.StoredObjectBase.DescendantsModified = false;

			if (fileStore.StoredObjectBase.Items.Count != 0)
			{
				Package pkg = fileStore.StoredObjectBase.Items[0] as Package;

				if (null != pkg)
				{
					pkg.PackageFileName = packageFile;
				}

				return pkg;
			}

			return null;
		}

		/// <summary>
		/// Gets the full base folder for package files.
		/// </summary>
		public override string GetFullPathBase()
		{
			return System.IO.Path.GetDirectoryName(PackageFileName);
		}

		/// <summary>
		/// Returns a formatted string for creating Package names when new packages are created via file save dialogs.
		/// </summary>
		public override string GetNameFormat()
		{
			return "New Package {0}";
		}

		/// <summary>
		/// Initializes the current object from a specified source object.
		/// </summary>
		public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
		{
			// Base state is copied first; Initializing is then held true while these properties
			// are assigned and always cleared, even on failure.
			base.InitializeFrom(source, deep, preserveKeys);

			Initializing = true;

			try
			{
				Package source2 = (Package)source;

				AggregationType = source2.AggregationType;
				AutoNumberItems = source2.AutoNumberItems;
				// The addresses are cloned so that the two packages never share one collection and
				// its event subscriptions.
				EmailNotificationAddresses = (source2.EmailNotificationAddresses != null) ? source2.EmailNotificationAddresses.Clone() : new MailAddressExCollection();
				Environment = source2.Environment;
				PackageFileName = source2.PackageFileName;
				Wrapped = source2.Wrapped;
				ModifiedOverride = source2.ModifiedOverride;
				Version = source2.Version;
			}
			finally
			{
				Initializing = false;
			}
		}

		/// <summary>
		/// Resets all simple properties to default values.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			ResetAggregationType();
			ResetAutoNumberItems();
			ResetEmailNotificationAddresses();
			ResetWrapped();
			ResetVersion();
		}

		/// <summary>
		/// Saves the current instance to its store.
		/// </summary>
		public override void Save()
		{
			// Saving goes through the parent store; with no StoredObjectBase parent nothing is
			// saved.
			if (Parent is StoredObjectBase)
			{
				var parent = Parent as StoredObjectBase;
				parent.Save();

				// Only wrapped packages clear their descendants' modified flags after the parent
				// saves.
				if (Wrapped)
				{
					DescendantsModified = false;
				}
			}
		}

		/// <summary>
		/// Indicates if any instance values differ from their default.
		/// </summary>
		public override bool ShouldSerialize()
		{
			return base.ShouldSerialize()
				||
				ShouldSerializeAggregationType() || ShouldSerializeAutoNumberItems() || ShouldSerializeEmailNotificationAddresses() || ShouldSerializeWrapped() || ShouldSerializeVersion()
				;
		}

		/// <summary>
		/// Handles object cleanup and event correction after deserialization.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);

			// The collection is restored by the deserializing constructor but its event hookups
			// are not serialized, so they are reattached here. Without this, edits to the
			// addresses would neither mark the package modified nor be vetoed by
			// OnBeforeItemModified.
			emailNotificationAddresses.PropertyChanged += new PropertyChangedEventHandler(emailNotificationAddresses_PropertyChanged);
			emailNotificationAddresses.PropertyChanging += new PeltaVik.ComponentModel.PropertyChangingEventHandler(emailNotificationAddresses_PropertyChanging);
		}

		/// <summary>
		/// Gets the SerializationInfo with information about the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">The SerializationInfo to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Key names must match the ones read in the deserializing constructor.
			info.AddValue("Package+aggregationType", aggregationType);
			info.AddValue("Package+autoNumberItems", autoNumberItems);
			info.AddValue("Package+emailNotificationAddresses", emailNotificationAddresses);
			info.AddValue("Package+wrapped", wrapped);
			info.AddValue("Package+version", version);
		}

		/// <summary>
		/// Indicates whether the specified property should be hidden or not.
		/// </summary>
		/// <param name="pd">The PropertyDescriptor for which determination is needed.</param>
		/// <returns>True if the property should be hidden, False otherwise.</returns>
		protected override bool ShouldHideProperty(PropertyDescriptor pd)
		{
			// Only properties named in EmailNotificationHidableProperties are hidden, and only
			// when the e-mail setting is Never; the name lookup ignores case. Any other property
			// falls through to the base rule.
			return ((PackageSettings.Instance.EmailNotificationEnabled == PackageNotificationEnabled.Never) && EmailNotificationHidableProperties.ContainsKey(pd.Name))
				|| base.ShouldHideProperty(pd);
		}

		/// <summary>
		/// Creates a loaded, wrapped copy of this package to be executed.
		/// </summary>
		public Package CloneForExecution()
		{
			// Works on a deep copy, so loading and skip-type updates during execution never touch
			// the edited package.
			Package retVal = Clone(true, true) as Package;

			// Cleared before Load so the copy is not reported as modified.
			retVal.DescendantsModified = false;
			retVal.Load();
			retVal.UpdateExecutionSkipType();
			retVal.Wrapped = true;

			return retVal;
		}

		/// <summary>
		/// Resets AggregationType to the default value.
		/// </summary>
		public void ResetAggregationType()
		{
			AggregationType = (AggregationType)0;
		}

		/// <summary>
		/// Resets AutoNumberItems to the default value.
		/// </summary>
		public void ResetAutoNumberItems()
		{
			AutoNumberItems = true;
		}

		/// <summary>
		/// Resets EmailNotificationAddresses to the default value.
		/// </summary>
		public void ResetEmailNotificationAddresses()
		{
			EmailNotificationAddresses = new MailAddressExCollection();
		}

		/// <summary>
		/// Resets Wrapped to the default value.
		/// </summary>
		public void ResetWrapped()
		{
			Wrapped = true;
		}

		/// <summary>
		/// Resets Version to the default value.
		/// </summary>
		public void ResetVersion()
		{
			Version = string.Empty;
		}

		/// <summary>
		/// Indicates whether the value of AggregationType differs from its default value.
		/// </summary>
		public bool ShouldSerializeAggregationType()
		{
			// Zero is the default aggregation, matching ResetAggregationType.
			return (uint)AggregationType != 0;
		}

		/// <summary>
		/// Indicates whether the value of AutoNumberItems differs from its default value.
		/// </summary>
		public bool ShouldSerializeAutoNumberItems()
		{
			return true != AutoNumberItems;
		}

		/// <summary>
		/// Indicates whether the value of EmailNotificationAddresses differs from its default value.
		/// </summary>
		public bool ShouldSerializeEmailNotificationAddresses()
		{
			// An empty collection counts as the default, matching ResetEmailNotificationAddresses.
			return null != EmailNotificationAddresses && 0 != EmailNotificationAddresses.Count;
		}

		/// <summary>
		/// Indicates whether the value of Wrapped differs from its default value.
		/// </summary>
		public bool ShouldSerializeWrapped()
		{
			return true != Wrapped;
		}

		/// <summary>
		/// Indicates whether the value of Version differs from its default value.
		/// </summary>
		public bool ShouldSerializeVersion()
		{
			return !string.IsNullOrEmpty(Version);
		}

		/// <summary>
		/// Gets the package and related meta information for sql job publication.
		/// </summary>
		public PackageInfo ToPackageInfo()
		{
			PackageInfo pkgInfo = new PackageInfo();
			pkgInfo.Name = Name;
			pkgInfo.FileName = PackageFileName;
			pkgInfo.Version = Version;

			// Serializes this package alone through a string store; the text becomes the Stream
			// that FromStream can read back.
			PackageStringStore pkgStore = new PackageStringStore();
			pkgStore.StoredObjectBase.Items.Add(this);
			pkgStore.Save();

			pkgInfo.Stream = pkgStore.Text;

			return pkgInfo;
		}

		#region event handlers

		/// <summary>
		/// Handles the property change notifications from the EmailNotificationAddresses object.
		/// </summary>
		private void emailNotificationAddresses_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Modified = true;
		}

		/// <summary>
		/// Handles the property changing notifications from the EmailNotificationAddresses object.
		/// </summary>
		private void emailNotificationAddresses_PropertyChanging(object sender, PeltaVik.ComponentModel.PropertyChangingEventArgs e)
		{
			// Lets the owner veto an address edit before it happens; the edit proceeds only when
			// OnBeforeItemModified returns true.
			e.Cancel = !OnBeforeItemModified();
		}

		#endregion //event handlers
	}

	/// <summary>
	/// Provides a package store to filesystem.
	/// </summary>
	[Serializable]
	public class PackageFileStore : FileStore
	{
		/// <summary>
		/// Returns the Type of the items stored within this store.
		/// </summary>
		[XmlIgnore]
		public override Type StoredType
		{
			get
			{
				return typeof(StoredPackage);
			}
		}

		/// <summary>
		/// Instantiates a FileStore.
		/// </summary>
		public PackageFileStore()
			: this(null)
		{
		}

		/// <summary>
		/// Instantiates a FileStore.
		/// </summary>
		/// <param name="storeManager">The StoreManager managing this store.</param>
		public PackageFileStore(StoreManager storeManager)
			: base(storeManager)
		{
			this.StoredObjectBase = new StoredPackage();
		}
	}
}
