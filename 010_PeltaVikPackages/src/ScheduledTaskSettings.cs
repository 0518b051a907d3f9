using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

using PeltaVik.Configuration;

namespace PeltaVik.Packages
{
    /// <summary>Represents all settings specific to scheduled Packages.</summary>
    [
    Serializable,
    SettingsBitmap(typeof(ScheduledTaskSettings)),
    XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers"),
    ]
    public class ScheduledTaskSettings : Settings
    {
        /// <summary>Returns this setting's friendly name.</summary>
        public override string DisplayName
        {
            get { return "Scheduled Packages"; }
        }
        /// <summary>Returns this setting's file name.</summary>
        public override string FileName
        {
            get { return ScheduledTaskSettings.fileName; }
        }
        /// <summary>Returns whether or not this setting should appear in the Options dialog box.</summary>
        public override bool ShowInOptions
        {
            get { return true; }
        }

        /// <summary>Represents the location to save batch files (.bat) created when scheduling Packages.</summary>
        [
        Browsable(false)
        ]
        public string BatchFilePath
        {
            get { return batchFilePath; }
            set
            {
                if (value != this.batchFilePath)
                {
                    this.batchFilePath = value;
                    OnSettingsChanged();
                }
            }
        }
        /// <summary>Represents the location in which to save batch files.</summary>
        [
        Category("Main"),
        Description("Indicates the location to save batch files (.bat) created when scheduling Packages."),
        DisplayName("Batch File Path"),
        Editor(typeof(FolderNameEditor), typeof(UITypeEditor)),
        XmlIgnore,
        ]
        public string BatchFilePathResolved
        {
            get
            {
                string path = this.BatchFilePath;
                // An empty or null stored path means "use the default". The default folder is
                // created on first read so the folder editor and batch-file writers always get a
                // directory that exists. Reading this property can therefore touch the file
                // system.
                if (string.IsNullOrEmpty(path))
                {
                    path = ScheduledTaskSettings.DefaultBatchFilePath;
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                }
                return path;
            }
            set
            {
                this.BatchFilePath = string.Compare(
                    ScheduledTaskSettings.DefaultBatchFilePath,
                    value,
                    StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : value;
            }
        }
        /// <summary>Represents whether or not to cancel the remaining Packages in a task if a Package has any errors.</summary>
        [
        Category("Main"),
        Description("Indicates the default value for cancelling the remaining Packages in a task if a Package has any errors."),
        DisplayName("Cancel If Package Errors"),
        ReadOnly(true),
        ]
        public bool CancelBatchFileIfPackageErrors
        {
            get { return this.cancelBatchFileIfPackageErrors; }
            set
            {
                if (value != this.cancelBatchFileIfPackageErrors)
                {
                    this.cancelBatchFileIfPackageErrors = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not to cancel execution if there are connectivity errors when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for cancelling execution if there are connectivity errors when creating new scheduled Packages."),
        DisplayName("Cancel If Connectivity Errors"),
        ]
        public bool CancelIfConnectivityErrors
        {
            get { return this.cancelIfConnectivityErrors; }
            set
            {
                if (value != this.cancelIfConnectivityErrors)
                {
                    this.cancelIfConnectivityErrors = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents the error recovery setting to use when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for the error recovery setting when creating new scheduled Packages."),
        DisplayName("Error Recovery Type"),
        ]
        public ErrorRecoveryType ErrorRecoveryType
        {
            get { return this.errorRecoveryType; }
            set
            {
                if (value != this.errorRecoveryType)
                {
                    this.errorRecoveryType = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not to ignore empty scripts when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for ignoring empty scripts when creating new scheduled Packages."),
        DisplayName("Ignore Missing Files"),
        ]
        public bool IgnoreEmptyScripts
        {
            get { return this.ignoreEmptyScripts; }
            set
            {
                if (value != this.ignoreEmptyScripts)
                {
                    this.ignoreEmptyScripts = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not to ignore missing files when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for ignoring missing files when creating new scheduled Packages."),
        DisplayName("Ignore Missing Files"),
        ]
        public bool IgnoreMissingFiles
        {
            get { return this.ignoreMissingFiles; }
            set
            {
                if (value != this.ignoreMissingFiles)
                {
                    this.ignoreMissingFiles = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not to include the actual execution plan when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for the including the actual execution plan when creating new scheduled Packages."),
        DisplayName("Include Actual Execution Plan"),
        ]
        public bool IncludeActualExecutionPlan
        {
            get { return this.includeActualExecutionPlan; }
            set
            {
                if (value != this.includeActualExecutionPlan)
                {
                    this.includeActualExecutionPlan = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents the output append format setting to use when creating new scheduled Packages.</summary>
        [
        Category("Main (Defaults)"),
        Description("Indicates the default value for the append format setting when creating new scheduled Packages."),
        DisplayName("Output Append Format"),
        ]
        public AutoSaveResultAppendFormat OutputAppendFormat
        {
            get { return this.outputAppendFormat; }
            set
            {
                if (value != this.outputAppendFormat)
                {
                    this.outputAppendFormat = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents the location to save output files (.cre) created when scheduling Packages.</summary>
        [
        Browsable(false)
        ]
        public string OutputFilePath
        {
            get { return outputFilePath; }
            set
            {
                if (value != this.outputFilePath)
                {
                    this.outputFilePath = value;
                    OnSettingsChanged();
                }
            }
        }
        /// <summary>Represents the location in which to save output files.</summary>
        [
        Category("Main (Defaults)"),
        Description("Indicates the default location to save output files (.cre) created when scheduling Packages."),
        DisplayName("Output File Path"),
        Editor(typeof(FolderNameEditor), typeof(UITypeEditor)),
        XmlIgnore,
        ]
        public string OutputFilePathResolved
        {
            get
            {
                string path = this.OutputFilePath;
                // This follows the same rule as the batch path: empty means the default folder,
                // which is created when it is read, so callers never receive a missing directory.
                if (string.IsNullOrEmpty(path))
                {
                    path = ScheduledTaskSettings.DefaultOutputFilePath;
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                }
                return path;
            }
            set
            {
                // Choosing the default output folder clears the stored value, so
                // ShouldSerializeOutputFilePath stays false and the file records no absolute
                // default path.
                this.OutputFilePath = string.Compare(
                    ScheduledTaskSettings.DefaultOutputFilePath,
                    value,
                    StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : value;
            }
        }

        /// <summary>Represents the output overwrite setting to use when creating new scheduled Packages.</summary>
        [
        Category("Main (Defaults)"),
        Description("Indicates the default value for the overwrite setting when creating new scheduled Packages."),
        DisplayName("Overwrite Output File"),
        ]
        public bool OverwriteOutputFile
        {
            get { return this.overwriteOutputFile; }
            set
            {
                if (value != this.overwriteOutputFile)
                {
                    this.overwriteOutputFile = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not package results and deployment details will be saved to the Change History repository.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for saving package results and deployment details to the Change History repository."),
        DisplayName("Save Results to Change History"),
        ]
        public bool SaveToChangeHistory
        {
            get { return this.saveToChangeHistory; }
            // Like every other setter, this one raises OnSettingsChanged. Changing it
            // alone triggers the change notification, so it is saved like the other
            // settings.
            set
            {
                if (value != this.saveToChangeHistory)
                {
                    this.saveToChangeHistory = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not to test connectivity when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for the test connectivity setting when creating new scheduled Packages."),
        DisplayName("Test Connectivity"),
        ]
        public bool TestConnectivity
        {
            get { return this.testConnectivity; }
            set
            {
                if (value != this.testConnectivity)
                {
                    this.testConnectivity = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents whether or not to send verbose messages when creating new scheduled Packages.</summary>
        [
        Category("Additional (Defaults)"),
        Description("Indicates the default value for the verbose setting when creating new scheduled Packages."),
        DisplayName("Verbose"),
        ]
        public bool Verbose
        {
            get { return this.verbose; }
            set
            {
                if (value != this.verbose)
                {
                    this.verbose = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>Represents the default location to the batch file location.</summary>
        [
        Browsable(false),
        XmlIgnore,
        ]
        public static string DefaultBatchFilePath
        {
            get
            {
                // SpecialFolder.Personal is the user's Documents folder, so each Windows user gets
                // a separate default location.
                string path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "Combine");
                path = Path.Combine(path, "Scheduled Packages");
                return path;
            }
        }

        /// <summary>Represents the default location to the output file location.</summary>
        [
        Browsable(false),
        XmlIgnore,
        ]
        public static string DefaultOutputFilePath
        {
            get
            {
                // The output folder sits inside the batch folder, for example
                // "<Documents>\Combine\Scheduled Packages\Output Files". Changing
                // DefaultBatchFilePath therefore also moves this default.
                string path = ScheduledTaskSettings.DefaultBatchFilePath;
                path = Path.Combine(path, "Output Files");
                return path;
            }
        }

        /// <summary>Returns the settings instance.</summary>
        public static ScheduledTaskSettings Instance
        {
            get
            {
                // This check runs without a lock. CreateInstance checks again under the lock, so
                // two threads that race here still load and register only one instance.
                if (ScheduledTaskSettings.instance == null) { ScheduledTaskSettings.CreateInstance(); }
                return ScheduledTaskSettings.instance;
            }
        }

        /// <summary>Creates an instance of this settings class.</summary>
        protected static void CreateInstance()
        {
            // This locks on the Type object and is held for the whole load. Any other code that
            // locks the same type will wait until loading finishes.
            lock (typeof(ScheduledTaskSettings))
            {
                bool add = false;
                // A non-null instance here means another thread finished loading first. In that
                // case add stays false and the instance is not registered a second time.
                if (ScheduledTaskSettings.instance == null)
                {
                    ScheduledTaskSettings.instance = Settings.Load(ScheduledTaskSettings.fileName, typeof(ScheduledTaskSettings)) as ScheduledTaskSettings;
                    add = true;
                }
                // Load may give back null, for example when no file is stored or its content is
                // not this type. In that case the code falls back to a new instance that uses the
                // field defaults.
                if (ScheduledTaskSettings.instance == null)
                {
                    ScheduledTaskSettings.instance = new ScheduledTaskSettings();
                    add = true;
                }
                if (add && (ScheduledTaskSettings.instance != null))
                {
                    // Auto-save is turned on only after loading, so the property sets done during
                    // deserialization do not trigger saves. Registering in Settings.Items happens
                    // exactly once per process.
                    ScheduledTaskSettings.instance.AutoSaveEnabled = true;
                    Settings.Items.Add(ScheduledTaskSettings.instance);
                }
            }
        }

        /// <summary>Returns whether or not this instance should be serialized.</summary>
        public bool ShouldSerialize()
        {
            // This is true if any property differs from its default. Each ShouldSerializeX below
            // returns true exactly when its value differs from the matching ResetX value and field
            // initializer. The three must be kept in step whenever a default changes.
            return
                this.ShouldSerializeBatchFilePath() ||
                this.ShouldSerializeCancelBatchFileIfPackageErrors() ||
                this.ShouldSerializeCancelIfConnectivityErrors() ||
                this.ShouldSerializeErrorRecoveryType() ||
                this.ShouldSerializeIgnoreEmptyScripts() ||
                this.ShouldSerializeIgnoreMissingFiles() ||
                this.ShouldSerializeIncludeActualExecutionPlan() ||
                this.ShouldSerializeOutputAppendFormat() ||
                this.ShouldSerializeOutputFilePath() ||
                this.ShouldSerializeOverwriteOutputFile() ||
                this.ShouldSerializeSaveToChangeHistory() ||
                this.ShouldSerializeTestConnectivity() ||
                this.ShouldSerializeVerbose();
        }

        /// <summary>Resets this instance's BatchFilePath property.</summary>
        public void ResetBatchFilePath()
        {
            this.BatchFilePath = string.Empty;
        }
        /// <summary>Resets this instance's BatchFilePathResolved property.</summary>
        public void ResetBatchFilePathResolved()
        {
            // The resolved property has no storage of its own, so resetting it clears the stored
            // path. Its getter then shows the default folder again.
            this.ResetBatchFilePath();
        }
        /// <summary>Resets this instance's CancelBatchFileIfPackageErrors property.</summary>
        public void ResetCancelBatchFileIfPackageErrors()
        {
            // The defaults true, true, ContinueNonErroredOnly, true and true must match the field
            // initializers and the negated checks in the ShouldSerialize methods.
            this.CancelBatchFileIfPackageErrors = true;
        }
        /// <summary>Resets this instance's CancelIfConnectivityErrors property.</summary>
        public void ResetCancelIfConnectivityErrors()
        {
            this.CancelIfConnectivityErrors = true;
        }
        /// <summary>Resets this instance's ErrorRecoveryType property.</summary>
        public void ResetErrorRecoveryType()
        {
            this.ErrorRecoveryType = ErrorRecoveryType.ContinueNonErroredOnly;
        }
        /// <summary>Resets this instance's IgnoreEmptyScripts property.</summary>
        public void ResetIgnoreEmptyScripts()
        {
            this.IgnoreEmptyScripts = false;
        }
        /// <summary>Resets this instance's IgnoreMissingFiles property.</summary>
        public void ResetIgnoreMissingFiles()
        {
            this.IgnoreMissingFiles = false;
        }
        /// <summary>Resets this instance's IncludeActualExecutionPlan property.</summary>
        public void ResetIncludeActualExecutionPlan()
        {
            this.IncludeActualExecutionPlan = false;
        }
        /// <summary>Resets this instance's OutputAppendFormat property.</summary>
        public void ResetOutputAppendFormat()
        {
            this.OutputAppendFormat = AutoSaveResultAppendFormat.None;
        }
        /// <summary>Resets this instance's OutputFilePath property.</summary>
        public void ResetOutputFilePath()
        {
            this.OutputFilePath = string.Empty;
        }
        /// <summary>Resets this instance's OutputFilePathResolved property.</summary>
        public void ResetOutputFilePathResolved()
        {
            this.ResetOutputFilePath();
        }
        /// <summary>Resets this instance's OverwriteOutputFile property.</summary>
        public void ResetOverwriteOutputFile()
        {
            this.OverwriteOutputFile = false;
        }
        /// <summary>Resets this instance's SaveToChangeHistory property.</summary>
        public void ResetSaveToChangeHistory()
        {
            this.SaveToChangeHistory = false;
        }
        /// <summary>Resets this instance's TestConnectivity property.</summary>
        public void ResetTestConnectivity()
        {
            this.TestConnectivity = true;
        }
        /// <summary>Resets this instance's Verbose property.</summary>
        public void ResetVerbose()
        {
            this.Verbose = true;
        }
        /// <summary>Returns whether or not this instance's BatchFilePath property should be serialized.</summary>
        public bool ShouldSerializeBatchFilePath()
        {
            return !string.IsNullOrEmpty(this.BatchFilePath);
        }
        /// <summary>Returns whether or not this instance's BatchFilePathResolved property should be serialized.</summary>
        public bool ShouldSerializeBatchFilePathResolved()
        {
            // This mirrors the stored path. The resolved property is XmlIgnore, so this only
            // drives the designer's bold "changed" display and reset behaviour.
            return this.ShouldSerializeBatchFilePath();
        }
        /// <summary>Returns whether or not this instance's CancelBatchFileIfPackageErrors property should be serialized.</summary>
        public bool ShouldSerializeCancelBatchFileIfPackageErrors()
        {
            // This is negated because the default is true. Only false is written, so a file
            // without the element loads as true.
            return !this.CancelBatchFileIfPackageErrors;
        }
        /// <summary>Returns whether or not this instance's CancelIfConnectivityErrors property should be serialized.</summary>
        public bool ShouldSerializeCancelIfConnectivityErrors()
        {
            return !this.CancelIfConnectivityErrors;
        }
        /// <summary>Returns whether or not this instance's ErrorRecoveryType property should be serialized.</summary>
        public bool ShouldSerializeErrorRecoveryType()
        {
            return ErrorRecoveryType.ContinueNonErroredOnly != this.ErrorRecoveryType;
        }
        /// <summary>Returns whether or not this instance's IgnoreEmptyScripts property should be serialized.</summary>
        public bool ShouldSerializeIgnoreEmptyScripts()
        {
            return this.IgnoreEmptyScripts;
        }
        /// <summary>Returns whether or not this instance's IgnoreMissingFiles property should be serialized.</summary>
        public bool ShouldSerializeIgnoreMissingFiles()
        {
            return this.IgnoreMissingFiles;
        }
        /// <summary>Returns whether or not this instance's IncludeActualExecutionPlan property should be serialized.</summary>
        public bool ShouldSerializeIncludeActualExecutionPlan()
        {
            return this.IncludeActualExecutionPlan;
        }
        /// <summary>Returns whether or not this instance's OutputAppendFormat property should be serialized.</summary>
        public bool ShouldSerializeOutputAppendFormat()
        {
            // Zero is compared because the default of outputAppendFormat is the enum's zero value,
            // which ResetOutputAppendFormat treats as AutoSaveResultAppendFormat.None.
            return 0 != this.OutputAppendFormat;
        }
        /// <summary>Returns whether or not this instance's OutputFilePath property should be serialized.</summary>
        public bool ShouldSerializeOutputFilePath()
        {
            return !string.IsNullOrEmpty(this.OutputFilePath);
        }
        /// <summary>Returns whether or not this instance's OutputFilePathResolved property should be serialized.</summary>
        public bool ShouldSerializeOutputFilePathResolved()
        {
            return this.ShouldSerializeOutputFilePath();
        }
        /// <summary>Returns whether or not this instance's OverwriteOutputFile property should be serialized.</summary>
        public bool ShouldSerializeOverwriteOutputFile()
        {
            return this.OverwriteOutputFile;
        }
        /// <summary>Returns whether or not this instance's SaveToChangeHistory property should be serialized.</summary>
        public bool ShouldSerializeSaveToChangeHistory()
        {
            return this.SaveToChangeHistory;
        }
        /// <summary>Returns whether or not this instance's TestConnectivity property should be serialized.</summary>
        public bool ShouldSerializeTestConnectivity()
        {
            return !this.TestConnectivity;
        }
        /// <summary>Returns whether or not this instance's Verbose property should be serialized.</summary>
        public bool ShouldSerializeVerbose()
        {
            return !this.Verbose;
        }

        /// <summary>
        /// These initializers are the defaults the XML serializer keeps when an element is missing.
        /// They must match the ResetX methods.
        /// </summary>
        private string batchFilePath = string.Empty;
        private bool cancelBatchFileIfPackageErrors = true;
        private bool cancelIfConnectivityErrors = true;
        private ErrorRecoveryType errorRecoveryType = ErrorRecoveryType.ContinueNonErroredOnly;
        private string outputFilePath = string.Empty;
        private bool testConnectivity = true;
        private bool verbose = true;
        private static ScheduledTaskSettings instance;
        /// <summary>
        /// This is the file passed to Settings.Load and returned by FileName. Renaming it makes
        /// earlier saved settings no longer load.
        /// </summary>
        private static readonly string fileName = "ScheduledTaskSettings.xml";
        private bool ignoreEmptyScripts;
        private bool ignoreMissingFiles;
        private bool includeActualExecutionPlan;
        private AutoSaveResultAppendFormat outputAppendFormat;
        private bool overwriteOutputFile;
        private bool saveToChangeHistory;
    }
}
