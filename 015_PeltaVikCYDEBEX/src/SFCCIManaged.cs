using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using PeltaVik.Configuration;

namespace PeltaVik.CYDEBEX
{
    /// <summary>
    /// The managed calls of a source-control provider's API (MSSCCI): the provider library named
    /// in the registry is loaded and called through its exported functions. The controlled files'
    /// status is kept in ControlledFiles, keyed by the upper-cased local path.
    /// </summary>
    public sealed partial class SFCCIManaged
    {
        /// <summary>
        /// Where providers register themselves: each value names a provider and holds the
        /// registry key (under HKEY_LOCAL_MACHINE) whose SCCServerPath value is its library.
        /// </summary>
        private const string InstalledProvidersKey = @"SOFTWARE\SourceCodeControlProvider\InstalledSCCProviders";
        private const string ServerPathValue = "SCCServerPath";
        private const string NoProviderName = "None";

        private readonly string callerName;
        private IntPtr providerModule = IntPtr.Zero;
        private IntPtr context = IntPtr.Zero;
        private SccCaps caps = new SccCaps(0);
        private string lastProviderMessage;
        private readonly TextOutProc textOutProc;
        private readonly Dictionary<SCCCOMMAND, IntPtr> commandOptions = new Dictionary<SCCCOMMAND, IntPtr>();
        private SourceControlSettings environmentSettings;

        // The arguments of the last project opened, which ProjectReOpen opens again.
        private bool openedFromSettings;
        private string openComment = string.Empty;
        private bool openCreateIfNew;
        private bool openSilent;
        private string openUserName = string.Empty;

        public event EventHandler<EventArgs> SCCTextMessageEvent;
        public event EventHandler<EventArgs> SCCOpenProjectBeginEvent;
        public event EventHandler<EventArgs> SCCOpenProjectEndEvent;

        public SFCCIManaged(IntPtr integrationHWnd, string callerName)
        {
            IntegrationHWnd = integrationHWnd;
            this.callerName = callerName ?? string.Empty;
            textOutProc = OnProviderTextOut;
        }

        #region Properties

        /// <summary>
        /// The status of the files asked about so far, keyed by the upper-cased local path.
        /// </summary>
        public Dictionary<string, ControlledFile> ControlledFiles { get; } = new Dictionary<string, ControlledFile>();

        /// <summary>
        /// The upper-cased paths of the files that the last operation changed on disk.
        /// </summary>
        public List<string> FilesChangedBySCC { get; } = new List<string>();

        /// <summary>
        /// The shared source-control settings unless others are given.
        /// </summary>
        public SourceControlSettings EnvironmentSettings
        {
            get { return environmentSettings ?? SourceControlSettings.Instance; }
            set { environmentSettings = value; }
        }

        public IntPtr IntegrationHWnd { get; set; }

        /// <summary>
        /// False for the handler of single files rather than packages.
        /// </summary>
        public bool PackageProvider { get; set; } = true;

        /// <summary>
        /// Set while the program closes: the provider's messages are no longer passed on.
        /// </summary>
        public bool LoggingOut { get; set; }

        public string LastError { get; private set; } = string.Empty;

        public int LastErrorNumber { get; private set; }

        public bool ProviderInitialized
        {
            get { return context != IntPtr.Zero; }
        }

        public bool ProjectOpen { get; private set; }

        /// <summary>
        /// Set when the last project could not be opened because the provider could not connect.
        /// </summary>
        public bool DisconnectedMode { get; private set; }

        public bool ProviderSelected
        {
            get
            {
                string name = EnvironmentSettings.SelectedSCCProviderName;
                return !string.IsNullOrEmpty(name) && string.Compare(name, NoProviderName, true) != 0;
            }
        }

        public SccPlugin LoadedPlugin { get; private set; }

        public SccCaps GetSCCCapabilities
        {
            get { return caps; }
        }

        public bool SccOperationCancelledByUser { get; set; }

        public bool SccOptionsCancelledByUser { get; private set; }

        public string ProjectName { get; private set; } = string.Empty;

        /// <summary>
        /// The provider's auxiliary project path (its server or database).
        /// </summary>
        public string DatabaseName { get; set; } = string.Empty;

        public string LocalProjPath { get; set; } = string.Empty;

        public List<ProviderDescriptor> AvailableCCIProviderList
        {
            get
            {
                List<ProviderDescriptor> list = new List<ProviderDescriptor>();
                using (RegistryKey installed = Registry.LocalMachine.OpenSubKey(InstalledProvidersKey))
                {
                    if (installed == null)
                    {
                        return list;
                    }
                    foreach (string name in installed.GetValueNames())
                    {
                        string providerKey = installed.GetValue(name) as string;
                        if (string.IsNullOrEmpty(providerKey))
                        {
                            continue;
                        }
                        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(providerKey))
                        {
                            string dll = (key == null) ? null : key.GetValue(ServerPathValue) as string;
                            if (!string.IsNullOrEmpty(dll))
                            {
                                ProviderDescriptor descriptor = new ProviderDescriptor();
                                descriptor.ProviderName = name;
                                descriptor.DLLName = dll;
                                descriptor.ProviderDLLRegistryKey = providerKey;
                                list.Add(descriptor);
                            }
                        }
                    }
                }
                return list;
            }
        }

