/*
 * Presents an editable copy of an environment variable collection in a list and a name/value
 * editor. The Variables setter keeps the caller's collection as the original and calls
 * RevertChanges, which clones it into the working collection and rebuilds the list and the name
 * combo through PopulateListView and AddVariable. Adds, updates and deletes change only the
 * working copy, which the Variables getter returns. Names added or updated through the editor are
 * recorded in modifiedVariables so their rows get the pencil image. The revert tool discards all
 * edits by cloning the original again.
 */
namespace PeltaVik.Containers.UI
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using PeltaVik.UI;

	#endregion

    /// <summary>
    /// The UserControl to manage a <see cref="EnvironmentVariableCollection"/>.
    /// </summary>
    public partial class SimpleEditEnvironmentVariableCollectionControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Sorts the list rows; the constructor points it at column 1, the name column, because
        /// column 0 holds only the image.
        /// </summary>
        private readonly ListViewColumnSorterEx columnSorter = new ListViewColumnSorterEx();

        /// <summary>
        /// Used as a set of names added or updated since the last revert; the value always equals
        /// the key. Lookups ignore case, so "Path" and "PATH" count as one entry.
        /// </summary>
        private readonly Dictionary<string, string> modifiedVariables = new Dictionary<string, string>(
            StringComparer.CurrentCultureIgnoreCase
        );

        /// <summary>
        /// The collection handed to the Variables setter, which may be null. It is only read, by
        /// RevertChanges, which clones it again.
        /// </summary>
        private EnvironmentVariableCollection originalVariables;
        /// <summary>
        /// The working copy that edits change and that the Variables getter returns. RevertChanges
        /// always assigns it, with an empty collection when the original is null, so the handlers
        /// can use it without a null check.
        /// </summary>
        private EnvironmentVariableCollection variables;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleEditEnvironmentVariableCollectionControl"/> class.
        /// </summary>
        public SimpleEditEnvironmentVariableCollectionControl() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleEditEnvironmentVariableCollectionControl"/> class.
        /// </summary>
        /// <param name="variables">The <see cref="EnvironmentVariableCollection"/> to manage.</param>
        public SimpleEditEnvironmentVariableCollectionControl(EnvironmentVariableCollection variables)
        {
            this.InitializeComponent();

            // All three context-menu tools start disabled. BeforeToolDropdown enables modify and
            // delete when the menu opens, and edits enable revert.
            this.toolbarsManager.Tools["modify"].SharedProps.Enabled = false;
            this.toolbarsManager.Tools["delete"].SharedProps.Enabled = false;
            this.toolbarsManager.Tools["revert"].SharedProps.Enabled = false;

            this.columnSorter.Column = 1;
            this.columnSorter.SortOrder = SortOrder.Ascending;

            this.listView.ListViewItemSorter = this.columnSorter;

            // Assigned last because the setter runs RevertChanges and PopulateListView, which need
            // the sorter and the designer controls to exist already.
            this.Variables = variables;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Populates the <see c="ListView"/> with the <see cref="EnvironmentVariableCollection"/>
        /// assigned to the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method must be used if the <see cref="EnvironmentVariableCollection"/> is changed
        /// and the changes need to be reflected in the GUI.
        /// </para>
        /// </remarks>
        public void PopulateListView()
        {
            // Only the first selected index is kept. It is a position in the sorted list, so after
            // a rebuild it may land on a different variable.
            int selectedIndex = -1;
            if (this.listView.SelectedIndices.Count != 0)
            {
                selectedIndex = this.listView.SelectedIndices[0];
            }

            this.listView.BeginUpdate();
            try
            {
                // Create the handle if it doesn't exist so events get raised
                if (!this.listView.IsHandleCreated)
                {
                    IntPtr ignore = this.listView.Handle;
                    if (IntPtr.Zero != ignore)
                    {
                        ignore = IntPtr.Zero;
                    }
                }

                // The list and the combo are cleared together because AddVariable looks up
                // existing entries in both. Stale entries would otherwise be updated instead of
                // recreated.
                this.listView.Items.Clear();
                this.nameCombo.Items.Clear();
                this.nameCombo.Text = string.Empty;

                foreach (EnvironmentVariable variable in this.variables)
                {
                    this.AddVariable(variable);
                }
            }
            finally
            {
                this.listView.EndUpdate();
            }

            // The saved index is clamped to the new count. With index 5 and three rows, row 2 is
            // selected; with no rows the index becomes -1 and nothing is selected.
            if (selectedIndex >= 0)
            {
                if (selectedIndex >= this.listView.Items.Count)
                {
                    selectedIndex = (this.listView.Items.Count - 1);
                }

                if (selectedIndex >= 0)
                {
                    this.listView.Items[selectedIndex].Selected = true;
                }
            }

            // Passing true clears the value text, so no value from before the rebuild stays in the
            // editor.
            this.UpdateEditControls(true);
        }

        /// <summary>
        /// Reverts any changes made to the <see cref="EnvironmentVariableCollection"/> and resets
        /// the control.
        /// </summary>
        public void RevertChanges()
        {
            this.toolbarsManager.Tools["revert"].SharedProps.Enabled = false;

            this.variables = (this.originalVariables != null ? this.originalVariables.Clone() : new EnvironmentVariableCollection());
            this.modifiedVariables.Clear();
            this.PopulateListView();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a row and a combo entry for the variable, or updates them in place if an entry with
        /// that name exists in any case. Callers that add a variable with an existing name
        /// therefore see a single row.
        /// </summary>
        private void AddVariable(EnvironmentVariable variable)
        {
            // Get a ListViewItem for the variable if one exists, otherwise create one
            ListViewItem item = this.GetListViewItem(variable);
            if (item == null)
            {
                item = new ListViewItem(string.Empty);

                item.SubItems.Add(variable.Name);
                item.SubItems.Add(variable.Value);

                this.listView.Items.Add(item);
            }
            else
            {
                item.SubItems[1].Text = variable.Name;
                item.SubItems[2].Text = variable.Value;
            }

            // Get a ValueListItem for the variable if one exists, otherwise create one
            Infragistics.Win.ValueListItem comboItem = this.GetValueListItem(variable);
            if (comboItem == null)
            {
                comboItem = this.nameCombo.Items.Add(variable.Name);
            }
            else
            {
                comboItem.DataValue = variable.Name;
            }

            // Make sure the list item has the proper image
            if (this.modifiedVariables.ContainsKey(variable.Name) == true)
            {
                // ImageIndex 0 is the pencil image in the designer's image list. Only rows for
                // modified names get a row image here; combo items get image 1 otherwise.
                item.ImageIndex = 0;
                comboItem.Appearance.Image = 0;
            }
            else
            {
                comboItem.Appearance.Image = 1;
            }
        }

        private void DeleteSelected()
        {
            // Names are read from column 1 and looked up in the working collection. All variables
            // are collected first, and rows are removed only afterwards, because removing rows
            // while looping over SelectedItems would change that collection during the loop.
            if (this.listView.SelectedItems.Count != 0)
            {
                this.toolbarsManager.Tools["revert"].SharedProps.Enabled = true;

                List<EnvironmentVariable> deletedVariables = new List<EnvironmentVariable>(
                    this.listView.SelectedItems.Count
                );
                foreach (ListViewItem item in this.listView.SelectedItems)
                {
                    EnvironmentVariable variable = this.variables.GetItem(item.SubItems[1].Text);
                    this.variables.Remove(variable);

                    deletedVariables.Add(variable);
                }

                this.listView.BeginUpdate();
                try
                {
                    foreach (EnvironmentVariable varaible in deletedVariables)
                    {
                        this.RemoveVariable(varaible);
                    }
                }
                finally
                {
                    this.listView.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Linear, case-insensitive search on the name column. It returns the first match or null.
        /// </summary>
        private ListViewItem GetListViewItem(EnvironmentVariable variable)
        {
            foreach (ListViewItem item in this.listView.Items)
            {
                if (string.Compare(item.SubItems[1].Text, variable.Name, true) == 0)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches on the item's DataValue text without regard to case, the same rule
        /// GetListViewItem uses for rows.
        /// </summary>
        private Infragistics.Win.ValueListItem GetValueListItem(EnvironmentVariable variable)
        {
            foreach (Infragistics.Win.ValueListItem item in this.nameCombo.Items)
            {
                if (string.Compare(item.DataValue.ToString(), variable.Name, true) == 0)
                {
                    return item;
                }
            }

            return null;
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column reverses its direction. Clicking another column
            // sorts by it ascending.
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

        private void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // 20 is the width InitializeComponent gives the image column.
            if (0 == e.ColumnIndex)
            {
                // Bump the width back to what it should be, as we never want the user to be able to change the size of this column
                this.listView.Columns[0].Width = 20;
            }
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((Keys.Return == e.KeyCode) || (Keys.F2 == e.KeyCode))
            {
                this.ModifySelected();
            }
            else if (Keys.Delete == e.KeyCode)
            {
                this.DeleteSelected();
            }
        }

        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ModifySelected();
        }

        /// <summary>
        /// Copies the first selected row's name and value into the editors. The name is written
        /// first because setting it runs the name combo's change handlers, which update the button
        /// and may clear the value text; writing the value last keeps it.
        /// </summary>
        private void ModifySelected()
        {
            if (this.listView.SelectedItems.Count != 0)
            {
                ListViewItem item = this.listView.SelectedItems[0];
                if (2 <= item.SubItems.Count)
                {
                    this.nameCombo.Text = item.SubItems[1].Text;
                    this.valueText.Text = item.SubItems[2].Text;
                    this.valueText.Select();
                }
            }
        }

        private void nameCombo_AfterCloseUp(object sender, EventArgs e)
        {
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
        /// UpdateEditControls(true) first clears the value text; if the chosen name exists, its
        /// value is then filled in, using an empty string for a null value. The button caption
        /// switches between Update and Add.
        /// </summary>
        private void nameCombo_SelectionChanged(object sender, EventArgs e)
        {
            this.UpdateEditControls(true);

            EnvironmentVariable variable = this.variables.GetItem(this.nameCombo.Text);
            if (variable != null)
            {
                this.valueText.Text = variable.Value ?? string.Empty;
                this.updateButton.Text = "Up&date";
            }
            else
            {
                this.updateButton.Text = "A&dd";
            }
        }

        private void nameCombo_TextChanged(object sender, EventArgs e)
        {
            // Passes false so that typing a name does not clear a value already entered. The
            // caption shows Update only when the collection already holds the name.
            this.UpdateEditControls(false);
            this.updateButton.Text = (this.variables.Contains(this.nameCombo.Text) ? "Up&date" : "A&dd");
        }

        private void RemoveVariable(EnvironmentVariable variable)
        {
            ListViewItem item = this.GetListViewItem(variable);
            if (item != null)
            {
                int focusedIndex = -1;

                // Only a focused row moves focus to a neighbour. When the focused row at index 3
                // of 4 is removed, 3 rows remain and index 3 is clamped to 2, which becomes
                // focused and selected.
                if (item.Focused == true)
                {
                    focusedIndex = item.Index;
                }

                this.listView.Items.RemoveAt(item.Index);

                if (-1 != focusedIndex)
                {
                    if (focusedIndex >= this.listView.Items.Count)
                    {
                        focusedIndex = (this.listView.Items.Count - 1);
                    }

                    if (focusedIndex >= 0)
                    {
                        this.listView.Items[focusedIndex].Focused = true;
                        this.listView.Items[focusedIndex].Selected = true;
                    }
                }
            }

            Infragistics.Win.ValueListItem comboItem = this.GetValueListItem(variable);
            if (comboItem != null)
            {
                this.nameCombo.Items.Remove(comboItem);
            }
        }

        private void toolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
            int selected = this.listView.SelectedItems.Count;
            // Modify works on one row, so it is enabled only when exactly one row is selected.
            // Delete accepts any non-zero number of rows.
            this.toolbarsManager.Tools["modify"].SharedProps.Enabled = (1 == selected);
            this.toolbarsManager.Tools["delete"].SharedProps.Enabled = (selected != 0);
        }

        private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The keys are the tool keys created in InitializeComponent.
            if ("modify" == e.Tool.Key)
            {
                this.ModifySelected();
            }
            else if ("delete" == e.Tool.Key)
            {
                this.DeleteSelected();
            }
            else if ("revert" == e.Tool.Key)
            {
                this.RevertChanges();
            }
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            // Only the name is trimmed; the value is stored exactly as typed.
            string name = this.nameCombo.Text.Trim();
            string value = this.valueText.Text;

            // Make sure there is a name specified, otherwise pop up a message to notify the user
            if (name.Length == 0)
            {
                MessageBox.Show(
                    this,
                    "The name of the variable cannot be blank.",
                    "TorvoLio Combine",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand
                );

                this.nameCombo.Select();
                this.updateButton.Enabled = false;

                return;
            }

            this.toolbarsManager.Tools["revert"].SharedProps.Enabled = true;

            // Marks the name so that AddVariable gives its row the pencil image. The entry is
            // cleared only by RevertChanges.
            this.modifiedVariables[name] = name;

            EnvironmentVariable variable = new EnvironmentVariable();
            variable.Name = name;
            variable.Value = value;
            this.variables.Add(variable);

            // Clearing the name text runs the TextChanged handler, whose UpdateEditControls call
            // sees an empty name and disables the button and the value box until a name is entered
            // again.
            this.nameCombo.SelectedIndex = -1;
            this.nameCombo.Text = string.Empty;
            this.valueText.Text = string.Empty;

            this.nameCombo.Select();

            // Runs after the editors are cleared; it matches an existing row by name without
            // regard to case and updates it, or adds a new row.
            this.AddVariable(variable);
        }

        /// <summary>
        /// The button and value box are enabled only when the trimmed name is non-empty, so a name
        /// of only spaces keeps them disabled.
        /// </summary>
        private void UpdateEditControls(bool resetText)
        {
            bool controlsEnabled = false;

            string name = this.nameCombo.Text.Trim();
            if (name.Length != 0)
            {
                controlsEnabled = true;
            }

            this.updateButton.Enabled = controlsEnabled;

            this.valueText.Enabled = controlsEnabled;
            if (resetText == true)
            {
                this.valueText.Text = string.Empty;
            }
        }

        private void valueText_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                // Enter in the value box acts like the button. A disabled button ignores
                // PerformClick, so nothing happens while the name is blank.
                this.updateButton.PerformClick();
            }
        }

        #endregion
    }
}
