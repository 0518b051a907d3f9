/*
 * Turns object browser tree actions into effects: it builds SQL scripts for the selected objects
 * and sends them to a new script window, the active window, the clipboard or a file. It checks
 * whether server data on the clipboard can be pasted onto the selection. It controls Windows
 * services for the selected servers, groups, agent and full-text nodes by starting a separate
 * elevated process. Tree, toolbar, settings and service events feed into UpdateTools and
 * UpdatePropertyWindow. Before the mini toolbar shows, its service buttons are disabled, then
 * re-enabled from a per-machine permission cache or by a background check, and
 * miniToolbarSynchronizer makes checks from an earlier showing discard their results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using log4net;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.ServiceProcess;
using PeltaVik.ServiceProcess.UI;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;
using ServerClipboardData = PeltaVik.ObjectBrowser.UI.ServerClipboardData;
using PeltaVik.ObjectBrowser.MsSql;



namespace PeltaVik.Combine
{
	public partial class ObjectBrowserControl : BaseUserControl
	{
		/// <summary>
		/// Logger named after the declaring type and shared by every instance; it is handed to Lawg
		/// when errors are reported.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Chooses which ultraTree1 Script* method GenerateScript calls.
		/// </summary>
		private enum ScriptType 
		{
			Create,
			Delete,
			Drop,
			Execute,
			Insert,
			Select,
			Update,
			}
		/// <summary>
		/// Destination of a generated script; File is also what GenerateScript does for any value
		/// its switch does not list.
		/// </summary>
		private enum ScriptOutputType 
		{
			NewConnection,
			NewFile,
			CurrentWindow,
			Clipboard,
			File
			}
		/// <summary>
		/// Read by GetServiceClients: SqlServer targets the server itself, SqlServerAgent its
		/// JobServerServiceClient, and SqlServerFullTextSearch its FullTextSearchServiceClient.
		/// </summary>
		private enum WindowsServiceType
			{
			SqlServer,
			SqlServerAgent,
			SqlServerFullTextSearch
			}
		/// <summary>
		/// ServiceControl passes operation.ToString() to the service process, so renaming a member
		/// changes the command text that is sent.
		/// </summary>
		private enum WindowsServiceOperation
		{
			Start,
			Stop,
			Pause,
			Restart,
			}


		private delegate void UpdatePropertyWindowDelegate(bool asynchronous);
		private delegate void UpdateToolsDelegate(bool asynchronous);
		/// <summary>
		/// Used with Control.Invoke so that the background permission check updates toolbar buttons
		/// on the UI thread.
		/// </summary>
		private delegate void UpdateServerControlsDelegate(UltraToolbarsManagerEx toolbarManager, bool showServiceControls);
		/// <summary>
		/// Signature of CheckMachines, which lets it be started on a worker thread with
		/// BeginInvoke.
		/// </summary>
		private delegate bool CheckMachineDelegate(IList<string> machines, int version);

		/// <summary>
		/// Generation counter. BeforeMiniToolbarShown increments it, and each background check
		/// carries the value it started with. If the toolbar shows twice, the first check holds 1
		/// while the counter is 2, so that check stops and drops its result.
		/// </summary>
		private int miniToolbarSynchronizer = 0;

		
		
		private void GenerateScript(ScriptType scriptType, ScriptOutputType output)
		{
			// Generate script.
			string script = string.Empty;
			
			// A ScriptType value not listed here leaves script empty, which the empty-script check
			// below handles.
			switch (scriptType)
			{
				case ScriptType.Create: 
					script = this.ultraTree1.ScriptCreate();
					break;
				
				case ScriptType.Delete: 
					script = this.ultraTree1.ScriptDelete();
					break;
				
				case ScriptType.Drop:
					script = this.ultraTree1.ScriptDrop();
					break;

				case ScriptType.Execute: 
					script = this.ultraTree1.ScriptExecute();
					break;

				case ScriptType.Insert:
					script = this.ultraTree1.ScriptInsert();
					break;
				
				case ScriptType.Select:
					script = this.ultraTree1.ScriptSelect();
					break;
				
				case ScriptType.Update:
					script = this.ultraTree1.ScriptUpdate();
					break;
			
			}
			
			// Check for empty script. 
			if (script.Length == 0)
			{
				// An empty script stops the method here, so no window, file or clipboard change
				// happens.
				MessageBox.Show(this, "Could not generate a script for the selected action and database object(s).", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			// Write output.
			switch (output)
			{
				case ScriptOutputType.NewConnection:

					// Prefers the database of the first selected tree object and otherwise falls
					// back to the active MDI child's database, so the new window connects to the
					// same target.
					var databaseInfo = this.ultraTree1.GetFirstDatabaseInfo() ?? SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();

					var form = SqlScriptChildForm.Create(script);
					// Routes saving of the new script window through the main form's handler.
					form.saveDocumentDelegate = Combine.MainForm.Instance.OnSaveChildScriptFormDoc;
					form.SelectEditorControl(true);
					if (null != databaseInfo)
					{
						form.Connect(databaseInfo, true);
					}
					else
					{
						// With no known database, the form is asked to obtain a connection itself.
						form.OnQueryConnect(null);
					}
					break;

				case ScriptOutputType.NewFile:
					// Same as NewConnection but without any connection attempt.
					var form2 = SqlScriptChildForm.Create(script);
					form2.saveDocumentDelegate = Combine.MainForm.Instance.OnSaveChildScriptFormDoc;
					form2.SelectEditorControl(true);
					break;

				case ScriptOutputType.CurrentWindow:
					SqlScriptChildForm.InsertTextIntoActiveMdiChild(script, true);
					break;
				
				case ScriptOutputType.Clipboard:
					// Passing true keeps the text on the clipboard after the application exits.
					Clipboard.SetDataObject(script, true);
					break;

				case ScriptOutputType.File:
				// File and any unlisted output value both show the save dialog.
				default:
					EncodingSaveFileDialogEx dlg = new EncodingSaveFileDialogEx();
					dlg.AddExtension = true;
					dlg.CheckPathExists = true;
					dlg.DefaultExt = "sql";
					dlg.DereferenceLinks = true;
					dlg.FileName = string.Empty;
					dlg.Filter = "SQL Files (*.sql)|*.sql|All Files (*.*)|*.*";
					dlg.FilterIndex = 1;
					dlg.OverwritePrompt = true;
					// With RestoreDirectory false, the folder the user chose stays the current
					// directory.
					dlg.RestoreDirectory = false;
					dlg.ValidateNames = true;
					
					// Cancelling the dialog writes nothing and shows no message.
					if (DialogResult.OK == dlg.ShowDialog(this))
					{
						// Write SQL.
						try
						{
							// Writes with the encoding the user picked in the dialog.
							EncodedFile.WriteText(dlg.FileName, dlg.Encoding, script);
						}
						catch (Exception e)
						{
							// A failed write is logged and reported, not rethrown, so the caller
							// continues normally.
							Lawg.Error(Log, e);
							MessageBox.Show(this, string.Format("Unable to save script to file: {0}", dlg.FileName), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					break;

			}

		}


		/// <summary>
		/// Determines whether the Paste function will respond to the clipboard text.
		/// </summary>
		private bool CanPaste()
		{
			// Verify that one node is selected.
			if (this.ultraTree1.SelectedNodes.Count != 1)
			{
				// Paste only targets a single selected node.
				return false;
			}
			
			// Verify that selected node corresponds to a database object.
			SourceObjectBase source = ObjectBrowserTreeEx.GetSource(this.ultraTree1.SelectedNodes[0]);
			if (null == source)
			{
				// Nodes with no source object, such as plain folders, cannot take a paste.
				return false;
			}
			
			// Verify source object is correct type.
			if (source is CombineServers || source is CombineGroup)
			{
				// Verify that clipboard holds server data.
				if (ClipboardEx.LoadFromClipboard(typeof(ServerClipboardData))?.Data is ServerClipboardData)
				{
					// Only servers and groups accept a paste, and only when the clipboard holds
					// ServerClipboardData; the ?. covers a null result from the load.
					return true;
				}
			}
			
			return false;
		}


		private void HandleCreateMenu(ToolBase tool)
		{
			// The first selected database is passed as the target, and the main form decides how
			// the create command uses it.
			MsSqlDatabaseInfo currentTarget = this.ultraTree1.GetFirstDatabaseInfo();
			Combine.MainForm.Instance.HandleCreateMenu(tool, currentTarget);
		}


		private void ObjectBrowser_SettingsChanged(object sender, EventArgs e)
		{
			RootObjectBase root = this.ultraTree1.RootItem as RootObjectBase;
			if (null != root)
			{
				// The model root reloads before the tree, so the tree rebuilds from fresh data.
				root.Reload();
				this.ultraTree1.Reload();
			}
		}


		private void Server_GlobalIsConnectedChanged(object sender, EventArgs e)
		{
			this.UpdateTools(true);
		}
		
		
		private void Server_PasswordNeeded(object sender, PasswordNeededEventArgs e)
		{
			// Request password.
			ConnectDialog dlg = new ConnectDialog(e.ConnectionProperties);
			// OK replaces the connection properties with the ones entered; any other result
			// cancels the operation that asked for the password.
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				e.ConnectionProperties = dlg.ConnectionProperties;
			}
			else
			{
				// Cancel operation.
				e.Cancel = true;
			}
		}
		
		
		/// <summary>
		/// The services a service command on objectBase controls: the server's own service, its
		/// agent or its full-text service; the agent of a JobServer node; the full-text service of
		/// a FullTextSearch node; and those of every server inside a group.
		/// </summary>
		private static List<IServiceClientInfo> GetServiceClients(ObjectBase objectBase, WindowsServiceType serviceType)
		{
			List<IServiceClientInfo> serviceClients = new List<IServiceClientInfo>();
			Server server = objectBase as Server;
			if (null != server)
			{
				// The SqlServer service is the server object itself.
				IServiceClientInfo serviceClient = server;
				if (WindowsServiceType.SqlServerAgent == serviceType)
				{
					serviceClient = server.JobServerServiceClient;
				}
				else if (WindowsServiceType.SqlServerFullTextSearch == serviceType)
				{
					serviceClient = server.FullTextSearchServiceClient;
				}
				// A server that has no agent or full-text client adds nothing.
				if (null != serviceClient)
				{
					serviceClients.Add(serviceClient);
				}
			}
			else if ((objectBase is JobServer && WindowsServiceType.SqlServerAgent == serviceType)
				|| (objectBase is FullTextSearch && WindowsServiceType.SqlServerFullTextSearch == serviceType))
			{
				// JobServer and FullTextSearch nodes match only their own service type; any other
				// pairing yields an empty list.
				serviceClients.Add((IServiceClientInfo)objectBase);
			}
			else if (objectBase is CombineGroup)
			{
				foreach (ObjectBase item in objectBase.Items)
				{
					// Recursing into group items also flattens nested groups into one list.
					serviceClients.AddRange(GetServiceClients(item, serviceType));
				}
			}
			return serviceClients;
		}

		private void ServiceControl(WindowsServiceType serviceType, WindowsServiceOperation operation)
		{
			// Commits any rename in progress before acting on the selection.
			this.ultraTree1.EndLabelEdit();
			
			List<IServiceClientInfo> serviceClients = new List<IServiceClientInfo>();
			
			// Iterate selected nodes.
			foreach (UltraTreeNode node in this.ultraTree1.SelectedNodes)
			{
				ObjectBaseTreeNodeEx objectBaseTreeNodeEx = node as ObjectBaseTreeNodeEx;
				if (null != objectBaseTreeNodeEx)
				{
					// Verify object source is not null.
					ObjectBase objectBase = objectBaseTreeNodeEx.ObjectBase;
					if (null != objectBase)
					{
						serviceClients.AddRange(GetServiceClients(objectBase, serviceType));
					}
				}
			}
			
			// Check number of clients.
			if (serviceClients.Count == 0)
			{
				// If no selected node maps to a service client, no process is started.
				return;
			}
			
			// Not sure whether or not the Admin exe and this assembly must be in the same directory.
			Process process = new Process();
			process.StartInfo.FileName = PeltaVik.ServiceProcess.UI.Program.FileName;
			// The executable is looked up in this assembly's folder.
			process.StartInfo.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// The operation name and all collected clients travel as command-line arguments.
			process.StartInfo.Arguments = ArgsDecoder.Encode(operation.ToString(), serviceClients);

			// Windows Service requires elevation.  Advapi doesn't throw exception if not Elevated.
			// Don't bother using Advapi32 on WinXP.  Vista or higher will get back as Admin.
			if (System.Environment.OSVersion.Version.Major >= 6) 
			{
				// The runas verb asks for UAC elevation on Windows versions with a major version
				// of 6 or higher; earlier versions start without it.
				process.StartInfo.Verb = "runas";
			}

			try
			{
				// Start failures are logged and shown, including a declined elevation prompt,
				// which makes Start throw. The launched process is not awaited.
				process.Start();
			}
			catch(Exception x)
			{
				Lawg.StdExceptionProcessing(string.Format("Error starting service {0}{1}.", process.StartInfo.WorkingDirectory, process.StartInfo.FileName), this, Log, x);
			}
		}


		private void ServiceMonitor_ServiceInfoChanged(object sender, EventArgs e)
		{
			// A change in service state can alter both the displayed properties and which tools
			// apply.
			PropertyMgr.Instance.Refresh();
			UpdateTools(true);
		}


		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			this.HandleToolClick(e);
		}


		private void ultraTree1_AfterLabelEdit(object sender, NodeEventArgs e)
		{
			UpdatePropertyWindow(true);
		}
		
		
		private void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
		{
			UpdatePropertyWindow(true);
			// Tools update synchronously on selection, while the property window updates
			// asynchronously.
			UpdateTools(false);
		}


		private void ultraTree1_Enter(object sender, EventArgs e)
		{
			// Focus changed to object browser, update.
			this.UpdateTools(true);
		}

		private bool CheckMachines(IList<string> machines, int version)
		{
			foreach (string machine in machines)
			{
				// Stops checking once a newer mini toolbar showing has started.
				if (version != this.miniToolbarSynchronizer)
				{
					break;
				}
				if (PeltaVik.ServiceProcess.SCManagerUtil.CheckPermissions(machine))
				{
					lock (this.serviceManagersAccess)
					{
						// Only machines that pass the check are cached; a machine that fails is
						// checked again on the next showing.
						this.serviceManagersAccess[machine] = true;
					}
					return true;
				}
			}
			return false;
		}
		private void AsyncCheckMachines(IList<string> machineNames, UltraToolbarsManagerEx toolbarManager, int version)
		{
			CheckMachineDelegate listDelegate = CheckMachines;
			// Runs CheckMachines on a thread-pool thread; the callback below also runs off the UI
			// thread.
			listDelegate.BeginInvoke(machineNames, version, delegate(IAsyncResult ar) 
			{
				if (version != this.miniToolbarSynchronizer)
				{
					// A stale result is dropped before EndInvoke is called.
					return;
				}

				AsyncResult result = (AsyncResult) ar;
				CheckMachineDelegate dlgt = (CheckMachineDelegate) result.AsyncDelegate;
				// Alternatively, call BeginInvoke with a delegate and state object for the Me user control.
				bool showServiceControls = dlgt.EndInvoke(ar);
				// A false result leaves the buttons disabled, as BeforeMiniToolbarShown left them.
				if (showServiceControls)
				{
					this.Invoke(new UpdateServerControlsDelegate(UpdateServerControls), toolbarManager, showServiceControls);
				}
			}, null);
		}

		private void UpdateServerControls(UltraToolbarsManagerEx toolbarManager, bool showServiceControls)
		{
			// The stop, start and pause popups are always enabled or disabled together.
			toolbarManager.Tools["objectBrowserStopPopup"].SharedProps.Enabled = showServiceControls;
			toolbarManager.Tools["objectBrowserStartPopup"].SharedProps.Enabled = showServiceControls;
			toolbarManager.Tools["objectBrowserPausePopup"].SharedProps.Enabled = showServiceControls;
			
		}

		private void BeforeMiniToolbarShown(object sender, BeforeMiniToolbarShownEventArgs e)
		{
			// Incrementing first marks any check still running as stale.
			this.miniToolbarSynchronizer++;
			UltraToolbarsManagerEx toolbarManager = (UltraToolbarsManagerEx) sender;
			//Multi-threaded machine name access check
			var showServiceControls = false;
			// Buttons start disabled and are enabled only once some machine is known to grant
			// permission.
			this.UpdateServerControls(toolbarManager, showServiceControls);

			List<string> machineNames = new List<string>();

			foreach (UltraTreeNode node in this.ultraTree1.SelectedNodes)
			{
				ObjectBaseTreeNodeEx objectBaseTreeNodeEx = node as ObjectBaseTreeNodeEx;
				if (null != objectBaseTreeNodeEx)
				{
					if (null != objectBaseTreeNodeEx.ObjectBase && objectBaseTreeNodeEx.ObjectBase is IServiceClient)
					{
						IServiceClient serviceClient = (IServiceClient) objectBaseTreeNodeEx.ObjectBase;
						bool found;
						lock (this.serviceManagersAccess)
						{
							// The lock is needed because worker threads write to this map; when
							// the machine is absent, TryGetValue sets showServiceControls to
							// false.
							found = this.serviceManagersAccess.TryGetValue(serviceClient.MachineName, out showServiceControls);
						}
						if (!found)
						{
							machineNames.Add(serviceClient.MachineName);
						}
						if (showServiceControls)
						{
							// One cached permitted machine is enough, so the scan stops.
							break;
						}
					}
				}
			}

			if (showServiceControls)
			{
				this.UpdateServerControls(toolbarManager, showServiceControls);
			}
			else
			{
				// Only uncached machine names are checked; an empty list makes CheckMachines
				// return false at once.
				AsyncCheckMachines(machineNames, toolbarManager, miniToolbarSynchronizer);
			}
		}

	}
}
