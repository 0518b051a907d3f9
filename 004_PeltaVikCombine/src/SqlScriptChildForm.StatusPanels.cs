/*
 * Refreshes the script window's status bar panels, MDI tab icon, property grid selection and dock
 * manager settings from the current executioner state. Most Update methods share one pattern: when
 * called with asynchronous true or from a non-UI thread, they queue themselves through BeginInvoke
 * with asynchronous false, so the real work runs once on the UI thread. The panel and progress
 * updates read databaseExecutioner first and fall back to executioner, so a database run wins when
 * both exist. Dispose releases the designer components container before base disposal.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PeltaVik.Harvest;
using PeltaVik.Harvest.Engine;
using PeltaVik.Data;
using PeltaVik.Data.SqlClient;
using PeltaVik.UI;
using PeltaVik.Combine.Documents;
using PeltaVik.Combine.Properties;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using System.ComponentModel.Design;

namespace PeltaVik.Combine
{
	public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
	{
		private void UpdateConnectionInfoPanels(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			// Re-posting with false makes the queued call take the direct path instead of queuing
			// itself again.
			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateConnectionInfoPanelsDelegate(UpdateConnectionInfoPanels), false);
				return;
			}

			UltraStatusPanel serverPanel = statusBar.Panels["serverInfo"];
			UltraStatusPanel userPanel = statusBar.Panels["userInfo"];
			UltraStatusPanel dbPanel = statusBar.Panels["dbInfo"];

			bool hasConnection = false;
			// With no connection info the panels are only hidden, and their previous text is left
			// in place.
			if ((null != databaseExecutioner) && (null != databaseExecutioner.ConnectionInfo))
			{
				ConnectionInfo info = databaseExecutioner.ConnectionInfo;

				serverPanel.Text = string.Format("{0} ({1})", info.ServerNameWithInstanceName, info.ServerVersion);
				serverPanel.ToolTipText = info.Version;

				userPanel.Text = string.Format("{0} ({1})", info.UserName, info.ProcessID);
				userPanel.ToolTipText = userPanel.Text;

				dbPanel.Text = info.DatabaseName;
				dbPanel.ToolTipText = dbPanel.Text;

				hasConnection = true;
			}

			serverPanel.Visible = hasConnection;
			userPanel.Visible = hasConnection;
			dbPanel.Visible = hasConnection;
		}

		private void UpdateDockManager()
		{
			try
			{
				// Each setting flag picks between the active-pane and whole-tab-group variant; any
				// exception is discarded, so settings assigned before the failing one stay
				// applied.
				ultraDockManager1.DefaultGroupSettings.PinButtonBehavior = (GeneralSettings.Instance.AutoHideActiveToolOnly ? Infragistics.Win.UltraWinDock.PinButtonBehavior.PinActivePane : Infragistics.Win.UltraWinDock.PinButtonBehavior.PinTabGroup);
				ultraDockManager1.DefaultGroupSettings.CloseButtonBehavior = (GeneralSettings.Instance.CloseActiveToolOnly ? Infragistics.Win.UltraWinDock.CloseButtonBehavior.CloseActivePane : Infragistics.Win.UltraWinDock.CloseButtonBehavior.CloseTabGroup);
				ultraDockManager1.AnimationEnabled = GeneralSettings.Instance.AnimateToolWindows;
				ultraDockManager1.AnimationSpeed = GeneralSettings.Instance.GetInfragisticsAnimationSpeed();
			}
			catch (Exception)
			{
			}
		}

		private void UpdateExecuteProgress(bool asynchronous)
		{
			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateExecuteProgressDelegate(UpdateExecuteProgress), false);
				return;
			}

			// Without either executioner the progress panel is hidden.
			bool isExecuting = false;
			if (null != databaseExecutioner)
			{
				isExecuting = databaseExecutioner.IsExecuting;
			}
			else if (null != executioner)
			{
				isExecuting = executioner.IsExecuting;
			}

			UltraStatusPanel panel = statusBar.Panels["progress"];
			panel.Visible = isExecuting;
			// Marquee gives an indeterminate animation while a run is active; Blocks is restored
			// when idle.
			executeProgress.Style = (isExecuting ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
		}

		private void UpdateIcon(bool asynchronous)
		{
			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateIconDelegate(UpdateIcon), false);
				return;
			}

			// Precedence: executing, then pending delayed run, then connected; with only
			// executioner set the disconnected icon remains.
			Bitmap icon = Resources.queryDisconnected;
			if (null != databaseExecutioner)
			{
				if (databaseExecutioner.IsExecuting)
				{
					icon = Resources.queryExecuting;
				}
				else if (delayTimerEnabled)
				{
					icon = Resources.queryPendingExecution;
				}
				else
				{
					icon = Resources.queryConnect;
				}
			}
			MainForm.Instance.UpdateMDIChildImage(this, icon);
		}

		private void UpdatePropertyWindow(bool asynchronous, bool closed)
		{
			// BeginInvoke needs a window handle, so the method exits before queuing when none
			// exists yet.
			if ((IsDisposed) || (false == IsHandleCreated))
			{
				return;
			}
			if (asynchronous || InvokeRequired)
			{
				// The closed flag travels with the queued call so the UI-thread pass keeps the
				// caller's intent.
				BeginInvoke(new UpdatePropertyWindowDelegate(UpdatePropertyWindow), new object[] { false, closed });
				return;
			}

			object document = Document;
			// Packable script documents are unwrapped to their Script, so the grid shows the
			// script and the comparison below uses the same object that was selected.
			PackableSqlScriptOpenDocument scriptOpenDocument = document as PackableSqlScriptOpenDocument;
			if (null != scriptOpenDocument)
			{
				document = scriptOpenDocument.Script;
			}

			if (!closed)
			{
				PropertyMgr.Instance.SelectedObject = document;
			}
			else if (PropertyMgr.Instance.SelectedObject == document)
			{
				PropertyMgr.Instance.SelectedObject = null;
			}
		}

		private void UpdateRowCountPanel(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateRowCountPanelDelegate(UpdateRowCountPanel), false);
				return;
			}

			long rowCount = 0;
			// The null-conditional checks cover both a missing executioner and one without
			// results; with neither, the count stays 0.
			if (null != databaseExecutioner?.DataSet)
			{
				rowCount = databaseExecutioner.DataSet.GetTotalRowCount();
			}
			else if (null != executioner?.DataGroup)
			{
				rowCount = executioner.DataGroup.GetTotalRowCount();
			}

			UltraStatusPanel panel = statusBar.Panels["rowCount"];
			// A count of 1 gives "1 row"; 0 or 5 give "0 rows" or "5 rows".
			panel.Text = (1 == rowCount ? "1 row" : string.Format("{0} rows", rowCount));
			panel.ToolTipText = panel.Text;
		}

		private void UpdateTimeElapsedPanel(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateTimeElapsedPanelDelegate(UpdateTimeElapsedPanel), false);
				return;
			}

			TimeSpan elapsed = TimeSpan.Zero;
			if (null != databaseExecutioner)
			{
				DateTime start = databaseExecutioner.StartTime;
				// A start time not earlier than now, such as an unset or future value, leaves
				// elapsed at zero.
				if (start < DateTime.Now)
				{
					elapsed = DateTime.Now - start;
				}
			}
			else if (null != executioner)
			{
				DateTime start = executioner.StartTime;
				if (start < DateTime.Now)
				{
					elapsed = DateTime.Now - start;
				}
			}

			// Only the Hours, Minutes and Seconds components are shown, so 1 day 2:03:04 displays
			// as "2:03:04".
			string elapsedText = string.Format("{0}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
			UltraStatusPanel panel = statusBar.Panels["timeElapsed"];
			panel.Text = elapsedText;
			panel.ToolTipText = elapsedText;
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on explicit disposal, not from a finalizer
			// path.
			if (disposing && (null != components))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
