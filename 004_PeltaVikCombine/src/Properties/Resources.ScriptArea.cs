using System.Drawing;

namespace PeltaVik.Combine.Properties
{
    // The images of the script window, results and find/replace (blank placeholders, see Resources.cs).
    internal static partial class Resources
    {
        /// <summary>
        /// Like the other partial files, every property here returns a new bitmap from Blank on
        /// each read, and whoever reads it owns and disposes it.
        /// </summary>
        internal static Bitmap containerCombineVariable
        {
            get { return Blank(); }
        }

        internal static Bitmap containerSystemVariable
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseContinue
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseReRun
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseRun
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseStop
        {
            get { return Blank(); }
        }

        internal static Bitmap databaseTable
        {
            get { return Blank(); }
        }

        /// <summary>
        /// The four bookmark images are separate properties, even though each returns the same kind
        /// of blank image. Code that tells images apart by reference sees a different object on
        /// every read, even from the same property.
        /// </summary>
        internal static Bitmap editBookmarksClearBookmarks
        {
            get { return Blank(); }
        }

        internal static Bitmap editBookmarksNextBookmark
        {
            get { return Blank(); }
        }

        internal static Bitmap editBookmarksPreviousBookmark
        {
            get { return Blank(); }
        }

        internal static Bitmap editBookmarksToggleBookmark
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceFindResultsClearAll
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceFindResultsGotoCurrent
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceFindResultsGotoNext
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceFindResultsGotoPrevious
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceRefreshFind
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceRegEx
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceStopFind
        {
            get { return Blank(); }
        }

        internal static Bitmap editFindAndReplaceWildcard
        {
            get { return Blank(); }
        }

        internal static Bitmap editIntelliPrompt
        {
            get { return Blank(); }
        }

        internal static Bitmap editIntelliPromptDatabase
        {
            get { return Blank(); }
        }

        internal static Bitmap fileExportToDB
        {
            get { return Blank(); }
        }

        internal static Bitmap fileSaveToChangeHistory
        {
            get { return Blank(); }
        }

        internal static Bitmap message
        {
            get { return Blank(); }
        }

        internal static Bitmap messages
        {
            get { return Blank(); }
        }

        internal static Bitmap queryConnect
        {
            get { return Blank(); }
        }

        internal static Bitmap queryDisconnected
        {
            get { return Blank(); }
        }

        internal static Bitmap queryDisplayEstimatedExecutionPlan
        {
            get { return Blank(); }
        }

        internal static Bitmap queryExecuting
        {
            get { return Blank(); }
        }

        internal static Bitmap queryIncludeActualExecutionPlan
        {
            get { return Blank(); }
        }

        internal static Bitmap queryPendingExecution
        {
            get { return Blank(); }
        }

        internal static Bitmap saveResults
        {
            get { return Blank(); }
        }

        internal static Bitmap saveResultsRowsCopied
        {
            get { return Blank(); }
        }

        internal static Bitmap snippetInsert
        {
            get { return Blank(); }
        }

        internal static Bitmap snippetSurroundWith
        {
            get { return Blank(); }
        }

        /// <summary>
        /// These are source-control status images, each with a Missing variant. A form that picks
        /// one by status only gets a distinct picture if the property names stay distinct.
        /// </summary>
        internal static Bitmap sourceControlAdded
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlCheckoutMissing
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlCheckoutOther
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlCheckoutOtherMissing
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlLocked
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlLockedMissing
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlNotAvailable
        {
            get { return Blank(); }
        }

        internal static Bitmap sourceControlNotAvailableMissing
        {
            get { return Blank(); }
        }

        internal static Bitmap viewAsDiagram
        {
            get { return Blank(); }
        }

        /// <summary>
        /// Property names here must not repeat a name in Resources.cs or another partial file; the
        /// same name twice in one class does not compile.
        /// </summary>
        internal static Bitmap viewAsGrid
        {
            get { return Blank(); }
        }

        internal static Bitmap viewAsText
        {
            get { return Blank(); }
        }

        internal static Bitmap viewOutput
        {
            get { return Blank(); }
        }

        internal static Bitmap viewResults
        {
            get { return Blank(); }
        }

        internal static Bitmap viewZoom
        {
            get { return Blank(); }
        }
    }
}
