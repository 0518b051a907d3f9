using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Packages;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Tools > Options: a page for each settings object shown in the options (Settings.Items with
	/// ShowInOptions), by its display name. A settings object with editor pages of its own shows
	/// them under its node; the others show in a property grid. The pages edit copies; OK copies
	/// them back and saves them, Cancel drops them.
	/// </summary>
	public class OptionsDialog : Form
	{
		private readonly Dictionary<Settings, Settings> copies = new Dictionary<Settings, Settings>();
		private TreeView pagesTree;
		private Panel pagePanel;
		private Button okButton;
		private Button cancelButton;

		/// <summary>
		/// Opens at the page named <paramref name="defaultOptionNode"/> (a settings object's
		/// display name or one of its pages), or at the first page.
		/// </summary>
		public OptionsDialog(string defaultOptionNode)
		{
			InitializeComponent();

			List<Settings> settingsList = new List<Settings>();
			foreach (Settings settings in Settings.Items)
			{
				// Settings.Items may list one object more than once. Skipping repeats keeps
				// copies.Add from throwing on a duplicate key.
				if (settings.ShowInOptions && !settingsList.Contains(settings))
				{
					settingsList.Add(settings);
				}
			}
			// This gives the tree its order by display name, under the current culture.
			settingsList.Sort(delegate(Settings a, Settings b) { return string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCulture); });

			TreeNode selectedNode = null;
			foreach (Settings settings in settingsList)
			{
				// The pages edit this clone. The original is only touched when OK copies the clone
				// back.
				Settings copy = (Settings)settings.Clone();
				copies.Add(settings, copy);

				TreeNode node = new TreeNode(settings.DisplayName);
				Control[] editors = CreateEditors(copy);
				// A single page hangs on the settings node itself. With several pages, the node
				// shows the first one and every page also gets a child node of its own.
				if (1 == editors.Length)
				{
					node.Tag = editors[0];
				}
				else
				{
					node.Tag = editors[0];
					for (int i = 0; i < editors.Length; i++)
					{
						TreeNode pageNode = new TreeNode(editors[i].Text);
						pageNode.Tag = editors[i];
						node.Nodes.Add(pageNode);
						// The match ignores case and the first match wins. A settings object's
						// pages are tested before its own node, so a page title can win over the
						// same display name coming later in the sort.
						if (null == selectedNode && string.Equals(pageNode.Text, defaultOptionNode, StringComparison.OrdinalIgnoreCase))
						{
							selectedNode = pageNode;
						}
					}
				}
				pagesTree.Nodes.Add(node);
				if (null == selectedNode && string.Equals(node.Text, defaultOptionNode, StringComparison.OrdinalIgnoreCase))
				{
					selectedNode = node;
				}
			}
			pagesTree.ExpandAll();

			// With no match, or no name given, the dialog opens at the first settings node.
			if (null == selectedNode && 0 != pagesTree.Nodes.Count)
			{
				selectedNode = pagesTree.Nodes[0];
			}
			// The tree is empty when no settings object is shown in the options; nothing is
			// selected then.
			if (null != selectedNode)
			{
				pagesTree.SelectedNode = selectedNode;
				// ShowPage is also called directly. Showing the same page twice only clears the
				// panel and adds the page again.
				ShowPage(selectedNode);
			}
		}

		/// <summary>
		/// The editor pages of <paramref name="settings"/>, each titled in its Text.
		/// </summary>
		private static Control[] CreateEditors(Settings settings)
		{
			List<Control> editors = new List<Control>();
			// Only the first matching type test applies, so a type that passes two tests gets the
			// pages of the earlier one.
			if (settings is GeneralSettings)
			{
				editors.Add(Page(new GeneralSettingsWindowControl(), settings.DisplayName));
			}
			else if (settings is FileAssociationSettings)
			{
				editors.Add(Page(new FileAssociationSettingsControl(), settings.DisplayName));
			}
			else if (settings is ContainerSettings)
			{
				editors.Add(Page(new ContainerSettingsEnvironmentsControl(), "Environments"));
				editors.Add(Page(new ContainerSettingsEnvironmentVariablesControl(), "Environment Variables"));
				editors.Add(Page(new ContainerSettingsRepositoryControl(), "Repository"));
			}
			else if (settings is PackageSettings)
			{
				editors.Add(Page(new PackageSettingsAutoSaveControl(), "Auto Save"));
				editors.Add(Page(new PackageSettingsChangeHistoryControl(), "Change History"));
			}
			else if (settings is SourceControlSettings)
			{
				editors.Add(Page(new SourceControlSettingsPluginSelectionControl(), "Plug-in Selection"));
				editors.Add(Page(new SourceControlSettingsEnvironmentControl(), "Environment"));
				editors.Add(Page(new SourceControlSettingsFolderMappingControl(), "Folder Mapping"));
			}

			// With no page of its own, the copy is shown in a property grid, and the grid's Text
			// serves as its page title.
			if (0 == editors.Count)
			{
				PropertyGrid grid = new PropertyGrid();
				grid.ToolbarVisible = false;
				grid.SelectedObject = settings;
				grid.Text = settings.DisplayName;
				editors.Add(grid);
			}
			else
			{
				// Every page class listed above must implement ISettingsEditor, or this cast
				// throws.
				foreach (Control editor in editors)
				{
					((ISettingsEditor)editor).Settings = settings;
				}
			}

			foreach (Control editor in editors)
			{
				// The page fills pagePanel, which is anchored on all sides, so it resizes with the
				// dialog.
				editor.Dock = DockStyle.Fill;
			}
			return editors.ToArray();
		}

		private static Control Page(Control editor, string title)
		{
			editor.Text = title;
			return editor;
		}

		private void ShowPage(TreeNode node)
		{
			Control page = node.Tag as Control;
			if (null == page)
			{
				return;
			}
			pagePanel.SuspendLayout();
			// Clear removes the page without disposing it. The page lives on in its node's Tag, so
			// its edits survive switching to another page and back.
			pagePanel.Controls.Clear();
			pagePanel.Controls.Add(page);
			pagePanel.ResumeLayout();
		}

		private void pagesTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ShowPage(e.Node);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Every shown settings object is copied back and saved, changed or not. If CopyFrom or
			// Save throws, the pairs after it are not written and the dialog stays open.
			foreach (KeyValuePair<Settings, Settings> pair in copies)
			{
				pair.Key.CopyFrom(pair.Value);
				pair.Key.Save();
			}
			// okButton has no DialogResult of its own, so the dialog only closes here, after every
			// save has returned.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			pagesTree = new TreeView();
			pagePanel = new Panel();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			pagesTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			pagesTree.HideSelection = false;
			pagesTree.Location = new Point(12, 12);
			pagesTree.Name = "pagesTree";
			pagesTree.Size = new Size(180, 400);
			pagesTree.AfterSelect += new TreeViewEventHandler(pagesTree_AfterSelect);

			pagePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pagePanel.Location = new Point(200, 12);
			pagePanel.Name = "pagePanel";
			pagePanel.Size = new Size(480, 400);

			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Location = new Point(524, 422);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.Text = "OK";
			okButton.Click += new EventHandler(okButton_Click);

			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(605, 422);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.Text = "Cancel";

			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(692, 457);
			Controls.AddRange(new Control[] { pagesTree, pagePanel, okButton, cancelButton });
			MinimizeBox = false;
			Name = "OptionsDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Options";
			ResumeLayout(false);
		}
	}
}
