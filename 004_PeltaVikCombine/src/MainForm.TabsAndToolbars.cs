/*
 * Hosts the main window's handlers for changing a package's source control binding, for closing
 * MDI document windows, for the document-tab context menu, for the toolbar combo boxes and for
 * applying tab, dock and editor settings to the UI. Toolbar clicks are passed to a chain of
 * candidate handlers, starting with the focused control and ending with the form itself. The find
 * and database combos are rebuilt each time they drop down. While a combo is being rebuilt, the
 * updatingEditFindAndReplaceFindCombo or updatingQueryDatabasesCombo flag is set so that
 * ToolValueChanged ignores the resulting value changes. When the database combo's Tag is set, it
 * holds a placeholder entry, and the next dropdown, closeup or value change clears the Tag and
 * resets the combo text instead of switching databases.
 */
using System.Collections.Generic;
using PeltaVik.Containers.UI;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.UI;
using Infragistics.Win.UltraWinToolbars;
using System.Collections;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using ActiproSoftware.SyntaxEditor;
using System.Security.Principal;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using PeltaVik.Packages;
using System.IO;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.ObjectBrowser;
using PeltaVik.Harvest.Engine;
using PeltaVik.ServiceProcess.UI;
using Infragistics.Excel;
using PeltaVik.UI.UltraToolbarExs;
using System.Drawing.Design;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;
using PeltaVik.Scheduling;
using PeltaVik.Snippets;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabbedMdi;
using PeltaVik.ExecutionPlan.UI;
using System.Windows.Forms.VisualStyles;

