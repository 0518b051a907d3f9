/*
 * Lazily created singleton of source-control preferences, stored in SourceControlSettings.xml
 * through the Settings base. Instance loads the file on first use or builds defaults, then turns
 * on auto-save and registers the object in Settings.Items. Each setter stores a value only when it
 * differs and then calls OnSettingsChanged, which raises SettingsChanged and saves now or later.
 * ResetX methods restore defaults through the setters, and ShouldSerializeX methods report a
 * property only when it differs from its default, the naming the property grid and XmlSerializer
 * look for.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using PeltaVik.Xml.Serialization;

namespace PeltaVik.Configuration {
	[Serializable]
	[SettingsBitmap( typeof( SourceControlSettings ) )]
	[XmlSerializerAssembly( "PeltaVik.XmlSerializers" )]
	public class SourceControlSettings : Settings {
		/// <summary>
		/// These initial values are the defaults that the Reset and ShouldSerialize methods below
		/// mirror; the three booleans declared further down default to false.
		/// </summary>
		private bool aldonPromptForTaskOnPackageAutoCheckout = true;
		private bool aldonPromptForTaskOnScriptAutoCheckout = true;
		/// <summary>
		/// "None" is the default provider name; ShouldSerializeSelectedSCCProviderName compares
		/// against it ignoring case.
		/// </summary>
		private string selectedSCCProviderName = "None";
		private string selectedAnyFileMappingLocalFolder = string.Empty;
		private string selectedAnyFileMappingSCCProject = string.Empty;
		private string selectedAnyFileMappingSCCServer = string.Empty;
		private string userName = string.Empty;

		public override string DisplayName {
			get { return "Source Control"; }
		}

		public override string FileName {
			get { return fileName; }
		}

		public override bool ShowInOptions {
			get { return true; }
		}

		[ Description( "Determines whether Combine will prompt the user to select a Task when a Package is automatically checked out." ) ]
		[ DisplayName( "Prompt on Package Auto-Checkout (Aldon only)" ) ]
		public bool AldonPromptForTaskOnPackageAutoCheckout {
			get { return aldonPromptForTaskOnPackageAutoCheckout; }
			set {
				// Assigning the current value does nothing; a changed value triggers
				// OnSettingsChanged and so a save, or a deferred one.
				if ( value != aldonPromptForTaskOnPackageAutoCheckout ) {
					aldonPromptForTaskOnPackageAutoCheckout = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Determines whether Combine will prompt the user to select a Task when a Script is automatically checked out." ) ]
		[ DisplayName( "Prompt on Script Auto-Checkout (Aldon only)" ) ]
		public bool AldonPromptForTaskOnScriptAutoCheckout {
			get { return aldonPromptForTaskOnScriptAutoCheckout; }
			set {
				if ( value != aldonPromptForTaskOnScriptAutoCheckout ) {
					aldonPromptForTaskOnScriptAutoCheckout = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies the name of the selected Source Control provider." ) ]
		[ DisplayName( "Select Source Control provider" ) ]
		public string SelectedSCCProviderName {
			get { return selectedSCCProviderName; }
			set {
				// Strings compare by value with !=, so setting null on an empty field counts as a
				// change.
				if ( value != selectedSCCProviderName ) {
					selectedSCCProviderName = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies whether to get all controlled items when from Source Control when opening a package." ) ]
		[ DisplayName( "Set 'Get All when opening package' property" ) ]
		public bool GetAllWhenOpeningPackage {
			get { return getAllWhenOpeningPackage; }
			set {
				if ( value != getAllWhenOpeningPackage ) {
					getAllWhenOpeningPackage = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies whether to checkin all controlled items to Source Control when saving a package." ) ]
		[ DisplayName( "Set 'Checkin All when saving package' property" ) ]
		public bool CheckinAllWhenSavingPackage {
			get { return checkinAllWhenSavingPackage; }
			set {
				if ( value != checkinAllWhenSavingPackage ) {
					checkinAllWhenSavingPackage = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies whether to leave items checked out when checking in." ) ]
		[ DisplayName( "Set 'Leave items checked out when checking in' property" ) ]
		public bool LeaveCheckedOutWhenCheckingIn {
			get { return leaveCheckedOutWhenCheckingIn; }
			set {
				if ( value != leaveCheckedOutWhenCheckingIn ) {
					leaveCheckedOutWhenCheckingIn = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies the name of the AnyFileMappingLocalFolder." ) ]
		[ DisplayName( "Select AnyFileMappingLocalFolder" ) ]
		public string SelectedAnyFileMappingLocalFolder {
			get { return selectedAnyFileMappingLocalFolder; }
			set {
				if ( value != selectedAnyFileMappingLocalFolder ) {
					selectedAnyFileMappingLocalFolder = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies the name of the AnyFileMappingSCCProject." ) ]
		[ DisplayName( "Select AnyFileMappingSCCProject" ) ]
		public string SelectedAnyFileMappingSCCProject {
			get { return selectedAnyFileMappingSCCProject; }
			set {
				if ( value != selectedAnyFileMappingSCCProject ) {
					selectedAnyFileMappingSCCProject = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies the name of the AnyFileMappingSCCServer." ) ]
		[ DisplayName( "Select AnyFileMappingSCCServer" ) ]
		public string SelectedAnyFileMappingSCCServer {
			get { return selectedAnyFileMappingSCCServer; }
			set {
				if ( value != selectedAnyFileMappingSCCServer ) {
					selectedAnyFileMappingSCCServer = value;
					OnSettingsChanged();
				}
			}
		}

		[ Description( "Specifies the default user name to pass to the Source Control provider." ) ]
		[ DisplayName( "User Name" ) ]
		public string UserName {
			get { return userName; }
			set {
				if ( value != userName ) {
					userName = value;
					OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Relative name; Settings.Load and Save join it with SettingsDirectory.SettingsPath.
		/// </summary>
		private static readonly string fileName = "SourceControlSettings.xml";
		private bool getAllWhenOpeningPackage;
		/// <summary>
		/// Assigned only inside CreateInstance, under a lock on the type object.
		/// </summary>
		private static SourceControlSettings instance;
		private bool checkinAllWhenSavingPackage;
		private bool leaveCheckedOutWhenCheckingIn;

		public static SourceControlSettings Instance {
			get {
				// The null check is repeated inside CreateInstance's lock, so concurrent first
				// calls assign the instance once.
				if ( instance == null ) {
					CreateInstance();
				}
				return instance;
			}
		}

		public static void CreateInstance() {
			lock ( typeof( SourceControlSettings ) ) {
				bool isNew = false;

				if ( instance == null ) {
					// A missing or unreadable file gives null here, which the next step handles.
					instance = Settings.Load( fileName, typeof( SourceControlSettings ) ) as SourceControlSettings;
					isNew = true;
				}
				if ( instance == null ) {
					// Falls back to a fresh instance holding the field defaults.
					instance = new SourceControlSettings();
					isNew = true;
				}
				// isNew is set only when the instance was just loaded or built, so a second call
				// adds no duplicate to Settings.Items.
				if ( isNew && instance != null ) {
					// Enabled only after loading, so the setters run during deserialization do not
					// trigger saves.
					instance.AutoSaveEnabled = true;
					Settings.Items.Add( instance );
				}
			}
		}

		/// <summary>
		/// True when any property differs from its default; with all defaults there is nothing
		/// worth writing.
		/// </summary>
		public bool ShouldSerialize() {
			return ShouldSerializeAldonPromptForTaskOnPackageAutoCheckout() ||
				ShouldSerializeAldonPromptForTaskOnScriptAutoCheckout() ||
				ShouldSerializeCheckinAllWhenSavingPackage() ||
				ShouldSerializeGetAllWhenOpeningPackage() ||
				ShouldSerializeLeaveCheckedOutWhenCheckingIn() ||
				ShouldSerializeSelectedAnyFileMappingLocalFolder() ||
				ShouldSerializeSelectedAnyFileMappingSCCProject() ||
				ShouldSerializeSelectedAnyFileMappingSCCServer() ||
				ShouldSerializeSelectedSCCProviderName() ||
				ShouldSerializeUserName();
		}

		/// <summary>
		/// Resetting goes through the setter, so SettingsChanged and a save follow only if the
		/// value actually changes.
		/// </summary>
		public void ResetAldonPromptForTaskOnPackageAutoCheckout() {
			AldonPromptForTaskOnPackageAutoCheckout = true;
		}

		public void ResetAldonPromptForTaskOnScriptAutoCheckout() {
			AldonPromptForTaskOnScriptAutoCheckout = true;
		}

		public void ResetCheckinAllWhenSavingPackage() {
			CheckinAllWhenSavingPackage = false;
		}

		public void ResetGetAllWhenOpeningPackage() {
			GetAllWhenOpeningPackage = false;
		}

		public void ResetLeaveCheckedOutWhenCheckingIn() {
			LeaveCheckedOutWhenCheckingIn = false;
		}

		public void ResetSelectedAnyFileMappingLocalFolder() {
			SelectedAnyFileMappingLocalFolder = string.Empty;
		}

		public void ResetSelectedAnyFileMappingSCCProject() {
			SelectedAnyFileMappingSCCProject = string.Empty;
		}

		public void ResetSelectedAnyFileMappingSCCServer() {
			SelectedAnyFileMappingSCCServer = string.Empty;
		}

		public void ResetSelectedSCCProviderName() {
			SelectedSCCProviderName = "None";
		}

		public void ResetUserName() {
			UserName = string.Empty;
		}

		/// <summary>
		/// The default is true, so only false is worth writing.
		/// </summary>
		public bool ShouldSerializeAldonPromptForTaskOnPackageAutoCheckout() {
			return !AldonPromptForTaskOnPackageAutoCheckout;
		}

		public bool ShouldSerializeAldonPromptForTaskOnScriptAutoCheckout() {
			return !AldonPromptForTaskOnScriptAutoCheckout;
		}

		/// <summary>
		/// The default is false, so only true is worth writing.
		/// </summary>
		public bool ShouldSerializeCheckinAllWhenSavingPackage() {
			return CheckinAllWhenSavingPackage;
		}

		public bool ShouldSerializeGetAllWhenOpeningPackage() {
			return GetAllWhenOpeningPackage;
		}

		public bool ShouldSerializeLeaveCheckedOutWhenCheckingIn() {
			return LeaveCheckedOutWhenCheckingIn;
		}

		/// <summary>
		/// Empty and null both count as the default.
		/// </summary>
		public bool ShouldSerializeSelectedAnyFileMappingLocalFolder() {
			return !string.IsNullOrEmpty( SelectedAnyFileMappingLocalFolder );
		}

		public bool ShouldSerializeSelectedAnyFileMappingSCCProject() {
			return !string.IsNullOrEmpty( SelectedAnyFileMappingSCCProject );
		}

		public bool ShouldSerializeSelectedAnyFileMappingSCCServer() {
			return !string.IsNullOrEmpty( SelectedAnyFileMappingSCCServer );
		}

		/// <summary>
		/// Case-insensitive, so "none" or "NONE" also counts as the default and is not written.
		/// </summary>
		public bool ShouldSerializeSelectedSCCProviderName() {
			return string.Compare( SelectedSCCProviderName, "None", StringComparison.OrdinalIgnoreCase ) != 0;
		}

		public bool ShouldSerializeUserName() {
			return !string.IsNullOrEmpty( UserName );
		}
	} // class
} // namespace
