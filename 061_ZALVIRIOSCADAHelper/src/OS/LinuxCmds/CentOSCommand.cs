/*
 * LinuxCommand variant for Red Hat and CentOS, marked in its Command attribute by two release-text
 * patterns anchored with ^. It uses rpm packages and reinstalls by erasing the installed package
 * before installing the file. NTP reads and writes go to ChronyManager, which reads and edits
 * /etc/chrony.conf and drives chronyd through systemctl via LinuxCommand.Bash. NTP failures are
 * logged through Logger and never reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;

namespace ZALVIRIO.SCADA.Helper.OS.LinuxCmds
{
    [Command("^Red Hat Enterprise Linux", "^CentOS Linux release")]
    public class CentOSCommand : LinuxCommand
    {
        public override string PackageSuffix => "rpm";

        /// <summary>
        /// The installed MELLARIARun package is erased before the new file is installed, so a reinstall
        /// does not fail on a package that is already present.
        /// </summary>
        protected override List<string> GenerateReInstallScript(string fullName)
        {
            // The path is quoted so that a path with spaces stays one argument.
            return new List<string>
            {
                "rpm -e MELLARIARun",
                $"rpm -i \"{fullName}\""
            };
        }

        public override void CheckOtherUpdate(InvokeMessage invokeMessage)
        {
        }

        public override void GetNTP(OSCommand.NTPContext ntpContext)
        {
            try
            {
                ChronyManager manager = new ChronyManager();
                OSCommand.NTPContext novaNtpContext = manager.ReadNTPContext();
                // Fields are copied into the caller's object instead of replacing it; on failure
                // that object keeps its previous values.
                ntpContext.EnableNTPClient = novaNtpContext.EnableNTPClient;
                ntpContext.EnableNTPServer = novaNtpContext.EnableNTPServer;
                ntpContext.NTPServerIP = novaNtpContext.NTPServerIP;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        public override void SetNTP(OSCommand.NTPContext ntpContext)
        {
            try
            {
                ChronyManager manager = new ChronyManager();
                manager.SetNTPContext(ntpContext);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
    }

    /// <summary>
    /// Chrony时间同步工具
    /// </summary>
    class ChronyManager
    {
        private const string ChronyDService = "chronyd.service";
        private const string ConfFullName = "/etc/chrony.conf";

        /// <summary>
        /// 读取NTPContext
        /// </summary>
        public OSCommand.NTPContext ReadNTPContext()
        {
            //是否是在配置文件里
            if (!File.Exists(ConfFullName) || !IsChronyRunning())
            {
                // A missing file and a stopped chronyd both report a fresh NTPContext, so a
                // configured but stopped service reads as NTP disabled.
                return new OSCommand.NTPContext();
            }

            string[] ntpSetting1 = File.ReadAllLines(ConfFullName);

            //是否是内部的ntp服务器
            List<string> serverIps = new List<string>();
            bool isNTServer = false;
            foreach (string line in ntpSetting1)
            {
                if (line.StartsWith("server "))
                {
                    string[] sArr = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // The second token is the host, so "server ntp1 iburst" gives "ntp1";
                    // commented "#server" lines do not match.
                    serverIps.Add(sArr[1]);
                }

                if (line.StartsWith("local "))
                {
                    isNTServer = true;
                }
            }

            // The first server line is reported, and client mode counts as on whenever any server
            // line exists.
            return new OSCommand.NTPContext
            {
                NTPServerIP = serverIps.FirstOrDefault(),
                EnableNTPClient = serverIps.Count > 0,
                EnableNTPServer = isNTServer
            };
        }

        /// <summary>
        /// 设置NTPContext
        /// </summary>
        public void SetNTPContext(OSCommand.NTPContext ntpContext)
        {
            if (ntpContext == null || (ntpContext.EnableNTPClient && string.IsNullOrWhiteSpace(ntpContext.NTPServerIP)))
            {
                // Nothing is written or restarted when the context is null or when client mode has
                // no server address.
                return;
            }

            List<string> ntpSettings = File.ReadAllLines(ConfFullName).ToList();
            bool hasChanged = false;
            if (ntpContext.EnableNTPClient)
            {
                string startContent = $"server {ntpContext.NTPServerIP}";
                // The check is by prefix, so an existing "server ntp10" also counts for "ntp1". A
                // new line goes first, so ReadNTPContext reports it as the server.
                if (ntpSettings.All(line => !line.StartsWith(startContent)))
                {
                    ntpSettings.Insert(0, $"{startContent} iburst");
                    hasChanged = true;
                }
            }

            // Lines are only ever added, never removed, so turning client or server mode off
            // leaves the file unchanged.
            if (ntpContext.EnableNTPServer)
            {
                if (ntpSettings.All(line => !line.StartsWith("local ")))
                {
                    ntpSettings.Add("local stratum 10");
                    hasChanged = true;
                }

                if (ntpSettings.All(line => !line.StartsWith("allow ")))
                {
                    ntpSettings.Add("allow");
                    hasChanged = true;
                }
            }

            if (hasChanged)
            {
                File.WriteAllLines(ConfFullName, ntpSettings);
            }

            // chronyd is restarted even when the file did not change.
            LinuxCommand.Bash($"systemctl restart {ChronyDService}");
        }

        /// <summary>
        /// 是否在运行
        /// </summary>
        public bool IsChronyRunning()
        {
            string status = LinuxCommand.Bash($"systemctl status {ChronyDService}");
            // Running is judged by the status text containing "Active: active (running)"; null
            // output counts as not running.
            if (status?.Contains("Active: active (running)") ?? false)
            {
                return true;
            }

            return false;
        }
    }
    
}
