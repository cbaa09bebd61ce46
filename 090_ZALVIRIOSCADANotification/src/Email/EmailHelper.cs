/*
 * Sends one SMTP message per call. It builds a MailMessage with an HTML body in UTF-8, adds the
 * ';'-separated recipients, CC addresses and attachment paths, then sends through an SmtpClient
 * that logs in with the sender address and password. Any exception along the way becomes a false
 * return instead of being thrown.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace ZALVIRIO.SCADA.Notification.Email
{
    public class EmailHelper
    {
        /// <summary>
        /// timeout is in seconds. toMail, ccMail and attach are lists joined with ';', and a null
        /// or empty list is skipped.
        /// </summary>
        public static bool SendEmail(string fromMail, string pwd, string mailServer, int port, bool ssl, string subject, string body,
           string toMail, string ccMail, string attach, int timeout = 10)
        {
            try
            {
                MailMessage mmsg = new MailMessage();
                mmsg.Priority = MailPriority.Normal;
                mmsg.From = new MailAddress(fromMail);

                mmsg.SubjectEncoding = Encoding.GetEncoding(936);
                mmsg.IsBodyHtml = true;//设置Html
                mmsg.BodyEncoding = Encoding.UTF8;

                mmsg.Subject = subject;
                mmsg.Body = body;


                //回执
                mmsg.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;
                mmsg.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;

                if (!string.IsNullOrEmpty(toMail))
                {
                    // Each piece is parsed by MailAddress, so a trailing ';' leaves an empty piece
                    // that throws, and the call then returns false.
                    foreach (string address in toMail.Split(';').ToList())
                    {
                        mmsg.To.Add(new MailAddress(address));
                    }
                }
                if (!string.IsNullOrEmpty(ccMail))
                {
                    foreach (string address in ccMail.Split(';').ToList())
                    {
                        mmsg.CC.Add(new MailAddress(address));
                    }
                }
                if (!string.IsNullOrEmpty(attach))
                {
                    foreach (string address in attach.Split(';').ToList())
                    {
                        // Each attach entry is treated as a file path and opened by Attachment, so
                        // a missing file also ends the call with false.
                        mmsg.Attachments.Add(new Attachment(address));
                    }
                }
                SmtpClient client = new SmtpClient();
                // Converts seconds to the milliseconds SmtpClient expects, so the default 10
                // becomes 10000.
                client.Timeout = timeout * 1000;
                client.Host = mailServer;
                client.Port = port;
                client.EnableSsl = ssl;//经过ssl加密
                // Default credentials are turned off so the server receives the NetworkCredential
                // built from the sender address and password.
                client.UseDefaultCredentials = false;
                client.Credentials = new NetworkCredential(fromMail, pwd);
                client.Send(mmsg);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
