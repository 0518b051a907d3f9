/*
 * Keeps the property grid and the toolbar and context-menu tools in step with the tree's current
 * selection. Each method reposts itself to the UI thread with BeginInvoke when asked to run
 * asynchronously or when called off that thread, and the reposted call runs with asynchronous set
 * to false. UpdatePropertyWindow passes the selected object or objects to the PropertyMgr
 * singleton. UpdateTools combines the capabilities of every selected node with AND, adds "create"
 * tools for a single selected folder based on its child type, and writes all the flags to
 * ToolManager inside a BeginUpdate/EndUpdate pair.
 */
#region using
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.Misc;
using log4net;
using PeltaVik.Containers;
using PeltaVik.Harvest.Engine;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.ServiceProcess.UI;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
#endregion

namespace PeltaVik.Combine
{
	public partial class ObjectBrowserControl : BaseUserControl
	{

		/// <summary>
		/// Gives PropertyMgr the selected objects. With exactly one node selected, it reads
		/// ActiveNode rather than the selected node. With several, it passes an array of each
		/// ObjectBaseTreeNodeEx node's non-null ObjectBase. In every other case it clears the
		/// selection to null.
		/// </summary>
		private void UpdatePropertyWindow(bool asynchronous)
		{
			// BeginInvoke needs a window handle, so a disposed control or one with no handle yet
			// returns without doing anything.
			if (IsDisposed || !IsHandleCreated) return;
			if ( asynchronous || this.InvokeRequired )
			{
				// Invoke UpdatePropertyWindow on the Forms thread.
				this.BeginInvoke( new UpdatePropertyWindowDelegate( UpdatePropertyWindow ), new object[] { false } );
				// This call stops here and the queued call does the work. Passing false means the
				// queued call, now on the UI thread, runs the body instead of posting itself
				// again.
				return;
			}

			// Stays true when nothing is selected, or when the single active node is not an
			// ObjectBaseTreeNodeEx. Example: zero selected nodes skip both branches, so
			// SelectedObject is set to null.
			bool setNull = true;

			// If there's at least one node selected, grab it.
			if ( 1 == ultraTree1.SelectedNodes.Count )
			{
				if ( ultraTree1.ActiveNode is ObjectBaseTreeNodeEx )
				{
					setNull = false;
					PropertyMgr.Instance.SelectedObject = ((ObjectBaseTreeNodeEx)ultraTree1.ActiveNode).ObjectBase;
				}
			}
			else if ( 1 < ultraTree1.SelectedNodes.Count )
			{
				// A multiple selection never falls back to null. If no node carries an ObjectBase,
				// the list stays empty and PropertyMgr receives a zero-length array.
				setNull = false;
				ArrayList list = new ArrayList();
				foreach ( UltraTreeNode baseNode in ultraTree1.SelectedNodes )
				{
					ObjectBaseTreeNodeEx treeNode;
					if ( null != ( treeNode = baseNode as ObjectBaseTreeNodeEx ) )
					{
						if ( null != treeNode.ObjectBase )
						{
							list.Add(treeNode.ObjectBase);
						}
					}
				}
				// Copies the ArrayList into an object[] because that is what SelectedObjects is
				// assigned here.
				object[] values = new object[list.Count];
				list.CopyTo(values);
				PropertyMgr.Instance.SelectedObjects = values;
			}
			if ( setNull )
			{
				PropertyMgr.Instance.SelectedObject = null;
			}
		}
		/// <summary>
		/// Works out whether each tool is visible and enabled from the tree selection, then applies
		/// the result. Capability flags start true and any selected node can clear them. Create and
		/// new-connection flags start false and are set only by a single selected node of a
		/// matching kind.
		/// </summary>
		private void UpdateTools(bool asynchronous)
		{
			if ( IsDisposed || !IsHandleCreated )
			{
				return;
			}
			if ( asynchronous || InvokeRequired )
			{
				// Invoke UpdateTools on the Forms thread.
				BeginInvoke( new UpdateToolsDelegate( UpdateTools ), new object[] { false } );
				return;
			}
			// since this is a user control, we have to call it explicitly
			base.UpdateTools();

			ToolManager tm = ToolManager.Instance;

			// Both managers are suspended for the many tool changes below. The finally block
			// always resumes them, so an exception cannot leave updates suspended.
			tm.BeginUpdate();
			toolbarsManager.BeginUpdate();
			try
			{
				// True when anything is selected. It only feeds the Select All tool.
				bool contextMenu = this.ultraTree1.SelectedNodes.Count>0;
				bool singleSelection = this.ultraTree1.SelectedNodes.Count==1;
				// each local node will set these
				bool verCreateAssembly = false;
				// At most one of these create flags becomes true, and only in the single-selection
				// branch below.
				bool verCreateCertificate = false;
				bool verCreateDatabase = false;
				bool verCreateDBTrigger = false;
				bool verCreateDefault = false;
				bool verCreateFunction = false;
				bool verCreateLinkedServer = false;
				bool verCreateLogin = false;
				bool verCreateRole = false;
				bool verCreateRule = false;
				bool verCreateStoredProcedure = false;
				bool verCreateSynonym = false;
				bool verCreateTable = false;
				bool verCreateUser = false;
				bool verCreateUserDefinedType = false;
				bool verCreateView = false;
				// These are set only when one registered-servers, server-list or group node is
				// selected.
				bool laNewConn = false;   // object browser new server
				bool laDefConn = false;   // new folder
				// each node will it's own setting, so require them all
				bool laConnect = true;    // object browser connect
				// Connect and Disconnect each have a separate visibility flag. A node that is not
				// a Server hides the tools, while a server's connection state only disables one of
				// them. With nothing selected the loop below never runs, so all of these flags
				// keep their true start values.
				bool laConnectVisible = true;
				bool laDisconnect = true; // object browser disconnect
				bool laDisconnectVisible = true;
				bool o_CanScriptCreate = true;
				bool o_CanScriptDrop = true;
				bool vScriptSelect = true;
				bool vScriptInsert = true;
				bool vScriptUpdate = true;
				bool vScriptDelete = true;
				bool vScriptExecute = true;
				// Read once here and ANDed into every "ToCurrentWindow" script tool below.
				bool activeScriptWindow = SqlScriptChildForm.IsActiveMdiChild();
				bool vNewConnection = true;
				bool vCut = true;
				bool vScript = true;
				bool vDelete = true;
				// The paste flag comes from CanPaste alone, and the selection loop never changes
				// it.
				bool vPaste = CanPaste();
				// Select All is enabled whenever at least one node is selected.
				bool vSelectAll = contextMenu;
				bool vRename = true;

				// service control
				bool verServicePause = true;
				bool verCreateAgentJob = true;
				bool verCreateFullTextSearch = true;

				// in this window's case, there may be many sources.  irregardless,
				// only allow an option when all nodes have this option, i.e AND, not OR.
				foreach ( UltraTreeNode node in ultraTree1.SelectedNodes )
				{
					// A node with no source clears every capability flag and breaks out of the
					// loop, so later nodes are not examined. The create flags, vPaste, vSelectAll
					// and vNewConnection are left as they are.
					SourceObjectBase source = ObjectBrowserTreeEx.GetSource(node);
					if ( null == source )
					{
						laConnect = false;
						laConnectVisible = false;
						laDisconnect = false;
						laDisconnectVisible = false;
						o_CanScriptCreate = false;
						o_CanScriptDrop = false;
						vScriptSelect = false;
						vScriptInsert = false;
						vScriptUpdate = false;
						vScriptDelete = false;
						vScriptExecute = false;
						vCut = false;
						vScript = false;
						vDelete = false;
						vRename = false;
						verServicePause = false;
						verCreateAgentJob = false;
						verCreateFullTextSearch = false;
						break;
					}
					// Each check can only turn a flag off, which gives AND across nodes. Example:
					// if one node can script SELECT and another cannot, vScriptSelect ends up
					// false.
					if ( !source.CanScriptSelect )
					{
						vScriptSelect = false;
					}
					if ( !source.CanScriptInsert )
					{
						vScriptInsert = false;
					}
					if ( !source.CanScriptUpdate )
					{
						vScriptUpdate = false;
					}
					if ( !source.CanScriptDelete )
					{
						vScriptDelete = false;
					}
					if ( !source.CanScriptExecute )
					{
						vScriptExecute = false;
					}
					if ( !source.CanScriptCreate )
					{
						o_CanScriptCreate = false;
					}
					if ( !source.CanScriptDrop )
					{
						o_CanScriptDrop = false;
					}
					// CanDelete controls both Cut and Delete.
					if ( !source.CanDelete )
					{
						vCut = false;
						vDelete = false;
					}
					if ( !source.CanRename )
					{
						vRename = false;
					}
					Server server;
					// Example: selecting a connected and a disconnected server leaves both tools
					// visible, but both disabled, because each server clears one of the two flags.
					if ( null == ( server = source as Server ) )
					{
						laConnect = false;
						laConnectVisible = false;
						laDisconnect = false;
						laDisconnectVisible = false;
					}
					else
					{
						if ( server.IsConnected )
						{
							laConnect = false;
						}
						else
						{
							laDisconnect = false;
						}
					}
					// A source that is neither a Server nor a CombineGroup loses service pause,
					// Cut and Copy (vScript drives editCopy), even if CanDelete allowed Cut. The
					// agent-job flag survives only for a JobServer, and the full-text flag only
					// for a FullTextSearch.
					if ( null == server && !( source is CombineGroup ) )
					{
						verServicePause = false;
						vCut = false;
						vScript = false;
						if ( !(source is JobServer ) )
						{
							verCreateAgentJob = false;
						}
						if ( !(source is FullTextSearch ) )
						{
							verCreateFullTextSearch = false;
						}
					}
				}

				// Only a single selection can turn on create or new-server tools. Any other count
				// turns off File New Connection.
				if ( singleSelection )
				{
					ObjectBaseTreeNodeEx n1;
					if ( null != ( n1 = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx ) )
					{
						SourceFolderBase sourceType;
						if ( null != ( sourceType = n1.ObjectBase as SourceFolderBase ) )
						{
							// The folder's ChildSourceType must equal the type exactly, so a
							// subclass does not match. The three function types share the single
							// createPopupFunction tool. A folder with any other child type turns
							// on no create tool.
							if ( typeof( SqlAssembly ) == sourceType.ChildSourceType )
							{
								verCreateAssembly = true;
							}
							else if ( typeof( Certificate ) == sourceType.ChildSourceType )
							{
								verCreateCertificate = true;
							}
							else if ( typeof( UserDatabase ) == sourceType.ChildSourceType )
							{
								verCreateDatabase = true;
							}
							else if ( typeof( DatabaseDdlTrigger ) == sourceType.ChildSourceType )
							{
								verCreateDBTrigger = true;
							}
							else if ( typeof( Default ) == sourceType.ChildSourceType )
							{
								verCreateDefault = true;
							}
							else if ( typeof( UserFunction ) == sourceType.ChildSourceType || typeof( ScalarValuedUserFunction ) == sourceType.ChildSourceType || typeof( TableValuedUserFunction ) == sourceType.ChildSourceType )
							{
								verCreateFunction = true;
							}
							else if ( typeof( LinkedServer ) == sourceType.ChildSourceType )
							{
								verCreateLinkedServer = true;
							}
							else if ( typeof( Login ) == sourceType.ChildSourceType )
							{
								verCreateLogin = true;
							}
							else if ( typeof( DatabaseRole ) == sourceType.ChildSourceType )
							{
								verCreateRole = true;
							}
							else if ( typeof( PeltaVik.ObjectBrowser.MsSql.Rule ) == sourceType.ChildSourceType )
							{
								verCreateRule = true;
							}
							else if ( typeof( UserStoredProcedure ) == sourceType.ChildSourceType )
							{
								verCreateStoredProcedure = true;
							}
							else if ( typeof( Synonym ) == sourceType.ChildSourceType )
							{
								verCreateSynonym = true;
							}
							else if ( typeof( UserTable ) == sourceType.ChildSourceType )
							{
								verCreateTable = true;
							}
							else if ( typeof( User ) == sourceType.ChildSourceType )
							{
								verCreateUser = true;
							}
							else if ( typeof( UserDefinedDataType ) == sourceType.ChildSourceType )
							{
								verCreateUserDefinedType = true;
							}
							else if ( typeof( UserView ) == sourceType.ChildSourceType )
							{
								verCreateView = true;
							}
						}
						else if ( n1.ObjectBase is RegisteredServersBase )
						{
							// Applies to RegisteredServersBase nodes other than the
							// RegisteredServers type itself.
							if ( !( n1.ObjectBase is RegisteredServers ) )
							{
								// New server and new folder are not offered while the children
								// are loading; before the load has started they are, and their
								// handlers load the children before they add.
								if ( !n1.ObjectBase.DynamicItemsLoading )
								{
									laNewConn = true;
									laDefConn = true;
								}
							}
							// File New Connection is hidden for any registered-servers node,
							// whatever its loading state.
							vNewConnection = false;
						}
						else if ( n1.ObjectBase is CombineServers )
						{
							// Unlike the branch above, these nodes need their children fully
							// loaded. Before loading starts, or while it runs, New Server and New
							// Folder stay off.
							if ( !n1.ObjectBase.DynamicItemsLoading && n1.ObjectBase.DynamicItemsLoaded )
							{
								laNewConn = true;
								laDefConn = true;
							}
							vNewConnection = false;
						}
						else if ( n1.ObjectBase is CombineGroup )
						{
							// A group always offers New Server and New Folder, with no load check.
							laNewConn = true;
							laDefConn = true;
							vNewConnection = false;
						}
						else if ( n1.ObjectBase is NetworkServers )
						{
							// A network-servers node only hides File New Connection, and offers no
							// create tools.
							vNewConnection = false;
						}
					}
				}
				else
				{
					// Reached with zero or several nodes selected.
					vNewConnection = false;
				}

				// Each create tool's visibility and enabled state come from the same flag, so
				// every non-matching create tool is hidden as well as disabled.
				tm.SetToolVisible("createAssembly",verCreateAssembly,toolbarsManager,false);
				tm.SetToolEnabled("createAssembly",verCreateAssembly,toolbarsManager,false);
				tm.SetToolVisible("createCertificate",verCreateCertificate,toolbarsManager,false);
				tm.SetToolEnabled("createCertificate",verCreateCertificate,toolbarsManager,false);
				tm.SetToolVisible("createPopupDatabase",verCreateDatabase,toolbarsManager,false);
				tm.SetToolEnabled("createPopupDatabase",verCreateDatabase,toolbarsManager,false);
				tm.SetToolVisible("createTriggerDBTrigger",verCreateDBTrigger,toolbarsManager,false);
				tm.SetToolEnabled("createTriggerDBTrigger",verCreateDBTrigger,toolbarsManager,false);
				tm.SetToolVisible("createDefaultUserDefinedDefault",verCreateDefault,toolbarsManager,false);
				tm.SetToolEnabled("createDefaultUserDefinedDefault",verCreateDefault,toolbarsManager,false);
				tm.SetToolVisible("createPopupFunction",verCreateFunction,toolbarsManager,false);
				tm.SetToolEnabled("createPopupFunction",verCreateFunction,toolbarsManager,false);
				tm.SetToolVisible("createLinkedServer",verCreateLinkedServer,toolbarsManager,false);
				tm.SetToolEnabled("createLinkedServer",verCreateLinkedServer,toolbarsManager,false);
				tm.SetToolVisible("createPopupLogin",verCreateLogin,toolbarsManager,false);
				tm.SetToolEnabled("createPopupLogin",verCreateLogin,toolbarsManager,false);
				tm.SetToolVisible("createRole",verCreateRole,toolbarsManager,false);
				tm.SetToolEnabled("createRole",verCreateRole,toolbarsManager,false);
				tm.SetToolVisible("createRule",verCreateRule,toolbarsManager,false);
				tm.SetToolEnabled("createRule",verCreateRule,toolbarsManager,false);
				tm.SetToolVisible("createCreateStoredProcedure",verCreateStoredProcedure,toolbarsManager,false);
				tm.SetToolEnabled("createCreateStoredProcedure",verCreateStoredProcedure,toolbarsManager,false);
				tm.SetToolVisible("createSynonym",verCreateSynonym,toolbarsManager,false);
				tm.SetToolEnabled("createSynonym",verCreateSynonym,toolbarsManager,false);
				tm.SetToolVisible("createPopupTable",verCreateTable,toolbarsManager,false);
				tm.SetToolEnabled("createPopupTable",verCreateTable,toolbarsManager,false);
				tm.SetToolVisible("createUser",verCreateUser,toolbarsManager,false);
				tm.SetToolEnabled("createUser",verCreateUser,toolbarsManager,false);
				tm.SetToolVisible("createTypeUserdefinedDataType",verCreateUserDefinedType,toolbarsManager,false);
				tm.SetToolEnabled("createTypeUserdefinedDataType",verCreateUserDefinedType,toolbarsManager,false);
				tm.SetToolVisible("createPopupView",verCreateView,toolbarsManager,false);
				tm.SetToolEnabled("createPopupView",verCreateView,toolbarsManager,false);

				// Connect and Disconnect take visibility and enabled state from separate flags.
				// New Server and New Folder share laNewConn and laDefConn for both.
				tm.SetToolVisible("objectBrowserConnect",laConnectVisible,toolbarsManager,false);
				tm.SetToolEnabled("objectBrowserConnect",laConnect,toolbarsManager,false);
				tm.SetToolVisible("objectBrowserDisconnect",laDisconnectVisible,toolbarsManager,false);
				tm.SetToolEnabled("objectBrowserDisconnect",laDisconnect,toolbarsManager,false);
				tm.SetToolVisible("objectBrowserNewServer",laNewConn,toolbarsManager,false);
				tm.SetToolEnabled("objectBrowserNewServer",laNewConn,toolbarsManager,false);
				tm.SetToolVisible("generalNewFolder",laDefConn,toolbarsManager,false);
				tm.SetToolEnabled("generalNewFolder",laDefConn,toolbarsManager,false);


				// The service popups stay in use when any of the three service flags survived. The
				// Pause popup is enabled only when pausing is allowed, and is hidden otherwise.
				if ( verServicePause | verCreateAgentJob | verCreateFullTextSearch )
				{
					if ( verServicePause )
					{
						tm.SetToolEnabled("objectBrowserPausePopup",true,toolbarsManager,false);
					}
					else
					{
						tm.SetToolVisible("objectBrowserPausePopup",false,toolbarsManager,false);
					}
					tm.SetToolEnabled("objectBrowserStartPopup",true,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStopPopup",true,toolbarsManager,false);
					// Pause, start and stop of the server follow verServicePause. The agent and
					// full-text start/stop tools follow their own flags.
					tm.SetToolEnabled("objectBrowserPauseSQLServer",verServicePause,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStartSQLServer",verServicePause,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStopSQLServer",verServicePause,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStartSQLServerAgent",verCreateAgentJob,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStopSQLServerAgent",verCreateAgentJob,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStartSQLServerFullTextSearch",verCreateFullTextSearch,toolbarsManager,false);
					tm.SetToolEnabled("objectBrowserStopSQLServerFullTextSearch",verCreateFullTextSearch,toolbarsManager,false);
				}
				else
				{
					// With no service action allowed, all three service popups are hidden.
					tm.SetToolVisible("objectBrowserPausePopup",false,toolbarsManager,false);
					tm.SetToolVisible("objectBrowserStartPopup",false,toolbarsManager,false);
					tm.SetToolVisible("objectBrowserStopPopup",false,toolbarsManager,false);
				}

				// The Script popup is shown and enabled when any one of the seven script actions
				// is allowed for every selected node.
				if ( o_CanScriptCreate | o_CanScriptDrop | vScriptSelect | vScriptInsert | vScriptUpdate | vScriptDelete | vScriptExecute )
				{
					tm.SetToolVisible("scriptPopup",true,toolbarsManager,false);
					tm.SetToolEnabled("scriptPopup",true,toolbarsManager,false);
				}
				else
				{
					tm.SetToolVisible("scriptPopup",false,toolbarsManager,false);
					tm.SetToolEnabled("scriptPopup",false,toolbarsManager,false);
				}

				// Each script action has six targets that share its flag. Only the current-window
				// target also needs an active script child form. Example: o_CanScriptCreate true
				// with no active script form enables five Create targets and disables
				// scriptCreateToCurrentWindow.
				tm.SetToolEnabled("scriptCreateToPopup",o_CanScriptCreate,toolbarsManager,false);
				tm.SetToolEnabled("scriptCreateToNewConnection",o_CanScriptCreate,toolbarsManager,false);
				tm.SetToolEnabled("scriptCreateToNewWindow",o_CanScriptCreate,toolbarsManager,false);
				tm.SetToolEnabled("scriptCreateToCurrentWindow",o_CanScriptCreate & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptCreateToClipboard",o_CanScriptCreate,toolbarsManager,false);
				tm.SetToolEnabled("scriptCreateToFile",o_CanScriptCreate,toolbarsManager,false);
				tm.SetToolEnabled("scriptDropToPopup",o_CanScriptDrop,toolbarsManager,false);
				tm.SetToolEnabled("scriptDropToNewConnection",o_CanScriptDrop,toolbarsManager,false);
				tm.SetToolEnabled("scriptDropToNewWindow",o_CanScriptDrop,toolbarsManager,false);
				tm.SetToolEnabled("scriptDropToCurrentWindow",o_CanScriptDrop & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptDropToClipboard",o_CanScriptDrop,toolbarsManager,false);
				tm.SetToolEnabled("scriptDropToFile",o_CanScriptDrop,toolbarsManager,false);
				tm.SetToolEnabled("scriptSelectToPopup",vScriptSelect,toolbarsManager,false);
				tm.SetToolEnabled("scriptSelectToNewConnection",vScriptSelect,toolbarsManager,false);
				tm.SetToolEnabled("scriptSelectToNewWindow",vScriptSelect,toolbarsManager,false);
				tm.SetToolEnabled("scriptSelectToCurrentWindow",vScriptSelect & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptSelectToClipboard",vScriptSelect,toolbarsManager,false);
				tm.SetToolEnabled("scriptSelectToFile",vScriptSelect,toolbarsManager,false);
				tm.SetToolEnabled("scriptInsertToPopup",vScriptInsert,toolbarsManager,false);
				tm.SetToolEnabled("scriptInsertToNewConnection",vScriptInsert,toolbarsManager,false);
				tm.SetToolEnabled("scriptInsertToNewWindow",vScriptInsert,toolbarsManager,false);
				tm.SetToolEnabled("scriptInsertToCurrentWindow",vScriptInsert & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptInsertToClipboard",vScriptInsert,toolbarsManager,false);
				tm.SetToolEnabled("scriptInsertToFile",vScriptInsert,toolbarsManager,false);
				tm.SetToolEnabled("scriptUpdateToPopup",vScriptUpdate,toolbarsManager,false);
				tm.SetToolEnabled("scriptUpdateToNewConnection",vScriptUpdate,toolbarsManager,false);
				tm.SetToolEnabled("scriptUpdateToNewWindow",vScriptUpdate,toolbarsManager,false);
				tm.SetToolEnabled("scriptUpdateToCurrentWindow",vScriptUpdate & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptUpdateToClipboard",vScriptUpdate,toolbarsManager,false);
				tm.SetToolEnabled("scriptUpdateToFile",vScriptUpdate,toolbarsManager,false);
				tm.SetToolEnabled("scriptDeleteToPopup",vScriptDelete,toolbarsManager,false);
				tm.SetToolEnabled("scriptDeleteToNewConnection",vScriptDelete,toolbarsManager,false);
				tm.SetToolEnabled("scriptDeleteToNewWindow",vScriptDelete,toolbarsManager,false);
				tm.SetToolEnabled("scriptDeleteToCurrentWindow",vScriptDelete & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptDeleteToClipboard",vScriptDelete,toolbarsManager,false);
				tm.SetToolEnabled("scriptDeleteToFile",vScriptDelete,toolbarsManager,false);
				tm.SetToolEnabled("scriptExecuteToPopup",vScriptExecute,toolbarsManager,false);
				tm.SetToolEnabled("scriptExecuteToNewConnection",vScriptExecute,toolbarsManager,false);
				tm.SetToolEnabled("scriptExecuteToNewWindow",vScriptExecute,toolbarsManager,false);
				tm.SetToolEnabled("scriptExecuteToCurrentWindow",vScriptExecute & activeScriptWindow,toolbarsManager,false);
				tm.SetToolEnabled("scriptExecuteToClipboard",vScriptExecute,toolbarsManager,false);
				tm.SetToolEnabled("scriptExecuteToFile",vScriptExecute,toolbarsManager,false);

				// Visible and enabled only for a single selection that none of the
				// registered-servers, CombineServers, group or network-servers branches cleared.
				tm.SetToolVisible("fileNewConnection",vNewConnection,toolbarsManager,false);
				tm.SetToolEnabled("fileNewConnection",vNewConnection,toolbarsManager,false);

				// The Edit popup is always enabled, through the overload that takes no toolbars
				// manager.
				tm.SetToolEnabled("editPopup",true);

				// Copy follows vScript, which is cleared for nodes with no source and for sources
				// that are neither a Server nor a CombineGroup.
				tm.SetToolEnabled("editCopy",vScript,toolbarsManager);
				tm.SetToolEnabled("editCut",vCut,toolbarsManager);
				tm.SetToolEnabled("editDelete",vDelete,toolbarsManager);
				tm.SetToolEnabled("editPaste",vPaste,toolbarsManager);
				tm.SetToolEnabled("editSelectAll",vSelectAll);
				tm.SetToolEnabled("editRename",vRename,toolbarsManager);
				// The Properties window tool is enabled whatever the selection.
				tm.SetToolEnabled("viewPropertiesWindow",true,toolbarsManager);
			}
			finally
			{
				// The managers resume in the reverse order of their BeginUpdate calls.
				toolbarsManager.EndUpdate();
				tm.EndUpdate();
			}
		}
	}
}
