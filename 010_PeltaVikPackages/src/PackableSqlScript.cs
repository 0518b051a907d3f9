/*
 * Represents one SQL script inside a package, holding both its text and the settings that control
 * how its result tables are bulk-copied into a database. The text lives either in its own .sql
 * file, read by Load and written by Save, or, when the item is wrapped, inside the package's own
 * serialized form. That is why Text, Load, Save, FileName and ShouldSerializeText all branch on
 * WrappedResolved. Most editable setters ignore an unchanged value, ask OnBeforeItemModified for
 * permission, store the value (clamped or mapped for the size settings) and then set Modified.
 * GetObjectData writes each field under the key the serialization constructor reads back, and each
 * saved setting has a Reset method and a ShouldSerialize test that agree on one default.
 */
namespace PeltaVik.Packages
{
#region Using directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Microsoft.Win32;
using PeltaVik;
using PeltaVik.ComponentModel;
using PeltaVik.ComponentModel.Design;
using PeltaVik.ComponentModel.SqlClient;
using PeltaVik.Containers;
using PeltaVik.Containers.Variables;
using PeltaVik.Data.SqlClient;
using PeltaVik.Design;
using PeltaVik.IO;
using PeltaVik.Scheduling;
using SqlBulkCopyColumnMappingCollection = System.Data.SqlClient.SqlBulkCopyColumnMappingCollection;

#endregion

