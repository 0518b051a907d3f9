/*
 * Editor settings for the SQL dialect, kept as a lazily created singleton and loaded from and
 * saved to an XML file through the base Settings class. Each setter raises OnSettingsChanged only
 * when the value actually changes. The ResetX and ShouldSerializeX pairs follow the
 * System.ComponentModel and XmlSerializer convention: default values are omitted from the file,
 * and a property grid can restore them. The two derived AutoCaseCorrect flags are hidden from the
 * grid and not serialized.
 */
using System;
using System.Xml.Serialization;

namespace PeltaVik.UI.Editor.MsSql
{
	[XmlSerializerAssemblyAttribute("PeltaVik.UI.Editor.XmlSerializers")]
	[Serializable]
	public class MsSqlSettings : PeltaVik.Configuration.Settings
	{
		#region Constructors

		public MsSqlSettings() : base() { }
		#endregion

		#region Fields

		/// <summary>
		/// Filled only by CreateInstance.
		/// </summary>
		private static MsSqlSettings instance = null;

		/// <summary>
		/// These defaults must match the values used in the Reset methods and the ShouldSerialize
		/// methods below. Otherwise settings equal to the field defaults would be written out, or
		/// changed settings would be dropped.
		/// </summary>
		private bool alwaysIncludeSquareBrackets = false;
		private AutoCaseCorrectStyle autoCaseCorrectStyle = AutoCaseCorrectStyle.Upper;
		private bool autoCaseCorrectEnabled = true;
		private AutoCaseCorrectTarget autoCaseCorrectTarget = AutoCaseCorrectTarget.IntelliPromptOnly;
		private bool showInaccessibleDBsInMemberLists = false;
		private bool showSystemObjectsInMemberLists = true;

		#endregion

		#region Properties

		[System.ComponentModel.Category("IntelliPrompt Member Lists"), System.ComponentModel.Description("Determines whether all objects will be wrapped in square brackets. When disabled, only objects whose name contains a whitespace character will be wrapped in square brackets."), System.ComponentModel.DisplayName("Always Include Square Brackets")]
		public bool AlwaysIncludeSquareBrackets
		{
			get { return this.alwaysIncludeSquareBrackets; }
			set
			{
				// Assigning the same value raises no change event.
				if (value != this.alwaysIncludeSquareBrackets)
				{
					this.alwaysIncludeSquareBrackets = value;
					this.OnSettingsChanged();
				}
			}
		}

