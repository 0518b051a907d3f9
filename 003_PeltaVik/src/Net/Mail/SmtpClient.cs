using System;
using System.Net;
using System.Net.Mail;

namespace PeltaVik.Net.Mail
{
	/// <summary>
	/// Sends e-mail through the SMTP server that the SMTP settings name.
	/// </summary>
	public static class SmtpClient
	{
		/// <summary>
		/// Sends the message with the server, port, timeout, encryption and login of the settings;
		/// a message without a sender gets the settings' From address. Without a completed
		/// handler the call returns once the message is sent; with one it returns at once and
		/// the handler is called when the send ends.
		/// </summary>
		public static void SendMail(MailMessage message, SmtpSettings settings, SendCompletedEventHandler completed)
		{
			if (null == message)
				throw new ArgumentNullException("message");
			if (null == settings)
				throw new ArgumentNullException("settings");

			if (null == message.From && !string.IsNullOrEmpty(settings.FromAddress))
			{
				message.From = new MailAddress(settings.FromAddress);
			}

			var client = new System.Net.Mail.SmtpClient(settings.ServerName, settings.ServerPort);
			client.Timeout = settings.ServerTimeout * 1000;
			client.EnableSsl = SmtpEncryptionType.None != settings.EncryptionType;

			switch (settings.AuthenticationType)
			{
				case SmtpAuthenticationType.Default:
					client.UseDefaultCredentials = true;
					break;

				case SmtpAuthenticationType.Custom:
					client.UseDefaultCredentials = false;
					client.Credentials = new NetworkCredential(settings.LoginName, settings.Password);
					break;

				default:
					client.UseDefaultCredentials = false;
					client.Credentials = null;
					break;
			}

			if (null == completed)
			{
				using (client)
				{
					client.Send(message);
				}
			}
			else
			{
				client.SendCompleted += completed;
				client.SendCompleted += (sender, e) => client.Dispose();
				client.SendAsync(message, null);
			}
		}
	}
}
