using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.IO.SECSHelper;
using static ZALVIRIO.SCADA.Push.Tests.PushFixture;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>
    /// 026 SECSDevice (HSMS active host) in a loaded project against a fake passive equipment on 127.0.0.1.
    /// </summary>
    public class SecsDeviceTests
    {
        /// <summary>Passive HSMS side: takes each connection the host opens and frames what it reads (4-byte length + message).</summary>
        private sealed class FakeEquipment : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly BlockingCollection<List<byte>> _frames = new BlockingCollection<List<byte>>();
            private volatile NetworkStream _stream;
            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public FakeEquipment()
            {
                _listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var client = _listener.AcceptTcpClient();
                            _stream = client.GetStream();
                            new Thread(() => ReadLoop(client.GetStream())) { IsBackground = true }.Start();
                        }
                    }
                    catch { }
                }) { IsBackground = true }.Start();
            }

            private void ReadLoop(NetworkStream s)
            {
                try
                {
                    while (true)
                    {
                        var len = ReadExactly(s, 4);
                        var frame = len.Concat(ReadExactly(s, (len[0] << 24) | (len[1] << 16) | (len[2] << 8) | len[3])).ToList();
                        _frames.Add(frame);
                    }
                }
                catch { }
            }

            private static byte[] ReadExactly(NetworkStream s, int n)
            {
                var b = new byte[n];
                s.ReadExactly(b);
                return b;
            }

            /// <summary>Next frame from the host whose header matches, skipping the others (e.g. S1F3 polls).</summary>
            public List<byte> Expect(Func<SecsHeader, bool> match, int ms = 5000)
            {
                var end = DateTime.Now.AddMilliseconds(ms);
                while (_frames.TryTake(out var f, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
                {
                    if (match(new SecsHeader(f.Skip(4).Take(10).ToList())))
                        return f;
                }
                return null;
            }

            public void Send(List<byte> frame) => _stream.Write(frame.ToArray(), 0, frame.Count);

            public void SendControl(SType type, int systemBytes)
            {
                var h = new SecsHeader { DeviceID = 0xFFFF, SType = type, RequireReply = false, SessionID = systemBytes }.Encoding();
                h.InsertRange(0, new byte[] { 0, 0, 0, 10 });
                Send(h);
            }

            /// <summary>Closes the host's current connection, as a dropped link does.</summary>
            public void Drop() => _stream.Socket.Close();

            public void Dispose() => _listener.Stop();
        }

        private static JObject Host(int port) => Device(
            "ZALVIRIO.SCADA.IO.SECS.SECSDevice,ZALVIRIO.SCADA.IO.SECS.dll", "SECS", "Secs1",
            new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.SECS.SECSConfig,ZALVIRIO.SCADA.IO.SECS.dll",
                ["DeviceNo"] = 1,
                ["SecsStartSetups"] = new JArray(new JObject { ["CommandName"] = "S1F13", ["Parameter"] = "", ["ExcuteDelay"] = 50 })
            },
            TcpChannel(port),
            // S6F11 report value: RegNo "CEID;RPTID;position".
            IoTag("Lot", "StringIOTag", "S6F11", "1000;10;1", "String"),
            // Status variable SVID 5, polled with S1F3.
            Range(IoTag("Temp", "Int32IOTag", "S1F3", "5", "Int32", null, "ReadOnly")),
            // Equipment constant ECID 7, polled with S2F13.
            Range(IoTag("Speed", "Int32IOTag", "S2F13", "7", "Int32", null, "ReadOnly")),
            // Terminal display: written as "TID;text".
            IoTag("Display", "StringIOTag", "S10F3", "0", "String"));

        private static JObject Range(JObject tag)
        {
            tag["MinValue"] = -10000;
            tag["MaxValue"] = 10000;
            return tag;
        }

        private static List<byte> Data(BaseSxFx msg, int systemBytes)
        {
            msg.Header.DeviceID = 1;
            msg.Header.SessionID = systemBytes;
            return msg.Encoding();
        }

        [Fact]
        public void HsmsSession_SelectS1F13_EventReportOntoTags_StatusPoll_RemoteCommandAndReply_TerminalWrite()
        {
            using var eq = new FakeEquipment();
            var project = Start(Host(eq.Port));
            var io = Io(project);
            try
            {
                // Select.req -> Select.rsp; the host then checks the link and establishes communication.
                var select = eq.Expect(h => h.SType == SType.SelectReq);
                Assert.NotNull(select);
                eq.SendControl(SType.SelectRsp, new SecsHeader(select.Skip(4).Take(10).ToList()).SessionID);
                Assert.NotNull(eq.Expect(h => h.SType == SType.LinkTestReq));
                var s1f13 = eq.Expect(h => h.SxFx == "S1F13");
                Assert.NotNull(s1f13);
                Assert.True(new SecsHeader(s1f13.Skip(4).Take(10).ToList()).RequireReply);
                var s1f14 = new SxFx("S1F14") { MessageBody = new List<object> { new List<byte> { 0 }, new List<object> { "EQ", "1.0" } }.ObjToMessage() };
                eq.Send(Data(s1f14, new SecsHeader(s1f13.Skip(4).Take(10).ToList()).SessionID));

                // S6F11 event report: the value lands on the tag and the host acknowledges with S6F12 on the same system bytes.
                var s6f11 = new S6F11
                {
                    DATAID = (uint)1,
                    CEID = (ushort)1000,
                    Reports = new List<S6F11.Report> { new S6F11.Report { RPTID = (ushort)10, V = new List<object> { "LOT-42" } } }
                };
                eq.Send(Data(s6f11, 77));
                var s6f12 = eq.Expect(h => h.SxFx == "S6F12");
                Assert.NotNull(s6f12);
                Assert.Equal(77, new SecsHeader(s6f12.Skip(4).Take(10).ToList()).SessionID);
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Secs1.Lot") == "LOT-42"), $"{io.ReadIOTag("IO.Secs1.Lot")}");

                // S1F3 poll of SVID 5 answered with S1F4.
                var s1f3 = eq.Expect(h => h.SxFx == "S1F3");
                Assert.NotNull(s1f3);
                Assert.Equal((ushort)5, (ushort)new S1F3(s1f3).SVID.Single());
                eq.Send(Data(new S1F4 { SV = new List<object> { 215 } }, new SecsHeader(s1f3.Skip(4).Take(10).ToList()).SessionID));
                Assert.True(WaitFor(() => Convert.ToInt32(io.ReadIOTag("IO.Secs1.Temp")) == 215), $"{io.ReadIOTag("IO.Secs1.Temp")}");
                // The S2F13 poll of the equipment constants carries the configured device id too.
                var s2f13 = eq.Expect(h => h.SxFx == "S2F13");
                Assert.NotNull(s2f13);
                Assert.Equal(1, new SecsHeader(s2f13.Skip(4).Take(10).ToList()).DeviceID);

                // S2F41 remote command through the IO command API; the equipment's S2F42 is read back from the device buffer.
                var s2f41 = new S2F41 { RCMD = "START", Parameters = new List<Parameter> { new Parameter { CPNAME = "LOT", CPVAL = "LOT-42" } } };
                io.SendSecsCommand("IO.Secs1", Data(s2f41, 501).ToArray());
                var got = eq.Expect(h => h.SxFx == "S2F41");
                Assert.NotNull(got);
                Assert.Equal("START", new S2F41(got).RCMD);
                var s2f42 = new SxFx("S2F42") { MessageBody = new List<object> { new List<byte> { 0 }, new List<object>() }.ObjToMessage() };
                eq.Send(Data(s2f42, 501));
                // Messages the driver leaves unhandled (S1F14 first) queue up in order; read until the reply.
                SecsHeader replyHeader = null;
                Assert.True(WaitFor(() => io.ReadSecsCommandFromBuffer("IO.Secs1") is byte[] m
                    && (replyHeader = new SecsHeader(m.Skip(4).Take(10).ToList())).SxFx == "S2F42"));
                Assert.Equal(501, replyHeader.SessionID);

                // A tag write sends S10F3 terminal display.
                Assert.True(io.WriteIOTag("IO.Secs1.Display", "1;HELLO"));
                var s10f3 = eq.Expect(h => h.SxFx == "S10F3");
                Assert.NotNull(s10f3);
                Assert.Equal("HELLO", (string)new S10F3(s10f3).Text);
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void SelectNotAnsweredInTime_HostSendsNothingElse_AndSelectsAgain()
        {
            using var eq = new FakeEquipment();
            var project = Start(Host(eq.Port));
            try
            {
                // The first Select.req stays unanswered: the connect fails, so no link test or S1F13 follows on it.
                Assert.NotNull(eq.Expect(h => h.SType == SType.SelectReq));
                var next = eq.Expect(h => true, 15000);
                Assert.NotNull(next);
                Assert.Equal(SType.SelectReq, new SecsHeader(next.Skip(4).Take(10).ToList()).SType);

                eq.SendControl(SType.SelectRsp, new SecsHeader(next.Skip(4).Take(10).ToList()).SessionID);
                Assert.NotNull(eq.Expect(h => h.SxFx == "S1F13"));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void LinkDroppedAndSelectedAgain_StatusPollKeepsItsCycle()
        {
            using var eq = new FakeEquipment();
            var host = Host(eq.Port);
            host["IoTags"][0]["Address"]["Cycle"] = 7000;
            var project = Start(host);
            try
            {
                for (int link = 0; link < 2; link++)
                {
                    var select = eq.Expect(h => h.SType == SType.SelectReq, 20000);
                    Assert.NotNull(select);
                    eq.SendControl(SType.SelectRsp, new SecsHeader(select.Skip(4).Take(10).ToList()).SessionID);
                    // Each link's poll starts with an S1F3 at once.
                    Assert.NotNull(eq.Expect(h => h.SxFx == "S1F3"));
                    if (link == 0)
                        eq.Drop();
                }

                // The next S1F3 is due a whole 7 s cycle later; the first link's poll ended with its link.
                Assert.Null(eq.Expect(h => h.SxFx == "S1F3", 6000));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
