using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MimeKit;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Notification.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag, Event, Alarm, Resource, Notification) as the runner
    /// does, with the mail account pointed at the test's SMTP sink and the modem at a pty.
    /// </summary>
    internal static class NotificationFixture
    {
        public static IProject Start(int smtpPort, string modemPort)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "notificationtest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var scfgFile = Path.Combine(dir, "Modules", "Resource.scfg");
            var scfg = JObject.Parse(File.ReadAllText(scfgFile));
            scfg["Email"]["Emails"][0]["Port"] = smtpPort;
            scfg["SMS"]["ShortMessages"][0]["SerialConfig"]["ComPort"] = modemPort;
            File.WriteAllText(scfgFile, scfg.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "Notification.sproj"));
            Assert.NotNull(project);
            Assert.True(project.Init());
            Assert.True(project.Start());
            return project;
        }

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (condition())
                    return true;
                Thread.Sleep(50);
            }
            return condition();
        }
    }

    /// <summary>
    /// An SMTP server on 127.0.0.1 that accepts every message (no AUTH offered) and keeps it.
    /// </summary>
    internal sealed class SmtpSink : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public ConcurrentQueue<(List<string> Recipients, MimeMessage Message)> Messages { get; } =
            new ConcurrentQueue<(List<string>, MimeMessage)>();

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public SmtpSink()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                var recipients = new List<string>();
                writer.WriteLine("220 localhost ESMTP sink");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var verb = line.Split(' ')[0].ToUpperInvariant();
                    if (verb == "EHLO" || verb == "HELO")
                        writer.WriteLine("250 localhost");
                    else if (verb == "RCPT")
                    {
                        recipients.Add(line.Substring(line.IndexOf(':') + 1).Trim().Trim('<', '>'));
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        var message = MimeMessage.Load(new MemoryStream(Encoding.ASCII.GetBytes(data.ToString())));
                        Messages.Enqueue((new List<string>(recipients), message));
                        recipients.Clear();
                        writer.WriteLine("250 OK queued");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else
                        writer.WriteLine("250 OK");
                }
            }
        }

        public void Dispose() => _listener.Stop();
    }

    /// <summary>
    /// A serial SMS modem on a socat pty pair: the program opens ModemPort, the test answers on the
    /// other end, keeps each command line it gets and replies OK. The lines are kept as bytes: the
    /// test process gets the GB2312 code page only from the module's own registration.
    /// </summary>
    internal sealed class PtyModem : IDisposable
    {
        private readonly Process _socat;
        private readonly FileStream _peer;

        public string ModemPort { get; }

        public ConcurrentQueue<byte[]> Lines { get; } = new ConcurrentQueue<byte[]>();

        public PtyModem()
        {
            var dir = Path.Combine(Path.GetTempPath(), "modem-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var modemLink = Path.Combine(dir, "modem");
            var peerLink = Path.Combine(dir, "peer");
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={modemLink} pty,raw,echo=0,link={peerLink}") { UseShellExecute = false });
            Assert.True(NotificationFixture.WaitFor(() => File.Exists(modemLink) && File.Exists(peerLink), 5000), "socat made no pty pair");
            ModemPort = File.ResolveLinkTarget(modemLink, true).FullName;
            _peer = new FileStream(File.ResolveLinkTarget(peerLink, true).FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            new Thread(ReadLoop) { IsBackground = true }.Start();
        }

        private void ReadLoop()
        {
            var line = new List<byte>();
            var buffer = new byte[256];
            try
            {
                int n;
                while ((n = _peer.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        line.Add(buffer[i]);
                        if (buffer[i] != '\n' && buffer[i] != '\r')
                            continue;
                        var text = line.Where(b => b != '\r' && b != '\n').ToArray();
                        line.Clear();
                        if (text.Length == 0)
                            continue;
                        Lines.Enqueue(text);
                        var reply = Encoding.ASCII.GetBytes("\r\nOK\r\n");
                        _peer.Write(reply, 0, reply.Length);
                        _peer.Flush();
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            if (!_socat.HasExited)
                _socat.Kill();
            _socat.WaitForExit(2000);
            _peer.Dispose();
        }
    }
}
