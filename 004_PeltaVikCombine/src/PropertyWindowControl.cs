/*
 * Wraps a PropertyGridEx under a one-row toolbar, exposing the grid and its selected object and
 * re-raising the grid's value-change event to subscribers. Toolbar clicks switch the grid between
 * categorized and alphabetical sorting or refresh it, and each subscriber to the re-raised event
 * runs on its own target's thread when that target requires it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;

using PeltaVik.UI;

namespace PeltaVik.Combine {
  public partial class PropertyWindowControl : BaseUserControl {
    public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

    public PropertyGridEx PropertyGrid {
      get {
        return propertyGrid;
      }
    }

    public Object SelectedObject {
      get {
        return propertyGrid.SelectedObject;
      }
      set {
        propertyGrid.SelectedObject = value;
      }
    }

    /// <summary>
    /// The designer sets AllowResetAll to false, so this assignment must come after
    /// InitializeComponent for the argument to take effect.
    /// </summary>
    public PropertyWindowControl(bool allowResetAll = true) {
      InitializeComponent();

      propertyGrid.AllowResetAll = allowResetAll;
    }

    protected virtual void OnPropertyValueChanged(PropertyValueChangedEventArgs e) {
      var handler = PropertyValueChanged;
      if (handler != null) {
        // Subscribers are called one by one so that an exception from one handler is swallowed and
        // the remaining handlers still run.
        foreach (var fd in handler.GetInvocationList()) {
          var so = fd.Target as ISynchronizeInvoke;

          try {
            // Handlers whose target is a control owned by another thread are marshalled with
            // Invoke; all others run synchronously on the calling thread.
            if (so != null && so.InvokeRequired) {
              so.Invoke(fd, new Object[] { this, e });
            } else {
              fd.DynamicInvoke(this, e);
            }
          } catch {
          }
        }
      }
    }

    private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
      OnPropertyValueChanged(e);
    }

    private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e) {
      // Keys match the tool keys created in the designer; any other key is ignored.
      switch (e.Tool.Key) {
        case "viewCategorized":
          propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
          break;
        case "viewSortAlphabeticallyAscending":
          propertyGrid.PropertySort = PropertySort.Alphabetical;
          break;
        case "viewRefresh":
          propertyGrid.Refresh();
          break;
      }
    }
  }
}
