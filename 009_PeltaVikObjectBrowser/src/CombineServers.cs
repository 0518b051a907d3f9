/*
 * The "Combine Servers" node of the browser. Its children are user-maintained Server entries and
 * CombineGroup folders, kept in CombineServers.xml in the settings directory. Loading reads and
 * decrypts that file into a CombineServerInfo tree and rebuilds live objects from it. Adding,
 * modifying or removing a Server or CombineGroup child calls Save, which writes the whole tree
 * back encrypted. BeginUpdate and EndUpdate share a reference count with Save, so a batch of
 * changes produces one write at the end.
 */
namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.IO;
  using System.Reflection;
  using System.Xml.Serialization;
  using log4net;
  using PeltaVik.ComponentModel;
  using PeltaVik.Configuration;
  using PeltaVik.Design;
  using PeltaVik.Diagnostics;
  using PeltaVik.ObjectBrowser.MsSql;
  using PeltaVik.Xml.Serialization;

  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  [Description("")]
  [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
  [TypeConverter(typeof(ObjectBaseConverter))]
  public class CombineServers : SourceObjectBase
  {
    #region Class Member Declarations

    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private static readonly Type[] validChildTypes = new Type[]
    {
      typeof(Server),
      typeof(CombineGroup)
    };

    /// <summary>
    /// Save sets this when it is called inside an update block, and the EndUpdate that brings the
    /// count back to zero consumes it.
    /// </summary>
    private bool saveInEndUpdate = false;
    [NonSerialized]
    private int updateRefCount = 0;
    #endregion

    public CombineServers()
    {
    }

    #region ObjectBase Properties

    [Browsable(false)]
    [XmlIgnore]
    public override bool AllowDuplicateNames
    {
      get
      {
        return false;
      }
    }

    public override bool AllowInvalidCharacters
    {
      get
      {
        return true;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public override bool ContainsDynamicItems
    {
      get
      {
        return true;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public override bool IsDynamicItem
    {
      get
      {
        return false;
      }
    }

    [ReadOnly(true)]
    public override string Name
    {
      get
      {
        // The name is fixed, and the setter discards any value.
        return "Combine Servers";
      }
      set
      {
      }
    }

    #endregion

    [XmlIgnore]
    protected int UpdateRefCount
    {
      get
      {
        return this.updateRefCount;
      }
      set
      {
        this.updateRefCount = value;
      }
    }

    #region ObjectBase Methods

    public override Type[] GetValidChildTypes()
    {
      return validChildTypes;
    }

    public override int SortCompare(SourceObjectBase source)
    {
      // Returning -1 against registered-server and network-server nodes places this node ahead of
      // them; all other comparisons fall through to the base.
      if (source is MsSql.RegisteredServersBase)
      {
        return -1;
      }
      if (source is MsSql.NetworkServers)
      {
        return -1;
      }
      return base.SortCompare(source);
    }

    protected override void InternalLoadDynamicItems()
    {
      CombineServerInfo combineServers = null;

      string xmlFile = System.IO.Path.Combine(SettingsDirectory.SettingsPath, "CombineServers.xml");
      if (File.Exists(xmlFile))
      {
        try
        {
          // Read or parse failures are logged and rethrown, so a corrupt file stops the load; a
          // missing file just leaves the node empty.
          combineServers = (CombineServerInfo)XmlSerializerEx.Deserialize(xmlFile, typeof(CombineServerInfo));
        }
        catch (Exception e)
        {
          Lawg.Error(Log, e);
          throw;
        }
      }

      if (null != combineServers)
      {
        try
        {
          combineServers.Decrypt("");
        }
        catch (Exception)
        {
          // Any decryption failure is replaced by this exception, and the original exception is
          // not kept.
          throw new ApplicationException("Unable to decrypt the Combine Servers");
        }

        foreach (CombineServerInfo ci in combineServers.Items)
        {
          // Each top-level record becomes a CombineGroup or a Server depending on IsGroup.
          if (ci.IsGroup)
          {
            CombineGroup g = ci.ToGroup();
            this.Items.Add(g);
          }
          else
          {
            Server s = ci.ToServer();
            this.Items.Add(s);
          }
        }
      }
    }

    protected override void OnItemAdded(ItemAffectedEventArgs e)
    {
      base.OnItemAdded(e);

      // These `is` checks also match subclasses, while Save writes only exact Server and
      // CombineGroup instances.
      if (e.Item is Server || e.Item is CombineGroup)
      {
        this.Save();
      }
    }

    protected override void OnItemModified(ItemAffectedEventArgs e)
    {
      base.OnItemModified(e);

      if (e.Item is Server || e.Item is CombineGroup)
      {
        this.Save();
      }
    }

    protected override void OnItemRemoved(ItemAffectedEventArgs e)
    {
      base.OnItemRemoved(e);

      if (e.Item is Server || e.Item is CombineGroup)
      {
        this.Save();
      }
    }
    #endregion

    public virtual void BeginUpdate()
    {
      ++this.UpdateRefCount;
    }

    public virtual void EndUpdate()
    {
      --this.UpdateRefCount;
      // Example: call BeginUpdate twice, then make a change whose Save is deferred; the first
      // EndUpdate leaves the count at 1 and writes nothing, and the second reaches 0 and saves
      // once. Extra EndUpdate calls clamp the count back to 0.
      if (this.UpdateRefCount <= 0)
      {
        this.UpdateRefCount = 0;
        if (this.saveInEndUpdate)
        {
          this.saveInEndUpdate = false;
          this.Save();
        }
      }
    }

    public void Save()
    {
      // Only save when the items have been loaded, and we're not in the middle of loading dynamic items
      if (!this.DynamicItemsLoaded || this.DynamicItemsLoading)
      {
        return;
      }

      // Inside an update block the save is only recorded, not performed.
      if (this.UpdateRefCount != 0)
      {
        this.saveInEndUpdate = true;
        return;
      }

      string xmlFile = System.IO.Path.Combine(SettingsDirectory.SettingsPath, "CombineServers.xml");
      // The settings folder is created if it is missing, so a missing folder does not make the
      // write fail.
      Directory.CreateDirectory(System.IO.Path.GetDirectoryName(xmlFile));

      CombineServerInfo csi = new CombineServerInfo();
      // The root record is a fresh group holding only top-level items whose runtime type is
      // exactly CombineGroup or Server.
      foreach (ObjectBase obj in this.Items)
      {
        if (typeof(CombineGroup) == obj.GetType())
        {
          CombineGroup cg = obj as CombineGroup;
          csi.Items.Add(CombineServerInfo.Create(cg));
        }
        else if (typeof(Server) == obj.GetType())
        {
          csi.Items.Add(CombineServerInfo.Create(obj as Server));
        }
      }

      // The tree is encrypted with DataProtection before writing, and InternalLoadDynamicItems
      // reverses this with Decrypt.
      csi.Encrypt(PeltaVik.Security.Cryptography.EncryptionType.DataProtection, "");

      try
      {
        // An IOException is dropped without logging and other exceptions are logged; in both cases
        // the change stays only in memory until a later Save succeeds.
        XmlSerializerEx.Serialize(xmlFile, csi);
      }
      catch (IOException)
      {
        // Can't save file - probably being used by another process
        return;
      }
      catch (Exception e)
      {
        Lawg.Error(Log, e);
        return;
      }
    }
  }
}
