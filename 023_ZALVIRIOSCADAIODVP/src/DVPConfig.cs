/*
 * Settings for the DVP protocol driver: PlcProtocolConfig extended with the PLC model and the
 * communication mode, which defaults to ASCII.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.DVP
{
    public class DVPConfig : PlcProtocolConfig
    {
        /// <summary>
        /// The setter discards assigned values, so the reported type string is always the full type
        /// name, a comma, then the manifest module file name.
        /// </summary>
        [Browsable(false)]
        public override string ClassType { get => typeof(DVPConfig).FullName + "," + typeof(DVPConfig).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// Plc类型
        /// </summary>
        public DetalPLCTypes PLCType { get; set; }


        /// <summary>
        /// 通信方式
        /// </summary>
        public CommunicationModel CommunicationModel { get; set; } = CommunicationModel.ASCII;

        /// <summary>
        /// 转为字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The output has four comma-separated fields and omits PLCType.
            return string.Format("{0},{1},{2},{3}", 
                this.DeviceNo,
                this.MaxPackageLength, 
                CommunicationModel,
                this.StringFormat);
        }
    }
}
