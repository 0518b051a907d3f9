/*
 * Holds the container and environment options as one shared settings object. It is loaded by name
 * from ContainerSettings.xml, or built with defaults when loading yields nothing, and it is then
 * registered for auto-save. Each option setter raises the base change notification only when the
 * value really differs. The active environment persists as a path string, which is resolved into a
 * live Environment by searching the store manager's stores. Repository credentials are gathered
 * from loaded database stores by walking their item trees, and they are applied back to those
 * trees by a matching recursive walk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using PeltaVik.Configuration;
using PeltaVik.Stores;

namespace PeltaVik.Containers
{
    [Serializable]
    [XmlSerializerAssemblyAttribute("PeltaVik.Containers.XmlSerializers")]
    public class ContainerSettings : Settings
    {
        #region " Constructors "

        public ContainerSettings()
            : base()
        {
        }

        #endregion

        #region " Public Properties "

        public override string DisplayName
        {
            get { return "Containers"; }
        }

        /// <summary>
        /// Returns the static file name, the same one CreateInstance passes to Settings.Load, so
        /// saving and loading use one file.
        /// </summary>
        public override string FileName
        {
            get { return fileName; }
        }

        public override bool ShowInOptions
        {
            get { return true; }
        }

        /// <summary>
        /// Only the path is persisted, because this property is XmlIgnore and its field is
        /// NonSerialized. Setting an Environment stores its Path and re-resolves it, so the getter
        /// can return a different object found in the stores, or null. Assigning null stores an
        /// empty path.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Environment ActiveEnvironment
        {
            get { return activeEnvironment; }
            set
            {
                ActiveEnvironmentPath = (value == null) ? string.Empty : value.Path;
            }
        }

        /// <summary>
        /// Setting this runs the full resolution in UpdateActiveEnvironment(string), so afterwards
        /// the stored path may be rewritten to the resolved environment's own Path.
        /// </summary>
        [Browsable(false)]
        public string ActiveEnvironmentPath
        {
            get { return activeEnvironmentPath; }
            set
            {
                UpdateActiveEnvironment(value);
            }
        }

        [Category("Environment Variables")]
        [Description("Indicates whether to allow Environment Variables that have an empty/blank value.")]
        [DisplayName("Allow Empty Environment Variables")]
        [DefaultValue(true)]
        public bool AllowEmptyEnvironmentVariables
        {
            get { return allowEmptyEnvironmentVariables; }
            set
            {
                if (value != allowEmptyEnvironmentVariables)
                {
                    allowEmptyEnvironmentVariables = value;
                    base.OnSettingsChanged();
                }
            }
        }

        [Category("Repository")]
        [Description("Indicates whether repositories should be reloaded before they used during execution.")]
        [DisplayName("Reload Repositories Before Execution (Package)")]
        [DefaultValue(true)]
        public bool ReloadRepositoriesBeforeExecutionPackage
        {
            get { return reloadRepositoriesBeforeExecutionPackage; }
            set
            {
                if (value != reloadRepositoriesBeforeExecutionPackage)
                {
                    reloadRepositoriesBeforeExecutionPackage = value;
                    base.OnSettingsChanged();
                }
            }
        }

        [Category("Repository")]
        [Description("Indicates whether repositories should be reloaded before they used during execution.")]
        [DisplayName("Reload Repositories Before Execution (Script)")]
        [DefaultValue(false)]
        public bool ReloadRepositoriesBeforeExecutionScript
        {
            get { return reloadRepositoriesBeforeExecutionScript; }
            set
            {
                if (value != reloadRepositoriesBeforeExecutionScript)
                {
                    reloadRepositoriesBeforeExecutionScript = value;
                    base.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The getter rebuilds the list from the current stores on every read, so serialization
        /// writes up-to-date credentials. The setter compares references only, so assigning the
        /// same list instance raises no change.
        /// </summary>
        [Browsable(false)]
        public List<StoredRepositoryCredentials> RepositoryCredentials
        {
            get
            {
                // UpdateRepositoryCredentials swaps in a new list object each time, so a list
                // obtained from an earlier read does not see later updates.
                UpdateRepositoryCredentials();

                return repositoryCredentials;
            }
            set
            {
                if (value != repositoryCredentials)
                {
                    repositoryCredentials = value;
                    base.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The getter creates the manager lazily through the setter, so event wiring and the
        /// default store are set up on first access as well.
        /// </summary>
        [Browsable(false)]
        public ContainerStoreManager StoreManager
        {
            get
            {
                if (storeManager == null)
                {
                    StoreManager = new ContainerStoreManager();
                }

                return storeManager;
            }
            set
            {
                // Null assignments are ignored, and the current manager stays in place.
                if (value != null)
                {
                    // Handlers are detached from the old manager so that it no longer raises
                    // change notifications on this instance after being replaced.
                    if (storeManager != null)
                    {
                        storeManager.StoreAdded -= this.storeManager_StoreAdded;
                        storeManager.StoreRemoved -= this.storeManager_StoreRemoved;
                    }

                    storeManager = value;

                    storeManager.StoreAdded += this.storeManager_StoreAdded;
                    storeManager.StoreRemoved += this.storeManager_StoreRemoved;

                    // A manager with no stores gets a ContainerAppDataFileStore, so there is at
                    // least one store right after assignment.
                    if (storeManager.Stores.Count == 0)
                    {
                        storeManager.Stores.Add(new ContainerAppDataFileStore());
                    }

                    // This also fires on the lazy first creation made from the getter.
                    base.OnSettingsChanged();
                }
            }
        }

        [Category("Environments")]
        [Description("Indicates whether the active environment should be used when executing a Package.")]
        [DisplayName("Use Active Environment for Execution")]
        [DefaultValue(false)]
        public bool UseActiveEnvironmentForExecution
        {
            get { return useActiveEnvironmentForExecution; }
            set
            {
                if (value != useActiveEnvironmentForExecution)
                {
                    useActiveEnvironmentForExecution = value;
                    base.OnSettingsChanged();
                }
            }
        }

        [Category("Environment Variables")]
        [Description("Indicates whether to toggle bookmarks on lines modified or missing values when previewing the replacement of Environment Variables.")]
        [DisplayName("Use Bookmarks when Previewing")]
        [DefaultValue(true)]
        public bool UseBookmarksWhenPreviewing
        {
            get { return useBookmarksWhenPreviewing; }
            set
            {
                if (value != useBookmarksWhenPreviewing)
                {
                    useBookmarksWhenPreviewing = value;
                    base.OnSettingsChanged();
                }
            }
        }

        [Category("Environment Variables")]
        [Description("Indicates whether to include markers around modified code when previewing the replacement of Environment Variables.")]
        [DisplayName("Use Markers when Previewing")]
        [DefaultValue(true)]
        public bool UseMarkersWhenPreviewing
        {
            get { return useMarkersWhenPreviewing; }
            set
            {
                if (value != useMarkersWhenPreviewing)
                {
                    useMarkersWhenPreviewing = value;
                    base.OnSettingsChanged();
                }
            }
        }

        #endregion

        #region " Public Static Properties "

        /// <summary>
        /// The null check here is made without the lock, and CreateInstance repeats it under the
        /// lock before loading.
        /// </summary>
        public static ContainerSettings Instance
        {
            get { return instance ?? CreateInstance(); }
        }

        #endregion

        #region " Protected Static Functions "

        /// <summary>
        /// Under a lock on the type, a stored copy is loaded only when no instance exists yet. The
        /// as-cast makes a failed load, or a result of a different type, fall back to a new default
        /// instance. Only an instance created or loaded in this call gets AutoSaveEnabled and is
        /// added to Settings.Items, so repeated calls do not register duplicates.
        /// </summary>
        protected static ContainerSettings CreateInstance()
        {
            lock (typeof(ContainerSettings))
            {
                var isNew = false;

                if (instance == null)
                {
                    instance = Settings.Load(fileName, typeof(ContainerSettings), null) as ContainerSettings;
                    isNew = true;
                }

                if (instance == null)
                {
                    instance = new ContainerSettings();

                    isNew = true;
                }

                if (isNew && instance != null)
                {
                    instance.AutoSaveEnabled = true;

                    Settings.Items.Add(instance);
                }
            }

            return instance;
        }

        /// <summary>
        /// Applies saved connection settings to one item and, recursively, to all its children. The
        /// type tests run in order and the first match wins, so an item that is both
        /// DynamicContainer and Container is classed as dynamic. Items of any other type get
        /// nothing applied but are still descended into. Children that are not OrgUnitBase become
        /// null and return at once.
        /// </summary>
        private static void LoadConnectionProperties(StoredRepositoryCredentials repoCreds, OrgUnitBase item)
        {
            if (null == item)
            {
                return;
            }

            var parentType = CredentialParentType.Unknown;

            if (item is Environment)
            {
                parentType = CredentialParentType.Environment;
            }
            else if (item is Folder)
            {
                parentType = CredentialParentType.Folder;
            }
            else if (item  is DynamicContainer)
            {
                parentType = CredentialParentType.DynamicContainer;
            }
            else if (item  is Container)
            {
                parentType = CredentialParentType.StaticContainer;
            }
            else if (item  is MsSqlDatabaseInfo)
            {
                parentType = CredentialParentType.MsSqlDatabaseInfo;
            }

            if (parentType != CredentialParentType.Unknown)
            {
                // The lookup is keyed by the item's RepositoryID together with its parent type.
                var creds = repoCreds.GetStoredCredentials(item.RepositoryID, parentType);

                if (creds != null)
                {
                   // The three assignments happen while the item reports Initializing. The finally
                   // block restores the previous flag even if an assignment throws.
                   var  initializing = item.Initializing;
                    try
                    {
                        item.Initializing = true;

                        item.ConnectionProperties = creds.ConnectionProperties;
                        item.PromptForCredentials = creds.PromptForCredentials;
                        item.UseParentConnectionProperties = creds.UseParentConnectionProperties;
                    }
                    finally
                    {
                        item.Initializing = initializing;
                    }
                }
            }

            foreach (var child in item.Items)
            {
                LoadConnectionProperties(repoCreds, child as OrgUnitBase);
            }
        }

        /// <summary>
        /// This is the mirror of LoadConnectionProperties. It appends one StoredCredentials per
        /// qualifying item to creds.Items, then recurses into the children. Items of unknown type
        /// add nothing, but their children are still visited.
        /// </summary>
        private static void SaveConnectionProperties(ref StoredRepositoryCredentials creds, OrgUnitBase item)
        {
            if (null == item)
            {
                return;
            }

            var parentType = CredentialParentType.Unknown;

            if (item is Environment)
            {
                parentType = CredentialParentType.Environment;
            }
            else if (item is Folder)
            {
                parentType = CredentialParentType.Folder;
            }
            else if (item is DynamicContainer)
            {
                parentType = CredentialParentType.DynamicContainer;
            }
            else if (item is Container)
            {
                parentType = CredentialParentType.StaticContainer;
            }
            else if (item is MsSqlDatabaseInfo)
            {
                parentType = CredentialParentType.MsSqlDatabaseInfo;
            }

            switch (parentType)
            {
                case CredentialParentType.Unknown:
                    break;
                case CredentialParentType.Environment:
                default:
                    // Environments are always recorded. Other recognised items are recorded only
                    // when they prompt for credentials or when their connection properties report
                    // something to serialize. This keeps the saved list free of untouched entries.
                    if (parentType == CredentialParentType.Environment
                        || item.PromptForCredentials
                        || item.ConnectionProperties.ShouldSerialize())
                    {
                        creds.Items.Add(
                            new StoredCredentials()
                            {
                                ConnectionProperties = item.ConnectionProperties.Clone(),
                                DatabaseID = item.RepositoryID,
                                ParentType = parentType,
                                PromptForCredentials = item.PromptForCredentials,
                                UseParentConnectionProperties = item.UseParentConnectionProperties
                            });
                    }
                    break;
            }

            foreach (var child in item.Items)
            {
                SaveConnectionProperties(ref creds, child as OrgUnitBase);
            }
        }

        #endregion

        #region " Public Methods "

        /// <summary>
        /// Only the six option flags are copied, and they go through the property setters, so each
        /// differing value raises its own change notification. The active environment, credentials
        /// and store manager are left as they are. A source that is not a ContainerSettings is
        /// ignored.
        /// </summary>
        public override void CopyFrom(Settings source)
        {
            var o = source as ContainerSettings;

            if (o == null)
            {
                return;
            }

            AllowEmptyEnvironmentVariables = o.AllowEmptyEnvironmentVariables;
            ReloadRepositoriesBeforeExecutionPackage = o.ReloadRepositoriesBeforeExecutionPackage;
            ReloadRepositoriesBeforeExecutionScript = o.ReloadRepositoriesBeforeExecutionScript;
            UseActiveEnvironmentForExecution = o.UseActiveEnvironmentForExecution;
            UseBookmarksWhenPreviewing = o.UseBookmarksWhenPreviewing;
            UseMarkersWhenPreviewing = o.UseMarkersWhenPreviewing;
        }

        /// <summary>
        /// Finds the first saved credential set whose server and database match, then applies it to
        /// each top-level child of sob. Nothing happens if no credentials are stored or none match.
        /// </summary>
        public void LoadConnectionProperties(string serverName, string databaseName, StoredObjectBase sob)
        {
            if (repositoryCredentials == null
                || repositoryCredentials.Count == 0)
            {
                return;
            }

            var storedCreds = repositoryCredentials.FirstOrDefault((item) => (item != null && item.Equals(serverName, databaseName)));

            if (null == storedCreds)
            {
                return;
            }

            foreach (var child in sob.Items)
            {
                LoadConnectionProperties(storedCreds, child as OrgUnitBase);
            }
        }

        /// <summary>
        /// Re-resolves the current path, for example after stores finish loading when an earlier
        /// attempt found the owning store still loading.
        /// </summary>
        public void UpdateActiveEnvironment()
        {
            UpdateActiveEnvironment(ActiveEnvironmentPath);
        }

        /// <summary>
        /// Rebuilds the saved credentials from every ContainerDatabaseStore. A store whose tree is
        /// loaded gets a fresh entry harvested from the tree. Otherwise its previously saved entry,
        /// matched by DataSource and InitialCatalog, is carried over. Entries with no items, and
        /// entries for stores that are no longer present, drop out. With no stores, the method
        /// returns early and the existing list is kept.
        /// </summary>
        public void UpdateRepositoryCredentials()
        {
            var storeMan = StoreManager;

            if (storeMan?.Stores == null
                || storeMan.Stores.Count == 0)
            {
                return;
            }

            var newCreds = new List<StoredRepositoryCredentials>();

            foreach (var sb in storeMan.Stores)
            {
                var store = sb as ContainerDatabaseStore;

                if (store != null)
                {
                    StoredRepositoryCredentials creds;

                    if (null != store.StoredObjectBase && store.StoredObjectBase.IsLoaded)
                    {
                        creds = new StoredRepositoryCredentials()
                        {
                            DatabaseName = store.ConnectionProperties.InitialCatalog,
                            ServerName = store.ConnectionProperties.DataSource
                        };

                        foreach (var child in store.StoredObjectBase.Items)
                        {
                            SaveConnectionProperties(ref creds, child as OrgUnitBase);
                        }
                    }
                    else
                    {
                        creds = repositoryCredentials.FirstOrDefault((item) => (item != null && item.Equals(store.ConnectionProperties.DataSource, store.ConnectionProperties.InitialCatalog)));
                    }

                   if (creds != null && creds.Items.Count > 0)
                    {
                        newCreds.Add(creds);
                    }
                }
            }

            repositoryCredentials = newCreds;
        }

        #endregion

        #region " Event Handlers "

        private void storeManager_StoreAdded(object sender, EventArgs e)
        {
            base.OnSettingsChanged();
        }

        private void storeManager_StoreRemoved(object sender, EventArgs e)
        {
            base.OnSettingsChanged();
        }

        #endregion

        #region " Private Functions "

        /// <summary>
        /// Resolves a path into the active environment. It returns early when the cached
        /// environment already has this path, is still attached to a parent, and the stored path
        /// matches. Otherwise it clears the cache and records the new path. As a fallback it keeps
        /// the first Environment found in any store, so an unresolved path activates that one. If
        /// the store owning the path is still loading, the search stops and nothing is activated,
        /// and the requested path is kept for a later retry.
        /// </summary>
        private void UpdateActiveEnvironment(string path)
        {
            if (activeEnvironment != null
                && path == activeEnvironment.Path
                && null != activeEnvironment.Parent
                && path == activeEnvironmentPath)
            {
                return;
            }

            var changed = false;

            // Clearing first means a failed resolution leaves ActiveEnvironment null rather than
            // returning a stale object.
            activeEnvironment = null;

            // Ordinal comparison, so paths differing only by case count as a change.
            if (0 != string.CompareOrdinal(activeEnvironmentPath, path))
            {
                activeEnvironmentPath = path;

                changed = true;
            }

            Environment matchingEnv = null;
            var isLoaded = true;
            
            if (StoreManager != null)
            {
                foreach (var sb in StoreManager.Stores)
                {
                    if (null != sb.StoredObjectBase)
                    {
                        if (null == matchingEnv)
                        {
                            matchingEnv = sb.StoredObjectBase.FindItem(typeof(Environment)) as Environment;
                        }

                        if (sb.StoredObjectBase.IsRootPathEntry(path))
                        {
                            if (sb.StoredObjectBase.IsLoading)
                            {
                                isLoaded = false;
                                break;
                            }

                            // The store's root prefix is stripped before GetItem, so the lookup
                            // uses a path relative to that store's tree.
                            path = sb.StoredObjectBase.RemoveRootPathEntry(path);
                            var env = sb.StoredObjectBase.GetItem(path) as Environment;

                            if (null != env)
                            {
                                matchingEnv = env;
                            }
                        }
                    }
                }
            }

            if (isLoaded && null != matchingEnv)
            {
                activeEnvironment = matchingEnv;

                // The stored path is normalised to the environment's own Path. In the fallback
                // case this replaces the requested string with the first environment's path and
                // marks a change.
                if (0 != string.CompareOrdinal(activeEnvironmentPath, activeEnvironment.Path))
                {
                    activeEnvironmentPath = activeEnvironment.Path;

                    changed = true;
                }
            }

            // At most one change notification is raised per call, however many of the steps
            // changed something.
            if (changed)
            {
                base.OnSettingsChanged();
            }
        }

        #endregion

        #region " Private Static Variables "

        private static readonly string fileName = "ContainerSettings.xml";

        #endregion

        #region " Private Static Variables "

        /// <summary>
        /// This is the shared instance, assigned only inside CreateInstance while holding the type
        /// lock.
        /// </summary>
        private static ContainerSettings instance;

        #endregion

        #region " Private Variables "

        private string activeEnvironmentPath = string.Empty;
        [NonSerialized]
        private Environment activeEnvironment;
        /// <summary>
        /// The initial field values match the DefaultValue attributes on their properties, so keep
        /// both in step when changing a default.
        /// </summary>
        private bool allowEmptyEnvironmentVariables = true;

        private bool reloadRepositoriesBeforeExecutionPackage = true;
        private bool reloadRepositoriesBeforeExecutionScript = false;

        /// <summary>
        /// The list starts empty, so the lookups in LoadConnectionProperties and
        /// UpdateRepositoryCredentials have a list to search before any credentials are loaded.
        /// </summary>
        private List<StoredRepositoryCredentials> repositoryCredentials = new List<StoredRepositoryCredentials>();

        private ContainerStoreManager storeManager;

        private bool useActiveEnvironmentForExecution;
        private bool useBookmarksWhenPreviewing = true;
        private bool useMarkersWhenPreviewing = true;

        #endregion
    }
}
