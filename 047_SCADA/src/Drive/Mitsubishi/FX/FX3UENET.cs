/*
 * Sets up the FX3U driver for FX3U/FX3GA Ethernet modules, with TCP as the default link. It fixes
 * the CPU type to FX3U and lowers the package limit to 96 words. On a non-serial link, FX3U's
 * baud-rate handshake is skipped.
 */
using SCADA.Attr;
using SCADA.Drive.Mitsubishi.FX;
using System;
using System.ComponentModel;

namespace SCADA.Drive.Mitsubishi.FX
{
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱 FX3U/FX3GA  ENET模块")]
    [Description("三菱 FX3U/FX3GA  PLC 使用 ENET模块通信包括 FX3U-ENET-ADP 和 FX3U-ENET-L 模块使用GxWorks端口," +
        "\r\nENET-ADP 默认端口5556,ENET-ADP UDP 端口 5558,ENET-L 默认端口5551")]
    [DefaultCommWay(typeof(Comm.TcpComm), IPAddress = "127.0.0.1", Port = 5556)]
    public class FX3UENET : FX3U
    {
        protected override int MaxPackageWordLength { get; set; } = 96;

        /// <summary>
        /// Null or empty address text becomes station 0; any other text must parse as an integer.
        /// </summary>
        public FX3UENET(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : Int32.Parse(address))
        {
        }

        public FX3UENET(Comm.IComm commWay, int addr) : base(commWay, addr)
        {
            FxType = FxType.FX3U;
            TargetDevice = "FX3U/FX3G/FX3S";
        }
    }
}
