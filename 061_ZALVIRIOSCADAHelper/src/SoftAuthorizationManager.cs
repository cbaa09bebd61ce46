/*
 * Static entry point for software licensing. CheckSoftAuthorization builds the licence file path
 * from the gateway directory and validates the file. It stores the result in the shared
 * AuthorizationInfo, raises the change event, snapshots the file text, and hands the licence and
 * hook to the LicenseManager, which ticks on its own timer. That manager calls back
 * IsAuthorizationChanged and CheckAuthorizationFile; on a valid new file it calls
 * StopCheckSoftAuthorization and then CheckSoftAuthorization. CheckSoftAuthorization must run
 * first, because it sets the file path the other methods read.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.IO;
using System.Threading;
using System.Timers;

namespace ZALVIRIO.SCADA.Helper
{
    public class SoftAuthorizationManager
    {
        /// <summary>
        /// One manager instance, stopped and started again on each reload.
        /// </summary>
        private static LicenseManager _timeLimitManager = new LicenseManager();
        private static string _authorizationDir;
        private static string _authorizationFilePath;

        public static EventHandler SoftAuthorizationChangedEvent;//通知授权状态发生了变化
        /// <summary>
        /// Copied to the manager on each CheckSoftAuthorization, so it must be set before that
        /// call.
        /// </summary>
        public static Func<LicenseInfo, string> OnAuthorizationCheck;//授权检查钩子

        /// <summary>
        /// Shared status, read and written by both classes.
        /// </summary>
        public static AuthorizationInfo AuthorizationInfo = new AuthorizationInfo();

        /// <summary>
        /// File text seen at the last change check; null when the file was missing.
        /// </summary>
        private static string _lastTextContent { get; set; }


        /// <summary>
        /// 检查软授权
        /// </summary>
        public static void CheckSoftAuthorization()
        {
            _authorizationDir = GetAuthorizationDir();
            _authorizationFilePath = Path.Combine(_authorizationDir,
                SoftAuthorizationHelper.AuthorizationDir, $"{SoftAuthorizationHelper.FingerprintName}.{SoftAuthorizationHelper.FingerprintCertificateExtension}");
            // A valid file with no licence data gets an all-null licence, which the manager treats
            // as never lapsing.
            if (CheckAuthorizationFile(out LicenseInfo licenseInfo))
            {
                if (licenseInfo != null)
                {
                    AuthorizationInfo.LicenseInfo = licenseInfo;
                }
                else
                {
                    AuthorizationInfo.LicenseInfo = new LicenseInfo()
                    {
                        Interval = null,
                        ExpiryTime = null,
                        MaxDeviceCount = null,
                        MaxTagCount = null,
                        MaxUserCount = null,
                    };
                }
               
            }
            else
            {
                // Without a valid file, the licence already held in AuthorizationInfo is kept and
                // the manager computes its target from it.
                AuthorizationInfo.AuthorizationMsg = $"未检测到软授权，进入两小时的试用时间，试用期间如果未授权，两小时后程序将终止执行";
                AuthorizationInfo.AuthorizationStatus = AuthorizationStatus.Unauthorized;

                InvokeChangeEvent(AuthorizationInfo.AuthorizationStatus);
            }

            // Records the current file text so the first timer tick does not report a change.
            IsAuthorizationChanged();//刷新LastTextContent

            // The manager's setter computes its target time from this licence.
            _timeLimitManager.LicenseInfo = AuthorizationInfo.LicenseInfo;
            _timeLimitManager.OnAuthorizationCheck = OnAuthorizationCheck;
            _timeLimitManager.Start();
        }



        public static bool CheckAuthorizationFile(out LicenseInfo license)
        {
            // On success this also sets the Authorized status and raises the change event. On
            // failure it changes nothing and leaves reporting to the caller.
            if (CheckDetailAuthorizationInfo(out license))
            {
                AuthorizationInfo.AuthorizationMsg = "已授权";
                AuthorizationInfo.AuthorizationStatus = AuthorizationStatus.Authorized;
                InvokeChangeEvent(AuthorizationInfo.AuthorizationStatus);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retries once after 2 s when comparing the text throws. Reading the file is outside the
        /// try, so a read error propagates. Returns false with a null licence when the file is
        /// missing, does not match, or fails twice.
        /// </summary>
        private static bool CheckDetailAuthorizationInfo(out LicenseInfo license, int checkCount = 2)
        {
            if (File.Exists(_authorizationFilePath))
            {
                string fileText = File.ReadAllText(_authorizationFilePath);
                try
                {
                    if (SoftAuthorizationHelper.CompareAndGetTime(fileText, out license))
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    if (checkCount > 1)//最多尝试2次
                    {
                        Thread.Sleep(2000);
                        // checkCount 2 becomes 1 here, so the retry does not retry again.
                        return CheckDetailAuthorizationInfo(out license, checkCount = checkCount - 1);
                    }
                }
            }
            license = null;
            return false;
        }

        private static void InvokeChangeEvent(AuthorizationStatus authorizationStatus)
        {
            // Raised with a null sender; LicenseManager raises the same event with itself as
            // sender.
            SoftAuthorizationChangedEvent?.Invoke(null,
                new AuthorizationChangedEventArgs(authorizationStatus));
        }

        private static string GetAuthorizationDir()
        {
            return ScadaEnvironment.OSCommand.GetGatewayCurrentDir();
        }

        /// <summary>
        /// Compares the full file text with the last snapshot and stores the new text. A deletion
        /// counts as one change, because the text becomes null; a file missing at both checks gives
        /// null twice and no change.
        /// </summary>
        public static bool IsAuthorizationChanged()
        {
            string curtextContent = null;
            if (File.Exists(_authorizationFilePath))
            {
                curtextContent = File.ReadAllText(_authorizationFilePath);
            }

            if (curtextContent == _lastTextContent)
            {
                return false;
            }
            _lastTextContent = curtextContent;
            return true;
        }

    

        /// <summary>
        /// 停止试用软件
        /// </summary>
        public static void StopCheckSoftAuthorization()
        {
            // Disposes the manager's timer and drops its power event handler; the same manager is
            // reused by the next CheckSoftAuthorization.
            _timeLimitManager?.Stop();
        }
    }

    public class AuthorizationChangedEventArgs : EventArgs
    {
        public AuthorizationStatus AuthorizationStatus { get; set; }

        public AuthorizationChangedEventArgs(AuthorizationStatus authorizationStatus)
        {
            AuthorizationStatus = authorizationStatus;
        }
    }


    public class AuthorizationInfo
    {
        public AuthorizationStatus AuthorizationStatus { get; set; }

        /// <summary>
        /// 授权提示信息
        /// </summary>
        public string AuthorizationMsg { get; set; }


        /// <summary>
        /// 授权信息
        /// </summary>
        public LicenseInfo LicenseInfo { get; set; } =
            new LicenseInfo() { Interval = 2 };
    }
}
