using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.Diagnostics;

namespace PeltaVik.Packages
{
    /// <summary>
    /// Identifies a logical grouping of items under a <see cref="Package"/>.
    /// </summary>
    [Serializable]
    [Description("Folder")]
    [XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    public class PackableFolder : PackBase
    {
        /// <summary>
        /// A folder may contain folders, scripts and packages, so packages can nest inside folders.
        /// </summary>
        private static readonly Type[] validChildTypes = new Type[] { typeof(PackableFolder), typeof(PackableSqlScript), typeof(Package) };
        /// <summary>
        /// The counts are not serialized; -1 means "not yet computed", so a deserialized folder
        /// recalculates on first read.
        /// </summary>
        [NonSerialized]
        private int folderCount = -1;
        [NonSerialized]
        private int scriptCount = -1;
        private bool @async = false;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PackableFolder class.
        /// </summary>
        public PackableFolder() : base()
        { }

        protected PackableFolder(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        #endregion

        #region Public Properties

        /// <overloads>
        /// Indicates the name used when displaying the object
        /// </overloads>
        /// <summary>
        /// Indicates the name used when displaying the object. Read-only.
        /// </summary>
        [ReadOnly(true)]
        [Description("Indicates the name used when displaying the object.")]
        [MergableProperty(false)]
        [ParenthesizePropertyName(true)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <overloads>
        /// Indiciates the number of folders under this item
        /// </overloads>
        /// <summary>
        /// Indiciates the number of folders under this item.  Read only.
        /// </summary>
        [Category("Summary")]
        [Description("Indiciates the number of folders under this item.")]
        [DisplayName("Folder Count")]
        [XmlIgnore]
        public virtual int FolderCount
        {
            get
            {
                // The count is computed lazily and cached until an item is added or removed.
                if (-1 == folderCount)
                {
                    UpdateSummaryCounts();
                }

                return folderCount;
            }
        }

        /// <overloads>
        /// Indiciates the number of scripts under this item.
        /// </overloads>
        /// <summary>
        /// Indiciates the number of scripts under this item.  Read only.
        /// </summary>
        [Category("Summary")]
        [Description("Indiciates the number of scripts under this item.")]
        [DisplayName("Script Count")]
        [XmlIgnore]
        public virtual int ScriptCount
        {
            get
            {
                if (-1 == scriptCount)
                {
                    UpdateSummaryCounts();
                }

                return scriptCount;
            }
        }

        /// <overloads>
        /// Indicates whether or not scripts are executed asynchronously
        /// </overloads>
        /// <summary>
        /// If set to true then all scripts from the folder (package) and all its descendants are executed asynchronously.
        /// </summary>
        [Description("If set to true then all scripts from the folder (package) and all its descendants are executed asynchronously.")]
        [DisplayName("Run Scripts Asynchronously")]
        public bool Async
        {
            get
            {
                return @async;
            }
            set
            {
                // The change is applied only if the value actually differs and
                // OnBeforeItemModified allows it; a refused change leaves Async and Modified
                // untouched.
                if (value != @async && OnBeforeItemModified())
                {
                    @async = value;
                    this.Modified = true;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Serializes when the base has something to write or Async is true; false is the default
        /// and is omitted.
        /// </summary>
        public override bool ShouldSerialize()
        {
            return base.ShouldSerialize() || ShouldSerializeAsync();
        }

        public override void Reset()
        {
            base.Reset();
            ResetAsync();
        }

        /// <overloads>
        /// Compares the current instance to a specified object.
        /// </overloads>
        /// <summary>
        /// Compares the current instance to a specified object.
        /// </summary>
        /// <param name="obj">The object to be compared.</param>
        /// <returns>true if this instance is the same object as <b>value</b>; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A cast failure or any other exception is treated as inequality rather than thrown.
            try
            {
                // Async is compared only after the base comparison succeeds, which is what makes
                // the cast below expected to hold.
                if (base.Equals(obj))
                {
                    PackableFolder target = (PackableFolder)obj;

                    if (this.Async == target.Async)
                    {
                        return true;
                    }
                }

            }
            catch (Exception)
            { }

            return false;
        }

        /// <overloads>
        /// Initializes the current object using the specified source
        /// </overloads>
        /// <summary>
        /// Initializes the current object using the specified source...deep and preserveKeys.
        /// </summary>
        /// <param name="source">The initial value of the object to use.</param>
        /// <param name="deep">Whether or not to perform a deep copy.</param>
        /// <param name="preserveKeys">Whether or not the primary key for the specified object should be used.</param>
        public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
        {
            // The base copy runs first; Async is then set with Initializing on so the copy does
            // not mark this object as modified.
            base.InitializeFrom(source, deep, preserveKeys);

            try
            {
                // Set Initializing = true so we don't mark the object as dirty
                base.Initializing = true;

                PackableFolder target = (PackableFolder)source;
                this.Async = target.Async;
            }
            finally
            {
                // Initializing is cleared in finally so a failed cast cannot leave the object
                // stuck in initializing mode.
                base.Initializing = false;
            }
        }

        public override string GetNameFormat()
        {
            return "New Folder {0}";
        }

        public override Type[] GetValidChildTypes()
        {
            return PackableFolder.validChildTypes;
        }

        /// <summary>
        /// Saves the <see cref="Package"/> referenced by this object
        /// </summary>
        public override void Save()
        {
            // A folder has no file of its own; saving always goes through the owning package. With
            // no package nothing is saved.
            Package package = this.Package;

            if (null != package)
            {
                // For a package that is not wrapped, each folder maps to a directory on disk,
                // which is created before the package writes its scripts.
                if (!package.Wrapped)
                {
                    string path = this.FullPath;

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }

                package.Save();
            }
        }

        /// <summary>
        /// Called when an <see cref="ObjectBase"/> is added to the collection.
        /// </summary>
        /// <param name="e"><see cref="ItemAffectedEventArgs"/> containing event data.</param>
        protected override void OnItemAdded(ItemAffectedEventArgs e)
        {
            base.OnItemAdded(e);
            // Both cached counts are invalidated because either kind of child may have been added.
            ResetFolderCount();
            ResetScriptCount();
        }

        /// <summary>
        /// Called after an <see cref="ObjectBase"/> is removed from the collection.
        /// </summary>
        /// <param name="e"><see cref="ItemAffectedEventArgs"/> containing event data.</param>
        protected override void OnItemRemoved(ItemAffectedEventArgs e)
        {
            base.OnItemRemoved(e);
            ResetFolderCount();
            ResetScriptCount();
        }

        public bool ShouldSerializeAsync()
        {
            return this.Async;
        }

        public void ResetAsync()
        {
            this.Async = false;
        }

        /// <summary>
        /// Walks the tree depth first and returns scripts in item order. Nested packages are not
        /// searched, and the result is empty, never null, when nothing is found.
        /// </summary>
        public List<PackableSqlScript> FindScriptsWithInvalidSystemVariables()
        {
            List<PackableSqlScript> results = new List<PackableSqlScript>();

            foreach (ObjectBase item in this.Items)
            {
                if (item is PackableSqlScript)
                {
                    PackableSqlScript script = item as PackableSqlScript;

                    if (script.ContainsInvalidSystemVariables())
                    {
                        results.Add(script);
                    }
                }
                else if (item is PackableFolder)
                {
                    PackableFolder folder = item as PackableFolder;
                    List<PackableSqlScript> scripts = folder.FindScriptsWithInvalidSystemVariables();

                    if (null != scripts && scripts.Count > 0)
                    {
                        results.AddRange(scripts);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Removes the cached folder count so that next time its needed it will be recalcuated.
        /// </summary>
        public void ResetFolderCount()
        {
            folderCount = -1;
        }

        /// <summary>
        /// Removes the cached script count so that next time its needed it will be recalcuated.
        /// </summary>
        public void ResetScriptCount()
        {
            scriptCount = -1;
        }

        /// <summary>
        /// Key routine in determining what scripts should be run and what scripts should be skipped.
        /// </summary>
        public void UpdateExecutionSkipType()
        {
            // Recurses through nested folders; items that are neither a folder nor a script, such
            // as packages, are skipped by the null-conditional call.
            foreach (ObjectBase item in this.Items)
            {
                if (item is PackableFolder)
                {
                    (item as PackableFolder).UpdateExecutionSkipType();
                }
                else
                {
                    (item as PackableSqlScript)?.UpdateExecutionSkipType();
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Counts only direct children, not descendants. Example: a folder holding two folders
        /// (each with three scripts) and one script gives FolderCount 2 and ScriptCount 1.
        /// </summary>
        private void UpdateSummaryCounts()
        {
            // Both counts are reset together, so a read of either one fills both caches.
            folderCount = 0;
            scriptCount = 0;

            foreach (ObjectBase item in this.Items)
            {
                if (item is PackableFolder)
                {
                    ++folderCount;
                }
                else if (item is PackableSqlScript)
                {
                    ++scriptCount;
                }
            }
        }

        #endregion Private Methods
    }
}
