/*
 * Classes that XML serialization fills to describe a layout: a named LayoutGroup holds
 * LayoutItems. Each LayoutItem names a .NET type and carries a version range, a sort order,
 * folders and nested items. FindItem returns the first item whose type the requested type matches,
 * so the order of the list decides which entry wins when several match.
 */
namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml;
  using System.Xml.Serialization;
  using PeltaVik.Xml.Serialization;
  using log4net;

  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  public class LayoutGroup
  {
    #region Serializable Members

    public List<LayoutItem> Items
    {
      get
      {
        return this.items;
      }
      set
      {
        this.items = value;
      }
    }

    [XmlAttribute]
    public string Name
    {
      get
      {
        return this.name;
      }
      set
      {
        this.name = value;
      }
    }

    #endregion

    #region Public Methods

    public LayoutItem FindItem(Type type)
    {
      // The test is the IsAnyOfOrDerivedFromAnyOf extension, called on the requested type with
      // each item's Type; FirstOrDefault gives null when nothing matches.
      return Items.FirstOrDefault(item => type.IsAnyOfOrDerivedFromAnyOf(item.Type));
    }

    #endregion

    #region Class Member Declarations
    private List<LayoutItem> items = new List<LayoutItem>();
    /// <summary>
    /// Name defaults to an empty string rather than null.
    /// </summary>
    private string name = String.Empty;
    #endregion
  }

  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  public class LayoutItem
  {
    #region Serializable Members

    public List<LayoutFolder> Folders
    {
      get
      {
        return this.folders;
      }
      set
      {
        this.folders = value;
      }
    }

    public List<LayoutItem> Items
    {
      get
      {
        return this.items;
      }
      set
      {
        this.items = value;
      }
    }

    [XmlAttribute]
    public int MaxVersion
    {
      get
      {
        return this.maxVersion;
      }
      set
      {
        this.maxVersion = value;
      }
    }

    [XmlAttribute]
    public int MinVersion
    {
      get
      {
        return this.minVersion;
      }
      set
      {
        this.minVersion = value;
      }
    }

    [XmlAttribute]
    public int SortOrder
    {
      get
      {
        return this.sortOrder;
      }
      set
      {
        this.sortOrder = value;
      }
    }

    [XmlAttribute("Type")]
    public string TypeString
    {
      get
      {
        // This is the serialized form of Type, and reading it while Type is null throws
        // NullReferenceException.
        return Type.AssemblyQualifiedName;
      }
      set
      {
        // GetType with throwOnError true throws when the name cannot be resolved, so one bad Type
        // attribute fails the whole deserialization.
        Type = Type.GetType(value, true);
      }
    }
    #endregion

    #region Properties
    [XmlIgnore]
    public Type Type
    {
      get
      {
        return this.type;
      }
      set
      {
        this.type = value;
      }
    }
    #endregion

    #region Class Member Declarations
    private List<LayoutFolder> folders = new List<LayoutFolder>();
    private List<LayoutItem> items = new List<LayoutItem>();

    /// <summary>
    /// Together with minVersion, the default range spans every int value, so an item without
    /// version attributes has no version bounds.
    /// </summary>
    private int maxVersion = Int32.MaxValue;
    private int minVersion = Int32.MinValue;
    /// <summary>
    /// SortOrder defaults to the largest int, which is above any value set in XML.
    /// </summary>
    private int sortOrder = Int32.MaxValue;

    private Type type;
    #endregion
  }
}
