/*
 * Runs a two-step pause of the selected services on a worker thread and shows each step in the
 * inherited progress dialog. Execute is called by the base dialog once the form is visible. It
 * first queues GatherInfo for every service on a thread pool and counts how many services got
 * service info. After a confirmation, it queues PauseService for every service on the same pool.
 * Both worker methods report per-row status through the base class's Invoke-marshalled helpers and
 * advance the progress bar in a finally block, so the bar fills to the service count in each step
 * even for failed or skipped services.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Infragistics.Win.UltraWinProgressBar;

using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.Threading.SimpleThreadPool;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.MessageBoxExs;

namespace PeltaVik.ServiceProcess.UI
{
    public class PauseServiceProgressDialog : ServiceControlProgressDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Constructors

        public PauseServiceProgressDialog()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Restores the settings of this form.
            if (!this.DesignMode)
            {
                // Restores under the same key that OnClosing saves to, so the stored form state
                // carries over from one opening of the dialog to the next; this is skipped in the
                // designer.
                FormSettings.Instance.RestoreState("ServiceControlProgressDialog", this, false);
            }
        }

        // Methods

        protected override void Execute(ServiceManager manager)
        {
            try
            {
                // Ask the user to gather information about the service(s). Stop if the user denies permission.
                if (!ConfirmGatherInfo())
                {
                    // The finally block still runs after this return; its helpers check IsDisposed
                    // first, so they do nothing if closing has already disposed the form.
                    SafeClose();
                    return;
                }

                // Gather information about the service(s).
                SimpleThreadPool pool = new SimpleThreadPool(ServiceSettings.Instance.ManageThreadCount);
                SetProgressBarVisible(true);
                // The maximum is the total service count, matching one increment per queued job.
                // Example: two machines with 3 and 2 services give a maximum of 5, and the bar is
                // full after the 5th GatherInfo call.
                SetProgressBarMaximum(manager.GetServiceCount());
                ResetProgressBarValue();
                UpdateMainStatus("Gathering information (Step 1 of 2)...");
                foreach (ManagedMachine machine in manager.Machines)
                {
                    foreach (ManagedService machineService in machine.Services)
                    {
                        pool.QueueUserWorkItem(new WaitCallback(GatherInfo), machineService);
                    }
                }
                pool.WaitUntilCompleted();

                // Determine if atleast one service has valid information.
                int count = 0;
                // Counts the services that have ServiceInfo, the value PauseService needs; with a
                // count of zero there is nothing to pause.
                foreach (ManagedMachine machine in manager.Machines)
                {
                    foreach (ManagedService machineService in machine.Services)
                    {
                        if (machineService.ServiceInfo != null)
                        {
                            count++;
                        }
                    }
                }

                // Stop if pausing is not possible; otherwise, continue.
                if (0 == count)
                {
                    // Returning here skips the pause step; the finally block still hides the bar
                    // and enables Close, which is then the only way to leave the dialog.
                    ShowMessageBox("Combine cannot pause any of the selected services. Please see individual items for specific errors.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    UpdateMainStatus("Unable to perform pause operation");
                    return;
                }

                // Ask the user to pause the service(s). Stop if the user denies permission.
                if (!ConfirmPauseService())
                {
                    UpdateMainStatus("Cancelled pause operation");
                    return;
                }

                // Pause the service(s).
                ResetProgressBarValue();
                // The bar is reset but its maximum is kept, because step 2 queues the same set of
                // services. Example: with 5 services of which 2 lack info, all 5 jobs still run,
                // the 2 return early but increment in finally, and the bar again reaches 5.
                UpdateMainStatus("Pausing services (Step 2 of 2)...");
                foreach (ManagedMachine machine in manager.Machines)
                {
                    foreach (ManagedService machineService in machine.Services)
                    {
                        pool.QueueUserWorkItem(new WaitCallback(PauseService), machineService);
                    }
                }
                pool.WaitUntilCompleted();

                // Done.
                UpdateMainStatus("Completed pause operation");
            }
            finally
            {
                // Runs on every exit path, including cancellations and exceptions, so the Close
                // button, disabled by the designer, becomes usable; the window's own close box is
                // turned off by the base class.
                SetProgressBarVisible(false);
                SetCloseButtonEnabled(true);
            }
        }

        /// <summary>
        /// Saving happens before the base handler runs, under the key the constructor restores
        /// from; the designer skips it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Save the settings of this form.
            if (!this.DesignMode)
            {
                FormSettings.Instance.SaveState("ServiceControlProgressDialog", this, false);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Can be called from the worker thread; it re-enters itself on the UI thread through
        /// Invoke and passes the answer out through the captured retVal. When the confirmation is
        /// turned off in settings, it returns true without asking. Checking the save-response box
        /// clears that setting whichever button was pressed, so later runs go straight to
        /// gathering.
        /// </summary>
        private bool ConfirmGatherInfo()
        {
            bool retVal = false;
            if (InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            retVal = ConfirmGatherInfo();
                        }));
            }
            else if (ServiceSettings.Instance.ShowGatherInfoConfirmation)
            {
                MessageBoxEx mbox = new MessageBoxEx
                {
                    AllowSaveResponse = true,
                    Caption = "TorvoLio Combine",
                    Icon = MessageBoxExIcon.Question,
                    SaveResponseText = "Do not show this message again",
                    Text = "Combine must gather information about the service(s) before performing the pause operation. Would you like to continue?",
                    UseSavedResponse = false,
                };
                mbox.AddButtons(MessageBoxButtons.YesNo);
                string response = mbox.Show(this);
                // The box returns the chosen button as a string; only a case-insensitive "yes"
                // counts as consent, and any other reply, including none, counts as refusal.
                retVal = (string.Compare(response, "yes", StringComparison.OrdinalIgnoreCase) == 0);
                if (mbox.SavedResponseValue)
                {
                    ServiceSettings.Instance.ShowGatherInfoConfirmation = false;
                }
            }
            else
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Uses the same Invoke pattern as ConfirmGatherInfo, but it always asks and offers no
        /// saved-response option.
        /// </summary>
        private bool ConfirmPauseService()
        {
            bool retVal = false;
            if (InvokeRequired)
            {
                Invoke(
                    new MethodInvoker(
                        delegate()
                        {
                            retVal = ConfirmPauseService();
                        }));
            }
            else
            {
                string text = "Combine is ready to pause the service(s). Would you like to continue?";
                DialogResult result = MessageBox.Show(this, text, "TorvoLio Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                retVal = (DialogResult.Yes == result);
            }
            return retVal;
        }

        /// <summary>
        /// Pool callback for step 1. A state that is not a ManagedService returns at once but still
        /// advances the bar through finally. The row shows an hourglass while UpdateServiceInfo
        /// runs, then a cleared status with the service icon, or the exception text with the error
        /// icon; ServiceControlException messages are shown as they are, and other exceptions get a
        /// prefix.
        /// </summary>
        private void GatherInfo(object state)
        {
            try
            {
                ManagedService service = state as ManagedService;
                if (null == service)
                {
                    return;
                }
                UpdateServiceStatus(service, "Gathering information", ServiceControlProgressDialog.ImageType.HourGlass);
                try
                {
                    service.UpdateServiceInfo();
                    UpdateServiceStatus(service, string.Empty, ServiceControlProgressDialog.ImageType.Service);
                }
                catch (ServiceControlException ex)
                {
                    UpdateServiceStatus(service, Lawg.GetExceptionMessages(ex), ServiceControlProgressDialog.ImageType.Error);
                }
                catch (Exception ex)
                {
                    UpdateServiceStatus(service, "Could not gather service information: " + Lawg.GetExceptionMessages(ex), ServiceControlProgressDialog.ImageType.Error);
                }
            }
            finally
            {
                IncrementProgressBarValue();
            }
        }

        /// <summary>
        /// Pool callback for step 2. A service without ServiceInfo is skipped without touching its
        /// row, so an error left by the gather step stays visible. On success, the status column
        /// shows the description of the returned pause result.
        /// </summary>
        private void PauseService(object state)
        {
            try
            {
                ManagedService service = state as ManagedService;
                ManagedServiceInfo info = (null != service) ? service.ServiceInfo : null;
                if (null == info)
                {
                    return;
                }
                UpdateServiceStatus(service, "Pausing service", ServiceControlProgressDialog.ImageType.HourGlass);
                try
                {
                    ManagedServicePauseResult result = info.Pause();
                    UpdateServiceStatus(service, EnumEx.GetDescription(result, null), ServiceControlProgressDialog.ImageType.Service);
                }
                catch (ServiceControlException ex)
                {
                    UpdateServiceStatus(service, Lawg.GetExceptionMessages(ex), ServiceControlProgressDialog.ImageType.Error);
                }
                catch (Exception ex)
                {
                    UpdateServiceStatus(service, Lawg.GetExceptionMessages(ex), ServiceControlProgressDialog.ImageType.Error);
                }
            }
            finally
            {
                IncrementProgressBarValue();
            }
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PauseServiceProgressDialog
            // 
            // The scaling and size are the base dialog's: set again here, Mono scales the controls a
            // second time and the Close button ends outside the window.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PauseServiceProgressDialog";
            this.Text = "Pause Service";
            this.ResumeLayout(false);

        }
    }
}
