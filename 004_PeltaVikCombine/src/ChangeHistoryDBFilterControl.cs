/*
 * Provides a filter panel for a deployment change-history search: a top-N or all-packages choice,
 * a details flag, an optional date range, and up to three optional field conditions, each made of
 * a checkbox, a condition combo and a text box. The constructor fills all three combos from the
 * WhereType enum, applies the three reset handlers and calls UpdateControls, which enables each
 * group only while its checkbox or radio is on. UpdateParameters can be called from any thread and
 * copies the current choices onto a uspGetPackageDeployments object. Within it,
 * UpdateSelectedParameter turns each enabled condition into either an exact value or a value
 * wrapped in % wildcards. SaveFormState and RestoreFormState write and read the same settings as
 * strings under fixed keys.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;


using PeltaVik.ComponentModel;
using PeltaVik.UI.FormExs;


namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for ChangeHistoryDBFilterControl.
	/// </summary>
	public class ChangeHistoryDBFilterControl : System.Windows.Forms.UserControl, IPersistFormState
	{
        #region WhereType

        /// <summary>
        /// Conditions offered in the three where combos, with each Description shown as the combo
        /// text. Separator members carry group headings and are recognised elsewhere by the name
        /// prefix "Separator", so any new heading must keep that prefix. The explicit values 1, 10,
        /// 20 and 30 restart numbering per group, so DeploymentIDEquals is 2 and
        /// DeployedByWindowsLoginLike is 11. Enum.GetValues returns members sorted by value, so
        /// combo order follows these numbers.
        /// </summary>
        [TypeConverter(typeof(EnumConverterEx))]
        enum WhereType
        {
            // package search
            [Description("Package Search (Basic) ----------")]
            Separator1 = 1,
            /// <summary>
            /// Members tagged "equals" are sent unchanged by UpdateSelectedParameter, while members
            /// tagged "like" get their text wrapped in % wildcards.
            /// </summary>
            [Description("Deployment ID equals")]
            [FilterBitmapName("equals")]
            DeploymentIDEquals,
            [Description("Environment name like")]
            [FilterBitmapName("like")]
            EnvironmentNameLike,
            [Description("Environment variable name like")]
            [FilterBitmapName("like")]
            EnvironmentVariableNameLike,
            [Description("Package file name like")]
            [FilterBitmapName("like")]
            PackageFileNameLike,
            [Description("Package name like")]
            [FilterBitmapName("like")]
            PackageNameLike,

            [Description("Package Search (Advanced) -------")]
            Separator2 = 10,
            [Description("Deployed by Windows login like")]
            [FilterBitmapName("like")]
            DeployedByWindowsLoginLike,
            [Description("Deployed from IP address like")]
            [FilterBitmapName("like")]
            DeployedFromIPAddressLike,
            [Description("Deployed from machine name like")]
            [FilterBitmapName("like")]
            DeployedFromMachineNameLike,

            // sql change search
            [Description("DB Change Search (Basic) --------")]
            Separator3 = 20,
            [Description("Database name equals")]
            [FilterBitmapName("equals")]
            DatabaseNameEquals,
            [Description("Database name like")]
            [FilterBitmapName("like")]
            DatabaseNameLike,
            [Description("Server name equals")]
            [FilterBitmapName("equals")]
            ServerNameEquals,
            [Description("Server name like")]
            [FilterBitmapName("like")]
            ServerNameLike,

            [Description("DB Change Search (Advanced) -----")]
            Separator4 = 30,
            [Description("SQL code like")]
            [FilterBitmapName("like")]
            SQLCodeLike,
            [Description("SQL login name equals")]
            [FilterBitmapName("equals")]
            SQLLoginNameEquals,
            [Description("SQL login name like")]
            [FilterBitmapName("like")]
            SQLLoginNameLike,
            [Description("Windows user name equals")]
            [FilterBitmapName("equals")]
            WindowsUserNameEquals,
            [Description("Windows user name like")]
            [FilterBitmapName("like")]
            WindowsUserNameLike,
        }
        #endregion // WhereType
        #region FilterBitmapNameAttribute

        /// <summary>
        /// Tags a WhereType member with the name of its filter icon, which GetEnumBitmap reads
        /// through reflection. Members without the tag, such as the separators, get no icon.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        private class FilterBitmapNameAttribute : Attribute
        {
            private string name;

            public FilterBitmapNameAttribute(string name)
            {
                this.name = name;
            }

            public string Name
            {
                get { return this.name; }
            }
        }
        #endregion // FilterBitmapNameAttribute

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		/// <summary>
		/// topRadio and allRadio form one radio group. Only topRadio has a CheckedChanged handler,
		/// and it also fires when selecting allRadio clears topRadio.
		/// </summary>
		private System.Windows.Forms.RadioButton topRadio;
		private Infragistics.Win.Misc.UltraLabel topLabel;
		private System.Windows.Forms.RadioButton allRadio;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraLabel endDateLabel;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private System.Windows.Forms.CheckBox whereFirstOpCheck;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private Infragistics.Win.Misc.UltraLabel startDateLabel;
		/// <summary>
		/// dateRangeCheck gates both date editors. While it is unchecked, UpdateParameters ignores
		/// their values and sends fixed wide bounds instead.
		/// </summary>
		private System.Windows.Forms.CheckBox dateRangeCheck;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor endDateTimeEditor;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor startDateTimeEditor;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor topNumericEditor;
		private Infragistics.Win.Misc.UltraButton betweenResetButton;
        private Infragistics.Win.Misc.UltraButton searchResetButton;
		private Infragistics.Win.Misc.UltraButton whereResetButton;
		/// <summary>
		/// Each where row is an op checkbox, a condition combo and a text box (First, Second,
		/// Third). The three rows are handled identically and always in that order.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor whereFirstCombo;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor whereFirstText;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor whereSecondText;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor whereSecondCombo;
        private System.Windows.Forms.CheckBox whereSecondOpCheck;
        private System.Windows.Forms.CheckBox whereThirdOpCheck;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor whereThirdCombo;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor whereThirdText;
        private CheckBox detailsCheckBox;
        private UltraLabel ultraLabel2;


        #region Constructor/Destructor

        public ChangeHistoryDBFilterControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // When DesignMode reports true, the combos stay empty and no reset or enabling runs,
            // so the designer's property values remain.
            if (this.DesignMode)
            {
                // Don't do greedy dynamic resource initialization while
                // in designer.
                return;
            }
            // display the filter selection combo as an owner-drawn dropdown with 
            // an icon for each item
            Type whereTypeEnum = typeof(WhereType);
            // Values come back sorted by numeric value, which here also matches declaration order,
            // so each group's separator heads its members.
            Array whereTypeList = Enum.GetValues(typeof(WhereType));
            foreach (object o in whereTypeList)
            {
                WhereType whereType = (WhereType)o;
                string whereTypeDesc = EnumEx.GetDescription(whereType, null);
                // The enum value itself becomes the item's DataValue. UpdateSelectedParameter, the
                // selection handler and both persistence methods cast it back to WhereType.
                ValueListItem itemFirst = this.whereFirstCombo.Items.Add(whereType, whereTypeDesc);
                Bitmap bmp = GetEnumBitmap(whereType);
                if (bmp != null)
                {
                    itemFirst.Appearance.Image = bmp;
                }
                // Separator items are recognised by name rather than value and shown bold as group
                // headings. They have no bitmap, so they show text only.
                if (whereType.ToString().StartsWith("Separator"))
                {
                    itemFirst.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                }
                ValueListItem itemSecond = this.whereSecondCombo.Items.Add(whereType, whereTypeDesc);
                // The second and third combos take the first item's appearance, so icons and bold
                // headings look the same in all three lists.
                itemSecond.Appearance = itemFirst.Appearance;
                ValueListItem itemThird = this.whereThirdCombo.Items.Add(whereType, whereTypeDesc);
                itemThird.Appearance = itemFirst.Appearance;
            }

            // The resets run with null sender and args, which the handlers never read. They set
            // the starting state: date range off, spanning seven days before today to the start of
            // tomorrow; top 3 with details; and all where rows cleared.
            this.betweenResetButton_Click(null, null);
            this.searchResetButton_Click(null, null);
            this.whereResetButton_Click(null, null);

            // Needed because the designer already leaves the radio and checkboxes in the states
            // the resets set. Setting an unchanged Checked value raises no CheckedChanged, so no
            // handler would refresh the enabled states.
            UpdateControls();

        }
        #endregion // Constructor/Destructor

        private void betweenResetButton_Click(object sender, System.EventArgs e)
        {
            // Date strips the time, so both bounds fall on midnight. With today as D, the range
            // runs from D minus 7 days to D plus 1 day, covering eight whole days including today.
            DateTime dtNow = DateTime.Now.Date;

            this.dateRangeCheck.Checked = false;
            // Each editor's ValueChanged handler keeps start at or before end. Setting end first
            // and then start below it leaves both values exactly as written, whatever the editors
            // held before.
            this.endDateTimeEditor.Value = dtNow.AddDays(1);
            this.startDateTimeEditor.Value = dtNow.AddDays(-7);
        }

        private void dateRangeCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        private void endDateTimeEditor_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // The editor's "Now" button sets the current time including seconds, unlike the reset,
            // which uses midnight. If start was later, the ValueChanged handler then pulls it
            // down.
            this.endDateTimeEditor.Value = DateTime.Now;
        }

        private void endDateTimeEditor_ValueChanged(object sender, System.EventArgs e)
        {
            // make sure end is not less than start
            if ((DateTime)this.endDateTimeEditor.Value < (DateTime)this.startDateTimeEditor.Value)
            {
                // Start is moved rather than the new end being refused, so the range collapses to
                // a single instant. This raises start's ValueChanged, whose check then finds
                // nothing to change, so the handlers do not loop.
                this.startDateTimeEditor.Value = this.endDateTimeEditor.Value;
            }
        }

        /// <summary>
        /// Returns the icon for an enum member by reading the first FilterBitmapNameAttribute on
        /// its field. The names "equals", "contains" and "like" map to resource bitmaps. Any other
        /// name, a missing attribute, or a value with no named field gives null.
        /// </summary>
        public static Bitmap GetEnumBitmap(Enum value)
        {
            Type type = value.GetType();
            string name = value.ToString();

            if (null != type && null != name)
            {
                // GetField looks up the field behind the member name. For a number that matches no
                // member, ToString gives digits, GetField finds nothing, and the method returns
                // null.
                System.Reflection.FieldInfo fieldInfo = type.GetField(name);
                if (null != fieldInfo)
                {
                    FilterBitmapNameAttribute[] attributes = (fieldInfo.GetCustomAttributes(typeof(FilterBitmapNameAttribute), false) as FilterBitmapNameAttribute[]);
                    if (null != attributes && attributes.Length > 0)
                    {
                        string filterBitmapName = attributes[0].Name;
                        if ("equals" == filterBitmapName)
                            return PeltaVik.Combine.Properties.Resources.FilterOp_Equals;
                        if ("contains" == filterBitmapName)
                            return PeltaVik.Combine.Properties.Resources.FilterOp_Contains;
                        if ("like" == filterBitmapName)
                            return PeltaVik.Combine.Properties.Resources.FilterOp_Like;
                    }
                }
            }

            return null;
        }

        private void searchResetButton_Click(object sender, System.EventArgs e)
        {
            // Selects top-N mode with a count of 3, replacing the designer's 15, and turns details
            // on. Checking topRadio clears allRadio.
            this.topRadio.Checked = true;
            this.topNumericEditor.Value = 3;
            this.detailsCheckBox.Checked = true;
        }

        private void startDateTimeEditor_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            this.startDateTimeEditor.Value = DateTime.Now;
        }

        private void startDateTimeEditor_ValueChanged(object sender, System.EventArgs e)
        {
            // make sure start is not greater than end
            if ((DateTime)this.startDateTimeEditor.Value > (DateTime)this.endDateTimeEditor.Value)
            {
                // Moving end up raises end's ValueChanged, whose check finds end no longer below
                // start, so the pair settles after one step.
                this.endDateTimeEditor.Value = this.startDateTimeEditor.Value;
            }
        }

        private void topRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Recomputes enabled states from the checkbox and radio states only. It changes no values,
        /// so disabled editors keep their contents and SaveFormState still stores them.
        /// </summary>
        private void UpdateControls()
        {
            // handle the packages controls
            bool setEnabled = this.topRadio.Checked;
            this.topNumericEditor.Enabled = setEnabled;
            this.topLabel.Enabled = setEnabled;

            // handle the entire date range controls
            setEnabled = this.dateRangeCheck.Checked;
            this.startDateLabel.Enabled = setEnabled;
            this.startDateTimeEditor.Enabled = setEnabled;
            this.endDateLabel.Enabled = setEnabled;
            this.endDateTimeEditor.Enabled = setEnabled;

            // handle the where clause
            setEnabled = this.whereFirstOpCheck.Checked;
            this.whereFirstCombo.Enabled = setEnabled;
            this.whereFirstText.Enabled = setEnabled;

            setEnabled = this.whereSecondOpCheck.Checked;
            this.whereSecondCombo.Enabled = setEnabled;
            this.whereSecondText.Enabled = setEnabled;

            setEnabled = this.whereThirdOpCheck.Checked;
            this.whereThirdCombo.Enabled = setEnabled;
            this.whereThirdText.Enabled = setEnabled;
        }

        /// <summary>
        /// Copies the filter choices onto proc. Calls from a non-UI thread are routed through
        /// Invoke, which blocks until this same method has run on the UI thread. On a disposed
        /// control, nothing is written.
        /// </summary>
        public void UpdateParameters(PeltaVik.Packages.Repository.uspGetPackageDeployments proc)
        {
            if (!this.IsDisposed)
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker d = delegate()
                    {
                        UpdateParameters(proc);
                    };
                    // Invoke is synchronous, so proc is fully filled by the time UpdateParameters
                    // returns to a background caller.
                    this.Invoke(d);
                }
                else
                {
                    // update top/all
                    if (this.topRadio.Checked)
                    {
                        // The cast unboxes the editor's Value, so it must hold an int. The
                        // designer's MinValue of 1 keeps the count positive.
                        proc.topCount = (int)this.topNumericEditor.Value;
                    }
                    else
                    {
                        // In all-packages mode, topCount carries SqlInt32.Null, so no count is
                        // sent even though the editor still holds one.
                        proc.topCount = System.Data.SqlTypes.SqlInt32.Null;
                    }

                    // update getDetails
                    proc.getDetails = this.detailsCheckBox.Checked ? 1 : 0;

                    // update start date
                    if (this.dateRangeCheck.Checked)
                    {
                        proc.startDate = (DateTime)this.startDateTimeEditor.Value;
                    }
                    else
                    {
                        // With the range off, fixed far-past and far-future bounds replace the
                        // editors' values, so the hidden editor contents never narrow the search.
                        proc.startDate = new DateTime(2000, 1, 1);
                    }

                    // update end date
                    if (this.dateRangeCheck.Checked)
                    {
                        proc.endDate = (DateTime)this.endDateTimeEditor.Value;
                    }
                    else
                    {
                        proc.endDate = new DateTime(2999, 1, 1);
                    }

                    // update first where parameter
                    if (this.whereFirstOpCheck.Checked)
                    {
                        // Rows are applied first to third. When two rows map to the same proc
                        // field, such as Server name equals and Server name like, the later row's
                        // value wins. Fields for unchecked rows are not touched here.
                        UpdateSelectedParameter(proc, this.whereFirstCombo, this.whereFirstText);
                    }

                    // update second where parameter
                    if (this.whereSecondOpCheck.Checked)
                    {
                        UpdateSelectedParameter(proc, this.whereSecondCombo, this.whereSecondText);
                    }

                    // update third where parameter
                    if (this.whereThirdOpCheck.Checked)
                    {
                        UpdateSelectedParameter(proc, this.whereThirdCombo, this.whereThirdText);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one where row onto the matching proc field. Like conditions wrap the text in % on
        /// both sides, so typing prod for Server name like sends %prod%, while equals conditions
        /// send the text as typed. Empty text is still written, giving an empty value or %%.
        /// </summary>
        private void UpdateSelectedParameter(PeltaVik.Packages.Repository.uspGetPackageDeployments proc, Infragistics.Win.UltraWinEditors.UltraComboEditor combo, Infragistics.Win.UltraWinEditors.UltraTextEditor text)
        {
            // validate parameters
            if (null == proc)
            {
                throw new ArgumentNullException("proc");
            }
            if (null == combo)
            {
                throw new ArgumentNullException("combo");
            }
            if (null == text)
            {
                throw new ArgumentNullException("text");
            }

            // get clause type
            ValueListItem clauseListItem = combo.SelectedItem;
            // A null selection or a non-WhereType DataValue writes nothing. Separator items pass
            // this check but match no case in the switch below, so they also write nothing.
            if (null == clauseListItem || !(clauseListItem.DataValue is WhereType))
            {
                return;
            }

            switch ((WhereType)clauseListItem.DataValue)
            {
                case WhereType.DatabaseNameEquals:
                    proc.dbName = text.Text;
                    break;
                case WhereType.DatabaseNameLike:
                    proc.dbName = "%" + text.Text + "%";
                    break;
                case WhereType.DeployedByWindowsLoginLike:
                    proc.clientWinUserName = "%" + text.Text + "%";
                    break;
                case WhereType.DeployedFromIPAddressLike:
                    proc.ipAddress = "%" + text.Text + "%";
                    break;
                case WhereType.DeployedFromMachineNameLike:
                    proc.machineName = "%" + text.Text + "%";
                    break;
                case WhereType.DeploymentIDEquals:
                    proc.deploymentID = text.Text;
                    break;
                case WhereType.EnvironmentNameLike:
                    proc.environmentName = "%" + text.Text + "%";
                    break;
                case WhereType.EnvironmentVariableNameLike:
                    proc.environmentVariableName = "%" + text.Text + "%";
                    break;
                case WhereType.PackageFileNameLike:
                    proc.packageFileName = "%" + text.Text + "%";
                    break;
                case WhereType.PackageNameLike:
                    proc.packageName = "%" + text.Text + "%";
                    break;
                case WhereType.ServerNameEquals:
                    proc.serverName = text.Text;
                    break;
                case WhereType.ServerNameLike:
                    proc.serverName = "%" + text.Text + "%";
                    break;
                case WhereType.SQLCodeLike:
                    proc.sqlString = "%" + text.Text + "%";
                    break;
                case WhereType.SQLLoginNameEquals:
                    proc.sqlLoginName = text.Text;
                    break;
                case WhereType.SQLLoginNameLike:
                    proc.sqlLoginName = "%" + text.Text + "%";
                    break;
                case WhereType.WindowsUserNameEquals:
                    proc.winUserName = text.Text;
                    break;
                case WhereType.WindowsUserNameLike:
                    proc.winUserName = "%" + text.Text + "%";
                    break;
            }
        }

        /// <summary>
        /// Shared by all three op checkboxes; it refreshes the enabled state of every group at
        /// once.
        /// </summary>
        private void whereCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Keeps separator headings from staying selected: picking one advances to the next item,
        /// which in WhereType is always a real condition. Setting SelectedIndex may raise this
        /// handler again, but that pass changes nothing because the new item is not a separator.
        /// </summary>
        private void whereCombo_SelectionChanged(object sender, System.EventArgs e)
        {
            UltraComboEditor whereCombo = sender as UltraComboEditor;
            if (null == whereCombo)
            {
                return;
            }

            if (null != whereCombo.SelectedItem)
            {
                // skip separator items
                if (whereCombo.SelectedItem.DataValue is WhereType)
                {
                    string selectedDescription = ((WhereType)whereCombo.SelectedItem.DataValue).ToString();
                    if (selectedDescription.StartsWith("Separator"))
                    {
                        int newIndex = whereCombo.SelectedIndex + 1;
                        // Guards against a separator in the final position, where there is no
                        // following item to advance to.
                        if (newIndex < whereCombo.Items.Count)
                        {
                            whereCombo.SelectedIndex = newIndex;
                        }
                    }
                }
            }
        }

        private void whereResetButton_Click(object sender, System.EventArgs e)
        {
            this.whereFirstOpCheck.Checked = false;
            // Index 0 is the first separator heading. If the selection handler runs, it moves the
            // selection on to the first real condition, Deployment ID equals.
            this.whereFirstCombo.SelectedIndex = 0;
            this.whereFirstText.Text = string.Empty;

            this.whereSecondOpCheck.Checked = false;
            this.whereSecondCombo.SelectedIndex = 0;
            this.whereSecondText.Text = string.Empty;

            this.whereThirdOpCheck.Checked = false;
            this.whereThirdCombo.SelectedIndex = 0;
            this.whereThirdText.Text = string.Empty;
        }
        #region IPersistFormState Members

        /// <summary>
        /// Reads back the keys written by SaveFormState; an empty string skips a setting and leaves
        /// its current value. Any exception outside the three inner try blocks, such as a string
        /// Convert cannot parse, silently abandons all later settings and keeps those already
        /// restored.
        /// </summary>
        public void RestoreFormState(FormState state)
        {
            try
            {
                // restore top/all
                string strVal = state.GetValue("ChangeHistoryDBFilter_TopChecked");
                if (strVal.Length != 0)
                {
                    bool isTopChecked = Convert.ToBoolean(strVal);
                    // Checking allRadio clears topRadio in their shared parent, which fires
                    // topRadio_CheckedChanged and refreshes enabled states. The checkboxes below
                    // likewise refresh through their own handlers.
                    if (isTopChecked)
                    {
                        this.topRadio.Checked = true;
                    }
                    else
                    {
                        this.allRadio.Checked = true;
                    }
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_TopValue");
                if (strVal.Length != 0)
                {
                    int value = Convert.ToInt32(strVal);
                    this.topNumericEditor.Value = value;
                }

                // restore details
                strVal = state.GetValue("ChangeHistoryDBFilter_ShowDetails");
                if (strVal.Length != 0)
                {
                    bool value = Convert.ToBoolean(strVal);
                    this.detailsCheckBox.Checked = value;
                }

                // restore date range
                strVal = state.GetValue("ChangeHistoryDBFilter_DateRangeChecked");
                if (strVal.Length != 0)
                {
                    bool isDateChecked = Convert.ToBoolean(strVal);
                    this.dateRangeCheck.Checked = isDateChecked;
                }
                // Restored after the checkbox, and start before end. Setting start can push end up
                // through its ValueChanged handler, and the saved end then overwrites that. If the
                // saved end is below the saved start, end's handler pulls start down to match.
                strVal = state.GetValue("ChangeHistoryDBFilter_DateRangeStartValue");
                if (strVal.Length != 0)
                {
                    // Convert.ToDateTime parses with the current culture, as SaveFormState's
                    // ToString formatted with it. A culture change between save and restore can
                    // make this throw, which ends the restore.
                    DateTime value = Convert.ToDateTime(strVal);
                    this.startDateTimeEditor.Value = value;
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_DateRangeEndValue");
                if (strVal.Length != 0)
                {
                    DateTime value = Convert.ToDateTime(strVal);
                    this.endDateTimeEditor.Value = value;
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_FirstWhereChecked");
                if (strVal.Length != 0)
                {
                    bool isFirstWhereChecked = Convert.ToBoolean(strVal);
                    this.whereFirstOpCheck.Checked = isFirstWhereChecked;
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_FirstWhereItem");
                if (strVal.Length != 0)
                {
                    // A stored name that does not parse as a WhereType is ignored here, so
                    // restoring continues with this row's text and the later rows.
                    try
                    {
                        WhereType whereType = (WhereType)Enum.Parse(typeof(WhereType), strVal);
                        foreach (ValueListItem item in this.whereFirstCombo.Items)
                        {
                            // Items are matched by DataValue, the same WhereType the constructor
                            // stored in each item.
                            if (whereType == (WhereType)item.DataValue)
                            {
                                this.whereFirstCombo.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_FirstWhereText");
                if (strVal.Length != 0)
                {
                    this.whereFirstText.Text = strVal;
                }

                // restore second where
                strVal = state.GetValue("ChangeHistoryDBFilter_SecondWhereChecked");
                // The second and third rows repeat the first row's pattern, each with its own keys
                // and controls.
                if (strVal.Length != 0)
                {
                    bool isFirstWhereChecked = Convert.ToBoolean(strVal);
                    this.whereSecondOpCheck.Checked = isFirstWhereChecked;
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_SecondWhereItem");
                if (strVal.Length != 0)
                {
                    try
                    {
                        WhereType whereType = (WhereType)Enum.Parse(typeof(WhereType), strVal);
                        foreach (ValueListItem item in this.whereSecondCombo.Items)
                        {
                            if (whereType == (WhereType)item.DataValue)
                            {
                                this.whereSecondCombo.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_SecondWhereText");
                if (strVal.Length != 0)
                {
                    this.whereSecondText.Text = strVal;
                }

                // restore third where
                strVal = state.GetValue("ChangeHistoryDBFilter_ThirdWhereChecked");
                if (strVal.Length != 0)
                {
                    bool isFirstWhereChecked = Convert.ToBoolean(strVal);
                    this.whereThirdOpCheck.Checked = isFirstWhereChecked;
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_ThirdWhereItem");
                if (strVal.Length != 0)
                {
                    try
                    {
                        WhereType whereType = (WhereType)Enum.Parse(typeof(WhereType), strVal);
                        foreach (ValueListItem item in this.whereThirdCombo.Items)
                        {
                            if (whereType == (WhereType)item.DataValue)
                            {
                                this.whereThirdCombo.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                strVal = state.GetValue("ChangeHistoryDBFilter_ThirdWhereText");
                if (strVal.Length != 0)
                {
                    this.whereThirdText.Text = strVal;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores every setting as a string under the ChangeHistoryDBFilter_ keys that
        /// RestoreFormState reads. Values are saved even for disabled controls, so a hidden top
        /// count or date range comes back when re-enabled.
        /// </summary>
        public void SaveFormState(FormState state)
        {
            // save top/all
            state.AddValue("ChangeHistoryDBFilter_TopChecked", this.topRadio.Checked.ToString());
            // ToString runs on the editor's boxed Value; restore turns this text back into a
            // number with Convert.ToInt32.
            state.AddValue("ChangeHistoryDBFilter_TopValue", this.topNumericEditor.Value.ToString());

            // save details
            state.AddValue("ChangeHistoryDBFilter_ShowDetails", this.detailsCheckBox.Checked.ToString());

            // save date range
            state.AddValue("ChangeHistoryDBFilter_DateRangeChecked", this.dateRangeCheck.Checked.ToString());
            // DateTime.ToString uses the current culture's format, so the saved dates depend on
            // that culture.
            state.AddValue("ChangeHistoryDBFilter_DateRangeStartValue", this.startDateTimeEditor.Value.ToString());
            state.AddValue("ChangeHistoryDBFilter_DateRangeEndValue", this.endDateTimeEditor.Value.ToString());
            state.AddValue("ChangeHistoryDBFilter_FirstWhereChecked", this.whereFirstOpCheck.Checked.ToString());
            // A row's condition name is written only when a WhereType item is selected, while its
            // checkbox and text keys are written regardless.
            if (null != this.whereFirstCombo.SelectedItem && this.whereFirstCombo.SelectedItem.DataValue is WhereType)
            {
                state.AddValue("ChangeHistoryDBFilter_FirstWhereItem", ((WhereType)this.whereFirstCombo.SelectedItem.DataValue).ToString());
            }
            state.AddValue("ChangeHistoryDBFilter_FirstWhereText", this.whereFirstText.Text);
            state.AddValue("ChangeHistoryDBFilter_SecondWhereChecked", this.whereSecondOpCheck.Checked.ToString());
            if (null != this.whereSecondCombo.SelectedItem && this.whereSecondCombo.SelectedItem.DataValue is WhereType)
            {
                state.AddValue("ChangeHistoryDBFilter_SecondWhereItem", ((WhereType)this.whereSecondCombo.SelectedItem.DataValue).ToString());
            }
            state.AddValue("ChangeHistoryDBFilter_SecondWhereText", this.whereSecondText.Text);
            state.AddValue("ChangeHistoryDBFilter_ThirdWhereChecked", this.whereThirdOpCheck.Checked.ToString());
            if (null != this.whereThirdCombo.SelectedItem && this.whereThirdCombo.SelectedItem.DataValue is WhereType)
            {
                state.AddValue("ChangeHistoryDBFilter_ThirdWhereItem", ((WhereType)this.whereThirdCombo.SelectedItem.DataValue).ToString());
            }
            state.AddValue("ChangeHistoryDBFilter_ThirdWhereText", this.whereThirdText.Text);
        }
        #endregion

        /// <summary>
        /// Scales MinimumSize and MaximumSize with the size, and the size with the location, as .NET does: Mono
        /// leaves the limits as they are and, while the form scales, only moves this control, so the fixed size held
        /// the filter unscaled while its controls were scaled, and they were clipped behind scrollbars.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The limits are cleared first so base scaling is not clamped to the unscaled size.
            // The designer sets both limits to 775 by 214, which would otherwise pin the control
            // at that size.
            Size min = this.MinimumSize, max = this.MaximumSize;
            this.MinimumSize = this.MaximumSize = Size.Empty;
            // A Location-only request is widened to All so the size scales along with the
            // position; other requests pass through unchanged.
            base.ScaleControl(factor, BoundsSpecified.Location == specified ? BoundsSpecified.All : specified);
            // The limits are scaled by the same factor and rounded, so at a factor of 2 the 775 by
            // 214 limits become 1550 by 428. An empty limit scales to zero and stays empty,
            // keeping it unbounded.
            this.MaximumSize = Size.Round(new SizeF(max.Width * factor.Width, max.Height * factor.Height));
            this.MinimumSize = Size.Round(new SizeF(min.Width * factor.Width, min.Height * factor.Height));
        }

        #region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the components container; the base class handles the
            // child controls.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout that creates the controls, wires their events to the handlers
        /// above, and fixes the control at 775 by 214. The numeric value of 15 and the checked
        /// topRadio set here are replaced by the constructor's reset calls.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton3 = new Infragistics.Win.UltraWinEditors.EditorButton("now");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton4 = new Infragistics.Win.UltraWinEditors.EditorButton("now");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.topRadio = new System.Windows.Forms.RadioButton();
            this.topLabel = new Infragistics.Win.Misc.UltraLabel();
            this.allRadio = new System.Windows.Forms.RadioButton();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.endDateLabel = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.whereFirstOpCheck = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.startDateLabel = new Infragistics.Win.Misc.UltraLabel();
            this.dateRangeCheck = new System.Windows.Forms.CheckBox();
            this.endDateTimeEditor = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.startDateTimeEditor = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.topNumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.betweenResetButton = new Infragistics.Win.Misc.UltraButton();
            this.searchResetButton = new Infragistics.Win.Misc.UltraButton();
            this.whereResetButton = new Infragistics.Win.Misc.UltraButton();
            this.whereFirstCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.whereFirstText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.whereSecondText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.whereSecondCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.whereSecondOpCheck = new System.Windows.Forms.CheckBox();
            this.whereThirdOpCheck = new System.Windows.Forms.CheckBox();
            this.whereThirdCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.whereThirdText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.detailsCheckBox = new System.Windows.Forms.CheckBox();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.endDateTimeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateTimeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNumericEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereFirstCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereFirstText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereSecondText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereSecondCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereThirdCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereThirdText)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.Location = new System.Drawing.Point(4, 0);
            this.ultraLabel1.Margin = new System.Windows.Forms.Padding(4);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(83, 26);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "&Search in:";
            // 
            // topRadio
            // 
            this.topRadio.Checked = true;
            this.topRadio.Location = new System.Drawing.Point(95, 0);
            this.topRadio.Margin = new System.Windows.Forms.Padding(4);
            this.topRadio.Name = "topRadio";
            this.topRadio.Size = new System.Drawing.Size(28, 26);
            this.topRadio.TabIndex = 1;
            this.topRadio.TabStop = true;
            this.topRadio.UseVisualStyleBackColor = true;
            this.topRadio.CheckedChanged += new System.EventHandler(this.topRadio_CheckedChanged);
            // 
            // topLabel
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.topLabel.Appearance = appearance2;
            this.topLabel.Location = new System.Drawing.Point(210, 0);
            this.topLabel.Margin = new System.Windows.Forms.Padding(4);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(181, 26);
            this.topLabel.TabIndex = 3;
            this.topLabel.Text = "most recent packages";
            // 
            // allRadio
            // 
            this.allRadio.Location = new System.Drawing.Point(379, 0);
            this.allRadio.Margin = new System.Windows.Forms.Padding(4);
            this.allRadio.Name = "allRadio";
            this.allRadio.Size = new System.Drawing.Size(130, 26);
            this.allRadio.TabIndex = 4;
            this.allRadio.Text = "&All packages";
            this.allRadio.UseVisualStyleBackColor = true;
            // 
            // ultraLabel3
            // 
            appearance3.TextVAlignAsString = "Middle";
            this.ultraLabel3.Appearance = appearance3;
            this.ultraLabel3.Location = new System.Drawing.Point(4, 43);
            this.ultraLabel3.Margin = new System.Windows.Forms.Padding(4);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(83, 26);
            this.ultraLabel3.TabIndex = 7;
            this.ultraLabel3.Text = "&Between:";
            // 
            // endDateLabel
            // 
            appearance4.TextVAlignAsString = "Middle";
            this.endDateLabel.Appearance = appearance4;
            this.endDateLabel.Location = new System.Drawing.Point(131, 76);
            this.endDateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.endDateLabel.Name = "endDateLabel";
            this.endDateLabel.Size = new System.Drawing.Size(139, 26);
            this.endDateLabel.TabIndex = 11;
            this.endDateLabel.Text = "&End Date/Time";
            this.endDateLabel.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this.endDateLabel.WrapText = false;
            // 
            // ultraLabel5
            // 
            appearance9.TextVAlignAsString = "Middle";
            this.ultraLabel5.Appearance = appearance9;
            this.ultraLabel5.Location = new System.Drawing.Point(4, 119);
            this.ultraLabel5.Margin = new System.Windows.Forms.Padding(4);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(83, 26);
            this.ultraLabel5.TabIndex = 15;
            this.ultraLabel5.Text = "&Where:";
            // 
            // whereFirstOpCheck
            // 
            this.whereFirstOpCheck.Location = new System.Drawing.Point(95, 119);
            this.whereFirstOpCheck.Margin = new System.Windows.Forms.Padding(4);
            this.whereFirstOpCheck.Name = "whereFirstOpCheck";
            this.whereFirstOpCheck.Size = new System.Drawing.Size(28, 26);
            this.whereFirstOpCheck.TabIndex = 16;
            this.whereFirstOpCheck.UseVisualStyleBackColor = true;
            this.whereFirstOpCheck.CheckedChanged += new System.EventHandler(this.whereCheck_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(4, 33);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(784, 2);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Location = new System.Drawing.Point(4, 110);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(784, 2);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            // 
            // startDateLabel
            // 
            appearance12.TextVAlignAsString = "Middle";
            this.startDateLabel.Appearance = appearance12;
            this.startDateLabel.Location = new System.Drawing.Point(131, 43);
            this.startDateLabel.Margin = new System.Windows.Forms.Padding(4);
            this.startDateLabel.Name = "startDateLabel";
            this.startDateLabel.Size = new System.Drawing.Size(139, 26);
            this.startDateLabel.TabIndex = 9;
            this.startDateLabel.Text = "S&tart Date/Time";
            this.startDateLabel.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this.startDateLabel.WrapText = false;
            // 
            // dateRangeCheck
            // 
            this.dateRangeCheck.Location = new System.Drawing.Point(95, 43);
            this.dateRangeCheck.Margin = new System.Windows.Forms.Padding(4);
            this.dateRangeCheck.Name = "dateRangeCheck";
            this.dateRangeCheck.Size = new System.Drawing.Size(28, 26);
            this.dateRangeCheck.TabIndex = 8;
            this.dateRangeCheck.UseVisualStyleBackColor = true;
            this.dateRangeCheck.CheckedChanged += new System.EventHandler(this.dateRangeCheck_CheckedChanged);
            // 
            // endDateTimeEditor
            // 
            this.endDateTimeEditor.AlwaysInEditMode = true;
            appearance13.TextHAlignAsString = "Center";
            appearance13.TextVAlignAsString = "Middle";
            this.endDateTimeEditor.ButtonAppearance = appearance13;
            editorButton3.Key = "now";
            editorButton3.Text = " Now";
            this.endDateTimeEditor.ButtonsRight.Add(editorButton3);
            this.endDateTimeEditor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.endDateTimeEditor.Location = new System.Drawing.Point(283, 76);
            this.endDateTimeEditor.Margin = new System.Windows.Forms.Padding(4);
            this.endDateTimeEditor.MaskInput = "{date} {longtime}";
            this.endDateTimeEditor.Name = "endDateTimeEditor";
            this.endDateTimeEditor.Nullable = false;
            this.endDateTimeEditor.PromptChar = ' ';
            this.endDateTimeEditor.Size = new System.Drawing.Size(305, 24);
            this.endDateTimeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.endDateTimeEditor.TabIndex = 12;
            this.endDateTimeEditor.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.endDateTimeEditor_EditorButtonClick);
            this.endDateTimeEditor.ValueChanged += new System.EventHandler(this.endDateTimeEditor_ValueChanged);
            // 
            // startDateTimeEditor
            // 
            this.startDateTimeEditor.AlwaysInEditMode = true;
            appearance14.TextHAlignAsString = "Center";
            appearance14.TextVAlignAsString = "Middle";
            this.startDateTimeEditor.ButtonAppearance = appearance14;
            editorButton4.Key = "now";
            editorButton4.Text = " Now";
            this.startDateTimeEditor.ButtonsRight.Add(editorButton4);
            this.startDateTimeEditor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.startDateTimeEditor.Location = new System.Drawing.Point(283, 43);
            this.startDateTimeEditor.Margin = new System.Windows.Forms.Padding(4);
            this.startDateTimeEditor.MaskInput = "{date} {longtime}";
            this.startDateTimeEditor.Name = "startDateTimeEditor";
            this.startDateTimeEditor.Nullable = false;
            this.startDateTimeEditor.PromptChar = ' ';
            this.startDateTimeEditor.Size = new System.Drawing.Size(305, 24);
            this.startDateTimeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.startDateTimeEditor.TabIndex = 10;
            this.startDateTimeEditor.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.startDateTimeEditor_EditorButtonClick);
            this.startDateTimeEditor.ValueChanged += new System.EventHandler(this.startDateTimeEditor_ValueChanged);
            // 
            // topNumericEditor
            // 
            this.topNumericEditor.AlwaysInEditMode = true;
            this.topNumericEditor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.topNumericEditor.Location = new System.Drawing.Point(131, 0);
            this.topNumericEditor.Margin = new System.Windows.Forms.Padding(4);
            this.topNumericEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.topNumericEditor.MinValue = 1;
            this.topNumericEditor.Name = "topNumericEditor";
            this.topNumericEditor.PromptChar = ' ';
            this.topNumericEditor.Size = new System.Drawing.Size(71, 24);
            this.topNumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.topNumericEditor.TabIndex = 2;
            this.topNumericEditor.Value = 15;
            // 
            // betweenResetButton
            // 
            this.betweenResetButton.AcceptsFocus = false;
            this.betweenResetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.betweenResetButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VistaButton;
            this.betweenResetButton.Location = new System.Drawing.Point(713, 43);
            this.betweenResetButton.Margin = new System.Windows.Forms.Padding(4);
            this.betweenResetButton.Name = "betweenResetButton";
            this.betweenResetButton.Size = new System.Drawing.Size(67, 26);
            this.betweenResetButton.TabIndex = 13;
            this.betweenResetButton.TabStop = false;
            this.betweenResetButton.Text = "Reset";
            this.betweenResetButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.betweenResetButton.Click += new System.EventHandler(this.betweenResetButton_Click);
            // 
            // searchResetButton
            // 
            this.searchResetButton.AcceptsFocus = false;
            this.searchResetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.searchResetButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VistaButton;
            this.searchResetButton.Location = new System.Drawing.Point(713, 0);
            this.searchResetButton.Margin = new System.Windows.Forms.Padding(4);
            this.searchResetButton.Name = "searchResetButton";
            this.searchResetButton.Size = new System.Drawing.Size(67, 26);
            this.searchResetButton.TabIndex = 5;
            this.searchResetButton.TabStop = false;
            this.searchResetButton.Text = "Reset";
            this.searchResetButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.searchResetButton.Click += new System.EventHandler(this.searchResetButton_Click);
            // 
            // whereResetButton
            // 
            this.whereResetButton.AcceptsFocus = false;
            this.whereResetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.whereResetButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VistaButton;
            this.whereResetButton.Location = new System.Drawing.Point(713, 119);
            this.whereResetButton.Margin = new System.Windows.Forms.Padding(4);
            this.whereResetButton.Name = "whereResetButton";
            this.whereResetButton.Size = new System.Drawing.Size(67, 26);
            this.whereResetButton.TabIndex = 25;
            this.whereResetButton.TabStop = false;
            this.whereResetButton.Text = "Reset";
            this.whereResetButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.whereResetButton.Click += new System.EventHandler(this.whereResetButton_Click);
            // 
            // whereFirstCombo
            // 
            appearance15.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.whereFirstCombo.Appearance = appearance15;
            this.whereFirstCombo.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.whereFirstCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance16.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.whereFirstCombo.ItemAppearance = appearance16;
            this.whereFirstCombo.Location = new System.Drawing.Point(131, 119);
            this.whereFirstCombo.Margin = new System.Windows.Forms.Padding(4);
            this.whereFirstCombo.Name = "whereFirstCombo";
            this.whereFirstCombo.Size = new System.Drawing.Size(281, 24);
            this.whereFirstCombo.TabIndex = 17;
            this.whereFirstCombo.SelectionChanged += new System.EventHandler(this.whereCombo_SelectionChanged);
            // 
            // whereFirstText
            // 
            this.whereFirstText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.whereFirstText.Location = new System.Drawing.Point(420, 119);
            this.whereFirstText.Margin = new System.Windows.Forms.Padding(4);
            this.whereFirstText.Name = "whereFirstText";
            this.whereFirstText.Size = new System.Drawing.Size(264, 24);
            this.whereFirstText.TabIndex = 18;
            // 
            // whereSecondText
            // 
            this.whereSecondText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.whereSecondText.Location = new System.Drawing.Point(420, 153);
            this.whereSecondText.Margin = new System.Windows.Forms.Padding(4);
            this.whereSecondText.Name = "whereSecondText";
            this.whereSecondText.Size = new System.Drawing.Size(264, 24);
            this.whereSecondText.TabIndex = 21;
            // 
            // whereSecondCombo
            // 
            appearance17.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.whereSecondCombo.Appearance = appearance17;
            this.whereSecondCombo.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.whereSecondCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance18.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.whereSecondCombo.ItemAppearance = appearance18;
            this.whereSecondCombo.Location = new System.Drawing.Point(131, 153);
            this.whereSecondCombo.Margin = new System.Windows.Forms.Padding(4);
            this.whereSecondCombo.Name = "whereSecondCombo";
            this.whereSecondCombo.Size = new System.Drawing.Size(281, 24);
            this.whereSecondCombo.TabIndex = 20;
            this.whereSecondCombo.SelectionChanged += new System.EventHandler(this.whereCombo_SelectionChanged);
            // 
            // whereSecondOpCheck
            // 
            this.whereSecondOpCheck.Location = new System.Drawing.Point(95, 153);
            this.whereSecondOpCheck.Margin = new System.Windows.Forms.Padding(4);
            this.whereSecondOpCheck.Name = "whereSecondOpCheck";
            this.whereSecondOpCheck.Size = new System.Drawing.Size(28, 26);
            this.whereSecondOpCheck.TabIndex = 19;
            this.whereSecondOpCheck.UseVisualStyleBackColor = true;
            this.whereSecondOpCheck.CheckedChanged += new System.EventHandler(this.whereCheck_CheckedChanged);
            // 
            // whereThirdOpCheck
            // 
            this.whereThirdOpCheck.Location = new System.Drawing.Point(95, 186);
            this.whereThirdOpCheck.Margin = new System.Windows.Forms.Padding(4);
            this.whereThirdOpCheck.Name = "whereThirdOpCheck";
            this.whereThirdOpCheck.Size = new System.Drawing.Size(28, 26);
            this.whereThirdOpCheck.TabIndex = 22;
            this.whereThirdOpCheck.UseVisualStyleBackColor = true;
            this.whereThirdOpCheck.CheckedChanged += new System.EventHandler(this.whereCheck_CheckedChanged);
            // 
            // whereThirdCombo
            // 
            appearance19.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.whereThirdCombo.Appearance = appearance19;
            this.whereThirdCombo.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.whereThirdCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance20.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.whereThirdCombo.ItemAppearance = appearance20;
            this.whereThirdCombo.Location = new System.Drawing.Point(131, 186);
            this.whereThirdCombo.Margin = new System.Windows.Forms.Padding(4);
            this.whereThirdCombo.Name = "whereThirdCombo";
            this.whereThirdCombo.Size = new System.Drawing.Size(281, 24);
            this.whereThirdCombo.TabIndex = 23;
            this.whereThirdCombo.SelectionChanged += new System.EventHandler(this.whereCombo_SelectionChanged);
            // 
            // whereThirdText
            // 
            this.whereThirdText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.whereThirdText.Location = new System.Drawing.Point(420, 186);
            this.whereThirdText.Margin = new System.Windows.Forms.Padding(4);
            this.whereThirdText.Name = "whereThirdText";
            this.whereThirdText.Size = new System.Drawing.Size(264, 24);
            this.whereThirdText.TabIndex = 24;
            // 
            // detailsCheckBox
            // 
            this.detailsCheckBox.Location = new System.Drawing.Point(549, 0);
            this.detailsCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.detailsCheckBox.Name = "detailsCheckBox";
            this.detailsCheckBox.Size = new System.Drawing.Size(28, 26);
            this.detailsCheckBox.TabIndex = 27;
            this.detailsCheckBox.UseVisualStyleBackColor = true;
            // 
            // ultraLabel2
            // 
            appearance21.TextVAlignAsString = "Middle";
            this.ultraLabel2.Appearance = appearance21;
            this.ultraLabel2.Location = new System.Drawing.Point(575, 0);
            this.ultraLabel2.Margin = new System.Windows.Forms.Padding(4);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(119, 26);
            this.ultraLabel2.TabIndex = 26;
            this.ultraLabel2.Text = "Show &Details";
            // 
            // ChangeHistoryDBFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.detailsCheckBox);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.whereThirdOpCheck);
            this.Controls.Add(this.whereThirdCombo);
            this.Controls.Add(this.whereThirdText);
            this.Controls.Add(this.whereSecondOpCheck);
            this.Controls.Add(this.whereSecondCombo);
            this.Controls.Add(this.whereSecondText);
            this.Controls.Add(this.whereFirstText);
            this.Controls.Add(this.whereFirstCombo);
            this.Controls.Add(this.whereResetButton);
            this.Controls.Add(this.searchResetButton);
            this.Controls.Add(this.betweenResetButton);
            this.Controls.Add(this.topNumericEditor);
            this.Controls.Add(this.startDateTimeEditor);
            this.Controls.Add(this.endDateTimeEditor);
            this.Controls.Add(this.dateRangeCheck);
            this.Controls.Add(this.startDateLabel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.whereFirstOpCheck);
            this.Controls.Add(this.ultraLabel5);
            this.Controls.Add(this.endDateLabel);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.allRadio);
            this.Controls.Add(this.topLabel);
            this.Controls.Add(this.topRadio);
            this.Controls.Add(this.ultraLabel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximumSize = new System.Drawing.Size(775, 214);
            this.MinimumSize = new System.Drawing.Size(775, 214);
            this.Name = "ChangeHistoryDBFilterControl";
            this.Size = new System.Drawing.Size(775, 214);
            ((System.ComponentModel.ISupportInitialize)(this.endDateTimeEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateTimeEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNumericEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereFirstCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereFirstText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereSecondText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereSecondCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereThirdCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whereThirdText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
