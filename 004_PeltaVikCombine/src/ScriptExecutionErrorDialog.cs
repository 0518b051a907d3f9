/*
 * Shows failed scripts grouped by server in a tree and records the resolution action the user
 * picks, through radio buttons or the tree's context menu, on each FailedScript. The constructor
 * builds the tree with PopulateTree: an "All servers" root, one child per distinct DataSource, and
 * a leaf per failed script. Selecting a node puts the script's messages in the editor and relabels
 * the choices. The checked choice is derived from the actions of every script beneath the node,
 * and picking a choice writes it to every script beneath the selected node. In save-results mode
 * the choices are hidden and only the dialog buttons decide the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using ErrorRecoveryType = PeltaVik.Harvest.Engine.ErrorRecoveryType;

using PeltaVik.Combine.Properties;

using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraTreeExs;

namespace PeltaVik.Combine
{
	#region ScriptExecutionErrorDialog

	/// <summary>
	/// Dialog that lists the failed scripts by server and database and lets the user choose how execution resumes.
	/// </summary>
	public partial class ScriptExecutionErrorDialog : Form
	{
		#region Members

		/// <summary>
		/// Failed scripts shown in the tree. When null, the tree holds a single "All databases"
		/// node that carries errorMsg instead.
		/// </summary>
		private List<FailedScript> items = null;
		/// <summary>
		/// When true the dialog reports Save Results failures: the choice panel is hidden, node
		/// text has no action suffix, and every script node uses the same image.
		/// </summary>
		private bool isSaveResults;
		/// <summary>
		/// Node the radio buttons and menu items apply to. It is set on each single selection and
		/// reset to null whenever the tree is rebuilt.
		/// </summary>
		private UltraTreeNode selectedNode = null;
		/// <summary>
		/// Text shown in the editor when the "All databases" placeholder node is selected.
		/// </summary>
		private string errorMsg = "";

		#endregion Members
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ScriptExecutionErrorDialog class.
		/// </summary>
		public ScriptExecutionErrorDialog(List<FailedScript> items, bool isSaveResults, string errorMsg, string header)
		{
			this.InitializeComponent();
			// Runtime setup is skipped in the designer, where only the designer-built layout is
			// needed.
			if (false == this.DesignMode)
			{
				FormSettings.Instance.RestoreState(this, false);
				this.isSaveResults = isSaveResults;

				// The editor only displays messages, so the document is read-only and the
				// indicator margin and split views are turned off.
				this.editor.EditManager = new UI.Editor.MessageResultEditManager();
				this.editor.SyntaxEditor.Document.ReadOnly = true;
				this.editor.SyntaxEditor.IndicatorMarginVisible = false;
				this.editor.SyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;

				// Sort settings are put in place before PopulateTree adds any nodes.
				this.ultraTree1.Override.Sort = SortType.Ascending;
				this.ultraTree1.Override.SortComparer = new UltraTreeSortAlphabeticallyComparer();
				this.items = items;
				this.errorMsg = errorMsg;
				if (isSaveResults)
				{
					this.Text = header;
					this.ultraLabel3.Text = "The Databases listed below reported errors when saving the results. Execution is paused. Please press " +
							"'Continue All' if you would like to continue the execution of this Package and try saving into all of the Save Results databases. " +
							"Please press 'Continue' if you would like to continue the execution of this Package and skip the failed Save Results databases. " +
							"Otherwise, select Cancel to stop execution.";
					this.ultraTree1.ContextMenu = new ContextMenu(); // disable context menu
				}
				// Save-results mode offers Continue All in place of the per-node choices.
				this.continueAllButton.Visible = isSaveResults;
				
				this.radioButtonsPanel.Visible = !isSaveResults;
				
				this.PopulateTree();
				// The Enter key follows the engine's configured error recovery. Cancel maps to the
				// cancel button. Continue maps to Continue All in save-results mode and to
				// Continue otherwise. Verify or any other value maps to Continue.
				switch (ExecutionEngineSettings.Instance.CancelExecution)
				{
					case ErrorRecoveryType.Cancel:
						this.AcceptButton = this.cancelButton;
						break;
					case ErrorRecoveryType.Continue:
						this.AcceptButton = this.isSaveResults ? this.continueAllButton : this.continueButton;
						break;
					case ErrorRecoveryType.Verify:
					default:
						this.AcceptButton = this.continueButton;
						break;
				}
			}	
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the failed scripts with their resolution actions.
		/// </summary>
		public List<FailedScript> Items
		{
			// This is the same list passed to the constructor. The dialog changes each script's
			// ResolutionAction in place.
			get { return this.items; }
		}
		#endregion Properties

		#region Methods
		#region Overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			if (false == this.DesignMode)
			{
				// Form state is saved on every close, whichever button closed the dialog.
				FormSettings.Instance.SaveState(this, true);
			}
			base.OnClosing(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			panel2.Size = new Size(panel2.Size.Width + 1, panel2.Size.Height);
			panel2.Update();
		}

		#endregion Overrides

		/// <summary>
		/// Node tags drive ultraTree1_AfterSelect: the root is tagged "AllServers", servers are
		/// tagged "Server", and leaves carry their FailedScript. Example: scripts on servers A, A
		/// and B give a root with A holding two leaves and B holding one.
		/// </summary>
		void PopulateTree()
		{
			this.ultraTree1.Nodes.Clear();
			this.selectedNode = null;

			// GUID keys keep the root and leaves from colliding with server nodes, which are keyed
			// by server name for GetNodeByKey.
			UltraTreeNode node = new UltraTreeNode(Guid.NewGuid().ToString(), "All servers");
			node.Override.NodeAppearance.Image = 0;
			this.ultraTree1.Nodes.Add(node);
			node.Tag = "AllServers";

			if (null != items)
			{
				foreach (FailedScript fs in this.items)
				{
					string serverName = fs.DatabaseInfo.DataSource;
					// Server nodes are keyed by DataSource, so scripts on the same server share
					// one node.
					UltraTreeNode n1 = this.ultraTree1.GetNodeByKey(serverName);
					if (null == n1)
					{
						n1 = new UltraTreeNode(serverName, serverName);
						n1.Override.NodeAppearance.Image = 1;
						n1.Tag = "Server";
						node.Nodes.Add(n1);
					}
					UltraTreeNode n = new UltraTreeNode(Guid.NewGuid().ToString());
					n.Tag = fs;
					this.SetScriptNodeTextAndImage(n, fs);
					n1.Nodes.Add(n);
				}
			}
			else
			{
				// This node's string tag is neither "AllServers" nor "Server", so selecting it
				// shows errorMsg with all choices disabled.
				UltraTreeNode n1 = new UltraTreeNode(Guid.NewGuid().ToString(), "All databases");
				n1.Override.NodeAppearance.Image = 1;
				n1.Tag = errorMsg;
				node.Nodes.Add(n1);
			}

			this.ultraTree1.ExpandAll();
			// Selecting the root first makes the initial choices cover all servers.
			this.ultraTree1.ActiveNode = node;
			this.ultraTree1.ActiveNode.Selected = true;
		}

		private void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
		{
			// Cleared first so that a selection of zero or several nodes leaves the editor blank.
			this.editor.DocumentText = string.Empty;
			if (1 == e.NewSelections.Count)
			{
				UltraTreeNode n = e.NewSelections[0];
				if (null != n)
				{
					this.selectedNode = n;
					if (n.Tag is FailedScript)
					{
						FailedScript fs = n.Tag as FailedScript;
						StringBuilder sb = new StringBuilder();
						if (!this.isSaveResults)
						{
							// The script path header appears only outside save-results mode.
							sb.Append("Script: '").Append(fs.ScriptPath).AppendLine("'").AppendLine();
						}
						foreach (PeltaVik.Data.DataMessageEx message in fs.DataSet.Messages)
						{
							sb.AppendLine(message.ToString());
						}
						this.SetButtonNamesAndState(true, sb.ToString(), 
							"Re-run from the failed script on the selected Database",
							"Skip the failed script on the selected Database",
							"Skip all scripts up to the next sync point on the selected Database",
							"Cancel execution on the selected Database");
					}
					else if (n.Tag is string)
					{
						string msg = n.Tag as string;
						// String tags tell the root and server nodes apart from the errorMsg node.
						// Any other string is shown as text.
						if ("AllServers" == msg)
						{
							this.SetButtonNamesAndState(true, "",
							"Re-run from the failed script on all failed servers",
							"Skip the failed script on all failed servers",
							"Continue execution on all failed servers from the last sync point",
							"Cancel execution on all failed servers");
						}
						else if ("Server" == msg)
						{
							this.SetButtonNamesAndState(true, "",
							"Re-run from the failed script on the selected server",
							"Skip the failed script on the selected server",
							"Continue execution on the selected server from the last sync point",
							"Cancel execution on the selected server");
						}
						else
						{
							this.SetButtonNamesAndState(false, msg,
							"Re-run from the failed script",
							"Skip the failed script",
							"Continue execution from the last sync point",
							"Cancel execution");
						}

					}

					// The checked choice reflects the combined action of every script under the
					// node.
					this.SetRadioButtons(CalculateResolutionAction(n));
				}
			}
		}

		/// <summary>
		/// Keeps the radio buttons and the context menu items in step. Both get the same enabled
		/// flag, and the labels are taken in re-run, skip, continue, cancel order.
		/// </summary>
		void SetButtonNamesAndState(bool enabled, string textEditor, 
			string textReRun, string textSkip, string textContinue, string textCancel)
		{
			this.editor.DocumentText = textEditor;
			this.radioButtonReRun.Enabled = enabled;
			this.radioButtonSkip.Enabled = enabled;
			this.radioButtonContinue.Enabled = enabled;
			this.radioButtonCancel.Enabled = enabled;
			this.rerunFromTheFailedScripToolStripMenuItem.Enabled = enabled;
			this.skipTheFailedScriptToolStripMenuItem.Enabled = enabled;
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Enabled = enabled;
			this.cancelExecutionToolStripMenuItem.Enabled = enabled;
			this.radioButtonReRun.Text = textReRun;
			this.radioButtonSkip.Text = textSkip;
			this.radioButtonContinue.Text = textContinue;
			this.radioButtonCancel.Text = textCancel;
			this.rerunFromTheFailedScripToolStripMenuItem.Text = textReRun;
			this.skipTheFailedScriptToolStripMenuItem.Text = textSkip;
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Text = textContinue;
			this.cancelExecutionToolStripMenuItem.Text = textCancel;
		}

		/// <summary>
		/// Menu checks are always cleared. A mixed (undefined) aggregate leaves every option
		/// unchecked. An unset aggregate, as for a node with no scripts beneath it, shows
		/// FailedScript.GetDefaultResolutionAction.
		/// </summary>
		void SetRadioButtons(ResolutionActionHolder result)
		{
			this.rerunFromTheFailedScripToolStripMenuItem.Checked = false;
			this.skipTheFailedScriptToolStripMenuItem.Checked = false;
			this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Checked = false;
			this.cancelExecutionToolStripMenuItem.Checked = false;

			if (result.isSet && result.isUndefined)
			{
				this.radioButtonReRun.Checked = false;
				this.radioButtonSkip.Checked = false;
				this.radioButtonContinue.Checked = false;
				this.radioButtonCancel.Checked = false;
				return;
			}
			ResolutionAction action = result.isSet ? result.value : FailedScript.GetDefaultResolutionAction();
			// A radio button whose Checked value changes raises its CheckedChanged handler, which
			// writes the action to selectedNode's scripts. These already hold that action, or
			// there are none.
			switch (action)
			{
				case ResolutionAction.ReRunRetryScript:
					this.radioButtonReRun.Checked = true;
					this.rerunFromTheFailedScripToolStripMenuItem.Checked = true;
					break;
				case ResolutionAction.ReRunSkipScript:
					this.radioButtonSkip.Checked = true;
					this.skipTheFailedScriptToolStripMenuItem.Checked = true;
					break;
				case ResolutionAction.Continue:
					this.radioButtonContinue.Checked = true;
					this.skipAllScriptsUpToTheNextSyncPointToolStripMenuItem.Checked = true;
					break;
				case ResolutionAction.CancelDatabase:
					this.radioButtonCancel.Checked = true;
					this.cancelExecutionToolStripMenuItem.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Merges one node's aggregate into the running result. Once any part is undefined, the
		/// result stays undefined. Two different set values also become undefined, so
		/// ReRunRetryScript plus ReRunSkipScript gives undefined.
		/// </summary>
		ResolutionActionHolder CheckSetResolutionAction(ResolutionActionHolder result, ResolutionActionHolder another)
		{
			// if result not set, return another no matter what state it is in
			if (!result.isSet)
				return another;
			// if another is undefined, return that
			if (another.isUndefined)
				return another;
			// if result is undefined, return that
			if (result.isUndefined)
				return result;
			// if another is not set, return result
			if (!another.isSet)
				return result;
			// if they are different, return undefined value
			if (result.value != another.value)
				return new ResolutionActionHolder(true);
			// both are set, return the same
			return result;
		}

		/// <summary>
		/// Folds the node's own script action with the aggregates of all its children, depth first.
		/// Example: two scripts set to Continue give a set Continue. If one is CancelDatabase
		/// instead, the result is undefined. A node with no scripts beneath it gives an unset
		/// holder.
		/// </summary>
		ResolutionActionHolder CalculateResolutionAction(UltraTreeNode node)
		{
			ResolutionActionHolder result = new ResolutionActionHolder();
			if (node.Tag is FailedScript)
			{
				result = CheckSetResolutionAction(result, 
					new ResolutionActionHolder((node.Tag as FailedScript).ResolutionAction));
			}
			foreach (UltraTreeNode n in node.Nodes)
			{
				result = CheckSetResolutionAction(result, CalculateResolutionAction(n));
			}
			return result;
		}
		#endregion Methods

		/// <summary>
		/// Each radio handler acts only when its button becomes checked, because unchecking the
		/// previous button also raises CheckedChanged.
		/// </summary>
		private void radioButtonReRun_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonReRun.Checked)
			{
				SetResolutionActionForNode(this.selectedNode, ResolutionAction.ReRunRetryScript);
			}
		}

		private void radioButtonSkip_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonSkip.Checked)
			{
				SetResolutionActionForNode(this.selectedNode, ResolutionAction.ReRunSkipScript);
			}
		}

		private void radioButtonContinue_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonContinue.Checked)
			{
				SetResolutionActionForNode(this.selectedNode, ResolutionAction.Continue);
			}
		}

		private void radioButtonCancel_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonCancel.Checked)
			{
				SetResolutionActionForNode(this.selectedNode, ResolutionAction.CancelDatabase);
			}
		}

		/// <summary>
		/// Menu items apply their action directly, since a click carries no checked state to
		/// filter.
		/// </summary>
		private void rerunFromTheFailedScripToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetResolutionActionForNode(this.selectedNode, ResolutionAction.ReRunRetryScript);
		}

		private void skipTheFailedScriptToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetResolutionActionForNode(this.selectedNode, ResolutionAction.ReRunSkipScript);
		}

		private void skipAllScriptsUpToTheNextSyncPointToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetResolutionActionForNode(this.selectedNode, ResolutionAction.Continue);
		}

		private void cancelExecutionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SetResolutionActionForNode(this.selectedNode, ResolutionAction.CancelDatabase);
		}

		/// <summary>
		/// Holds one of three states: unset (default constructor), a set action, or set but
		/// undefined for mixed actions. As constructed here, isUndefined is only true together with
		/// isSet.
		/// </summary>
		class ResolutionActionHolder
		{
			public ResolutionAction value;
			public bool isSet;
			public bool isUndefined;
			public ResolutionActionHolder()
			{
			}
			public ResolutionActionHolder(ResolutionAction value)
			{
				this.isSet = true;
				this.value = value;
			}
			public ResolutionActionHolder(bool undef)
			{
				this.isSet = true;
				this.isUndefined = undef;
			}
		}

		/// <summary>
		/// Writes the action to the node's script, if it has one, then recurses into every child.
		/// Choosing on the root or a server node therefore updates every script beneath it.
		/// </summary>
		private void SetResolutionActionForNode(UltraTreeNode node, ResolutionAction action)
		{
			if (node.Tag is FailedScript)
			{
				FailedScript fs = node.Tag as FailedScript;
				fs.ResolutionAction = action;
				SetScriptNodeTextAndImage(node, fs);
				// Shows the action just written. If this changes a radio button, that button's
				// handler applies the same action again from selectedNode.
				SetRadioButtons(CalculateResolutionAction(node));
			}
			foreach (UltraTreeNode n in node.Nodes)
			{
				SetResolutionActionForNode(n, action);
			}
		}

		private void SetScriptNodeTextAndImage(UltraTreeNode node, FailedScript fs)
		{
			StringBuilder sb = new StringBuilder(fs.DatabaseInfo.DatabaseName);
			if (!isSaveResults)
				sb.Append(" -- [").Append(fs.ResolutionAction.GetDescription()).Append("]");
			node.Text = sb.ToString();
			// Every script uses image 2 in save-results mode. Otherwise the image is the action's
			// integer value plus 4, so an action whose value is 0 uses image 4.
			node.Override.NodeAppearance.Image = this.isSaveResults ? 2 : ((int)fs.ResolutionAction) + 4;
		}

		private void ultraTree1_MouseUp(object sender, MouseEventArgs e)
		{
			#region Right mouse button => Select the ultraTreeNode if the mouse was inside this ultraTreeNode

			// A right-click moves the selection, and with it selectedNode, to the node under the
			// pointer before a menu action applies.
			if (e.Button == MouseButtons.Right)
			{
				Point p = new Point(e.X, e.Y);
				ultraTree1.PointToClient(p);

				UltraTreeNode node = ultraTree1.GetNodeFromPoint(p);
				if (null != node)
				{
					if (node.Bounds.Contains(p))
					{
						ultraTree1.ActiveNode = node;
						ultraTree1.ActiveNode.Selected = true;
					}
				}
			}

			#endregion Right mouse button => Select the ultraTreeNode if the mouse was inside this ultraTreeNode
		}
	}

	#endregion ScriptExecutionErrorDialog
}
