/*
 * Holds the Packages options as one shared instance that is loaded from its XML settings file or
 * built with defaults, then switched to auto-save and added to Settings.Items. Each simple setter
 * stores a value and calls OnSettingsChanged only when the value differs. The e-mail address
 * collection and the repository connection forward their own PropertyChanged events to
 * OnSettingsChanged; these handlers are wired in the constructor, again after deserialization, and
 * whenever the connection object is replaced. Repository server name, database name and encrypted
 * credentials are write-only: their getters return null and their ShouldSerialize methods return
 * false, so values read into them are copied into the repository connection but never written back
 * out.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Runtime.Serialization;

using PeltaVik.Net.Mail;
using PeltaVik.Security;
using PeltaVik.Data.SqlClient;
using PeltaVik.Configuration;
using PeltaVik.Data;
using PeltaVik.ConnectionProperties;
using PeltaVik.Security.ProtectedObjects;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace PeltaVik.Packages
{
  /// <summary>
  /// Implements program settings related to Packages.
  /// </summary>
  [Serializable]
  [SettingsBitmap( typeof(PackageSettings) ), XmlSerializerAssemblyAttribute("PeltaVik.Packages.XmlSerializers")]
  public class PackageSettings: Settings, IDeserializationCallback
  {
    #region "Fields"
    /// <summary>
    /// Passed to Settings.Load when the shared instance is first built, and returned by the
    /// FileName override.
    /// </summary>
    private static readonly string fileName = "PackageSettings.xml";

    /// <summary>
    /// Shared instance; it is assigned only inside CreateInstance, under the type lock.
    /// </summary>
    private static PackageSettings instance = null;

    private AutoSaveResultEnabled autoSaveResultEnabled = AutoSaveResultEnabled.Prompt;
    private AutoSaveResultAppendFormat autoSaveResultAppendFormat = AutoSaveResultAppendFormat.DateTime;
    private string autoSaveResultDefaultPath = string.Empty;
    /// <summary>
    /// Left at the bool default of false, which matches the DefaultValue(false) on its property.
    /// </summary>
    private bool autoSaveResultOverwriteExistingFile;
    private bool autoSaveResultSaveOnCancel = false;
    private bool createNewPackagesInSubFolder = true;
    private AggregationType defaultAggregationType = AggregationType.IdenticalSchema;
    private string defaultPackagePath = string.Empty;
    private DefaultPackageType defaultPackageType = DefaultPackageType.Unwrapped;
    /// <summary>
    /// The setter clears and refills this collection instead of replacing it, so the
    /// PropertyChanged handler attached to it stays in place.
    /// </summary>
    private MailAddressExCollection emailNotificationAddresses = new MailAddressExCollection();
    private bool emailNotificationAttachMessages = true;
    private bool emailNotificationAttachOutput = true;
    private PackageNotificationEnabled emailNotificationEnabled = PackageNotificationEnabled.Never;
    private bool emailNotificationSendOnCancel = true;
    private AutoSaveResultEnabled repositoryAutoSaveResultEnabled = AutoSaveResultEnabled.Prompt;
    /// <summary>
    /// Replaced by the RepositoryConnectionProperties setter and by ResetConnectionProperties; the
    /// credential, server and database setters write into the current object instead.
    /// </summary>
    SqlConnectionProperties repositoryConnectionProperties = new SqlConnectionProperties();
    private bool repositoryStoreDetails = true;
    private bool repositoryCompressData = false;
    private bool repositoryTestConnectivity = true;
    private SavePackageBeforeExecutionType savePackageBeforeExecutionType = SavePackageBeforeExecutionType.Prompt;
    private bool showPackageExplorerBeforeExecution = false;

    #endregion

    #region "Constructors"

    /// <summary>
    /// Initializes a new instance of the PackageSettings class.
    /// </summary>
    public PackageSettings(): base()
    {        
      // subscribe to changes on our e-mail addresses
      EmailNotificationAddresses.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( EmailNotificationAddresses_PropertyChanged );

      // subscribe to property changes on our connection
      this.RepositoryConnectionProperties.PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler( RepositoryConnectionPropertiesPropertyChanged );
    }

    #endregion

    #region "Methods"

    /// <summary>
    /// Builds the shared instance: it tries Settings.Load first and falls back to a new default
    /// object when the load yields nothing or something that is not a PackageSettings. Only a newly
    /// made instance is put into Settings.Items with AutoSaveEnabled on, so the list never gets the
    /// same object twice.
    /// </summary>
    private static PackageSettings CreateInstance()
    {
      // Instance checks the field outside this lock, so two first callers can both get here; the
      // null check inside makes the second caller return the first caller's object instead of
      // loading again.
      lock ( typeof( PackageSettings ) )
      {
        // by default, if we find an instance we won't have to attach
        bool attach = false;

        // check if we don't already have an instance
        if ( instance == null )
        {
          // first try loading an instance from file
          instance = Settings.Load( fileName, typeof( PackageSettings ), null ) as PackageSettings;

          // indicate we should attach the newly created instance
          attach = true;
        }

        // if we still don't have an instance, create default settings
        if ( instance == null )
        {
          // create default settings
          instance = new PackageSettings();

          // indicate we should attach the newly created instance
          attach = true;
        }

        // do we need to attach an instance?
        if ( attach && instance != null )
        {
          // turn AutoSave on
          instance.AutoSaveEnabled = true;

          // attach an instance for serialization
          Settings.Items.Add( instance );
        }
      }

      // return what we've got
      return instance;
    }

    /// <summary>
    /// Runs after formatter deserialization, where the constructor is skipped, so the change
    /// handlers it would have attached are attached here.
    /// </summary>
    public void OnDeserialization( Object sender )
    {
      // A missing collection in the serialized data is replaced by an empty one, so the handler
      // has something to attach to.
      if ( emailNotificationAddresses == null )
      {
        emailNotificationAddresses = new MailAddressExCollection();
      }

      // realign our mail addresses event handler
      emailNotificationAddresses.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( EmailNotificationAddresses_PropertyChanged );

      // Same fallback for the connection: a missing value becomes a new default
      // SqlConnectionProperties.
      if ( repositoryConnectionProperties == null )
      {
        repositoryConnectionProperties = new SqlConnectionProperties();
      }

      repositoryConnectionProperties.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( RepositoryConnectionPropertiesPropertyChanged );
    }

    /// <summary>
    /// Goes through the setter, which empties the existing collection instead of swapping it, so
    /// the attached handler survives and OnSettingsChanged fires if there were addresses.
    /// </summary>
    public void ResetEmailNotificationAddresses()
    {
      EmailNotificationAddresses = new MailAddressExCollection();
    }

    /// <summary>
    /// Resets the ConnectionProperties to their default state.
    /// </summary>
    public void ResetConnectionProperties()
    {
      // Goes through the setter, so the new object gets the change handler and OnSettingsChanged
      // fires when it is not equal to the current one.
      this.RepositoryConnectionProperties = new SqlConnectionProperties();
    }

    public bool ShouldSerializeEmailNotificationAddresses()
    {
      // Writes the addresses only when at least one is present; a null or empty collection is left
      // out.
      return EmailNotificationAddresses != null && EmailNotificationAddresses.Count > 0;
    }

    /// <summary>
    /// Determines if the connection properties should be serialized to file.
    /// </summary>
    /// <returns>True if the connection properties should be serialized, otherwise false.</returns>
    public bool ShouldSerializeConnectionProperties()
    {
      // Defers the decision to the connection object, so default connection values are not
      // written.
      return ( ( this.RepositoryConnectionProperties != null ) && ( this.RepositoryConnectionProperties.ShouldSerialize() ) );
    }

    /// <summary>
    /// Always false: the database name is carried inside the connection properties, never as its
    /// own setting.
    /// </summary>
    public bool ShouldSerializeRepositoryDatabaseName() { return false; }

    /// <summary>
    /// Always false, so credentials are only ever read in, never written out in this form.
    /// </summary>
    public bool ShouldSerializeRepositoryEncryptedCredentials() { return false; }

    /// <summary>
    /// Always false, for the same reason as the database name.
    /// </summary>
    public bool ShouldSerializeRepositoryServerName() { return false; }

    #endregion

    #region "Accessors"

    /// <summary>
    /// Write-only: the getter always returns null and only the setter has an effect.
    /// </summary>
    [Browsable( false )]
    public ProtectedObject RepositoryEncryptedCredentials
    {
      get { return null; }
      // Finds an access token on the protected object and unlocks it; only if both succeed and the
      // payload is a DatabaseCredentials are the values copied into the current connection. A null
      // value, no token, a failed unlock or another payload type all leave the connection
      // unchanged.
      set
      {
        // there won't be a password
        DatabaseCredentials credentials = null;

        // pass in an empty string to get an access token
        AccessToken accessToken = value != null ? value.FindAccessToken( string.Empty ) : null;

        // unlock our value using the access token
        if ( accessToken != null && value.Unlock( accessToken ) )
        {
          credentials = value.ObjectToProtect as DatabaseCredentials;
        }

        if ( credentials != null )
        {
          // now lets set our new connection properties
          if ( credentials.AuthenticationType == DatabaseAuthenticationType.NTAuthentication )
          {
            // With NT authentication, integrated security is turned on and any user name and
            // password are cleared.
            this.repositoryConnectionProperties.IntegratedSecurity = true;
            this.repositoryConnectionProperties.UserID = string.Empty;
            this.repositoryConnectionProperties.Password = string.Empty;
          }
          else
          {
            // Otherwise SQL login is used, with the user name and password taken from the
            // credentials.
            this.repositoryConnectionProperties.IntegratedSecurity = false;
            this.repositoryConnectionProperties.UserID = credentials.UserName;
            this.repositoryConnectionProperties.Password = credentials.Password;
          }

          // Encryption is only ever switched on here; when UseEncryption is false the current
          // Encrypt setting is left as it was.
          if ( credentials.UseEncryption )
            this.repositoryConnectionProperties.ConnectionStringBuilder.Encrypt = true;
        }
      }
    }

    /// <summary>
    /// Name the base Settings class shows for this group of options.
    /// </summary>
    public override string DisplayName { get { return "Packages"; } }

    public override string FileName { get { return fileName; } }

    public override bool ShowInOptions { get { return true; } }

    /// <summary>
    /// Browsable(false) hides this from the property grid; the setter only stores and raises
    /// OnSettingsChanged when the value really changes.
    /// </summary>
    [Browsable( false )]
    [DefaultValue( AutoSaveResultAppendFormat.DateTime )]
    public AutoSaveResultAppendFormat AutoSaveResultAppendFormat
    {
      get { return autoSaveResultAppendFormat; }
      set
      {
        if ( value != autoSaveResultAppendFormat )
        {
          autoSaveResultAppendFormat = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( "" )]
    [Editor( typeof( FolderNameEditor ), typeof( UITypeEditor ) )]
    public string AutoSaveResultDefaultPath
    {
      get { return autoSaveResultDefaultPath; }
      set
      {
        // The string comparison is ordinal and case-sensitive, so a change in case alone still
        // counts as a change.
        if ( value != autoSaveResultDefaultPath )
        {
          autoSaveResultDefaultPath = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( AutoSaveResultEnabled.Prompt )]
    public AutoSaveResultEnabled AutoSaveResultEnabled
    {
      get { return autoSaveResultEnabled; }
      set
      {
        if ( value != autoSaveResultEnabled )
        {
          autoSaveResultEnabled = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( false )]
    public bool AutoSaveResultOverwriteExistingFile
    {
      get { return autoSaveResultOverwriteExistingFile; }
      set
      {
        if ( value != autoSaveResultOverwriteExistingFile )
        {
          autoSaveResultOverwriteExistingFile = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( false )]
    public bool AutoSaveResultSaveOnCancel
    {
      get { return autoSaveResultSaveOnCancel; }
      set
      {
        if ( value != autoSaveResultSaveOnCancel )
        {
          autoSaveResultSaveOnCancel = value;
          OnSettingsChanged();
        }
      }
    }

    /// <summary>
    /// Category, Description and DisplayName decide how this option shows up in the options
    /// property grid.
    /// </summary>
    [Description( "Indicates whether new Packages should be created in a sub-folder." )]
    [DisplayName( "Create New Packages In Sub-Folder" )]
    [DefaultValue( true )]
    public bool CreateNewPackagesInSubFolder
    {
      get { return createNewPackagesInSubFolder; }
      set
      {
        if ( value != createNewPackagesInSubFolder )
        {
          createNewPackagesInSubFolder = value;
          OnSettingsChanged();
        }
      }
    }

    [Category( "Aggregation" )]
    [Description( "Indicates the default method of aggregating results for use in new packages." )]
    [DisplayName( "Default Aggregation Type" )]
    [DefaultValue( AggregationType.IdenticalSchema )]
    public AggregationType DefaultAggregationType
    {
      get { return defaultAggregationType; }
      set
      {
        if ( value != defaultAggregationType )
        {
          defaultAggregationType = value;
          OnSettingsChanged();
        }
      }
    }

    /// <summary>
    /// Stored path; empty means "use the My Packages folder", which DefaultPackagePathResolved
    /// works out.
    /// </summary>
    [Browsable( false )]
    [DefaultValue( "" )]
    public string DefaultPackagePath
    {
      get { return defaultPackagePath; }
      set
      {
        if ( value != defaultPackagePath )
        {
          defaultPackagePath = value;
          OnSettingsChanged();
        }
      }
    }

    /// <summary>
    /// XmlIgnore keeps this out of the file; it is a view over DefaultPackagePath for the property
    /// grid.
    /// </summary>
    [Description( "Indicates the default location to create or open Packages." )]
    [DisplayName( "Default Package Path" )]
    [Editor( typeof( FolderNameEditor ), typeof( UITypeEditor ) )]
    [XmlIgnore]
    public string DefaultPackagePathResolved
    {
      // Returns the stored path when one is set; otherwise it returns MyPackagesFolder and creates
      // that folder if needed, so just reading this property can create a directory.
      get
      {
        string path = DefaultPackagePath;

        if ( string.IsNullOrEmpty( path ) )
        {
          path = MyPackagesFolder;

          // make sure the default folder exists
          if ( !Directory.Exists( path ) )
            Directory.CreateDirectory( path );
        }

        return path;
      }
      // Picking the My Packages folder stores an empty string, so the default keeps following the
      // Documents folder. For example, "<Documents>\MY PACKAGES" matches without regard to case
      // and is saved as "", while any other folder is saved as given.
      set { DefaultPackagePath = string.Equals( MyPackagesFolder, value, StringComparison.OrdinalIgnoreCase ) ? string.Empty : value; }
    }

    [Description( "Indicates the default Package type when creating new Packages." )]
    [DisplayName( "Default Package Type" )]
    [DefaultValue( DefaultPackageType.Unwrapped )]
    public DefaultPackageType DefaultPackageType
    {
      get { return defaultPackageType; }
      set
      {
        if ( value != defaultPackageType )
        {
          defaultPackageType = value;
          OnSettingsChanged();
        }
      }
    }

    [Category( "Notifications (E-mail)" )]
    [Description( "Indicates the addresses that should be sent an e-mail notfication after any Package is executed." )]
    [DisplayName( "E-mail Addresses" )]
    [ReadOnly( true )]
    [RefreshProperties( RefreshProperties.All )]
    [TypeConverter( typeof( ExpandableObjectConverter ) )]
    public MailAddressExCollection EmailNotificationAddresses
    {
      get { return emailNotificationAddresses; }
      set
      {
        // Compared with MailAddressExCollection.Equals, so assigning an equal collection changes
        // nothing and raises no notification.
        if ( !MailAddressExCollection.Equals(emailNotificationAddresses, value) )
        {
          // Clear and AddRange refill the existing collection instead of replacing the reference,
          // which keeps its PropertyChanged subscription.
          emailNotificationAddresses.Clear();
          emailNotificationAddresses.AddRange( value );
          OnSettingsChanged();
        }
      }
    }

    [Category( "Notifications (E-mail)" )]
    [Description( "Indicates whether the 'All Aggregated Messages' should be attached to any e-mail notifications." )]
    [DisplayName( "Attach All Aggregated Messages" )]
    [DefaultValue( true )]
    public bool EmailNotificationAttachMessages
    {
      get { return emailNotificationAttachMessages; }
      set
      {
        if ( value != emailNotificationAttachMessages )
        {
          emailNotificationAttachMessages = value;
          OnSettingsChanged();
        }
      }
    }

    [Category( "Notifications (E-mail)" )]
    [Description( "Indicates whether the 'Package Output' should be attached to any e-mail notifications." )]
    [DisplayName( "Attach Package Output" )]
    [DefaultValue( true )]
    public bool EmailNotificationAttachOutput
    {
      get { return emailNotificationAttachOutput; }
      set
      {
        if ( value != emailNotificationAttachOutput )
        {
          emailNotificationAttachOutput = value;
          OnSettingsChanged();
        }
      }
    }

    [Category( "Notifications (E-mail)" )]
    [Description( "Indicates whether an e-mail should be sent after a Package has been executed." )]
    [DisplayName( "Send E-mail" )]
    [RefreshProperties( RefreshProperties.All )]
    [DefaultValue( PackageNotificationEnabled.Never )]
    public PackageNotificationEnabled EmailNotificationEnabled
    {
      get { return emailNotificationEnabled; }
      set
      {
        if ( value != emailNotificationEnabled )
        {
          emailNotificationEnabled = value;
          OnSettingsChanged();
        }
      }
    }

    [Category( "Notifications (E-mail)" )]
    [Description( "Indicates whether an e-mail should be sent after a Package has been executed even if execution was cancelled before any Package scripts were actually executed." )]
    [DisplayName( "Send On Cancel" )]
    [DefaultValue( true )]
    public bool EmailNotificationSendOnCancel
    {
      get { return emailNotificationSendOnCancel; }
      set
      {
        if ( value != emailNotificationSendOnCancel )
        {
          emailNotificationSendOnCancel = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( AutoSaveResultEnabled.Prompt )]
    public AutoSaveResultEnabled RepositoryAutoSaveResultEnabled
    {
      get { return repositoryAutoSaveResultEnabled; }
      set
      {
        if ( value != repositoryAutoSaveResultEnabled )
        {
          repositoryAutoSaveResultEnabled = value;
          OnSettingsChanged();
        }
      }
    }

    /// <summary>
    /// Write-only; the getter always returns null.
    /// </summary>
    [Browsable( false )]
    public string RepositoryDatabaseName
    {
      get { return null; }
      set
      {
        // A null value leaves the current InitialCatalog unchanged.
        if ( value != null )
          repositoryConnectionProperties.InitialCatalog = value;
      }
    }

    [Browsable( false )]
    public string RepositoryServerName
    {
      get { return null; }
      set
      {
        // A null value leaves the current ServerName unchanged.
        if ( value != null )
          repositoryConnectionProperties.ServerName = value;
      }
    }

    [Browsable( false )]
    [DefaultValue( true )]
    public bool RepositoryStoreDetails
    {
      get { return repositoryStoreDetails; }
      set
      {
        if ( value != repositoryStoreDetails )
        {
          repositoryStoreDetails = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( false )]
    public bool RepositoryCompressData
    {
      get { return repositoryCompressData; }
      set
      {
        if ( value != repositoryCompressData )
        {
          repositoryCompressData = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    [DefaultValue( true )]
    public bool RepositoryTestConnectivity
    {
      get { return repositoryTestConnectivity; }
      set
      {
        if ( value != repositoryTestConnectivity )
        {
          repositoryTestConnectivity = value;
          OnSettingsChanged();
        }
      }
    }


    [Description( "Indicates whether a Package should be saved before it is executed." )]
    [DisplayName( "Save Package Before Execution" )]
    [DefaultValue( SavePackageBeforeExecutionType.Prompt )]
    public SavePackageBeforeExecutionType SavePackageBeforeExecutionType
    {
      get { return savePackageBeforeExecutionType; }
      set
      {
        if ( value != savePackageBeforeExecutionType )
        {
          savePackageBeforeExecutionType = value;
          OnSettingsChanged();
        }
      }
    }

    [Description( "Indicates whether the Package Explorer should be shown before a Package is executed." )]
    [DisplayName( "Show Package Explorer Before Execution" )]
    [DefaultValue( false )]
    public bool ShowPackageExplorerBeforeExecution
    {
      get { return showPackageExplorerBeforeExecution; }
      set
      {
        if ( value != showPackageExplorerBeforeExecution )
        {
          showPackageExplorerBeforeExecution = value;
          OnSettingsChanged();
        }
      }
    }

    [Browsable( false )]
    public SqlConnectionProperties RepositoryConnectionProperties
    {
      get { return repositoryConnectionProperties; }
      set
      {
        // Equality is checked by the current connection object's Equals; only a different object
        // replaces the field.
        if ( !repositoryConnectionProperties.Equals( value ) )
        {
          repositoryConnectionProperties = value;
          // The new object needs its own subscription so that later edits inside it still reach
          // OnSettingsChanged.
          repositoryConnectionProperties.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( RepositoryConnectionPropertiesPropertyChanged );
          OnSettingsChanged();
        }
      }
    }

    /// <summary>
    /// Built on first access through CreateInstance; later reads return the cached field.
    /// </summary>
    public static PackageSettings Instance { get { return instance == null ? CreateInstance() : instance; } }

    [Browsable( false )]
    [XmlIgnore]
    public bool IsRepositoryDefined { get { return ( !string.IsNullOrEmpty( this.RepositoryConnectionProperties.DataSource ) ); } }

    /// <summary>
    /// The My Packages folder.
    /// </summary>
    [Browsable( false )]
    [XmlIgnore]
    public static string MyPackagesFolder { get { return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ), "My Packages" ); } }

    #endregion

    #region "Event Handlers"

    /// <summary>
    /// Passes changes inside the address collection up as a settings change.
    /// </summary>
    private void EmailNotificationAddresses_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
    {
      OnSettingsChanged();
    }

    /// <summary>
    /// Passes changes inside the repository connection up as a settings change.
    /// </summary>
    void RepositoryConnectionPropertiesPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
    {
      OnSettingsChanged();
    }

    #endregion
  }
}
