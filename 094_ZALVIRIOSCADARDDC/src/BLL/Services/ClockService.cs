/*
 * Time-sync service built as a controller with no remote. On the reading side, CanReadChanged
 * opens once per sync cycle and ReadChanged returns the local time. On the applying side,
 * ResolveChanged compares the received time with the local clock and skips differences under 100
 * ms. Otherwise it passes the received time to SyncClockCommon's SetLocalTime. Image reads are off
 * because ImageEnabled is left unset.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.RDDC.BLL.Services.ClockServce;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.RDDC.Common;
using System;

namespace ZALVIRIO.SCADA.RDDC.BLL.Services
{
    public class ClockService : ServiceController
    {
        DateTime _syncDateTimeNow;
        /// <summary>
        /// The constructor clamps this to 1..30 minutes: 0 or less becomes 1, 45 becomes 30, and 10
        /// stays 10.
        /// </summary>
        int _syncCycleTimeMin = 1;
        DateTime _lastTime = DateTime.MinValue;
        public ClockService(ClockSync clockSync, IContainer container)
            : base(false, null, container)
        {
            ServiceName = "ClockService";
            _syncCycleTimeMin = clockSync.SyncCycleTime;
            if (_syncCycleTimeMin <= 0)
            {
                _syncCycleTimeMin = 1;
                return;
            }
            if (_syncCycleTimeMin > 30)
            {
                _syncCycleTimeMin = 30;
            }
        }

        public override bool CanReadChanged()
        {
            // _lastTime starts at MinValue, so the first call returns true. Math.Abs means a local
            // clock moved back by at least a cycle also triggers a read.
            if (Math.Abs((DateTime.Now - _lastTime).TotalMinutes) >= _syncCycleTimeMin)
            {
                _lastTime = DateTime.Now;
                return true;
            }
            return false;
        }

        public override object ReadChanged()
        {
            _syncDateTimeNow = DateTime.Now;
            Logger.Info($"读取时钟同步完成:{_syncDateTimeNow}");
            return _syncDateTimeNow;
        }
        public override void ResolveChanged(object changed)
        {
            try
            {
                var dateTimeNow = Convert.ToDateTime(changed);
                // For example, a received 12:00:00.050 against a local 12:00:00.000 gives 50 ms,
                // which is below the threshold and ignored.
                var iTimeSpanMill = Math.Abs((DateTime.Now - dateTimeNow).TotalMilliseconds);
                if (iTimeSpanMill < 100)
                {
                    return;
                }

                var sw = false;
                if (!sw)
                {
                    var pTime = new SyncClockCommon.SYSTEMTIME();
                    pTime.FromDateTime(dateTimeNow);
                    SyncClockCommon.Win32API.SetLocalTime(ref pTime);
                }

                Logger.Info($"时钟同步完成:{DateTime.Now.ToString()}{sw}");
            }
            catch (Exception ex)
            {
                // Conversion or clock-setting failures are recorded instead of being rethrown to
                // BusinessHandle.
                _container?.Monitor?.Record(ex.ToString());
            }
        }

        /// <summary>
        /// With a null target, BusinessHandle hands the raw Changed value here, and
        /// Convert.ToDateTime accepts either a DateTime or its text.
        /// </summary>
        public override object GetPopulatedObject(bool image)
        {
            return null;
        }
    }
}
