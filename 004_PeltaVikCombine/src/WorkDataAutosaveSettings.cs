/*
 * Holds the autosave options (target folder, the three save triggers, interval in minutes and a
 * password) as one lazily created shared object persisted to an XML file through the Settings base
 * class. The Instance getter calls CreateInstance, which loads the file, repeatedly decrypts the
 * stored password, or falls back to built-in defaults when loading yields nothing, then registers
 * the object in Settings.Items. Property setters raise OnSettingsChanged only when the value
 * actually differs. Save writes the password in encrypted form and restores the readable value in
 * memory afterwards.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

using PeltaVik.Configuration;
using PeltaVik.Security.Cryptography;
using PeltaVik.Text;

namespace PeltaVik.Combine
{
	[Serializable()]
	[System.Xml.Serialization.XmlSerializerAssemblyAttribute("PeltaVik.Combine.XmlSerializers")]
	[SettingsBitmap(typeof(WorkDataAutosaveSettings))]
	public class WorkDataAutosaveSettings : Settings
	{
		private bool settingsXMLFileMissing;

		public WorkDataAutosaveSettings()
		{
		}
		
		/// <summary>
		/// Builds the defaults used when no settings could be loaded: the Personal folder plus
		/// Combine\Autosave, an empty password, all three triggers on and a one-minute interval.
		/// </summary>
		public WorkDataAutosaveSettings(bool settingsXMLFileMissing)
		{
			this.settingsXMLFileMissing = settingsXMLFileMissing;

			this.savingFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Combine\Autosave");
			this.password = string.Empty;
			this.saveOnClose = true;
			this.saveOnInterval = true;
			this.saveOnOpen = true;
			this.intervalInMinutes = 1;
		}

		private static WorkDataAutosaveSettings instance;

		protected static void CreateInstance()
		{
			// Locking on the type object serialises concurrent first calls, and the null check
			// inside the lock means only one caller loads and registers the instance.
			lock (typeof(WorkDataAutosaveSettings))
			{
				bool unknown = false;
				if (instance == null)
				{
					instance = Settings.Load(fileName, typeof(WorkDataAutosaveSettings)) as WorkDataAutosaveSettings;
					if (instance != null)
					{
						// A stored password longer than ten million characters is cleared instead
						// of decrypted.
						if (instance.password.Length > 10000000)
							instance.password = "";
						else
						{
							bool flag = true;
							// Decrypt is applied again and again until it throws, keeping the last
							// value that decrypted cleanly; e.g. if two calls succeed and the
							// third throws, the password holds the result of the second.
							while (flag)
								try
								{
									instance.password = DataProtection.Decrypt(instance.password);
								}
								catch (System.Exception)
								{
									flag = false;
								}
						}
						unknown = true;
					}
				}
				// Reached when Load returned null or an object the as cast rejected, so the
				// default-filled constructor is used.
				if (instance == null)
				{
					instance = new WorkDataAutosaveSettings(true);
					unknown = true;
				}

				// unknown is set only on the paths where this call created the instance, so the
				// object is added to Settings.Items once.
				if ((unknown) && (instance != null))
					Settings.Items.Add(instance);
			}
		}

		public static WorkDataAutosaveSettings Instance
		{
			get
			{
				if (instance == null)
					CreateInstance();
				return instance;
			}
		}

		// The "DisplayName" property returns the friendly name for the class
		public override string DisplayName
		{
			get
			{
				return "Autosave Settings";
			}
		}

		// This is the file name where serialization/deserialization will occur. Each
		// settings class has a "FileName" property that is used to load/save the class
		private static readonly string fileName = "CombineAutosaveSettings.xml";
		public override string FileName
		{
			get
			{
				return fileName;
			}
		}

		public override bool ShowInOptions
		{
			get
			{
				return true;
			}
		}

		private static readonly string savingFileExtension = @".cas";
		public string SavingFileExtension
		{
			get
			{
				return savingFileExtension;
			}
		}

		private static readonly string savingSubPathPeriodic = @"Periodic";
		public string SavingSubPathPeriodic
		{
			get
			{
				return savingSubPathPeriodic;
			}
		}

		private static readonly string savingSubPathOnExit = @"OnExit";
		public string SavingSubPathOnExit
		{
			get
			{
				return savingSubPathOnExit;
			}
		}

		private static readonly string savingPatternPeriodic = @"yyyy_MM_dd_HH-mm-ss";
		public string SavingPatternPeriodic
		{
			get
			{
				return savingPatternPeriodic;
			}
		}

		private int intervalInMinutes;
		public int RepeatInterval
		{
			get
			{
				return intervalInMinutes;
			}
			set
			{
				if (value != intervalInMinutes)
				{
					intervalInMinutes = value;
					OnSettingsChanged();
				}
			}
		}

		private string savingFolderPath;
		public string SavingFolder
		{
			get
			{
				return savingFolderPath;
			}
			set
			{
				// Ordinal comparison means a change only in letter case still counts as a change
				// and raises OnSettingsChanged.
				if (String.CompareOrdinal(value, savingFolderPath) != 0)
				{
					savingFolderPath = value;
					OnSettingsChanged();
				}
			}
		}

		private bool saveOnOpen;
		public bool SavingOnOpen
		{
			get
			{
				return saveOnOpen;
			}
			set
			{
				if (saveOnOpen != value)
				{
					saveOnOpen = value;
					OnSettingsChanged();
				}
			}
		}

		private bool saveOnClose;
		public bool SavingOnClose
		{
			get
			{
				return saveOnClose;
			}
			set
			{
				if (saveOnClose != value)
				{
					saveOnClose = value;
					OnSettingsChanged();
				}
			}
		}

		private bool saveOnInterval;
		public bool SavingOnInterval
		{
			get
			{
				return saveOnInterval;
			}
			set
			{
				if (saveOnInterval != value)
				{
					saveOnInterval = value;
					OnSettingsChanged();
				}
			}
		}		
	
		private string password;
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				// A null value is stored as an empty string, so Password never returns null after
				// being set.
				if (value == null)
					value = string.Empty;
				if (String.CompareOrdinal(value, password) != 0)
				{
					password = value;
					OnSettingsChanged();
				}
			}
		}

		public override bool Save()
		{
			// Only the file receives the encrypted value; the finally block decrypts it back so
			// the in-memory password stays readable even if Settings.Save throws.
			password = DataProtection.Encrypt(password);
			try
			{
				return PeltaVik.Configuration.Settings.Save(FileName, this, new NoPreambleUTF8EncodingEx());
			}
			finally
			{
				password = DataProtection.Decrypt(password);
			}
		}
	}
}
