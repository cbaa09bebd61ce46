/*
 * Holds the addressing and payload of one PLC request. A subclass sets station, register area,
 * start address and length, then implements Encoding to build the frame bytes. Assigning SendByte
 * stores the frame and marks the command as coded. SendStr and SendHexStr are computed from
 * SendByte on every read, so SendByte must be set before either is used.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Command
{
    /// <summary>
    /// 命令实体父类
    /// </summary>
    public abstract class BasePlcCommand
    {
        /// <summary>
        /// Backing store for SendByte; it stays null until a frame is assigned.
        /// </summary>
        private List<byte> _sendByte;

        #region Properties 

        /// <summary>
        /// 命令已经编码
        /// </summary>
        protected bool IsCoded { get; set; }

        /// <summary>
        /// 设备（站）地址
        /// </summary>
        public int DeviceAddress { get; set; }
        /// <summary>
        /// 寄存器区域
        /// </summary>
        public RegArea RegArea { get; set; }
        /// <summary>
        /// 读写的起始地址
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// 有效长度指的是网络中数据区域的长度;
        /// 但是数据存放是有一定的规则，与数据类型有关，
        /// 在编码时，需要设置为实际的长度
        /// </summary>
        public int DataLength { get; set; }

        public List<int> WriteParams { get; set; }
        public string SendStr => SendByte.ListToString();

        /// <summary>
        /// 发送数据
        /// </summary>
        public List<byte> SendByte
        {
            get { return _sendByte; }
            // Every assignment sets IsCoded, including an assignment of null, so the flag records
            // that encoding ran rather than that bytes exist.
            set
            {
                _sendByte = value;
                IsCoded = true;
            }
        }

        /// <summary>
        /// 发送数据的万16进制显示
        /// </summary>
        public string SendHexStr => SendByte.ByteToHexStr();

        /// <summary>
        /// 请求数据长度
        /// </summary>
        public RegRange RegRange { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Read;
        #endregion End Properties

        #region Abstract Methods
        /// <summary>
        /// 编码
        /// </summary>
        public abstract List<byte> Encoding();
        #endregion
    }
}