		[System.ComponentModel.Category("Auto Case Correct"), System.ComponentModel.Description("Determines whether the case of keywords will be auto-corrected."), System.ComponentModel.DisplayName("Auto Case Correct Enabled")]
		public bool AutoCaseCorrectEnabled
		{
			get { return this.autoCaseCorrectEnabled; }
			set
			{
				if (value != this.autoCaseCorrectEnabled)
				{
					this.autoCaseCorrectEnabled = value;
					this.OnSettingsChanged();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		[XmlIgnore]
		public bool AutoCaseCorrectEnabledForEntireDocument
		{
			// True only when correction is enabled and the target is EntireDocument.
			get { return this.AutoCaseCorrectEnabled && (this.AutoCaseCorrectTarget == MsSql.AutoCaseCorrectTarget.EntireDocument); }
		}

		[System.ComponentModel.Browsable(false)]
		[XmlIgnore]
		public bool AutoCaseCorrectEnabledForIntelliPrompt
		{
			// Ignores the target, so both IntelliPromptOnly and EntireDocument count.
			get { return this.AutoCaseCorrectEnabled; }
		}

		[System.ComponentModel.Category("Auto Case Correct"), System.ComponentModel.Description("Determines what style to use when auto-correcting the case of keywords."), System.ComponentModel.DisplayName("Auto Case Correct Style")]
		public AutoCaseCorrectStyle AutoCaseCorrectStyle
		{
			get { return this.autoCaseCorrectStyle; }
			set
			{
				if (value != this.autoCaseCorrectStyle)
				{
					this.autoCaseCorrectStyle = value;
					this.OnSettingsChanged();
				}
			}
		}

		[System.ComponentModel.Category("Auto Case Correct"), System.ComponentModel.Description("Determines what text is automatically corrected."), System.ComponentModel.DisplayName("Auto Case Correct Target")]
		public AutoCaseCorrectTarget AutoCaseCorrectTarget
		{
			get { return this.autoCaseCorrectTarget; }
			set
			{
				if (value != this.autoCaseCorrectTarget)
				{
					this.autoCaseCorrectTarget = value;
					this.OnSettingsChanged();
				}
			}
		}

		[System.ComponentModel.Category("IntelliPrompt Member Lists"), System.ComponentModel.Description("Determines whether databases that are not accessible by the current user are shown in member lists."), System.ComponentModel.DisplayName("Show Inaccessible DBs")]
		public bool ShowInaccessibleDBsInMemberLists
		{
			get { return this.showInaccessibleDBsInMemberLists; }
			set
			{
				if (value != this.showInaccessibleDBsInMemberLists)
				{
					this.showInaccessibleDBsInMemberLists = value;
					this.OnSettingsChanged();
				}
			}
		}

		[System.ComponentModel.Category("IntelliPrompt Member Lists"), System.ComponentModel.Description("Determines whether system objects are shown in member lists."), System.ComponentModel.DisplayName("Show System Objects")]
		public bool ShowSystemObjectsInMemberLists
		{
			get { return this.showSystemObjectsInMemberLists; }
			set
			{
				if (value != this.showSystemObjectsInMemberLists)
				{
					this.showSystemObjectsInMemberLists = value;
					this.OnSettingsChanged();
				}
			}
		}

		public override string DisplayName
		{
			get { return "Editor (MsSql)"; }
		}

		public override string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// The same name serves both the FileName override and the Load call in CreateInstance.
		/// </summary>
		private static readonly string fileName = "MsSqlSettings.xml";

		/// <summary>
		/// The null check here is repeated inside the lock in CreateInstance. A caller that waited
		/// on the lock therefore finds the instance set and does not load it again.
		/// </summary>
		public static MsSqlSettings Instance
		{
			get
			{
				if (null == instance)
				{
					CreateInstance();
				}

				return instance;
			}
		}

		public override bool ShowInOptions
		{
			get { return true; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the settings from the file. If Load returns null or something other than
		/// MsSqlSettings, a default instance is created instead. A newly made instance gets
		/// AutoSaveEnabled and is added to Settings.Items. When an instance already exists, nothing
		/// happens.
		/// </summary>
		public static void CreateInstance()
		{
			lock (typeof(MsSqlSettings))
			{
				bool addInstanceToSettingsItems = false;

				if (instance == null)
				{
					instance = PeltaVik.Configuration.Settings.Load(fileName, typeof(MsSqlSettings), null) as MsSqlSettings;
					addInstanceToSettingsItems = true;
				}

				if (instance == null)
				{
					instance = new MsSqlSettings();
					addInstanceToSettingsItems = true;
				}

				// The flag is set whenever the instance was null on entry, so an existing instance
				// is never added to Items twice.
				if (addInstanceToSettingsItems && (instance != null))
				{
					instance.AutoSaveEnabled = true;
					PeltaVik.Configuration.Settings.Items.Add(instance);
				}
			}
		}

		/// <summary>
		/// Goes through the setter, so resetting a changed value raises OnSettingsChanged.
		/// </summary>
		public void ResetAlwaysIncludeSquareBrackets()
		{
			this.AlwaysIncludeSquareBrackets = false;
		}

		public void ResetAutoCaseCorrectEnabled()
		{
			this.AutoCaseCorrectEnabled = true;
		}

		public void ResetAutoCaseCorrectStyle()
		{
			this.AutoCaseCorrectStyle = AutoCaseCorrectStyle.Upper;
		}

		public void ResetAutoCaseCorrectTarget()
		{
			this.AutoCaseCorrectTarget = AutoCaseCorrectTarget.IntelliPromptOnly;
		}

		public void ResetShowInaccessibleDBsInMemberLists()
		{
			this.ShowInaccessibleDBsInMemberLists = false;
		}

		public void ResetShowSystemObjectsInMemberLists()
		{
			this.ShowSystemObjectsInMemberLists = true;
		}

		/// <summary>
		/// Each ShouldSerialize method returns true only when the value differs from its default.
		/// AutoCaseCorrectEnabled defaults to true, so it is written only when false, and the style
		/// only when it is not Upper.
		/// </summary>
		public bool ShouldSerializeAlwaysIncludeSquareBrackets()
		{
			return this.AlwaysIncludeSquareBrackets;
		}

		public bool ShouldSerializeAutoCaseCorrectEnabled()
		{
			return !this.AutoCaseCorrectEnabled;
		}

		public bool ShouldSerializeAutoCaseCorrectStyle()
		{
			return AutoCaseCorrectStyle.Upper != this.AutoCaseCorrectStyle;
		}

		public bool ShouldSerializeAutoCaseCorrectTarget()
		{
			return AutoCaseCorrectTarget.IntelliPromptOnly != this.AutoCaseCorrectTarget;
		}

		public bool ShouldSerializeShowInaccessibleDBsInMemberLists()
		{
			return this.ShowInaccessibleDBsInMemberLists;
		}

		public bool ShouldSerializeShowSystemObjectsInMemberLists()
		{
			return !this.ShowSystemObjectsInMemberLists;
		}

		#endregion
	}
}
