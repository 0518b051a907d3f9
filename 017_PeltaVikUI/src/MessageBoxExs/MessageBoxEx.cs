using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace PeltaVik.UI.MessageBoxExs
{
	/// <summary>
	/// A message box with buttons of the caller's choosing. Show returns the Value of the button
	/// that was clicked; Escape or closing the box returns the value of the cancel button.
	/// A box may offer a check box that saves the answer (AllowSaveResponse); a named box
	/// (made by MessageBoxExManager) that has a saved answer and UseSavedResponse returns it
	/// without showing.
	/// </summary>
	public class MessageBoxEx
	{
		private readonly List<MessageBoxExButton> buttons = new List<MessageBoxExButton>();
		private string name = String.Empty;
		private string caption = String.Empty;
		private string text = String.Empty;
		private MessageBoxExIcon icon = MessageBoxExIcon.None;
		private Icon systemIcon;
		private Font font;
		private bool allowSaveResponse;
		private string saveResponseText = "Don't ask me again";
		private bool useSavedResponse = true;
		private bool savedResponseValue;
		private bool playAlertSound = true;

		public MessageBoxEx()
		{
		}

		internal MessageBoxEx(string name)
		{
			this.name = name ?? String.Empty;
		}

		#region Properties
		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value ?? String.Empty; }
		}

		public string Text
		{
			get { return this.text; }
			set { this.text = value ?? String.Empty; }
		}

		public MessageBoxExIcon Icon
		{
			get { return this.icon; }
			set
			{
				this.icon = value;
				this.systemIcon = IconOf(value);
			}
		}

		public Font Font
		{
			get { return this.font; }
			set { this.font = value; }
		}

		/// <summary>
		/// Shows a check box (SaveResponseText) under the text; its state is SavedResponseValue
		/// after Show.
		/// </summary>
		public bool AllowSaveResponse
		{
			get { return this.allowSaveResponse; }
			set { this.allowSaveResponse = value; }
		}

		public string SaveResponseText
		{
			get { return this.saveResponseText; }
			set { this.saveResponseText = value ?? String.Empty; }
		}

		/// <summary>
		/// When true, a named box whose answer was saved earlier returns that answer from Show
		/// without showing.
		/// </summary>
		public bool UseSavedResponse
		{
			get { return this.useSavedResponse; }
			set { this.useSavedResponse = value; }
		}

		/// <summary>
		/// True when the save-response check box was ticked as the box closed.
		/// </summary>
		public bool SavedResponseValue
		{
			get { return this.savedResponseValue; }
		}

		/// <summary>
		/// Plays the system sound that goes with the icon when the box shows.
		/// </summary>
		public bool PlayAlertSound
		{
			get { return this.playAlertSound; }
			set { this.playAlertSound = value; }
		}

		internal string Name
		{
			get { return this.name; }
		}
		#endregion Properties

		#region Buttons
		public void AddButton(MessageBoxExButton button)
		{
			if (button == null)
				throw new ArgumentNullException("button");
			this.buttons.Add(button);
		}

		public void AddButton(MessageBoxExButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxExButtons.OK:
					AddButton("&OK", "OK", true);
					break;
				case MessageBoxExButtons.YesYesAllNoNoAll:
					AddButton("&Yes", "Yes", false);
					AddButton("Yes to &All", "Yes to All", false);
					AddButton("&No", "No", false);
					AddButton("No to A&ll", "No to All", false);
					break;
			}
		}

		/// <summary>
		/// Adds the buttons of a standard message box; each button's value is the name of its
		/// DialogResult ("OK", "Cancel", "Yes", ...).
		/// </summary>
		public void AddButtons(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OK:
					AddButton("&OK", "OK", true);
					break;
				case MessageBoxButtons.OKCancel:
					AddButton("&OK", "OK", false);
					AddButton("&Cancel", "Cancel", true);
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					AddButton("&Abort", "Abort", false);
					AddButton("&Retry", "Retry", false);
					AddButton("&Ignore", "Ignore", false);
					break;
				case MessageBoxButtons.YesNoCancel:
					AddButton("&Yes", "Yes", false);
					AddButton("&No", "No", false);
					AddButton("&Cancel", "Cancel", true);
					break;
				case MessageBoxButtons.YesNo:
					AddButton("&Yes", "Yes", false);
					AddButton("&No", "No", false);
					break;
				case MessageBoxButtons.RetryCancel:
					AddButton("&Retry", "Retry", false);
					AddButton("&Cancel", "Cancel", true);
					break;
			}
		}

		private void AddButton(string text, string value, bool isCancelButton)
		{
			AddButton(new MessageBoxExButton { Text = text, Value = value, IsCancelButton = isCancelButton });
		}
		#endregion Buttons

		#region Show
		public string Show()
		{
			return Show(null);
		}

		/// <summary>
		/// Shows the box modally over owner and returns the value of the button chosen.
		/// </summary>
		public string Show(IWin32Window owner)
		{
			string saved;
			if (this.useSavedResponse && MessageBoxExManager.TryGetSavedResponse(this.name, out saved))
				return saved;

			if (this.buttons.Count == 0)
				AddButton(MessageBoxExButtons.OK);

			MessageBoxExButton cancel = this.buttons.FindLast(b => b.IsCancelButton);
			string result = (cancel != null) ? cancel.Value : String.Empty;

			using (Form form = new Form())
			{
				form.Text = this.caption;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				// Without a cancel button the box can only be left through one of its buttons.
				form.ControlBox = (cancel != null);
				form.StartPosition = (owner != null) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				form.Padding = new Padding(8);
				if (this.font != null)
					form.Font = this.font;

				TableLayoutPanel table = new TableLayoutPanel();
				table.AutoSize = true;
				table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				table.ColumnCount = 2;
				table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
				table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

				if (this.systemIcon != null)
				{
					PictureBox picture = new PictureBox();
					picture.Size = this.systemIcon.Size;
					picture.Image = this.systemIcon.ToBitmap();
					picture.Margin = new Padding(3, 3, 12, 3);
					table.Controls.Add(picture, 0, 0);
				}
				Label label = new Label();
				label.AutoSize = true;
				label.MaximumSize = new Size(420, 0);
				label.Text = this.text;
				label.Margin = new Padding(3, 6, 3, 12);
				table.Controls.Add(label, 1, 0);

				CheckBox saveResponse = null;
				if (this.allowSaveResponse)
				{
					saveResponse = new CheckBox();
					saveResponse.AutoSize = true;
					saveResponse.Text = this.saveResponseText;
					table.Controls.Add(saveResponse, 1, 1);
				}

				FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
				buttonPanel.AutoSize = true;
				buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				buttonPanel.Anchor = AnchorStyles.Right;
				buttonPanel.WrapContents = false;
				foreach (MessageBoxExButton boxButton in this.buttons)
				{
					Button button = new Button();
					button.Text = boxButton.Text;
					button.AutoSize = true;
					button.MinimumSize = new Size(75, 23);
					string value = boxButton.Value;
					button.Click += delegate
					{
						result = value;
						form.Close();
					};
					buttonPanel.Controls.Add(button);
					if (boxButton == cancel)
						form.CancelButton = button;
					if (form.AcceptButton == null)
						form.AcceptButton = button;
				}
				table.Controls.Add(buttonPanel, 0, 2);
				table.SetColumnSpan(buttonPanel, 2);

				form.Controls.Add(table);

				if (this.playAlertSound)
					SoundOf(this.icon)?.Play();

				if (owner != null)
					form.ShowDialog(owner);
				else
					form.ShowDialog();

				this.savedResponseValue = (saveResponse != null && saveResponse.Checked);
			}

			if (this.savedResponseValue)
				MessageBoxExManager.SaveResponse(this.name, result);
			return result;
		}

		/// <summary>
		/// Shows a box like MessageBox.Show does and returns the DialogResult of the button chosen.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			MessageBoxEx box = new MessageBoxEx();
			box.Text = text;
			box.Caption = caption;
			box.systemIcon = IconOf(icon);
			box.AddButtons(buttons);
			string result = box.Show(owner);
			return (result.Length == 0) ? DialogResult.None : (DialogResult) Enum.Parse(typeof(DialogResult), result);
		}
		#endregion Show

		private static Icon IconOf(MessageBoxExIcon icon)
		{
			switch (icon)
			{
				case MessageBoxExIcon.Question:
					return SystemIcons.Question;
				case MessageBoxExIcon.Warning:
					return SystemIcons.Warning;
				default:
					return null;
			}
		}

		private static Icon IconOf(MessageBoxIcon icon)
		{
			// MessageBoxIcon's names share values: Hand = Stop = Error, Exclamation = Warning,
			// Asterisk = Information.
			switch (icon)
			{
				case MessageBoxIcon.Hand:
					return SystemIcons.Error;
				case MessageBoxIcon.Question:
					return SystemIcons.Question;
				case MessageBoxIcon.Exclamation:
					return SystemIcons.Warning;
				case MessageBoxIcon.Asterisk:
					return SystemIcons.Information;
				default:
					return null;
			}
		}

		private static SystemSound SoundOf(MessageBoxExIcon icon)
		{
			switch (icon)
			{
				case MessageBoxExIcon.Question:
					return SystemSounds.Question;
				case MessageBoxExIcon.Warning:
					return SystemSounds.Exclamation;
				default:
					return SystemSounds.Beep;
			}
		}
	}
}
