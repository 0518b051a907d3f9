/*
 * Collects files for import into a package folder and then adds them to that folder on a
 * background thread. Files reach the list from a file picker, a folder scan or a drag-drop; each
 * list item is tagged with an ImportInfo, and its full path is kept in _listHash so repeats are
 * rejected. LaunchAddToPackage copies the tags and the create-folders option on the UI thread and
 * queues AddFilesToPackage. That method builds folder and script nodes under _folder, and in
 * unwrapped mode copies each file to disk, raising ImportFile once per entry. AddComplete then
 * moves back to the UI thread, publishes AddedScripts, raises ImportDone and sets Done.
 */
namespace PeltaVik.Packages.UI {
    using log4net;
    using PeltaVik;
	using PeltaVik.Diagnostics;
	using PeltaVik.CYDEBEX;
	using PeltaVik.IO;
	using PeltaVik.UI;
    using PeltaVik.UI.FormExs;
    using PeltaVik.Containers;
    using PeltaVik.Threading;
    using PeltaVik.Threading.SimpleThreadPool;
    using PeltaVik.UI.MessageBoxExs;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

	public class ImportFilesDlg : Form {
        #region CONSTANTS

        /// <summary>
        /// Counts for one scan: files put in the list and files rejected because their path was
        /// already listed; AddFolder adds nested results together and GetResultMsg turns them into
        /// a message.
        /// </summary>
        protected class ScanResult {
			public int filesAdded;
			public int filesRejected;

			public ScanResult() { }
		}

		/// <summary>
		/// Pairs a file with the directory the user picked. The root's Name becomes the top package
		/// folder in AddFilesToPackage, and its FullName is stripped from the file's directory in
		/// CreateParentFolders to get the relative subfolders.
		/// </summary>
		protected class ImportInfo {
			public FileInfo fi;
			public DirectoryInfo root;

			public ImportInfo(string filename, DirectoryInfo theRoot) {
				fi = new FileInfo(filename);
				root = theRoot;
			}
		}

		#endregion Class Variables

		#region CLASS VARIABLES

		private static readonly ILog	log		= LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region CLASS VARIABLES

        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox ultraGroupBox2;
		private System.Windows.Forms.RadioButton _rbSelect;
		private System.Windows.Forms.RadioButton _rbScan;
		private System.Windows.Forms.Label ultraLabel1;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.GroupBox _fileGroup;
		private System.Windows.Forms.GroupBox ultraGroupBox1;

		private System.Windows.Forms.CheckBox _cbRecursive;
		private System.Windows.Forms.Button __getFilesButton;
		private System.Windows.Forms.TextBox _pattern;
		private System.Windows.Forms.RadioButton _rbSelectCustom;
		private System.Windows.Forms.RadioButton _rbSelectSql;
        private System.Windows.Forms.RadioButton _rbSelectAll;
        private System.Windows.Forms.Button _CancelButton;
		private System.Windows.Forms.Button _OkButton;

        /// <summary>
        /// Static, so every instance of the dialog in the process shares it; ChooseFolder opens the
        /// folder browser here first and updates it after each accepted selection.
        /// </summary>
        private static string _lastOpenedFolder = "";
        private readonly string	_packageFile = "";
        private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ImageList imageList1;

        /// <summary>
        /// Keyed by full file path; only the keys are checked (Contains, Remove, Clear), so the
        /// stored index value is never read back.
        /// </summary>
        private readonly System.Collections.Hashtable _listHash = new System.Collections.Hashtable();
		private System.Windows.Forms.Button _removeFilesButton;
		private System.Windows.Forms.ListView _fileList;
		private Infragistics.Win.Misc.UltraExpandableGroupBox Help;
		private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private FolderBrowserDialog _folderBrowserDialog;
        /// <summary>
        /// Runs the work queued by LaunchAddToPackage away from the UI thread.
        /// </summary>
        private readonly SimpleThreadPool threadPool = new SimpleThreadPool(1);
        protected bool _Done = false;
        /// <summary>
        /// Copy of the list tags taken on the UI thread, so the worker reads this list and never
        /// the ListView.
        /// </summary>
        private List<ImportInfo> _importSnapshot = new List<ImportInfo>();
        /// <summary>
        /// Checkbox state captured with the snapshot for the same reason.
        /// </summary>
        private bool _createFoldersOnImport;

        readonly SFCCIManaged _sourceControlHandler;
       

        /// <summary>
        /// When false, AddFilesToPackage also chooses a script name that is free on disk and copies
        /// each source file to the script's FullPath.
        /// </summary>
        readonly bool _wrapped;
        readonly PackableFolder _folder;
		private System.Windows.Forms.CheckBox _cbCreateFolders;
        /// <summary>
        /// Sort direction and column of the last header click; clicking the same column again flips
        /// the direction.
        /// </summary>
        private bool _lastSortAsc = true;
        private int _lastColSorted = 0;

        /// <summary>
        /// Values saved just before the help box expands or collapses and restored afterwards.
        /// </summary>
        private int _helpTop = 0;
        private Size _helpSize;
        private Size _listSize;

        /// <summary>
        /// Replaced by AddComplete on the UI thread before ImportDone fires; it stays empty until
        /// then.
        /// </summary>
        public List<PackableSqlScript> AddedScripts {
            get;
            private set;
        } = new List<PackableSqlScript>();
        #endregion Class Variables

        #region Constructor / Finailzed

        /// <summary>
        /// The designer text holds a {0} placeholder that is filled with the folder path. The help
        /// text is read from an embedded RTF resource. Saved window state is restored outside the
        /// designer.
        /// </summary>
        public ImportFilesDlg(PackableFolder folder, string packageFile, bool wrapped, PeltaVik.CYDEBEX.SFCCIManaged sourceControlHandler)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _sourceControlHandler = sourceControlHandler;
			_packageFile=packageFile;
			_wrapped = wrapped;
			_folder = folder;
			_packageFile = packageFile;
			
			// Update heading
			Text = string.Format(Text, _folder.Path);

            // Sort by file name
            _fileList.Sorting = SortOrder.Ascending;
            // Column 1 is the Full Path column, so the list starts ordered by full path.
            _fileList.ListViewItemSorter = new FileListItemComparer(1 /* column */, true /* sort ascending */);

