/*
 * Defines the abstract base for items in a package tree. Each item stores a description, a
 * container reference and "save results" settings. It works out effective values by walking up
 * through parent PackBase items to the enclosing Package, and finally to the globally active
 * environment. Property setters first ask OnBeforeItemModified, which can veto the change, and
 * then raise Modified; for items inside a Package, Modified is routed to that Package's flag. The
 * class presents itself to property grids through ICustomTypeDescriptor, with a per-type hook to
 * hide properties. It also supplies enum defaults that differ between a root Package and its
 * descendants. State is persisted through the SerializationInfo constructor and GetObjectData,
 * copied with InitializeFrom, and cleared with the Reset helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Design;
using PeltaVik.IO;
using System.Diagnostics;

using Container = PeltaVik.Containers.Container;
using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Packages
{
    /// <summary>
    /// Subclasses must implement Save. They can also replace Extension, FileName, GetFullPathBase,
    /// ShouldHideProperty, Load and FindEnvironmentVariables to supply their own file layout and
    /// behaviour.
    /// </summary>
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [XmlSerializerAssemblyAttribute("PeltaVik.Packages.XmlSerializers")]
    [Serializable()]
    public abstract class PackBase
        : ObjectBase, ICustomTypeDescriptor, IEnumConverterExCallback
    {
        #region Fields

        /// <summary>
        /// Starts empty, so a new item has nothing to report from ShouldSerializeDescription.
        /// </summary>
        private string description = string.Empty;

        /// <summary>
        /// Path of the referenced container, relative to EnvironmentResolved. An empty string means
        /// no reference; Container and ContainerResolved test this through Length.
        /// </summary>
        private string referencePath = string.Empty;

        /// <summary>
        /// Runtime-only override. It is not written by GetObjectData, and null means
        /// AggregationTypeResolved falls back to the Package's setting.
        /// </summary>
        [NonSerialized()]
        private AggregationType? aggregationTypeOverride;

        /// <summary>
        /// Runtime-only container. When set, it wins over ReferencePath in Container and
        /// ContainerResolved, and it supplies the environment for EnvironmentResolved.
        /// </summary>
        [NonSerialized()]
        private Container containerOverride;

        /// <summary>
        /// Stored with every '.' replaced by '_', as enforced by the SaveResultsDefaultTableOwner
        /// setter.
        /// </summary>
        private string saveResultsDefaultTableOwner = string.Empty;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value until deserialization,
        /// InitializeFrom or ResetSaveResultsEnabled sets it.
        /// </summary>
        private SaveResultsEnabled saveResultsEnabled;

        private SaveResultsImplicitNamesFormat saveResultsImplicitNamesFormat;

        /// <summary>
        /// Path of the results container, relative to EnvironmentResolved. An empty string means
        /// this item names no results container of its own.
        /// </summary>
        private string saveResultsReferencePath = string.Empty;

        private SaveResultsTableNamesMode saveResultsTableNamesMode;

        #endregion

        // Interface methods

        #region ICustomTypeDescriptor

        public virtual AttributeCollection GetAttributes()
        {
            // Attributes are looked up by runtime type, so every instance of one subclass reports
            // the same set.
            return TypeDescriptor.GetAttributes(this.GetType());
        }

        public virtual string GetClassName()
        {
            return TypeDescriptor.GetClassName(this.GetType());
        }

        public virtual string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this.GetType());
        }

        public virtual TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this.GetType());
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this.GetType());
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this.GetType());
        }

        public virtual object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this.GetType(), editorBaseType);
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            // Passing null asks TypeDescriptor for all events, with no attribute filter.
            return this.GetEvents(null);
        }

        public virtual EventDescriptorCollection GetEvents(
            Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this.GetType(), attributes);
        }

        public virtual PropertyDescriptorCollection GetProperties()
        {
            // Passing null lists all properties before ShouldHideProperty filters them.
            return this.GetProperties(null);
        }

        public virtual PropertyDescriptorCollection GetProperties(
            Attribute[] attributes)
        {
            // Properties are read from the type, not the instance, so the filtering below is the
            // only per-instance step.
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(this.GetType(), attributes);

            // Capacity is the unfiltered count, which is the most the list can ever hold.
            List<PropertyDescriptor> retval =
                new List<PropertyDescriptor>(properties.Count);

            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor pd = properties[i];

                // A subclass hides a property by returning true from ShouldHideProperty; the base
                // implementation keeps every one.
                if (this.ShouldHideProperty(pd))
                {
                    continue;
                }

                retval.Add(pd);
            }

            return new PropertyDescriptorCollection(retval.ToArray());
        }

        public virtual object GetPropertyOwner(
            PropertyDescriptor pd)
        {
            // Returning this makes every descriptor in GetProperties read and write this same
            // instance.
            return this;
        }

        #endregion

        #region IEnumConverterEx

        /// <summary>
        /// Called back by the enum converter to choose a default. A root Package gets concrete
        /// values because it has no parent to defer to; any other item gets UseParentSetting. For
        /// example, a Package receives SaveResultsEnabled.True while a child folder receives
        /// SaveResultsEnabled.UseParentSetting.
        /// </summary>
        public Enum GetEnumDefaultValue(Type enumType)
        {
            if (typeof(SaveResultsEnabled) == enumType)
            {
                return this is Package
                    ? SaveResultsEnabled.True
                    : SaveResultsEnabled.UseParentSetting;
            }
            else if (typeof(SaveResultsImplicitNamesFormat) == enumType)
            {
                return this is Package
                    ? SaveResultsImplicitNamesFormat.Name
                    : SaveResultsImplicitNamesFormat.UseParentSetting;
            }
            else if (typeof(SaveResultsTableNamesMode) == enumType)
            {
                return this is Package
                    ? SaveResultsTableNamesMode.Explicit
                    : SaveResultsTableNamesMode.UseParentSetting;
            }

            // Any other enum type gets no default from this item, and the caller decides.
            return null;
        }

        /// <summary>
        /// Trims the identifiers a property grid offers for the three save-results enums. Only a
        /// Package is filtered, losing the inherit-from-parent choice; other items keep the full
        /// list.
        /// </summary>
        public void FilterEnumValidIdentifiers(
            Type enumType,
            System.Collections.Specialized.StringCollection identifiers)
        {
            if (typeof(SaveResultsEnabled) == enumType
                || typeof(SaveResultsImplicitNamesFormat) == enumType
                || typeof(SaveResultsTableNamesMode) == enumType)
            {
                if (this is Package)
                {
                    // Walks backwards so that RemoveAt does not shift entries that have not yet
                    // been checked.
                    for (int i = identifiers.Count - 1; i >= 0; i--)
                    {
                        // All three enum types are compared against the text of
                        // SaveResultsEnabled.UseParentSetting, so any entry with that same name is
                        // removed whichever of the three types is being filtered.
                        if (string.CompareOrdinal(
                            identifiers[i], SaveResultsEnabled.UseParentSetting.ToString()) == 0)
                        {
                            identifiers.RemoveAt(i);
                        }
                    }
                }
            }
        }

        #endregion

        // Event decls

        #region DescriptionChanged

        [field: NonSerialized()]
        public event DescriptionChangedHandler DescriptionChanged;

        /// <summary>
        /// Raised by the Description setter after the new text is stored.
        /// </summary>
        public delegate void DescriptionChangedHandler(
            object sender, EventArgs e);

        /// <summary>
        /// Invoked with EventArgs.Empty because the event carries no data; handlers read the new
        /// text from the sender.
        /// </summary>
        internal void OnDescriptionChanged()
        {
            if (DescriptionChanged != null)
            {
                DescriptionChanged(
                    this, EventArgs.Empty);
            }
        }

        #endregion

        // Interface methods and Property definitions

        #region Equals

        public override bool Equals(object obj)
        {
            // Equality adds two conditions to base.Equals: Description and ReferencePath must
            // match ordinally, so case and culture count. Any exception during the comparison is
            // swallowed and reported as not equal.
            try
            {
                if (base.Equals(obj))
                {
                    // This cast can throw if base.Equals accepts an object that is not a PackBase;
                    // the catch below then turns that into false.
                    PackBase target = (PackBase)obj;
                    if (string.CompareOrdinal(
                            this.Description, target.Description) == 0
                        && string.CompareOrdinal(
                            this.ReferencePath, target.ReferencePath) == 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        #endregion

        #region GetHashCode

        public override int GetHashCode()
        {
            // Equals only narrows base.Equals, so the base hash stays usable as long as
            // base.Equals and base.GetHashCode agree with each other.
            return base.GetHashCode();
        }

        #endregion

        #region InitializeFrom

        public override void InitializeFrom(
            ObjectBase source,
            bool deep,
            bool preserveKeys)
        {
            // The base copy runs first and outside the Initializing window; only the PackBase
            // values below are copied while the flag is up.
            base.InitializeFrom(source, deep, preserveKeys);

            // Initializing is lowered in the finally block, so a failed cast or a vetoing setter
            // cannot leave it stuck on.
            base.Initializing = true;
            try
            {
                // Throws InvalidCastException when the source is not a PackBase; by then
                // base.InitializeFrom has already run.
                PackBase packBaseSource = (PackBase)source;
                // Each value goes through its public setter, so equality checks,
                // OnBeforeItemModified and the '.'-to-'_' rewrite of the table owner all apply to
                // the copy.
                this.ContainerOverride = packBaseSource.ContainerOverride;
                this.Description = packBaseSource.Description;
                this.ReferencePath = packBaseSource.ReferencePath;
                // Copying ModifiedOverride carries the source's modified state across. When it is
                // true on a wrapped item, the ModifiedOverride setter also marks that item's
                // Package.
                this.ModifiedOverride = packBaseSource.ModifiedOverride;
                this.SaveResultsDefaultTableOwner = packBaseSource.SaveResultsDefaultTableOwner;
                this.SaveResultsEnabled = packBaseSource.SaveResultsEnabled;
                this.SaveResultsImplicitNamesFormat = packBaseSource.SaveResultsImplicitNamesFormat;
                this.SaveResultsReferencePath = packBaseSource.SaveResultsReferencePath;
                this.SaveResultsTableNamesMode = packBaseSource.SaveResultsTableNamesMode;
            }
            finally
            {
                base.Initializing = false;
            }
        }

        #endregion

        #region Modified (BEGIN)

        /// <summary>
        /// Reading defers to the base. Writing sets the flag on this item and then pushes it
        /// recursively down every item in Items.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore()]
        public override bool DescendantsModified
        {
            get
            {
                return base.DescendantsModified;
            }
            set
            {
                // ModifiedOverride is used instead of Modified because Modified would mark the
                // owning Package rather than this item itself.
                this.ModifiedOverride = value;

                foreach (ObjectBase o in this.Items)
                {
                    o.DescendantsModified = value;
                }
            }
        }
        #endregion

        #region Reset

        // Resets all properties of this item.
        public override void Reset()
        {
            // Each Reset helper assigns through a setter, so each one can be vetoed by
            // OnBeforeItemModified and raises Modified only if its value actually changes.
            base.Reset();

            this.ResetContainerOverride();
            this.ResetDescription();
            this.ResetReferencePath();
            this.ResetSaveResultsDefaultTableOwner();
            this.ResetSaveResultsEnabled();
            this.ResetSaveResultsImplicitNamesFormat();
            this.ResetSaveResultsReferencePath();
            this.ResetSaveResultsTableNamesMode();
        }

        #endregion

        #region ShouldSerialize

        // Determines whether any of this item's properties are not set to the
        // default value.
        public override bool ShouldSerialize()
        {
            // Evaluation stops at the first property that differs from its default.
            // ContainerOverride is never part of this check.
            return base.ShouldSerialize()
                || this.ShouldSerializeDescription()
                || this.ShouldSerializeReferencePath()
                || this.ShouldSerializeSaveResultsDefaultTableOwner()
                || this.ShouldSerializeSaveResultsEnabled()
                || this.ShouldSerializeSaveResultsImplicitNamesFormat()
                || this.ShouldSerializeSaveResultsReferencePath()
                || this.ShouldSerializeSaveResultsTableNamesMode();
        }

        #endregion

        #region DisplayName

        public override string DisplayName
        {
            get
            {
                // Numbering is applied only on top of the base name, and only when the parent is a
                // PackBase.
                string text = base.DisplayName;

                // Only add the numbering if it is enabled.
                PackBase parent = this.Parent as PackBase;
                // AutoNumberItemsResolved is also true when there is no Package at all, so items
                // outside a Package are numbered whenever their parent is a PackBase.
                if (null != parent && parent.AutoNumberItemsResolved)
                {
                    // Doubled braces produce literal braces. The zero string pads the index to the
                    // width of the parent's item count: if GetMaximumCharacterCount returns 2, the
                    // format becomes "{0:00}. {1}", and the fourth item (Index 3) named Load is
                    // shown as "04. Load".
                    string format = string.Format("{{0:{0}}}. {{1}}",
                        new string('0', ConvertEx.GetMaximumCharacterCount(parent.Items.Count)));

                    text = string.Format(format,
                        this.Index + 1, text);
                }

                return text;
            }
        }

        #endregion

        #region Modified (END)

        [Browsable(false)]
        [XmlIgnore()]
        public override bool Modified
        {
            get
            {
                return base.Modified;
            }
            set
            {
                // The value goes to the owning Package's ModifiedOverride rather than this item's
                // own base flag. For a Package, this.Package is the Package itself. With no
                // Package, the value is dropped.
                Package package = this.Package;
                if (null != package)
                {
                    package.ModifiedOverride = value;
                }
            }
        }
        #endregion

        #region Path

        [Browsable(true)]
        [Category("")]
        [DisplayName("Full Path")]
        public override string Path
        {
            get
            {
                // Overridden only to attach the Browsable and DisplayName attributes; the value is
                // unchanged from ObjectBase.
                return base.Path;
            }
        }

        #endregion

        #region GetUniqueName

        public virtual string GetUniqueName(
            ObjectBase parent,
            bool checkFileSystem)
        {
            // Without a file-system check, or when the parent is not a PackableFolder, naming
            // falls back to ObjectBase's rules.
            if (!checkFileSystem || !(parent is PackableFolder))
                return this.GetUniqueName(parent);

            PackableFolder parentFolder = parent as PackableFolder;
            string host = parentFolder.FolderName;

            // The name hash may be null. In that case only the disk is consulted for collisions.
            IDictionary<string, object> nameHash = parentFolder.GetNameHash();

            int i = 1;
            string name;
            // Candidates come from GetNameFormat with a counter starting at 1; a format such as
            // "Item {0}" yields Item 1, Item 2, and so on.
            string format = this.GetNameFormat();

            do
            {
                // The counter is incremented here, so a continue further down moves straight to
                // the next number.
                name = string.Format(format, i++);

                // Collisions are checked on disk against the name plus Extension inside the
                // folder. A directory with that name counts as taken, just as a file does.
                string path = System.IO.Path.Combine(host, name + this.Extension);

                if (null != nameHash)
                {
                    if (nameHash.ContainsKey(name))
                    {
                        // In a do-while loop, continue jumps to the while(true) test, so a name
                        // already in the hash is skipped without touching the disk.
                        continue;
                    }
                }

                if (!System.IO.File.Exists(path)
                    && !System.IO.Directory.Exists(path))
                {
                    break;
                }
            }
            while (true);

            return name;
        }

        /// <summary>
        /// Keeps a requested name if it is free. Otherwise it appends " 2", " 3" and so on; for
        /// example, if "Report" is taken, "Report 2" is tried next.
        /// </summary>
        public virtual string GetUniqueName(
            ObjectBase parent,
            string name,
            bool checkFileSystem)
        {
            if (!checkFileSystem || !(parent is PackableFolder))
                return this.GetUniqueName(parent, name);

            // A null or empty request falls back to the numbered candidates produced by the
            // two-argument overload.
            if (string.IsNullOrEmpty(name))
                return this.GetUniqueName(parent);

            PackableFolder parentFolder = parent as PackableFolder;
            string host = parentFolder.FolderName;

            IDictionary<string, object> nameHash = parentFolder.GetNameHash();

            string path = System.IO.Path.Combine(host, name + this.Extension);

            // The bare name is accepted only when it is absent from the hash and neither a file
            // nor a directory exists at its path.
            if (null == nameHash || !nameHash.ContainsKey(name))
            {
                if (!System.IO.File.Exists(path)
                    && !System.IO.Directory.Exists(path))
                {
                    return name;
                }
            }

            // Numbering starts at 2 because the bare name already stands for the first one.
            int i = 2;
            string format = name + " {0}";
            do
            {
                // The format is built from the original name before the loop. Reassigning name
                // here therefore cannot stack suffixes such as "Report 2 3".
                name = string.Format(format, i++);

                path = System.IO.Path.Combine(host, name + this.Extension);

                if (null != nameHash)
                {
                    if (nameHash.ContainsKey(name))
                    {
                        continue;
                    }
                }

                if (!System.IO.File.Exists(path)
                    && !System.IO.Directory.Exists(path))
                {
                    break;
                }
            }
            while (true);

            return name;
        }

        #endregion

        #region Load

        public virtual void Load()
        {
            // A plain Load always includes descendants.
            this.Load(true);
        }

        /// <summary>
        /// At this level nothing is loaded for the item itself. The method only walks child
        /// PackBase items, and non-PackBase children are skipped.
        /// </summary>
        public virtual void Load(bool loadDescendants)
        {
            if (loadDescendants)
            {
                foreach (ObjectBase o in this.Items)
                {
                    PackBase p = o as PackBase;

                    if (null != p)
                    {
                        // Inside this branch the descendants were requested, so each child is told
                        // to load its own descendants too.
                        p.Load(true);
                    }
                }
            }
        }

        #endregion

        #region Save

        public abstract void Save();

        #endregion

        #region ShouldHideProperty

        /// <summary>
        /// The hook consulted by GetProperties; returning true removes the descriptor from the grid
        /// for this instance.
        /// </summary>
        protected virtual bool ShouldHideProperty(PropertyDescriptor pd)
        {
            return false;
        }

        #endregion

        // Environment properties

        #region Environment

        // Gets the active environment to be used by this item.
        [Browsable(false)]
        [XmlIgnore()]
        public virtual Environment EnvironmentResolved
        {
            get
            {
                // Resolution order is: the ContainerOverride's environment, then the parent's
                // resolved environment, then the globally active one. ReferencePath is not
                // consulted here, because Container itself uses EnvironmentResolved to look that
                // path up.
                Environment environment = null;

                if (null != this.ContainerOverride)
                {
                    environment = this.ContainerOverride.Environment;
                }

                if (null == environment)
                {
                    PackBase parent = this.Parent as PackBase;
                    if (null != parent)
                    {
                        environment = parent.EnvironmentResolved;
                    }
                }

                // The global fallback means a detached item with no override still resolves to an
                // environment whenever one is active.
                return environment ?? ContainerSettings.Instance.ActiveEnvironment;
            }
        }

        #endregion

        #region Extension

        // Gets the file extension that should be used to save the item.
        [Browsable(false)]
        [XmlIgnore()]
        public virtual string Extension
        {
            get
            {
                // An empty extension means FullPath and the file-system checks in GetUniqueName
                // use the bare Name.
                return string.Empty;
            }
        }

        #endregion

        #region FileName

        // Gets the name of the file that contains this item.
        [Browsable(false)]
        [Category("File Information")]
        [Description("Indicates the file that contains this item.")]
        [DisplayName("File Name")]
        [XmlIgnore()]
        public virtual string FileName
        {
            get
            {
                return "Unknown";
            }
        }

        #endregion

        #region FolderName

        [Category("File Information")]
        [Description("Indicates the file system folder that contains this item.")]
        [DisplayName("Folder Name")]
        [XmlIgnore()]
        public virtual string FolderName
        {
            // WrappedResolved is also true when there is no Package, so such items show "See
            // Package" as well.
            get
            {
                if (this.WrappedResolved)
                {
                    return "See Package";
                }

                // A folder reports its own base path, while any other item reports the base path
                // of its parent.
                if (this is PackableFolder)
                {
                    return this.GetFullPathBase();
                }

                PackBase parent = this.Parent as PackBase;
                if (null != parent)
                {
                    return parent.GetFullPathBase();
                }

                return "Unknown";
            }
        }

        #endregion

        #region FullPath

        [Browsable(false)]
        [XmlIgnore()]
        public virtual string FullPath
        {
            get
            {
                // The path is built recursively. The parent's GetFullPathBase defaults to the
                // parent's FullPath, so names chain up until an ancestor gives an empty base or
                // has no PackBase parent. For example, a parent base of "Work" with Name "Load"
                // and Extension ".sql" gives "Work\Load.sql" on Windows.
                string fileName = string.Format("{0}{1}", this.Name, this.Extension);

                PackBase parent = this.Parent as PackBase;

                if (null != parent)
                {
                    string parentFolderName = parent.GetFullPathBase();

                    // An empty parent base leaves the item as a bare file name instead of
                    // producing a leading separator.
                    if (0 < parentFolderName.Length)
                    {
                        return System.IO.Path.Combine(parentFolderName, fileName);
                    }
                }

                return fileName;
            }
        }

        #endregion

        #region GetFullPathBase

        public virtual string GetFullPathBase()
        {
            // Items whose children should sit under a different folder override this; by default
            // children are placed under this item's FullPath.
            return this.FullPath;
        }

        #endregion

        #region Modified (OVERLOADS) (BEGIN)

        [Browsable(false)]
        [XmlIgnore()]
        public virtual bool ModifiedOverride
        {
            get
            {
                // Reads the item's own base flag. Modified, by contrast, routes writes to the
                // Package.
                return base.Modified;
            }
            set
            {
                // Only a true value is pushed up, and only for a wrapped item below a Package.
                // Clearing the flag never clears the Package.
                if (value && this.WrappedResolved
                    && !(this is Package) && null != this.Package)
                {
                    this.Package.ModifiedOverride = value;
                }

                // Set mine too
                base.Modified = value;
            }
        }
        #endregion

        #region RelativePath

        [DisplayName("Relative Path")]
        [XmlIgnore()]
        public virtual string RelativePath
        {
            get
            {
                // Relative to the nearest Package ancestor; outside any Package, the full Path is
                // returned instead.
                Package package = this.FindAncestor(typeof(Package)) as Package;

                if (null == package)
                    return this.Path;

                return GetRelativePath(this, package);
            }
        }
        #endregion

        #region RelativePathDisplay

        [Browsable(false)]
        [Category("Debug")]
        [XmlIgnore()]
        public virtual string RelativePathDisplay
        {
            get
            {
                // The display-text counterpart of RelativePath, using the same Package lookup.
                Package package = this.FindAncestor(typeof(Package)) as Package;

                if (null == package)
                    return this.PathDisplay;

                return GetRelativePathDisplay(this, package);
            }
        }

        #endregion

        // Save results properties

        #region SaveResultsDefaultTableOwner

        [Category("Save Script Results")]
        [Description("Indicates the owner to be used when creating or updating tables.")]
        [DisplayName("Default Table Owner")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual string SaveResultsDefaultTableOwner
        {
            get
            {
                return this.saveResultsDefaultTableOwner;
            }
            set
            {
                // Follows the same pattern as the other persisted setters: ignore an unchanged
                // value, let OnBeforeItemModified veto, store it, then raise Modified.
                if (value != this.saveResultsDefaultTableOwner)
                {
                    if (OnBeforeItemModified())
                    {
                        this.saveResultsDefaultTableOwner = value;
                        // Dots become underscores. The equality test above compares the raw input,
                        // so assigning "a.b" while "a_b" is stored still counts as a change. A
                        // null value stays null through the ?. operator.
                        this.saveResultsDefaultTableOwner =
                            this.saveResultsDefaultTableOwner?.Replace('.', '_');
                        this.Modified = true;
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore()]
        public virtual string SaveResultsDefaultTableOwnerResolved
        {
            get
            {
                // An empty owner is inherited from the parent. A Package never inherits, so the
                // search ends at it even if it is empty too.
                string retval = this.SaveResultsDefaultTableOwner;

                if (string.IsNullOrEmpty(retval))
                {
                    PackBase parent = this.Parent as PackBase;

                    if (!(this is Package) && null != parent)
                    {
                        return parent.SaveResultsDefaultTableOwnerResolved;
                    }
                }

                return retval;
            }
        }

        [Category("Save Script Results")]
        [Description("Indicates the resolved value of 'Default Table Owner'.")]
        [DisplayName("Default Table Owner (Resolved)")]
        [XmlIgnore()]
        public virtual string SaveResultsDefaultTableOwnerResolvedDisplay
        {
            get
            {
                string result = this.SaveResultsDefaultTableOwnerResolved;

                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                // "None" is shown when no owner resolves anywhere along the chain.
                return "None";
            }
        }
        #endregion

        #region SaveResultsEnabled

        [Category("Save Script Results")]
        [Description("Indicates whether the results of this item or sub-items should be saved after execution.")]
        [DisplayName("Save Results Enabled")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual SaveResultsEnabled SaveResultsEnabled
        {
            get
            {
                return this.saveResultsEnabled;
            }
            set
            {
                // The value is compared before asking OnBeforeItemModified, so assigning the
                // current value never triggers the veto check.
                if (value != this.saveResultsEnabled)
                {
                    if (OnBeforeItemModified())
                    {
                        this.saveResultsEnabled = value;
                        this.Modified = true;
                    }
                }
            }
        }

        [Category("Save Script Results")]
        [Description("Indicates the resolved value of 'Save Results Enabled' when set to 'Default'.")]
        [DisplayName("Save Results Enabled (Resolved)")]
        [XmlIgnore()]
        public virtual bool SaveResultsEnabledResolved
        {
            get
            {
                // Default and UseParentSetting both defer to the parent for a non-Package item.
                // With no PackBase parent the result is false. For example, an item set to Default
                // under a Package set to True resolves to true.
                if (!(this is Package)
                    && (SaveResultsEnabled.Default == this.SaveResultsEnabled
                        || SaveResultsEnabled.UseParentSetting == this.SaveResultsEnabled))
                {
                    PackBase parent = this.Parent as PackBase;

                    return null != parent && parent.SaveResultsEnabledResolved;
                }

                // Here only an explicit True counts, so a Package left at Default or
                // UseParentSetting resolves to false.
                return SaveResultsEnabled.True == this.SaveResultsEnabled;
            }
        }
        #endregion

        #region SaveResultsImplicitNamesFormat

        [Category("Save Script Results")]
        [Description("Indicates the format used when generating implicit names for result sets that are not explicitly named.")]
        [DisplayName("Implicit Names Format")]
        public virtual SaveResultsImplicitNamesFormat SaveResultsImplicitNamesFormat
        {
            get
            {
                return this.saveResultsImplicitNamesFormat;
            }
            set
            {
                if (value != this.saveResultsImplicitNamesFormat)
                {
                    if (OnBeforeItemModified())
                    {
                        this.saveResultsImplicitNamesFormat = value;
                        this.Modified = true;
                    }
                }
            }
        }

        [Category("Save Script Results")]
        [Description("Indicates the resolved value of 'Implicit Names Format' when set to 'Default'.")]
        [DisplayName("Implicit Names Format (Resolved)")]
        [XmlIgnore()]
        public virtual SaveResultsImplicitNamesFormat SaveResultsImplicitNamesFormatResolved
        {
            get
            {
                // Follows the same inheritance rules as SaveResultsEnabledResolved. A non-Package
                // item with no PackBase parent falls back to Name.
                if (!(this is Package)
                    && (SaveResultsImplicitNamesFormat.Default == this.SaveResultsImplicitNamesFormat
                        || SaveResultsImplicitNamesFormat.UseParentSetting == this.SaveResultsImplicitNamesFormat))
                {
                    PackBase parent = this.Parent as PackBase;

                    return null == parent
                        ? SaveResultsImplicitNamesFormat.Name : parent.SaveResultsImplicitNamesFormatResolved;
                }

                // A Package, which cannot inherit, maps Default and UseParentSetting to Name; any
                // other value is returned as stored.
                return (SaveResultsImplicitNamesFormat.Default != this.SaveResultsImplicitNamesFormat
                    && SaveResultsImplicitNamesFormat.UseParentSetting != this.SaveResultsImplicitNamesFormat)
                        ? this.SaveResultsImplicitNamesFormat : SaveResultsImplicitNamesFormat.Name;
            }
        }
        #endregion

        #region SaveResultsTableNamesMode

        [Category("Save Script Results")]
        [Description("Indicates whether explicit or implicit names will be used when naming result sets. If a result set does not have a name, then it will be discarded.")]
        [DisplayName("Table Names Mode")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual SaveResultsTableNamesMode SaveResultsTableNamesMode
        {
            get
            {
                return this.saveResultsTableNamesMode;
            }
            set
            {
                if (value != this.saveResultsTableNamesMode)
                {
                    if (OnBeforeItemModified())
                    {
                        this.saveResultsTableNamesMode = value;
                        this.Modified = true;
                    }
                }
            }
        }

        [Category("Save Script Results")]
        [Description("Indicates the resolved value of 'Table Names Mode' when set to 'Default'.")]
        [DisplayName("Table Names Mode (Resolved)")]
        [XmlIgnore()]
        public virtual SaveResultsTableNamesMode SaveResultsTableNamesModeResolved
        {
            get
            {
                // Inheritance works as in the other resolvers, with Explicit as the fallback when
                // there is no PackBase parent.
                if (!(this is Package)
                    && (SaveResultsTableNamesMode.Default == this.SaveResultsTableNamesMode
                        || SaveResultsTableNamesMode.UseParentSetting == this.SaveResultsTableNamesMode))
                {
                    PackBase parent = this.Parent as PackBase;

                    return null == parent
                        ? SaveResultsTableNamesMode.Explicit : parent.SaveResultsTableNamesModeResolved;
                }

                // For a Package, Default and UseParentSetting become Explicit; any other value
                // passes through unchanged.
                return (SaveResultsTableNamesMode.Default != this.SaveResultsTableNamesMode
                    && SaveResultsTableNamesMode.UseParentSetting != this.SaveResultsTableNamesMode)
                    ? this.SaveResultsTableNamesMode : SaveResultsTableNamesMode.Explicit;
            }
        }
        #endregion

        #region Container

        [Category("Container")]
        [Description("Indicates the Container that will be used by this item.")]
        // The trailing space keeps the label apart from its category's name, which Mono's PropertyGrid would drop.
        [DisplayName("Container ")]
        [TypeConverter(typeof(PeltaVik.Packages.ComponentModel.PackBaseContainerConverter))]
        [XmlIgnore()]
        public PeltaVik.Containers.Container Container
        {
            // Only this item's own override or reference is considered here; inheritance from
            // parents is handled by ContainerResolved.
            get
            {
                if (null != this.ContainerOverride)
                {
                    return this.ContainerOverride;
                }

                if (0 < this.ReferencePath.Length)
                {
                    Environment environment = this.EnvironmentResolved;

                    if (null != environment)
                    {
                        // The lookup yields null if the path names something that is not a
                        // Container, or nothing at all.
                        return environment.GetItem(this.ReferencePath)
                            as Container;
                    }
                }

                return null;
            }
            set
            {
                // The reference is cleared first, so assigning null, or having no environment,
                // leaves no reference behind. ContainerOverride is left untouched, and when it is
                // set it still wins in the getter.
                if (this.OnBeforeItemModified())
                {
                    this.ResetReferencePath();

                    if (null != value)
                    {
                        Environment environment = this.EnvironmentResolved;

                        if (null != environment)
                        {
                            // Stores the path relative to the environment, so the getter's GetItem
                            // call can find the container again later.
                            this.ReferencePath = ObjectBase.GetRelativePath(value, environment);
                        }
                    }
                }
            }
        }
        #endregion

        #region ContainerOverride

        [Browsable(false)]
        [XmlIgnore()]
        public Container ContainerOverride
        {
            get
            {
                return this.containerOverride;
            }
            set
            {
                // Unlike the persisted properties, there is no equality check and Modified is not
                // raised.
                if (this.OnBeforeItemModified())
                {
                    this.containerOverride = value;
                }
            }
        }
        #endregion

        #region ContainerResolved

        [Browsable(false)]
        [XmlIgnore()]
        public Container ContainerResolved
        {
            get
            {
                // The lookup order is: override, then this item's own reference, then the parent's
                // resolved container.
                if (null != this.ContainerOverride)
                {
                    return this.ContainerOverride;
                }

                // A non-empty reference stops the search even when the lookup fails, so an
                // unresolvable path yields null rather than inheriting from the parent.
                if (0 < this.ReferencePath.Length)
                {
                    // It "acceses" the property as defined above
                    return this.Container;
                }

                // With no override and an empty ReferencePath, Container returns null here, so in
                // practice the parent chain decides.
                Container container = this.Container;

                PackBase parent = this.Parent as PackBase;
                if (null == container && null != parent)
                {
                    container = parent.ContainerResolved;
                }

                return container;
            }
        }
        #endregion

        #region ContainerResolvedName

        [Category("Container")]
        [Description("Indicates the path to the Container that will be used during execution.")]
        [DisplayName("Container (Resolved)")]
        [XmlIgnore()]
        public string ContainerResolvedName
        {
            get
            {
                if (null != this.ContainerResolved)
                {
                    // Shows the container's path relative to its own Package, or "None" when
                    // nothing resolves.
                    return this.ContainerResolved.RelativePath;
                }

                return "None";
            }
        }

        #endregion

        #region Description

        [Description("Holds a user configurable description string.")]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (value != this.description)
                {
                    // The DescriptionChanged event fires before Modified is raised.
                    if (this.OnBeforeItemModified())
                    {
                        this.description = value;
                        this.OnDescriptionChanged();
                        this.Modified = true;
                    }
                }
            }
        }
        #endregion

        #region Package

        [Browsable(false)]
        [XmlIgnore()]
        public Package Package
        {
            get
            {
                // A Package is its own Package, so the Modified and Wrapped checks elsewhere also
                // work on the root.
                if (this is Package)
                {
                    return this as Package;
                }

                return this.FindAncestor(typeof(Package)) as Package;
            }
        }
        #endregion

        #region ReferencePath

        [Category("Container")]
        [Description("Indicates the path to the Container that is referenced by this item.")]
        [DisplayName("Container (Referenced)")]
        [ReadOnly(true)]
        public string ReferencePath
        {
            get
            {
                return this.referencePath;
            }
            set
            {
                // Read-only in the grid; edits normally arrive through the Container setter, which
                // stores a relative path here.
                if (value != this.referencePath)
                {
                    if (this.OnBeforeItemModified())
                    {
                        this.referencePath = value;
                        this.Modified = true;
                    }
                }
            }
        }

        #endregion

        #region SaveResultsContainer

        [Category("Save Script Results")]
        [Description("Indicates the Container where the results will be saved.")]
        [DisplayName("Save Results Container")]
        [TypeConverter(typeof(PeltaVik.Packages.ComponentModel.PackBaseContainerConverter))]
        [XmlIgnore()]
        public PeltaVik.Containers.Container SaveResultsContainer
        {
            get
            {
                // Unlike Container, there is no runtime override for results; only the stored path
                // is looked up.
                if (0 < this.SaveResultsReferencePath.Length)
                {
                    Environment environment = this.EnvironmentResolved;

                    if (null != environment)
                    {
                        return environment.GetItem(this.SaveResultsReferencePath)
                            as Container;
                    }
                }

                return null;
            }
            // Like the Container setter, it clears the old path first and stores a path relative
            // to EnvironmentResolved only when both a value and an environment exist.
            set
            {
                if (this.OnBeforeItemModified())
                {
                    this.ResetSaveResultsReferencePath();

                    if (null != value)
                    {
                        Environment environment = this.EnvironmentResolved;

                        if (null != environment)
                        {
                            this.SaveResultsReferencePath = ObjectBase.GetRelativePath(value, environment);
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore()]
        public PeltaVik.Containers.Container SaveResultsContainerResolved
        {
            get
            {
                // A non-empty path is final even when its lookup fails; only an empty path
                // inherits from the parent.
                if (0 < this.SaveResultsReferencePath.Length)
                {
                    // It "acceses" the property as defined above
                    return this.SaveResultsContainer;
                }

                // With an empty path, SaveResultsContainer returns null, so the parent chain
                // supplies the result.
                Container container = this.SaveResultsContainer;

                PackBase parent = this.Parent as PackBase;
                if (null == container && null != parent)
                {
                    container = parent.SaveResultsContainerResolved;
                }

                return container;
            }
        }

        [Category("Save Script Results")]
        [Description("Indicates the path to the Container where the results will be saved after execution.")]
        [DisplayName("Save Results Container (Resolved)")]
        [XmlIgnore()]
        public string SaveResultsContainerResolvedName
        {
            get
            {
                if (null != this.SaveResultsContainerResolved)
                {
                    return this.SaveResultsContainerResolved.RelativePath;
                }

                return "None";
            }
        }
        #endregion

        #region SaveResultsReferencePath

        [Category("Save Script Results")]
        [Description("Indicates the path to the Container where the results will be saved.")]
        [DisplayName("Save Results Container (Referenced)")]
        [ReadOnly(true)]
        public string SaveResultsReferencePath
        {
            get
            {
                return this.saveResultsReferencePath;
            }
            set
            {
                if (value != this.saveResultsReferencePath)
                {
                    if (this.OnBeforeItemModified())
                    {
                        this.saveResultsReferencePath = value;
                        this.Modified = true;
                    }
                }
            }
        }

        #endregion

        #region WrappedResolved

        [Browsable(false)]
        public bool WrappedResolved
        {
            get
            {
                // With no Package the item counts as wrapped, which makes FolderName show "See
                // Package".
                Package package = this.Package;

                return null == package || package.Wrapped;
            }
        }
        #endregion

        #region AutoNumberItemsResolved

        [Browsable(false)]
        protected bool AutoNumberItemsResolved
        {
            get
            {
                // With no Package, numbering counts as enabled; this is what DisplayName checks on
                // the parent.
                Package package = this.Package;

                return null == package || package.AutoNumberItems;
            }
        }

        #endregion

        #region AggregationTypeOverride

        [Browsable(false)]
        [XmlIgnore()]
        public AggregationType? AggregationTypeOverride
        {
            get
            {
                return this.aggregationTypeOverride;
            }
            // Stored without OnBeforeItemModified and without raising Modified, because the value
            // is not persisted.
            set
            {
                this.aggregationTypeOverride = value;
            }
        }
        #endregion

        #region AggregationTypeResolved

        [Browsable(false)]
        [XmlIgnore()]
        public AggregationType AggregationTypeResolved
        {
            get
            {
                // An explicit override wins, then the Package's setting. The default aggregation is
                // used only when there is neither.
                if (this.AggregationTypeOverride.HasValue)
                {
                    // An explicit override wins over the Package setting.
                    return this.AggregationTypeOverride.Value;
                }

                Package package = this.Package;
                if (null != package)
                {
                    return package.AggregationType;
                }

                // With neither an override nor a Package, the enum's zero value is used.
                return default(AggregationType);
            }
        }
        #endregion

        /// <summary>
        /// The field initializers give new instances empty strings for every text setting.
        /// </summary>
        public PackBase()
        {
        }

        #region Constructors

        /// <summary>
        /// Reads back exactly the keys written by GetObjectData; the two runtime-only overrides
        /// stay null after deserialization.
        /// </summary>
        protected PackBase(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            // Values are assigned to fields directly, bypassing the setters, so no veto check, no
            // Modified flag and no dot rewrite happen on load.
            this.description = SerializableHelper.GetString(info,
                "PackBase+description");

            this.referencePath = SerializableHelper.GetString(info,
                "PackBase+referencePath");

            this.saveResultsDefaultTableOwner = SerializableHelper.GetString(info,
                "PackBase+saveResultsDefaultTableOwner");

            this.saveResultsEnabled = SerializableHelper.GetValue<SaveResultsEnabled>(info,
                "PackBase+saveResultsEnabled");

            this.saveResultsImplicitNamesFormat = SerializableHelper.GetValue<SaveResultsImplicitNamesFormat>(info,
                "PackBase+saveResultsImplicitNamesFormat");

            this.saveResultsReferencePath = SerializableHelper.GetString(info,
                "PackBase+saveResultsReferencePath");

            this.saveResultsTableNamesMode = SerializableHelper.GetValue<SaveResultsTableNamesMode>(info,
                "PackBase+saveResultsTableNamesMode");
        }

        #endregion

        #region GetObjectData

        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            // The base writes its state first. The "PackBase+" prefix keeps these keys apart from
            // those of the base and of subclasses.
            base.GetObjectData(info, context);

            info.AddValue(
                "PackBase+description", this.description);

            info.AddValue(
                "PackBase+referencePath", this.referencePath);

            info.AddValue(
                "PackBase+saveResultsDefaultTableOwner", this.saveResultsDefaultTableOwner);

            // Enums are stored as values and read back with GetValue of the matching enum type in
            // the constructor.
            info.AddValue(
                "PackBase+saveResultsEnabled", this.saveResultsEnabled);

            info.AddValue(
                "PackBase+saveResultsImplicitNamesFormat", this.saveResultsImplicitNamesFormat);

            info.AddValue(
                "PackBase+saveResultsReferencePath", this.saveResultsReferencePath);

            info.AddValue(
                "PackBase+saveResultsTableNamesMode", this.saveResultsTableNamesMode);
        }
        #endregion

        #region FindEnvironmentVariables

        public void FindEnvironmentVariables(
            Set<string> foundVars,
            Dictionary<ObjectBase, Set<string>> varToObjectMap)
        {
            // Containers are left out unless the caller uses the overload with includeContainers.
            FindEnvironmentVariables(foundVars, varToObjectMap, false);
        }

        // Returns the variables that are used by this object.
        public virtual void FindEnvironmentVariables(
            Set<string> foundVars,
            Dictionary<ObjectBase, Set<string>> varToObjectMap,
            bool includeContainers)
        {
            // At this level the item adds no variables of its own; it only forwards both
            // collections to each child PackBase so they can fill them in.
            foreach (ObjectBase o in this.Items)
            {
                PackBase p = o as PackBase;

                if (null != p)
                {
                    p.FindEnvironmentVariables(
                        foundVars, varToObjectMap, includeContainers);
                }
            }
        }
        #endregion

        #region Reset (OVERLOADS)

        public void ResetContainer()
        {
            // Clears only the stored reference; ContainerOverride, if set, still applies.
            this.ResetReferencePath();
        }

        /// <summary>
        /// Clears the reference on every descendant but not on this item itself.
        /// </summary>
        public void ResetDescendantsContainer()
        {
            foreach (ObjectBase o in this.Items)
            {
                PackBase p = o as PackBase;

                if (null != p)
                {
                    p.ResetContainer();
                    p.ResetDescendantsContainer();
                }
            }
        }

        public void ResetContainerOverride()
        {
            // Routed through the setter, so OnBeforeItemModified can still block the reset.
            this.ContainerOverride = null;
        }

        public void ResetDescription()
        {
            this.Description = string.Empty;
        }

        public void ResetReferencePath()
        {
            this.ReferencePath = string.Empty;
        }

        public void ResetSaveResultsContainer()
        {
            this.ResetSaveResultsReferencePath();
        }

        public void ResetSaveResultsDefaultTableOwner()
        {
            this.SaveResultsDefaultTableOwner = string.Empty;
        }

        public void ResetSaveResultsEnabled()
        {
            // Default is the value ShouldSerializeSaveResultsEnabled treats as unset, so a reset
            // item persists nothing for it.
            this.SaveResultsEnabled = SaveResultsEnabled.Default;
        }

        public void ResetSaveResultsImplicitNamesFormat()
        {
            this.SaveResultsImplicitNamesFormat = SaveResultsImplicitNamesFormat.Default;
        }

        public void ResetSaveResultsReferencePath()
        {
            this.SaveResultsReferencePath = string.Empty;
        }

        public void ResetSaveResultsTableNamesMode()
        {
            this.SaveResultsTableNamesMode = SaveResultsTableNamesMode.Default;
        }
        #endregion

        #region ShouldSerialize (OVERLOADS)

        public bool ShouldSerializeContainer()
        {
            // Container is derived from ReferencePath, so it is worth persisting only when a
            // reference is stored.
            return this.ShouldSerializeReferencePath();
        }

        public bool ShouldSerializeContainerOverride()
        {
            // The override is runtime-only, so designers never persist it.
            return false;
        }

        public bool ShouldSerializeDescription()
        {
            return this.Description.Length != 0;
        }

        public bool ShouldSerializeReferencePath()
        {
            return !string.IsNullOrEmpty(this.ReferencePath);
        }

        public bool ShouldSerializeSaveResultsContainer()
        {
            // As with Container, this derived property follows its stored path.
            return this.ShouldSerializeSaveResultsReferencePath();
        }

        public bool ShouldSerializeSaveResultsDefaultTableOwner()
        {
            return !string.IsNullOrEmpty(this.SaveResultsDefaultTableOwner);
        }

        public bool ShouldSerializeSaveResultsEnabled()
        {
            // Only a value other than Default is worth persisting, which matches what
            // ResetSaveResultsEnabled restores.
            return SaveResultsEnabled.Default != this.SaveResultsEnabled;
        }

        public bool ShouldSerializeSaveResultsImplicitNamesFormat()
        {
            return SaveResultsImplicitNamesFormat.Default != this.SaveResultsImplicitNamesFormat;
        }

        public bool ShouldSerializeSaveResultsReferencePath()
        {
            return !string.IsNullOrEmpty(this.SaveResultsReferencePath);
        }

        public bool ShouldSerializeSaveResultsTableNamesMode()
        {
            return SaveResultsTableNamesMode.Default != this.SaveResultsTableNamesMode;
        }
        #endregion
    }
}
