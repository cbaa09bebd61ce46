using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Xunit;
using static ZALVIRIO.SCADA.SCADALibraryDrivers.Tests.DriverProject;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// 073 IEC 104 master against a small controlled station on 127.0.0.1: STARTDT, general
    /// interrogation answered with types 13 and 21, counter interrogation answered with type 15.
    /// </summary>
    public class IEC104Tests
    {
        private static byte[] IFrame(byte type, byte cot, int sendSeq, params byte[][] objects)
        {
            var body = new List<byte> { 0x68, 0, (byte)(sendSeq << 1), (byte)(sendSeq >> 7), 0, 0, type, (byte)objects.Length, cot, 0, 1, 0 };
            foreach (var o in objects)
                body.AddRange(o);
            body[1] = (byte)(body.Count - 2);
            return body.ToArray();
        }

        private static byte[] Ioa(int ioa, params byte[] rest) => new[] { (byte)ioa, (byte)(ioa >> 8), (byte)(ioa >> 16) }.Concat(rest).ToArray();

        /// <summary>Serves one master: answers STARTDT act, GI (type 100) and CI (type 101); records the I-frame types.</summary>
        private static Action<NetworkStream> Station(List<int> asked)
        {
            return stream =>
            {
                var seq = 0;
                while (true)
                {
                    var head = FakePeer.Read(stream, 2);
                    var apdu = FakePeer.Read(stream, head[1]);
                    if (head[1] == 4 && apdu[0] == 0x07)
                    {
                        stream.Write(new byte[] { 0x68, 0x04, 0x0B, 0x00, 0x00, 0x00 });
                        lock (asked) asked.Add(-1);
                        continue;
                    }
                    if ((apdu[0] & 1) != 0)
                        continue; // S or U frame
                    var type = apdu[4];
                    lock (asked) asked.Add(type);
                    if (type == 100)
                    {
                        // Short floats (type 13, SQ=0): IOA 100 good, IOA 101 with the invalid bit.
                        stream.Write(IFrame(13, 20, seq++,
                            Ioa(100, BitConverter.GetBytes(12.5f).Append((byte)0).ToArray()),
                            Ioa(101, BitConverter.GetBytes(3.25f).Append((byte)0x80).ToArray())));
                        // Normalized value without quality (type 21, SQ=0).
                        stream.Write(IFrame(21, 20, seq++, Ioa(200, BitConverter.GetBytes((short)1234))));
                    }
                    else if (type == 101)
                    {
                        // Integrated total (type 15), cause 37: answer to the counter interrogation.
                        stream.Write(IFrame(15, 37, seq++, Ioa(300, BitConverter.GetBytes(987654).Append((byte)0).ToArray())));
                    }
                }
            };
        }

        private static Newtonsoft.Json.Linq.JObject Rtu(FakePeer peer, params Newtonsoft.Json.Linq.JObject[] tags) =>
            Device("Rtu", "IEC104", "ZALVIRIO.SCADA.IO.IEC104.IEC104Device,ZALVIRIO.SCADA.IO.dll", "ZALVIRIO.SCADA.IO.IEC104.IEC104Config,ZALVIRIO.SCADA.IO.dll",
                new Newtonsoft.Json.Linq.JObject { ["IpAddress"] = "127.0.0.1", ["Port"] = peer.Port }, tags);

        /// <summary>Answers STARTDT act and hands each received I frame (APCI and ASDU, no 0x68 and length) to answer.</summary>
        private static Action<NetworkStream> Answering(Func<byte[], byte[][]> answer)
        {
            return stream =>
            {
                while (true)
                {
                    var head = FakePeer.Read(stream, 2);
                    var apdu = FakePeer.Read(stream, head[1]);
                    if (head[1] == 4 && apdu[0] == 0x07)
                        stream.Write(new byte[] { 0x68, 0x04, 0x0B, 0x00, 0x00, 0x00 });
                    else if ((apdu[0] & 1) == 0)
                        foreach (var frame in answer(apdu))
                            stream.Write(frame);
                }
            };
        }

        [Fact]
        public void NormalizedValuesInSequence_ReadBothBytes()
        {
            using var peer = new FakePeer(Answering(apdu =>
            {
                if (apdu[4] != 100)
                    return new byte[0][];
                // Type 21 with SQ=1: two values from IOA 400 on.
                var frame = IFrame(21, 20, 0, Ioa(400, BitConverter.GetBytes((short)1234).Concat(BitConverter.GetBytes((short)-2)).ToArray()));
                frame[7] = 0x82;
                return new[] { frame };
            }));
            var project = Start(Rtu(peer, IoTagOf("Int32IOTag", "A", "遥测", "400"), IoTagOf("Int32IOTag", "B", "遥测", "401")));
            try
            {
                var io = Io(project);
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Rtu.A")) == 1234 && D(io.ReadIOTag("IO.Rtu.B")) == -2), $"{io.ReadIOTag("IO.Rtu.A")} {io.ReadIOTag("IO.Rtu.B")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void CounterInterrogation_CarriesSequenceNumbersAndGeneralRequest()
        {
            byte[] ci = null;
            using var peer = new FakePeer(Answering(apdu =>
            {
                if (apdu[4] == 100)
                    return new[] { IFrame(13, 20, 0, Ioa(100, BitConverter.GetBytes(1f).Append((byte)0).ToArray())),
                        IFrame(13, 20, 1, Ioa(100, BitConverter.GetBytes(2f).Append((byte)0).ToArray())) };
                if (apdu[4] == 101)
                    ci = apdu;
                return new byte[0][];
            }));
            var project = Start(Rtu(peer, IoTagOf("DoubleIOTag", "P", "遥测", "100"), IoTagOf("Int32IOTag", "Energy", "遥脉", "300")));
            try
            {
                // The first counter interrogation goes out 15 s after the device starts, which itself
                // follows the connect and its 3 s wait; a loaded machine adds to both.
                Assert.True(WaitFor(() => ci != null, 40000));
                // N(S) 1 after the general interrogation, N(R) 2 after two received I frames, QCC 5.
                Assert.Equal(new byte[] { 2, 0, 4, 0 }, ci.Take(4).ToArray());
                Assert.Equal(5, ci[13]);
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Interrogations_FillTagsByIoa()
        {
            var asked = new List<int>();
            using var peer = new FakePeer(Station(asked));
            var project = Start(Device("Rtu", "IEC104", "ZALVIRIO.SCADA.IO.IEC104.IEC104Device,ZALVIRIO.SCADA.IO.dll",
                "ZALVIRIO.SCADA.IO.IEC104.IEC104Config,ZALVIRIO.SCADA.IO.dll",
                new Newtonsoft.Json.Linq.JObject { ["IpAddress"] = "127.0.0.1", ["Port"] = peer.Port },
                IoTagOf("DoubleIOTag", "P", "遥测", "100"),
                IoTagOf("DoubleIOTag", "Q", "遥测", "101"),
                IoTagOf("Int32IOTag", "N", "遥测", "200"),
                IoTagOf("Int32IOTag", "Energy", "遥脉", "300")));
            try
            {
                var io = Io(project);
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Rtu.P")) == 12.5 && D(io.ReadIOTag("IO.Rtu.N")) == 1234));
                Assert.Equal(1, IoTag(project, "IO.Rtu.P").QualityStamp);
                Assert.True(WaitFor(() => IoTag(project, "IO.Rtu.Q").QualityStamp == 3 && D(io.ReadIOTag("IO.Rtu.Q")) == 3.25));
                lock (asked)
                {
                    Assert.Equal(-1, asked.First());
                    Assert.Contains(100, asked);
                }

                // The counter interrogation goes out every 15 s when a tag has Register 遥脉.
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Rtu.Energy")) == 987654, 25000));
                lock (asked)
                    Assert.Contains(101, asked);
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
