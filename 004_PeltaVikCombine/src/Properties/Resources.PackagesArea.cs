using System;
using System.Drawing;

namespace PeltaVik.Combine.Properties
{
    /// <summary>
    /// The images of the package explorer, change history, scheduled packages and source-control
    /// windows: blank placeholders, as the image files are missing.
    /// </summary>
    internal static partial class Resources
    {
        /// <summary>
        /// Every property in this file reads through Blank, so each read gives a new bitmap object
        /// and two reads never share one. The caller owns the bitmap it gets and disposes it.
        /// </summary>
        internal static Bitmap FilterOp_Contains
        {
            get { return Blank(); }
        }

        internal static Bitmap FilterOp_Equals
        {
            get { return Blank(); }
        }

        internal static Bitmap FilterOp_Like
        {
            get { return Blank(); }
        }

        /// <summary>
        /// These property names are the identifiers the forms use. Renaming one means renaming
        /// every use of it, and the names must stay unique across all the partial files of
        /// Resources.
        /// </summary>
        internal static Bitmap columnManager
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseServer
        {
            get { return Blank(); }
        }

        internal static Bitmap editRename
        {
            get { return Blank(); }
        }

        internal static Bitmap fileExport
        {
            get { return Blank(); }
        }

        internal static Bitmap fileExportToCVS
        {
            get { return Blank(); }
        }

        internal static Bitmap fileExportToXLS
        {
            get { return Blank(); }
        }

        internal static Bitmap fileExportToXML
        {
            get { return Blank(); }
        }

        internal static Bitmap fileOpenFile
        {
            get { return Blank(); }
        }

        internal static Bitmap fileOpenResults
        {
            get { return Blank(); }
        }

        internal static Bitmap fileSaveAsPackage
        {
            get { return Blank(); }
        }

        internal static Bitmap fileSaveAsResults
        {
            get { return Blank(); }
        }

        internal static Bitmap fileTemplate
        {
            get { return Blank(); }
        }

        internal static Bitmap logo
        {
            get { return Blank(); }
        }

        internal static Bitmap magnifyingGlass
        {
            get { return Blank(); }
        }

        /// <summary>
        /// Nothing is cached: reading an image once for each item of a list or tree makes one
        /// bitmap for each item.
        /// </summary>
        internal static Bitmap packageFile
        {
            get { return Blank(); }
        }

        internal static Bitmap packagePackableSqlScriptNew
        {
            get { return Blank(); }
        }

        internal static Bitmap packagePackageOpen
        {
            get { return Blank(); }
        }

        internal static Bitmap queryCancel
        {
            get { return Blank(); }
        }

        internal static Bitmap queryExecute
        {
            get { return Blank(); }
        }

        internal static Bitmap resultsFile
        {
            get { return Blank(); }
        }

        internal static Bitmap scheduledTaskEdit
        {
            get { return Blank(); }
        }

        internal static Bitmap scheduledTaskNew
        {
            get { return Blank(); }
        }

        internal static Bitmap scriptFile
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlCheckin
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlCheckout
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlCompare
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlGet
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlUndoCheckout
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlViewHistory
        {
            get { return Blank(); }
        }

        internal static Bitmap viewFilter
        {
            get { return Blank(); }
        }

        internal static Bitmap viewFilterInColumns
        {
            get { return Blank(); }
        }

        internal static Bitmap viewFilterRow
        {
            get { return Blank(); }
        }

        internal static Bitmap viewFixedColumnIndicators
        {
            get { return Blank(); }
        }

        internal static Bitmap viewFixedIndicators
        {
            get { return Blank(); }
        }

        internal static Bitmap viewFixedRowIndicators
        {
            get { return Blank(); }
        }

        internal static Bitmap viewGridHeaderModeSort
        {
            get { return Blank(); }
        }

        internal static Bitmap viewGroupBy
        {
            get { return Blank(); }
        }

        internal static Bitmap viewResetLayout
        {
            get { return Blank(); }
        }
    }
}
