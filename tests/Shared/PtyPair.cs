// The serial line of a fake device, shared by the driver test projects that test serial drivers
// (compiled into each by a linked <Compile Include="..\Shared\PtyPair.cs"/>, beside DriverProjectFixture.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Xunit;

namespace ZALVIRIO.SCADA.Tests
{
    /// <summary>
    /// A socat pty pair: the device opens ComPort, the fake device the other end. Every read (or 100 ms
    /// without bytes) hands the bytes received so far to received, which takes off what it has answered.
    /// </summary>
    internal sealed class PtyPair : IDisposable
    {
        private readonly Process _socat;
        private readonly SerialPort _port;
        private volatile bool _running = true;
        private readonly string _name;
        public readonly string ComPort;

        public PtyPair(Action<List<byte>> received)
        {
            _name = "/tmp/drvtest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ComPort = _name + "-a";
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={_name}-a pty,raw,echo=0,link={_name}-b")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            Assert.True(WaitFor(() => File.Exists(_name + "-a") && File.Exists(_name + "-b"), 5000), "socat pty pair");
            _port = new SerialPort(_name + "-b", 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
            _port.Open();
            new Thread(() => Serve(received)) { IsBackground = true }.Start();
        }

        private void Serve(Action<List<byte>> received)
        {
            var buffer = new List<byte>();
            var chunk = new byte[512];
            while (_running)
            {
                try
                {
                    int n = _port.Read(chunk, 0, chunk.Length);
                    buffer.AddRange(chunk.Take(n));
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    return;
                }
                received(buffer);
            }
        }

        public void Write(byte[] data) => _port.Write(data, 0, data.Length);

        public void Dispose()
        {
            _running = false;
            Thread.Sleep(150);
            _port.Dispose();
            if (!_socat.HasExited)
                _socat.Kill();
            _socat.Dispose();
            File.Delete(_name + "-a");
            File.Delete(_name + "-b");
        }
    }
}
