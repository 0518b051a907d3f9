/*
 * A Windows Forms user control that edits one task schedule trigger. A combo box picks one of
 * seven kinds: daily, weekly, monthly, once, at system startup, at logon or when idle. Group boxes
 * stacked in one panel hold the settings for the chosen kind. SetTrigger copies a trigger into the
 * controls while the loadingTrigger flag is set. GetTrigger builds a new trigger object from the
 * current control values and attaches the stored advanced options to the time-based kinds. The
 * controls' event handlers all lead to OnTriggerChanged, which raises TriggerChanged only outside
 * loading and only once the window handle exists.
 */
namespace PeltaVik.Scheduling.UI
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinEditors;

	/// <summary>
	/// The item order of scheduleTaskCombo (0 Daily to 6 When idle) is the contract shared by
	/// GetTrigger, SetTrigger and UpdateControls, so reordering those items means changing all
	/// three methods together.
	/// </summary>
	public class ScheduleControl : UserControl
	{
		// Events -----------------------------------------------------------------
		[ field: NonSerialized ]
		public event EventHandler<EventArgs> TriggerChanged;

		// Constructor ------------------------------------------------------------
		public ScheduleControl()
		{
			// InitializeComponent must run first because SetTrigger writes to the controls it
			// creates.
			this.InitializeComponent();

			if ( !this.DesignMode )
			{
				// A null trigger loads the defaults: daily, every 1 day, Monday, all twelve
				// months, the current date and 10 idle minutes.
				this.SetTrigger( null, 10 );
			}
		}

		// Public methods ---------------------------------------------------------
		protected virtual void OnTriggerChanged()
		{
			// Raises the event synchronously.
			this.OnTriggerChanged( false );
		}

		protected virtual void OnTriggerChanged( bool asynchronous )
		{
			// Nothing is raised while SetTrigger is filling the controls or before the handle
			// exists, and BeginInvoke below needs that handle.
			if ( !this.DesignMode && !this.loadingTrigger && this.IsHandleCreated )
			{
				if ( asynchronous )
				{
					// Posts the call to the message queue. ItemCheck fires before a checked list
					// box applies the new state, so a listener calling GetTrigger right away would
					// still read the old check marks.
					this.BeginInvoke( new MethodInvoker( () => this.OnTriggerChanged( false ) ) );
				}
				else if ( this.TriggerChanged != null )
				{
					this.TriggerChanged( this, EventArgs.Empty );
				}
			}
		}

		public short GetIdleWaitMinutes()
		{
			// The cast to short cannot overflow because the numeric range is 1 to 999.
			return (short)this.whenIdleMinutesNumeric.Value;
		}

		/// <summary>
		/// Only the hour and minute of startTime are used. The result is null when the combo index
		/// is outside 0 to 6, for example -1 when nothing is selected.
		/// </summary>
		public Trigger GetTrigger()
		{
			DateTime start = this.startTime.Value;

			if ( this.scheduleTaskCombo.SelectedIndex == 0 )
			{
				DailyTrigger dailyTrigger = new DailyTrigger(
					(short)start.Hour,
					(short)start.Minute,
					(short)this.dailyDaysNumeric.Value );

				dailyTrigger.SetAdvancedOptions( this.advancedOptions );

				return dailyTrigger;
			}
			else if ( this.scheduleTaskCombo.SelectedIndex == 1 )
			{
				DaysOfTheWeek weekDays = DaysOfTheWeek.None;

				// List positions 0 to 6 are Mon to Sun, in the order set in InitializeComponent.
				if ( this.weeklyDaysList.GetItemChecked( 0 ) )
					weekDays |= DaysOfTheWeek.Monday;
				if ( this.weeklyDaysList.GetItemChecked( 1 ) )
					weekDays |= DaysOfTheWeek.Tuesday;
				if ( this.weeklyDaysList.GetItemChecked( 2 ) )
					weekDays |= DaysOfTheWeek.Wednesday;
				if ( this.weeklyDaysList.GetItemChecked( 3 ) )
					weekDays |= DaysOfTheWeek.Thursday;
				if ( this.weeklyDaysList.GetItemChecked( 4 ) )
					weekDays |= DaysOfTheWeek.Friday;
				if ( this.weeklyDaysList.GetItemChecked( 5 ) )
					weekDays |= DaysOfTheWeek.Saturday;
				if ( this.weeklyDaysList.GetItemChecked( 6 ) )
					weekDays |= DaysOfTheWeek.Sunday;

				// The weeks interval lies between 1 and 10000, so the cast to short fits.
				WeeklyTrigger weeklyTrigger = new WeeklyTrigger(
					(short)start.Hour,
					(short)start.Minute,
					weekDays,
					(short)this.weeklyWeeksNumeric.Value );

				weeklyTrigger.SetAdvancedOptions( this.advancedOptions );

				return weeklyTrigger;
			}
			else if ( this.scheduleTaskCombo.SelectedIndex == 2 )
			{
				MonthsOfTheYear monthsOfTheYear = MonthsOfTheYear.None;

				if ( this.monthlyMonthsList.GetItemChecked( 0 ) )
					monthsOfTheYear |= MonthsOfTheYear.January;
				if ( this.monthlyMonthsList.GetItemChecked( 1 ) )
					monthsOfTheYear |= MonthsOfTheYear.February;
				if ( this.monthlyMonthsList.GetItemChecked( 2 ) )
					monthsOfTheYear |= MonthsOfTheYear.March;
				if ( this.monthlyMonthsList.GetItemChecked( 3 ) )
					monthsOfTheYear |= MonthsOfTheYear.April;
				if ( this.monthlyMonthsList.GetItemChecked( 4 ) )
					monthsOfTheYear |= MonthsOfTheYear.May;
				if ( this.monthlyMonthsList.GetItemChecked( 5 ) )
					monthsOfTheYear |= MonthsOfTheYear.June;
				if ( this.monthlyMonthsList.GetItemChecked( 6 ) )
					monthsOfTheYear |= MonthsOfTheYear.July;
				if ( this.monthlyMonthsList.GetItemChecked( 7 ) )
					monthsOfTheYear |= MonthsOfTheYear.August;
				if ( this.monthlyMonthsList.GetItemChecked( 8 ) )
					monthsOfTheYear |= MonthsOfTheYear.September;
				if ( this.monthlyMonthsList.GetItemChecked( 9 ) )
					monthsOfTheYear |= MonthsOfTheYear.October;
				if ( this.monthlyMonthsList.GetItemChecked( 10 ) )
					monthsOfTheYear |= MonthsOfTheYear.November;
				if ( this.monthlyMonthsList.GetItemChecked( 11 ) )
					monthsOfTheYear |= MonthsOfTheYear.December;

				if ( this.monthlyDayRadio.Checked )
				{
					// The control offers a single day of the month, so the array always has
					// exactly one element.
					int[] days = new int[] { (int)this.monthlyDayNumeric.Value };

					MonthlyTrigger monthlyTrigger = new MonthlyTrigger(
						(short)start.Hour,
						(short)start.Minute,
						days,
						monthsOfTheYear );

					monthlyTrigger.SetAdvancedOptions( this.advancedOptions );

					return monthlyTrigger;
				}
				else
				{
					// The combo index is shifted by one: "first" at index 0 casts 1 to WhichWeek,
					// and "last" at index 4 casts 5. SetTrigger subtracts the one again.
					WhichWeek whichWeek = (WhichWeek)( this.monthlyTheCombo.SelectedIndex + 1 );
					DaysOfTheWeek weekDays = DaysOfTheWeek.None;

					// If nothing is selected, weekDays stays None.
					if ( this.monthlyDayOfWeekCombo.SelectedIndex == 0 )
						weekDays = DaysOfTheWeek.Monday;
					else if ( this.monthlyDayOfWeekCombo.SelectedIndex == 1 )
						weekDays = DaysOfTheWeek.Tuesday;
					else if ( this.monthlyDayOfWeekCombo.SelectedIndex == 2 )
						weekDays = DaysOfTheWeek.Wednesday;
					else if ( this.monthlyDayOfWeekCombo.SelectedIndex == 3 )
						weekDays = DaysOfTheWeek.Thursday;
					else if ( this.monthlyDayOfWeekCombo.SelectedIndex == 4 )
						weekDays = DaysOfTheWeek.Friday;
					else if ( this.monthlyDayOfWeekCombo.SelectedIndex == 5 )
						weekDays = DaysOfTheWeek.Saturday;
					else if ( this.monthlyDayOfWeekCombo.SelectedIndex == 6 )
						weekDays = DaysOfTheWeek.Sunday;

					MonthlyDOWTrigger monthlyDOWTrigger =
						new MonthlyDOWTrigger(
							(short)start.Hour,
							(short)start.Minute,
							weekDays,
							whichWeek,
							monthsOfTheYear );

					monthlyDOWTrigger.SetAdvancedOptions( this.advancedOptions );

					return monthlyDOWTrigger;
				}
			}
			else if ( this.scheduleTaskCombo.SelectedIndex == 3 )
			{
				// The date part comes from onceRunDate and the time from startTime, with seconds
				// forced to 0. For example, start time 14:30 on the chosen day gives that day at
				// 14:30:00.
				DateTime date = this.onceRunDate.Value;

				RunOnceTrigger runOnceTrigger = new RunOnceTrigger(
					new DateTime(
						date.Year,
						date.Month,
						date.Day,
						start.Hour,
						start.Minute,
						0 ) );

				runOnceTrigger.SetAdvancedOptions( this.advancedOptions );

				return runOnceTrigger;
			}
			else if ( this.scheduleTaskCombo.SelectedIndex == 4 )
			{
				// Event-based kinds carry no start time and no advanced options. The idle wait is
				// read separately through GetIdleWaitMinutes.
				return new OnSystemStartTrigger();
			}
			else if ( this.scheduleTaskCombo.SelectedIndex == 5 )
			{
				return new OnLogonTrigger();
			}
			else if ( this.scheduleTaskCombo.SelectedIndex == 6 )
			{
				return new OnIdleTrigger();
			}

			return null;
		}

		/// <summary>
		/// Every group is first reset to defaults and then only the group matching the trigger is
		/// overwritten, so the hidden groups hold known values. idleWaitMinutes must lie in 1 to
		/// 999, or the NumericUpDown throws ArgumentOutOfRangeException.
		/// </summary>
		public void SetTrigger( Trigger trigger, short idleWaitMinutes )
		{
			// The flag mutes the ValueChanged handlers fired by the assignments below. The finally
			// block clears it even if an assignment throws.
			this.loadingTrigger = true;

			try
			{
				this.scheduleTaskCombo.SelectedIndex = 0;

				this.dailyDaysNumeric.Value = 1;

				this.weeklyWeeksNumeric.Value = 1;
				// Checks Monday so the weekly list starts with at least one day checked.
				this.weeklyDaysList.SetItemChecked( 0, true );
				this.monthlyDayRadio.Checked = true;
				this.monthlyDayNumeric.Value = 1;
				this.monthlyTheCombo.SelectedIndex = 0;
				this.monthlyDayOfWeekCombo.SelectedIndex = 0;
				// Checks all twelve months as the default.
				for ( int i = 0; i != 12; ++i )
				{
					this.monthlyMonthsList.SetItemChecked( i, true );
				}

				// The trigger's BeginDate is shown for every kind, not only for once.
				this.onceRunDate.Value = trigger == null ? DateTime.Now : trigger.BeginDate;

				this.whenIdleMinutesNumeric.Value = idleWaitMinutes;

				// The advanced options are taken from the trigger, or a fresh instance is used
				// when none is given, and GetTrigger later reattaches them.
				this.advancedOptions = ( trigger == null ) ? new TriggerAdvancedOptions() : trigger.GetAdvancedOptions();

				if ( trigger is DailyTrigger )
				{
					DailyTrigger dailyTrigger = (DailyTrigger)trigger;

					this.scheduleTaskCombo.SelectedIndex = 0;

					this.startTime.Value = dailyTrigger.StartTime;

					this.dailyDaysNumeric.Value = dailyTrigger.DaysInterval;
				}
				else if ( trigger is WeeklyTrigger )
				{
					WeeklyTrigger weeklyTrigger = (WeeklyTrigger)trigger;

					this.scheduleTaskCombo.SelectedIndex = 1;

					this.startTime.Value = weeklyTrigger.StartTime;

					this.weeklyWeeksNumeric.Value = weeklyTrigger.WeeksInterval;
					DaysOfTheWeek weekDays = weeklyTrigger.WeekDays;
					// Monday, checked by the defaults, is set last: the ItemCheck guard keeps it
					// checked while it is the only day checked.
					this.weeklyDaysList.SetItemChecked( 1, ( weekDays & DaysOfTheWeek.Tuesday ) != 0 );
					this.weeklyDaysList.SetItemChecked( 2, ( weekDays & DaysOfTheWeek.Wednesday ) != 0 );
					this.weeklyDaysList.SetItemChecked( 3, ( weekDays & DaysOfTheWeek.Thursday ) != 0 );
					this.weeklyDaysList.SetItemChecked( 4, ( weekDays & DaysOfTheWeek.Friday ) != 0 );
					this.weeklyDaysList.SetItemChecked( 5, ( weekDays & DaysOfTheWeek.Saturday ) != 0 );
					this.weeklyDaysList.SetItemChecked( 6, ( weekDays & DaysOfTheWeek.Sunday ) != 0 );
					this.weeklyDaysList.SetItemChecked( 0, ( weekDays & DaysOfTheWeek.Monday ) != 0 );
				}
				else if ( trigger is MonthlyTrigger )
				{
					MonthlyTrigger monthlyTrigger = (MonthlyTrigger)trigger;

					this.scheduleTaskCombo.SelectedIndex = 2;

					this.startTime.Value = monthlyTrigger.StartTime;

					this.monthlyDayRadio.Checked = true;
					int[] days = monthlyTrigger.Days;
					// A null or empty day list shows day 1. Only the first day is shown, so any
					// further days are not carried into the control.
					if ( days != null && days.Length != 0 )
						this.monthlyDayNumeric.Value = days[ 0 ];
					else
						this.monthlyDayNumeric.Value = 1;

					// Both radios are set explicitly here; the radio handlers fire but are muted
					// by loadingTrigger.
					this.monthlyTheRadio.Checked = false;
					this.monthlyTheCombo.SelectedIndex = 0;
					this.monthlyDayOfWeekCombo.SelectedIndex = 0;

					MonthsOfTheYear months = monthlyTrigger.Months;
					this.monthlyMonthsList.SetItemChecked( 0, ( months & MonthsOfTheYear.January ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 1, ( months & MonthsOfTheYear.February ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 2, ( months & MonthsOfTheYear.March ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 3, ( months & MonthsOfTheYear.April ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 4, ( months & MonthsOfTheYear.May ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 5, ( months & MonthsOfTheYear.June ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 6, ( months & MonthsOfTheYear.July ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 7, ( months & MonthsOfTheYear.August ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 8, ( months & MonthsOfTheYear.September ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 9, ( months & MonthsOfTheYear.October ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 10, ( months & MonthsOfTheYear.November ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 11, ( months & MonthsOfTheYear.December ) != 0 );
				}
				else if ( trigger is MonthlyDOWTrigger )
				{
					MonthlyDOWTrigger monthlyDOWTrigger = (MonthlyDOWTrigger)trigger;

					this.scheduleTaskCombo.SelectedIndex = 2;

					this.startTime.Value = monthlyDOWTrigger.StartTime;

					this.monthlyDayRadio.Checked = false;
					this.monthlyDayNumeric.Value = 1;
					this.monthlyTheRadio.Checked = true;
					WhichWeek whichWeek = monthlyDOWTrigger.WhichWeeks;
					// Reverses the +1 shift in GetTrigger: WhichWeek value 2 selects "second" at
					// index 1.
					this.monthlyTheCombo.SelectedIndex = (short)whichWeek - 1;
					DaysOfTheWeek weekDays = monthlyDOWTrigger.WeekDays;
					// Only the first set day in Monday-to-Sunday order is shown. A trigger with
					// Tuesday and Friday shows Tuesday.
					if ( ( weekDays & DaysOfTheWeek.Monday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 0;
					else if ( ( weekDays & DaysOfTheWeek.Tuesday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 1;
					else if ( ( weekDays & DaysOfTheWeek.Wednesday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 2;
					else if ( ( weekDays & DaysOfTheWeek.Thursday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 3;
					else if ( ( weekDays & DaysOfTheWeek.Friday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 4;
					else if ( ( weekDays & DaysOfTheWeek.Saturday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 5;
					else if ( ( weekDays & DaysOfTheWeek.Sunday ) != 0 )
						this.monthlyDayOfWeekCombo.SelectedIndex = 6;

					MonthsOfTheYear months = monthlyDOWTrigger.Months;
					this.monthlyMonthsList.SetItemChecked( 0, ( months & MonthsOfTheYear.January ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 1, ( months & MonthsOfTheYear.February ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 2, ( months & MonthsOfTheYear.March ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 3, ( months & MonthsOfTheYear.April ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 4, ( months & MonthsOfTheYear.May ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 5, ( months & MonthsOfTheYear.June ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 6, ( months & MonthsOfTheYear.July ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 7, ( months & MonthsOfTheYear.August ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 8, ( months & MonthsOfTheYear.September ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 9, ( months & MonthsOfTheYear.October ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 10, ( months & MonthsOfTheYear.November ) != 0 );
					this.monthlyMonthsList.SetItemChecked( 11, ( months & MonthsOfTheYear.December ) != 0 );
				}
				else if ( trigger is RunOnceTrigger )
				{
					RunOnceTrigger runOnceTrigger = (RunOnceTrigger)trigger;

					this.scheduleTaskCombo.SelectedIndex = 3;

					// Only the time is taken here; the date was already loaded from BeginDate
					// above.
					this.startTime.Value = runOnceTrigger.StartTime;
				}
				else if ( trigger is OnSystemStartTrigger )
				{
					this.scheduleTaskCombo.SelectedIndex = 4;
				}
				else if ( trigger is OnLogonTrigger )
				{
					this.scheduleTaskCombo.SelectedIndex = 5;
				}
				else if ( trigger is OnIdleTrigger )
				{
					this.scheduleTaskCombo.SelectedIndex = 6;
				}

				// Refreshes visibility and enabled state once, after every value is in place.
				this.UpdateControls();
			}
			finally
			{
				this.loadingTrigger = false;
			}
		}

		/// <summary>
		/// At most one group is visible. Startup (4) and logon (5) show no group, and When idle (6)
		/// shows only the idle minutes.
		/// </summary>
		public void UpdateControls()
		{
			this.dailyGroup.Visible = this.scheduleTaskCombo.SelectedIndex == 0;
			this.weeklyGroup.Visible = this.scheduleTaskCombo.SelectedIndex == 1;
			this.monthlyGroup.Visible = this.scheduleTaskCombo.SelectedIndex == 2;
			this.onceGroup.Visible = this.scheduleTaskCombo.SelectedIndex == 3;
			this.whenIdleGroup.Visible = this.scheduleTaskCombo.SelectedIndex == 6;

			// Indices 0 to 3 are the time-based kinds. Index 6, for example, disables both the
			// start time and the Advanced button.
			bool enabled = this.scheduleTaskCombo.SelectedIndex < 4;
			this.startTime.Enabled = enabled;
			this.advancedButton.Enabled = enabled;

			// The radio pair decides which monthly inputs can be edited: the day number, or the
			// week and weekday combos.
			enabled = this.monthlyDayRadio.Checked;
			this.monthlyDayNumeric.Enabled = enabled;
			this.monthlyDayLabel.Enabled = enabled;
			enabled = this.monthlyTheRadio.Checked;
			this.monthlyTheCombo.Enabled = enabled;
			this.monthlyDayOfWeekCombo.Enabled = enabled;
			this.monthlyTheLabel.Enabled = enabled;
		}

		// Protected methods ------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only when disposing managed resources and only
			// if it exists.
			if ( disposing && this.components != null )
			{
				this.components.Dispose();
			}

			base.Dispose( disposing );
		}

		// Private methods --------------------------------------------------------
		private void advancedButton_Click( object sender, EventArgs e )
		{
			// The using block disposes the dialog whether it is closed with OK or cancelled.
			using ( ScheduleAdvancedDialog form = new ScheduleAdvancedDialog() )
			{
				form.AdvancedOptions = this.advancedOptions;

				// The options are replaced only on OK, so Cancel keeps the earlier options.
				if ( System.Windows.Forms.DialogResult.OK == form.ShowDialog( this ) )
				{
					this.advancedOptions = form.AdvancedOptions;

					if ( this.advancedOptions != null )
					{
						// Setting the picker fires onceRunDate_ValueChanged, which writes the date
						// part back into the new options and raises a change before the call
						// below.
						this.onceRunDate.Value = advancedOptions.BeginDate;
					}

					this.OnTriggerChanged();
				}
			}
		}

		private void dailyDaysNumeric_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		private void monthlyDayOfWeekCombo_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		private void monthlyDayNumeric_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		private void monthlyDayRadio_CheckedChanged( object sender, EventArgs e )
		{
			// Switching between the radios fires CheckedChanged on both of them, so this refresh
			// runs twice, which does no harm.
			this.UpdateControls();

			this.OnTriggerChanged();
		}

		private void monthlyMonthsList_ItemCheck( object sender, ItemCheckEventArgs e )
		{
			// The last checked month can't be cleared: NewValue is forced back to Checked and no
			// change is raised. This also runs during SetTrigger, so a trigger naming no month
			// leaves December checked.
			if ( e.NewValue == CheckState.Unchecked )
			{
				bool checkOne = false;

				for ( int i = 0; i < this.monthlyMonthsList.Items.Count; ++i )
				{
					if ( i != e.Index && this.monthlyMonthsList.GetItemChecked( i ) )
					{
						checkOne = true;
						break;
					}
				}

				if ( !checkOne )
				{
					e.NewValue = CheckState.Checked;
					return;
				}

			}

			// Deferred for the reason given in OnTriggerChanged: the new check state is not
			// applied yet.
			this.OnTriggerChanged( true );
		}

		private void monthlyTheCombo_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		private void monthlyTheRadio_CheckedChanged( object sender, EventArgs e )
		{
			this.UpdateControls();

			this.OnTriggerChanged();
		}

		private void onceRunDate_ValueChanged( object sender, EventArgs e )
		{
			if ( this.advancedOptions != null )
			{
				// Keeps the options' BeginDate in step with the picker and drops the time via
				// Date, so the once date travels with the advanced options.
				this.advancedOptions.BeginDate = this.onceRunDate.Value.Date;
			}

			this.OnTriggerChanged();
		}

		/// <summary>
		/// A selection change only refreshes visibility; ValueChanged raises the change.
		/// </summary>
		private void scheduleTaskCombo_SelectionChanged( object sender, EventArgs e )
		{
			this.UpdateControls();
		}

		private void scheduleTaskCombo_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		private void startTime_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		/// <summary>
		/// Same guard as the month list: the last checked day cannot be cleared, so GetTrigger
		/// never builds a weekly trigger with no days.
		/// </summary>
		private void weeklyDaysList_ItemCheck( object sender, ItemCheckEventArgs e )
		{
			if ( e.NewValue == CheckState.Unchecked )
			{
				bool checkOne = false;

				for ( int i = 0; i < this.weeklyDaysList.Items.Count; ++i )
				{
					if ( i != e.Index && this.weeklyDaysList.GetItemChecked( i ) )
					{
						checkOne = true;
						break;
					}
				}

				if ( !checkOne )
				{
					e.NewValue = CheckState.Checked;
					return;
				}
			}

			this.OnTriggerChanged( true );
		}

		private void weeklyWeeksNumeric_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		private void whenIdleMinutesNumeric_ValueChanged( object sender, EventArgs e )
		{
			this.OnTriggerChanged();
		}

		/// <summary>
		/// All five groups sit at the same spot, (3,3), inside panel1, and UpdateControls shows at
		/// most one. The item order of each list and combo fixes the indices used in GetTrigger and
		/// SetTrigger.
		/// </summary>
		private void InitializeComponent()
		{
			ValueListItem valueListItem1 = new ValueListItem();
			ValueListItem valueListItem2 = new ValueListItem();
			ValueListItem valueListItem3 = new ValueListItem();
			ValueListItem valueListItem4 = new ValueListItem();
			ValueListItem valueListItem5 = new ValueListItem();
			ValueListItem valueListItem6 = new ValueListItem();
			ValueListItem valueListItem7 = new ValueListItem();
			ValueListItem valueListItem8 = new ValueListItem();
			ValueListItem valueListItem9 = new ValueListItem();
			ValueListItem valueListItem10 = new ValueListItem();
			ValueListItem valueListItem11 = new ValueListItem();
			ValueListItem valueListItem12 = new ValueListItem();
			ValueListItem valueListItem13 = new ValueListItem();
			ValueListItem valueListItem14 = new ValueListItem();
			ValueListItem valueListItem15 = new ValueListItem();
			ValueListItem valueListItem16 = new ValueListItem();
			ValueListItem valueListItem17 = new ValueListItem();
			ValueListItem valueListItem18 = new ValueListItem();
			ValueListItem valueListItem19 = new ValueListItem();
			ComponentResourceManager resources = new ComponentResourceManager( typeof( ScheduleControl ) );
			this.panel1 = new Panel();
			this.weeklyGroup = new GroupBox();
			this.weeklyWeeksNumeric = new NumericUpDown();
			this.weeklyDaysList = new CheckedListBox();
			this.ultraLabel2 = new Label();
			this.ultraLabel3 = new Label();
			this.monthlyGroup = new GroupBox();
			this.ultraLabel4 = new Label();
			this.monthlyDayNumeric = new NumericUpDown();
			this.monthlyTheLabel = new Label();
			this.monthlyDayOfWeekCombo = new UltraComboEditor();
			this.monthlyTheCombo = new UltraComboEditor();
			this.monthlyTheRadio = new RadioButton();
			this.monthlyDayRadio = new RadioButton();
			this.monthlyMonthsList = new CheckedListBox();
			this.monthlyDayLabel = new Label();
			this.dailyGroup = new GroupBox();
			this.dailyDaysNumeric = new NumericUpDown();
			this.ultraLabel1 = new Label();
			this.ultraLabel10 = new Label();
			this.whenIdleGroup = new GroupBox();
			this.whenIdleMinutesNumeric = new NumericUpDown();
			this.ultraLabel11 = new Label();
			this.ultraLabel6 = new Label();
			this.onceGroup = new GroupBox();
			this.onceRunDate = new DateTimePicker();
			this.ultraLabel7 = new Label();
			this.ultraLabel9 = new Label();
			this.scheduleTaskCombo = new UltraComboEditor();
			this.ultraLabel8 = new Label();
			this.advancedButton = new Button();
			this.startTime = new DateTimePicker();
			this.panel1.SuspendLayout();
			this.weeklyGroup.SuspendLayout();
			( (ISupportInitialize)this.weeklyWeeksNumeric ).BeginInit();
			this.monthlyGroup.SuspendLayout();
			( (ISupportInitialize)this.monthlyDayNumeric ).BeginInit();
			( (ISupportInitialize)this.monthlyDayOfWeekCombo ).BeginInit();
			( (ISupportInitialize)this.monthlyTheCombo ).BeginInit();
			this.dailyGroup.SuspendLayout();
			( (ISupportInitialize)this.dailyDaysNumeric ).BeginInit();
			this.whenIdleGroup.SuspendLayout();
			( (ISupportInitialize)this.whenIdleMinutesNumeric ).BeginInit();
			this.onceGroup.SuspendLayout();
			( (ISupportInitialize)this.scheduleTaskCombo ).BeginInit();
			this.SuspendLayout();
			//
			// panel1
			//
			this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panel1.Controls.Add( this.weeklyGroup );
			this.panel1.Controls.Add( this.monthlyGroup );
			this.panel1.Controls.Add( this.dailyGroup );
			this.panel1.Controls.Add( this.whenIdleGroup );
			this.panel1.Controls.Add( this.onceGroup );
			this.panel1.Location = new Point( 3, 54 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size( 498, 223 );
			this.panel1.TabIndex = 5;
			//
			// weeklyGroup
			//
			this.weeklyGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.weeklyGroup.Controls.Add( this.weeklyWeeksNumeric );
			this.weeklyGroup.Controls.Add( this.weeklyDaysList );
			this.weeklyGroup.Controls.Add( this.ultraLabel2 );
			this.weeklyGroup.Controls.Add( this.ultraLabel3 );
			this.weeklyGroup.Location = new Point( 3, 3 );
			this.weeklyGroup.Name = "weeklyGroup";
			this.weeklyGroup.Size = new Size( 492, 196 );
			this.weeklyGroup.TabIndex = 4;
			this.weeklyGroup.Text = "Schedule Task Weekly";
			//
			// weeklyWeeksNumeric
			//
			this.weeklyWeeksNumeric.Location = new Point( 58, 20 );
			this.weeklyWeeksNumeric.Maximum = new decimal( new int[] { 10000, 0, 0, 0 } );
			this.weeklyWeeksNumeric.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.weeklyWeeksNumeric.Name = "weeklyWeeksNumeric";
			this.weeklyWeeksNumeric.Size = new Size( 85, 20 );
			this.weeklyWeeksNumeric.TabIndex = 1;
			this.weeklyWeeksNumeric.TextAlign = HorizontalAlignment.Right;
			this.weeklyWeeksNumeric.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			this.weeklyWeeksNumeric.ValueChanged += new EventHandler( this.weeklyWeeksNumeric_ValueChanged );
			//
			// weeklyDaysList
			//
			this.weeklyDaysList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.weeklyDaysList.CheckOnClick = true;
			this.weeklyDaysList.IntegralHeight = false;
			this.weeklyDaysList.Items.AddRange( new object[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" } );
			this.weeklyDaysList.Location = new Point( 221, 19 );
			this.weeklyDaysList.MultiColumn = true;
			this.weeklyDaysList.Name = "weeklyDaysList";
			this.weeklyDaysList.Size = new Size( 265, 167 );
			this.weeklyDaysList.TabIndex = 3;
			this.weeklyDaysList.ItemCheck += new ItemCheckEventHandler( this.weeklyDaysList_ItemCheck );
			//
			// ultraLabel2
			//
			this.ultraLabel2.Location = new Point( 149, 19 );
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new Size( 66, 21 );
			this.ultraLabel2.TabIndex = 2;
			this.ultraLabel2.Text = "week(s) on";
			this.ultraLabel2.TextAlign = ContentAlignment.MiddleLeft;
			//
			// ultraLabel3
			//
			this.ultraLabel3.Location = new Point( 6, 19 );
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new Size( 46, 21 );
			this.ultraLabel3.TabIndex = 0;
			this.ultraLabel3.Text = "Every";
			this.ultraLabel3.TextAlign = ContentAlignment.MiddleLeft;
			//
			// monthlyGroup
			//
			this.monthlyGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.monthlyGroup.Controls.Add( this.ultraLabel4 );
			this.monthlyGroup.Controls.Add( this.monthlyDayNumeric );
			this.monthlyGroup.Controls.Add( this.monthlyTheLabel );
			this.monthlyGroup.Controls.Add( this.monthlyDayOfWeekCombo );
			this.monthlyGroup.Controls.Add( this.monthlyTheCombo );
			this.monthlyGroup.Controls.Add( this.monthlyTheRadio );
			this.monthlyGroup.Controls.Add( this.monthlyDayRadio );
			this.monthlyGroup.Controls.Add( this.monthlyMonthsList );
			this.monthlyGroup.Controls.Add( this.monthlyDayLabel );
			this.monthlyGroup.Location = new Point( 3, 3 );
			this.monthlyGroup.Name = "monthlyGroup";
			this.monthlyGroup.Size = new Size( 492, 217 );
			this.monthlyGroup.TabIndex = 7;
			this.monthlyGroup.Text = "Schedule Task Monthly";
			//
			// ultraLabel4
			//
			this.ultraLabel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ultraLabel4.Location = new Point( 10, 190 );
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new Size( 476, 21 );
			this.ultraLabel4.TabIndex = 8;
			this.ultraLabel4.Text = "Note: At least one month must be selected.";
			this.ultraLabel4.TextAlign = ContentAlignment.MiddleLeft;
			//
			// monthlyDayNumeric
			//
			this.monthlyDayNumeric.Location = new Point( 70, 20 );
			this.monthlyDayNumeric.Maximum = new decimal( new int[] { 31, 0, 0, 0 } );
			this.monthlyDayNumeric.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.monthlyDayNumeric.Name = "monthlyDayNumeric";
			this.monthlyDayNumeric.Size = new Size( 85, 20 );
			this.monthlyDayNumeric.TabIndex = 1;
			this.monthlyDayNumeric.TextAlign = HorizontalAlignment.Right;
			this.monthlyDayNumeric.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			this.monthlyDayNumeric.ValueChanged += new EventHandler( this.monthlyDayNumeric_ValueChanged );
			//
			// monthlyTheLabel
			//
			this.monthlyTheLabel.Location = new Point( 290, 46 );
			this.monthlyTheLabel.Name = "monthlyTheLabel";
			this.monthlyTheLabel.Size = new Size( 104, 21 );
			this.monthlyTheLabel.TabIndex = 6;
			this.monthlyTheLabel.Text = "of the month(s)";
			//
			// monthlyDayOfWeekCombo
			//
			this.monthlyDayOfWeekCombo.DropDownStyle = DropDownStyle.DropDownList;
			valueListItem1.DataValue = "ValueListItem0";
			valueListItem1.DisplayText = "Monday";
			valueListItem2.DataValue = "ValueListItem1";
			valueListItem2.DisplayText = "Tuesday";
			valueListItem3.DataValue = "ValueListItem2";
			valueListItem3.DisplayText = "Wednesday";
			valueListItem4.DataValue = "ValueListItem3";
			valueListItem4.DisplayText = "Thursday";
			valueListItem5.DataValue = "ValueListItem4";
			valueListItem5.DisplayText = "Friday";
			valueListItem6.DataValue = "ValueListItem5";
			valueListItem6.DisplayText = "Saturday";
			valueListItem7.DataValue = "ValueListItem6";
			valueListItem7.DisplayText = "Sunday";
			this.monthlyDayOfWeekCombo.Items.AddRange( new ValueListItem[] {
				valueListItem1,
				valueListItem2,
				valueListItem3,
				valueListItem4,
				valueListItem5,
				valueListItem6,
				valueListItem7 } );
			this.monthlyDayOfWeekCombo.Location = new Point( 163, 46 );
			this.monthlyDayOfWeekCombo.Name = "monthlyDayOfWeekCombo";
			this.monthlyDayOfWeekCombo.Nullable = false;
			this.monthlyDayOfWeekCombo.Size = new Size( 121, 21 );
			this.monthlyDayOfWeekCombo.TabIndex = 5;
			this.monthlyDayOfWeekCombo.ValueChanged += new EventHandler( this.monthlyDayOfWeekCombo_ValueChanged );
			//
			// monthlyTheCombo
			//
			this.monthlyTheCombo.DropDownStyle = DropDownStyle.DropDownList;
			valueListItem8.DataValue = "ValueListItem0";
			valueListItem8.DisplayText = "first";
			valueListItem9.DataValue = "ValueListItem1";
			valueListItem9.DisplayText = "second";
			valueListItem10.DataValue = "ValueListItem2";
			valueListItem10.DisplayText = "third";
			valueListItem11.DataValue = "ValueListItem3";
			valueListItem11.DisplayText = "fourth";
			valueListItem12.DataValue = "ValueListItem4";
			valueListItem12.DisplayText = "last";
			this.monthlyTheCombo.Items.AddRange( new ValueListItem[] {
				valueListItem8,
				valueListItem9,
				valueListItem10,
				valueListItem11,
				valueListItem12 } );
			this.monthlyTheCombo.Location = new Point( 70, 46 );
			this.monthlyTheCombo.Name = "monthlyTheCombo";
			this.monthlyTheCombo.Nullable = false;
			this.monthlyTheCombo.Size = new Size( 85, 21 );
			this.monthlyTheCombo.TabIndex = 4;
			this.monthlyTheCombo.ValueChanged += new EventHandler( this.monthlyTheCombo_ValueChanged );
			//
			// monthlyTheRadio
			//
			this.monthlyTheRadio.Location = new Point( 10, 46 );
			this.monthlyTheRadio.Name = "monthlyTheRadio";
			this.monthlyTheRadio.Size = new Size( 54, 21 );
			this.monthlyTheRadio.TabIndex = 3;
			this.monthlyTheRadio.TabStop = true;
			this.monthlyTheRadio.Text = "The";
			this.monthlyTheRadio.UseVisualStyleBackColor = true;
			this.monthlyTheRadio.CheckedChanged += new EventHandler( this.monthlyTheRadio_CheckedChanged );
			//
			// monthlyDayRadio
			//
			this.monthlyDayRadio.Location = new Point( 10, 19 );
			this.monthlyDayRadio.Name = "monthlyDayRadio";
			this.monthlyDayRadio.Size = new Size( 54, 21 );
			this.monthlyDayRadio.TabIndex = 0;
			this.monthlyDayRadio.TabStop = true;
			this.monthlyDayRadio.Text = "Day";
			this.monthlyDayRadio.UseVisualStyleBackColor = true;
			this.monthlyDayRadio.CheckedChanged += new EventHandler( this.monthlyDayRadio_CheckedChanged );
			//
			// monthlyMonthsList
			//
			this.monthlyMonthsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.monthlyMonthsList.CheckOnClick = true;
			this.monthlyMonthsList.IntegralHeight = false;
			this.monthlyMonthsList.Items.AddRange( new object[] {
				"January",
				"February",
				"March",
				"April",
				"May",
				"June",
				"July",
				"August",
				"September",
				"October",
				"November",
				"December" } );
			this.monthlyMonthsList.Location = new Point( 6, 73 );
			this.monthlyMonthsList.MultiColumn = true;
			this.monthlyMonthsList.Name = "monthlyMonthsList";
			this.monthlyMonthsList.Size = new Size( 480, 111 );
			this.monthlyMonthsList.TabIndex = 7;
			this.monthlyMonthsList.ItemCheck += new ItemCheckEventHandler( this.monthlyMonthsList_ItemCheck );
			//
			// monthlyDayLabel
			//
			this.monthlyDayLabel.Location = new Point( 161, 18 );
			this.monthlyDayLabel.Name = "monthlyDayLabel";
			this.monthlyDayLabel.Size = new Size( 104, 21 );
			this.monthlyDayLabel.TabIndex = 2;
			this.monthlyDayLabel.Text = "of the month(s)";
			//
			// dailyGroup
			//
			this.dailyGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dailyGroup.Controls.Add( this.dailyDaysNumeric );
			this.dailyGroup.Controls.Add( this.ultraLabel1 );
			this.dailyGroup.Controls.Add( this.ultraLabel10 );
			this.dailyGroup.Location = new Point( 3, 3 );
			this.dailyGroup.Name = "dailyGroup";
			this.dailyGroup.Size = new Size( 492, 59 );
			this.dailyGroup.TabIndex = 0;
			this.dailyGroup.Text = "Schedule Task Daily";
			//
			// dailyDaysNumeric
			//
			this.dailyDaysNumeric.Location = new Point( 58, 20 );
			this.dailyDaysNumeric.Maximum = new decimal( new int[] { 10000, 0, 0, 0 } );
			this.dailyDaysNumeric.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.dailyDaysNumeric.Name = "dailyDaysNumeric";
			this.dailyDaysNumeric.Size = new Size( 85, 20 );
			this.dailyDaysNumeric.TabIndex = 1;
			this.dailyDaysNumeric.TextAlign = HorizontalAlignment.Right;
			this.dailyDaysNumeric.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			this.dailyDaysNumeric.ValueChanged += new EventHandler( this.dailyDaysNumeric_ValueChanged );
			//
			// ultraLabel1
			//
			this.ultraLabel1.Location = new Point( 149, 19 );
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new Size( 46, 21 );
			this.ultraLabel1.TabIndex = 2;
			this.ultraLabel1.Text = "day(s)";
			//
			// ultraLabel10
			//
			this.ultraLabel10.Location = new Point( 6, 19 );
			this.ultraLabel10.Name = "ultraLabel10";
			this.ultraLabel10.Size = new Size( 46, 21 );
			this.ultraLabel10.TabIndex = 0;
			this.ultraLabel10.Text = "Every";
			//
			// whenIdleGroup
			//
			this.whenIdleGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.whenIdleGroup.Controls.Add( this.whenIdleMinutesNumeric );
			this.whenIdleGroup.Controls.Add( this.ultraLabel11 );
			this.whenIdleGroup.Controls.Add( this.ultraLabel6 );
			this.whenIdleGroup.Location = new Point( 3, 3 );
			this.whenIdleGroup.Name = "whenIdleGroup";
			this.whenIdleGroup.Size = new Size( 492, 59 );
			this.whenIdleGroup.TabIndex = 9;
			this.whenIdleGroup.Text = "Schedule Task Once";
			//
			// whenIdleMinutesNumeric
			//
			this.whenIdleMinutesNumeric.Location = new Point( 213, 20 );
			this.whenIdleMinutesNumeric.Maximum = new decimal( new int[] { 999, 0, 0, 0 } );
			this.whenIdleMinutesNumeric.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.whenIdleMinutesNumeric.Name = "whenIdleMinutesNumeric";
			this.whenIdleMinutesNumeric.Size = new Size( 85, 20 );
			this.whenIdleMinutesNumeric.TabIndex = 1;
			this.whenIdleMinutesNumeric.TextAlign = HorizontalAlignment.Right;
			this.whenIdleMinutesNumeric.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			this.whenIdleMinutesNumeric.ValueChanged += new EventHandler( this.whenIdleMinutesNumeric_ValueChanged );
			//
			// ultraLabel11
			//
			this.ultraLabel11.Location = new Point( 304, 19 );
			this.ultraLabel11.Name = "ultraLabel11";
			this.ultraLabel11.Size = new Size( 76, 21 );
			this.ultraLabel11.TabIndex = 2;
			this.ultraLabel11.Text = "minute(s)";
			//
			// ultraLabel6
			//
			this.ultraLabel6.Location = new Point( 6, 19 );
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new Size( 201, 21 );
			this.ultraLabel6.TabIndex = 0;
			this.ultraLabel6.Text = "When the computer has been idle for:";
			//
			// onceGroup
			//
			this.onceGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.onceGroup.Controls.Add( this.onceRunDate );
			this.onceGroup.Controls.Add( this.ultraLabel7 );
			this.onceGroup.Location = new Point( 3, 3 );
			this.onceGroup.Name = "onceGroup";
			this.onceGroup.Size = new Size( 492, 59 );
			this.onceGroup.TabIndex = 8;
			this.onceGroup.Text = "Schedule Task Once";
			//
			// onceRunDate
			//
			this.onceRunDate.Location = new Point( 70, 20 );
			this.onceRunDate.Name = "onceRunDate";
			this.onceRunDate.Size = new Size( 214, 20 );
			this.onceRunDate.TabIndex = 1;
			this.onceRunDate.ValueChanged += new EventHandler( this.onceRunDate_ValueChanged );
			//
			// ultraLabel7
			//
			this.ultraLabel7.Location = new Point( 6, 19 );
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new Size( 58, 20 );
			this.ultraLabel7.TabIndex = 0;
			this.ultraLabel7.Text = "Run on:";
			//
			// ultraLabel9
			//
			this.ultraLabel9.Location = new Point( 192, 3 );
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new Size( 62, 21 );
			this.ultraLabel9.TabIndex = 2;
			this.ultraLabel9.Text = "Start time:";
			this.ultraLabel9.TextAlign = ContentAlignment.MiddleLeft;
			//
			// scheduleTaskCombo
			//
			this.scheduleTaskCombo.DropDownStyle = DropDownStyle.DropDownList;
			valueListItem13.DataValue = "ValueListItem0";
			valueListItem13.DisplayText = "Daily";
			valueListItem14.DataValue = "ValueListItem1";
			valueListItem14.DisplayText = "Weekly";
			valueListItem15.DataValue = "ValueListItem2";
			valueListItem15.DisplayText = "Monthly";
			valueListItem16.DataValue = "ValueListItem3";
			valueListItem16.DisplayText = "Once";
			valueListItem17.DataValue = "ValueListItem4";
			valueListItem17.DisplayText = "At System Startup";
			valueListItem18.DataValue = "ValueListItem5";
			valueListItem18.DisplayText = "At Logon";
			valueListItem19.DataValue = "ValueListItem6";
			valueListItem19.DisplayText = "When idle";
			this.scheduleTaskCombo.Items.AddRange( new ValueListItem[] {
				valueListItem13,
				valueListItem14,
				valueListItem15,
				valueListItem16,
				valueListItem17,
				valueListItem18,
				valueListItem19 } );
			this.scheduleTaskCombo.Location = new Point( 3, 26 );
			this.scheduleTaskCombo.Name = "scheduleTaskCombo";
			this.scheduleTaskCombo.Nullable = false;
			this.scheduleTaskCombo.Size = new Size( 178, 21 );
			this.scheduleTaskCombo.TabIndex = 1;
			this.scheduleTaskCombo.SelectionChanged += new EventHandler( this.scheduleTaskCombo_SelectionChanged );
			this.scheduleTaskCombo.ValueChanged += new EventHandler( this.scheduleTaskCombo_ValueChanged );
			//
			// ultraLabel8
			//
			this.ultraLabel8.Location = new Point( 3, 3 );
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new Size( 90, 21 );
			this.ultraLabel8.TabIndex = 0;
			this.ultraLabel8.Text = "Schedule Task:";
			this.ultraLabel8.TextAlign = ContentAlignment.MiddleLeft;
			//
			// advancedButton
			//
			this.advancedButton.Location = new Point( 296, 25 );
			this.advancedButton.Name = "advancedButton";
			this.advancedButton.Size = new Size( 81, 23 );
			this.advancedButton.TabIndex = 4;
			this.advancedButton.Text = "Advanced...";
			this.advancedButton.Click += new EventHandler( this.advancedButton_Click );
			//
			// startTime
			//
			this.startTime.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			this.startTime.Format = DateTimePickerFormat.Custom;
			this.startTime.Location = new Point( 192, 27 );
			this.startTime.Name = "startTime";
			this.startTime.ShowUpDown = true;
			this.startTime.Size = new Size( 98, 20 );
			this.startTime.TabIndex = 3;
			this.startTime.ValueChanged += new EventHandler( this.startTime_ValueChanged );
			//
			// ScheduleControl
			//
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add( this.startTime );
			this.Controls.Add( this.advancedButton );
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.ultraLabel8 );
			this.Controls.Add( this.ultraLabel9 );
			this.Controls.Add( this.scheduleTaskCombo );
			this.Name = "ScheduleControl";
			this.Size = new Size( 504, 280 );
			this.panel1.ResumeLayout( false );
			this.weeklyGroup.ResumeLayout( false );
			( (ISupportInitialize)this.weeklyWeeksNumeric ).EndInit();
			this.monthlyGroup.ResumeLayout( false );
			this.monthlyGroup.PerformLayout();
			( (ISupportInitialize)this.monthlyDayNumeric ).EndInit();
			( (ISupportInitialize)this.monthlyDayOfWeekCombo ).EndInit();
			( (ISupportInitialize)this.monthlyTheCombo ).EndInit();
			this.dailyGroup.ResumeLayout( false );
			( (ISupportInitialize)this.dailyDaysNumeric ).EndInit();
			this.whenIdleGroup.ResumeLayout( false );
			( (ISupportInitialize)this.whenIdleMinutesNumeric ).EndInit();
			this.onceGroup.ResumeLayout( false );
			( (ISupportInitialize)this.scheduleTaskCombo ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		// Private fields ---------------------------------------------------------
		private TriggerAdvancedOptions advancedOptions;
		/// <summary>
		/// Set only for the duration of SetTrigger, to stop change notifications fired by
		/// programmatic assignments.
		/// </summary>
		private bool loadingTrigger;

		private IContainer components;
		private Panel panel1;
		private GroupBox dailyGroup;
		private Label ultraLabel10;
		private Label ultraLabel9;
		/// <summary>
		/// Its SelectedIndex 0 to 6 selects the trigger kind.
		/// </summary>
		private UltraComboEditor scheduleTaskCombo;
		private Label ultraLabel8;
		private Button advancedButton;
		private Label ultraLabel1;
		private GroupBox weeklyGroup;
		private Label ultraLabel2;
		private Label ultraLabel3;
		private CheckedListBox weeklyDaysList;
		private GroupBox monthlyGroup;
		private CheckedListBox monthlyMonthsList;
		private Label monthlyDayLabel;
		private RadioButton monthlyDayRadio;
		private RadioButton monthlyTheRadio;
		private Label monthlyTheLabel;
		private UltraComboEditor monthlyDayOfWeekCombo;
		private UltraComboEditor monthlyTheCombo;
		private GroupBox onceGroup;
		private Label ultraLabel7;
		/// <summary>
		/// Only the date part is used, both in GetTrigger and in the advanced options.
		/// </summary>
		private DateTimePicker onceRunDate;
		private GroupBox whenIdleGroup;
		private Label ultraLabel11;
		private Label ultraLabel6;
		/// <summary>
		/// Only the hour and minute are read; the date part is ignored.
		/// </summary>
		private DateTimePicker startTime;
		private NumericUpDown monthlyDayNumeric;
		private NumericUpDown dailyDaysNumeric;
		private NumericUpDown whenIdleMinutesNumeric;
		private NumericUpDown weeklyWeeksNumeric;
		private Label ultraLabel4;
	}
}
