/*
 * Shows a saved result file in an MDI child window and loads the file off the UI thread. OpenFile
 * focuses an already open window for the same path or creates a new one. The constructor disables
 * the result control and shows "Loading File". OnLoad queues LoadFile on the thread pool; LoadFile
 * calls DataResultEx.Load and hands the result or exception to EndLoad, which moves itself to the
 * UI thread to bind the data or report the error and close. Status bar and tool updates may be
 * called from any thread: they re-post themselves with BeginInvoke and return early once the form
 * is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;

using log4net;


using PeltaVik.ComponentModel;
using PeltaVik.Configuration;
using PeltaVik.Data;
using PeltaVik.ObjectBrowser;
using PeltaVik.CYDEBEX;
using PeltaVik.Threading;
using PeltaVik.UI;
using PeltaVik.UI.UltraGridExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs;

using System.IO;
using PeltaVik.Combine.Documents;
using PeltaVik.Combine.Properties;
using PeltaVik.Parsing;
using PeltaVik.Data.SqlClient;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Form for viewing a saved result file.
	/// </summary>
	public class ResultsChildForm : BaseForm, IFindReplaceHandler
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Created in the constructor only when a non-empty file name is given; otherwise it stays
		/// null, and UpdatePropertyWindow passes that null on to the property manager.
		/// </summary>
		private PeltaVik.Combine.Documents.FileOpenDocument document;

		/// <summary>
		/// Built on the first GetSccIcon call and reused after that.
		/// </summary>
		private Dictionary<string, Bitmap> sccIcons;

		private System.ComponentModel.IContainer components;
		private ResultControl resultControl1;
		private UltraStatusBar statusBar;
		private System.Windows.Forms.ImageList imageList1;

		private string fileName = String.Empty;
		/// <summary>
		/// Serializes LoadFile on this form. The lock is held until EndLoad returns, and on a pool
		/// thread EndLoad only queues the UI work.
		/// </summary>
		private object loadLock = new object();

		#region Constructors and Destructor

		public ResultsChildForm(string fileName)
		{
			InitializeComponent();

			if (!this.DesignMode)
			{
				this.fileName = fileName;
				if (!String.IsNullOrEmpty(this.fileName))
				{
					document = new FileOpenDocument(this.fileName);
				}

				// The result control stays disabled until EndLoad binds the loaded data. Save,
				// Save As and Find check Enabled, so they do nothing while the file loads.
				UpdateStatusPanel(false, "Loading File");
				resultControl1.Enabled = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Properties

		public PeltaVik.Combine.Documents.FileOpenDocument Document
		{
			get { return document; }
		}

		public string FileName
		{
			get { return fileName; }
		}

		#endregion

		#region Private Methods

		#region EndLoad File

		private void EndLoad(DataResultEx dataResultEx, Exception ex)
		{
			// Called from the pool thread in LoadFile. BeginInvoke queues the call on the UI
			// thread and returns at once, so the worker never waits on the UI.
			if (this.InvokeRequired)
			{
				BeginInvoke(new EndLoadDelegate(EndLoad), dataResultEx, ex);
				return;
			}

			// The user may close the window before loading finishes; the loaded result is then
			// dropped.
			if (this.IsDisposed) return;

			if (ex == null)
			{
				string filePath;

				using (new WaitCursor())
				{
					filePath = FileName;
					// Only a path that still exists is added to the recent files list.
					if (File.Exists(filePath))
					{
						GeneralSettings.Instance.AddToRecentFilesHistory(filePath);
					}

					resultControl1.Enabled = true;
					resultControl1.SetDataSource(dataResultEx.Item, true);
					// For a path ending in "Run1.res", the default save base becomes "Run1" and
					// the window title becomes "Run1.res".
					resultControl1.DefaultFileNameBase = Path.GetFileNameWithoutExtension(filePath);
					Text = Path.GetFileName(filePath);
				}

				UpdateStatusPanel(false, "Ready");
			}
			else
			{
				// On a load failure the error is reported with this form as owner, and the
				// half-open window is closed.
				Diagnostics.Lawg.StdExceptionProcessing("Combine was unable to open the given file.", this, log, ex);
				Close();
			}
		}

		#endregion

		private Bitmap GetSccIcon(string name)
		{
			if (sccIcons == null)
			{
				sccIcons = new Dictionary<string, Bitmap>();

				sccIcons.Add("SCC_NotControlled", Resources.sourceControlAdded);
				sccIcons.Add("SCC_CheckedIn", Resources.sourceControlLocked);
				sccIcons.Add("SCC_CheckedInMissing", Resources.sourceControlLockedMissing);
				sccIcons.Add("SCC_CheckedOut", Resources.sourceControlCheckout);
				sccIcons.Add("SCC_NotAvailable", Resources.sourceControlNotAvailable);
				sccIcons.Add("SCC_NotAvailableMissing", Resources.sourceControlNotAvailableMissing);
				sccIcons.Add("SCC_CheckedOutMissing", Resources.sourceControlCheckoutMissing);
				sccIcons.Add("SCC_CheckoutOther", Resources.sourceControlCheckoutOther);
				sccIcons.Add("SCC_CheckoutOtherMissing", Resources.sourceControlCheckoutOtherMissing);
				sccIcons.Add("SCC_Locked", Resources.sourceControlLocked);
				sccIcons.Add("SCC_LockedMissing", Resources.sourceControlLockedMissing);
			}

			// An unknown state such as "SCC_Foo" falls back to the not-controlled icon.
			// "SCC_CheckedIn" and "SCC_Locked" share one bitmap.
			return sccIcons.ContainsKey(name) ? sccIcons[name] : sccIcons["SCC_NotControlled"];
		}

        private void LoadFile(object state)
        {
            lock (loadLock)
            {
                DataResultEx loadedFile = null;
                Exception loadException = null;
                try
                {
                    // Any exception is caught and passed to EndLoad, so it does not escape the
                    // pool thread.
                    loadedFile = DataResultEx.Load(FileName);
                }
                catch (Exception ex)
                {
                    loadException = ex;
                }
                EndLoad(loadedFile, loadException);
            }
        }

		#endregion

		#region Event Processing

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// With closed set to true, the property window is cleared only if it still shows this
			// form's document.
			UpdatePropertyWindow(true);

			resultControl1.SetDataSource(null, true);
		}


		/// <summary>
		/// Handles the EditFindReplaceFind intercepted by a child form.
		/// </summary>
		/// <param name="e">The <see cref="ToolClickEventArgs"/> instance containing the event data.</param>
		[UltraToolHandlerAttribute("editFindAndReplaceFind")]
		public void OnEditFindReplaceFind(ToolClickEventArgs e)
		{
			// Ignored while the file is still loading, because the control is enabled only after a
			// successful load.
			if (resultControl1.Enabled)
			{
				resultControl1.OnEditFindReplaceFind(e);
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			UpdatePropertyWindow(false);
		}

		/// <summary>
		/// Handles the FileCloseFile intercepted by a child form.
		/// </summary>
		/// <param name="e">The <see cref="Infragistics.Win.UltraWinToolbars.ToolClickEventArgs"/> instance containing the event data.</param>
		[UltraToolHandlerAttribute("fileCloseFile")]
		public void OnFileCloseFile(ToolClickEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Handles the FileSave intercepted by a child form.
		/// </summary>
		/// <param name="e">The <see cref="ToolClickEventArgs"/> instance containing the event data.</param>
		[UltraToolHandlerAttribute("fileSave")]
		public void OnFileSave(ToolClickEventArgs e)
		{
			if (resultControl1.Enabled)
			{
				resultControl1.OnFileSave(e);
			}
		}

		/// <summary>
		/// Handles the FileSaveAs intercepted by a child form.
		/// </summary>
		/// <param name="e">The <see cref="ToolClickEventArgs"/> instance containing the event data.</param>
		[UltraToolHandlerAttribute("fileSaveAs")]
		public void OnFileSaveAs(ToolClickEventArgs e)
		{
			if (resultControl1.Enabled)
			{
				resultControl1.OnFileSaveAs(e);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
            // Loading runs on a pool thread, so the window appears and stays responsive while the
            // file is read.
            ThreadPool.QueueUserWorkItem(LoadFile, null);
            base.OnLoad(e);
		}

		#endregion

		#region Public Static Methods

		// Open a result file, or focus its window if it is already open.
		public static void OpenFile(string fullPath)
		{
			try
			{
				// The match is case-insensitive, so "C:\A.RES" matches "c:\a.res". Paths are not
				// normalized, so two different spellings of the same file open two windows.
				foreach (Form child in MainForm.Instance.MdiChildren)
				{
					ResultsChildForm resultsChildForm = child as ResultsChildForm;
					if (resultsChildForm != null && String.Compare(resultsChildForm.fileName, fullPath, true) == 0)
					{
						resultsChildForm.Focus();
						return;
					}
				}

				// Loading of the new form starts from its OnLoad when it is shown.
				ResultsChildForm resultsChildForm2 = new ResultsChildForm(fullPath);
				resultsChildForm2.MdiParent = MainForm.Instance;
				// The title is set now so the tab has a name during loading; EndLoad sets the same
				// value again.
				resultsChildForm2.Text = Path.GetFileName(fullPath);
            resultsChildForm2.Show();
			}
			catch (Exception ex)
			{
                // Failures while creating or showing the window are reported with the main form as
                // owner.
                Diagnostics.Lawg.StdExceptionProcessing("Combine was unable to open the given file.", MainForm.Instance, log, ex);
			}
		}

		#endregion

		#region Public Methods

		public void ShowSccInfoPanel(bool visible)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new ShowSccInfoPanelDelegate(ShowSccInfoPanel), visible);
				return;
			}

			if (this.IsDisposed) return;

			statusBar.Panels["sccInfo"].Visible = visible;
		}

		#region UpdatePropertyWindow

		private void UpdatePropertyWindow(bool closed)
		{
			// The document may be null when the form was created without a file name.
			object property = Document;
			if (!closed)
			{
				PropertyMgr.Instance.SelectedObject = property;
			}
			else if (PropertyMgr.Instance.SelectedObject == property)
			{
				PropertyMgr.Instance.SelectedObject = null;
			}
		}

		#endregion

		public override bool UpdateTools()
		{
			// && binds tighter than ||, so the method returns false when the form is disposed, or
			// when it has an MDI parent and is not the active child.
			if (IsDisposed || MdiParent != null && !this.Equals(MdiParent.ActiveMdiChild))
			{
				return false;
			}

			UpdateTools(false);
			return true;
		}

		public void UpdateTools(bool asynchronous)
		{
			// A call with asynchronous set to true posts itself once with false, so the queued
			// call runs synchronously on the UI thread and does not re-post.
			if (asynchronous || this.InvokeRequired)
			{
				BeginInvoke(new UpdateToolsDelegate(UpdateTools), false);
				return;
			}

			if (this.IsDisposed) return;

			// Only update tools if this is the active child.
			if (MdiParent != null && !this.Equals(MdiParent.ActiveMdiChild)) return;

			base.UpdateTools();

			ToolManager toolManager = ToolManager.Instance;

			// BeginUpdate is paired with EndUpdate in the finally block, so the tool manager is
			// not left suspended if an update throws.
			toolManager.BeginUpdate();
			try
			{
				// Update edit tools from the result control.
				resultControl1.UpdateTools();

				// Update file tools last to ensure they are disabled while loading or saving.
				UpdateFileTools(false);
			}
			catch (Exception ex)
			{
				Diagnostics.Lawg.Error(log, ex);
			}
			finally
			{
				toolManager.EndUpdate();
			}
		}


		public void UpdateFileTools(bool asynchronous)
		{
			if (asynchronous || this.InvokeRequired)
			{
				BeginInvoke(new UpdateFileToolsDelegate(UpdateFileTools), false);
				return;
			}

			if (this.IsDisposed) return;

			// Only update tools if this is the active child.
			if (MdiParent != null && !this.Equals(MdiParent.ActiveMdiChild)) return;

			ToolManager toolManager = ToolManager.Instance;

			toolManager.BeginUpdate();
			try
			{
				// Save and Save As follow resultControl1.Enabled, which becomes true only after a
				// successful EndLoad.
				toolManager.SetToolEnabled("filePopup", true);
				// Save and Save As are enabled in the main file menu once the result has loaded.
				toolManager.SetToolEnabled("fileSave", resultControl1.Enabled);
				toolManager.SetToolEnabled("fileSaveAs", resultControl1.Enabled);
				toolManager.SetToolEnabled("fileCloseFile", true);
			}
			catch (Exception ex)
			{
				Diagnostics.Lawg.Error(log, ex);
			}
			finally
			{
				toolManager.EndUpdate();
			}
		}

		private delegate void EndLoadDelegate(DataResultEx dataResultEx, Exception ex);
		private delegate void ShowSccInfoPanelDelegate(bool visible);
		private delegate void UpdateFileToolsDelegate(bool asynchronous);
		private delegate void UpdateSccInfoPanelDelegate(bool asynchronous, SccInfoPanelData info);
		private delegate void UpdateStatusPanelDelegate(bool asynchronous, string status);
		private delegate void UpdateToolsDelegate(bool asynchronous);

		#region UpdateStatusPanels

		/// <summary>
		/// Updates the source control status icon.  Note this method can be called from any thread.
		/// </summary>
		/// <param name="asynchronous">True if the update should occur asynchronously otherwise False.  If False and the calling thread is not the UI thread the call will be marshalled to the UI thread.</param>
		/// <param name="info">The source control information.</param>
		public void UpdateSccInfoPanel(bool asynchronous, SccInfoPanelData info)
		{
			if (asynchronous || this.InvokeRequired)
			{
				BeginInvoke(new UpdateSccInfoPanelDelegate(UpdateSccInfoPanel), false, info);
				return;
			}

			if (this.IsDisposed) return;

			UltraStatusPanel panel = statusBar.Panels["sccInfo"];

			// A null or empty info object hides the panel and clears its image and tooltip, so no
			// stale state remains.
			if (info == null || info.IsEmpty())
			{
				if (panel.Visible)
				{
					panel.Visible = false;
				}

				panel.Appearance.Image = null;
				panel.ToolTipText = String.Empty;
			}
			else
			{
				if (!panel.Visible)
				{
					panel.Visible = true;
				}

				string iconState = info.IconState;
				// An empty icon state clears the image instead of using the not-controlled
				// fallback from GetSccIcon.
				if (iconState.Length > 0)
				{
					panel.Appearance.Image = GetSccIcon(iconState);
				}
				else
				{
					panel.Appearance.Image = null;
				}

				panel.ToolTipText = info.Status;
			}
		}

		/// <summary>
		/// Sets the status string in the status bar.  Note this method can be called from any thread.
		/// </summary>
		/// <param name="status">The status string.</param>
		public void UpdateStatusPanel(bool asynchronous, string status)
		{
			if (asynchronous || this.InvokeRequired)
			{
				BeginInvoke(new UpdateStatusPanelDelegate(UpdateStatusPanel), false, status);
				return;
			}

			if (this.IsDisposed) return;

			try
			{
				// The "status" key matches the panel created in InitializeComponent.
				UltraStatusPanel panel = statusBar.Panels["status"];
				panel.Text = status;
				panel.ToolTipText = status;
				// Update repaints the status bar at once instead of waiting for the next pass of
				// the message loop.
				statusBar.Update();
			}
			catch (Exception) // Ignore unhandled exceptions in the status bar.
			{
			}
		}

		#endregion


		#endregion

		#region Public Dialog Methods

		// The following methods are called from editor when the editor is used in a dockpanel.
		#region IFindReplaceHandler Members

		public FindReplaceResult Find(FindReplaceDirection direction)
		{
			// Unlike the toolbar handlers, the find and replace methods forward to the result
			// control without checking whether it is enabled.
			return resultControl1.Find(direction);
		}

		public string GetSelectedText()
		{
			return resultControl1.GetSelectedText();
		}

		public FindReplaceResult MarkAll()
		{
			return resultControl1.MarkAll();
		}

		public FindReplaceResult Replace(FindReplaceDirection direction)
		{
			return resultControl1.Replace(direction);
		}

		public FindReplaceResult ReplaceAll()
		{
			return resultControl1.ReplaceAll();
		}

		public bool UpdateOptions()
		{
			return resultControl1.UpdateOptions();
		}

		#endregion

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the status bar with two keyed panels: "status" springs to fill the width, and
		/// "sccInfo" starts hidden until UpdateSccInfoPanel or ShowSccInfoPanel shows it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsChildForm));
			this.resultControl1 = new ResultControl();
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// resultControl1
			// 
			this.resultControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resultControl1.Location = new System.Drawing.Point(0, 0);
			this.resultControl1.Name = "resultControl1";
			this.resultControl1.Size = new System.Drawing.Size(623, 501);
			this.resultControl1.TabIndex = 0;
			// 
			// statusBar
			// 
			this.statusBar.ImageList = this.imageList1;
			this.statusBar.Location = new System.Drawing.Point(0, 478);
			this.statusBar.Name = "statusBar";
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.statusBar.PanelAppearance = appearance1;
			ultraStatusPanel1.Key = "status";
			ultraStatusPanel1.MinWidth = 200;
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel2.Key = "sccInfo";
			ultraStatusPanel2.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Adjustable;
			ultraStatusPanel2.Visible = false;
			ultraStatusPanel2.WrapText = Infragistics.Win.DefaultableBoolean.False;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
				ultraStatusPanel1,
				ultraStatusPanel2});
			this.statusBar.Size = new System.Drawing.Size(623, 23);
			this.statusBar.TabIndex = 1;
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "sourceControlAdded.png");
			this.imageList1.Images.SetKeyName(1, "sourceControlAddedMissing.png");
			this.imageList1.Images.SetKeyName(2, "sourceControlCheckin.png");
			this.imageList1.Images.SetKeyName(3, "sourceControlCheckout.png");
			this.imageList1.Images.SetKeyName(4, "sourceControlCheckoutMissing.png");
			this.imageList1.Images.SetKeyName(5, "sourceControlCheckoutOther.png");
			this.imageList1.Images.SetKeyName(6, "sourceControlCheckoutOtherMissing.png");
			this.imageList1.Images.SetKeyName(7, "sourceControlLaunchClient.png");
			this.imageList1.Images.SetKeyName(8, "sourceControlLocked.png");
			this.imageList1.Images.SetKeyName(9, "sourceControlLockedMissing.png");
			this.imageList1.Images.SetKeyName(10, "sourceControlNotAvailable.png");
			this.imageList1.Images.SetKeyName(11, "sourceControlNotAvailableMissing.png");
			// 
			// ResultsChildForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(623, 501);
			this.Controls.Add(this.resultControl1);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ResultsChildForm";
			this.ShowInTaskbar = false;
			this.Text = "ResultsChildForm";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
