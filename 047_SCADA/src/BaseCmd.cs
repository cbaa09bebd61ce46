using log4net;
using SCADA.Drive;
using System.Collections.Generic;

namespace SCADA
{
    /// <summary>
    /// 通讯命令消息体抽象类
    /// </summary>
    public abstract class BaseCmd
    {
        #region 属性
        /// <summary>
        /// 通讯日志记录实例
        /// </summary>
        public ILog Log { get; set; }

        /// <summary>
        /// 设备地址
        /// </summary>
        public int DeviceAddress { get; set; }

        /// <summary>
        /// 寄存器类型 （I线圈输入，Q线圈输出，IR保持寄存器输入,HR保持寄存器读写）
        /// </summary>
        public RegArea RegArea { get; set; }

        /// <summary>
        /// 数据流向  
        /// </summary>
        public DataDirect DataDirect { get; set; }

        /// <summary>
        /// 线圈或寄存器 起始地址
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// 写入参数
        /// </summary>
        public List<int> WriteParams { get; set; }

        /// <summary>
        /// 发送字符串
        /// </summary>
        public string SendStr
        {
            // Both string views are built from SendByte on every read, so they change as soon as
            // the bytes are reassigned.
            get => ScadaExtersion.ListToString(SendByte);
        }

        private List<byte> _sendByte;
        /// <summary>
        /// 发送字节数组
        /// </summary>
        public List<byte> SendByte
        {
            get => _sendByte;
            // Assigning the bytes marks the command as encoded, even when the list is null or
            // empty.
            set
            {
                _sendByte = value;
                IsCoded = true;
            }
        }



        /// <summary>
        /// 数据长度 (寄存器(字节)/线圈说明(位))
        /// </summary>
        public int DataLength { get; set; }

        /// <summary>
        /// 发送16进制字符串
        /// </summary>
        public string SendHexStr
        {
            get
            {
                return ScadaExtersion.ByteToHexStr(SendByte);
            }
        }

        /// <summary>
        /// 已编码
        /// </summary>
        protected bool IsCoded { get; set; } = false;

        /// <summary>
        /// 操作的寄存器地址区间
        /// </summary>
        public RegRange RegRange { get; set; }
        #endregion


        #region 方法 
        /// <summary>
        /// 通讯编码
        /// </summary>
        /// <returns></returns>
        public abstract List<byte> Encoding();

        /// <summary>
        /// 设备返回的报文
        /// </summary>
        public BaseMessage ResponseMessage { get; set; }

        #endregion

    }
}
