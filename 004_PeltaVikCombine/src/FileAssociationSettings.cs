/*
 * Keeps the user's choice of which file extensions the shell should open with this application,
 * stores that choice in an XML settings file through the Settings base class, and applies it to
 * the shell. Instance lazily loads one shared object from disk, or builds one from defaults and
 * flags the file as missing, then turns on auto-save and adds it to Settings.Items. Each property
 * setter raises OnSettingsChanged only on a real change. On the shared instance that re-registers
 * or restores every association through UpdateFileAssociations. The ShouldSerialize methods report
 * whether each value differs from its default.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using PeltaVik.Configuration;
using PeltaVik.Windows.Shell;
using Microsoft.Win32;

namespace PeltaVik.Combine
{
    ///*************************************************************************
    /// <summary>
    /// Contains the default settings for the File Associations dialog.
    /// </summary>
    ///*************************************************************************
    [Serializable]
    [SettingsBitmap(typeof(FileAssociationSettings))]
    [XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
    public class FileAssociationSettings : Settings
    {
        /// <summary>
        /// CreateInstance passes this name to Load and the FileName override returns it, so both
        /// refer to the same settings file.
        /// </summary>
        private static readonly string fileName = "FileAssociationSettings.xml";
        /// <summary>
        /// Shared object returned by Instance; OnSettingsChanged touches the shell only when it
        /// runs on this object, so other copies can be edited without side effects.
        /// </summary>
        private static FileAssociationSettings instance;
        /// <summary>
        /// The three true defaults here must match the Reset and ShouldSerialize methods below;
        /// changing one without the others would make a reset restore a different value, or make a
        /// default be treated as changed.
        /// </summary>
        private bool associateWithCPAFiles = true;
        private bool associateWithCREFiles = true;
        private bool associateWithCSCFiles = true;
        /// <summary>
        /// These two default to false, the value their Reset methods restore and their
        /// ShouldSerialize methods test against.
        /// </summary>
        private bool associateWithSQLFiles;
        private bool associateWithTRNFiles;

        ///*************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        ///*************************************************************************
        public FileAssociationSettings()
            : base() { }

        /// <summary>
        /// CreateInstance calls this when nothing could be loaded, and the flag lets callers tell
        /// an object built from defaults from one read from disk.
        /// </summary>
        public FileAssociationSettings(bool settingsXMLFileMissing)
            : base() 
        { 
            this.settingsFileMissing = settingsXMLFileMissing; 
        }


        ///*************************************************************************
        /// <summary>
        /// Display name
        /// </summary>
        /// 
        /// <returns>File Associations</returns>
        ///*************************************************************************
        public override string DisplayName
        {
            get { return "File Associations"; }
        }

        ///*************************************************************************
        /// <summary>
        /// Name of the settings file
        /// </summary>
        ///*************************************************************************
        public override string FileName
        {
            get { return fileName; }
        }

        ///*************************************************************************
        /// <summary>
        /// Indicates whether these settings are shown in the options
        /// </summary>
        ///*************************************************************************
        public override bool ShowInOptions
        {
            get { return true; }
        }

        ///*************************************************************************
        /// <summary>
        /// Indicates whether this class should be serialized
        /// </summary>
        /// 
        /// <returns>True if this class should be serialized; Otherwise, false.</returns>
        ///*************************************************************************
        public bool ShouldSerialize()
        {
            // True as soon as any one association differs from its default; for example turning
            // .sql on by itself makes this true while the other four stay at their defaults.
            return
                this.ShouldSerializeAssociateWithCPAFiles() ||
                this.ShouldSerializeAssociateWithCREFiles() ||
                this.ShouldSerializeAssociateWithCSCFiles() ||
                this.ShouldSerializeAssociateWithSQLFiles() || 
                this.ShouldSerializeAssociateWithTRNFiles();
        }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets the value used by the <see cref="AssociateWithCPAFiles"/> property.
        /// </summary>
        ///*************************************************************************
        [Category("Packages")]
        [Description("Associates files with a .cpa extension with Combine.")]
        [DisplayName("Associate with .cpa files")]
        public bool AssociateWithCPAFiles
        {
            get { return this.associateWithCPAFiles; }
            set
            {
                // The equality check keeps a repeated assignment of the same value from re-running
                // every shell registration; each setter below follows the same pattern.
                if (value != this.associateWithCPAFiles)
                {
                    this.associateWithCPAFiles = value;
                    // The field is updated first so that UpdateFileAssociations, reached through
                    // OnSettingsChanged, reads the new value.
                    this.OnSettingsChanged();
                }
            }
        }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets the value used by the <see cref="AssociateWithCREFiles"/> property.
        /// </summary>
        ///*************************************************************************
        [Category("Results")]
        [Description("Associates files with a .cre extension with Combine.")]
        [DisplayName("Associate with .cre files")]
        public bool AssociateWithCREFiles
        {
            get { return this.associateWithCREFiles; }
            set
            {
                if (value != this.associateWithCREFiles)
                {
                    this.associateWithCREFiles = value;
                    this.OnSettingsChanged();
                }
            }
        }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets the value used by the <see cref="AssociateWithCSCFiles"/> property.
        /// </summary>
        ///*************************************************************************
        [Category("Source Control")]
        [Description("Associates files with a .csc extension with Combine.")]
        [DisplayName("Associate with .csc files")]
        public bool AssociateWithCSCFiles
        {
            get { return this.associateWithCSCFiles; }
            set
            {
                if (value != this.associateWithCSCFiles)
                {
                    this.associateWithCSCFiles = value;
                    this.OnSettingsChanged();
                }
            }
        }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets the value used by the <see cref="AssociateWithSQLFiles"/> property.
        /// </summary>
        ///*************************************************************************
        [Category("Scripts")]
        [Description("Associates files with a .sql extension with Combine.")]
        [DisplayName("Associate with .sql files")]
        public bool AssociateWithSQLFiles
        {
            get { return this.associateWithSQLFiles; }
            set
            {
                if (value != this.associateWithSQLFiles)
                {
                    this.associateWithSQLFiles = value;
                    this.OnSettingsChanged();
                }
            }
        }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets the value used by the <see cref="AssociateWithTRNFiles"/> property.
        /// </summary>
        ///*************************************************************************
        [Category("Scripts")]
        [Description("Associates files with a .trn extension with Combine.")]
        [DisplayName("Associate with .trn files")]
        public bool AssociateWithTRNFiles
        {
            get { return this.associateWithTRNFiles; }
            set
            {
                if (value != this.associateWithTRNFiles)
                {
                    this.associateWithTRNFiles = value;
                    this.OnSettingsChanged();
                }
            }
        }

        ///*************************************************************************
        /// <summary>
        /// Returns the FileAssociationSettings instance.
        /// </summary>
        /// 
        /// <returns>The FileAssociationSettings instance.</returns>
        ///*************************************************************************
        public static FileAssociationSettings Instance
        {
            // This null check is outside the lock, and CreateInstance checks again inside it, so
            // two threads arriving together still end up sharing one object.
            get
            {
                if (FileAssociationSettings.instance == null)
                    FileAssociationSettings.CreateInstance();

                return FileAssociationSettings.instance;
            }
        }


        ///*************************************************************************
        /// <summary>
        /// Indicates whether the settings xml file is missing.  This could happened
        /// when the app is freshly installed or if it has been updated.
        /// </summary>
        ///*************************************************************************
        private bool settingsFileMissing;
        /// <summary>
        /// XmlIgnore keeps this flag out of the saved file; it is set only by the constructor that
        /// takes it.
        /// </summary>
        [XmlIgnore] public bool SettingsFileMissing
        {
            get { return settingsFileMissing; }
        }//SettingsFileMissing


        ///*************************************************************************
        /// <summary>
        /// Creates a Settings instance.
        /// </summary>
        ///*************************************************************************
        public static void CreateInstance()
        {
            // Locking on the Type object serializes creation across threads; any other code that
            // locks the same Type will contend with this block.
            lock (typeof(FileAssociationSettings))
            {
                bool isNew = false;

                // Load runs only while no instance exists; the as cast turns a result of another
                // type into null, which the next block then treats like a failed load.
                if (FileAssociationSettings.instance == null)
                {
                    //ok to fail
                    FileAssociationSettings.instance = Settings.Load(fileName, typeof(FileAssociationSettings), (Encoding)null) as FileAssociationSettings;
                    isNew = true;
                }

                
                // Reached with null when Load gave nothing usable; the values come from the field
                // initializers and the object is flagged as having no file.
                if (FileAssociationSettings.instance == null)
                {
                    //default values
                    FileAssociationSettings.instance = new FileAssociationSettings(true);
                    isNew = true;
                }//if


                //setup the new settings instance
                if (isNew == true && FileAssociationSettings.instance != null)
                {
                    // Reached only when this call created the instance, so calling CreateInstance
                    // again never adds the same object to Settings.Items a second time.
                    FileAssociationSettings.instance.AutoSaveEnabled = true;

                    //notify the settings manager about the settings instance
                    Settings.Items.Add(FileAssociationSettings.instance);
                }//if
            }
        }

        ///*************************************************************************
        /// <summary>
        /// Updates the file associations when the settings instance changes.
        /// </summary>
        ///*************************************************************************
        protected override void OnSettingsChanged()
        {
            // The comparison skips shell updates for any other object, including one whose setters
            // run while Load is still building it, because the static field is assigned only after
            // Load returns.
            if (this == FileAssociationSettings.instance)
            {
                this.UpdateFileAssociations();
            }
            // The base notification runs whether or not the shell was updated.
            base.OnSettingsChanged();
        }

        ///*************************************************************************
        /// <summary>
        /// Resets the value used by the <see cref="AssociateWithCPAFiles" />
        /// property to its default value.
        /// </summary>
        ///*************************************************************************
        public void ResetAssociateWithCPAFiles() { this.AssociateWithCPAFiles = true; }
        /// <summary>
        /// Reset values mirror the field initializers: true for .cpa, .cre and .csc, false for .sql
        /// and .trn. Each one goes through the setter, so resetting the shared instance also
        /// updates the shell when the value changes.
        /// </summary>
        public void ResetAssociateWithCREFiles() { this.AssociateWithCREFiles = true; }
        public void ResetAssociateWithCSCFiles() { this.AssociateWithCSCFiles = true; }
        public void ResetAssociateWithSQLFiles() { this.AssociateWithSQLFiles = false; }
        public void ResetAssociateWithTRNFiles() { this.AssociateWithTRNFiles = false; }


        ///*************************************************************************
        /// <summary>
        /// Indicates whether the value of the property this will associate .cpa files
        /// should be serialized.
        /// </summary>
        /// 
        /// <returns>True if the property's value has changed otherwise, false.</returns>
        ///*************************************************************************
        public bool ShouldSerializeAssociateWithCPAFiles() { 
            // For the three extensions that default to true, only a false value counts as changed.
            return this.AssociateWithCPAFiles != true; 
        }            
        
        public bool ShouldSerializeAssociateWithCREFiles() { 
            return this.AssociateWithCREFiles != true; 
        }

        public bool ShouldSerializeAssociateWithCSCFiles() {
            return this.AssociateWithCSCFiles != true;
        }

        /// <summary>
        /// For .sql and .trn the test is reversed: only a true value differs from the default.
        /// </summary>
        public bool ShouldSerializeAssociateWithSQLFiles() { 
            return this.AssociateWithSQLFiles != false; 
        }

        public bool ShouldSerializeAssociateWithTRNFiles() { 
            return this.AssociateWithTRNFiles != false; 
        }


        ///*************************************************************************
        /// <summary>
        /// Registers or restores the shell file associations.
        /// </summary>
        ///*************************************************************************
        public void UpdateFileAssociations()
        {
            // The executing assembly's own path becomes the command target, and the icon library
            // is looked up in the same folder.
            string appPath = Assembly.GetExecutingAssembly().Location;
            string appDir = Path.GetDirectoryName(appPath);
            string iconsPath = Path.Combine(appDir, "PeltaVik.Icons.dll");

            // Create the main verbs.

            ShellFileTypeOperation openOperation = new ShellFileTypeOperation();
            openOperation.Name = "open";
            openOperation.Text = "&Open";
            // The command quotes both the application path and %1, the shell placeholder for the
            // chosen file, so paths with spaces survive; open and execute share this exact command
            // line, so the application gets no argument that tells the two verbs apart.
            openOperation.Command = string.Format("\"{0}\" \"%1\"", appPath);

            ShellFileTypeOperation executeOperation = new ShellFileTypeOperation();
            executeOperation.Name = "execute";
            executeOperation.Text = "&Execute";
            executeOperation.Command = string.Format("\"{0}\" \"%1\"", appPath);


            //package file
            ShellFileTypeAssociation assoc = new ShellFileTypeAssociation();
            // Each association is a named file type: extensions that are turned on are added to
            // it, and extensions that are turned off go to Restore instead.
            assoc.Name = "PeltaVik.Combine.Package";
            assoc.Text = "Combine Package";
            assoc.DefaultFileOperation = openOperation.Name;
            // The comma suffix follows the shell's path,index form and selects an icon resource by
            // index within the DLL.
            assoc.DefaultIconPath = iconsPath + ",1";
            if (this.AssociateWithCPAFiles) { assoc.FileExtensions.Add(".cpa"); }
            else { ShellFileTypeAssociation.Restore(".cpa"); }
            assoc.FileOperations.Add(openOperation);
            assoc.FileOperations.Add(executeOperation);
            // Register is skipped when no extension was added, so a type whose extensions are all
            // turned off is not registered.
            if (assoc.FileExtensions.Count > 0) { assoc.Register(); }


            //result file
            assoc = new ShellFileTypeAssociation();
            assoc.Name = "PeltaVik.Combine.Results";
            assoc.Text = "Combine Results";
            assoc.DefaultFileOperation = openOperation.Name;
            assoc.DefaultIconPath = iconsPath + ",0";
            if (this.AssociateWithCREFiles) { assoc.FileExtensions.Add(".cre"); }
            else { ShellFileTypeAssociation.Restore(".cre"); }
            // Results files get only the open verb, unlike packages and scripts, which also offer
            // execute.
            assoc.FileOperations.Add(openOperation);
            if (assoc.FileExtensions.Count > 0) { assoc.Register(); }

            //src file
            assoc = new ShellFileTypeAssociation();
            assoc.Name = "PeltaVik.Combine.SourceControl";
            assoc.Text = "Combine Source Control";
            // Source control files get no default verb and no operations, so only the type name
            // and icon are registered for them.
            assoc.DefaultFileOperation = string.Empty;
            assoc.DefaultIconPath = iconsPath + ",3";
            if (this.AssociateWithCSCFiles) { assoc.FileExtensions.Add(".csc"); }
            else { ShellFileTypeAssociation.Restore(".csc"); }
            if (assoc.FileExtensions.Count > 0) { assoc.Register(); }


            //script file
            assoc = new ShellFileTypeAssociation();
            assoc.Name = "PeltaVik.Combine.Script";
            assoc.Text = "Combine Script";
            assoc.DefaultFileOperation = openOperation.Name;
            assoc.DefaultIconPath = iconsPath + ",2";
            // A single Script type covers both .sql and .trn. It is registered if either one is
            // turned on, and Restore runs separately for whichever one is off.
            if (this.AssociateWithSQLFiles) { assoc.FileExtensions.Add(".sql"); }
            else { ShellFileTypeAssociation.Restore(".sql"); }
            if (this.AssociateWithTRNFiles) { assoc.FileExtensions.Add(".trn"); }
            else { ShellFileTypeAssociation.Restore(".trn"); }
            assoc.FileOperations.Add(openOperation);
            assoc.FileOperations.Add(executeOperation);
            if (assoc.FileExtensions.Count > 0) { assoc.Register(); }
        }
    }//FileAssociationSettings
}
