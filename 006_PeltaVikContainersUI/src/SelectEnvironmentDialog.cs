using System;
using System.Windows.Forms;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Containers.UI
{
	/// <summary>
	/// Dialog for choosing an Environment of the container stores, such as the one a package runs
	/// against. After OK, callers read SelectedEnvironment (null when nothing is checked).
	/// </summary>
	public class SelectEnvironmentDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Button cancelButton;
		private Button okButton;
		private ContainerTreeEx tree;
		private Label selectLabel;

		/// <summary>
		/// The checked Environment, or null when none is checked.
		/// </summary>
		public Environment SelectedEnvironment
		{
			get
			{
				// CheckableSingleSelect keeps at most one checked.
				ObjectBaseCollection objects = this.tree.CheckableItems;
				// An empty tree or a dialog closed with nothing checked gives null.
				if (objects == null || objects.Count == 0)
					return null;
				return objects[0] as Environment;
			}
		}

		/// <summary>
		/// Shows the Environments of every store of the ContainerSettings.
		/// </summary>
		public SelectEnvironmentDialog()
		{
			this.InitializeComponent();
			if (this.DesignMode)
				return;
			FormSettings.Instance.RestoreState(this, false);

			// Containers and what lies below them are left out, so the tree ends at the Environments.
			this.tree.SkipReload = true;
			this.tree.FilterTypes.Add(typeof(Container));
			this.tree.FilterTypes.Add(typeof(DynamicContainer));
			this.tree.FilterTypes.Add(typeof(MsSqlDatabaseInfo));
			this.tree.FilterTypes.Add(typeof(DynamicContainerReference));
			this.tree.FilterTypes.Add(typeof(DynamicContainerQuery));
			// Only Environment itself can be checked, not its subclasses.
			this.tree.CheckableAllowSubclassTypes = false;
			this.tree.CheckableSingleSelect = true;
			this.tree.CheckableType = typeof(Environment);
			// Every store is always listed, and no Environment is checked when the dialog opens.
			this.tree.StoreManager = ContainerSettings.Instance.StoreManager;
			// Reloading is switched back on only after the filters and the store manager are set,
			// so Reload builds the tree once.
			this.tree.SkipReload = false;
			this.tree.Reload();
			this.tree.ExpandAll();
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
			this.selectLabel.Text = "&Select an Environment:";
			// 
			// SelectEnvironmentDialog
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
			this.Name = "SelectEnvironmentDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Environment";
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
