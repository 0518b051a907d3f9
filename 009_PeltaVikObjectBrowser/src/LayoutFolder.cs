namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.Xml.Serialization;

  /// <summary>
  /// A named folder of a layout item: the folder's own subfolders and items are those of a
  /// LayoutItem, and its Type is the kind of source object the folder holds.
  /// </summary>
  [Serializable]
  [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
  public class LayoutFolder : LayoutItem
  {
    #region Serializable Members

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

    #region Class Member Declarations
    private string name = String.Empty;
    #endregion
  }
}
