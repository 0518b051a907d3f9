using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik.Configuration;

namespace PeltaVik.Configuration
{
    /// <summary>
    /// Represents the package related user interface settings for Combine.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    [SettingsBitmap(typeof(PackageUISettings))]
    public class PackageUISettings : Settings
    {
        /// <summary>
        /// Both defaults are true; the ShouldSerialize and Reset methods depend on these same
        /// values.
        /// </summary>
        private bool showAddScheduledTaskWelcomePage = true;
        private bool verifyAddScheduledTaskCredentials = true;

        /// <summary>
        /// Process-wide singleton created by Instance.
        /// </summary>
        private static PackageUISettings instance;
        private static readonly string fileName = "PackageUISettings.xml";

        /// <summary>
        /// Gets a user readable English name, e.g. "Output Window".
        /// </summary>
        /// <value>
        /// The name of the settings category as displayed to users
        /// </value>
        public override string DisplayName
        {
            get
            {
                return "Package Explorer";
            }
        }

        /// <summary>
        /// Gets the default file name for storage of the settings object.
        /// </summary>
        /// <value>The default name of the file.</value>
        public override String FileName
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Settings"/> is displayed in the options screen.
        /// </summary>
        public override bool ShowInOptions
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add scheduled task welcome page is displayed when beginning a new task.
        /// </summary>
        public bool ShowAddScheduledTaskWelcomePage
        {
            get
            {
                return this.showAddScheduledTaskWelcomePage;
            }
            set
            {
                if (value != this.showAddScheduledTaskWelcomePage)
                {
                    this.showAddScheduledTaskWelcomePage = value;
                    // Raised only on real change, so assigning the current value never triggers a
                    // save.
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether system credentials are automatically verified when the username and password are supplied.
        /// </summary>
        public bool VerifyAddScheduledTaskCredentials
        {
            get
            {
                return this.verifyAddScheduledTaskCredentials;
            }
            set
            {
                if (value != this.verifyAddScheduledTaskCredentials)
                {
                    this.verifyAddScheduledTaskCredentials = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current Settings object. If no global settings object currently exists, then one is automatically created.
        /// </summary>
        /// <value>The current Settings object.</value>
        public static PackageUISettings Instance
        {
            get
            {
                // The unlocked check is a fast path; CreateInstance repeats it under the lock.
                if (instance == null)
                {
                    CreateInstance();
                }

                return instance;
            }
        }

        /// <summary>
        /// Creates a default instance of this class.
        /// </summary>
        protected static void CreateInstance()
        {
            // Locks on the type object, shared with any other code that locks it.
            lock (typeof(PackageUISettings))
            {
                var created = false;
                if (instance == null)
                {
                    // A missing or unreadable file, or one of another type, yields null and falls
                    // through to defaults.
                    instance = Load(fileName, typeof(PackageUISettings), null) as PackageUISettings;
                    created = true;
                }

                if (instance == null)
                {
                    instance = new PackageUISettings();
                    created = true;
                }
                    
                // Registered once, with auto-save, only after this call actually assigned the
                // instance.
                if (created && instance != null)
                {
                    instance.AutoSaveEnabled = true;
                    Items.Add(instance);
                }
            }
        }

        /// <summary>
        /// Indicates whether any package ui setting properties are set.
        /// </summary>
        /// <returns>True if any of the package ui setting properties are set; otherwise, false.</returns>
        public bool ShouldSerialize()
        {
            // False when all values are default, so an unchanged file need not be written.
            return ShouldSerializeShowAddScheduledTaskWelcomePage() || ShouldSerializeVerifyAddScheduledTaskCredentials();
        }

        /// <summary>
        /// Resets this <see cref="PackageUISettings.ShowAddScheduledTaskWelcomePage"/> to its default value.
        /// </summary>
        public void ResetShowAddScheduledTaskWelcomePage()
        {
            ShowAddScheduledTaskWelcomePage = true;
        }

        /// <summary>
        /// Resets this <see cref="PackageUISettings.VerifyAddScheduledTaskCredentials"/> to its default value.
        /// </summary>
        public void ResetVerifyAddScheduledTaskCredentials()
        {
            VerifyAddScheduledTaskCredentials = true;
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeShowAddScheduledTaskWelcomePage()
        {
            // The default is true, so only false is persisted.
            return !ShowAddScheduledTaskWelcomePage;
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeVerifyAddScheduledTaskCredentials()
        {
            return !VerifyAddScheduledTaskCredentials;
        }
    }
}
