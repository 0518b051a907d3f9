namespace PeltaVik.Combine
{
	partial class ScriptExecutionErrorDialog
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel3;
		private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
		private System.Windows.Forms.ImageList imageList1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button continueButton;
		private System.Windows.Forms.Panel radioButtonsPanel;
		private System.Windows.Forms.RadioButton radioButtonCancel;
		private System.Windows.Forms.RadioButton radioButtonContinue;
		private System.Windows.Forms.RadioButton radioButtonSkip;
		private System.Windows.Forms.RadioButton radioButtonReRun;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
		private System.Windows.Forms.ToolStripMenuItem rerunFromTheFailedScripToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem skipTheFailedScriptToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem skipAllScriptsUpToTheNextSyncPointToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelExecutionToolStripMenuItem;
		private System.Windows.Forms.Button continueAllButton;
		private PeltaVik.UI.Editor.EditorControl editor;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptExecutionErrorDialog));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.radioButtonsPanel = new System.Windows.Forms.Panel();
			this.radioButtonCancel = new System.Windows.Forms.RadioButton();
			this.radioButtonContinue = new System.Windows.Forms.RadioButton();
			this.radioButtonSkip = new System.Windows.Forms.RadioButton();
			this.radioButtonReRun = new System.Windows.Forms.RadioButton();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.rerunFromTheFailedScripToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.skipTheFailedScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelExecutionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.continueButton = new System.Windows.Forms.Button();
			this.continueAllButton = new System.Windows.Forms.Button();
			this.editor = new PeltaVik.UI.Editor.EditorControl();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.radioButtonsPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.contextMenuStripTree.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.splitter1);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Location = new System.Drawing.Point(10, 74);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1012, 321);
			this.panel1.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.editor);
			this.panel3.Controls.Add(this.ultraLabel2);
			this.panel3.Controls.Add(this.radioButtonsPanel);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(255, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(757, 321);
			this.panel3.TabIndex = 2;
			// 
			// radioButtonsPanel
			// 
			this.radioButtonsPanel.Controls.Add(this.radioButtonCancel);
			this.radioButtonsPanel.Controls.Add(this.radioButtonContinue);
			this.radioButtonsPanel.Controls.Add(this.radioButtonSkip);
			this.radioButtonsPanel.Controls.Add(this.radioButtonReRun);
			this.radioButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.radioButtonsPanel.Location = new System.Drawing.Point(0, 198);
			this.radioButtonsPanel.Name = "radioButtonsPanel";
			this.radioButtonsPanel.Size = new System.Drawing.Size(755, 121);
			this.radioButtonsPanel.TabIndex = 3;
			// 
			// radioButtonCancel
			// 
			this.radioButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonCancel.AutoSize = true;
			this.radioButtonCancel.Location = new System.Drawing.Point(45, 90);
			this.radioButtonCancel.Name = "radioButtonCancel";
			this.radioButtonCancel.Size = new System.Drawing.Size(136, 21);
			this.radioButtonCancel.TabIndex = 5;
			this.radioButtonCancel.TabStop = true;
			this.radioButtonCancel.Text = "Cancel execution";
			this.radioButtonCancel.UseVisualStyleBackColor = true;
			this.radioButtonCancel.CheckedChanged += new System.EventHandler(this.radioButtonCancel_CheckedChanged);
			// 
			// radioButtonContinue
			// 
			this.radioButtonContinue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonContinue.AutoSize = true;
			this.radioButtonContinue.Location = new System.Drawing.Point(45, 63);
			this.radioButtonContinue.Name = "radioButtonContinue";
			this.radioButtonContinue.Size = new System.Drawing.Size(299, 21);
			this.radioButtonContinue.TabIndex = 4;
			this.radioButtonContinue.TabStop = true;
			this.radioButtonContinue.Text = "Continue execution from the last sync point";
			this.radioButtonContinue.UseVisualStyleBackColor = true;
			this.radioButtonContinue.CheckedChanged += new System.EventHandler(this.radioButtonContinue_CheckedChanged);
			// 
			// radioButtonSkip
			// 
			this.radioButtonSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonSkip.AutoSize = true;
			this.radioButtonSkip.Location = new System.Drawing.Point(45, 36);
			this.radioButtonSkip.Name = "radioButtonSkip";
			this.radioButtonSkip.Size = new System.Drawing.Size(156, 21);
			this.radioButtonSkip.TabIndex = 3;
			this.radioButtonSkip.TabStop = true;
			this.radioButtonSkip.Text = "Skip the failed script";
			this.radioButtonSkip.UseVisualStyleBackColor = true;
			this.radioButtonSkip.CheckedChanged += new System.EventHandler(this.radioButtonSkip_CheckedChanged);
			// 
			// radioButtonReRun
			// 
			this.radioButtonReRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonReRun.AutoSize = true;
			this.radioButtonReRun.Location = new System.Drawing.Point(45, 9);
			this.radioButtonReRun.Name = "radioButtonReRun";
			this.radioButtonReRun.Size = new System.Drawing.Size(205, 21);
			this.radioButtonReRun.TabIndex = 2;
			this.radioButtonReRun.TabStop = true;
			this.radioButtonReRun.Text = "Re-run from the failed script";
			this.radioButtonReRun.UseVisualStyleBackColor = true;
			this.radioButtonReRun.CheckedChanged += new System.EventHandler(this.radioButtonReRun_CheckedChanged);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(240, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(15, 321);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.ContextMenuStrip = this.contextMenuStripTree;
			this.panel2.Controls.Add(this.ultraTree1);
			this.panel2.Controls.Add(this.ultraLabel1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(240, 321);
			this.panel2.TabIndex = 0;
			// 
			// contextMenuStripTree
			// 
			this.contextMenuStripTree.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.rerunFromTheFailedScripToolStripMenuItem,
			this.skipTheFailedScriptToolStripMenuItem,
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem,
			this.cancelExecutionToolStripMenuItem});
			this.contextMenuStripTree.Name = "contextMenuStripTree";
			this.contextMenuStripTree.Size = new System.Drawing.Size(344, 108);
			// 
			// rerunFromTheFailedScripToolStripMenuItem
			// 
			this.rerunFromTheFailedScripToolStripMenuItem.Image = global::PeltaVik.Combine.Properties.Resources.databaseReRun;
			this.rerunFromTheFailedScripToolStripMenuItem.Name = "rerunFromTheFailedScripToolStripMenuItem";
			this.rerunFromTheFailedScripToolStripMenuItem.Size = new System.Drawing.Size(343, 26);
			this.rerunFromTheFailedScripToolStripMenuItem.Text = "Re-run from the failed scrip";
			this.rerunFromTheFailedScripToolStripMenuItem.Click += new System.EventHandler(this.rerunFromTheFailedScripToolStripMenuItem_Click);
			// 
			// skipTheFailedScriptToolStripMenuItem
			// 
			this.skipTheFailedScriptToolStripMenuItem.Image = global::PeltaVik.Combine.Properties.Resources.databaseRun;
			this.skipTheFailedScriptToolStripMenuItem.Name = "skipTheFailedScriptToolStripMenuItem";
			this.skipTheFailedScriptToolStripMenuItem.Size = new System.Drawing.Size(343, 26);
			this.skipTheFailedScriptToolStripMenuItem.Text = "Skip the failed script";
			this.skipTheFailedScriptToolStripMenuItem.Click += new System.EventHandler(this.skipTheFailedScriptToolStripMenuItem_Click);
			// 
			// skipAllScriptsUpToTheNextSyncPointToolStripMenuItem
			// 
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Image = global::PeltaVik.Combine.Properties.Resources.databaseContinue;
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Name = "skipAllScriptsUpToTheNextSyncPointToolStripMenuItem";
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Size = new System.Drawing.Size(343, 26);
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Text = "Skip all scripts up to the next sync point";
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Click += new System.EventHandler(this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem_Click);
			// 
			// cancelExecutionToolStripMenuItem
			// 
			this.cancelExecutionToolStripMenuItem.Image = global::PeltaVik.Combine.Properties.Resources.databaseStop;
			this.cancelExecutionToolStripMenuItem.Name = "cancelExecutionToolStripMenuItem";
			this.cancelExecutionToolStripMenuItem.Size = new System.Drawing.Size(343, 26);
			this.cancelExecutionToolStripMenuItem.Text = "Cancel execution";
			this.cancelExecutionToolStripMenuItem.Click += new System.EventHandler(this.cancelExecutionToolStripMenuItem_Click);
			// 
			// ultraTree1
			// 
			this.ultraTree1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraTree1.HideSelection = false;
			this.ultraTree1.ImageList = this.imageList1;
			this.ultraTree1.Location = new System.Drawing.Point(0, 27);
			this.ultraTree1.Name = "ultraTree1";
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			this.ultraTree1.Override = _override1;
			this.ultraTree1.SettingsKey = "";
			this.ultraTree1.Size = new System.Drawing.Size(240, 294);
			this.ultraTree1.TabIndex = 1;
			this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
			this.ultraTree1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraTree1_MouseUp);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			// 
			// ultraLabel1
			// 
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
			this.ultraLabel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ultraLabel1.Location = new System.Drawing.Point(0, 0);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(240, 27);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Databases";
			this.ultraLabel1.WrapText = false;
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			appearance2.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.ultraLabel3.Appearance = appearance2;
			this.ultraLabel3.Location = new System.Drawing.Point(10, 12);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(1012, 56);
			this.ultraLabel3.TabIndex = 3;
			this.ultraLabel3.Text = resources.GetString("ultraLabel3.Text");
			this.ultraLabel3.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDIPlus;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(927, 408);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(90, 26);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			// 
			// continueButton
			// 
			this.continueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.continueButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.continueButton.Location = new System.Drawing.Point(831, 408);
			this.continueButton.Name = "continueButton";
			this.continueButton.Size = new System.Drawing.Size(90, 26);
			this.continueButton.TabIndex = 0;
			this.continueButton.Text = "Continue";
			// 
			// continueAllButton
			// 
			this.continueAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.continueAllButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.continueAllButton.Location = new System.Drawing.Point(727, 408);
			this.continueAllButton.Name = "continueAllButton";
			this.continueAllButton.Size = new System.Drawing.Size(98, 26);
			this.continueAllButton.TabIndex = 4;
			this.continueAllButton.Text = "Continue All";
			// 
			// editor
			// 
			this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editor.Location = new System.Drawing.Point(0, 36);
			this.editor.Name = "editor";
			this.editor.Size = new System.Drawing.Size(755, 162);
			this.editor.TabIndex = 5;
			// 
			// ultraLabel2
			// 
			appearance3.TextTrimming = Infragistics.Win.TextTrimming.Word;
			appearance3.TextVAlignAsString = "Middle";
			this.ultraLabel2.Appearance = appearance3;
			this.ultraLabel2.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.None;
			this.ultraLabel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.ultraLabel2.Location = new System.Drawing.Point(0, 0);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(755, 36);
			this.ultraLabel2.TabIndex = 4;
			this.ultraLabel2.Text = "     Errors reported from the selected Database:";
			this.ultraLabel2.WrapText = false;
			// 
			// ScriptExecutionErrorDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(1032, 448);
			this.Controls.Add(this.continueAllButton);
			this.Controls.Add(this.continueButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.ultraLabel3);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(2048, 2048);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(730, 440);
			this.Name = "ScriptExecutionErrorDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Verify Script Execution Errors";
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.radioButtonsPanel.ResumeLayout(false);
			this.radioButtonsPanel.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.contextMenuStripTree.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
