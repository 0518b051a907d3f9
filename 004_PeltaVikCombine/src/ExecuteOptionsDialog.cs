/*
 * Edits a run schedule held in an ExecuteOptions object, using three groups of controls: when to
 * start, whether and how often to repeat, and when to stop. Options come in through the
 * ExecuteOptions setter, which stores the object and calls UpdateControls. UpdateControls checks
 * the matching radio buttons, enables only the editors that apply and loads every editor's value.
 * Options go out through the getter, which builds a new ExecuteOptions from the current controls
 * rather than returning the stored one. The CheckedChanged handlers keep editor enabling in step
 * as the user switches options, and FormSettings restores the form's state on construction and
 * saves it on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

namespace PeltaVik.Combine
{
    /// <summary>
    /// OK (labelled Execute) and Cancel close the dialog through their DialogResult settings, and
    /// they are also the form's AcceptButton and CancelButton, so Enter and Esc act the same way.
    /// </summary>
    public class ExecuteOptionsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Last value handed to the setter, possibly null; only UpdateControls reads it, and the
		/// getter never returns it.
		/// </summary>
		ExecuteOptions executeOptions;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor startExecutingAtTime;
		private System.Windows.Forms.RadioButton startExecutingAt;
		private System.Windows.Forms.RadioButton startExecutingNow;
		private Infragistics.Win.Misc.UltraButton cancelButton;
		private Infragistics.Win.Misc.UltraButton okButton;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor repeatExecutionEveryCount;
		private System.Windows.Forms.RadioButton repeatExecutionEvery;
		private System.Windows.Forms.RadioButton repeatExecutionNot;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor repeatExecutionEveryUnit;
		private Infragistics.Win.Misc.UltraGroupBox stopGroupBox;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor stopExecutingAtTime;
		private System.Windows.Forms.RadioButton stopExecutingAt;
		private System.Windows.Forms.RadioButton stopExecutingManually;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor startExecutingAfterUnit;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor startExecutingAfterValue;
		private System.Windows.Forms.RadioButton startExecutingAfter;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor stopExecutingAfterUnit;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor stopExecutingAfterValue;
		private System.Windows.Forms.RadioButton stopExecutingAfter;
		private Infragistics.Win.Misc.UltraButton resetButton;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor stopExecutingOnError;



		/// <summary>
		/// Opens with the defaults of a new ExecuteOptions, with the start and stop times both set
		/// to now.
		/// </summary>
		public ExecuteOptionsDialog() : this(null) {}

        public ExecuteOptionsDialog(ExecuteOptions executeOptions)
		{
			// Must run first, because RestoreState and the setter below both touch the controls it
			// creates.
			InitializeComponent();

            if (!this.DesignMode)
            {
                PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, false);

                // Store off the execute options
                ExecuteOptions = executeOptions;

                // Default the times to now
                if (executeOptions == null)
                {
                    startExecutingAtTime.DateTime = System.DateTime.Now;
                    // This runs after the defaults of a new ExecuteOptions are applied, so with no
                    // options both editors open at the current time. Matching stop to start
                    // keeps stop no earlier than start.
                    stopExecutingAtTime.DateTime = startExecutingAtTime.DateTime;
                }
            }
		}

		public ExecuteOptions ExecuteOptions
		{
			get 
			{
				// A fresh object is built on each call, so changing the result does not reach the
				// dialog, and two calls give two separate objects.
				ExecuteOptions rtn = new ExecuteOptions();

				//
				// Update the execute part
				//
				if (startExecutingNow.Checked) 
				{
					rtn.StartExecutionOption = StartExecutionOption.Now;
				}
				else if (startExecutingAt.Checked) 
				{
					rtn.StartExecutionOption = StartExecutionOption.At;
					// Subtracting the seconds field moves the time back to the start of its
					// minute, e.g. 14:05:37 becomes 14:05:00; the stop time gets the same
					// treatment.
					rtn.StartExecutionAtDateTime = startExecutingAtTime.DateTime.AddSeconds(startExecutingAtTime.DateTime.Second * -1);
				}
					//
					// Start execution after
					//
				else 
				{
					rtn.StartExecutionOption = StartExecutionOption.After;
					rtn.StartExecutionAfterValue = (int)startExecutingAfterValue.Value;
					// The combo's index is cast straight to the enum, so the item order Seconds,
					// Minutes, Hours, Days set in InitializeComponent decides the unit.
					rtn.StartExecutionAfterUnit = (StartExecutionAfterUnit)startExecutingAfterUnit.SelectedIndex;
				}

				//
				// Update the repeat part
				//
				if (repeatExecutionNot.Checked) 
				{
					rtn.RepeatExecutionOption = RepeatExecutionOption.NoRepeat;
					// Without repeat, the stop controls are ignored: stop is forced to Manual and
					// StopExecutionOnError keeps whatever a new ExecuteOptions holds, whatever the
					// stop group shows.
					rtn.StopExecutionOption = StopExecutionOption.Manual;
				}
					//
					// Update the repeat part
					//
				else 
				{
					rtn.RepeatExecutionOption = RepeatExecutionOption.Repeat;
					rtn.RepeatFrequencyValue = (int)repeatExecutionEveryCount.Value;
					rtn.RepeatFrequencyOption = (RepeatFrequencyOption)repeatExecutionEveryUnit.SelectedIndex;

					//
					// Update the Stop Execution part
					//
					if (stopExecutingManually.Checked) 
					{
						rtn.StopExecutionOption = StopExecutionOption.Manual;
					}
					else if (stopExecutingAt.Checked) 
					{
						rtn.StopExecutionOption = StopExecutionOption.At;
						rtn.StopExecutionAtDateTime = stopExecutingAtTime.DateTime.AddSeconds(stopExecutingAtTime.DateTime.Second * -1);
					}
					else 
					{
						rtn.StopExecutionOption = StopExecutionOption.After;
						rtn.StopExecutionAfterValue = (int)stopExecutingAfterValue.Value;
						// This combo has a fifth item, Executions, at index 4, so this cast can
						// reach one more value than the start and repeat unit casts.
						rtn.StopExecutionAfterUnit = (StopExecutionAfterUnit)stopExecutingAfterUnit.SelectedIndex;
					}

                    rtn.StopExecutionOnError = stopExecutingOnError.Checked;
				}

				return rtn;
			}
			set 
			{
				// Stored before UpdateControls runs, because UpdateControls reads this field
				// instead of taking a parameter.
				executeOptions = value;

				// Update the controls
				UpdateControls();
			}
		}

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!this.DesignMode)
            {
                // Saved before base.OnClosing raises the Closing event, so the state is saved even
                // if a Closing handler then cancels the close.
                PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Runs on any change to this button, including when it loses its check. Enabling
        /// stopGroupBox re-enables the stop controls inside it, but each inner control keeps its
        /// own Enabled setting.
        /// </summary>
        private void repeatExecutionEvery_CheckedChanged(object sender, System.EventArgs e)
		{
			repeatExecutionEveryCount.Enabled = true;
			repeatExecutionEveryUnit.Enabled = true;
			stopGroupBox.Enabled = true;
		}

		private void repeatExecutionNot_CheckedChanged(object sender, System.EventArgs e)
		{
			repeatExecutionEveryCount.Enabled = false;
			repeatExecutionEveryUnit.Enabled = false;
			stopGroupBox.Enabled = false;
		}

		private void resetButton_Click(object sender, System.EventArgs e)
		{
			// Null makes UpdateControls load a new ExecuteOptions, so unlike the constructor this
			// leaves both times at that object's defaults instead of now.
			ExecuteOptions = null;
		}

		private void startExecutingAfter_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each start and stop option handler enables just the editors its option uses,
			// matching the same branch in UpdateControls.
			startExecutingAtTime.Enabled = false;
			startExecutingAfterValue.Enabled = true;			
			startExecutingAfterUnit.Enabled = true;						
		}

		private void startExecutingAt_CheckedChanged(object sender, System.EventArgs e)
		{
			startExecutingAtTime.Enabled = true;					
            startExecutingAfterValue.Enabled = false;
            startExecutingAfterUnit.Enabled = false;
        }

		private void startExecutingAtTime_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			// The Now button is the only editor button on this editor, so there is no key check.
			// The new value raises ValueChanged, which may push the stop time forward.
			startExecutingAtTime.DateTime = System.DateTime.Now;
		}

		private void startExecutingNow_CheckedChanged(object sender, System.EventArgs e)
		{
			startExecutingAtTime.Enabled = false;					
			startExecutingAfterValue.Enabled = false;
			startExecutingAfterUnit.Enabled = false;						
		}

		private void stopExecutingAfter_CheckedChanged(object sender, System.EventArgs e)
		{
			stopExecutingAtTime.Enabled = false;					
			stopExecutingAfterValue.Enabled = true;
			stopExecutingAfterUnit.Enabled = true;						
		}

		private void stopExecutingAt_CheckedChanged(object sender, System.EventArgs e)
		{
			stopExecutingAtTime.Enabled = true;					
			stopExecutingAfterValue.Enabled = false;
			stopExecutingAfterUnit.Enabled = false;						
		}

		private void stopExecutingAtTime_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			stopExecutingAtTime.DateTime = System.DateTime.Now;
		}

		private void stopExecutingManually_CheckedChanged(object sender, System.EventArgs e)
		{
			stopExecutingAtTime.Enabled = false;					
			stopExecutingAfterValue.Enabled = false;
			stopExecutingAfterUnit.Enabled = false;						
		}

		private void startExecutingAtTime_ValueChanged(object sender, System.EventArgs e)
		{
			//
			// Make sure the stopExecutingAtTime is set to a time greater or equal to the start time
			//
			if (startExecutingAtTime.DateTime > stopExecutingAtTime.DateTime) 
			{
				stopExecutingAtTime.DateTime = startExecutingAtTime.DateTime;
			}
		}

		private void UpdateControls()
		{
			//
			// If our execute options are empty then default them
			//
			ExecuteOptions eo = executeOptions;
			// Falls back to the defaults of a new ExecuteOptions without storing that object in
			// the field.
			if (eo == null) {
				eo = new ExecuteOptions();
			}
			
			//
			// Set the start execution options
			//
			if (StartExecutionOption.Now == eo.StartExecutionOption) 
			{
				// Setting Checked raises this button's CheckedChanged handler, which sets the same
				// enables. They are set here too because no event fires if the button was already
				// checked.
				startExecutingNow.Checked = true;
				startExecutingAtTime.Enabled = false;					
				startExecutingAfterValue.Enabled = false;
				startExecutingAfterUnit.Enabled = false;						
			}
				//
				// Start executing at
				//
			else if (StartExecutionOption.At == eo.StartExecutionOption) 
			{
				startExecutingAt.Checked = true;
				startExecutingAtTime.Enabled = true;
				startExecutingAfterValue.Enabled = false;
				startExecutingAfterUnit.Enabled = false;						
			}
			else 
			{
				startExecutingAfter.Checked = true;
				startExecutingAtTime.Enabled = false;
				startExecutingAfterValue.Enabled = true;
				startExecutingAfterUnit.Enabled = true;						
			}

			// Values for every option are loaded whichever option is chosen, so switching options
			// later shows the stored values. This may raise startExecutingAtTime_ValueChanged and
			// move the stop time, but the stop time is loaded further down and overwrites it.
			startExecutingAtTime.DateTime = eo.StartExecutionAtDateTime;
			startExecutingAfterValue.Value = eo.StartExecutionAfterValue;
			startExecutingAfterUnit.SelectedIndex = (int)eo.StartExecutionAfterUnit;


			//
			// Setup the repeat options
			//
			if (RepeatExecutionOption.NoRepeat == eo.RepeatExecutionOption) 
			{
				repeatExecutionNot.Checked = true;
				repeatExecutionEveryCount.Enabled = false;
				repeatExecutionEveryUnit.Enabled = false;
				// Disabling the whole group greys out every stop control; their own enable states
				// are still set by the stop branch below.
				stopGroupBox.Enabled = false;
			}
			else 
			{
				repeatExecutionEvery.Checked = true;
				repeatExecutionEveryCount.Enabled = true;
				repeatExecutionEveryUnit.Enabled = true;
				stopGroupBox.Enabled = true;
			}

			repeatExecutionEveryCount.Value = eo.RepeatFrequencyValue;
			repeatExecutionEveryUnit.SelectedIndex = (int)eo.RepeatFrequencyOption;
			
			//
			// Set the stop execution options
			//
			if (StopExecutionOption.Manual == eo.StopExecutionOption) 
			{
				stopExecutingManually.Checked = true;
				stopExecutingAtTime.Enabled = false;					
				stopExecutingAfterValue.Enabled = false;
				stopExecutingAfterUnit.Enabled = false;						
			}
				//
				// Stop executing at
				//
			else if (StopExecutionOption.At == eo.StopExecutionOption) 
			{
				stopExecutingAt.Checked = true;
				stopExecutingAtTime.Enabled = true;
				stopExecutingAfterValue.Enabled = false;
				stopExecutingAfterUnit.Enabled = false;						
			}
			else 
			{
				stopExecutingAfter.Checked = true;
				stopExecutingAtTime.Enabled = false;
				stopExecutingAfterValue.Enabled = true;
				stopExecutingAfterUnit.Enabled = true;						
			}

			stopExecutingAtTime.DateTime = eo.StopExecutionAtDateTime;
			stopExecutingAfterValue.Value = eo.StopExecutionAfterValue;
			// Index 4 selects Executions, which only this combo has.
			stopExecutingAfterUnit.SelectedIndex = (int)eo.StopExecutionAfterUnit;

            stopExecutingOnError.Checked = eo.StopExecutionOnError;
		}


		/// <summary>
		/// Disposes components only on explicit disposal; the finalizer path just reaches the base
		/// class.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Windows Form Designer generated code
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
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("now");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("now");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.startExecutingAfterUnit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.startExecutingAfterValue = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.startExecutingAfter = new System.Windows.Forms.RadioButton();
			this.startExecutingAtTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.startExecutingAt = new System.Windows.Forms.RadioButton();
			this.startExecutingNow = new System.Windows.Forms.RadioButton();
			this.cancelButton = new Infragistics.Win.Misc.UltraButton();
			this.okButton = new Infragistics.Win.Misc.UltraButton();
			this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
			this.repeatExecutionEveryUnit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.repeatExecutionEveryCount = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.repeatExecutionEvery = new System.Windows.Forms.RadioButton();
			this.repeatExecutionNot = new System.Windows.Forms.RadioButton();
			this.stopGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.stopExecutingOnError = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.stopExecutingAfterUnit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.stopExecutingAfterValue = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.stopExecutingAfter = new System.Windows.Forms.RadioButton();
			this.stopExecutingAtTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.stopExecutingAt = new System.Windows.Forms.RadioButton();
			this.stopExecutingManually = new System.Windows.Forms.RadioButton();
			this.resetButton = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.startExecutingAfterUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startExecutingAfterValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startExecutingAtTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
			this.ultraGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repeatExecutionEveryUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repeatExecutionEveryCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stopGroupBox)).BeginInit();
			this.stopGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.stopExecutingAfterUnit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stopExecutingAfterValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stopExecutingAtTime)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.startExecutingAfterUnit);
            this.ultraGroupBox1.Controls.Add(this.startExecutingAfterValue);
            this.ultraGroupBox1.Controls.Add(this.startExecutingAfter);
            this.ultraGroupBox1.Controls.Add(this.startExecutingAtTime);
            this.ultraGroupBox1.Controls.Add(this.startExecutingAt);
            this.ultraGroupBox1.Controls.Add(this.startExecutingNow);
            this.ultraGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(311, 103);
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Start Executing";
            // 
            // startExecutingAfterUnit
            // 
            this.startExecutingAfterUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.startExecutingAfterUnit.AutoComplete = true;
            this.startExecutingAfterUnit.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem1.DataValue = ((short)(0));
            valueListItem1.DisplayText = "Seconds";
            valueListItem2.DataValue = ((short)(1));
            valueListItem2.DisplayText = "Minutes";
            valueListItem3.DataValue = ((short)(2));
            valueListItem3.DisplayText = "Hours";
            valueListItem4.DataValue = ((short)(3));
            valueListItem4.DisplayText = "Days";
            this.startExecutingAfterUnit.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4});
            this.startExecutingAfterUnit.Location = new System.Drawing.Point(160, 69);
            this.startExecutingAfterUnit.Name = "startExecutingAfterUnit";
            this.startExecutingAfterUnit.Size = new System.Drawing.Size(137, 21);
            this.startExecutingAfterUnit.TabIndex = 5;
            // 
            // startExecutingAfterValue
            // 
            this.startExecutingAfterValue.Location = new System.Drawing.Point(101, 68);
            this.startExecutingAfterValue.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.startExecutingAfterValue.MaskInput = "nnnn";
            this.startExecutingAfterValue.Name = "startExecutingAfterValue";
            this.startExecutingAfterValue.Size = new System.Drawing.Size(53, 21);
            this.startExecutingAfterValue.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.startExecutingAfterValue.SpinWrap = true;
            this.startExecutingAfterValue.TabIndex = 4;
            // 
            // startExecutingAfter
            // 
            this.startExecutingAfter.AutoSize = true;
            this.startExecutingAfter.Location = new System.Drawing.Point(20, 73);
            this.startExecutingAfter.Name = "startExecutingAfter";
            this.startExecutingAfter.Size = new System.Drawing.Size(47, 17);
            this.startExecutingAfter.TabIndex = 3;
            this.startExecutingAfter.Text = "After";
            this.startExecutingAfter.CheckedChanged += new System.EventHandler(this.startExecutingAfter_CheckedChanged);
            // 
            // startExecutingAtTime
            //
            this.startExecutingAtTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.FontData.SizeInPoints = 7F;
            editorButton1.Appearance = appearance1;
            editorButton1.Key = "now";
            editorButton1.Text = "Now";
            this.startExecutingAtTime.ButtonsRight.Add(editorButton1);
            this.startExecutingAtTime.Location = new System.Drawing.Point(101, 42);
            this.startExecutingAtTime.MaskInput = "{date} {time}";
            this.startExecutingAtTime.Name = "startExecutingAtTime";
            this.startExecutingAtTime.Size = new System.Drawing.Size(196, 21);
            this.startExecutingAtTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.startExecutingAtTime.SpinWrap = true;
            this.startExecutingAtTime.TabIndex = 2;
            this.startExecutingAtTime.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
            this.startExecutingAtTime.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.startExecutingAtTime_EditorButtonClick);
            this.startExecutingAtTime.ValueChanged += new System.EventHandler(this.startExecutingAtTime_ValueChanged);
            // 
            // startExecutingAt
            // 
            this.startExecutingAt.AutoSize = true;
            this.startExecutingAt.Location = new System.Drawing.Point(20, 46);
            this.startExecutingAt.Name = "startExecutingAt";
            this.startExecutingAt.Size = new System.Drawing.Size(35, 17);
            this.startExecutingAt.TabIndex = 1;
            this.startExecutingAt.Text = "At";
            this.startExecutingAt.CheckedChanged += new System.EventHandler(this.startExecutingAt_CheckedChanged);
            // 
            // startExecutingNow
            // 
            this.startExecutingNow.AutoSize = true;
            this.startExecutingNow.Checked = true;
            this.startExecutingNow.Location = new System.Drawing.Point(20, 19);
            this.startExecutingNow.Name = "startExecutingNow";
            this.startExecutingNow.Size = new System.Drawing.Size(80, 17);
            this.startExecutingNow.TabIndex = 0;
            this.startExecutingNow.TabStop = true;
            this.startExecutingNow.Text = "Immediately";
            this.startExecutingNow.CheckedChanged += new System.EventHandler(this.startExecutingNow_CheckedChanged);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(248, 346);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(167, 346);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "Execute";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox2.Controls.Add(this.repeatExecutionEveryUnit);
            this.ultraGroupBox2.Controls.Add(this.repeatExecutionEveryCount);
            this.ultraGroupBox2.Controls.Add(this.repeatExecutionEvery);
            this.ultraGroupBox2.Controls.Add(this.repeatExecutionNot);
            this.ultraGroupBox2.Location = new System.Drawing.Point(12, 121);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(311, 79);
            this.ultraGroupBox2.SupportThemes = false;
            this.ultraGroupBox2.TabIndex = 1;
            this.ultraGroupBox2.Text = "Repeat Execution";
            // 
            // repeatExecutionEveryUnit
            // 
            this.repeatExecutionEveryUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.repeatExecutionEveryUnit.AutoComplete = true;
            this.repeatExecutionEveryUnit.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem5.DataValue = ((short)(0));
            valueListItem5.DisplayText = "Seconds";
            valueListItem6.DataValue = ((short)(1));
            valueListItem6.DisplayText = "Minutes";
            valueListItem7.DataValue = ((short)(2));
            valueListItem7.DisplayText = "Hours";
            valueListItem8.DataValue = ((short)(3));
            valueListItem8.DisplayText = "Days";
            this.repeatExecutionEveryUnit.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem5,
            valueListItem6,
            valueListItem7,
            valueListItem8});
            this.repeatExecutionEveryUnit.Location = new System.Drawing.Point(160, 44);
            this.repeatExecutionEveryUnit.Name = "repeatExecutionEveryUnit";
            this.repeatExecutionEveryUnit.Size = new System.Drawing.Size(137, 21);
            this.repeatExecutionEveryUnit.TabIndex = 3;
            // 
            // repeatExecutionEveryCount
            // 
            this.repeatExecutionEveryCount.Location = new System.Drawing.Point(101, 43);
            this.repeatExecutionEveryCount.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.repeatExecutionEveryCount.MaskInput = "nnnn";
            this.repeatExecutionEveryCount.Name = "repeatExecutionEveryCount";
            this.repeatExecutionEveryCount.Size = new System.Drawing.Size(53, 21);
            this.repeatExecutionEveryCount.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.repeatExecutionEveryCount.SpinWrap = true;
            this.repeatExecutionEveryCount.TabIndex = 2;
            // 
            // repeatExecutionEvery
            // 
            this.repeatExecutionEvery.AutoSize = true;
            this.repeatExecutionEvery.Location = new System.Drawing.Point(20, 46);
            this.repeatExecutionEvery.Name = "repeatExecutionEvery";
            this.repeatExecutionEvery.Size = new System.Drawing.Size(52, 17);
            this.repeatExecutionEvery.TabIndex = 1;
            this.repeatExecutionEvery.Text = "Every";
            this.repeatExecutionEvery.UseVisualStyleBackColor = true;
            this.repeatExecutionEvery.CheckedChanged += new System.EventHandler(this.repeatExecutionEvery_CheckedChanged);
            // 
            // repeatExecutionNot
            // 
            this.repeatExecutionNot.AutoSize = true;
            this.repeatExecutionNot.Checked = true;
            this.repeatExecutionNot.Location = new System.Drawing.Point(20, 19);
            this.repeatExecutionNot.Name = "repeatExecutionNot";
            this.repeatExecutionNot.Size = new System.Drawing.Size(90, 17);
            this.repeatExecutionNot.TabIndex = 0;
            this.repeatExecutionNot.TabStop = true;
            this.repeatExecutionNot.Text = "Do not repeat";
            this.repeatExecutionNot.UseVisualStyleBackColor = true;
            this.repeatExecutionNot.CheckedChanged += new System.EventHandler(this.repeatExecutionNot_CheckedChanged);
            // 
            // stopGroupBox
            // 
            this.stopGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stopGroupBox.Controls.Add(this.stopExecutingOnError);
            this.stopGroupBox.Controls.Add(this.stopExecutingAfterUnit);
            this.stopGroupBox.Controls.Add(this.stopExecutingAfterValue);
            this.stopGroupBox.Controls.Add(this.stopExecutingAfter);
            this.stopGroupBox.Controls.Add(this.stopExecutingAtTime);
            this.stopGroupBox.Controls.Add(this.stopExecutingAt);
            this.stopGroupBox.Controls.Add(this.stopExecutingManually);
            this.stopGroupBox.Location = new System.Drawing.Point(12, 206);
            this.stopGroupBox.Name = "stopGroupBox";
            this.stopGroupBox.Size = new System.Drawing.Size(311, 130);
            this.stopGroupBox.SupportThemes = false;
            this.stopGroupBox.TabIndex = 2;
            this.stopGroupBox.Text = "Stop Executing";
            // 
            // stopExecutingOnError
            // 
            this.stopExecutingOnError.Checked = true;
            this.stopExecutingOnError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.stopExecutingOnError.Location = new System.Drawing.Point(20, 104);
            this.stopExecutingOnError.Name = "stopExecutingOnError";
            this.stopExecutingOnError.Size = new System.Drawing.Size(166, 20);
            this.stopExecutingOnError.TabIndex = 6;
            this.stopExecutingOnError.Text = "Stop Executing on Error";
            // 
            // stopExecutingAfterUnit
            // 
            this.stopExecutingAfterUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stopExecutingAfterUnit.AutoComplete = true;
            this.stopExecutingAfterUnit.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            valueListItem9.DataValue = ((short)(0));
            valueListItem9.DisplayText = "Seconds";
            valueListItem10.DataValue = ((short)(1));
            valueListItem10.DisplayText = "Minutes";
            valueListItem11.DataValue = ((short)(2));
            valueListItem11.DisplayText = "Hours";
            valueListItem12.DataValue = ((short)(3));
            valueListItem12.DisplayText = "Days";
            valueListItem13.DataValue = ((short)(4));
            valueListItem13.DisplayText = "Executions";
            this.stopExecutingAfterUnit.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem9,
            valueListItem10,
            valueListItem11,
            valueListItem12,
            valueListItem13});
            this.stopExecutingAfterUnit.Location = new System.Drawing.Point(160, 69);
            this.stopExecutingAfterUnit.Name = "stopExecutingAfterUnit";
            this.stopExecutingAfterUnit.Size = new System.Drawing.Size(137, 21);
            this.stopExecutingAfterUnit.TabIndex = 5;
            // 
            // stopExecutingAfterValue
            // 
            this.stopExecutingAfterValue.Location = new System.Drawing.Point(101, 69);
            this.stopExecutingAfterValue.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.stopExecutingAfterValue.MaskInput = "nnnn";
            this.stopExecutingAfterValue.Name = "stopExecutingAfterValue";
            this.stopExecutingAfterValue.Size = new System.Drawing.Size(53, 21);
            this.stopExecutingAfterValue.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.stopExecutingAfterValue.SpinWrap = true;
            this.stopExecutingAfterValue.TabIndex = 4;
            // 
            // stopExecutingAfter
            // 
            this.stopExecutingAfter.AutoSize = true;
            this.stopExecutingAfter.Location = new System.Drawing.Point(20, 73);
            this.stopExecutingAfter.Name = "stopExecutingAfter";
            this.stopExecutingAfter.Size = new System.Drawing.Size(47, 17);
            this.stopExecutingAfter.TabIndex = 3;
            this.stopExecutingAfter.Text = "After";
            this.stopExecutingAfter.CheckedChanged += new System.EventHandler(this.stopExecutingAfter_CheckedChanged);
            // 
            // stopExecutingAtTime
            // 
            this.stopExecutingAtTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.FontData.SizeInPoints = 7F;
            editorButton2.Appearance = appearance2;
            editorButton2.Key = "now";
            editorButton2.Text = "Now";
            this.stopExecutingAtTime.ButtonsRight.Add(editorButton2);
            this.stopExecutingAtTime.Location = new System.Drawing.Point(101, 42);
            this.stopExecutingAtTime.MaskInput = "{date} {time}";
            this.stopExecutingAtTime.Name = "stopExecutingAtTime";
            this.stopExecutingAtTime.Size = new System.Drawing.Size(196, 21);
            this.stopExecutingAtTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.stopExecutingAtTime.SpinWrap = true;
            this.stopExecutingAtTime.TabIndex = 2;
            this.stopExecutingAtTime.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
            this.stopExecutingAtTime.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.stopExecutingAtTime_EditorButtonClick);
            // 
            // stopExecutingAt
            // 
            this.stopExecutingAt.AutoSize = true;
            this.stopExecutingAt.Location = new System.Drawing.Point(20, 46);
            this.stopExecutingAt.Name = "stopExecutingAt";
            this.stopExecutingAt.Size = new System.Drawing.Size(35, 17);
            this.stopExecutingAt.TabIndex = 1;
            this.stopExecutingAt.Text = "At";
            this.stopExecutingAt.UseVisualStyleBackColor = true;
            this.stopExecutingAt.CheckedChanged += new System.EventHandler(this.stopExecutingAt_CheckedChanged);
            // 
            // stopExecutingManually
            // 
            this.stopExecutingManually.AutoSize = true;
            this.stopExecutingManually.Checked = true;
            this.stopExecutingManually.Location = new System.Drawing.Point(20, 19);
            this.stopExecutingManually.Name = "stopExecutingManually";
            this.stopExecutingManually.Size = new System.Drawing.Size(67, 17);
            this.stopExecutingManually.TabIndex = 0;
            this.stopExecutingManually.TabStop = true;
            this.stopExecutingManually.Text = "Manually";
            this.stopExecutingManually.UseVisualStyleBackColor = true;
            this.stopExecutingManually.CheckedChanged += new System.EventHandler(this.stopExecutingManually_CheckedChanged);
            // 
            // resetButton
            // 
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.resetButton.Location = new System.Drawing.Point(12, 346);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 5;
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // ExecuteOptionsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(335, 381);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.stopGroupBox);
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.ultraGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExecuteOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scheduled Execute";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startExecutingAfterUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startExecutingAfterValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startExecutingAtTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repeatExecutionEveryUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatExecutionEveryCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopGroupBox)).EndInit();
            this.stopGroupBox.ResumeLayout(false);
            this.stopGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stopExecutingAfterUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopExecutingAfterValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopExecutingAtTime)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
