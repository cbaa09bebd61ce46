using System;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.Modbus.Tests.ModbusFixture;

namespace ZALVIRIO.SCADA.Modbus.Tests
{
    /// <summary>
    /// The Modbus driver (080 ModbusDevice with its ModbusProtocol) in a project loaded as the runner
    /// loads it, against a Modbus-TCP peer on 127.0.0.1 and an RTU slave on a socat pty pair.
    /// </summary>
    public class ModbusDeviceTests
    {
        private const string DeviceClass = "ZALVIRIO.SCADA.IO.Modbus.ModbusDevice,ZALVIRIO.SCADA.IO.Modbus.dll";

        internal static JObject Config(string format) => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IO.Modbus.ModbusConfig,ZALVIRIO.SCADA.IO.Modbus.dll",
            ["DeviceNo"] = 1,
            ["ProtocolFormat"] = format
        };

        internal static JObject ModbusDevice(string format, JObject channel, params JObject[] tags) =>
            Device(DeviceClass, "Modbus", "Mb1", Config(format), channel, tags);

        private static double D(object value) => Convert.ToDouble(value);

        [Fact]
        public void Tcp_ReadsHoldingInputAndBits_WritesHoldingAndCoil()
        {
            using var peer = new TcpSlave();
            var s = peer.Slave;
            s.Holding[0] = 1234;
            s.Holding[2] = 0x1170; s.Holding[3] = 0x0001;   // 70000, low word first (Int32Swap SWAP2143)
            s.InputRegisters[7] = 321;
            s.Coils[3] = true;
            s.Inputs[1] = true;
            var project = Start(ModbusDevice("TCP", TcpChannel(peer.Port),
                IoTag("H0", "Int16IOTag", "Holding", "0", "Int16"),
                IoTag("H2", "Int32IOTag", "Holding", "2", "Int32", max: 100000),
                IoTag("H5", "Int16IOTag", "Holding", "5", "Int16"),
                IoTag("IR7", "UInt16IOTag", "InputRegister", "7", "Uint16"),
                IoTag("C3", "BoolIOTag", "Coil", "3", "Boolean"),
                IoTag("C4", "BoolIOTag", "Coil", "4", "Boolean"),
                IoTag("DI1", "BoolIOTag", "InputStatus", "1", "Boolean")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Mb1.H0")) == 1234 && D(io.ReadIOTag("IO.Mb1.H2")) == 70000
                    && D(io.ReadIOTag("IO.Mb1.IR7")) == 321 && (bool)io.ReadIOTag("IO.Mb1.C3") && (bool)io.ReadIOTag("IO.Mb1.DI1")),
                    $"{io.ReadIOTag("IO.Mb1.H0")} {io.ReadIOTag("IO.Mb1.H2")} {io.ReadIOTag("IO.Mb1.IR7")} {io.ReadIOTag("IO.Mb1.C3")} {io.ReadIOTag("IO.Mb1.DI1")}");
                Assert.Equal(1, Quality(project, "IO.Mb1.H0"));

                Assert.True(io.WriteIOTag("IO.Mb1.H5", 77));
                Assert.True(io.WriteIOTag("IO.Mb1.C4", true));
                Assert.True(WaitFor(() => s.Holding[5] == 77 && s.Coils[4]));
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Mb1.H5")) == 77 && (bool)io.ReadIOTag("IO.Mb1.C4")));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Rtu_OverPtyPair_ReadsAndWritesHoldingRegisters()
        {
            using var slave = new RtuSlave();
            slave.Slave.Holding[10] = 4321;
            slave.Slave.Coils[0] = true;
            var project = Start(ModbusDevice("RTU", SerialChannel(slave.ComPort),
                IoTag("H10", "Int16IOTag", "Holding", "10", "Int16"),
                IoTag("H11", "Int16IOTag", "Holding", "11", "Int16", min: -100),
                IoTag("C0", "BoolIOTag", "Coil", "0", "Boolean")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Mb1.H10")) == 4321 && (bool)io.ReadIOTag("IO.Mb1.C0")),
                    $"{io.ReadIOTag("IO.Mb1.H10")} {io.ReadIOTag("IO.Mb1.C0")}");
                Assert.True(io.WriteIOTag("IO.Mb1.H11", -5));
                Assert.True(WaitFor(() => slave.Slave.Holding[11] == 0xFFFB && D(io.ReadIOTag("IO.Mb1.H11")) == -5));
            }
            finally
            {
                project.Stop();
            }
        }
    }

    /// <summary>
    /// Replies the Modbus driver must refuse: an exception reply, a bad CRC, no reply. Each marks the
    /// tags of the read bad after they were good.
    /// </summary>
    public class ModbusErrorTests
    {
        private static void GoodThenBad(Func<JObject, IDisposable> peerOf, Action<ModbusSlave> spoil, string format)
        {
            JObject channel = null;
            ModbusSlave slave = null;
            using var peer = peerOf(null);
            if (peer is TcpSlave tcp) { channel = TcpChannel(tcp.Port); slave = tcp.Slave; }
            if (peer is RtuSlave rtu) { channel = SerialChannel(rtu.ComPort); slave = rtu.Slave; }
            slave.Holding[1] = 42;
            var project = Start(ModbusDeviceTests.ModbusDevice(format, channel, IoTag("H1", "Int16IOTag", "Holding", "1", "Int16")));
            try
            {
                Assert.True(WaitFor(() => Convert.ToDouble(Io(project).ReadIOTag("IO.Mb1.H1")) == 42 && Quality(project, "IO.Mb1.H1") == 1));
                spoil(slave);
                Assert.True(WaitFor(() => Quality(project, "IO.Mb1.H1") != 1), $"quality {Quality(project, "IO.Mb1.H1")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void ExceptionReply_MarksTagsBad()
        {
            GoodThenBad(_ => new TcpSlave(), s => s.ExceptionCode = 2, "TCP");
        }

        [Fact]
        public void NoReply_TimesOutAndMarksTagsBad()
        {
            GoodThenBad(_ => new TcpSlave(), s => s.Silent = true, "TCP");
        }

        [Fact]
        public void BadCrc_MarksTagsBad()
        {
            GoodThenBad(_ => new RtuSlave(), s => s.BadCheck = true, "RTU");
        }
    }
}
