/*
 * The top node of the browser tree. Reload makes its children match ObjectBrowserSettings. It adds
 * a CombineServers node if none exists, and when ShowRegisteredServers is set it adds the
 * registered-servers node that UseSqlServer2005Store selects and removes the other. A
 * NetworkServers node is kept only while ShowNetworkServers is set. Children come only from
 * Reload, since InternalLoadDynamicItems does nothing.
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
  [Description("")]
  [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
  [TypeConverter(typeof(ObjectBaseConverter))]
  public class RootObjectBase : SourceObjectBase
  {
    public RootObjectBase()
    {
      // Children are created at construction, which reads the settings singleton and may load it.
      this.Reload();
    }

    #region ObjectBase Properties

    public override bool AllowInvalidCharacters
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

    public override string Name
    {
      get
      {
        return "Object Browser Servers";
      }
      set
      {
      }
    }

    #endregion

    #region ObjectBase Methods

    protected override void InternalLoadDynamicItems()
    {
    }
    #endregion

    public void Reload()
    {
      CombineServers combine = null;
      RegisteredServers2005 reg2005 = null;
      RegisteredServers reg = null;
      NetworkServers nets = null;

      // Records which kinds of node are already present, so a repeated Reload only adds what is
      // missing and removes what is now hidden. Because RegisteredServers2005 is tested before
      // RegisteredServers, an object matching both counts only as the 2005 kind.
      foreach (ObjectBase o in this.Items)
      {

        if (o is CombineServers)
        {
          combine = o as CombineServers;
        }
        else if (o is RegisteredServers2005)
        {
          reg2005 = o as RegisteredServers2005;
        }
        else if (o is RegisteredServers)
        {
          reg = o as RegisteredServers;
        }
        else if (o is NetworkServers)
        {
          nets = o as NetworkServers;
        }
      }

      if (combine == null)
      {
        Items.Add(new CombineServers());
      }
      if (ObjectBrowserSettings.Instance.ShowRegisteredServers)
      {
        // The two registered-server stores exclude each other: the selected one is added if absent
        // and the other is removed.
        if (ObjectBrowserSettings.Instance.UseSqlServer2005Store)
        {
          if (reg2005 == null)
          {
            Items.Add(new MsSql.RegisteredServers2005());
          }

          if (reg != null)
          {
            Items.Remove(reg);
          }
        }
        else
        {
          if (reg == null)
          {
            Items.Add(new MsSql.RegisteredServers());
          }

          if (reg2005 != null)
          {
            Items.Remove(reg2005);
          }
        }
      }
      else
      {
        // With registered servers hidden, both stores are removed whichever one is selected.
        if (reg2005 != null)
        {
          Items.Remove(reg2005);
        }
        if (reg != null)
        {
          Items.Remove(reg);
        }
      }

      if (ObjectBrowserSettings.Instance.ShowNetworkServers)
      {
        if (nets == null)
        {
          Items.Add(new NetworkServers());
        }
      }
      else
      {
        if (nets != null)
        {
          Items.Remove(nets);
        }
      }
    }
  }
}
