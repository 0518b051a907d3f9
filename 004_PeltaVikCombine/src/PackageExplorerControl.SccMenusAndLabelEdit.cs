/*
 * Connects package tree nodes to the source-control layer in three ways: it turns each node's
 * controlled-file status into a state string, it works out which SCC menu commands to enable, and
 * it forwards SCC toolbar clicks to MainForm. The menu logic chooses nodes in this order: the root
 * of a wrapped package, the node of the focused SQL script, or the selected branches. It then ORs
 * together the capability flags of each node's ControlledFile. The icon logic walks every node and
 * writes the result of GetNodeObjectBaseStateForSCC into ObjectBase.State. Renaming is split
 * across ultraTree_ValidateLabelEdit and ultraTree_AfterLabelEdit, which share the
 * nodeNameWasModifiedByUser and scriptNodeNameWasModifiedByUser flags.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Packages;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.CYDEBEX;
using Infragistics.Win;
using PeltaVik.Combine.Documents;
using PeltaVik.Packages.UI;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;
using log4net;

namespace PeltaVik.Combine
{
	#region PackageExplorerControl class
	
    public partial class PackageExplorerControl : BaseUserControl
    {
        #region GetNodeObjectBaseStateForSCC method and helpers

        /// <summary>
        /// Each status has a pair of keys, and the "Missing" key is chosen when the local file is
        /// absent from disk. The checks run in a fixed order: deleted, checked out by me, checked
        /// out by another, locked, invalid. So a file that is both checked out by me and locked
        /// yields "SCC_CheckedOut". Deleted and invalid files share the same pair of keys.
        /// </summary>
        public string GetNodeObjectBaseStateForSCC(ControlledFile controlledFile)
        {
            // A null or uncontrolled file returns before any disk access, so no File.Exists call
            // is made for such nodes.
            if (controlledFile == null || !controlledFile.IsControlled)
            {
                return "SCC_NotControlled"; 
            }

            // This is checked once and reused by every branch below. For example, a checked-in
            // file whose local copy was removed yields "SCC_CheckedInMissing".
            bool localFileExists = File.Exists(controlledFile.LocalFileName);

            if (controlledFile.IsDeleted)
            {
                if (localFileExists)
                {
                    return "SCC_NotAvailable";
                }
                else
                {
                    return "SCC_NotAvailableMissing";
                }
            }
            else if (controlledFile.IsCheckedOutByMe)
            {
                if (localFileExists)
                {
                    return "SCC_CheckedOut";
                }
                else
                {
                    return "SCC_CheckedOutMissing";
                }
            }
            else if (controlledFile.IsCheckedOutByOther)
            {
                if (localFileExists)
                {
                    return "SCC_CheckoutOther";
                }
                else
                {
                    return "SCC_CheckoutOtherMissing";
                }
            }
            else if (controlledFile.IsLocked)
            {
                if (localFileExists)
                {
                    return "SCC_Locked";
                }
                else
                {
                    return "SCC_LockedMissing";
                }
            }
            else if (controlledFile.IsInvalidStatus)
            {
                if (localFileExists)
                {
                    return "SCC_NotAvailable";
                }
                else
                {
                    return "SCC_NotAvailableMissing";
                }
            }
            else
            {
                // When none of the status flags is set, the file is treated as checked in.
                if (localFileExists)
                {
                    return "SCC_CheckedIn";
                }
                else
                {
                    return "SCC_CheckedInMissing";
                }
            }
        }

        #endregion GetNodeObjectBaseStateForSCC method and helpers

        #region GetMenuStatusForSCCMenus methods

        //Get the Menu Status for SCC Menus
        public bool GetMenuStatusForSCCMenus(
            ref bool getlatest, ref bool checkout, ref bool checkin, ref bool uncheckout, ref bool excludefromSCC, ref bool refreshStatus, ref bool compare)
        {
            // This overload asks MainForm for the focused document and forwards to the full
            // overload. Because ignoredFocusedPropOfForm stays false, a script form is only used
            // when it reports Focused itself.
            bool ignoredFocusedPropOfForm = false;
            BaseForm childFormWithFocus = null;
            string fileNameOfScriptInSqlWinWithFocus = string.Empty;
            bool focused = false;
            bool theSelectedItemsAreForOpenMatchingScripts = false;
            // This stays empty and is passed on as the file name, so the full overload never calls
            // FindNodeFromUnwrappedFileName from this path; it looks at the form instead.
            string fullPathOfScriptInSqlWinWithFocus = string.Empty;

            //calculate if a sqlscript is active
            MainForm.Instance.FindActiveFocusedOpenNonPackageDocument(ref fileNameOfScriptInSqlWinWithFocus, ref focused, ref childFormWithFocus,
                false, ref theSelectedItemsAreForOpenMatchingScripts, false, false);

            // Only a SQL script form counts. If the selected items are not for the matching open
            // scripts, the form is dropped and the tree selection decides.
            SqlScriptChildForm sqlChildForm = childFormWithFocus as SqlScriptChildForm;
            if (theSelectedItemsAreForOpenMatchingScripts == false && sqlChildForm != null)
            {
                sqlChildForm = null;
            }

            return GetMenuStatusForSCCMenus(
                ref getlatest, ref checkout, ref checkin, ref uncheckout, ref excludefromSCC, ref refreshStatus, ref compare,
                sqlChildForm, ignoredFocusedPropOfForm, fullPathOfScriptInSqlWinWithFocus);

        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            return this.ultraTree.GetNodeByKey(key);
        }

        //Get the Menu Status for SCC Menus
        public bool GetMenuStatusForSCCMenus(
			ref bool getlatest,
			ref bool checkout,
			ref bool checkin,
			ref bool uncheckout,
			ref bool excludefromSCC,
			ref bool refreshStatus,
            ref bool compare,
            SqlScriptChildForm sqlChildForm, 
            bool ignoredFocusedPropOfForm,
            string fileNameOfScriptInSqlWinWithFocus)
		{
			
			// These early returns leave every ref flag as the caller passed it, because the flags
			// are cleared only after these checks. The method returns true on every path.
			if (openingPackage)
			{
				return true;   
			}

			//this check is for the show only behavior. In such case we do not show or enable the menus
			if (this.ultraTree.Nodes.Count == 0)
			{
				return true;
			}

			if (this.SourceControlHandler == null || !this.SourceControlHandler.ProjectOpen)
			{
				return true;
			}
			if (this.Package == null)
			{
				return true;
			}

			// From here on, each flag starts at false and can only be OR-ed to true.
			getlatest = false;
			checkout = false;
			checkin = false;
			uncheckout = false;
			excludefromSCC = false;
            refreshStatus = false;
            compare = false;

            Hashtable scriptNodes = null;
			Hashtable folderNodes = null;

			// A wrapped package is a single controlled file, so only the root node is examined.
			if (this.Package.Wrapped)
			{
				scriptNodes = new Hashtable();
				folderNodes = new Hashtable();
				scriptNodes.Add(this.ultraTree.Nodes[0].Key, (ObjectBaseTreeNodeEx) this.ultraTree.Nodes[0]);
				folderNodes.Add(this.ultraTree.Nodes[0].Key, (ObjectBaseTreeNodeEx) this.ultraTree.Nodes[0]);
			}
			else
			{
                bool haveNodes = false;
                ObjectBaseTreeNodeEx selectedNode = null;

                // Nodes are chosen in this order: the node for the given file name, else the node
                // of the focused script form, else every selected branch in the tree.
                if (fileNameOfScriptInSqlWinWithFocus.Length == 0)
                {
                    //forms in main MDI are divided in passive, and  active/focused. If current form has focus and is a SQL script,
                    // then use the FileName of the script to find selected PackageExplorer node
                    if (sqlChildForm != null && (sqlChildForm.Focused || ignoredFocusedPropOfForm))
                    {
                        if (sqlChildForm.Document is PackableSqlScriptOpenDocument)
                        {
                            PackableSqlScriptOpenDocument pssd = sqlChildForm.Document as PackableSqlScriptOpenDocument;

                            if (null != pssd && null != pssd.Script)
                            {
                                PackableSqlScript script = pssd.Script;
                                // Tree node keys are script keys rendered as strings, so the
                                // script's Key finds its node.
                                selectedNode = this.ultraTree.GetNodeByKey(script.Key.ToString()) as ObjectBaseTreeNodeEx;
                            }
                        }
                    }
                }
                else
                {
                    selectedNode = this.FindNodeFromUnwrappedFileName(null, fileNameOfScriptInSqlWinWithFocus, true);
                }

				if (selectedNode != null)
				{
					haveNodes= true;
					// Both tables get the same single node; only folderNodes is read by the loop
					// below.
					scriptNodes = new Hashtable(1);
					folderNodes = new Hashtable(1);
					scriptNodes.Add(selectedNode.Key, selectedNode);
					folderNodes.Add(selectedNode.Key, selectedNode);
				}
				
				if (!haveNodes)
				{
					// This fallback runs when no node could be tied to a focused script.
					this.ultraTree.CollectAllSelectedBranches(ref scriptNodes, ref folderNodes);
				}
			}

			foreach (string key in folderNodes.Keys)
			{
				ObjectBaseTreeNodeEx node = folderNodes[key] as ObjectBaseTreeNodeEx;
				if (node != null)
				{
					// Plain folders are skipped and contribute no flags, but the Package object
					// itself is still evaluated.
					if (node.ObjectBase is PackableFolder && !(node.ObjectBase is Package))
					{
						continue;
					}

					string localFileName = "";

					ControlledFile controlledFile = null;
					
					if (this.Package.Wrapped)
					{
						// In a wrapped package every node maps to the package's current controlled
						// file.
						controlledFile = this.CurrentControlledFile;
					}
					else
					{
						// In an unwrapped package, each node's full path on disk is looked up in
						// the source-control handler.
						controlledFile = 
							this.SourceControlHandler.FindControlledFile(this.FullPathToUnwrappedNode(node), MainForm.Instance.Handle);
						if (controlledFile != null)
						{
							localFileName = controlledFile.LocalFileName;
						}
					}

					// A node with no controlled file enables check-in.
					if (controlledFile == null)
					{
						checkin = true;
					}
					else
					{
						bool isControlled = controlledFile.IsControlled;
						bool isCheckedOut = controlledFile.IsCheckedOutByMe || controlledFile.IsCheckedOutByOther;
						bool isCheckedOutByMe = controlledFile.IsCheckedOutByMe;
						bool isDeleted = controlledFile.IsDeleted;

						// Each capability is OR-ed across the nodes. For example, with two
						// selected nodes where one can be checked out and the other checked in,
						// both commands end up enabled.
						getlatest = getlatest || controlledFile.CanBeGotten;
						checkout = checkout || controlledFile.CanBeCheckedOut;
						checkin = checkin || controlledFile.CanBeCheckedIn;
						uncheckout = uncheckout || controlledFile.CanBeUNCheckedOut;
						excludefromSCC = excludefromSCC || controlledFile.CanBeExcludedFromSCC;
                        refreshStatus = refreshStatus || controlledFile.CanBeRefreshed;
                        compare = compare || controlledFile.CanBeCompared;
                    }
				}
			}
			return true;
		}

		#endregion GetMenuStatusForSCCMenus methods

		#region GetMenuIconStatusForSCCItem method and helpers as well as sql/java/xml document navigation
		
		/// <summary>
		/// This default overload does nothing while no SCC project is open.
		/// </summary>
		public void GetMenuIconStatusForSCCItem()
		{
			bool refreshWhenProjectClosed = false;
			
			GetMenuIconStatusForSCCItem(refreshWhenProjectClosed);
		}

		/// <summary>
		/// Recomputes the State string of every node. When refreshWhenProjectClosed is true and no
		/// project is open, every node is reset to "normal".
		/// </summary>
		public void GetMenuIconStatusForSCCItem(bool refreshWhenProjectClosed)
		{
			//this check is for the show only behavior. In such case we do not show or enable the menus
			if (this.ultraTree.Nodes.Count == 0)
			{
				return;
			}

			bool sccProjectOpen = this.SourceControlHandler != null && this.SourceControlHandler.ProjectOpen;

			if (!sccProjectOpen && !refreshWhenProjectClosed)
			{
				return;
			}

			try
			{
				// Updates are batched. The finally block always refreshes and calls EndUpdate,
				// even after an exception; the returns before the try skip it because BeginUpdate
				// has not run yet.
				this.ultraTree.BeginUpdate();
				
				Hashtable nodes = new Hashtable();

				if (this.Package.Wrapped)
				{
					nodes.Add(this.ultraTree.Nodes[0].Key, (ObjectBaseTreeNodeEx) this.ultraTree.Nodes[0]);
				}
				else
				{
					// In an unwrapped package every node in the tree is collected, not just the
					// selected ones.
					this.ultraTree.CollectAllNodes(ref nodes, null);
				}

				string rootKey = this.ultraTree.Nodes[0].Key;

				foreach (string key in nodes.Keys)
				{
					ObjectBaseTreeNodeEx node = nodes[key] as ObjectBaseTreeNodeEx;

					if (node != null)
					{
						//The small 'x' which is the status signifier on a package is misleading, so we will not show it.
						bool isPackablefolder =   node.ObjectBase is PackableFolder;
						string noneOrNormalState = "normal";
						
						// The root is compared by key, so it still gets its real status even when
						// its object is a PackableFolder.
						if (!sccProjectOpen || (isPackablefolder && rootKey.CompareTo(node.Key) != 0) )
						{
							node.ObjectBase.State = noneOrNormalState;
							continue;
						}
						ControlledFile controlledFile = null;
						string localFileName = "";

						if (this.Package.Wrapped)
						{
							controlledFile = CurrentControlledFile;
						}
						else
						{
							controlledFile = 
								this.SourceControlHandler.FindControlledFile(FullPathToUnwrappedNode(node), MainForm.Instance.Handle);
							if (controlledFile != null)
							{
								localFileName = controlledFile.LocalFileName;
							}
						}
						
						// A null controlled file maps to "SCC_NotControlled".
						node.ObjectBase.State = GetNodeObjectBaseStateForSCC(controlledFile);
					}
				}
				return;

			}
			catch(Exception ex)
			{		
				// The error is logged and swallowed, and the tree is still refreshed in finally.
				Lawg.StdExceptionProcessing("There was an error while updating the package explorer.", this, log, ex) ;
				return;
			}
			finally
			{
				ultraTree.Refresh();
				this.ultraTree.EndUpdate();
			}
		}

	
		#endregion GetMenuIconStatusForSCCItem method and helpers
		
		#region SCC PackageMenu and PackageExplorer methods

		#region CheckOut event
		/// <summary>
		/// Each handler passes the click event straight to MainForm. The popup handlers pass true
		/// as the second argument, and the refresh-status handler takes no flag.
		/// </summary>
		[UltraToolHandler("CheckOut")]
		public void OnSCCPackagePopupCheckOutPOP(ToolClickEventArgs e)
		{
			MainForm.Instance.HandleOnFileSCCCheckOut(e, true); 
		}
		#endregion CheckOut event

		#region GetLatestVersion event
		[UltraToolHandler("GetLatestVersion")]
		public void OnSCCPackagePopupGetLatestVersionPOP(ToolClickEventArgs e)
		{
			MainForm.Instance.HandleOnFileSCCGetLatestVersion(e, true); 
		}
		#endregion GetLatestVersion event

		#region CheckIn event
		[UltraToolHandler("CheckIn")]
		public void OnSCCPackagePopupCheckInPOP(ToolClickEventArgs e)
		{
			MainForm.Instance.HandleOnFileSCCCheckIn(e, true); 
		}
		#endregion CheckIn event

		#region UndoCheckout event
		[UltraToolHandler("UndoCheckout")]
		public void OnSCCPackagePopupUndoCheckoutPOP(ToolClickEventArgs e)
		{
			MainForm.Instance.HandleOnFileSCCUndoCheckout(e, true); 
		}
		#endregion UndoCheckout event

		#region  RefreshStatusSCC event
		[UltraToolHandler("RefreshStatusSCC")]
		public void OnSCCRefreshSCCStatus(ToolClickEventArgs e)
		{
			MainForm.Instance.OnFileSCCRefreshStatusSCC(e); 
		}
		#endregion  RefreshStatusSCC event

		#region SccCompare event
		[UltraToolHandler("SccCompare")]
		public void OnFileSccCompare(ToolClickEventArgs e)
		{
            MainForm.Instance.HandleOnFileSccCompare(e, true); 
		}
		#endregion SccCompare event

		#region SccHistory event

		[UltraToolHandler("SccHistory")]
		public void OnFileSccHistory(ToolClickEventArgs e)
		{
			MainForm.Instance.HandleOnFileSccHistory(e, true); 
		}

		#endregion SccHistory event

		#endregion SCC PackageMenu and PackageExplorer methods

		#region rename nodes events

		/// <summary>
		/// Runs before a label edit is committed. The steps are: clear the rename flags, require a
		/// package checkout when an SCC provider is initialized and a project is open, stop for
		/// wrapped packages, let the object validate the name, then run folder- or script-specific
		/// validation. Setting e.Cancel rejects the new label.
		/// </summary>
		private void ultraTree_ValidateLabelEdit(object sender, ValidateLabelEditEventArgs e)
		{
			bool validateSuceeded = true;

			//we arm the events to be able to detect any renaming so we auto save the unwrapped packages if that happens
			nodeNameWasModifiedByUser = false;
			// Both flags are cleared here and read in ultraTree_AfterLabelEdit, which clears them
			// again in its finally block.
			scriptNodeNameWasModifiedByUser = false;

			ObjectBaseTreeNodeEx currentNode = e.Node as ObjectBaseTreeNodeEx;
			
			if (currentNode == null)
			{
				return;
			}
            
			try
			{
				// When the checkout does not succeed, the edit is cancelled and ended.
				// validateSuceeded is still true at that point, so the finally block clears the
				// tags and calls UpdateTools.
				if (this.SourceControlHandler.ProviderInitialized 
					&& this.SourceControlHandler.ProjectOpen 
					&& !this.CheckoutPackage(
						string.Format("Renaming Item {0}", currentNode.ObjectBase.Name), 
						false))
				{
					e.Cancel = true;
                    this.ultraTree.EndLabelEdit();
					return;
				}

				// Wrapped packages return here without name validation, and the tags are still
				// cleared in finally.
				if (this.Package.Wrapped)
				{
					return;
				}

				// The name is trimmed before validation, so " report " is validated and applied as
				// "report".
				string name = e.LabelEditText.Trim();
				ObjectBaseTreeNodeEx parentNode = currentNode.Parent as ObjectBaseTreeNodeEx;
				ValidateResult validation = currentNode.ObjectBase.ValidateName(name);

				// On a name rejected by the object itself, the old name is put back on the node
				// and the edit is cancelled, so the tree keeps the old label and a new script
				// keeps its "new" tag.
				if (validation != ValidateResult.Valid)
				{
					currentNode.Text = currentNode.ObjectBase.Name;
					e.Cancel = true;
					validateSuceeded = false;
					return;
				}

				#region PackableFolder
				if (currentNode.ObjectBase is PackableFolder)
				{
                    // For a folder, the result of ValidateNameChange_SCC_UNwrapped decides whether
                    // the edit is cancelled.
                    validateSuceeded = ValidateNameChange_SCC_UNwrapped(name, (PackableFolder)currentNode.ObjectBase, currentNode);
				}
				#endregion PackableFolder

				#region PackableSqlScript, PackableCodeFile as well as other leaf nodes
				else if (currentNode.ObjectBase is PackableSqlScript )
				{
					if (this.Package.Wrapped)
					{
						validateSuceeded = true; //no renaming allowed in wrapped package
					}
					else
					{
						validateSuceeded = ValidateNameChange_SCC_UNwrapped_Script(name, (PackableSqlScript)currentNode.ObjectBase, currentNode);
					}
				}
				else
				{
					// Other object types return with validateSuceeded true, so nothing is renamed
					// here but finally still clears the tags and refreshes the tools.
					return;
				}
				#endregion PackableSqlScript, PackableCodeFile as well as other leaf nodes

				//store the package modified state before we rename it.
				bool modified = this.Package.Modified;

				e.Cancel = !validateSuceeded;

				#region Ready to kick off the edit process or re-edit node
				if (!validateSuceeded)
				{
					this.Package.Modified = modified;
					// On failure, the earlier Modified value is restored and the node is asked to
					// enter label edit again.
					currentNode.ShouldStartLabelEdit = true;

					// The comparison ignores case, so a label that differs from the stored name
					// only in case is left as it is.
					if (string.Compare(currentNode.Text, currentNode.ObjectBase.Name, true) != 0)
					{
						currentNode.Text = currentNode.ObjectBase.Name;
					}
					return;
				}
				#endregion Ready to kick off the edit process or re-edit node

				#region node name change ... setting the modified flag accordingly
				if (nodeNameWasModifiedByUser)
				{
					this.Package.Modified = true;
				}

				// If a script or non-empty folder has an open SQL window found by its key, that
				// window's script takes the new name and its UI is refreshed.
				if ( (currentNode.ObjectBase is PackableSqlScript ) || 
					((currentNode.ObjectBase is PackableFolder) && (currentNode.Nodes.Count > 0))   
					 )
                {
                    SqlScriptChildForm childSQLForm = FindFormFromKey(currentNode.Key);
                    if (childSQLForm != null)
                    {
                        PackableSqlScriptOpenDocument packableSqlScriptOpenDocument =
                            childSQLForm.Document as PackableSqlScriptOpenDocument;
                        packableSqlScriptOpenDocument.Script.Name = name;
                        childSQLForm.UpdateUI(false);
                    }
				}

				#endregion  node name change ... setting the modified flag accordingly
			}
			catch(Exception ex)
			{
				Lawg.StdExceptionProcessing("There was an error while validating the label edit.", this, log, ex);   
			}
			finally
			{
				// Only after a successful edit are the node and object tags cleared, including the
				// "new" marker that ultraTree_AfterLabelEdit checks.
				if (validateSuceeded)
				{
					if (currentNode != null)
					{
						if (currentNode.Tag != null)
						{
							currentNode.Tag = null;
						}
						if (currentNode.ObjectBase.Tag != null)
						{
							currentNode.ObjectBase.Tag = null;
						}
					}
					
					this.ultraTree.Focus();
                    UpdateTools();
				}
			}
		}

		/// <summary>
		/// Scans the MDI children in order and returns the first SQL script form whose script key
		/// matches, ignoring case, or null when none matches.
		/// </summary>
		private SqlScriptChildForm FindFormFromKey(string key)
		{
			foreach (Form form in MainForm.Instance.MdiChildren)
			{
				SqlScriptChildForm childSQLForm = form as SqlScriptChildForm;
				if (childSQLForm != null) 
				{
					PackableSqlScriptOpenDocument theDoc = childSQLForm.Document as  PackableSqlScriptOpenDocument;
					if (theDoc != null)
					{
						PackableSqlScript script = theDoc.Script;
                        if (script != null)
                        {
                            if (string.Compare(key, script.Key.ToString(), true) == 0)
                            {
                                return childSQLForm;
                            }
                        }
                    }
                }
            }
			return null;
		}

        /// <summary>
        /// Returns true when the file ends up read-only. This only applies to an existing file,
        /// under an open project, tracked in ControlledFiles, and checked in or checked out by
        /// another user. For example, a checked-in file without the read-only attribute is set to
        /// exactly ReadOnly, which replaces its other attributes, and the method returns true.
        /// </summary>
        public bool ValidateReadOnlyStatusOfLockedFile(string fileName)
        {
            bool fileWasLocked = false;
            if (fileName == null || fileName.Length == 0)
            {
                return fileWasLocked;
            }

            // ControlledFiles is keyed by upper-cased path, so the lookup ignores the case of the
            // given name.
            string newFileUpper = fileName.ToUpper();
            if (this.SourceControlHandler.ProjectOpen && File.Exists(fileName) && this.SourceControlHandler.ControlledFiles.ContainsKey(newFileUpper))
            {
                if (this.SourceControlHandler.ControlledFiles[newFileUpper].IsCheckedIn || this.SourceControlHandler.ControlledFiles[newFileUpper].IsCheckedOutByOther)
                {
                    FileAttributes fileAttributes = File.GetAttributes(fileName);
                    fileWasLocked = (fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                    if (!fileWasLocked)
                    {
                        File.SetAttributes(fileName, FileAttributes.ReadOnly);
                        fileWasLocked = true;
                    }
                }
            }
            return fileWasLocked;
        }

		#endregion rename nodes events
		
		#region AfterLabelEdit event
		/// <summary>
		/// Runs after the label is committed. For a script tagged "new" or "new_keepedit" it
		/// creates the file if missing and applies the read-only rule. It then autosaves if a
		/// rename was flagged and refreshes the icons and tools.
		/// </summary>
		private void ultraTree_AfterLabelEdit(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
		{
			try
			{
				#region open everything
				//If it's a new PackableSqlScript, we want to create its file if it does not exist yet
				if (e.TreeNode != null)
				{
					UltraTreeNodeEx treeNode = e.TreeNode as UltraTreeNodeEx;
				
					if (treeNode != null)
					{
						ObjectBaseTreeNodeEx node = treeNode as ObjectBaseTreeNodeEx;
				
						if (node != null)
						{
							if (node.ObjectBase.Tag != null)
							{
								if (string.Compare(node.ObjectBase.Tag.ToString(), "new", true) == 0 || string.Compare(node.ObjectBase.Tag.ToString(), "new_keepedit", true) == 0)
								{
									if (node.ObjectBase is PackableSqlScript) 
									{
										PackableSqlScript packableSqlScript = node.ObjectBase as PackableSqlScript;
										if (packableSqlScript != null && !File.Exists(packableSqlScript.FullPath))
										{
                                            // The file is written only when it is missing, so an
                                            // existing file's content is never overwritten.
                                            PeltaVik.IO.EncodedFile.WriteText(packableSqlScript.FullPath, packableSqlScript.Text);
										}
										this.ValidateReadOnlyStatusOfLockedFile(packableSqlScript.FullPath);


									}
									//this test is needed to show the new sql with the edit dialog active
									if (string.Compare(node.ObjectBase.Tag.ToString(), "new", true) == 0)
									{
										// Only "new" is cleared here, and "new_keepedit" stays on
										// the object.
										node.ObjectBase.Tag = null;
                                    }
								}
							}
						}
					}
				}
				#endregion open everything

                // The autosave of the unwrapped package runs only when one of the rename flags was
                // set during validation.
                if (scriptNodeNameWasModifiedByUser || nodeNameWasModifiedByUser)
                {
                    AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();
                }

                // Refresh order: open-script status icons, then tree node states (a no-op while no
                // SCC project is open), then this control's tools, then MainForm's source-control
                // tools.
                UpdateStatusIconForOpenPackageScripts();
                GetMenuIconStatusForSCCItem();
                UpdateTools();
                MainForm.Instance.UpdateSourceControlTools();
			}
		
			catch(Exception ex)
			{
				Lawg.StdExceptionProcessing("Unspecified error while editing item name.", this, log, ex);   
			}
			finally
			{
                // The flags are cleared even after an exception, so they never carry over into the
                // next edit.
                scriptNodeNameWasModifiedByUser = false;
                nodeNameWasModifiedByUser = false;
            }


		}
		#endregion  AfterLabelEdit event

	}
	#endregion PackageExplorerControl class
}