        public string[] AvailableCCIProviderStringList
        {
            get { return AvailableCCIProviderList.ConvertAll(descriptor => descriptor.ProviderName).ToArray(); }
        }

        #endregion Properties

        #region Provider traits

        // How the kinds of provider differ from the plain API.

        /// <summary>
        /// Team Foundation Server keeps its own workspace mapping of server and local folders.
        /// </summary>
        public bool ProviderDoesNotUseFolderMapping
        {
            get { return LoadedPlugin == SccPlugin.TeamFoundationServer; }
        }

        /// <summary>
        /// Team Foundation Server takes the local path from its workspace, so none is passed.
        /// </summary>
        public bool ProviderRequiresEmptyLocalPath
        {
            get { return LoadedPlugin == SccPlugin.TeamFoundationServer; }
        }

        public bool ProviderRequiresAllowChangePathOnFolderMapSettingDialog
        {
            get { return !ProviderDoesNotUseFolderMapping; }
        }

        /// <summary>
        /// The server root of Team Foundation Server holds no files.
        /// </summary>
        public bool ProviderAllowsCheckInToRootProject
        {
            get { return LoadedPlugin != SccPlugin.TeamFoundationServer; }
        }

        public bool ProviderCanBeLaunchedWithoutProject
        {
            get { return LoadedPlugin != SccPlugin.TeamFoundationServer; }
        }

        /// <summary>
        /// SSX deletes only what is checked out to the user.
        /// </summary>
        public bool ProviderRequiresItemToBeCheckedOutBeforeDelete
        {
            get { return LoadedPlugin == SccPlugin.SSX; }
        }

        /// <summary>
        /// Team Foundation Server checks out without getting the file, so a file missing locally
        /// is got first, and a checkout of a file missing locally is undone instead of got over.
        /// </summary>
        public bool GetLatestWhenCheckingOutAndItemMissingLocally
        {
            get { return LoadedPlugin == SccPlugin.TeamFoundationServer; }
        }

        public bool UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally
        {
            get { return LoadedPlugin == SccPlugin.TeamFoundationServer; }
        }

        /// <summary>
        /// SSX needs a checked-in file checked out before it takes a new version of it.
        /// </summary>
        public bool RequiresDoubleCheckin
        {
            get { return LoadedPlugin == SccPlugin.SSX; }
        }

        /// <summary>
        /// The provider's own folders inside a controlled folder, left out when the folder is
        /// copied to its new name.
        /// </summary>
        public List<string> ProviderFolderNameToExcludeDuringFolderRename
        {
            get
            {
                List<string> names = new List<string>();
                if (LoadedPlugin == SccPlugin.SSX)
                {
                    names.Add(".ssx");
                }
                return names;
            }
        }

        /// <summary>
        /// The provider says it lists folders (SccPopulateDirList) and exports the function.
        /// </summary>
        public bool ProviderSupportsSccPopulateDirListValidated
        {
            get { return ProviderInitialized && caps.SupportsSccPopulateDirList && GetProviderFunction<SccPopulateDirListProc>("SccPopulateDirList") != null; }
        }

        #endregion Provider traits

        #region Static helpers

        /// <summary>
        /// True for a non-empty string of digits only.
        /// </summary>
        public static bool IsNumeric(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char c in text)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies a folder's files (and, with copySubDirs, its sub-folders) to another folder,
        /// overwriting what is there; 0 on success, otherwise the failure's HRESULT.
        /// </summary>
        public static uint DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(sourceDirName);
                Directory.CreateDirectory(destDirName);
                foreach (FileInfo file in dir.GetFiles())
                {
                    file.CopyTo(Path.Combine(destDirName, file.Name), true);
                }
                if (copySubDirs)
                {
                    foreach (DirectoryInfo subDir in dir.GetDirectories())
                    {
                        uint result = DirectoryCopy(subDir.FullName, Path.Combine(destDirName, subDir.Name), true);
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                return unchecked((uint)Marshal.GetHRForException(ex));
            }
        }

        #endregion Static helpers

        #region Provider

        /// <summary>
        /// Loads the provider selected in EnvironmentSettings.
        /// </summary>
        public bool SccInitializeManaged()
        {
            if (!ProviderSelected)
            {
                return SetError(-1, "No source control provider is selected");
            }

            string selected = EnvironmentSettings.SelectedSCCProviderName;
            foreach (ProviderDescriptor descriptor in AvailableCCIProviderList)
            {
                if (string.Compare(descriptor.ProviderName, selected, true) == 0)
                {
                    return LoadProviderCCI(descriptor.DLLName);
                }
            }
            return SetError(-1, string.Format("The source control provider '{0}' is not installed", selected));
        }