            // Refresh controls on the form
            UpdateControls();

		    var asm = Assembly.GetExecutingAssembly();
			var rtfFile = asm.GetManifestResourceStream("PeltaVik.Packages.UI.Resources.packageImportFilesHelp.rtf");
			richTextBox.LoadFile( rtfFile, RichTextBoxStreamType.RichText );

            if(!DesignMode)
                FormSettings.Instance.RestoreState(this, false);
        }


        /// <summary>
        /// Saves window state before closing so the constructor can restore it next time.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            if (!DesignMode)
                FormSettings.Instance.SaveState(this, true);

            base.OnClosing(e);
        }

        #endregion

        #region  EVENTS

        /// <summary>
        /// Raised directly from the worker thread, so handlers run there and must marshal any UI
        /// work themselves.
        /// </summary>
        public event ImportFileEventHandler ImportFile;
		/// <summary>
		/// Raised from AddComplete after it has moved back to the UI thread (when the form still
		/// has a handle).
		/// </summary>
		public event EventHandler ImportDone;

		/// <summary>
		/// Set to true only after ImportDone handlers have returned.
		/// </summary>
		public bool Done {
			get {
				return _Done;
			}
			set {
				_Done=value;
			}
		}

		protected virtual void OnImportFile(ImportFileEventArgs e) {
			if (ImportFile != null)
				ImportFile(this, e);
		}

		protected virtual void OnImportDone(EventArgs e) {
			if (ImportDone != null)
				ImportDone(this, e);
		}
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Must be called on the UI thread because it reads the ListView and the checkbox. The
        /// snapshot is taken here so the worker never touches controls. Items are read in the
        /// ListView's current order, which this line resets to full-path ascending first.
        /// </summary>
        public void LaunchAddToPackage() {
            _fileList.ListViewItemSorter = new FileListItemComparer(1 /* column */, true /* sort ascending */);
            var snapshot = new List<ImportInfo>();
            foreach (ListViewItem listItem in _fileList.Items)
                snapshot.Add(listItem.Tag as ImportInfo);
            _importSnapshot = snapshot;
            _createFoldersOnImport = _cbCreateFolders.Checked;
            WaitCallback work = new WaitCallback(this.AddFilesToPackage);
            threadPool.QueueUserWorkItem(work);
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Recomputes every enabled state from the radio buttons, the pattern text and the list
        /// contents; each event handler that changes one of these calls it.
        /// </summary>
        protected void UpdateControls()
		{
			_pattern.Enabled = _rbSelectCustom.Checked;
			_removeFilesButton.Enabled = _fileList.SelectedIndices.Count != 0;
			if (0 == _fileList.Items.Count) {
				_OkButton.Enabled = false;
				_fileGroup.Text = "Files to Import";
			} else {
				_OkButton.Enabled = true;
				_fileGroup.Text = string.Format("Files to Import ({0} files)", _fileList.Items.Count);
			}

			// A custom pattern that is empty or only spaces would give no usable filter, so Get
			// Files stays disabled until text is entered.
			if (_rbSelectCustom.Checked && _pattern.Text.Trim().Length == 0) {
				__getFilesButton.Enabled = false;
			} else {
				__getFilesButton.Enabled = true;
			}
			// Recursion and custom patterns apply only to folder scans. If the user switches back
			// to manual selection while Pattern is checked, the choice falls back to SQL Files.
			_cbRecursive.Enabled = _rbScan.Checked;
			_rbSelectCustom.Enabled = _rbScan.Checked;
			if (!_rbScan.Checked && _rbSelectCustom.Checked)
				_rbSelectSql.Checked = true;
		}

        protected void AddComplete(List<PackableSqlScript> addedScriptsList) {
            // A closed dialog has no handle to post to (Mono still answers InvokeRequired true);
            // it completes on this thread, as Windows does.
            if (InvokeRequired && IsHandleCreated) { // if we were called from the non-UI thread, 
                
                // Posts itself back through the form; on the UI thread InvokeRequired is false, so
                // the second call takes the else branch.
                AddCompleteDelegate  del = new AddCompleteDelegate(AddComplete);
                this.BeginInvoke(del, addedScriptsList);


            } else {// otherwise just complete the normal way  

                // The order matters: AddedScripts is set before ImportDone so handlers can read
                // it, and Done is set only after the handlers have run.
                AddedScripts = addedScriptsList;

                OnImportDone(EventArgs.Empty);

                Done = true;
 
            }
        }

        private delegate void AddCompleteDelegate(List<PackableSqlScript> addedScriptsList);

        /// <summary>
        /// Worker body. It walks _importSnapshot in order and adds one script per entry. A failure
        /// on one file is logged and the loop moves on. The finally block reports progress for
        /// every index, and AddComplete runs once at the end with the scripts added.
        /// </summary>
        protected void AddFilesToPackage(object state)
		{
			// Kept across iterations so consecutive files under the same root reuse one top folder
			// without looking it up again.
			PackableFolder currNode = null;
			List<PackableSqlScript> addedScripts = new List<PackableSqlScript>();

			for (int i = 0; i < _importSnapshot.Count; ++i) {
				try {
					var info = _importSnapshot[i];
					PackableFolder	cn = _folder;
					
					// Create the "main" folder to hold this file and its children folders
					string folderName = info.root.Name;
					// A drive root's name equals its own path root, so "C:\" becomes "C Drive"
					// instead of a folder named with a backslash.
					if (string.Compare(folderName, Path.GetPathRoot(folderName), true) == 0) {
						folderName = string.Format("{0} Drive", folderName.Substring(0, 1));						
					}
					if (_createFoldersOnImport) {
					    // The name match is case-insensitive. An existing folder with that name is
					    // reused; if the name belongs to a non-folder item, a new folder gets a
					    // unique variant of the name.
					    if (null == currNode || string.Compare(folderName, currNode.Name, true) != 0) {
					        var existing = _folder.GetItem(folderName);
					        if (null != existing && existing is PackableFolder)
					            currNode = existing as PackableFolder;
					        else {
					            currNode = new PackableFolder();
					            currNode.Name = currNode.GetUniqueName(_folder, folderName);
					            _folder.Items.Add(currNode);
					        }
					    }

					    cn = CreateParentFolders(info, currNode);
						// A null result ends the whole import loop; AddComplete still runs with
						// the scripts added so far.
						if (null == cn) break;
					}
					
					// Add the file to the current node
					string scriptText = string.Empty;
					// A read failure is logged and the script is still added, with empty text.
					try {
						scriptText = EncodedFile.ReadText(info.fi.FullName);
					} catch (Exception ex) {
						Lawg.Error(log, ex);
					}

				    var addedScript = new PackableSqlScript();
					// Wrapped scripts only need a name that is unique inside cn. Unwrapped ones
					// also need a name whose file or directory does not exist yet next to the
					// package contents.
					if (_wrapped) {
					    addedScript.Name = addedScript.GetUniqueName(cn, Path.GetFileNameWithoutExtension(info.fi.Name));
					} else {
					    addedScript.Name = Path.GetFileNameWithoutExtension(info.fi.Name);
					    FindUniqueScriptNameForUnwrappedScript(addedScript, cn, info.fi.FullName);
					}

					addedScript.TextNotModified2 = scriptText;
					int addedIndex = cn.Items.Add(addedScript);
					
					// logically add the metadata to this package/folder structure
				    addedScripts.Add(addedScript);

                    // Unwrapped mode: the source file is copied to the new script's FullPath, and
                    // its directory is created first. An empty FullPath skips the copy. File.Copy
                    // does not overwrite, so an existing target throws; the outer catch logs it,
                    // and the script stays in the package.
                    if (!_wrapped) {
                        string oldPath = cn.FullPath;
                        if (cn is Package) {
                            oldPath = Path.GetDirectoryName(_packageFile);
                        }

                        var actualFile = info.fi.FullName;
                        var newSqlPath = addedScript.FullPath;
                        if (newSqlPath.Length > 0) {
                            if (!_wrapped) {
                                addedScript.Modified = false;
                            }

                            var newPath = addedScript.FullPath;
                            if (string.Compare(newSqlPath, newPath, true) != 0) // revert to current if they are different...
                                newSqlPath = newPath;

                            if (!Directory.Exists(Path.GetDirectoryName(newSqlPath))) {
                                Directory.CreateDirectory(Path.GetDirectoryName(newSqlPath));
                            }

                            // Handle copy including read-only attributes.
                            if (File.Exists(actualFile)) {
                                File.Copy(actualFile, newSqlPath);
                                if (File.Exists(newSqlPath)) {
                                    var attrs = File.GetAttributes(newSqlPath);
                                    var isReadonly = ((attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                                    // Clears read-only on the copy so the imported file can be
                                    // written later.
                                    if (isReadonly) {
                                        File.SetAttributes(newSqlPath, FileAttributes.Normal);
                                    }
                                }
                            }
                        }
                    }

                    // sleep between file imports to give the framework a chance to actually import the data.
                    Thread.Sleep(10);
                }
                catch(Exception ex) {
				    Lawg.Error(log, ex);
				}
				finally {
					// Runs even when the entry failed, reporting (total, zero-based index); three
					// files give (3,0), (3,1), (3,2). Handler exceptions are logged so the loop
					// keeps going.
					try { OnImportFile(new ImportFileEventArgs(_importSnapshot.Count, i)); } catch (Exception exException) { Lawg.Error(log, exException); }
				}
			}
            AddComplete(addedScripts);
        }

        /// <summary>
        /// Maps a file's directory, relative to its root, onto nested package folders. Example:
        /// root C:\src and file C:\src\a\b\x.sql give "\a\b", then "a\b", then ["a","b"]; folders a
        /// and b are found or created under root, and b is returned.
        /// </summary>
        protected PackableFolder CreateParentFolders(ImportInfo info, PackableFolder root) {

			// remove the root from the path
			string path = info.fi.DirectoryName.Replace(info.root.FullName, "");

			// Clean up
			path = path.Trim(new[] {'\\'});

			// Split into folders
			string[] parts = path.Split(new[] { '\\' });
			
			PackableFolder last= root;

			// Create folders for every level
			for (int i = 0; i < parts.Length; ++i) {
				PackableFolder theNewNode = null;
				// Reuses an existing folder with the same name. If the name is missing, or taken
				// by a non-folder item, a new folder with a unique name is added.
				var tested =last.GetItem(parts[i]);
				if (null == tested ||!(tested is PackableFolder)) {
					theNewNode = new PackableFolder();
					theNewNode.Name = theNewNode.GetUniqueName(last, parts[i]);
				    last.Items.Add(theNewNode);
				} else {
					theNewNode = tested as PackableFolder;
				}
				last=theNewNode;
			}

			// Return the last folder
			return last;
		}

		/// <summary>
		/// In wrapped mode nothing is created on disk and the method returns true. Otherwise it
		/// creates a directory named after newNode, either beside the package file (when currNode
		/// is the package) or beside currNode's FullPath. Errors are reported and the method
		/// returns false.
		/// </summary>
		protected bool CreateUnwrappedFolder(PackableFolder currNode,PackableFolder newNode) {
            try {
                if (_wrapped) {
                    return true;
                }

                var createPath = currNode is Package 
                    ? Path.Combine(Path.GetDirectoryName(_packageFile), newNode.Name) 
                    : Path.Combine(Path.GetDirectoryName(currNode.FullPath), newNode.Name);
			    
				if (!Directory.Exists(createPath)) {
					Directory.CreateDirectory(createPath);
				}
				return true;
			}
			catch (Exception ex) {
                Lawg.StdExceptionProcessing(string.Format("Failed to create folder '{0}'.", newNode.Name), this, log, ex);
				return false;
			}
		}

		/// <summary>
		/// Rejects a path already in _listHash by exact string match. .sql files get icon 1 and
		/// others icon 0. New items start selected, so the latest batch stands out after the
		/// callers clear the old selection.
		/// </summary>
		protected bool AddFile(string filename, DirectoryInfo root) {
			if (_listHash.Contains(filename))
				return false;

			
			// Create the list entry
			ListViewItem item = new ListViewItem(Path.GetFileName(filename));
			item.SubItems.Add(filename);
			item.ImageIndex = 0;
			if (".sql" == Path.GetExtension(filename).ToLower())
				item.ImageIndex = 1;
			item.Selected = true;
			ImportInfo ii = new ImportInfo(filename, root);
			item.Tag = ii;

			// Update the list and the hashtable, return success
			_listHash.Add(filename, _fileList.Items.Count);
			_fileList.Items.Add(item);
			return true;
		}

		/// <summary>
		/// Adds the matching files in path, then walks subfolders when recursive is set or prompts
		/// are requested. With askRecursive each subfolder is asked about. YesAll and NoAll switch
		/// the remaining siblings and all deeper levels to always or never, without asking again.
		/// Yes scans that one subfolder but keeps prompting inside it. Any other answer skips it.
		/// </summary>
		protected ScanResult AddFolder(string path, DirectoryInfo root, string pattern, bool recursive, bool askRecursive) {
			ScanResult result = new ScanResult();

			try {
				// Errors listing files are swallowed. Directory.GetDirectories below is outside
				// this try, so its exceptions reach the caller.
				string[] files = Directory.GetFiles(path, pattern);
				foreach (string file in files) {
					if (AddFile(file, root))
						result.filesAdded++;
					else
						result.filesRejected++;
				}
			}
			catch {} // never mind, just move on

			// See if we are configured to scan sub-directories, but chose not to right away
			if (recursive || askRecursive) {
				string[] folders =Directory.GetDirectories(path);
				
				foreach (string folder in folders) {
					bool isRecursive=recursive;
					if (askRecursive) {
						isRecursive = false;
						string folderName = Path.GetFileName(folder);
						string ans = AskToAddSubFolder(path, folderName);
						if ("Yes" == ans)
							isRecursive = true;
						if ("YesAll" == ans) {
							isRecursive = true;
							recursive = true;
							askRecursive = false;
						}
						if ("No" == ans)
							isRecursive = false;
						if ("NoAll" == ans) {
							isRecursive = false;
							recursive = false;
							askRecursive = false;
						}
					}
					if (isRecursive) {
						ScanResult res;
						// The flags are passed by value, so a YesAll or NoAll given deep inside
						// changes only that call and its descendants.
						res = AddFolder(folder, root, pattern, recursive, askRecursive);
						result.filesAdded += res.filesAdded;
						result.filesRejected += res.filesRejected;
					}
				}
			}

			// Return results
			return result;
		}

		/// <summary>
		/// Returns the text of the button pressed ("Yes", "YesAll", "No" or "NoAll" are the values
		/// AddFolder checks). The named box is deleted in finally so each prompt starts from a
		/// fresh box.
		/// </summary>
		protected string AskToAddSubFolder(string parent, string folder) {
            
			try {
			    MessageBoxEx msgBox = MessageBoxExManager.CreateMessageBox("PackageImportSubFolder");
                msgBox.AddButton(MessageBoxExButtons.YesYesAllNoNoAll);
                msgBox.Text = string.Format("The sub-folder '{0}' was found in the folder '{1}', would you like to add any files it might contain?", folder, parent);
				msgBox.Caption = "Add Sub-Folder?";
				msgBox.Icon = MessageBoxExIcon.Question;
				return msgBox.Show(this);
			}
			finally {
				MessageBoxExManager.DeleteMessageBox("PackageImportSubFolder");
			}
		}

		/// <summary>
		/// Returns "*.sql" by default, "*.*" for All files, or the trimmed custom text. An empty
		/// string means the custom pattern failed validation, and every caller stops on it.
		/// </summary>
		protected string GetCurrentPattern() {
			string pattern = "*.sql";
			if (_rbSelectCustom.Checked) {
				pattern = _pattern.Text.Trim();
				if (!IsValidPattern(pattern)) {
					MessageBox.Show("The pattern you entered is not valid.", "Invalid Pattern", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					_pattern.SelectAll();
					_pattern.Select();
					pattern = string.Empty;
				}
			} else if (_rbSelectAll.Checked) {
				pattern = "*.*";
			}
			return pattern;
		}

		/// <summary>
		/// The browser starts at the last accepted folder, otherwise the package file's directory,
		/// otherwise the process's current directory. The pattern is checked before the browser
		/// opens so a bad pattern stops early.
		/// </summary>
		protected void ChooseFolder() {
			try {
				// Open dialog
				if (_lastOpenedFolder.Length != 0) {
					_folderBrowserDialog.SelectedPath = _lastOpenedFolder;
				}
				if (_folderBrowserDialog.SelectedPath.Length == 0 && !string.IsNullOrEmpty(_packageFile)) {
					_folderBrowserDialog.SelectedPath = Path.GetDirectoryName(_packageFile);
				}
				if (_folderBrowserDialog.SelectedPath.Length == 0) {
					_folderBrowserDialog.SelectedPath = Directory.GetCurrentDirectory();
				}
				string pattern = GetCurrentPattern();
				if (pattern.Length == 0)
					return;

				// If they request a UNC root, keep asking until they give a real root folder
				bool bContinue = true;
				DialogResult dr = DialogResult.Cancel;
				// Keeps showing the browser until it is cancelled or a real folder is chosen. An
				// empty path, or a selection equal to its own drive root, shows a message and asks
				// again.
				while (bContinue) {
					dr = _folderBrowserDialog.ShowDialog(this);
					if (DialogResult.OK != dr)
						bContinue = false;
					else if (string.IsNullOrEmpty(_folderBrowserDialog.SelectedPath))
						MessageBox.Show("The item you selected was not a valid folder.  This is usually caused by the Windows FolderBrowser erroneously allowing a UNC root path ( \\\\ServerName\\ ) to be selected if it is a shortcut in 'My Network Places'.", "Invalid Folder", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					else if (string.Compare(_folderBrowserDialog.SelectedPath, Path.GetPathRoot(_folderBrowserDialog.SelectedPath), StringComparison.OrdinalIgnoreCase) == 0) {
						MessageBox.Show("You selected a whole drive, which is not supported.  Please select a folder.", "Import Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else {
						_lastOpenedFolder = _folderBrowserDialog.SelectedPath;
						bContinue = false;
					}
				}

				// Do the import
				if (DialogResult.OK == dr) {
					// De-select everyone previously selected
					foreach (ListViewItem item in _fileList.Items)
						item.Selected = false;
					Refresh();

					// File's be a-comin'!!!
					Cursor.Current = Cursors.WaitCursor;
					_fileList.BeginUpdate();
					
					// Stays at zero counts if AddFolder throws, so the "no files found" message is
					// shown after the error report.
					ScanResult res = new ScanResult();
					try {
						DirectoryInfo root = new DirectoryInfo(_folderBrowserDialog.SelectedPath);
						res = AddFolder(_folderBrowserDialog.SelectedPath, root, pattern, _cbRecursive.Checked, false);
					}
					catch(Exception ex) {
                        Lawg.StdExceptionProcessing(string.Format("Error occurred while adding a folder '{0}'.", _folderBrowserDialog.SelectedPath), this, log, ex);
					}
					finally {
						_fileList.EndUpdate();
						Cursor.Current = Cursors.Default;
					}

					// Update UI controls
					UpdateControls();
					_fileList.Select();

					// Compute the message
					string msg = GetResultMsg(res, true);
					if (msg.Length != 0)
						MessageBox.Show(msg, "Search results", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch(Exception ex) {
                Lawg.StdExceptionProcessing("Error choosing folder", this, log, ex); ;
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// A search with nothing found gets a no-match message. When every file was a duplicate,
		/// the message says so. Any other result gives an empty string and no message box: for
		/// example, 5 added and 2 rejected shows nothing.
		/// </summary>
		protected string GetResultMsg(ScanResult res, bool search) {
			string msg="";
			if (search && (res.filesAdded + res.filesRejected == 0))
				return "There were no files found matching your search criteria.";
			if (res.filesAdded == 0 && res.filesRejected !=0) {
				msg=search?"Your search returned ":"You selected ";
				msg +=string.Format("one or more files, but none were added to the list because they were duplicates of existing entries.",res.filesRejected);
				return msg;
			}
			return msg;
		}

		/// <summary>
		/// Drops that are not file drops arrive as null and are ignored. The parent directory of
		/// the first dropped path becomes the root for every item. Dropped folders are scanned
		/// without recursion but with per-subfolder prompts. Dropped files go to AddFile directly,
		/// so the pattern only filters folders.
		/// </summary>
		protected void AddDroppedFiles(Array files) {
			if (null != files) {
				string pattern=GetCurrentPattern();
				if (pattern.Length == 0)
					return;

				ScanResult res = new ScanResult();
				try {
					Cursor.Current = Cursors.WaitCursor;

					DirectoryInfo root=null;
					foreach (string path in files) {
						// Create the DirectoryInfo, if needed
						if (null == root) {
							root = new DirectoryInfo(Path.GetDirectoryName(path));
						}
						if (Directory.Exists(path)) {
							ScanResult tres = AddFolder(path, root, pattern, false, true);
							res.filesAdded += tres.filesAdded;
							res.filesRejected += tres.filesRejected;
						} else {
							if (AddFile(path, root))
								res.filesAdded++;
							else
								res.filesRejected++;
						}
					}
				}
				finally {
					Cursor.Current = Cursors.Default;
				}

				// Update UI controls
				UpdateControls();
				_fileList.Select();

				// Compute the message
				string msg = GetResultMsg(res, false);
				if (msg.Length != 0)
					MessageBox.Show(msg, "Drag-Drop results", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}


		protected void ChooseFiles() {
			// open dialog	
			OpenFileDialog ofd = new OpenFileDialog {
			                                            AddExtension = true,
			                                            CheckFileExists = true,
			                                            CheckPathExists = true,
			                                            DefaultExt = "sql",
			                                            DereferenceLinks = true,
			                                            Filter = "SQL Scripts (*.sql)|*.sql|All Files (*.*)|*.*",
			                                            FilterIndex = 0,
			                                            Multiselect = true,
			                                            RestoreDirectory = false,
			                                            ShowReadOnly = false
			                                        };

			// Pick a filter - this way we get the right filter even if we clicked on 'Files in Folder'
			if (_rbSelectSql.Checked)
				ofd.FilterIndex = 1;
			if (_rbSelectAll.Checked) 
				ofd.FilterIndex = 2;

			// Do the import
			if (DialogResult.OK == ofd.ShowDialog(this)) {
				// De-select everyone previously selected
                Application.DoEvents();
				foreach (ListViewItem  item in _fileList.Items)
					item.Selected=false;

				ScanResult res = new ScanResult();
				// Every picked file shares the first file's directory as its root.
				DirectoryInfo root=null;
				foreach (string path in ofd.FileNames) {
					// Create the DirectoryInfo, if needed
					if (null == root) {
						root = new DirectoryInfo(Path.GetDirectoryName(path));
					}
					if (AddFile(path, root))
						res.filesAdded++;
					else
						res.filesRejected++;
				}

				// Update UI controls
				UpdateControls();
				_fileList.Select();
				
				// Update results
				string msg = GetResultMsg(res, false);
				if (msg.Length == 0)
					return;
				MessageBox.Show(msg, "File Results", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Tests the pattern by listing files in C:\ with it. An ArgumentException marks the
		/// pattern invalid. Any other error (for example, an unreadable drive) is logged and the
		/// pattern is treated as valid.
		/// </summary>
		protected bool IsValidPattern(string pattern) {
			try {
				Directory.GetFiles("C:\\", pattern); 
			}
			catch (ArgumentException ex) {
				Lawg.Error(log, ex);
				return false;
			}
			catch (Exception ex) {
				Lawg.Error(log, ex);
			}
			return true;
		}
        /// <summary>
        /// Sets script.Name to the first name that is neither an existing child name in parent
        /// (exact match) nor an existing file or directory named name plus the original extension
        /// in the parent's directory. It returns that path. The package itself maps to the package
        /// file's directory.
        /// </summary>
        private String FindUniqueScriptNameForUnwrappedScript(PackableSqlScript script, PackableFolder parent, String originalFile) {
            // initialize name
            String startName = script.Name;

            String parentFolderName = parent.FullPath;
            if (parent is Package) {
                parentFolderName = Path.GetDirectoryName(_packageFile);
            }

            String fileName = Path.Combine(parentFolderName, string.Format("{0}{1}", startName, Path.GetExtension(originalFile)));

            // add script
            IDictionary children = null;
            if (null != parent) {
                children = new HybridDictionary(parent.Items.Count);
                foreach (ObjectBase s in parent.Items)
                    if (!children.Contains(s.Name))
                        children.Add(s.Name, null);
            }

            int i = 0;
            var defaultName = startName + " {0}";
            // A trailing numeric word becomes the starting counter. For "proc 3", i=3 and the
            // template is "proc {0}", so "proc 3", "proc 4" and so on are tried. For "proc",
            // "proc" is tried first, then "proc 1", "proc 2" and so on.
            int spacePos = startName.LastIndexOf(" ", StringComparison.Ordinal);
            if (spacePos >= 0) {
                String subNum = startName.Substring(spacePos + 1, startName.Length - spacePos - 1);
                if (subNum.Length > 0 && SFCCIManaged.IsNumeric(subNum)) {
                    i = Convert.ToInt32(subNum);
                    String subStart = startName.Substring(0, spacePos).Trim();
                    defaultName = subStart + " {0}";
                }
            }
            do {
                // get a sql name -  remember number based orphans 
                String sqlName;
                if (i == 0) {
                    sqlName = startName;
                    i = 1;
                }
                else {
                    sqlName = string.Format(defaultName, i++);
                }

                // iterate until it does not exist
                while (true) {
                    if (!children.Contains(sqlName))
                        break;
                    sqlName = string.Format(defaultName, i++);
                };
                script.Name = sqlName;

                // set the file name
                fileName = Path.Combine(parentFolderName, string.Format("{0}{1}", script.Name, Path.GetExtension(originalFile)));
            } while (File.Exists(fileName) || Directory.Exists(fileName));
            return fileName;
        }

        #endregion

        #region EVENT HANDLERS

        
        /// <summary>
        /// A folder scan or a file picker, depending on the selection-method radio.
        /// </summary>
        private void __getFilesButton_Click(object sender, EventArgs e)
		{
			if (_rbScan.Checked) {
				ChooseFolder();
			} else {
				ChooseFiles();
			}
		}
        
		private void _rbSelectCustom_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}
        
		private void _fileList_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}
        
		/// <summary>
		/// Removing every item clears both collections at once. Otherwise the first selected item
		/// is removed until none remain, and its full-path subitem is dropped from _listHash so the
		/// file can be added again.
		/// </summary>
		private void _removeFilesButton_Click(object sender, EventArgs e)
		{
			if (_fileList.SelectedItems.Count == _fileList.Items.Count) {
				_fileList.Items.Clear();
				_listHash.Clear();
			} else {
				Cursor.Current = Cursors.WaitCursor;
				while (0 < _fileList.SelectedItems.Count) {
					_listHash.Remove(_fileList.SelectedItems[0].SubItems[1].Text);
					_fileList.Items.RemoveAt(_fileList.SelectedIndices[0]);
				}
				Cursor.Current = Cursors.WaitCursor;
			}
			UpdateControls();
        }
        #region Sort Column
        /// <summary>
        /// The same column toggles direction; a new column starts ascending.
        /// </summary>
        private void _fileList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == _lastColSorted) {
                _lastSortAsc = !_lastSortAsc;
            }
            else {
                _lastSortAsc = true;
            }
            _lastColSorted = e.Column;
            _fileList.ListViewItemSorter = new FileListItemComparer(e.Column, _lastSortAsc);
        }
        #endregion

        private void _pattern_TextChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void _fileList_Layout(object sender, LayoutEventArgs e)
		{
			// Stretches the Full Path column to fill the width left after the Filename column,
			// with a 2-pixel margin.
			if (_fileList.Columns[0].Width < _fileList.ClientRectangle.Width) {
				_fileList.Columns[1].Width = _fileList.ClientRectangle.Width - _fileList.Columns[0].Width - 2;
			}
		}

        /// <summary>
        /// The form has KeyPreview set, so these keys reach it before the focused control. Delete
        /// is ignored while the pattern box has focus so it still edits text there.
        /// </summary>
        private void ImportFilesDlg_KeyDown(object sender, KeyEventArgs e)
		{
			// We have ctl-a, DELETE, ?
			if (e.Control && Keys.A == e.KeyCode) {
				_fileList.BeginUpdate();
				foreach (ListViewItem item in _fileList.Items)
					item.Selected = true;
				_fileList.EndUpdate();
			}
			if (Keys.Delete == e.KeyCode && !_pattern.Focused) {
				_removeFilesButton_Click(sender, e);
			}
        }

        private void _rbScan_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
        #endregion

        #region DISPOSE

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #endregion

        #region FORM GENERATED CODE

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportFilesDlg));
            this._CancelButton = new System.Windows.Forms.Button();
            this._OkButton = new System.Windows.Forms.Button();
            this._removeFilesButton = new System.Windows.Forms.Button();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this._cbRecursive = new System.Windows.Forms.CheckBox();
            this.__getFilesButton = new System.Windows.Forms.Button();
            this._pattern = new System.Windows.Forms.TextBox();
            this._rbSelectCustom = new System.Windows.Forms.RadioButton();
            this._rbSelectSql = new System.Windows.Forms.RadioButton();
            this._rbSelectAll = new System.Windows.Forms.RadioButton();
            this._rbSelect = new System.Windows.Forms.RadioButton();
            this._rbScan = new System.Windows.Forms.RadioButton();
            this._cbCreateFolders = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this._fileList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this._fileGroup = new System.Windows.Forms.GroupBox();
            this.ultraLabel1 = new System.Windows.Forms.Label();
            this._folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.Help = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraGroupBox1 = new System.Windows.Forms.GroupBox();
            this.ultraGroupBox2 = new System.Windows.Forms.GroupBox();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            this._fileGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Help)).BeginInit();
            this.Help.SuspendLayout();
            this.ultraGroupBox1.SuspendLayout();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(378, 339);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new System.Drawing.Size(75, 23);
            this._CancelButton.TabIndex = 5;
            this._CancelButton.Text = "Cancel";
            // 
            // _OkButton
            // 
            this._OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OkButton.Location = new System.Drawing.Point(295, 339);
            this._OkButton.Name = "_OkButton";
            this._OkButton.Size = new System.Drawing.Size(75, 23);
            this._OkButton.TabIndex = 4;
            this._OkButton.Text = "OK";
            this._OkButton.Click += new System.EventHandler(this._OkButton_Click);
            // 
            // _removeFilesButton
            // 
            this._removeFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._removeFilesButton.Location = new System.Drawing.Point(10, 124);
            this._removeFilesButton.Name = "_removeFilesButton";
            this._removeFilesButton.Size = new System.Drawing.Size(105, 23);
            this._removeFilesButton.TabIndex = 1;
            this._removeFilesButton.Text = "Remove Selected";
            this._removeFilesButton.Click += new System.EventHandler(this._removeFilesButton_Click);
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.richTextBox);
            this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(474, 156);
            this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
            this.ultraExpandableGroupBoxPanel1.Visible = false;
            // 
            // richTextBox
            // 
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Location = new System.Drawing.Point(0, 0);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(474, 156);
            this.richTextBox.TabIndex = 9;
            this.richTextBox.Text = "";
            // 
            // _cbRecursive
            // 
            this._cbRecursive.Image = ((System.Drawing.Image)(resources.GetObject("_cbRecursive.Image")));
            this._cbRecursive.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._cbRecursive.Location = new System.Drawing.Point(137, 49);
            this._cbRecursive.Name = "_cbRecursive";
            this._cbRecursive.Size = new System.Drawing.Size(89, 24);
            this._cbRecursive.TabIndex = 2;
            this._cbRecursive.Text = "Recursive";
            this._cbRecursive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // __getFilesButton
            // 
            this.__getFilesButton.Location = new System.Drawing.Point(10, 80);
            this.__getFilesButton.Name = "__getFilesButton";
            this.__getFilesButton.Size = new System.Drawing.Size(78, 23);
            this.__getFilesButton.TabIndex = 3;
            this.__getFilesButton.Text = "Get Files...";
            this.__getFilesButton.Click += new System.EventHandler(this.__getFilesButton_Click);
            // 
            // _pattern
            // 
            this._pattern.Location = new System.Drawing.Point(102, 81);
            this._pattern.Name = "_pattern";
            this._pattern.Size = new System.Drawing.Size(104, 20);
            this._pattern.TabIndex = 3;
            this._pattern.TextChanged += new System.EventHandler(this._pattern_TextChanged);
            // 
            // _rbSelectCustom
            // 
            this._rbSelectCustom.Image = ((System.Drawing.Image)(resources.GetObject("_rbSelectCustom.Image")));
            this._rbSelectCustom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._rbSelectCustom.Location = new System.Drawing.Point(13, 79);
            this._rbSelectCustom.Name = "_rbSelectCustom";
            this._rbSelectCustom.Size = new System.Drawing.Size(84, 24);
            this._rbSelectCustom.TabIndex = 2;
            this._rbSelectCustom.Text = "       Pattern:";
            this._rbSelectCustom.CheckedChanged += new System.EventHandler(this._rbSelectCustom_CheckedChanged);
            // 
            // _rbSelectSql
            // 
            this._rbSelectSql.Checked = true;
            this._rbSelectSql.Image = ((System.Drawing.Image)(resources.GetObject("_rbSelectSql.Image")));
            this._rbSelectSql.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._rbSelectSql.Location = new System.Drawing.Point(13, 23);
            this._rbSelectSql.Name = "_rbSelectSql";
            this._rbSelectSql.Size = new System.Drawing.Size(93, 24);
            this._rbSelectSql.TabIndex = 0;
            this._rbSelectSql.TabStop = true;
            this._rbSelectSql.Text = "       SQL Files";
            // 
            // _rbSelectAll
            // 
            this._rbSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("_rbSelectAll.Image")));
            this._rbSelectAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._rbSelectAll.Location = new System.Drawing.Point(13, 50);
            this._rbSelectAll.Name = "_rbSelectAll";
            this._rbSelectAll.Size = new System.Drawing.Size(79, 24);
            this._rbSelectAll.TabIndex = 1;
            this._rbSelectAll.Text = "       All files";
            // 
            // _rbSelect
            // 
            this._rbSelect.Checked = true;
            this._rbSelect.Image = ((System.Drawing.Image)(resources.GetObject("_rbSelect.Image")));
            this._rbSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._rbSelect.Location = new System.Drawing.Point(10, 18);
            this._rbSelect.Name = "_rbSelect";
            this._rbSelect.Size = new System.Drawing.Size(158, 25);
            this._rbSelect.TabIndex = 0;
            this._rbSelect.TabStop = true;
            this._rbSelect.Text = "       Select Files Manually";
            // 
            // _rbScan
            // 
            this._rbScan.Image = ((System.Drawing.Image)(resources.GetObject("_rbScan.Image")));
            this._rbScan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._rbScan.Location = new System.Drawing.Point(10, 49);
            this._rbScan.Name = "_rbScan";
            this._rbScan.Size = new System.Drawing.Size(125, 25);
            this._rbScan.TabIndex = 1;
            this._rbScan.Text = "       Search a Folder";
            this._rbScan.CheckedChanged += new System.EventHandler(this._rbScan_CheckedChanged);
            // 
            // _cbCreateFolders
            // 
            this._cbCreateFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._cbCreateFolders.AutoSize = true;
            this._cbCreateFolders.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._cbCreateFolders.ImageIndex = 3;
            this._cbCreateFolders.ImageList = this.imageList1;
            this._cbCreateFolders.Location = new System.Drawing.Point(123, 127);
            this._cbCreateFolders.Name = "_cbCreateFolders";
            this._cbCreateFolders.Size = new System.Drawing.Size(288, 17);
            this._cbCreateFolders.TabIndex = 2;
            this._cbCreateFolders.Text = "       Automatically create parent folders for imported files";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            // 
            // _fileList
            // 
            this._fileList.AllowColumnReorder = true;
            this._fileList.AllowDrop = true;
            this._fileList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this._fileList.FullRowSelect = true;
            this._fileList.HideSelection = false;
            this._fileList.Location = new System.Drawing.Point(10, 21);
            this._fileList.Name = "_fileList";
            this._fileList.Size = new System.Drawing.Size(446, 94);
            this._fileList.SmallImageList = this.imageList1;
            this._fileList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._fileList.TabIndex = 0;
            this._fileList.UseCompatibleStateImageBehavior = false;
            this._fileList.View = System.Windows.Forms.View.Details;
            this._fileList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this._fileList_ColumnClick);
            this._fileList.SelectedIndexChanged += new System.EventHandler(this._fileList_SelectedIndexChanged);
            this._fileList.DragDrop += new System.Windows.Forms.DragEventHandler(this._fileList_DragDrop);
            this._fileList.DragEnter += new System.Windows.Forms.DragEventHandler(this._fileList_DragEnter);
            this._fileList.Layout += new System.Windows.Forms.LayoutEventHandler(this._fileList_Layout);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Filename";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Full Path";
            this.columnHeader2.Width = 289;
            // 
            // _fileGroup
            // 
            this._fileGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fileGroup.Controls.Add(this.ultraLabel1);
            this._fileGroup.Controls.Add(this._fileList);
            this._fileGroup.Controls.Add(this._removeFilesButton);
            this._fileGroup.Controls.Add(this._cbCreateFolders);
            this._fileGroup.Location = new System.Drawing.Point(13, 124);
            this._fileGroup.Name = "_fileGroup";
            this._fileGroup.Size = new System.Drawing.Size(464, 181);
            this._fileGroup.TabIndex = 2;
            this._fileGroup.TabStop = false;
            this._fileGroup.Text = "Files to Import";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Enabled = false;
            this.ultraLabel1.Location = new System.Drawing.Point(10, 152);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(359, 13);
            this.ultraLabel1.TabIndex = 3;
            this.ultraLabel1.Text = "You can drag and drop files from the Windows Explorer onto the list above.";
            // 
            // _folderBrowserDialog
            // 
            this._folderBrowserDialog.Description = "Choose a folder to be imported.";
            this._folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // Help
            // 
            this.Help.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Help.ContentPadding.Left = 4;
            this.Help.ContentPadding.Right = 4;
            this.Help.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.Help.Expanded = false;
            this.Help.ExpandedSize = new System.Drawing.Size(463, 141);
            this.Help.Location = new System.Drawing.Point(16, 311);
            this.Help.Name = "Help";
            this.Help.Size = new System.Drawing.Size(463, 21);
            this.Help.TabIndex = 3;
            this.Help.TabStop = false;
            this.Help.Text = "Help";
            this.Help.ExpandedStateChanged += new System.EventHandler(this.Help_ExpandedStateChanged);
            this.Help.ExpandedStateChanging += new System.ComponentModel.CancelEventHandler(this.Help_ExpandedStateChanging);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this._rbSelectAll);
            this.ultraGroupBox1.Controls.Add(this._pattern);
            this.ultraGroupBox1.Controls.Add(this._rbSelectCustom);
            this.ultraGroupBox1.Controls.Add(this._rbSelectSql);
            this.ultraGroupBox1.Location = new System.Drawing.Point(259, 8);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(218, 114);
            this.ultraGroupBox1.TabIndex = 1;
            this.ultraGroupBox1.TabStop = false;
            this.ultraGroupBox1.Text = "Filtering Method";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this._rbScan);
            this.ultraGroupBox2.Controls.Add(this._rbSelect);
            this.ultraGroupBox2.Controls.Add(this._cbRecursive);
            this.ultraGroupBox2.Controls.Add(this.__getFilesButton);
            this.ultraGroupBox2.Location = new System.Drawing.Point(13, 8);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(238, 114);
            this.ultraGroupBox2.TabIndex = 0;
            this.ultraGroupBox2.TabStop = false;
            this.ultraGroupBox2.Text = "Selection method";
            // 
            // ImportFilesDlg
            // 
            this.AcceptButton = this._OkButton;
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(492, 371);
            this.Controls.Add(this._OkButton);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._fileGroup);
            this.Controls.Add(this.Help);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.ultraGroupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "ImportFilesDlg";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 50);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Files into \'{0}\'";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ImportFilesDlg_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImportFilesDlg_KeyDown);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            this._fileGroup.ResumeLayout(false);
            this._fileGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Help)).EndInit();
            this.Help.ResumeLayout(false);
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        #region INTERFACE IMPLEMENTATIONS

        /// <summary>
        /// Records sizes before the expand or collapse so the Changed handler can restore them.
        /// </summary>
        private void Help_ExpandedStateChanging(object sender, CancelEventArgs e)
        {
            _helpTop = Help.Top;
            _helpSize = Help.Size;
            _listSize = _fileGroup.Size;
        }

        /// <summary>
        /// Resizes the form by the help box's height change; for example, 21 to 141 gives +120.
        /// When expanding, Size grows before MinimumSize so the minimum never exceeds the current
        /// size. When collapsing, MinimumSize shrinks first so the size is allowed to drop. The
        /// saved file-group size and help top are then put back, undoing the moves caused by
        /// anchoring.
        /// </summary>
        private void Help_ExpandedStateChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            int delta = (Help.Size.Height - _helpSize.Height);
            if (Help.Expanded) {
                Size = new Size(Size.Width, Size.Height + delta);
                MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + delta);
            }
            else {
                MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + delta);
                Size = new Size(Size.Width, Size.Height + delta);
            }
            _fileList.SuspendLayout();
            _removeFilesButton.SuspendLayout();
            ResumeLayout();
            _fileGroup.Size = _listSize;
            Help.Top = _helpTop;
            _fileList.ResumeLayout();
            _removeFilesButton.ResumeLayout();
        }

        private void _OkButton_Click(object sender, EventArgs e) {
        }


        #endregion


        #region DRAG DROP SUPPORT

        private void _fileList_DragDrop(object sender, DragEventArgs e)
		{
			// File-drop data is cast to Array; any other payload gives null, which AddDroppedFiles
			// ignores.
			AddDroppedFiles(e.Data.GetData("FileDrop") as Array);
		}

		private void _fileList_DragEnter(object sender, DragEventArgs e)
		{
			// Only file drops get the Copy effect; anything else keeps the default effect and is
			// refused.
			if (e.Data.GetDataPresent("FileDrop"))
				e.Effect = DragDropEffects.Copy;
		}

        #endregion

        #region CANCEL DIALOG / CLOSE

        private void ImportFilesDlg_Closing(object sender, CancelEventArgs e)
		{
        }

        #endregion

    }

}
