/*
 * Represents a subfolder inside a snippet root folder. Constructing it with a path reads that
 * directory through the inherited LoadFromFile, which in turn builds SnippetFolder children, so a
 * whole directory tree loads recursively. Neither the folder nor its items are saved, so
 * subfolders exist only as they are rebuilt from disk on each load.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using System.ComponentModel;

namespace PeltaVik.Snippets
{
    [Serializable]
    [XmlSerializerAssembly( "PeltaVik.Snippets.XmlSerializers" )]
    [Description( "SnippetFolder" )]
    [TypeConverter( typeof( ObjectBaseConverter ) )]
    public class SnippetFolder : SnippetRootFolder
    {
        static readonly Type[] validChildTypes = new Type[] { typeof( System.ComponentModel.Container ), typeof( Snippet ), typeof( SnippetFolder ) };

        #region FolderName

        public override string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                // Names that differ only in letter case count as equal, so such an assignment
                // neither changes the stored path nor sets Modified.
                if( string.Compare( folderName, value, StringComparison.OrdinalIgnoreCase ) == 0 )
                    return;

                folderName = value;
                Modified = true;
            }
        }
        #endregion

        #region Constructors

        public SnippetFolder()
        {
        }

        public SnippetFolder( string folderName )
        {
            // Reads the directory at once, so the folder is filled before the parent checks its OK
            // flag and item count.
            LoadFromFile( folderName );
        }
        #endregion

        #region Methods

        public override string GetNameFormat()
        {
            return "{0}";
        }

        public override Type[] GetValidChildTypes()
        {
            return validChildTypes;
        }

        /// <summary>
        /// Returns true if <see cref="SnippetRootFolder"/> should be saved.
        /// </summary>
        /// <returns>A true or false</returns>
        public override bool ShouldSerialize()
        {
            // Subfolders are not written out; they are recreated whenever their parent rereads its
            // directory.
            return false;
        }

        /// <summary>
        /// Returns true if <see cref="SnippetRootFolder.Items"/> should be saved.
        /// </summary>
        /// <returns>A true or false</returns>
        public override bool ShouldSerializeItems()
        {
            return false;
        }
        #endregion
    }
}
