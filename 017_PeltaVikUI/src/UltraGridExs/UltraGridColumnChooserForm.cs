/*
 * Shows the columns of an UltraGrid's first band as a checked list ordered by header visible
 * position, and writes each item's check state back to the matching column's Hidden flag. Setting
 * Grid fills the list. The move buttons, Ctrl+Up/Down and Reset change header positions on the
 * grid itself and then rebuild the list from the grid, keeping the selected column by its key.
 * Columns whose keys are in ExcludeColumns are grayed and cannot be unchecked. Outside design
 * mode, window state is restored on construction and saved on closing through FormSettings.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Infragistics.Win.UltraWinGrid;

namespace PeltaVik.UI.UltraGridExs
{
    public class UltraGridColumnChooserForm : Form
    {
        private UltraGrid grid;
        private System.ComponentModel.IContainer components;
        private Button moveUpButton;
        private Button moveDownButton;
        private Button resetButton;
        private Button uncheckAllButton;
        private Button checkAllButton;
        private ListView columnListView;
        private System.Windows.Forms.ColumnHeader idHeader;
        private System.Windows.Forms.ColumnHeader nameHeader;

        /// <summary>
        /// Keys are matched exactly, with List.Contains. Graying is applied only while the list is
        /// rebuilt, so keys added after Grid is set appear gray after the next UpdateColumns. The
        /// check lock takes effect at once.
        /// </summary>
        public List<string> ExcludeColumns { get; } = new List<string>();

        public UltraGridColumnChooserForm()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, true);
            }
        }

        public UltraGrid Grid
        {
            get { return grid; }
            // Rebuilds without keeping the selection, because any selected item belonged to the
            // previous grid's list.
            set
            {
                grid = value;

                SyncColumnsFromGrid(false);
            }
        }


        /// <summary>
        /// Null columns sort before non-null ones, and two non-null columns compare by
        /// VisiblePosition. For example, positions 2 and 0 give 1, so x is placed after y.
        /// </summary>
        private static int SortColumns(UltraGridColumn x, UltraGridColumn y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            if (x != null)
            {
                return y != null
                    ? x.Header.VisiblePosition.CompareTo(y.Header.VisiblePosition)
                    : 1;
            }

            return -1;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!DesignMode)
            {
                PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, true);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Lets a caller refresh the list after changing the grid layout elsewhere, while keeping
        /// the current selection.
        /// </summary>
        public void UpdateColumns()
        {
            SyncColumnsFromGrid(true);
        }

        private void checkAllButton_Click(object sender, EventArgs e)
        {
            columnListView.BeginUpdate();

            try
            {
                foreach (ListViewItem item in columnListView.Items)
                {
                    item.Checked = true;
                }
            }
            finally
            {
                columnListView.EndUpdate();
            }
        }

        /// <summary>
        /// ItemCheck is raised before the state changes, so forcing NewValue to Checked keeps an
        /// excluded column visible, including during Uncheck All.
        /// </summary>
        private void columnListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.Index < 0 || e.Index >= columnListView.Items.Count)
            {
                return;
            }

            ListViewItem item = columnListView.Items[e.Index];

            UltraGridColumn column = item.Tag as UltraGridColumn;

            if (column != null && ExcludeColumns.Contains(column.Key))
            {
                e.NewValue = CheckState.Checked;
            }
        }

        /// <summary>
        /// ItemChecked is raised after each change, so Check All and Uncheck All write every
        /// column's Hidden flag once for each item they toggle.
        /// </summary>
        private void columnListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            SyncColumnsToGrid();
        }

        private void columnListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Reuses the button handlers, which ignore their arguments. SuppressKeyPress keeps the
            // ListView from also moving its selection.
            if (Keys.Up == e.KeyCode && e.Control)
            {
                this.moveUpButton_Click(null, null);
                e.SuppressKeyPress = true;
            }
            else if (Keys.Down == e.KeyCode && e.Control)
            {
                this.moveDownButton_Click(null, null);
                e.SuppressKeyPress = true;
            }
        }

        private void moveDownButton_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so this returns only when nothing is selected.
            if (1 != this.columnListView.SelectedItems.Count)
            {
                return;
            }

            ListViewItem item = columnListView.SelectedItems[0];

            UltraGridColumn column = item.Tag as UltraGridColumn;

            if (column != null)
            {
                Infragistics.Win.UltraWinGrid.ColumnHeader header = column.Header;

                // The list is then rebuilt from the grid, so its order reflects whatever positions
                // the grid now reports.
                header.VisiblePosition = header.VisiblePosition + 1;

                SyncColumnsFromGrid(true);
            }
        }

        private void moveUpButton_Click(object sender, EventArgs e)
        {
            if (1 != this.columnListView.SelectedItems.Count)
            {
                return;
            }

            ListViewItem item = columnListView.SelectedItems[0];

            UltraGridColumn column = item.Tag as UltraGridColumn;

            // A column already at position 0 is left where it is.
            if (column.Header.VisiblePosition > 0)
            {
                Infragistics.Win.UltraWinGrid.ColumnHeader header = column.Header;

                header.VisiblePosition = header.VisiblePosition - 1;

                SyncColumnsFromGrid(true);
            }
        }

        private void resetButton_Click(object sender, EventArgs e)
        {
            // Only band 0 is reset, matching the band the list shows.
            if (null == Grid || 0 == Grid.DisplayLayout.Bands.Count)
            {
                return;
            }

            UltraGridBand band = Grid.DisplayLayout.Bands[0];

            if (null == band || 0 == band.Columns.Count)
            {
                return;
            }

            foreach (UltraGridColumn column in band.Columns)
            {
                // Each column goes back to its collection index; for example, the column at index
                // 3 returns to visible position 3.
                column.Header.VisiblePosition = column.Index;
                column.ResetHidden();
                column.ResetWidth();
            }

            SyncColumnsFromGrid(true);
        }

        private void SyncColumnsFromGrid(bool restoreSelectedIndex)
        {
            // Grid and UpdateColumns can still be called after the form has been disposed, and
            // then nothing is touched.
            if (this.IsDisposed)
            {
                return;
            }

            this.columnListView.BeginUpdate();

            try
            {
                int selectedIndex = -1;
                string selectedColumnKey = null;

                // The selection is captured by column key before Clear, because the moved column's
                // row index changes after a move.
                if (restoreSelectedIndex && columnListView.SelectedIndices.Count != 0)
                {
                    selectedIndex = columnListView.SelectedIndices[0];

                    ListViewItem selectedItem = null;

                    if (columnListView.SelectedItems.Count != 0)
                    {
                        selectedItem = columnListView.SelectedItems[0];
                    }

                    UltraGridColumn column = null;

                    if (selectedItem != null)
                    {
                        column = selectedItem.Tag as UltraGridColumn;
                    }

                    if (column != null)
                    {
                        selectedColumnKey = column.Key;
                    }
                }

                // clear column list
                columnListView.Items.Clear();

                if (null == Grid || 0 == Grid.DisplayLayout.Bands.Count)
                {
                    return;
                }

                UltraGridBand band = Grid.DisplayLayout.Bands[0];

                if (null == band || 0 == band.Columns.Count)
                {
                    return;
                }

                // place columns in list to be sorted by their visible position
                List<UltraGridColumn> columns = new List<UltraGridColumn>(band.Columns.Count + 1);

                foreach (UltraGridColumn column in band.Columns)
                {
                    columns.Add(column);
                }

                // band.Columns keeps collection order, so the copy is sorted to list the columns
                // in display order.
                columns.Sort(SortColumns);

                // fill listView
                foreach (UltraGridColumn column in columns)
                {
                    // The saved index is moved to the row where the same key now sits. If the key
                    // is gone, the old index is used when it is still in range.
                    if (restoreSelectedIndex && selectedColumnKey != null
                        && string.CompareOrdinal(column.Key, selectedColumnKey) == 0)
                    {
                        selectedIndex = columnListView.Items.Count;
                    }

                    // The item's own text stays empty, so the first column holds only the check
                    // box, and the caption is added as the subitem shown under Name.
                    ListViewItem item = new ListViewItem();
                    // A checked item means the column is visible.
                    item.Checked = !column.Hidden;
                    item.SubItems.Add(column.Header.Caption);
                    item.Tag = column;

                    if (ExcludeColumns.Contains(column.Key))
                    {
                        item.ForeColor = System.Drawing.SystemColors.GrayText;
                    }

                    columnListView.Items.Add(item);
                }

                // fill column widths
                columnListView.Columns[0].Width = -1;
                // A width of -1 sizes the first column to its content; -2 lets the last column
                // fill the remaining width.
                columnListView.Columns[1].Width = -2;

                // After the rebuild, the old index may be beyond the new item count, so it is
                // checked before use.
                if (restoreSelectedIndex && selectedIndex >= 0
                    && selectedIndex < columnListView.Items.Count)
                {
                    columnListView.SelectedIndices.Clear();
                    columnListView.SelectedIndices.Add(selectedIndex);
                }
            }
            finally
            {
                this.columnListView.EndUpdate();
            }
        }

        /// <summary>
        /// Writes the Hidden flag for every row, not only the one that changed, with each row's Tag
        /// holding its grid column.
        /// </summary>
        private void SyncColumnsToGrid()
        {
            foreach (ListViewItem item in columnListView.Items)
            {
                if (item != null)
                {
                    UltraGridColumn column = item.Tag as UltraGridColumn;

                    column.Hidden = !item.Checked;
                }
            }
        }

        /// <summary>
        /// Excluded items stay checked, because ItemCheck overrides their new value.
        /// </summary>
        private void uncheckAllButton_Click(object sender, EventArgs e)
        {
            this.columnListView.BeginUpdate();

            try
            {
                foreach (ListViewItem item in this.columnListView.Items)
                {
                    item.Checked = false;
                }
            }
            finally
            {
                this.columnListView.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the layout and wires the click, ItemCheck, ItemChecked and KeyDown handlers that
        /// drive the synchronisation above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UltraGridColumnChooserForm));
            this.moveUpButton = new Button();
            this.moveDownButton = new Button();
            this.resetButton = new Button();
            this.uncheckAllButton = new Button();
            this.checkAllButton = new Button();
            this.columnListView = new ListView();
            this.idHeader = new System.Windows.Forms.ColumnHeader();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            //
            // moveUpButton
            //
            this.moveUpButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.moveUpButton.Image = PeltaVik.UI.Properties.Resources.moveUp;
            this.moveUpButton.Location = new System.Drawing.Point(297, 12);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(20, 20);
            this.moveUpButton.TabIndex = 1;
            this.moveUpButton.Click += new EventHandler(this.moveUpButton_Click);
            //
            // moveDownButton
            //
            this.moveDownButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.moveDownButton.Image = PeltaVik.UI.Properties.Resources.moveDown;
            this.moveDownButton.Location = new System.Drawing.Point(297, 33);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(20, 20);
            this.moveDownButton.TabIndex = 2;
            this.moveDownButton.Click += new EventHandler(this.moveDownButton_Click);
            //
            // resetButton
            //
            this.resetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.resetButton.Location = new System.Drawing.Point(12, 293);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 3;
            this.resetButton.Text = "&Reset";
            this.resetButton.Click += new EventHandler(this.resetButton_Click);
            //
            // uncheckAllButton
            //
            this.uncheckAllButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.uncheckAllButton.Location = new System.Drawing.Point(216, 293);
            this.uncheckAllButton.Name = "uncheckAllButton";
            this.uncheckAllButton.Size = new System.Drawing.Size(75, 23);
            this.uncheckAllButton.TabIndex = 5;
            this.uncheckAllButton.Text = "&Uncheck All";
            this.uncheckAllButton.Click += new EventHandler(this.uncheckAllButton_Click);
            //
            // checkAllButton
            //
            this.checkAllButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.checkAllButton.Location = new System.Drawing.Point(135, 293);
            this.checkAllButton.Name = "checkAllButton";
            this.checkAllButton.Size = new System.Drawing.Size(75, 23);
            this.checkAllButton.TabIndex = 4;
            this.checkAllButton.Text = "&Check All";
            this.checkAllButton.Click += new EventHandler(this.checkAllButton_Click);
            //
            // columnListView
            //
            this.columnListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.columnListView.CheckBoxes = true;
            this.columnListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.idHeader, this.nameHeader });
            this.columnListView.FullRowSelect = true;
            this.columnListView.GridLines = true;
            this.columnListView.HeaderStyle = ColumnHeaderStyle.None;
            this.columnListView.HideSelection = false;
            this.columnListView.Location = new System.Drawing.Point(12, 12);
            this.columnListView.MultiSelect = false;
            this.columnListView.Name = "columnListView";
            this.columnListView.Size = new System.Drawing.Size(279, 275);
            this.columnListView.TabIndex = 0;
            this.columnListView.UseCompatibleStateImageBehavior = false;
            this.columnListView.View = View.Details;
            this.columnListView.ItemCheck += new ItemCheckEventHandler(this.columnListView_ItemCheck);
            this.columnListView.ItemChecked += new ItemCheckedEventHandler(this.columnListView_ItemChecked);
            this.columnListView.KeyDown += new KeyEventHandler(this.columnListView_KeyDown);
            //
            // idHeader
            //
            this.idHeader.Text = "ID";
            this.idHeader.Width = 30;
            //
            // nameHeader
            //
            this.nameHeader.Text = "Name";
            //
            // UltraGridColumnChooserForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 328);
            this.Controls.Add(this.columnListView);
            this.Controls.Add(this.checkAllButton);
            this.Controls.Add(this.uncheckAllButton);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.moveUpButton);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(475, 546);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(294, 241);
            this.Name = "UltraGridColumnChooserForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Column Manager";
            this.ResumeLayout(false);
        }
    }
}
