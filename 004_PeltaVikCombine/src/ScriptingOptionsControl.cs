/*
 * Keeps a ScriptSettings object and a two-tab editor in step in both directions: the General tab
 * holds check boxes and combos, and the Advanced tab holds a property grid showing the same
 * object. Every control's change handler calls UpdateSettingsFromControls, and the settings'
 * SettingsChanged event calls UpdateControlsFromSettings. The shared updating flag stops each
 * direction from re-entering the other while it writes. Combo positions map to enum values by the
 * order of the items added in InitializeComponent. Enabling transactions forces single-script
 * output and locks that check box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;

using PeltaVik.Configuration;
using PeltaVik.ObjectBrowser.MsSql;







namespace PeltaVik.Combine
{
	public class ScriptingOptionsControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The bound settings; UpdateSettingsFromControls does nothing while this is null.
		/// </summary>
		private PeltaVik.ObjectBrowser.MsSql.ScriptSettings scriptSettings;
		/// <summary>
		/// Built in InitializeUserControls rather than by the designer, so it exists only outside
		/// design mode; PropertyWindowLabelRatio and the ScriptSettings setter both dereference it.
		/// </summary>
		private PropertyWindowControl propertyWindow;
		/// <summary>
		/// True while either Update method is writing, so the CheckedChanged, SelectionChanged and
		/// SettingsChanged events raised by those writes return at once instead of bouncing back.
		/// </summary>
		private bool updating;
		private System.ComponentModel.IContainer components;

		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor singleFileCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor commentsCheck;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor isoLevelCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor transCheck;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor scriptDFCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor scriptCKCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor scriptFKCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor scriptPKCheck;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor dependsCheck;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor targetServerVersionCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor dropCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor createCheck;


		public ScriptingOptionsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			if( !DesignMode )
			{
				InitializeUserControls();

				// Assigned through the property rather than the field, so the grid, the controls
				// and the event subscription are all set up.
				ScriptSettings = new ScriptSettings(false);
			}
		}


		[Browsable(false), ReadOnly(true)]
		public double PropertyWindowLabelRatio
		{
			// Reads and writes pass straight through to the grid inside the property window.
			get { return propertyWindow.PropertyGrid.LabelRatio; }
			set { propertyWindow.PropertyGrid.LabelRatio = value; }
		}


		public ScriptSettings ScriptSettings
		{
			get { return scriptSettings; }
			set
			{
				// Unhooks the previous object so a replaced settings instance no longer refreshes
				// this control.
				if( scriptSettings != null )
					scriptSettings.SettingsChanged -= new Settings.SettingsChangedHandler(scriptSettings_SettingsChanged);

				scriptSettings = value;

				// Assigning null only unhooks; the grid and controls keep showing the previous
				// values.
				if( scriptSettings != null )
				{
					propertyWindow.SelectedObject = scriptSettings;
					// Controls are filled before subscribing; this call can itself write
					// CreateSingleScript when transactions are on.
					UpdateControlsFromSettings();
					scriptSettings.SettingsChanged += new Settings.SettingsChangedHandler(scriptSettings_SettingsChanged);
				}
			}
		}


		/// <summary>
		/// Every control handler here forwards to UpdateSettingsFromControls, which rewrites all
		/// settings from all controls, not only the one that changed.
		/// </summary>
		private void commentsCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void createCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void dependsCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void dropCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		protected void InitializeUserControls()
		{
			// Docked to fill the Advanced tab page.
			propertyWindow = new PropertyWindowControl(true);
			propertyWindow.Dock = DockStyle.Fill;
			propertyWindow.Name = "propertyWindow";
			ultraTabPageControl2.Controls.Add(propertyWindow);
		}


		private void isoLevelCombo_SelectionChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void singleFileCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void scriptCKCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void scriptDFCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void scriptFKCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void scriptPKCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		/// <summary>
		/// Refreshes the General tab when the bound settings raise SettingsChanged.
		/// </summary>
		private void scriptSettings_SettingsChanged(object sender, System.EventArgs e)
		{
			UpdateControlsFromSettings();
		}


		private void targetServerVersionCombo_SelectionChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void transCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSettingsFromControls();
		}


		private void UpdateControlsFromSettings()
		{
			// Skipped while a write-back is in progress, so settings changed from the controls are
			// not read back mid-write.
			if( updating )
				return;

			updating = true;

			try
			{
				// Any ScriptingType other than CreateAndDrop or Create is shown as drop only.
				if( ScriptingType.CreateAndDrop == scriptSettings.ScriptingType )
				{
					createCheck.Checked = true;
					dropCheck.Checked = true;
				}
				else if( scriptSettings.ScriptingType == ScriptingType.Create )
				{
					createCheck.Checked = true;
					dropCheck.Checked = false;
				}
				else
				{
					createCheck.Checked = false;
					dropCheck.Checked = true;
				}


				dependsCheck.Checked = scriptSettings.IncludeDependencies;


				if( scriptSettings.TargetServerVersion == TargetServerVersion.UseSourceServerVersion )
				{
					// Positions follow the combo's item order: 0 source version, 1 SQL Server
					// 2008, 2 SQL Server 2005, 3 SQL Server 2000; any other enum value is shown at
					// 3.
					targetServerVersionCombo.SelectedIndex = 0;
				}
				else if( TargetServerVersion.Sql2008 == scriptSettings.TargetServerVersion )
				{
					targetServerVersionCombo.SelectedIndex = 1;
				}
				else if( TargetServerVersion.Sql2005 == scriptSettings.TargetServerVersion )
				{
					targetServerVersionCombo.SelectedIndex = 2;
				}
				else
				{
					targetServerVersionCombo.SelectedIndex = 3;
				}


				scriptPKCheck.Checked = scriptSettings.DriPrimaryKey;
				scriptFKCheck.Checked = scriptSettings.DriForeignKeys;
				scriptCKCheck.Checked = scriptSettings.DriChecks;
				scriptDFCheck.Checked = scriptSettings.DriDefaults;

				commentsCheck.Checked = scriptSettings.CommentsEnabled;
				singleFileCheck.Checked = scriptSettings.CreateSingleScript;

				transCheck.Checked = scriptSettings.TransactionsEnabled;
				// The isolation level can only be picked while transactions are on.
				isoLevelCombo.Enabled = transCheck.Checked;

				if( transCheck.Checked )
				{
					// Writes to the settings even though this method only displays them: an object
					// with TransactionsEnabled true and CreateSingleScript false gets
					// CreateSingleScript set to true just by being shown.
					scriptSettings.CreateSingleScript = true;
					singleFileCheck.Checked = true;
					singleFileCheck.Enabled = false;
				}
				else
				{
					singleFileCheck.Enabled = true;
				}


				// Positions 0 to 3 are Serializable, Repeatable Read, Read Committed, Read
				// Uncommitted; any other level is shown at 3.
				if( scriptSettings.TransactionLevel == TransactionLevel.Serializable )
				{
					isoLevelCombo.SelectedIndex = 0;
				}
				else if( TransactionLevel.RepeatableRead == scriptSettings.TransactionLevel )
				{
					isoLevelCombo.SelectedIndex = 1;
				}
				else if( TransactionLevel.ReadCommitted == scriptSettings.TransactionLevel )
				{
					isoLevelCombo.SelectedIndex = 2;
				}
				else
				{
					isoLevelCombo.SelectedIndex = 3;
				}
			}
			finally
			{
				// Cleared in finally so an exception from a setter does not leave every later
				// event ignored.
				updating = false;
			}
		}


		private void UpdateSettingsFromControls()
		{
			if( updating || scriptSettings == null )
				return;

			updating = true;

			try
			{
				// Drop only is stored only when drop alone is checked. Neither box checked is
				// stored as Create.
				if( createCheck.Checked && dropCheck.Checked )
				{
					scriptSettings.ScriptingType = ScriptingType.CreateAndDrop;
				}
				else if( dropCheck.Checked )
				{
					scriptSettings.ScriptingType = ScriptingType.Drop;
				}
				else
				{
					scriptSettings.ScriptingType = ScriptingType.Create;
				}


				// The dependencies setting is copied straight from its check box with no mapping.
				scriptSettings.IncludeDependencies = dependsCheck.Checked;


				// Index 3, and also no selection (-1), is stored as Sql2000.
				if( targetServerVersionCombo.SelectedIndex == 0 )
				{
					scriptSettings.TargetServerVersion = TargetServerVersion.UseSourceServerVersion;
				}
				else if( 1 == targetServerVersionCombo.SelectedIndex )
				{
					scriptSettings.TargetServerVersion = TargetServerVersion.Sql2008;
				}
				else if( 2 == targetServerVersionCombo.SelectedIndex )
				{
					scriptSettings.TargetServerVersion = TargetServerVersion.Sql2005;
				}
				else
				{
					scriptSettings.TargetServerVersion = TargetServerVersion.Sql2000;
				}


				scriptSettings.DriPrimaryKey	= scriptPKCheck.Checked;
				scriptSettings.DriForeignKeys	= scriptFKCheck.Checked;
				scriptSettings.DriChecks		= scriptCKCheck.Checked;
				scriptSettings.DriDefaults		= scriptDFCheck.Checked;

				scriptSettings.CommentsEnabled		= commentsCheck.Checked;
				// May be overridden a few lines down when transactions are checked.
				scriptSettings.CreateSingleScript	= singleFileCheck.Checked;

				scriptSettings.TransactionsEnabled = transCheck.Checked;
				isoLevelCombo.Enabled = transCheck.Checked;

				if( transCheck.Checked )
				{
					// Overrides the value copied from singleFileCheck; setting the check box
					// raises CheckedChanged, which returns early because updating is true.
					scriptSettings.CreateSingleScript = true;
					singleFileCheck.Checked = true;
					singleFileCheck.Enabled = false;
				}
				else
				{
					singleFileCheck.Enabled = true;
				}


				// Read even while the combo is disabled, so the stored level survives turning
				// transactions off; no selection (-1) falls to ReadUncommitted.
				if( isoLevelCombo.SelectedIndex == 0 )
				{
					scriptSettings.TransactionLevel = TransactionLevel.Serializable;
				}
				else if( 1 == isoLevelCombo.SelectedIndex )
				{
					scriptSettings.TransactionLevel = TransactionLevel.RepeatableRead;
				}
				else if( 2 == isoLevelCombo.SelectedIndex )
				{
					scriptSettings.TransactionLevel = TransactionLevel.ReadCommitted;
				}
				else
				{
					scriptSettings.TransactionLevel = TransactionLevel.ReadUncommitted;
				}


				// Reassigns the bound object to the grid after every write-back from the General
				// tab.
				propertyWindow.SelectedObject = scriptSettings;
			}
			finally
			{
				updating = false;
			}
		}







		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on an explicit dispose, never from a
			// finalizer call.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.singleFileCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.commentsCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.isoLevelCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.transCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.scriptDFCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.scriptCKCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.scriptFKCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.scriptPKCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.dependsCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.targetServerVersionCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.dropCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.createCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.isoLevelCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.targetServerVersionCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.AutoScroll = true;
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox4);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox3);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox2);
            this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox1);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(296, 380);
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.ultraGroupBox4.Controls.Add(this.singleFileCheck);
            this.ultraGroupBox4.Controls.Add(this.commentsCheck);
            this.ultraGroupBox4.Location = new System.Drawing.Point(12, 300);
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.Size = new System.Drawing.Size(272, 67);
            this.ultraGroupBox4.SupportThemes = false;
            this.ultraGroupBox4.TabIndex = 15;
            this.ultraGroupBox4.Text = "Miscellaneous";
            // 
            // singleFileCheck
            // 
            this.singleFileCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.singleFileCheck.BackColor = System.Drawing.Color.Transparent;
            this.singleFileCheck.Location = new System.Drawing.Point(12, 39);
            this.singleFileCheck.Name = "singleFileCheck";
            this.singleFileCheck.Size = new System.Drawing.Size(240, 20);
            this.singleFileCheck.TabIndex = 9;
            this.singleFileCheck.Text = "Script to a Single File";
            this.singleFileCheck.CheckedChanged += new System.EventHandler(this.singleFileCheck_CheckedChanged);
            // 
            // commentsCheck
            // 
            this.commentsCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.commentsCheck.BackColor = System.Drawing.Color.Transparent;
            this.commentsCheck.Location = new System.Drawing.Point(12, 18);
            this.commentsCheck.Name = "commentsCheck";
            this.commentsCheck.Size = new System.Drawing.Size(240, 20);
            this.commentsCheck.TabIndex = 8;
            this.commentsCheck.Text = "Include Header Comments";
            this.commentsCheck.CheckedChanged += new System.EventHandler(this.commentsCheck_CheckedChanged);
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox3.BackColor = System.Drawing.Color.Transparent;
            this.ultraGroupBox3.Controls.Add(this.isoLevelCombo);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox3.Controls.Add(this.transCheck);
            this.ultraGroupBox3.Location = new System.Drawing.Point(12, 213);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.Size = new System.Drawing.Size(272, 81);
            this.ultraGroupBox3.SupportThemes = false;
            this.ultraGroupBox3.TabIndex = 14;
            this.ultraGroupBox3.Text = "Transaction/Error Handling";
            // 
            // isoLevelCombo
            // 
            this.isoLevelCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.isoLevelCombo.DropDownListWidth = -1;
            this.isoLevelCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem1.DataValue = "ValueListItem0";
            valueListItem1.DisplayText = "Serializable";
            valueListItem2.DataValue = "ValueListItem1";
            valueListItem2.DisplayText = "Repeatable Read";
            valueListItem3.DataValue = "ValueListItem2";
            valueListItem3.DisplayText = "Read Committed";
            valueListItem4.DataValue = "ValueListItem3";
            valueListItem4.DisplayText = "Read Uncommitted";
            this.isoLevelCombo.Items.Add(valueListItem1);
            this.isoLevelCombo.Items.Add(valueListItem2);
            this.isoLevelCombo.Items.Add(valueListItem3);
            this.isoLevelCombo.Items.Add(valueListItem4);
            this.isoLevelCombo.Location = new System.Drawing.Point(107, 44);
            this.isoLevelCombo.Name = "isoLevelCombo";
            this.isoLevelCombo.Size = new System.Drawing.Size(145, 21);
            this.isoLevelCombo.TabIndex = 12;
            this.isoLevelCombo.SelectionChanged += new System.EventHandler(this.isoLevelCombo_SelectionChanged);
            // 
            // ultraLabel2
            // 
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance2;
            this.ultraLabel2.Location = new System.Drawing.Point(12, 44);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(89, 21);
            this.ultraLabel2.TabIndex = 11;
            this.ultraLabel2.Text = "Isolation Level:";
            // 
            // transCheck
            // 
            this.transCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transCheck.BackColor = System.Drawing.Color.Transparent;
            this.transCheck.Location = new System.Drawing.Point(12, 18);
            this.transCheck.Name = "transCheck";
            this.transCheck.Size = new System.Drawing.Size(240, 20);
            this.transCheck.TabIndex = 10;
            this.transCheck.Text = "Enabled";
            this.transCheck.CheckedChanged += new System.EventHandler(this.transCheck_CheckedChanged);
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ultraGroupBox2.Controls.Add(this.scriptDFCheck);
            this.ultraGroupBox2.Controls.Add(this.scriptCKCheck);
            this.ultraGroupBox2.Controls.Add(this.scriptFKCheck);
            this.ultraGroupBox2.Controls.Add(this.scriptPKCheck);
            this.ultraGroupBox2.Location = new System.Drawing.Point(12, 136);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(272, 71);
            this.ultraGroupBox2.SupportThemes = false;
            this.ultraGroupBox2.TabIndex = 13;
            this.ultraGroupBox2.Text = "Additional Objects";
            // 
            // scriptDFCheck
            // 
            this.scriptDFCheck.BackColor = System.Drawing.Color.Transparent;
            this.scriptDFCheck.Location = new System.Drawing.Point(118, 40);
            this.scriptDFCheck.Name = "scriptDFCheck";
            this.scriptDFCheck.Size = new System.Drawing.Size(118, 20);
            this.scriptDFCheck.TabIndex = 12;
            this.scriptDFCheck.Text = "Default Constraints";
            this.scriptDFCheck.CheckedChanged += new System.EventHandler(this.scriptDFCheck_CheckedChanged);
            // 
            // scriptCKCheck
            // 
            this.scriptCKCheck.BackColor = System.Drawing.Color.Transparent;
            this.scriptCKCheck.Location = new System.Drawing.Point(118, 19);
            this.scriptCKCheck.Name = "scriptCKCheck";
            this.scriptCKCheck.Size = new System.Drawing.Size(118, 20);
            this.scriptCKCheck.TabIndex = 11;
            this.scriptCKCheck.Text = "Check Constraints";
            this.scriptCKCheck.CheckedChanged += new System.EventHandler(this.scriptCKCheck_CheckedChanged);
            // 
            // scriptFKCheck
            // 
            this.scriptFKCheck.BackColor = System.Drawing.Color.Transparent;
            this.scriptFKCheck.Location = new System.Drawing.Point(12, 39);
            this.scriptFKCheck.Name = "scriptFKCheck";
            this.scriptFKCheck.Size = new System.Drawing.Size(100, 20);
            this.scriptFKCheck.TabIndex = 10;
            this.scriptFKCheck.Text = "Foreign Keys";
            this.scriptFKCheck.CheckedChanged += new System.EventHandler(this.scriptFKCheck_CheckedChanged);
            // 
            // scriptPKCheck
            // 
            this.scriptPKCheck.BackColor = System.Drawing.Color.Transparent;
            this.scriptPKCheck.Location = new System.Drawing.Point(12, 18);
            this.scriptPKCheck.Name = "scriptPKCheck";
            this.scriptPKCheck.Size = new System.Drawing.Size(100, 20);
            this.scriptPKCheck.TabIndex = 9;
            this.scriptPKCheck.Text = "Primary Keys";
            this.scriptPKCheck.CheckedChanged += new System.EventHandler(this.scriptPKCheck_CheckedChanged);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraGroupBox1.Controls.Add(this.dependsCheck);
            this.ultraGroupBox1.Controls.Add(this.targetServerVersionCombo);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.dropCheck);
            this.ultraGroupBox1.Controls.Add(this.createCheck);
            this.ultraGroupBox1.Location = new System.Drawing.Point(12, 13);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(272, 117);
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = 12;
            // 
            // dependsCheck
            // 
            this.dependsCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dependsCheck.BackColor = System.Drawing.Color.Transparent;
            this.dependsCheck.Location = new System.Drawing.Point(12, 58);
            this.dependsCheck.Name = "dependsCheck";
            this.dependsCheck.Size = new System.Drawing.Size(240, 20);
            this.dependsCheck.TabIndex = 11;
            this.dependsCheck.Text = "Include Dependencies";
            this.dependsCheck.CheckedChanged += new System.EventHandler(this.dependsCheck_CheckedChanged);
            // 
            // targetServerVersionCombo
            // 
            this.targetServerVersionCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.targetServerVersionCombo.DropDownListWidth = -1;
            this.targetServerVersionCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem5.DataValue = "ValueListItem0";
            valueListItem5.DisplayText = "Use Source Server Version";
            valueListItem6.DataValue = "ValueListItem1";
            valueListItem6.DisplayText = "SQL Server 2008";
            valueListItem7.DataValue = "ValueListItem2";
            valueListItem7.DisplayText = "SQL Server 2005";
            valueListItem8.DataValue = "ValueListItem3";
            valueListItem8.DisplayText = "SQL Server 2000";
            this.targetServerVersionCombo.Items.Add(valueListItem5);
            this.targetServerVersionCombo.Items.Add(valueListItem6);
            this.targetServerVersionCombo.Items.Add(valueListItem7);
            this.targetServerVersionCombo.Items.Add(valueListItem8);
            this.targetServerVersionCombo.Location = new System.Drawing.Point(136, 85);
            this.targetServerVersionCombo.Name = "targetServerVersionCombo";
            this.targetServerVersionCombo.Size = new System.Drawing.Size(116, 21);
            this.targetServerVersionCombo.TabIndex = 10;
            this.targetServerVersionCombo.SelectionChanged += new System.EventHandler(this.targetServerVersionCombo_SelectionChanged);
            // 
            // ultraLabel1
            // 
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 85);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(118, 21);
            this.ultraLabel1.TabIndex = 9;
            this.ultraLabel1.Text = "Target Server Version:";
            // 
            // dropCheck
            // 
            this.dropCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dropCheck.BackColor = System.Drawing.Color.Transparent;
            this.dropCheck.Location = new System.Drawing.Point(12, 33);
            this.dropCheck.Name = "dropCheck";
            this.dropCheck.Size = new System.Drawing.Size(240, 20);
            this.dropCheck.TabIndex = 8;
            this.dropCheck.Text = "Generate Drop statement(s)";
            this.dropCheck.CheckedChanged += new System.EventHandler(this.dropCheck_CheckedChanged);
            // 
            // createCheck
            // 
            this.createCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.createCheck.BackColor = System.Drawing.Color.Transparent;
            this.createCheck.Location = new System.Drawing.Point(12, 12);
            this.createCheck.Name = "createCheck";
            this.createCheck.Size = new System.Drawing.Size(240, 20);
            this.createCheck.TabIndex = 7;
            this.createCheck.Text = "Generate Create statement(s)";
            this.createCheck.CheckedChanged += new System.EventHandler(this.createCheck_CheckedChanged);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(296, 380);
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(300, 406);
            this.ultraTabControl1.TabIndex = 0;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "General";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Advanced";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(296, 380);
            // 
            // ScriptingOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraTabControl1);
            this.Name = "ScriptingOptionsControl";
            this.Size = new System.Drawing.Size(300, 406);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            this.ultraGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.isoLevelCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.targetServerVersionCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
