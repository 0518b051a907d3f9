/*
 * Shows output text in a SyntaxEditor, split into named categories that the user picks from the
 * "outputCategories" combo box on the control's single toolbar. The editor holds the live text of
 * the category on show, and categoryTextHash holds the text saved for each category. When a tool
 * activates, BeforeToolActivate stores the editor text under the selected category. When the combo
 * value changes, SetCategory rebuilds the combo from Categories, reselects an item and loads that
 * category's stored text into the editor. AppendMessage writes either to the editor or into a
 * stored category text. Both methods re-enter themselves on the control's thread when called from
 * another thread. Find requests go to a SyntaxEditorFindReplaceHandler bound to the editor, while
 * marking and replacing are refused.
 */
#region Using

using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Web;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using ActiproSoftware.SyntaxEditor;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using System.Collections;
using System.Drawing;

#endregion Using

namespace PeltaVik.Combine
{
	/// <summary>
	/// The output control derived from <b>PeltaVik.UI.BaseUserControl</b>.
	/// </summary>
	public class OutputControl : BaseUserControl, IFindReplaceHandler
	{
		#region Delegates
		
		#region AppendMessageDelegate
		private delegate void AppendMessageDelegate(string category, string message);
		#endregion AppendMessageDelegate
		
		#region SetCategoryDelegate
		private delegate void SetCategoryDelegate(string category, bool clearText);
		#endregion SetCategoryDelegate

		#endregion Delegates
		
		#region Fields

		#region categories
		private StringCollection categories = new StringCollection();
		#endregion categories

		#region categoryTextHash
		private Hashtable categoryTextHash = new Hashtable();
		#endregion categoryTextHash

		#region editorFindReplaceHandler
		private SyntaxEditorFindReplaceHandler editorFindReplaceHandler;
		#endregion editorFindReplaceHandler
        private SyntaxEditor editor;
        private UltraToolbarsManager toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OutputControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OutputControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OutputControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OutputControl_Toolbars_Dock_Area_Bottom;
        private System.ComponentModel.IContainer components;

		#endregion Fields

		#region OutputControl

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <b>OutputControl</b> class with the specified options.
		/// </summary>
		public OutputControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// This must follow InitializeComponent, because the editor field is only assigned
			// there and would still be null before it.
			editorFindReplaceHandler = new SyntaxEditorFindReplaceHandler(editor, false);
		}

		#endregion Constructor

		#endregion OutputControl

		#region Methods

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the toolbarsManager, since it was constructed with
			// this.components; the editor and dock areas are child controls, and base.Dispose
			// releases them.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Dispose

		#region OnEditFindReplaceFind

		/// <summary>
		/// Handles the ClickEvent of the <b>editFindReplaceFind</b> tool in the 
		/// <b>FindReplaceEntry</b> toolbar.
		/// </summary>
		/// <param name="e"><see cref="ToolClickEvent"/> returned by the control containing the associated
		/// event.
		/// </param>
		/// <example> See related example in the <see cref="PeltaVik.UI.UltraToolbarExs.UltraToolHandlerAttribute"/> topic.</example>
		[PeltaVik.UI.UltraToolbarExs.UltraToolHandler("editFindAndReplaceFind")]
		public void OnEditFindReplaceFind(ToolClickEventArgs e)
		{
			// The selection is read through editorFindReplaceHandler, the same source that
			// GetSelectedText below uses.
			FindReplaceManager.Instance.Find(editorFindReplaceHandler.GetSelectedText());
		}

		#endregion OnEditFindReplaceFind

		#region Reset

		/// <summary>
		/// Resets the control to its default state.
		/// </summary>
		public virtual void Reset()
		{
			// Only the category list is cleared; the editor text and categoryTextHash are left
			// alone, so saved per-category text survives a reset.
			this.ResetCategories();
		}

		#endregion Reset

		#region ResetCategories

