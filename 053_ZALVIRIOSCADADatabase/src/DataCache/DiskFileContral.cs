/*
 * Tracks how full the drive holding a storage directory is, and notifies registered handlers each
 * time a polled check actually runs. Callers register thresholds with AddHandler. A Check call
 * proceeds only if no other check is running and Interval minutes have passed since the last one.
 * It then computes the used fraction of the drive and passes it to every handler, along with
 * whether it exceeds that handler's threshold. All handlers of one check share one DiskHandleData
 * instance. Stop makes later AddHandler and Check calls return without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.Utilities;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    /// <summary>
    /// 检查某个文件夹下各分区的空间
    /// actions 返回该分区占用的百分比：当0~1
    /// </summary>
    public class DiskLimitManager
    {
        /// <summary>
        /// Measured in minutes; Check compares it with TotalMinutes.
        /// </summary>
        public int Interval { get; private set; }
        public string Disk { get; private set; }

        private readonly IDbLog _log;
        private object _lock = new object();
        private List<DiskPercentHandler> _diskPercentHandlers = new List<DiskPercentHandler>();
        private object _lockObj = new object();
        /// <summary>
        /// 0 when idle and 1 while a check runs; it is flipped with Interlocked.CompareExchange.
        /// </summary>
        private int _isCheck;
        private bool _stopped;
        /// <summary>
        /// Starts at DateTime.MinValue, so for ordinary Interval values the first Check is not held
        /// back.
        /// </summary>
        private DateTime _lastCheckTime;

        public DiskLimitManager(string disk, int interval, IDbLog log)
        {
            Disk = disk;
            Interval = interval;
            _log = log;
        }

        /// <summary>
        /// Percent is a fraction from 0 to 1, compared against the used fraction of the drive. Only
        /// the first handler registered for a given threshold is kept.
        /// </summary>
        public void AddHandler(double percent, Action<object, bool, DiskHandleData> action, object obj)
        {
            if (_stopped)
            {
                return;
            }
            var percentHandle = new DiskPercentHandler { Percent = percent, Action = action, Obj = obj };

            lock (_lock)
            {
                // A second registration within 1e-7 of an existing threshold is dropped silently,
                // even if its action or state object differs.
                if (_diskPercentHandlers.Any(handler => DoubleEqual(handler.Percent, percent)))
                {
                    return;
                }

                _diskPercentHandlers.Add(percentHandle);
            }
        }

        private bool DoubleEqual(double a, double b)
        {
            return Math.Abs(a - b) < 0.0000001;
        }

        /// <summary>
        /// 是否正在检查磁盘空间。
        /// </summary>
        public bool IsChecking()
        {
            return _isCheck == 1;
        }

        public void Check()
        {
            try
            {
                // Only the caller that changes 0 to 1 continues; concurrent callers return at
                // once.
                if (System.Threading.Interlocked.CompareExchange(ref _isCheck, 1, 0) != 0)
                {
                    return;
                }

                //如果该判断器停止检查或者还没到达执行的时间
                if (_stopped || (DateTime.Now - _lastCheckTime).TotalMinutes < Interval)
                {
                    return;
                }

                // The timestamp is set before measuring, so if GetPercent throws, the next attempt
                // still waits a full Interval.
                _lastCheckTime = DateTime.Now;
                var percent = GetPercent();
                Handle(percent);
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
            }
            finally
            {
                _isCheck = 0;
            }
        }

        private void Handle(double percent)
        {
            List<DiskPercentHandler> lst = null;
            lock (_lock)
            {
                // Handlers run on a snapshot taken under the lock, outside it, so an AddHandler
                // call during the loop does not change the list being enumerated.
                lst = _diskPercentHandlers.ToList();
            }

            var diskHandleData = new DiskHandleData(percent);
            foreach (var handler in lst)
            {
                // The comparison is strict: with a threshold of 0.9, usage of 0.9 gives false and
                // usage of 0.95 gives true.
                handler.Fire(percent > handler.Percent, diskHandleData);
            }
        }

        private double GetPercent()
        {
            var diskSizeInfo = FilesSizeHelper.GetDiskSizeInfo(Disk);

            // Example: 20 GB free of 100 GB gives 0.2, so the method returns 0.8 used.
            var percent = diskSizeInfo.FreeSize / (double)diskSizeInfo.TotalSize;
            return 1 - percent;
        }

        /// <summary>
        /// 该判断器将永久失效
        /// </summary>
        public void Stop()
        {
            // No method clears this flag.
            _stopped = true;
        }
    }

    /// <summary>
    /// Pairs a threshold with its callback and with a caller-supplied object that is passed back as
    /// the callback's first argument.
    /// </summary>
    public class DiskPercentHandler
    {
        public double Percent { get; set; }
        public object Obj { get; set; }
        public Action<object, bool, DiskHandleData> Action { get; set; }

        public void Fire(bool flag, DiskHandleData diskHandleData)
        {
            // A handler with no Action does nothing when fired.
            Action?.Invoke(Obj, flag, diskHandleData);
        }
    }

    /// <summary>
    /// 处理数据
    /// </summary>
    public class DiskHandleData
    {
        /// <summary>
        /// Used fraction of the drive, from 0 to 1.
        /// </summary>
        public double CurrentPercent { get; private set; }

        /// <summary>
        /// 是否已经删除数据
        /// </summary>
        public bool DeletedOldData { get; set; }

        public DiskHandleData(double currentPercent)
        {
            CurrentPercent = currentPercent;
        }
    }

    public class FilePolicy
    {
        public int CachSize { get; set; }
    }
}
