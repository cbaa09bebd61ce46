/*
 * Holds channel settings shared by every channel type: work mode, command interval, read and write
 * buffer sizes, and timeouts.
 */
using ZALVIRIO.SCADA.Common.Repository;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOCore.Channel
{
    /// <summary>
    /// 通道的公共配置，包括通讯模式，通讯命令间隔，通道read缓冲区大小，通道超时时间
    /// </summary>
    public class ChannelConfig
    {
        public ChannelMode ChannelMode { get; set; }
        public int CommandInterval { get; set; }
        private int _readBufferSize = 102400;
        public int ReadBufferSize
        {
            get
            {
                // A stored size of 1024 or less reads back as 102400: setting 512 yields 102400,
                // while 2048 is kept.
                if (_readBufferSize <= 1024)
                    return 100 * 1024;
                return _readBufferSize;
            }
            set { _readBufferSize = value; }
        }
        public int ReadTimeout { get; set; } = 1000;
        public int WriteTimeOut { get; set; } = 1000;
        public int WriteBufferSize { get; set; } = 1024;
    }
}
