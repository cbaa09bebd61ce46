using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.IO.DeviceIOControl;
using static ZALVIRIO.SCADA.SCADALibraryDrivers.Tests.DriverProject;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// 045 RemoteIO (as 043's SMT device uses it) against a Modbus-TCP remote-IO box on 127.0.0.1:
    /// coils C0-C7 are set, reset and read back by the 500 ms listen scan.
    /// </summary>
    public class RemoteIOTests
    {
        /// <summary>A Modbus-TCP slave with 16 coils: FC 01 read, FC 05 and 0F write; refuse makes writes answer exception 04.</summary>
        private sealed class CoilBox
        {
            public readonly bool[] Coils = new bool[16];
            public volatile bool Refuse;

            public void Serve(NetworkStream stream)
            {
                while (true)
                {
                    var mbap = FakePeer.Read(stream, 7);
                    var pdu = FakePeer.Read(stream, ((mbap[4] << 8) | mbap[5]) - 1);
                    var fc = pdu[0];
                    var addr = (pdu[1] << 8) | pdu[2];
                    var qty = (pdu[3] << 8) | pdu[4];
                    byte[] reply;
                    lock (Coils)
                    {
                        if (fc == 0x01)
                        {
                            var bytes = new byte[(qty + 7) / 8];
                            for (int i = 0; i < qty; i++)
                                if (Coils[addr + i])
                                    bytes[i / 8] |= (byte)(1 << (i % 8));
                            reply = new byte[] { fc, (byte)bytes.Length }.Concat(bytes).ToArray();
                        }
                        else if (Refuse)
                        {
                            reply = new byte[] { (byte)(fc | 0x80), 0x04 };
                        }
                        else if (fc == 0x05)
                        {
                            Coils[addr] = pdu[3] == 0xFF;
                            reply = pdu.Take(5).ToArray();
                        }
                        else if (fc == 0x0F)
                        {
                            for (int i = 0; i < qty; i++)
                                Coils[addr + i] = (pdu[6 + i / 8] >> (i % 8) & 1) == 1;
                            reply = pdu.Take(5).ToArray();
                        }
                        else
                        {
                            reply = new byte[] { (byte)(fc | 0x80), 0x01 };
                        }
                    }
                    var head = new byte[] { mbap[0], mbap[1], 0, 0, (byte)((reply.Length + 1) >> 8), (byte)(reply.Length + 1), mbap[6] };
                    stream.Write(head.Concat(reply).ToArray());
                }
            }
        }

        [Fact]
        public void SetResetAndRead_CoilsOfTheBox()
        {
            var box = new CoilBox();
            box.Coils[2] = true;
            using var peer = new FakePeer(box.Serve);
            using var remote = new RemoteIO("127.0.0.1", peer.Port);

            Assert.True(WaitFor(() => remote.GetChannelValue(2) == 1 && remote.GetChannelValue(0) == 0));
            Assert.Equal("Connected", remote.ConnectState);

            Assert.True(remote.Set(5).IsSuccess);
            lock (box.Coils) Assert.True(box.Coils[5]);
            Assert.True(WaitFor(() => remote.GetChannelValue(5) == 1));

            Assert.True(remote.Reset(2).IsSuccess);
            lock (box.Coils) Assert.False(box.Coils[2]);
            Assert.True(WaitFor(() => remote.GetChannelValue(2) == 0 && remote.OutPutInfo == "0,0,0,0,0,1,0,0"));
            Assert.Null(remote.GetChannelValue(8)); // only C0-C7 are listened
        }

        [Fact]
        public void ExceptionReplyAndNoBox_WritesFail()
        {
            var box = new CoilBox { Refuse = true };
            using (var peer = new FakePeer(box.Serve))
            using (var remote = new RemoteIO("127.0.0.1", peer.Port))
            {
                Assert.True(WaitFor(() => remote.GetChannelValue(1) == 0));
                var refused = remote.Set(1);
                Assert.False(refused.IsSuccess);
                lock (box.Coils) Assert.False(box.Coils[1]);
            }

            // Nothing listens: the writes fail after their retries, and no value is reported.
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var remote = new RemoteIO("127.0.0.1", port))
            {
                Assert.False(remote.Set(1).IsSuccess);
                Assert.Null(remote.GetChannelValue(1));
            }
        }
    }
}
