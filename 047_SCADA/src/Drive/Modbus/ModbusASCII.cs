/*
 * Modbus ASCII master: builds ModbusASCIICmd commands from register names and exchanges them over
 * the shared channel, collecting each reply up to CR LF into a ModbusASCIIMessage for decoding.
 */
using System.Text;
using System.IO.Ports;
using SCADA.Comm;
using SCADA.Attr;
using System.ComponentModel;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// Modbus ASCII协议
    /// </summary>
    [Company("莫迪康(Modicon)")]
    [DisplayName("ModbusASCII(主站)")]
    [Description("ModebusASCII通信 地址范围:000001~065536、100001~165536、400001~465536、300001~365536、")]
    public class ModbusASCII : BaseModbus
    {
        
        public ModbusASCII(IComm comm, int address) : base(comm, address)
        {
            this.CodeType = SCADA.CodeType.ASCII;
            TargetDevice = "ModbusASCII";
        }
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {

            var msg = new ModbusASCIIMessage(this, cmd.RegArea);//设置缓冲区位响应编码

            // Locking the channel serialises exchanges. The MinInterval pause happens inside the
            // lock, so the next caller waits out the gap before sending.
            lock (Comm)
            {
                msg.MessageBody = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 13, 10 } });//指定响应的字节

                if (Comm.MinInterval > 0) System.Threading.Thread.Sleep(Comm.MinInterval);
            }
            return msg;
        }

        /// <summary>
        /// ModbuxASCII读取命令
        /// </summary>
        /// <param name="regName">格式为 1、线圈  C100、000100；2、离散输入  DI100、100100；3、保持寄存器  HR100、400100；4、输入寄存器  IR100、300100</param>
        /// <param name="dataDirect"></param>
        /// <param name="dataLength"></param>
        internal override BaseModbusCmd CreateCmd(string regName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {
            // FunCode is left at its default here. WriteReg sets it for writes, and reads take
            // their code from the area.
            var cmd = new ModbusASCIICmd()
            {
                DeviceAddress = DeviceAddress,
                RegArea = GetRegArea(regName),
                DataDirect = dataDirect,
                DataLength = dataLength,
                Address = regName.ModbusAddrParse(),
            };
            return cmd;
        }

    }



}
