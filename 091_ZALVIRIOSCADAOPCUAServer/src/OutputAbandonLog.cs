/*
 * Collects counts of discarded data and writes them as one summary log line per window instead of
 * one line per discard. The first discard opens a window by stamping its time. A timer checks
 * periodically and logs once the window is at least a minute old, then resets both the count and
 * the timestamp. Dispose flushes any pending count and shuts the timer down.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;

namespace ZALVIRIO.SCADA.OPCUAServer
{
    /// <summary>
    /// 丢弃数据日志输出
    /// </summary>
    public class OutputAbandonLog :IDisposable
    {
        /// <summary>
        /// 首次丢弃数据的时间，输出日志后重置
        /// </summary>
        private DateTime _lastOutputAbandonLogTime = DateTime.MinValue;
        /// <summary>
        /// 丢弃数量
        /// </summary>
        private int _abandonCount = 0;
        /// <summary>
        /// OPCUA服务器名称
        /// </summary>
        private string _serverName;

        /// <summary>
        /// 定时器
        /// </summary>
        private System.Threading.Timer _Timer { get; set; }
        /// <summary>
        /// 构造函数指定定时器
        /// </summary>
        public OutputAbandonLog(string serverName)
        {
            _serverName = serverName;
            // The first tick comes 5000 ms after construction and later ticks every 30000 ms. For
            // example, with a discard at 10 s, the ticks at 35 s and 65 s see 25 s and 55 s
            // elapsed and skip, and the tick at 95 s sees 85 s and logs.
            _Timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnTrick), this, 5000, 30000);
        }

        /// <summary>
        /// 定时器回调
        /// </summary>
        /// <param name="state"></param>
        private void OnTrick(object state)
        {
            // DateTime.MinValue means no window is open.
            if (_abandonCount > 0 && _lastOutputAbandonLogTime > DateTime.MinValue)
            {
                if ((DateTime.Now - _lastOutputAbandonLogTime).TotalMinutes >= 1)
                {
                    HandleOutputAbandonLog();
                }
            }
        }

        /// <summary>
        /// 输出丢弃消息日志
        /// </summary>
        private void HandleOutputAbandonLog()
        {
            Logger.Info($"{_serverName}发送客户端在{_lastOutputAbandonLogTime}到{DateTime.Now}期间，共丢弃数据{_abandonCount}条");
            // Resetting to MinValue closes the window, so the next discard starts a new one.
            _lastOutputAbandonLogTime = DateTime.MinValue;
            _abandonCount = 0;
        }

        /// <summary>
        /// 增加丢弃计数
        /// </summary>
        public void AddAbandonCount()
        {
            _abandonCount++;
            // Only the first discard of a window sets the time, so the logged range starts there.
            if (_lastOutputAbandonLogTime == DateTime.MinValue)
                _lastOutputAbandonLogTime = DateTime.Now;
        }

        /// <summary>
        /// 增加丢弃计数
        /// </summary>
        public void AddAbandonCount(int count)
        {
            // Adding 0 still opens a window, but OnTrick skips it until the count is positive.
            _abandonCount += count;
            if (_lastOutputAbandonLogTime == DateTime.MinValue)
                _lastOutputAbandonLogTime = DateTime.Now;
        }

        #region IDisposable Support
        public void Dispose()
        {
            if (_abandonCount > 0)
            {
                HandleOutputAbandonLog();
            }
            // Change(-1, -1) stops further callbacks before disposing. Because both the count and
            // the timer are cleared, a second Dispose does nothing.
            _Timer?.Change(-1, -1);
            _Timer?.Dispose();
            _Timer = null;
        }
        #endregion
    }
}
