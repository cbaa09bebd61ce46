/*
 * Singleton that starts and stops the gateway's background services for one Edge. Edge.Start sets
 * Edge and EdgeConfig before calling Start. Start then fetches each service's singleton, hands it
 * the shared RegisterConfig or HealCheckConfig, and starts health checking, registration and data
 * sync in that order. Stop shuts those services down in parallel and clears the manager singleton,
 * so the next Edge.Start gets a new manager. ConfigManager and EdgeCommand persist their config
 * changes through SaveConfig.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.EdgeGateway.Config;
using ZALVIRIO.SCADA.EdgeGateway.Service;
using System;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.EdgeGateway
{
    /// <summary>
    /// 网关管理器
    /// </summary>
    public class EdgeGatewayManager : BaseService<EdgeGatewayManager>
    {
        private RegisterService RegisterService;
        private DataSyncService DataSyncService;
        private ListenService ListenService;
        private HealCheckService HealCheckService;

        public EdgeConfig EdgeConfig { get; set; }
        public Edge Edge { get; set; }

        public EdgeGatewayManager() { }

        public override bool ReStart()
        {
            return false;
        }


        public override bool Start()
        {
            IsRunning = true;
            ListenService = BaseService<ListenService>.GetInstance();
            ListenService.RegisterConfig = EdgeConfig.RegisterConfig;
            RegisterService = BaseService<RegisterService>.GetInstance();
            RegisterService.RegisterConfig = EdgeConfig.RegisterConfig;
            DataSyncService = BaseService<DataSyncService>.GetInstance();
            HealCheckService = BaseService<HealCheckService>.GetInstance();
            // A config without a health-check section gets default settings here, so
            // HealCheckService is never handed null.
            if (EdgeConfig.HealCheckConfig==null)
            {
                EdgeConfig.HealCheckConfig = new HealCheckConfig();
            }
            HealCheckService.HealCheckConfig = EdgeConfig.HealCheckConfig;
            HealCheckService.Start();
            RegisterService.Start();
            DataSyncService.Start();
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            // Each Stop runs on its own task so a slow service does not delay the others; WaitAll
            // blocks until all three have returned.
            var tt1 = Task.Factory.StartNew(() => { RegisterService?.Stop(); });
            var tt2 = Task.Factory.StartNew(() => { DataSyncService?.Stop(); });
            var tt5 = Task.Factory.StartNew(() => { HealCheckService?.Stop(); });
            
            Task.WaitAll(tt1, tt2, tt5);
            // After these are cleared, the next GetInstance constructs new objects; the three
            // stopped services keep their existing singleton instances.
            BaseService<ListenService>.ClearInstance();
            BaseService<EdgeGatewayManager>.ClearInstance();
            return true;
        }

        public EdgeConfig GetConfig()
        {
            return EdgeConfig;
        }

        public void SaveConfig(EdgeConfig config)
        {
            try
            {
                // Copies the incoming settings onto the live EdgeConfig the services hold, then
                // makes the incoming object the Edge's config and writes it to disk. When config
                // is already EdgeConfig, as it is from EdgeCommand.SaveConfig, the copy changes
                // nothing.
                config.Clone(EdgeConfig);
                
                Edge.Config = config;
                Edge.Save();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }

        protected override bool Init()
        {
            return true;
        }
    }
}
