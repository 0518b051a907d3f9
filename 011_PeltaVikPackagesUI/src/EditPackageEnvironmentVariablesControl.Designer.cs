namespace PeltaVik.Packages.UI
{
    partial class EditPackageEnvironmentVariablesControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            Infragistics.Win.UltraWinTree.Override _Override1 = new Infragistics.Win.UltraWinTree.Override();
            PeltaVik.UI.UltraTreeExs.OverrideEx _OverrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
            Infragistics.Win.Appearance nullTextAppearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.listView = new System.Windows.Forms.ListView();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.valueHeader = new System.Windows.Forms.ColumnHeader();
            this.statusHeader = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.objectTree = new PeltaVik.UI.UltraTreeExs.UltraTreeEx();
            this.valueText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.updateGroup = new Infragistics.Win.Misc.UltraGroupBox();
            this.nameCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.valueLabel = new Infragistics.Win.Misc.UltraLabel();
            this.nameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.updateButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.objectTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueText)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updateGroup)).BeginInit();
            this.updateGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameCombo)).BeginInit();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameHeader,
            this.valueHeader,
            this.statusHeader});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(363, 270);
            this.listView.SmallImageList = this.imageList;
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // nameHeader
            // 
            this.nameHeader.Text = "Name";
            this.nameHeader.Width = 131;
            // 
            // valueHeader
            // 
            this.valueHeader.Text = "Value";
            this.valueHeader.Width = 118;
            // 
            // statusHeader
            // 
            this.statusHeader.Text = "Status";
            this.statusHeader.Width = 100;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // objectTree
            // 
            this.objectTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectTree.HideSelection = false;
            this.objectTree.Location = new System.Drawing.Point(0, 0);
            this.objectTree.Name = "objectTree";
            _Override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.objectTree.Override = _Override1;
            this.objectTree.OverrideEx = _OverrideEx1;
            this.objectTree.SettingsKey = "";
            this.objectTree.Size = new System.Drawing.Size(210, 270);
            this.objectTree.TabIndex = 0;
            this.objectTree.TopNodeKey = "";
            this.objectTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.objectTree_AfterSelect);
            // 
            // valueText
            // 
            this.valueText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.valueText.Location = new System.Drawing.Point(83, 53);
            this.valueText.Name = "valueText";
            nullTextAppearance1.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.valueText.NullTextAppearance = nullTextAppearance1;
            this.valueText.Size = new System.Drawing.Size(393, 21);
            this.valueText.TabIndex = 3;
            this.valueText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueText_KeyDown);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(3, 98);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.objectTree);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listView);
            this.splitContainer1.Size = new System.Drawing.Size(577, 270);
            this.splitContainer1.SplitterDistance = 210;
            this.splitContainer1.TabIndex = 1;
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
            this.updateGroup.Size = new System.Drawing.Size(577, 89);
            this.updateGroup.TabIndex = 0;
            this.updateGroup.Text = "&Update Variable";
            // 
            // nameCombo
            // 
            this.nameCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameCombo.AutoSize = false;
            this.nameCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.nameCombo.ImageList = this.imageList;
            this.nameCombo.Location = new System.Drawing.Point(83, 26);
            this.nameCombo.Name = "nameCombo";
            this.nameCombo.NullText = "<Select a variable>";
            appearance7.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.nameCombo.NullTextAppearance = appearance7;
            this.nameCombo.Size = new System.Drawing.Size(393, 21);
            this.nameCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.nameCombo.TabIndex = 1;
            this.nameCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nameCombo_KeyDown);
            this.nameCombo.AfterCloseUp += new System.EventHandler(this.nameCombo_AfterCloseUp);
            this.nameCombo.SelectionChanged += new System.EventHandler(this.nameCombo_SelectionChanged);
            // 
            // valueLabel
            // 
            appearance5.TextHAlignAsString = "Right";
            appearance5.TextVAlignAsString = "Middle";
            this.valueLabel.Appearance = appearance5;
            this.valueLabel.Location = new System.Drawing.Point(9, 53);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new System.Drawing.Size(68, 21);
            this.valueLabel.TabIndex = 2;
            this.valueLabel.Text = "&Value:";
            // 
            // nameLabel
            // 
            appearance6.TextHAlignAsString = "Right";
            appearance6.TextVAlignAsString = "Middle";
            this.nameLabel.Appearance = appearance6;
            this.nameLabel.Location = new System.Drawing.Point(9, 26);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(68, 21);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "&Name:";
            // 
            // updateButton
            // 
            this.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.updateButton.Enabled = false;
            this.updateButton.Location = new System.Drawing.Point(482, 51);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(75, 23);
            this.updateButton.TabIndex = 4;
            this.updateButton.Text = "Up&date";
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // EditPackageEnvironmentVariablesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.updateGroup);
            this.Name = "EditPackageEnvironmentVariablesControl";
            this.Size = new System.Drawing.Size(583, 371);
            ((System.ComponentModel.ISupportInitialize)(this.objectTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueText)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.updateGroup)).EndInit();
            this.updateGroup.ResumeLayout(false);
            this.updateGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameCombo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader nameHeader;
        private System.Windows.Forms.ColumnHeader valueHeader;
        private System.Windows.Forms.ImageList imageList;
        private PeltaVik.UI.UltraTreeExs.UltraTreeEx objectTree;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor valueText;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.Misc.UltraGroupBox updateGroup;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor nameCombo;
        private Infragistics.Win.Misc.UltraLabel valueLabel;
        private Infragistics.Win.Misc.UltraLabel nameLabel;
        private Infragistics.Win.Misc.UltraButton updateButton;
        private System.Windows.Forms.ColumnHeader statusHeader;
    }
}
