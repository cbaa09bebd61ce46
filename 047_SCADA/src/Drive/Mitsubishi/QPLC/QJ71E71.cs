/*
 * Driver for the QJ71E71 Ethernet module built on SLMPBin, adding a network number and its own
 * reply framing. CreateCmd produces a QCmd carrying NetID and the station. SendCmd sends it under
 * a lock on the shared Comm port and reads a 21-byte header whose length field gives the rest of
 * the reply. Unlike MC1E it does not return null; failures are reported through the message's
 * ErrorMsg.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace SCADA.Drive.Mitsubishi.QPLC
{
    /// <summary>
    /// 三菱QCPU模块 QJ71E71 QPLC
    /// </summary>
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱QJ71E71(MelSoft)")]
    [Description("此协议支持三菱QJ71E71(MelSoft) 端口号5002不可改,默认网络号 2")]
    public class QJ71E71 : SLMP.SLMPBin
    {
        public QJ71E71(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }

        /// <summary>
        /// Network number copied into every QCmd; defaults to 2.
        /// </summary>
        public int NetID { get; set; } = 2;

        public QJ71E71(IComm comm, int address) : base(comm, address)
        {
            RegAreas.ForEach(t =>
            {
                if (t.RegDataType == RegDataType.Bit)
                {
                    // Only bit areas are switched to a bit address layout; word areas keep
                    // SLMPBin's settings.
                    t.AddressWidth = AddressWidth.AddressLayoutBit;
                }
            });
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
MelSoftMessage returnMsg = new MelSoftMessage(this, cmd.RegArea) { Log = this.Log };
List<byte>responseMsg = null;            
            lock (Comm)
            {
                try
                {
// The reply header is 21 bytes, and the remaining length is the little-endian 16-bit value at
// bytes 19 and 20. For example, 0x0C at 19 and 0x00 at 20 gives 12.
ResponseInfo responseInfo = new ResponseInfo(SCADA.Comm.ResponseType.LengthAndUnknownFlag) { Length = 9 + 12, ComputeLengthFromData = (data) => { return (data[8 + 12] << 8) + data[7 + 12]; }};
                    responseMsg = Comm.ReadBytes(cmd.Encoding(), responseInfo);
                    if (responseMsg?.Count > 0)
                    {
returnMsg.MessageBody = responseMsg; 
                    }
                    else
                    {
returnMsg.ErrorMsg = this.GetType().Name + " 收据包头部长度不足" + (9 + 12) + "个字节"; 
                    }
                }
                catch (Exception ex)
                {
// Exceptions from encoding or the port are caught and reported in ErrorMsg, so the caller gets a
// message object in every case.
returnMsg.ErrorMsg = this.GetType().Name + " " + ex.Message; 
                }
            }

            return returnMsg;
        }

        protected override BaseCmd CreateCmd(RegArea area, int address, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {
            var returnCmd = new QCmd() { NetID = this.NetID, DataDirect = DataDirect, RegArea = area, Address = address, DataLength = DataLength, DeviceAddress = this.DeviceAddress };
            return returnCmd;
        }
    }
}
