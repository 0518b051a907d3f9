/*
 * A folder that users create in the Combine Servers tree to hold Server entries and nested
 * folders. It counts as a dynamic item itself but reports no dynamic children, forbids duplicate
 * names among its items, and can be renamed and deleted. Cloning through InitializeFrom copies
 * only the dynamic children of the source.
 */
namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Xml.Serialization;
  using PeltaVik.ComponentModel;
  using PeltaVik.Design;
  using PeltaVik.ObjectBrowser.MsSql;

  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  [Description("Folder")]
  [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
  [TypeConverter(typeof(ObjectBaseConverter))]
  public class CombineGroup : SourceObjectBase
  {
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

    [Browsable(false)]
    public override bool CanDelete
    {
      get
      {
        return true;
      }
    }

    [Browsable(false)]
    public override bool CanRename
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
        return false;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public override bool IsDynamicItem
    {
      get
      {
        return true;
      }
    }

    public override string Name
    {
      get
      {
        return base.Name;
      }
      set
      {
        if (value != base.Name)
        {
          base.Name = value;
          // Refresh runs only when the name really changes, so assigning the current name again
          // does no work.
          this.Refresh(true, false, true);
        }
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public override bool ShouldMergeItems
    {
      get
      {
        return true;
      }
    }

    #endregion

    #region ObjectBase Methods

    public override void Delete()
    {
      // Deletion is handled entirely by Remove; this override adds no other step.
      this.Remove();
    }

    public override string GetNameFormat()
    {
      // The caller fills {0}, so with 2 the suggested name is "New Server Group 2".
      return "New Server Group {0}";
    }

    public override Type[] GetValidChildTypes()
    {
      // Returns the shared static array itself, not a copy.
      return validChildTypes;
    }

    public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
    {
      base.InitializeFrom(source, deep, preserveKeys);

      // Initializing stays set while children are added and is cleared in finally even if a Clone
      // or Add throws.
      this.Initializing = true;
      try
      {
        // Children are copied only when the source reports its items as unencrypted; otherwise the
        // new group gets no children from the source.
        if (!source.AreItemsEncrypted)
        {
          foreach (ObjectBase obj in source.Items)
          {
            if (obj.IsDynamicItem)
            {
              // Each dynamic child is cloned with the caller's preserveKeys, while the deep flag
              // only reaches base.InitializeFrom.
              this.Items.Add(obj.Clone(true, preserveKeys) as ObjectBase);
            }
          }
        }
      }
      finally
      {
        this.Initializing = false;
      }
    }

    #endregion

    #region Class Member Declarations

    /// <summary>
    /// Server and CombineGroup are the allowed children, so folders can nest to any depth.
    /// </summary>
    private static readonly Type[] validChildTypes = new Type[]
    {
      typeof(Server),
      typeof(CombineGroup)
    };

    #endregion
  }
}
