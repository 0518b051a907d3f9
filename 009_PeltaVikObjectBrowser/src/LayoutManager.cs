/*
 * A process-wide registry of LayoutGroups loaded from embedded XML resources or from streams. Each
 * load deserializes one LayoutGroup and replaces any existing group with the same name, ignoring
 * case. Lookups find the group by name first and then the item by type.
 */
namespace PeltaVik.ObjectBrowser
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Reflection;
  using log4net;
  using PeltaVik.Diagnostics;
  using PeltaVik.Xml.Serialization;

  public class LayoutManager
  {
    #region Class member declarations
    /**
    An instance of the LayoutManager class.
    */
    private static LayoutManager instance;
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    #endregion

    #region Properties

    /// <summary>
    /// The null check outside the lock skips locking once the instance exists; CreateInstance
    /// checks again inside the lock so two threads cannot both create one.
    /// </summary>
    public static LayoutManager Instance
    {
      get
      {
        // for faster performance.
        if (instance == null)
        {
          CreateInstance();
        }
        return instance;
      }
    }

    public List<LayoutGroup> Groups
    {
      get;
      set;
    } = new List<LayoutGroup>();

    #endregion

    #region Helpers

    protected static void CreateInstance()
    {
      lock (typeof(LayoutManager))
      {
        if (instance == null)
        {
          instance = new LayoutManager();
        }
      }
    }

    #endregion

    #region Methods

    public LayoutGroup FindGroup(string groupName)
    {
      foreach (LayoutGroup group in this.Groups)
      {
        // The third argument true makes the comparison ignore case under the current culture, and
        // the first match in list order is returned.
        if (String.Compare(group.Name, groupName, true) == 0)
        {
          return group;
        }
      }
      return null;
    }

    public LayoutItem FindItem(string groupName, Type type)
    {
      LayoutGroup group = FindGroup(groupName);
      if (group != null)
      {
        return group.FindItem(type);
      }

      return null;
    }

    public void LoadGroupFromResource(string resourceName)
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      if (null != assembly)
      {
        // The resource name is tried as given and then with the assembly name in front, for
        // example "Layout.xml" becomes "AssemblyName.Layout.xml". If neither exists, nothing is
        // loaded and no error is raised.
        using (Stream s = assembly.GetManifestResourceStream(resourceName) ?? assembly.GetManifestResourceStream(String.Format("{0}.{1}", assembly.GetName().Name, resourceName)))
        {
          if (null != s)
          {
            LoadGroupFromStream(s);
          }
        }
      }
    }

    public void LoadGroupFromStream(Stream stream)
    {
      XmlSerializerEx serializer = null;
      LayoutGroup group = null;
      try
      {
        serializer = new XmlSerializerEx(typeof(LayoutGroup));
        // A failed deserialization is logged and rethrown; a result that is not a LayoutGroup is
        // ignored.
        group = serializer.Deserialize(stream) as LayoutGroup;
      }
      catch (Exception e)
      {
        Lawg.Error(log, e);
        throw;
      }

      if (group != null)
      {
        this.AddGroup(group);
      }
    }
    #endregion

    #region Helpers
    protected void AddGroup(LayoutGroup group)
    {
      // The loop walks backwards so RemoveAt does not skip entries. Every existing group with the
      // same name, ignoring case, is removed before the new one is appended, so the last load
      // wins.
      for (int i = this.Groups.Count - 1; i >= 0; --i)
      {
        if (String.Compare(this.Groups[i].Name, group.Name, StringComparison.OrdinalIgnoreCase) == 0)
        {
          this.Groups.RemoveAt(i);
        }
      }
      this.Groups.Add(group);
    }
    #endregion
  }
}
