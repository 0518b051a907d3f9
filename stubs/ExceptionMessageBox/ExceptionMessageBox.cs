// Stand-in for Microsoft.ExceptionMessageBox.dll (namespace Microsoft.SqlServer.MessageBox): the
// dialog that shows an exception's message and the messages of its inner exceptions.
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.SqlServer.MessageBox
{
	/// <summary>
	/// The symbol shown beside the messages; None shows none.
	/// </summary>
	public enum ExceptionMessageBoxSymbol
	{
		None,
		Error
	}

	/// <summary>
	/// Shows an exception in a modal dialog: its message, then the message of each inner exception
	/// on its own line, indented one step further per level, with an OK button.
	/// </summary>
	public class ExceptionMessageBox
	{
		private Exception exception;

		public ExceptionMessageBox(Exception exception)
		{
			this.exception = exception;
		}

		/// <summary>Title of the dialog.</summary>
		public string Caption { get; set; } = string.Empty;

		public ExceptionMessageBoxSymbol Symbol { get; set; } = ExceptionMessageBoxSymbol.None;

		/// <summary>
		/// Shows the dialog over owner (which may be null) and returns the button that closed it: OK,
		/// or Cancel when the window was closed without it.
		/// </summary>
		public DialogResult Show(IWin32Window owner)
		{
			using (Form form = new Form())
			{
				form.Text = this.Caption ?? string.Empty;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = (owner != null) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
				form.ClientSize = new Size(460, 200);

				int left = 12;
				if (this.Symbol == ExceptionMessageBoxSymbol.Error)
				{
					PictureBox symbol = new PictureBox();
					symbol.Image = SystemIcons.Error.ToBitmap();
					symbol.SizeMode = PictureBoxSizeMode.AutoSize;
					symbol.Location = new Point(12, 12);
					form.Controls.Add(symbol);
					left = 12 + 32 + 12;
				}

				TextBox messages = new TextBox();
				messages.Multiline = true;
				messages.ReadOnly = true;
				messages.ScrollBars = ScrollBars.Vertical;
				messages.BorderStyle = BorderStyle.None;
				messages.BackColor = form.BackColor;
				messages.TabStop = false;
				messages.Location = new Point(left, 12);
				messages.Size = new Size(form.ClientSize.Width - left - 12, 140);
				messages.Text = this.GetMessages();
				form.Controls.Add(messages);

				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Size = new Size(80, 26);
				ok.Location = new Point(form.ClientSize.Width - ok.Width - 12, form.ClientSize.Height - ok.Height - 12);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				form.CancelButton = ok;
				form.ActiveControl = ok;

				return (owner != null) ? form.ShowDialog(owner) : form.ShowDialog();
			}
		}

		private string GetMessages()
		{
			StringBuilder text = new StringBuilder();
			int level = 0;
			for (Exception e = this.exception; e != null; e = e.InnerException, level++)
			{
				if (level > 0)
				{
					text.Append(Environment.NewLine);
				}
				text.Append(' ', level * 4).Append(e.Message);
			}
			return text.ToString();
		}
	}
}
