using System;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.IO.BaseModbus;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using static ZALVIRIO.SCADA.Modbus.Tests.ModbusFixture;

namespace ZALVIRIO.SCADA.Modbus.Tests
{
    /// <summary>
    /// The drivers built on BaseModbus (023 DVP, 039 DranoTia) in a project loaded as the runner loads
    /// it, reading and writing an RTU slave on a socat pty pair.
    /// </summary>
    public class BaseModbusDriverTests
    {
        private static double D(object value) => Convert.ToDouble(value);

        /// <summary>A DranoTia device with slave address 1 on the slave's pty.</summary>
        private static JObject DranoTia(string name, RtuSlave slave, params JObject[] tags)
        {
            var config = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.DranoTia.DranoTiaConfig,ZALVIRIO.SCADA.IO.DranoTia.dll",
                ["DeviceNo"] = 1
            };
            return Device("ZALVIRIO.SCADA.IO.DranoTia.DranoTiaDevice,ZALVIRIO.SCADA.IO.DranoTia.dll", "DranoTia", name, config, SerialChannel(slave.ComPort), tags);
        }

        [Fact]
        public void Dvp_Rtu_ReadsDAndMThroughTheirModbusAddresses_WritesD()
        {
            using var slave = new RtuSlave();
            slave.Slave.Holding[4096 + 3] = 1500;   // D3 of a DVP is holding register 4099
            slave.Slave.Coils[2048 + 5] = true;     // M5 is coil 2053
            slave.Slave.Coils[2048 + 49] = true;    // M49, in a package that starts at M45
            slave.Slave.Inputs[1024 + 16] = true;   // X20 (octal) is discrete input 1040
            var config = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.DVP.DVPConfig,ZALVIRIO.SCADA.IO.DVP.dll",
                ["DeviceNo"] = 1,
                ["CommunicationModel"] = "RTU"
            };
            var device = Device("ZALVIRIO.SCADA.IO.DVP.DVPDevice,ZALVIRIO.SCADA.IO.DVP.dll", "DVP", "Dvp1", config, SerialChannel(slave.ComPort),
                IoTag("D3", "Int16IOTag", "D", "3", "Int16"),
                IoTag("D4", "Int16IOTag", "D", "4", "Int16"),
                IoTag("M5", "BoolIOTag", "M", "5", "Boolean"),
                IoTag("M45", "BoolIOTag", "M", "45", "Boolean"),
                IoTag("M49", "BoolIOTag", "M", "49", "Boolean"),
                IoTag("X20", "BoolIOTag", "X", "20", "Boolean"));
            device["DeviceModels"] = "DVP";
            var project = Start(device);
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Dvp1.D3")) == 1500 && (bool)io.ReadIOTag("IO.Dvp1.M5")),
                    $"{io.ReadIOTag("IO.Dvp1.D3")} {io.ReadIOTag("IO.Dvp1.M5")}");
                // Bit packages are read from their 16-bit boundary: M45..M49 from M32, X20 (octal: bit 16) from X20.
                Assert.True(WaitFor(() => (bool)io.ReadIOTag("IO.Dvp1.M49") && !(bool)io.ReadIOTag("IO.Dvp1.M45") && (bool)io.ReadIOTag("IO.Dvp1.X20")),
                    $"{io.ReadIOTag("IO.Dvp1.M45")} {io.ReadIOTag("IO.Dvp1.M49")} {io.ReadIOTag("IO.Dvp1.X20")}");
                Assert.True(io.WriteIOTag("IO.Dvp1.D4", 321));
                Assert.True(WaitFor(() => slave.Slave.Holding[4096 + 4] == 321 && D(io.ReadIOTag("IO.Dvp1.D4")) == 321), $"{slave.Slave.Holding[4100]} {io.ReadIOTag("IO.Dvp1.D4")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Dvp_Rtu_WritesBitOfD_ChangesOnlyThatBit()
        {
            using var slave = new RtuSlave();
            slave.Slave.Holding[4096 + 100] = 0x0101;   // D100
            var config = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.DVP.DVPConfig,ZALVIRIO.SCADA.IO.DVP.dll",
                ["DeviceNo"] = 1,
                ["CommunicationModel"] = "RTU"
            };
            var device = Device("ZALVIRIO.SCADA.IO.DVP.DVPDevice,ZALVIRIO.SCADA.IO.DVP.dll", "DVP", "Dvp3", config, SerialChannel(slave.ComPort),
                IoTag("D100_3", "BoolIOTag", "D_Bit", "100", "Boolean", bitNo: "3"),
                IoTag("D100_8", "BoolIOTag", "D_Bit", "100", "Boolean", bitNo: "8"));
            device["DeviceModels"] = "DVP";
            var project = Start(device);
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (bool)io.ReadIOTag("IO.Dvp3.D100_8") && !(bool)io.ReadIOTag("IO.Dvp3.D100_3")), $"{io.ReadIOTag("IO.Dvp3.D100_8")}");
                Assert.True(io.WriteIOTag("IO.Dvp3.D100_3", true));
                Assert.True(WaitFor(() => slave.Slave.Holding[4096 + 100] == 0x0109), $"D100={slave.Slave.Holding[4196]:X4}");
                Assert.True(io.WriteIOTag("IO.Dvp3.D100_8", false));
                Assert.True(WaitFor(() => slave.Slave.Holding[4096 + 100] == 0x0009), $"D100={slave.Slave.Holding[4196]:X4}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Dvp_Rtu_ReadsAnUnsignedLongFromTwoRegisters()
        {
            using var slave = new RtuSlave();
            slave.Slave.Holding[4096 + 10] = 0x5678;   // D10, the low word
            slave.Slave.Holding[4096 + 11] = 0x0001;   // D11, the high word
            var config = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.DVP.DVPConfig,ZALVIRIO.SCADA.IO.DVP.dll",
                ["DeviceNo"] = 1,
                ["CommunicationModel"] = "RTU"
            };
            var device = Device("ZALVIRIO.SCADA.IO.DVP.DVPDevice,ZALVIRIO.SCADA.IO.DVP.dll", "DVP", "Dvp2", config, SerialChannel(slave.ComPort),
                IoTag("D10", "ULongIOTag", "D", "10", "ULong", length: 2, max: 1000000));
            device["DeviceModels"] = "DVP";
            var project = Start(device);
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Dvp2.D10")) == 0x15678), $"{io.ReadIOTag("IO.Dvp2.D10")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Theory]
        [InlineData("0", 0x01)]
        [InlineData("1", 0x02)]
        [InlineData("3", 0x04)]
        [InlineData("4", 0x03)]
        public void Rtu_ReadOfANumericArea_SendsTheFunctionCodeOfItsModbusPrefix(string areaName, byte functionCode)
        {
            var cmd = new ModbusRtuCommand { DeviceAddress = 1, RegArea = new RegArea { AreaName = areaName }, CommandType = CommandType.Read, DataLength = 1 };
            Assert.Equal(functionCode, cmd.Encoding()[1]);
        }

        [Fact]
        public void DranoTia_Rtu_ReadsIpAndPortSettings_WritesOneRegisterSettings()
        {
            using var slave = new RtuSlave();
            new ushort[] { 192, 168, 1, 20 }.CopyTo(slave.Slave.Holding, 6);   // IP in HR6..9
            slave.Slave.Holding[10] = 502;                                    // Port in HR10
            var project = Start(DranoTia("Dt1", slave,
                IoTag("IP", "StringIOTag", "IP", "0", "String"),
                IoTag("Port", "Int32IOTag", "Port", "0", "Int32"),
                IoTag("ProgramPort", "Int32IOTag", "ProgramPort", "0", "Int32"),
                IoTag("WorkState", "Int32IOTag", "WorkState", "0", "Int32")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Dt1.IP") == "192.168.1.20" && D(io.ReadIOTag("IO.Dt1.Port")) == 502),
                    $"{io.ReadIOTag("IO.Dt1.IP")} {io.ReadIOTag("IO.Dt1.Port")}");
                Assert.True(io.WriteIOTag("IO.Dt1.Port", 8080));
                Assert.True(WaitFor(() => slave.Slave.Holding[10] == 8080 && D(io.ReadIOTag("IO.Dt1.Port")) == 8080));
                // The other one-register settings are written the same way.
                Assert.True(io.WriteIOTag("IO.Dt1.ProgramPort", 9999));
                Assert.True(io.WriteIOTag("IO.Dt1.WorkState", 2));
                Assert.True(WaitFor(() => slave.Slave.Holding[11] == 9999 && slave.Slave.Holding[20] == 2), $"{slave.Slave.Holding[11]} {slave.Slave.Holding[20]}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void DranoTia_Rtu_WritesHoldingRegistersAndCoilsAtTheirAddresses()
        {
            using var slave = new RtuSlave();
            slave.Slave.Holding[30] = 7;
            var project = Start(DranoTia("Dt2", slave,
                IoTag("HR30", "Int16IOTag", "HR", "30", "Int16"),
                IoTag("HR40", "Int32IOTag", "HR", "40", "Int32", length: 2, max: 100000),
                IoTag("C3", "BoolIOTag", "C", "3", "Boolean")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Dt2.HR30")) == 7), $"{io.ReadIOTag("IO.Dt2.HR30")}");
                Assert.True(io.WriteIOTag("IO.Dt2.HR30", 1234));
                Assert.True(io.WriteIOTag("IO.Dt2.HR40", 70000));
                Assert.True(io.WriteIOTag("IO.Dt2.C3", true));
                Assert.True(WaitFor(() => slave.Slave.Holding[30] == 1234 && slave.Slave.Holding[40] == 1 && slave.Slave.Holding[41] == 0x1170 && slave.Slave.Coils[3]),
                    $"{slave.Slave.Holding[30]} {slave.Slave.Holding[40]} {slave.Slave.Holding[41]} {slave.Slave.Coils[3]}");
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Dt2.HR40")) == 70000), $"{io.ReadIOTag("IO.Dt2.HR40")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void DranoTia_Rtu_ReadsFarApartRegistersInRequestsOfTheAreaSize()
        {
            using var slave = new RtuSlave();
            slave.Slave.Holding[0] = 11;
            slave.Slave.Holding[300] = 22;
            var project = Start(DranoTia("Dt3", slave,
                IoTag("HR0", "Int16IOTag", "HR", "0", "Int16"),
                IoTag("HR300", "Int16IOTag", "HR", "300", "Int16")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Dt3.HR0")) == 11 && D(io.ReadIOTag("IO.Dt3.HR300")) == 22),
                    $"{io.ReadIOTag("IO.Dt3.HR0")} {io.ReadIOTag("IO.Dt3.HR300")}");
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
