/*
 * Lists the tasks returned by ScheduledTask.GetScheduledTasks in a grouped list view inside a
 * single MDI child window, and lets the user add, edit, delete and refresh them. UpdateListView
 * rebuilds every row, places it in a group by its next run time, re-sorts, and then refreshes the
 * status bar's today count. Toolbar and context-menu clicks go through PropagateToolClick to the
 * handler methods, which call UpdateListView again when a wizard or property sheet ends with OK.
 * Selection changes drive UpdateTools and UpdatePropertyWindow, which push enabled states and the
 * selected tasks to shared singletons. The status and progress helpers marshal onto the UI thread
 * with BeginInvoke, and a lock guards the one-shot timer that later resets the status text to
 * "Ready".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.SqlServer.MessageBox;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;

using PeltaVik.Diagnostics;
using PeltaVik.Packages;
using PeltaVik.Scheduling;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Packages.UI;

namespace PeltaVik.Combine
{
	public class ScheduledPackagesChildForm : BaseForm, IPersistFormState
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Holds the current sort column and direction; it is installed as the list view's item
		/// sorter and is reused by the column-click handler and by UpdateListView.
		/// </summary>
		private ListViewColumnSorterEx columnSorter;

		/// <summary>
		/// A one-shot timer that resets the status text. The UI thread and the timer's thread-pool
		/// callback both touch it, so every replacement or disposal happens under statusResetLock.
		/// </summary>
		private System.Threading.Timer statusResetTimer = null;
		private object statusResetLock = new object();

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader scheduleColumn;
		private System.Windows.Forms.ColumnHeader nextRunColumn;
		private System.Windows.Forms.ColumnHeader lastRunColumn;
		private System.Windows.Forms.ColumnHeader statusColumn;
		private System.Windows.Forms.ColumnHeader lastResultColumn;
		private System.Windows.Forms.ColumnHeader creatorColumn;
		private System.Windows.Forms.ProgressBar executeProgress;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.ImageList imageList;

		/// <summary>
		/// The sorter starts on column 0 ascending. The list is filled before saved settings are
		/// restored, so the rows exist when the form state is applied.
		/// </summary>
		public ScheduledPackagesChildForm()
		{
			InitializeComponent();

			if (!this.DesignMode)
			{
				columnSorter = new ListViewColumnSorterEx();
				columnSorter.Column = 0;
				columnSorter.SortOrder = SortOrder.Ascending;
				listView.ListViewItemSorter = columnSorter;

				UpdateListView();

				FormSettings.Instance.RestoreState(this, false);
			}
		}

		#region IPersistFormState Members

		/// <summary>
		/// Each column width sits in its own try block, so one bad value cannot stop the rest from
		/// loading. An empty string is skipped. A missing (null) value, non-numeric text or an
		/// out-of-range number throws and is swallowed, and that column keeps its designer width.
		/// </summary>
		public void RestoreFormState(FormState state)
		{
			// Name Column
			string stringValue;
			try
			{
				stringValue = state.GetValue("ListView_Name_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					nameColumn.Width = intValue;
				}
			}
			catch (Exception) { }

			// Schedule Column
			try
			{
				stringValue = state.GetValue("ListView_Schedule_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					scheduleColumn.Width = intValue;
				}
			}
			catch (Exception) { }

			// Next Run Time Column
			try
			{
				stringValue = state.GetValue("ListView_NextRun_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					nextRunColumn.Width = intValue;
				}
			}
			catch (Exception) { }

			// Last Run Time Column
			try
			{
				stringValue = state.GetValue("ListView_LastRun_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					lastRunColumn.Width = intValue;
				}
			}
			catch (Exception) { }

			// Status Column
			try
			{
				stringValue = state.GetValue("ListView_Status_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					statusColumn.Width = intValue;
				}
			}
			catch (Exception) { }

			// Last Result Column
			try
			{
				stringValue = state.GetValue("ListView_LastResult_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					lastResultColumn.Width = intValue;
				}
			}
			catch (Exception) { }

			// Creator Column
			try
			{
				stringValue = state.GetValue("ListView_Creator_Width");
				if (0 != stringValue.Length)
				{
					int intValue = Convert.ToInt32(stringValue);
					creatorColumn.Width = intValue;
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// The keys written here must match the keys that RestoreFormState reads, or the saved
		/// widths are never applied.
		/// </summary>
		public void SaveFormState(FormState state)
		{
			state.AddValue("ListView_Name_Width", nameColumn.Width.ToString());
			state.AddValue("ListView_Schedule_Width", scheduleColumn.Width.ToString());
			state.AddValue("ListView_NextRun_Width", nextRunColumn.Width.ToString());
			state.AddValue("ListView_LastRun_Width", lastRunColumn.Width.ToString());
			state.AddValue("ListView_Status_Width", statusColumn.Width.ToString());
			state.AddValue("ListView_LastResult_Width", lastResultColumn.Width.ToString());
			state.AddValue("ListView_Creator_Width", creatorColumn.Width.ToString());
		}

		#endregion

		#region Static Methods
		/// <summary>
		/// Keeps one instance per main window: an existing child is activated and returned, and a
		/// new one is created only when none of the MDI children is of this type.
		/// </summary>
		public static ScheduledPackagesChildForm Create()
		{
			foreach (Form form in MainForm.Instance.MdiChildren)
			{
				if (form is ScheduledPackagesChildForm)
				{
					form.Activate();
					return form as ScheduledPackagesChildForm;
				}
			}

			ScheduledPackagesChildForm child = new ScheduledPackagesChildForm();
			child.MdiParent = MainForm.Instance;
			child.Show();
			return child;
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Runs as the timer callback on a thread-pool thread, or directly when no delay is given.
		/// UpdateStatusPanel marshals the text change, and the timer is disposed under the lock so
		/// ResetStatusPanel can start a fresh one.
		/// </summary>
		private void InternalResetStatusPanel(object state)
		{
			UpdateStatusPanel(false, "Ready");

			lock (statusResetLock) {
				if (null != statusResetTimer) {
					statusResetTimer.Dispose();
					statusResetTimer = null;
				}
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Clicking the current sort column flips its direction. Clicking any other column switches
		/// to it and starts ascending.
		/// </summary>
		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == columnSorter.Column)
			{
				// Reverse the current sort direction for this column.
				columnSorter.ToggleSortOrder();
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				columnSorter.Column = e.Column;
				columnSorter.SortOrder = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			columnSorter.SortGroupedListView(listView);
		}

		/// <summary>
		/// A double-click reuses the edit command with null arguments. That command does nothing
		/// unless exactly one row is selected.
		/// </summary>
		private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			OnScheduledTaskEdit(null);
		}

		/// <summary>
		/// Both updates are asynchronous, so they are queued and run after the selection change has
		/// finished.
		/// </summary>
		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateTools(true);
			UpdatePropertyWindow(true);
		}

		/// <summary>
		/// Column widths are saved before the base class closes the form.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!this.DesignMode)
			{
				FormSettings.Instance.SaveState(this, false);
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// A handler's key must match a tool key created in InitializeComponent for its click to
		/// reach it.
		/// </summary>
		[UltraToolHandler("editDelete")]
		public void OnEditDelete(ToolClickEventArgs e)
		{
			DialogResult result = MessageBox.Show(
				this,
				"Are you sure you would like to delete the selected tasks?",
				"Combine",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1);

			if (DialogResult.Yes == result)
			{
				try
				{
					// Removing an item from Items also removes it from SelectedItems, so the loop
					// walks backwards to keep the remaining indices valid. An exception ends the
					// loop, and any rows not yet reached stay in place.
					for (int index = listView.SelectedItems.Count - 1; index >= 0; index--)
					{
						// Delete the scheduled task
						ListViewItem item = listView.SelectedItems[index];
						listView.Items.Remove(item);
						ScheduledTask task = item.Tag as ScheduledTask;
						if (null != task)
							task.Delete();
					}

					// Deleting can empty the Today group, so the count panel and the property
					// window are refreshed here.
					UpdateTodayCountPanel();
					UpdatePropertyWindow(true);
				}
				catch (Exception ex)
				{
					Lawg.Error(log, ex);
					System.ApplicationException newEx = new System.ApplicationException("Could not delete selected tasks", ex);
					ExceptionMessageBox exMessageBox = new ExceptionMessageBox(newEx);
					exMessageBox.Caption = "Combine";
					exMessageBox.Symbol = ExceptionMessageBoxSymbol.Error;
					exMessageBox.Show(this);
				}
			}
		}

		[UltraToolHandler("editSelectAll")]
		public void OnEditSelectAll(ToolClickEventArgs e)
		{
			// BeginUpdate suppresses repainting while every item is selected, and the finally
			// block guarantees that EndUpdate runs.
			listView.BeginUpdate();
			try
			{
				foreach(ListViewItem item in listView.Items)
				{
					item.Selected = true;
				}
			}
			finally
			{
				listView.EndUpdate();
			}
		}

		/// <summary>
		/// Re-publishes this form's selection to the property window whenever the form gains focus.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			UpdatePropertyWindow(true);
			base.OnEnter(e);
		}

		[UltraToolHandler("scheduledTaskEdit")]
		public void OnScheduledTaskEdit(ToolClickEventArgs e)
		{
			try
			{
				using (WaitCursor waitCursor = new WaitCursor())
				{
					// Editing needs exactly one selected row whose Tag holds a ScheduledTask.
					// Anything else returns silently.
					if (1 != listView.SelectedItems.Count)
						return;

					ListViewItem item = listView.SelectedItems[0];
					if (null == item)
						return;

					ScheduledTask task = item.Tag as ScheduledTask;
					if (null == task)
						return;

					// If the task no longer exists, the user may refresh the list instead of
					// editing it.
					if (!task.TaskExists())
					{
						string msg = "The selected scheduled task could not be found in the Windows Scheduled Tasks and cannot be modified. Would you like to refresh the list of scheduled tasks?";
						DialogResult result = MessageBox.Show(this, msg, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (DialogResult.Yes == result)
							OnViewRefresh(null);
						return;
					}

					// A missing batch file does not block editing. The user can continue and
					// define the packages again, and choosing No cancels.
					if (!task.BatchFileExists())
					{
						string msg = "The batch file associated with the selected scheduled task could not be found. Without the batch file, the packages executed by the scheduled task cannot be retrieved. Would you like to continue and redefine the associated packages?";
						DialogResult result = MessageBox.Show(this, msg, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (DialogResult.No == result)
							return;
					}

					using (AddScheduledTaskWizard aiw = new AddScheduledTaskWizard(task))
					{
						// The wait cursor is restored before the modal wizard opens, so the user
						// does not see a busy cursor while the wizard is shown.
						waitCursor.RestoreCursor();
						if (DialogResult.OK == aiw.ShowDialog(this))
						{
							// Refresh the list view
							UpdateListView();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
				System.ApplicationException newEx = new System.ApplicationException("Could not update the selected scheduled task", ex);
				ExceptionMessageBox exMessageBox = new ExceptionMessageBox(newEx);
				exMessageBox.Caption = "Combine";
				exMessageBox.Symbol = ExceptionMessageBoxSymbol.Error;
				exMessageBox.Show(this);
			}
		}

		[UltraToolHandler("scheduledTaskNew")]
		public void OnScheduledTaskNew(ToolClickEventArgs e)
		{
			try
			{
				using (WaitCursor waitCursor = new WaitCursor())
				{
					using (AddScheduledTaskWizard aiw = new AddScheduledTaskWizard())
					{
						waitCursor.RestoreCursor();
						if (DialogResult.OK == aiw.ShowDialog(this))
						{
							// Refresh the list view
							UpdateListView();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
				System.ApplicationException newEx = new System.ApplicationException("Could not add a new scheduled task", ex);
				ExceptionMessageBox exMessageBox = new ExceptionMessageBox(newEx);
				exMessageBox.Caption = "Combine";
				exMessageBox.Symbol = ExceptionMessageBoxSymbol.Error;
				exMessageBox.Show(this);
			}
		}

		[UltraToolHandler("scheduledTaskWindowsTaskProperties")]
		public void OnScheduledTaskWindowsTaskProperties(ToolClickEventArgs e)
		{
			try
			{
				using (WaitCursor waitCursor = new WaitCursor())
				{
					// Uses the same single-selection guards as the edit command.
					if (1 != listView.SelectedItems.Count)
						return;

					ListViewItem item = listView.SelectedItems[0];
					if (null == item)
						return;

					ScheduledTask task = item.Tag as ScheduledTask;
					if (null == task)
						return;

					Task task2 = null;

					try
					{
						// The object from GetTask is closed in the finally block on every path,
						// including when the property sheet or Save throws.
						task2 = task.GetTask();
						if (null != task2)
						{
							waitCursor.RestoreCursor();
							// A true result leads to a save and a full list refresh. A save
							// failure is reported here, so the outer catch does not show a second
							// message.
							if (task2.DisplayPropertySheet(this))
							{
								try
								{
									waitCursor.ResetWaitCursor();
									task2.Save();
									UpdateListView();
								}
								catch (Exception ex)
								{
									Lawg.Error(log, ex);
									waitCursor.RestoreCursor();
									System.ApplicationException newEx = new System.ApplicationException("Unable to save changes to the selected scheduled task", ex);
									ExceptionMessageBox exMessageBox = new ExceptionMessageBox(newEx);
									exMessageBox.Caption = "Combine";
									exMessageBox.Symbol = ExceptionMessageBoxSymbol.Error;
									exMessageBox.Show(this);
								}
							}
						}
						else
						{
							string msg = "The selected scheduled task could not be found in the Windows Scheduled Tasks and cannot be modified. Would you like to refresh the list of scheduled tasks?";
							DialogResult result = MessageBox.Show(this, msg, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (DialogResult.Yes == result)
								OnViewRefresh(null);
						}
					}
					finally
					{
						if (null != task2)
							task2.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
				System.ApplicationException newEx = new System.ApplicationException("Could not display the Windows Task properties for the selected scheduled task", ex);
				ExceptionMessageBox exMessageBox = new ExceptionMessageBox(newEx);
				exMessageBox.Caption = "Combine";
				exMessageBox.Symbol = ExceptionMessageBoxSymbol.Error;
				exMessageBox.Show(this);
			}
		}

		[UltraToolHandler("viewRefresh")]
		public void OnViewRefresh(ToolClickEventArgs e)
		{
			UpdateListView();
			UpdatePropertyWindow(true);
		}

		/// <summary>
		/// A delay of zero or less resets the status at once. Otherwise any pending timer is
		/// replaced, so only the latest request fires. The period is Infinite, so the timer fires
		/// once; for example, 3 seconds gives a due time of 3000 ms. Values above 2147483 seconds
		/// do not fit in the int millisecond product.
		/// </summary>
		public void ResetStatusPanel(int secondsDelay)
		{
			if (secondsDelay <= 0)
			{
				InternalResetStatusPanel(null);
				return;
			}

			lock (statusResetLock) {
				if (null != statusResetTimer) {
					statusResetTimer.Dispose();
					statusResetTimer = null;
				}
				statusResetTimer = new System.Threading.Timer(new System.Threading.TimerCallback(InternalResetStatusPanel), null, secondsDelay * 1000, System.Threading.Timeout.Infinite);
			}
		}

		/// <summary>
		/// Passes every toolbar click to PropagateToolClick with this form as the only target.
		/// </summary>
		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			PropagateToolClick(new object[] { this }, e, true);
		}
		#endregion

		#region Helper Methods
		private delegate void UpdateExecuteProgressDelegate(bool asynchronous, bool visible);
		/// <summary>
		/// When asynchronous is true or the call is off the UI thread, the method queues a call to
		/// itself with asynchronous=false, so the second pass runs on the UI thread. The marquee
		/// style runs only while the panel is visible.
		/// </summary>
		private void UpdateExecuteProgress(bool asynchronous, bool visible)
		{
			if (asynchronous || this.InvokeRequired)
			{
				this.BeginInvoke(new UpdateExecuteProgressDelegate(UpdateExecuteProgress), false, visible);
				return;
			}

			UltraStatusPanel panel = statusBar.Panels["progress"];
			panel.Visible = visible;
			if (visible)
			{
				executeProgress.Style = ProgressBarStyle.Marquee;
			}
			else
			{
				executeProgress.Style = ProgressBarStyle.Blocks;
			}

			// Forces an immediate repaint, because UpdateListView keeps the UI thread busy and
			// would otherwise delay drawing.
			statusBar.Update();
		}

		/// <summary>
		/// Rebuilds every row from GetScheduledTasks. The finally block resets the progress panel,
		/// the status text and the today count even when loading fails.
		/// </summary>
		private void UpdateListView()
		{
			using (new WaitCursor())
			{
				try
				{
					UpdateStatusPanel(false, "Refreshing");
					UpdateExecuteProgress(false, true);

					listView.BeginUpdate();
					try
					{
						listView.Items.Clear();

						List<ScheduledTask> tasks = ScheduledTask.GetScheduledTasks();
						foreach(ScheduledTask task in tasks)
						{
							ListViewItem newItem = new ListViewItem();

							newItem.Text = task.ShortTaskName;
							// Sub-items must be added in column order: Schedule, Next Run, Last
							// Run, Status, Last Result, Creator, after the Name text.
							newItem.SubItems.Add(task.Schedule);
							newItem.SubItems.Add(task.NextRunTime);
							newItem.SubItems.Add(task.MostRecentRunTime);
							newItem.SubItems.Add(task.Status);
							newItem.SubItems.Add(task.ExitCode);
							newItem.SubItems.Add(task.Creator);
							newItem.Tag = task;

							// Index 1 is the disabled image and index 0 the normal one, matching
							// the order of the image list's keys.
							if (task.Disabled)
								newItem.ImageIndex = 1;
							else
								newItem.ImageIndex = 0;

							// Compute the date group information based on the task object
							Task task2 = null;
							try
							{
								task2 = task.GetTask();
								if (null != task2)
								{
									// A MinValue next run time, NotScheduled or NoMoreRuns sends
									// the task to Not Scheduled before any date test runs.
									if (DateTime.MinValue == task2.NextRunTime || // Disabled task
										TaskStatus.NotScheduled == task2.Status || TaskStatus.NoMoreRuns == task2.Status)
									{
										newItem.Group = listView.Groups["notScheduledGroup"];
									}
									else
									{
										DateTime nextRunDateTime = task2.NextRunTime;
										DateTime today = DateTime.Now.Date;
										// endOfThisMonth is midnight on the first day of the next
										// month. For any run date in the current month,
										// nextRunDateTime < endOfThisMonth is true.
										DateTime endOfThisMonth = (new DateTime(today.Year, today.Month, 1)).AddMonths(1); // exclusive

										int weekDifference = DateTimeEx.GetWeekDifference(today, nextRunDateTime);

										// today.AddDays(1) is midnight tomorrow, and the test is
										// inclusive. Past run times and a run at exactly midnight
										// tomorrow land in Today, while 09:00 tomorrow fails this
										// test and lands in Tomorrow.
										if (nextRunDateTime <= today.AddDays(1))
										{
											newItem.Group = listView.Groups["todayGroup"];
										}
										else if (nextRunDateTime <= today.AddDays(2))
										{
											newItem.Group = listView.Groups["tomorrowGroup"];
										}
										else if (0 == weekDifference)
										{
											newItem.Group = listView.Groups["thisWeekGroup"];
										}
										else if (1 == weekDifference)
										{
											newItem.Group = listView.Groups["nextWeekGroup"];
										}
										else if (nextRunDateTime < endOfThisMonth)
										{
											newItem.Group = listView.Groups["thisMonthGroup"];
										}
										else if (nextRunDateTime < endOfThisMonth.AddMonths(1))
										{
											newItem.Group = listView.Groups["nextMonthGroup"];
										}
										else
										{
											newItem.Group = listView.Groups["otherGroup"];
										}
									}
								}
								else
								{
									newItem.Group = listView.Groups["otherGroup"];
								}
							}
							finally
							{
								if (null != task2)
									task2.Close();
							}

							listView.Items.Add(newItem);
						}

						// Resort the new items
						columnSorter.SortGroupedListView(listView);
					}
					finally
					{
						listView.EndUpdate();
					}
				}
				catch (Exception ex)
				{
					Lawg.Error(log, ex);
					System.ApplicationException newEx = new System.ApplicationException("Could not refresh scheduled tasks", ex);
					ExceptionMessageBox exMessageBox = new ExceptionMessageBox(newEx);
					exMessageBox.Caption = "Combine";
					exMessageBox.Symbol = ExceptionMessageBoxSymbol.Error;
					exMessageBox.Show(this);
				}
				finally
				{
					// The today count is read from the rebuilt groups, so it must run after the
					// list is filled.
					UpdateTodayCountPanel();
					UpdateExecuteProgress(false, false);
					UpdateStatusPanel(false, "Ready");
				}
			}
		}

		private delegate void UpdatePropertyWindowDelegate(bool asynchronous);
		/// <summary>
		/// Returns early when the form is disposed or has no handle, because BeginInvoke needs a
		/// window handle. One tagged task goes to SelectedObject. Several selected rows go to
		/// SelectedObjects as an array, which stays empty if none of them is tagged. Otherwise
		/// SelectedObject is cleared.
		/// </summary>
		public void UpdatePropertyWindow(bool asynchronous)
		{
			if (this.IsDisposed || !this.IsHandleCreated)
				return;

			if (asynchronous || this.InvokeRequired)
			{
				this.BeginInvoke(new UpdatePropertyWindowDelegate(UpdatePropertyWindow), false);
				return;
			}

			bool noObject = true;
			if (1 == listView.SelectedItems.Count)
			{
				ListViewItem item = listView.SelectedItems[0];
				if (null != item)
				{
					ScheduledTask task = item.Tag as ScheduledTask;
					if (null != task)
					{
						noObject = false;
						PropertyMgr.Instance.SelectedObject = task;
					}
				}
			}
			else if (1 < listView.SelectedItems.Count)
			{
				noObject = false;
				ArrayList list = new ArrayList();
				for (int index = 0; index < listView.SelectedItems.Count; index++)
				{
					ListViewItem item = listView.SelectedItems[index];
					if (null != item)
					{
						ScheduledTask task = item.Tag as ScheduledTask;
						if (null != task)
						{
							list.Add(task);
						}
					}
				}
				object[] items = new object[list.Count];
				list.CopyTo(items);
				PropertyMgr.Instance.SelectedObjects = items;
			}

			if (noObject)
				PropertyMgr.Instance.SelectedObject = null;
		}

		private delegate void UpdateStatusPanelDelegate(bool asynchronous, string status);
		/// <summary>
		/// Any pending reset timer is cancelled first, so a delayed "Ready" cannot overwrite newer
		/// status text. The first null test skips the lock in the common case, and the test is
		/// repeated inside the lock. Errors such as a missing panel key are swallowed.
		/// </summary>
		public void UpdateStatusPanel(bool asynchronous, string status)
		{
			if (this.IsDisposed)
				return;

			if (asynchronous || this.InvokeRequired)
			{
				this.BeginInvoke(new UpdateStatusPanelDelegate(UpdateStatusPanel), false, status);
				return;
			}

			try
			{
				// Make sure any timer waiting to update is canceled if we're updating
				// the panel.
				if (null != statusResetTimer)
				{
					lock (statusResetLock)
					{
						if (null != statusResetTimer)
						{
							statusResetTimer.Dispose();
							statusResetTimer = null;
						}
					}
				}

				UltraStatusPanel statusPanel = statusBar.Panels["status"];
				statusPanel.Text = status;
				statusPanel.ToolTipText = status;
				statusBar.Update();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Counts the items in the Today group, for example 0 gives "Today: No tasks", 1 gives
		/// "Today: 1 task" and 3 gives "Today: 3 tasks". Unlike the other Update helpers, it does
		/// not marshal to the UI thread.
		/// </summary>
		public void UpdateTodayCountPanel()
		{
			if (this.IsDisposed)
				return;

			try
			{
				ListViewGroup todayGroup = listView.Groups["todayGroup"];
				int todayCount = todayGroup.Items.Count;

				string todayCountText;
				if (0 >= todayCount)
					todayCountText = string.Format("Today: No tasks");
				else if (1 == todayCount)
					todayCountText = string.Format("Today: 1 task");
				else
					todayCountText = string.Format("Today: {0} tasks", todayCount);

				UltraStatusPanel countPanel = statusBar.Panels["todayCount"];
				countPanel.Text = todayCountText;
				countPanel.ToolTipText = todayCountText;
				statusBar.Update();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Returns false when the form is disposed or is not the active MDI child, so a background
		/// child never changes the shared tool states. Otherwise the tools update synchronously and
		/// the method returns true.
		/// </summary>
		public override bool UpdateTools()
		{
			if (this.IsDisposed)
				return false;

			// Only respond if we're the active child form
			if (null != MdiParent)
			{
				if (!this.Equals(MdiParent.ActiveMdiChild))
					return false;
			}

			// Update my tools
			this.UpdateTools(false /* synchronous */);

			return true;
		}

		private delegate void UpdateToolsDelegate(bool asynchronous);
		public void UpdateTools(bool asynchronous)
		{
			if (this.IsDisposed)
				return;

			if (asynchronous || this.InvokeRequired)
			{
				this.BeginInvoke(new UpdateToolsDelegate(UpdateTools), false);
				return;
			}

			// Only respond if we're the active child form
			if (null != MdiParent)
			{
				// This check is repeated here because the queued asynchronous path reaches this
				// method without going through the parameterless override.
				if (!this.Equals(MdiParent.ActiveMdiChild))
					return;
			}

			// Base form behavior
			base.UpdateTools();

			// My Tools
			ToolManager tools = ToolManager.Instance;
			// New is always enabled. Edit and Windows Task Properties need exactly one selected
			// row, Delete needs at least one, and Select All needs the list to be non-empty.
			// BeginUpdate and EndUpdate bracket these changes, and the finally block guarantees
			// that EndUpdate runs.
			tools.BeginUpdate();
			try
			{
				int count = listView.Items.Count;
				int selectedCount = listView.SelectedItems.Count;

				tools.SetToolEnabled("scheduledTaskNew", true, toolbarsManager, false);
				tools.SetToolEnabled("scheduledTaskEdit", 1 == selectedCount, toolbarsManager, false);
				tools.SetToolEnabled("scheduledTaskWindowsTaskProperties", 1 == selectedCount, toolbarsManager, false);
				tools.SetToolEnabled("editDelete", 0 != selectedCount, toolbarsManager, true);
				tools.SetToolEnabled("editSelectAll", 0 != count);
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
			}
			finally
			{
				tools.EndUpdate();
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container disposes the components created with it in InitializeComponent,
			// including the toolbar manager and the image list.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar onlyToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskNew = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskNew");
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskEdit = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskEdit");
			Infragistics.Win.UltraWinToolbars.ButtonTool editDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool viewRefresh = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskNew1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskNew");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskEdit1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskEdit");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool editDelete1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool viewRefresh1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskWindowsTaskProperties = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskWindowsTaskProperties");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool listViewPopup = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("listViewPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskNew2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskNew");
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskEdit2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskEdit");
			Infragistics.Win.UltraWinToolbars.ButtonTool editDelete2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool scheduledTaskWindowsTaskProperties1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scheduledTaskWindowsTaskProperties");
			System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Today", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Tomorrow", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("This Week", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Next Week", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup5 = new System.Windows.Forms.ListViewGroup("This Month", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup6 = new System.Windows.Forms.ListViewGroup("Next Month", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup7 = new System.Windows.Forms.ListViewGroup("After Next Month", System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ListViewGroup listViewGroup8 = new System.Windows.Forms.ListViewGroup("Not Scheduled", System.Windows.Forms.HorizontalAlignment.Left);
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel5 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduledPackagesChildForm));
			this.executeProgress = new System.Windows.Forms.ProgressBar();
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.listView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.scheduleColumn = new System.Windows.Forms.ColumnHeader();
			this.nextRunColumn = new System.Windows.Forms.ColumnHeader();
			this.lastRunColumn = new System.Windows.Forms.ColumnHeader();
			this.statusColumn = new System.Windows.Forms.ColumnHeader();
			this.lastResultColumn = new System.Windows.Forms.ColumnHeader();
			this.creatorColumn = new System.Windows.Forms.ColumnHeader();
			this.panel1 = new System.Windows.Forms.Panel();
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this._BaseForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._BaseForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._BaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._BaseForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.panel1.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// executeProgress
			// 
			this.executeProgress.Enabled = false;
			this.executeProgress.Location = new System.Drawing.Point(499, 4);
			this.executeProgress.Name = "executeProgress";
			this.executeProgress.Size = new System.Drawing.Size(98, 17);
			this.executeProgress.TabIndex = 5;
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.DockWithinContainerBaseType = typeof(PeltaVik.Combine.BaseForm);
			this.toolbarsManager.LockToolbars = true;
			this.toolbarsManager.MdiMergeable = false;
			this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowQuickCustomizeButton = false;
			this.toolbarsManager.ShowShortcutsInToolTips = true;
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			onlyToolbar.DockedColumn = 0;
			onlyToolbar.DockedRow = 0;
			editDelete.InstanceProps.IsFirstInGroup = true;
			viewRefresh.InstanceProps.IsFirstInGroup = true;
			onlyToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            scheduledTaskNew,
            scheduledTaskEdit,
            editDelete,
            viewRefresh});
			onlyToolbar.ShowInToolbarList = false;
			onlyToolbar.Text = "onlyToolbar";
			this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            onlyToolbar});
			this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
			this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			this.toolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
			this.toolbarsManager.ToolbarSettings.PaddingLeft = 3;
			appearance1.Image = global::PeltaVik.Combine.Properties.Resources.scheduledTaskNew;
			scheduledTaskNew1.SharedProps.AppearancesSmall.Appearance = appearance1;
			scheduledTaskNew1.SharedProps.Caption = "New Scheduled Task";
			scheduledTaskNew1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
			appearance2.Image = global::PeltaVik.Combine.Properties.Resources.scheduledTaskEdit;
			scheduledTaskEdit1.SharedProps.AppearancesSmall.Appearance = appearance2;
			scheduledTaskEdit1.SharedProps.Caption = "Edit Scheduled Task";
			scheduledTaskEdit1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
			appearance3.Image = global::PeltaVik.Combine.Properties.Resources.editDelete;
			editDelete1.SharedProps.AppearancesSmall.Appearance = appearance3;
			editDelete1.SharedProps.Caption = "Delete";
			appearance4.Image = global::PeltaVik.Combine.Properties.Resources.viewRefresh2;
			viewRefresh1.SharedProps.AppearancesSmall.Appearance = appearance4;
			viewRefresh1.SharedProps.Caption = "Refresh";
			viewRefresh1.SharedProps.Category = "View";
			viewRefresh1.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
			scheduledTaskWindowsTaskProperties.SharedProps.Caption = "Windows Task Properties...";
			listViewPopup.SharedProps.Caption = "ListView Popup";
			editDelete2.InstanceProps.IsFirstInGroup = true;
			scheduledTaskWindowsTaskProperties1.InstanceProps.IsFirstInGroup = true;
			listViewPopup.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            scheduledTaskNew2,
            scheduledTaskEdit2,
            editDelete2,
            scheduledTaskWindowsTaskProperties1});
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            scheduledTaskNew1,
            scheduledTaskEdit1,
            editDelete1,
            viewRefresh1,
            scheduledTaskWindowsTaskProperties,
            listViewPopup});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.scheduleColumn,
            this.nextRunColumn,
            this.lastRunColumn,
            this.statusColumn,
            this.lastResultColumn,
            this.creatorColumn});
			this.toolbarsManager.SetContextMenuUltra(this.listView, "listViewPopup");
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			listViewGroup1.Header = "Today";
			listViewGroup1.Name = "todayGroup";
			listViewGroup2.Header = "Tomorrow";
			listViewGroup2.Name = "tomorrowGroup";
			listViewGroup3.Header = "This Week";
			listViewGroup3.Name = "thisWeekGroup";
			listViewGroup4.Header = "Next Week";
			listViewGroup4.Name = "nextWeekGroup";
			listViewGroup5.Header = "This Month";
			listViewGroup5.Name = "thisMonthGroup";
			listViewGroup6.Header = "Next Month";
			listViewGroup6.Name = "nextMonthGroup";
			listViewGroup7.Header = "After Next Month";
			listViewGroup7.Name = "otherGroup";
			listViewGroup8.Header = "Not Scheduled";
			listViewGroup8.Name = "notScheduledGroup";
			this.listView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3,
            listViewGroup4,
            listViewGroup5,
            listViewGroup6,
            listViewGroup7,
            listViewGroup8});
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(599, 436);
			this.listView.SmallImageList = this.imageList;
			this.listView.TabIndex = 0;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Name";
			this.nameColumn.Width = 173;
			// 
			// scheduleColumn
			// 
			this.scheduleColumn.Text = "Schedule";
			this.scheduleColumn.Width = 185;
			// 
			// nextRunColumn
			// 
			this.nextRunColumn.Text = "Next Run Time";
			this.nextRunColumn.Width = 100;
			// 
			// lastRunColumn
			// 
			this.lastRunColumn.Text = "Last Run Time";
			this.lastRunColumn.Width = 100;
			// 
			// statusColumn
			// 
			this.statusColumn.Text = "Status";
			this.statusColumn.Width = 200;
			// 
			// lastResultColumn
			// 
			this.lastResultColumn.Text = "Last Result";
			// 
			// creatorColumn
			// 
			this.creatorColumn.Text = "Creator";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.listView);
			this.panel1.Controls.Add(this.statusBar);
			this.panel1.Cursor = System.Windows.Forms.Cursors.Default;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 26);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(599, 459);
			this.panel1.TabIndex = 0;
			// 
			// statusBar
			// 
			this.statusBar.Controls.Add(this.executeProgress);
			this.statusBar.Location = new System.Drawing.Point(0, 436);
			this.statusBar.Name = "statusBar";
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.statusBar.PanelAppearance = appearance5;
			ultraStatusPanel1.Key = "status";
			ultraStatusPanel1.MinWidth = 200;
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel1.Width = 200;
			ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel2.Control = this.executeProgress;
			ultraStatusPanel2.Key = "progress";
			ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Control;
			ultraStatusPanel2.Visible = false;
			appearance6.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			ultraStatusPanel3.Appearance = appearance6;
			ultraStatusPanel3.Key = "todayCount";
			ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel4.Key = "date";
			ultraStatusPanel4.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel4.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.StaticDate;
			ultraStatusPanel5.Key = "time";
			ultraStatusPanel5.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel5.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.StaticTime;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3,
            ultraStatusPanel4,
            ultraStatusPanel5});
			this.statusBar.Size = new System.Drawing.Size(599, 23);
			this.statusBar.TabIndex = 0;
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Windows2000;
			this.statusBar.WrapText = false;
			// 
			// _BaseForm_Toolbars_Dock_Area_Left
			// 
			this._BaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
			this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
			this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 459);
			this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _BaseForm_Toolbars_Dock_Area_Right
			// 
			this._BaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(599, 26);
			this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
			this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 459);
			this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _BaseForm_Toolbars_Dock_Area_Top
			// 
			this._BaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
			this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(599, 26);
			this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _BaseForm_Toolbars_Dock_Area_Bottom
			// 
			this._BaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 485);
			this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
			this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(599, 0);
			this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "databaseJob.png");
			this.imageList.Images.SetKeyName(1, "databaseJobDisabled.png");
			// 
			// ScheduledPackagesChildForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(599, 485);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ScheduledPackagesChildForm";
			this.Text = "Scheduled Packages";
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.panel1.ResumeLayout(false);
			this.statusBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
