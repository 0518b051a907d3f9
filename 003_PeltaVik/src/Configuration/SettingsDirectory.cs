using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PeltaVik.Configuration
{
    /// <summary>
    /// Creates the application settings directory if it does not already exist, otherwise checks for a previous version of the settings and copies them to the current version.
    /// </summary>
    public static class SettingsDirectory
    {
        /// <summary>
        /// Gets the full path to the settings directory.
        /// </summary>
        public static string SettingsPath { get; private set; }

        static SettingsDirectory()
        {
            string combinePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorvoLio", "Combine");
            // Only major.minor names the folder, so builds within the same minor version share
            // settings.
            var version = Assembly.GetEntryAssembly().GetName().Version;
            var settingsDirectory = new DirectoryInfo(Path.Combine(combinePath, version.ToString(2)));

            if (!settingsDirectory.Exists)
            {
                var combineDirectory = Directory.CreateDirectory(combinePath);

                Func<DirectoryInfo, bool> matchPreviousVersions = di =>
                {
                    Version previousVersion;
                    // Folders whose names are not versions are skipped, and only versions older
                    // than the running one count.
                    return Version.TryParse(di.Name, out previousVersion) && previousVersion < version;
                };

                // Sorted as versions, not text, so "1.10" comes after "1.9".
                Func<DirectoryInfo, Version> orderByVersionName = di => Version.Parse(di.Name);

                // get the most recent of any version of settings before the current version.
                var settingsSourceDirectory = combineDirectory.EnumerateDirectories().Where(matchPreviousVersions).OrderBy(orderByVersionName).LastOrDefault()
                                              ?? new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PeltaVik", "Combine", "1.0.0")); // version 1.0.0 saved settings under PeltaVik directory

                // copy previous version of setttings to current version
                if (settingsSourceDirectory.Exists)
                {
                    // Copies the newest earlier settings into a fresh folder; the source is left
                    // untouched.
                    CopyDirectory(settingsSourceDirectory, settingsDirectory);
                }
                else
                {
                    // Without earlier settings an empty folder is created, so SettingsPath always
                    // exists after startup.
                    settingsDirectory.Create();
                }
            }

            // Set even when the folder already existed, in which case no migration runs.
            SettingsPath = settingsDirectory.FullName;
        }

        private static void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            // Create does nothing if the folder already exists.
            target.Create();

            // copy files
            var fileInfos = source.GetFiles();
            foreach (var fileInfo in fileInfos)
            {
                // Overwrites files of the same name in the target.
                fileInfo.CopyTo(Path.Combine(target.FullName, fileInfo.Name), true);
            }

            // copy sub-directories
            var directoryInfos = source.GetDirectories();
            foreach (var directoryInfo in directoryInfos)
            {
                // CreateSubdirectory makes the folder first, then the recursion fills it.
                CopyDirectory(directoryInfo, target.CreateSubdirectory(directoryInfo.Name));
            }
        }
    }
}
