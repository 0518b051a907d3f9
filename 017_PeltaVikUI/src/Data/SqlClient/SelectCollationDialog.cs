/*
 * Lets the user either keep the database's default collation or pick a specific one.
 * PopulateControls loads the collation categories once and fills both a flat list and a grouped
 * tree, giving each collation the same GUID key in both views so either view can find its
 * counterpart. The two selection handlers mirror each other and use ignoreSelectEvents so that
 * syncing one view does not bounce back through the other. The chosen name is kept in
 * selectedText.Tag, which is what Collation returns. Column widths are restored on construction
 * and saved on closing through FormSettings.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;
using PeltaVik.Data.SqlClient;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.Properties;

namespace PeltaVik.UI.Data.SqlClient {
	public partial class SelectCollationDialog : Form, IPersistFormState {
		/// <summary>
		/// Lets SelectCollation be re-posted to the UI thread through BeginInvoke with the same
		/// arguments.
		/// </summary>
		private delegate void SelectCollationDelegate(bool asynchronous, string collation);

		/// <summary>
		/// True while one view's selection handler is changing the other view, so the selection
		/// event this raises returns at once instead of recursing.
		/// </summary>
		private bool ignoreSelectEvents;
		/// <summary>
		/// Set in PopulateControls from the tree's "folder" and "collation" appearances; the Add
		/// methods skip it when null.
		/// </summary>
		private AppearanceBase treeCollationAppearance;
		private AppearanceBase treeFolderAppearance;

		/// <summary>
		/// An empty string means the default collation. Otherwise this returns the bare collation
		/// name from selectedText.Tag, not the longer "name - path" shown in the text box.
		/// </summary>
		public string Collation {
			get {
				if (!this.useCustomRadio.Checked) {
					return String.Empty;
				}

				string tag = this.selectedText.Tag as string;

				if (tag == null) {
					return String.Empty;
				}

				return tag;
			}
			set {
				if (String.IsNullOrEmpty(value)) {
					this.useDefaultRadio.Checked = true;
					this.useCustomRadio.Checked = false;
					this.selectedText.Text = String.Empty;
				} else {
					this.useDefaultRadio.Checked = false;
					this.useCustomRadio.Checked = true;

					// Synchronous so the list selection, and through its handler the text box and
					// tree, are updated before the setter returns.
					this.SelectCollation(false, value);
				}
			}
		}

		public SelectCollationDialog()
			: this(String.Empty) {
		}

		/// <summary>
		/// PopulateControls must run before Collation is assigned, because SelectCollation only
		/// searches existing list items.
		/// </summary>
		public SelectCollationDialog(string collation) {
			this.InitializeComponent();

			if (this.DesignMode) {
				return;
			}

			FormSettings.Instance.RestoreState(this, false);

			this.PopulateControls();
			this.UpdateControls();

			this.Collation = collation;
		}

		/// <summary>
		/// Each width is read separately. An empty value is skipped, and a bad or failing value is
		/// swallowed so that only that column keeps its designer width (200 or 300).
		/// </summary>
		public void RestoreFormState(FormState state) {
			string value;

			try {
				value = state.GetValue("ListView_Name_Width");

				if (value.Length > 0) {
					int width = Convert.ToInt32(value);
					this.collListView.MainColumn.Width = width;
				}
			} catch (Exception) {
			}

			try {
				value = state.GetValue("ListView_Description_Width");

				if (value.Length > 0) {
					int width = Convert.ToInt32(value);
					this.collListView.SubItemColumns[0].Width = width;
				}
			} catch (Exception) {
			}
		}

		public void SaveFormState(FormState state) {
			state.AddValue("ListView_Name_Width", this.collListView.MainColumn.Width.ToString());
			state.AddValue("ListView_Description_Width", this.collListView.SubItemColumns[0].Width.ToString());
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			if (!this.DesignMode) {
				FormSettings.Instance.SaveState(this, true);
			}

			base.OnClosing(e);
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			if (this.DesignMode) {
				return;
			}

			// The selection is queued again after load, so it runs once the load handling has
			// returned.
			string collation = this.Collation;

			if (collation.Length > 0) {
				this.SelectCollation(true, collation);
			}
		}

		/// <summary>
		/// Builds the tree recursively and passes down a comma-joined path; for example, "Latin1"
		/// with child "General" gives "Latin1, General". A folder node's Tag is null, and both
		/// selection handlers use that to ignore it.
		/// </summary>
		private void AddCategory(UltraTreeNode parentNode, SqlCollationCategory category, string description) {
			TreeNodesCollection nodes = this.collTree.Nodes;

			if (parentNode != null) {
				nodes = parentNode.Nodes;
			}

			UltraTreeNode node = new UltraTreeNode();

			if (this.treeFolderAppearance != null) {
				node.Override.NodeAppearance = this.treeFolderAppearance;
			}

			node.Text = category.Name;
			node.Tag = null;

			nodes.Add(node);

			if (description.Length == 0) {
				description = category.Name;
			} else {
				description += ", " + category.Name;
			}

			foreach (SqlCollationCategory childCategory in category.Categories) {
				this.AddCategory(node, childCategory, description);
			}

			foreach (SqlCollation childCollation in category.Items) {
				this.AddCollation(node, childCollation, description);
			}
		}

		private void AddCollation(UltraTreeNode parentNode, SqlCollation collation, string description) {
			TreeNodesCollection nodes = this.collTree.Nodes;

			if (parentNode != null) {
				nodes = parentNode.Nodes;
			}

			// The same key goes on the tree node and the list item, and each handler uses it to
			// find the matching entry in the other view.
			string key = Guid.NewGuid().ToString();
			// For example, collation "X" under "Latin1, General" gets the tag "X - Latin1,
			// General"; the list's Description column shows only the path.
			string tag = collation.Name + " - " + description;

			UltraTreeNode node = new UltraTreeNode(key);

			if (this.treeCollationAppearance != null) {
				node.Override.NodeAppearance = this.treeCollationAppearance;
			}

			node.Text = collation.Name;
			node.Tag = tag;

			nodes.Add(node);

			UltraListViewSubItem[] subitems = new UltraListViewSubItem[1];

			subitems[0] = new UltraListViewSubItem();
			subitems[0].Value = description;

			UltraListViewItem newItem = new UltraListViewItem(collation.Name, subitems);

			newItem.Key = key;
			newItem.Tag = tag;

			this.collListView.Items.Add(newItem);
		}

		private void collListView_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e) {
			if (this.ignoreSelectEvents) {
				return;
			}

			this.ignoreSelectEvents = true;

			try {
				// Clearing the text first means that an empty selection, or one without a tag,
				// disables OK in custom mode through UpdateControls.
				this.selectedText.Text = String.Empty;

				if (this.collListView.SelectedItems.Count > 0) {
					UltraListViewItem item = this.collListView.SelectedItems[0];
					string tag = item.Tag as string;

					if (tag != null) {
						this.selectedText.Text = tag;
						this.selectedText.Tag = item.Text;

						this.collTree.BeginUpdate();

						try {
							this.collTree.SelectedNodes.Clear();

							UltraTreeNode node = this.collTree.GetNodeByKey(item.Key);

							if (node != null) {
								// Collapsing first leaves only the selected node's branch open
								// once BringIntoView expands to it.
								this.collTree.CollapseAll();

								this.collTree.ActiveNode = node;
								node.Selected = true;
								node.BringIntoView();
							}
						} finally {
							this.collTree.EndUpdate();
						}
					}
				}
			} finally {
				this.ignoreSelectEvents = false;
			}

			this.UpdateControls();
		}

		private void collTree_AfterSelect(object sender, SelectEventArgs e) {
			if (this.ignoreSelectEvents) {
				return;
			}

			this.ignoreSelectEvents = true;

			try {
				// Selecting a folder node leaves the text empty, so OK stays disabled until a
				// collation is chosen.
				this.selectedText.Text = String.Empty;

				if (this.collTree.SelectedNodes.Count > 0) {
					UltraTreeNode node = this.collTree.SelectedNodes[0];
					string tag = node.Tag as string;

					if (tag != null) {
						this.selectedText.Text = tag;
						this.selectedText.Tag = node.Text;

						this.collListView.BeginUpdate();

						try {
							this.collListView.SelectedItems.Clear();

							if (this.collListView.Items.Exists(node.Key)) {
								UltraListViewItem item = this.collListView.Items[node.Key];

								item.Activate();
								item.BringIntoView();

								this.collListView.SelectedItems.Add(item);
							}
						} finally {
							this.collListView.EndUpdate();
						}
					}
				}
			} finally {
				this.ignoreSelectEvents = false;
			}

			this.UpdateControls();
		}

		private void PopulateControls() {

			this.collListView.BeginUpdate();
			this.collTree.BeginUpdate();

			try {
				this.treeFolderAppearance = this.collTree.Appearances["folder"];
				this.treeCollationAppearance = this.collTree.Appearances["collation"];

                this.collListView.Items.Clear();
                this.collTree.Nodes.Clear();

                SqlCollations sqlCollations = SqlCollations.Load();

                foreach (SqlCollationCategory category in sqlCollations.Categories)
                {
                    this.AddCategory(null, category, string.Empty);
                }
			}
			finally {
				this.collTree.EndUpdate();
				this.collListView.EndUpdate();
			}
		}

		/// <summary>
		/// Queued calls may arrive after the form has closed, hence the IsDisposed check. An
		/// asynchronous call posts itself back with asynchronous set to false and returns. The
		/// search takes the first case-insensitive name match; if nothing matches, the current
		/// selection is left unchanged.
		/// </summary>
		private void SelectCollation(bool asynchronous, string collation) {
			if (this.IsDisposed) {
				return;
			}

			if (asynchronous || this.InvokeRequired) {
				this.BeginInvoke(new SelectCollationDelegate(this.SelectCollation), new object[] { false, collation });
				return;
			}

			foreach (UltraListViewItem item in this.collListView.Items) {
				if (String.Compare(collation, item.Text, StringComparison.OrdinalIgnoreCase) == 0) {
					this.collListView.SelectedItems.Clear();

					item.Activate();
					item.BringIntoView();

					this.collListView.SelectedItems.Add(item);
					break;
				}
			}
		}

		/// <summary>
		/// In default mode OK is always enabled and the picker is disabled. In custom mode OK needs
		/// a chosen collation in the text box.
		/// </summary>
		private void UpdateControls() {
			if (this.useDefaultRadio.Checked) {
				this.okButton.Enabled = true;
				this.customGroup.Enabled = false;
			} else {
				this.okButton.Enabled = this.selectedText.Text.Length > 0;
				this.customGroup.Enabled = true;
			}
		}

		/// <summary>
		/// Both radio handlers only re-evaluate the enabled state, because the radios are the
		/// single input that switches modes.
		/// </summary>
		private void useCustomRadio_CheckedChanged(object sender, EventArgs e) {
			this.UpdateControls();
		}

		void useDefaultRadio_CheckedChanged(object sender, EventArgs e) {
			this.UpdateControls();
		}
	}
}
