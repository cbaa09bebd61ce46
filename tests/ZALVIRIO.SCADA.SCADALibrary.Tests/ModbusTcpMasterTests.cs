using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SCADA.Comm;
using SCADA.Drive;
using SCADA.Drive.Modbus;
using SCADA.Drive.WEINVIEW;
using Xunit;

namespace ZALVIRIO.SCADA.SCADALibrary.Tests
{
    /// <summary>
    /// 047's Modbus master (ModbusTcp over TcpComm) against a fake Modbus-TCP slave on 127.0.0.1.
    /// </summary>
    public class ModbusTcpMasterTests
    {
        /// <summary>
        /// A Modbus-TCP slave on a free 127.0.0.1 port. answer turns a request PDU (unit id first)
        /// into the reply PDU, or null to stay silent.
        /// </summary>
        private sealed class FakeSlave : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly CancellationTokenSource _cts = new CancellationTokenSource();
            public readonly List<byte[]> Requests = new List<byte[]>();

            public FakeSlave(Func<byte[], byte[]> answer)
            {
                _listener.Start();
                Task.Run(async () =>
                {
                    using var client = await _listener.AcceptTcpClientAsync(_cts.Token);
                    var stream = client.GetStream();
                    while (!_cts.IsCancellationRequested)
                    {
                        var header = new byte[6];
                        if (!await ReadExactly(stream, header)) return;
                        var pdu = new byte[(header[4] << 8) | header[5]];
                        if (!await ReadExactly(stream, pdu)) return;
                        lock (Requests) Requests.Add(pdu);
                        var reply = answer(pdu);
                        if (reply == null) continue;
                        var frame = new List<byte> { header[0], header[1], 0, 0, (byte)(reply.Length >> 8), (byte)reply.Length };
                        frame.AddRange(reply);
                        await stream.WriteAsync(frame.ToArray(), _cts.Token);
                    }
                });
            }

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            private async Task<bool> ReadExactly(NetworkStream stream, byte[] buffer)
            {
                int read = 0;
                while (read < buffer.Length)
                {
                    int n = await stream.ReadAsync(buffer, read, buffer.Length - read, _cts.Token);
                    if (n <= 0) return false;
                    read += n;
                }
                return true;
            }

            public void Dispose()
            {
                _cts.Cancel();
                _listener.Stop();
            }
        }

        private static TcpComm Connect(int port)
        {
            var comm = new TcpComm("127.0.0.1", port) { RespondTimeOut = 500 };
            var until = DateTime.UtcNow.AddSeconds(5);
            while (comm.ConnectState != ConnectStates.Connected && DateTime.UtcNow < until)
            {
                Thread.Sleep(20);
            }
            Assert.Equal(ConnectStates.Connected, comm.ConnectState);
            return comm;
        }

        [Fact]
        public void ReadsHoldingRegistersFromSlave()
        {
            ushort[] holding = { 0x0102, 0x0304, 0xFFFE, 7 };
            using var slave = new FakeSlave(pdu =>
            {
                // FC 03: unit, 03, start, count -> unit, 03, byte count, registers big-endian
                int start = (pdu[2] << 8) | pdu[3], count = (pdu[4] << 8) | pdu[5];
                var reply = new List<byte> { pdu[0], 0x03, (byte)(count * 2) };
                for (int i = start; i < start + count; i++)
                {
                    reply.Add((byte)(holding[i] >> 8));
                    reply.Add((byte)holding[i]);
                }
                return reply.ToArray();
            });
            var comm = Connect(slave.Port);
            var modbus = new ModbusTcp(comm, 1);
            try
            {
                var regs = modbus.ReadNReg("HR0~3");

                Assert.Equal(new int?[] { 0x0102, 0x0304, 0xFFFE, 7 }, new[] { regs["HR0"].Value, regs["HR1"].Value, regs["HR2"].Value, regs["HR3"].Value });
                Assert.Equal((short)-2, regs["HR2"].Short);
                var request = Assert.Single(slave.Requests);
                Assert.Equal(new byte[] { 1, 0x03, 0, 0, 0, 4 }, request);
            }
            finally
            {
                modbus.Dispose();
                comm.Dispose();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExceptionReplyOrSilenceGivesNoRegisters(bool exceptionReply)
        {
            // An exception reply (FC | 0x80, code 02) or no reply at all within RespondTimeOut.
            using var slave = new FakeSlave(pdu => exceptionReply ? new byte[] { pdu[0], 0x83, 0x02 } : null);
            var comm = Connect(slave.Port);
            var modbus = new ModbusTcp(comm, 1);
            try
            {
                var regs = modbus.ReadNReg("HR10~11");

                Assert.NotNull(regs);
                Assert.Empty(regs);
                Assert.Null(modbus.ReadReg("HR10").ReturnValue);
            }
            finally
            {
                modbus.Dispose();
                comm.Dispose();
            }
        }

        [Theory]
        [InlineData(10d, 0d, "100", 10)]
        [InlineData(1d, 5d, "12", 7)]
        public void ScaledWriteSendsRawValue(double scale, double offset, string text, int raw)
        {
            // The engineering value reads as raw * Scale + Offset, so a write sends (text - Offset) / Scale.
            using var slave = new FakeSlave(pdu =>
                pdu[1] == 0x10 ? new byte[] { pdu[0], 0x10, pdu[2], pdu[3], pdu[4], pdu[5] } : pdu);
            var comm = Connect(slave.Port);
            var modbus = new ModbusTcp(comm, 1);
            try
            {
                modbus.RegAnnotations["HR0"] = new RegAnnotation() { RegName = "HR0", Scale = scale, Offset = offset };

                Assert.True(modbus.WriteMulReg(new Dictionary<string, string> { { "HR0", text } }));

                var request = Assert.Single(slave.Requests);
                // FC 06 carries the value at 4..5, FC 16 at 7..8.
                int at = request[1] == 0x06 ? 4 : 7;
                Assert.Equal(raw, (request[at] << 8) | request[at + 1]);
            }
            finally
            {
                modbus.Dispose();
                comm.Dispose();
            }
        }

        [Fact]
        public void WeiNViewRW0ReadsHoldingRegisterAfterLW()
        {
            // LW 0..9999 are holding registers 0..9999, and RW 0..55535 follow from 10000.
            using var slave = new FakeSlave(pdu => new byte[] { pdu[0], 0x03, 4, 0, 0, 0, 0 });
            var comm = Connect(slave.Port);
            var hmi = new WeiNViewHMI(comm, 1);
            try
            {
                hmi.ReadNReg("RW0~1");

                Assert.Equal(new byte[] { 1, 0x03, 0x27, 0x10, 0, 2 }, Assert.Single(slave.Requests));
            }
            finally
            {
                hmi.Dispose();
                comm.Dispose();
            }
        }
    }
}
