/*
 * Provides the base progress dialog for service operations: a list with one row per managed
 * service, a status label, a progress bar and a Close button. OnLoad builds a ServiceManager from
 * Clients, fills the list, and starts a thread that waits for the form to be visible and then
 * calls the overridable Execute. The protected helpers may be called from that thread; each checks
 * IsDisposed, re-invokes itself on the UI thread when needed, and only then touches controls. Rows
 * are tied to services through their Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using Infragistics.Win.UltraWinProgressBar;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;


namespace PeltaVik.ServiceProcess.UI
{
    public class ServiceControlProgressDialog : Form, IPersistFormState
    {
        // Enums

        protected enum ExecutionStage
        {
            BeforeGather,
            AfterGather,
            BeforeExecute,
            AfterExecute
        }

        /// <summary>
        /// Values other than Leave are indices into imageList1 (0 service, 1 error, 2 hourglass,
        /// matching the key order in InitializeComponent); Leave, which is -1, tells
        /// UpdateServiceStatus to keep the row's current image.
        /// </summary>
        protected enum ImageType
        {
            Leave = -1,
            Service,
            Error,
            HourGlass
        };

        // Fields

        readonly ListViewColumnSorterEx columnSorter;
        /// <summary>
        /// Runs ThreadFunc, and through it Execute, off the UI thread; it is assigned once in
        /// OnLoad.
        /// </summary>
        private Thread controlThread;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Properties

        protected override CreateParams CreateParams
        {
            get
            {
                // CS_NOCLOSE is the Win32 class style that disables the window's close box, so the
                // dialog closes only through the Close button or code such as SafeClose.
                const int CS_NOCLOSE = 0x200;
                CreateParams cp = base.CreateParams;
                cp.ClassStyle = cp.ClassStyle | CS_NOCLOSE;
                return cp;
            }
        }

        /// <summary>
        /// Reads or writes Enabled from any thread: the getter reports false after disposal and
        /// otherwise reads on the UI thread via Invoke; the setter calls itself inside Invoke so
        /// that the assignment happens on the UI thread.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SafeEnabled
        {
            get
            {
                if (this.IsDisposed)
                {
                    return false;
                }
                else if (this.InvokeRequired)
                {
                    bool result = false;
                    Invoke(
                        new MethodInvoker(
                            delegate()
                            {
                                result = Enabled;
                            }));
                    return result;
                }
                else
                {
                    return Enabled;
                }
            }
            set
            {
                if (this.IsDisposed)
                {
                    return;
                }
                else if (this.InvokeRequired)
                {
                    Invoke(
                        (MethodInvoker)(
                            () =>
                            {
                                SafeEnabled = value;
                            }));
                }
                else
                {
                    Enabled = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as SafeEnabled, applied to Visible; ThreadFunc polls this getter, and it
        /// returns false once the form is disposed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SafeVisible
        {
            get
            {
                if (this.IsDisposed)
                {
                    return false;
                }
                else if (this.InvokeRequired)
                {
                    bool result = false;
                    Invoke(
                        new MethodInvoker(
                            delegate()
                            {
                                result = Visible;
                            }));
                    return result;
                }
                else
                {
                    return Visible;
                }
            }
            set
            {
                if (this.IsDisposed)
                {
                    return;
                }
                else if (this.InvokeRequired)
                {
                    Invoke(
                        (MethodInvoker)(
                            () =>
                            {
                                SafeVisible = value;
                            }));
                }
                else
                {
                    Visible = value;
                }
            }
        }

        // Constructors

        public ServiceControlProgressDialog()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Creates a column sorter.
            if (!this.DesignMode)
            {
                // Starts sorted ascending on the machine column, index 0, matching the designer's
                // Sorting value; outside design mode only, so columnSorter stays null in the
                // designer.
                this.columnSorter = new ListViewColumnSorterEx { Column = 0, SortOrder = SortOrder.Ascending };
                this.listView.ListViewItemSorter = this.columnSorter;
            }
        }

        // Methods

        #region IPersistFormState Members

        public void RestoreFormState(FormState state)
        {
            // Each width is read in its own try block, so a missing or unparsable value for one
            // column still lets the others be restored. An empty value keeps the designer width; a
            // value like "abc" makes Convert.ToInt32 throw, the exception is dropped, and the
            // column stays at 150.
            string value;
            try
            {
                value = state.GetValue("ListView_Machine_Width");
                if (value.Length != 0)
                {
                    int width = Convert.ToInt32(value);
                    this.machineColumn.Width = width;
                }
            }
            catch (Exception)
            {
                // Disregard any errors.
            }
            try
            {
                value = state.GetValue("ListView_Service_Width");
                if (value.Length != 0)
                {
                    int width = Convert.ToInt32(value);
                    this.serviceColumn.Width = width;
                }
            }
            catch (Exception)
            {
                // Disregard any errors.
            }

            try
            {
                value = state.GetValue("ListView_Progress_Width");
                if (value.Length != 0)
                {
                    int width = Convert.ToInt32(value);
                    this.progressColumn.Width = width;
                }
            }
            catch (Exception)
            {
                // Disregard any errors.
            }
        }

        /// <summary>
        /// Writes the three keys that RestoreFormState reads, as decimal strings of the current
        /// widths.
        /// </summary>
        public void SaveFormState(FormState state)
        {
            // Save the width of each column.

            state.AddValue("ListView_Machine_Width", this.machineColumn.Width.ToString());
            state.AddValue("ListView_Service_Width", this.serviceColumn.Width.ToString());
            state.AddValue("ListView_Progress_Width", this.progressColumn.Width.ToString());
        }

        #endregion

        /// <summary>
        /// Clients must be filled before the form loads. Each client is added to a new
        /// ServiceManager, the rows are built, and then the worker thread receives the manager as
        /// its start argument.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                ServiceManager manager = new ServiceManager();
                foreach (IServiceClientInfo client in this.Clients)
                {
                    manager.AddClient(client);
                }
                PopulateListView(manager);

                // Execute blocks for the whole operation, through pool waits and message boxes, so
                // it runs here instead of on the UI thread; its UI access goes through the
                // Invoke-based helpers.
                controlThread = new Thread(ThreadFunc);
                controlThread.Start(manager);
            }
        }

        protected virtual void Execute(ServiceManager manager)
        {
            // Derived dialogs override Execute with the actual operation; the base version only
            // throws.
            throw new Exception("This method must be implemented by a derived class.");
        }

        /// <summary>
        /// Called once per finished job from pool threads; each call is marshalled to the UI
        /// thread, so concurrent increments are applied one at a time.
        /// </summary>
        protected void IncrementProgressBarValue()
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(IncrementProgressBarValue));
            }
            else
            {
                int newValue = this.progressBar.Value + 1;
                // Increments past Maximum are ignored, so extra calls leave the bar full. Example:
                // with Maximum 5 and Value 5, newValue 6 is dropped.
                if (newValue <= this.progressBar.Maximum)
                {
                    this.progressBar.Value = newValue;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch with one row per service per machine: machine display
        /// name, service name, and an empty status at SubItems[2]. The service object goes in Tag
        /// so that UpdateServiceStatus can find the row.
        /// </summary>
        protected void PopulateListView(ServiceManager manager)
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            PopulateListView(manager);
                        }));
            }
            else
            {
                this.listView.Items.Clear();
                foreach (ManagedMachine machine in manager.Machines)
                {
                    foreach (ManagedService service in machine.Services)
                    {
                        // Add an item to the listview.
                        ListViewItem item = new ListViewItem { Text = machine.DisplayName, ImageIndex = (int)ImageType.Service };
                        item.SubItems.Add(service.Name);
                        item.SubItems.Add(string.Empty);
                        item.Tag = service;
                        this.listView.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Sets only the value; the maximum stays as last set.
        /// </summary>
        protected void ResetProgressBarValue()
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(ResetProgressBarValue));
            }
            else
            {
                this.progressBar.Value = 0;
            }
        }

        /// <summary>
        /// Closes on the UI thread; Execute uses it when it ends before doing any work.
        /// </summary>
        protected void SafeClose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(SafeClose));
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// The button starts disabled in the designer; the derived Execute enables it when its work
        /// ends.
        /// </summary>
        protected void SetCloseButtonEnabled(bool enabled)
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            SetCloseButtonEnabled(enabled);
                        }));
            }
            else
            {
                this.closeButton.Enabled = enabled;
            }
        }

        /// <summary>
        /// Set before jobs are queued, so that IncrementProgressBarValue has the right upper bound.
        /// </summary>
        protected void SetProgressBarMaximum(int maximum)
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            SetProgressBarMaximum(maximum);
                        }));
            }
            else
            {
                this.progressBar.Maximum = maximum;
            }
        }

        protected void SetProgressBarVisible(bool visible)
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            SetProgressBarVisible(visible);
                        }));
            }
            else
            {
                this.progressBar.Visible = visible;
            }
        }

        /// <summary>
        /// Returns the clicked button; OK is only the starting value, replaced by MessageBox.Show
        /// on the UI thread or by the marshalled recursive call.
        /// </summary>
        protected DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult retVal = DialogResult.OK;
            if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            retVal = ShowMessageBox(text, buttons, icon);
                        }));
            }
            else
            {
                retVal = MessageBox.Show(this, text, "TorvoLio Combine", buttons, icon);
            }
            return retVal;
        }

        /// <summary>
        /// Changes only the status text; Leave keeps the row's current image.
        /// </summary>
        protected void UpdateServiceStatus(ManagedService service, string status)
        {
            UpdateServiceStatus(service, status, ImageType.Leave);
        }

        /// <summary>
        /// On the UI thread, scans every row and updates each one whose Tag is the same object as
        /// service; Tag is typed object, so this is a reference comparison. The status goes into
        /// the third column, and the image changes only when imageType is not Leave. A service with
        /// no row changes nothing.
        /// </summary>
        protected void UpdateServiceStatus(ManagedService service, string status, ImageType imageType)
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            UpdateServiceStatus(service, status, imageType);
                        }));
            }
            else
            {
                foreach (ListViewItem item in this.listView.Items)
                {
                    if (service == item.Tag)
                    {
                        item.SubItems[2].Text = status;
                        if (ImageType.Leave != imageType)
                        {
                            item.ImageIndex = (int)imageType;
                        }
                    }
                }
            }
        }

        protected void UpdateMainStatus(string status)
        {
            if (this.IsDisposed)
            {
                return;
            }
            else if (this.InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            UpdateMainStatus(status);
                        }));
            }
            else
            {
                this.progressLabel.Text = status;
            }
        }

        /// <summary>
        /// Clicking the current sort column flips its direction; clicking another column makes it
        /// the sort column, ascending. Example: clicking Service Name twice sorts it ascending,
        /// then descending.
        /// </summary>
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == this.columnSorter.Column)
            {
                // Reverse the current sort direction.
                this.columnSorter.ToggleSortOrder();
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.columnSorter.Column = e.Column;
                this.columnSorter.SortOrder = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listView.Sort();
        }

        /// <summary>
        /// Polls SafeVisible every 100 ms, so Execute starts only after the form has been shown;
        /// the manager arrives as the thread's start object.
        /// </summary>
        private void ThreadFunc(object state)
        {
            // Wait until the form the be visible.
            while (!SafeVisible)
            {
                Thread.Sleep(100);
            }

            // Start the function.
            Execute(state as ServiceManager);
        }

        /// <summary>
        /// Read once in OnLoad; clients added after loading get no rows.
        /// </summary>
        public List<IServiceClientInfo> Clients { get; } = new List<IServiceClientInfo>();

        /// <summary>
        /// Reachable only after the derived Execute enables the button, since the window's close
        /// box is disabled.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Close button starts disabled, the progress bar starts hidden, and the label reads
        /// "Loading..." until Execute changes them; the image key order here fixes the ImageType
        /// indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceControlProgressDialog));
            this.closeButton = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.machineColumn = new System.Windows.Forms.ColumnHeader();
            this.serviceColumn = new System.Windows.Forms.ColumnHeader();
            this.progressColumn = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.progressLabel = new System.Windows.Forms.Label();
            this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.SuspendLayout();
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.Enabled = false;
            this.closeButton.Location = new System.Drawing.Point(443, 322);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "&Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.machineColumn,
            this.serviceColumn,
            this.progressColumn});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(12, 38);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(506, 278);
            this.listView.SmallImageList = this.imageList1;
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // machineColumn
            // 
            this.machineColumn.Text = "Machine Name";
            this.machineColumn.Width = 150;
            // 
            // serviceColumn
            // 
            this.serviceColumn.Text = "Service Name";
            this.serviceColumn.Width = 150;
            // 
            // progressColumn
            // 
            this.progressColumn.Text = "Status";
            this.progressColumn.Width = 110;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "databaseAssembly.png");
            this.imageList1.Images.SetKeyName(1, "errorSmall.png");
            this.imageList1.Images.SetKeyName(2, "hourglass.png");
            // 
            // progressLabel
            // 
            this.progressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressLabel.Location = new System.Drawing.Point(12, 12);
            this.progressLabel.Margin = new System.Windows.Forms.Padding(3);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(506, 20);
            this.progressLabel.TabIndex = 0;
            this.progressLabel.Text = "Loading...";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progressBar.Location = new System.Drawing.Point(12, 325);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(156, 18);
            this.progressBar.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Segmented;
            this.progressBar.TabIndex = 2;
            this.progressBar.Text = "[Formatted]";
            this.progressBar.TextVisible = false;
            this.progressBar.Visible = false;
            // 
            // ServiceControlProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(530, 355);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.closeButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceControlProgressDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Service Control";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader machineColumn;
        private System.Windows.Forms.ColumnHeader serviceColumn;
        private System.Windows.Forms.ColumnHeader progressColumn;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Unlike the other controls, the label is protected, so derived forms can reach it
        /// directly; UpdateMainStatus writes to it.
        /// </summary>
        protected System.Windows.Forms.Label progressLabel;
        private UltraProgressBar progressBar;
    }
}