        /// <summary>
        /// Loads and initializes the provider library at the path, releasing any loaded before.
        /// </summary>
        public bool LoadProviderCCI(string dllPath)
        {
            Release();
            ClearError();

            try
            {
                providerModule = LoadLibrary(dllPath);
            }
            catch (Exception ex)
            {
                // The library loader itself is missing where the host lacks it.
                return SetError(-1, string.Format("The source control provider '{0}' could not be loaded: {1}", dllPath, ex.Message));
            }
            if (providerModule == IntPtr.Zero)
            {
                return SetError(-1, string.Format("The source control provider '{0}' could not be loaded (error {1})", dllPath, Marshal.GetLastWin32Error()));
            }

            SccInitializeProc initialize = GetProviderFunction<SccInitializeProc>("SccInitialize");
            if (initialize == null)
            {
                FreeProvider();
                return SetError(-1, string.Format("'{0}' is not a source control provider", dllPath));
            }

            StringBuilder sccName = new StringBuilder(SCC_NAME_LEN + 1);
            StringBuilder auxPathLabel = new StringBuilder(SCC_AUXLABEL_LEN + 1);
            IntPtr newContext;
            int sccCaps, checkoutCommentLen, commentLen;
            int result = initialize(out newContext, IntegrationHWnd, callerName, sccName, out sccCaps, auxPathLabel, out checkoutCommentLen, out commentLen);
            if (!IsSuccess(result))
            {
                FreeProvider();
                return SetError(result);
            }

            context = newContext;
            // Folder lists are an extended capability, asked for apart from the mask; a provider
            // that cannot be asked is taken at its export of SccPopulateDirList.
            SccGetExtendedCapabilitiesProc getExtendedCapabilities = GetProviderFunction<SccGetExtendedCapabilitiesProc>("SccGetExtendedCapabilities");
            bool populateListDir = true;
            if (getExtendedCapabilities != null && !IsSuccess(getExtendedCapabilities(context, (int)SccCaps.SCC_EXCAP_POPULATELIST_DIR, out populateListDir)))
            {
                populateListDir = false;
            }
            caps = new SccCaps(unchecked((uint)sccCaps), populateListDir);
            // The kind of provider is told by its registered name, its own name and its library.
            string registeredName = string.Empty;
            foreach (ProviderDescriptor descriptor in AvailableCCIProviderList)
            {
                if (string.Compare(descriptor.DLLName, dllPath, true) == 0)
                {
                    registeredName = descriptor.ProviderName;
                }
            }
            LoadedPlugin = GetPlugin(registeredName + " " + sccName + " " + Path.GetFileName(dllPath));
            return true;
        }

        /// <summary>
        /// Closes the project and unloads the provider.
        /// </summary>
        public void Release()
        {
            if (ProjectOpen)
            {
                SccCloseProjectManaged();
            }
            if (context != IntPtr.Zero)
            {
                SccUninitializeProc uninitialize = GetProviderFunction<SccUninitializeProc>("SccUninitialize");
                uninitialize?.Invoke(context);
                context = IntPtr.Zero;
            }
            FreeProvider();
        }

        public bool IsSuccess(int result)
        {
            return result >= SCC_OK;
        }

        private void FreeProvider()
        {
            commandOptions.Clear();
            if (providerModule != IntPtr.Zero)
            {
                FreeLibrary(providerModule);
                providerModule = IntPtr.Zero;
            }
            caps = new SccCaps(0);
            LoadedPlugin = SccPlugin.Unknown;
        }

