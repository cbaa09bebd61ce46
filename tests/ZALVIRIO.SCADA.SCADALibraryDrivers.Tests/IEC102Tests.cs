using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.SCADALibraryDrivers.Tests.DriverProject;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// 072 IEC 102 energy meter on 127.0.0.1: handshake on connect, then record queries 0x10, 0x11,
    /// 0x13 answered with BCD records; values go to tags keyed by item name and register.
    /// </summary>
    public class IEC102Tests
    {
        /// <summary>68 Lo Hi 68, the user data (C, address, type, VSQ, COT, address, record), body, CS, 16.</summary>
        private static byte[] DataFrame(byte record, byte[] body)
        {
            var user = new List<byte> { 0x08, 0x01, 0x00, 0x66, 0x01, 0x05, 0x01, record };
            user.AddRange(body);
            var frame = new List<byte> { 0x68, (byte)user.Count, (byte)(user.Count >> 8), 0x68 };
            frame.AddRange(user);
            frame.Add((byte)user.Sum(b => b));
            frame.Add(0x16);
            return frame.ToArray();
        }

        private static readonly byte[] NoData = { 0x10, 0x09, 0x01, 0x00, 0x0A, 0x16 };

        /// <summary>Record 0x10 for register 1234: flag byte, register (low first), 6 bytes, four 4-byte BCD values.</summary>
        private static byte[] Record10(byte flag)
        {
            return new byte[] { flag, 0x34, 0x12, 0, 0, 0, 0, 0, 0 }
                .Concat(new byte[] { 0x56, 0x34, 0x12, 0x00 })   // 1234.56
                .Concat(new byte[] { 0x00, 0x00, 0x01, 0x00 })   // 100.00
                .Concat(new byte[8]).ToArray();
        }

        private static Action<NetworkStream> Meter(List<byte> records, Func<byte[]> record10)
        {
            return stream =>
            {
                while (true)
                {
                    var head = FakePeer.Read(stream, 4);
                    var rest = FakePeer.Read(stream, head[1] + (head[2] << 8) + 2);
                    if (rest[0] == 0x4E)
                    {
                        stream.Write(NoData); // handshake reply
                        continue;
                    }
                    var record = rest[7];
                    lock (records) records.Add(record);
                    if (record == 0x10)
                        stream.Write(DataFrame(0x10, record10()));
                    stream.Write(NoData);
                }
            };
        }

        private static JObject Meter102(int port)
        {
            return Device("Meter", "IEC102", "ZALVIRIO.SCADA.IO.IEC102.IEC102Device,ZALVIRIO.SCADA.IO.IEC102.dll", "ZALVIRIO.SCADA.IO.IEC102.IEC102Config,ZALVIRIO.SCADA.IO.IEC102.dll",
                new JObject { ["IpAddress"] = "127.0.0.1", ["Port"] = port },
                IoTagOf("DoubleIOTag", "Ep", "正向有功总电量", "1234"),
                IoTagOf("DoubleIOTag", "Eq", "感性无功总电量", "1234"));
        }

        [Fact]
        public void RecordQueries_BcdValuesReachTags()
        {
            var records = new List<byte>();
            using var peer = new FakePeer(Meter(records, () => Record10(0x01)));
            var project = Start(Meter102(peer.Port));
            try
            {
                var io = Io(project);
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Meter.Ep")) == 1234.56 && D(io.ReadIOTag("IO.Meter.Eq")) == 100.0, 15000));
                Assert.True(WaitFor(() => { lock (records) return records.Contains(0x11) && records.Contains(0x13); }));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void MarkedRecordSkipped_UntilTheMeterClearsTheMark()
        {
            var records = new List<byte>();
            var flag = (byte)0xE1;
            using var peer = new FakePeer(Meter(records, () => Record10(flag)));
            var project = Start(Meter102(peer.Port));
            try
            {
                var io = Io(project);
                // Records whose first byte is E1 are skipped.
                Assert.True(WaitFor(() => { lock (records) return records.Count(r => r == 0x10) >= 2; }, 15000));
                Assert.Equal(0.0, D(io.ReadIOTag("IO.Meter.Ep")));
                flag = 0x01;
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Meter.Ep")) == 1234.56, 15000));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