		/// <summary>
		/// Resets the Categories property to its default value.
		/// </summary>
		public virtual void ResetCategories()
		{
			// The Categories setter accepts null, hence this guard. Clear keeps the same
			// collection instance, so any outside reference to it also sees the empty list.
			if (this.Categories == null)
			{
				this.Categories = new StringCollection();
			}
			else
			{
				this.Categories.Clear();
			}
		}

		#endregion ResetCategories

		#region SetCategory

		/// <summary>
		/// Sets the current category based on the specified value.
		/// </summary>
		/// <param name="category">
		/// The category to set active.</param>
		/// <param name="clearText">
		/// <b>true</b> to clear the text of the category set active; otherwise, <b>false</b>.</param>
		public virtual void SetCategory(string category, bool clearText)
		{
			// Thread-safe
			if (this.InvokeRequired == true)
			{
				// BeginInvoke followed at once by EndInvoke blocks the calling thread until the
				// control's thread has run the call, so the category is in place before this
				// method returns.
				IAsyncResult async = this.BeginInvoke(new SetCategoryDelegate(this.SetCategory), new object[] {category, clearText});
				this.EndInvoke(async);
			}
			else
			{
				// Clearing the items and setting SelectedIndex below could raise ToolValueChanged,
				// whose handler calls SetCategory again; switching the event off prevents that
				// re-entry.
				this.toolbarsManager.EventManager.SetEnabled(ToolbarEventIds.ToolValueChanged, false);
				try
				{
					// If no tool has this key, the method does nothing, and the finally block
					// still switches the event back on.
					ComboBoxTool tool = this.toolbarsManager.Tools["outputCategories"] as ComboBoxTool;
					if (tool != null)
					{
						string currentCategory = string.Empty;
						if (tool.SelectedItem != null)
						{
							currentCategory = tool.SelectedItem.ToString();
						}
						// An empty category means "keep whatever is selected now".
						if (category.Length == 0)
							category = currentCategory;
						// The items are rebuilt from Categories on every call, so the combo picks
						// up any names added to the collection since the last call.
						tool.ValueList.ValueListItems.Clear();
						foreach(string item in this.Categories)
						{
							ValueListItem valueListItem = new ValueListItem();
							valueListItem.DataValue = item;
							valueListItem.DisplayText = item;
							tool.ValueList.ValueListItems.Add(valueListItem);
						}
						// The first match wins. An empty category (empty argument and no prior
						// selection) selects index 0, and a name that matches no item leaves the
						// index unset.
						for (int i = 0; i < tool.ValueList.ValueListItems.Count; i++)
						{
							ValueListItem item = tool.ValueList.ValueListItems[i];
							if (category.Length == 0 || category == item.DisplayText)
							{
								tool.SelectedIndex = i;
								break;
							}
						}

						// Storing an empty string makes the Contains check below true, so the
						// editor is emptied for that category.
						if (clearText == true)
						{
							this.categoryTextHash[category] = string.Empty;
						}
						// A category that has never been saved to shows an empty editor.
						if (this.categoryTextHash.Contains(category))
						{
							this.editor.Text = this.categoryTextHash[category].ToString();
						}
						else
						{
							this.editor.Text = string.Empty;
						}
					}
				}
				finally
				{
					// This sits in finally so that an exception during the rebuild cannot leave
					// ToolValueChanged switched off.
					this.toolbarsManager.EventManager.SetEnabled(ToolbarEventIds.ToolValueChanged, true);
				}
			}
		}

		#endregion SetCategory

		#region ShouldSerialize

		/// <summary>
		/// Gets a value indicating whether any properties should be serialized.
		/// </summary>
		/// <returns>
		/// <b>true</b> if any properties should be serialized; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerialize()
		{
			return (
				this.ShouldSerializeCategories()
				);
		}

		#endregion ShouldSerialize

		#region ShouldSerializeCategories

		/// <summary>
		/// Determines if the <b>Categories</b> property should be persisted.
		/// </summary>
		public virtual bool ShouldSerializeCategories()
		{
			// Only a non-empty list is persisted; an empty list is the default state that
			// ResetCategories produces.
			return (this.Categories.Count != 0);
		}

