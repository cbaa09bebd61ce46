/*
 * Declares Delta AH500 and AS series PLC drivers that reuse the DVPTcp protocol over TCP and only
 * add configuration. AH500 sets its device text and DVPType, then adds three decimal-addressed
 * areas spanning addresses 0 to 255: SM as bits, SR and E as words. AS200 inherits all of that and
 * changes only the device text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using SCADA.Drive;
using SCADA.Comm;
using SCADA.Attr;

namespace SCADA.Drive.Delta
{
    [Company("台达(Delta)")]
    [DisplayName("台达AH500 CPU(TCP)")]
    [Description("此协议 支持台达 AH5xx CPU通信,默认端口 502")]
    [DefaultCommWay(typeof(TcpComm), Port = 502)]
    public class AH500 : DVPTcp
    {
        public AH500(IComm comm, int address) : base(comm, address)
        {
            TargetDevice = "Delta AH500 PLC";      
            DVPType = DVPTypes.AH500;
            RegAreas.Add(new RegArea() { AreaName = DVPAddressType.SM.ToString(),RegSample ="SM0~10", AreaDescription = "系统继电器(SM)", RegRanges = new List<RegRange> { new RegRange(0, 255) }, AddressWidth = AddressWidth.AddressLayoutBit, AddressType = AddressType.DEC, RegDataType = RegDataType.Bit });
            // SR and E words use CDAB order for four-byte values and EFGHABCD for eight-byte
            // values.
            RegAreas.Add(new RegArea() { AreaName = DVPAddressType.SR.ToString(), RegSample = "SR0~10", AreaDescription = "系统寄存器(SR)", RegRanges = new List<RegRange> { new RegRange(0, 255) }, AddressWidth = AddressWidth.AddressLayoutInt16, AddressType = AddressType.DEC, RegDataType = RegDataType.Word, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD });
            RegAreas.Add(new RegArea() { AreaName = DVPAddressType.E.ToString(), RegSample = "E0~10", AreaDescription = "报警寄存器(E)", RegRanges = new List<RegRange> { new RegRange(0, 255) }, AddressWidth = AddressWidth.AddressLayoutInt16, AddressType = AddressType.DEC, RegDataType = RegDataType.Word, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD });            
        }     
    }

    [Company("台达(Delta)")]
    [DisplayName("台达AS CPU(TCP)")]
    [Description("此协议 支持台达 ASxxx CPU通信,默认端口 502")]
    [DefaultCommWay(typeof(TcpComm), Port = 502)]
    public class AS200 : AH500
    {
        public AS200(IComm comm, int address) : base(comm, address)
        {
            TargetDevice = "Delta AS200 PLC";
            // Keeps the AH500 type, so AS200 is handled exactly like an AH500.
            DVPType = DVPTypes.AH500;
        }
    }
    }
