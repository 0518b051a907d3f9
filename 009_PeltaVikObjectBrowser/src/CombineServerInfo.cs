/*
 * A serializable tree that is the on-disk form of the Combine Servers list. Each node is either a
 * group (IsGroup true) with child nodes or a leaf holding one server's connection properties. The
 * Create overloads walk CombineGroup, registered-server group or Server objects recursively into
 * this shape, and ToGroup and ToServer rebuild live objects from it. Binary serialization carries
 * IsGroup and LoginTimeout under keys that GetObjectData and the serialization constructor must
 * keep identical.
 */
namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.ComponentModel;
  using System.Data.SqlClient;
  using System.Drawing.Design;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;
  using PeltaVik.Containers;
  using PeltaVik.ComponentModel;
  using PeltaVik.Design;
  using PeltaVik.IO;
  using PeltaVik.ObjectBrowser.MsSql;

  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  [Description("Combine Server")]
  [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
  [TypeConverter(typeof(ObjectBaseConverter))]
  public class CombineServerInfo : MsSqlDatabaseInfo
  {
    #region ObjectBase Properties

    public override string Name
    {
      get
      {
        return base.Name;
      }
      set
      {
        // The setter stores the value as DataSource rather than through base.Name, while the
        // getter still reads base.Name.
        base.DataSource = value;
      }
    }

    #endregion

    #region Object Properties

    [XmlIgnore]
    [Browsable(false)]
    protected override bool SetCredentialsRequired
    {
      get
      {
        return true;
      }
    }

    public bool IsGroup
    {
      get
      {
        return this.isGroup;
      }
      set
      {
        if (value != this.isGroup)
        {
          // Modified is raised only on a real change; a new instance starts as a group, so setting
          // false in Create(Server) marks it modified.
          this.isGroup = value;
          this.Modified = true;
        }
      }
    }

    public int LoginTimeout
    {
      get
      {
        return this.loginTimeout;
      }
      set
      {
        if (value != this.loginTimeout)
        {
          this.loginTimeout = value;
          this.Modified = true;
        }
      }
    }

    #endregion

    #region Class Member Declarations

    /// <summary>
    /// With these defaults a fresh instance is an empty group, which is the shape
    /// CombineServers.Save uses for its root record.
    /// </summary>
    private bool isGroup = true;
    private int loginTimeout = 0;

    #endregion

    #region Constructors

    public CombineServerInfo()
    {
    }

    protected CombineServerInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // These keys must match the ones written in GetObjectData exactly.
      this.isGroup = SerializableHelper.GetBoolean(info, "CombineServerInfo+isGroup");
      this.loginTimeout = SerializableHelper.GetInt32(info, "CombineServerInfo+loginTimeout");
    }

    #endregion

    #region Object Methods

    public static CombineServerInfo Create(Server srv)
    {
      CombineServerInfo ci = new CombineServerInfo();
      ci.IsGroup = false;
      ci.Name = srv.Name;
      ci.Description = srv.Description;
      // ToServer later builds a Server from this cloned value.
      ci.ConnectionProperties = srv.ConnectionProperties.Clone();

      return ci;
    }

    public static CombineServerInfo Create(CombineGroup group)
    {
      CombineServerInfo ci = new CombineServerInfo();
      ci.IsGroup = true;
      ci.Name = group.Name;
      ci.Description = group.Description;

      foreach (ObjectBase obj in group.Items)
      {
        // Matching uses exact runtime types, so subclasses of CombineGroup or Server, and any
        // other child, are left out of the result.
        if (typeof(CombineGroup) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as CombineGroup));
        }
        else if (typeof(Server) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as Server));
        }
      }

      return ci;
    }

    public static CombineServerInfo Create(RegisteredServerGroup2005 group)
    {
      CombineServerInfo ci = new CombineServerInfo();
      ci.IsGroup = true;
      ci.Name = group.Name;
      ci.Description = group.Description;

      // Children are converted by exact runtime type: nested registered groups recurse through
      // their own overload, and anything that is neither such a group nor a Server is skipped.
      foreach (ObjectBase obj in group.Items)
      {
        if (typeof(RegisteredServerGroup2005) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as RegisteredServerGroup2005));
        }
        if (typeof(RegisteredServerGroup) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as RegisteredServerGroup));
        }
        else if (typeof(Server) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as Server));
        }
      }

      return ci;
    }

    public static CombineServerInfo Create(RegisteredServerGroup group)
    {
      CombineServerInfo ci = new CombineServerInfo();
      ci.IsGroup = true;
      ci.Name = group.Name;
      ci.Description = group.Description;

      // Same conversion as the 2005 overload, so either kind of registered group can contain the
      // other.
      foreach (ObjectBase obj in group.Items)
      {
        if (typeof(RegisteredServerGroup2005) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as RegisteredServerGroup2005));
        }
        if (typeof(RegisteredServerGroup) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as RegisteredServerGroup));
        }
        else if (typeof(Server) == obj.GetType())
        {
          ci.Items.Add(CombineServerInfo.Create(obj as Server));
        }
      }

      return ci;
    }

    public override Type[] GetValidChildTypes()
    {
      // A leaf accepts no children; a group accepts only further CombineServerInfo nodes.
      if (!this.IsGroup)
      {
        return new Type[0];
      }
      return new Type[]
        {
          typeof(CombineServerInfo)
        };
    }

    public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
    {
      base.InitializeFrom(source, deep, preserveKeys);

      CombineServerInfo ci = source as CombineServerInfo;
      // For any other source type only the base state is copied, and IsGroup and LoginTimeout keep
      // their current values.
      if (ci != null)
      {

        this.IsGroup = ci.IsGroup;
        this.LoginTimeout = ci.LoginTimeout;
      }
    }

    public override bool IsDuplicateItem(ObjectBase item)
    {
      CombineServerInfo ci = item as CombineServerInfo;
      // Names compare ignoring case and the kind must match: servers "Prod" and "PROD" are
      // duplicates, but a group "Prod" and a server "prod" are not.
      return ci != null && String.Equals(this.Name, ci.Name, StringComparison.OrdinalIgnoreCase) && this.IsGroup == ci.IsGroup;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("CombineServerInfo+isGroup", this.isGroup);
      info.AddValue("CombineServerInfo+loginTimeout", this.loginTimeout);
    }
    public CombineGroup ToGroup()
    {
      // A leaf yields null here; call ToServer for a leaf instead.
      if (!this.IsGroup)
      {
        return null;
      }

      CombineGroup group = new CombineGroup();
      group.Name = this.Name;
      group.Description = this.Description;

      // The foreach casts every child to CombineServerInfo, so a child of any other type throws
      // InvalidCastException.
      foreach (CombineServerInfo ci in this.Items)
      {
        if (ci.IsGroup)
        {
          // The recursion mirrors Create(CombineGroup), so a group written and read back gets the
          // same nesting.
          CombineGroup child = ci.ToGroup();
          group.Items.Add(child);
        }
        else
        {
          Server child = ci.ToServer();
          group.Items.Add(child);
        }
      }

      return group;
    }

    public Server ToServer()
    {
      if (!this.IsGroup)
      {
        // A leaf becomes a Server built from its stored connection properties; a group returns
        // null.
        return new Server(this.ConnectionProperties, true);
      }

      return null;
    }
    #endregion

  }
}
