/*
 * Edits a collection of environment variables in a list view with name, value and description
 * columns, plus an edit group above it for adding or updating one variable. Assigning Variables
 * keeps the given collection as a baseline and RevertChanges puts a Clone() of it into a working
 * copy. Adding, copying and deleting change only that working copy, and AddVariable and
 * RemoveVariable then bring the list rows and the name combo's entries in line with it.
 * modifiedVariables records changed names for the pencil image until the next revert. The toolbar
 * tools are looked up by key, so they exist only after InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.UI;

namespace PeltaVik.Containers.UI
{
	public class EditEnvironmentVariableCollectionControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader valueColumn;

		/// <summary>
		/// Starts on column 1, the name column, because column 0 holds only the change image.
		/// </summary>
		private readonly PeltaVik.UI.ListViewColumnSorterEx columnSorter = new PeltaVik.UI.ListViewColumnSorterEx();

		/// <summary>
		/// Changed names as keys, compared without regard to case; the value just repeats the name.
		/// Deleting a variable leaves its name here, and only RevertChanges clears it.
		/// </summary>
		private readonly Dictionary<string,string> modifiedVariables = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

		private System.Windows.Forms.GroupBox updateGroup;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Button updateButton;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor valueText;
		private System.Windows.Forms.ImageList imageList;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.Misc.UltraDropDownButton ultraDropDownButton1;
		private System.Windows.Forms.Label descriptionLabel;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor descriptionText;
		private System.Windows.Forms.ColumnHeader descriptionColumn;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor nameCombo;
		private System.Windows.Forms.ColumnHeader imageColumn;

		/// <summary>
		/// The collection handed in, possibly null; this control only clones it.
		/// </summary>
		private EnvironmentVariableCollection originalVariables;
		/// <summary>
		/// Working copy that every edit goes into; after RevertChanges it is a clone or an empty
		/// collection, never null.
		/// </summary>
		private EnvironmentVariableCollection variables;

		[Browsable(false)]
		[ReadOnly(true)]
		public EnvironmentVariableCollection Variables
		{
			// Returns the working copy with the user's edits, not the assigned collection.
			get { return variables; }
			set
			{
				// Assigning discards all pending edits, because RevertChanges re-clones the new
				// baseline and rebuilds the list.
				originalVariables = value;
				RevertChanges();
			}
		}

		public EditEnvironmentVariableCollectionControl()
			: this(null)
		{
		}

		public EditEnvironmentVariableCollectionControl(EnvironmentVariableCollection variables)
		{
			// Must come first: the list view and the tools looked up by key below are created
			// here.
			InitializeComponent();

			toolbarsManager.Tools["copy"].SharedProps.Enabled = true;
			// Modify and delete are re-evaluated from the selection whenever a menu drops down;
			// revert stays off until an edit.
			toolbarsManager.Tools["modify"].SharedProps.Enabled = false;
			toolbarsManager.Tools["delete"].SharedProps.Enabled = false;
			toolbarsManager.Tools["revert"].SharedProps.Enabled = false;

			columnSorter.Column = 1;
			columnSorter.SortOrder = SortOrder.Ascending;
			listView.ListViewItemSorter = columnSorter;
			// Goes through the setter, so rows are filled only after the sorter is attached.
			this.Variables = variables;
		}

		public void PopulateListView()
		{
			// remember the current selection
			int selectedIndex = -1;
			// Selection is kept by row index, not by variable, so after the rebuild it lands on
			// whatever sorts into that position.
			if (listView.SelectedIndices.Count > 0)
			{
				selectedIndex = listView.SelectedIndices[0];
			}

			listView.BeginUpdate();
			try
			{
				// Both lists are emptied because AddVariable updates matching rows in place;
				// otherwise rows for vanished variables would stay.
				listView.Items.Clear();
				nameCombo.Items.Clear();
				nameCombo.Text = string.Empty;

				foreach (EnvironmentVariable variable in variables)
				{
					AddVariable(variable);
				}
			}
			finally
			{
				listView.EndUpdate();
			}

			// restore the selection
			if (0 <= selectedIndex)
			{
				// Clamp to the new last row, e.g. row 5 selected with 3 rows left selects row 2;
				// an empty list selects nothing.
				if (selectedIndex >= listView.Items.Count)
				{
					selectedIndex = listView.Items.Count - 1;
				}
				if (0 <= selectedIndex)
				{
					listView.Items[selectedIndex].Selected = true;
				}
			}

			// With the name box just emptied, this disables the edit fields and clears value and
			// description.
			UpdateEditControls(true);
		}

		public void RevertChanges()
		{
			toolbarsManager.Tools["revert"].SharedProps.Enabled = false;
			variables = (null != originalVariables ? originalVariables.Clone() : new EnvironmentVariableCollection());
			modifiedVariables.Clear();
			PopulateListView();
		}

		private void AddVariable(EnvironmentVariable variable)
		{
            // Upserts by name matched without regard to case. Sub-item 0 is the image column with
            // empty text; 1, 2 and 3 hold name, value and description.
            ListViewItem item = this.GetListViewItem(variable);
            if (null == item)
            {
                item = new ListViewItem(string.Empty);
                item.SubItems.Add(variable.Name);
                item.SubItems.Add(variable.Value);
                item.SubItems.Add(variable.Description);

                this.listView.Items.Add(item);
            }
            else
            {
                item.SubItems[1].Text = variable.Name;
                item.SubItems[2].Text = variable.Value;
                item.SubItems[3].Text = variable.Description;
            }

            Infragistics.Win.ValueListItem valueListItem = this.GetValueListItem(variable);

            if (null == valueListItem)
            {
                valueListItem = this.nameCombo.Items.Add(variable.Name);
            }
            else
            {
                valueListItem.DataValue = variable.Name;
            }

			// Image 0 is pencil.png and 1 is containerEnvironmentVariable.png; the row image is
			// set only for changed names, the combo entry's in both cases.
			if (this.modifiedVariables.ContainsKey(variable.Name))
			{
				item.ImageIndex = 0;

				// let all know this is a changed variable
				valueListItem.Appearance.Image = 0;
			}
			else
			{
				// let all know this is a "old" variable
				valueListItem.Appearance.Image = 1;
			}
		}

		private void CopyVariables()
		{
			CopyEnvironmentVariablesDialog copyDialog = new CopyEnvironmentVariablesDialog();
			if (DialogResult.OK == copyDialog.ShowDialog(this))
			{
				EnvironmentVariableCollection newVariables = copyDialog.Variables;
				bool replaceExistingOptions = (CopyType.All == copyDialog.CopyType);

				if (null != newVariables)
				{
					listView.BeginUpdate();
					try
					{
						foreach (EnvironmentVariable environmentVariable in newVariables)
						{
							bool add = true;
							// A variable already present is added only when the copy type is All;
							// null entries are skipped.
							if (variables.Contains(environmentVariable)) add = replaceExistingOptions;
							if (add && null != environmentVariable)
							{
								// remember we changed this one
								modifiedVariables[environmentVariable.Name] = environmentVariable.Name;
								// Stores a clone rather than the dialog's instance; AddVariable
								// then updates or creates its row.
								EnvironmentVariable v2 = environmentVariable.Clone();
								variables.Add(v2);
								AddVariable(v2);
							}
						}
					}
					finally
					{
						listView.EndUpdate();
					}

					// Enabled whenever a collection came back, even if every entry was skipped.
					toolbarsManager.Tools["revert"].SharedProps.Enabled = true;
				}
			}
		}

		private void DeleteSelected()
		{
			int count = listView.SelectedItems.Count;
			if (0 != count)
			{
				toolbarsManager.Tools["revert"].SharedProps.Enabled = true;

				// Two passes: variables are removed from the collection while enumerating
				// SelectedItems, and rows only afterwards, so SelectedItems is not changed during
				// enumeration.
				List<EnvironmentVariable> varsToRemove = new List<EnvironmentVariable>(listView.SelectedItems.Count);

				// create a list of all the variables to remove
				foreach (ListViewItem item in listView.SelectedItems)
				{
					string varName = item.SubItems[1].Text;
					EnvironmentVariable var = variables.GetItem(varName);
					variables.Remove(var);
					varsToRemove.Add(var);
				}

				listView.BeginUpdate();

				try
				{
					// remove the variables from the list view
					foreach (EnvironmentVariable var in varsToRemove)
					{
						RemoveVariable(var);
					}
				}
				finally
				{
					listView.EndUpdate();
				}
			}
		}

		private void descriptionText_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.Return == e.KeyCode)
			{
				// Enter here submits, ending the Enter chain from name to value to description.
				updateButton.PerformClick();
			}
		}

		private ListViewItem GetListViewItem(EnvironmentVariable variable)
		{
			// Linear scan comparing the name column ordinally without regard to case; null when
			// nothing matches.
			foreach (ListViewItem item in this.listView.Items)
			{
				if (0 == string.Compare(item.SubItems[1].Text, variable.Name, StringComparison.OrdinalIgnoreCase))
				{
					return item;
				}
			}

			return null;
		}

		private Infragistics.Win.ValueListItem GetValueListItem(EnvironmentVariable variable)
		{
			foreach (Infragistics.Win.ValueListItem item in this.nameCombo.Items)
			{
				// Same rule as GetListViewItem, applied to the text of each combo entry's
				// DataValue.
				if (0 == string.Compare(item.DataValue.ToString(), variable.Name, StringComparison.OrdinalIgnoreCase))
				{
					return item;
				}
			}

			return null;
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Clicking the current sort column flips direction; another column becomes the sort
			// column, ascending.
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
			if (0 == e.ColumnIndex)
			{
				// Pins the image column to the 20 pixels it gets in InitializeComponent.
				this.listView.Columns[e.ColumnIndex].Width = 20;
			}
		}

		private void listView_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.Return == e.KeyCode || Keys.F2 == e.KeyCode)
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

		private void ModifySelected()
		{
			if (0 != listView.SelectedItems.Count)
			{
				ListViewItem item = listView.SelectedItems[0];
				if (2 <= item.SubItems.Count)
				{
					// The name goes first because its change handlers can clear the value and
					// description boxes; filling those afterwards keeps them.
					this.nameCombo.Text = item.SubItems[1].Text;
					this.valueText.Text = item.SubItems[2].Text;
					this.valueText.Select();
					this.descriptionText.Text = item.SubItems[3].Text;
				}
			}
		}

		private void nameCombo_AfterCloseUp(object sender, EventArgs e)
		{
			valueText.Select();
		}

		private void nameCombo_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.Return == e.KeyCode)
			{
				valueText.Select();
			}
		}

		private void nameCombo_SelectionChanged(object sender, EventArgs e)
		{
			// Clears value and description, then refills them when the name exists; the caption
			// says add or update, with D as access key either way.
			UpdateEditControls(true);
			EnvironmentVariable variable = variables.GetItem(nameCombo.Text);
            if (null != variable)
            {
                valueText.Text = variable.Value ?? string.Empty;
                descriptionText.Text = variable.Description ?? string.Empty;
                updateButton.Text = "Up&date";
            }
            else
            {
                updateButton.Text = "A&dd";
            }
		}

		private void nameCombo_TextChanged(object sender, EventArgs e)
		{
			// Typing keeps the value and description text and only re-evaluates enabling and the
			// caption.
			UpdateEditControls(false);
			updateButton.Text = variables.Contains(nameCombo.Text) ? "Up&date" : "A&dd";
		}

		private void RemoveVariable(EnvironmentVariable variable)
		{
			ListViewItem item = this.GetListViewItem(variable);

			if (null != item)
			{
				// Focus moves only if the removed row had it: to the row sliding into its index,
				// or the new last row. E.g. removing focused row 4 of 5 focuses row 3.
				int newSelectionIndex = -1;

				if (item.Focused)
				{
					newSelectionIndex = item.Index;
				}

				listView.Items.RemoveAt(item.Index);

				// try to set a good selection
				if (-1 != newSelectionIndex)
				{
					if (newSelectionIndex >= listView.Items.Count)
					{
						newSelectionIndex = listView.Items.Count - 1;
					}
					if (0 <= newSelectionIndex)
					{
						listView.Items[newSelectionIndex].Focused = true;
						listView.Items[newSelectionIndex].Selected = true;
					}
				}
			}

			Infragistics.Win.ValueListItem valueListItem = this.GetValueListItem(variable);

			if (null != valueListItem)
			{
				this.nameCombo.Items.Remove(valueListItem);
			}
		}

		private void toolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			int count = listView.SelectedItems.Count;
			// Modify needs exactly one selected row, delete at least one.
			toolbarsManager.Tools["modify"].SharedProps.Enabled = (1 == count);
			toolbarsManager.Tools["delete"].SharedProps.Enabled = (0 != count);
		}

		private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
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
			else if ("copy" == e.Tool.Key)
			{
				CopyVariables();
			}
		}

		private void updateButton_Click(object sender, EventArgs e)
		{
			// Only the name is trimmed, e.g. "  PATH " becomes "PATH"; value and description stay
			// as typed.
			string name = nameCombo.Text.Trim();
			string value = valueText.Text;
			string description = descriptionText.Text;

			if (0 == name.Length)
			{
				System.Windows.Forms.MessageBox.Show(this, "The name of the variable cannot be blank.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
				nameCombo.Select();
				// A blank name changes nothing; focus returns to the name box and the button is
				// disabled.
				updateButton.Enabled = false;
				return;
			}

			toolbarsManager.Tools["revert"].SharedProps.Enabled = true;

			// remember we changed this one
			modifiedVariables[name] = name;

			// The name was recorded as changed above, so AddVariable gives its row the pencil
			// image and updates an existing row of that name in place.
			EnvironmentVariable newOption = new EnvironmentVariable();
			newOption.Description = description;
			newOption.Name = name;
			newOption.Value = value;
			
			variables.Add(newOption);

			nameCombo.SelectedIndex = -1;
			// Clearing the name disables the edit fields through its change handler.
			nameCombo.Text = string.Empty;
			valueText.Text = string.Empty;
			nameCombo.Select();
			descriptionText.Text = string.Empty;

			this.AddVariable(newOption);
		}

		private void UpdateEditControls(bool resetText)
		{
			bool enabled = false;

			string name = nameCombo.Text.Trim();
			// A name of only spaces, e.g. "   ", leaves the update button and both boxes disabled.
			if (0 != name.Length)
			{
				enabled = true;
			}

			updateButton.Enabled = enabled;
			valueText.Enabled = enabled;
			descriptionText.Enabled = enabled;
			if (resetText)
			{
				valueText.Text = string.Empty;
				descriptionText.Text = string.Empty;
			}
		}

		private void valueText_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.Return == e.KeyCode)
			{
				descriptionText.Select();
			}
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is the container of imageList and toolbarsManager, so disposing it
			// releases both.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeltaVik.Containers.UI.EditEnvironmentVariableCollectionControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("delete");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("modify");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("listViewContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("modify");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("delete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("copy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("copy");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("morePopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("copy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
            this.listView = new System.Windows.Forms.ListView();
            this.imageColumn = new System.Windows.Forms.ColumnHeader();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.valueColumn = new System.Windows.Forms.ColumnHeader();
            this.descriptionColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.updateGroup = new System.Windows.Forms.GroupBox();
            this.nameCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.valueLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.updateButton = new System.Windows.Forms.Button();
            this.valueText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraDropDownButton1 = new Infragistics.Win.Misc.UltraDropDownButton();
            this.updateGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.imageColumn,
            this.nameColumn,
            this.valueColumn,
            this.descriptionColumn});
            this.toolbarsManager.SetContextMenuUltra(this.listView, "listViewContextMenu");
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(3, 160);
            this.listView.Name = "listView";
            this.listView.ShowGroups = false;
            this.listView.Size = new System.Drawing.Size(470, 219);
            this.listView.SmallImageList = this.imageList;
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            this.listView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView_ColumnWidthChanged);
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
            // 
            // imageColumn
            // 
            this.imageColumn.Text = "";
            this.imageColumn.Width = 20;
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "Name";
            this.nameColumn.Width = 150;
            // 
            // valueColumn
            // 
            this.valueColumn.Text = "Value";
            this.valueColumn.Width = 150;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.Text = "Description";
            this.descriptionColumn.Width = 200;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "pencil.png");
            this.imageList.Images.SetKeyName(1, "containerEnvironmentVariable.png");
            // 
            // updateGroup
            // 
            this.updateGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.updateGroup.Controls.Add(this.nameCombo);
            this.updateGroup.Controls.Add(this.descriptionLabel);
            this.updateGroup.Controls.Add(this.descriptionText);
            this.updateGroup.Controls.Add(this.valueLabel);
            this.updateGroup.Controls.Add(this.nameLabel);
            this.updateGroup.Controls.Add(this.updateButton);
            this.updateGroup.Controls.Add(this.valueText);
            this.updateGroup.Location = new System.Drawing.Point(3, 3);
            this.updateGroup.Name = "updateGroup";
            this.updateGroup.Size = new System.Drawing.Size(470, 151);
            this.updateGroup.TabIndex = 0;
            this.updateGroup.TabStop = false;
            this.updateGroup.Text = "&Add/Update Variable";
            // 
            // nameCombo
            // 
            this.nameCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameCombo.AutoSize = false;
            this.nameCombo.ImageList = this.imageList;
            appearance1.Image = "containerEnvironmentVariable.png";
            this.nameCombo.ItemAppearance = appearance1;
            this.nameCombo.Location = new System.Drawing.Point(86, 26);
            this.nameCombo.Name = "nameCombo";
            this.nameCombo.NullText = "<Enter new or existing variable name>";
            appearance2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.nameCombo.NullTextAppearance = appearance2;
            this.nameCombo.ShowOverflowIndicator = true;
            this.nameCombo.Size = new System.Drawing.Size(297, 21);
            this.nameCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.nameCombo.TabIndex = 1;
            this.nameCombo.SelectionChanged += new System.EventHandler(this.nameCombo_SelectionChanged);
            this.nameCombo.AfterCloseUp += new System.EventHandler(this.nameCombo_AfterCloseUp);
            this.nameCombo.TextChanged += new System.EventHandler(this.nameCombo_TextChanged);
            this.nameCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nameCombo_KeyDown);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(9, 80);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(71, 21);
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
            appearance3.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.descriptionText.NullTextAppearance = appearance3;
            this.descriptionText.Size = new System.Drawing.Size(297, 58);
            this.descriptionText.TabIndex = 5;
            this.descriptionText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.descriptionText_KeyDown);
            // 
            // valueLabel
            // 
            this.valueLabel.Location = new System.Drawing.Point(9, 53);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new System.Drawing.Size(71, 21);
            this.valueLabel.TabIndex = 2;
            this.valueLabel.Text = "&Value:";
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(9, 26);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(71, 21);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "&Name:";
            // 
            // updateButton
            // 
            this.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.updateButton.Enabled = false;
            this.updateButton.Location = new System.Drawing.Point(389, 115);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(75, 23);
            this.updateButton.TabIndex = 6;
            this.updateButton.Text = "A&dd";
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // valueText
            // 
            this.valueText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.valueText.Location = new System.Drawing.Point(86, 53);
            this.valueText.Name = "valueText";
            appearance4.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.valueText.NullTextAppearance = appearance4;
            this.valueText.ShowOverflowIndicator = true;
            this.valueText.Size = new System.Drawing.Size(297, 21);
            this.valueText.TabIndex = 3;
            this.valueText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueText_KeyDown);
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.MdiMergeable = false;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            appearance5.Image = global::PeltaVik.Containers.UI.Properties.Resources.editDelete;
            buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool1.SharedProps.Caption = "Delete";
            buttonTool2.SharedProps.Caption = "Modify";
            popupMenuTool1.SharedProps.Caption = "listViewContextMenu";
            buttonTool5.InstanceProps.IsFirstInGroup = true;
            buttonTool6.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            buttonTool7.SharedProps.Caption = "Revert Changes";
            buttonTool8.SharedProps.Caption = "Copy Variables...";
            popupMenuTool2.SharedProps.Caption = "morePopup";
            buttonTool10.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool9,
            buttonTool10});
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            popupMenuTool1,
            buttonTool7,
            buttonTool8,
            popupMenuTool2});
            this.toolbarsManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.toolbarsManager_BeforeToolDropdown);
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top
            // 
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.Name = "_EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top";
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(476, 0);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom
            // 
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 411);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.Name = "_EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom";
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(476, 0);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left
            // 
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.Name = "_EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left";
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 411);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right
            // 
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(476, 0);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.Name = "_EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right";
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 411);
            this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 411);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(476, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 411);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(476, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom
            // 
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 411);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.Name = "_EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom";
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(476, 0);
            this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // ultraDropDownButton1
            // 
            this.ultraDropDownButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraDropDownButton1.Location = new System.Drawing.Point(3, 385);
            this.ultraDropDownButton1.Name = "ultraDropDownButton1";
            this.ultraDropDownButton1.PopupItemKey = "morePopup";
            this.ultraDropDownButton1.PopupItemProvider = this.toolbarsManager;
            this.ultraDropDownButton1.Size = new System.Drawing.Size(80, 23);
            this.ultraDropDownButton1.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.ultraDropDownButton1.TabIndex = 2;
            this.ultraDropDownButton1.Text = "&More";
            // 
            // EditEnvironmentVariableCollectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraDropDownButton1);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.updateGroup);
            this.Controls.Add(this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom);
            this.Name = "EditEnvironmentVariableCollectionControl";
            this.Size = new System.Drawing.Size(476, 411);
            this.updateGroup.ResumeLayout(false);
            this.updateGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
