/*
 * Manages Windows Scheduled tasks whose names carry TaskNamePrefix, each running a batch file of
 * cpaexec commands built by ScheduledPackage. Create and Update first write that file with the OEM
 * encoding into the configured batch folder, then point the task's application at it and set its
 * triggers, account and flags; GetScheduledPackages reads the file back. An instance is built from
 * a long task name and takes a one-time snapshot of the task's state as read-only strings. Each
 * method closes the Task objects it gets in a finally block, and GetLongTaskName and
 * GetShortTaskName convert between the prefixed and the bare names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using PeltaVik.Scheduling;
using PeltaVik.IO;
using PeltaVik.Text;

namespace PeltaVik.Packages
{
    #region ScheduledTask

    public class ScheduledTask
    {
        /// <summary>
        /// GetScheduledTasks matches this prefix case-sensitively, while the name conversions below
        /// match it ignoring case.
        /// </summary>
        public const string TaskNamePrefix = "TorvoLio Combine - ";

        private static readonly ILog logger = LogManager.GetLogger(typeof(ScheduledTask));

        [Description("Indicates the creator of the Windows Scheduled task.")]
        [DisplayName("Creator")]
        public string Creator { get; }


        [Description("Indicates whether the Windows Scheduled task is disabled.")]
        [DisplayName("Disabled")]
        public bool Disabled { get; }


        [Description("Indicates the result or exit code from the last time the Windows Scheduled task was run.")]
        [DisplayName("Last Result")]
        public string ExitCode { get; }


        [Description("Indicates the full name of the Windows Scheduled task.")]
        [DisplayName("Task Name (Windows)")]
        public string LongTaskName { get; }


        [Description("Indicates the last time the Windows Scheduled task was run.")]
        [DisplayName("Last Run Time")]
        public string MostRecentRunTime { get; }


        [Description("Indicates the next time the Windows Scheduled task will be run.")]
        [DisplayName("Next Run Time")]
        public string NextRunTime { get; }


        [Description("Indicates the schedule for the Windows Scheduled task.")]
        [DisplayName("Schedule")]
        public string Schedule { get; }


        /// <summary>
        /// Never throws: a long name that GetShortTaskName rejects, such as the prefix alone, shows
        /// as "&lt;No Name&gt;".
        /// </summary>
        [Description("Indicates the name of the task.")]
        [DisplayName("Task Name")]
        public string ShortTaskName
        {
            get
            {
                try
                {
                    string taskName = GetShortTaskName(this.LongTaskName);
                    if (!String.IsNullOrEmpty(taskName))
                    {
                        return taskName;
                    }
                }
                catch (Exception)
                {
                    // eat this and return below
                }
                return "<No Name>";
            }
        }


        [Description("Indicates the status of the Windows Scheduled task.")]
        [DisplayName("Status")]
        public string Status { get; }

        #region ScheduledTask


        /// <summary>
        /// Every displayed value is read once here and does not follow later changes to the task,
        /// so refreshing the display takes a new instance. When no task opens under the name, the
        /// strings are set empty and Disabled is set to true.
        /// </summary>
        public ScheduledTask(string longTaskName)
        {
            LongTaskName = longTaskName;

            Task task = null;

            try
            {
                task = GetTask();
                if (null != task)
                {
                    Creator = task.Creator;
                    Disabled = (TaskStatus.TaskDisabled == task.Status);
                    // Written in upper-case hex, so 255 becomes "0xFF".
                    ExitCode = "0x" + task.ExitCode.ToString("X");
                    // Either a MinValue time or the TaskNeverRun status shows as "Never".
                    if (DateTime.MinValue == task.MostRecentRunTime || TaskStatus.TaskNeverRun == task.Status)
                    {
                        MostRecentRunTime = "Never";
                    }
                    else
                    {
                        MostRecentRunTime = task.MostRecentRunTime.ToString();
                    }
                    // "Never" covers a MinValue time, a task that is not scheduled, and a task
                    // with no more runs.
                    NextRunTime = ((DateTime.MinValue == task.NextRunTime) || (TaskStatus.TaskNotScheduled == task.Status) || (TaskStatus.TaskNoMoreRuns == task.Status)) ? "Never" : task.NextRunTime.ToString();
                    // Only a single trigger is described in full; two or more collapse into one
                    // generic text.
                    if (0 == task.Triggers.Count)
                    {
                        Schedule = "Task not scheduled";
                    }
                    else if (1 == task.Triggers.Count)
                    {
                        Schedule = task.Triggers[0].ToString();
                    }
                    else
                    {
                        Schedule = "Multiple schedule times";
                    }
                    Status = EnumEx.GetDescription(task.Status, null);
                }
                else
                {
                    Creator = string.Empty;
                    Disabled = true;
                    ExitCode = string.Empty;
                    MostRecentRunTime = string.Empty;
                    Schedule = string.Empty;
                    Status = string.Empty;
                }
            }
            finally
            {
                // Runs even when reading a property throws, and the null check covers a task that
                // never opened.
                task?.Close();
            }
        }

        /// <summary>
        /// The steps run in order: the name is checked against both Windows tasks and existing .bat
        /// files, the batch file is written, and then the task is created to run it. A failure
        /// while writing the file throws before any task exists. A failure while creating the task
        /// deletes both the file and the task, then throws.
        /// </summary>
        public static void Create(string shortTaskName, string comments, string userName, string password, bool runOnlyIfLoggedOn, List<ScheduledPackage> packages, List<Trigger> triggers, short idleWaitMinutes)
        {
            string longTaskName = GetLongTaskName(shortTaskName);

            // Comparing short names catches clashes that differ only in case, in the prefix, or in
            // a .job or .bat ending.
            if (ScheduledTask.Exists(GetShortTaskName(longTaskName), true, true))
            {
                string message = string.Format("A task with the name '{0}' already exists", longTaskName);
                throw new ApplicationException(message);
            }

            // create batch file
            string batFilename = string.Empty;
            try
            {
                // Naming the file after the long name lets Exists find it under the short name
                // once the prefix and .bat are stripped. For example, "Nightly" gives the prefix
                // followed by "Nightly.bat".
                batFilename = Path.Combine(ScheduledTaskSettings.Instance.BatchFilePathResolved, longTaskName + ".bat");
                // The same encoding's code page goes into the header, so GetScheduledPackages can
                // tell whether its first read used the encoding that wrote the file.
                string contents = ScheduledPackage.GetBatFileContents(packages, ScheduledTask.encodingBat.CodePage);
                EncodedFile.WriteText(batFilename, ScheduledTask.encodingBat, contents);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to create batch file", ex);
            }

            using (ScheduledTasks scheduledTasks = new ScheduledTasks())
            {
                try
                {
                    Task task = null;
                    try
                    {
                        task = scheduledTasks.CreateTask(longTaskName, false);
                        task.ApplicationName = batFilename;
                        task.Comment = comments;
                        if (runOnlyIfLoggedOn)
                        {
                            task.Flags |= TaskFlags.RunOnlyIfLoggedOn;
                        }
                        else
                        {
                            task.Flags &= (~TaskFlags.RunOnlyIfLoggedOn);
                        }
                        task.IdleWaitMinutes = idleWaitMinutes;
                        foreach (Trigger trigger in triggers)
                        {
                            task.Triggers.Add(trigger);
                        }
                        // An empty password is passed as null; any other value goes through
                        // unchanged.
                        task.SetAccountInformation(userName, ("" == password) ? null : password);
                        task.Save();
                    }
                    finally
                    {
                        task?.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Each cleanup step swallows its own exception, so the exception that is
                    // wrapped and thrown is the original failure.
                    if (!string.IsNullOrEmpty(batFilename) && File.Exists(batFilename))
                    {
                        try
                        {
                            File.Delete(batFilename);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    try
                    {
                        scheduledTasks.DeleteTask(longTaskName);
                    }
                    catch (Exception)
                    {
                    }
                    throw new ApplicationException("Failed to create Windows task", ex);
                }
            }
        }
        
        /// <summary>
        /// Gathers short names in a case-insensitive dictionary used as a set. Windows task names
        /// without the prefix count too, after their .job ending is stripped. GetShortTaskName
        /// throws for a blank name or one equal to the prefix, and Directory.GetFiles throws when
        /// the batch folder is missing; both exceptions propagate.
        /// </summary>
        public static bool Exists(string shortTaskName, bool checkWindowsTasks, bool checkBatFiles)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>(System.StringComparer.CurrentCultureIgnoreCase);

            if (checkWindowsTasks)
            {
                using (ScheduledTasks scheduledTasks = new ScheduledTasks())
                {
                    foreach (string taskName in scheduledTasks.GetTaskNames())
                    {
                        dict[GetShortTaskName(taskName)] = null;
                    }
                }
            }

            if (checkBatFiles)
            {
                string[] filenames = Directory.GetFiles(ScheduledTaskSettings.Instance.BatchFilePathResolved, "*.bat");
                foreach (string filename in filenames)
                {
                    dict[GetShortTaskName(Path.GetFileName(filename))] = null;
                }
            }

            return dict.ContainsKey(shortTaskName);
        }

        /// <summary>
        /// The result always carries the prefix exactly once. For example, "Nightly" becomes
        /// "TorvoLio Combine - Nightly". A null or blank name throws.
        /// </summary>
        public static string GetLongTaskName(string shortTaskName)
        {
            if (null == shortTaskName)
            {
                throw new ArgumentNullException("shortTaskName");
            }

            shortTaskName = shortTaskName.Trim();

            if (0 == shortTaskName.Length)
            {
                throw new ArgumentException("shortTaskName cannot be blank", "shortTaskName");
            }

            // Because the check ignores case, a name that already carries the prefix in other
            // casing is kept as given rather than prefixed twice.
            if (false == shortTaskName.StartsWith(TaskNamePrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                shortTaskName = TaskNamePrefix + shortTaskName;
            }

            return shortTaskName;
        }

        /// <summary>
        /// A task that fails to load is logged and skipped, so the remaining tasks are still
        /// returned.
        /// </summary>
        public static List<ScheduledTask> GetScheduledTasks()
        {
            List<ScheduledTask> scheduledTasks = new List<ScheduledTask>();

            using (ScheduledTasks tasks = new ScheduledTasks())
            {
                foreach (string task in tasks.GetTaskNames())
                {
                    if (task.StartsWith(TaskNamePrefix))
                    {
                        try
                        {
                            ScheduledTask st = new ScheduledTask(task);
                            scheduledTasks.Add(st);
                        }
                        catch (Exception ex)
                        {
                            logger.Error("Can not handle windows task", ex);
                        }
                    }
                }
            }

            return scheduledTasks;
        }

        /// <summary>
        /// Removes the prefix and any .job or .bat ending, so "TorvoLio Combine - Nightly.job"
        /// becomes "Nightly". Throws if nothing is left after the prefix is removed.
        /// </summary>
        public static string GetShortTaskName(string longTaskName)
        {
            if (null == longTaskName)
            {
                throw new ArgumentNullException("longTaskName");
            }

            longTaskName = longTaskName.Trim();

            if (0 == longTaskName.Length)
            {
                throw new ArgumentException("longTaskName cannot be blank", "longTaskName");
            }

            if (longTaskName.StartsWith(TaskNamePrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                longTaskName = longTaskName.Length > TaskNamePrefix.Length ? longTaskName.Substring(TaskNamePrefix.Length).Trim() : string.Empty;
            }

            if (0 == longTaskName.Length)
            {
                throw new ArgumentException("longTaskName does not contain a short part", "longTaskName");
            }

            // The ending is stripped after the emptiness check. So the prefix followed by ".bat"
            // returns an empty string instead of throwing.
            return ScheduledTask.StripExtension(longTaskName);
        }

        /// <summary>
        /// Writes batch files and is the first encoding tried when reading them, and its CodePage
        /// is recorded in each file's header.
        /// </summary>
        private static readonly Encoding encodingBat = EncodingEx.DefaultOEM;
        
        /// <summary>
        /// Rejects a name made entirely of a reserved device name such as CON, NUL, COM1 or LPT1,
        /// with or without an extension, and any name beginning with a dot. It also rejects any
        /// control character or one of \ ? * : " ; | /.
        /// </summary>
        private static readonly Regex taskNameRegex = new Regex(@"^(?!^(PRN|AUX|CLOCK\$|NUL|CON|COM\d|LPT\d|\..*)(\..+)?$)[^\x00-\x1f\\?*:\"";|/]+$");

        public static bool IsValidTaskName(string taskName)
        {
            // This is as good as it gets. Just say invalid when there is no task name.

            if (String.IsNullOrEmpty(taskName))
            {
                return false;
            }

            Match match = taskNameRegex.Match(taskName);

            return match.Success;
        }

        /// <summary>
        /// Trims the name, removes one trailing .job or .bat in any case, and trims again, so
        /// "Nightly .BAT" becomes "Nightly". Only one ending is removed, so "a.bat.job" becomes
        /// "a.bat". A blank name returns empty and a null name throws.
        /// </summary>
        public static string StripExtension(string taskName)
        {
            if (null == taskName)
            {
                throw new ArgumentNullException("taskName");
            }

            taskName = taskName.Trim();
            if (0 == taskName.Length)
            {
                return taskName;
            }

            if (taskName.EndsWith(".job", StringComparison.CurrentCultureIgnoreCase) ||
                taskName.EndsWith(".bat", StringComparison.CurrentCultureIgnoreCase))
            {
                taskName = taskName.Length > 4 ? taskName.Substring(0, taskName.Length - 4).Trim() : string.Empty;
            }

            return taskName;
        }

        /// <summary>
        /// A missing task gives an empty name, which fails the .bat test, so File.Exists is only
        /// asked about .bat paths.
        /// </summary>
        public bool BatchFileExists()
        {
            string outputFilename = GetBatchFileName();

            return outputFilename.EndsWith(".bat", StringComparison.CurrentCultureIgnoreCase) && File.Exists(outputFilename);

        #endregion

        }

        /// <summary>
        /// The batch path is read before the task is deleted because the path is stored on the
        /// task. The file is removed only when DeleteTask reports success, and a failure while
        /// deleting it is ignored, so the task can be gone while the file remains.
        /// </summary>
        public void Delete()
        {
            string batFileName = string.Empty;

            Task task = null;
            try
            {
                task = GetTask();
                if (null != task)
                {
                    batFileName = task.ApplicationName;
                }
            }
            finally
            {
                if (null != task)
                {
                    task.Close();
                    task = null;
                }
            }

            using (ScheduledTasks tasks = new ScheduledTasks())
            {
                if (tasks.DeleteTask(LongTaskName))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(batFileName) && File.Exists(batFileName))
                        {
                            File.Delete(batFileName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no task opens. Otherwise it returns whatever path the task
        /// runs, which need not end in .bat, so callers test the ending.
        /// </summary>
        public string GetBatchFileName()
        {
            string batFileName = string.Empty;
            Task task = GetTask();
            try
            {
                if (null != task)
                {
                    batFileName = task.ApplicationName;
                }
            }
            finally
            {
                task?.Close();
            }
            return batFileName;
        }

        /// <summary>
        /// Returns an empty list when the task does not run an existing .bat file. The file is
        /// first decoded with the batch encoding, and when the header records another code page or
        /// none (-1), it is read again without a given encoding. Read errors and an empty file
        /// throw an ApplicationException naming the path.
        /// </summary>
        public List<ScheduledPackage> GetScheduledPackages()
        {
            string outputFilename = GetBatchFileName();
            List<ScheduledPackage> packages = new List<ScheduledPackage>();
            if (outputFilename.EndsWith(".bat", StringComparison.CurrentCultureIgnoreCase) && File.Exists(outputFilename))
            {
                string contents = string.Empty;
                try
                {
                    contents = EncodedFile.ReadText(outputFilename, ScheduledTask.encodingBat);
                    if (ScheduledPackage.GetCodepageFromContents(contents) != ScheduledTask.encodingBat.CodePage)
                    {
                        contents = EncodedFile.ReadText(outputFilename);
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Unable to read batch file: " + outputFilename, ex);
                }

                if (0 == contents.Length)
                {
                    throw new ApplicationException("Batch file does not contain any data: " + outputFilename);
                }

                packages = ScheduledPackage.GetScheduledPackages(contents);
            }
            return packages;
        }

        /// <summary>
        /// Opens the task by its long name and disposes the ScheduledTasks before returning. The
        /// returned Task stays open, so the caller must check it for null and Close it.
        /// </summary>
        public Task GetTask()
        {
            Task task = null;
            using (ScheduledTasks tasks = new ScheduledTasks())
            {
                task = tasks.OpenTask(LongTaskName);
            }
            return task;
        }

        public bool TaskExists()
        {
            bool exists = false;

            Task task = null;
            try
            {
                task = GetTask();
                exists = (null != task);
            }
            finally
            {
                task?.Close();
            }
            return exists;
        }

        /// <summary>
        /// Rewrites the batch file, then replaces the task's settings. Clearing and re-adding the
        /// triggers makes the list passed in the whole schedule. A null userName keeps the current
        /// account, and nothing is deleted on failure.
        /// </summary>
        public void Update(string comments, string userName, string password, bool runOnlyIfLoggedOn, List<ScheduledPackage> packages, List<Trigger> triggers, short idleWaitMinutes)
        {
            string shortTaskName = ScheduledTask.StripExtension(LongTaskName);

            // create batch file
            string batFilename = string.Empty;
            try
            {
                // The long name minus any .job or .bat ending keeps the prefix, so this is the
                // same file that Create wrote for the task.
                batFilename = Path.Combine(ScheduledTaskSettings.Instance.BatchFilePathResolved, shortTaskName + ".bat");
                string contents = ScheduledPackage.GetBatFileContents(packages, ScheduledTask.encodingBat.CodePage);
                EncodedFile.WriteText(batFilename, ScheduledTask.encodingBat, contents);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to update batch file", ex);
            }

            using (ScheduledTasks scheduledTasks = new ScheduledTasks())
            {
                try
                {
                    Task task = null;
                    try
                    {
                        task = scheduledTasks.OpenTask(shortTaskName, true);
                        task.ApplicationName = batFilename;
                        task.Comment = comments;
                        if (runOnlyIfLoggedOn)
                        {
                            task.Flags |= TaskFlags.RunOnlyIfLoggedOn;
                        }
                        else
                        {
                            task.Flags &= (~TaskFlags.RunOnlyIfLoggedOn);
                        }
                        task.IdleWaitMinutes = idleWaitMinutes;
                        task.Triggers.Clear();
                        foreach (Trigger trigger in triggers)
                        {
                            task.Triggers.Add(trigger);
                        }
                        if (null != userName)
                        {
                            task.SetAccountInformation(userName, ("" == password) ? null : password);
                        }
                        task.Save();
                    }
                    finally
                    {
                        task?.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Failed to update Windows task", ex);
                }
            }
        }
    }

    #endregion
}
