/*
 * Keeps the dialog's controls and the find/replace options held by FindReplaceManager.Instance in
 * step. LoadOptions copies the manager's enabled flags and values into the controls, and
 * SaveOptions copies the control values back. The loadingOptions and savingOptions flags stop
 * either method from running while the other is in progress, so change events raised by one cannot
 * start the other. Each action button saves the options first and then calls the matching manager
 * method. The find combo rebuilds its drop-down from the saved find history, and the regex and
 * wildcard popup menus insert syntax into the find text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;

using PeltaVik.UI;

namespace PeltaVik.Combine
{
    ///<summary>
    /// Find/Replace dialog box.
    ///</summary>
    public class FindReplaceForm : Form
    {
        // Fields
        private bool loadingOptions;
        /// <summary>
        /// Set for the duration of SaveOptions, as loadingOptions is for LoadOptions; while either
        /// flag is true, both methods return without doing anything.
        /// </summary>
        private bool savingOptions;
        /// <summary>
        /// Set while the drop-down items are rebuilt, so findCombo_TextChanged ignores the text
        /// changes that clearing and re-selecting items can raise.
        /// </summary>
        private bool updatingFindCombo;
        private Button findButton;
        private Label label1;
        private CheckBox searchTypeCheckBox;
        private ComboBox searchTypeDropDownList;
        private CheckBox matchCaseCheckBox;
        private CheckBox matchWholeWordCheckBox;
        private CheckBox searchUpCheckBox;
        private Button replaceButton;
        private Button replaceAllButton;
        private Button markAllButton;
        private Button closeButton;
        private Label replaceLabel;
        private CheckBox searchInSelectionCheckBox;
        private CheckBox searchHiddenTextCheckBox;
        private UltraTextEditor replaceText;
        private UltraToolbarsManager toolbarsManager;
        private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _FindReplaceForm_Toolbars_Dock_Area_Right;
        private UltraComboEditor findCombo;
        private IContainer components;

        ///<summary>
        /// Initializes a new instance of the <see cref="FindReplaceForm"/> class.
        ///</summary>
        public FindReplaceForm()
        {
            // Runs first because LoadOptions reads and writes controls that only exist after this
            // call.
            InitializeComponent();

            // In the designer the manager singleton is not wired up, so ownership, loading and the
            // subscription are skipped.
            if (!DesignMode)
            {
                Owner = FindReplaceManager.Instance.MainForm;
                LoadOptions();
                // Keeps the dialog in step when the manager's options change; LoadOptions returns
                // early if this form is already disposed.
                FindReplaceManager.Instance.StateChanged += FindReplaceManager_StateChanged;
            }
        }

        /// <summary>
        /// Layout for the designer. The four action buttons start disabled until find text is
        /// typed. The search type list uses index 0 for regular expressions and 1 for wildcards,
        /// matching LoadOptions and SaveOptions. The root toolbar tools carry in their Tag the text
        /// to insert into the find combo, and the popups are keyed "regExPopup" and
        /// "wildCardPopup".
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinEditors.EditorButton _FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_regEx = new Infragistics.Win.UltraWinEditors.EditorButton("regEx");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton _FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_wildCard = new Infragistics.Win.UltraWinEditors.EditorButton("wildCard");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPeriod = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPeriod");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExAsterisk = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExAsterisk");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPlusSign = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPlusSign");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExHat = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExHat");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExDollarSign = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExDollarSign");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashB = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashB");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashS = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashS");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashN = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashN");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBrackets = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBrackets");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBracketsNot = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBracketsNot");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPipe = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPipe");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlash = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlash");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPopup = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("regExPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExPeriod = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPeriod");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExAsterisk = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExAsterisk");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExPlusSign = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPlusSign");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExHat = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExHat");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExDollarSign = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExDollarSign");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlashB = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashB");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlashS = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashS");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlashN = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlashN");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExBrackets = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBrackets");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExBracketsNot = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExBracketsNot");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExPipe = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExPipe");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlash = new Infragistics.Win.UltraWinToolbars.ButtonTool("regExSlash");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPopup = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("wildCardPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardAsterisk = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardAsterisk");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardQuestionMark = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardQuestionMark");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardPoundSign = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardPoundSign");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardBrackets = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBrackets");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardBracketsNot = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBracketsNot");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardAsterisk = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardAsterisk");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardQuestionMark = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardQuestionMark");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPoundSign = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardPoundSign");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBrackets = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBrackets");
            Infragistics.Win.UltraWinToolbars.ButtonTool _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBracketsNot = new Infragistics.Win.UltraWinToolbars.ButtonTool("wildCardBracketsNot");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindReplaceForm));
            this.findButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.searchTypeCheckBox = new System.Windows.Forms.CheckBox();
            this.searchTypeDropDownList = new System.Windows.Forms.ComboBox();
            this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
            this.matchWholeWordCheckBox = new System.Windows.Forms.CheckBox();
            this.searchUpCheckBox = new System.Windows.Forms.CheckBox();
            this.replaceButton = new System.Windows.Forms.Button();
            this.replaceAllButton = new System.Windows.Forms.Button();
            this.markAllButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.replaceLabel = new System.Windows.Forms.Label();
            this.searchInSelectionCheckBox = new System.Windows.Forms.CheckBox();
            this.searchHiddenTextCheckBox = new System.Windows.Forms.CheckBox();
            this.replaceText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.findCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FindReplaceForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FindReplaceForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FindReplaceForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FindReplaceForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.replaceText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.findCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // findButton
            // 
            this.findButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.findButton.Enabled = false;
            this.findButton.Location = new System.Drawing.Point(374, 8);
            this.findButton.Name = "findButton";
            this.findButton.Size = new System.Drawing.Size(75, 23);
            this.findButton.TabIndex = 11;
            this.findButton.Text = "&Find Next";
            this.findButton.Click += new System.EventHandler(this.findButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Find what:";
            // 
            // searchTypeCheckBox
            // 
            this.searchTypeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.searchTypeCheckBox.Location = new System.Drawing.Point(11, 126);
            this.searchTypeCheckBox.Name = "searchTypeCheckBox";
            this.searchTypeCheckBox.Size = new System.Drawing.Size(58, 24);
            this.searchTypeCheckBox.TabIndex = 9;
            this.searchTypeCheckBox.Text = "Use";
            this.searchTypeCheckBox.CheckedChanged += new System.EventHandler(this.searchTypeCheckBox_CheckedChanged);
            // 
            // searchTypeDropDownList
            // 
            this.searchTypeDropDownList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.searchTypeDropDownList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.searchTypeDropDownList.Enabled = false;
            this.searchTypeDropDownList.Items.AddRange(new object[] {
            "Regular expressions",
            "Wildcards"});
            this.searchTypeDropDownList.Location = new System.Drawing.Point(58, 127);
            this.searchTypeDropDownList.Name = "searchTypeDropDownList";
            this.searchTypeDropDownList.Size = new System.Drawing.Size(267, 21);
            this.searchTypeDropDownList.TabIndex = 10;
            this.searchTypeDropDownList.SelectedIndexChanged += new System.EventHandler(this.searchTypeDropDownList_SelectedIndexChanged);
            // 
            // matchCaseCheckBox
            // 
            this.matchCaseCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.matchCaseCheckBox.Location = new System.Drawing.Point(11, 60);
            this.matchCaseCheckBox.Name = "matchCaseCheckBox";
            this.matchCaseCheckBox.Size = new System.Drawing.Size(181, 24);
            this.matchCaseCheckBox.TabIndex = 4;
            this.matchCaseCheckBox.Text = "Match case";
            this.matchCaseCheckBox.CheckedChanged += new System.EventHandler(this.matchCaseCheckBox_CheckedChanged);
            // 
            // matchWholeWordCheckBox
            // 
            this.matchWholeWordCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.matchWholeWordCheckBox.Location = new System.Drawing.Point(11, 81);
            this.matchWholeWordCheckBox.Name = "matchWholeWordCheckBox";
            this.matchWholeWordCheckBox.Size = new System.Drawing.Size(181, 24);
            this.matchWholeWordCheckBox.TabIndex = 5;
            this.matchWholeWordCheckBox.Text = "Match whole word";
            this.matchWholeWordCheckBox.CheckedChanged += new System.EventHandler(this.matchWholeWordCheckBox_CheckedChanged);
            // 
            // searchUpCheckBox
            // 
            this.searchUpCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.searchUpCheckBox.Location = new System.Drawing.Point(11, 102);
            this.searchUpCheckBox.Name = "searchUpCheckBox";
            this.searchUpCheckBox.Size = new System.Drawing.Size(181, 24);
            this.searchUpCheckBox.TabIndex = 6;
            this.searchUpCheckBox.Text = "Search up";
            this.searchUpCheckBox.CheckedChanged += new System.EventHandler(this.searchUpCheckBox_CheckedChanged);
            // 
            // replaceButton
            // 
            this.replaceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.replaceButton.Enabled = false;
            this.replaceButton.Location = new System.Drawing.Point(374, 34);
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.Size = new System.Drawing.Size(75, 23);
            this.replaceButton.TabIndex = 12;
            this.replaceButton.Text = "&Replace";
            this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
            // 
            // replaceAllButton
            // 
            this.replaceAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.replaceAllButton.Enabled = false;
            this.replaceAllButton.Location = new System.Drawing.Point(374, 61);
            this.replaceAllButton.Name = "replaceAllButton";
            this.replaceAllButton.Size = new System.Drawing.Size(75, 23);
            this.replaceAllButton.TabIndex = 13;
            this.replaceAllButton.Text = "Replace &All";
            this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
            // 
            // markAllButton
            // 
            this.markAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.markAllButton.Enabled = false;
            this.markAllButton.Location = new System.Drawing.Point(374, 88);
            this.markAllButton.Name = "markAllButton";
            this.markAllButton.Size = new System.Drawing.Size(75, 23);
            this.markAllButton.TabIndex = 14;
            this.markAllButton.Text = "&Mark All";
            this.markAllButton.Click += new System.EventHandler(this.markAllButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(374, 120);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 15;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // replaceLabel
            // 
            this.replaceLabel.AutoSize = true;
            this.replaceLabel.Location = new System.Drawing.Point(8, 36);
            this.replaceLabel.Name = "replaceLabel";
            this.replaceLabel.Size = new System.Drawing.Size(72, 13);
            this.replaceLabel.TabIndex = 2;
            this.replaceLabel.Text = "Replace with:";
            // 
            // searchInSelectionCheckBox
            // 
            this.searchInSelectionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.searchInSelectionCheckBox.Location = new System.Drawing.Point(203, 81);
            this.searchInSelectionCheckBox.Name = "searchInSelectionCheckBox";
            this.searchInSelectionCheckBox.Size = new System.Drawing.Size(156, 24);
            this.searchInSelectionCheckBox.TabIndex = 8;
            this.searchInSelectionCheckBox.Text = "Search in selection";
            this.searchInSelectionCheckBox.CheckedChanged += new System.EventHandler(this.searchInSelectionCheckBox_CheckedChanged);
            // 
            // searchHiddenTextCheckBox
            // 
            this.searchHiddenTextCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.searchHiddenTextCheckBox.Checked = true;
            this.searchHiddenTextCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.searchHiddenTextCheckBox.Location = new System.Drawing.Point(203, 60);
            this.searchHiddenTextCheckBox.Name = "searchHiddenTextCheckBox";
            this.searchHiddenTextCheckBox.Size = new System.Drawing.Size(156, 24);
            this.searchHiddenTextCheckBox.TabIndex = 7;
            this.searchHiddenTextCheckBox.Text = "Search hidden text";
            this.searchHiddenTextCheckBox.CheckedChanged += new System.EventHandler(this.searchHiddenTextCheckBox_CheckedChanged);
            // 
            // replaceText
            // 
            this.replaceText.Location = new System.Drawing.Point(96, 32);
            this.replaceText.Name = "replaceText";
            this.replaceText.Size = new System.Drawing.Size(264, 21);
            this.replaceText.TabIndex = 3;
            this.replaceText.WordWrap = false;
            this.replaceText.Enter += new System.EventHandler(this.replaceText_Enter);
            this.replaceText.TextChanged += new System.EventHandler(this.replaceText_TextChanged);
            this.replaceText.Leave += new System.EventHandler(this.replaceText_Leave);
            // 
            // findCombo
            // 
            appearance2.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceRegEx;
            _FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_regEx.Appearance = appearance2;
            _FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_regEx.Key = "regEx";
            appearance4.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceWildcard;
            _FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_wildCard.Appearance = appearance4;
            _FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_wildCard.Key = "wildCard";
            this.findCombo.ButtonsRight.Add(_FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_regEx);
            this.findCombo.ButtonsRight.Add(_FindReplaceForm_Toolbars_Dock_Area_Left_findCombo_ButtonsRight_wildCard);
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.findCombo.ItemAppearance = appearance3;
            this.findCombo.Location = new System.Drawing.Point(96, 8);
            this.findCombo.Name = "findCombo";
            this.findCombo.Size = new System.Drawing.Size(264, 21);
            this.findCombo.TabIndex = 1;
            this.findCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.findCombo_KeyDown);
            this.findCombo.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.findCombo_BeforeDropDown);
            this.findCombo.Enter += new System.EventHandler(this.findCombo_Enter);
            this.findCombo.Leave += new System.EventHandler(this.findCombo_Leave);
            this.findCombo.TextChanged += new System.EventHandler(this.findCombo_TextChanged);
            this.findCombo.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.findCombo_EditorButtonClick);
            // 
            // _FindReplaceForm_Toolbars_Dock_Area_Left
            // 
            this._FindReplaceForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FindReplaceForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FindReplaceForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FindReplaceForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FindReplaceForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._FindReplaceForm_Toolbars_Dock_Area_Left.Name = "_FindReplaceForm_Toolbars_Dock_Area_Left";
            this._FindReplaceForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 156);
            this._FindReplaceForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.toolbarsManager.ShowFullMenusDelay = 500;
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPeriod.SharedProps.Caption = ". Any single character";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPeriod.Tag = ".";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExAsterisk.SharedProps.Caption = "* Zero or more";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExAsterisk.Tag = "*";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPlusSign.SharedProps.Caption = "+ One or more";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPlusSign.Tag = "+";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExHat.SharedProps.Caption = "^ Beginning of line";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExHat.Tag = "^";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExDollarSign.SharedProps.Caption = "$ End of line";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExDollarSign.Tag = "$";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashB.SharedProps.Caption = "\\b Word boundry";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashB.Tag = "\\b";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashS.SharedProps.Caption = "\\s Whitespace";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashS.Tag = "\\s";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashN.SharedProps.Caption = "\\n Line break";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashN.Tag = "\\n";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBrackets.SharedProps.Caption = "[ ] Any one character in the set";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBrackets.Tag = "[ ]";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBracketsNot.SharedProps.Caption = "[^ ] Any one character not in the set";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBracketsNot.Tag = "[^ ]";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPipe.SharedProps.Caption = "| Or";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPipe.Tag = "|";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlash.SharedProps.Caption = "\\ Escape special character";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlash.Tag = "\\";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPopup.SharedProps.Caption = "Regular Expression Popup";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExHat.InstanceProps.IsFirstInGroup = true;
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExBrackets.InstanceProps.IsFirstInGroup = true;
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPopup.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExPeriod,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExAsterisk,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExPlusSign,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExHat,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExDollarSign,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlashB,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlashS,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlashN,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExBrackets,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExBracketsNot,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExPipe,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_regExPopup_Tools_regExSlash});
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPopup.SharedProps.Caption = "Wildcard Popup";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardBrackets.InstanceProps.IsFirstInGroup = true;
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPopup.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardAsterisk,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardQuestionMark,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardPoundSign,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardBrackets,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_Dock_Area_Top_wildCardPopup_Tools_wildCardBracketsNot});
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardAsterisk.SharedProps.Caption = "* Zero or more of any character";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardAsterisk.Tag = "*";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardQuestionMark.SharedProps.Caption = "? Any single character";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardQuestionMark.Tag = "?";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPoundSign.SharedProps.Caption = "# Any single digit";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPoundSign.Tag = "#";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBrackets.SharedProps.Caption = "[ ] Any one character in the set";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBrackets.Tag = "[ ]";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBracketsNot.SharedProps.Caption = "[! ] Any one character not in the set";
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBracketsNot.Tag = "[! ]";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPeriod,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExAsterisk,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPlusSign,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExHat,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExDollarSign,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashB,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashS,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlashN,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBrackets,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExBracketsNot,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPipe,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExSlash,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_regExPopup,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPopup,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardAsterisk,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardQuestionMark,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardPoundSign,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBrackets,
            _FindReplaceForm_Toolbars_Dock_Area_Left_Toolbars_wildCardBracketsNot});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _FindReplaceForm_Toolbars_Dock_Area_Right
            // 
            this._FindReplaceForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FindReplaceForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FindReplaceForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FindReplaceForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FindReplaceForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(457, 0);
            this._FindReplaceForm_Toolbars_Dock_Area_Right.Name = "_FindReplaceForm_Toolbars_Dock_Area_Right";
            this._FindReplaceForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 156);
            this._FindReplaceForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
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
            this._FindReplaceForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 156);
            this._FindReplaceForm_Toolbars_Dock_Area_Bottom.Name = "_FindReplaceForm_Toolbars_Dock_Area_Bottom";
            this._FindReplaceForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(457, 0);
            this._FindReplaceForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // FindReplaceForm
            // 
            this.AcceptButton = this.findButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(457, 156);
            this.Controls.Add(this.findCombo);
            this.Controls.Add(this.replaceText);
            this.Controls.Add(this.searchHiddenTextCheckBox);
            this.Controls.Add(this.replaceLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.searchInSelectionCheckBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.markAllButton);
            this.Controls.Add(this.replaceAllButton);
            this.Controls.Add(this.replaceButton);
            this.Controls.Add(this.searchUpCheckBox);
            this.Controls.Add(this.matchWholeWordCheckBox);
            this.Controls.Add(this.matchCaseCheckBox);
            this.Controls.Add(this.searchTypeDropDownList);
            this.Controls.Add(this.searchTypeCheckBox);
            this.Controls.Add(this.findButton);
            this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FindReplaceForm_Toolbars_Dock_Area_Bottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindReplaceForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find/Replace";
            ((System.ComponentModel.ISupportInitialize)(this.replaceText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.findCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Also the form's CancelButton, so Escape reaches this handler too.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns toolbarsManager, which was created with it, so the toolbars are
            // disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Saves first so the manager searches with what is currently shown, including text typed
        /// since the last save.
        /// </summary>
        private void findButton_Click(object sender, EventArgs e)
        {
            SaveOptions();
            FindReplaceManager.Instance.FindNext(false);
        }

        private void findCombo_BeforeDropDown(object sender, CancelEventArgs e)
        {
            using (new WaitCursor())
            {
                // Suppresses findCombo_TextChanged while the list is rebuilt; the finally below
                // always clears the flag, and any exception during the rebuild is swallowed.
                updatingFindCombo = true;
                try
                {
                    // get current text
                    string currentText = string.Empty;
                    // The match below uses the selected item's text, not the typed text; with no
                    // selection it stays empty.
                    if (findCombo.SelectedItem != null)
                        currentText = findCombo.SelectedItem.ToString();

                    // Turning off sorting keeps the items in history order.
                    findCombo.Items.ValueList.SortStyle = ValueListSortStyle.None;

                    // clear the drop down
                    findCombo.Items.ValueList.ValueListItems.Clear();

                    // load the history
                    List<string> findHistory = GeneralSettings.Instance.FindHistory;
                    if (findHistory != null && findHistory.Count > 0)
                    {
                        ValueListItem newItem = null;
                        ValueListItem selectedItem = null;
                        foreach (string text in findHistory)
                        {
                            newItem = findCombo.Items.ValueList.ValueListItems.Add(text, text);
                            // The comparison is case-sensitive, and only the first equal entry is
                            // kept. For history ["foo", "Foo", "foo"] and current "foo", the first
                            // item is selected.
                            if (selectedItem == null && string.Compare(text, currentText, false) == 0)
                                selectedItem = newItem;
                        }
                        if (selectedItem != null)
                        {
                            // Both the value list and the combo are set so the open list
                            // highlights the same item the editor shows.
                            findCombo.Items.ValueList.SelectedItem = selectedItem;
                            findCombo.SelectedItem = selectedItem;
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    updatingFindCombo = false;
                }
            }
        }

        private void findCombo_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // Places the popup at the combo's top-right corner. With the combo at (96, 8) and
            // width 264, that is client point (360, 8), which is then converted to screen
            // coordinates.
            Point location = new Point(findCombo.Location.X + findCombo.Size.Width, findCombo.Location.Y);
            location = PointToScreen(location);
            if ("regEx" == e.Button.Key)
            {
                toolbarsManager.ShowPopup("regExPopup", findCombo, location);
            }
            else if ("wildCard" == e.Button.Key)
            {
                toolbarsManager.ShowPopup("wildCardPopup", findCombo, location);
            }
        }

        /// <summary>
        /// Both Enter and Leave point AcceptButton back at Find Next, undoing the switch that
        /// replaceText_Enter makes.
        /// </summary>
        private void findCombo_Enter(object sender, EventArgs e)
        {
            AcceptButton = findButton;
        }

        private void findCombo_KeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow opens the list when it is closed. SuppressKeyPress stops the combo from
            // also handling the key.
            if (Keys.Down == e.KeyCode && !findCombo.DroppedDown)
            {
                e.SuppressKeyPress = true;
                findCombo.DropDown();
            }
        }

        private void findCombo_Leave(object sender, EventArgs e)
        {
            AcceptButton = findButton;
        }

        private void findCombo_TextChanged(object sender, EventArgs e)
        {
            if (!updatingFindCombo)
            {
                // Replace, Replace All and Mark All need both find text and an enabled replace
                // box. For example, "abc" with the replace box disabled enables only Find Next.
                findButton.Enabled = findCombo.Text.Length > 0;
                replaceButton.Enabled = findButton.Enabled && replaceText.Enabled;
                replaceAllButton.Enabled = replaceButton.Enabled;
                markAllButton.Enabled = replaceButton.Enabled;
                // When LoadOptions sets findCombo.Text, the button states above still update, but
                // this save returns at once because loadingOptions is set.
                SaveOptions();
            }
        }

        /// <summary>
        /// If this event fires while SaveOptions is running, savingOptions makes the reload a
        /// no-op.
        /// </summary>
        private void FindReplaceManager_StateChanged(object sender, EventArgs e)
        {
            LoadOptions();
        }

        /// <summary>
        /// Loads the find and replace options.
        /// </summary>
        public void LoadOptions()
        {
            if (IsDisposed)
                return;

            if (!loadingOptions && !savingOptions)
            {
                loadingOptions = true;
                try
                {
                    // enabled
                    findCombo.Enabled = FindReplaceManager.Instance.FindText.Enabled;
                    replaceText.Enabled = FindReplaceManager.Instance.ReplaceText.Enabled;
                    replaceLabel.Enabled = replaceText.Enabled;
                    replaceButton.Enabled = replaceText.Enabled;
                    replaceAllButton.Enabled = replaceText.Enabled;
                    markAllButton.Enabled = replaceText.Enabled;
                    matchCaseCheckBox.Enabled = FindReplaceManager.Instance.MatchCase.Enabled;
                    matchWholeWordCheckBox.Enabled = FindReplaceManager.Instance.MatchWholeWord.Enabled;
                    searchUpCheckBox.Enabled = FindReplaceManager.Instance.SearchDirection.Enabled;
                    searchHiddenTextCheckBox.Enabled = FindReplaceManager.Instance.SearchHiddenText.Enabled;
                    searchInSelectionCheckBox.Enabled = FindReplaceManager.Instance.SearchInSelection.Enabled;
                    searchTypeCheckBox.Enabled = FindReplaceManager.Instance.SearchType.Enabled;
                    // values
                    findCombo.Text = FindReplaceManager.Instance.FindText.Value;
                    replaceText.Text = FindReplaceManager.Instance.ReplaceText.Value;
                    matchCaseCheckBox.Checked = FindReplaceManager.Instance.MatchCase.Value;
                    matchWholeWordCheckBox.Checked = FindReplaceManager.Instance.MatchWholeWord.Value;
                    // The check box shows only Up; any other direction leaves it unchecked.
                    searchUpCheckBox.Checked = FindReplaceManager.Instance.SearchDirection.Value == SearchDirections.Up;
                    searchHiddenTextCheckBox.Checked = FindReplaceManager.Instance.SearchHiddenText.Value;
                    searchInSelectionCheckBox.Checked = FindReplaceManager.Instance.SearchInSelection.Value;
                    searchTypeCheckBox.Checked = FindReplaceManager.Instance.SearchType.Value != SearchTypes.Normal;
                    // A Normal search type unchecks the box above and leaves the list at index 1,
                    // since only RegEx maps to index 0.
                    searchTypeDropDownList.SelectedIndex = (FindReplaceManager.Instance.SearchType.Value == SearchTypes.RegEx) ? 0 : 1;
                    searchTypeDropDownList.Refresh();
                }
                finally
                {
                    loadingOptions = false;
                }
            }
        }

        private void markAllButton_Click(object sender, EventArgs e)
        {
            SaveOptions();
            // Saved first so MarkAll uses the current text and options.
            FindReplaceManager.Instance.MarkAll();
        }

        private void markWithCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptions();
        }

        private void matchCaseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptions();
        }

        private void matchWholeWordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptions();
        }

        /// <summary>
        /// Overrides the on activated.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnActivated(EventArgs e)
        {
            // Clears the main form's active tool each time the dialog is activated, before base
            // raises Activated.
            MainForm.Instance.ClearActiveTool();
            base.OnActivated(e);
        }

        private void replaceAllButton_Click(object sender, EventArgs e)
        {
            SaveOptions();
            // Saved first so ReplaceAll uses the current find and replace text.
            FindReplaceManager.Instance.ReplaceAll();
        }

        private void replaceButton_Click(object sender, EventArgs e)
        {
            SaveOptions();
            // Saved first so ReplaceNext uses the current find and replace text.
            FindReplaceManager.Instance.ReplaceNext();
        }

        private void replaceText_Enter(object sender, EventArgs e)
        {
            // While the replace box has focus, the Enter key runs Replace instead of Find Next.
            AcceptButton = replaceButton;
        }

        private void replaceText_Leave(object sender, EventArgs e)
        {
            AcceptButton = findButton;
        }

        private void replaceText_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke in the replace box is pushed straight to the manager.
            SaveOptions();
        }

        /// <summary>
        /// Saves the find and replace options.
        /// </summary>
        public void SaveOptions()
        {
            if (IsDisposed)
                return;

            // Returns without saving while a load is running or another save is in progress.
            if (!loadingOptions && !savingOptions)
            {
                savingOptions = true;
                try
                {
                    // values
                    FindReplaceManager.Instance.FindText.Value = findCombo.Text;
                    FindReplaceManager.Instance.ReplaceText.Value = replaceText.Text;
                    FindReplaceManager.Instance.MatchCase.Value = matchCaseCheckBox.Checked;
                    FindReplaceManager.Instance.MatchWholeWord.Value = matchWholeWordCheckBox.Checked;
                    // The unchecked box maps to Down.
                    FindReplaceManager.Instance.SearchDirection.Value = searchUpCheckBox.Checked ? SearchDirections.Up : SearchDirections.Down;
                    FindReplaceManager.Instance.SearchHiddenText.Value = searchHiddenTextCheckBox.Checked;
                    FindReplaceManager.Instance.SearchInSelection.Value = searchInSelectionCheckBox.Checked;
                    // The list index matters only while the box is checked. Checked with index 1
                    // gives Wildcard, and unchecked gives Normal whatever the list shows.
                    if (searchTypeCheckBox.Checked)
                        FindReplaceManager.Instance.SearchType.Value = searchTypeDropDownList.SelectedIndex == 0 ? SearchTypes.RegEx : SearchTypes.Wildcard;
                    else
                        FindReplaceManager.Instance.SearchType.Value = SearchTypes.Normal;
                }
                finally
                {
                    savingOptions = false;
                }
            }
        }

        private void searchHiddenTextCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptions();
        }

        private void searchInSelectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptions();
        }

        private void searchTypeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The combo buttons are updated before saving, so they reflect the new search type
            // even while saves are blocked during a load.
            UpdateFindComboButtons();
            searchTypeDropDownList.Enabled = searchTypeCheckBox.Checked;
            SaveOptions();
        }

        private void searchTypeDropDownList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the regex or wildcard helper button in line with the chosen type.
            UpdateFindComboButtons();
            SaveOptions();
        }

        private void searchUpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptions();
        }

        /// <summary>
        /// Looks the tool up by key in the manager's root Tools, because the Tag strings are set on
        /// the root tools and not on the popup instances. Assigning SelectedText replaces the
        /// current selection or inserts at the caret.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // pull the appropriate popup menu command
            ToolBase tool = toolbarsManager.Tools[e.Tool.Key];

            // figure out where to paste the commands
            if (tool.Tag is string)
                findCombo.SelectedText = tool.Tag as string;
        }

        /// <summary>
        /// Shows at most one helper button: regEx for index 0, wildCard for any other index, and
        /// none when the search-type box is unchecked.
        /// </summary>
        private void UpdateFindComboButtons()
        {
            if (searchTypeCheckBox.Checked)
            {
                if (searchTypeDropDownList.SelectedIndex == 0)
                {
                    findCombo.ButtonsRight["regEx"].Visible = true;
                    findCombo.ButtonsRight["regEx"].Enabled = true;
                    findCombo.ButtonsRight["wildCard"].Visible = false;
                }
                else
                {
                    findCombo.ButtonsRight["regEx"].Visible = false;
                    findCombo.ButtonsRight["wildCard"].Visible = true;
                    findCombo.ButtonsRight["wildCard"].Enabled = true;
                }
            }
            else
            {
                findCombo.ButtonsRight["regEx"].Visible = false;
                findCombo.ButtonsRight["wildCard"].Visible = false;
            }
        }
    }
}
