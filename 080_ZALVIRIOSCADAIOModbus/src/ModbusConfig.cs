/*
 * Holds the settings for one Modbus device: bus device number, frame format, CRC byte order,
 * string encoding, a byte-swap order per data type and the frame length limit. Property
 * initializers supply the defaults. MaxPackageLength checks its range in its setter. ToString
 * builds a short comma-separated summary that lists only the settings that differ from a fixed
 * comparison value.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;
using System.Text;

namespace ZALVIRIO.SCADA.IO.Modbus
{
    /// <summary>
    /// Modbus协议配置
    /// </summary>
    public class ModbusConfig : ProtocolConfig
    {
        /// <summary>
        /// Backing field for MaxPackageLength, starting at 60 words. Only the setter's range check
        /// assigns it, so it stays within 1 to 120.
        /// </summary>
        private byte _maxPackageLength = 60;

        /// <summary>
        /// 总线设备号,[0-255]
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public byte DeviceNo { get; set; } = 1;

        /// <summary>
        /// 打包协议类型
        /// </summary>
        public ProtocolFormat ProtocolFormat { get; set; } = ProtocolFormat.TCP;

        /// <summary>
        /// CRC字节序
        /// </summary>
        public CRCFormat CRCFormat { get; set; } = CRCFormat.LH;

        /// <summary>
        /// 返回值字符制式
        /// </summary>
        public StringFormat StringFormat { get; set; } = StringFormat.ASCII;

        /// <summary>
        /// 内容字节交换方式
        /// </summary>
        public WordSwap StringSwap { get; set; } = WordSwap.SWAP21;

        /// <summary>
        /// Int16类型字节交换方式
        /// </summary>
        public WordSwap Int16Swap { get; set; } = WordSwap.SWAP21;

        /// <summary>
        /// Int32类型字节交换方式
        /// </summary>
        public DWordSwap Int32Swap { get; set; } = DWordSwap.SWAP2143;

        /// <summary>
        /// Real32类型字节交换方式
        /// </summary>
        public DWordSwap Real32Swap { get; set; } = DWordSwap.SWAP3412;

        /// <summary>
        /// Int64类型字节交换方式
        /// </summary>
        public LongSwap Int64Swap { get; set; } = LongSwap.SWAP78563412;

        /// <summary>
        /// Real64类型字节交换方式
        /// </summary>
        public LongSwap Real64Swap { get; set; } = LongSwap.SWAP78563412;

        /// <summary>
        /// 类名
        /// </summary>
        public override string ClassType
        {
            // Joins the type's full name and the manifest module file name with a comma. The
            // setter discards any assigned value, so a value read back from stored configuration
            // never replaces this one.
            get { return typeof(ModbusConfig).FullName + "," + typeof(ModbusConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        /// <summary>
        /// 打包帧一帧允许的最大长度(字)，上限120字
        /// </summary>
        public byte MaxPackageLength
        {
            get
            {
                return _maxPackageLength;
            }
            set
            {
                // Values outside 1 to 120 are dropped silently and the previous length is kept.
                // Setting 0 or 121 on a fresh instance leaves it at 60.
                if (value < 1 || value > 120)
                {
                    return;
                }

                _maxPackageLength = value;
            }
        }

        /// <summary>
        /// 返回配置的简短说明
        /// </summary>
        /// <returns>返回配置的简短说明</returns>
        public override string ToString()
        {
            // Starts with the device number (omitted when it is 0, but its comma is still written)
            // and the protocol format. Each later setting is appended only when it differs from
            // its comparison value. For example, DeviceNo 1 with TCP, StringFormat set to UTF8 and
            // only Int32Swap changed to SWAP3412 gives "1,TCP,SWAP3412".
            var result = new StringBuilder();

            if (this.DeviceNo > 0)
            {
                result.Append(this.DeviceNo.ToString());
            }

            result.Append(",");

            result.Append(this.ProtocolFormat.ToString());
            if (this.Int16Swap != WordSwap.SWAP21)
            {
                result.Append(",");
                result.Append(this.Int16Swap.ToString());
            }

            if (this.Int32Swap != DWordSwap.SWAP2143)
            {
                result.Append(",");
                result.Append(this.Int32Swap.ToString());
            }

            if (this.Real32Swap != DWordSwap.SWAP3412)
            {
                result.Append(",");
                result.Append(this.Real32Swap.ToString());
            }

            if (this.Int64Swap != LongSwap.SWAP78563412)
            {
                result.Append(",");
                result.Append(this.Int64Swap.ToString());
            }

            if (this.Real64Swap != LongSwap.SWAP78563412)
            {
                result.Append(",");
                result.Append(this.Real64Swap.ToString());
            }

            if (this.CRCFormat != CRCFormat.LH)
            {
                result.Append(",");
                result.Append(this.CRCFormat.ToString());
            }

            // This compares with UTF8, not with the ASCII initializer, so a fresh instance yields
            // "1,TCP,ASCII".
            if (this.StringFormat != StringFormat.UTF8)
            {
                result.Append(",");
                result.Append(this.StringFormat.ToString());
            }

            if (this.StringSwap != WordSwap.SWAP21)
            {
                result.Append(",");
                result.Append(this.StringSwap.ToString());
            }

            // 60 equals the backing field's initial value, so the length is listed only after it
            // has been changed.
            if (this.MaxPackageLength != 60)
            {
                result.Append(",");
                result.Append(this.MaxPackageLength.ToString());
            }

            return result.ToString();
        }
    }
}
