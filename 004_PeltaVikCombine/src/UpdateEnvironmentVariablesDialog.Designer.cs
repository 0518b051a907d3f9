namespace PeltaVik.Combine {
  partial class UpdateEnvironmentVariablesDialog {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
      Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
      PeltaVik.UI.UltraTreeExs.OverrideEx overrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateEnvironmentVariablesDialog));
      this.cancelButton = new Infragistics.Win.Misc.UltraButton();
      this.okButton = new Infragistics.Win.Misc.UltraButton();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
      this.updateGroup = new Infragistics.Win.Misc.UltraGroupBox();
      this.descriptionLabel = new Infragistics.Win.Misc.UltraLabel();
      this.descriptionText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.nameCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
      this.valueLabel = new Infragistics.Win.Misc.UltraLabel();
      this.nameLabel = new Infragistics.Win.Misc.UltraLabel();
      this.updateButton = new Infragistics.Win.Misc.UltraButton();
      this.valueText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.objectTree = new PeltaVik.UI.UltraTreeExs.UltraTreeEx();
      this.listView = new System.Windows.Forms.ListView();
      this.nameHeader = new System.Windows.Forms.ColumnHeader();
      this.valueHeader = new System.Windows.Forms.ColumnHeader();
      this.statusHeader = new System.Windows.Forms.ColumnHeader();
      this.descriptionHeader = new System.Windows.Forms.ColumnHeader();
      ((System.ComponentModel.ISupportInitialize)(this.updateGroup)).BeginInit();
      this.updateGroup.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.descriptionText)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nameCombo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.valueText)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.objectTree)).BeginInit();
      this.SuspendLayout();
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(502, 430);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 4;
      this.cancelButton.Text = "&Cancel";
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(421, 430);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 3;
      this.okButton.Text = "&OK";
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imageList.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // ultraLabel1
      // 
      this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      appearance1.TextTrimming = Infragistics.Win.TextTrimming.Character;
      this.ultraLabel1.Appearance = appearance1;
      this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
      this.ultraLabel1.Name = "ultraLabel1";
      this.ultraLabel1.Size = new System.Drawing.Size(565, 38);
      this.ultraLabel1.TabIndex = 0;
      this.ultraLabel1.Text = "The following Environment Variables were found in the code. If the status of any" +
          " Variables is invalid, then you must first update their value before you can co" +
          "ntinue.";
      // 
      // updateGroup
      // 
      this.updateGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.updateGroup.Controls.Add(this.descriptionLabel);
      this.updateGroup.Controls.Add(this.descriptionText);
      this.updateGroup.Controls.Add(this.nameCombo);
      this.updateGroup.Controls.Add(this.valueLabel);
      this.updateGroup.Controls.Add(this.nameLabel);
      this.updateGroup.Controls.Add(this.updateButton);
      this.updateGroup.Controls.Add(this.valueText);
      this.updateGroup.Location = new System.Drawing.Point(12, 56);
      this.updateGroup.Name = "updateGroup";
      this.updateGroup.Size = new System.Drawing.Size(565, 135);
      this.updateGroup.SupportThemes = false;
      this.updateGroup.TabIndex = 1;
      this.updateGroup.Text = "&Update Variable";
      // 
      // descriptionLabel
      // 
      appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
      appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
      this.descriptionLabel.Appearance = appearance2;
      this.descriptionLabel.Location = new System.Drawing.Point(6, 80);
      this.descriptionLabel.Name = "descriptionLabel";
      this.descriptionLabel.Size = new System.Drawing.Size(71, 21);
      this.descriptionLabel.TabIndex = 4;
      this.descriptionLabel.Text = "D&escription:";
      // 
      // descriptionText
      // 
      this.descriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.descriptionText.Location = new System.Drawing.Point(83, 80);
      this.descriptionText.Multiline = true;
      this.descriptionText.Name = "descriptionText";
      this.descriptionText.Size = new System.Drawing.Size(381, 42);
      this.descriptionText.TabIndex = 5;
      this.descriptionText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.descriptionText_KeyDown);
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
      appearance3.ForeColor = System.Drawing.SystemColors.ControlDark;
      this.nameCombo.NullTextAppearance = appearance3;
      this.nameCombo.Size = new System.Drawing.Size(381, 21);
      this.nameCombo.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
      this.nameCombo.TabIndex = 1;
      this.nameCombo.AfterCloseUp += new System.EventHandler(this.nameCombo_AfterCloseUp);
      this.nameCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nameCombo_KeyDown);
      this.nameCombo.SelectionChanged += new System.EventHandler(this.nameCombo_SelectionChanged);
      // 
      // valueLabel
      // 
      appearance4.TextHAlign = Infragistics.Win.HAlign.Right;
      appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
      this.valueLabel.Appearance = appearance4;
      this.valueLabel.Location = new System.Drawing.Point(9, 53);
      this.valueLabel.Name = "valueLabel";
      this.valueLabel.Size = new System.Drawing.Size(68, 21);
      this.valueLabel.TabIndex = 2;
      this.valueLabel.Text = "&Value:";
      // 
      // nameLabel
      // 
      appearance5.TextHAlign = Infragistics.Win.HAlign.Right;
      appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
      this.nameLabel.Appearance = appearance5;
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
      this.updateButton.Location = new System.Drawing.Point(470, 99);
      this.updateButton.Name = "updateButton";
      this.updateButton.Size = new System.Drawing.Size(75, 23);
      this.updateButton.TabIndex = 6;
      this.updateButton.Text = "Up&date";
      this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
      // 
      // valueText
      // 
      this.valueText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.valueText.Location = new System.Drawing.Point(83, 53);
      this.valueText.Name = "valueText";
      appearance6.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
      this.valueText.NullTextAppearance = appearance6;
      this.valueText.Size = new System.Drawing.Size(381, 21);
      this.valueText.TabIndex = 3;
      this.valueText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueText_KeyDown);
      // 
      // splitContainer1
      // 
      this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainer1.Location = new System.Drawing.Point(12, 197);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.objectTree);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.listView);
      this.splitContainer1.Size = new System.Drawing.Size(565, 227);
      this.splitContainer1.SplitterDistance = 206;
      this.splitContainer1.TabIndex = 2;
      // 
      // objectTree
      // 
      this.objectTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
      this.objectTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.objectTree.Location = new System.Drawing.Point(0, 0);
      this.objectTree.Name = "objectTree";
      _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
      this.objectTree.Override = _override1;
      this.objectTree.OverrideEx = overrideEx1;
      this.objectTree.Size = new System.Drawing.Size(206, 227);
      this.objectTree.TabIndex = 0;
      this.objectTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.objectTree_AfterSelect);
      // 
      // listView
      // 
      this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameHeader,
            this.valueHeader,
            this.statusHeader,
            this.descriptionHeader});
      this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listView.FullRowSelect = true;
      this.listView.GridLines = true;
      this.listView.Location = new System.Drawing.Point(0, 0);
      this.listView.MultiSelect = false;
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(355, 227);
      this.listView.SmallImageList = this.imageList;
      this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.listView.TabIndex = 0;
      this.listView.UseCompatibleStateImageBehavior = false;
      this.listView.View = System.Windows.Forms.View.Details;
      this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
      this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
      this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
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
      // descriptionHeader
      // 
      this.descriptionHeader.Text = "Description";
      this.descriptionHeader.Width = 200;
      // 
      // UpdateEnvironmentVariablesDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(589, 465);
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.updateGroup);
      this.Controls.Add(this.ultraLabel1);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(810, 688);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(565, 474);
      this.Name = "UpdateEnvironmentVariablesDialog";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Update Environment Variables";
      ((System.ComponentModel.ISupportInitialize)(this.updateGroup)).EndInit();
      this.updateGroup.ResumeLayout(false);
      this.updateGroup.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.descriptionText)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nameCombo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.valueText)).EndInit();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.objectTree)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Infragistics.Win.Misc.UltraButton cancelButton;
    private Infragistics.Win.Misc.UltraButton okButton;
    private System.Windows.Forms.ImageList imageList;
    private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    private Infragistics.Win.Misc.UltraGroupBox updateGroup;
    private Infragistics.Win.Misc.UltraLabel valueLabel;
    private Infragistics.Win.Misc.UltraLabel nameLabel;
    private Infragistics.Win.Misc.UltraButton updateButton;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor valueText;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor nameCombo;
    private Infragistics.Win.Misc.UltraLabel descriptionLabel;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor descriptionText;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private PeltaVik.UI.UltraTreeExs.UltraTreeEx objectTree;
    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.ColumnHeader nameHeader;
    private System.Windows.Forms.ColumnHeader valueHeader;
    private System.Windows.Forms.ColumnHeader statusHeader;
    private System.Windows.Forms.ColumnHeader descriptionHeader;
  }
}
