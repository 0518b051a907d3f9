/*
 * A WinForms user control for editing a collection of explicit table names, each with a numeric
 * result ID, a name and a description. The caller assigns TableNames. The control keeps that
 * object as the original and edits a clone of it, so changes stay separate until the caller reads
 * the property back. A form at the top fills the ID, name and description fields, either by typing
 * or from a selected row. The update button sends them to the collection's Add. After each add,
 * update, delete or revert, the list view is rebuilt from the working collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;


namespace PeltaVik.Packages.UI
{
    public class EditExplicitTableNameCollectionControl : UserControl
    {
        /// <summary>
        /// The getter returns the working collection built by RevertChanges, not the object that
        /// was assigned, so reading it back yields the edited entries. The setter discards any
        /// pending edits.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        public ExplicitTableNameCollection TableNames
        {
            get { return tableNames; }
            set
            {
                originalTableNames = value;
                RevertChanges();
            }
        }

        /// <summary>
        /// Passes null, so RevertChanges starts from a new empty collection.
        /// </summary>
        public EditExplicitTableNameCollectionControl()
            : this(null)
        {
        }

        ExplicitTableNameCollection originalTableNames;
        ExplicitTableNameCollection tableNames;
        /// <summary>
        /// Used only as a set of IDs added or updated since the last revert, with each key stored
        /// as its own value; PopulateListView marks those rows with an image.
        /// </summary>
        readonly Dictionary<int, int> modifiedTableIDs = new Dictionary<int, int>();

        public EditExplicitTableNameCollectionControl(ExplicitTableNameCollection tableNames)
        {
            // Must run before the TableNames assignment below, because RevertChanges touches
            // toolbarsManager and listView.
            InitializeComponent();

            // These start disabled; toolbarsManager_BeforeToolDropdown recomputes modify and
            // delete each time a menu opens.
            toolbarsManager.Tools["modify"].SharedProps.Enabled = false;
            toolbarsManager.Tools["delete"].SharedProps.Enabled = false;
            toolbarsManager.Tools["revert"].SharedProps.Enabled = false;

            this.TableNames = tableNames;
        }

        /// <summary>
        /// Rebuilds every row and restores the first selected position, clamped to the new count.
        /// For example, if index 4 was selected and a delete leaves 3 rows, index 2 is selected; an
        /// empty list leaves nothing selected. The list sorts ascending by ID text, so the index
        /// refers to the position in sorted order.
        /// </summary>
        public void PopulateListView()
        {
            int selectedIndex = -1;

            if (0 != listView.SelectedIndices.Count)
                selectedIndex = listView.SelectedIndices[0];

            listView.Items.Clear();

            foreach (ExplicitTableName tableName in tableNames)
            {
                ListViewItem item = new ListViewItem(tableName.ID.ToString());
                item.SubItems.Add(tableName.Name);
                item.SubItems.Add(tableName.Description);

                if (this.modifiedTableIDs.ContainsKey(tableName.ID))
                    item.ImageIndex = 0;

                listView.Items.Add(item);
            }

            if (0 <= selectedIndex)
            {
                if (listView.Items.Count <= selectedIndex)
                    selectedIndex = listView.Items.Count - 1;

                if (0 <= selectedIndex)
                    listView.Items[selectedIndex].Selected = true;
            }
        }

        public void RevertChanges()
        {
            toolbarsManager.Tools["revert"].SharedProps.Enabled = false;
            // A null original yields an empty collection rather than a null working copy, so later
            // calls can use tableNames without checks.
            tableNames = null != originalTableNames ? originalTableNames.Clone() : new ExplicitTableNameCollection();
            modifiedTableIDs.Clear();
            PopulateListView();
        }

        void DeleteSelected()
        {
            if (0 != listView.SelectedItems.Count)
            {
                toolbarsManager.Tools["revert"].SharedProps.Enabled = true;
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    int tableID;
                    // Rows whose first column does not parse as an integer are skipped, not
                    // removed.
                    if (Int32.TryParse(item.Text, out tableID))
                        tableNames.Remove(tableID);
                }

                PopulateListView();
            }
        }

        void descriptionText_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                // Stops the Return from entering a newline in the multiline description box before
                // the add/update runs.
                e.SuppressKeyPress = true;
                updateButton.PerformClick();
            }
        }

        void idEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // Return steps through the fields in order: ID, then name, then description, which
            // triggers the update button.
            if (Keys.Return == e.KeyCode)
                nameText.Select();
        }

        void idEditor_ValueChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode || Keys.F2 == e.KeyCode)
            {
                ModifySelected();
            }
            else if (Keys.Delete == e.KeyCode)
            {
                DeleteSelected();
            }
        }

        void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ModifySelected();
        }

        /// <summary>
        /// Loads only the first selected row into the form. Setting idEditor.Value raises
        /// ValueChanged, and UpdateControls then captions the button Update because that ID is
        /// present. An unparsable ID leaves tableID at 0, which disables the button.
        /// </summary>
        void ModifySelected()
        {
            if (0 != listView.SelectedItems.Count)
            {
                ListViewItem item = listView.SelectedItems[0];
                if (3 <= item.SubItems.Count)
                {
                    int tableID;
                    Int32.TryParse(item.SubItems[0].Text, out tableID);

                    idEditor.Value = tableID;
                    nameText.Text = item.SubItems[1].Text;
                    descriptionText.Text = item.SubItems[2].Text;
                    nameText.Select();
                }
            }
        }

        void nameText_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
                descriptionText.Select();
        }

        void nameText_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        void toolbarsManager_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            int selectedItemCount = listView.SelectedItems.Count;

            // Modify needs exactly one selected row, while delete accepts one or more.
            toolbarsManager.Tools["modify"].SharedProps.Enabled = 1 == selectedItemCount;
            toolbarsManager.Tools["delete"].SharedProps.Enabled = 0 != selectedItemCount;
        }

        void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if ("modify" == e.Tool.Key)
            {
                ModifySelected();
            }
            else if ("delete" == e.Tool.Key)
            {
                DeleteSelected();
            }
            else if ("revert" == e.Tool.Key)
            {
                RevertChanges();
            }
        }

        void updateButton_Click(object sender, EventArgs e)
        {
            // The checks repeat UpdateControls's rules. The name is trimmed and the description is
            // kept as typed.
            int tableID = (int)idEditor.Value;
            string tableName = nameText.Text.Trim();
            string tableDescription = descriptionText.Text;

            if (0 >= tableID)
            {
                MessageBox.Show(this, "The result ID of the table must be 1 or greater.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                idEditor.Select();
                updateButton.Enabled = false;
            }
            else if (0 == tableName.Length)
            {
                MessageBox.Show(this, "The explicit name of the table cannot be blank.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                nameText.Select();
                updateButton.Enabled = false;
            }
            else
            {
                toolbarsManager.Tools["revert"].SharedProps.Enabled = true;
                // Marked before Add so the rebuilt list shows the pencil image on this row.
                modifiedTableIDs[tableID] = tableID;

                this.tableNames.Add(
                    tableID,
                    tableName,
                    tableDescription);

                // Setting the ID back to 0 raises ValueChanged, which disables the button until a
                // new ID is typed.
                idEditor.Value = 0;
                nameText.Text = string.Empty;
                descriptionText.Text = string.Empty;
                idEditor.Select();
                PopulateListView();
            }
        }

        /// <summary>
        /// Resets the caption to Add first, so it only says Update while the typed ID exists. For
        /// example, if ID 3 is present and the name is blank, the caption reads Update and the
        /// button is disabled.
        /// </summary>
        void UpdateControls()
        {
            updateButton.Text = "A&dd";
            int tableID = (int)idEditor.Value;
            if (0 >= tableID)
            {
                updateButton.Enabled = false;
                return;
            }

            if (tableNames.Contains(tableID))
                updateButton.Text = "Up&date";

            string tableName = nameText.Text.Trim();
            updateButton.Enabled = 0 != tableName.Length;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Owns toolbarsManager and imageList, which Dispose releases through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label nameLabel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader descriptionColumn;
        private System.Windows.Forms.ImageList imageList;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.Misc.UltraDropDownButton ultraDropDownButton1;
        private System.Windows.Forms.GroupBox updateGroup;
        private System.Windows.Forms.Label idLabel;
        private System.Windows.Forms.Button updateButton;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor nameText;
        private System.Windows.Forms.Label descriptionLabel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor descriptionText;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// MinValue 0 and a nine-digit mask cap the value at 999,999,999, which fits in the int
        /// cast used by updateButton_Click and UpdateControls.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor idEditor;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("modify");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("listViewContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("modify");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("morePopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditExplicitTableNameCollectionControl));
            this.nameLabel = new System.Windows.Forms.Label();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.listView = new System.Windows.Forms.ListView();
            this.idColumn = new System.Windows.Forms.ColumnHeader();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.descriptionColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraDropDownButton1 = new Infragistics.Win.Misc.UltraDropDownButton();
            this.updateGroup = new System.Windows.Forms.GroupBox();
            this.ultraLabel1 = new System.Windows.Forms.Label();
            this.idEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.idLabel = new System.Windows.Forms.Label();
            this.updateButton = new System.Windows.Forms.Button();
            this.nameText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.updateGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.idEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameText)).BeginInit();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(9, 53);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(38, 13);
            this.nameLabel.TabIndex = 2;
            this.nameLabel.Text = "&Name:";
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.MdiMergeable = false;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            buttonTool1.SharedProps.Caption = "Delete";
            buttonTool2.SharedProps.Caption = "Modify";
            popupMenuTool1.SharedProps.Caption = "listViewContextMenu";
            buttonTool5.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5});
            buttonTool6.SharedProps.Caption = "Revert Changes";
            popupMenuTool2.SharedProps.Caption = "morePopup";
            buttonTool7.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7});
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            popupMenuTool1,
            buttonTool6,
            popupMenuTool2});
            this.toolbarsManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.toolbarsManager_BeforeToolDropdown);
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.idColumn,
            this.nameColumn,
            this.descriptionColumn});
            this.toolbarsManager.SetContextMenuUltra(this.listView, "listViewContextMenu");
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(3, 183);
            this.listView.Name = "listView";
            this.listView.ShowGroups = false;
            this.listView.Size = new System.Drawing.Size(501, 208);
            this.listView.SmallImageList = this.imageList;
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
            // 
            // idColumn
            // 
            this.idColumn.Text = "ID";
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "Name";
            this.nameColumn.Width = 175;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.Text = "Description";
            this.descriptionColumn.Width = 225;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "pencil.png");
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(507, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 423);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(507, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 423);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(507, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 423);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // ultraDropDownButton1
            // 
            this.ultraDropDownButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraDropDownButton1.Location = new System.Drawing.Point(3, 397);
            this.ultraDropDownButton1.Name = "ultraDropDownButton1";
            this.ultraDropDownButton1.PopupItemKey = "morePopup";
            this.ultraDropDownButton1.PopupItemProvider = this.toolbarsManager;
            this.ultraDropDownButton1.Size = new System.Drawing.Size(80, 23);
            this.ultraDropDownButton1.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.ultraDropDownButton1.TabIndex = 2;
            this.ultraDropDownButton1.Text = "&More";
            // 
            // updateGroup
            // 
            this.updateGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.updateGroup.Controls.Add(this.ultraLabel1);
            this.updateGroup.Controls.Add(this.idEditor);
            this.updateGroup.Controls.Add(this.descriptionLabel);
            this.updateGroup.Controls.Add(this.descriptionText);
            this.updateGroup.Controls.Add(this.nameLabel);
            this.updateGroup.Controls.Add(this.idLabel);
            this.updateGroup.Controls.Add(this.updateButton);
            this.updateGroup.Controls.Add(this.nameText);
            this.updateGroup.Location = new System.Drawing.Point(3, 3);
            this.updateGroup.Name = "updateGroup";
            this.updateGroup.Size = new System.Drawing.Size(501, 174);
            this.updateGroup.TabIndex = 0;
            this.updateGroup.TabStop = false;
            this.updateGroup.Text = "&Add/Update Explict Table Name";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(20, 144);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(295, 13);
            this.ultraLabel1.TabIndex = 7;
            this.ultraLabel1.Text = "Note: The ID of the first result set is 1, second is 2, and so on";
            // 
            // idEditor
            // 
            this.idEditor.Location = new System.Drawing.Point(86, 26);
            this.idEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.idEditor.MaskInput = "nnnnnnnnn";
            this.idEditor.MinValue = 0;
            this.idEditor.Name = "idEditor";
            this.idEditor.PromptChar = ' ';
            this.idEditor.Size = new System.Drawing.Size(100, 21);
            this.idEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.idEditor.TabIndex = 1;
            this.idEditor.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
            this.idEditor.ValueChanged += new System.EventHandler(this.idEditor_ValueChanged);
            this.idEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.idEditor_KeyDown);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(9, 80);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(63, 13);
            this.descriptionLabel.TabIndex = 4;
            this.descriptionLabel.Text = "D&escription:";
            // 
            // descriptionText
            // 
            this.descriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionText.Location = new System.Drawing.Point(86, 80);
            this.descriptionText.Multiline = true;
            this.descriptionText.Name = "descriptionText";
            this.descriptionText.NullText = "<Enter an optional description>";
            this.descriptionText.Size = new System.Drawing.Size(328, 58);
            this.descriptionText.TabIndex = 5;
            this.descriptionText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.descriptionText_KeyDown);
            // 
            // idLabel
            // 
            this.idLabel.AutoSize = true;
            this.idLabel.Location = new System.Drawing.Point(9, 26);
            this.idLabel.Name = "idLabel";
            this.idLabel.Size = new System.Drawing.Size(54, 13);
            this.idLabel.TabIndex = 0;
            this.idLabel.Text = "Result &ID:";
            // 
            // updateButton
            // 
            this.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.updateButton.Enabled = false;
            this.updateButton.Location = new System.Drawing.Point(420, 115);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(75, 23);
            this.updateButton.TabIndex = 6;
            this.updateButton.Text = "A&dd";
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // nameText
            // 
            this.nameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameText.Location = new System.Drawing.Point(86, 53);
            this.nameText.Name = "nameText";
            this.nameText.NullText = "<Enter a table name and optionally it\'s owner>";
            this.nameText.Size = new System.Drawing.Size(328, 21);
            this.nameText.TabIndex = 3;
            this.nameText.TextChanged += new System.EventHandler(this.nameText_TextChanged);
            this.nameText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nameText_KeyDown);
            // 
            // _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left
            // 
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.Name = "_EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left";
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 423);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right
            // 
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(507, 0);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.Name = "_EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right";
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 423);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top
            // 
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.Name = "_EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top";
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(507, 0);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom
            // 
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 423);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.Name = "_EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom";
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(507, 0);
            this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // EditExplicitTableNameCollectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraDropDownButton1);
            this.Controls.Add(this.updateGroup);
            this.Controls.Add(this.listView);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._EditExplicitTableNameCollectionControl_Toolbars_Dock_Area_Bottom);
            this.Name = "EditExplicitTableNameCollectionControl";
            this.Size = new System.Drawing.Size(507, 423);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.updateGroup.ResumeLayout(false);
            this.updateGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.idEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nameText)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ColumnHeader idColumn;
        /// <summary>
        /// Shows the note that the first result set has ID 1, which matches the rule in
        /// updateButton_Click that IDs must be 1 or greater.
        /// </summary>
        private Label ultraLabel1;

    }
}
