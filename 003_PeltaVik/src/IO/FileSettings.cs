/*
 * Holds the process-wide default file encoding as a settings object stored in FileSettings.xml,
 * written as UTF-8 without a byte order mark. The first read of Instance runs CreateInstance. That
 * method tries to load the file, falls back to a fresh object, turns on auto-save and registers
 * the object once in the base Items list. Changing DefaultEncodingType raises OnSettingsChanged,
 * and EncodedFile reads this value for each new instance.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Xml.Serialization;
using PeltaVik.Text;
using PeltaVik.Configuration;

namespace PeltaVik.IO
{
  /// <summary>
  /// Summary description for FileSettings.
  /// </summary>
  [Serializable()]
  [SettingsBitmapAttribute(typeof(FileSettings))]
  [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
  public class FileSettings : Settings
  {
    #region fields (4) 

    private static readonly string fileName = "FileSettings.xml";
    private static FileSettings _instance = null;
    private EncodingTypeEx _defaultEncodingType = EncodingTypeEx.UTF8NoPreamble;

    #endregion fields 

    #region construction (1) 

    public
    FileSettings()
      : base()
    {
    }

    #endregion construction 

    #region methods (2)

    #region public methods (13)

    /// <summary>
    /// Creates the one and only instance of the settings.
    /// </summary>
    public static void CreateInstance()
    {
      // The lock makes concurrent first calls load and register a single instance. Instance checks
      // for null outside the lock, so the recheck inside is needed.
      lock (typeof(FileSettings))
      {
        bool created = false;
        if (null == _instance)
        {
          // The as-cast turns a failed or wrongly typed load into null, which the next block
          // replaces with a default object.
          _instance = FileSettings.Load(fileName, typeof(FileSettings), new NoPreambleUTF8EncodingEx()) as FileSettings;
          created = true;
        }
        if (null == _instance)
        {
          _instance = new FileSettings();
          created = true;
        }
        // Only a newly created object is registered, so repeat calls do not add it to Items twice.
        if (created && null != _instance)
        {
          _instance.AutoSaveEnabled = true;
          FileSettings.Items.Add(_instance);
        }
      }
    }

    /// <summary>
    /// Saves the local settings to a file name associated with the Settings.
    /// </summary>
    /// <returns>true if succeeds, false if it fails</returns>
    public override bool Save()
    {
      return FileSettings.Save(FileName, this, new NoPreambleUTF8EncodingEx());
    }

    public bool ShouldSerialize()
    {
      return (ShouldSerializeDefaultEncodingType());
    }

    public void ResetDefaultEncodingType()
    {
      DefaultEncodingType = EncodingTypeEx.UTF8NoPreamble;
    }

    public bool ShouldSerializeDefaultEncodingType()
    {
      // Works with ResetDefaultEncodingType so the value is persisted only when it differs from
      // UTF8NoPreamble.
      return !(EncodingTypeEx.UTF8NoPreamble == DefaultEncodingType);
    }

    #endregion public methods 

    #endregion methods 

    #region properties (5)

    public override string DisplayName
    {
      get { return "Files"; }
    }

    public override string FileName
    {
      get { return fileName; }
    }

    [Category("Encoding")]
        [Description("Indicates the default encoding to be used when saving files.")]
        [DisplayName("Default Encoding")]
        public EncodingTypeEx DefaultEncodingType
    {
      get { return _defaultEncodingType; }
      set
      {
        // Assigning the current value raises no change notification.
        if (value != _defaultEncodingType)
        {
          _defaultEncodingType = value;
          OnSettingsChanged();
        }
      }
    }

    public static FileSettings Instance
    {
      get
      {
        if (null == _instance)
          CreateInstance();
        return _instance;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public Encoding DefaultEncoding
    {
      // Converts through EncodingEx on every get. Setting null restores UTF8NoPreamble.
      get { return (EncodingEx.GetEncoding(DefaultEncodingType)); }
      set
      {
        if (value != null)
        {
          DefaultEncodingType = EncodingEx.GetEncodingType(value);
        }
        else
        {
          ResetDefaultEncodingType();
        }
      }
    }

    public override bool ShowInOptions
    {
      get { return true; }
    }

    #endregion properties 
  }
}
