/*
 * Holds the options for one package run inside a scheduled task and converts them to and from
 * cpaexec command lines in a generated batch file. GetBatFileContents writes a header, a cd to the
 * executing assembly's folder, and one command per package through ToString("c"), each optionally
 * followed by an ERRORLEVEL jump to :end. GetScheduledPackages reads such text back line by line
 * and rebuilds each package through FromCommandLine. GetCodepageFromContents recovers the code
 * page that the header records. New instances take their defaults from
 * ScheduledTaskSettings.Instance, and ToString("o") gives a comma-separated summary for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using PeltaVik.Containers;

namespace PeltaVik.Packages
{
    #region ScheduledPackage

    /// <summary>
    /// The constructor copies defaults from settings, but FromCommandLine's object initializer runs
    /// after it and replaces every option it lists, so parsed packages get either the command-line
    /// value or the parser default given there.
    /// </summary>
    public class ScheduledPackage
    {
        [Category("Main")]
        [Description("Indicates whether the Packages remaining in the task will be executed if the associated Package has any errors.")]
        [DisplayName("Cancel If Package Errors")]
        [ReadOnly(true)]
        public bool CancelBatchFileIfPackageErrors { get; set; }


        /// <summary>
        /// Has no storage of its own: it is a view over DeployType that reads true only for
        /// CancelIfAnyFailed. Setting it to false selects DeployType.Alive, so any other DeployType
        /// value reads as false.
        /// </summary>
        [Category("Additional")]
        [Description("Indicates whether execution will be cancelled if there are connectivity errors.")]
        [DisplayName("Cancel If Connectivity Errors")]
        [ReadOnly(true)]
        public bool CancelIfConnectivityErrors
        {
            get
            {
                return PeltaVik.Packages.DeployType.CancelIfAnyFailed == this.DeployType;
            }
            set
            {
                this.DeployType = false == value ? DeployType.Alive : DeployType.CancelIfAnyFailed;
            }
        }


        /// <summary>
        /// Backing value for CancelIfConnectivityErrors, hidden from property grids. The command
        /// line carries it only as /d:CancelIfAnyFailed.
        /// </summary>
        [Browsable(false)]
        public DeployType DeployType { get; set; } = DeployType.CancelIfAnyFailed;


        [Category("Main")]
        [Description("Indicates the Environment that will be used during execution.")]
        [DisplayName("Environment")]
        [ReadOnly(true)]
        public string EnvironmentPath { get; set; } = "";


        /// <summary>
        /// Each pair is emitted as a separate /ev:"name=value" argument.
        /// </summary>
        [Browsable(false)]
        public EnvironmentVariableCollection EnvironmentVariables { get; set; } = new EnvironmentVariableCollection();


        /// <summary>
        /// ContinueNonErroredOnly is left off the command line by ToString("c") because
        /// FromCommandLine uses the same value as its default.
        /// </summary>
        [Category("Additional")]
        [Description("Indicates the error recovery used if there are any script failures.")]
        [DisplayName("Recovery Type")]
        [ReadOnly(true)]
        public ErrorRecoveryType ErrorRecoveryType { get; set; } = ErrorRecoveryType.ContinueNonErroredOnly;


        [Category("Additional")]
        [Description("Indicates whether empty scripts should be ignored or if execution should be cancelled.")]
        [DisplayName("Ignore Missing Files")]
        [ReadOnly(true)]
        public bool IgnoreEmptyScripts { get; set; }


        [Category("Additional")]
        [Description("Indicates whether missing files should be ignored or if execution should be cancelled.")]
        [DisplayName("Ignore Missing Files")]
        [ReadOnly(true)]
        public bool IgnoreMissingFiles { get; set; }


        [Category("Additional")]
        [Description("Indicates whether the actual execution plans should be returned when executing scripts in the Package being executed.")]
        [DisplayName("Include Actual Execution Plan")]
        [ReadOnly(true)]
        public bool IncludeActualExecutionPlan { get; set; }


        /// <summary>
        /// Written quoted after /o:, and FromCommandLine trims what it reads back.
        /// </summary>
        [Category("Main")]
        [Description("Indicates the path to the output file, where the package execution results will be saved.")]
        [DisplayName("Output File")]
        [ReadOnly(true)]
        public string OutputFile { get; set; } = "";


        [Category("Main")]
        [Description("Indicates the format of characters that should be automatically appended to the output file.")]
        [DisplayName("Output Append Format")]
        [ReadOnly(true)]
        public AutoSaveResultAppendFormat OutputAppendFormat { get; set; }


        [Category("Main")]
        [Description("Indicates the path to the Package file.")]
        [DisplayName("Output File")]
        [ReadOnly(true)]
        public string PackageFile { get; set; } = "";


        [Category("Main (Defaults)")]
        [Description("Indicates whether the output file should be overwritten if the output file exists after execution.")]
        [DisplayName("Overwrite Output File")]
        [ReadOnly(true)]
        public bool OverwriteOutputFile { get; set; }


        [Category("Additional")]
        [Description("Indicates whether Combine should save the package results and deployment details to the Change History repository.")]
        [DisplayName("Save Results to Change History")]
        [ReadOnly(true)]
        public bool SaveToChangeHistory { get; set; }


        /// <summary>
        /// When false, the command line gets /t:Off and no /d argument at all.
        /// </summary>
        [Category("Additional")]
        [Description("Indicates whether Combine will verify that the target databases and servers are up and running before executing the Package.")]
        [DisplayName("Test Connectivity")]
        [ReadOnly(true)]
        public bool TestConnectivity { get; set; } = true;


        [Description("Indicates that any messages should be output to the console.")]
        [Category("Additional")]
        [DisplayName("Verbose Logging")]
        [ReadOnly(true)]
        public bool Verbose { get; set; }


        #region ScheduledPackage

        /// <summary>
        /// Each default is read from the shared ScheduledTaskSettings.Instance at construction, so
        /// later changes to the settings do not reach existing instances. The
        /// CancelIfConnectivityErrors assignment works by setting DeployType, which replaces the
        /// CancelIfAnyFailed initializer.
        /// </summary>
        public ScheduledPackage()
        {
            CancelBatchFileIfPackageErrors = ScheduledTaskSettings.Instance.CancelBatchFileIfPackageErrors;
            CancelIfConnectivityErrors = ScheduledTaskSettings.Instance.CancelIfConnectivityErrors;
            ErrorRecoveryType = ScheduledTaskSettings.Instance.ErrorRecoveryType;
            IgnoreEmptyScripts = ScheduledTaskSettings.Instance.IgnoreEmptyScripts;
            IgnoreMissingFiles = ScheduledTaskSettings.Instance.IgnoreMissingFiles;
            IncludeActualExecutionPlan = ScheduledTaskSettings.Instance.IncludeActualExecutionPlan;
            OverwriteOutputFile = ScheduledTaskSettings.Instance.OverwriteOutputFile;
            OutputAppendFormat = ScheduledTaskSettings.Instance.OutputAppendFormat;
            SaveToChangeHistory = ScheduledTaskSettings.Instance.SaveToChangeHistory;
            TestConnectivity = ScheduledTaskSettings.Instance.TestConnectivity;
            Verbose = ScheduledTaskSettings.Instance.Verbose;
        }

        /// <summary>
        /// A null or empty list gives an empty string rather than a file with only a header.
        /// charsetCodePage is only recorded in a rem line; ScheduledTask writes the text with the
        /// same encoding whose CodePage it passes here.
        /// </summary>
        public static string GetBatFileContents(List<ScheduledPackage> scheduledPackages, int charsetCodePage)
        {
            if (null == scheduledPackages || 0 == scheduledPackages.Count)
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("@echo off");
            sb.AppendLine("rem This file was automatically generated by Combine.");
            sb.AppendLine("rem DO NOT MODIFY THIS FILE");
            // GetCodepageFromContents looks for this exact line, and ScheduledTask compares the
            // number it finds with its batch encoding to decide whether to read the file again
            // another way.
            sb.AppendLine(String.Format("rem Charset code page = \"{0}\"", charsetCodePage));
            sb.AppendLine();

            // Changes to the folder of the executing assembly before any command runs, so the
            // unqualified cpaexec commands start from there. The /d switch lets cd change drive
            // too, and the quotes keep paths with spaces intact.
            sb.Append(@"cd /d ");
            sb.Append('\"');
            Assembly assembly = Assembly.GetExecutingAssembly();
            sb.Append(Path.GetDirectoryName(assembly.Location));
            sb.AppendLine("\"");
            sb.AppendLine();

            foreach (ScheduledPackage sp in scheduledPackages)
            {
                // Each package becomes a single line, which GetScheduledPackages relies on to find
                // one package per line.
                sb.AppendLine(sp.ToString("c"));
                if (sp.CancelBatchFileIfPackageErrors)
                {
                    // A non-zero exit code from this package jumps past every later command to the
                    // :end label. Packages without the flag let the next command run regardless of
                    // the result.
                    sb.AppendLine("@if %ERRORLEVEL% NEQ 0 goto end");
                }
                // The blank separator is dropped again on reading, so an @if line, when present,
                // is always the next entry after its command.
                sb.AppendLine();
            }
            sb.AppendLine(":end");

            return sb.ToString();
        }

        public static List<ScheduledPackage> GetScheduledPackages(string batFileContents)
        {
            List<ScheduledPackage> scheduledPackages = new List<ScheduledPackage>();

            if (!String.IsNullOrEmpty(batFileContents))
            {
                const StringSplitOptions SplitOptions = StringSplitOptions.RemoveEmptyEntries;
                // Splitting on Environment.NewLine matches what AppendLine wrote, and
                // RemoveEmptyEntries drops the blank lines. For example, a command, its @if line,
                // a blank line and the next command become three consecutive entries.
                string[] lines = batFileContents.Split(new string[] { System.Environment.NewLine }, SplitOptions);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();

                    if (line.StartsWith("cpaexec", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // FromCommandLine is stricter than the test above because it needs a
                        // lower-case "cpaexec " followed by a space. A line such as "CPAEXEC
                        // /p:..." therefore gives null and is skipped.
                        ScheduledPackage sp = FromCommandLine(line);
                        if (null != sp)
                        {
                            // If the command is the last line, the flag keeps the value the
                            // constructor took from settings.
                            if (i + 1 < lines.Length)
                            {
                                string nextLine = lines[i + 1].Trim();
                                sp.CancelBatchFileIfPackageErrors = nextLine.StartsWith("@if %ERRORLEVEL%", StringComparison.CurrentCultureIgnoreCase);
                            }
                            scheduledPackages.Add(sp);
                        }
                    }
                }
            }

            return scheduledPackages;
        }

        /// <summary>
        /// Returns -1 when the header line is absent, so a caller comparing the result with a real
        /// code page treats a missing header and a different one alike. For example, a header
        /// ending in = "850" yields 850.
        /// </summary>
        public static int GetCodepageFromContents(string batFileContents)
        {
            string pattern = @"rem Charset code page = ""(\d*)""";
            Regex regex = new Regex(pattern);
            Match match = regex.Match(batFileContents);

            if (!match.Success || match.Groups.Count <= 1)
            {
                return -1;
            }
            else
            {
                return int.Parse(match.Groups[1].Value);
            }
        }

        /// <summary>
        /// Returns null for null input, for blank input, and for any text not beginning with
        /// "cpaexec ". Each option can be given under a long name or a short one, such as
        /// packagefile or p. A missing /d gives DeployType.Alive.
        /// </summary>
        private static ScheduledPackage FromCommandLine(string commandLine)
        {
            if (null != commandLine)
            {
                commandLine = commandLine.Trim();
                if (commandLine.Length > 0 && commandLine.StartsWith("cpaexec "))
                {
                    CommandLineParser commandLineParser = new CommandLineParser();
                    commandLineParser.Parse(commandLine);

                    ScheduledPackage sp = new ScheduledPackage()
                    {
                        DeployType = commandLineParser.GetEnum<DeployType>("deploy", "d", DeployType.Alive),
                        IgnoreEmptyScripts = commandLineParser.GetBoolean("ignoreemptyscripts", "ie", true, false),
                        IgnoreMissingFiles = commandLineParser.GetBoolean("ignoremissingfiles", "if", true, false),
                        IncludeActualExecutionPlan = commandLineParser.GetBoolean("actualexeplan", "a", true, false),
                        EnvironmentPath = commandLineParser.GetString("environment", "e", String.Empty),
                        ErrorRecoveryType = commandLineParser.GetEnum<ErrorRecoveryType>("recovery", "r", ErrorRecoveryType.ContinueNonErroredOnly),
                        OutputFile = commandLineParser.GetString("outputfile", "o", String.Empty).Trim(),
                        OverwriteOutputFile = commandLineParser.GetBoolean("overwrite", "w", true, false),
                        OutputAppendFormat = commandLineParser.GetEnum<AutoSaveResultAppendFormat>("outputappend", "oa", AutoSaveResultAppendFormat.None),
                        PackageFile = commandLineParser.GetString("packagefile", "p", String.Empty),
                        SaveToChangeHistory = commandLineParser.GetBoolean("changehistory", "ch", true, false),
                        TestConnectivity = commandLineParser.GetBoolean("testconnectivity", "t",true),
                        Verbose = commandLineParser.GetBoolean("verbose", "v", true, false)
                    };


                    // Repeated /ev arguments are fetched by index, with both spellings of the
                    // switch passed for the count and for each lookup.
                    int count = commandLineParser.GetCount("ev", "environmentvariable");
                    if (0 != count)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            KeyValuePair<string, string> environmentVariable = commandLineParser.GetKeyValuePair("ev", "environmentvariable", i);
                            string name = PeltaVik.Containers.Variables.CombineVariable.PrepareName(environmentVariable.Key);
                            // Undoes the \" escaping that ToString("c") applies to names and
                            // values, so an embedded quote survives a round trip.
                            name = name.Replace("\\\"", "\"");
                            // A variable whose name is empty after preparation is dropped without
                            // any error.
                            if (0 != name.Length)
                            {
                                string value = environmentVariable.Value.Replace("\\\"", "\"");
                                sp.EnvironmentVariables.Add(name, value, string.Empty);
                            }
                        }
                    }

                    return sp;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return ToString("c");
        }

        /// <summary>
        /// Two formats are supported: "c" gives the cpaexec command line and "o" gives a readable
        /// summary. Any other format returns an empty string.
        /// </summary>
        public string ToString(string format)
        {
            StringBuilder sb = new StringBuilder();

            // Options equal to FromCommandLine's defaults write nothing, so they parse back to the
            // same value: OutputAppendFormat None, ErrorRecoveryType ContinueNonErroredOnly, false
            // flags, and TestConnectivity true. PackageFile, OutputFile and EnvironmentPath are
            // always written, quoted, even when empty.
            if ("c" == format)
            {
                sb.Append("cpaexec ");
                sb.AppendFormat("/p:\"{0}\" ", this.PackageFile);
                sb.AppendFormat("/o:\"{0}\" ", this.OutputFile);

                if (this.OverwriteOutputFile)
                {
                    sb.Append("/w ");
                }

                switch (this.OutputAppendFormat)
                {
                    case (AutoSaveResultAppendFormat.DateTime): sb.Append("/oa:DateTime "); break;
                    case (AutoSaveResultAppendFormat.Date): sb.Append("/oa:Date "); break;
                    case (AutoSaveResultAppendFormat.Time): sb.Append("/oa:Time "); break;

                    case (AutoSaveResultAppendFormat.None):
                    default: break;
                }

                sb.AppendFormat("/e:\"{0}\" ", this.EnvironmentPath);

                if (this.Verbose)
                {
                    sb.Append("/v ");
                }

                if (this.IncludeActualExecutionPlan)
                {
                    sb.Append("/a ");
                }

                if (this.IgnoreEmptyScripts)
                {
                    sb.Append("/ie ");
                }

                if (this.IgnoreMissingFiles)
                {
                    sb.Append("/if ");
                }

                if (this.SaveToChangeHistory)
                {
                    sb.Append("/ch ");
                }

                // TestConnectivity false takes precedence over DeployType, writing /t:Off and no
                // /d. For example, a package with TestConnectivity false and DeployType
                // CancelIfAnyFailed reads back with DeployType Alive.
                if (false == this.TestConnectivity)
                {
                    sb.Append("/t:Off ");
                }
                else if (PeltaVik.Packages.DeployType.CancelIfAnyFailed == this.DeployType)
                {
                    sb.Append("/d:CancelIfAnyFailed ");
                }

                switch (this.ErrorRecoveryType)
                {
                    case (ErrorRecoveryType.StopAll):
                        {
                            sb.Append("/r:StopAll ");
                            break;
                        }
                    case (ErrorRecoveryType.ContinueAll):
                        {
                            sb.Append("/r:ContinueAll ");
                            break;
                        }
                    case (ErrorRecoveryType.ContinueNonErroredOnly):
                        {
                            break;
                        }
                }

                // Quotes inside names and values are escaped as \" so they do not close the
                // surrounding /ev quotes. Name A with value say "hi" becomes /ev:"A=say \"hi\"".
                foreach (EnvironmentVariable env in this.EnvironmentVariables)
                {
                    sb.AppendFormat(@"/ev:""{0}={1}"" ", env.Name.Replace("\"", "\\\""), env.Value.Replace("\"", "\\\""));
                }
            }
            else if ("o" == format)
            {
                // Adds ", " before an item only when something precedes it. For example, Overwrite
                // and Verbose set, TestConnectivity false and default recovery give "Overwrite,
                // Verbose, Continue On Non-errored DBs only".
                if (this.OverwriteOutputFile)
                {
                    sb.Append("Overwrite");
                }

                if (AutoSaveResultAppendFormat.None != this.OutputAppendFormat)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }

                    if (AutoSaveResultAppendFormat.DateTime == this.OutputAppendFormat)
                    {
                        sb.Append("Append date & time");
                    }
                    else if (AutoSaveResultAppendFormat.Date == this.OutputAppendFormat)
                    {
                        sb.Append("Append date");
                    }
                    else if (AutoSaveResultAppendFormat.Time == this.OutputAppendFormat)
                    {
                        sb.Append("Append time");
                    }
                }

                if (this.Verbose)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Verbose");
                }

                if (this.IncludeActualExecutionPlan)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Include Actual Execution Plan");
                }

                if (this.IgnoreEmptyScripts)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Ignore Empty Scripts");
                }

                if (this.IgnoreMissingFiles)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Ignore Missing Files");
                }

                if (this.SaveToChangeHistory)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Save Results to Change History");
                }

                if (this.TestConnectivity)
                {
                    if (0 != sb.Length)
                    {
                        sb.Append(", ");
                    }
                    sb.Append("Test Connectivity");

                    // The deploy setting appears only as a suffix to Test Connectivity, matching
                    // the command line, where /d is written only when connectivity is tested.
                    if (PeltaVik.Packages.DeployType.CancelIfAnyFailed == this.DeployType)
                    {
                        sb.Append(" (Cancel if any failures)");
                    }
                }

                // The recovery type always ends the summary, so a separator is needed whenever
                // anything came before it.
                if (0 != sb.Length)
                {
                    sb.Append(", ");
                }

                switch (this.ErrorRecoveryType)
                {
                    case (ErrorRecoveryType.ContinueNonErroredOnly):
                        {
                            sb.Append("Continue On Non-errored DBs only");
                            break;
                        }
                    case (ErrorRecoveryType.StopAll):
                        {
                            sb.Append("Stop all");
                            break;
                        }
                    case (ErrorRecoveryType.ContinueAll):
                        {
                            sb.Append("Continue all");
                            break;
                        }
                }
            }
            return sb.ToString();
        }
        #endregion
    }

    #endregion
}
