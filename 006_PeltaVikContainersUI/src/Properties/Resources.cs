using System;
using System.Drawing;

namespace PeltaVik.Containers.UI.Properties
{
    /// <summary>
    /// The images of this assembly's forms. The image files are missing, so each is a blank
    /// 16x16 placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap containerDynamicContainer
        {
            get { return Blank(); }
        }

        internal static Bitmap containerEnvironment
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

        internal static Bitmap database
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseDisabledError
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseUnknown
        {
            get { return Blank(); }
        }

        internal static Bitmap editDelete
        {
            get { return Blank(); }
        }

        internal static Bitmap exclamation
        {
            get { return Blank(); }
        }

        internal static Bitmap generalFolder
        {
            get { return Blank(); }
        }

        internal static Bitmap magnifyingGlass
        {
            get { return Blank(); }
        }

        internal static Bitmap server
        {
            get { return Blank(); }
        }

        internal static Bitmap warning2
        {
            get { return Blank(); }
        }

        /// <summary>
        /// Every call makes a new 16x16 bitmap, so each read of a property gives a separate object
        /// that the reader owns and disposes. Two reads of the same property are never the same
        /// reference.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
