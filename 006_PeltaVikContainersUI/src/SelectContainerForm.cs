using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
	/// <summary>
	/// Dialog for choosing the Container that a Dynamic Container Reference or a package points
	/// at. After OK, callers read SelectedContainer (null when nothing is checked).
	/// </summary>
	public class SelectContainerForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Button cancelButton;
		private Button okButton;
		private ContainerTreeEx tree;
		private Label selectLabel;

		/// <summary>
		/// The checked Container, or null when none is checked.
		/// </summary>
		public Container SelectedContainer
		{
			get
			{
				// CheckableSingleSelect keeps at most one checked.
				ObjectBaseCollection objects = this.tree.CheckableItems;
				if (objects == null || objects.Count == 0)
					return null;
				return objects[0] as Container;
			}
		}

		/// <summary>
		/// Shows the Containers of the given Environment, or of every store when it is null.
		/// </summary>
		/// <param name="container">The Container checked when the dialog opens, or null.</param>
		/// <param name="allowDynamicContainers">Whether Dynamic Containers are listed and may be chosen.</param>
		/// <param name="environment">The Environment whose Containers are listed, or null.</param>
		public SelectContainerForm(Container container, bool allowDynamicContainers, Environment environment)
		{
			this.InitializeComponent();
			if (this.DesignMode)
				return;
			FormSettings.Instance.RestoreState(this, false);

			// The types are set before the tree is filled, so it is built once with them.
			this.tree.SkipReload = true;
			this.tree.FilterTypes.Add(typeof(MsSqlDatabaseInfo));
			this.tree.FilterTypes.Add(typeof(DynamicContainerReference));
			this.tree.FilterTypes.Add(typeof(DynamicContainerQuery));
			if (!allowDynamicContainers)
				this.tree.FilterTypes.Add(typeof(DynamicContainer));
			this.tree.CheckableAllowSubclassTypes = allowDynamicContainers;
			this.tree.CheckableSingleSelect = true;
			this.tree.CheckableType = typeof(Container);
			if (null != environment)
			{
				this.tree.UseStoreManager = false;
				this.tree.RootItem = environment;
			}
			else
			{
				this.tree.StoreManager = ContainerSettings.Instance.StoreManager;
			}
			this.tree.SkipReload = false;
			this.tree.Reload();
			this.tree.ExpandAll();

			if (null != container)
			{
				UltraTreeNode node = this.tree.GetNodeByKey(container.Key.ToString());
				if (null != node && this.tree.IsCheckableNode(node))
				{
					node.CheckedState = CheckState.Checked;
					node.BringIntoView();
				}
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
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
			this.tree = new PeltaVik.Containers.UI.ContainerTreeEx();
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
			this.selectLabel.Text = "&Select a Container:";
			// 
			// SelectContainerForm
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
			this.Name = "SelectContainerForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Container";
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
