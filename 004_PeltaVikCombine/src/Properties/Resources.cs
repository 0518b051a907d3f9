using System;
using System.Drawing;

namespace PeltaVik.Combine.Properties
{
    /// <summary>
    /// The images of this assembly's forms. The image files are missing, so each is a blank
    /// 16x16 placeholder. Partial: each area of Combine adds the images its own files use.
    /// </summary>
    internal static partial class Resources
    {
        /// <summary>
        /// Each partial file adds the images its own forms read, and all of them share Blank below.
        /// A new image property follows the same pattern.
        /// </summary>
        internal static Bitmap containerDynamicContainer
        {
            get { return Blank(); }
        }

        internal static Bitmap containerEnvironment
        {
            get { return Blank(); }
        }

        internal static Bitmap containerEnvironmentVariable
        {
            get { return Blank(); }
        }

        internal static Bitmap containerRepositoryNew
        {
            get { return Blank(); }
        }

        internal static Bitmap containerStaticContainer
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseFullTextServiceRestart
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseFullTextServiceRunning
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseFullTextServiceStopped
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseJobServerServiceRestart
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseJobServerServiceRunning
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseJobServerServiceStopped
        {
            get { return Blank(); }
        }

        /// <summary>
        /// Only the server service has a Paused image. The full-text and job server services have
        /// only Restart, Running and Stopped.
        /// </summary>
        internal static Bitmap databaseServerServicePaused
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseServerServiceRestart
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseServerServiceRunning
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseServerServiceStopped
        {
            get { return Blank(); }
        }

        internal static Bitmap editCopy
        {
            get { return Blank(); }
        }

        internal static Bitmap editCut
        {
            get { return Blank(); }
        }

        internal static Bitmap editDelete
        {
            get { return Blank(); }
        }

        internal static Bitmap editPaste
        {
            get { return Blank(); }
        }

        internal static Bitmap errorSmall
        {
            get { return Blank(); }
        }

        internal static Bitmap fileNewConnection
        {
            get { return Blank(); }
        }

        internal static Bitmap fileNewFile
        {
            get { return Blank(); }
        }

        internal static Bitmap fileSave
        {
            get { return Blank(); }
        }

        internal static Bitmap generalFolder
        {
            get { return Blank(); }
        }

        internal static Bitmap generalNewFolder
        {
            get { return Blank(); }
        }

        internal static Bitmap greenCheck
        {
            get { return Blank(); }
        }

        internal static Bitmap objectBrowserConnect
        {
            get { return Blank(); }
        }

        internal static Bitmap objectBrowserDisconnect
        {
            get { return Blank(); }
        }

        internal static Bitmap objectBrowserNewServer
        {
            get { return Blank(); }
        }

        internal static Bitmap packagePackableSqlScript
        {
            get { return Blank(); }
        }

        internal static Bitmap packagePackage
        {
            get { return Blank(); }
        }

        internal static Bitmap servicePause
        {
            get { return Blank(); }
        }

        internal static Bitmap serviceRestart
        {
            get { return Blank(); }
        }

        internal static Bitmap serviceStart
        {
            get { return Blank(); }
        }

        internal static Bitmap serviceStop
        {
            get { return Blank(); }
        }

        internal static Bitmap toolsAdvancedScripting
        {
            get { return Blank(); }
        }

        internal static Bitmap viewProperties
        {
            get { return Blank(); }
        }

        internal static Bitmap viewRefresh2
        {
            get { return Blank(); }
        }

        internal static Bitmap viewRefresh3
        {
            get { return Blank(); }
        }

        internal static Bitmap warning2
        {
            get { return Blank(); }
        }

        /// <summary>
        /// new Bitmap(16, 16) uses the 32bpp ARGB format with every pixel zero, so it draws fully
        /// transparent. It is not cached: each call allocates a GDI+ bitmap that the caller must
        /// dispose.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
