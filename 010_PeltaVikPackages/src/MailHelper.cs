/*
 * Decides whether a finished package run should trigger an email, then builds and sends it.
 * ShouldSendPackageNotification weighs the global notification setting against the run's error
 * state. SendPackageNotification then assembles the message: a plain-text body with an HTML
 * alternate view, recipients from both the global settings and the package, and optional UTF-8
 * text attachments of the aggregated and output messages. It hands the result to the SMTP helper,
 * and any exception raised while building or sending is logged rather than rethrown.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;

using log4net;

using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.Net.Mail;

namespace PeltaVik.Packages
{
    /// <summary>
    /// Provides capabilities related to emailing notifications summarizing package execution results.
    /// </summary>
    public class MailHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Checks are ordered: Never always yields false, and OnError yields false when the run had
        /// no errors. Otherwise the result depends on deployment. For example, with OnError, a run
        /// with errors, no scripts deployed and SendOnCancel off, the result is false.
        /// </summary>
        public static bool ShouldSendPackageNotification(Package package, DataGroupEx dataGroup, bool scriptsDeployed)
        {
            if (PackageNotificationEnabled.Never == PackageSettings.Instance.EmailNotificationEnabled)
            {
                return false;
            }
            else if (PackageNotificationEnabled.OnError == PackageSettings.Instance.EmailNotificationEnabled && !dataGroup.HasErrors)
            {
                return false;
            }

            // A run that deployed no scripts still notifies only when the send-on-cancel setting
            // is on.
            return (scriptsDeployed || PackageSettings.Instance.EmailNotificationSendOnCancel);
        }

        public static void SendPackageNotification(Package package, DataGroupEx dataGroup)
        {
            try
            {
                MailMessage message = new MailMessage();
                // Each subject comes from an appSettings key and falls back to built-in text when
                // that key is absent.
                message.Subject = dataGroup.HasErrors
                    ? (System.Configuration.ConfigurationManager.AppSettings.Get("Package.Notification.Subject.Error") ?? "Package execution completed with errors.")
                    : (System.Configuration.ConfigurationManager.AppSettings.Get("Package.Notification.Subject.Normal") ?? "Package execution completed.");
                message.BodyEncoding = Encoding.UTF8;
                message.Body = string.Format("Package Name: {0}{1}", package.Name, Environment.NewLine)
                    + string.Format("File: {0}{1}", package.PackageFileName, Environment.NewLine)
                    + string.Format("Errors Occurred: {0}", dataGroup.HasErrors ? "Yes" : "No");

                // Disposing the message also disposes its alternate views and attachments, which
                // releases the memory streams created below.
                using (message)
                {
                    // Global recipients are added first, then the package's own addresses.
                    foreach (MailAddressEx address in PackageSettings.Instance.EmailNotificationAddresses)
                    {
                        message.To.Add(address.ToMailAddress());
                    }

                    foreach (MailAddressEx address in package.EmailNotificationAddresses)
                    {
                        message.To.Add(address.ToMailAddress());
                    }

                    string html = string.Format("<table><tr><td>Package Name:</td><td>{0}</td></tr>", package.Name)
                        + string.Format("<tr><td>File:</td><td>{0}</td></tr>", package.PackageFileName)
                        + string.Format("<tr><td>Errors Occurred:</td><td>{0}</td></tr></table>", dataGroup.HasErrors ? "Yes" : "No");
                    // Clients that render HTML show this table, and others fall back to the
                    // plain-text Body set above.
                    message.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(html, Encoding.UTF8, "text/html"));

                    if (PackageSettings.Instance.EmailNotificationAttachMessages)
                    {
                        // Each message is written as its string form plus a newline. A null or
                        // empty list writes a placeholder line, so the attachment is never empty.
                        MemoryStream stream = new MemoryStream();
                        if (dataGroup.AllAggregatedMessages != null && dataGroup.AllAggregatedMessages.Count > 0)
                        {
                            foreach (DataMessageEx message2 in dataGroup.AllAggregatedMessages)
                            {
                                byte[] buffer = Encoding.UTF8.GetBytes(message2 + Environment.NewLine);
                                stream.Write(buffer, 0, buffer.Length);
                            }
                        }
                        else
                        {
                            byte[] buffer = Encoding.UTF8.GetBytes("No 'All Aggregated Messages' items found" + Environment.NewLine);
                            stream.Write(buffer, 0, buffer.Length);
                        }

                        // The stream is rewound because the attachment reads from the current
                        // position. Without this the attachment would be sent with no content.
                        stream.Seek(0, SeekOrigin.Begin);
                        message.Attachments.Add(new Attachment(stream, new ContentType { CharSet = Encoding.UTF8.WebName, MediaType = MediaTypeNames.Text.Plain, Name = "AllAggregatedMessages.txt" }));
                    }

                    if (PackageSettings.Instance.EmailNotificationAttachOutput)
                    {
                        MemoryStream stream = new MemoryStream();
                        if (dataGroup.OutputMessages != null && dataGroup.OutputMessages.Count > 0)
                        {
                            foreach (DataMessageEx message2 in dataGroup.OutputMessages)
                            {
                                byte[] buffer = Encoding.UTF8.GetBytes(message2 + Environment.NewLine);
                                stream.Write(buffer, 0, buffer.Length);
                            }
                        }
                        else
                        {
                            byte[] buffer = Encoding.UTF8.GetBytes("No 'Package Output' items found" + Environment.NewLine);
                            stream.Write(buffer, 0, buffer.Length);
                        }

                        // Rewound for the same reason as the aggregated-messages stream.
                        stream.Seek(0, SeekOrigin.Begin);
                        message.Attachments.Add(new Attachment(stream, new ContentType { CharSet = Encoding.UTF8.WebName, MediaType = MediaTypeNames.Text.Plain, Name = "PackageOutput.txt" }));
                    }

                    PeltaVik.Net.Mail.SmtpClient.SendMail(message, SmtpSettings.Instance, null);
                }
            }
            catch (Exception error)
            {
                // Failures end here after logging, so callers get no signal that the email was not
                // sent.
                Lawg.Error(Log, error);
            }
        }
    }
}
