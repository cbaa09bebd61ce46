namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.ApiGateway.Model;

    /// <summary>
    /// The registered edges, keyed "ip:port" (the address a heartbeat names). Kept in
    /// EdgeInfos.cache next to the assembly so a restarted node still knows its edges.
    /// </summary>
    public class EdgeInfoService : BaseService<EdgeInfoService>
    {
        private string _cacheFile;

        public event Action<EdgeGatewayInfo> RegisterEvent;

        public event Action<EdgeGatewayInfo> UnRegisterEvent;

        public ConcurrentDictionary<string, EdgeGatewayInfo> Edge_Pairs { get; } = new ConcurrentDictionary<string, EdgeGatewayInfo>(StringComparer.OrdinalIgnoreCase);

        protected override bool Init()
        {
            _cacheFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "EdgeInfos.cache");
            return true;
        }

        public static string GetKey(string ip, int port)
        {
            return $"{ip}:{port}";
        }

        /// <summary>
        /// Reads the cached edges; nothing else changes.
        /// </summary>
        public void LoadCache()
        {
            try
            {
                if (!File.Exists(_cacheFile)) return;
                var infos = JsonConvert.DeserializeObject<EdgeInfos>(File.ReadAllText(_cacheFile));
                foreach (var edge in infos?.EdgeGateways ?? new System.Collections.Generic.List<EdgeGatewayInfo>())
                {
                    Edge_Pairs[GetKey(edge.Ip, edge.Port)] = edge;
                }
            }
            catch (Exception e)
            {
                Logger.Warn("读取边缘节点缓存失败:" + e.Message);
            }
        }

        private void SaveCache()
        {
            try
            {
                var infos = new EdgeInfos()
                {
                    EdgeGateways = Edge_Pairs.Values.ToList(),
                    DeviceInfos = Edge_Pairs.Values.SelectMany(m => m.DeviceInfos_Pairs.Values).ToList()
                };
                File.WriteAllText(_cacheFile, JsonConvert.SerializeObject(infos));
            }
            catch (Exception e)
            {
                Logger.Warn("保存边缘节点缓存失败:" + e.Message);
            }
        }

        /// <summary>
        /// Every known edge starts as lost: it stays listed only if its heartbeat comes back.
        /// </summary>
        public override bool Start()
        {
            LoadCache();
            foreach (var edge in Edge_Pairs.Values)
            {
                edge.LastHeartbeatTime = DateTime.MinValue;
            }
            IsRunning = true;
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            SaveCache();
            return true;
        }

        public override bool Restart()
        {
            Stop();
            return Start();
        }

        public override void InitConfig(BaseConfig config)
        {
        }

        public bool CheckEdgeExists(string key)
        {
            return !string.IsNullOrEmpty(key) && Edge_Pairs.ContainsKey(key);
        }

        /// <summary>
        /// Finds an edge by its key, ServerId, Ip or reported name.
        /// </summary>
        public EdgeGatewayInfo FindEdge(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (Edge_Pairs.TryGetValue(name, out var edge)) return edge;
            return Edge_Pairs.Values.FirstOrDefault(m => string.Equals(m.ServerId, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(m.EdgeBaseInfo?.Name, name, StringComparison.OrdinalIgnoreCase)
                || m.Ip == name);
        }

        public bool AddEdge(RegisterInfo registerInfo)
        {
            if (registerInfo == null || string.IsNullOrEmpty(registerInfo.Ip)) return false;
            var edge = new EdgeGatewayInfo()
            {
                ServerId = registerInfo.ServerId,
                Ip = registerInfo.Ip,
                Port = registerInfo.Port,
                ApiAddr = $"http://{registerInfo.Ip}:{registerInfo.Port}",
                RegisterTime = DateTime.Now,
                LastHeartbeatTime = DateTime.Now
            };
            Edge_Pairs[GetKey(edge.Ip, edge.Port)] = edge;
            SaveCache();
            RegisterEvent?.Invoke(edge);
            return true;
        }

        /// <summary>
        /// Removes the edge with this key, or every edge at this ip.
        /// </summary>
        public bool RemoveEdge(string ip)
        {
            var keys = Edge_Pairs.Where(m => string.Equals(m.Key, ip, StringComparison.OrdinalIgnoreCase) || m.Value.Ip == ip).Select(m => m.Key).ToList();
            var removed = false;
            foreach (var key in keys)
            {
                if (Edge_Pairs.TryRemove(key, out var edge))
                {
                    removed = true;
                    UnRegisterEvent?.Invoke(edge);
                }
            }
            if (removed) SaveCache();
            return removed;
        }

        /// <summary>
        /// Forgets the devices reported by the edges at this ip (they report them again).
        /// </summary>
        public void RemoveDevices(string ip)
        {
            foreach (var edge in Edge_Pairs.Values.Where(m => m.Ip == ip))
            {
                edge.DeviceInfos_Pairs.Clear();
            }
        }
    }
}
