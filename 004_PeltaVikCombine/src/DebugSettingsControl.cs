/*
 * Adds developer diagnostics to a settings panel: exporting the loaded assemblies and the
 * process's threads to tab-delimited text files, and forcing garbage collection. Each export
 * button opens a save dialog and passes the chosen path to SaveAssemblies or SaveThreads. Those
 * methods write a header row, then one row per item, and close the writer in every case. A write
 * error is logged and rethrown, and the click handler catches it and passes it to
 * Lawg.StdExceptionProcessing with this control. The only shared state is the static logger, so
 * the public save methods can also be called without the buttons.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using PeltaVik.Diagnostics;
using PeltaVik.IO;

namespace PeltaVik.Combine
{
    public partial class DebugSettingsControl : UserControl
    {
        #region Fields (2)

        /// <summary>
        /// Standard log4net logger object
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///Required designer variable
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Constructor
        /// </summary>
        public DebugSettingsControl()
        {
            // Creates the label, both group boxes and the five buttons, and wires each button's
            // Click to its handler below.
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (8)

        // Public Methods (2)

        /// <summary>
        /// Save the loaded assemblies to a text file.
        /// </summary>
        /// <param name="fileName">Name of destination file; an existing file is overwritten</param>
        public void SaveAssemblies(string fileName)
        {
            // A null or empty name returns without creating a file or throwing, so the caller gets
            // no signal that nothing was written.
            if (fileName == null || fileName.Length == 0) { return; }
            // Declared outside the try so the finally block can close the writer even when
            // CreateText or a later Write fails.
            StreamWriter sw = null;
            try
            {
                sw = PeltaVik.IO.EncodedFile.CreateText(fileName);
                // The header names six columns joined by five tabs; each assembly row below writes
                // the same five tabs, so fields stay aligned under their headings.
                sw.Write("FullName");
                sw.Write("\t");
                sw.Write("CodeBase");
                sw.Write("\t");
                sw.Write("GlobalAssemblyCache");
                sw.Write("\t");
                sw.Write("ImageRuntimeVersion");
                sw.Write("\t");
                sw.Write("Location");
                sw.Write("\t");
                sw.Write("ReflectionOnly");
                sw.Write(Environment.NewLine);
                // Only assemblies already loaded into the current AppDomain at this moment are
                // listed; assemblies loaded later do not appear.
                System.Reflection.Assembly[] asms = System.AppDomain.CurrentDomain.GetAssemblies();

                foreach (Assembly a in asms)
                {
                    sw.Write(a.FullName);
                    sw.Write("\t");
                    sw.Write(a.CodeBase);
                    sw.Write("\t");
                    // Booleans are written as lowercase true or false by hand, so this column
                    // reads differently from the thread export's Boolean column.
                    if (a.GlobalAssemblyCache == true) { sw.Write("true"); }
                    else sw.Write("false");
                    sw.Write("\t");
                    sw.Write(a.ImageRuntimeVersion);
                    sw.Write("\t");
                    sw.Write(a.Location);
                    sw.Write("\t");
                    if (a.ReflectionOnly == true) { sw.Write("true"); }
                    else sw.Write("false");
                    sw.Write(Environment.NewLine);
                }
            }
            catch (System.Exception exc)
            {
                // Write failures are logged here and rethrown, so that the caller reports them;
                // rows written before the failure stay in the file.
                Lawg.Error(log, exc);
                throw;
            }
            finally
            {
                // sw stays null when CreateText itself fails, and this check keeps Close from
                // being called on it.
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Save threads information to the specified text file
        /// </summary>
        /// <param name="fileName">Name of destination file</param>
        public void SaveThreads(string fileName)
        {
            // As in SaveAssemblies, a null or empty name is ignored silently.
            if (fileName == null || fileName.Length == 0) { return; }
            StreamWriter sw = null;
            try
            {
                sw = PeltaVik.IO.EncodedFile.CreateText(fileName);
                // The header has eleven columns; every thread row also writes ten tabs, even when
                // its last field is empty.
                sw.Write("Id"); //ID of this thread
                sw.Write("\t");
                sw.Write("BasePriority"); //Base priority of this system thread
                sw.Write("\t");
                sw.Write("CurrentPriority"); //Current priority of this system thread
                sw.Write("\t");
                sw.Write("PriorityBoostEnabled"); //Priority boosting enabled indicator.
                sw.Write("\t");
                sw.Write("PriorityLevel"); //Current priority level of thread
                sw.Write("\t");
                sw.Write("PrivilegedProcessorTime (s)"); //Privileged processor time in seconds
                sw.Write("\t");
                sw.Write("StartTime"); //Time this thread started
                sw.Write("\t");
                sw.Write("ThreadState"); //Current state of thread
                sw.Write("\t");
                sw.Write("TotalProcessorTime (s)"); //Total processor time in seconds
                sw.Write("\t");
                sw.Write("UserProcessorTime (s)"); //User processor time in seconds
                sw.Write("\t");
                sw.Write("WaitReason"); //The reason a thread is waiting
                sw.Write(Environment.NewLine);

                // The snapshot comes from the operating-system threads of this process, which are
                // ProcessThread objects and not managed Thread objects.
                Process proc = System.Diagnostics.Process.GetCurrentProcess();
                ProcessThreadCollection threads = proc.Threads;

                foreach (ProcessThread t in threads)
                {
                    sw.Write(t.Id);
                    sw.Write("\t");
                    sw.Write(t.BasePriority);
                    sw.Write("\t");
                    sw.Write(t.CurrentPriority);
                    sw.Write("\t");
                    // Written through Write(bool), so this appears as True or False, unlike the
                    // lowercase true and false of the assembly export.
                    sw.Write(t.PriorityBoostEnabled);
                    sw.Write("\t");
                    sw.Write(t.PriorityLevel.ToString());
                    sw.Write("\t");
                    // TimeSpan.TotalSeconds is a double formatted with the current culture, so the
                    // decimal separator may be a comma, for example 0,015625 instead of 0.015625.
                    sw.Write(t.PrivilegedProcessorTime.TotalSeconds.ToString());
                    sw.Write("\t");
                    // DateTime.ToString() also uses the current culture's date and time format,
                    // which a tool parsing this file must expect.
                    sw.Write(t.StartTime.ToString());
                    sw.Write("\t");
                    sw.Write(t.ThreadState.ToString());
                    sw.Write("\t");
                    sw.Write(t.TotalProcessorTime.TotalSeconds.ToString());
                    sw.Write("\t");
                    sw.Write(t.UserProcessorTime.TotalSeconds.ToString());
                    sw.Write("\t");
                    // ProcessThread.WaitReason throws InvalidOperationException unless the thread
                    // is in the Wait state, so the reason is read only then. For a running thread
                    // the row ends with a tab and an empty last field.
                    if (t.ThreadState == System.Diagnostics.ThreadState.Wait) { sw.Write(t.WaitReason.ToString()); }
                    sw.Write(Environment.NewLine);
                }
            }
            catch (System.Exception exc)
            {
                // As in SaveAssemblies, the error is logged and rethrown, and the partly written
                // file is kept.
                Lawg.Error(log, exc);
                throw;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        // Protected Methods (1)

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the call comes from a finalizer, and managed objects are
            // left alone, with only the base class's cleanup running.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Private Methods (5)

        private void exportAssembliesButton_Click(object sender, EventArgs e)
        {
            // The dialog settings require an existing folder but allow a new file, and they ask
            // before an existing file is overwritten.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.CreatePrompt = false;
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.DereferenceLinks = true;
            // Suggested name in the dialog; with AddExtension and DefaultExt set, a name typed
            // without an extension gets .txt appended.
            saveFileDialog.FileName = "PeltaVik.Combine.Assemblies.txt";
            saveFileDialog.Filter = "Tab-delimited Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = false;
            saveFileDialog.ShowHelp = false;
            saveFileDialog.Title = "Save Assemblies";
            saveFileDialog.ValidateNames = true;

            // When the user cancels, no file is written and nothing is logged.
            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                try
                {
                    SaveAssemblies(saveFileDialog.FileName);
                }
                catch (System.Exception exc)
                {
                    // SaveAssemblies has already logged this exception once before rethrowing it;
                    // this call hands it, with the message and this control, to the shared
                    // processing routine.
                    Lawg.StdExceptionProcessing("Unable to export assemblies.",
                        this, DebugSettingsControl.log, exc);
                }
            }

        }

        /// <summary>
        /// Same dialog setup as the assemblies export, with only the suggested file name and title
        /// changed.
        /// </summary>
        private void exportThreadsButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.CreatePrompt = false;
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.DereferenceLinks = true;
            saveFileDialog.FileName = "PeltaVik.Combine.Threads.txt";
            saveFileDialog.Filter = "Tab-delimited Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = false;
            saveFileDialog.ShowHelp = false;
            saveFileDialog.Title = "Save Threads";
            saveFileDialog.ValidateNames = true;


            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                try
                {
                    SaveThreads(saveFileDialog.FileName);
                }
                catch (System.Exception exc)
                {
                    // As with the assemblies export, the error reaches this routine after
                    // SaveThreads has logged it.
                    Lawg.StdExceptionProcessing("Unable to export threads.",
                        this, DebugSettingsControl.log, exc);
                }
            }
        }

        /// <summary>
        /// Each Collect(n) call gathers generations 0 through n, so the buttons cover progressively
        /// larger parts of the managed heap.
        /// </summary>
        private void gen0Button_Click(object sender, EventArgs e)
        {
            // Collects only generation 0, the objects allocated most recently.
            GC.Collect(0);
        }
        private void gen1Button_Click(object sender, EventArgs e)
        {
            // Collects generations 0 and 1.
            GC.Collect(1);
        }
        private void gen2Button_Click(object sender, EventArgs e)
        {
            // Collects generations 0, 1 and 2, which is the full collection and the costliest of
            // the three.
            GC.Collect(2);
        }
        #endregion Methods
    }
}
