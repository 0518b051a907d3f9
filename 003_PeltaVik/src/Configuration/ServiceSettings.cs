using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik.Configuration;

namespace PeltaVik.Configuration
{
    /// <summary>
    /// Represents the service related settings for Combine.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ServiceSettings : Settings
    {
        /// <summary>
        /// Defaults here must match the Reset and ShouldSerialize methods below: 10, true, 5, 5, 3,
        /// true.
        /// </summary>
        private int manageThreadCount = 10;
        private bool monitorEnabled = true;
        private int monitorThreadCount = 5;
        private int pollInterval = 5;
        private int serviceControlTimeout = 3;
        private bool showGatherInfoConfirmation = true;

        private static ServiceSettings instance;
        private static readonly string fileName = "ServiceSettings.xml";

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
                return "Services";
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
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the maximum number of threads Combine will use when controlling Windows services.
        /// </summary>
        [Category("Management")]
        [Description("Indicates whether the maximum number of threads Combine will use when controlling Windows services.")]
        [DisplayName("Thread Limit (Management)")]
        public int ManageThreadCount
        {
            get
            {
                return this.manageThreadCount;
            }
            set
            {
                // Clamped to 1 through 50, so 0 becomes 1 and 80 becomes 50.
                var newValue = MathEx.Range(value, 1, 50);
                if (newValue != this.manageThreadCount)
                {
                    this.manageThreadCount = newValue;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether combine will monitor the Windows services for their current status.
        /// </summary>
        [Category("Monitoring")]
        [Description("Indicates whether combine will monitor the Windows services for their current status.")]
        [DisplayName("Monitoring Enabled")]
        public bool MonitorEnabled
        {
            get
            {
                return this.monitorEnabled;
            }
            set
            {
                if (value != this.monitorEnabled)
                {
                    this.monitorEnabled = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the maximum number of threads Combine will use when monitoring Windows services.
        /// </summary>
        [Category("Monitoring")]
        [Description("Indicates whether the maximum number of threads Combine will use when monitoring Windows services.")]
        [DisplayName("Thread Limit (Monitor)")]
        public int MonitorThreadCount
        {
            get
            {
                return this.monitorThreadCount;
            }
            set
            {
                // Same 1 through 50 clamp as ManageThreadCount.
                var newValue = MathEx.Range(value, 1, 50);
                if (newValue != this.monitorThreadCount)
                {
                    this.monitorThreadCount = newValue;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of seconds to wait between polling Windows services for their current status.
        /// </summary>
        [Category("Monitoring")]
        [Description("Indicates the number of seconds to wait between polling Windows services for their current status.")]
        [DisplayName("Poll Interval (sec)")]
        public int PollInterval
        {
            get
            {
                return this.pollInterval;
            }
            set
            {
                var newValue = value;
                // Only a floor of 1 second; there is no upper limit.
                if (newValue < 1)
                {
                    newValue = 1;
                }
                if (newValue != this.pollInterval)
                {
                    this.pollInterval = newValue;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of minutes to wait for a Windows service to start, stop, or pause.
        /// </summary>
        [Category("Management")]
        [Description("Indicates the number of minutes to wait for a Windows service to start, stop, or pause.")]
        [DisplayName("Service Control Timeout (min)")]
        public int ServiceControlTimeout
        {
            get
            {
                return this.serviceControlTimeout;
            }
            set
            {
                var newValue = value;
                // At least 1 minute; no upper limit.
                if (newValue < 1)
                {
                    newValue = 1;
                }

                if (newValue != this.serviceControlTimeout)
                {
                    this.serviceControlTimeout = newValue;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Combine should show a confirmation dialog before gathering information when starting, stopping, or pausing a Windows service.
        /// </summary>
        [Category("Management")]
        [Description("Indicates whether Combine should show a confirmation dialog before gathering information when starting, stopping, or pausing a Windows service.")]
        [DisplayName("Show Confirmation (Gather Information)")]
        public bool ShowGatherInfoConfirmation
        {
            get
            {
                return this.showGatherInfoConfirmation;
            }
            set
            {
                if (value != this.showGatherInfoConfirmation)
                {
                    this.showGatherInfoConfirmation = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current Settings object. If no global settings object currently exists, then one is automatically created.
        /// </summary>
        /// <value>The current Settings object.</value>
        public static ServiceSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    // The unlocked check is a fast path; CreateInstance repeats it under the lock.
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
            lock (typeof(ServiceSettings))
            {
                var created = false;
                if (instance == null)
                {
                    // Null when loading fails or returns another type; defaults are then used.
                    instance = Load(fileName, typeof(ServiceSettings), null) as ServiceSettings;
                    created = true;
                }

                if (instance == null)
                {
                    instance = new ServiceSettings();
                    created = true;
                }
                    
                // Registered in Items only once, with auto-save turned on.
                if (created && instance != null)
                {
                    instance.AutoSaveEnabled = true;
                    Items.Add(instance);
                }
            }
        }

        /// <summary>
        /// Indicates whether any service setting properties are set.
        /// </summary>
        /// <returns>True if any of the service setting properties are set; otherwise, false.</returns>
        public bool ShouldSerialize()
        {
            // True if any property differs from its default.
            return ShouldSerializeManageThreadCount() || ShouldSerializeMonitorEnabled() || ShouldSerializeMonitorThreadCount() || ShouldSerializePollInterval() || ShouldSerializeServiceControlTimeout() || ShouldSerializeShowGatherInfoConfirmation();
        }

        /// <summary>
        /// Resets this <see cref="ServiceSettings.ManageThreadCount"/> to its default value.
        /// </summary>
        public void ResetManageThreadCount()
        {
            ManageThreadCount = 10;
        }

        /// <summary>
        /// Resets this <see cref="ServiceSettings.MonitorEnabled"/> to its default value.
        /// </summary>
        public void ResetMonitorEnabled()
        {
            MonitorEnabled = true;
        }

        /// <summary>
        /// Resets this <see cref="ServiceSettings.MonitorThreadCount"/> to its default value.
        /// </summary>
        public void ResetMonitorThreadCount()
        {
            MonitorThreadCount = 5;
        }

        /// <summary>
        /// Resets this <see cref="ServiceSettings.PollInterval"/> to its default value.
        /// </summary>
        public void ResetPollInterval()
        {
            PollInterval = 5;
        }

        /// <summary>
        /// Resets this <see cref="ServiceSettings.ServiceControlTimeout"/> to its default value.
        /// </summary>
        public void ResetServiceControlTimeout()
        {
            ServiceControlTimeout = 3;
        }

        /// <summary>
        /// Resets this <see cref="ServiceSettings.ShowGatherInfoConfirmation"/> to its default value.
        /// </summary>
        public void ResetShowGatherInfoConfirmation()
        {
            ShowGatherInfoConfirmation = true;
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeManageThreadCount()
        {
            return !(10 == ManageThreadCount);
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeMonitorEnabled()
        {
            return !MonitorEnabled;
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeMonitorThreadCount()
        {
            return !(5 == MonitorThreadCount);
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializePollInterval()
        {
            return !(5 == PollInterval);
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeServiceControlTimeout()
        {
            return !(3 == ServiceControlTimeout);
        }

        /// <summary>
        /// Indicates whether the property should be persisted based on set semantics.
        /// </summary>
        /// <returns>True if the value of this property has changed and should be persisted in a serialization stream; otherwise, false.</returns>
        public bool ShouldSerializeShowGatherInfoConfirmation()
        {
            return !ShowGatherInfoConfirmation;
        }
    }
}
