/*
 * Edits a TriggerAdvancedOptions in a modal dialog. Assigning AdvancedOptions copies the options
 * into the controls through LoadAdvancedOptions. Reading it builds a new object from the current
 * control state, with the repeat interval and duration converted to minutes. Each control's change
 * handler calls UpdateControls to enable only the inputs that the check boxes and radio buttons
 * select, and calls ValidateControls(false) to set or clear error icons. OK runs validation again
 * with a message box and sets DialogResult.OK only when it passes. No control edits the start
 * time; it is kept in a field from the last load and returned unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace PeltaVik.Scheduling.UI
{
	public class ScheduleAdvancedDialog : Form
	{
		/// <summary>
		/// Start time taken from the loaded options; no control changes it, so it stays
		/// DateTime.MaxValue if options were never loaded or null was passed.
		/// </summary>
		private DateTime startDateTime = DateTime.MaxValue;
		private IContainer components;
		private Label ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor everyCombo;
		private CheckBox endCheck;
		private GroupBox ultraGroupBox1;
		private DateTimePicker startDate;
		private DateTimePicker endDate;
		private CheckBox repeatTaskCheck;
		private Button cancelButton;
		private Button okButton;
		private Panel repeatPanel;
		private NumericUpDown everyNumeric;
		private Label ultraLabel2;
		private DateTimePicker untilTime;
		private RadioButton untilTimeRadio;
		private Label ultraLabel3;
		private RadioButton untilDurationRadio;
		private NumericUpDown untilDurationHoursNumeric;
		private Label untilDurationHoursLabel;
		private Label untilDurationMinutesLabel;
		private NumericUpDown untilDurationMinutesNumeric;
		private CheckBox stopTaskCheck;
		private ErrorProvider errorProvider;

		public ScheduleAdvancedDialog()
		{
			this.InitializeComponent();
			// Makes the enabled state of the inputs match the default check states before any
			// options are loaded.
			if (this.DesignMode == false)
			{
				this.UpdateControls();
			}
		}

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TriggerAdvancedOptions AdvancedOptions
		{
			get
			{
				TriggerAdvancedOptions rslt = new TriggerAdvancedOptions();

				// Only the date parts of the pickers are kept; an unchecked end date is still
				// returned, with HasEndDate set to false.
				rslt.BeginDate = this.startDate.Value.Date;
				rslt.EndDate = this.endDate.Value.Date;
				rslt.HasEndDate = this.endCheck.Checked;
				rslt.KillAtDurationEnd = this.stopTaskCheck.Checked;
				rslt.StartTime = this.startDateTime;

				// A non-repeating trigger is reported with zero interval and duration, which
				// LoadAdvancedOptions reads back as repeat off.
				if (this.repeatTaskCheck.Checked)
				{
					rslt.DurationMinutes = this.DurationMinutes;
					rslt.IntervalMinutes = this.IntervalMinutes;
				}
				else
				{
					rslt.DurationMinutes = 0;
					rslt.IntervalMinutes = 0;
				}
				return rslt;
			}
			set
			{
				this.LoadAdvancedOptions(value);
			}
		}

		private int DurationMinutes
		{
			get
			{
				// Until-time mode passes the start date with the loaded start time, and with the
				// picked time, to DateTimeEx.Create and takes the minutes between the two results;
				// an until time that is not later gives 0.
				if (this.untilTimeRadio.Checked)
				{
					DateTime start = DateTimeEx.Create(this.startDate.Value, this.startDateTime, true);
					DateTime until = DateTimeEx.Create(this.startDate.Value, this.untilTime.Value, true);
					if (until > start)
						return (int)(until - start).TotalMinutes;
					return 0;
				}
				// Duration mode: for example, 2 hours and 15 minutes gives 135.
				return
					((int)this.untilDurationHoursNumeric.Value * 60) +
					((int)this.untilDurationMinutesNumeric.Value);
			}
		}

		private int IntervalMinutes
		{
			get
			{
				int rslt = (int)this.everyNumeric.Value;

				// Index 1 is the hours item: 3 with hours selected gives 180, while the minutes
				// item leaves 3.
				if (1 == this.everyCombo.SelectedIndex) rslt *= 60;
				return rslt;
			}
		}

		#endregion Properties

		#region Event Handlers

		private void endCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateControls();
			this.ValidateControls(false);
		}

		private void endDate_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void everyNumeric_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void everyCombo_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// On failure the dialog stays open and at most one message box is shown.
			if (this.ValidateControls(true))
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void repeatTaskCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateControls();
		}

		private void startDate_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void untilDurationHoursNumeric_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void untilDurationMinutesNumeric_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void untilDurationRadio_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateControls();
			this.ValidateControls(false);
		}

		private void untilTime_ValueChanged(object sender, EventArgs e)
		{
			this.ValidateControls(false);
		}

		private void untilTimeRadio_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateControls();
			this.ValidateControls(false);
		}

		#endregion Event Handlers

		#region Private Methods

		private void LoadAdvancedOptions(TriggerAdvancedOptions options)
		{
			if (options != null)
			{
				this.startDate.Value = options.BeginDate;
				// Kept in the field because no control shows the start time.
				this.startDateTime = DateTimeEx.Create(options.BeginDate, options.StartTime, true);

				this.endCheck.Checked = options.HasEndDate;
				// The end picker needs a value even without an end date, so it is set to now.
				this.endDate.Value = (options.HasEndDate ? options.EndDate : DateTime.Now);

				int minutes = options.IntervalMinutes;
				if (minutes > 0)
				{
					this.repeatTaskCheck.Checked = true;

					// Whole hours are shown in hours: 120 becomes 2 hours, while 90 stays 90
					// minutes.
					if ((minutes % 60) == 0)
					{
						this.everyNumeric.Value = minutes / 60;
						this.everyCombo.SelectedIndex = 1;
					}
					else
					{
						this.everyNumeric.Value = minutes;
						this.everyCombo.SelectedIndex = 0;
					}

					this.untilTimeRadio.Checked = false;
					this.untilTime.Value = DateTime.Now;

					minutes = options.DurationMinutes;

					// A loaded duration is always shown in duration mode: 135 becomes 2 hours and
					// 15 minutes.
					this.untilDurationRadio.Checked = true;
					this.untilDurationHoursNumeric.Value = minutes / 60;
					this.untilDurationMinutesNumeric.Value = minutes % 60;

					this.stopTaskCheck.Checked = options.KillAtDurationEnd;
				}
				else
				{
					// Defaults for the disabled repeat panel: every 10 minutes for 1 hour.
					this.repeatTaskCheck.Checked = false;
					this.everyNumeric.Value = 10;
					this.everyCombo.SelectedIndex = 0;

					this.untilTimeRadio.Checked = false;
					this.untilTime.Value = DateTime.Now;

					this.untilDurationRadio.Checked = true;
					this.untilDurationHoursNumeric.Value = 1;
					this.untilDurationMinutesNumeric.Value = 0;
					this.stopTaskCheck.Checked = false;
				}
			}

			// Runs even for null options so the enabled state still matches the check boxes.
			UpdateControls();
		}

		private void UpdateControls()
		{
			this.endDate.Enabled = this.endCheck.Checked;

			this.repeatPanel.Enabled = this.repeatTaskCheck.Checked;

			this.untilTime.Enabled = this.untilTimeRadio.Checked;

			bool durationEnabled = this.untilDurationRadio.Checked;
			this.untilDurationHoursNumeric.Enabled = durationEnabled;
			this.untilDurationHoursLabel.Enabled = durationEnabled;
			this.untilDurationMinutesNumeric.Enabled = durationEnabled;
			this.untilDurationMinutesLabel.Enabled = durationEnabled;
		}

		private bool ValidateControls(bool showMessageBox)
		{
			bool rslt = true;
			// control records whether the current check passed, so that check's error icon is
			// cleared only when it did.
			bool control = true;

			if (this.endCheck.Checked)
			{
				DateTime start = this.startDate.Value.Date;
				if (this.endDate.Value.Date < start)
				{
					rslt = control = false;
					string msg = "The end date must be greater than or equal to the start date.";
					this.errorProvider.SetError(this.endDate, msg);
					if (showMessageBox)
					{
						// Cleared so that a second failure sets only its error icon, without a
						// second message box.
						showMessageBox = false;
						MessageBox.Show(this, msg, "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			if (control)
				this.errorProvider.SetError(this.endDate, string.Empty);

			control = true;
			if (this.repeatTaskCheck.Checked)
			{
				int repMinutes = this.IntervalMinutes;
				int durMinutes = this.DurationMinutes;

				// An equal value fails: a 60-minute interval needs a duration of at least 61
				// minutes.
				if (durMinutes <= repMinutes)
				{
					rslt = control = false;
					string msg = "The duration must be greater than the repetition interval.";
					// The error is attached to the until-time picker in both until modes.
					this.errorProvider.SetError(this.untilTime, msg);
					if (showMessageBox)
					{
						showMessageBox = false;
						MessageBox.Show(this, msg, "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			if (control)
				this.errorProvider.SetError(this.untilTime, string.Empty);

			return rslt;
		}

		#endregion Private Methods

		/// <summary>
		/// Disposing the components container also disposes the error provider created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The everyCombo items are ordered minutes then hours, matching the index checks in
		/// IntervalMinutes and LoadAdvancedOptions. everyNumeric has a minimum of 1, and the
		/// duration minutes field has a maximum of 59.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ValueListItem valueListItem1 = new ValueListItem();
			ValueListItem valueListItem2 = new ValueListItem();
			this.ultraLabel1 = new Label();
			this.everyCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.endCheck = new CheckBox();
			this.ultraGroupBox1 = new GroupBox();
			this.repeatPanel = new Panel();
			this.stopTaskCheck = new CheckBox();
			this.untilDurationMinutesLabel = new Label();
			this.untilDurationMinutesNumeric = new NumericUpDown();
			this.untilDurationHoursLabel = new Label();
			this.untilDurationRadio = new RadioButton();
			this.untilDurationHoursNumeric = new NumericUpDown();
			this.untilTime = new DateTimePicker();
			this.untilTimeRadio = new RadioButton();
			this.ultraLabel3 = new Label();
			this.everyNumeric = new NumericUpDown();
			this.ultraLabel2 = new Label();
			this.repeatTaskCheck = new CheckBox();
			this.startDate = new DateTimePicker();
			this.endDate = new DateTimePicker();
			this.cancelButton = new Button();
			this.okButton = new Button();
			this.errorProvider = new ErrorProvider(this.components);
			((ISupportInitialize)(this.everyCombo)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			this.repeatPanel.SuspendLayout();
			((ISupportInitialize)(this.untilDurationMinutesNumeric)).BeginInit();
			((ISupportInitialize)(this.untilDurationHoursNumeric)).BeginInit();
			((ISupportInitialize)(this.everyNumeric)).BeginInit();
			((ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.TextAlign = ContentAlignment.MiddleRight;
			this.ultraLabel1.Location = new Point(12, 12);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new Size(74, 20);
			this.ultraLabel1.TabIndex = 0;
			this.ultraLabel1.Text = "Start Date:";
			// 
			// everyCombo
			// 
			this.everyCombo.DropDownStyle = DropDownStyle.DropDownList;
			valueListItem1.DataValue = "ValueListItem0";
			valueListItem1.DisplayText = "minutes";
			valueListItem2.DataValue = "ValueListItem1";
			valueListItem2.DisplayText = "hours";
			this.everyCombo.Items.AddRange(new ValueListItem[] {
				valueListItem1,
				valueListItem2});
			this.everyCombo.Location = new Point(146, 3);
			this.everyCombo.Name = "everyCombo";
			this.everyCombo.Nullable = false;
			this.everyCombo.Size = new Size(124, 21);
			this.everyCombo.TabIndex = 2;
			this.everyCombo.ValueChanged += new EventHandler(this.everyCombo_ValueChanged);
			// 
			// endCheck
			// 
			this.endCheck.TextAlign = ContentAlignment.MiddleRight;
			this.endCheck.Location = new Point(12, 41);
			this.endCheck.Name = "endCheck";
			this.endCheck.Size = new Size(74, 20);
			this.endCheck.TabIndex = 2;
			this.endCheck.Text = "End Date:";
			this.endCheck.CheckedChanged += new EventHandler(this.endCheck_CheckedChanged);
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.ultraGroupBox1.Controls.Add(this.repeatPanel);
			this.ultraGroupBox1.Controls.Add(this.repeatTaskCheck);
			this.ultraGroupBox1.Location = new Point(12, 73);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new Size(325, 176);
			this.ultraGroupBox1.TabIndex = 4;
			// 
			// repeatPanel
			// 
			this.repeatPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.repeatPanel.Controls.Add(this.stopTaskCheck);
			this.repeatPanel.Controls.Add(this.untilDurationMinutesLabel);
			this.repeatPanel.Controls.Add(this.untilDurationMinutesNumeric);
			this.repeatPanel.Controls.Add(this.untilDurationHoursLabel);
			this.repeatPanel.Controls.Add(this.untilDurationRadio);
			this.repeatPanel.Controls.Add(this.untilDurationHoursNumeric);
			this.repeatPanel.Controls.Add(this.untilTime);
			this.repeatPanel.Controls.Add(this.untilTimeRadio);
			this.repeatPanel.Controls.Add(this.ultraLabel3);
			this.repeatPanel.Controls.Add(this.everyNumeric);
			this.repeatPanel.Controls.Add(this.ultraLabel2);
			this.repeatPanel.Controls.Add(this.everyCombo);
			this.repeatPanel.Location = new Point(6, 35);
			this.repeatPanel.Name = "repeatPanel";
			this.repeatPanel.Size = new Size(313, 135);
			this.repeatPanel.TabIndex = 1;
			// 
			// stopTaskCheck
			// 
			this.stopTaskCheck.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.stopTaskCheck.TextAlign = ContentAlignment.MiddleLeft;
			this.stopTaskCheck.Location = new Point(63, 110);
			this.stopTaskCheck.Name = "stopTaskCheck";
			this.stopTaskCheck.Size = new Size(247, 20);
			this.stopTaskCheck.TabIndex = 11;
			this.stopTaskCheck.Text = "If the task is still running, stop it at this time";
			// 
			// untilDurationMinutesLabel
			// 
			this.untilDurationMinutesLabel.Location = new Point(213, 84);
			this.untilDurationMinutesLabel.Name = "untilDurationMinutesLabel";
			this.untilDurationMinutesLabel.Size = new Size(51, 20);
			this.untilDurationMinutesLabel.TabIndex = 10;
			this.untilDurationMinutesLabel.Text = "minute(s)";
			// 
			// untilDurationMinutesNumeric
			// 
			this.untilDurationMinutesNumeric.Location = new Point(146, 83);
			this.untilDurationMinutesNumeric.Maximum = new decimal(new int[] {
				59,
				0,
				0,
				0});
			this.untilDurationMinutesNumeric.Name = "untilDurationMinutesNumeric";
			this.untilDurationMinutesNumeric.Size = new Size(61, 20);
			this.untilDurationMinutesNumeric.TabIndex = 9;
			this.untilDurationMinutesNumeric.ValueChanged += new EventHandler(this.untilDurationMinutesNumeric_ValueChanged);
			// 
			// untilDurationHoursLabel
			// 
			this.untilDurationHoursLabel.Location = new Point(213, 58);
			this.untilDurationHoursLabel.Name = "untilDurationHoursLabel";
			this.untilDurationHoursLabel.Size = new Size(51, 20);
			this.untilDurationHoursLabel.TabIndex = 8;
			this.untilDurationHoursLabel.Text = "hour(s)";
			// 
			// untilDurationRadio
			// 
			this.untilDurationRadio.Location = new Point(63, 57);
			this.untilDurationRadio.Name = "untilDurationRadio";
			this.untilDurationRadio.Size = new Size(77, 20);
			this.untilDurationRadio.TabIndex = 6;
			this.untilDurationRadio.TabStop = true;
			this.untilDurationRadio.Text = "Duration:";
			this.untilDurationRadio.UseVisualStyleBackColor = true;
			this.untilDurationRadio.CheckedChanged += new EventHandler(this.untilDurationRadio_CheckedChanged);
			// 
			// untilDurationHoursNumeric
			// 
			this.untilDurationHoursNumeric.Location = new Point(146, 57);
			this.untilDurationHoursNumeric.Maximum = new decimal(new int[] {
				9999,
				0,
				0,
				0});
			this.untilDurationHoursNumeric.Name = "untilDurationHoursNumeric";
			this.untilDurationHoursNumeric.Size = new Size(61, 20);
			this.untilDurationHoursNumeric.TabIndex = 7;
			this.untilDurationHoursNumeric.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.untilDurationHoursNumeric.ValueChanged += new EventHandler(this.untilDurationHoursNumeric_ValueChanged);
			// 
			// untilTime
			// 
			this.untilTime.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			this.untilTime.Format = DateTimePickerFormat.Custom;
			this.untilTime.Location = new Point(146, 31);
			this.untilTime.Name = "untilTime";
			this.untilTime.Size = new Size(124, 20);
			this.untilTime.TabIndex = 5;
			this.untilTime.ValueChanged += new EventHandler(this.untilTime_ValueChanged);
			// 
			// untilTimeRadio
			// 
			this.untilTimeRadio.Location = new Point(63, 31);
			this.untilTimeRadio.Name = "untilTimeRadio";
			this.untilTimeRadio.Size = new Size(77, 20);
			this.untilTimeRadio.TabIndex = 4;
			this.untilTimeRadio.TabStop = true;
			this.untilTimeRadio.Text = "Time:";
			this.untilTimeRadio.UseVisualStyleBackColor = true;
			this.untilTimeRadio.CheckedChanged += new EventHandler(this.untilTimeRadio_CheckedChanged);
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.Location = new Point(6, 31);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new Size(51, 20);
			this.ultraLabel3.TabIndex = 3;
			this.ultraLabel3.Text = "Until:";
			// 
			// everyNumeric
			// 
			this.everyNumeric.Location = new Point(63, 4);
			this.everyNumeric.Maximum = new decimal(new int[] {
				9999,
				0,
				0,
				0});
			this.everyNumeric.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.everyNumeric.Name = "everyNumeric";
			this.everyNumeric.Size = new Size(77, 20);
			this.everyNumeric.TabIndex = 1;
			this.everyNumeric.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.everyNumeric.ValueChanged += new EventHandler(this.everyNumeric_ValueChanged);
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.Location = new Point(6, 3);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new Size(51, 20);
			this.ultraLabel2.TabIndex = 0;
			this.ultraLabel2.Text = "Every:";
			// 
			// repeatTaskCheck
			// 
			this.repeatTaskCheck.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.repeatTaskCheck.TextAlign = ContentAlignment.MiddleLeft;
			this.repeatTaskCheck.Location = new Point(12, 9);
			this.repeatTaskCheck.Name = "repeatTaskCheck";
			this.repeatTaskCheck.Size = new Size(307, 20);
			this.repeatTaskCheck.TabIndex = 0;
			this.repeatTaskCheck.Text = "Repeat task";
			this.repeatTaskCheck.CheckedChanged += new EventHandler(this.repeatTaskCheck_CheckedChanged);
			// 
			// startDate
			// 
			this.startDate.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.startDate.Location = new Point(92, 12);
			this.startDate.Name = "startDate";
			this.startDate.Size = new Size(236, 20);
			this.startDate.TabIndex = 1;
			this.startDate.ValueChanged += new EventHandler(this.startDate_ValueChanged);
			// 
			// endDate
			// 
			this.endDate.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.endDate.Location = new Point(92, 41);
			this.endDate.Name = "endDate";
			this.endDate.Size = new Size(236, 20);
			this.endDate.TabIndex = 3;
			this.endDate.ValueChanged += new EventHandler(this.endDate_ValueChanged);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(262, 255);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			// 
			// okButton
			// 
			this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.okButton.Location = new Point(181, 255);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// ScheduleAdvancedDialog
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(349, 290);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.endDate);
			this.Controls.Add(this.startDate);
			this.Controls.Add(this.endCheck);
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.ultraLabel1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScheduleAdvancedDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Advanced Schedule Options";
			((ISupportInitialize)(this.everyCombo)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.repeatPanel.ResumeLayout(false);
			this.repeatPanel.PerformLayout();
			((ISupportInitialize)(this.untilDurationMinutesNumeric)).EndInit();
			((ISupportInitialize)(this.untilDurationHoursNumeric)).EndInit();
			((ISupportInitialize)(this.everyNumeric)).EndInit();
			((ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
