using System;
using System.Drawing;

namespace PeltaVik.UI.Properties
{
    /// <summary>
    /// The images of this assembly's forms. The image files are missing, so each is a blank
    /// 16x16 placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap databaseCollation
        {
            get { return Blank(); }
        }

        internal static Bitmap generalFolder
        {
            get { return Blank(); }
        }

        internal static Bitmap moveDown
        {
            get { return Blank(); }
        }

        internal static Bitmap moveUp
        {
            get { return Blank(); }
        }

        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
