/*
 * Saved options for the object browser, stored in ObjectBrowserSettings.xml and exposed as a
 * singleton that is created on first use. Each property setter calls OnSettingsChanged only when
 * its value changes. The Reset and ShouldSerialize methods encode the defaults (both Show flags
 * true, UseSqlServer2005Store false), so only values that differ from them are written.
 * RootObjectBase.Reload reads these flags to decide which server nodes to show.
 */
namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;
  using PeltaVik.Configuration;

  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  [SettingsBitmap(typeof(ObjectBrowserSettings))]
  public class ObjectBrowserSettings : Settings
  {
    #region Class Member Declarations

    /// <summary>
    /// These initial values are the defaults that the Reset methods restore and that the
    /// ShouldSerialize methods compare against.
    /// </summary>
    private bool _showNetworkServers = true;
    private bool _showRegisteredServers = true;
    private bool _useSqlServer2005Store = false;

    private static ObjectBrowserSettings _instance;
    private static readonly string _fileName = "ObjectBrowserSettings.xml";

    #endregion

    #region Constructors

    public ObjectBrowserSettings()
    {
    }

    #endregion

    #region Settings Properties

    public override string DisplayName
    {
      get
      {
        return "Object Browser";
      }
    }

    public override string FileName
    {
      get
      {
        return _fileName;
      }
    }

    public override bool ShowInOptions
    {
      get
      {
        return true;
      }
    }

    #endregion

    #region Browsable Properties

    [Category("Display")]
    [DisplayName("Show Network Servers")]
    [Description("Determines if the 'Detected Network Servers' group is visible. This group is represents the MS SQL Servers automatically detected on your network.")]
    public bool ShowNetworkServers
    {
      get
      {
        return this._showNetworkServers;
      }
      set
      {
        if (value != this._showNetworkServers)
        {
          this._showNetworkServers = value;
          // Change notification fires only on an actual change, so setting the current value again
          // does nothing.
          this.OnSettingsChanged();
        }
      }
    }

    [Category("Display")]
    [DisplayName("Show Registered Servers")]
    [Description("Determines if the 'Registered Servers' group is visible. This group is a copy of your Registered Servers from Management Studio.")]
    public bool ShowRegisteredServers
    {
      get
      {
        return this._showRegisteredServers;
      }
      set
      {
        if (value != this._showRegisteredServers)
        {
          this._showRegisteredServers = value;
          this.OnSettingsChanged();
        }
      }
    }

    [Category("Display")]
    [DisplayName("Use Sql Server 2005 Store")]
    [Description("If checked, Combine uses old registered servers storage.")]
    public bool UseSqlServer2005Store
    {
      get
      {
        return this._useSqlServer2005Store;
      }
      set
      {
        if (value != this._useSqlServer2005Store)
        {
          this._useSqlServer2005Store = value;
          this.OnSettingsChanged();
        }
      }
    }
    #endregion

    #region Singleton Controls

    public static ObjectBrowserSettings Instance
    {
      get
      {
        // for faster performance.
        if (_instance == null)
        {
          CreateInstance();
        }
        return _instance;
      }
    }

    protected static void CreateInstance()
    {
      lock (typeof(ObjectBrowserSettings))
      {
        // This flag becomes true whenever this call finds no instance, so the setup below runs
        // once, for the instance this call created. A thread that loses the race after the outer
        // check skips the setup.
        bool displayWarning = false;
        if (_instance == null)
        {
          // Falls back to defaults when the load returns null or an object of another type.
          _instance = Settings.Load(_fileName, typeof(ObjectBrowserSettings)) as ObjectBrowserSettings;
          displayWarning = true;
        }

        if (_instance == null)
        {
          _instance = new ObjectBrowserSettings();
          displayWarning = true;
        }

        if (displayWarning && _instance != null)
        {
          _instance.AutoSaveEnabled = true;
          // Registers the instance in the shared Settings list with auto-save on; doing this only
          // for a newly created instance keeps it from being added twice.
          Settings.Items.Add(_instance);
        }
      }
    }

    #endregion

    #region XmlSerialization
    /// <summary>
    /// Controller for XmlSerializer.
    /// This method tells XmlSerializer if any of the properties in the class should
    /// be serialized.  
    /// </summary>
    /// <returns>True if we should continue serializing, false otherwise</returns>
    public bool ShouldSerialize()
    {
      // Example: with the defaults all three checks are false, so nothing needs writing; turning
      // ShowNetworkServers off makes the first check true.
      return this.ShouldSerializeShowNetworkServers() || this.ShouldSerializeShowRegisteredServers() || this.ShouldSerializeUseSqlServer2005Store();
    }

    public void ResetShowNetworkServers()
    {
      // Reset goes through the setter, so it also raises OnSettingsChanged when the value changes.
      this.ShowNetworkServers = true;
    }

    public void ResetShowRegisteredServers()
    {
      this.ShowRegisteredServers = true;
    }

    public void ResetUseSqlServer2005Store()
    {
      this.UseSqlServer2005Store = false;
    }

    public bool ShouldSerializeShowNetworkServers()
    {
      // Written only when it differs from its default of true.
      return !this.ShowNetworkServers;
    }

    public bool ShouldSerializeShowRegisteredServers()
    {
      return !this.ShowRegisteredServers;
    }

    public bool ShouldSerializeUseSqlServer2005Store()
    {
      // Written only when it differs from its default of false.
      return this.UseSqlServer2005Store;
    }
    #endregion
  }
}
