using Infragistics.Win.UltraWinEditors;
namespace PeltaVik.Containers.UI
{
    public partial class SimpleEditEnvironmentVariableCollectionControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleEditEnvironmentVariableCollectionControl));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("delete");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("modify");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("listViewContextMenu");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("modify");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("delete");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("revert");
			this.listView = new System.Windows.Forms.ListView();
			this.imageColumn = new System.Windows.Forms.ColumnHeader();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.valueColumn = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.updateGroup = new System.Windows.Forms.GroupBox();
			this.nameCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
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
			this.updateGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nameCombo)).BeginInit();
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
            this.valueColumn});
			this.toolbarsManager.SetContextMenuUltra(this.listView, "listViewContextMenu");
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.Location = new System.Drawing.Point(3, 92);
			this.listView.Name = "listView";
			this.listView.ShowGroups = false;
			this.listView.Size = new System.Drawing.Size(470, 316);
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
			this.nameColumn.Width = 200;
			// 
			// valueColumn
			// 
			this.valueColumn.Text = "Value";
			this.valueColumn.Width = 200;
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
			this.updateGroup.Controls.Add(this.valueLabel);
			this.updateGroup.Controls.Add(this.nameLabel);
			this.updateGroup.Controls.Add(this.updateButton);
			this.updateGroup.Controls.Add(this.valueText);
			this.updateGroup.Location = new System.Drawing.Point(3, 3);
			this.updateGroup.Name = "updateGroup";
			this.updateGroup.Size = new System.Drawing.Size(470, 83);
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
			this.updateButton.Location = new System.Drawing.Point(389, 51);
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
			appearance3.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.valueText.NullTextAppearance = appearance3;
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
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
			appearance4.Image = global::PeltaVik.Containers.UI.Properties.Resources.editDelete;
			buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance4;
			buttonTool4.SharedProps.Caption = "Delete";
			buttonTool5.SharedProps.Caption = "Modify";
			popupMenuTool1.SharedProps.Caption = "listViewContextMenu";
			buttonTool3.InstanceProps.IsFirstInGroup = true;
			popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3});
			buttonTool6.SharedProps.Caption = "Revert Changes";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool4,
            buttonTool5,
            popupMenuTool1,
            buttonTool6});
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
			// SimpleEditEnvironmentVariableCollectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
			this.Name = "SimpleEditEnvironmentVariableCollectionControl";
			this.Size = new System.Drawing.Size(476, 411);
			this.updateGroup.ResumeLayout(false);
			this.updateGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nameCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.valueText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.ResumeLayout(false);
		}
	
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesDialog_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _EditEnvironmentVariablesControl_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader imageColumn;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader valueColumn;
		private System.Windows.Forms.GroupBox updateGroup;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor nameCombo;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Button updateButton;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor valueText;
		private System.Windows.Forms.ImageList imageList;
        #endregion

        /// <summary>
        /// Gets or sets the <see cref="EnvironmentVariableCollection"/> being managed by the control.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The setter is used to set the defined <see cref="EnvironmentVariableCollection"/>. The
        /// getter gets the current set of <see cref="EnvironmentVariableCollection"/>. Note that
        /// the getter may return a copy.
        /// </para>
        /// </remarks>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        public EnvironmentVariableCollection Variables
        {
            get
            {
                return this.variables;
            }
            set
            {
                this.originalVariables = value;
                this.RevertChanges();
            }
        }
    }
}
