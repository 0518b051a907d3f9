using System.IO;
using System.Windows.Forms;

namespace PeltaVik
{
    /// <summary>
    /// Opens a topic of the help file that lies beside the executable (the file the main window's
    /// help provider names).
    /// </summary>
    public static class HelpLink
    {
        public const string AddRepository = @"HTML\ContainerManager.AddRepository.htm";
        public const string ExportEnvironmentWizard = @"HTML\ContainerManager.ExportEnvironment.htm";
        public const string ImportEnvironmentWizard = @"HTML\ContainerManager.ImportEnvironment.htm";
        public const string AddScheduledTaskWizard = @"HTML\ScheduledPackages.AddScheduledTask.htm";

        private static string HelpFile
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TorvoLioCombineHelp.chm");
            }
        }

        public static void ShowHelp(Control parent, string topic)
        {
            Help.ShowHelp(parent, HelpFile, HelpNavigator.Topic, topic);
        }
    }
}
