/*
 * Lets the user pick one Environment from a container tree and choose whether to copy all of its
 * variables or only the missing ones. Callers read CopyType and Variables once the dialog closes.
 * Form state is restored in the constructor and saved in OnClosing through FormSettings, except in
 * the designer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
	public class CopyEnvironmentVariablesDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Button cancelButton;
        private Button okButton;
        private ContainerTreeEx tree;
        private Label ultraLabel1;
        private GroupBox optionsGroupBox;
        private RadioButton copyAllRadio;
        private RadioButton copyMissingRadio;

        /// <summary>
        /// The value comes from the radio pair. copyMissingRadio starts checked, so a dialog the
        /// user never touches reports Missing.
        /// </summary>
        public CopyType CopyType
        {
            get
            {
                if (this.copyAllRadio.Checked)
                    return CopyType.All;
                return CopyType.Missing;
            }
        }

        public EnvironmentVariableCollection Variables
        {
            get
            {
                ObjectBaseCollection objects = this.tree.CheckableItems;
                // Returns null when nothing is checked or when the first checked item is not an
                // Environment. Checking is single-select, so only index 0 is read.
                if (objects == null || objects.Count == 0)
                    return null;
                Environment environment = objects[0] as Environment;
                if (environment == null)
                    return null;
                return environment.Variables;
            }
        }

        public CopyEnvironmentVariablesDialog()
        {
            this.InitializeComponent();
            // In the designer, stop once the controls are built so that no settings or store are
            // touched.
            if (this.DesignMode)
                return;
            FormSettings.Instance.RestoreState(this, false);
            this.tree.StoreManager = ContainerSettings.Instance.StoreManager;
            // Single-select together with CheckableType limits checking to one Environment node,
            // which is the case Variables relies on.
            this.tree.CheckableSingleSelect = true;
            this.tree.CheckableType = typeof(Environment);
            this.tree.ExpandAll();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!this.DesignMode)
                FormSettings.Instance.SaveState(this, false);
            base.OnClosing(e);
        }

        private void tree_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks on the checkbox, the expander or the pre-node area keep their own behaviour.
            // Only clicks elsewhere on a node check it.
            if (this.tree.IsMouseOverCheckBox() || this.tree.IsMouseOverExpansionIndicator() || this.tree.IsMouseOverPreNodeArea())
                return;
            UltraTreeNode node = this.tree.GetNodeFromPoint(e.Location);
            // Only tri-state checkbox nodes that are not yet checked get checked, so a click on
            // the label never unchecks a node.
            if (node == null || NodeStyle.CheckBoxTriState != node.Override.NodeStyle || CheckState.Checked == node.CheckedState)
                return;
            node.CheckedState = CheckState.Checked;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyEnvironmentVariablesDialog));
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            ContainerTreeExSortComparer containerTreeExSortComparer1 = new ContainerTreeExSortComparer();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.tree = new PeltaVik.Containers.UI.ContainerTreeEx();
            this.ultraLabel1 = new System.Windows.Forms.Label();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.copyAllRadio = new System.Windows.Forms.RadioButton();
            this.copyMissingRadio = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.optionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(263, 310);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(182, 310);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "&OK";
            // 
            // tree
            // 
            this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tree.ImageSetName = "ContainerTreeEx";
            this.tree.Location = new System.Drawing.Point(12, 38);
            this.tree.Name = "tree";
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = containerTreeExSortComparer1;
            this.tree.Override = override1;
            this.tree.SettingsKey = "";
            this.tree.Size = new System.Drawing.Size(326, 206);
            this.tree.SkipReload = false;
            this.tree.TabIndex = 1;
            this.tree.TopNodeKey = "";
            this.tree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tree_MouseClick);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(326, 20);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "&Select an Environment to copy Variables from:";
            // 
            // optionsGroupBox
            // 
            this.optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optionsGroupBox.Controls.Add(this.copyAllRadio);
            this.optionsGroupBox.Controls.Add(this.copyMissingRadio);
            this.optionsGroupBox.Location = new System.Drawing.Point(12, 250);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.Size = new System.Drawing.Size(326, 54);
            this.optionsGroupBox.TabIndex = 2;
            this.optionsGroupBox.TabStop = false;
            // 
            // copyAllRadio
            // 
            this.copyAllRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.copyAllRadio.AutoEllipsis = true;
            this.copyAllRadio.Location = new System.Drawing.Point(6, 30);
            this.copyAllRadio.Name = "copyAllRadio";
            this.copyAllRadio.Size = new System.Drawing.Size(314, 17);
            this.copyAllRadio.TabIndex = 1;
            this.copyAllRadio.Text = "&Copy all Variables and overwrite any existing values";
            this.copyAllRadio.UseVisualStyleBackColor = true;
            // 
            // copyMissingRadio
            // 
            this.copyMissingRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.copyMissingRadio.AutoEllipsis = true;
            this.copyMissingRadio.Checked = true;
            this.copyMissingRadio.Location = new System.Drawing.Point(6, 5);
            this.copyMissingRadio.Name = "copyMissingRadio";
            this.copyMissingRadio.Size = new System.Drawing.Size(314, 24);
            this.copyMissingRadio.TabIndex = 0;
            this.copyMissingRadio.TabStop = true;
            this.copyMissingRadio.Text = "O&nly copy Variables that do not already exist";
            this.copyMissingRadio.UseVisualStyleBackColor = true;
            // 
            // CopyEnvironmentVariablesDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(350, 345);
            this.Controls.Add(this.optionsGroupBox);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(661, 699);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(358, 379);
            this.Name = "CopyEnvironmentVariablesDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Copy Environment Variables";
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.optionsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
