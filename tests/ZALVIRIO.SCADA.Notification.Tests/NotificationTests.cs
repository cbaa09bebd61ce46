using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Tag;
using static ZALVIRIO.SCADA.Notification.Tests.NotificationFixture;

namespace ZALVIRIO.SCADA.Notification.Tests
{
    /// <summary>
    /// The notification module as the program joins it: alarm events routed to mail, and the
    /// NotificationCommand entry the WebAPI and scripts call, against an SMTP sink and a pty modem.
    /// </summary>
    public class NotificationTests
    {
        [Fact]
        public void AlarmOnTag_SendsMailFromTheTemplateToTheContact()
        {
            using var sink = new SmtpSink();
            using var modem = new PtyModem();
            var project = Start(sink.Port, modem.ModemPort);
            try
            {
                ((TagCommand)project.Objects["TagCommand"]).WriteTag("Tag.Demo.Temp", 95.0);

                Assert.True(WaitFor(() => !sink.Messages.IsEmpty), "no mail reached the sink");
                sink.Messages.TryPeek(out var mail);
                Assert.Equal(new[] { "bob@localhost" }, mail.Recipients);
                Assert.Equal("scada@localhost", mail.Message.From.Mailboxes.Single().Address);
                Assert.Equal("消息通知", mail.Message.Subject);
                var html = mail.Message.HtmlBody;
                // Header cells from Contents, then one row for the alarm event.
                Assert.Contains("事件名", html);
                Assert.Contains("详情", html);
                Assert.Contains(">AlarmTriggered<", html);
                Assert.Contains(">too high<", html);
                Assert.EndsWith("系统邮件，请勿回复", html.TrimEnd());
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void TriggerNotification_SendsSmsThroughTheModemInGb2312()
        {
            using var sink = new SmtpSink();
            using var modem = new PtyModem();
            var project = Start(sink.Port, modem.ModemPort);
            try
            {
                var command = (NotificationCommand)project.Objects["NotificationCommand"];
                Assert.True(command.TriggerNotification("Notification.Sms1", "泵3停机"));

                Assert.True(WaitFor(() => !modem.Lines.IsEmpty, 3000), "the modem got nothing");
                modem.Lines.TryPeek(out var line);
                Assert.Equal("adminAT+SMSEND=10086,泵3停机", System.Text.Encoding.GetEncoding(936).GetString(line).TrimEnd());
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void ContactWithoutPhoneOrMail_IsSkipped_TheOtherContactIsStillSent()
        {
            using var sink = new SmtpSink();
            using var modem = new PtyModem();
            var project = Start(sink.Port, modem.ModemPort);
            try
            {
                var command = (NotificationCommand)project.Objects["NotificationCommand"];
                Assert.True(command.TriggerNotification("Notification.SmsAnnCal", "pump stopped"));
                Assert.True(WaitFor(() => !modem.Lines.IsEmpty, 3000), "the modem got nothing");
                modem.Lines.TryPeek(out var line);
                Assert.Equal("adminAT+SMSEND=10010,pump stopped", System.Text.Encoding.ASCII.GetString(line).TrimEnd());

                Assert.True(command.TriggerNotification("Notification.MailCalAnn", "pump stopped"));
                Assert.True(WaitFor(() => !sink.Messages.IsEmpty), "no mail reached the sink");
                sink.Messages.TryPeek(out var mail);
                Assert.Equal(new[] { "ann@localhost" }, mail.Recipients);
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void BeepNotice_IsTakenWithoutThrowingToTheCaller()
        {
            using var sink = new SmtpSink();
            using var modem = new PtyModem();
            var project = Start(sink.Port, modem.ModemPort);
            try
            {
                var command = (NotificationCommand)project.Objects["NotificationCommand"];
                Assert.True(command.TriggerNotification("Notification.Beep1", "pump stopped"));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void NoticeToMissingContact_IsReportedAndNotSent_UnknownItemIsRefused()
        {
            using var sink = new SmtpSink();
            using var modem = new PtyModem();
            var project = Start(sink.Port, modem.ModemPort);
            var warnings = new ConcurrentQueue<string>();
            EventHandler<LogEventArgs> onLog = (s, e) => { if (e.LogLevel == "Warn") warnings.Enqueue(e.Content); };
            Logger.Log.LogChanged += onLog;
            try
            {
                var command = (NotificationCommand)project.Objects["NotificationCommand"];
                Assert.True(command.TriggerNotification("Notification.MailNobody", "pump stopped"));
                Assert.Contains(warnings, w => w.Contains("Resource.Contact.Nobody") && w.Contains("Notification.MailNobody"));

                Assert.False(command.TriggerNotification("Notification.NoSuchItem", "pump stopped"));
                Thread.Sleep(300);
                Assert.True(sink.Messages.IsEmpty);
            }
            finally
            {
                Logger.Log.LogChanged -= onLog;
                project.Stop();
            }
        }
    }
}
