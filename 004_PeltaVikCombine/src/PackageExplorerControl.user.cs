using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using log4net;

using Infragistics.Win.UltraWinTree;

using PeltaVik;
using PeltaVik.Diagnostics;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using System.Collections;


using GetLatestAction = PeltaVik.Packages.PackableItem.GetLatestAction;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Contains user specified code.
	/// </summary>
	public partial class PackageExplorerControl
	{

		/// <summary>
		/// Called during rename for validation of new folder name.
		/// </summary>
		public bool ValidateNameChange_SCC_UNwrapped( string newFolderName, PackableFolder packableFolder, ObjectBaseTreeNodeEx node )
		{
			string pathFrom = "";
			string pathTo = newFolderName;
			bool newFolderWasCreated = false;
			bool oldFolderWasDeleted = false;
			bool nodeIsNew = false;
			string step = "1";

			try
			{
				// Reset on every call. It becomes true only after the early returns for the root,
				// a wrapped package, or an unchanged path.
				nodeNameWasModifiedByUser = false; // initialize

				// This rule is not supposed to apply to root node.
				if ( String.Compare( ultraTree.Nodes[0].Key, packableFolder.Key.ToString() , true ) == 0 )
					return true;


				pathFrom = FullPathToUnwrappedNode( packableFolder );

				// Keeps the parent path, separator included, and adds the new name. If pathFrom
				// has no separator, the new name is used by itself.
				int lastSeparatorIndex = pathFrom.LastIndexOf( Path.DirectorySeparatorChar );
				if ( lastSeparatorIndex >= 0 )
					pathTo = pathFrom.Substring( 0, lastSeparatorIndex + 1 );
				
				pathTo = pathTo + newFolderName;


				step = "2";

				if ( this.Package.Wrapped )
				{
					return true;
				}


				// The comparison ignores case, so a rename that only changes letter case counts as
				// no change.
				if ( String.Compare( pathTo , pathFrom, true ) == 0 )
					return true; // Nothing changed

				nodeNameWasModifiedByUser = true;

				// A node tagged "new" has no files on disk yet, so the checks for existing
				// folders, files and source control below are skipped for it.
				if ( null != node.ObjectBase.Tag && String.Compare( node.ObjectBase.Tag.ToString(), "new", true ) == 0 )
					nodeIsNew = true;
				

				// A clash with an existing folder counts only when the old folder still exists;
				// otherwise the rename may go ahead.
				if ( !nodeIsNew && Directory.Exists( pathTo ) && Directory.Exists( pathFrom ) )
				{
					MessageBox.Show ( this, String.Format( "Cannot rename this folder because folder with the same name already exists in the file system.{0}{0}{2}" , Environment.NewLine, pathFrom, pathTo ),
						 "Cannot Rename Folder",
						 MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
					return false;
				}


				step = "3";

				if ( File.Exists( pathTo ) )
				{
					string message = String.Format( "A file with the same name already exists in the file system. Please choose a different name.{0}{0}{1}", Environment.NewLine,
						pathTo );

					MessageBox.Show ( 
						message,
						"Error Renaming Folder",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information );
					return false;
				}

				if ( !nodeIsNew )
				{
					// Validate that there is no problem with locked items before processing.
					if ( ultraTree.SelectedNodes != null )
						ultraTree.SelectedNodes.SortByPosition();

					SelectedNodesCollection sNodes = ultraTree.SelectedNodes;
					if ( sNodes != null && sNodes.Count > 0)
					{

						// Selected nodes are saved before any file is moved. If the save fails,
						// nothing has been changed yet.
						if ( !SaveSelectedNodes( sNodes ) )
						{
							return false;
						}
				
					}
				}


				step = "4";

				if ( !nodeIsNew )
				{
					// Validate existence of files.
					Dictionary< string, string > nodeFiles = new Dictionary< string, string >();
					GetPackageFiles( node, nodeFiles );

					if ( null != nodeFiles && nodeFiles.Count > 0 )
					{
						string dialogTitle = "TorvoLio Combine";
						string yesAllCancel = string.Empty;

						foreach ( KeyValuePair< string, string > current in nodeFiles )
						{
							string filePath = current.Value;

							if ( !File.Exists( filePath ) )
							{
								string dialogText = String.Format( "The following file cannot be found on the file system. Would you like to proceed with the rename operation?{0}{0}{1}", Environment.NewLine,
									filePath );

								yesAllCancel = this.YesAllCancelMessageBox( dialogTitle, dialogText, true );

								// "Yes to All" stops the check for missing files, "Cancel" stops
								// the rename, and any other answer goes on to the next file.
								if ( String.Compare( yesAllCancel, "Yes to All", true ) == 0 )
								{
									break;
								}
								else if ( String.Compare( yesAllCancel, "Cancel", true ) == 0 )
								{
									return false;
								}
							}
						}
					}
				}


				step = "5";

				// Source Control.
				bool sccItemsRenamed = false;
				List< string > newFilesInSCC = new List< string >();

				// Source control work runs only for an existing node and only when a provider is
				// initialized and a project is open; otherwise the rename touches the file system
				// alone and sccItemsRenamed stays false.
				if ( !nodeIsNew && SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen)
				{

					bool sccRefreshed = true; // in the case of caching, will always get updated status.

					step = "6";

					// Refreshing source control status of the folder.
					if ( sccRefreshed )
					{
						Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						MainForm.Instance.UpdateMainStatusPanel ( false, "Refreshing source control status of the folder" );

						// Folder to remove from collection. Need it to remove parent folder as well as all node children.
						string [] oldFolderInParentCollection = { pathFrom }; // need it in an array because of the method used.

						// Subfolders to remove from collection. Constructed by going over all nodes.
						System.Collections.Specialized.StringCollection oldFolderAsParentInNodesCollection = new StringCollection();
						oldFolderAsParentInNodesCollection.Add( pathFrom );
						GetPackageFolders( node, ref oldFolderAsParentInNodesCollection );

						// First prepare the list in order not to make enumerator collection change exception.
						List< string > removeItemList = new List< string >();

						foreach ( KeyValuePair<string, ControlledFile> current in SourceControlHandler.ControlledFiles )
						{
							string itemName = current.Value.LocalFileName;

							if ( IsSubFile( itemName, pathFrom ) && !removeItemList.Contains(current.Key) )
							{
								removeItemList.Add( current.Key );
							}
						}

						// Go thro the removeItemList and remove control files.
						foreach ( string current in removeItemList )
						{
							SourceControlHandler.ControlledFiles.Remove( current );
						}


						// Update source control status, and reuse existing project connection if there is one.
						// Disable caching for this, so that it retrieves item collection, and store parent folders in the collection.
						if ( !SourceControlHandler.PopulateSCCFileInformation( ref oldFolderInParentCollection, pathFrom, oldFolderAsParentInNodesCollection, false, MainForm.Instance.Handle ) )
						{
							Cursor.Current = System.Windows.Forms.Cursors.Default;

							MessageBox.Show (
								String.Format( "Failed to retrieve item source control state. Verify source control settings.{0}{1}", Environment.NewLine, SourceControlHandler.LastError ),
								"TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error ); 
							return false;
						}
					}

					Cursor.Current = Cursors.Default;

					step = "7";

					// See if there are any source controlled items below this folder.
					if ( SourceControlHandler.ControlledFiles != null && SourceControlHandler.ControlledFiles.Count > 0 ) 
					{
						bool itemsFoundBelowTheFolder = false;
						StringBuilder checkedOutItems = new StringBuilder( String.Empty );
						List< string > foundItemsBelowTheFolder = new List< string >();

						foreach ( KeyValuePair<string, ControlledFile> current in SourceControlHandler.ControlledFiles )
						{
							string key = current.Key;
							ControlledFile fileInfo = current.Value;

							// Length check avoids a false hit where the folder was considered parent of a package with the same name.
							if ( fileInfo.IsControlled && fileInfo.LocalFileName.Length > pathFrom.Length && IsSubFile( fileInfo.LocalFileName, pathFrom ) )
							{
								itemsFoundBelowTheFolder = true;
								if ( !foundItemsBelowTheFolder.Contains( fileInfo.LocalFileName.ToUpper() ) )
									foundItemsBelowTheFolder.Add( fileInfo.LocalFileName.ToUpper() );

								// Providers that need a check-out before delete require every
								// controlled item below the folder to be checked out by this user.
								// Other providers instead list the checked-out items and ask the
								// user what to do.
								if (SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete) 
								{
									if ( fileInfo.IsCheckedOutByMe || !fileInfo.IsControlled )
									{
										// Can continue with rename;
									}
									else
									{
										// Checked in file found.
										// No renaming until this gets checked out!
										MessageBox.Show ( this, "This item cannot be renamed because it, or an item below it, is not checked out. Please check out the item, and it's children, before renaming it.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Information );

										return false;
									}
								}
								else
								{
									if ( fileInfo.IsCheckedOutByMe || fileInfo.IsCheckedOutByOther )
									{
										string statusString = string.Empty;
										if ( fileInfo.StatusStrings.Count > 0 )
											statusString = String.Format( "{0}: ", fileInfo.StatusStrings[0] );
										// The text is used as a format string, so braces in a file
										// name or status can make AppendFormat throw.
										checkedOutItems.AppendFormat( String.Format( "{0}{1}{2}", statusString, fileInfo.LocalFileName, Environment.NewLine ) );
									}
								}
							} // End of checked status analysis.
						} // End of controlled file analysis.


						step = "8";

						if ( checkedOutItems.ToString().Length > 0 )
						{
							DialogResult dr = MessageBox.Show ( this,
								String.Format( "Folder {0} contains one or more source controlled items that are checked out. If you continue with the change, these items will no longer appear under source control.{1}{1}Would you like to rename the folder in the local file system only? This is not recommended.", node.ObjectBase.Name, Environment.NewLine ),
								"Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );

							if ( DialogResult.No == dr )
							{
								// Leave the code.
								return false;
							}
						}

						step = "9";

						// Rename items in source control in this folder.
						if ( itemsFoundBelowTheFolder && checkedOutItems.ToString().Length == 0 )
						{
							MainForm.Instance.UpdateMainStatusPanel ( false, "Ready" );

							SourceControlRenameFolderForm renameForm = new SourceControlRenameFolderForm( packableFolder, pathFrom );

							if ( DialogResult.Cancel == renameForm.ShowDialog( this ) )
							{
								return false;
							}

							if ( renameForm.radioButton1.Checked ) // User wants to rename items in sourc econtrol.
							{
								Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

								string databaseString = SourceControlHandler.DatabaseName;
								string scriptLocalFileStringToRemove = string.Empty;

								MainForm.Instance.UpdateMainStatusPanel ( false, "Connecting to source control project" );
								
								// The folder has already been renamed in the file system.
								string newFolderNameOnly = Path.GetFileNameWithoutExtension( pathTo );

								string packageFileNameString = string.Empty;

								// When the package file is opened, all of the items should be open in sourc econtrol!! Therefore it is
								// all right to assume this!!
								scriptLocalFileStringToRemove = SourceControlHandler.ProjectName; 

								foreach ( KeyValuePair< string, ControlledFile > current in SourceControlHandler.ControlledFiles )
								{
									string key = current.Key;

									if ( foundItemsBelowTheFolder.Contains( key.ToUpper() ) )
									{

										ControlledFile fileInfo = current.Value;

										// Rename this object in source control to match the package name.
										if ( fileInfo.IsControlled && !fileInfo.IsDeleted && !fileInfo.IsFolder && !fileInfo.IsCheckedOutByOther )
										{
											// See if provider requires an item be checked out in order to rename: for example, Visual Source Safe.
											if ( ( !SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete && !fileInfo.IsCheckedOutByMe ) ||
												( SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete && fileInfo.IsCheckedOutByMe ) )
											{
												step = "10 " + fileInfo.LocalFileName;


												string sorceFile = fileInfo.LocalFileName;

												// 4/11/2007 made changes here - parent folder in full path was also changed beginning with this project edit.
												int begIndex = sorceFile.ToUpper().IndexOf( pathFrom.ToUpper() );
												int count = pathFrom.Length; 

												// The old folder path is swapped for the new one at
												// its first case-insensitive match. For example,
												// with pathFrom "C:\P\Old" and pathTo "C:\P\New",
												// "C:\P\Old\a.sql" becomes "C:\P\New\a.sql".
												string destinationFile = sorceFile.Substring( 0, begIndex )  + pathTo + sorceFile.Substring( begIndex + count );

												MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Renaming {0}", Path.GetFileName( sorceFile ) ) );

												// Only the first item reaches SccRenameManaged; once
												// one item is marked renamed, the rest are only
												// recorded in newFilesInSCC so they can be added and
												// removed after the folder copy.
												if ( !sccItemsRenamed )
												{
													if ( !SourceControlHandler.SccRenameManaged( sorceFile, destinationFile, true, MainForm.Instance.Handle ) )
													{
														int lastErrorNumber = SourceControlHandler.LastErrorNumber;

														// These error numbers are treated as a rename the
														// provider accepted or had already recorded, so the
														// item is kept as renamed; any other error stops the
														// whole folder rename before the file system is
														// touched.
														if ( lastErrorNumber != -3 && lastErrorNumber != -15 && lastErrorNumber != -14 && lastErrorNumber != -16 )
														{
															Cursor.Current = System.Windows.Forms.Cursors.Default;
			
															MessageBox.Show( this, String.Format("Source control failed to rename file. Folder {3} cannot be renamed.{0}Error: {1}.{0}{0}{2}", Environment.NewLine, SourceControlHandler.LastError, sorceFile, node.ObjectBase.Name ),
																"Cannot Rename Folder", MessageBoxButtons.OK, MessageBoxIcon.Error );
															return false;
														}
														else
														{ // Replace flag set to true!! 

															// Set to true.
															sccItemsRenamed = true;

															// 1/15/2007 - exlude updare later - after we are sure to rename the folder itself!
															if ( !newFilesInSCC.Contains( destinationFile.ToUpper() ) )
																newFilesInSCC.Add( destinationFile.ToUpper() );
														}
													}
												}
												else
												{
													// Just recorded item name.
													if ( !newFilesInSCC.Contains( destinationFile.ToUpper() ) )
														newFilesInSCC.Add( destinationFile.ToUpper() );
												}

											} // If statemetn to check for IsCheckedOut
										} // if statement to check for file status.

									} // foreach statement.

								} // If statement to check if IsControlled

							} // If user wants to rename in source control.

							// The dialog is disposed only on this path; it is not disposed after
							// the returns above it.
							renameForm.Dispose();

						} // Rename source controlled items.
					} // there is at least one item in source control.
				} // if statement to test if provider is selected.

				step = "11";

				// Clean Read Only Files.
				if ( !nodeIsNew )
				{
					// Read-only flags are cleared before the copy and delete so that files under
					// source control can be moved and removed.
					Dictionary< string, string > nodeFiles = new Dictionary< string, string >();
					GetPackageFiles( node, nodeFiles );

					if ( null != nodeFiles && nodeFiles.Count > 0 )
					{
						foreach ( KeyValuePair< string, string > current in nodeFiles )
						{
							step = "12 " + current.Value;
							// Make changes to the file system.
							if ( File.Exists ( current.Value ) )
							{
								// Set read only flag to false.
								FileAttributes fAttributes = File.GetAttributes( current.Value );
								bool isReadOnly = ( FileAttributes.ReadOnly == ( fAttributes & FileAttributes.ReadOnly ) );
								if ( isReadOnly )
									File.SetAttributes( current.Value, FileAttributes.Normal );
							}
						}
					}
				}

				bool sccFolderAddHasFailed = false;
				step = "13";

				// See if we need to get some fiels that do not exist from source control.
				if ( sccItemsRenamed && newFilesInSCC.Count > 0 )
				{
					for ( int i=0; i < newFilesInSCC.Count; i++ )
					{
						// Maps each recorded new name back to its old path by replacing the new
						// folder with the old one. Both sides are upper-cased, so pathNewTest is
						// always upper case.
						string pathNewTest = newFilesInSCC[i].ToUpper().Replace( pathTo.ToUpper(), pathFrom.ToUpper() );

						// After one get fails, no further missing files are fetched, but the loop
						// still runs to the end.
						if ( !sccFolderAddHasFailed && !(File.Exists( pathNewTest )) )
						{
							// File is currently being renamed in source control.
							bool skipGet = false;

							if ( SourceControlHandler.ControlledFiles.ContainsKey( pathNewTest.ToUpper() ) )
							{
								// Skips the get for an item this user has checked out when the
								// handler undoes such check-outs while getting missing items.
								if (  SourceControlHandler.ControlledFiles[pathNewTest.ToUpper()].IsCheckedOutByMe &&
									SourceControlHandler.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally )
								{
									skipGet = true;
								}
							}

							// Get the file from source control only if we do not skip this step.
							if ( !skipGet )  
							{
								System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
								MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Getting missing item {0} from source control", pathNewTest ) );

								step = "14 " + pathNewTest ;

								// File(s) which must be gotten from SCC!
								if ( !SourceControlHandler.SccGetSingleFile( pathNewTest, MainForm.Instance.Handle ) )
								{
									MessageBox.Show (
										String.Format( "Failed to get missing item from source control. Verify source control settings.{0}{1}{0}{0}{2}", Environment.NewLine,
										SourceControlHandler.LastError, pathNewTest ),
										"TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning  );

									sccFolderAddHasFailed = true;
									
								}

								Cursor.Current = Cursors.Default;
							}

							// See if we have it filly retrieved: set READ ONLY to NORMAL for this file.
							if ( File.Exists( pathNewTest ) )
								File.SetAttributes( pathNewTest, FileAttributes.Normal );

						} // Missing file check - if file is missing..
						
					} // For statement for all file names in new collection.

				} // if statement test if we have to process SCC missing files work.
				
				// Continue with the rest of work.
				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				// Create New folder.
				if ( Directory.Exists( pathFrom ) )
				{
					step = "15 Dir copy";

					// The new folder is made by copying the old one, and the old one is deleted
					// only after the copy. A return value of 0 means the copy worked; any other
					// value ends the rename with no change to source control.
					uint returnVal = SFCCIManaged.DirectoryCopy( pathFrom, pathTo, true );

					if ( 0 == returnVal )
					{
						newFolderWasCreated = true;




						// 12/21/2006 - added to remove folders that are not supposed to be in the new collection.
						List< string > folderNameListToRemove = SourceControlHandler.ProviderFolderNameToExcludeDuringFolderRename;

						if ( null != folderNameListToRemove && folderNameListToRemove.Count > 0 )
						{
							try
							{
								foreach ( string folderNameToRemove in folderNameListToRemove )
								{
									step = "16 " + folderNameToRemove;
									string lastError = "yes"; 
									Dictionary< string, string > remDir = new Dictionary< string, string >();

									// Errors while removing the excluded folders from the copy are
									// logged and then ignored, so the rename still goes on.
									DeleteFolderMasked( pathTo, false, ref lastError, remDir, null, folderNameToRemove );
								}
							}
							catch( Exception ex )
							{
								// Do not do anythign here!!
								Lawg.Error(log, ex );
							}
						}




						// 1/19/2005 - post re-arranged file system rename actions.
						if ( sccItemsRenamed && newFilesInSCC.Count > 0 )
						{
							// See if we can rename the files in source control to the new name.
							bool tempFileSpecBool = false; // not needed here.

							for ( int i=0; i < newFilesInSCC.Count; i++ )
							{
								MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Renaming {0}", Path.GetFileName( newFilesInSCC[i] ) ) );
								step = "17 " + newFilesInSCC[i];

								// Add new - do not check if it is already added.
								if ( !SourceControlHandler.SccAddManaged( new string[] { newFilesInSCC[i] }, "folder rename", false, false, false, ref tempFileSpecBool, MainForm.Instance.Handle ) )
								{
									break; // Leave for loop.
								}
								else // Add successfull, we can remove the old.
								{
									// Remove it from old.
									string pathOld = newFilesInSCC[i].ToUpper().Replace( pathTo.ToUpper(), pathFrom.ToUpper() );
									step = "18 " + pathOld;

									if ( 0 != pathOld.Length )
									{
										if ( !SourceControlHandler.SccRemoveManaged( new string[] { pathOld }, MainForm.Instance.Handle ) )
										{
											break; // Leave for loop.
										}
									}
								}
							} // For statement.
						}





						
						// Delete old one.
						try
						{
							step = "19";
							String lastError = String.Empty;
							Dictionary< string, string > remDir = new Dictionary< string, string >();
							DeleteFolder( pathFrom, false, ref lastError, remDir, null );
						}
						catch( Exception ex )
						{
							Cursor.Current = System.Windows.Forms.Cursors.Default;

							Lawg.StdExceptionProcessing(	String.Format( "New folder was created in the file system. There was an error while deleting the old folder '{0}'.", 
								pathFrom ), this, log, ex);
						}

						// This is set even when deleting the old folder threw, because that
						// exception is caught and reported just above. The outer error message
						// therefore does not say the old folder is still there.
						oldFolderWasDeleted = true;
					}
					else
					{
						Cursor.Current = System.Windows.Forms.Cursors.Default;
						
						MessageBox.Show ( "Failed to create new folder on the file system.",
							"Error Renaming Folder",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error );

						return false;
					}
				}
				else
				{
					// Project modification, 4/29/2007. Create directory if new node, or if it does not exist.
					// It is necessary when the node was created, and then not saved.
					// Then the folder must be created on the file system here.
					if ( !Directory.Exists( pathTo ) && !nodeIsNew )
					{
						Directory.CreateDirectory( pathTo );
					}
				}

				step = "20";

				// Continue working on system rename  - update flat list.
				UIManager.Instance.Update();

				// Continue structure save, if this is not a new node.
				if ( !nodeIsNew )
				{
					// 5/25/07 - get the list, and update package file structure.
					Dictionary< string, string > nodeFiles = new Dictionary< string, string >();
					Dictionary< string, string > existingFileNameInSCCNotification = new Dictionary< string, string >();
					GetPackageFiles( node, nodeFiles );

					if ( null != nodeFiles && nodeFiles.Count > 0 )
					{
						foreach ( KeyValuePair< string, string > current in nodeFiles )
						{
							// Make notification about changed structure!!
							string fnNew = current.Value.Replace( pathFrom, pathTo );
							if ( fnNew.Length > 0 && !existingFileNameInSCCNotification.ContainsKey( fnNew.ToUpper() ) )
								existingFileNameInSCCNotification.Add( fnNew.ToUpper(), fnNew );
						}

						if ( SourceControlHandler.ProjectOpen && existingFileNameInSCCNotification.Count > 0 )
						{
							MainForm.Instance.UpdateMainStatusPanel ( false, "Updating source control status of new package items" );
							SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles( existingFileNameInSCCNotification, false, this.Handle );

							// Added 6/15/2007 - Handle source control icons as well.
							GetMenuIconStatusForSCCItem();
							UpdateStatusIconForOpenPackageScripts();

							MainForm.Instance.UpdateSourceControlTools(); // Update once more - just in case.
							UpdateTools(); // Added 7/22/2007  to reflect generate META DATA scripts status in the main Master Context Menu.
						}
					}
				}

				// Update source control status of the renamed items.
				if ( !nodeIsNew && SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen)
				{
					Dictionary< string, string > nodeFiles = new Dictionary< string, string >();

					step = "21";

					// Get all overall files.
					GetPackageFiles( node, nodeFiles );

					// Prepare new lists to update source control.
					Dictionary< string, string > allFilesUpdateInSCCNotification = new Dictionary< string, string >();
					Dictionary< string, string > newFilesInSCCNotification = new Dictionary< string, string >();

					// Post rename crearing 10/07/2006.
					if ( null != nodeFiles && nodeFiles.Count > 0 )
					{
						foreach ( KeyValuePair< string, string > current in nodeFiles )
						{
							string fn = current.Value.Replace( pathFrom, pathTo );

							if ( File.Exists( fn ) )
							{

								// Craete ChkInNewItem list.
								if ( !SourceControlHandler.ControlledFiles.ContainsKey( fn.ToUpper() ) && !newFilesInSCCNotification.ContainsKey( fn.ToUpper() ) )
									newFilesInSCCNotification.Add( fn.ToUpper(), fn );

								if ( !allFilesUpdateInSCCNotification.ContainsKey( fn.ToUpper() ) )
									allFilesUpdateInSCCNotification.Add( fn.ToUpper(), fn );
							}
						}

						step = "22";

						// This is the same as Creating new stored procedure.
						if ( newFilesInSCCNotification.Count > 0 )
							SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles( newFilesInSCCNotification, false, this.Handle );


						// This is teh same as opening stored procedure.
						if ( null != allFilesUpdateInSCCNotification && allFilesUpdateInSCCNotification.Count > 0 )
						{
							foreach ( KeyValuePair< string, string > current in allFilesUpdateInSCCNotification )
							{
								step = "23 " + current.Value;

								ValidateReadOnlyStatusOfLockedFile( current.Value );
							}
						}


					}
				}

				// Return true - rename went alright.
				return true;

			}
			catch( Exception ex )
			{
				// step shows how far the rename got before the exception, so the log can tell
				// which file or stage failed.
				log.Error(String.Format( "Folder delete produced runtime error during step {0}", step ), ex );

				string extraMessageString = String.Empty;
				if ( !nodeIsNew && newFolderWasCreated )
				{
					extraMessageString = String.Format( "\nNew folder was created in the file system." );

					if ( !oldFolderWasDeleted )
						extraMessageString = String.Format( "{0}\nOld folder was not deleted from the file system.", extraMessageString );
				}

				string errorType = ex is UnauthorizedAccessException ? "unauthorized access " : "";

				string shortMessage = String.Format( "There was an {0}error while renaming the folder '{1}' to '{2}'.{3}", errorType, pathFrom, pathTo, extraMessageString );

				Lawg.StdExceptionProcessing( shortMessage, this, log, ex );
			
				// If Item was already created, return true.
				return nodeIsNew ? false : newFolderWasCreated;
			}
			finally
			{
				// Change final status.
				MainForm.Instance.UpdateMainStatusPanel ( false, "Ready" );
				Cursor.Current = Cursors.Default;
			}
		}





		/// <summary>
		/// Gets all package SQL Objects from source control.
		/// </summary>
		public void SCCGetAllUnwrappedPackageItems()
		{
			// A wrapped package has no loose scripts on disk, so there is nothing to get.
			if ( null == Package || Package.Wrapped )
				return;

			try 
			{
				Hashtable flatCollection = new Hashtable();

				// This is done here to ensure that there is no problem with parent state.
				if ( !CreateFlatCollectionOfNodes( null, flatCollection, true ) )
					return;

				bool forceWorkingFolderRefresh = true;
				bool notifyUserOfEveryItem = true;


				foreach(string objectKey in flatCollection.Keys)
				{
					// This cast throws InvalidCastException if the flat collection holds anything
					// other than a PackableSqlScript; the catch below then reports it.
					PackableSqlScript s = (PackableSqlScript)flatCollection[ objectKey ];

					if ( null == s || s.FullPath.Length == 0 )
						continue;

					if ( notifyUserOfEveryItem )
						MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Getting {0} from source control", s.Name ) );

					// The folder is created first so the get has a local folder to write into.
					if ( !Directory.Exists( Path.GetDirectoryName( s.FullPath ) ) )
						Directory.CreateDirectory( Path.GetDirectoryName( s.FullPath ) );

					if ( forceWorkingFolderRefresh &&
						!SourceControlHandler.SccGetSingleFile( s.FullPath, MainForm.Instance.Handle ) )
					{
						MessageBox.Show ( this, String.Format( "Failed to get item from source control. Error: {0}{1}{1}{2}", SourceControlHandler.LastError, Environment.NewLine,
							s.FullPath ), "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning ); 

						// The first failed get stops the run, so the items after it are not
						// fetched.
						return;
					}
				}
			}
			catch ( Exception ex )
			{
				Lawg.StdExceptionProcessing( "Error occurred while getting package items from source control.", this, log, ex ); 
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel ( false, "Ready" );
			}

			return;
		}





		/// <summary>
		/// Gets all package SQL Objects from source control.
		/// 
		/// This implementation forces an update of source control status before
		/// getting any of the items.
		/// </summary>
		public void SCCGetAllUnwrappedPackageItems2( bool getOnlyItemsMissingLocally )
		{
			if ( null == Package || Package.Wrapped )
				return;

			try 
			{
				Hashtable flatCollection = new Hashtable();

				// This is done here to ensure that there is no problem with parent state.
				if ( !CreateFlatCollectionOfNodes( null, flatCollection, true ) )
					return;

				if ( flatCollection == null || flatCollection.Count == 0 )
					return;

				MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Updating source control status for package items" ) );

				// Retrieve all source control information first.
				Dictionary<string, string> fileNamesForSCCRefresh = new Dictionary<string, string>();
				foreach(string objectKey in flatCollection.Keys)
				{
					PackableSqlScript s = (PackableSqlScript)flatCollection[ objectKey ];

					if ( null == s || s.FullPath.Length == 0 )
						continue;

					// When getOnlyItemsMissingLocally is set, only files missing on disk are
					// refreshed. Keys are upper case because ControlledFiles is looked up by the
					// upper-cased path.
					if ( getOnlyItemsMissingLocally == false || ( getOnlyItemsMissingLocally == true ) && !File.Exists( s.FullPath ) )
					{
						if ( !fileNamesForSCCRefresh.ContainsKey( s.FullPath.ToUpper() ) )
							fileNamesForSCCRefresh.Add( s.FullPath.ToUpper(), s.FullPath );
					}
				}

				if ( fileNamesForSCCRefresh.Count > 0 && !SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles( fileNamesForSCCRefresh, false, this.Handle ) )
				{
					MessageBox.Show ( this, String.Format( "Failed to retrieve source control status for package items.{1}Error: {0}", SourceControlHandler.LastError, Environment.NewLine), 
						"TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning ); 

					return;
				}

				// Make a list of all objects that need to be gotten from the source control.
				List< string > objectsToGetFromSCC = new List<string>();

				foreach(string objectKey in flatCollection.Keys)
				{
					PackableSqlScript s = (PackableSqlScript)flatCollection[ objectKey ];

					if ( null == s || s.FullPath.Length == 0 )
						continue;

					MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Processing {0}", s.Name ) );

					if ( !Directory.Exists( Path.GetDirectoryName( s.FullPath ) ) )
						Directory.CreateDirectory( Path.GetDirectoryName( s.FullPath ) );


					ControlledFile cFile = null;
					if ( SourceControlHandler.ControlledFiles.ContainsKey( s.FullPath.ToUpper() ) )
						cFile = SourceControlHandler.ControlledFiles[ s.FullPath.ToUpper() ];

					// Items checked out by this user are left out so that local edits are not
					// overwritten.
					if (
						( null != cFile ) &&
						( cFile.IsControlled ) &&
						( !cFile.IsCheckedOutByMe ) &&
						( !objectsToGetFromSCC.Contains( s.FullPath ) ) &&
						( !getOnlyItemsMissingLocally || !File.Exists( s.FullPath ) )
						)
					{
						objectsToGetFromSCC.Add( s.FullPath );
					}
				}

				// Get the files from SCC.
				if ( objectsToGetFromSCC.Count > 0 )
				{
					MainForm.Instance.UpdateMainStatusPanel ( false, String.Format( "Getting package items from source control" ) );

					bool removedDueToConflict = false; // planned out but not used

					// Retrieve writable copy, and overwrite local files.
					if ( !SourceControlHandler.SccGetManaged(
						objectsToGetFromSCC, 
						(int)GetLatestAction.None,
						ref removedDueToConflict,
						MainForm.Instance.Handle ) )
					{
						MessageBox.Show ( this, String.Format( "Failed to get items from source control.{1}Error: {0}", SourceControlHandler.LastError, Environment.NewLine), 
							"TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning ); 
					}
				}
				
			}
			catch ( Exception ex )
			{
				Lawg.StdExceptionProcessing( "Error occurred while getting package items from source control.", this, log, ex ); 
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel ( false, "Ready" );
			}

			return;
		}





		/// <summary>
		/// Access to ultraTree control.
		/// </summary>
		public SelectedNodesCollection GetSelectedPackageNodes()
		{
			return ultraTree.SelectedNodes;
		}





		/// <summary>
		/// Access to all nodes of the ultraTree control.
		/// </summary>
		/// <returns></returns>
		public TreeNodesCollection GetAllPackageNodes()
		{
			return ultraTree.Nodes;
		}





		/// <summary>
		/// It always re-opens package source control information.
		/// </summary>
		public void OpenPackageSCC( string fullPath, bool reuseExistingSCCBinding )
		{
			try
			{
				this.ultraTree.BeginUpdate();

				// Returns before any status update when no provider is selected. EndUpdate in
				// finally still pairs with the BeginUpdate above.
				if ( !SourceControlHandler.ProviderSelected )
					return;

				// Will update source control status here.
				this.RefreshSCCStatusOfCurrentPackage( SourceControlRefreshType.Package );


				// An open project is kept when reuse is asked for; the status refresh above has
				// already run.
				if ( reuseExistingSCCBinding && SourceControlHandler.ProjectOpen )
					return;

				MainForm.Instance.UpdateMainStatusPanel ( false, "Retrieving package binding information" );
				// Otherwise reset project and any other SCC proide information.
				string databaseString = string.Empty;
				string projectFileString = string.Empty;
				string projectFolderString = string.Empty;
				string projectNameString = string.Empty;

				string localPathWhenOpened = string.Empty;
				string auxProjString = string.Empty; // place to store aux project location, and such things.

				// The old binding is cleared before reading the file, so an early return leaves
				// the package without a database name or project.
				SourceControlHandler.DatabaseName = string.Empty;
				SourceControlHandler.ResetProjectName();


				if ( !this.ReadPackageSCCFile( fullPath, ref databaseString, ref projectFileString, ref projectFolderString, ref projectNameString) )
					return;

				// If file information is blank, return.
				if ( 0 == databaseString.Length || 0 == projectFileString.Length )
					return;

				// Save working folder from package file.
				projectFolderString = Path.GetDirectoryName( PackageFile );
				
				string outAuxPath = databaseString;

				bool projectOpen;
				// The loop repeats only while the user answers Yes after a failure. Success,
				// disconnected mode or a cancel breaks out; answering No returns without the
				// warning below.
				while ( true )
				{
					MainForm.Instance.UpdateMainStatusPanel ( false, "Opening source control project" );
					projectOpen = SourceControlHandler.SccOpenProjectManaged( projectFileString, projectFolderString, ref outAuxPath, auxProjString, 
						true, false, MainForm.Instance.Handle, string.Empty );

					// See why did this happen.
					if ( projectOpen )
					{
						break;
					}

					// Disconnected mode - no further attempts.
					if ( SourceControlHandler.DisconnectedMode )
					{
						break;
					}

					// Check fi user cancelled.
					if ( !SourceControlHandler.SccOperationCancelledByUser )
					{
						// User did not cancel - display warning before we try again.
						DialogResult dr = MessageBox.Show ( this,
							String.Format( "The source control project specified in the binding file for this package cannot be opened.{2}Error: {1}{2}Would you like to attempt to open the source control project again?{2}{2}{0}", PackageFile, SourceControlHandler.LastError, Environment.NewLine ),
							"TorvoLio Combine",
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question );
						
						// Try again or exit
						if ( dr == DialogResult.Yes )
							continue;
						else
							return; // The user does not want to try again.
					}
					else // User cancelled.
					{
						break;
					}
				} // while - re-apply.


				if ( !projectOpen )
				{
					MainForm.Instance.UpdateMainStatusPanel ( false, "Cannot Open Source Control Project" );

					string messageBoxString;
					
					
					if ( SourceControlHandler.SccOperationCancelledByUser )
					{
						messageBoxString = String.Format( "The package is opened without source control information.{1}{1}{0}", PackageFile, Environment.NewLine );
					}
					else if ( SourceControlHandler.DisconnectedMode )
					{
						messageBoxString = String.Format( "The package is opened without source control information.{2}Error: {1}{2}{2}{0}", PackageFile, SourceControlHandler.LastError, Environment.NewLine );
					}
					else
					{
						messageBoxString = String.Format( "The source control project specified in the binding file for this package cannot be opened.{2}Error: {1}{2}{2}{0}", PackageFile, SourceControlHandler.LastError, Environment.NewLine );
					}

					// Inform the user that they can continue this way.
					MessageBox.Show ( this,
						messageBoxString,
						"TorvoLio Combine",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning );

					return;
				}

				// The database name is stored only after the project opens, so a failed open
				// leaves it empty.
				SourceControlHandler.DatabaseName = databaseString;

				// Update source control status of the new package.
				RefreshSCCStatusOfCurrentPackage( SourceControlRefreshType.Package );
			}
			catch( Exception ex )
			{
				Lawg.StdExceptionProcessing(
					string.Format (	"There was an unknown error opening the package '{0}' and checking its Source Control status.", fullPath),
					this, log, ex );
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel ( false, "Ready" );
				this.ultraTree.EndUpdate();
			} 
		}


	}
}
