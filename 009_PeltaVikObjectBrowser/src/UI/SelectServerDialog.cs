using System;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.UI.FormExs;

namespace PeltaVik.ObjectBrowser.UI
{
    /// <summary>
    /// Dialog for choosing one server among the object browser's servers (the user's own, the
    /// registered and the network servers). After OK, callers read Server and take a copy of its
    /// ConnectionProperties.
    /// </summary>
    public class SelectServerDialog : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private System.ComponentModel.IContainer components;
        private Button cancelButton;
        private Button okButton;
        private ObjectBrowserTreeEx tree;
        private Label selectLabel;

        public SelectServerDialog()
        {
            this.InitializeComponent();
            // In the designer, no saved state is restored and no server list is read.
            if (this.DesignMode)
                return;
            FormSettings.Instance.RestoreState(this, false);

            // Servers are the only checkable nodes and show no children, so choosing one never
            // connects to it.
            this.tree.SkipReload = true;
            this.tree.CheckableType = typeof(Server);
            this.tree.CheckableSingleSelect = true;
            this.tree.CheckableAllowCheckableItemsToHaveDescendents = false;
            this.tree.InvisibleTypes.Add(typeof(RootObjectBase));

            // The tree lists only branches that hold servers, so the saved, registered and (when
            // shown) network servers are loaded before it is filled. A list that cannot be read
            // is left empty.
            RootObjectBase root = new RootObjectBase();
            foreach (ObjectBase item in root.Items)
            {
                try
                {
                    item.LoadDynamicItems();
                }
                catch (Exception exception)
                {
                    // The error is logged and the loop goes on to the next list.
                    Lawg.Error(Log, exception);
                }
            }
            // SkipReload stays set while RootItem is assigned, so the tree is filled once, by the
            // Reload below, after every list has been loaded.
            this.tree.RootItem = root;
            this.tree.SkipReload = false;
            this.tree.Reload();
        }

        /// <summary>
        /// The checked Server, or null when none is checked.
        /// </summary>
        public Server Server
        {
            get
            {
                ObjectBaseCollection objects = this.tree.CheckableItems;
                if (objects == null || objects.Count == 0)
                    return null;
                // Single select leaves at most one checked item. An item that is not a Server
                // yields null rather than throwing.
                return objects[0] as Server;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Saves the state restored in the constructor, with the same flag.
            if (!this.DesignMode)
                FormSettings.Instance.SaveState(this, false);
            base.OnClosing(e);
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
            this.components = new System.ComponentModel.Container();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.tree = new PeltaVik.ObjectBrowser.UI.ObjectBrowserTreeEx();
            this.selectLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.SuspendLayout();
            //
            // cancelButton
            //
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(263, 310);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "&Cancel";
            //
            // okButton
            //
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(182, 310);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "&OK";
            //
            // tree
            //
            this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tree.Location = new System.Drawing.Point(12, 38);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(326, 266);
            this.tree.TabIndex = 1;
            //
            // selectLabel
            //
            this.selectLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectLabel.Location = new System.Drawing.Point(12, 12);
            this.selectLabel.Name = "selectLabel";
            this.selectLabel.Size = new System.Drawing.Size(326, 20);
            this.selectLabel.TabIndex = 0;
            this.selectLabel.Text = "&Select a Server:";
            //
            // SelectServerDialog
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(350, 345);
            this.Controls.Add(this.selectLabel);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(358, 379);
            this.Name = "SelectServerDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Server";
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