		#endregion ShouldSerializeCategories

		#region toolbarsManager_BeforeToolActivate

		/// <summary>
		/// Handles the <see cref="ToolbarsManager.BeforeToolActivate"/> event.
		/// </summary>
		/// <param name="sender">
		/// The sender of the event.</param>
		/// <param name="e">
		/// The event arguments.</param>
		private void toolbarsManager_BeforeToolActivate(object sender, CancelableToolEventArgs e)
		{
			// This runs for any tool activation and does not check which tool it is. Example: with
			// "Build" selected and "ok" in the editor, opening the combo stores "ok" under "Build"
			// before SetCategory loads the newly chosen category.
			ComboBoxTool tool = this.toolbarsManager.Tools["outputCategories"] as ComboBoxTool;
			if (tool != null)
			{
				string category = string.Empty;
				if (tool.SelectedItem != null)
				{
					category = tool.SelectedItem.ToString();
				}
				// With nothing selected, nothing is saved, so no text gets stored under an empty
				// key from here.
				if (category.Length > 0)
				{
					this.categoryTextHash[category] = this.editor.Text;
				}
			}
		}

		#endregion toolbarsManager_BeforeToolActivate

		#region toolbarsManager_ToolClick

		/// <summary>
		/// Handles the <see cref="ToolbarsManager.ToolClick"/> event.
		/// </summary>
		/// <param name="sender">
		/// The sender of the event.</param>
		/// <param name="e">
		/// The event arguments.</param>
		/// <remarks>
		/// <para>The <see cref="BaseUserControl.HandleToolClick"/> method is used to 
		/// handle all tool click events.</para></remarks>
		/// <example> See related example in the <see cref="PeltaVik.UI.UltraToolbarExs.UltraToolHandlerAttribute"/> topic.</example>
		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			base.HandleToolClick(e);
		}

		#endregion toolbarsManager_ToolClick

		#region toolbarsManager_ToolValueChanged

		/// <summary>
		/// Handles the <see cref="ToolbarsManager.ToolValueChanged"/> event.
		/// </summary>
		/// <param name="sender">
		/// The sender of the event.</param>
		/// <param name="e">
		/// The event arguments.</param>
		private void toolbarsManager_ToolValueChanged(object sender, ToolEventArgs e)
		{
			// Passing an empty category makes SetCategory keep the item the user just picked.
			// Because SetCategory switches this event off while it works, it does not fire this
			// handler again.
			this.SetCategory(string.Empty, false);
		}

		#endregion toolbarsManager_ToolValueChanged

		#region AppendMessage

		/// <summary>
		/// Appends a message with the specified arguments to this textbox.
		/// </summary>
		/// <param name="category">
		/// The category of the message to append.</param>
		/// <param name="message">
		/// The message to append.</param>
		public void AppendMessage(string category, string message)
		{
			// Thread-safe
			if (this.InvokeRequired == true)
			{
				// This uses the same blocking re-entry as SetCategory, so the text has been placed
				// before a caller on another thread continues.
				IAsyncResult async = this.BeginInvoke(new AppendMessageDelegate(this.AppendMessage), new object[] {category, message});
				this.EndInvoke(async);
			}
			else
			{
				// Text for the shown category, or for one the combo does not list, goes to the
				// editor; text for another listed category is added to that category's saved text.
				ComboBoxTool tool = this.toolbarsManager.Tools["outputCategories"] as ComboBoxTool;
				string currentCategory = string.Empty;
				if (tool != null && tool.SelectedItem != null)
				{
					currentCategory = tool.SelectedItem.ToString();
				}
				// Example: with "Build" shown and "Errors" listed, AppendMessage("Errors", "x")
				// adds "x" to the saved text for "Errors" and leaves the editor unchanged. A null
				// category, or one not in Categories, writes to the editor instead.
				if (category == null || category.Length == 0 || category == currentCategory || !this.Categories.Contains(category))
				{
					editor.Document.AppendText(message);
				}
				else
				{
					// The Hashtable indexer returns null for a missing key, so a category with no
					// saved text starts from an empty string.
					object saved = this.categoryTextHash[category];
					this.categoryTextHash[category] = (saved == null ? string.Empty : saved.ToString()) + message;
				}
			}
		}

		#endregion AppendMessage
		
		#region AppendMessageLine

		/// <summary>
		/// Appends a message with the specified arguments followed by a line feed.
		/// </summary>
		/// <param name="category">
		/// The category of the message to append.</param>
		/// <param name="message">
		/// The message to append.</param>
		public void AppendMessageLine(string category, string message)
		{
			// The line ending is added before the call is marshalled, so it lands in whichever
			// store AppendMessage picks.
			this.AppendMessage(category, message + Environment.NewLine);
		}

		#endregion AppendMessageLine

		#endregion Methods

		#region Properties

		#region Categories

		/// <summary>
		/// Gets or sets a collection containing all categories in the output control.
		/// </summary>
		public virtual StringCollection Categories
		{
			get
			{
				return this.categories;
			}
			// Replacing the collection does not touch the combo, which shows the new names only
			// after the next SetCategory call.
			set
			{
				this.categories = value;
			}
		}

		#endregion Categories

		#endregion Properties
        #region InitializeComponent

        /// <summary>
        /// The key "outputCategories" names both the toolbar tool and the root tool that carries
        /// the caption and ValueList. SetCategory, AppendMessage and BeforeToolActivate look the
        /// tool up by this key and only check for null, so a renamed key would quietly turn off
        /// category switching.
        /// </summary>
        private void InitializeComponent()
        {
        this.components = new System.ComponentModel.Container();
        Document document1 = new Document();
        Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
        Infragistics.Win.UltraWinToolbars.ComboBoxTool outputCategoriesTool = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("outputCategories");
        Infragistics.Win.UltraWinToolbars.ComboBoxTool outputCategoriesTool1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("outputCategories");
        Infragistics.Win.ValueList comboBoxTool1_valueList = new Infragistics.Win.ValueList(0);
        this.editor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
        this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
        this._OutputControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._OutputControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._OutputControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._OutputControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
        this.SuspendLayout();
        // 
        // editor
        // 
        this.editor.AcceptsTab = false;
        this.editor.CutCopyDragWithRtf = false;
        this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
        this.editor.Document = document1;
        this.editor.IndentType = ActiproSoftware.SyntaxEditor.IndentType.None;
        this.editor.KeyPressTriggersEnabled = false;
        this.editor.Location = new System.Drawing.Point(0, 52);
        this.editor.Name = "editor";
        this.editor.Size = new System.Drawing.Size(528, 188);
        this.editor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
        this.editor.TabIndex = 4;
        this.editor.UnicodeEnabled = true;
        // 
        // toolbarsManager
        // 
        this.toolbarsManager.DesignerFlags = 1;
        this.toolbarsManager.DockWithinContainer = this;
        this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
        this.toolbarsManager.ShowFullMenusDelay = 500;
        this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
        ultraToolbar1.DockedColumn = 0;
        ultraToolbar1.DockedRow = 0;
        ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
        ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
        ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
        ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
        ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
        ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
        ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
        ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
        ultraToolbar1.Settings.PaddingLeft = 3;
        ultraToolbar1.ShowInToolbarList = false;
        ultraToolbar1.Text = "onlyToolbar";
        ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            outputCategoriesTool});
        this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
        outputCategoriesTool1.SharedProps.Caption = "Categories";
        outputCategoriesTool1.SharedProps.Category = "Output";
        outputCategoriesTool1.SharedProps.Spring = true;
        outputCategoriesTool1.ValueList = comboBoxTool1_valueList;
        this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            outputCategoriesTool1});
        this.toolbarsManager.BeforeToolActivate += new Infragistics.Win.UltraWinToolbars.CancelableToolEventHandler(this.toolbarsManager_BeforeToolActivate);
        this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
        this.toolbarsManager.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.toolbarsManager_ToolValueChanged);
        // 
        // _OutputControl_Toolbars_Dock_Area_Left
        // 
        this._OutputControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._OutputControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
        this._OutputControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
        this._OutputControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
        this._OutputControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 52);
        this._OutputControl_Toolbars_Dock_Area_Left.Name = "_OutputControl_Toolbars_Dock_Area_Left";
        this._OutputControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 188);
        this._OutputControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
        // 
        // _OutputControl_Toolbars_Dock_Area_Right
        // 
        this._OutputControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._OutputControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
        this._OutputControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
        this._OutputControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
        this._OutputControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(528, 52);
        this._OutputControl_Toolbars_Dock_Area_Right.Name = "_OutputControl_Toolbars_Dock_Area_Right";
        this._OutputControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 188);
        this._OutputControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
        // 
        // _OutputControl_Toolbars_Dock_Area_Top
        // 
        this._OutputControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._OutputControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
        this._OutputControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
        this._OutputControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
        this._OutputControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
        this._OutputControl_Toolbars_Dock_Area_Top.Name = "_OutputControl_Toolbars_Dock_Area_Top";
        this._OutputControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(528, 52);
        this._OutputControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
        // 
        // _OutputControl_Toolbars_Dock_Area_Bottom
        // 
        this._OutputControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._OutputControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
        this._OutputControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
        this._OutputControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
        this._OutputControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 240);
        this._OutputControl_Toolbars_Dock_Area_Bottom.Name = "_OutputControl_Toolbars_Dock_Area_Bottom";
        this._OutputControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(528, 0);
        this._OutputControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
        // 
        // OutputControl
        // 
        this.Controls.Add(this.editor);
        this.Controls.Add(this._OutputControl_Toolbars_Dock_Area_Left);
        this.Controls.Add(this._OutputControl_Toolbars_Dock_Area_Right);
        this.Controls.Add(this._OutputControl_Toolbars_Dock_Area_Top);
        this.Controls.Add(this._OutputControl_Toolbars_Dock_Area_Bottom);
        this.Name = "OutputControl";
        this.Size = new System.Drawing.Size(528, 240);
        ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
        this.ResumeLayout(false);

        }
        #endregion InitializeComponent
        #region IFindReplaceHandler Members
        #region Find

        /// <summary>
        /// Find is forwarded to the handler bound to the editor in the constructor, so it searches
        /// the editor text currently shown.
        /// </summary>
        public FindReplaceResult Find(FindReplaceDirection direction)
		{
			return this.editorFindReplaceHandler.Find(direction);
		}

		#endregion Find

		#region GetSelectedText

		public string GetSelectedText()
		{
			return this.editorFindReplaceHandler.GetSelectedText();
		}

		#endregion GetSelectedText

		#region MarkAll

		/// <summary>
		/// Only finding is offered: MarkAll, Replace and ReplaceAll each return NotSupported
		/// without touching the editor.
		/// </summary>
		public FindReplaceResult MarkAll()
		{
			return FindReplaceResult.NotSupported;
		}

		#endregion MarkAll

		#region Replace

		public FindReplaceResult Replace(FindReplaceDirection direction)
		{
			return FindReplaceResult.NotSupported;
		}

		#endregion Replace

		#region ReplaceAll

		public FindReplaceResult ReplaceAll()
		{
			return FindReplaceResult.NotSupported;
		}

		#endregion ReplaceAll

		#region UpdateOptions

		/// <summary>
		/// Option updates are forwarded to the editor handler as well, so find and its options stay
		/// consistent.
		/// </summary>
		public bool UpdateOptions()
		{
			return this.editorFindReplaceHandler.UpdateOptions();
		}

		#endregion UpdateOptions
		#endregion IFindReplaceHandler Members
    }
}
