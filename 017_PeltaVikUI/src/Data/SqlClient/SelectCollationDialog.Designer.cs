namespace PeltaVik.UI.Data.SqlClient {
	partial class SelectCollationDialog {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("Description");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance("folder", 1306797172);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance("collation", 1307473438);
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectCollationDialog));
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.collListView = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.collTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.useDefaultRadio = new System.Windows.Forms.RadioButton();
            this.ultraLabel1 = new System.Windows.Forms.Label();
            this.useCustomRadio = new System.Windows.Forms.RadioButton();
            this.customGroup = new System.Windows.Forms.GroupBox();
            this.selectedText = new System.Windows.Forms.TextBox();
            this.ultraLabel2 = new System.Windows.Forms.Label();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.collListView)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.collTree)).BeginInit();
            this.customGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.collListView);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(458, 312);
            // 
            // collListView
            // 
            this.collListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.collListView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            appearance5.Image = global::PeltaVik.UI.Properties.Resources.databaseCollation;
            this.collListView.ItemSettings.Appearance = appearance5;
            this.collListView.ItemSettings.HideSelection = false;
            this.collListView.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.collListView.Location = new System.Drawing.Point(0, 0);
            this.collListView.MainColumn.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
            this.collListView.MainColumn.AllowSizing = Infragistics.Win.DefaultableBoolean.True;
            this.collListView.MainColumn.AllowSorting = Infragistics.Win.DefaultableBoolean.True;
            this.collListView.MainColumn.DataType = typeof(string);
            this.collListView.MainColumn.Sorting = Infragistics.Win.UltraWinListView.Sorting.Ascending;
            this.collListView.MainColumn.Text = "Name";
            this.collListView.MainColumn.Width = 200;
            this.collListView.Name = "collListView";
            this.collListView.Size = new System.Drawing.Size(458, 312);
            ultraListViewSubItemColumn1.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
            ultraListViewSubItemColumn1.AllowSizing = Infragistics.Win.DefaultableBoolean.True;
            ultraListViewSubItemColumn1.AllowSorting = Infragistics.Win.DefaultableBoolean.True;
            ultraListViewSubItemColumn1.DataType = typeof(string);
            ultraListViewSubItemColumn1.Key = "Description";
            ultraListViewSubItemColumn1.Text = "Description";
            ultraListViewSubItemColumn1.Width = 300;
            this.collListView.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1});
            this.collListView.TabIndex = 0;
            this.collListView.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.collListView.ViewSettingsDetails.FullRowSelect = true;
            this.collListView.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(this.collListView_ItemSelectionChanged);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.collTree);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(458, 312);
            // 
            // collTree
            // 
            appearance3.Image = global::PeltaVik.UI.Properties.Resources.generalFolder;
            appearance4.Image = global::PeltaVik.UI.Properties.Resources.databaseCollation;
            this.collTree.Appearances.Add(appearance3);
            this.collTree.Appearances.Add(appearance4);
            this.collTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.collTree.HideSelection = false;
            this.collTree.Location = new System.Drawing.Point(0, 0);
            this.collTree.Name = "collTree";
            override1.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
            override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.collTree.Override = override1;
            this.collTree.SettingsKey = "";
            this.collTree.Size = new System.Drawing.Size(458, 312);
            this.collTree.TabIndex = 0;
            this.collTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.collTree_AfterSelect);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(427, 495);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "&Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(346, 495);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "&OK";
            // 
            // useDefaultRadio
            // 
            this.useDefaultRadio.AutoSize = true;
            this.useDefaultRadio.Location = new System.Drawing.Point(25, 36);
            this.useDefaultRadio.Name = "useDefaultRadio";
            this.useDefaultRadio.Size = new System.Drawing.Size(244, 17);
            this.useDefaultRadio.TabIndex = 1;
            this.useDefaultRadio.TabStop = true;
            this.useDefaultRadio.Text = "Use &Default Collation defined for the Database";
            this.useDefaultRadio.UseVisualStyleBackColor = true;
            this.useDefaultRadio.CheckedChanged += new System.EventHandler(this.useDefaultRadio_CheckedChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(490, 18);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Please select a collation to be used:";
            // 
            // useCustomRadio
            // 
            this.useCustomRadio.AutoSize = true;
            this.useCustomRadio.Location = new System.Drawing.Point(25, 59);
            this.useCustomRadio.Name = "useCustomRadio";
            this.useCustomRadio.Size = new System.Drawing.Size(125, 17);
            this.useCustomRadio.TabIndex = 2;
            this.useCustomRadio.TabStop = true;
            this.useCustomRadio.Text = "&Use Custom Collation";
            this.useCustomRadio.UseVisualStyleBackColor = true;
            this.useCustomRadio.CheckedChanged += new System.EventHandler(this.useCustomRadio_CheckedChanged);
            // 
            // customGroup
            // 
            this.customGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.customGroup.Controls.Add(this.selectedText);
            this.customGroup.Controls.Add(this.ultraLabel2);
            this.customGroup.Controls.Add(this.ultraTabControl1);
            this.customGroup.Location = new System.Drawing.Point(12, 82);
            this.customGroup.Name = "customGroup";
            this.customGroup.Size = new System.Drawing.Size(487, 407);
            this.customGroup.TabIndex = 3;
            this.customGroup.TabStop = false;
            // 
            // selectedText
            // 
            this.selectedText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedText.Location = new System.Drawing.Point(25, 375);
            this.selectedText.Name = "selectedText";
            this.selectedText.ReadOnly = true;
            this.selectedText.Size = new System.Drawing.Size(447, 20);
            this.selectedText.TabIndex = 2;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraLabel2.Location = new System.Drawing.Point(14, 355);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(104, 18);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Selected Collation:";
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Location = new System.Drawing.Point(13, 11);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(462, 338);
            this.ultraTabControl1.TabIndex = 0;
            appearance2.Image = global::PeltaVik.UI.Properties.Resources.databaseCollation;
            ultraTab1.Appearance = appearance2;
            ultraTab1.Key = "all";
            ultraTab1.TabPage = this.ultraTabPageControl2;
            ultraTab1.Text = "All";
            appearance1.Image = global::PeltaVik.UI.Properties.Resources.generalFolder;
            ultraTab2.Appearance = appearance1;
            ultraTab2.Key = "tree";
            ultraTab2.TabPage = this.ultraTabPageControl1;
            ultraTab2.Text = "Grouped";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(458, 312);
            // 
            // SelectCollationDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(514, 530);
            this.Controls.Add(this.customGroup);
            this.Controls.Add(this.useCustomRadio);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.useDefaultRadio);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(833, 779);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(305, 348);
            this.Name = "SelectCollationDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Collation";
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.collListView)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.collTree)).EndInit();
            this.customGroup.ResumeLayout(false);
            this.customGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.RadioButton useDefaultRadio;
        private System.Windows.Forms.Label ultraLabel1;
    private System.Windows.Forms.RadioButton useCustomRadio;
    private System.Windows.Forms.GroupBox customGroup;
    private System.Windows.Forms.TextBox selectedText;
    private System.Windows.Forms.Label ultraLabel2;
    private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private Infragistics.Win.UltraWinTree.UltraTree collTree;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    private Infragistics.Win.UltraWinListView.UltraListView collListView;


	}
}