        private static SccPlugin GetPlugin(string names)
        {
            if (names.IndexOf("Team Foundation", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return SccPlugin.TeamFoundationServer;
            }
            if (names.IndexOf("SSX", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return SccPlugin.SSX;
            }
            if (names.IndexOf("Local", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return SccPlugin.Local;
            }
            return SccPlugin.Unknown;
        }

        private int OnProviderTextOut(string message, int messageType)
        {
            lastProviderMessage = message;
            if (!LoggingOut)
            {
                SCCTextMessageEvent?.Invoke(message, EventArgs.Empty);
            }
            return 0;
        }

        #endregion Provider

        #region Projects

        /// <summary>
        /// Opens the project of the Folder Mapping in the settings; for a file given by its path
        /// relative to the mapped local folder, the project of the file's folder.
        /// </summary>
        public bool SccOpenProjectManaged(SourceControlSettings settings, IntPtr hWnd, string relativePath)
        {
            string project = settings.SelectedAnyFileMappingSCCProject;
            string localPath = settings.SelectedAnyFileMappingLocalFolder;
            string folder = string.IsNullOrEmpty(relativePath) ? string.Empty : Path.GetDirectoryName(relativePath);
            if (!string.IsNullOrEmpty(folder))
            {
                project = project.TrimEnd('/') + "/" + folder.Replace('\\', '/');
                localPath = Path.Combine(localPath, folder);
            }
            string server = settings.SelectedAnyFileMappingSCCServer;
            bool opened = SccOpenProjectManaged(project, localPath, ref server, string.Empty, false, false, hWnd, settings.UserName);
            openedFromSettings = true;
            return opened;
        }

        /// <summary>
        /// Opens a project; auxProjPath (the server) may be changed by the provider. An empty user
        /// name takes the one in EnvironmentSettings.
        /// </summary>
        public bool SccOpenProjectManaged(string projName, string localProjPath, ref string auxProjPath, string comment, bool createIfNew, bool silent, IntPtr hWnd, string userName)
        {
            ClearError();
            openedFromSettings = false;
            if (!EnsureProvider())
            {
                return false;
            }
            if (ProjectOpen)
            {
                SccCloseProjectManaged();
            }

            if (!LoggingOut)
            {
                SCCOpenProjectBeginEvent?.Invoke(this, EventArgs.Empty);
            }
            try
            {
                StringBuilder user = new StringBuilder(string.IsNullOrEmpty(userName) ? EnvironmentSettings.UserName : userName, SCC_USER_LEN + 1);
                StringBuilder aux = new StringBuilder(auxProjPath ?? string.Empty, SCC_PRJPATH_LEN + 1);
                int flags = (createIfNew ? SCC_OP_CREATEIFNEW : 0) | (silent ? SCC_OP_SILENTOPEN : 0);

                SccOpenProjectProc open = GetProviderFunction<SccOpenProjectProc>("SccOpenProject");
                int result = open(context, hWnd, user, projName, localProjPath, aux, comment ?? string.Empty, textOutProc, flags);

                DisconnectedMode = (result == SCC_E_CONNECTIONFAILURE);
                if (!IsSuccess(result))
                {
                    return SetError(result);
                }

                auxProjPath = aux.ToString();
                ProjectOpen = true;
                ProjectName = projName ?? string.Empty;
                LocalProjPath = localProjPath ?? string.Empty;
                DatabaseName = auxProjPath;
                openComment = comment ?? string.Empty;
                openCreateIfNew = createIfNew;
                openSilent = silent;
                openUserName = user.ToString();
                return true;
            }
            finally
            {
                if (!LoggingOut)
                {
                    SCCOpenProjectEndEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool SccCloseProjectManaged()
        {
            ClearError();
            if (!ProjectOpen)
            {
                return true;
            }
            SccCloseProjectProc close = GetProviderFunction<SccCloseProjectProc>("SccCloseProject");
            int result = close(context);
            if (!IsSuccess(result))
            {
                return SetError(result);
            }
            ProjectOpen = false;
            return true;
        }

        /// <summary>
        /// Opens the last project again unless it is open (the handler of single files that has
        /// opened none yet, its Folder Mapping project); true when it is open afterwards.
        /// </summary>
        public bool ProjectReOpen(IntPtr hWnd)
        {
            if (ProjectOpen)
            {
                return true;
            }
            if (openedFromSettings || (!PackageProvider && ProjectName.Length == 0))
            {
                return SccOpenProjectManaged(EnvironmentSettings, hWnd, string.Empty);
            }
            if (ProjectName.Length == 0)
            {
                return false;
            }
            string server = DatabaseName;
            return SccOpenProjectManaged(ProjectName, LocalProjPath, ref server, openComment, openCreateIfNew, openSilent, hWnd, openUserName);
        }

        /// <summary>
        /// Opens the Folder Mapping project of the file given by its relative path unless a project
        /// is open; true when one is open afterwards.
        /// </summary>
        public bool ProjectReOpen(IntPtr hWnd, string relativePath)
        {
            if (ProjectOpen)
            {
                return true;
            }
            return SccOpenProjectManaged(EnvironmentSettings, hWnd, relativePath);
        }

        /// <summary>
        /// Asks the provider (with its dialog) for a project, its local folder and its server.
        /// </summary>
        public bool SccGetProjPathManaged(ref string projName, ref string localPath, ref string auxProjPath, bool allowChangePath, ref bool isNew, IntPtr hWnd)
        {
            ClearError();
            if (!EnsureProvider())
            {
                return false;
            }
            StringBuilder user = new StringBuilder(EnvironmentSettings.UserName, SCC_USER_LEN + 1);
            StringBuilder project = new StringBuilder(projName ?? string.Empty, SCC_PRJPATH_LEN + 1);
            StringBuilder local = new StringBuilder(localPath ?? string.Empty, MAX_PATH + 1);
            StringBuilder aux = new StringBuilder(auxProjPath ?? string.Empty, SCC_PRJPATH_LEN + 1);

            SccGetProjPathProc getProjPath = GetProviderFunction<SccGetProjPathProc>("SccGetProjPath");
            int result = getProjPath(context, hWnd, user, project, local, aux, allowChangePath, ref isNew);
            SccOperationCancelledByUser = (result == SCC_I_OPERATIONCANCELED);
            if (result != SCC_OK)
            {
                return SetError(result);
            }
            projName = project.ToString();
            localPath = local.ToString();
            auxProjPath = aux.ToString();
            return true;
        }

        /// <summary>
        /// A provider may hand back the project quoted and followed by its own data (as in
        /// "$/Project", XXXX); only the quoted project is kept, and both are trimmed.
        /// </summary>
        public void PreparePathsAfterSccGetProjPath(ref string server, ref string project)
        {
            server = (server ?? string.Empty).Trim();
            project = (project ?? string.Empty).Trim();
            if (project.StartsWith("\""))
            {
                int end = project.IndexOf('"', 1);
                project = (end > 0) ? project.Substring(1, end - 1) : project.Substring(1);
            }
        }

        /// <summary>
        /// True for the root of the provider's projects ("$/" or "/").
        /// </summary>
        public bool IsRootProject(string project)
        {
            string trimmed = (project ?? string.Empty).Trim().TrimEnd('/', '\\');
            return trimmed.Length == 0 || trimmed == "$";
        }

        public void SetProjectName(string projectName)
        {
            ProjectName = projectName ?? string.Empty;
        }

        public void ResetProjectName()
        {
            ProjectName = string.Empty;
        }

        #endregion Projects

        #region Controlled files

        public void ResetControlledFiles()
        {
            ControlledFiles.Clear();
        }

        /// <summary>
        /// The status of a file, asked of the provider when it is not known yet; null when it
        /// can't be had.
        /// </summary>
        public ControlledFile FindControlledFile(string fileName, IntPtr hWnd)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            ControlledFile controlledFile;
            if (!ControlledFiles.TryGetValue(fileName.ToUpper(), out controlledFile)
                && SccQueryInfoManagedUpdateControlledFiles(new string[] { fileName }, false, hWnd))
            {
                ControlledFiles.TryGetValue(fileName.ToUpper(), out controlledFile);
            }
            return controlledFile;
        }

        public bool SccQueryInfoManaged(string fileName, ref ControlledFile controlledFile)
        {
            return SccQueryInfoManaged(fileName, ref controlledFile, IntegrationHWnd);
        }

        /// <summary>
        /// Asks the provider for the status of one file and keeps it in ControlledFiles.
        /// </summary>
        public bool SccQueryInfoManaged(string fileName, ref ControlledFile controlledFile, IntPtr hWnd)
        {
            if (!SccQueryInfoManagedUpdateControlledFiles(new string[] { fileName }, true, hWnd))
            {
                return false;
            }
            controlledFile = ControlledFiles[fileName.ToUpper()];
            return true;
        }

        public bool SccQueryInfoManagedUpdateControlledFiles(StringCollection fileNames, bool refresh, IntPtr hWnd)
        {
            string[] names = new string[fileNames.Count];
            fileNames.CopyTo(names, 0);
            return SccQueryInfoManagedUpdateControlledFiles(names, refresh, hWnd);
        }

        /// <summary>
        /// The files are the dictionary's values (keyed by their upper-cased paths).
        /// </summary>
        public bool SccQueryInfoManagedUpdateControlledFiles(Dictionary<string, string> fileNames, bool refresh, IntPtr hWnd)
        {
            return SccQueryInfoManagedUpdateControlledFiles(fileNames.Values, refresh, hWnd);
        }

        /// <summary>
        /// Brings the status of the files into ControlledFiles. A file whose status is kept
        /// already is asked of the provider again only with refresh; the operations on files drop
        /// the status of the files they touch, so the next query asks for it. Duplicates (by
        /// upper-cased path) and empty names are asked once or not at all.
        /// </summary>
        public bool SccQueryInfoManagedUpdateControlledFiles(IEnumerable<string> fileNames, bool refresh, IntPtr hWnd)
        {
            ClearError();
            StringDictionary toQuery = new StringDictionary();
            List<string> order = new List<string>();
            foreach (string fileName in fileNames)
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    continue;
                }
                string key = fileName.ToUpper();
                if (!toQuery.ContainsKey(key) && (refresh || !ControlledFiles.ContainsKey(key)))
                {
                    toQuery.Add(key, fileName);
                    order.Add(key);
                }
            }
            if (order.Count == 0)
            {
                return true;
            }

            if (!EnsureProjectOpen())
            {
                return false;
            }

            string[] names = order.ConvertAll(key => toQuery[key]).ToArray();
            int[] status = new int[names.Length];
            packLPArray packed = new packLPArray(names);
            SccQueryInfoProc queryInfo = GetProviderFunction<SccQueryInfoProc>("SccQueryInfo");
            int result = queryInfo(context, packed.Length, packed.arrayPtr, status);
            GC.KeepAlive(packed);
            if (!IsSuccess(result))
            {
                return SetError(result);
            }

            for (int i = 0; i < names.Length; i++)
            {
                ControlledFiles[order[i]] = new ControlledFile(names[i], names[i], status[i], Directory.Exists(names[i]));
            }
            return true;
        }

        public bool PopulateSCCFileInformation(ref string[] folders, string localProjPath, StringCollection folderNames, bool recursive, IntPtr hWnd)
        {
            return PopulateSCCFileInformation(ref folders, localProjPath, folderNames, recursive, false, hWnd);
        }

        /// <summary>
        /// Fills ControlledFiles with the folders and files under the Folder Mapping's local
        /// folder, or under the folder of the file given by its relative path.
        /// </summary>
        public bool PopulateSCCFileInformation(StringCollection folderNames, IntPtr hWnd, string relativePath)
        {
            string root = EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
            string folder = string.IsNullOrEmpty(relativePath) ? string.Empty : Path.GetDirectoryName(relativePath);
            string[] folders = new string[] { string.IsNullOrEmpty(folder) ? root : Path.Combine(root, folder) };
            return PopulateSCCFileInformation(ref folders, root, folderNames, true, false, hWnd);
        }

        /// <summary>
        /// Fills ControlledFiles with the folders and files under the folders (with recursive, all
        /// the way down), folders before what they hold; folders becomes every folder visited.
        /// Where folderNames is given, only those folders (upper-cased paths) are gone into.
        /// The provider lists what it controls where it can (SccPopulateDirList); otherwise the
        /// local folders are listed.
        /// </summary>
        public bool PopulateSCCFileInformation(ref string[] folders, string localProjPath, StringCollection folderNames, bool recursive, bool filesOnly, IntPtr hWnd)
        {
            ClearError();
            if (!EnsureProjectOpen())
            {
                return false;
            }
            if (!string.IsNullOrEmpty(localProjPath))
            {
                LocalProjPath = localProjPath;
            }

            List<string> visited = new List<string>();
            List<string> items = new List<string>();
            Queue<string> pending = new Queue<string>(folders);
            while (pending.Count > 0)
            {
                string folder = pending.Dequeue();
                if (visited.Exists(f => string.Compare(f, folder, true) == 0))
                {
                    continue;
                }
                visited.Add(folder);

                List<string> subFolders = new List<string>();
                List<string> files = new List<string>();
                if (!ListFolder(folder, subFolders, files))
                {
                    return false;
                }

                foreach (string subFolder in subFolders)
                {
                    if (folderNames != null && !folderNames.Contains(subFolder.ToUpper()))
                    {
                        continue;
                    }
                    if (!filesOnly)
                    {
                        items.Add(subFolder);
                    }
                    if (recursive || folderNames != null)
                    {
                        pending.Enqueue(subFolder);
                    }
                }
                items.AddRange(files);
            }

            folders = visited.ToArray();
            return SccQueryInfoManagedUpdateControlledFiles(items, true, hWnd);
        }

        /// <summary>
        /// The sub-folders and files of one folder, as the provider lists them when it can.
        /// </summary>
        private bool ListFolder(string folder, List<string> subFolders, List<string> files)
        {
            if (ProviderSupportsSccPopulateDirListValidated)
            {
                SccPopulateDirListProc populate = GetProviderFunction<SccPopulateDirListProc>("SccPopulateDirList");
                PopulateDirListProc callback = (callerData, isFolder, name) =>
                {
                    (isFolder ? subFolders : files).Add(name);
                    return true;
                };
                packLPArray packed = new packLPArray(new string[] { folder });
                int result = populate(context, 1, packed.arrayPtr, callback, IntPtr.Zero, SCC_PDL_INCLUDEFILES);
                GC.KeepAlive(packed);
                GC.KeepAlive(callback);
                if (!IsSuccess(result))
                {
                    return SetError(result);
                }
                return true;
            }

            if (Directory.Exists(folder))
            {
                subFolders.AddRange(Directory.GetDirectories(folder));
                files.AddRange(Directory.GetFiles(folder));
            }
            return true;
        }

        #endregion Controlled files

        #region Commands

        /// <summary>
        /// Shows the provider's advanced options of the command; the options chosen are used by
        /// the command's next call. Returns the provider's result (2 when the user cancelled).
        /// </summary>
        public int SccGetCommandOptionsManaged(SCCCOMMAND command, IntPtr hWnd)
        {
            ClearError();
            SccOptionsCancelledByUser = false;
            if (!EnsureProvider())
            {
                return LastErrorNumber;
            }
            SccGetCommandOptionsProc getOptions = GetProviderFunction<SccGetCommandOptionsProc>("SccGetCommandOptions");
            IntPtr options;
            commandOptions.TryGetValue(command, out options);
            int result = getOptions(context, hWnd, (int)command, ref options);
            if (result == SCC_I_OPERATIONCANCELED)
            {
                SccOptionsCancelledByUser = true;
            }
            if (IsSuccess(result))
            {
                commandOptions[command] = options;
            }
            else
            {
                SetError(result);
            }
            return result;
        }

        public bool SccGetSingleFile(string fileName, IntPtr hWnd)
        {
            bool changed = false;
            return SccGetSingleFile(fileName, ref changed, hWnd);
        }

        public bool SccGetSingleFile(string fileName, ref bool changed, IntPtr hWnd)
        {
            return SccGetManaged(new string[] { fileName }, 0, ref changed, hWnd);
        }

        public bool SccGetManaged(IEnumerable<string> fileNames, int options, ref bool changed, IntPtr hWnd)
        {
            return RunFileCommand(SCCCOMMAND.SCC_COMMAND_GET, "SccGet", fileNames, ref changed, (proc, packed) =>
                ((SccFilesOptionsProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, options, GetOptions(SCCCOMMAND.SCC_COMMAND_GET)),
                typeof(SccFilesOptionsProc));
        }

        /// <summary>
        /// Checks the files out. With ShowDialog the provider's advanced options are asked for
        /// first (a cancel there sets SccOptionsCancelledByUser and checks nothing out); with
        /// UseIfAvailable the options last chosen are used; with DoNotUse none are.
        /// </summary>
        public bool SccCheckoutManaged(IEnumerable<string> fileNames, string comment, bool all, bool recursive, ref bool changed, IWin32Window owner, CheckoutAdvancedOptions advancedOptions)
        {
            IntPtr hWnd = (owner == null) ? IntegrationHWnd : owner.Handle;
            SccOptionsCancelledByUser = false;
            if (advancedOptions == CheckoutAdvancedOptions.ShowDialog)
            {
                int optionsResult = SccGetCommandOptionsManaged(SCCCOMMAND.SCC_COMMAND_CHECKOUT, hWnd);
                if (SccOptionsCancelledByUser || !IsSuccess(optionsResult))
                {
                    return false;
                }
            }
            IntPtr options = (advancedOptions == CheckoutAdvancedOptions.DoNotUse) ? IntPtr.Zero : GetOptions(SCCCOMMAND.SCC_COMMAND_CHECKOUT);
            int flags = (all ? SCC_GET_ALL : 0) | (recursive ? SCC_GET_RECURSIVE : 0);
            return RunFileCommand(SCCCOMMAND.SCC_COMMAND_CHECKOUT, "SccCheckout", fileNames, ref changed, (proc, packed) =>
                ((SccFilesCommentOptionsProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, comment ?? string.Empty, flags, options),
                typeof(SccFilesCommentOptionsProc));
        }

        public bool SccCheckinManaged(IEnumerable<string> fileNames, string comment, bool keepCheckedOut, ref bool changed, IntPtr hWnd)
        {
            int flags = keepCheckedOut ? SCC_KEEP_CHECKEDOUT : 0;
            return RunFileCommand(SCCCOMMAND.SCC_COMMAND_CHECKIN, "SccCheckin", fileNames, ref changed, (proc, packed) =>
                ((SccFilesCommentOptionsProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, comment ?? string.Empty, flags, GetOptions(SCCCOMMAND.SCC_COMMAND_CHECKIN)),
                typeof(SccFilesCommentOptionsProc));
        }

        public bool SccUncheckoutManaged(IEnumerable<string> fileNames, ref bool changed, IntPtr hWnd)
        {
            return RunFileCommand(SCCCOMMAND.SCC_COMMAND_UNCHECKOUT, "SccUncheckout", fileNames, ref changed, (proc, packed) =>
                ((SccFilesOptionsProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, 0, GetOptions(SCCCOMMAND.SCC_COMMAND_UNCHECKOUT)),
                typeof(SccFilesOptionsProc));
        }

        /// <summary>
        /// Adds the files; binary files are stored as binary, storeLatest keeps only the latest
        /// version, keepCheckedOut leaves them checked out.
        /// </summary>
        public bool SccAddManaged(IEnumerable<string> fileNames, string comment, bool binary, bool storeLatest, bool keepCheckedOut, ref bool changed, IntPtr hWnd)
        {
            int flags = (binary ? SCC_FILETYPE_BINARY : 0) | (storeLatest ? SCC_ADD_STORELATEST : 0) | (keepCheckedOut ? SCC_KEEP_CHECKEDOUT : 0);
            return RunFileCommand(null, "SccAdd", fileNames, ref changed, (proc, packed) =>
            {
                // The provider takes one option word for each file.
                int[] fileOptions = new int[packed.Length];
                for (int i = 0; i < fileOptions.Length; i++)
                {
                    fileOptions[i] = flags;
                }
                return ((SccAddProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, comment ?? string.Empty, fileOptions, IntPtr.Zero);
            }, typeof(SccAddProc));
        }

        public bool SccRemoveManaged(IEnumerable<string> fileNames, IntPtr hWnd)
        {
            bool changed = false;
            return RunFileCommand(SCCCOMMAND.SCC_COMMAND_REMOVE, "SccRemove", fileNames, ref changed, (proc, packed) =>
                ((SccFilesCommentOptionsProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, string.Empty, 0, GetOptions(SCCCOMMAND.SCC_COMMAND_REMOVE)),
                typeof(SccFilesCommentOptionsProc));
        }

        /// <summary>
        /// Renames a file in the provider; with updateStatus the status of the new name is asked
        /// for at once.
        /// </summary>
        public bool SccRenameManaged(string fileName, string newName, bool updateStatus, IntPtr hWnd)
        {
            ClearError();
            if (!EnsureProjectOpen())
            {
                return false;
            }
            SccRenameProc rename = GetProviderFunction<SccRenameProc>("SccRename");
            int result = rename(context, hWnd, fileName, newName);
            if (!IsSuccess(result))
            {
                return SetError(result);
            }
            ControlledFiles.Remove(fileName.ToUpper());
            ControlledFiles.Remove(newName.ToUpper());
            return !updateStatus || SccQueryInfoManagedUpdateControlledFiles(new string[] { newName }, true, hWnd);
        }

        /// <summary>
        /// Shows the differences of the local file and its version in the provider. The flags
        /// ask to ignore case and white space, and for a quick comparison of contents or of time;
        /// controlled is set to whether the file is controlled and differs to whether it differs.
        /// With ignorable a file that is not controlled is no error.
        /// </summary>
        public bool SccDiffManaged(string fileName, bool ignorable, ref bool controlled, ref bool ignoreCase, ref bool ignoreSpace, ref bool quickContents, ref bool quickTime, ref bool differs, IntPtr hWnd)
        {
            ClearError();
            ControlledFile controlledFile = FindControlledFile(fileName, hWnd);
            controlled = (controlledFile != null && controlledFile.IsControlled);
            if (!controlled)
            {
                if (ignorable)
                {
                    return true;
                }
                return (LastError.Length == 0) ? SetError(-11) : false;
            }
            int options = (ignoreCase ? SCC_DIFF_IGNORECASE : 0) | (ignoreSpace ? SCC_DIFF_IGNORESPACE : 0)
                | (quickContents ? SCC_DIFF_QD_CONTENTS : 0) | (quickTime ? SCC_DIFF_QD_TIME : 0);
            SccDiffProc diff = GetProviderFunction<SccDiffProc>("SccDiff");
            int result = diff(context, hWnd, fileName, options, GetOptions(SCCCOMMAND.SCC_COMMAND_DIFF));
            if (!IsSuccess(result))
            {
                return SetError(result);
            }
            differs = (result == SCC_I_FILEDIFFERS);
            return true;
        }

        public bool SccHistoryManaged(IEnumerable<string> fileNames, IntPtr hWnd)
        {
            bool changed = false;
            return RunFileCommand(null, "SccHistory", fileNames, ref changed, (proc, packed) =>
                ((SccFilesOptionsProc)proc)(context, hWnd, packed.Length, packed.arrayPtr, 0, IntPtr.Zero),
                typeof(SccFilesOptionsProc));
        }

        /// <summary>
        /// Starts the provider's own program on the files.
        /// </summary>
        public bool SccRunSccManaged(IEnumerable<string> fileNames, IntPtr hWnd)
        {
            ClearError();
            if (!EnsureProvider())
            {
                return false;
            }
            string[] names = new List<string>(fileNames).FindAll(name => !string.IsNullOrEmpty(name)).ToArray();
            packLPArray packed = new packLPArray(names);
            SccRunSccProc runScc = GetProviderFunction<SccRunSccProc>("SccRunScc");
            int result = runScc(context, hWnd, packed.Length, packed.arrayPtr);
            GC.KeepAlive(packed);
            return IsSuccess(result) || SetError(result);
        }

        private IntPtr GetOptions(SCCCOMMAND command)
        {
            IntPtr options;
            return commandOptions.TryGetValue(command, out options) ? options : IntPtr.Zero;
        }

        /// <summary>
        /// Runs a provider command on files: the files are packed, their status dropped from
        /// ControlledFiles, and the files whose time or presence on disk changed go into
        /// FilesChangedBySCC (changed tells whether any did).
        /// </summary>
        private bool RunFileCommand(SCCCOMMAND? command, string function, IEnumerable<string> fileNames, ref bool changed, Func<Delegate, packLPArray, int> call, Type procType)
        {
            ClearError();
            FilesChangedBySCC.Clear();
            SccOperationCancelledByUser = false;
            if (!EnsureProjectOpen())
            {
                return false;
            }

            string[] names = new List<string>(fileNames).FindAll(name => !string.IsNullOrEmpty(name)).ToArray();
            DateTime[] before = Array.ConvertAll(names, GetFileTime);

            IntPtr address = GetProcAddress(providerModule, function);
            if (address == IntPtr.Zero)
            {
                return SetError(-14);
            }
            packLPArray packed = new packLPArray(names);
            int result = call(Marshal.GetDelegateForFunctionPointer(address, procType), packed);
            GC.KeepAlive(packed);

            for (int i = 0; i < names.Length; i++)
            {
                string key = names[i].ToUpper();
                ControlledFiles.Remove(key);
                if (GetFileTime(names[i]) != before[i] && !FilesChangedBySCC.Contains(key))
                {
                    FilesChangedBySCC.Add(key);
                }
            }
            changed = FilesChangedBySCC.Count > 0;

            if (result == SCC_I_OPERATIONCANCELED)
            {
                SccOperationCancelledByUser = true;
            }
            return IsSuccess(result) || SetError(result);
        }

        private static DateTime GetFileTime(string fileName)
        {
            return File.Exists(fileName) ? File.GetLastWriteTimeUtc(fileName) : DateTime.MinValue;
        }

        #endregion Commands

        #region Errors

        private bool EnsureProvider()
        {
            if (ProviderInitialized)
            {
                return true;
            }
            return SetError(-1, "The source control provider is not initialized");
        }

        private bool EnsureProjectOpen()
        {
            if (!EnsureProvider())
            {
                return false;
            }
            if (ProjectOpen)
            {
                return true;
            }
            return SetError(-25);
        }

        private void ClearError()
        {
            LastError = string.Empty;
            LastErrorNumber = 0;
            lastProviderMessage = null;
        }

        /// <summary>
        /// Keeps the provider's result and its text (with the provider's last message); false.
        /// </summary>
        private bool SetError(int result)
        {
            string text = DescribeResult(result);
            if (!string.IsNullOrEmpty(lastProviderMessage))
            {
                text += ": " + lastProviderMessage;
            }
            return SetError(result, text);
        }

        private bool SetError(int result, string text)
        {
            LastErrorNumber = result;
            LastError = text;
            return false;
        }

        #endregion Errors
    }
}
