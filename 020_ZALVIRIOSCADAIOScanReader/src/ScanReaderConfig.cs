/*
 * Holds the framing a scanner reader uses: an optional start byte and a terminator, which defaults
 * to carriage return. ClassType reports the type's full name and module name, and its setter
 * ignores any value. ToString joins the two flags with a semicolon.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;

namespace ZALVIRIO.SCADA.IO.ScanReader
{
    public class ScanReaderConfig : PlcProtocolConfig
    {

        public override string ClassType
        {
            get => typeof(ScanReaderConfig).FullName + "," + typeof(ScanReaderConfig).Assembly.ManifestModule.Name;
            set { }
        }
        public StartFlag StartChar { get; set; }

        public EndFlag EndChar { get; set; } = EndFlag.CR;
        public override string ToString()
        {
            return string.Format("{0};{1}", StartChar, EndChar);
        }
    }

    public enum StartFlag
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 文本开始
        /// </summary>
        STX = 0x02,

        /// <summary>
        /// 询问
        /// </summary>
        ENQ = 0x05,
    }
    /// <summary>
    /// The device handler turns CR_LF into the two bytes carriage return then line feed; every
    /// other flag is matched as its own single byte.
    /// </summary>
    public enum EndFlag
    {
        /// <summary>
        /// 回车
        /// </summary>
        CR = '\r',

        /// <summary>
        /// 换行
        /// </summary>
        LF = '\n',

        /// <summary>
        /// 文本结束
        /// </summary>
        ETX = 0x03,
        /// <summary>
        /// 回车换行
        /// </summary>
        CR_LF = 0x0F

    }
}
