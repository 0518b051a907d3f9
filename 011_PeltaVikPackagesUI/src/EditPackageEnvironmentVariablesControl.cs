/*
 * Lets the user review and edit the environment variables that a package's objects reference.
 * SetPackage asks the package for each referenced name and the objects that use it, then sorts the
 * names into good (has a value), empty (defined without a value) and missing (not defined)
 * collections. PopulateTree builds the object tree from that map, and tree selection drives
 * PopulateListView, which fills the list and the name combo with only the variables used by the
 * selected nodes. Edits go through updateButton_Click and SetVariable, which move a name between
 * the three collections, patch the visible rows in place and raise VariablesChanged. The image
 * indexes 0, 1 and 2 used throughout depend on the order in which the constructor loads the icons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik;
using PeltaVik.Collections.Generic;
using PeltaVik.Containers;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.FormExs;
using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Packages.UI
{
    public partial class EditPackageEnvironmentVariablesControl : UserControl, IPersistFormState
    {
        [field: NonSerialized]
        public event EventHandler<EventArgs> VariablesChanged;

        /// <summary>
        /// Missing variables always count as invalid; empty variables count only when
        /// ContainerSettings forbids empty values. Before SetPackage has found any references, all
        /// three collections are null and this returns false.
        /// </summary>
        public bool ContainsInvalidVariables
        {
            get
            {
                bool contains = false;
                if (!ContainerSettings.Instance.AllowEmptyEnvironmentVariables)
                {
                    if (emptyVariables != null && emptyVariables.Count > 0)
                    {
                        contains = true;
                    }
                }
                if (missingVariables != null && missingVariables.Count > 0)
                {
                    contains = true;
                }
                return contains;
            }
        }

        public EnvironmentVariableCollection Variables
        {
            // Builds a new collection on each call: a clone of the good variables, plus the empty
            // ones when the settings allow empty values. Missing variables are never included.
            // Before SetPackage has filled goodVariables, this returns an empty collection.
            get
            {
                EnvironmentVariableCollection vars;
                if (goodVariables != null)
                {
                    vars = goodVariables.Clone();
                    if (ContainerSettings.Instance.AllowEmptyEnvironmentVariables)
                    {
                        vars.AddRange(emptyVariables, true);
                    }
                }
                else
                {
                    vars = new EnvironmentVariableCollection();
                }
                return vars;
            }
        }

        /// <summary>
        /// Names referenced by the package that are defined, but with a null or empty value. They
        /// keep the description of the definition they came from.
        /// </summary>
        private EnvironmentVariableCollection emptyVariables;
        /// <summary>
        /// Names that are defined with a non-empty value. SetVariable also adds here any name that
        /// is given a non-empty value.
        /// </summary>
        private EnvironmentVariableCollection goodVariables;
        /// <summary>
        /// Names that are referenced by the package but were found neither in its resolved
        /// environment nor in the previous variables.
        /// </summary>
        private EnvironmentVariableCollection missingVariables;
        /// <summary>
        /// Maps each package object to the set of variable names it references. It is filled by
        /// FindEnvironmentVariables and turned into tree nodes by PopulateTree, which stores each
        /// set in its node's Tag.
        /// </summary>
        private Dictionary<ObjectBase, Set<string>> varToObjectMap;
        /// <summary>
        /// Shared by the constructor and listView_ColumnClick. It holds the current sort column and
        /// direction of the list.
        /// </summary>
        private readonly ListViewColumnSorterEx columnSorter = new ListViewColumnSorterEx();

        public EditPackageEnvironmentVariablesControl()
            : this(null)
        {
        }

        public EditPackageEnvironmentVariablesControl(Package package) : base()
        {
            this.InitializeComponent();

            if (!DesignMode)
            {
                // Image order matters: index 0 is the valid check, 1 the warning and 2 the error.
                // The designer attaches this same imageList to both listView and nameCombo, so
                // those indexes are used for rows and combo entries alike.
                this.imageList.Images.Add(Properties.Resources.greenCheck);
                this.imageList.Images.Add(Properties.Resources.warning2);
                this.imageList.Images.Add(Properties.Resources.errorSmall);

                // The sorter is attached only at run time. It starts on the Name column,
                // ascending, which matches the first column click toggling to descending.
                this.columnSorter.Column = 0;
                this.columnSorter.SortOrder = SortOrder.Ascending;
                this.listView.ListViewItemSorter = this.columnSorter;
            }
        }

        public void RestoreFormState(FormState state)
        {
            string value;
            // Each key is restored in its own try block, so a missing key, a non-numeric string or
            // a value the control rejects skips only that one setting. An empty string leaves the
            // designer default in place.
            try
            {
                value = state.GetValue("ListView_Name_Width");
                if (value.Length > 0)
                {
                    int width = Convert.ToInt32(value);
                    this.nameHeader.Width = width;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                value = state.GetValue("ListView_Value_Width");
                if (value.Length > 0)
                {
                    int width = Convert.ToInt32(value);
                    this.valueHeader.Width = width;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                value = state.GetValue("ListView_Status_Width");
                if (value.Length > 0)
                {
                    int width = Convert.ToInt32(value);
                    this.statusHeader.Width = width;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // The splitter position is restored last, after the column widths. A distance out
                // of range for the current size throws and is ignored like the other failures.
                value = state.GetValue("ControlSplitter_SplitPosition");
                if (value.Length > 0)
                {
                    int position = Convert.ToInt32(value);
                    this.splitContainer1.SplitterDistance = position;
                }
            }
            catch (Exception)
            {
            }
        }

        public void SaveFormState(FormState state)
        {
            // The key names must match the ones RestoreFormState reads. The values are stored as
            // plain integer strings.
            state.AddValue("ListView_Name_Width", this.nameHeader.Width.ToString());
            state.AddValue("ListView_Value_Width", this.valueHeader.Width.ToString());
            state.AddValue("ListView_Status_Width", this.statusHeader.Width.ToString());
            state.AddValue("ControlSplitter_SplitPosition", this.splitContainer1.SplitterDistance.ToString());
        }

        protected virtual void OnVariablesChanged()
        {
            if (this.VariablesChanged != null)
            {
                this.VariablesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true when the package references at least one variable. A null package only
        /// clears the tree and list; the three collections keep their current contents.
        /// </summary>
        public bool SetPackage(Package package, EnvironmentVariableCollection previousVars)
        {
            bool referencesVariables = false;

            if (null != package)
            {
                // Names are compared case-insensitively, so "Path" and "PATH" referenced by
                // different objects collapse into one entry.
                Set<string> variables = new Set<string>(StringComparer.CurrentCultureIgnoreCase);

                this.varToObjectMap = new Dictionary<ObjectBase, Set<string>>(new ObjectBaseKeyComparer());
                package.FindEnvironmentVariables(variables, this.varToObjectMap, true);
                if (variables.Count > 0)
                {
                    referencesVariables = true;
                    Environment environment = package.EnvironmentResolved;

                    this.goodVariables = new EnvironmentVariableCollection();
                    this.missingVariables = new EnvironmentVariableCollection();
                    this.emptyVariables = new EnvironmentVariableCollection();
                    
                    // With no environment variables and no previous values, there is nothing to
                    // look names up in, so every referenced name is marked missing.
                    if ((null == environment || null == environment.Variables) && 
                        previousVars == null)
                    {
                        foreach (string name in variables)
                        {
                            this.missingVariables.Add(name, string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        // Merges the resolved environment's variables with previousVars into one
                        // working collection, so a name counts as defined if either source holds
                        // it.
                        EnvironmentVariableCollection varCollection = new EnvironmentVariableCollection();
                        if (null != environment && null != environment.Variables)
                        {
                            varCollection.AddRange(environment.Variables);
                        }
                        if (previousVars != null)
                        {
                            varCollection.AddRange(previousVars);
                        }
                        foreach (string name in variables)
                        {
                            // Example: with references {DbName, LogDir, Port}, where the sources
                            // define DbName="main" and LogDir="", DbName goes to good, LogDir to
                            // empty and Port to missing.
                            EnvironmentVariable envVar = varCollection.GetItem(name);
                            if (envVar == null)
                            {
                                this.missingVariables.Add(name, string.Empty, string.Empty);
                            }
                            else
                            {
                                // Removes the matched entry from the merged working collection
                                // once it has been classified.
                                varCollection.Remove(envVar);
                                if (string.IsNullOrEmpty(envVar.Value))
                                {
                                    this.emptyVariables.Add(name, string.Empty, envVar.Description);
                                }
                                else
                                {
                                    this.goodVariables.Add(envVar);
                                }
                            }
                        }
                    }
                }
                // The tree is rebuilt even when no variables were found; in that case the map is
                // empty, so the tree ends up empty.
                this.PopulateTree();
            }
            else
            {
                this.objectTree.Nodes.Clear();
                this.listView.Items.Clear();
            }

            return referencesVariables;
        }

        /// <summary>
        /// Returns the tree node for an object, creating it and its ancestor chain on first use.
        /// Because GetNodeByKey finds nodes created earlier, objects that share a parent share one
        /// parent node. The climb stops at null, StoredPackage or StoredEnvironments, and the
        /// topmost remaining object becomes a root node.
        /// </summary>
        private UltraTreeNode AddNode(ObjectBase item)
        {
            if (null == item || 
                item is StoredPackage || item is StoredEnvironments)
            {
                return null;
            }

            // The object's Key is the node key, so the same object reached again through another
            // child's Parent chain returns the existing node instead of a duplicate.
            string key = item.Key.ToString();
            UltraTreeNodeEx node = this.objectTree.GetNodeByKey(key) as UltraTreeNodeEx;
            if (null == node)
            {
                node = new UltraTreeNodeEx(key, item.DisplayName);
                // Tag2 holds the object itself; Tag is left for PopulateTree's variable set.
                // TreeExSortComparer reads both.
                node.Tag2 = item;

                if (item is PackableSqlScript)
                {
                    node.Override.NodeAppearance.Image = Properties.Resources.packagePackableSqlScript;
                }
                else if (item is DynamicContainer)
                {
                    node.Override.NodeAppearance.Image = Properties.Resources.containerDynamicContainer;
                }
                else if (item is Package)
                {
                    node.Override.NodeAppearance.Image = Properties.Resources.packagePackage;
                }
                else if (item is Environment)
                {
                    node.Override.NodeAppearance.Image = Properties.Resources.containerEnvironment;
                }
                else
                {
                    node.Override.NodeAppearance.Image = Properties.Resources.generalFolder;
                }

                // The parent is created before the child is attached. When the climb ends, AddNode
                // returns null and the child is added at the root.
                UltraTreeNode parentNode = this.AddNode(item.Parent);
                if (null == parentNode)
                {
                    this.objectTree.Nodes.Add(node);
                }
                else
                {
                    parentNode.Nodes.Add(node);
                }
            }

            return node;
        }

        /// <summary>
        /// Collects the variable names of a node and all its descendants. Ancestor nodes that exist
        /// only as containers have no set in Tag and add nothing themselves. Duplicates are
        /// absorbed by the set's comparer.
        /// </summary>
        private void GatherVariables(Set<string> variables, UltraTreeNode node)
        {
            if (null == node)
            {
                return;
            }

            Set<string> envVars = node.Tag as Set<string>;
            if (envVars != null && envVars.Count > 0)
            {
                variables.AddMany(envVars);
            }

            foreach (UltraTreeNode childNode in node.Nodes)
            {
                this.GatherVariables(variables, childNode);
            }
        }

        /// <summary>
        /// Finds the list row whose name matches, ignoring case ordinally. Returns null when the
        /// variable is not shown under the current tree selection.
        /// </summary>
        private ListViewItem GetListViewItem(EnvironmentVariable variable)
        {
            return (from lvi in this.listView.Items.Cast<ListViewItem>()
                    where string.Compare(lvi.Text, variable.Name, StringComparison.OrdinalIgnoreCase) == 0
                    select lvi).FirstOrDefault();
        }

        /// <summary>
        /// Finds the combo entry whose DataValue matches the name, ignoring case. Like
        /// GetListViewItem, it returns null for a variable hidden by the tree filter.
        /// </summary>
        private Infragistics.Win.ValueListItem GetValueListItem(EnvironmentVariable variable)
        {
            return (from vli in this.nameCombo.Items.Cast<Infragistics.Win.ValueListItem>()
                    where string.Compare(vli.DataValue.ToString(), variable.Name, StringComparison.OrdinalIgnoreCase) == 0
                    select vli).FirstOrDefault();
        }

        /// <summary>
        /// Looks a name up in good, then empty, then missing, and returns the first match or null.
        /// A name that SetVariable has handled sits in only one of them.
        /// </summary>
        private EnvironmentVariable GetVariable(string name)
        {
            return this.goodVariables.GetItem(name) ??
                this.emptyVariables.GetItem(name) ??
                this.missingVariables.GetItem(name);
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column flips its direction; clicking another column starts
            // that column ascending.
            if (e.Column == this.columnSorter.Column)
            {
                this.columnSorter.ToggleSortOrder();
            }
            else
            {
                this.columnSorter.Column = e.Column;
                this.columnSorter.SortOrder = SortOrder.Ascending;
            }

            this.listView.Sort();
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and F2 open the selected row for editing, the same as a double-click.
            if (Keys.Return == e.KeyCode || Keys.F2 == e.KeyCode)
            {
                this.ModifySelected();
            }
        }

        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ModifySelected();
        }

        /// <summary>
        /// Loads the selected row into the editor. Setting SelectedIndex raises
        /// nameCombo_SelectionChanged, which runs UpdateEditControls and clears valueText. That is
        /// why the row's value (sub-item 1) is written afterwards and focus moves to the value box
        /// last.
        /// </summary>
        private void ModifySelected()
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = this.listView.SelectedItems[0];
                int index = this.nameCombo.FindString(lvItem.SubItems[0].Text);
                if (-1 != index)
                {
                    this.nameCombo.SelectedIndex = index;
                }
                this.valueText.Text = lvItem.SubItems[1].Text;
                this.valueText.Select();
            }
        }

        private void nameCombo_AfterCloseUp(object sender, EventArgs e)
        {
            // Moves focus to the value box after a name is picked from the drop-down, so the value
            // can be typed straight away.
            this.valueText.Select();
        }
        
        private void nameCombo_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                this.valueText.Select();
            }
        }

        /// <summary>
        /// UpdateEditControls clears valueText, so the stored value is filled in only after it
        /// runs. A name matching no variable leaves the box empty. A null Value is shown as an
        /// empty string.
        /// </summary>
        private void nameCombo_SelectionChanged(object sender, EventArgs e)
        {
            this.UpdateEditControls();
            EnvironmentVariable variable = this.GetVariable(this.nameCombo.Text);
            if (variable != null)
            {
                this.valueText.Text = variable.Value ?? string.Empty;
            }
        }

        private void objectTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // Any change in tree selection rebuilds the list from the variables used by all
            // selected nodes and their children.
            this.PopulateListView();
        }

        private void PopulateListView()
        {
            // The filter is a case-insensitive union across every selected node. For example,
            // selecting two scripts that use {A, B} and {B, C} shows A, B and C once each.
            Set<string> variables = new Set<string>(StringComparer.CurrentCultureIgnoreCase);
            foreach (UltraTreeNode node in this.objectTree.SelectedNodes)
            {
                this.GatherVariables(variables, node);
            }

            this.PopulateListView(variables);
        }

        /// <summary>
        /// Rebuilds the list and the name combo from the three collections, keeping only names in
        /// filteredVars. A null filter shows nothing. Rows are added good first, then empty, then
        /// missing, but the list's display order comes from the column sorter.
        /// </summary>
        private void PopulateListView(Set<string> filteredVars)
        {
            // Remembers the selected row position, not the variable, so that the same index can be
            // selected again after the rebuild.
            int lastSelected = -1;
            if (this.listView.SelectedIndices.Count > 0)
            {
                lastSelected = this.listView.SelectedIndices[0];
            }

            this.listView.Items.Clear();
            this.nameCombo.Items.Clear();
            this.nameCombo.Text = string.Empty;

            if (this.goodVariables != null)
            {
                foreach (EnvironmentVariable variable in this.goodVariables)
                {
                    if (filteredVars != null && filteredVars.Contains(variable.Name))
                    {
                        ListViewItem lvItem = new ListViewItem();
                        lvItem.ImageIndex = 0;
                        lvItem.SubItems.Add(variable.Value);
                        lvItem.SubItems.Add("Valid");
                        lvItem.Text = variable.Name;
                        this.listView.Items.Add(lvItem);

                        Infragistics.Win.ValueListItem vliItem = this.nameCombo.Items.Add(variable.Name);
                        vliItem.Appearance.Image = 0;
                    }
                }
            }
            if (this.emptyVariables != null)
            {
                // Empty variables get the warning icon and a valid status when settings allow
                // empty values, and the error icon and an invalid status when they do not. This
                // matches ContainsInvalidVariables.
                int imageIndex = 1;
                string status = "Valid (Empty value)";
                if (!ContainerSettings.Instance.AllowEmptyEnvironmentVariables)
                {
                    imageIndex = 2;
                    status = "Invalid (Empty value)";
                }
                foreach (EnvironmentVariable variable in this.emptyVariables)
                {
                    if (filteredVars != null && filteredVars.Contains(variable.Name))
                    {
                        ListViewItem lvItem = new ListViewItem();
                        lvItem.ImageIndex = imageIndex;
                        lvItem.SubItems.Add(variable.Value);
                        lvItem.SubItems.Add(status);
                        lvItem.Text = variable.Name;
                        this.listView.Items.Add(lvItem);

                        Infragistics.Win.ValueListItem vliItem = this.nameCombo.Items.Add(variable.Name);
                        vliItem.Appearance.Image = imageIndex;
                    }
                }
            }
            if (this.missingVariables != null)
            {
                foreach (EnvironmentVariable variable in this.missingVariables)
                {
                    if (filteredVars != null && filteredVars.Contains(variable.Name))
                    {
                        ListViewItem lvItem = new ListViewItem();
                        lvItem.ImageIndex = 2;
                        lvItem.SubItems.Add(variable.Value);
                        lvItem.SubItems.Add("Invalid (Not defined)");
                        lvItem.Text = variable.Name;
                        this.listView.Items.Add(lvItem);

                        Infragistics.Win.ValueListItem vliItem = this.nameCombo.Items.Add(variable.Name);
                        vliItem.Appearance.Image = 2;
                    }
                }
            }

            // The old index is clamped to the new row count. For example, if index 5 was selected
            // and only 3 rows remain, index 2 is selected; with 0 rows the clamp gives -1 and
            // nothing is selected.
            if (lastSelected >= 0)
            {
                if (lastSelected >= this.listView.Items.Count)
                {
                    lastSelected = this.listView.Items.Count - 1;
                }
                if (lastSelected >= 0)
                {
                    this.listView.Items[lastSelected].Selected = true;
                }
            }

            // Resets the editor for the now-empty combo text, which disables the update button and
            // the value box.
            this.UpdateEditControls();
        }

        private void PopulateTree()
        {
            // BeginUpdate and EndUpdate bracket the bulk rebuild. The finally block makes sure
            // EndUpdate runs even if adding a node throws.
            this.objectTree.BeginUpdate();
            try
            {
                this.objectTree.Nodes.Clear();
                this.objectTree.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
                // The comparer is set before nodes are added, so nodes are ordered as they are
                // inserted: environments first, then by pack index, and so on.
                this.objectTree.Override.SortComparer = new TreeExSortComparer();

                foreach (KeyValuePair<ObjectBase, Set<string>> pair in this.varToObjectMap)
                {
                    UltraTreeNode node = this.AddNode(pair.Key);
                    // Attaches the object's referenced names to its node. An ancestor added only
                    // through AddNode's parent climb keeps a null Tag unless it is itself a key in
                    // the map.
                    node.Tag = pair.Value;
                }
                
                // Selects every root node and makes the first one active. Since GatherVariables
                // walks into children, the initial list shows every referenced variable.
                this.objectTree.ActiveNode = null;
                foreach (UltraTreeNode node in this.objectTree.Nodes)
                {
                    if (this.objectTree.ActiveNode == null)
                    {
                        this.objectTree.ActiveNode = node;
                    }
                    node.Selected = true;
                }
                this.objectTree.ExpandAll();
            }
            finally
            {
                this.objectTree.EndUpdate();
            }
            // Runs after EndUpdate so the list reflects the final selection.
            this.PopulateListView();
        }

        /// <summary>
        /// Moves a name into exactly one collection by first removing it from all three. A
        /// non-empty value makes it good; an empty or null value makes it empty, even if it was
        /// missing before. Visible rows and combo entries are patched in place rather than rebuilt,
        /// so the current sort and filter stay as they are.
        /// </summary>
        private void SetVariable(string name, string value)
        {
            this.goodVariables.Remove(name);
            this.emptyVariables.Remove(name);
            this.missingVariables.Remove(name);

            EnvironmentVariable variable = new EnvironmentVariable();
            variable.Name = name;
            variable.Value = value ?? string.Empty;

            ListViewItem lvItem = this.GetListViewItem(variable);
            Infragistics.Win.ValueListItem vliItem = this.GetValueListItem(variable);
            if (lvItem != null)
            {
                // Rewrites the row's name with the text typed in the combo, then its value. Status
                // and icon are set below according to which collection the name lands in.
                lvItem.SubItems[0].Text = variable.Name;
                lvItem.SubItems[1].Text = variable.Value;
            }

            if (variable.Value.Length > 0)
            {
                this.goodVariables.Add(variable);
                if (lvItem != null)
                {
                    lvItem.ImageIndex = 0;
                    lvItem.SubItems[2].Text = "Valid";
                }
                if (vliItem != null)
                {
                    vliItem.Appearance.Image = 0;
                }
            }
            else
            {
                this.emptyVariables.Add(variable);
                // The icon and status for an empty value depend on the same setting used by
                // PopulateListView, so a patched row looks the same as a freshly built one.
                if (ContainerSettings.Instance.AllowEmptyEnvironmentVariables)
                {
                    if (lvItem != null)
                    {
                        lvItem.ImageIndex = 1;
                        lvItem.SubItems[2].Text = "Valid (Empty value)";
                    }
                    if (vliItem != null)
                    {
                        vliItem.Appearance.Image = 1;
                    }
                }
                else
                {
                    if (lvItem != null)
                    {
                        lvItem.ImageIndex = 2;
                        lvItem.SubItems[2].Text = "Invalid (Empty value)";
                    }
                    if (vliItem != null)
                    {
                        vliItem.Appearance.Image = 2;
                    }
                }
            }
        }
        
        private void updateButton_Click(object sender, EventArgs e)
        {
            // Only the name is trimmed; the value is stored exactly as typed. An empty value makes
            // the variable empty rather than removing it.
            string name = this.nameCombo.Text.Trim();
            string value = this.valueText.Text;

            if (name.Length == 0)
            {
                // A blank name stops the update. The button is disabled until UpdateEditControls
                // sees a non-blank name again.
                MessageBox.Show(this, "The name of the variable cannot be blank.", "TorvoLio Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.nameCombo.Select();
                this.updateButton.Enabled = false;
                return;
            }

            this.SetVariable(name, value);
            // Clears the editor after a successful update, returns focus to the name combo, and
            // then notifies listeners, which can read the new state through Variables or
            // ContainsInvalidVariables.
            this.nameCombo.SelectedIndex = -1;
            this.nameCombo.Text = string.Empty;
            this.valueText.Text = string.Empty;
            this.nameCombo.Select();
            this.OnVariablesChanged();
        }

        private void valueText_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the value box acts as the Update button, so a name can be picked, a value
            // typed and the change committed from the keyboard.
            if (Keys.Return == e.KeyCode)
            {
                this.updateButton.PerformClick();
            }
        }

        /// <summary>
        /// Enables the button and the value box only when the trimmed combo text is non-blank. It
        /// always clears the value box, so any caller that needs to show a value must set it after
        /// this call.
        /// </summary>
        private void UpdateEditControls()
        {
            bool enabled = false;
            string name = this.nameCombo.Text.Trim();
            if (name.Length > 0)
            {
                enabled = true;
            }

            this.updateButton.Enabled = enabled;
            this.valueText.Enabled = enabled;
            this.valueText.Text = string.Empty;
        }

        #region TreeExSortComparer

        /// <summary>
        /// Orders tree nodes: a node whose object is an Environment comes before the other node.
        /// Two PackBase objects are ordered by Index. Otherwise a node with no variable set in Tag
        /// comes before one with a set, and all remaining ties use ordinal text order. If either
        /// argument is not an UltraTreeNodeEx, the result is 0.
        /// </summary>
        public class TreeExSortComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                int compare = 0;
                UltraTreeNodeEx node1 = x as UltraTreeNodeEx;
                UltraTreeNodeEx node2 = y as UltraTreeNodeEx;

                if (null != node1 && null != node2)
                {
                    // Only node1 is tested first, so when node1 holds an Environment the result is
                    // -1 whatever node2 holds.
                    if (node1.Tag2 is Environment)
                    {
                        compare = -1;
                    }
                    else if (node2.Tag2 is Environment)
                    {
                        compare = 1;
                    }
                    else
                    {
                        PackBase item1 = node1.Tag2 as PackBase;
                        PackBase item2;

                        if (item1 != null && (item2 = node2.Tag2 as PackBase) != null)
                        {
                            // Example: items with Index 2 and 5 give -1, so the first item sorts
                            // above the second; equal indexes give 0.
                            if (item1.Index < item2.Index)
                            {
                                compare = -1;
                            }
                            else if (item1.Index == item2.Index)
                            {
                                compare = 0;
                            }
                            else
                            {
                                compare = 1;
                            }
                        }
                        else if (node1.Tag == null && node2.Tag != null)
                        {
                            compare = -1;
                        }
                        else if (node1.Tag != null && node2.Tag == null)
                        {
                            compare = 1;
                        }
                        else
                        {
                            compare = string.Compare(node1.Text, node2.Text, StringComparison.Ordinal);
                        }
                    }
                }
                return compare;
            }
        }

        #endregion
    }
}
