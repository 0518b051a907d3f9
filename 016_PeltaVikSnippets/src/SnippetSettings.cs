/*
 * Holds the snippet settings as a lazily created singleton. It is loaded from SnippetSettings.xml
 * when that succeeds, otherwise built new, and then added to the shared settings list with
 * auto-save on. Its store manager is also created on first access and is given the snippets file
 * store whenever it holds no stores. Adding or removing a store raises the settings-changed
 * notification. GetDefaultRootFolder supplies the directory the file store falls back on when no
 * roots are saved.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using log4net;
using PeltaVik;
using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.Stores;

namespace PeltaVik.Snippets
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Snippets.XmlSerializers")]
    public class SnippetSettings : Settings
    {
        #region Fields

        static readonly ILog Log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

        static readonly string fileName = "SnippetSettings.xml";
        static SnippetSettings instance;
        /// <summary>
        /// Created on the first read of StoreManager if nothing has been assigned; the setter keeps
        /// the event wiring in step with this field.
        /// </summary>
        SnippetStoreManager storeManager;

        #endregion

        #region Properties

        public override string FileName
        {
            // file name to load from and save to
            get
            {
                return fileName;
            }
        }

        #region StoreManager
        /// <summary>
        /// Gets the instance identified as your managing <see cref="Store"/>.
        /// </summary>
        /// <value>The instance identified as your managing <see cref="Store"/>.</value>
        public SnippetStoreManager StoreManager
        {
            get
            {
                // The first read goes through the setter, so the new manager gets its event
                // handlers and default store.
                if( null == storeManager )
                    StoreManager = new SnippetStoreManager();

                return storeManager;
            }
            set
            {
                // Null is ignored, so the current manager and its handlers stay in place.
                if( null != value )
                {
                    try
                    {
                        // Handlers come off the old manager first, so it no longer raises settings
                        // changes for this object.
                        if( null != storeManager )
                        {
                            storeManager.StoreAdded -= storeManager_StoreAdded;
                            storeManager.StoreRemoved -= storeManager_StoreRemoved;
                        }

                        storeManager = value;
                        storeManager.StoreAdded += storeManager_StoreAdded;
                        storeManager.StoreRemoved += storeManager_StoreRemoved;

                        // A manager with no stores, such as a freshly created one, gets the
                        // snippets file store, so there is a place to load snippets from.
                        if( storeManager.Stores.Count == 0 )
                            storeManager.Stores.Add( new SnippetAppDataFileStore() );

                        OnSettingsChanged();
                    }
                    catch( Exception ex )
                    {
                        // Failures are logged and not rethrown, so the setter does not throw to
                        // its caller.
                        Lawg.Error( Log, ex );
                    }
                }
            }
        }
        #endregion

        #region Instance
        public static SnippetSettings Instance
        {
            get
            {
                if( null == instance )
                    CreateInstance();

                return instance;
            }
        }
        #endregion

        #endregion

        #region Methods

        public static string GetDefaultRootFolder()
        {
            // Example: an executable in C:\Apps\Tool gives C:\Apps\Tool\Snippets.
            string path = Path.Combine(
                Path.GetDirectoryName( Application.ExecutablePath ),
                "Snippets" );

            try
            {
                // ensures path exists
                if( !Directory.Exists( path ) )
                    Directory.CreateDirectory( path );

                return path;
            }
            catch( Exception ex )
            {
                Lawg.Error( Log, ex );
                MessageBox.Show(
                    null,
                    string.Format(
                        "Failed to create default snippet root folder '{0}'{1}Error: {2}",
                        path,
                        Environment.NewLine,
                        ex.Message ),
                    "Folder Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information );
                // An empty result tells the caller there is no default folder; the file store then
                // adds no root.
                return string.Empty;
            }
        }
        #endregion

        #region Event Handlers

        #region Instance
        protected static void CreateInstance()
        {
            // The null check repeats inside the lock, so callers racing on Instance end up with a
            // single object.
            lock( typeof( SnippetSettings ) )
            {
                bool isNewInstance = false;

                if( null == instance )
                {
                    // A failed load or a result of another type leaves instance null, which the
                    // fallback below handles.
                    instance = Settings.Load(
                        fileName,
                        typeof( SnippetSettings ),
                        null ) as SnippetSettings;
                    isNewInstance = true;
                }

                if( null == instance )
                {
                    instance = new SnippetSettings();
                    isNewInstance = true;
                }

                // Only a newly made instance is registered, so repeat calls never add it to the
                // list twice.
                if( isNewInstance && null != instance )
                {
                    instance.AutoSaveEnabled = true;

                    // put in standard settings list
                    Settings.Items.Add( instance );
                }
            }
        }
        #endregion

        #region storeManager event handlers

        void storeManager_StoreAdded( object sender, EventArgs e )
        {
            OnSettingsChanged();
        }

        void storeManager_StoreRemoved( object sender, EventArgs e )
        {
            OnSettingsChanged();
        }
        #endregion

        #endregion
    }
}