    /// <summary>
    /// The designer editor and converter attributes make the script editable in a property grid.
    /// The empty validChildTypes array means it never holds child items.
    /// </summary>
    [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [Description("Script")]
    [Serializable]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers")]
    public class PackableSqlScript
    :
        PackBase
    {
        // Constructors

        public PackableSqlScript()
        {
            // The collection is created here and its change events are hooked, so edits inside it
            // feed this script's modification tracking. The serialization path does the same
            // hookup later, in OnDeserialization.
            this.saveResultsExplicitTableNames = new ExplicitTableNameCollection();
            this.saveResultsExplicitTableNames.PropertyChanged += this.saveResultsExplicitTableNames_PropertyChanged;
            this.saveResultsExplicitTableNames.PropertyChanging += this.saveResultsExplicitTableNames_PropertyChanging;
        }

        // Instance Methods

        protected PackableSqlScript(
            SerializationInfo info,
            StreamingContext context
            )
        :
            base(info, context)
        {
            // Each key read here must equal the key GetObjectData writes for the same field. With
            // a mismatched key the written value would not be found. Field initializers have
            // already run before these reads, and each read overwrites its field.
            this.includeTablesInResults = SerializableHelper.GetBoolean(info, "PackableSqlScript+includeTablesInResults");
            this.saveResultsBulkCopyBatchSize = SerializableHelper.GetInt32(info, "PackableSqlScript+saveResultsBulkCopyBatchSize");
            this.saveResultsBulkCopyCheckContraints = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsBulkCopyCheckContraints");
            this.saveResultsBulkCopyFireTriggers = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsBulkCopyFireTriggers");
            this.saveResultsBulkCopyKeepIdentity = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsBulkCopyKeepIdentity");
            this.saveResultsBulkCopyKeepNulls = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsBulkCopyKeepNulls");
            this.saveResultsBulkCopyTableLock = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsBulkCopyTableLock");
            // The collation is stored as its name string and passes through the
            // SaveResultsCollationText setter, which turns an empty name into an empty
            // SqlCollation. That setter compares against saveResultsCollation.Name, so it depends
            // on the field initializer having already made the field non-null.
            this.SaveResultsCollationText = SerializableHelper.GetString(info, "PackableSqlScript+saveResultsCollation");
            this.saveResultsExcludeContainerColumns = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsExcludeContainerColumns");
            // Assigned to the field directly, so no change handlers are attached here.
            // OnDeserialization attaches them once the object graph is complete.
            this.saveResultsExplicitTableNames = SerializableHelper.GetValue<ExplicitTableNameCollection>(info, "PackableSqlScript+saveResultsExplicitTableNames");
            this.saveResultsNvarcharSizeMaximum = SerializableHelper.GetInt32(info, "PackableSqlScript+saveResultsNvarcharSizeMaximum");
            this.saveResultsNvarcharSizeMinimum = SerializableHelper.GetInt32(info, "PackableSqlScript+saveResultsNvarcharSizeMinimum");
            this.saveResultsPreSaveAction = SerializableHelper.GetValue<SaveResultsPreSaveAction>(info, "PackableSqlScript+saveResultsPreSaveAction");
            this.saveResultsSaveOnCancelEnabled = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsSaveOnCancelEnabled");
            this.saveResultsSaveOnErrorEnabled = SerializableHelper.GetBoolean(info, "PackableSqlScript+saveResultsSaveOnErrorEnabled");
            this.saveResultsVarbinarySizeMaximum = SerializableHelper.GetInt32(info, "PackableSqlScript+saveResultsVarbinarySizeMaximum");
            this.saveResultsVarbinarySizeMinimum = SerializableHelper.GetInt32(info, "PackableSqlScript+saveResultsVarbinarySizeMinimum");
            this.text = SerializableHelper.GetString(info, "PackableSqlScript+text");

            // Ensures a non-null collection, so OnDeserialization can attach handlers and later
            // reads of Count do not meet null.
            if (saveResultsExplicitTableNames == null) this.saveResultsExplicitTableNames = 
                    new ExplicitTableNameCollection();

            // A freshly deserialized script is flagged as changed. The flag is runtime-only and is
            // not among the serialized values.
            this.changed = true;
        }

        /// <summary>
        /// Adds the environment variable names this script uses to foundVars and records them
        /// against this script in varToObjectMap. A script whose ExecutionSkipType is anything but
        /// DoNotSkip contributes nothing. When includeContainers is true, the resolved run
        /// container and, if result saving is enabled, the resolved save-results container add
        /// their own variables to the same two collections.
        /// </summary>
        public override void FindEnvironmentVariables(PeltaVik.Collections.Generic.Set<string> foundVars, Dictionary<ObjectBase, PeltaVik.Collections.Generic.Set<string>> varToObjectMap, bool includeContainers)
        {
            if (ExecutionSkipType.DoNotSkip == this.ExecutionSkipType)
            {
                PeltaVik.Collections.Generic.Set<string> foundVarsInText =
                    EnvironmentVariable.FindVariables(this.Text);
                if (null != foundVarsInText && 0 != foundVarsInText.Count)
                {
                    foundVars.AddMany(foundVarsInText);
                    // Overwrites any earlier entry for this script rather than merging with it. An
                    // empty or null scan result leaves both collections untouched.
                    varToObjectMap[this] = foundVarsInText;
                }

                if (includeContainers)
                {
                    PeltaVik.Containers.Container container = ContainerResolved;
                    if (null != container) container.FindEnvironmentVariables(foundVars, varToObjectMap);
                
                    // The save-results container is searched only when results are actually saved;
                    // otherwise its variables are ignored.
                    if (this.SaveResultsEnabledResolved)
                    {
                        container = this.SaveResultsContainerResolved;
                        if (null != container) container.FindEnvironmentVariables(foundVars, varToObjectMap);
                    }
                }
            }
        }

        public override string GetFullPathBase()
        {
            // A script has no full path base of its own, so any caller asking for one gets
            // NotSupportedException.
            throw new NotSupportedException("PackableSqlScript cannot be used to determine the full path of an item.");
        }

        public override string GetNameFormat()
        {
            // Composite format with a single placeholder for default names of new scripts. For
            // example, substituting 3 gives "New Script 3".
            return "New Script {0}";
        }

        public override Type[] GetValidChildTypes()
        {
            // Returns the shared empty array, so no child item type is accepted under a script.
            return PackableSqlScript.validChildTypes;
        }

        public override void InitializeFrom(
            ObjectBase source,
            bool deep,
            bool preserveKeys
            )
        {
            // Base state is copied first. The script settings follow with Initializing set to
            // true, and the finally block clears that flag even when the cast or a setter throws.
            base.InitializeFrom(source, deep, preserveKeys);

            this.Initializing = true;
            try
            {
                // The cast throws InvalidCastException when source is not a PackableSqlScript.
                // This happens before any script setting is copied, and the finally block still
                // runs.
                PackableSqlScript other = (PackableSqlScript)source;

                this.Text = other.Text;
                // Changed and ModifiedOverride are copied after Text because the Text setter
                // forces ModifiedOverride to true. Copying them afterwards restores the source's
                // flags; swapping the order would leave ModifiedOverride always true.
                this.Changed = other.Changed;
                this.ModifiedOverride = other.ModifiedOverride;
                this.IncludeTablesInResults = other.IncludeTablesInResults;
                this.SaveResultsBulkCopyBatchSize = other.SaveResultsBulkCopyBatchSize;
                this.SaveResultsBulkCopyCheckContraints = other.SaveResultsBulkCopyCheckContraints;
                this.SaveResultsBulkCopyFireTriggers = other.SaveResultsBulkCopyFireTriggers;
                this.SaveResultsBulkCopyKeepIdentity = other.SaveResultsBulkCopyKeepIdentity;
                this.SaveResultsBulkCopyKeepNulls = other.SaveResultsBulkCopyKeepNulls;
                this.SaveResultsBulkCopyTableLock = other.SaveResultsBulkCopyTableLock;
                this.SaveResultsCollationText = other.SaveResultsCollationText;
                this.SaveResultsExcludeContainerColumns = other.SaveResultsExcludeContainerColumns;
                // The collection is cloned rather than shared, so an edit to one script's table
                // names raises change events only on that script. A null source collection becomes
                // an empty one.
                this.SaveResultsExplicitTableNames = other.SaveResultsExplicitTableNames != null ? other.SaveResultsExplicitTableNames.Clone() : 
                    new ExplicitTableNameCollection();
                this.SaveResultsNvarcharSizeMaximum = other.SaveResultsNvarcharSizeMaximum;
                this.SaveResultsNvarcharSizeMinimum = other.SaveResultsNvarcharSizeMinimum;
                this.SaveResultsPreSaveAction = other.SaveResultsPreSaveAction;
                this.SaveResultsSaveOnCancelEnabled = other.SaveResultsSaveOnCancelEnabled;
                this.SaveResultsSaveOnErrorEnabled = other.SaveResultsSaveOnErrorEnabled;
                this.SaveResultsVarbinarySizeMaximum = other.SaveResultsVarbinarySizeMaximum;
                this.SaveResultsVarbinarySizeMinimum = other.SaveResultsVarbinarySizeMinimum;
            }
            finally { this.Initializing = false; }
        }

        public override void Load(
            bool loadDescendants
            )
        {
            // The base loads its own state first. For a wrapped script the text already arrived
            // with the package, so no file is read.
            base.Load(loadDescendants);

            if (this.WrappedResolved) return;

            try
            {
                string fullPath = FullPath;
                // An empty path or a missing file leaves the current text as it is.
                // UpdateExecutionSkipType reports a missing file separately as SkipFileMissing.
                if (0 != fullPath.Length &&
                    File.Exists(fullPath))
                {
                    // TextNotModified2 writes the field directly. Loading from disk therefore
                    // neither asks OnBeforeItemModified nor sets Modified or ModifiedOverride.
                    this.TextNotModified2 = EncodedFile.ReadText(fullPath);
                }
            }
            catch (Exception)
            {
                // A failed read clears the text so the previous contents do not survive it. The
                // original exception is then rethrown to the caller.
                this.TextNotModified2 = string.Empty;
                throw;
            }
        }

        public override void Reset()
        {
            // Resets base state, then every script setting to the same default its ShouldSerialize
            // method tests against. For an empty text, ShouldSerialize then reports only what
            // base.ShouldSerialize reports.
            base.Reset();

            this.ResetIncludeTablesInResults();
            this.ResetSaveResultsBulkCopyBatchSize();
            this.ResetSaveResultsBulkCopyCheckContraints();
            this.ResetSaveResultsBulkCopyFireTriggers();
            this.ResetSaveResultsBulkCopyKeepIdentity();
            this.ResetSaveResultsBulkCopyKeepNulls();
            this.ResetSaveResultsBulkCopyTableLock();
            this.ResetSaveResultsCollation();
            this.ResetSaveResultsExcludeContainerColumns();
            this.ResetSaveResultsExplicitTableNames();
            this.ResetSaveResultsNvarcharSizeMaximum();
            this.ResetSaveResultsNvarcharSizeMinimum();
            this.ResetSaveResultsPreSaveAction();
            this.ResetSaveResultsSaveOnCancelEnabled();
            this.ResetSaveResultsSaveOnErrorEnabled();
            this.ResetSaveResultsVarbinarySizeMaximum();
            this.ResetSaveResultsVarbinarySizeMinimum();
            this.ResetText();
        }

        public override bool ShouldSerialize()
        {
            // True when base state or any script setting differs from its default. Each term
            // mirrors one Reset method: a batch size of 0 or an NVARCHAR threshold of 4000 makes
            // that term false, while a batch size of 500 makes the whole result true.
            return
                base.ShouldSerialize() ||
                this.ShouldSerializeIncludeTablesInResults() ||
                this.ShouldSerializeSaveResultsBulkCopyBatchSize() ||
                this.ShouldSerializeSaveResultsBulkCopyCheckContraints() ||
                this.ShouldSerializeSaveResultsBulkCopyFireTriggers() ||
                this.ShouldSerializeSaveResultsBulkCopyKeepIdentity() ||
                this.ShouldSerializeSaveResultsBulkCopyKeepNulls() ||
                this.ShouldSerializeSaveResultsBulkCopyTableLock() ||
                this.ShouldSerializeSaveResultsCollation() ||
                this.ShouldSerializeSaveResultsExcludeContainerColumns() ||
                this.ShouldSerializeSaveResultsExplicitTableNames() ||
                this.ShouldSerializeSaveResultsNvarcharSizeMaximum() ||
                this.ShouldSerializeSaveResultsNvarcharSizeMinimum() ||
                this.ShouldSerializeSaveResultsPreSaveAction() ||
                this.ShouldSerializeSaveResultsSaveOnCancelEnabled() ||
                this.ShouldSerializeSaveResultsSaveOnErrorEnabled() ||
                this.ShouldSerializeSaveResultsVarbinarySizeMaximum() ||
                this.ShouldSerializeSaveResultsVarbinarySizeMinimum() ||
                this.ShouldSerializeText();
        }

        public override void OnDeserialization(Object sender)
        {
            // Handlers are attached here rather than in the serialization constructor. That
            // constructor has already replaced a missing collection with an empty one, so this
            // hookup has a collection to attach to.
            base.OnDeserialization(sender);

            this.saveResultsExplicitTableNames.PropertyChanged += this.saveResultsExplicitTableNames_PropertyChanged;
            this.saveResultsExplicitTableNames.PropertyChanging += this.saveResultsExplicitTableNames_PropertyChanging;
        }

        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context
            )
        {
            // Writes exactly the keys the serialization constructor reads. A new field must be
            // added in both places under the same key.
            base.GetObjectData(info, context);

            info.AddValue("PackableSqlScript+includeTablesInResults", this.includeTablesInResults);
            info.AddValue("PackableSqlScript+saveResultsBulkCopyBatchSize", this.saveResultsBulkCopyBatchSize);
            info.AddValue("PackableSqlScript+saveResultsBulkCopyCheckContraints", this.saveResultsBulkCopyCheckContraints);
            info.AddValue("PackableSqlScript+saveResultsBulkCopyFireTriggers", this.saveResultsBulkCopyFireTriggers);
            info.AddValue("PackableSqlScript+saveResultsBulkCopyKeepIdentity", this.saveResultsBulkCopyKeepIdentity);
            info.AddValue("PackableSqlScript+saveResultsBulkCopyKeepNulls", this.saveResultsBulkCopyKeepNulls);
            info.AddValue("PackableSqlScript+saveResultsBulkCopyTableLock", this.saveResultsBulkCopyTableLock);
            // The collation is written as its name, through SaveResultsCollationText, and is an
            // empty string when no collation is set. It is not written as a SqlCollation object.
            info.AddValue("PackableSqlScript+saveResultsCollation", this.SaveResultsCollationText);
            info.AddValue("PackableSqlScript+saveResultsExcludeContainerColumns", this.saveResultsExcludeContainerColumns);
            // The collection goes under its own key and is read back with GetValue in the
            // serialization constructor.
            info.AddValue("PackableSqlScript+saveResultsExplicitTableNames", this.saveResultsExplicitTableNames);
            info.AddValue("PackableSqlScript+saveResultsNvarcharSizeMaximum", this.saveResultsNvarcharSizeMaximum);
            info.AddValue("PackableSqlScript+saveResultsNvarcharSizeMinimum", this.saveResultsNvarcharSizeMinimum);
            info.AddValue("PackableSqlScript+saveResultsPreSaveAction", this.saveResultsPreSaveAction);
            info.AddValue("PackableSqlScript+saveResultsSaveOnCancelEnabled", this.saveResultsSaveOnCancelEnabled);
            info.AddValue("PackableSqlScript+saveResultsSaveOnErrorEnabled", this.saveResultsSaveOnErrorEnabled);
            info.AddValue("PackableSqlScript+saveResultsVarbinarySizeMaximum", this.saveResultsVarbinarySizeMaximum);
            info.AddValue("PackableSqlScript+saveResultsVarbinarySizeMinimum", this.saveResultsVarbinarySizeMinimum);
            info.AddValue("PackableSqlScript+text", this.text);
        }

        protected override bool ShouldHideProperty(
            PropertyDescriptor pd
            )
        {
            // When result saving is off, every save-results setting is hidden from the grid,
            // whatever the naming mode. The lookup ignores case under the current culture.
            if (!this.SaveResultsEnabledResolved &&
                PackableSqlScript.SaveResultsHidableProperties.ContainsKey(pd.Name))
            {
                return true;
            }

            // With saving enabled, only the naming settings of the unused mode are hidden.
            // Implicit hides the explicit table name list, Explicit hides the implicit name format
            // properties, and any other mode hides neither.
            SaveResultsTableNamesMode mode = this.SaveResultsTableNamesModeResolved;
            switch (mode)
            {
                case SaveResultsTableNamesMode.Implicit:
                    if (PackableSqlScript.SaveResultsHidableExplicitProperties.ContainsKey(pd.Name)) return true;
                    break;
                case SaveResultsTableNamesMode.Explicit:
                    if (PackableSqlScript.SaveResultsHidableImplicitProperties.ContainsKey(pd.Name)) return true;
                    break;
            }

            // A property not hidden by the rules above falls through to the base class's own
            // hiding rules.
            return base.ShouldHideProperty(pd);
        }

        /// <summary>
        /// Writes the script text to its .sql file, saving the package first when needed. When the
        /// package is wrapped, the text is part of the package, so no separate file is written.
        /// Passing skipPackageSave as true leaves the package unsaved.
        /// </summary>
        public virtual void Save(bool skipPackageSave)
        {
            // Without a package there is nothing to save first, and the text is written to its own
            // file.
            bool sameDirectory = true;
            Package package = this.Package;
            if (null != package)
            {
                sameDirectory = !package.Wrapped;
                if (!skipPackageSave)
                {
                    // A wrapped package is saved whenever skipPackageSave is false, since the
                    // script text is stored in it. An unwrapped package is saved only when it has
                    // unsaved changes.
                    if (package.Wrapped ||
                        package.Modified)
                    {
                        package.Save();
                    }
                }
            }

            if (sameDirectory)
            {
                string fullPath = FullPath;
                // Creates the target directory when it is missing, so WriteText does not fail
                // because the folder does not yet exist.
                string directory = System.IO.Path.GetDirectoryName(fullPath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                EncodedFile.WriteText(fullPath, this.Text);
            }
        }

        public override void Save()
        {
            // The parameterless overload never skips the package save, so a wrapped or modified
            // package is saved before the file is written.
            Save(false);
        }

        public bool ContainsInvalidSystemVariables()
        {
            // Any name that FindVariables returns for this text with the flag set counts as
            // invalid. A null or empty result means none were found.
            PeltaVik.Collections.Generic.Set<string> systemVariables = PeltaVik.Containers.Variables.SystemVariable.FindVariables(this.Text, true);
            return null != systemVariables && 0 != systemVariables.Count;
        }

        public void ResetIncludeTablesInResults()
        {
            // Each default here must match its field initializer and the test in its
            // ShouldSerialize method. IncludeTablesInResults defaults to true, so only false is
            // ever serialized.
            this.IncludeTablesInResults = true;
        }

        public void ResetSaveResultsBulkCopyBatchSize()
        {
            // A batch size of 0 is the default. The setter also maps any negative value to 0.
            this.SaveResultsBulkCopyBatchSize = 0;
        }

        public void ResetSaveResultsBulkCopyCheckContraints()
        {
            this.SaveResultsBulkCopyCheckContraints = false;
        }

        public void ResetSaveResultsBulkCopyFireTriggers()
        {
            this.SaveResultsBulkCopyFireTriggers = false;
        }

        public void ResetSaveResultsBulkCopyKeepIdentity()
        {
            this.SaveResultsBulkCopyKeepIdentity = false;
        }

        public void ResetSaveResultsBulkCopyKeepNulls()
        {
            this.SaveResultsBulkCopyKeepNulls = false;
        }

        public void ResetSaveResultsBulkCopyTableLock()
        {
            this.SaveResultsBulkCopyTableLock = false;
        }

        public void ResetSaveResultsCollation()
        {
            // The default is an empty SqlCollation, not null. ShouldSerializeSaveResultsCollation
            // treats an empty collation as unset.
            this.SaveResultsCollation = new SqlCollation();
        }

        public void ResetSaveResultsCollationText()
        {
            // The text and object forms of the collation share one backing field, so resetting
            // either one resets both.
            this.ResetSaveResultsCollation();
        }

        public void ResetSaveResultsExcludeContainerColumns()
        {
            this.SaveResultsExcludeContainerColumns = true;
        }

        public void ResetSaveResultsExplicitTableNames()
        {
            // Assigned through the setter, so handlers move from the old collection to the new
            // empty one.
            this.SaveResultsExplicitTableNames = new ExplicitTableNameCollection();
        }

        public void ResetSaveResultsNvarcharSizeMaximum()
        {
            // 4000 is also the largest value the NVARCHAR threshold setter stores.
            this.SaveResultsNvarcharSizeMaximum = 4000;
        }

        public void ResetSaveResultsNvarcharSizeMinimum()
        {
            // 128 lies inside the 1 to 4000 range that the minimum setter keeps unchanged.
            this.SaveResultsNvarcharSizeMinimum = 128;
        }

        public void ResetSaveResultsNvarcharSizeMinimumDisplay()
        {
            // The display property is a string view of the same int field, so it shares that
            // field's reset.
            this.ResetSaveResultsNvarcharSizeMinimum();
        }

        public void ResetSaveResultsPreSaveAction()
        {
            this.SaveResultsPreSaveAction = SaveResultsPreSaveAction.None;
        }

        public void ResetSaveResultsSaveOnCancelEnabled()
        {
            this.SaveResultsSaveOnCancelEnabled = true;
        }

        public void ResetSaveResultsSaveOnErrorEnabled()
        {
            this.SaveResultsSaveOnErrorEnabled = true;
        }

        public void ResetSaveResultsVarbinarySizeMaximum()
        {
            // 8000 is also the largest value the VARBINARY threshold setter stores.
            this.SaveResultsVarbinarySizeMaximum = 8000;
        }

        public void ResetSaveResultsVarbinarySizeMinimum()
        {
            this.SaveResultsVarbinarySizeMinimum = 128;
        }

        public void ResetSaveResultsVarbinarySizeMinimumDisplay()
        {
            // Shares the reset of the int property that backs this display string.
            this.ResetSaveResultsVarbinarySizeMinimum();
        }

        public void ResetText()
        {
            // Goes through the Text setter, so for a wrapped script the reset still needs
            // permission from OnBeforeItemModified and marks the item Modified.
            this.Text = string.Empty;
        }

        public bool ShouldSerializeIncludeTablesInResults()
        {
            // Written only when the value differs from the default of true.
            return !this.IncludeTablesInResults;
        }

        public bool ShouldSerializeSaveResultsBulkCopyBatchSize()
        {
            return 0 != this.SaveResultsBulkCopyBatchSize;
        }

        public bool ShouldSerializeSaveResultsBulkCopyCheckContraints()
        {
            return this.SaveResultsBulkCopyCheckContraints;
        }

        public bool ShouldSerializeSaveResultsBulkCopyFireTriggers()
        {
            return this.SaveResultsBulkCopyFireTriggers;
        }

        public bool ShouldSerializeSaveResultsBulkCopyKeepIdentity()
        {
            return this.SaveResultsBulkCopyKeepIdentity;
        }

        public bool ShouldSerializeSaveResultsBulkCopyKeepNulls()
        {
            return this.SaveResultsBulkCopyKeepNulls;
        }

        public bool ShouldSerializeSaveResultsBulkCopyTableLock()
        {
            return this.SaveResultsBulkCopyTableLock;
        }

        public bool ShouldSerializeSaveResultsCollation()
        {
            // A null or empty collation is the default, so only a named collation is written.
            return !SqlCollation.IsNullOrEmpty(this.SaveResultsCollation);
        }

        public bool ShouldSerializeSaveResultsCollationText()
        {
            return this.ShouldSerializeSaveResultsCollation();
        }

        public bool ShouldSerializeSaveResultsExcludeContainerColumns()
        {
            return !this.SaveResultsExcludeContainerColumns;
        }

        public bool ShouldSerializeSaveResultsExplicitTableNames()
        {
            // A missing or empty collection counts as default and is not written.
            return null != this.SaveResultsExplicitTableNames && 0 != this.SaveResultsExplicitTableNames.Count;
        }

        public bool ShouldSerializeSaveResultsNvarcharSizeMaximum()
        {
            return 4000 != this.SaveResultsNvarcharSizeMaximum;
        }

        public bool ShouldSerializeSaveResultsNvarcharSizeMinimum()
        {
            return 128 != this.SaveResultsNvarcharSizeMinimum;
        }

        public bool ShouldSerializeSaveResultsNvarcharSizeMinimumDisplay()
        {
            return this.ShouldSerializeSaveResultsNvarcharSizeMinimum();
        }

        public bool ShouldSerializeSaveResultsPreSaveAction()
        {
            // Written whenever the enum's underlying integer is not 0. An untouched field also
            // holds 0.
            return 0 != (int)this.SaveResultsPreSaveAction;
        }

        public bool ShouldSerializeSaveResultsSaveOnCancelEnabled()
        {
            return !this.SaveResultsSaveOnCancelEnabled;
        }

        public bool ShouldSerializeSaveResultsSaveOnErrorEnabled()
        {
            return !this.SaveResultsSaveOnErrorEnabled;
        }

        public bool ShouldSerializeSaveResultsVarbinarySizeMaximum()
        {
            return 8000 != this.SaveResultsVarbinarySizeMaximum;
        }

        public bool ShouldSerializeSaveResultsVarbinarySizeMinimum()
        {
            return 128 != this.SaveResultsVarbinarySizeMinimum;
        }

        public bool ShouldSerializeSaveResultsVarbinarySizeMinimumDisplay()
        {
            return this.ShouldSerializeSaveResultsVarbinarySizeMinimum();
        }

        public bool ShouldSerializeText()
        {
            // The text is serialized with the item only when the script is wrapped. An unwrapped
            // script keeps its text in its own .sql file, which Load and Save handle.
            return this.WrappedResolved && (this.Text == null || 0 != this.Text.Length);
        }

        /// <summary>
        /// Chooses the skip state from file and text. The missing-file check comes first and
        /// applies only to unwrapped scripts. Text made only of whitespace, such as "  \r\n",
        /// counts as no code.
        /// </summary>
        public void UpdateExecutionSkipType()
        {
            if (!this.WrappedResolved &&
                !File.Exists(FullPath))
            {
                // Wrapped scripts pass this check because their text does not come from a file.
                this.ExecutionSkipType = ExecutionSkipType.SkipFileMissing;
                return;
            }

            if (this.Text == null ||
                0 == this.Text.Trim().Length)
            {
                this.ExecutionSkipType = ExecutionSkipType.SkipNoCode;
                return;
            }

            // Reached only with non-blank text and, for an unwrapped script, an existing file.
            this.ExecutionSkipType = ExecutionSkipType.DoNotSkip;
        }

        // Instance Properties

        [ReadOnly(true)]
        [MergableProperty(false)]
        [Description("Indicates the name used when displaying the object.")]
        [ParenthesizePropertyName(true)]
        public override string Name
        {
            // Behavior is the base class's. The override only adds the read-only and display
            // attributes above.
            get { return base.Name; }
            set { base.Name = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Extension
        {
            get { return ".sql"; }
        }

        [Browsable(true)]
        public override string FileName
        {
            get
            {
                // A wrapped script has no file of its own, so the grid shows a placeholder.
                // Otherwise it shows the name plus .sql, such as "Load.sql" for a script named
                // Load.
                return 
                    this.WrappedResolved ?
                    "See Package" :
                    this.Name + Extension;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool ShouldMergeItems
        {
            get { return false; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Save Script Results (Advanced)")]
        [Description("Indicates the number of rows that will be bulk copied to the destination table(s) as a batch. By default, all rows are bulk copied in a single batch. Valid sizes include 0 (use a single batch for all rows), or any positive integer.")]
        [DisplayName("Batch Size")]
        public virtual int SaveResultsBulkCopyBatchSize
        {
            // Every bulk copy setting below follows one pattern. An unchanged value does nothing,
            // OnBeforeItemModified may veto the change, and an accepted change sets Modified.
            get { return this.saveResultsBulkCopyBatchSize; }
            set
            {
                // Negative sizes are clamped to 0, the single-batch setting, so -5 is stored as 0.
                // If the clamped value equals the current one, the permission check is skipped and
                // Modified is left alone.
                int normalizedValue = value;
                if (normalizedValue < 0)
                {
                    normalizedValue = 0;
                }

                // OnBeforeItemModified runs only after the value is known to change. A false
                // result keeps the old value.
                if (normalizedValue != this.saveResultsBulkCopyBatchSize &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsBulkCopyBatchSize = normalizedValue;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether to check constraints on the destination table(s) while data is being inserted.")]
        [DisplayName("Check Contraints")]
        public virtual bool SaveResultsBulkCopyCheckContraints
        {
            get { return this.saveResultsBulkCopyCheckContraints; }
            set
            {
                if (value != this.saveResultsBulkCopyCheckContraints &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsBulkCopyCheckContraints = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether to fire triggers on the destination table(s) while data is being inserted.")]
        [DisplayName("Fire Triggers")]
        public virtual bool SaveResultsBulkCopyFireTriggers
        {
            get { return this.saveResultsBulkCopyFireTriggers; }
            set
            {
                if (value != this.saveResultsBulkCopyFireTriggers &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsBulkCopyFireTriggers = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether to preserve source identity values. When disabled, identity values are assigned by the destination.")]
        [DisplayName("Keep Identity")]
        public virtual bool SaveResultsBulkCopyKeepIdentity
        {
            get { return this.saveResultsBulkCopyKeepIdentity; }
            set
            {
                if (value != this.saveResultsBulkCopyKeepIdentity &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsBulkCopyKeepIdentity = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether to preserve null values in the destination table regardless of the settings for default values. When disabled, null values are replaced by default values where applicable.")]
        [DisplayName("Keep Nulls")]
        public virtual bool SaveResultsBulkCopyKeepNulls
        {
            get { return this.saveResultsBulkCopyKeepNulls; }
            set
            {
                if (value != this.saveResultsBulkCopyKeepNulls &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsBulkCopyKeepNulls = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether to obtain a bulk update lock for the duration of the bulk copy operation. When disabled, row locks are used.")]
        [DisplayName("Table Lock")]
        public virtual bool SaveResultsBulkCopyTableLock
        {
            get { return this.saveResultsBulkCopyTableLock; }
            set
            {
                if (value != this.saveResultsBulkCopyTableLock &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsBulkCopyTableLock = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether the ContainerServer and ContainerDatabase columns, if present, are saved in the target table(s).")]
        [DisplayName("Exclude Container Columns")]
        public virtual bool SaveResultsExcludeContainerColumns
        {
            get { return this.saveResultsExcludeContainerColumns; }
            set
            {
                if (value != this.saveResultsExcludeContainerColumns &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsExcludeContainerColumns = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates what action to perform before saving data to the destination table(s). This action is performed for each table, if the table exists. If the table does not exist, then it will be created.")]
        [DisplayName("Pre-Save Action")]
        public virtual SaveResultsPreSaveAction SaveResultsPreSaveAction
        {
            get { return this.saveResultsPreSaveAction; }
            set
            {
                // The enum value is stored as given, with no range check.
                if (value != this.saveResultsPreSaveAction &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsPreSaveAction = value;
                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether the results of the script should be saved even if execution is cancelled after the script.")]
        [DisplayName("Save On Cancel")]
        public virtual bool SaveResultsSaveOnCancelEnabled
        {
            get { return this.saveResultsSaveOnCancelEnabled; }
            set
            {
                if (value != this.saveResultsSaveOnCancelEnabled &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsSaveOnCancelEnabled = value;
                    this.Modified = true;
				}
			}
		}

        [Category("Save Script Results (Advanced)")]
        [Description("Indicates whether the results of the script should be saved even if errors were encountered when executing the script.")]
        [DisplayName("Save On Error")]
        public virtual bool SaveResultsSaveOnErrorEnabled
        {
            get { return this.saveResultsSaveOnErrorEnabled; }
            set
            {
                if (value != this.saveResultsSaveOnErrorEnabled &&
                    this.OnBeforeItemModified())
                {
                    this.saveResultsSaveOnErrorEnabled = value;
                    this.Modified = true;
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual bool Changed
        {
            // Runtime flag that is not serialized. The serialization constructor sets it to true,
            // and InitializeFrom copies it from the source.
            get { return this.changed; }
            set { this.changed = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public ExecutionSkipType ExecutionSkipType
        {
            // Set by UpdateExecutionSkipType and read by FindEnvironmentVariables. It is not
            // serialized, so a deserialized script holds the enum's zero value until updated.
            get { return this.executionSkipType; }
            set { this.executionSkipType = value; }
        }

        [XmlIgnore]
        [Browsable(true)]
        public VariableReplacementResult EnvironmentVariableReplacementResult
        {
            // Runtime result that is neither serialized nor copied by InitializeFrom.
            get { return this.environmentVariableReplacementResult; }
            set { this.environmentVariableReplacementResult = value; }
        }

        [Category("Script Results")]
        [Description("Indicates whether the table(s) returned from this script will be included in the Package Results. This does not affect the saving of Script Results.")]
        [DisplayName("Include Tables")]
        public bool IncludeTablesInResults
        {
            get { return this.includeTablesInResults; }
            set
            {
                // The change check comes first, so assigning the current value never calls
                // OnBeforeItemModified.
                if (value != this.includeTablesInResults)
                {
                    if (!this.OnBeforeItemModified()) return;

                    this.includeTablesInResults = value;
                    this.Modified = true;
                }
            }
        }

        [XmlIgnore]
        [TypeConverter(typeof(SqlCollationConverter))]
        [Category("Save Script Results (Table Creation)")]
        [Description("Indicates the collation to be used when creating tables. If empty, then the default database collation will be used.")]
        [DisplayName("Collation")]
        public SqlCollation SaveResultsCollation
        {
            get { return this.saveResultsCollation; }
            set
            {
                // null is not permitted, but empty is.
                SqlCollation normalizedValue = (null != value ? value : new SqlCollation());
                // Compared by Name, so assigning a different SqlCollation instance with the same
                // name is not a change. The comparison needs saveResultsCollation to be non-null,
                // which its initializer and the null normalization above maintain.
                if (normalizedValue.Name != this.saveResultsCollation.Name)
                {
                    if (!this.OnBeforeItemModified()) return;

                    this.saveResultsCollation = normalizedValue;
                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// XML serialization writes the collation as this string under the element name
        /// SaveResultsCollation, while the object property itself is XmlIgnore.
        /// </summary>
        [XmlElement("SaveResultsCollation")]
        [Browsable(false)]
        // Required to support XML serialization
        public string SaveResultsCollationText
        {
            get
            {
                // An unset collation becomes an empty string rather than null.
                return
                    !SqlCollation.IsNullOrEmpty(this.SaveResultsCollation) ?
                    this.SaveResultsCollation.Name :
                    string.Empty;
            }
            set
            {
                // Null and empty both yield an empty SqlCollation. Any other text is passed to the
                // SqlCollation constructor, and the change then follows the Name comparison in
                // SaveResultsCollation.
                this.SaveResultsCollation = 
                    string.IsNullOrEmpty(value) ? 
                    new SqlCollation() :
                    new SqlCollation(value);
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Save Script Results")]
        [Description("Indicates explict table names for the results returned from this script.")]
        [DisplayName("Explicit Table Names")]
        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ExplicitTableNameCollection SaveResultsExplicitTableNames
        {
            get { return this.saveResultsExplicitTableNames; }
            set
            {
                // Compared by reference, so a different collection with equal contents still
                // counts as a change and needs permission.
                if (!object.ReferenceEquals(value, this.saveResultsExplicitTableNames) &&
                    this.OnBeforeItemModified())
                {
                    // Handlers move from the old collection to the new one, so edits to a
                    // collection this script no longer holds stop marking it modified. Null is
                    // accepted and leaves nothing hooked.
                    if (this.saveResultsExplicitTableNames != null)
                    {
                        this.saveResultsExplicitTableNames.PropertyChanged -= this.saveResultsExplicitTableNames_PropertyChanged;
                        this.saveResultsExplicitTableNames.PropertyChanging -= this.saveResultsExplicitTableNames_PropertyChanging;
                    }

                    this.saveResultsExplicitTableNames = value;

                    if (this.saveResultsExplicitTableNames != null)
                    {
                        this.saveResultsExplicitTableNames.PropertyChanged += this.saveResultsExplicitTableNames_PropertyChanged;
                        this.saveResultsExplicitTableNames.PropertyChanging += this.saveResultsExplicitTableNames_PropertyChanging;
                    }

                    this.Modified = true;
                }
            }
        }

        [Category("Save Script Results (Table Creation)")]
        [Description("Indicates the threshold when NVARCHAR's size is promoted to a NVARCHAR(MAX) or NTEXT (for SQL2000 and SQL7). Valid sizes include 1 to 4000")]
        [DisplayName("Threshold Size (NVARCHAR)")]
        public int SaveResultsNvarcharSizeMaximum
        {
            get { return this.saveResultsNvarcharSizeMaximum; }
            set
            {
                if (value != this.saveResultsNvarcharSizeMaximum)
                {
                    if (!this.OnBeforeItemModified()) return;

                    // The value is clamped to 1 to 4000: 0 is stored as 1, 5000 as 4000, and 2500
                    // as given. Clamping happens after the change check, so assigning 5000 while
                    // 4000 is held still calls OnBeforeItemModified and sets Modified.
                    if (value <= 1)
                    {
                        this.saveResultsNvarcharSizeMaximum = 1;
                    }
                    else if (value >= 4000)
                    {
                        this.saveResultsNvarcharSizeMaximum = 4000;
                    }
                    else
                    {
                        this.saveResultsNvarcharSizeMaximum = value;
                    }
                    this.Modified = true;
                }
            }
        }

        [Browsable(false)]
        [Description("Indicates the minimum size used for NVARCHAR columns when the execution engine creates tables. Valid sizes include 1 to 4000, None, and Max.")]
        public int SaveResultsNvarcharSizeMinimum
        {
            get { return this.saveResultsNvarcharSizeMinimum; }
            set
            {
                if (value != this.saveResultsNvarcharSizeMinimum)
                {
                    if (!this.OnBeforeItemModified()) return;

                    // Out-of-range values map to sentinels rather than being clamped. Zero or any
                    // negative becomes -1, shown as None, and anything above 4000 becomes
                    // int.MaxValue, shown as Max; 1 to 4000 is kept.
                    if (value <= 0)
                    {
                        this.saveResultsNvarcharSizeMinimum = -1;
                    }
                    else if (value > 4000)
                    {
                        this.saveResultsNvarcharSizeMinimum = int.MaxValue;
                    }
                    else
                    {
                        this.saveResultsNvarcharSizeMinimum = value;
                    }
                    this.Modified = true;
                }
            }
        }

        [XmlIgnore]
        [Category("Save Script Results (Table Creation)")]
        [Description("Indicates the minimum size used for NVARCHAR columns when the execution engine creates tables. Valid sizes include 1 to 4000, None, and Max.")]
        [DisplayName("Minimum Size (NVARCHAR)")]
        public string SaveResultsNvarcharSizeMinimumDisplay
        {
            get 
            {
                // Turns the sentinels back into text: -1 gives "None", int.MaxValue gives the Max
                // label, and any other size gives its number.
                int size = this.SaveResultsNvarcharSizeMinimum;

                if (-1 != size)
                {
                    if (int.MaxValue != size)
                    {
                        return size.ToString();
                    }

                    return "Max (2005) / NText (2000/7.0)";
                }

                return "None";
            }
            set
            {
                // A null assignment is ignored. Empty or whitespace-only text means None.
                if (null == value) return;

                string text = value.Trim();

                if (0 == text.Length || 0 == string.Compare(text, "None", StringComparison.OrdinalIgnoreCase))
                {
                    this.SaveResultsNvarcharSizeMinimum = -1;
                    return;
                }

                // Accepts "Max", "Maximum" or the exact label the getter produces, ignoring case,
                // so a value shown in the grid can be typed back unchanged.
                if (0 == string.Compare(text, "Max", StringComparison.OrdinalIgnoreCase) ||
                    0 == string.Compare(text, "Maximum", StringComparison.OrdinalIgnoreCase) ||
                    0 == string.Compare(text, "Max (2005) / NText (2000/7.0)", StringComparison.OrdinalIgnoreCase))
                {
                    SaveResultsNvarcharSizeMinimum = int.MaxValue;
                    return;
                }

                int size;
                // Numbers go through the int setter, which applies the sentinel mapping. "0"
                // becomes None and "9000" becomes Max.
                if (int.TryParse(text, out size))
                {
                    this.SaveResultsNvarcharSizeMinimum = size;
                    return;
                }

                // Any other text, such as "big", raises ArgumentException with the trimmed text in
                // the message.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0} is not a valid value for the minimum NVARCHAR size. Value must be an integer, None, or Max.", text));
            }
        }

        [Category("Save Script Results (Table Creation)")]
        [Description("Indicates the threshold when VARBINARY's size is promoted to a VARBINARY(MAX) or IMAGE (for SQL2000 and SQL7). Valid sizes include 1 to 8000")]
        [DisplayName("Threshold Size (VARBINARY)")]
        public int SaveResultsVarbinarySizeMaximum
        {
            get { return this.saveResultsVarbinarySizeMaximum; }
            set
            {
                if (value != this.saveResultsVarbinarySizeMaximum)
                {
                    if (!this.OnBeforeItemModified()) return;

                    // The value is clamped to 1 to 8000: 0 becomes 1, 9000 becomes 8000, and 3000
                    // is kept.
                    if (value <= 1)
                    {
                        this.saveResultsVarbinarySizeMaximum = 1;
                    }
                    else if (value >= 8000)
                    {
                        this.saveResultsVarbinarySizeMaximum = 8000;
                    }
                    else
                    {
                        this.saveResultsVarbinarySizeMaximum = value;
                    }
                    this.Modified = true;
                }
            }
        }

        [Browsable(false)]
        [Description("Indicates the minimum size used for VARBINARY columns when the execution engine creates tables. Valid sizes include 1 to 8000, None, and Max.")]
        public int SaveResultsVarbinarySizeMinimum
        {
            get { return this.saveResultsVarbinarySizeMinimum; }
            set
            {
                if (value != this.saveResultsVarbinarySizeMinimum)
                {
                    if (!this.OnBeforeItemModified()) return;

                    // Zero or negative becomes -1 (None) and above 8000 becomes int.MaxValue
                    // (Max); 1 to 8000 is stored as given. For example, 8001 becomes Max.
                    if (value <= 0)
                    {
                        this.saveResultsVarbinarySizeMinimum = -1;
                    }
                    else if (value > 8000)
                    {
                        this.saveResultsVarbinarySizeMinimum = int.MaxValue;
                    }
                    else
                    {
                        this.saveResultsVarbinarySizeMinimum = value;
                    }
                    this.Modified = true;
                }
            }
        }

        [XmlIgnore]
        [Category("Save Script Results (Table Creation)")]
        [Description("Indicates the minimum size used for VARBINARY columns when the execution engine creates tables. Valid sizes include 1 to 8000, None, and Max.")]
        [DisplayName("Minimum Size (VARBINARY)")]
        public string SaveResultsVarbinarySizeMinimumDisplay
        {
            get
            {
                // Same sentinel mapping as the NVARCHAR display, but int.MaxValue shows the Image
                // label.
                int size = this.SaveResultsVarbinarySizeMinimum;

                if (-1 != size)
                {
                    if (int.MaxValue != size)
                    {
                        return size.ToString();
                    }

                    return "Max (2005) / Image (2000/7.0)";
                }

                return "None";
            }
            set
            {
                if (null == value) return;

                string text = value.Trim();

                if (0 == text.Length || 0 == string.Compare(text, "None", StringComparison.OrdinalIgnoreCase))
                {
                    this.SaveResultsVarbinarySizeMinimum = -1;
                    return;
                }

                // "Max", "Maximum" and the getter's own label are accepted in any case.
                if (0 == string.Compare(text, "Max", StringComparison.OrdinalIgnoreCase) ||
                    0 == string.Compare(text, "Maximum", StringComparison.OrdinalIgnoreCase) ||
                    0 == string.Compare(text, "Max (2005) / Image (2000/7.0)", StringComparison.OrdinalIgnoreCase))
                {
                    SaveResultsVarbinarySizeMinimum = int.MaxValue;
                    return;
                }

                int size;
                // "-3" parses, and the int setter then stores it as -1, which is None.
                if (int.TryParse(text, out size))
                {
                    this.SaveResultsVarbinarySizeMinimum = size;
                    return;
                }

                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0} is not a valid value for the minimum VARBINARY size. Value must be an integer, None, or Max.", text));
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public int StartLine
        {
            // Runtime-only value, neither serialized nor copied by InitializeFrom.
            get { return this.startLine; }
            set { this.startLine = value; }
        }

        [Browsable(false)]
        public string Text
        {
            get { return this.text; }
            set
            {
                // Read once, so the permission check and the Modified flag use the same answer.
                bool wrappedResolved = this.WrappedResolved;
                // For an unwrapped script the text is set without asking OnBeforeItemModified, and
                // only ModifiedOverride is raised, because Save writes the text to its own file.
                // For a wrapped script the change needs permission and also marks the item
                // Modified, because the text is saved with the package.
                if (!wrappedResolved || this.OnBeforeItemModified())
                {
                    this.text = value;
                    this.ModifiedOverride = true;

                    if (wrappedResolved)
                    {
                        this.Modified = true;
                    }
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string TextNotModified
        {
            get { return this.Text; }
            set
            {
                // Same permission rule as Text, but neither ModifiedOverride nor Modified is set.
                if (!this.WrappedResolved ||
                    this.OnBeforeItemModified())
                {
                    this.text = value;
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string TextNotModified2
        {
            get { return this.Text; }
            set
            {
                // No permission check and no flags. Load uses this to put file contents into the
                // script.
                this.text = value;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string TextAfterEVReplacement
        {
            // Runtime-only copy of the text after variable replacement, not serialized and not
            // copied by InitializeFrom.
            get { return this.textAfterEVReplacement; }
            set { this.textAfterEVReplacement = value; }
        }

        // Instance data members
        private bool includeTablesInResults = true;
        /// <summary>
        /// Defaults to 0, the single-batch size that ResetSaveResultsBulkCopyBatchSize also
        /// assigns.
        /// </summary>
        private int saveResultsBulkCopyBatchSize;
        private bool saveResultsBulkCopyCheckContraints;
        private bool saveResultsBulkCopyFireTriggers;
        private bool saveResultsBulkCopyKeepIdentity;
        private bool saveResultsBulkCopyKeepNulls;
        private bool saveResultsBulkCopyTableLock;
        /// <summary>
        /// Must never be null, because the SaveResultsCollation setter reads this field's Name. The
        /// initializer also runs in the serialization constructor, before the collation is
        /// restored.
        /// </summary>
        private SqlCollation saveResultsCollation = new SqlCollation();
        private bool saveResultsExcludeContainerColumns = true;
        /// <summary>
        /// Assigned by both constructors. The serialization constructor replaces a null value with
        /// an empty collection.
        /// </summary>
        private ExplicitTableNameCollection saveResultsExplicitTableNames;
        /// <summary>
        /// Initial sizes match the Reset methods: 4000 and 8000 for the thresholds, and 128 for
        /// both minimums.
        /// </summary>
        private int saveResultsNvarcharSizeMaximum = 4000;
        private int saveResultsNvarcharSizeMinimum = 128;
        private SaveResultsPreSaveAction saveResultsPreSaveAction;
        private bool saveResultsSaveOnCancelEnabled = true;
        private bool saveResultsSaveOnErrorEnabled = true;
        private int saveResultsVarbinarySizeMaximum = 8000;
        private int saveResultsVarbinarySizeMinimum = 128;
        /// <summary>
        /// Empty rather than null by default, as ResetText also assigns.
        /// </summary>
        private string text = string.Empty;

        // Instance data members (not serialized)
        [NonSerialized]
        private ExecutionSkipType executionSkipType;
        [NonSerialized]
        private VariableReplacementResult environmentVariableReplacementResult;
        [NonSerialized]
        private int startLine;
        [NonSerialized]
        private string textAfterEVReplacement;
        [NonSerialized]
        private bool changed;

        // Static data members
        private static readonly Dictionary<string, string> SaveResultsHidableProperties = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase)
        {
            {"SaveResultsContainer", string.Empty},
            {"SaveResultsContainerResolved", string.Empty},
            {"SaveResultsContainerResolvedName", string.Empty},
            {"SaveResultsDefaultTableOwner", string.Empty},
            {"SaveResultsDefaultTableOwnerResolved", string.Empty},
            {"SaveResultsDefaultTableOwnerResolvedDisplay", string.Empty},
            {"SaveResultsImplicitNamesFormat", string.Empty},
            {"SaveResultsImplicitNamesFormatResolved", string.Empty},
            {"SaveResultsReferencePath", string.Empty},
            {"SaveResultsTableNamesMode", string.Empty},
            {"SaveResultsTableNamesModeResolved", string.Empty},

            {"SaveResultsBulkCopyBatchSize", string.Empty},
            {"SaveResultsBulkCopyCheckContraints", string.Empty},
            {"SaveResultsBulkCopyFireTriggers", string.Empty},
            {"SaveResultsBulkCopyKeepIdentity", string.Empty},
            {"SaveResultsBulkCopyKeepNulls", string.Empty},
            {"SaveResultsBulkCopyTableLock", string.Empty},
            {"SaveResultsCollation", string.Empty},
            {"SaveResultsExcludeContainerColumns", string.Empty},
            {"SaveResultsExplicitTableNames", string.Empty},
            {"SaveResultsNvarcharSizeMaximum", string.Empty},
            {"SaveResultsNvarcharSizeMinimum", string.Empty},
            {"SaveResultsNvarcharSizeMinimumDisplay", string.Empty},
            {"SaveResultsPreSaveAction", string.Empty},
            {"SaveResultsSaveOnCancelEnabled", string.Empty},
            {"SaveResultsSaveOnErrorEnabled", string.Empty},
            {"SaveResultsVarbinarySizeMaximum", string.Empty},
            {"SaveResultsVarbinarySizeMinimum", string.Empty},
            {"SaveResultsVarbinarySizeMinimumDisplay", string.Empty},
        };

        /// <summary>
        /// Consulted only in Implicit mode, to hide the explicit table name list.
        /// </summary>
        private static readonly Dictionary<string, string> SaveResultsHidableExplicitProperties = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase)
        {
            {"SaveResultsExplicitTableNames", string.Empty}
        };

        /// <summary>
        /// Consulted only in Explicit mode, to hide the implicit name format properties.
        /// </summary>
        private static readonly Dictionary<string, string> SaveResultsHidableImplicitProperties = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase)
        {
            {"SaveResultsImplicitNamesFormat", string.Empty},
            {"SaveResultsImplicitNamesFormatResolved", string.Empty},
        };

        #region SaveResultsExplicitTableNames Event Handlers

        /// <summary>
        /// Any property change inside the table name collection marks this script modified.
        /// </summary>
        void saveResultsExplicitTableNames_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Modified = true;
        }

        void saveResultsExplicitTableNames_PropertyChanging(object sender, PeltaVik.ComponentModel.PropertyChangingEventArgs e)
        {
            // Lets this script veto a pending change inside the collection: when
            // OnBeforeItemModified returns false, the change is cancelled.
            e.Cancel = !this.OnBeforeItemModified();
        }

        #endregion

        /// <summary>
        /// Empty, so GetValidChildTypes reports that no child type is allowed.
        /// </summary>
        private static readonly Type[] validChildTypes = new Type[] {};
    }
}
