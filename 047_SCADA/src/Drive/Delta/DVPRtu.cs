/*
 * Drives Delta DVP CPUs over Modbus RTU. It reuses DVP's areas, address translation, read batching
 * and writes, but builds binary RTU commands and sends them through ModbusHelper.
 */
using System;
using System.ComponentModel;

using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;

namespace SCADA.Drive.Delta
{
    [Company("台达(Delta)")]
    [DisplayName("台达DVP CPU(RTU)")]
    [Description("此协议 支持台达 DVP CPU通信,默认参数 9600,E,7,1")]
    public class DVPRtu : DVP
    {
        public DVPRtu(IComm comm,int address) : base(comm, address)
        {
            // Switches the protocol's encoding from the ASCII default used by DVP to binary.
            CodeType = CodeType.Bin;
        }

        /// <summary>
        /// Area parsing and address translation match DVP.CreateCmd step for step; only the command
        /// type differs, so the RTU framing is produced when the command is encoded.
        /// </summary>
        internal override BaseModbusCmd CreateCmd(string RegName, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {
            string areaName = TagExtersion.AreaParse(RegName);
            RegArea area = base.GetRegArea(areaName);
            DVPAddressType addressType = (DVPAddressType)Enum.Parse(typeof(DVPAddressType), areaName);
            var modbusArea = DVPAddress.DVPAreaMap[addressType];
            ModbusRtuCmd cmd = new ModbusRtuCmd()
            {
                DeviceAddress = DeviceAddress,
                RegArea = modbusArea,
                DataDirect = DataDirect,
                DataLength = DataLength,
                Address = DVPAddress.GetDVPAddress(this.DVPType, addressType, TagExtersion.AddrParse(RegName, area.AddressType))

            };
            return cmd;
        }
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // Framing, sending and reply parsing are left to the shared Modbus RTU helper, which
            // also receives the log.
            return ModbusHelper.ModbusRtuSendCmd(this, Comm, cmd, Log);
        }
    }
}
