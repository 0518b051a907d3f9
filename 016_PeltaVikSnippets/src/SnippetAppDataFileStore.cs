/*
 * Keeps the user's snippet tree in one fixed XML file in the settings directory. Load either reads
 * that file through the base store or starts from an empty StoredSnippets. If the result holds no
 * items, it adds a root folder built from the default snippet directory. It then reads from disk
 * every root folder that is not yet loaded. The file name cannot change, so setting, resetting or
 * serializing it has no effect.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.Configuration;
using System.IO;
using PeltaVik;
using PeltaVik.Stores;

namespace PeltaVik.Snippets
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Snippets.XmlSerializers")]
    public class SnippetAppDataFileStore : FileStore
    {
        public override string DisplayName
        {
            get
            {
                return "My Snippets";
            }
        }

        public override string FileName
        {
            get
            {
                // The setter below is empty, so this path is rebuilt from SettingsPath on each
                // read and any assigned value is dropped.
                return Path.Combine( SettingsDirectory.SettingsPath, "MySnippets.xml" );
            }
            set
            {
            }
        }

        [XmlIgnore]
        public override Type StoredType
        {
            get { return typeof(StoredSnippets); }
        }

        public SnippetAppDataFileStore() : this( null )
        {
        }

        public SnippetAppDataFileStore( StoreManager storeManager )
            : base( storeManager )
        {
            // Gives the store an empty StoredSnippets from construction, before any Load call.
            StoredObjectBase = CreateEmptyStoredObjectBase();
        }

        #region Load
        /// <summary>
        /// Loads the <see cref="StoredObjectBase"/> from the defined <see cref="FileStore.FileName"/>.
        /// </summary>
        public override void Load()
        {
            if( !this.Exists )
                StoredObjectBase = CreateEmptyStoredObjectBase();
            else
                base.Load();

            StoredSnippets stored = StoredObjectBase as StoredSnippets;

            if( null != stored )
            {
                // An empty result gets one root folder for the default directory.
                // GetDefaultRootFolder returns an empty string when it cannot create that folder,
                // which yields a root with an empty Name that is then not added.
                if( 0 == stored.Items.Count )
                {
                    SnippetRootFolder root = new SnippetRootFolder( SnippetSettings.GetDefaultRootFolder() );

                    if( root.Name.Length > 0 )
                        stored.Items.Add( root );
                }

                if( 0 != stored.Items.Count )
                {
                    foreach( ObjectBase node in stored.Items )
                    {
                        SnippetRootFolder folder = node as SnippetRootFolder;

                        // Root folders read from XML carry only their FolderName, because Items is
                        // not serialized. This loop fills each one from disk and skips those
                        // already loaded, such as a default root built above whose directory
                        // existed.
                        if( null != folder && !folder.Loaded )
                        {
                            folder.LoadFromFile( folder.FolderName );
                        }
                    }
                }
            }
        }
        #endregion

        public override void ResetFileName()
        {
        }

        public override bool ShouldSerializeFileName()
        {
            return false;
        }

        public override StoredObjectBase CreateEmptyStoredObjectBase()
        {
            return new StoredSnippets();
        }
    }
}
