/*
 * Maps the SQL script form's edit, view and query toolbar tools to handlers, each tagged with its
 * tool key. Most handlers forward straight to the SyntaxEditor's selected view or document:
 * casing, indenting, bookmarks, outlining, clipboard, and undo or redo. A few change values on
 * EditorSettings.Instance rather than on this form's editor. Clipboard, delete, select-all, undo
 * and redo handlers do nothing unless the editor holds the focus, and undo or redo run with the
 * EditManager switched off until a finally block turns it back on. Preview builds a second script
 * form from this document's text, and AskCancelExecutingQuery checks a scheduled run first, then
 * the database executioner, then the other executioner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine.Documents;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.Harvest.Engine;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Scheduling;
using PeltaVik.Snippets;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine {
    //
    // Wire toolbars/tools from this assembly here.
    //
    public partial class SqlScriptChildForm {
        /// <summary>Clear Whitespace.</summary> 
        [UltraToolHandler("editAdvancedDeleteHorizontalWhiteSpace")]
        public void OnEditAdvancedDeleteHorizontalWhiteSpace(ToolClickEventArgs e) {
            // Works on the editor's currently selected view; every handler below that goes through
            // SelectedView acts on that view in the same way.
            editor.SyntaxEditor.SelectedView.DeleteHorizontalWhitespace();
        }

        /// <summary>Indent Code.</summary> 
        [UltraToolHandler("editAdvancedIncreaseLineIndent")]
        public void OnEditAdvancedIncreaseLineIndent(ToolClickEventArgs e) {
            editor.SyntaxEditor.SelectedView.Indent();
        }

        /// <summary>Lowercase.</summary> 
        [UltraToolHandler("editAdvancedMakeLowercase")]
        public void OnEditAdvancedMakeLowercase(ToolClickEventArgs e) {
            // Uses the Windows Forms CharacterCasing enum; the uppercase handler below differs
            // only in passing Upper.
            editor.SyntaxEditor.SelectedView.ChangeCharacterCasing(CharacterCasing.Lower);
        }

        /// <summary>Uppercase.</summary> 
        [UltraToolHandler("editAdvancedMakeUppercase")]
        public void OnEditAdvancedMakeUppercase(ToolClickEventArgs e) {
            editor.SyntaxEditor.SelectedView.ChangeCharacterCasing(CharacterCasing.Upper);
        }

        /// <summary>Mark Line Modifications.</summary> 
        [UltraToolHandler("editAdvancedMarkLineModifications")]
        public void OnEditAdvancedMarkLineModifications(ToolClickEventArgs e) {
            // The tool under this key must be a StateButtonTool, because the direct cast throws
            // otherwise. The value is stored on EditorSettings.Instance, not on this form's
            // editor, and Checked is read inside the click handler as the state the button holds
            // at that moment.
            EditorSettings.Instance.LineModificationMarkingEnabled = ((StateButtonTool)e.Tool).Checked;
        }

        /// <summary>Uncomment Selection.</summary> 
        [UltraToolHandler("editAdvancedUncommentSelection")]
        public void OnEditAdvancedUncommentSelection(ToolClickEventArgs e) {
            // Only the SQL line-comment prefix followed by one space is passed, so the text
            // matched is exactly "-- ".
            editor.SyntaxEditor.SelectedView.UncommentLines("-- ");
        }

        /// <summary>View White Space.</summary> 
        [UltraToolHandler("editAdvancedViewWhiteSpace")]
        public void OnEditAdvancedViewWhiteSpace(ToolClickEventArgs e) {
            // Only the spaces flag is toggled; tabs and line ends then copy its new value, so the
            // three end up equal even if they differed before. For example, spaces off and tabs on
            // gives spaces, tabs and line ends all on after one click.
            editor.SyntaxEditor.WhitespaceSpacesVisible = !editor.SyntaxEditor.WhitespaceSpacesVisible;
            editor.SyntaxEditor.WhitespaceTabsVisible = editor.SyntaxEditor.WhitespaceSpacesVisible;
            editor.SyntaxEditor.WhitespaceLineEndsVisible = editor.SyntaxEditor.WhitespaceSpacesVisible;
        }

        /// <summary>Word Wrap.</summary> 
        [UltraToolHandler("editAdvancedWordWrap")]
        public void OnEditAdvancedWordWrap(ToolClickEventArgs e) {
            // Any mode other than None switches wrapping off, and None switches on word wrap. A
            // mode other than Word therefore returns as Word after two clicks, not as itself.
            EditorSettings.Instance.WordWrap = EditorSettings.Instance.WordWrap != WordWrapType.None ? WordWrapType.None : WordWrapType.Word;
        }

        /// <summary>Clear Bookmarks.</summary> 
        [UltraToolHandler("editBookmarksClearBookmarks")]
        public void OnEditBookmarksClearBookmarks(ToolClickEventArgs e) {
            // Clears bookmark indicators across the whole document; indicators with other names
            // stay.
            editor.SyntaxEditor.Document.LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
        }

        /// <summary>Next Bookmark.</summary> 
        [UltraToolHandler("editBookmarksNextBookmark")]
        public void OnEditBookmarksNextBookmark(ToolClickEventArgs e) {
            this.editor.SyntaxEditor.SelectedView.GotoNextLineIndicator(BookmarkLineIndicator.DefaultName);
        }

        /// <summary>Previous Bookmark.</summary> 
        [UltraToolHandler("editBookmarksPreviousBookmark")]
        public void OnEditBookmarksPreviousBookmark(ToolClickEventArgs e) {
            editor.SyntaxEditor.SelectedView.GotoPreviousLineIndicator(BookmarkLineIndicator.DefaultName);
        }

        /// <summary>Toggle Bookmark.</summary> 
        [UltraToolHandler("editBookmarksToggleBookmark")]
        public void OnEditBookmarksToggleBookmark(ToolClickEventArgs e) {
            // The line comes from the selection's end position, so with a selection over several
            // lines the bookmark toggles on the line where the selection ends.
            int currentLine = editor.SyntaxEditor.SelectedView.Selection.EndDocumentPosition.Line;
            // A line that already has a bookmark loses it; any other line gets a new one. One
            // click therefore always flips the state of that single line.
            if(editor.SyntaxEditor.Document.Lines[currentLine].LineIndicators.Contains(BookmarkLineIndicator.DefaultName) == true) {
                editor.SyntaxEditor.Document.Lines[currentLine].LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
            } else {
                // A new indicator is added through the document's collection with the line index,
                // while removal above goes through the line's own collection.
                editor.SyntaxEditor.Document.LineIndicators.Add(new BookmarkLineIndicator(), currentLine);
            }
        }

        /// <summary>Clear Preview Markers.</summary>  
        [UltraToolHandler("editCombineVariablesClearPreviewMarkers")]
        public void OnEditCombineVariablesClearPreviewMarkers(ToolClickEventArgs e) {
            // The flag is reset before the two marker layers are cleared, so the tool refresh at
            // the end sees that no preview markers remain.
            hasPreviewMarkers = false;

            var layer = this.editor.GetSpanIndicatorLayer("PreviewMarker_EV", 0);
            layer.Clear();

            layer = this.editor.GetSpanIndicatorLayer("PreviewMarker_SV", 0);
            layer.Clear();

            // Tool states are refreshed last, after both the flag and the layers have changed.
            this.UpdateEditTools(true);
        }

        /// <summary>Preview.</summary>  
        [UltraToolHandler("editCombineVariablesPreview")]
        public void OnEditCombineVariablesPreview(ToolClickEventArgs e) {
            // Environment lookup: first the selected container's own environment, then the active
            // one from ContainerSettings. If both are missing, the user sees an error and no
            // preview form is made.
            PeltaVik.Containers.Environment env = null;
            if(null != this.SelectedContainer) {
                env = this.SelectedContainer.Environment;
            }

            if(null == env) {
                env = ContainerSettings.Instance.ActiveEnvironment;
            }

            if(null == env) {
                MessageBox.Show(this, "Could not find an associated or active Environment.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A null or empty document stops the preview with an error message before any form is
            // created.
            string text = this.editor.GetDocumentText(false);
            if(string.IsNullOrEmpty(text) == true) {
                MessageBox.Show(this, "The document does not contain any text.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The preview form gets this form's connection info when a database executioner
            // exists; through the ?. operator it receives null otherwise.
            SqlScriptChildForm previewForm = SqlScriptChildForm.Create(text, env, this.databaseExecutioner?.ConnectionInfo);
            // The preview form saves through the main form's handler, because it has no file of
            // its own.
            previewForm.saveDocumentDelegate = new SqlScriptChildForm.SaveDocumentDelegate(MainForm.Instance.OnSaveChildScriptFormDoc);

            // With database info the preview connects directly and the method ends. Without it,
            // the preview's own connect handler is called with null instead.
            MsSqlDatabaseInfo databaseInfo = this.GetDatabaseInfo();
            if(null != databaseInfo) {
                previewForm.Connect(databaseInfo, true);
                return;
            }

            previewForm.OnQueryConnect(null);
        }

        /// <summary>Copy.</summary>  
        [UltraToolHandler("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e) {
            // When another pane such as output or results holds the focus, this handler and the
            // cut and delete handlers do nothing.
            if(this.editor.ContainsFocus == false) return;

            this.editor.SyntaxEditor.SelectedView.CopyToClipboard();
        }

        /// <summary>Cut.</summary>  
        [UltraToolHandler("editCut")]
        public void OnEditCut(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            this.editor.SyntaxEditor.SelectedView.CutToClipboard();
        }

        /// <summary>Delete.</summary>  
        [UltraToolHandler("editDelete")]
        public void OnEditDelete(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            // Delete runs on the selected view and, like cut, is skipped when the editor lacks
            // focus.
            this.editor.SyntaxEditor.SelectedView.Delete();
        }

        /// <summary>Insert Environment Variables.</summary>  
        [UltraToolHandler("editEnvironmentVariablesInsert")]
        public void OnEditEnvironmentVariablesInsert(ToolClickEventArgs e) {
            // Nothing happens while the editor has no EditManager; the system-variable handler
            // below follows the same rule.
            this.editor.EditManager?.ShowEnvironmentVariableMemberList();
        }

        /// <summary>Find.</summary>  
        [UltraToolHandler("editFindAndReplaceFind")]
        public void OnEditFindReplaceFind(ToolClickEventArgs e) {
            // The search text is seeded from the selection of whichever pane is active: output,
            // then results, with the editor as the fallback for any other active control.
            if(this.ActiveControl == this.outputControl) {
                FindReplaceManager.Instance.Find(this.outputControl.GetSelectedText());
                return;
            }

            if(this.ActiveControl == this.resultControl) {
                FindReplaceManager.Instance.Find(this.resultControl.GetSelectedText());
                return;
            }

            FindReplaceManager.Instance.Find(this.editorFindReplaceHandler.GetSelectedText());
        }

		/// <summary>Replace.</summary>  
        [UltraToolHandler("editFindAndReplaceReplace")]
        public void OnEditFindReplaceReplace(ToolClickEventArgs e) {
            // The editor is focused first, so replace always works on the editor, even if output
            // or results was active. The replacement text starts empty.
            this.editor.Select();

            string searchText = this.editorFindReplaceHandler.GetSelectedText();
			FindReplaceManager.Instance.Replace(searchText, String.Empty);
        }

        /// <summary>Go To.</summary>  
        [UltraToolHandler("editGoto")]
        public void OnEditGoto(ToolClickEventArgs e) {
            // The dialog works with 1-based line numbers, while the SyntaxEditor uses 0-based
            // indexes, hence the +1 here and the -1 after OK.
            GotoLineForm form = new GotoLineForm();
            form.TotalLines = editor.SyntaxEditor.Document.Lines.Count;
            form.CurrentLine = editor.SyntaxEditor.SelectedView.CurrentDocumentLine.Index + 1;

            if(form.ShowDialog(this) == DialogResult.OK) {
                // The entry is clamped into the document. With 10 lines, entering 0 gives -1,
                // which becomes 0; entering 15 gives 14, which becomes 9.
                int line = form.CurrentLine - 1;
                if(line < 0) {
                    line = 0;
                } else if(line >= editor.SyntaxEditor.Document.Lines.Count) {
                    line = editor.SyntaxEditor.Document.Lines.Count - 1;
                }

                // The jump happens only on OK; Cancel leaves the caret where it was.
                editor.SyntaxEditor.SelectedView.GoToLine(line);
            }

            // The editor takes the focus back after OK, Cancel or Escape, also when it is still the
            // form's active control (under Mono closing the dialog does not give it back).
            SelectEditorControl(true);
        }

        /// <summary>Insert File As Text.</summary>  
        [UltraToolHandler("editInsertFileAsText")]
        public void OnEditInsertFileAsText(ToolClickEventArgs e) {
            // The dialog also returns the encoding the user picked, and the file is read with that
            // encoding instead of a default.
            EncodingOpenFileDialogEx d = new EncodingOpenFileDialogEx();
            d.Filter = SqlScriptFilter;
            d.Multiselect = false;

            if(DialogResult.OK == d.ShowDialog(this)) {
                try {
                    // The whole file is read into one string before the editor is touched, so a
                    // read failure inserts nothing.
                    string text = EncodedFile.ReadText(d.FileName, d.Encoding);

                    // The text replaces the current selection, or is inserted at the caret if
                    // nothing is selected, and is recorded as a Paste modification.
                    editor.SyntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.Paste, text);
                } catch(Exception ex) {
                    // Read or insert failures are caught and passed to the standard exception
                    // processing with this form and its log; the dialog itself is not reopened.
                    Lawg.StdExceptionProcessing("Unable to read the given file.", this, Log, ex);
                }
            }
        }

        /// <summary>IntelliPrompt DB Connection Enabled.</summary>  
        [UltraToolHandler("editIntelliPromptDBConnectionEnabled")]
        public void OnEditIntelliPromptDBConnectionEnabled(ToolClickEventArgs e) {
            // The change is skipped while no EditManager exists. Otherwise the checked state of
            // the button becomes the new setting.
            if(this.editor.EditManager != null) {
                StateButtonTool tool = e.Tool as StateButtonTool;
                this.editor.EditManager.IntelliPromptDbConnectionEnabled = tool.Checked;
            }
        }

        /// <summary>IntelliPrompt Enabled.</summary>  
        [UltraToolHandler("editIntelliPromptEnabled")]
        public void OnEditIntelliPromptEnabled(ToolClickEventArgs e) {
            // Same pattern as the DB connection switch above, applied to IntelliPrompt as a whole.
            if(this.editor.EditManager != null) {
                StateButtonTool tool = e.Tool as StateButtonTool;
                this.editor.EditManager.IntelliPromptEnabled = tool.Checked;
            }
        }

        /// <summary>Hide Selection.</summary>  
        [UltraToolHandler("editOutliningHideSelection")]
        public void OnEditOutliningHideSelection(ToolClickEventArgs e) {
            // An outlining node is made from the current selection. If one is created, the
            // selection start is moved to the node's end before the node collapses, so the
            // selection no longer starts inside the hidden range.
            OutliningNode node = editor.SyntaxEditor.SelectedView.CreateOutliningNodeFromSelection(null);
            if(null != node) {
                editor.SyntaxEditor.SelectedView.Selection.StartOffset = node.EndOffset;
                node.Expanded = false;
            }
        }

        /// <summary>Insert Snippet.</summary>  
        [UltraToolHandler("editIntelliPromptInsertSnippet")]
        public void OnEditIntelliPromptInsertSnippet(ToolClickEventArgs e) {
            // Snippet insertion and surround-with are handled by the editor wrapper; these
            // handlers only open them.
            this.editor.ShowInsertSnippet();
        }

        /// <summary>Surround With.</summary>
        [UltraToolHandler("editIntelliPromptSurroundWith")]
        public void OnEditIntelliPromptSurroundWith(ToolClickEventArgs e) {
            this.editor.ShowSurroundWith();
        }

        /// <summary>Start Automatic Outlining.</summary>  
        [UltraToolHandler("editOutliningStartAutomaticOutlining")]
        public void OnEditOutliningStartAutomaticOutlining(ToolClickEventArgs e) {
            // The tool states are refreshed after the mode changes so the outlining menu matches
            // the new mode.
            editor.SyntaxEditor.Document.Outlining.Mode = OutliningMode.Automatic;
            this.UpdateEditOutliningTools(true);
        }

        /// <summary>Stop Hiding Current.</summary>  
        [UltraToolHandler("editOutliningStopHidingCurrent")]
        public void OnEditOutliningStopHidingCurrent(ToolClickEventArgs e) {
            // Finds the outlining node at the caret. It is removed and only its own text range is
            // refreshed, using the offsets read from the removed node.
            OutliningNode node = editor.SyntaxEditor.Document.Outlining.RootNode.FindNodeRecursive(editor.SyntaxEditor.Caret.Offset);
            if(null != node) {
                editor.SyntaxEditor.Document.Outlining.Remove(node, false);
                TextRange textRange = new TextRange(node.StartOffset, node.EndOffset);
                editor.SyntaxEditor.RefreshOutlining(textRange);
            }
        }

        /// <summary>Stop Outlining.</summary>  
        [UltraToolHandler("editOutliningStopOutlining")]
        public void OnEditOutliningStopOutlining(ToolClickEventArgs e) {
            // All nodes are cleared and the mode is set to manual. The whole view is then
            // refreshed and the outlining tools updated.
            editor.SyntaxEditor.Document.Outlining.Clear();
            editor.SyntaxEditor.Document.Outlining.Mode = OutliningMode.Manual;
            editor.SyntaxEditor.RefreshOutlining();
            this.UpdateEditOutliningTools(true);
        }

        /// <summary>Toggle All Outlining.</summary>  
        [UltraToolHandler("editOutliningToggleAllOutlining")]
        public void OnEditOutliningToggleAllOutlining(ToolClickEventArgs e) {
            // The caret offset and the root are read once, and every lookup below uses them.
            OutliningNode rootNode = editor.SyntaxEditor.Document.Outlining.RootNode;
            int caretPosition = editor.SyntaxEditor.Caret.Offset;

            // Decides between collapsing and expanding everything. The default is expanded, so an
            // empty outline leads to a collapse call on an empty root.
            bool expanded = true;
            if(0 < rootNode.Count) {
                //determine expansion based on 1st node
                expanded = rootNode[0].Expanded;
            }

            //try the current node
            OutliningNode node = rootNode.FindNodeRecursive(caretPosition);
            // The node at the caret overrides the first node's state. If there is none and the
            // caret is past 0, the node at caret-1 is tried, which finds a node the caret sits
            // just after.
            if(null != node) {
                expanded = node.Expanded;
            } else if(0 < caretPosition) {
                //try the previous node
                node = rootNode.FindNodeRecursive(caretPosition - 1);
                if(null != node) {
                    expanded = node.Expanded;
                }
            }

            //toggle
            if(expanded) {
                // One decision flips all descendants. For example, if the node under the caret is
                // collapsed, every node is expanded, even those that were already expanded.
                rootNode.CollapseDescendants();
            } else {
                rootNode.ExpandDescendants();
            }
        }

        /// <summary>Toggle Current Outlining.</summary>  
        [UltraToolHandler("editOutliningToggleOutliningExpansion")]
        public void OnEditOutliningToggleOutliningExpansion(ToolClickEventArgs e) {
            // Uses the same caret, then caret-1 lookup as toggle-all, but flips only the node
            // found; if neither lookup finds a node, nothing happens.
            OutliningNode rootNode = editor.SyntaxEditor.Document.Outlining.RootNode;
            int caretPosition = editor.SyntaxEditor.Caret.Offset;

            //try the current node
            OutliningNode node = rootNode.FindNodeRecursive(caretPosition);
            if(null != node) {
                node.ToggleExpansion();
            } else if(0 < caretPosition) {
                //try the previous node
                node = rootNode.FindNodeRecursive(caretPosition - 1);
                if(null != node) {
                    node.ToggleExpansion();
                }
            }
        }

        /// <summary>Paste.</summary>  
        [UltraToolHandler("editPaste")]
        public void OnEditPaste(ToolClickEventArgs e) {
            // Data that is a Snippet is not pasted here; only other clipboard data reaches the
            // editor. Unlike copy and cut, this handler does not check for focus.
            Snippet snippet = Clipboard.GetDataObject() as Snippet;
            if(snippet == null) {
                this.editor.SyntaxEditor.SelectedView.PasteFromClipboard();
            }
        }

        /// <summary>Redo.</summary>  
        [UltraToolHandler("editRedo")]
        public void OnEditRedo(ToolClickEventArgs e) {
            // Both the plain redo and the multi-level popup button do a single step through the
            // level-1 handler, which checks focus again.
            if(this.editor.ContainsFocus == false) return;
            this.OnEditRedoLevel1(e);
        }

        /// <summary>Multi-Level Redo.</summary>  
        [UltraToolHandler("editMultiLevelRedoPopup")]
        public void OnEditMultiLevelRedoPopup(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;
            this.OnEditRedoLevel1(e);
        }

        /// <summary>Redo 1 step.</summary>  
        [UltraToolHandler("editRedoLevel1")]
        public void OnEditRedoLevel1(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                // The EditManager is switched off while the document's redo runs, and the finally
                // block turns it back on even if Redo throws.
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Redo 2 steps.</summary>  
        [UltraToolHandler("editRedoLevel2")]
        public void OnEditRedoLevel2(ToolClickEventArgs e) {
            // The level handlers repeat the same single Redo call as many times as their level,
            // all inside one disabled window.
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Redo 3 steps.</summary>  
        [UltraToolHandler("editRedoLevel3")]
        public void OnEditRedoLevel3(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Redo 4 steps.</summary>  
        [UltraToolHandler("editRedoLevel4")]
        public void OnEditRedoLevel4(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Redo 5 steps.</summary>  
        [UltraToolHandler("editRedoLevel5")]
        public void OnEditRedoLevel5(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
                this.editor.SyntaxEditor.Document.UndoRedo.Redo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Select All.</summary>  
        [UltraToolHandler("editSelectAll")]
        public void OnEditSelectAll(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            this.editor.SyntaxEditor.SelectedView.Selection.SelectAll();
        }

        /// <summary>Insert System Variables.</summary>  
        [UltraToolHandler("editSystemVariablesInsert")]
        public void OnEditSystemVariablesInsert(ToolClickEventArgs e) {
            this.editor.EditManager?.ShowSystemVariableMemberList();
        }

        /// <summary>Undo.</summary>  
        [UltraToolHandler("editUndo")]
        public void OnEditUndo(ToolClickEventArgs e) {
            // Plain undo and the multi-level popup button both undo one step through the level-1
            // handler.
            if(this.editor.ContainsFocus == false) return;
            this.OnEditUndoLevel1(e);
        }

        /// <summary>Multi-Level Undo.</summary>  
        [UltraToolHandler("editMultiLevelUndoPopup")]
        public void OnEditMultiLevelUndoPopup(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;
            this.OnEditUndoLevel1(e);
        }

        /// <summary>Undo 1 step.</summary>  
        [UltraToolHandler("editUndoLevel1")]
        public void OnEditUndoLevel1(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                // Mirrors redo: the EditManager is off only for the undo call and is re-enabled in
                // finally.
                this.editor.EditManager.Enabled = false;
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Undo 2 steps.</summary>  
        [UltraToolHandler("editUndoLevel2")]
        public void OnEditUndoLevel2(ToolClickEventArgs e) {
            // Levels 2 to 5 call Undo that many times in a row inside one disabled window.
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Undo 3 steps.</summary>  
        [UltraToolHandler("editUndoLevel3")]
        public void OnEditUndoLevel3(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Undo 4 steps.</summary>  
        [UltraToolHandler("editUndoLevel4")]
        public void OnEditUndoLevel4(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Undo 5 steps.</summary>  
        [UltraToolHandler("editUndoLevel5")]
        public void OnEditUndoLevel5(ToolClickEventArgs e) {
            if(this.editor.ContainsFocus == false) return;

            try {
                this.editor.EditManager.Enabled = false;

                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
                this.editor.SyntaxEditor.Document.UndoRedo.Undo();
            } finally {
                this.editor.EditManager.Enabled = true;
            }
        }

        /// <summary>Output.</summary>  
        [UltraToolHandler("viewOutput")]
        public void OnViewOutput(ToolClickEventArgs e) {
            // Output and results are shown through the form's own ShowOutput and ShowResults
            // methods.
            this.ShowOutput(true, true);
        }

        /// <summary>Results.</summary>  
        [UltraToolHandler("viewResults")]
        public void OnViewResults(ToolClickEventArgs e) {
            this.ShowResults(true, true);
        }

        /// <summary>Schema Identical.</summary>  
        [UltraToolHandler("queryAggregationTypeIdenticalSchema")]
        public void OnQueryAggregationTypeIdenticalSchema(ToolClickEventArgs e) {
            // Only records the choice in aggregationType; nothing is re-run here.
            this.aggregationType = AggregationType.IdenticalSchema;
        }

        /// <summary>Table Position.</summary>
        [UltraToolHandler("queryAggregationTypeByTablePosition")]
        public void OnQueryAggregationTypeByTablePosition(ToolClickEventArgs e) {
            this.aggregationType = AggregationType.ByTablePosition;
        }

        /// <summary>Cancel Executing Query (Ctrl-C).</summary>  
        [UltraToolHandler("queryCancelExecutingQuery")]
        public void OnQueryCancelExecutingQuery(ToolClickEventArgs e) {
            // The returned flag is ignored here, since a toolbar click needs no answer.
            this.AskCancelExecutingQuery();
        }

        /// <summary>
        /// Asks the user to confirm cancelling the scheduled or running script execution
        /// </summary>
        /// <returns>true if the execution is canceled or nothing is executing; else false</returns>
        public bool AskCancelExecutingQuery() {
            // Checks in a fixed order: a scheduled delayed run first, then the database
            // executioner, then the general executioner. Only the first matching case asks the
            // user anything.
            if(this.delayTimerEnabled == true) {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Are you sure to cancel the schedeled script execution?",
                    "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo);

                // Tools are refreshed after the dialog closes, whatever the answer was.
                ToolManager.Instance.Update();

                if(result == System.Windows.Forms.DialogResult.Yes) {
                    // Answering Yes cancels the scheduled run, whether it runs on a connection or
                    // on a container.
                    this.CancelDelayExecuteScript();
                    return true;
                }

                return false;
            }
            else if(this.databaseExecutioner != null && this.databaseExecutioner.IsExecuting == true && this.databaseExecutioner.Canceling == false) {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Are you sure to cancel the script execution?",
                    "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo);

                ToolManager.Instance.Update();

                if(result == System.Windows.Forms.DialogResult.Yes) {
                    // The field is checked again after the modal dialog returns; if it has become
                    // null, false is returned although the user said Yes.
                    if(this.databaseExecutioner != null) {
                        // Cancel is asked for and the status panel is set to show the cancel in
                        // progress; the method does not wait for the cancel to finish.
                        this.databaseExecutioner.Cancel(false, true);
                        this.UpdateStatusPanel(false, "Canceling Script");
                        return true;
                    }
                }

                return false;
            }
            else if(this.executioner != null && this.executioner.IsExecuting == true && this.executioner.Canceling == false) {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Are you sure to cancel the script execution?",
                    "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo);

                ToolManager.Instance.Update();

                if(result == System.Windows.Forms.DialogResult.Yes) {
                    if(this.executioner != null) {
                        this.executioner.Cancel(false, true);
                        this.UpdateStatusPanel(false, "Canceling Script");
                        return true;
                    }
                }

                return false;
            }

            // Nothing is scheduled or running, or the running work is already canceling, so the
            // caller may go on as if cancelled.
            return true;
        }
    }
}
