/*
 * Sets up the main window's docked tool controls and saves and restores the dock and toolbar
 * layouts between sessions. Each layout file starts with a binary-formatted Int32 version header,
 * followed by the layout manager's own binary data. On load, the header is read through a binder
 * that accepts only Int32, and the stored layout is applied only when the header equals the
 * current version constant. The save methods write the header and then the layout in that same
 * order. When no dock file exists, default pane sizes come from ratio entries in the app settings;
 * after an existing dock file is read, EnforceDockPaneLimits keeps pane sizes between 5% and 50%
 * of the client area.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Configuration;

using Lawg = PeltaVik.Diagnostics.Lawg;
using MathEx = PeltaVik.MathEx;

using PeltaVik;
using PeltaVik.Configuration;
using PeltaVik.UI;

using PeltaVik.Combine.Documents;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;


using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.UI;

using PeltaVik.Packages;
using PeltaVik.Packages.UI;

using PeltaVik.ExecutionPlan.UI;
using PeltaVik.Scheduling;

using PeltaVik.ServiceProcess;
using PeltaVik.ServiceProcess.UI;
using PeltaVik.Snippets;
using PeltaVik.Snippets.UI;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;


#endregion // Using Directives

namespace PeltaVik.Combine
{
	#region MainForm

	public partial class MainForm : BaseForm
	{
		#region Private Types

		/// <summary>
		/// Restricts deserialization of settings file headers to a version number.
		/// </summary>
		private sealed class Int32OnlySerializationBinder : SerializationBinder
		{
			/// <summary>
			/// The assembly name is ignored and only the type name is checked, so the header read
			/// passes only when the stream names System.Int32.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Int32).FullName)
				{
					return typeof(Int32);
				}

				// This exception is not one of the specific types the load methods catch, so it
				// reaches their general catch and is logged.
				throw new SerializationException("Unexpected type in settings file.");
			}
		}

		#endregion // Private Types

        #region Protected Methods

        /// <summary>
        /// Enforces existing dock pane limits
        /// </summary>
        protected void EnforceDockPaneLimits()
        {
            // A minimized window reports a zero client size, which would make both bounds zero and
            // shrink every pane. The method therefore returns early in that case, and also before
            // the dock manager or the window handle exists.
            if (this.ultraDockManager1 == null || !this.IsHandleCreated || FormWindowState.Minimized == this.WindowState)
            {
                return;
            }

            try
            {
                // BeginUpdate is paired with EndUpdate in the finally block. Any exception is
                // swallowed by the empty catch, which can leave some panes resized and others not,
                // but updates still resume.
                this.ultraDockManager1.BeginUpdate();

                // Example: a client area of 1200x800 gives widths bounded to 60..600 and heights
                // bounded to 40..400. A left area 700 wide becomes 600, and one 40 wide becomes
                // 60.
                var leftOrRightMax = (int)(this.ClientSize.Width * 0.50);
                var leftOrRightMin = (int)(this.ClientSize.Width * 0.05);
                var topOrBottomMax = (int)(this.ClientSize.Height * 0.50);
                var topOrBottomMin = (int)(this.ClientSize.Height * 0.05);

                foreach (DockAreaPane pane in this.ultraDockManager1.DockAreas)
                {
                    // Areas with an Unknown docked location are skipped, so they never fall into
                    // the top/bottom branch below.
                    if (pane.DockedLocation == DockedLocation.Unknown)
                    {
                        continue;
                    }

                    // Left and right areas are bounded by width only. The size is assigned only
                    // when the bounded width differs, so areas already in range are not touched.
                    if (DockedLocation.DockedLeft == pane.DockedLocation || DockedLocation.DockedRight == pane.DockedLocation)
                    {
                        // Cap widths of left and right pane areas
                        var width = MathEx.Range(pane.Size.Width, leftOrRightMin, leftOrRightMax);
                        var size = new Size(width, pane.Size.Height);

                        if (size.Width != pane.Size.Width)
                        {
                            pane.Size = size;
                        }

                        // Cap widths of left and right panes in the flyouts
                        foreach (DockableControlPane dockablePane in pane.Panes)
                        {
                            // Each contained pane's flyout size is bounded separately from the
                            // area size, because the two are stored independently.
                            width = MathEx.Range(dockablePane.FlyoutSize.Width, leftOrRightMin, leftOrRightMax);
                            size = new Size(width, dockablePane.FlyoutSize.Height);

                            if (size.Width != dockablePane.FlyoutSize.Width)
                            {
                                dockablePane.FlyoutSize = size;
                            }
                        }
                    }
                    else
                    {
                        // Cap heights of top and bottom pane areas
                        var height = MathEx.Range(pane.Size.Height, topOrBottomMin, topOrBottomMax);
                        // Every remaining location (top or bottom) is bounded by height only,
                        // keeping the current width.
                        var size = new Size(pane.Size.Width, height);

                        if (size.Height != pane.Size.Height)
                        {
                            pane.Size = size;
                        }

                        // Cap heights of top and bottom panes in the flyouts
                        foreach (DockableControlPane dockablePane in pane.Panes)
                        {
                            // Flyout heights get the same 5%..50% bounds as the area height.
                            height = MathEx.Range(dockablePane.FlyoutSize.Height, topOrBottomMin, topOrBottomMax);
                            size = new Size(dockablePane.FlyoutSize.Width, height);

                            if (size.Height != dockablePane.FlyoutSize.Height)
                            {
                                dockablePane.FlyoutSize = size;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.ultraDockManager1.EndUpdate();
            }
        }

		/// <summary>
		/// Creates each tool control, docks it to fill its host panel, and adds it to that panel.
		/// Controls with help topics get a help keyword, and the controls that raise events the
		/// form handles get their handlers attached here. The panels must already exist when this
		/// runs.
		/// </summary>
		protected void InitializeUserControls()
		{

			#region Snippet Manager

			this.snippetManager = new SnippetManagerControl();
			this.snippetManager.Dock = DockStyle.Fill;
			this.snippetManager.Name = "snippetManager";

			this.snippetsManagerPanel.Controls.Add(this.snippetManager);

			// Help keywords are relative topic paths; the navigator is set to Topic so F1 opens
			// that specific page.
			this.helpProvider.SetShowHelp(this.snippetManager, true);
			this.helpProvider.SetHelpNavigator(this.snippetManager, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.snippetManager, @"HTML\CodeSnippets.HowToUseCodeSnippetsandTemplates.htm");

			#endregion // Snippet Manager

			#region Container Manager

			this.ContainerManager = new ContainerManagerControl();
			this.ContainerManager.Dock = DockStyle.Fill;
			this.ContainerManager.Name = "containerManager";

			this.containerManagerPanel.Controls.Add(this.ContainerManager);

			this.helpProvider.SetShowHelp(this.ContainerManager, true);
			this.helpProvider.SetHelpNavigator(this.ContainerManager, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.ContainerManager, @"HTML\ContainerManager.Introduction.htm");

			#endregion // Container Manager

			#region Object Browser

			this.ObjectBrowser = new ObjectBrowserControl();
			this.ObjectBrowser.Dock = DockStyle.Fill;
			this.ObjectBrowser.Name = "objectBrowser";

			this.objectBrowserPanel.Controls.Add(this.ObjectBrowser);

			this.helpProvider.SetShowHelp(this.ObjectBrowser, true);
			this.helpProvider.SetHelpNavigator(this.ObjectBrowser, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.ObjectBrowser, @"HTML\ObjectBrowser.ViewingTheObjectBrowser.htm");

			#endregion // Object Browser

			#region Execution Status

			this.ExecutionStatus = new ExecutionStatusControl();
			this.ExecutionStatus.Dock = DockStyle.Fill;
			this.ExecutionStatus.Name = "executionStatus";

			this.executionStatusPanel.Controls.Add(this.ExecutionStatus);

			#endregion // Execution Status

			#region Output

			this.outputControl = new OutputControl();
			this.outputControl.Dock = DockStyle.Fill;
			this.outputControl.Name = "outputControl";

			// Besides the added Package Execution category, General is passed to SetCategory with
			// true.
			this.outputControl.Categories.Add("Package Execution");
			this.outputControl.SetCategory("General", true);

			this.outputPanel.Controls.Add(this.outputControl);

			#endregion // Output

			#region Package Explorer

			this.PackageExplorer = new PackageExplorerControl();
			this.PackageExplorer.Dock = DockStyle.Fill;
			this.PackageExplorer.Name = "packageExplorer";

			this.packageExplorerPanel.Controls.Add(this.PackageExplorer);

			this.helpProvider.SetShowHelp(this.PackageExplorer, true);
			this.helpProvider.SetHelpNavigator(this.PackageExplorer, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.PackageExplorer, @"HTML\PackageExplorer.CodePackages.htm");

			// The form listens to ChangeCheckingItems from the package explorer through this
			// handler.
			this.PackageExplorer.ChangeCheckingItems += this.PackageExplorer_ChangeCheckingItems;

			#endregion // Package Explorer

			#region Property Window

			// The property window is constructed with false, unlike the other controls, which take
			// no arguments.
			this.propertyWindow = new PropertyWindowControl(false);
			this.propertyWindow.Dock = DockStyle.Fill;
			this.propertyWindow.Name = "propertyWindow";

			this.propertyWindowPanel.Controls.Add(this.propertyWindow);

			#endregion // Property Window

			#region Results

			this.resultControl = new ResultControl();
			this.resultControl.Dock = DockStyle.Fill;
			this.resultControl.Name = "resultControl";

			this.resultPanel.Controls.Add(this.resultControl);

			this.helpProvider.SetShowHelp(this.resultControl, true);
			this.helpProvider.SetHelpNavigator(this.resultControl, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.resultControl, @"HTML\ResultsWindow.ViewingResultsAsGrid.htm");

			#endregion // Results

			#region FindResults1

			this.findResults1Control = new FindResultsControl();
			this.findResults1Control.Dock = DockStyle.Fill;
			this.findResults1Control.Name = "findResults1Control";
			// The selection handler is attached before the control is added, so no selection event
			// is missed once the control is hosted.
			this.findResults1Control.FindItemSelectionChanged += this.findResults1Control_FindItemSelectionChanged;
            this.findResults1Panel.Controls.Add(this.findResults1Control);

			#endregion // FindResults1

			#region Container Tree

			this.containerTree = new DropDownContainerTreeEx();
			this.containerTree.Name = "containerTree";
			// The container tree starts hidden and serves as the popup's content. It is also added
			// to the form's own Controls, so it has a parent even when the popup is closed.
			this.containerTree.Visible = false;

			this.containerTreePopup.PopupControl = this.containerTree;

			this.containerTree.SelectedContainerChanged += this.containerTree_SelectedContainerChanged;
			this.containerTree.SelectionCancelled += this.containerTree_SelectionCancelled;

			this.Controls.Add(this.containerTree);

			#endregion // Container Tree
		}

		/// <summary>
		/// Restores the dock layout from DockSettings.dat, or, when that file is absent, sizes each
		/// docked area from the configured ratios. Updates are suspended for the whole load and
		/// resumed in finally. A missing, locked or short file ends silently through the
		/// IOException and InvalidCastException catches, and other errors are logged.
		/// </summary>
		protected void LoadDockSettings()
		{
			// Unlike EnforceDockPaneLimits, only the manager is checked here, so the default
			// ratios can be computed before the window handle exists.
			if (this.ultraDockManager1 == null)
			{
				return;
			}

			var filename = Path.Combine(SettingsDirectory.SettingsPath, "DockSettings.dat");
			FileStream stream = null;

			try
			{
				this.ultraDockManager1.BeginUpdate();

				if (File.Exists(filename))
				{
					// The file is opened read-only with FileShare.Read, so other readers are not
					// blocked.
					stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);

					var binFormatter = new BinaryFormatter();
					binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					binFormatter.Binder = new Int32OnlySerializationBinder();

					// Deserialize reads only the header object, which leaves the stream positioned
					// at the layout bytes written by SaveDockSettings.
					var version = (Int32)binFormatter.Deserialize(stream);
					// Any header other than DockVersion skips the stored layout, but the existing
					// layout is still clamped below.
					if (version == DockVersion)
					{
						this.ultraDockManager1.LoadFromBinary(stream);
					}

					// This runs for a matching header and for a mismatched one, because a loaded
					// layout may come from a window of a different size.
					this.EnforceDockPaneLimits();
				}
				else
				{
					Int32 result;

					#region Horizontal Resize Ratios

					// A missing or non-numeric setting makes TryParse return 0. Any value outside
					// 6..49, including that 0, falls back to 30. Example: a ratio of 20 on a
					// 1000-pixel-wide client gives a width of 200; a missing setting gives 300.
					int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Left.DefaultRatio"), out result);
					if (result <= 5 || result >= 50)
					{
						result = 30;
					}

					var width1 = (Int32)(this.ClientSize.Width * (result / 100.0));

					int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Right.DefaultRatio"), out result);
					if (result <= 5 || result >= 50)
					{
						result = 30;
					}

					var width2 = (Int32)(this.ClientSize.Width * (result / 100.0));

					#endregion // Horizontal Resize Ratios

					#region Vertical Resize Ratios

					int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Top.DefaultRatio"), out result);
					if (result <= 5 || result >= 50)
					{
						result = 30;
					}

					// Top and bottom ratios are applied to the client height in the same way, with
					// the same 6..49 range and default of 30.
					var height3 = (Int32)(this.ClientSize.Height * (result / 100.0));

					int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Bottom.DefaultRatio"), out result);
					if (result <= 5 || result >= 50)
					{
						result = 30;
					}

					var height4 = (Int32)(this.ClientSize.Height * (result / 100.0));

					#endregion // Vertical Resize Ratios

					#region Apply Resize Ratios

					foreach (DockAreaPane pane in this.ultraDockManager1.DockAreas)
					{
						// Size.Empty stays for any location other than the four docked sides, and
						// the positive-size check below then skips that area.
						var size = Size.Empty;

						if (DockedLocation.DockedLeft == pane.DockedLocation)
						{
							size = new Size(width1, pane.Size.Height);
						}
						else if (DockedLocation.DockedRight == pane.DockedLocation)
						{
							size = new Size(width2, pane.Size.Height);
						}
						else if (DockedLocation.DockedTop == pane.DockedLocation)
						{
							size = new Size(pane.Size.Width, height3);
						}
						else if (DockedLocation.DockedBottom == pane.DockedLocation)
						{
							size = new Size(pane.Size.Width, height4);
						}

						if (size.Width > 0 && size.Height > 0)
						{
							pane.Size = size;

							foreach (DockableControlPane dockablePane in pane.Panes)
							{
								// Each contained pane's flyout gets the full area size, so its
								// flyout opens at the same default extent as the docked area.
								dockablePane.FlyoutSize = size;
							}
						}
					}

					#endregion // Apply Resize Ratios
				}
			}
			catch (IOException)
			{
			}
			catch (InvalidCastException)
			{
			}
			catch (Exception ex)
			{
				// Everything not caught above is logged, including a SerializationException from
				// the binder.
				Lawg.Error(log, ex);
			}
			finally
			{
				// EndUpdate runs even when the load failed, so the dock manager is never left
				// suspended.
				this.ultraDockManager1.EndUpdate(true);

				if ( stream != null )
					stream.Close();
			}
		}

		/// <summary>
		/// Restores the toolbar layout from ToolbarSettings.dat when the header matches
		/// ToolbarVersion, then refills the active environment combo. Updates are suspended
		/// throughout and resumed in finally. IO and cast failures are ignored, and other errors
		/// are logged.
		/// </summary>
		protected void LoadToolbarSettings()
		{
			var filename = Path.Combine(SettingsDirectory.SettingsPath, "ToolbarSettings.dat");
			FileStream stream = null;

			try
			{
				this.toolbarsManager.BeginUpdate();

				if (File.Exists(filename))
				{
					stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);

					var binFormatter = new BinaryFormatter();
					binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					binFormatter.Binder = new Int32OnlySerializationBinder();

					var version = (Int32)binFormatter.Deserialize(stream);
					// On a header mismatch the stored layout is skipped and the toolbars keep
					// their designed state.
					if (version == ToolbarVersion)
					{
						this.toolbarsManager.LoadFromBinary(stream);
					}
				}

				// This runs whether or not a file was loaded, because SaveToolbarSettings empties
				// this combo's items before writing the layout.
				this.PopulateActiveEnvironmentCombo();
			}
			catch (IOException)
			{
			}
			catch (InvalidCastException)
			{
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
			}
			finally
			{
				this.toolbarsManager.EndUpdate(true);

				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Returns the first MDI child whose packable script document has a full path equal to
		/// fileName, ignoring case, or null. Children of other form types become null through the
		/// as cast, and the null-conditional access rejects them.
		/// </summary>
		protected SqlScriptChildForm GetPackageFormFromFileName(string fileName)
		{
			return this.MdiChildren.Select(form => form as SqlScriptChildForm).FirstOrDefault(cf =>
					{
						var document = cf?.Document as PackableSqlScriptOpenDocument;
						return document != null && document.Script != null && string.Compare(document.Script.FullPath, fileName, StringComparison.OrdinalIgnoreCase) == 0;
					});
		}

		/// <summary>
		/// Matches any SqlScriptChildForm whose document is a FileOpenDocument with the same full
		/// path, ignoring case. Returns the first match in MdiChildren order, or null when there is
		/// none.
		/// </summary>
		protected Form GetMDIChildFromFileName(string fileName)
		{
			foreach (var form in this.MdiChildren)
			{
				var childForm = form as SqlScriptChildForm;
				var document = childForm?.Document as FileOpenDocument;
				if (document != null && string.Compare(document.FullPath, fileName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return form;
				}
			}

			return null;
		}

		/// <summary>
		/// Writes the DockVersion header and then the dock layout to DockSettings.dat. This order
		/// is the one LoadDockSettings reads back.
		/// </summary>
		protected void SaveDockSettings()
		{
			var filename = Path.Combine(SettingsDirectory.SettingsPath, "DockSettings.dat");
			FileStream stream = null;

			try
			{
				// FileShare.None keeps other processes from opening the file while it is being
				// written.
				stream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);

				var binFormatter = new BinaryFormatter();
				binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

				binFormatter.Serialize(stream, DockVersion);

				// The layout must follow the header in the stream. Swapping these two calls would
				// make the header read during load fail.
				this.ultraDockManager1.SaveAsBinary(stream);
			}
			catch (IOException)
			{
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
			}
			finally
			{
				if ( stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Returns false only when there are modified documents and the user cancels the
		/// save-changes dialog. With nothing modified, no dialog is shown and the result is true.
		/// </summary>
		protected Boolean SaveDocuments()
		{
			if (DocumentManager.Instance.GetModifiedCount() > 0)
			{
				var form = new SaveChangesForm(false);
				var result = form.ShowDialog(this);
				if ( DialogResult.Cancel == result )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Same as the overload above, but excludeForm is left out of both the modified count and
		/// the dialog.
		/// </summary>
		protected Boolean SaveDocuments(Form excludeForm)
		{
			if (DocumentManager.Instance.GetModifiedCount(excludeForm) > 0)
			{
				var form = new SaveChangesForm(false, excludeForm);
				var result = form.ShowDialog(this);
				if (DialogResult.Cancel == result)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Empties transient toolbar state, then writes the ToolbarVersion header and the toolbar
		/// layout to ToolbarSettings.dat. Clearing first means the saved layout holds no
		/// environment items, find text, container or database entries, file captions or undo/redo
		/// captions.
		/// </summary>
		protected void SaveToolbarSettings()
		{
			// Each combo is looked up by key and cleared only when it exists as a ComboBoxTool;
			// the as cast skips missing or differently typed tools.
			var containerActiveEnvironmentCombo = this.toolbarsManager.Tools["containerActiveEnvironmentCombo"] as ComboBoxTool;
			if (containerActiveEnvironmentCombo != null)
			{
				containerActiveEnvironmentCombo.SelectedItem = null;
				containerActiveEnvironmentCombo.ValueList.ValueListItems.Clear();
			}

			var editFindReplaceFindCombo = this.toolbarsManager.Tools["editFindAndReplaceFindCombo"] as ComboBoxTool;
			if (editFindReplaceFindCombo != null)
			{
				editFindReplaceFindCombo.SelectedItem = null;
				editFindReplaceFindCombo.Tag = null;
				editFindReplaceFindCombo.Text = string.Empty;
				editFindReplaceFindCombo.Value = null;
				editFindReplaceFindCombo.ValueList.ValueListItems.Clear();
			}

			#region Find Toolbar Container Root Context Collection

			var queryContainersCombo = this.toolbarsManager.Tools["queryContainersCombo"] as ComboBoxTool;
			if (queryContainersCombo != null)
			{
				queryContainersCombo.SelectedItem = null;
				queryContainersCombo.Tag = null;
				queryContainersCombo.Text = string.Empty;
				queryContainersCombo.Value = null;
				queryContainersCombo.ValueList.ValueListItems.Clear();
			}

			var queryDatabasesCombo = this.toolbarsManager.Tools["queryDatabasesCombo"] as ComboBoxTool;
			if (queryDatabasesCombo != null)
			{
				queryDatabasesCombo.SelectedItem = null;
				queryDatabasesCombo.Tag = null;
				queryDatabasesCombo.Text = string.Empty;
				queryDatabasesCombo.Value = null;
				queryDatabasesCombo.ValueList.ValueListItems.Clear();
			}

			#endregion // Find Toolbar Container Root Context Collection

			var filename = Path.Combine(SettingsDirectory.SettingsPath, "ToolbarSettings.dat");
			FileStream stream = null;

			try
			{
				// reset the recent file captions
				this.toolbarsManager.Tools["fileRecentFile1"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentFile2"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentFile3"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentFile4"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentFile5"].SharedProps.ResetCaption();

				// package recent file captions
				this.toolbarsManager.Tools["fileRecentPackage1"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentPackage2"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentPackage3"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentPackage4"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["fileRecentPackage5"].SharedProps.ResetCaption();

				// reset the undo/redo levels
				this.toolbarsManager.Tools["editUndoLevel1"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editUndoLevel2"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editUndoLevel3"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editUndoLevel4"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editUndoLevel5"].SharedProps.ResetCaption();

				// reset the undo/redo levels
				this.toolbarsManager.Tools["editRedoLevel1"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editRedoLevel2"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editRedoLevel3"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editRedoLevel4"].SharedProps.ResetCaption();
				this.toolbarsManager.Tools["editRedoLevel5"].SharedProps.ResetCaption();

				// The actual-execution-plan toggle is unchecked before saving, so the stored
				// layout always has it off.
				if (this.toolbarsManager.Tools["packageIncludeActualExecutionPlan"] is StateButtonTool includeExecutionPlanTool)
				{
					includeExecutionPlanTool.Checked = false;
				}

				stream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);

				var binFormatter = new BinaryFormatter();
				binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

				// The header must be written before the layout, matching the read order in
				// LoadToolbarSettings.
				binFormatter.Serialize(stream, ToolbarVersion);

				this.toolbarsManager.SaveAsBinary(stream, true);
			}
			catch (IOException)
			{
			}
			catch (Exception ex)
			{
				Lawg.Error(log, ex);
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Shows and enables exactly one of the wrap and unwrap tools, chosen by the package's
		/// Wrapped flag. It hides both when the explorer says not to show them or there is no
		/// package.
		/// </summary>
		protected void UpdatePackageWrapUnwrapTools(string wrapKey, string unwrapKey)
		{
			var isPackagePanelVisible = this.PackageExplorer.ShouldShowWrapUnwrapTools;
			var enableWrap = false;
			var enableUnwrap = false;

			if (isPackagePanelVisible && this.PackageExplorer.Package != null)
			{
				// Example: for an unwrapped package, enableWrap is true and enableUnwrap is false.
				// For a wrapped package the values swap.
				var enableWrapUnwrap = !this.PackageExplorer.Package.Wrapped;

				enableWrap = enableWrapUnwrap;
				enableUnwrap = !enableWrapUnwrap;
			}

			#region Update Toolbars

			var toolManager = ToolManager.Instance;

			// Each tool's enabled and visible states are set to the same value, so a hidden tool
			// is also disabled.
			toolManager.SetToolEnabled(wrapKey, enableWrap);
			toolManager.SetToolVisible(wrapKey, enableWrap);

			toolManager.SetToolEnabled(unwrapKey, enableUnwrap);
			toolManager.SetToolVisible(unwrapKey, enableUnwrap);

			#endregion // Update Toolbars
		}

		#endregion // Protected Methods
	}

	#endregion // MainForm
}
