using System;
using System.Windows.Forms;

using PeltaVik.Harvest.Engine;

namespace PeltaVik.Combine
{
	/// <summary>
	/// The Execution Status tool window: the messages of the package run in progress, one row
	/// each with its time and kind.
	/// </summary>
	public class ExecutionStatusControl : UserControl
	{
		private delegate void AddMessageDelegate(DateTime time, ProgressMessageType type, string message);

		private readonly ListView listView;
		private PackageExecutioner executioner;

		public ExecutionStatusControl()
		{
			this.listView = new ListView();
			this.listView.Dock = DockStyle.Fill;
			this.listView.View = View.Details;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.listView.Columns.Add("Time", 130);
			this.listView.Columns.Add("Type", 80);
			this.listView.Columns.Add("Message", 600);
			this.listView.Name = "listView";
			this.Controls.Add(this.listView);
		}

		/// <summary>
		/// Clears the list and shows the messages of <paramref name="executioner"/>'s run from now on.
		/// </summary>
		public void PopulateListView(PackageExecutioner executioner)
		{
			if (null != this.executioner)
				this.executioner.Progress -= this.executioner_Progress;

			this.listView.Items.Clear();
			this.executioner = executioner;

			if (null != executioner)
			{
				executioner.Progress += this.executioner_Progress;
				AddMessage(DateTime.Now, ProgressMessageType.Engine,
					string.Format("Executing {0}", executioner.PackBase.DisplayName));
			}
		}

		private void executioner_Progress(ExecutionerBase sender, ProgressEventArgs e)
		{
			AddMessage(DateTime.Now, e.MessageType, e.Message);
		}

		private void AddMessage(DateTime time, ProgressMessageType type, string message)
		{
			if (IsDisposed)
				return;

			// Progress comes from the run's threads; rows are added on the window's thread.
			if (InvokeRequired)
			{
				try
				{
					BeginInvoke(new AddMessageDelegate(AddMessage), new object[] { time, type, message });
				}
				catch (InvalidOperationException)
				{
				}
				return;
			}

			ListViewItem item = new ListViewItem(time.ToString("G"));
			item.SubItems.Add(type.ToString());
			item.SubItems.Add(message ?? string.Empty);
			this.listView.Items.Add(item);
			item.EnsureVisible();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && null != this.executioner)
			{
				this.executioner.Progress -= this.executioner_Progress;
				this.executioner = null;
			}
			base.Dispose(disposing);
		}
	}
}
