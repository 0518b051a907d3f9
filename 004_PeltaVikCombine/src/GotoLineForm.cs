using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks for the line (counted from 1) to go to in a script of TotalLines lines, starting from
	/// CurrentLine; on OK, CurrentLine is the line entered.
	/// </summary>
	public class GotoLineForm : Form
	{
		private Label lineLabel;
		private NumericUpDown lineUpDown;
		private Button okButton;
		private Button cancelButton;
		private int totalLines = 1;

		public GotoLineForm()
		{
			lineLabel = new Label();
			lineUpDown = new NumericUpDown();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			lineLabel.Location = new Point(12, 12);
			lineLabel.Size = new Size(260, 18);

			lineUpDown.Location = new Point(12, 34);
			lineUpDown.Size = new Size(260, 20);
			lineUpDown.Minimum = 1;
			lineUpDown.Maximum = 1;

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(116, 66);
			okButton.Size = new Size(75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(197, 66);
			cancelButton.Size = new Size(75, 23);

			ClientSize = new Size(284, 101);
			Controls.Add(lineLabel);
			Controls.Add(lineUpDown);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Go To Line";
			UpdateLabel();
			ResumeLayout(false);
		}

		/// <summary>The number of lines of the script; the highest line that can be entered.</summary>
		public int TotalLines
		{
			get { return totalLines; }
			set
			{
				totalLines = Math.Max(1, value);
				lineUpDown.Maximum = totalLines;
				UpdateLabel();
			}
		}

		/// <summary>The line shown when the form opens, and the line entered once it closes.</summary>
		public int CurrentLine
		{
			get { return (int)lineUpDown.Value; }
			set { lineUpDown.Value = Math.Max(lineUpDown.Minimum, Math.Min(lineUpDown.Maximum, value)); }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			lineUpDown.Select(0, lineUpDown.Text.Length);
			lineUpDown.Focus();
		}

		private void UpdateLabel()
		{
			lineLabel.Text = string.Format("&Line number (1 - {0}):", totalLines);
		}
	}
}
