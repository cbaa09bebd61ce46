/*
 * A Q-series variant that keeps the SLMPASCII framing and only switches the X and Y areas to hex
 * addressing once the base constructor has run.
 */
using SCADA.Attr;
using System.ComponentModel;

namespace SCADA.Drive.Mitsubishi.SLMP
{
    /// <summary>
    /// 设备类协议类
    /// 命令结构 ：消息标识(4byte)+DataLength(4byte[Header + End])+Header(10byte)+Data+end(4byte)
    /// 响应消息：消息标识(消息标识)+DataLength(4byte)+Header(di0)+Data
    /// </summary>
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱Q系列SLMP/MC3E（ASCII）")]
    [Description("此协议支持 三菱 SLMP/MC3E(ASCII),Q系列、L系列、R系列")]
    public class QSLMPASCII : SLMPASCII
    {
        public QSLMPASCII(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {

        }
        public QSLMPASCII(Comm.IComm comm, int address) : base(comm, address)
        {
            // Find returns null when no area has that name, so the base must define areas named X
            // and Y.
            RegAreas.Find(t=>t.AreaName=="X").AddressType=AddressType.HEX;
            RegAreas.Find(t=>t.AreaName=="Y").AddressType=AddressType.HEX;
        }
    }
}