namespace PeltaVik.Combine
{
  public partial class MainForm : BaseForm
  {
    /// <summary>
    /// Returns true when the binding was set, removed or left unchanged, and false on every early
    /// exit, cancel or exception. When the provider uses folder mapping, the package must first lie
    /// under the mapped local folder. The user picks a server and project in
    /// ChangePackageSCCBindingDialog. An empty project asks to unbind, and a non-empty one opens
    /// the project and rebinds if anything changed. The finally block runs on every path, including
    /// the early returns, and resets the status panel, the cursor and the script status icons.
    /// </summary>
    private bool HandleOnFileSCCChangeSCC(bool refresh)
    {
      // Never set to true, so every return of bRetVal reports failure. The success paths return a
      // literal true.
      bool bRetVal = false;

      // Declared outside the try so that the finally block can dispose it whatever path is taken.
      ChangePackageSCCBindingDialog packageSCCDialog = null;

      try
      {
        if (null == PackageExplorer.Package)
        {
          return bRetVal;
        }

        // The mapped-folder checks apply only when the provider uses folder mapping. Otherwise the
        // flow goes straight to the binding dialog.
        if (!PackageExplorer.SourceControlHandler.ProviderDoesNotUseFolderMapping)
        {
          // Check to see if we have a source control output directory defined.
          //
          if (0 == PackageExplorer.SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder.Length)
          {
            // With no mapped local folder configured, binding cannot continue, so the user is
            // pointed to the options and the method returns false.
            MessageBox.Show(
              this,
              String.Format(
              "Your source control folder mapping settings are not available, and are required to connect to the source control provider. Please go to Tools - Options - Source Control, and configure the Folder Mapping option.",
                System.Environment.NewLine),
              "Combine",
              MessageBoxButtons.OK,
              MessageBoxIcon.Information);
            return bRetVal;
          }

          // A package with no file name skips this check. A saved package outside the mapped
          // folder must be copied under it before it can be bound.
          if (null != PackageExplorer.PackageFile &&
            !PackageExplorer.IsSubFile(PackageExplorer.PackageFile,
            PackageExplorer.SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder))
          {
            if (DialogResult.Cancel == MessageBox.Show(
              this,
              String.Format(
                "The package does not reside under the source control mapped folder '{1}'. In order to bind the package to the source control, it is necessary to copy the package from its current location to the mapped folder. Would you like to do this now?{2}{2}{0}",
                PackageExplorer.PackageFile,
                PackageExplorer.SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder,
                System.Environment.NewLine),
              "Confirm Package Copy",
              MessageBoxButtons.OKCancel,
              MessageBoxIcon.Question))
            {
              return bRetVal;
            }

            // The package is saved to a new location. A false result ends the operation without
            // binding.
            if (!PackageExplorer.SavePackageAs(true))
            {
              return bRetVal;
            }

            // Checked again after the save, because the new location may still be outside the
            // mapped folder. In that case the user is warned and nothing is bound.
            if (null != PackageExplorer.PackageFile &&
              !PackageExplorer.IsSubFile(PackageExplorer.PackageFile,
              PackageExplorer.SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder))
            {
              MessageBox.Show(
                this,
                String.Format(
                  "The package does not reside under the source control mapped folder '{1}'. In order to bind the package to the source control, it is necessary to copy the package from its current location to the mapped folder.{2}{2}{0}",
                  PackageExplorer.PackageFile,
                  PackageExplorer.SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder,
                  System.Environment.NewLine),
                "Confirm Package Copy",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
              return bRetVal;
            }
          }
        }

        // Kept so that a cancelled dialog can restore the project name, and so that the rebind
        // test below can detect changes made while the dialog was open.
        string savedProjectName = PackageExplorer.SourceControlHandler.ProjectName;
        string savedDatabaseName = PackageExplorer.SourceControlHandler.DatabaseName;

        packageSCCDialog = new ChangePackageSCCBindingDialog(PackageExplorer);
        if (DialogResult.OK != packageSCCDialog.ShowDialog(this))
        {
          // The third argument makes the comparison case-insensitive, so a change in case alone is
          // not restored.
          if (String.Compare(PackageExplorer.SourceControlHandler.ProjectName, savedProjectName, true) != 0)
          {
            PackageExplorer.SourceControlHandler.SetProjectName(savedProjectName);
          }
          return bRetVal;
        }

        // An empty project from the dialog means unbind. Removal is offered if a project name is
        // currently set, or if none is set but the dialog reports Unbound and an SCC descriptor
        // file exists for the package. If neither holds, nothing is removed and the method goes
        // on.
        if (0 == packageSCCDialog.SourceControlProject.Length)
        {
          if (0 < PackageExplorer.SourceControlHandler.ProjectName.Length ||
            (0 == PackageExplorer.SourceControlHandler.ProjectName.Length &&
            packageSCCDialog.Unbound &&
            System.IO.File.Exists(PackageExplorer.GetSCCFileNameFromPackageName(PackageExplorer.PackageFile)))
            )
          {
            if (DialogResult.Yes == MessageBox.Show(
             this,
              "Remove Source Control binding information?",
              "Confirm",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question))
            {
              UpdateMainStatusPanel(false, "Removing Package Binding Information");
              PackageExplorer.UnbindPackage(true, true, true);
            }
            else
            {
              // Declining removal ends the operation with false.
              return bRetVal;
            }
          }
        }

        // Set when SetSCCBinding runs. That path is expected to refresh the status itself, so the
        // explicit refresh below is then skipped.
        bool scc = false;
        Cursor.Current = Cursors.WaitCursor;

        if (0 < packageSCCDialog.SourceControlProject.Length)
        {
          if (!PackageExplorer.SourceControlHandler.ProjectOpen)
          {
            string serverName = packageSCCDialog.SourceControlServer;
            // The project is opened with the package's directory as the local folder. serverName
            // is passed by reference and may be rewritten by the call.
            if (!PackageExplorer.SourceControlHandler.SccOpenProjectManaged(packageSCCDialog.SourceControlProject,
              System.IO.Path.GetDirectoryName(PackageExplorer.PackageFile), ref serverName, "open project", true, false, this.Handle, String.Empty))
            {
           
              Cursor.Current = Cursors.Default;
              MessageBox.Show(
                this,
                String.Format("Error occurred while opening source control project.{0}{1}",
                System.Environment.NewLine, PackageExplorer.SourceControlHandler.LastError),
                "Combine",
                MessageBoxButtons.OK,
                MessageBoxIcon.Stop);
              // Even when opening fails, the chosen server and project are written to the
              // package's SCC file before returning false.
              PackageExplorer.WritePackageSCCFile(PackageExplorer.PackageFile,
                 packageSCCDialog.SourceControlServer, packageSCCDialog.SourceControlProject, System.IO.Path.GetDirectoryName(PackageExplorer.PackageFile));
              return bRetVal;
            }
          }

          //// Set and write information to source control descriptor file.
          ////
          if (String.Compare(PackageExplorer.SourceControlHandler.ProjectName,
            packageSCCDialog.SourceControlProject, true) != 0 ||
            String.Compare(PackageExplorer.SourceControlHandler.DatabaseName,
            packageSCCDialog.SourceControlServer, true) != 0 || //// case where server is blank and here is is inherited from source for a package project
            String.Compare(PackageExplorer.SourceControlHandler.ProjectName,
            savedProjectName, true) != 0 ||
            String.Compare(PackageExplorer.SourceControlHandler.DatabaseName,
            savedDatabaseName, true) != 0)
          {
            // Reached when any of four case-insensitive comparisons differs: the handler's project
            // or server against the dialog's, or the handler's current values against those saved
            // before the dialog opened. For example, with saved project "A" and dialog project "a"
            // on the same server, nothing differs and the else branch runs instead.
            UpdateMainStatusPanel(false, "Setting Package Binding");
            PackageExplorer.SetSCCBinding(packageSCCDialog.SourceControlServer,
              packageSCCDialog.SourceControlProject);
            scc = true; //// should cause the status to be refreshed
          }
          else
          {
            // Nothing changed. A closed project is opened from the environment settings and the
            // refresh below still runs. An already open project returns true at once, skipping the
            // refresh, but the finally block still runs.
            if (!PackageExplorer.SourceControlHandler.ProjectOpen)
            {
              PackageExplorer.SourceControlHandler.SccOpenProjectManaged(
                PackageExplorer.SourceControlHandler.EnvironmentSettings,
                this.Handle, String.Empty);
            }
            else
            {
              return true;
            }
          }
        }

        // The status is refreshed only when the caller asked for it and SetSCCBinding did not
        // already run.
        if (!scc && refresh)
        {
          PackageExplorer.RefreshSCCStatusOfCurrentPackage(PackageExplorerControl.SourceControlRefreshType.Package);
        }

        PackageExplorer.GetMenuIconStatusForSCCItem(true);

        PackageExplorer.UpdateTools();
        UpdateSourceControlTools();

        string uid = String.Empty;
        bool documentFlag = false;
        bool integrated = false;
        BaseForm bf = null;

        // If the active non-package document is a SQL script window, its source control info panel
        // is cleared with empty data after the binding change.
        FindActiveFocusedOpenNonPackageDocument(ref uid, ref documentFlag, ref bf, false,
          ref integrated, true, false);
        if (bf is SqlScriptChildForm)
        {
          SqlScriptChildForm sf = bf as SqlScriptChildForm;
          SccInfoPanelData spd = new SccInfoPanelData(String.Empty, String.Empty);
          sf.UpdateSccInfoPanel(false, spd);
        }

        return true;
      }
      catch (Exception e)
      {
        // Any failure is logged and reported through the standard handler, and the method returns
        // false.
        Lawg.StdExceptionProcessing("Error occurred while updating Source Control binding.",
          this, log,
          e);
        return bRetVal;
      }
      finally
      {
        if (null != packageSCCDialog)
        {
          packageSCCDialog.Dispose();
        }

        PackageExplorer.UpdateStatusIconForOpenPackageScripts();
        UpdateMainStatusPanel(false, "Ready");
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Closes only the active MDI child. With no child open, nothing happens.
    /// </summary>
    private void OnMenuItemCloseClick(object sender, EventArgs e)
    {
      if (null != this.ActiveMdiChild)
      {
        this.ActiveMdiChild.Close();
      }
    }

    /// <summary>
    /// No window is closed unless SaveDocuments returns true. BeginUpdate and EndUpdate are paired
    /// through the finally block, so a close that throws cannot leave the UI manager in update
    /// mode.
    /// </summary>
    private void OnMenuItemCloseAllClick(object sender, EventArgs e)
    {
      try
      {
        if (SaveDocuments())
        {
          UIManager.Instance.BeginUpdate();

          try
          {
            // Take work off of windows forms message queue until loop completes.
            //
            using (WaitCursor waitCursor = new WaitCursor())
            {
              // MdiChildren returns an array, so closing forms during the loop does not change the
              // sequence being enumerated.
              foreach (Form childForm in this.MdiChildren)
              {
                // Will call OnClosed, which will call RemoveRecentDocument for the selected document.
                //
                childForm.Close();
                // The wait cursor is re-applied after each close, so it stays shown for the whole
                // loop.
                waitCursor.ResetWaitCursor();
              }
            }
          }
          finally
          {
            UIManager.Instance.EndUpdate();
          }
        }
      }
      catch(Exception ex)
      {
        Lawg.StdExceptionProcessing(
          "Combine was unable to close the windows.", this, log, ex);
      }
    }

    /// <summary>
    /// Saves with the active child passed in, then closes every other MDI child. BeginUpdate and
    /// EndUpdate bracket the loop the same way as in Close All.
    /// </summary>
    private void OnMenuItemCloseAllButThisClick(object sender, EventArgs e)
    {
      try
      {
        if (SaveDocuments(this.ActiveMdiChild))
        {
          UIManager.Instance.BeginUpdate();
          try
          {
            // Take work off of windows forms message queue until loop completes.
            //
            using (WaitCursor waitCursor = new WaitCursor())
            {
              foreach (Form childForm in this.MdiChildren)
              {
                // ActiveMdiChild is read again on each pass, and only forms that differ from it
                // are closed.
                if (childForm != this.ActiveMdiChild)
                {
                  // Will call OnClosed, which will call RemoveRecentDocument for the selected document.
                  //
                  childForm.Close();
                  waitCursor.ResetWaitCursor();
                }
              }
            }
          }
          finally
          {
            UIManager.Instance.EndUpdate();
          }
        }
      }
      catch (Exception ex)
      {
        Lawg.StdExceptionProcessing(
          "Combine was unable to close the windows.", this, log, ex);
      }
    }

    /// <summary>
    /// Shows one container in the query container combo, or leaves the combo empty when container
    /// is null. The item's value is the container object itself. Its text is the container's path,
    /// made relative to the nearest StoredEnvironments ancestor when there is one. The enabled
    /// state changes only when setEnabled is true.
    /// </summary>
    private void SetQueryContainerCombo(PeltaVik.Containers.Container container, bool setEnabled, bool enabled)
    {
      Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool =
        toolbarsManager.Tools["queryContainersCombo"] as Infragistics.Win.UltraWinToolbars.ComboBoxTool;

      // Clearing first keeps the combo to at most one item and drops any stale tooltip.
      comboBoxTool.ValueList.ResetValueListItems();
      comboBoxTool.SharedProps.ResetToolTipText();

      if (null != container)
      {
        // Show full path or relative to Environment path set as
        // ToolTipText only. Placed in SQL Server Instance Combo.
        //
        string containerAddress = container.Path;

        // With no StoredEnvironments ancestor, the full container path is shown unchanged.
        ObjectBase rootEnvironment =
          container.FindAncestor(typeof(PeltaVik.Containers.StoredEnvironments));

        if (null != rootEnvironment)
        {
          containerAddress = PeltaVik.Containers.Container.GetRelativePath(container,
            rootEnvironment);
        }

        // Place value/text (full path/relative path) into combo.
        //
        Infragistics.Win.ValueListItem valueListItem = comboBoxTool.ValueList.ValueListItems.Add(container, containerAddress);
        valueListItem.Appearance.TextTrimming =
          Infragistics.Win.TextTrimming.EllipsisCharacter;

        // Set the icon 1 = ServerEntry,  2 = Project 
        //
        if (container is PeltaVik.Containers.DynamicContainer) 
        {
          // The image index selects the icon: 2 for a DynamicContainer and 1 for any other
          // container.
          valueListItem.Appearance.Image = 2; //dynamicEntry
        }
        else
        {
          valueListItem.Appearance.Image = 1;  // ServerEntry
        }
        // Index 0 is the only item just added, so it becomes the selection in both the list and
        // the tool.
        comboBoxTool.ValueList.SelectedIndex = 0;
        comboBoxTool.SelectedIndex = 0;
        comboBoxTool.SharedProps.ToolTipText = containerAddress;
      }

      // Just reflect change.
      //
      if (setEnabled && (enabled != comboBoxTool.SharedProps.Enabled))
      {
        // With setEnabled false, the enabled state is left untouched. Otherwise it is written only
        // when it differs from the requested value.
        comboBoxTool.SharedProps.Enabled = enabled;
      }
    }

    /// <summary>
    /// Replaces the default tab menu's Close entry with the form's own menuItemClose. When more
    /// than one MDI child is open, it also adds Close All But This, a separator and Close All.
    /// Every item is inserted at the old Close index, which pushes earlier inserts down. The final
    /// order is therefore Close, Close All But This, separator, Close All.
    /// </summary>
    private void tabbedMdiManager_InitializeContextMenu(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabContextMenuEventArgs e)
    {
      if (Infragistics.Win.UltraWinTabbedMdi.MdiTabContextMenu.Default == e.ContextMenuType)
      {
        // Grab position of Close command.
        //
        int indexClose = -1;
        // Matches the text "&Close" ordinally and ignoring case. If no item matches, the menu is
        // left as it is.
        foreach (MenuItem menuItem in e.ContextMenu.MenuItems)
        {
          if (String.Compare(menuItem.Text, "&Close", StringComparison.OrdinalIgnoreCase) == 0)
          {
            indexClose = menuItem.Index;
            break;
          }
        }
        if (-1 != indexClose)
        {
          // Remove close.
          //
          e.ContextMenu.MenuItems.RemoveAt(indexClose);

          // With only one MDI child, only the replacement Close item is added.
          if (1 < this.MdiChildren.Length)
          {
            // Stack appends close above previously stacked winforms.Menuitems items -> add in reverse order
            //

            e.ContextMenu.MenuItems.Add(indexClose, menuItemCloseAll);
            e.ContextMenu.MenuItems.Add(indexClose, menuItemSeparator);
            e.ContextMenu.MenuItems.Add(indexClose, menuItemCloseAllButThis);
          }

          e.ContextMenu.MenuItems.Add(indexClose, menuItemClose);
        }
      }
    }

    /// <summary>
    /// Closing, showing or moving a tab changes which window commands apply, so each of these
    /// events refreshes the window tools.
    /// </summary>
    private void tabbedMdiManager_TabClosed(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs e)
    {
      UpdateWindowTools();
    }

    private void tabbedMdiManager_TabDisplayed(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs e)
    {
      UpdateWindowTools();
    }

    private void tabbedMdiManager_TabGroupScrolled(object sender,
      Infragistics.Win.UltraWinTabbedMdi.MdiTabGroupScrolledEventArgs e)
    {
      // Only sets the tabGroupScrolled field. Nothing else is done here.
      this.tabGroupScrolled = true;
    }

    private void tabbedMdiManager_TabMoved(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs e)
    {
      UpdateWindowTools();
    }

    /// <summary>
    /// A set Tag marks the database combo as holding a placeholder entry. On closeup, the Tag is
    /// cleared, the tooltip is reset and the combo text is restored through
    /// SetQueryDatabasesComboText.
    /// </summary>
    private void toolbarsManager_AfterToolCloseup(object sender, Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
    {
      if ("queryDatabasesCombo" == e.Tool.Key)
      {
        // Prevent "freeze" state.
        //
        Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool =
          e.Tool as Infragistics.Win.UltraWinToolbars.ComboBoxTool;
        if (null != comboBoxTool.Tag)
        {
          comboBoxTool.Tag = null;
          comboBoxTool.SharedProps.ResetToolTipText();
          SetQueryDatabasesComboText(String.Empty, true, false, false);
        }
      }
    }

    /// <summary>
    /// Handles dropdown for three combos. The find combo is refilled from the find history. The
    /// container combo is replaced by the container tree popup. The database combo is refilled from
    /// the active script window, or reset when it holds a placeholder.
    /// </summary>
    private void toolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
    {
      if ("editFindAndReplaceFindCombo" == e.Tool.Key)
      {
        Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool =
          e.Tool as Infragistics.Win.UltraWinToolbars.ComboBoxTool;

        if (null != comboBoxTool)
        {
          using (new WaitCursor())
          {
            // While this flag is set, ToolValueChanged does not copy the combo text into FindText
            // as the items are rebuilt. The finally block clears it.
            this.updatingEditFindAndReplaceFindCombo = true;

            try
            {
              // Grab selected item (for later comparision).
              //
              string selectedText = String.Empty;
              if (null != comboBoxTool.SelectedItem)
              {
                selectedText = comboBoxTool.SelectedItem.ToString();
              }

              // No sorting keeps the order of the history list. The previous selection is found
              // again by an exact, case-sensitive match, and the first match wins.
              comboBoxTool.ValueList.SortStyle = Infragistics.Win.ValueListSortStyle.None;
              comboBoxTool.ValueList.ValueListItems.Clear();
              List<string> findHistory = GeneralSettings.Instance.FindHistory;
              if ((null != findHistory) && (0 < findHistory.Count))
              {

                Infragistics.Win.ValueListItem selectedValueListItems = null;
                foreach (string text in findHistory)
                {
                  Infragistics.Win.ValueListItem valueListItem =
                    comboBoxTool.ValueList.ValueListItems.Add(text, text);
                  if ((null == selectedValueListItems) &&
                    (0 == String.Compare(text, selectedText, false)))
                  {
                    selectedValueListItems = valueListItem;
                  }
                }

                if (null != selectedValueListItems)
                {
                  comboBoxTool.ValueList.SelectedItem = selectedValueListItems;
                  comboBoxTool.SelectedItem = selectedValueListItems;
                  comboBoxTool.SharedProps.ToolTipText = selectedValueListItems.DisplayText;
                }
              }
            }
            catch (Exception)
            {
            }
            finally
            {
              // Any exception during the rebuild is swallowed, but the flag is still cleared. The
              // dropdown itself is not cancelled.
              this.updatingEditFindAndReplaceFindCombo = false;
            }
          }
          return;
        }
      }
      else if ("queryContainersCombo" == e.Tool.Key)
      {
        // Cancel action so ComboBox not dropped down.
        //
        e.Cancel = true;

        // The normal dropdown is always cancelled. If the tool has a UI element, the tree popup
        // opens at its bottom-left corner and is 50 pixels wider than the tool. For example, a
        // tool at (100, 20) sized 150 by 22 gives the point (100, 42) before conversion to screen
        // coordinates, and a tree width of 200.
        Infragistics.Win.UIElement uiElement = e.Tool.UIElement;
        if (uiElement != null)
        {
          Point point = uiElement.Rect.Location;
          Size size = uiElement.Rect.Size;
          point = this.PointToScreen(new Point(point.X, point.Y + size.Height));

          this.containerTree.Width = (size.Width + 50);

          // Using actual Popup instead of UltraDropDown with ApplicationMenu dock style
          // allows the resize grip to truly display at the corner of bar.
          //
          containerTreePopup.Show(this, point);
          containerTree.Focus();
          return;
        }
      }
      else if ("queryDatabasesCombo" == e.Tool.Key)
      {
        // The database list comes from the active SQL script window. With no such window, the
        // dropdown is cancelled further down.
        SqlScriptChildForm sqlScriptChildForm =
          this.ActiveMdiChild as SqlScriptChildForm;
        if (null != sqlScriptChildForm)
        {
          Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool =
            e.Tool as Infragistics.Win.UltraWinToolbars.ComboBoxTool;

          // A null Tag means the combo holds real data, so it is rebuilt. A set Tag means it holds
          // a placeholder, which is reset instead.
          if (null == comboBoxTool.Tag)
          {
            this.updatingQueryDatabasesCombo = true;

            try
            {
              Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

              // Grab selected item (for later comparision).
              //
              string selectedText = String.Empty;
              if (null != comboBoxTool.SelectedItem)
              {
                selectedText = comboBoxTool.SelectedItem.ToString();
              }

              Infragistics.Win.ValueListItem valueListItem;
              Infragistics.Win.ValueListItem selectedValueListItems = null;
              // The list is sorted ascending. The previous selection is matched ordinally and
              // ignoring case, and the first match is reselected.
              comboBoxTool.ValueList.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
              comboBoxTool.ValueList.ValueListItems.Clear();

              if (!sqlScriptChildForm.InAdminMode)
              {
                ICollection<string> databases = sqlScriptChildForm.GetDatabases();
                if ((null != databases) && (0 < databases.Count))
                {
                  valueListItem = null;
                  foreach (string database in databases)
                  {
                    valueListItem = comboBoxTool.ValueList.ValueListItems.Add(
                      database, database);

                    if ((null == selectedValueListItems) &&
                      (0 == String.Compare(database, selectedText, StringComparison.OrdinalIgnoreCase)))
                    {
                      selectedValueListItems = valueListItem;
                    }
                  }

                  if (null != selectedValueListItems)
                  {
                    comboBoxTool.ValueList.SelectedItem = selectedValueListItems;
                    comboBoxTool.SelectedItem = selectedValueListItems;
                    comboBoxTool.SharedProps.ToolTipText = selectedValueListItems.DisplayText;
                  }
                }
                else
                {
                  // With no databases, a placeholder item is added, the Tag is set and the
                  // window's query connection is dropped.
                  valueListItem = comboBoxTool.ValueList.ValueListItems.Add(
                    "No Databases Found", "No Databases Found");
                  comboBoxTool.Tag = 1;
                  sqlScriptChildForm.OnQueryDisconnect(null);
                }
              }
              else
              {
                // In admin mode, the list is not filled. Only a placeholder is shown and the Tag
                // is set, and the connection is kept.
                valueListItem = comboBoxTool.ValueList.ValueListItems.Add(
                  "Not Supported w/ DAC", "Not Supported w/ DAC");
                comboBoxTool.Tag = 1;
              }
            }
            catch (Exception)
            {
              Infragistics.Win.ValueListItem valueListItem;
              // On any failure, a "Server Unavailable" item with no data value is shown, the Tag
              // is set and the query is disconnected.
              valueListItem = comboBoxTool.ValueList.ValueListItems.Add(
                null, "Server Unavailable");
              comboBoxTool.Tag = 1;
              sqlScriptChildForm.OnQueryDisconnect(null);
            }
            finally
            {
              Cursor.Current = System.Windows.Forms.Cursors.Default;
              // The flag is cleared on every path, so later user selections reach ToolValueChanged
              // again.
              this.updatingQueryDatabasesCombo = false;
            }
            return;
          }
          else
          {
            // Prevent "freeze" state.
            //
            comboBoxTool.Tag = null;
            // The placeholder is cleared here and the dropdown is not cancelled.
            comboBoxTool.SharedProps.ResetToolTipText();
            SetQueryDatabasesComboText(String.Empty, true, false, false);
          }
          return;
        }

        // Cancel action so ComboBox not dropped down.
        //
        e.Cancel = true;

        return;
      }
    }

    /// <summary>
    /// Builds the handler chain in this order: the focused control, the active MDI child (skipped
    /// when it is the focused control itself), the find and replace manager, and then this form.
    /// PropagateToolClick receives this order.
    /// </summary>
    private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
    {
      System.Collections.ArrayList items = new System.Collections.ArrayList();
      if (null != this.ActiveControl)
      {
        items.Add(this.ActiveControl);
      }

      if (null != this.ActiveMdiChild &&
        !this.ActiveMdiChild.Equals(this.ActiveControl))
      {
        items.Add(this.ActiveMdiChild);
      }

      items.Add(FindReplaceManager.Instance);
      items.Add(this);

      // ToArray with typeof(object) builds a real object[], so the cast succeeds.
      object[] objs = (object[])items.ToArray(typeof(object));

      // Don't allow commands to get through if they are not intended.
      //
      PropagateToolClick(objs, e, true);
    }

    /// <summary>
    /// Reacts only to combo tools, by key. A find-combo change updates the shared find text. An
    /// environment-combo change sets the active environment. A database-combo change switches the
    /// active script window's database, or resets a placeholder.
    /// </summary>
    private void toolbarsManager_ToolValueChanged(object sender, ToolEventArgs e)
    {
      Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool =
        e.Tool as Infragistics.Win.UltraWinToolbars.ComboBoxTool;

      if (null != comboBoxTool)
      {
        if ("editFindAndReplaceFindCombo" == e.Tool.Key)
        {
          if (!this.updatingEditFindAndReplaceFindCombo)
          {
            // Skipped while the dropdown handler is repopulating the combo, so rebuilding the list
            // does not overwrite the find text.
            FindReplaceManager.Instance.FindText.Value = comboBoxTool.Text;
          }
        }
        else if ("containerActiveEnvironmentCombo" == e.Tool.Key)
        {
          // Root changed.
          //
          Infragistics.Win.ValueListItem valueListItem =
            comboBoxTool.SelectedItem as Infragistics.Win.ValueListItem;
          if (null != valueListItem)
          {
            // With as, a data value that is not an Environment is assigned as null.
            ContainerSettings.Instance.ActiveEnvironment =
              valueListItem.DataValue as PeltaVik.Containers.Environment;
          }
        }

        else if (!this.updatingQueryDatabasesCombo &&
          "queryDatabasesCombo" == e.Tool.Key)
        {
          // Database has been selected, set active databse.
          //
          if (null == comboBoxTool.Tag)
          {

            // Database has been selected, set active database.
            Infragistics.Win.ValueListItem valueListItem =
              comboBoxTool.SelectedItem as Infragistics.Win.ValueListItem;
            if (null != valueListItem)
            {
              comboBoxTool.SharedProps.ToolTipText = valueListItem.DisplayText;
              SqlScriptChildForm sqlScriptChildForm = this.ActiveMdiChild as SqlScriptChildForm;
              if (null != sqlScriptChildForm)
              {
                // The database is switched by its display text, which is the same as its name
                // because items are added with equal value and text.
                sqlScriptChildForm.SwitchDatabase(valueListItem.DisplayText, true);
              }
            }
            else
            {
              comboBoxTool.SharedProps.ResetToolTipText();
            }
          }
          else
          {
            // Prevent "freeze" state.
            //
            comboBoxTool.Tag = null;
            // A placeholder selection is not a database, so the combo is reset instead of
            // switching.
            comboBoxTool.SharedProps.ResetToolTipText();
            SetQueryDatabasesComboText(String.Empty, true, false, false);
          }
        }


      }
    }

    /// <summary>
    /// Shows OVR or INS in the "ovr" status panel from EditorSettings. When asynchronous is true,
    /// or the call comes from another thread, it posts itself with false through BeginInvoke, so
    /// the posted call takes the direct branch on the UI thread. For example, a call with true from
    /// the UI thread returns at once, and the panel updates when the message loop runs the posted
    /// call.
    /// </summary>
    private void UpdateOverwriteModePanel(bool asynchronous)
    {
      if (this.IsDisposed)
      {
        return;
      }

      if (asynchronous || this.InvokeRequired)
      {
        // BeginInvoke needs a window handle, so before the handle exists the update is silently
        // skipped.
        if (!this.IsHandleCreated)
        {
          return;
        }
        this.BeginInvoke(new UpdateOverwriteModePanelDelegate(
          UpdateOverwriteModePanel), new object[] { false });
        return;
      }

      try
      {
        Infragistics.Win.UltraWinStatusBar.UltraStatusPanel panel =
          this.ultraStatusBar1.Panels["ovr"];

        if (EditorSettings.Instance.OverwriteMode)
        {
          panel.Text = "OVR";
          panel.ToolTipText = "Overwrite";
        }
        else
        {
          panel.Text = "INS";
          panel.ToolTipText = "Insert";
        }
        // Update paints the status bar at once instead of waiting for the next paint cycle. Any
        // exception in this block is swallowed.
        this.ultraStatusBar1.Update();

      }
      catch(Exception)
      {
      }
    }
    
    /// <summary>
    /// Applies GeneralSettings to the tabbed MDI manager and the dock manager and keeps the
    /// windowTabbedDocuments button in step with the setting. Any exception is swallowed, which
    /// leaves the remaining settings unapplied.
    /// </summary>
    private void UpdateTabbedMdiAndDockManagers()
    {
      try
      {
        // Enable/Disable document tabs.
        //
        bool useTabbedDocuments = GeneralSettings.Instance.UseTabbedDocuments;

        // Keep command state in sync.
        //
        Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool =
          toolbarsManager.Tools["windowTabbedDocuments"] as
          Infragistics.Win.UltraWinToolbars.StateButtonTool;

        if (null != stateButtonTool)
        {
          // The checked state is written only when it differs from the setting.
          if (stateButtonTool.Checked != useTabbedDocuments)
          {
            stateButtonTool.Checked = useTabbedDocuments;
          }
        }

        // Enable/Disable  tabbed documents.
        //
        this.tabbedMdiManager.Enabled = useTabbedDocuments;

        // Set docking manager setting for Active Tools.
        //
        this.ultraDockManager1.DefaultGroupSettings.PinButtonBehavior =
          (GeneralSettings.Instance.AutoHideActiveToolOnly ?
          PinButtonBehavior.PinTabGroup : PinButtonBehavior.PinPane);

        this.ultraDockManager1.DefaultGroupSettings.CloseButtonBehavior =
          GeneralSettings.Instance.CloseActiveToolOnly ?
          CloseButtonBehavior.CloseTabGroup :
          CloseButtonBehavior.ClosePane;

        // Enable/disable animation for tool auto-hiding.
        //
        this.ultraDockManager1.AnimationEnabled =
          GeneralSettings.Instance.AnimateToolWindows;

        // The setting is converted into the dock manager's animation speed value by
        // GeneralSettings.
        this.ultraDockManager1.AnimationSpeed =
          GeneralSettings.Instance.GetInfragisticsAnimationSpeed();

        // Refresh Auto-Hide affected tools.
        //
        UpdateWindowTools();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Opens the options dialog with the wait cursor shown while it is being built. The cursor
    /// returns to default before the dialog is shown. After the dialog closes, or after a logged
    /// failure, PropertyMgr is refreshed and the cursor is reset in the finally block.
    /// </summary>
    private void HandleOnToolsOptions(ToolClickEventArgs e, string defaultOptionNode)
    {
      Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

      try
      {
        // defaultOptionNode is passed to the dialog's constructor.
        OptionsDialog dialog = new OptionsDialog(
          defaultOptionNode);
        Cursor.Current = System.Windows.Forms.Cursors.Default;
        // The focus call after ShowDialog runs only when the active MDI child is a
        // SqlScriptChildForm. Otherwise the null-conditional makes it a no-op.
        dialog.ShowDialog(this);
        // Under Mono closing the dialog does not give the focus back to the script window.
        (ActiveMdiChild as SqlScriptChildForm)?.SelectEditorControl(true);
      }
      catch (Exception ex)
      {
        // Failures are only logged, and the finally block still refreshes the properties.
        PeltaVik.Diagnostics.Lawg.Error(log, ex);
      }
      finally
      {
        PropertyMgr.Instance.Refresh();
        Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }
  }
}
