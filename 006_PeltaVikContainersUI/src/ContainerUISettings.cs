using System;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Provides the settings for the ContainerUI
    /// <seealso cref="PeltaVik.Configuration.Settings"/>
    /// </summary>
    [XmlSerializerAssemblyAttribute("PeltaVik.Containers.UI.XmlSerializers")]
    [Serializable()]
    public class ContainerUISettings : Configuration.Settings
    {
        /// <summary>
        /// The same name is used both to load this file and to report FileName.
        /// </summary>
        static readonly string fileName = "ContainerUISettings.xml";

        /// <summary>
        /// The only instance of the settings.
        /// </summary>
        private static ContainerUISettings instance;

        /// <summary>
        /// Initializes the default values inline to help with maintenance
        /// </summary>
        private StringCollection exportEnvironmentFileHistory = new StringCollection();
        /// <summary>
        /// Field defaults are the values used when no settings file is loaded.
        /// </summary>
        private AuthenticationType lastAuthenticationType = AuthenticationType.NTAuthentication;
        private string lastUserName = string.Empty;
        private bool showAddDynamicContainerWelcomePage = true;
        private bool showAddEnvironmentWelcomePage = true;
        private bool showAddFolderWelcomePage = true;
        private bool showAddMsSqlDatabaseInfoWelcomePage = true;
        private bool showAddRepositoryWelcomePage = true;
        private bool showAddStaticContainerWelcomePage = true;
        private bool showExportEnvironmentWelcomePage = true;
        private bool showImportEnvironmentWelcomePage = true;

        /// <summary>
        /// Do not flag the default constructor to enable serialization
        /// As soon as a custom constructor is added, the default constructor
        /// will no longer be generated during the compilation step (unless
        /// it is explicitly added.)
        /// </summary>
        public ContainerUISettings() { }

        /// <summary>
        /// Gets the display name of the settings object
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "Container Manager";
            }
		}

        /// <summary>
        /// Gets the name of the file
        /// </summary>
        public override string FileName
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// Gets/sets the file names in the export environment history
        /// </summary>
        public StringCollection ExportEnvironmentFileHistory
        {
            get { return this.exportEnvironmentFileHistory; }
            // Unlike the other setters, this one raises the change event even when the same
            // collection is set again. Changes made inside the collection do not raise it.
            set
            {
                this.exportEnvironmentFileHistory = value;
                this.OnSettingsChanged();
            }
        }

        /// <summary>
        /// Gets/Sets the last used authentication type
        /// <seealso cref="AuthenticationType"/>
        /// </summary>
        public AuthenticationType LastAuthenticationType
        {
            get { return this.lastAuthenticationType; }
            set 
            {
                // The event is raised only when the value actually differs.
                if (value != this.lastAuthenticationType)
                {
                    this.lastAuthenticationType = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/Sets the last username entered for SqlAuthentication
        /// </summary>
        public string LastUserName
        {
            get { return this.lastUserName; }
            set 
            {
                // Ordinal string comparison; a change in case counts as a change.
                if (value != this.lastUserName)
                {
                    this.lastUserName = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the Add Dynamic Container welcome page
        /// </summary>
        public bool ShowAddDynamicContainerWelcomePage
        {
            get { return this.showAddDynamicContainerWelcomePage; }
            set 
            {
                if (value != this.showAddDynamicContainerWelcomePage)
                {
                    this.showAddDynamicContainerWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the Add Environment welcome page
        /// </summary>
        public bool ShowAddEnvironmentWelcomePage
        {
            get { return this.showAddEnvironmentWelcomePage; }
            set 
            {
                if (value != this.showAddEnvironmentWelcomePage)
                {
                    this.showAddEnvironmentWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the Add Folder welcome page
        /// </summary>
        public bool ShowAddFolderWelcomePage
        {
            get { return this.showAddFolderWelcomePage; }
            set 
            {
                if (value != this.showAddFolderWelcomePage)
                {
                    this.showAddFolderWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the Add MsSql Database Info welcome page
        /// </summary>
        public bool ShowAddMsSqlDatabaseInfoWelcomePage
        {
            get { return this.showAddMsSqlDatabaseInfoWelcomePage; }
            set 
            {
                if (value != this.showAddMsSqlDatabaseInfoWelcomePage)
                {
                    this.showAddMsSqlDatabaseInfoWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the Add Repository welcome page
        /// </summary>
        public bool ShowAddRepositoryWelcomePage
        {
            get { return this.showAddRepositoryWelcomePage; }
            set 
            {
                if (value != this.showAddRepositoryWelcomePage)
                {
                    this.showAddRepositoryWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the Add Static Container welcome page
        /// </summary>
        public bool ShowAddStaticContainerWelcomePage
        {
            get { return this.showAddStaticContainerWelcomePage; }
            set 
            {
                if (value != this.showAddStaticContainerWelcomePage)
                {
                    this.showAddStaticContainerWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the ExportEnvironment welcome page
        /// </summary>
        public bool ShowExportEnvironmentWelcomePage
        {
            get { return this.showExportEnvironmentWelcomePage; }
            set 
            {
                if (value != this.showExportEnvironmentWelcomePage)
                {
                    this.showExportEnvironmentWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show the ImportEnvironment welcome page
        /// </summary>
        public bool ShowImportEnvironmentWelcomePage
        {
            get { return this.showImportEnvironmentWelcomePage; }
            set 
            {
                if (value != this.showImportEnvironmentWelcomePage)
                {
                    this.showImportEnvironmentWelcomePage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets the single instance of the ContainerUISettings
        /// </summary>
        public static ContainerUISettings Instance
        {
            get
            {
                // Reads without locking; CreateInstance locks and checks again, so only one
                // instance is ever assigned.
                return instance ?? CreateInstance();
            }
        }

        private static ContainerUISettings CreateInstance()
        {
            // Locking on the Type object is shared with any other code that locks on the same
            // type.
            lock (typeof(ContainerUISettings))
            {
                bool bLoaded = false;
                if (null == instance)
                {
                    // A failed or absent load returns null here, which triggers the fallback to
                    // defaults below.
                    instance = Configuration.Settings.Load(fileName, typeof(ContainerUISettings)) as ContainerUISettings;
                    bLoaded = true;
                }

                if (null == instance)
                {
                    // Defaults apply when the file cannot be loaded.
                    instance = new ContainerUISettings();
                    bLoaded = true;
                }

                // Registered in Settings.Items only by the call that created the instance, so a
                // second caller after the first does not add it twice.
                if (bLoaded && null != instance)
                {
                    Configuration.Settings.Items.Add(instance);
                }
            }
            return instance;
        }
    }
}
