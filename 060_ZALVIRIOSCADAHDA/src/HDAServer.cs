/*
 * Runs the history-data server as a Runner: Init creates the command and registers events, Load
 * reads HDAConfig from a file, and Start builds an HDAManager over that config. Database passwords
 * are kept encrypted on disk and as plain text in memory. Load decrypts them after reading, and
 * SaveAs encrypts them only for the save, then puts the plain values back. Stop drops the manager,
 * so a later Start builds a new one from the current config.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.HDA.Common;
using ZALVIRIO.SCADA.HDA.Manager;

namespace ZALVIRIO.SCADA.HDA
{
    public class HDAServer : Runner
    {
        /// <summary>
        /// Assembly-qualified type string in the form "full type name,module file name".
        /// </summary>
        public override string ClassType { get; set; } = $"{typeof(HDAServer).FullName},{typeof(HDAServer).Assembly.ManifestModule.Name}";

        public HDAConfig HDAConfig { get; set; }

        public HDAManager HDAManager { get; set; }

        public HDACommand HDACommand
        {
            get { return Command as HDACommand; }
            set { Command = value; }
        }

        public override bool Exit()
        {
            return true;
        }

        public override bool Init()
        {
            // The server begins Offline; only Start moves it to Running.
            Status = ControllerStatus.Offline;
            Command = new HDACommand(this);
            Helper.EventHelper.RegisterEvent();
            return true;
        }

        public override bool Load(string fileName)
        {
            // A failed load keeps any earlier config or falls back to an empty one, so Start
            // always has a config to work with.
            var isSucceed = base.Load(fileName, out HDAConfig config);
            if (isSucceed)
            {
                HDAConfig = config;
            }
            if (HDAConfig == null)
                HDAConfig = new HDAConfig();

            if (HDAConfig != null)
            {
                foreach (var item in HDAConfig.DataSources)
                {
                    // The file holds DES-encrypted passwords, as SaveAs writes them. Decrypting
                    // them here gives the database clients plain text.
                    if (!string.IsNullOrEmpty(item?.DatabaseConfig?.Config?.Password))
                    {
                        item.DatabaseConfig.Config.Password = SafetyHelper.DesDecrypt(item.DatabaseConfig.Config.Password);
                    }
                }
            }
            return isSucceed;
        }

        public override bool SaveAs(string fileName)
        {
            var passwords = new System.Collections.Generic.Dictionary<Database.Interfaces.IConnectionConfig, string>();

            if (HDAConfig != null)
            {
                foreach (var item in HDAConfig.DataSources)
                {
                    if (!string.IsNullOrEmpty(item?.DatabaseConfig?.Config?.Password))
                    {
                        // Keyed by the config object, so a config shared by several data sources
                        // is encrypted only once, not once per source.
                        if (!passwords.ContainsKey(item?.DatabaseConfig?.Config))
                        {
                            //暂存密码
                            passwords[item?.DatabaseConfig?.Config] = item.DatabaseConfig.Config.Password;
                            //加密密码
                            item.DatabaseConfig.Config.Password = SafetyHelper.DesEncrypt(item.DatabaseConfig.Config.Password);
                        }
                    }
                }
            }

            // The objects hold encrypted passwords only while this save runs.
            var save = base.Save(fileName, HDAConfig);

            if (HDAConfig != null)
            {
                //还原密码        
                foreach (var item1 in HDAConfig.DataSources)
                {
                    // Puts the plain password back on every source whose config was encrypted
                    // above, shared configs included.
                    if (item1?.DatabaseConfig?.Config != null)
                    {
                        if (passwords.ContainsKey(item1?.DatabaseConfig?.Config))
                        {
                            //密码恢复
                            item1.DatabaseConfig.Config.Password = passwords[item1?.DatabaseConfig?.Config];
                        }
                    }
                }
            }
            return save;
        }

        public override bool Start()
        {
            // The manager is given the config from Load and the host as its project, so Load
            // should run before Start.
            HDAManager = new HDAManager(HDAConfig, ModuleContext.Host);
            HDAManager.Start();
            Status = ControllerStatus.Running;
            return true;
        }

        public void RddcStart()
        {
            // With no manager yet, a redundancy start falls back to a full Start.
            if (HDAManager == null)
            {
                Start();
                return;
            }
            HDAManager.RddcStart();
        }

        public void RddcStop()
        {
            HDAManager?.RddcStop();
        }

        public override bool Stop()
        {
            HDAManager?.Stop();
            // Cleared so that RddcStart or Start afterwards builds a new manager.
            HDAManager = null;
            Status = ControllerStatus.Offline;
            return true;
        }
    }
}
