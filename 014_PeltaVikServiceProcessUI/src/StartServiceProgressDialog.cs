/*
 * Starts the selected services in stages from a progress dialog. After an optional prompt, Execute
 * runs three passes over every service of every machine on a shared SimpleThreadPool, waiting for
 * each pass to end before the next begins: refresh each service's information, check its
 * dependencies, then start it. The dependency pass clears ServiceInfo on services whose check
 * raises a ServiceControlException and collects their unstarted dependencies into parentServices.
 * The user sees that list in a confirmation before the start pass. Every work item advances one
 * progress bar sized to the service count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PeltaVik.Collections.Generic;
using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.ServiceProcess;
using PeltaVik.Threading.SimpleThreadPool;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.MessageBoxExs;

namespace PeltaVik.ServiceProcess.UI
{
   public class StartServiceProgressDialog : ServiceControlProgressDialog
   {
      #region Fields (2) 

      /// <summary>
      /// Dependencies of the selected services that are neither running nor starting. The list is
      /// recreated for each run, filled concurrently by CheckDepends under a lock on the list
      /// itself, and read by ConfirmStartService.
      /// </summary>
      private List<ManagedServiceInfo> parentServices;
      private System.ComponentModel.IContainer components = null;

      #endregion Fields 

      #region Constructors (1) 

      public StartServiceProgressDialog()
      {
         InitializeComponent();

         if (!DesignMode)
         {
            // The start and stop dialogs use the same settings key, so they share one saved window
            // state.
            FormSettings.Instance.RestoreState("ServiceControlProgressDialog", this, false);
         }
      }

      #endregion Constructors 

      #region Methods (7) 

      // Protected Methods (2) 

      protected override void Execute(ServiceManager manager)
      {
         // The finally block hides the bar and enables Close on every exit: a declined prompt, no
         // startable service, cancellation, completion or an exception.
         try
         {
            // ask the user if they want to gather information
            if (!ConfirmGatherInfo())
            {
               SafeClose();
               return;
            }

            // initialize the thread pool
            SimpleThreadPool threadPool = new SimpleThreadPool(ServiceSettings.Instance.ManageThreadCount);

            // make the progress bar display
            SetProgressBarVisible(true);
            // The bar maximum is the manager's service count. Each pass resets the bar, and every
            // queued item adds one in its finally block, even when it returns early or fails.
            SetProgressBarMaximum(manager.GetServiceCount());

            // step 1: gather service information
            ResetProgressBarValue();
            UpdateMainStatus("Gathering information (Step 1 of 3)...");
            foreach (ManagedMachine machine in manager.Machines)
            {
               foreach (ManagedService service in machine.Services)
               {
                  threadPool.QueueUserWorkItem(GatherInfo, service);
               }
            }
            threadPool.WaitUntilCompleted();

            // step 2: check the dependencies of the services we are trying to start
            parentServices = new List<ManagedServiceInfo>();
            ResetProgressBarValue();
            UpdateMainStatus("Checking dependencies (Step 2 of 3)...");
            // CheckDepends does nothing while parentServices is null, so the list must exist
            // before these items are queued.
            foreach (ManagedMachine machine in manager.Machines)
            {
               foreach (ManagedService service in machine.Services)
               {
                  threadPool.QueueUserWorkItem(CheckDepends, service);
               }
            }
            threadPool.WaitUntilCompleted();

            // step 3: confirm the start operation
            int count = 0;
            // Counts the services still eligible to start. For example, five selected services
            // with two cleared give a count of three and the run continues, while a count of zero
            // ends it with an error.
            foreach (ManagedMachine machine in manager.Machines)
            {
               foreach (ManagedService service in machine.Services)
               {
                  if (service.ServiceInfo != null)
                  {
                     count++;
                  }
               }
            }

            if (count == 0)
            {
               ShowMessageBox("Combine cannot start any of the selected services. Please see individual items for specific errors.",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
               UpdateMainStatus("Unable to perform start operation");
               return;
            }

            // All pool work has finished here, so the prompt reads a parentServices list that no
            // longer changes.
            if (!ConfirmStartService())
            {
               UpdateMainStatus("Cancelled start operation");
               return;
            }

            // step 4: start services
            ResetProgressBarValue();
            UpdateMainStatus("Starting services (Step 3 of 3)...");
            foreach (ManagedMachine machine in manager.Machines)
            {
               foreach (ManagedService service in machine.Services)
               {
                  // Every service is queued; StartService skips the cleared ones but still
                  // advances the bar.
                  threadPool.QueueUserWorkItem(StartService, service);
               }
            }
            threadPool.WaitUntilCompleted();

            UpdateMainStatus("Completed start operation");
         }
         finally
         {
            SetProgressBarVisible(false);
            SetCloseButtonEnabled(true);
         }
      }
      protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
      {
         if (!DesignMode)
         {
            FormSettings.Instance.SaveState("ServiceControlProgressDialog", this, false);
         }

         base.OnClosing(e);
      }
      // Private Methods (5) 

      private void CheckDepends(object state)
      {
         // Skips services without ServiceInfo, and skips all checking while parentServices is
         // null; the finally block still advances the bar in both cases.
         try
         {
            ManagedService service = state as ManagedService;
            ManagedServiceInfo serviceInfo = (service != null) ? service.ServiceInfo : null;

            if (serviceInfo == null)
            {
               return;
            }

            if (parentServices == null)
            {
               return;
            }

            UpdateServiceStatus(service, "Checking dependencies", ImageType.HourGlass);

            try
            {
               serviceInfo.VerifyServicesDependedOnCanStart();

               // Dependencies are collected only while this service is itself neither running nor
               // starting.
               if ((serviceInfo.ServicesDependedOn != null) && !serviceInfo.IsRunningOrStarting())
               {
                  foreach (ManagedServiceInfo info in serviceInfo.ServicesDependedOn)
                  {
                     if (!info.IsRunningOrStarting())
                     { 
                        // Contains and Add run under one lock because many pool threads add at
                        // once; an entry already present is not added again.
                        lock (parentServices)
                        {
                           if (!parentServices.Contains(info))
                           {
                              parentServices.Add(info);
                           }
                        }
                     }
                  }
               }

               UpdateServiceStatus(service, string.Empty, ImageType.Service);
            }
            catch (ServiceControlException ex)
            {
               // unable to start the service - blank out the service info so we don't try to start it
               service.ServiceInfo = null;
               // The service also drops out of Execute's eligible count, and its exception
               // messages become its status.
               UpdateServiceStatus(service, Lawg.GetExceptionMessages(ex), ImageType.Error);
            }
            catch (Exception)
            {
               // all manageable exceptions thrown are ServiceControlExceptions
            }
         }
         finally
         {
            IncrementProgressBarValue();
         }
      }
      /// <summary>
      /// Returns true without asking when ShowGatherInfoConfirmation is off. Called from a non-UI
      /// thread, it re-enters itself through Invoke and passes the answer out through the captured
      /// retVal.
      /// </summary>
      private bool ConfirmGatherInfo()
      {
         bool retVal = false;

         if (InvokeRequired)
         {
            Invoke(new MethodInvoker(delegate { retVal = ConfirmGatherInfo(); }));
         }
         else if (ServiceSettings.Instance.ShowGatherInfoConfirmation)
         {
            MessageBoxEx messageBoxEx = new MessageBoxEx();
            messageBoxEx.AllowSaveResponse = true;
            messageBoxEx.Caption = "TorvoLio Combine";
            messageBoxEx.Icon = MessageBoxExIcon.Question;
            messageBoxEx.SaveResponseText = "Do not show this message again";
            messageBoxEx.Text = new StringBuilder().Append("Combine must gather information about the service(s) before performing the start operation. ")
                                                 .Append("Would you like to continue?").ToString();
            messageBoxEx.UseSavedResponse = false;
            messageBoxEx.AddButtons(MessageBoxButtons.YesNo);
            string response = messageBoxEx.Show(this);
            // The result is a button text; only a case-insensitive match with yes counts as
            // consent.
            retVal = string.Compare(response, "yes", StringComparison.OrdinalIgnoreCase) == 0;

            // A ticked save box turns the prompt off whatever the answer, so later calls return
            // true without asking.
            if (messageBoxEx.SavedResponseValue)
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
      private bool ConfirmStartService()
      {
         bool retVal = false;

         if (InvokeRequired)
         {
            Invoke(new MethodInvoker(delegate { retVal = ConfirmStartService(); }));
         }
         else
         {
            lock (parentServices)
            {
               string dialogStr = string.Empty;

               // create a string of the services we need to start
               if ((parentServices != null) && (parentServices.Count > 0))
               {
                  // The case-insensitive set drops repeated display names, so a dependency found
                  // on several machines is listed once.
                  OrderedSet<string> processes = new OrderedSet<string>(StringComparer.CurrentCultureIgnoreCase);

                  foreach (ManagedServiceInfo info in parentServices)
                  {
                     processes.Add(info.DisplayName);
                  }

                  dialogStr = new StringBuilder().Append("The following service(s) must be started on 1 or more boxes in order to start the given service(s):\n").ToString();

                  // At most 15 names are listed. With 20 names, entries 0 to 14 become
                  // tab-indented lines, and the check below adds "..." for the other five.
                  for (int index = 0; index < processes.Count; index++)
                  {
                     if (index >= 15)
                     {
                        break;
                     }

                     dialogStr += new StringBuilder().Append("\t").Append(processes[index]).Append("\n").ToString();
                  }

                  if (processes.Count > 15)
                  {
                     dialogStr += "\t...\n";
                  }

                  dialogStr += "\n";
               }

               dialogStr += "Combine is ready to start/continue the service(s). Would you like to continue?";
               DialogResult result = MessageBox.Show(this,
                                                     dialogStr,
                                                     "TorvoLio Combine",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Question);
               retVal = (DialogResult.Yes == result);
            }
         }

         return retVal;
      }
      /// <summary>
      /// Runs on a pool thread. Exceptions other than ServiceControlException get a "Could not
      /// gather service information" prefix, and the bar always advances.
      /// </summary>
      private void GatherInfo(object state)
      {
         try
         {
            ManagedService service = state as ManagedService;

            if (service == null)
            {
               return;
            }

            UpdateServiceStatus(service, "Gathering information", ImageType.HourGlass);

            try
            {
               service.UpdateServiceInfo();
               UpdateServiceStatus(service, string.Empty, ImageType.Service);
            }
            catch (ServiceControlException sce)
            {
               UpdateServiceStatus(service, Lawg.GetExceptionMessages(sce), ImageType.Error);
            }
            catch (Exception ex)
            {
               UpdateServiceStatus(service,
                                   new StringBuilder().Append("Could not gather service information: ").Append(Lawg.GetExceptionMessages(ex)).ToString(),
                                   ImageType.Error);
            }
         }
         finally
         {
            IncrementProgressBarValue();
         }
      }
      /// <summary>
      /// Starts one service whose ServiceInfo survived the earlier passes, reporting either the
      /// result description or the exception messages.
      /// </summary>
      private void StartService(object state)
      {
         try
         {
            ManagedService service = state as ManagedService;
            ManagedServiceInfo serviceInfo = (service != null) ? service.ServiceInfo : null;

            if (serviceInfo == null)
            {
               return;
            }

            UpdateServiceStatus(service, "Starting service", ImageType.HourGlass);

            try
            {
               ManagedServiceStartResult result = serviceInfo.Start();
               UpdateServiceStatus(service, result.GetDescription(), ImageType.Service);
            }
            catch (ServiceControlException sce)
            {
               UpdateServiceStatus(service, Lawg.GetExceptionMessages(sce), ImageType.Error);
            }
            catch (Exception ex)
            {
               UpdateServiceStatus(service, Lawg.GetExceptionMessages(ex), ImageType.Error);
            }
         }
         finally
         {
            IncrementProgressBarValue();
         }
      }

      #endregion Methods 

      #region IDisposable Members

      /// <summary>
      /// Disposes the designer container only on explicit disposal, then lets the base form clean
      /// up.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion

      #region Windows Form Designer generated code

      private void InitializeComponent()
      {
            this.SuspendLayout();
            // 
            // StartServiceProgressDialog
            // 
            // The scaling and size are the base dialog's: set again here, Mono scales the controls a
            // second time and the Close button ends outside the window.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StartServiceProgressDialog";
            this.Text = "Start/Continue Service";
            this.ResumeLayout(false);

        }

      #endregion
   }
}
