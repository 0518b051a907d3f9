namespace PeltaVik.Scheduling.UI
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The schedules (triggers) of a scheduled task: a list of them, with New and Delete, and a
	/// ScheduleControl that edits the one selected. A task always keeps at least one schedule.
	/// </summary>
	public class ScheduledTaskControl : UserControl
	{
		/// <summary>
		/// Never empty once SetTriggers has run, because a task keeps at least one schedule.
		/// </summary>
		private readonly List<Trigger> triggers = new List<Trigger>();

		/// <summary>
		/// True while the list is filled, so that the selection change loads nothing.
		/// </summary>
		private bool loading;

		public ScheduledTaskControl()
		{
			this.InitializeComponent();

			// A new task starts with one schedule, the schedule control's default.
			this.SetTriggers( new Trigger[ 0 ], this.scheduleControl.GetIdleWaitMinutes() );
		}

		public short GetIdleWaitMinutes()
		{
			// The idle wait belongs to the task as a whole, so it is read from the schedule
			// control and not kept for each trigger.
			return this.scheduleControl.GetIdleWaitMinutes();
		}

		public List<Trigger> GetTriggers()
		{
			// The result is a copy, so callers can't add or remove schedules behind the list.
			return new List<Trigger>( this.triggers );
		}

		/// <summary>
		/// Shows the triggers (a task's), or one default schedule when there are none.
		/// </summary>
		public void SetTriggers( IEnumerable<Trigger> taskTriggers, short idleWaitMinutes )
		{
			this.triggers.Clear();
			this.triggers.AddRange( taskTriggers );

			// SetTrigger(null) resets the schedule control to its default schedule, which
			// GetTrigger then reads when there are no triggers.
			this.scheduleControl.SetTrigger( null, idleWaitMinutes );
			if ( this.triggers.Count == 0 )
			{
				this.triggers.Add( this.scheduleControl.GetTrigger() );
			}

			this.FillList( 0, idleWaitMinutes );
		}

		private void FillList( int selectedIndex, short idleWaitMinutes )
		{
			this.loading = true;
			try
			{
				this.schedulesCombo.Items.Clear();
				for ( int i = 0; i < this.triggers.Count; ++i )
				{
					this.schedulesCombo.Items.Add( string.Format( "Schedule {0}", i + 1 ) );
				}
				// selectedIndex must be within triggers, which is never empty here.
				this.schedulesCombo.SelectedIndex = selectedIndex;
				this.scheduleControl.SetTrigger( this.triggers[ selectedIndex ], idleWaitMinutes );
				// Delete is disabled at one schedule, so the last one can't be removed.
				this.deleteButton.Enabled = this.triggers.Count > 1;
			}
			finally
			{
				this.loading = false;
			}
		}

		private void schedulesCombo_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( !this.loading && this.schedulesCombo.SelectedIndex >= 0 )
			{
				this.scheduleControl.SetTrigger( this.triggers[ this.schedulesCombo.SelectedIndex ], this.GetIdleWaitMinutes() );
			}
		}

		private void scheduleControl_TriggerChanged( object sender, EventArgs e )
		{
			// Edits are written back into the selected slot; a null trigger from the schedule
			// control leaves that slot as it was.
			int index = this.schedulesCombo.SelectedIndex;
			Trigger trigger = this.scheduleControl.GetTrigger();
			if ( index >= 0 && trigger != null )
			{
				this.triggers[ index ] = trigger;
			}
		}

		private void newButton_Click( object sender, EventArgs e )
		{
			short idleWaitMinutes = this.GetIdleWaitMinutes();
			// The new schedule is the control's default, with the idle wait currently shown.
			this.scheduleControl.SetTrigger( null, idleWaitMinutes );
			this.triggers.Add( this.scheduleControl.GetTrigger() );
			this.FillList( this.triggers.Count - 1, idleWaitMinutes );
		}

		private void deleteButton_Click( object sender, EventArgs e )
		{
			int index = this.schedulesCombo.SelectedIndex;
			if ( index >= 0 && this.triggers.Count > 1 )
			{
				this.triggers.RemoveAt( index );
				// Deleting the last of 3 (index 2) selects index 1, the new last; deleting index 0
				// selects the next one, now at index 0.
				this.FillList( Math.Min( index, this.triggers.Count - 1 ), this.GetIdleWaitMinutes() );
			}
		}

		private void InitializeComponent()
		{
			this.schedulesCombo = new ComboBox();
			this.newButton = new Button();
			this.deleteButton = new Button();
			this.scheduleControl = new ScheduleControl();
			this.SuspendLayout();
			//
			// schedulesCombo
			//
			this.schedulesCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.schedulesCombo.Location = new Point( 3, 3 );
			this.schedulesCombo.Name = "schedulesCombo";
			this.schedulesCombo.Size = new Size( 250, 21 );
			this.schedulesCombo.TabIndex = 0;
			this.schedulesCombo.SelectedIndexChanged += new EventHandler( this.schedulesCombo_SelectedIndexChanged );
			//
			// newButton
			//
			this.newButton.Location = new Point( 259, 2 );
			this.newButton.Name = "newButton";
			this.newButton.Size = new Size( 75, 23 );
			this.newButton.TabIndex = 1;
			this.newButton.Text = "New";
			this.newButton.Click += new EventHandler( this.newButton_Click );
			//
			// deleteButton
			//
			this.deleteButton.Location = new Point( 340, 2 );
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new Size( 75, 23 );
			this.deleteButton.TabIndex = 2;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new EventHandler( this.deleteButton_Click );
			//
			// scheduleControl
			//
			this.scheduleControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.scheduleControl.Location = new Point( 0, 31 );
			this.scheduleControl.Name = "scheduleControl";
			this.scheduleControl.Size = new Size( 504, 280 );
			this.scheduleControl.TabIndex = 3;
			this.scheduleControl.TriggerChanged += new EventHandler<EventArgs>( this.scheduleControl_TriggerChanged );
			//
			// ScheduledTaskControl
			//
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add( this.scheduleControl );
			this.Controls.Add( this.deleteButton );
			this.Controls.Add( this.newButton );
			this.Controls.Add( this.schedulesCombo );
			this.Name = "ScheduledTaskControl";
			this.Size = new Size( 504, 311 );
			this.ResumeLayout( false );
		}

		private ComboBox schedulesCombo;
		private Button newButton;
		private Button deleteButton;
		private ScheduleControl scheduleControl;
	}
}
