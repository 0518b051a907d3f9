/*
 * Stops the selected services in stages from a progress dialog. After an optional prompt, Execute
 * makes three passes over every service of every machine on one SimpleThreadPool, each pass
 * finishing before the next begins: gather information, check dependent services, then stop.
 * Services whose dependency check raises a ServiceControlException lose their ServiceInfo and are
 * skipped afterwards. Running dependents found along the way are gathered into childServices and
 * listed in the confirmation shown before the stop pass. A single progress bar, sized to the
 * service count, is reset for each pass and advanced by each work item.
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
   public class StopServiceProgressDialog : ServiceControlProgressDialog
   {
      #region Fields (2) 

      /// <summary>
      /// Dependent services of the selection that are neither stopped nor stopping. The list is
      /// created fresh before the dependency pass, added to by CheckDepends threads under a lock on
      /// the list, and listed by ConfirmStopService.
      /// </summary>
      private List<ManagedServiceInfo> childServices;
      private System.ComponentModel.IContainer components = null;

      #endregion Fields 

      #region Constructors (1) 

      public StopServiceProgressDialog()
      {
         InitializeComponent();

         if (!DesignMode)
         {
            // Uses the same settings key as the start dialog, so the two dialogs restore one
            // shared window state; the restore is skipped in DesignMode.
            FormSettings.Instance.RestoreState("ServiceControlProgressDialog", this, false);
         }
      }

      #endregion Constructors 

      #region Methods (7) 

      // Protected Methods (2) 

      protected override void Execute(ServiceManager manager)
      {
         // Whatever path leaves Execute, including an exception, the finally block hides the
         // progress bar and re-enables Close.
         try
         {
            // ask the user if they want to gather information
            if (!ConfirmGatherInfo())
            {
               // Declining the gather prompt closes the dialog without queuing any work.
               SafeClose();
               return;
            }

            // initialize the thread pool
            SimpleThreadPool threadPool = new SimpleThreadPool(ServiceSettings.Instance.ManageThreadCount);

            // make the progress bar display
            SetProgressBarVisible(true);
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
            // Waits for all gather items so that dependency checks run against refreshed
            // information.
            threadPool.WaitUntilCompleted();

            // step 2: check the dependencies of the services we are trying to stop
            childServices = new List<ManagedServiceInfo>();
            ResetProgressBarValue();
            UpdateMainStatus("Checking dependencies (Step 2 of 3)...");
            // The list is created just above because CheckDepends returns early while
            // childServices is null.
            foreach (ManagedMachine machine in manager.Machines)
            {
               foreach (ManagedService service in machine.Services)
               {
                  threadPool.QueueUserWorkItem(CheckDepends, service);
               }
            }
            threadPool.WaitUntilCompleted();

            // step 3: confirm the stop operation
            int count = 0;
            // For example, three selected services where one failed its dependency check leave a
            // count of two, and the stop goes ahead; a count of zero shows an error and ends the
            // run.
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
               ShowMessageBox("Combine cannot stop any of the selected services. Please see individual items for specific errors.",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
               UpdateMainStatus("Unable to perform stop operation");
               return;
            }

            // Runs after the pool is idle, so the listed dependents are final.
            if (!ConfirmStopService())
            {
               UpdateMainStatus("Cancelled stop operation");
               return;
            }

            // step 4: stop services
            ResetProgressBarValue();
            UpdateMainStatus("Stopping services (Step 3 of 3)...");
            foreach (ManagedMachine machine in manager.Machines)
            {
               foreach (ManagedService service in machine.Services)
               {
                  // Every service is queued; StopService skips the cleared ones but still advances
                  // the bar.
                  threadPool.QueueUserWorkItem(StopService, service);
               }
            }
            threadPool.WaitUntilCompleted();

            UpdateMainStatus("Completed stop operation");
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
         // Per-service pool item. Services without ServiceInfo, or a run with no childServices
         // list, return at once, while the finally block still counts them.
         try
         {
            ManagedService service = state as ManagedService;
            ManagedServiceInfo serviceInfo = (service != null) ? service.ServiceInfo : null;

            if (serviceInfo == null)
            {
               return;
            }

            if (childServices == null)
            {
               return;
            }

            UpdateServiceStatus(service, "Checking dependencies", ImageType.HourGlass);

            try
            {
               serviceInfo.VerifyDependentServicesCanStop();

               // Dependents are gathered only when this service is still up, meaning neither
               // stopped nor stopping, and only those dependents that are still up too.
               if ((serviceInfo.DependentServices != null) && !serviceInfo.IsStoppedOrStopping())
               {
                  foreach (ManagedServiceInfo info in serviceInfo.DependentServices)
                  {
                     if (!info.IsStoppedOrStopping())
                     {
                        // Concurrent items share the list, so the duplicate check and the add
                        // happen under the same lock.
                        lock (childServices)
                        {
                           if (!childServices.Contains(info))
                           {
                              childServices.Add(info);
                           }
                        }
                     }
                  }
               }

               UpdateServiceStatus(service, string.Empty, ImageType.Service);
            }
            catch (ServiceControlException ex)
            {
               // unable to stop the service - blank out the service info so we don't try to stop it
               service.ServiceInfo = null;
               // This also removes the service from the eligible count in Execute, and its status
               // shows the exception messages.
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
      /// Skips the prompt and returns true when ShowGatherInfoConfirmation is off. Called off the
      /// UI thread, it calls itself again through Invoke, with retVal carrying the answer back.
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
            messageBoxEx.Text = new StringBuilder().Append("Combine must gather information about the service(s) before performing the stop operation. ")
                                                 .Append("Would you like to continue?").ToString();
            messageBoxEx.UseSavedResponse = false;
            messageBoxEx.AddButtons(MessageBoxButtons.YesNo);
            string response = messageBoxEx.Show(this);
            // Compares the returned button text with yes, ignoring case; anything else declines.
            retVal = string.Compare(response, "yes", StringComparison.OrdinalIgnoreCase) == 0;

            // Once the save box is ticked, the setting is cleared regardless of the answer, and
            // later runs proceed without asking.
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
      private bool ConfirmStopService()
      {
         bool retVal = false;

         if (InvokeRequired)
         {
            Invoke(new MethodInvoker(delegate { retVal = ConfirmStopService(); }));
         }
         else
         {
            lock (childServices)
            {
               string dialogStr = string.Empty;

               // create a string of the services we need to stop
               if ((childServices != null) && (childServices.Count > 0))
               {
                  // Repeated display names, compared ignoring case, collapse to one entry, so a
                  // dependent present on several machines is listed once.
                  OrderedSet<string> processes = new OrderedSet<string>(StringComparer.CurrentCultureIgnoreCase);

                  foreach (ManagedServiceInfo info in childServices)
                  {
                     processes.Add(info.DisplayName);
                  }

                  // TakeWhile keeps the first 15 names by index, and Aggregate appends each as a
                  // tab-indented line to a builder seeded with the header. With 3 names, the text
                  // is the header plus three lines.
                  dialogStr = processes.TakeWhile((t, i) => i < 15)
                                       .Aggregate(new StringBuilder("The following service(s) must be stopped on 1 or more boxes in order to stop the given service(s):\n"),
                                                  (current, t) => current.Append("\t").Append(t).Append("\n"))
                                       .ToString();

                  // With 16 or more names, a "..." line marks that some were left out.
                  if (processes.Count > 15)
                  {
                     dialogStr += "\t...\n";
                  }

                  dialogStr += "\n";
               }

               dialogStr += "Combine is ready to stop the service(s). Would you like to continue?";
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
      /// Stops one service still holding ServiceInfo, showing the stop result's description or, for
      /// any failure, the exception messages; the bar advances in every case.
      /// </summary>
      private void StopService(object state)
      {
         try
         {
            ManagedService service = state as ManagedService;
            ManagedServiceInfo serviceInfo = (service != null) ? service.ServiceInfo : null;

            if (serviceInfo == null)
            {
               return;
            }

            UpdateServiceStatus(service, "Stopping service", ImageType.HourGlass);

            try
            {
               ManagedServiceStopResult result = serviceInfo.Stop();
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
      /// Releases the designer container only when disposing explicitly, before the base form's
      /// cleanup.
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
            // StopServiceProgressDialog
            // 
            // The scaling and size are the base dialog's: set again here, Mono scales the controls a
            // second time and the Close button ends outside the window.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StopServiceProgressDialog";
            this.Text = "Stop Service";
            this.ResumeLayout(false);

        }

      #endregion
   }
}
