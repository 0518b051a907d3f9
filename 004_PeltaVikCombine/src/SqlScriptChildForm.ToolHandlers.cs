using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine.Documents;
using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using PeltaVik.Harvest.Engine;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine
{
	public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
	{
		#region Query Handlers

		/// <summary>
		/// Handles the QueryChangeConnection Tool.
		/// </summary>
		[UltraToolHandler("queryChangeConnection")]
		public void OnQueryChangeConnection(ToolClickEventArgs e)
		{
			ShowConnectDialog();
		}

		/// <summary>
		/// Handles the QueryConnect Tool.
		/// </summary>
		[UltraToolHandler("queryConnect")]
		public void OnQueryConnect(ToolClickEventArgs e)
		{
			ShowConnectDialog();
		}

		/// <summary>
		/// Handles the QueryDisconnect Tool.
		/// </summary>
		[UltraToolHandler("queryDisconnect")]
		public void OnQueryDisconnect(ToolClickEventArgs e)
		{
			// The disconnect happens first, so the title, icon, progress, panels and tools below
			// all reflect the disconnected state.
			InternalDisconnect(true);
			UpdateTitle(true);
			UpdateIcon(true);
			UpdateExecuteProgress(true);
			UpdateConnectionInfoPanels(true);
			UpdateQueryTools(true);
		}

		/// <summary>
		/// Handles the QueryDisplayEstimatedExecutionPlan Tool.
		/// </summary>
		[UltraToolHandler("queryDisplayEstimatedExecutionPlan")]
		public void OnQueryDisplayEstimatedExecutionPlan(ToolClickEventArgs e)
		{
			useExecuteOptions = false;
			ExecuteScript(DatabaseExecutionOptions.ExecutionPlan);
		}

		/// <summary>
		/// Handles the QueryExecute Tool.
		/// </summary>
		[UltraToolHandler("queryExecute")]
		public void OnQueryExecute(ToolClickEventArgs e)
		{
			// The command runs only when this window has focus, so a shortcut aimed at another
			// window does not run this script.
			if (ContainsFocus == false)
			{
				return;
			}

			// Is this query sourced from a connectable container?  If not, defer to Connect.
			if ((databaseExecutioner == null) && (SelectedContainer == null))
			{
				OnQueryConnect(null);
				return;
			}

			var options = DatabaseExecutionOptions.Execute;
			if (includeActualExecutionPlan)
			{
				options |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;
			}

			// useExecuteOptions is cleared so this run does not repeat on the stored schedule.
			useExecuteOptions = false;
			ExecuteScript(options);
		}

		[UltraToolHandler("queryExecutePopup")]
		public void OnQueryExecutePopup(ToolClickEventArgs e)
		{
			OnQueryExecute(e);
		}

		/// <summary>
		/// Handles the QueryIncludeActualExecutionPlan Tool.
		/// </summary>
		[UltraToolHandler("queryIncludeActualExecutionPlan")]
		public void OnQueryIncludeActualExecutionPlan(ToolClickEventArgs e)
		{
			var tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				// The flag is only read when a run starts, so changing it does not affect a run
				// already scheduled.
				includeActualExecutionPlan = tool.Checked;
			}
		}

		/// <summary>
		/// Handles the QueryParse Tool.
		/// </summary>
		[UltraToolHandler("queryParse")]
		public void OnQueryParse(ToolClickEventArgs e)
		{
			useExecuteOptions = false;
			ExecuteScript(DatabaseExecutionOptions.ParseOnly);
		}

		/// <summary>
		/// Handles the RefreshConnection Tool.
		/// </summary>
		[UltraToolHandler("queryRefreshConnection")]
		public void OnQueryRefreshConnection(ToolClickEventArgs e)
		{
			var databaseInfo = GetDatabaseInfo();
			Connect(databaseInfo, false);
		}

		/// <summary>
		/// Handles the QueryScheduledExecuteCustom Tool.
		/// </summary>
		[UltraToolHandler("queryScheduledExecuteCustom")]
		public void OnQueryScheduledExecuteCustom(ToolClickEventArgs e)
		{
			// The dialog starts from the last options. Nothing changes unless it returns OK.
			var form = new ExecuteOptionsDialog { ExecuteOptions = executeOptions };
			var result = form.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				var options = DatabaseExecutionOptions.Execute;
				if (includeActualExecutionPlan)
				{
					options |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;
				}

				// Repeat mode and the new options are committed only after OK, before the delayed
				// run is started.
				useExecuteOptions = true;
				executeOptions = form.ExecuteOptions;
				StartDelayExecuteScript(options, executeOptions.GetStartDateTime());
			}
		}

		/// <summary>
		/// Handles the QueryScheduledExecuteRepeat1second Tool.
		/// </summary>
		[UltraToolHandler("queryScheduledExecuteRepeat1second")]
		public void OnQueryScheduledExecuteRepeat1second(ToolClickEventArgs e)
		{
			var options = DatabaseExecutionOptions.Execute;
			if (includeActualExecutionPlan)
			{
				options |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;
			}

			// The preset replaces any custom options stored earlier, so a later custom dialog
			// starts from a 1-second repeat.
			useExecuteOptions = true;
			executeOptions = new ExecuteOptions(1, RepeatFrequencyOption.Seconds);
			StartDelayExecuteScript(options, executeOptions.GetStartDateTime());
		}

		/// <summary>
		/// Handles the QueryScheduledExecuteRepeat5seconds Tool.
		/// </summary>
		[UltraToolHandler("queryScheduledExecuteRepeat5seconds")]
		public void OnQueryScheduledExecuteRepeat5seconds(ToolClickEventArgs e)
		{
			var options = DatabaseExecutionOptions.Execute;
			if (includeActualExecutionPlan)
			{
				options |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;
			}

			useExecuteOptions = true;
			executeOptions = new ExecuteOptions(5, RepeatFrequencyOption.Seconds);
			StartDelayExecuteScript(options, executeOptions.GetStartDateTime());
		}

		/// <summary>
		/// Handles the QueryScheduledExecuteRepeat10seconds Tool.
		/// </summary>
		[UltraToolHandler("queryScheduledExecuteRepeat10seconds")]
		public void OnQueryScheduledExecuteRepeat10seconds(ToolClickEventArgs e)
		{
			var options = DatabaseExecutionOptions.Execute;
			if (includeActualExecutionPlan)
			{
				options |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;
			}

			useExecuteOptions = true;
			executeOptions = new ExecuteOptions(10, RepeatFrequencyOption.Seconds);
			StartDelayExecuteScript(options, executeOptions.GetStartDateTime());
		}

		/// <summary>
		/// Handles the QueryScheduledExecuteRepeat30seconds Tool.
		/// </summary>
		[UltraToolHandler("queryScheduledExecuteRepeat30seconds")]
		public void OnQueryScheduledExecuteRepeat30seconds(ToolClickEventArgs e)
		{
			var options = DatabaseExecutionOptions.Execute;
			if (includeActualExecutionPlan)
			{
				options |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;
			}

			useExecuteOptions = true;
			executeOptions = new ExecuteOptions(30, RepeatFrequencyOption.Seconds);
			StartDelayExecuteScript(options, executeOptions.GetStartDateTime());
		}


		#endregion

		#region Window Handlers
		/// <summary>
		/// Handles the WindowFourWaySplit Tool.
		/// </summary>
		[UltraToolHandler("windowFourWaySplit")]
		public void OnWindowFourWaySplit(ToolClickEventArgs e)
		{
			if ((editor.SyntaxEditor.HasHorizontalSplit) &&
			    (editor.SyntaxEditor.HasVerticalSplit))
			{
				// Setting a position of 0 removes that split, so the toggle clears both splits
				// when both exist.
				editor.SyntaxEditor.HorizontalSplitPosition = 0;
				editor.SyntaxEditor.VerticalSplitPosition = 0;
			}
			else
			{
				if (editor.SyntaxEditor.HasHorizontalSplit == false)
				{
					// A missing split is added at half the client height. For a 400-high editor,
					// that is 200.
					editor.SyntaxEditor.HorizontalSplitPosition = editor.SyntaxEditor.ClientRectangle.Height / 2;
				}

				// A vertical split is added only when word wrap is off. With wrapping on, only the
				// horizontal split appears.
				if ((editor.SyntaxEditor.HasVerticalSplit == false) &&
				    (editor.SyntaxEditor.WordWrap == WordWrapType.None))
				{
					editor.SyntaxEditor.VerticalSplitPosition = editor.SyntaxEditor.ClientRectangle.Width / 2;
				}
			}

			UpdateWindowTools(true);
		}

		/// <summary>
		/// Handles the WindowHorizontalSplit Tool.
		/// </summary>
		[UltraToolHandler("windowHorizontalSplit")]
		public void OnWindowHorizontalSplit(ToolClickEventArgs e)
		{
			if (editor.SyntaxEditor.HasHorizontalSplit)
			{
				editor.SyntaxEditor.HorizontalSplitPosition = 0;
			}
			else
			{
				editor.SyntaxEditor.HorizontalSplitPosition = editor.SyntaxEditor.ClientRectangle.Height / 2;
			}

			UpdateWindowTools(true);
		}

		/// <summary>
		/// Handles the WindowVerticalSplit Tool.
		/// </summary>
		[UltraToolHandler("windowVerticalSplit")]
		public void OnWindowVerticalSplit(ToolClickEventArgs e)
		{
			if (editor.SyntaxEditor.HasVerticalSplit)
			{
				editor.SyntaxEditor.VerticalSplitPosition = 0;
			}
			else
			{
				// With word wrap on, no vertical split is created, and the tool state is only
				// refreshed.
				if (editor.SyntaxEditor.WordWrap == WordWrapType.None)
				{
					editor.SyntaxEditor.VerticalSplitPosition = editor.SyntaxEditor.ClientRectangle.Width / 2;
				}
			}

			UpdateWindowTools(true);
		}
		#endregion

		#region HTML Help

		/// <summary>
		/// Gets the token at the current caret location.
		/// </summary>
		/// <returns>The current token.</returns>
		public HelpToken GetCurrentToken()
		{
			// This is the default for every early return: the TSQL language with an empty token.
			var result = new HelpToken("TSQL", string.Empty);

			var token = editor.SyntaxEditor.Document.Tokens.GetTokenAtOffset(editor.SyntaxEditor.Caret.Offset) as DynamicToken;
			if (token == null)
			{
				return result;
			}

			result.Language = token.Language.Key;

			string tokenText;
			var isLexicalPattern = false;
			// A selection takes priority and bypasses the legal-token filter below. With no
			// selection, the token's lexical pattern is used.
			if (editor.syntaxEditor.SelectedView.SelectedText.Length == 0)
			{
				if (token.LexicalPattern == null)
				{
					return result;
				}

				tokenText = token.LexicalPattern.Pattern;
				isLexicalPattern = true;
			}
			else
			{
				tokenText = editor.syntaxEditor.SelectedView.SelectedText;
			}

			if (isLexicalPattern)
			{
				// The legal-token set is filled once, on first use. The setting is a
				// comma-separated list that defaults to KeywordToken when it is missing or empty.
				if (htLegalToken.Count == 0)
				{
					var arrayLegalTokens = "KeywordToken";
					if ((ConfigurationManager.AppSettings.Get("Help.LegalTokens") != null) &&
					    (ConfigurationManager.AppSettings["Help.LegalTokens"].Length > 0))
					{
						arrayLegalTokens = ConfigurationManager.AppSettings["Help.LegalTokens"];
					}

					foreach (var legalToken in arrayLegalTokens.Split(','))
					{
						// Keys are upper-cased here and at lookup, so matching ignores case.
						htLegalToken.Add(legalToken.ToUpper(), null);
					}
				}

				// Help is only offered for token kinds in the legal set. Other tokens return the
				// empty default.
				if (htLegalToken.ContainsKey(token.Key.ToUpper()) == false)
				{
					return result;
				}
			}

			result.Token = tokenText;

			return result;
		}
		#endregion

		/// <summary>
		/// Checks DockPane dimensions, constraining them to within 80%/10% of the main window's.
		/// </summary>
		protected void EnforceDockPaneLimits()
		{
			// With no handle, or while minimized, ClientSize does not reflect the real window, and
			// the derived limits would squeeze every pane.
			if ((ultraDockManager1 == null) ||
				(IsHandleCreated == false) ||
			    (FormWindowState.Minimized == WindowState))
			{
				return;
			}

			// Constrain these dock panes to within 10 to 80 percent of the main window size...
			try
			{
				// BeginUpdate batches the resizes. EndUpdate in the finally block keeps the calls
				// balanced even when a resize throws.
				ultraDockManager1.BeginUpdate();

				// The limits are 10% and 80% of the client size. For a 1000x600 client, side areas
				// are kept between 100 and 800 wide, and top and bottom areas between 60 and 480
				// high.
				var totalWidth = (int)(ClientSize.Width * .8);
				var minWidth = (int)(ClientSize.Width * .1);
				var totalHeight = (int)(ClientSize.Height * .8);
				var minHeight = (int)(ClientSize.Height * .1);
				foreach (var area in ultraDockManager1.DockAreas)
				{
					// Areas with no docked location are floating, so they are left at their own
					// size.
					if (DockedLocation.None == area.DockedLocation)
					{
						continue;
					}

					if ((DockedLocation.DockedLeft == area.DockedLocation) ||
					    (DockedLocation.DockedRight == area.DockedLocation))
					{
						var adjustedWidth = MathEx.Range(area.Size.Width, minWidth, totalWidth);
						var size = new Size(adjustedWidth, area.Size.Height);
						// Size is assigned only when the clamp changed it, so layouts already in
						// range are not touched.
						if (size.Width != area.Size.Width)
						{
							area.Size = size;
						}

						// Process flyout size as well...
						foreach (DockableControlPane flyoutPane in area.Panes)
						{
							// The flyout width of each pane gets the same range as its area, so an
							// unpinned pane cannot slide out past the limits.
							adjustedWidth = MathEx.Range(flyoutPane.FlyoutSize.Width, minWidth, totalWidth);
							size = new Size(adjustedWidth, flyoutPane.FlyoutSize.Height);
							if (size.Width != flyoutPane.FlyoutSize.Width)
							{
								flyoutPane.FlyoutSize = size;
							}
						}
					}
					else
					{
						// Use heights for remaining areas...
						var adjustedHeight = MathEx.Range(area.Size.Height, minHeight, totalHeight);
						var size = new Size(area.Size.Width, adjustedHeight);
						if (size.Height != area.Size.Height)
						{
							area.Size = size;
						}

						// Process flyout size as well...
						foreach (DockableControlPane flyoutPane in area.Panes)
						{
							adjustedHeight = MathEx.Range(flyoutPane.FlyoutSize.Height, minHeight, totalHeight);
							size = new Size(flyoutPane.FlyoutSize.Width, adjustedHeight);
							if (size.Height != flyoutPane.FlyoutSize.Height)
							{
								flyoutPane.FlyoutSize = size;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// not important...
			}
			finally
			{
				ultraDockManager1.EndUpdate();
			}
		}

		/// <summary>
		/// Creates and initializes user controls used on this form.
		/// </summary>
		protected void InitializeUserControls()
		{
			// Output control...
			outputControl = new OutputControl { Dock = DockStyle.Fill, Name = "outputControl" };
			outputControl.Categories.Add("Script Execution");
			outputControl.Categories.Add("Debug");
			// The categories must be added before one of them can be selected as current.
			outputControl.SetCategory("Script Execution", true);
			outputPanel.Controls.Add(outputControl);

			// Results control...
			resultControl = new ResultControl { CanContainPackageResults = false, Dock = DockStyle.Fill, Name = "resultControl" };
			// Results raise NavigateToLine so the editor can jump to the reported line.
			resultControl.NavigateToLine += resultControl_NavigateToLine;
			resultPanel.Controls.Add(resultControl);
			helpProvider.SetShowHelp(resultControl, true);
			helpProvider.SetHelpNavigator(resultControl, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(resultControl, @"HTML\ResultsWindow.ViewingResultsAsGrid.htm");
		}

        /// <summary>
        /// Loads the saved locations of controls.
        /// </summary>
        protected void LoadDockSettings()
        {
			// If an UltraDockManager doesn't exist, just return...
			if (ultraDockManager1 == null)
			{
				return;
			}

			var path = System.IO.Path.Combine(SettingsDirectory.SettingsPath, "DockSettingsSqlScript.dat");
			FileStream fileStream = null;
			try
			{
                // If we have saved dock locations, restore the settings...
				ultraDockManager1.BeginUpdate();

                if (File.Exists(path))
                {
	                fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

	                var reader = new BinaryReader(fileStream);
	                // SaveDockSettings writes an Int32 header of DockVersion before the layout, so
	                // only that format is restored. Any other value skips the layout, but the pane limits
	                // below are still applied.
	                var version = reader.ReadInt32();
	                if (version == DockVersion)
	                {
		                // The BinaryReader has already consumed the 4-byte header, so the dock
		                // manager reads the layout from the position just after it.
		                ultraDockManager1.LoadFromBinary(fileStream);
	                }

					// Ensure dock pane sizes are reasonable...
					EnforceDockPaneLimits();
                }
                else
                {
					// If this form doesn't have saved locations, dock the form initially:
					// Dock all controls using ratio settings defined in app.config, or reasonable defaults...
	                int leftDockAreaWidth;
	                // The value is a percentage. If the setting is missing or not a number,
	                // TryParse leaves 0, and anything up to 5 or from 50 falls back to 30.
	                int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Left.DefaultRatio"), out leftDockAreaWidth);
					if ((leftDockAreaWidth <= 5) || (leftDockAreaWidth >= 50))
					{
						leftDockAreaWidth = 30;
					}

					// The percentage becomes pixels. For example, 30 on a 1200-wide client gives
					// 360.
					leftDockAreaWidth = (int)(ClientSize.Width * (leftDockAreaWidth / 100D));

	                int rightDockAreaWidth;
	                int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Right.DefaultRatio"), out rightDockAreaWidth);
					if ((rightDockAreaWidth <= 5) || (rightDockAreaWidth >= 50))
					{
						rightDockAreaWidth = 30;
					}

					rightDockAreaWidth = (int)(ClientSize.Width * (rightDockAreaWidth / 100D));

	                int topDockAreaHeight;
	                int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Top.DefaultRatio"), out topDockAreaHeight);
					if ((topDockAreaHeight <= 5) || (topDockAreaHeight >= 50))
					{
						topDockAreaHeight = 30;
					}

					// Top and bottom ratios are taken from the client height, not the width.
					topDockAreaHeight = (int)(ClientSize.Height * (topDockAreaHeight / 100D));

	                int bottomDockAreaHeight;
	                int.TryParse(ConfigurationManager.AppSettings.Get("DockArea.Bottom.DefaultRatio"), out bottomDockAreaHeight);
					if ((bottomDockAreaHeight <= 5) || (bottomDockAreaHeight >= 50))
					{
						bottomDockAreaHeight = 30;
					}

					bottomDockAreaHeight = (int)(ClientSize.Height * (bottomDockAreaHeight / 100D));

					foreach (var area in ultraDockManager1.DockAreas)
					{
						// Size.Empty stays for areas that are not docked on a side, and the check
						// below skips them.
						var size = Size.Empty;
						if (DockedLocation.DockedLeft == area.DockedLocation)
						{
							size = new Size(leftDockAreaWidth, area.Size.Height);
						}
						else if (DockedLocation.DockedRight == area.DockedLocation)
						{
							size = new Size(rightDockAreaWidth, area.Size.Height);
						}
						else if (DockedLocation.DockedTop == area.DockedLocation)
						{
							size = new Size(area.Size.Width, topDockAreaHeight);
						}
						else if (DockedLocation.DockedBottom == area.DockedLocation)
						{
							size = new Size(area.Size.Width, bottomDockAreaHeight);
						}

						// A zero dimension, from an undocked area or a tiny client size, leaves
						// the area and its flyouts unchanged.
						if ((size.Width > 0) &&
						    (size.Height > 0))
						{
							area.Size = size;
							foreach (DockableControlPane flyoutPane in area.Panes)
							{
								// Flyouts get the same size as their area, so an unpinned pane
								// opens at the docked size.
								flyoutPane.FlyoutSize = size;
							}
						}
					}
                }
			}
			catch (InvalidCastException)
			{
				// Not a binary format we can use...don't go any further...
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				// Pending dock changes are always applied and EndUpdate is always called, even
				// when loading failed or the file was unreadable.
				UpdateDockManager();
				ultraDockManager1.EndUpdate(true);
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
        }

        /// <summary>
        /// Saves the locations of controls.
        /// </summary>
        protected void SaveDockSettings()
        {
            var path = System.IO.Path.Combine(SettingsDirectory.SettingsPath, "DockSettingsSqlScript.dat");
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);

				// Store the format version in case of future changes...
				var writer = new BinaryWriter(fileStream);
				// This header is read back first by LoadDockSettings, which loads the layout only
				// when it equals DockVersion. The Flush pushes the header into the stream so its bytes come
				// before the layout that SaveAsBinary writes.
				writer.Write(DockVersion);
				writer.Flush();

                // The layout goes to the same stream, directly after the 4-byte header.
                ultraDockManager1.SaveAsBinary(fileStream);
            }
            catch (System.IO.IOException)
            {
                // No High Priority issues exists and no need to disturb our loyal users...
            }
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
        }

		/// <summary>
		/// Handles updating Edit/Advanced tools and widgets...
		/// </summary>
		/// <param name="asynchronous">if set to <c>true</c>, call asynchronously.</param>
		protected void UpdateEditAdvancedTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			// Callers on other threads, or callers asking for a deferred update, are marshalled
			// onto the UI thread. The re-entry passes false, so it runs the update directly.
			if (asynchronous || InvokeRequired)
			{
				var method = new UpdateEditAdvancedToolsDelegate(UpdateEditAdvancedTools);
				BeginInvoke(method, false);
				return;
			}

			// Now that we support multiple MDI levels, don't process updates if we're not the current MDI child on THIS level...
			if ((MdiParent != null) &&
				!Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				// The popup stays enabled even for an empty document. Only the content-changing
				// commands depend on hasContent.
				manager.SetToolEnabled("editAdvancedPopup", true);

				// Determine document-level content availability...
				var hasContent = editor.SyntaxEditor.Document.HasContent;
				var isWhitespaceVisible = editor.SyntaxEditor.WhitespaceSpacesVisible;
				var markLineModifications = EditorSettings.Instance.LineModificationMarkingEnabled;
				// The checked state follows the editor-wide setting, not the split state of this
				// view.
				var wordWrap = (EditorSettings.Instance.WordWrap != WordWrapType.None);
				manager.SetToolEnabled("editAdvancedCommentSelection", hasContent);
				manager.SetToolEnabled("editAdvancedDecreaseLineIndent", hasContent);
				manager.SetToolEnabled("editAdvancedDeleteHorizontalWhiteSpace", hasContent);
				manager.SetToolEnabled("editAdvancedIncreaseLineIndent", hasContent);
				manager.SetToolEnabled("editAdvancedMakeLowercase", hasContent);
				manager.SetToolEnabled("editAdvancedMakeUppercase", hasContent);
				manager.SetToolEnabled("editAdvancedMarkLineModifications", true);
				manager.SetToolChecked("editAdvancedMarkLineModifications", markLineModifications);
				manager.SetToolEnabled("editAdvancedUncommentSelection", hasContent);
				manager.SetToolEnabled("editAdvancedViewWhiteSpace", true);
				manager.SetToolChecked("editAdvancedViewWhiteSpace", isWhitespaceVisible);
				manager.SetToolEnabled("editAdvancedWordWrap", true);
				manager.SetToolChecked("editAdvancedWordWrap", wordWrap);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}

		/// <summary>
		/// Handles updating Edit/Bookmarks tools and widgets...
		/// </summary>
		/// <param name="asynchronous">if set to <c>true</c>, call asynchronously.</param>
		protected void UpdateEditBookmarksTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || InvokeRequired)
			{
				var method = new UpdateEditBookmarksToolsDelegate(UpdateEditBookmarksTools);
				BeginInvoke(method, false);
				return;
			}

			// Now that we support multiple MDI levels, don't process updates if we're not the current MDI child on THIS level...
			if ((MdiParent != null) &&
				!Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				manager.SetToolEnabled("editBookmarksPopup", true, toolbarsManager);
				manager.SetToolEnabled("editBookmarksClearBookmarks", true, toolbarsManager);
				manager.SetToolEnabled("editBookmarksNextBookmark", true, toolbarsManager);
				manager.SetToolEnabled("editBookmarksPreviousBookmark", true, toolbarsManager);
				manager.SetToolEnabled("editBookmarksToggleBookmark", true, toolbarsManager);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}

		/// <summary>
		/// Handles updating Edit/IntelliPrompt tools and widgets...
		/// </summary>
		/// <param name="asynchronous">if set to <c>true</c>, call asynchronously.</param>
		protected void UpdateEditIntelliPromptTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || InvokeRequired)
			{
				var method = new UpdateEditIntelliPromptToolsDelegate(UpdateEditIntelliPromptTools);
				BeginInvoke(method, false);
				return;
			}

			// Now that we support multiple MDI levels, don't process updates if we're not the current MDI child on THIS level...
			if ((MdiParent != null) &&
				!Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				var intelliPromptEnabled = false;
				var intelliPromptDatabaseConnectionEnabled = false;
				// With no EditManager, both IntelliPrompt tools show unchecked.
				if (editor.EditManager != null)
				{
					intelliPromptEnabled = editor.EditManager.IntelliPromptEnabled;
					intelliPromptDatabaseConnectionEnabled = editor.EditManager.IntelliPromptDbConnectionEnabled;
				}

				manager.SetToolEnabled("editIntelliPromptEnabled", editor.EditManager != null, toolbarsManager);
				manager.SetToolEnabled("editIntelliPromptDBConnectionEnabled", editor.EditManager != null, toolbarsManager);
				manager.SetToolChecked("editIntelliPromptEnabled", intelliPromptEnabled, toolbarsManager);
				manager.SetToolChecked("editIntelliPromptDBConnectionEnabled", intelliPromptDatabaseConnectionEnabled, toolbarsManager);

				// Code Snippets...
				var codeSnippetsEnabled = EditorControl.CodeSnippetFolderProvider != null;
				manager.SetToolEnabled("editIntelliPromptInsertSnippet", codeSnippetsEnabled, toolbarsManager);
				manager.SetToolEnabled("editIntelliPromptSurroundWith", codeSnippetsEnabled, toolbarsManager);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}
	}
}
