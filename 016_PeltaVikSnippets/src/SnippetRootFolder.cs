/*
 * Models a snippet folder tied to a directory on disk, and is the top node that the snippet store
 * keeps. LoadFromFile names the folder after the last path segment and then walks the directory.
 * Each subdirectory becomes a SnippetFolder, which loads itself recursively through this same
 * method, and each .snippet file becomes a Snippet. Results collect in a separate list that a
 * finally block appends to Items, so whatever was gathered before an error or early return still
 * shows. Only the folder path persists, since Items is excluded from XML; GetItem and the store
 * reload the content on demand.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using PeltaVik.UI;
using Infragistics.Win.UltraWinTree;
using System.ComponentModel;
using log4net;
using PeltaVik.Diagnostics;
using PeltaVik.ComponentModel;

namespace PeltaVik.Snippets
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Snippets.XmlSerializers")]
    [Description("SnippetRootFolder")]
    [TypeConverter( typeof( ObjectBaseConverter ) )]
    public class SnippetRootFolder : ObjectBase
    {
        #region Fields
        static readonly ILog Log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );
        /// <summary>
        /// Roots may hold subfolders and snippets; GetValidChildTypes returns this set.
        /// </summary>
        static readonly Type[] validChildTypes = new Type[] { typeof( SnippetFolder ), typeof( Snippet ) };
        /// <summary>
        /// Set when a LoadFromFile pass finishes or stops on a failed child. GetItem and the
        /// store's Load check it to avoid rereading the directory.
        /// </summary>
        protected bool _loaded = false;
        /// <summary>
        /// Cleared when a child folder or snippet reports it is not OK. The flag travels upward
        /// because each parent checks its child's OK right after constructing it.
        /// </summary>
        protected bool _ok = true;
        /// <summary>
        /// Directory path behind this folder; it stays empty until LoadFromFile or the FolderName
        /// setter assigns it.
        /// </summary>
        protected string folderName = string.Empty;
        #endregion

        #region Properties

        #region AllowInvalidCharacters

        [XmlIgnore]
        public override bool AllowInvalidCharacters
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Name

        [Browsable(false)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion

        #region Items

        /// <summary>
        /// Excluded from XML, so a saved root keeps only its folder path and its content is rebuilt
        /// from disk.
        /// </summary>
        [XmlIgnore]
        public override ObjectBaseCollection Items
        {
            get
            {
                return base.Items;
            }
            set
            {
                base.Items = value;
            }
        }
        #endregion

        #region DisplayName

        public override string DisplayName
        {
            get { return Name; }
        }
        #endregion

        #region FolderName

        /// <summary>
        /// Shown in the property grid but read-only there; code sets it through LoadFromFile or
        /// InitializeFrom.
        /// </summary>
        [Browsable( true )]
        [ReadOnly( true )]
        public virtual string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                // A case-insensitive match counts as unchanged, so only a real path change marks
                // the folder modified.
                if( string.Compare( folderName, value, StringComparison.OrdinalIgnoreCase ) == 0 )
                    return;

                folderName = value;
                Modified = true;
            }
        }
        #endregion

        #region Loaded

        [XmlIgnore]
        [Browsable( false )]
        public bool Loaded
        {
            get
            {
                return _loaded;
            }
            set
            {
                _loaded = value;
            }
        }
        #endregion

        #region OK

        [XmlIgnore]
        [Browsable( false )]
        public bool OK
        {
            // False when loading hit a child that was not OK; a parent reading this folder then
            // stops its own load.
            get { return _ok; }
        }
        #endregion

        #endregion

        #region Constructors

        public SnippetRootFolder()
        {
        }

        public SnippetRootFolder( string dirName )
        {
            // Reads the directory at once, so a root built this way is filled before it is
            // returned.
            LoadFromFile( dirName );
        }
        #endregion

        #region Methods

        #region GetItem

        public override ObjectBase GetItem( string relativePath )
        {
            // A folder with a path that has not been read yet is loaded from its own path before
            // the lookup, so the lookup works on a folder not yet read.
            if( folderName.Length > 0 && !_loaded )
                LoadFromFile( folderName );

            return base.GetItem( relativePath );
        }
        #endregion

        #region InitializeFrom
        public override void InitializeFrom( ObjectBase source, bool deep, bool preserveKeys )
        {
            base.InitializeFrom( source, deep, preserveKeys );

            // The cast expects source to be a SnippetRootFolder or subclass; any other type throws
            // InvalidCastException after the base copy has already run.
            SnippetRootFolder folder = (SnippetRootFolder)source;
            // Assigning through the setter sets Modified when the path differs in more than letter
            // case.
            FolderName = folder.FolderName;
        }
        #endregion

        #region Equals
        public override bool Equals( object obj )
        {
            try
            {
                // Equality needs both the base comparison and a case-insensitive folder path
                // match; a failed cast or any other exception gives false.
                if( base.Equals( obj ) )
                {
                    SnippetRootFolder folder = (SnippetRootFolder)obj;

                    if( string.Compare( FolderName, folder.FolderName, StringComparison.OrdinalIgnoreCase ) == 0 )
                        return true;
                }
            }
            catch( Exception )
            {
            }

            return false;
        }
        #endregion

        #region GetHashCode
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region GetNameFormat

        public override string GetNameFormat()
        {
            return "{0}";
        }
        #endregion

        #region GetValidChildTypes

        /// <summary>
        /// Returns the valid <see cref="ObjectBase"/> child types of this instance.
        /// </summary>
        /// <returns><see cref="ObjectBase"/></returns>
        public override Type[] GetValidChildTypes()
        {
            return validChildTypes;
        }
        #endregion

        /// <summary>
        /// Returns true if <see cref="SnippetRootFolder.Items"/> should be saved.
        /// </summary>
        /// <returns>A true or false</returns>
        public override bool ShouldSerializeItems()
        {
            // Items are never written, in line with the XmlIgnore on Items.
            return false;
        }

        /// <summary>
        /// LoadFromFile
        /// </summary>
        /// <param name="dirName">string</param>
        public void LoadFromFile( string dirName )
        {
            // Tracks the directory being processed for the error messages below. It starts as the
            // root and moves to each subdirectory visited.
            string folder = dirName;
            string snippetFileName = string.Empty;
            string snippetName = string.Empty;
            // Children gather here rather than in Items, and the finally block appends them, so a
            // pass that returns early or throws still keeps what it found.
            ObjectBaseCollection items = new ObjectBaseCollection();

            try
            {
                // Clearing first means a repeat call replaces the content instead of adding
                // duplicates.
                Items.Clear();
                folderName = dirName;
                // Example: "C:\Snippets\Sql" gives the name "Sql". A path that ends in a
                // separator, such as the drive root "C:\", gives an empty file name, so the whole
                // path is used instead.
                string rootFolderName = System.IO.Path.GetFileName( folderName );

                if( string.IsNullOrEmpty( rootFolderName ) )
                    rootFolderName = folderName;

                this.Name = rootFolderName;

                // A missing directory leaves the folder named but empty, with State "missing" and
                // not marked loaded, so GetItem and the store try to read it again later.
                if( !Directory.Exists( dirName ) )
                {
                    State = "missing";
                    return;
                }

                State = "normal";

                DirectoryInfo dirInfo = new DirectoryInfo( folderName );

                // Entries are handled in the order the file system returns them; the tree's sort
                // comparer decides the display order.
                foreach( FileSystemInfo fileSysInfo in dirInfo.GetFileSystemInfos() )
                {
                    if( fileSysInfo is DirectoryInfo )
                    {
                        DirectoryInfo dirX = (DirectoryInfo)fileSysInfo;
                        folder = dirX.FullName;

                        if( Directory.Exists( dirX.FullName ) )
                        {
                            // This constructor calls LoadFromFile on the subdirectory, so the
                            // whole subtree loads before the checks below.
                            SnippetFolder childFolder = new SnippetFolder( dirX.FullName );

                            // A failed child marks this folder as failed but loaded, and returns
                            // at once; the finally block still adds the children found so far.
                            if( !childFolder.OK )
                            {
                                _ok = false;
                                _loaded = true;
                                return;
                            }

                            if( childFolder.Name.Length > 0 )
                            {
                                // Empty subfolders are dropped, so a folder with no snippets
                                // anywhere beneath it does not appear. A later child with the same
                                // Key as an earlier one is skipped.
                                if( !items.ContainsKey( childFolder.Key ) && childFolder.Items.Count > 0 )
                                    items.Add( childFolder );
                            }
                        }
                    }
                    else if( fileSysInfo is FileInfo )
                    {
                        FileInfo fileInfo = (FileInfo)fileSysInfo;
                        snippetFileName = string.Empty;
                        bool pathTooLongException = false;

                        // Reading FullName can throw PathTooLongException for deep paths. The
                        // fallback combines the tracked folder path with the bare file name so the
                        // file can still be tried.
                        try
                        {
                            snippetFileName = fileInfo.FullName;
                        }
                        catch( PathTooLongException )
                        {
                            pathTooLongException = true;
                            snippetFileName = System.IO.Path.Combine( folder, fileInfo.Name );
                        }

                        // After that exception the File.Exists check is skipped and the rebuilt
                        // path goes straight to the extension test.
                        if( pathTooLongException || System.IO.File.Exists( snippetFileName ) )
                        {
                            // Only files with the .snippet extension, in any letter case, become
                            // snippets; all other files are ignored.
                            if( String.Compare( System.IO.Path.GetExtension( snippetFileName ), ".SNIPPET", StringComparison.OrdinalIgnoreCase ) == 0 )
                            {
                                Snippet snippet = new Snippet( snippetFileName, false );

                                // A snippet that failed to load stops this folder the same way a
                                // failed child folder does.
                                if( !snippet.OK )
                                {
                                    _ok = false;
                                    _loaded = true;
                                    return;
                                }

                                if( snippet.Name.Length > 0 )
                                {
                                    // With duplicate keys, the first snippet found is kept.
                                    if( !items.ContainsKey( snippet.Key ) )
                                        items.Add( snippet );
                                }
                            }
                        }
                    }
                }

                // Reached only when every entry was processed. Clearing Modified means reading
                // from disk does not count as an unsaved change.
                _loaded = true;
                Modified = false;
            }
            catch( PathTooLongException ex )
            {
                Lawg.Error( Log, ex );
                string msg = string.Format(
                    "Path to the folder '{0}'{1} containing snippet '{2}' " +
                    "is too long. Try to move snippets to different folder." +
                    "{3}Error: {4}",
                    folder,
                    Environment.NewLine,
                    snippetName,
                    Environment.NewLine,
                    ex.Message );

                MessageBox.Show(
                    null,
                    msg,
                    "Initialization Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );
            }
            catch( Exception ex )
            {
                Lawg.Error( Log, ex );
                string msg = string.Format(
                    "Error occurred while processing root folder '{0}'; current folder: '{1}'; current snippet: {2}{3}Error: {4}",
                    dirName,
                    folder,
                    snippetFileName,
                    Environment.NewLine,
                    ex.Message );

                MessageBox.Show(
                    null,
                    msg,
                    "Initialization Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );
            }
            finally
            {
                // Runs on every exit, including the early returns and caught errors, so partial
                // results reach Items.
                Items.AddRange( items );
            }
        }
        #endregion
    }
}
