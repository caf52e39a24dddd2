// Stands in for the terminal vendor's EMail client library. A plain stand-in: it hands the mail
// on to System.Net.Mail.SmtpClient, host and port from SMTP_HOST and SMTP_PORT (default
// localhost, 25), sent from scales@localhost.
using System;
using System.Diagnostics;
using System.Net.Mail;

namespace EMail.Client
{
    public static class Manager
    {
        public static bool SendEmail(string[] to, string[] cc, string[] bcc, string subject, string text)
        {
            return SendEmail(to, cc, bcc, subject, text, new string[] { });
        }

        /// <summary>
        /// Sends the mail with the files named in attachments; true when sent, false when it fails.
        /// </summary>
        public static bool SendEmail(string[] to, string[] cc, string[] bcc, string subject, string text, string[] attachments)
        {
            try
            {
                using (MailMessage message = new MailMessage())
                {
                    message.From = new MailAddress("scales@localhost");
                    foreach (string address in to)
                        message.To.Add(address);
                    foreach (string address in cc)
                        message.CC.Add(address);
                    foreach (string address in bcc)
                        message.Bcc.Add(address);
                    message.Subject = subject;
                    message.Body = text;
                    foreach (string file in attachments)
                        message.Attachments.Add(new Attachment(file));
                    string port = Environment.GetEnvironmentVariable("SMTP_PORT");
                    using (SmtpClient client = new SmtpClient(Environment.GetEnvironmentVariable("SMTP_HOST") ?? "localhost",
                        port == null ? 25 : int.Parse(port)))
                    {
                        client.Send(message);
                    }
                }
                return true;
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.ToString());
                return false;
            }
        }
    }
}
