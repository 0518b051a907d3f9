using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.UI.MessageBoxExs
{
	/// <summary>
	/// Keeps message boxes by name while they are built and shown, and the answers saved for
	/// those names.
	/// </summary>
	public static class MessageBoxExManager
	{
		private static readonly Dictionary<string, MessageBoxEx> messageBoxes = new Dictionary<string, MessageBoxEx>();
		private static readonly Dictionary<string, string> savedResponses = new Dictionary<string, string>();

		/// <summary>
		/// Creates a message box under name, replacing any box of that name.
		/// </summary>
		public static MessageBoxEx CreateMessageBox(string name)
		{
			MessageBoxEx messageBox = new MessageBoxEx(name);
			lock (messageBoxes)
			{
				messageBoxes[name] = messageBox;
			}
			return messageBox;
		}

		/// <summary>
		/// Forgets the box of that name; an answer saved for the name is kept.
		/// </summary>
		public static void DeleteMessageBox(string name)
		{
			lock (messageBoxes)
			{
				messageBoxes.Remove(name);
			}
		}

		/// <summary>
		/// Asks a question with Yes and No, plus Yes to All, No to All and Cancel as asked, and
		/// returns the value of the button chosen ("Yes", "Yes to All", "No", "No to All", "Cancel").
		/// </summary>
		public static string ShowYesNoQuestionDialog(IWin32Window owner, string message, string caption, bool showYesToAll, bool showNoToAll)
		{
			return ShowYesNoQuestionDialog(owner, message, caption, showYesToAll, showNoToAll, false);
		}

		public static string ShowYesNoQuestionDialog(IWin32Window owner, string message, string caption, bool showYesToAll, bool showNoToAll, bool showCancel)
		{
			const string name = "YesNoQuestionDialog";
			try
			{
				MessageBoxEx messageBox = CreateMessageBox(name);
				messageBox.Caption = caption;
				messageBox.Text = message;
				messageBox.AddButton(new MessageBoxExButton { Text = "&Yes", Value = "Yes" });
				if (showYesToAll)
					messageBox.AddButton(new MessageBoxExButton { Text = "Yes to &All", Value = "Yes to All" });
				messageBox.AddButton(new MessageBoxExButton { Text = "&No", Value = "No" });
				if (showNoToAll)
					messageBox.AddButton(new MessageBoxExButton { Text = "No to A&ll", Value = "No to All" });
				if (showCancel)
					messageBox.AddButton(new MessageBoxExButton { Text = "&Cancel", Value = "Cancel", IsCancelButton = true });
				messageBox.Icon = MessageBoxExIcon.Question;
				messageBox.Font = new Font("Tahoma", 8);
				return messageBox.Show(owner);
			}
			finally
			{
				DeleteMessageBox(name);
			}
		}

		internal static void SaveResponse(string name, string response)
		{
			if (!String.IsNullOrEmpty(name))
			{
				lock (savedResponses)
				{
					savedResponses[name] = response;
				}
			}
		}

		internal static bool TryGetSavedResponse(string name, out string response)
		{
			response = null;
			if (String.IsNullOrEmpty(name))
				return false;
			lock (savedResponses)
			{
				return savedResponses.TryGetValue(name, out response);
			}
		}
	}
}
