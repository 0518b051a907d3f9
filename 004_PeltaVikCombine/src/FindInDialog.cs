/*
 * Dialog that collects find settings: the search text, match case, match whole word, and an
 * optional regular expression or wildcard mode. The settings are loaded from and saved to the
 * shared FindReplaceManager.Instance. The constructor restores the window state, loads the stored
 * settings and sets which editor buttons are shown. Clicking Find builds a FindOptions from the
 * controls and tries CreateRegex on it. If that throws, the error is reported and the dialog stays
 * open; otherwise the settings are saved and the dialog closes with OK. The editor buttons open
 * popup menus, and each menu item inserts its Tag string into the search text.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Diagnostics;
using PeltaVik.Text.Find;
using log4net;
using PeltaVik.UI;

namespace PeltaVik.Combine
{
	public class FindInDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Logger passed to Lawg.StdExceptionProcessing when building the search fails.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor findText;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label1;
		private UltraToolbarsManager toolbarsManager;
		private System.Windows.Forms.CheckBox matchWholeWordCheckBox;
		private System.Windows.Forms.CheckBox matchCaseCheckBox;
		private System.Windows.Forms.ComboBox searchTypeDropDownList;
		private System.Windows.Forms.CheckBox searchTypeCheckBox;
		private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _FindInDialog_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _FindInDialog_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Bottom;
		private UltraToolbarsDockArea _FindInDialog_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _FindInDialog_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.Button findButton;
		
		public FindInDialog()
		{
			InitializeComponent();
			if (! DesignMode)
			{
				UI.FormExs.FormSettings.Instance.RestoreState(this, false);
				LoadOptions();
				// Called explicitly because LoadOptions raises CheckedChanged only when the
				// checked state actually changes. With a Normal search type the box stays
				// unchecked, so without this call both editor buttons would stay visible.
				UpdateFindTextButtons();
			}
		}

		/// <summary>
		/// Builds a new FindOptions on each read. When Use is unchecked, TextType keeps the
		/// FindOptions default. Index 0 ("Regular expressions") maps to RegEx, and every other
		/// index maps to Wildcard.
		/// </summary>
		public FindOptions Options
		{
			get
			{
				FindOptions options = new FindOptions();
				options.MatchCase = matchCaseCheckBox.Checked;
				options.MatchWholeWord = matchWholeWordCheckBox.Checked;
				options.Text = findText.Text; 
				if (searchTypeCheckBox.Checked == true)
				{
					if (searchTypeDropDownList.SelectedIndex == 0)
					{
						options.TextType = FindTextType.RegEx;
					}
					else
					{
						options.TextType = FindTextType.Wildcard;
					}
				}
				return options;
			}
		}

	
		private void findButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				FindOptions options = Options;
				// Serves as validation: any exception ends the click without saving and without
				// setting DialogResult.
				options.CreateRegex();
			}
			catch (Exception exc)
			{
				Lawg.StdExceptionProcessing("An error occurred while initializing search.", this, log, exc);
				return;
			}	
			// Settings are saved only after CreateRegex succeeds.
			SaveOptions();
			this.DialogResult = DialogResult.OK;
		}

		private void findText_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			
			// Top-right corner of the editor in client coordinates, for example (96 + 264, 8) =
			// (360, 8), then converted to screen coordinates for the popup.
			Point location = new Point(findText.Location.X + findText.Size.Width, findText.Location.Y);

			location = this.PointToScreen(location);

			if ("regEx" == e.Button.Key)
			{				
				toolbarsManager.ShowPopup("regExPopup", findText, location);
			}
			else if ("wildCard" == e.Button.Key)
			{
				toolbarsManager.ShowPopup("wildCardPopup", findText, location);
			}
		}

		private void findText_TextChanged(object sender, System.EventArgs e)
		{
			// Find stays disabled for empty text; the designer also starts it disabled.
			findButton.Enabled = findText.Text.Length > 0;
		}

		public void LoadOptions()
		{
			findText.Text = FindReplaceManager.Instance.FindText.Value;
			matchCaseCheckBox.Checked = FindReplaceManager.Instance.MatchCase.Value;
			matchWholeWordCheckBox.Checked = FindReplaceManager.Instance.MatchWholeWord.Value;
			// Normal leaves Use unchecked. RegEx selects index 0, and any other type, including
			// Normal, selects index 1.
			searchTypeCheckBox.Checked = (FindReplaceManager.Instance.SearchType.Value != SearchTypes.Normal);
			searchTypeDropDownList.SelectedIndex = (FindReplaceManager.Instance.SearchType.Value == SearchTypes.RegEx) ? 0 : 1;
			searchTypeDropDownList.Refresh();
		}

		public void SaveOptions()
		{
			FindReplaceManager.Instance.FindText.Value = findText.Text;
			FindReplaceManager.Instance.MatchCase.Value = matchCaseCheckBox.Checked;
			FindReplaceManager.Instance.MatchWholeWord.Value = matchWholeWordCheckBox.Checked;
			// Inverse of the mapping in LoadOptions, using the same index-0-is-RegEx rule as
			// Options.
			if (searchTypeCheckBox.Checked == true)
			{
				FindReplaceManager.Instance.SearchType.Value = (searchTypeDropDownList.SelectedIndex == 0) ? SearchTypes.RegEx : SearchTypes.Wildcard;
			}
			else
			{
				FindReplaceManager.Instance.SearchType.Value = SearchTypes.Normal;
			}
		}

		private void searchTypeCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateFindTextButtons();
			// The list can be changed only while Use is checked.
			searchTypeDropDownList.Enabled = searchTypeCheckBox.Checked;
		}

		private void searchTypeDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateFindTextButtons();
		}

		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Menu items share keys with the root tools, so the Tag is read from the root tool in
			// toolbarsManager.Tools. Tools without a string Tag, such as the popup menus, are
			// ignored.
			ToolBase tool = toolbarsManager.Tools[e.Tool.Key];
			if (tool.Tag is string)
			{
				// Replaces the selected text with the token.
				findText.SelectedText = tool.Tag as string;
			}
		}

		private void UpdateFindTextButtons()
		{
			// Shows at most one editor button, chosen by the same index rule as Options.
			if (searchTypeCheckBox.Checked == true)
			{
				if (searchTypeDropDownList.SelectedIndex == 0)
				{
					findText.ButtonsRight["regEx"].Visible = true;
					findText.ButtonsRight["regEx"].Enabled = true;
					findText.ButtonsRight["wildCard"].Visible = false;
				}
				else
				{
					findText.ButtonsRight["regEx"].Visible = false;
					findText.ButtonsRight["wildCard"].Visible = true;
					findText.ButtonsRight["wildCard"].Enabled = true;
				}
			}
			else
			{
				findText.ButtonsRight["regEx"].Visible = false;
				findText.ButtonsRight["wildCard"].Visible = false;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("regEx");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("wildCard");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindInDialog));
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPeriod");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExAsterisk");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPlusSign");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExHat");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExDollarSign");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashB");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashS");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashN");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBrackets");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBracketsNot");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPipe");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlash");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("regExPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPeriod");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExAsterisk");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPlusSign");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExHat");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExDollarSign");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashB");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashS");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashN");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBrackets");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBracketsNot");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPipe");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlash");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("wildCardPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardAsterisk");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardQuestionMark");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardPoundSign");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBrackets");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBracketsNot");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardAsterisk");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool46 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardQuestionMark");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool47 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardPoundSign");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool48 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBrackets");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool49 = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBracketsNot");
			this.findText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FindReplaceForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FindReplaceForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FindReplaceForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.matchWholeWordCheckBox = new System.Windows.Forms.CheckBox();
			this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
			this.searchTypeDropDownList = new System.Windows.Forms.ComboBox();
			this.searchTypeCheckBox = new System.Windows.Forms.CheckBox();
			this.findButton = new System.Windows.Forms.Button();
			this._FindInDialog_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FindInDialog_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FindInDialog_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FindInDialog_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.findText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// findText
			// 
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			editorButton2.Appearance = appearance1;
			editorButton2.Key = "regEx";
			editorButton2.Text = "";
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			editorButton1.Appearance = appearance2;
			editorButton1.Key = "wildCard";
			this.findText.ButtonsRight.Add(editorButton2);
			this.findText.ButtonsRight.Add(editorButton1);
			this.findText.Location = new System.Drawing.Point(96, 8);
			this.findText.Name = "findText";
			this.findText.Size = new System.Drawing.Size(264, 21);
			this.findText.TabIndex = 21;
			this.findText.WordWrap = false;
			this.findText.TextChanged += new System.EventHandler(this.findText_TextChanged);
			this.findText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.findText_EditorButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(374, 34);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 35;
			this.cancelButton.Text = "&Cancel";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 13);
			this.label1.TabIndex = 20;
			this.label1.Text = "Find &what:";
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			buttonTool16.SharedProps.Caption = ". Any single character";
			buttonTool16.Tag = ".";
			buttonTool17.SharedProps.Caption = "* Zero or more";
			buttonTool17.Tag = "*";
			buttonTool18.SharedProps.Caption = "+ One or more";
			buttonTool18.Tag = "+";
			buttonTool19.SharedProps.Caption = "^ Beginning of line";
			buttonTool19.Tag = "^";
			buttonTool20.SharedProps.Caption = "$ End of line";
			buttonTool20.Tag = "$";
			buttonTool21.SharedProps.Caption = "\\b Word boundry";
			buttonTool21.Tag = "\\b";
			buttonTool22.SharedProps.Caption = "\\s Whitespace";
			buttonTool22.Tag = "\\s";
			buttonTool23.SharedProps.Caption = "\\n Line break";
			buttonTool23.Tag = "\\n";
			buttonTool24.SharedProps.Caption = "[ ] Any one character in the set";
			buttonTool24.Tag = "[ ]";
			buttonTool25.SharedProps.Caption = "[^ ] Any one character not in the set";
			buttonTool25.Tag = "[^ ]";
			buttonTool26.SharedProps.Caption = "| Or";
			buttonTool26.Tag = "|";
			buttonTool27.SharedProps.Caption = "\\ Escape special character";
			buttonTool27.Tag = "\\";
			popupMenuTool2.SharedProps.Caption = "Regular Expression Popup";
			buttonTool31.InstanceProps.IsFirstInGroup = true;
			buttonTool36.InstanceProps.IsFirstInGroup = true;
			popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool28,
																							   buttonTool29,
																							   buttonTool30,
																							   buttonTool31,
																							   buttonTool32,
																							   buttonTool33,
																							   buttonTool34,
																							   buttonTool35,
																							   buttonTool36,
																							   buttonTool37,
																							   buttonTool38,
																							   buttonTool39});
			popupMenuTool3.SharedProps.Caption = "Wildcard Popup";
			buttonTool43.InstanceProps.IsFirstInGroup = true;
			popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool40,
																							   buttonTool41,
																							   buttonTool42,
																							   buttonTool43,
																							   buttonTool44});
			buttonTool45.SharedProps.Caption = "* Zero or more of any character";
			buttonTool45.Tag = "*";
			buttonTool46.SharedProps.Caption = "? Any single character";
			buttonTool46.Tag = "?";
			buttonTool47.SharedProps.Caption = "# Any single digit";
			buttonTool47.Tag = "#";
			buttonTool48.SharedProps.Caption = "[ ] Any one character in the set";
			buttonTool48.Tag = "[ ]";
			buttonTool49.SharedProps.Caption = "[! ] Any one character not in the set";
			buttonTool49.Tag = "[! ]";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																									 buttonTool16,
																									 buttonTool17,
																									 buttonTool18,
																									 buttonTool19,
																									 buttonTool20,
																									 buttonTool21,
																									 buttonTool22,
																									 buttonTool23,
																									 buttonTool24,
																									 buttonTool25,
																									 buttonTool26,
																									 buttonTool27,
																									 popupMenuTool2,
																									 popupMenuTool3,
																									 buttonTool45,
																									 buttonTool46,
																									 buttonTool47,
																									 buttonTool48,
																									 buttonTool49});
			this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
			// 
			// _FindReplaceForm_Toolbars_Dock_Area_Top
			// 
			this._FindReplaceForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindReplaceForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FindReplaceForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FindReplaceForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindReplaceForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FindReplaceForm_Toolbars_Dock_Area_Top.Name = "_FindReplaceForm_Toolbars_Dock_Area_Top";
			this._FindReplaceForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(457, 0);
			this._FindReplaceForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _FindReplaceForm_Toolbars_Dock_Area_Bottom
			// 
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 119);
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.Name = "_FindReplaceForm_Toolbars_Dock_Area_Bottom";
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(457, 0);
			this._FindReplaceForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// _FindReplaceForm_Toolbars_Dock_Area_Left
			// 
			this._FindReplaceForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindReplaceForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FindReplaceForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FindReplaceForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindReplaceForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._FindReplaceForm_Toolbars_Dock_Area_Left.Name = "_FindReplaceForm_Toolbars_Dock_Area_Left";
			this._FindReplaceForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 119);
			this._FindReplaceForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _FindReplaceForm_Toolbars_Dock_Area_Right
			// 
			this._FindReplaceForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindReplaceForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FindReplaceForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FindReplaceForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindReplaceForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(457, 0);
			this._FindReplaceForm_Toolbars_Dock_Area_Right.Name = "_FindReplaceForm_Toolbars_Dock_Area_Right";
			this._FindReplaceForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 119);
			this._FindReplaceForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// matchWholeWordCheckBox
			// 
			this.matchWholeWordCheckBox.Location = new System.Drawing.Point(11, 57);
			this.matchWholeWordCheckBox.Name = "matchWholeWordCheckBox";
			this.matchWholeWordCheckBox.Size = new System.Drawing.Size(181, 24);
			this.matchWholeWordCheckBox.TabIndex = 25;
			this.matchWholeWordCheckBox.Text = "Match whole word";
			// 
			// matchCaseCheckBox
			// 
			this.matchCaseCheckBox.Location = new System.Drawing.Point(11, 36);
			this.matchCaseCheckBox.Name = "matchCaseCheckBox";
			this.matchCaseCheckBox.Size = new System.Drawing.Size(181, 24);
			this.matchCaseCheckBox.TabIndex = 24;
			this.matchCaseCheckBox.Text = "Match case";
			// 
			// searchTypeDropDownList
			// 
			this.searchTypeDropDownList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.searchTypeDropDownList.Enabled = false;
			this.searchTypeDropDownList.Items.AddRange(new object[] {
																		"Regular expressions",
																		"Wildcards"});
			this.searchTypeDropDownList.Location = new System.Drawing.Point(58, 82);
			this.searchTypeDropDownList.Name = "searchTypeDropDownList";
			this.searchTypeDropDownList.Size = new System.Drawing.Size(267, 21);
			this.searchTypeDropDownList.TabIndex = 30;
			this.searchTypeDropDownList.SelectedIndexChanged += new System.EventHandler(this.searchTypeDropDownList_SelectedIndexChanged);
			// 
			// searchTypeCheckBox
			// 
			this.searchTypeCheckBox.Location = new System.Drawing.Point(11, 81);
			this.searchTypeCheckBox.Name = "searchTypeCheckBox";
			this.searchTypeCheckBox.Size = new System.Drawing.Size(58, 24);
			this.searchTypeCheckBox.TabIndex = 29;
			this.searchTypeCheckBox.Text = "Use";
			this.searchTypeCheckBox.CheckedChanged += new System.EventHandler(this.searchTypeCheckBox_CheckedChanged);
			// 
			// findButton
			// 
			this.findButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.findButton.Enabled = false;
			this.findButton.Location = new System.Drawing.Point(374, 8);
			this.findButton.Name = "findButton";
			this.findButton.Size = new System.Drawing.Size(75, 23);
			this.findButton.TabIndex = 31;
			this.findButton.Text = "&Find All";
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// 
			// _FindInDialog_Toolbars_Dock_Area_Left
			// 
			this._FindInDialog_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindInDialog_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FindInDialog_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FindInDialog_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindInDialog_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._FindInDialog_Toolbars_Dock_Area_Left.Name = "_FindInDialog_Toolbars_Dock_Area_Left";
			this._FindInDialog_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 119);
			this._FindInDialog_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _FindInDialog_Toolbars_Dock_Area_Right
			// 
			this._FindInDialog_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindInDialog_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FindInDialog_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FindInDialog_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindInDialog_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(457, 0);
			this._FindInDialog_Toolbars_Dock_Area_Right.Name = "_FindInDialog_Toolbars_Dock_Area_Right";
			this._FindInDialog_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 119);
			this._FindInDialog_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _FindInDialog_Toolbars_Dock_Area_Top
			// 
			this._FindInDialog_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindInDialog_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FindInDialog_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FindInDialog_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindInDialog_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FindInDialog_Toolbars_Dock_Area_Top.Name = "_FindInDialog_Toolbars_Dock_Area_Top";
			this._FindInDialog_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(457, 0);
			this._FindInDialog_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _FindInDialog_Toolbars_Dock_Area_Bottom
			// 
			this._FindInDialog_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FindInDialog_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FindInDialog_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FindInDialog_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FindInDialog_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 119);
			this._FindInDialog_Toolbars_Dock_Area_Bottom.Name = "_FindInDialog_Toolbars_Dock_Area_Bottom";
			this._FindInDialog_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(457, 0);
			this._FindInDialog_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// FindInDialog
			// 
			this.AcceptButton = this.findButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(457, 119);
			this.Controls.Add(this.findText);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.matchWholeWordCheckBox);
			this.Controls.Add(this.matchCaseCheckBox);
			this.Controls.Add(this.searchTypeDropDownList);
			this.Controls.Add(this.searchTypeCheckBox);
			this.Controls.Add(this.findButton);
			this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FindInDialog_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FindInDialog_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._FindInDialog_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FindInDialog_Toolbars_Dock_Area_Bottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindInDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find in Package";
			((System.ComponentModel.ISupportInitialize)(this.findText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
