/*
 * Shows the environment variables found in the code, split into valid, empty and missing
 * collections, and lets the user fix them before continuing. The constructor keeps clones of the
 * three collections and builds a tree from the object-to-variables map. Each tree node's Tag holds
 * the names of the variables that object uses. Selecting tree nodes gathers those names, which
 * filter the list view and the name combo. The Update button moves the edited variable into the
 * right collection and recolours its row. OK is enabled only when no variable is missing and
 * either none is empty or empty values are allowed, and GoodVariables returns the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ObjectBase = PeltaVik.ObjectBase;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.Containers;
using PeltaVik.Collections.Generic;
using PeltaVik.Packages;

namespace PeltaVik.Combine {
  public partial class UpdateEnvironmentVariablesDialog : Form, PeltaVik.UI.FormExs.IPersistFormState {
    /// <summary>
    /// Set as the list view's item sorter in the constructor; header clicks change its column and
    /// order.
    /// </summary>
    private PeltaVik.UI.ListViewColumnSorterEx columnSorter = new PeltaVik.UI.ListViewColumnSorterEx();
    /// <summary>
    /// SetVariable removes a name from all three collections before adding it to one. After an
    /// update the name therefore sits in exactly one of them.
    /// </summary>
    private EnvironmentVariableCollection emptyVariables;
    private EnvironmentVariableCollection goodVariables;
    private EnvironmentVariableCollection missingVariables;
    private VariableType variableType;
    /// <summary>
    /// Kept as passed, not cloned, and read only by PopulateTree.
    /// </summary>
    private Dictionary<ObjectBase, Set<string>> varToObjectMap;

    /// <summary>
    /// Sorts tree nodes so that nodes without a Tag come before tagged ones, and otherwise by text.
    /// A Tag is set only on nodes for map keys, so objects added only as parents sort first.
    /// Arguments that are not UltraTreeNodes compare as 0.
    /// </summary>
    public class TreeExSortComparer : IComparer {
      public TreeExSortComparer() {
      }

      public int Compare(object x, object y) {
        int result = 0;
        UltraTreeNode nodex = x as UltraTreeNode;
        UltraTreeNode nodey = y as UltraTreeNode;
        if (null != nodex && null != nodey) {
          // Example: an untagged folder node named "Z" still sorts before a tagged node named "A".
          if (null == nodex.Tag && null != nodey.Tag) {
            result = -1;
          } else if (null != nodex.Tag && null == nodey.Tag) {
            result = 1;
          } else {
            result = nodex.Text.CompareTo(nodey.Text);
          }
        }
        return result;
      }
    }

    public UpdateEnvironmentVariablesDialog(EnvironmentVariableCollection goodVariables, EnvironmentVariableCollection emptyVariables, EnvironmentVariableCollection missingVariables, VariableType variableType, Dictionary<ObjectBase, Set<string>> varToObjectMap) {
      this.InitializeComponent();

      if (!this.DesignMode) {
        PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, false);
        // The order matters: image indices 0, 1 and 2 are used throughout for valid,
        // valid-but-empty and invalid.
        this.imageList.Images.Add(PeltaVik.Combine.Properties.Resources.greenCheck);
        this.imageList.Images.Add(PeltaVik.Combine.Properties.Resources.warning2);
        this.imageList.Images.Add(PeltaVik.Combine.Properties.Resources.errorSmall);

        // All edits go to the objects Clone returns; callers read the outcome through
        // GoodVariables.
        this.goodVariables = goodVariables.Clone();
        this.emptyVariables = emptyVariables.Clone();
        this.missingVariables = missingVariables.Clone();
        this.variableType = variableType;
        this.varToObjectMap = varToObjectMap;

        // The initial sort is by the Name column, ascending, which matches the state that
        // listView_ColumnClick toggles from.
        this.columnSorter.Column = 0;
        this.columnSorter.SortOrder = SortOrder.Ascending;
        this.listView.ListViewItemSorter = this.columnSorter;

        if (VariableType.Package == variableType) {
          this.Text += " (Package)";
        } else if (VariableType.Script == variableType) {
          this.Text += " (Script)";
        } else {
          // Any type other than Package or Script falls through to this suffix.
          this.Text += " (Dynamic Containers)";
        }
        // This also fills the list view and combo, so the dialog opens with every variable shown.
        this.PopulateTree();
      }
    }

    public EnvironmentVariableCollection GoodVariables {
      get {
        EnvironmentVariableCollection result = this.goodVariables.Clone();
        // Empty variables count as good only when the setting allows empty values.
        if (ContainerSettings.Instance.AllowEmptyEnvironmentVariables) {
          result.AddRange(this.emptyVariables, true);
        }
        return result;
      }
    }

    /// <summary>
    /// Returns the existing node when one with the item's Key string is already in the tree, so a
    /// shared parent appears only once. A new node first builds its parent chain recursively, then
    /// attaches below it, or at the root when Parent is null. Example: a Package inside an
    /// Environment creates the Environment root node first, then adds the Package under it. A null
    /// item ends the recursion.
    /// </summary>
    private UltraTreeNode AddNode(ObjectBase item) {
      if (null == item) {
        return null;
      }

      string key = item.Key.ToString();
      UltraTreeNode node = this.objectTree.GetNodeByKey(key);
      if (null == node) {
        node = new UltraTreeNodeEx(key, item.DisplayName);

        if (item is PackableSqlScript) {
          node.Override.NodeAppearance.Image = PeltaVik.Combine.Properties.Resources.packagePackableSqlScript;
        } else if (item is DynamicContainer) {
          node.Override.NodeAppearance.Image = PeltaVik.Combine.Properties.Resources.containerDynamicContainer;
        } else if (item is Package) {
          node.Override.NodeAppearance.Image = PeltaVik.Combine.Properties.Resources.packagePackage;
        } else if (item is PeltaVik.Containers.Environment) {
          node.Override.NodeAppearance.Image = PeltaVik.Combine.Properties.Resources.containerEnvironment;
        } else {
          node.Override.NodeAppearance.Image = PeltaVik.Combine.Properties.Resources.generalFolder;
        }

        UltraTreeNode parentNode = AddNode(item.Parent);
        if (null == parentNode) {
          this.objectTree.Nodes.Add(node);
        } else {
          parentNode.Nodes.Add(node);
        }
      }

      return node;
    }

    private void descriptionText_KeyDown(object sender, KeyEventArgs e) {
      // The description editor is multiline, so Return is taken to mean Update rather than a new
      // line.
      if (Keys.Return == e.KeyCode) {
        this.updateButton.PerformClick();
      }
    }

    /// <summary>
    /// Collects, depth first, the Tag name sets of the node and all its descendants. Selecting a
    /// parent therefore lists the variables of everything beneath it.
    /// </summary>
    private void GatherVariables(Set<string> variables, UltraTreeNode node) {
      if (null == node) {
        return;
      }

      Set<string> nodevars = node.Tag as Set<string>;
      if (null != nodevars && 0 != nodevars.Count) {
        variables.AddMany(nodevars);
      }

      foreach (UltraTreeNode child in node.Nodes) {
        this.GatherVariables(variables, child);
      }
    }

    /// <summary>
    /// Finds the first row whose Name column matches, ignoring case, by a linear scan; returns null
    /// when the row is not currently shown.
    /// </summary>
    private ListViewItem GetListViewItem(EnvironmentVariable variable) {
      foreach (ListViewItem item in this.listView.Items) {
        if (0 == String.Compare(item.Text, variable.Name, true)) {
          return item;
        }
      }
      return null;
    }

    private ValueListItem GetValueListItem(EnvironmentVariable variable) {
      foreach (ValueListItem item in this.nameCombo.Items) {
        if (0 == String.Compare(item.DataValue.ToString(), variable.Name, true)) {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// Searches valid, then empty, then missing; returns null when the name is in none of them.
    /// </summary>
    private EnvironmentVariable GetVariable(string name) {
      EnvironmentVariable item = this.goodVariables.GetItem(name);
      if (null == item) {
        item = this.emptyVariables.GetItem(name);
        if (null == item) {
          item = this.missingVariables.GetItem(name);
        }
      }
      return item;
    }

    private void listView_ColumnClick(object sender, ColumnClickEventArgs e) {
      // Clicking the current column flips the order; clicking another column starts it ascending.
      if (e.Column == this.columnSorter.Column) {
        this.columnSorter.ToggleSortOrder();
      } else {
        this.columnSorter.Column = e.Column;
        this.columnSorter.SortOrder = SortOrder.Ascending;
      }

      // Perform the sort with these new sort options.
      this.listView.Sort();
    }

    private void listView_KeyDown(object sender, KeyEventArgs e) {
      if (Keys.Return == e.KeyCode || Keys.F2 == e.KeyCode) {
        this.ModifySelected();
      }
    }

    private void listView_MouseDoubleClick(object sender, MouseEventArgs e) {
      this.ModifySelected();
    }

    /// <summary>
    /// Copies the selected row into the editors, using SubItems 0 for name, 1 for value and 3 for
    /// description. Value and description are written after the combo index is set, so they
    /// override the clearing that nameCombo_SelectionChanged does through UpdateEditControls. If
    /// the name is not in the combo, its selection is left unchanged.
    /// </summary>
    private void ModifySelected() {
      if (0 != this.listView.SelectedItems.Count) {
        ListViewItem item = this.listView.SelectedItems[0];

        int index = this.nameCombo.FindString(item.SubItems[0].Text);
        if (-1 != index) {
          this.nameCombo.SelectedIndex = index;
        }
        this.valueText.Text = item.SubItems[1].Text;
        this.valueText.Select();
        this.descriptionText.Text = item.SubItems[3].Text;
      }
    }

    private void nameCombo_AfterCloseUp(object sender, EventArgs e) {
      this.valueText.Select();
    }

    private void nameCombo_KeyDown(object sender, KeyEventArgs e) {
      if (Keys.Return == e.KeyCode) {
        this.valueText.Select();
      }
    }

    private void nameCombo_SelectionChanged(object sender, EventArgs e) {
      // This clears and enables or disables the editors first; the chosen variable's fields are
      // then refilled, with null shown as empty.
      this.UpdateEditControls();

      EnvironmentVariable variable = this.GetVariable(this.nameCombo.Text);
      if (null != variable) {
        this.valueText.Text = variable.Value ?? String.Empty;
        this.descriptionText.Text = variable.Description ?? String.Empty;
      }
    }

    private void objectTree_AfterSelect(object sender, SelectEventArgs e) {
      this.PopulateListView();
    }

    protected override void OnClosing(CancelEventArgs e) {
      if (!this.DesignMode) {
        PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, true);
      }
      base.OnClosing(e);
    }

    private void PopulateListView() {
      // The set ignores case, so names differing only in case count once. It holds the union over
      // all selected nodes.
      Set<string> filteredVars = new Set<string>(StringComparer.CurrentCultureIgnoreCase);
      foreach (UltraTreeNode node in this.objectTree.SelectedNodes) {
        this.GatherVariables(filteredVars, node);
      }
      this.PopulateListView(filteredVars);
    }

    /// <summary>
    /// Rebuilds both the list view and the name combo from the three collections, keeping only
    /// names in filteredVars. A null filter shows nothing.
    /// </summary>
    private void PopulateListView(Set<string> filteredVars) {
      // Restores the previously selected row by index, clamped to the new size. Example: row 5 was
      // selected and 3 rows remain, so row 2 is selected. With 0 rows the clamp gives -1 and
      // nothing is selected.
      int selected = -1;
      if (0 != this.listView.SelectedIndices.Count) {
        selected = this.listView.SelectedIndices[0];
      }

      this.listView.Items.Clear();

      this.nameCombo.Items.Clear();
      this.nameCombo.Text = string.Empty;

      if (null != goodVariables) {
        foreach (EnvironmentVariable item in goodVariables) {
          if (null != filteredVars && filteredVars.Contains(item.Name)) {
            ListViewItem lvitem = new ListViewItem();
            lvitem.ImageIndex = 0;
            lvitem.SubItems.Add(item.Value);
            lvitem.SubItems.Add("Valid");
            lvitem.SubItems.Add(item.Description);
            lvitem.Text = item.Name;
            this.listView.Items.Add(lvitem);

            ValueListItem viitem = this.nameCombo.Items.Add(item.Name);
            viitem.Appearance.Image = 0;
          }
        }
      }

      if (null != emptyVariables) {
        // Empty values show as a warning when allowed and as an error otherwise, which matches the
        // rule in UpdateControls.
        int image = 1;
        string status = "Valid (Empty value)";
        if (!ContainerSettings.Instance.AllowEmptyEnvironmentVariables) {
          image = 2;
          status = "Invalid (Empty value)";
        }
        foreach (EnvironmentVariable item in emptyVariables) {
          if (null != filteredVars && filteredVars.Contains(item.Name)) {
            ListViewItem lvitem = new ListViewItem();
            lvitem.ImageIndex = image;
            lvitem.SubItems.Add(item.Value);
            lvitem.SubItems.Add(status);
            lvitem.SubItems.Add(item.Description);
            lvitem.Text = item.Name;
            this.listView.Items.Add(lvitem);

            ValueListItem viitem = this.nameCombo.Items.Add(item.Name);
            viitem.Appearance.Image = image;
          }
        }
      }

      if (null != missingVariables) {
        foreach (EnvironmentVariable item in missingVariables) {
          if (null != filteredVars && filteredVars.Contains(item.Name)) {
            ListViewItem lvitem = new ListViewItem();
            lvitem.ImageIndex = 2;
            lvitem.SubItems.Add(item.Value);
            lvitem.SubItems.Add("Invalid (Not defined)");
            lvitem.SubItems.Add(item.Description);
            lvitem.Text = item.Name;
            this.listView.Items.Add(lvitem);

            ValueListItem viitem = this.nameCombo.Items.Add(item.Name);
            viitem.Appearance.Image = 2;
          }
        }
      }

      if (-1 != selected) {
        if (selected >= this.listView.Items.Count) {
          selected = this.listView.Items.Count - 1;
        }
        if (-1 != selected) {
          this.listView.Items[selected].Selected = true;
        }
      }

      // UpdateEditControls also clears the value and description editors, because the combo text
      // was just reset.
      this.UpdateControls();
      this.UpdateEditControls();
    }

    /// <summary>
    /// Sorting with TreeExSortComparer is turned on only for dynamic containers. BeginUpdate is
    /// paired with EndUpdate in finally, so the tree redraws even if building throws.
    /// </summary>
    private void PopulateTree() {
      this.objectTree.BeginUpdate();
      try {
        this.objectTree.Nodes.Clear();

        if (VariableType.DynamicContainer == this.variableType) {
          this.objectTree.Override.Sort = SortType.Ascending;
          this.objectTree.Override.SortComparer = new TreeExSortComparer();
        }

        foreach (KeyValuePair<ObjectBase, Set<string>> kvp in this.varToObjectMap) {
          UltraTreeNode node = AddNode(kvp.Key);
          // If an object was first added as a parent, AddNode returns that node and it receives
          // its Tag here.
          node.Tag = kvp.Value;
        }

        this.objectTree.ActiveNode = null;
        // Every root node is selected and the first becomes active, so with the extended selection
        // type the list initially covers the whole tree.
        foreach (UltraTreeNode item in this.objectTree.Nodes) {
          if (null == this.objectTree.ActiveNode) {
            this.objectTree.ActiveNode = item;
          }
          item.Selected = true;
        }
        this.objectTree.ExpandAll();
      } finally {
        this.objectTree.EndUpdate();
      }
      this.PopulateListView();
    }

    /// <summary>
    /// Moves the variable into the valid collection when its value is non-empty and into the empty
    /// collection otherwise; a null value is stored as empty. The matching row and combo item are
    /// updated in place and not re-sorted. A variable whose row is not currently shown is still
    /// moved between collections.
    /// </summary>
    private void SetVariable(string name, string value, string description) {
      this.goodVariables.Remove(name);
      this.emptyVariables.Remove(name);
      this.missingVariables.Remove(name);

      EnvironmentVariable variable = new EnvironmentVariable();
      variable.Name = name;
      variable.Value = value ?? string.Empty;
      variable.Description = description;

      ListViewItem lvitem = this.GetListViewItem(variable);
      ValueListItem viitem = this.GetValueListItem(variable);
      if (null != lvitem) {
        // The row takes the name as typed, so its case can change.
        lvitem.SubItems[0].Text = variable.Name;
        lvitem.SubItems[1].Text = variable.Value;
        lvitem.SubItems[3].Text = variable.Description;
      }

      // Example: with empty values not allowed, a value of "" lands in emptyVariables with status
      // "Invalid (Empty value)", and UpdateControls then disables OK.
      if (0 != variable.Value.Length) {
        this.goodVariables.Add(variable);

        if (null != lvitem) {
          lvitem.ImageIndex = 0;
          lvitem.SubItems[2].Text = "Valid";
        }

        if (null != viitem) {
          viitem.Appearance.Image = 0;
        }
      } else {
        this.emptyVariables.Add(variable);

        if (ContainerSettings.Instance.AllowEmptyEnvironmentVariables) {
          if (null != lvitem) {
            lvitem.ImageIndex = 1;
            lvitem.SubItems[2].Text = "Valid (Empty value)";
          }

          if (null != viitem) {
            viitem.Appearance.Image = 1;
          }
        } else {
          if (null != lvitem) {
            lvitem.ImageIndex = 2;
            lvitem.SubItems[2].Text = "Invalid (Empty value)";
          }

          if (null != viitem) {
            viitem.Appearance.Image = 2;
          }
        }
      }

      this.UpdateControls();
    }

    private void updateButton_Click(object sender, EventArgs e) {
      // Only the name is trimmed. A value of one space is non-empty, so SetVariable files it as
      // valid.
      string name = this.nameCombo.Text.Trim();
      string value = this.valueText.Text;
      string description = this.descriptionText.Text;

      if (0 == name.Length) {
        MessageBox.Show(this, "The name of the variable cannot be blank.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
        this.nameCombo.Select();
        this.updateButton.Enabled = false;
      } else {
        this.SetVariable(name, value, description);

        // Clearing the combo leaves no name, so the editors are reset ready for the next variable.
        this.nameCombo.SelectedIndex = -1;
        this.nameCombo.Text = string.Empty;
        this.valueText.Text = string.Empty;
        this.descriptionText.Text = string.Empty;
        this.nameCombo.Select();
      }
    }

    private void valueText_KeyDown(object sender, KeyEventArgs e) {
      if (Keys.Return == e.KeyCode) {
        this.descriptionText.Select();
      }
    }

    private void UpdateControls() {
      bool isValid = true;

      // A missing variable always blocks OK. Empty variables block it only when the setting
      // disallows them.
      if (0 != this.missingVariables.Count) {
        isValid = false;
      } else if (0 != this.emptyVariables.Count && !ContainerSettings.Instance.AllowEmptyEnvironmentVariables) {
        isValid = false;
      }

      this.okButton.Enabled = isValid;
    }

    /// <summary>
    /// Enables the Update button and editors only when the combo holds a non-blank name. The value
    /// and description are always cleared, so callers that want to show values must set them
    /// afterwards.
    /// </summary>
    private void UpdateEditControls() {
      bool enabled = false;

      string name = this.nameCombo.Text.Trim();
      if (0 != name.Length) {
        enabled = true;
      }

      this.updateButton.Enabled = enabled;
      this.valueText.Enabled = enabled;
      this.valueText.Text = string.Empty;
      this.descriptionText.Enabled = enabled;
      this.descriptionText.Text = string.Empty;
    }

    #region Save GUI Settings
    /// <summary>
    /// Each setting is read in its own try block, so a missing or non-numeric value skips only that
    /// setting. An empty string leaves the designer default.
    /// </summary>
    public void RestoreFormState(PeltaVik.UI.FormExs.FormState state) {
      string value;

      try {
        value = state.GetValue("ListView_Name_Width");
        if (0 != value.Length) {
          int width = Convert.ToInt32(value);
          this.nameHeader.Width = width;
        }
      } catch (Exception) {
      }

      try {
        value = state.GetValue("ListView_Value_Width");
        if (0 != value.Length) {
          int width = Convert.ToInt32(value);
          this.valueHeader.Width = width;
        }
      } catch (Exception) {
      }

      try {
        value = state.GetValue("ListView_Status_Width");
        if (0 != value.Length) {
          int width = Convert.ToInt32(value);
          this.statusHeader.Width = width;
        }
      } catch (Exception) {
      }

      try {
        value = state.GetValue("ListView_Description_Width");
        if (0 != value.Length) {
          int width = Convert.ToInt32(value);
          this.descriptionHeader.Width = width;
        }
      } catch (Exception) {
      }

      try {
        value = state.GetValue("ControlSplitter_SplitPosition");
        if (0 != value.Length) {
          int split = Convert.ToInt32(value);
          this.splitContainer1.SplitterDistance = split;
        }
      } catch (Exception) {
      }
    }

    /// <summary>
    /// The keys must match those read in RestoreFormState.
    /// </summary>
    public void SaveFormState(PeltaVik.UI.FormExs.FormState state) {
      state.AddValue("ListView_Name_Width", this.nameHeader.Width.ToString());
      state.AddValue("ListView_Value_Width", this.valueHeader.Width.ToString());
      state.AddValue("ListView_Status_Width", this.statusHeader.Width.ToString());
      state.AddValue("ListView_Description_Width", this.descriptionHeader.Width.ToString());

      state.AddValue("ControlSplitter_SplitPosition", this.splitContainer1.SplitterDistance.ToString());
    }
    #endregion
  }
}
