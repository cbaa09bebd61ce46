using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SCADA.Comm;
using SCADA.Instrument.ZheZhou;
using Xunit;

namespace ZALVIRIO.SCADA.SCADALibrary.Tests
{
    /// <summary>
    /// 047's GiJCY power meter over TcpComm, with a fake meter on 127.0.0.1 sending one reply.
    /// </summary>
    public class GiJCYTests
    {
        [Fact]
        public void ReplyWithFieldByteEqualToEndFlag_IsReadWhole()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var comm = new TcpComm("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            var meter = new GiJCY(comm, 0);
            using var peer = listener.AcceptTcpClient();
            listener.Stop();
            // 230.00 V, 4.660 A (0x1234, a byte equal to the end flag), 1500 rpm, 100.00 W, then 0x12.
            peer.GetStream().Write(new byte[] { 0x00, 0x59, 0xD8, 0x12, 0x34, 0, 0, 0x05, 0xDC, 0, 0, 0x27, 0x10, 0x12 });
            try
            {
                for (int i = 0; i < 100 && meter.ListenReg["Power"].Float != 100f; i++) Thread.Sleep(20);

                Assert.Equal(new[] { 230f, 4.66f, 100f }, new[] { meter.ListenReg["Voltage"].Float, meter.ListenReg["Apms"].Float, meter.ListenReg["Power"].Float });
                Assert.Equal(1500, meter.ListenReg["Rpm"].Value);
            }
            finally
            {
                meter.Dispose();
                comm.Dispose();
            }
        }
    }
}
