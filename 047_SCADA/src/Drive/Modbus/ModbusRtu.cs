/*
 * Modbus master driver that builds ModbusRtuCmd requests from register names and sends each one
 * through ModbusHelper's RTU path on its comm link.
 */
using System.ComponentModel;
using SCADA;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// ModbusRtu主站
    /// </summary>
    [Company("莫迪康(Modicon)")][DisplayName("ModbusRtu(主站)"), Description("ModbusRtu通信 地址范围:000001~065536、100001~165536、400001~465536、300001~365536、")]
    [DefaultCommWay(typeof(TcpComm),Port =502)]
    public class ModbusRtu : BaseModbus
    {
        public ModbusRtu(IComm comm, int address = 0x01) : base(comm, address)
        {
            TargetDevice = "ModbusRtu";
            CodeType= CodeType.Bin;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // The helper handles locking, reply framing and the minimum interval between requests.
            return ModbusHelper.ModbusRtuSendCmd(this, Comm, cmd, Log);
        }

        internal override BaseModbusCmd CreateCmd(string regName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {
            // The register address comes from parsing the name, and the area comes from
            // GetRegArea.
            return new ModbusRtuCmd() {
                DeviceAddress =DeviceAddress,
                RegArea = GetRegArea(regName),
                DataDirect =dataDirect,
                DataLength =dataLength,
                Address =ModbusTagExtersion.ModbusAddrParse(regName)
            };
        }
    }
}
