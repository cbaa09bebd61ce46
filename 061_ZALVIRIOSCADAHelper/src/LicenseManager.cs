/*
 * Watches the current licence on a one-shot timer that re-arms itself every 30 seconds. Assigning
 * LicenseInfo computes TargetTime, the moment the licence lapses. Start subscribes to power events
 * on Windows and schedules Execute. Each Execute reloads the licence when its file changes, then
 * checks the activation time, a backward clock jump, TargetTime and an optional hook. Any failure
 * is reported through OnAuthorizedExpires into the shared status on SoftAuthorizationManager. A
 * resume from sleep grants ten more minutes once the target has passed.
 */
using Microsoft.Win32;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZALVIRIO.SCADA.Helper
{
    class LicenseManager
    {
        private Timer _timer;
        /// <summary>
        /// Timer delay in milliseconds. The period passed with it is -1, so each tick fires once
        /// until Change re-arms it.
        /// </summary>
        private int _dueTime = 30 * 1000;

        /// <summary>
        /// Time of the last tick that passed the clock check; used to notice the clock moving
        /// backwards.
        /// </summary>
        private DateTime LastCheckTime = DateTime.Now;
        private DateTime TargetTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Set when the machine resumes from sleep, and read by the expiry branch of Execute.
        /// </summary>
        private bool _powerModesResume = false;

        /// <summary>
        /// Extra check run at the end of each tick; a non-empty returned message is reported as an
        /// expiry.
        /// </summary>
        public Func<LicenseInfo, string> OnAuthorizationCheck;



        private LicenseInfo _licenseInfo;

        public LicenseInfo LicenseInfo
        {
            get
            {
                return _licenseInfo;
            }
            set
            {
                // A null assignment is ignored and leaves the previous licence and target in
                // place.
                if (value!=null)
                {
                    TargetTime = DateTime.Now;
                    _licenseInfo = value;

                    // With neither an interval nor an expiry time, the target is the maximum date,
                    // so the licence never lapses.
                    if (_licenseInfo?.Interval == null)
                    {
                        if (_licenseInfo?.ExpiryTime == null)
                        {
                            TargetTime = DateTime.MaxValue;
                            return;
                        }
                    }

                    // The target starts from now and moves to the expiry time only if that is
                    // later; the interval is then added as hours. Example: expiry tomorrow with no
                    // interval gives tomorrow; interval 2 with no expiry gives now plus 2 hours.
                    if (_licenseInfo?.ExpiryTime!=null 
                        && _licenseInfo?.ExpiryTime > TargetTime)
                    {
                        TargetTime = (DateTime)_licenseInfo?.ExpiryTime;
                    }

                    if (_licenseInfo?.Interval != null
                        && _licenseInfo?.Interval > 0)
                    {
                        TargetTime = TargetTime.AddHours((int)_licenseInfo?.Interval);
                    }
                }
                
            }
        }

        public void Start()
        {
            // SystemEvents exist on Windows only; elsewhere subscribing throws PlatformNotSupportedException.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            }
            // First check runs after 30 s; Execute re-arms the timer itself.
            _timer = new Timer(Execute, null, _dueTime, -1);
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                _powerModesResume = true;
            }
        }

        public void Execute(object state)
        {
            // A changed licence file is validated. If it is valid, this manager is stopped and
            // checking restarts from scratch, which ends this tick. An invalid or missing file is
            // reported as illegal, and the tick carries on.
            if (SoftAuthorizationManager.IsAuthorizationChanged())
            {
                Logger.Info("授权发生变化，重新加载授权信息...");
                if (SoftAuthorizationManager.CheckAuthorizationFile(out LicenseInfo license))
                {
                    SoftAuthorizationManager.StopCheckSoftAuthorization();
                    SoftAuthorizationManager.CheckSoftAuthorization();
                    return;
                }
                else
                {
                    OnAuthorizedExpires($"授权文件被删除或者被破坏", AuthorizationStatus.IllegalOperation);
                }
            }

            //检查授权激活时间
            if (DateTime.Now < LicenseInfo.ActiveTime)
            {
                OnAuthorizedExpires($"请在{LicenseInfo.ActiveTime} 以后使用此授权");
            }
            // A LastCheckTime more than an hour later than now means the clock was set back. This
            // is checked only when the licence has an expiry time, and LastCheckTime is not
            // updated when the check fails.
            if (LicenseInfo.ExpiryTime != null 
                && ((TimeSpan)(LastCheckTime - DateTime.Now)).TotalHours > 1)
            {
                OnAuthorizedExpires($"检测到系统时间已被修改", AuthorizationStatus.IllegalOperation);
            }
            else
            {
                LastCheckTime = DateTime.Now;
            }

            // Past the target, the tick waits 30 s on the timer thread. After a resume it extends
            // the target by 10 minutes and re-arms. Otherwise it reports expiry without re-arming,
            // so no further ticks follow from here.
            if ((DateTime.Now - TargetTime).Ticks > 0)
            {
                Thread.Sleep(30000);
                if(_powerModesResume)
                {
                    _powerModesResume = false;
                    TargetTime = TargetTime.AddMinutes(10);
                    _timer.Change(_dueTime, -1);
                }
                else
                {
                    OnAuthorizedExpires("授权过期或者试用时间结束");
                }
            }
            else
            {
                // Still valid: the resume flag is cleared, so only a resume seen since the last
                // valid tick can extend the target.
                _powerModesResume = false;
                _timer.Change(_dueTime, -1);
            }

            if (OnAuthorizationCheck != null)
            {
                var checkMessage = OnAuthorizationCheck(LicenseInfo);
                if (!String.IsNullOrEmpty(checkMessage))
                {
                    OnAuthorizedExpires(checkMessage);
                }
            }
        }

        /// <summary>
        /// Writes the status and message into the shared AuthorizationInfo and raises the change
        /// event with this manager as sender; the status defaults to expired.
        /// </summary>
        private void OnAuthorizedExpires(string msg,AuthorizationStatus  authorization= AuthorizationStatus.AuthorizedExpired)
        {
            SoftAuthorizationManager.AuthorizationInfo.AuthorizationStatus = authorization;
            SoftAuthorizationManager.AuthorizationInfo.AuthorizationMsg = msg;
            SoftAuthorizationManager.SoftAuthorizationChangedEvent?.Invoke(this,
                new AuthorizationChangedEventArgs(SoftAuthorizationManager.AuthorizationInfo.AuthorizationStatus));
        }

        public void Stop()
        {
            // Disposing the timer stops further ticks; Start can later create a new one.
            _timer?.Dispose();
            _timer = null;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            }
        }
    }
}
