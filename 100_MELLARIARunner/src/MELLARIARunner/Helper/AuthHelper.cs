/*
 * Enforces the software license for the runner process. Start hooks a status-change handler and a
 * limit-check callback into SoftAuthorizationManager, then asks it to check. The callback compares
 * the loaded project's device count and IO tag count with the license limits. The handler ends the
 * process on expiry or trial end. The static isFirst flag links successive status events: an
 * expiry only stops the process once a no-license status has been seen.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Linq;
using System.Net.Http;

namespace MELLARIARunner.Helper
{
    public class AuthHelper
    {
        /// <summary>
        /// 是否第一次进入模式
        /// </summary>
        private static bool isFirst = true;

        public void Start()
        {
            SoftAuthorizationManager.SoftAuthorizationChangedEvent += SoftAuthorizationChangedEvent;
            SoftAuthorizationManager.OnAuthorizationCheck = license => { return CheckAuthorization(license); };
            // The handler and the callback are attached before the check is requested, so the
            // check can already use them.
            SoftAuthorizationManager.CheckSoftAuthorization();
        }

        public void Stop()
        {
            SoftAuthorizationManager.SoftAuthorizationChangedEvent -= SoftAuthorizationChangedEvent;
        }

        /// <summary>
        /// Returns an empty string when both limits hold or are unset. Lifted comparisons on the
        /// nullable limits are false when a limit is null, so an unset limit never fails. The tag
        /// check runs only when the device check produced no message: MaxDeviceCount 5 with 7
        /// devices reports the device shortfall and skips the tag count.
        /// </summary>
        private static string CheckAuthorization(LicenseInfo licenseInfo)
        {
            var project = ServerHostManager.GetServerHost()?.Project;
            var devices = project?.Objects?.Values.OfType<ZALVIRIO.SCADA.IOCore.Device.BaseDevice>();
            var msg = "";
            if (devices != null && licenseInfo?.MaxDeviceCount != null && licenseInfo?.MaxDeviceCount < devices.Count())
            {
                msg = $"设备数量授权不足, 当前有{devices.Count()}设备,授权只允许{licenseInfo?.MaxDeviceCount}台设备";
            }

            if (devices != null && string.IsNullOrEmpty(msg) && licenseInfo?.MaxTagCount != null && licenseInfo?.MaxTagCount < devices.Sum(t => t.IoTags.Count))
            {
                msg = $"IOTag数量超出了授权允许的数量, 当前有{devices.Sum(t => t.IoTags.Count)}点,授权只允许{licenseInfo?.MaxTagCount}点";
            }
            return msg;
        }

        public static void SoftAuthorizationChangedEvent(object sender, EventArgs e)
        {
            if (e is not AuthorizationChangedEventArgs authorizationChangedEventArgs)
            {
                return;
            }

            if (authorizationChangedEventArgs.AuthorizationStatus == AuthorizationStatus.Expire || authorizationChangedEventArgs.AuthorizationStatus == AuthorizationStatus.TrialOver)
            {
                // An expiry before any None status is ignored. After one, the monitor is told not
                // to restart this program and the process exits with code 0.
                if (!isFirst)
                {
                    //授权失效,终止SMDC
                    Logger.Info("授权过期或者试用时间结束，停止运行工程");

                    //初始化授权通知Monitor停止启动SMDC
                    DisableProgram();

                    //关闭SMDC进程
                    Environment.Exit(0);
                }
            }
            else if (authorizationChangedEventArgs.AuthorizationStatus == AuthorizationStatus.None)
            {
                isFirst = false;
                Logger.Warn("没有检测到软授权，进入两小时的演示模式");
            }
        }

        /// <summary>
        /// 初始化授权变更时通知Monitor停止进程
        /// </summary>
        public static void DisableProgram()
        {
            try
            {
                var processPath = Environment.CurrentDirectory;
                var processId = Environment.ProcessId;
                var url = $"http://localhost:7696/MultiProcess/DisableProgram?processPath={processPath}&processId={processId}";

                //调用接口
                HttpClient httpClient = new HttpClient();
                // The call blocks until the monitor answers, so the notice goes out before
                // Environment.Exit runs. Any failure is only logged, and the exit still follows.
                var result = httpClient.GetAsync(url).GetAwaiter().GetResult();
            }
            catch (System.Exception ex)
            {
                Logger.Error("通知Monitor停止进程失败：" + ex.Message);
            }
        }
    }
}
