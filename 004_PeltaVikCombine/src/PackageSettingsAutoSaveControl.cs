/*
 * Lets the user edit the auto-save options of a PackageSettings object: whether results go to a
 * file and to the change history repository, plus the append format, default path, overwrite and
 * save-on-cancel options. Assigning Settings subscribes to that object's SettingsChanged event and
 * loads the controls from it. Each control event writes all control values back into the object.
 * The shared updating flag keeps the two directions apart, so events raised while one direction
 * runs return at once instead of bouncing back and recursing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using log4net;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;

using PeltaVik;
using PeltaVik.Configuration;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.UI;

namespace PeltaVik.Combine
	{
	/// <summary>
	/// Derived control class for PackageSettings input provided by user auto-save Package results.</summary>
	/// <remarks>
	///		<para>
	///		This class implements the ISettingsEditor interface for use in the application SettingsForm.
	///		</para>
	/// </remarks>
	public class PackageSettingsAutoSaveControl : System.Windows.Forms.UserControl, ISettingsEditor
		{
		#region Private and Protected Data Members

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// PackageSettings object to manipulate.</summary>
		private PackageSettings settings = null;

		/// <summary>
		/// Flag to indicate that in the middle of an update operation and event handling should stop to avoid recursion.</summary>
		private bool updating = false;

		#endregion

		#region Constructors and Destructor

		/// <summary> 
		/// Constructor.</summary>
		public PackageSettingsAutoSaveControl()
			{
			InitializeComponent();
			if(!this.DesignMode)
				{
				// Each AutoSaveResultEnabled value goes into both combos, with the enum value as
				// DataValue and its description as display text. Both combos therefore hold the
				// same items in the same order, and loading can later find the item to select by
				// comparing DataValue.
				Array a = Enum.GetValues(typeof(AutoSaveResultEnabled));
				foreach(object o in a)
					{
					AutoSaveResultEnabled v = (AutoSaveResultEnabled)o;
					string d = EnumEx.GetDescription(v, null);
					this.saveToFileCombo.Items.Add(v, d);
					this.saveToChangeHistoryCombo.Items.Add(v, d);
					}

				// The append format combo is filled the same way; selection and write-back both
				// rely on DataValue being an AutoSaveResultAppendFormat.
				a = Enum.GetValues(typeof(AutoSaveResultAppendFormat));
				foreach(object o in a)
					{
					AutoSaveResultAppendFormat v = (AutoSaveResultAppendFormat)o;
					string d = EnumEx.GetDescription(v, null);
					this.appendFormatCombo.Items.Add(v, d);
					}
				}
			}

		#endregion

		#region Public Properties

		#region Settings

		/// <summary>
		/// Gets and sets the PackageSettings object to be edited in these controls.</summary>
		/// <remarks>
		/// <para>
		/// ISettingsEditor Interface member.
		/// </para>
		/// </remarks>
		public Settings Settings
			{
			get { return this.settings; }
			// The old object is unhooked first so it no longer refreshes this control after being
			// replaced. A value that is not a PackageSettings becomes null, and the controls then
			// keep their last values.
			set
				{
				if(this.settings != null)
					this.settings.SettingsChanged -= new Settings.SettingsChangedHandler(this.settings_SettingsChanged);

				this.settings = value as PackageSettings;

				if(this.settings != null)
					this.settings.SettingsChanged += new Settings.SettingsChangedHandler(this.settings_SettingsChanged);

				// With a null settings object this returns at once, so nothing is loaded and later
				// control edits are not stored anywhere.
				this.UpdateControlsFromSettings();
				}
			}

		#endregion
		
		#endregion

		#region Event Handling

		#region Controls

		#region PackageSettingsAutoSaveControl

		private void appendFormatCombo_SelectionChanged(object sender, EventArgs e)
			{
			this.UpdateSettingsFromControls();
			}

		/// <summary>
		/// The browse button opens a folder dialog seeded with the current text and copies back
		/// only an accepted path. Both that and reset change the text, which raises TextChanged and
		/// so stores the path in the settings. Clearing to an empty string means, per the tooltip,
		/// that results save beside the Package. Any other button key is ignored.
		/// </summary>
		private void defaultPathText_EditorButtonClick(object sender, EditorButtonEventArgs e)
			{
			if("browse" == e.Button.Key)
				{
				using(FolderBrowserDialog dlg = new FolderBrowserDialog())
					{
					dlg.SelectedPath = this.defaultPathText.Text;
					if(DialogResult.OK == dlg.ShowDialog(this))
						this.defaultPathText.Text = dlg.SelectedPath;
					}
				}
			else if("reset" == e.Button.Key)
				this.defaultPathText.Text = string.Empty;
			}

		private void defaultPathText_TextChanged(object sender, EventArgs e)
			{
			this.UpdateSettingsFromControls();
			}

		private void overwriteCheck_CheckedChanged(object sender, EventArgs e)
			{
			this.UpdateSettingsFromControls();
			}

		private void saveOnCancelCheck_CheckedChanged(object sender, EventArgs e)
			{
			this.UpdateSettingsFromControls();
			}

		private void saveToChangeHistoryCombo_SelectionChanged(object sender, EventArgs e)
			{
			this.UpdateSettingsFromControls();
			}

		private void saveToFileCombo_SelectionChanged(object sender, EventArgs e)
			{
			this.UpdateSettingsFromControls();
			}

		#endregion

		#region PackageSettings

		/// <summary>
		/// Reloads the controls when the settings change elsewhere. While this control is writing
		/// the values itself, the updating flag makes the reload return immediately.
		/// </summary>
		private void settings_SettingsChanged(object sender, EventArgs e)
			{
			this.UpdateControlsFromSettings();
			}

		#endregion

		#endregion

		#endregion

		#region Helper Methods

		#region UpdateControls

		/// <summary>
		/// Updates the state of the controls when something changes.</summary>
		/// <remarks>
		/// <para>
		/// This does not actually load anything from the settings object, but is useful for updating the states
		/// of boxes and other controls based on user input.
		/// </para>
		/// </remarks>
		protected void UpdateControls()
			{
			}

		#endregion

		#region UpdateControlsFromSettings

		/// <summary>
		/// Updates the controls from the object's current settings.</summary>
		/// <remarks>
		/// <para>
		/// This method is used to initialize all controls to reflect the object's current settings. This will not set any of the object's current 
		/// settings, but only reads from them to setup all the controls.
		/// </para>
		/// </remarks>
		protected void UpdateControlsFromSettings()
			{
			// Returning while updating stops the control events raised by the assignments below
			// from writing half-loaded values back into the settings.
			if(this.updating || this.settings == null) return;
			this.updating = true;
			try
				{			
				AutoSaveResultEnabled e = this.settings.AutoSaveResultEnabled;
				// The item whose DataValue equals the stored value is selected. If no item
				// matches, for example when the combos were never filled, the previous selection
				// stays.
				foreach(ValueListItem item in this.saveToFileCombo.Items)
					{
					if(e == (AutoSaveResultEnabled)item.DataValue)
						{
						this.saveToFileCombo.SelectedItem = item;
						break;
						}
					}

				AutoSaveResultAppendFormat f = this.settings.AutoSaveResultAppendFormat;
				foreach(ValueListItem item in this.appendFormatCombo.Items)
					{
					if(f == (AutoSaveResultAppendFormat)item.DataValue)
						{
						this.appendFormatCombo.SelectedItem = item;
						break;
						}
					}

				// Each assignment here raises TextChanged or CheckedChanged, and those handlers
				// reach UpdateSettingsFromControls. That call returns early because updating is
				// still true.
				this.defaultPathText.Text = this.settings.AutoSaveResultDefaultPath;
				this.overwriteCheck.Checked = this.settings.AutoSaveResultOverwriteExistingFile;
				this.saveOnCancelCheck.Checked = this.settings.AutoSaveResultSaveOnCancel;

				// The repository option uses the same AutoSaveResultEnabled items as the file
				// combo, so the same matching loop applies.
				e = this.settings.RepositoryAutoSaveResultEnabled;
				foreach(ValueListItem item in this.saveToChangeHistoryCombo.Items)
					{
					if(e == (AutoSaveResultEnabled)item.DataValue)
						{
						this.saveToChangeHistoryCombo.SelectedItem = item;
						break;
						}
					}

				// UpdateControls has an empty body, so this call changes nothing for now.
				this.UpdateControls();
				}
			finally
				{ this.updating = false; }
			}

		#endregion

		#region UpdateSettingFromControls

		/// <summary>
		/// Updates the object's current settings from the controls.</summary>
		/// <remarks>
		/// <para>
		/// This method is used to initialize the settings to reflect the values in the controls.
		/// </para>
		/// </remarks>
		protected void UpdateSettingsFromControls()
			{
			// Returning while updating stops the SettingsChanged events raised by the property
			// writes below from reloading the controls mid-write.
			if(this.updating || this.settings == null) return;
			this.updating = true;
			try
				{
				// A combo with no selection, or whose item holds a value of a different type,
				// leaves the matching setting untouched.
				if(this.saveToFileCombo.SelectedItem != null && this.saveToFileCombo.SelectedItem.DataValue is AutoSaveResultEnabled)
					this.settings.AutoSaveResultEnabled = (AutoSaveResultEnabled)this.saveToFileCombo.SelectedItem.DataValue;

				if(this.appendFormatCombo.SelectedItem != null && this.appendFormatCombo.SelectedItem.DataValue is AutoSaveResultAppendFormat)
					this.settings.AutoSaveResultAppendFormat = (AutoSaveResultAppendFormat)this.appendFormatCombo.SelectedItem.DataValue;

				// The path, overwrite and save-on-cancel values are copied unconditionally, so an
				// empty text box stores an empty path.
				this.settings.AutoSaveResultDefaultPath = this.defaultPathText.Text;
				this.settings.AutoSaveResultOverwriteExistingFile = this.overwriteCheck.Checked;
				this.settings.AutoSaveResultSaveOnCancel = this.saveOnCancelCheck.Checked;

				if(this.saveToChangeHistoryCombo.SelectedItem != null && this.saveToChangeHistoryCombo.SelectedItem.DataValue is AutoSaveResultEnabled)
					this.settings.RepositoryAutoSaveResultEnabled = (AutoSaveResultEnabled)this.saveToChangeHistoryCombo.SelectedItem.DataValue;

				// Runs while updating is still true, so any control changes made inside
				// UpdateControls would not write back again.
				this.UpdateControls();
				}
			finally
				{ this.updating = false; }
			}

		#endregion

		#endregion

		#region Base Method Overrides

		#region Dispose

		/// <summary>
		/// The components container owns the tooltip manager created in InitializeComponent, so
		/// disposing the container releases it along with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if( disposing )
				{
				if(components != null)
					{
					components.Dispose();
					}
				}
			base.Dispose( disposing );
			}

		#endregion

		#endregion

		#region Component Designer generated code

		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor saveOnCancelCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor overwriteCheck;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor defaultPathText;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor appendFormatCombo;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor saveToFileCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor saveToChangeHistoryCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		/// <summary>
		/// The container is passed to the tooltip manager's constructor and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Indicates whether the results of a Package execution should be automatically saved to a CRE file.", Infragistics.Win.ToolTipImage.Info, "Save to File (CRE)", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Indicates whether the results of a Package execution will be saved even if execution was cancelled before any Package scripts were actually executed.", Infragistics.Win.ToolTipImage.Info, "Save on cancel", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Indicates whether the target results file for auto-saving will be overwritten, if it exists.", Infragistics.Win.ToolTipImage.Info, "Overwrite existing file", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("browse");
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("reset");
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo4 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Indicates the default location to auto-save Package results. If not set, then the results will be saved to the directory that contains the Package.", Infragistics.Win.ToolTipImage.Info, "Default Path", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo5 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Indicates the format of characters that will be automatically appended to the results filename when auto-saving Package results.", Infragistics.Win.ToolTipImage.Info, "Append Format", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo6 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Indicates whether the results of a Package execution should be automatically saved to the Change History repository database, if defined.", Infragistics.Win.ToolTipImage.Info, "Save to Change History", Infragistics.Win.DefaultableBoolean.Default);
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.saveToFileCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.saveOnCancelCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.overwriteCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.defaultPathText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.appendFormatCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.saveToChangeHistoryCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.saveToFileCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.defaultPathText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.appendFormatCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.saveToChangeHistoryCombo)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.saveOnCancelCheck);
			this.ultraGroupBox1.Controls.Add(this.overwriteCheck);
			this.ultraGroupBox1.Controls.Add(this.defaultPathText);
			this.ultraGroupBox1.Controls.Add(this.appendFormatCombo);
			this.ultraGroupBox1.Location = new System.Drawing.Point(3, 86);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(430, 121);
			this.ultraGroupBox1.TabIndex = 5;
			this.ultraGroupBox1.Text = "Additional File Options (CRE)";
			// 
			// saveToFileCombo
			// 
			this.saveToFileCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.saveToFileCombo.Location = new System.Drawing.Point(181, 28);
			this.saveToFileCombo.Name = "saveToFileCombo";
			this.saveToFileCombo.Size = new System.Drawing.Size(105, 21);
			this.saveToFileCombo.TabIndex = 2;
			ultraToolTipInfo1.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			ultraToolTipInfo1.ToolTipText = "Indicates whether the results of a Package execution should be automatically saved" +
				" to a CRE file.";
			ultraToolTipInfo1.ToolTipTitle = "Save to File (CRE)";
			this.ultraToolTipManager1.SetUltraToolTip(this.saveToFileCombo, ultraToolTipInfo1);
			this.saveToFileCombo.SelectionChanged += new System.EventHandler(this.saveToFileCombo_SelectionChanged);
			// 
			// ultraLabel5
			// 
			appearance3.TextVAlignAsString = "Middle";
			this.ultraLabel5.Appearance = appearance3;
			this.ultraLabel5.Location = new System.Drawing.Point(26, 26);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(149, 23);
			this.ultraLabel5.TabIndex = 1;
			this.ultraLabel5.Text = "File (CRE):";
			// 
			// ultraLabel3
			// 
			appearance1.TextVAlignAsString = "Middle";
			this.ultraLabel3.Appearance = appearance1;
			this.ultraLabel3.Location = new System.Drawing.Point(6, 45);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(100, 23);
			this.ultraLabel3.TabIndex = 2;
			this.ultraLabel3.Text = "Default Path:";
			// 
			// ultraLabel2
			// 
			appearance7.TextVAlignAsString = "Middle";
			this.ultraLabel2.Appearance = appearance7;
			this.ultraLabel2.Location = new System.Drawing.Point(6, 19);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(100, 23);
			this.ultraLabel2.TabIndex = 0;
			this.ultraLabel2.Text = "Append Format:";
			// 
			// saveOnCancelCheck
			// 
			this.saveOnCancelCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.saveOnCancelCheck.Location = new System.Drawing.Point(6, 97);
			this.saveOnCancelCheck.Name = "saveOnCancelCheck";
			this.saveOnCancelCheck.Size = new System.Drawing.Size(410, 20);
			this.saveOnCancelCheck.TabIndex = 5;
			this.saveOnCancelCheck.Text = "Save on cancel";
			ultraToolTipInfo2.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			ultraToolTipInfo2.ToolTipText = "Indicates whether the results of a Package execution will be saved even if execu" +
				"tion was cancelled before any Package scripts were actually executed.";
			ultraToolTipInfo2.ToolTipTitle = "Save on cancel";
			this.ultraToolTipManager1.SetUltraToolTip(this.saveOnCancelCheck, ultraToolTipInfo2);
			this.saveOnCancelCheck.CheckedChanged += new System.EventHandler(this.saveOnCancelCheck_CheckedChanged);
			// 
			// overwriteCheck
			// 
			this.overwriteCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.overwriteCheck.Location = new System.Drawing.Point(6, 74);
			this.overwriteCheck.Name = "overwriteCheck";
			this.overwriteCheck.Size = new System.Drawing.Size(410, 20);
			this.overwriteCheck.TabIndex = 4;
			this.overwriteCheck.Text = "Overwrite existing file";
			ultraToolTipInfo3.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			ultraToolTipInfo3.ToolTipText = "Indicates whether the target results file for auto-saving will be overwritten, i" +
				"f it exists.";
			ultraToolTipInfo3.ToolTipTitle = "Overwrite existing file";
			this.ultraToolTipManager1.SetUltraToolTip(this.overwriteCheck, ultraToolTipInfo3);
			this.overwriteCheck.CheckedChanged += new System.EventHandler(this.overwriteCheck_CheckedChanged);
			// 
			// defaultPathText
			// 
			this.defaultPathText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
			this.defaultPathText.Appearance = appearance5;
			editorButton1.Key = "browse";
			editorButton1.Text = "...";
			editorButton2.Key = "reset";
			editorButton2.Text = "Reset";
			this.defaultPathText.ButtonsRight.Add(editorButton1);
			this.defaultPathText.ButtonsRight.Add(editorButton2);
			this.defaultPathText.Location = new System.Drawing.Point(108, 47);
			this.defaultPathText.Name = "defaultPathText";
			this.defaultPathText.ShowOverflowIndicator = true;
			this.defaultPathText.Size = new System.Drawing.Size(316, 21);
			this.defaultPathText.TabIndex = 3;
			ultraToolTipInfo4.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			ultraToolTipInfo4.ToolTipText = "Indicates the default location to auto-save Package results. If not set, then the" +
				" results will be saved to the directory that contains the Package.";
			ultraToolTipInfo4.ToolTipTitle = "Default Path";
			this.ultraToolTipManager1.SetUltraToolTip(this.defaultPathText, ultraToolTipInfo4);
			this.defaultPathText.WordWrap = false;
			this.defaultPathText.TextChanged += new System.EventHandler(this.defaultPathText_TextChanged);
			this.defaultPathText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.defaultPathText_EditorButtonClick);
			// 
			// appendFormatCombo
			// 
			this.appendFormatCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.appendFormatCombo.Location = new System.Drawing.Point(108, 21);
			this.appendFormatCombo.Name = "appendFormatCombo";
			this.appendFormatCombo.Size = new System.Drawing.Size(220, 21);
			this.appendFormatCombo.TabIndex = 1;
			ultraToolTipInfo5.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			ultraToolTipInfo5.ToolTipText = "Indicates the format of characters that will be automatically appended to the re" +
				"sults filename when auto-saving Package results.";
			ultraToolTipInfo5.ToolTipTitle = "Append Format";
			this.ultraToolTipManager1.SetUltraToolTip(this.appendFormatCombo, ultraToolTipInfo5);
			this.appendFormatCombo.SelectionChanged += new System.EventHandler(this.appendFormatCombo_SelectionChanged);
			// 
			// ultraToolTipManager1
			// 
			this.ultraToolTipManager1.ContainingControl = this;
			this.ultraToolTipManager1.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
			// 
			// saveToChangeHistoryCombo
			// 
			this.saveToChangeHistoryCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.saveToChangeHistoryCombo.Location = new System.Drawing.Point(181, 55);
			this.saveToChangeHistoryCombo.Name = "saveToChangeHistoryCombo";
			this.saveToChangeHistoryCombo.Size = new System.Drawing.Size(105, 21);
			this.saveToChangeHistoryCombo.TabIndex = 4;
			ultraToolTipInfo6.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			ultraToolTipInfo6.ToolTipText = "Indicates whether the results of a Package execution should be automatically save" +
				"d to the Change History repository database, if defined.";
			ultraToolTipInfo6.ToolTipTitle = "Save to Change History";
			this.ultraToolTipManager1.SetUltraToolTip(this.saveToChangeHistoryCombo, ultraToolTipInfo6);
			this.saveToChangeHistoryCombo.SelectionChanged += new System.EventHandler(this.saveToChangeHistoryCombo_SelectionChanged);
			// 
			// ultraLabel1
			// 
			appearance6.TextVAlignAsString = "Middle";
			this.ultraLabel1.Appearance = appearance6;
			this.ultraLabel1.Location = new System.Drawing.Point(26, 51);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(149, 23);
			this.ultraLabel1.TabIndex = 3;
			this.ultraLabel1.Text = "Change History Repository:";
			// 
			// ultraLabel4
			// 
			appearance4.TextVAlignAsString = "Middle";
			this.ultraLabel4.Appearance = appearance4;
			this.ultraLabel4.Location = new System.Drawing.Point(3, 0);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(211, 23);
			this.ultraLabel4.TabIndex = 0;
			this.ultraLabel4.Text = "Auto-save Package results to:";
			// 
			// PackageSettingsAutoSaveControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.saveToChangeHistoryCombo);
			this.Controls.Add(this.saveToFileCombo);
			this.Controls.Add(this.ultraLabel4);
			this.Controls.Add(this.ultraLabel5);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.ultraGroupBox1);
			this.Name = "PackageSettingsAutoSaveControl";
			this.Size = new System.Drawing.Size(436, 305);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.saveToFileCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.defaultPathText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.appendFormatCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.saveToChangeHistoryCombo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			}

		#endregion
		}
	}
