using System;
using System.Text;
using System.Windows.Forms;
using log4net;

namespace PeltaVik.Diagnostics
{
	/// <summary>
	/// The standard handling of errors and messages: writes them to the log4net logger of the
	/// caller and, for the Std methods, shows them to the user.
	/// </summary>
	public static class Lawg
	{
		/// <summary>
		/// The caption of the message boxes shown to the user.
		/// </summary>
		private const string Caption = "Combine";

		/// <summary>
		/// Gets the messages of an exception and of its inner exceptions, one a line; an empty
		/// string for no exception.
		/// </summary>
		public static string GetExceptionMessages(Exception ex)
		{
			StringBuilder messages = new StringBuilder();
			for (Exception current = ex; null != current; current = current.InnerException)
			{
				if (messages.Length > 0)
				{
					messages.Append(Environment.NewLine);
				}
				messages.Append(current.Message);
			}
			return messages.ToString();
		}

		/// <summary>
		/// Logs an exception as an error.
		/// </summary>
		public static void Error(ILog log, Exception ex)
		{
			log.Error(GetExceptionMessages(ex), ex);
		}

		/// <summary>
		/// Logs an information message, formatted with the given arguments when there are any.
		/// </summary>
		public static void Info(ILog log, string format, params object[] args)
		{
			if (log.IsInfoEnabled)
			{
				log.Info(Format(format, args));
			}
		}

		/// <summary>
		/// Logs a debug message, formatted with the given arguments when there are any.
		/// </summary>
		public static void Debug(ILog log, string format, params object[] args)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(Format(format, args));
			}
		}

		/// <summary>
		/// Logs the exception with the message and shows both to the user over the owner.
		/// </summary>
		public static void StdExceptionProcessing(string message, IWin32Window owner, ILog log, Exception ex)
		{
			StdExceptionProcessing(message, Caption, owner, log, ex);
		}

		/// <summary>
		/// Logs the exception with the message and shows both to the user over the given form,
		/// or over the owner where there is no form.
		/// </summary>
		public static void StdExceptionProcessing(string message, IWin32Window owner, Form form, ILog log, Exception ex)
		{
			StdExceptionProcessing(message, Caption, (IWin32Window) form ?? owner, log, ex);
		}

		/// <summary>
		/// Logs the exception with the message and shows both to the user over the owner, in a
		/// box with the given caption.
		/// </summary>
		public static void StdExceptionProcessing(string message, string caption, IWin32Window owner, ILog log, Exception ex)
		{
			log.Error(message, ex);

			string text = message;
			string exceptionMessages = GetExceptionMessages(ex);
			if (exceptionMessages.Length > 0)
			{
				text += Environment.NewLine + Environment.NewLine + exceptionMessages;
			}
			Show(owner, text, caption, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shows a message to the user over the given form, or over the owner where there is no
		/// form.
		/// </summary>
		public static void StdCombineMessage(string message, IWin32Window owner, Form form)
		{
			Show((IWin32Window) form ?? owner, message, Caption, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shows the box on the thread of the owner when the owner is a control of another
		/// thread.
		/// </summary>
		private static void Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon)
		{
			Control control = owner as Control;
			if (null != control && !control.IsDisposed && control.InvokeRequired)
			{
				control.Invoke(new MethodInvoker(delegate { MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, icon); }));
				return;
			}
			if (null != control && control.IsDisposed)
			{
				owner = null;
			}
			MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, icon);
		}

		private static string Format(string format, object[] args)
		{
			if (null == args || 0 == args.Length)
			{
				return format;
			}
			return string.Format(format, args);
		}
	}
}
