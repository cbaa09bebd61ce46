    /*
     * Holds the gateway settings as one object: the cluster node list, an exit password, an auth
     * flag and one sub-object per subsystem. The service reads and writes it as JSON, and Clone
     * copies a chosen set of values from this instance into another whose sub-objects already
     * exist.
     */
    using ZALVIRIO.SCADA.ApiGateway.Common;
    using ZALVIRIO.SCADA.ApiGateway.Config;

    namespace ZALVIRIO.SCADA.ApiGateway
    {
        /// <summary>
        /// Api网关配置
        /// </summary>
        public class ApiGatewayConfig
        {
            /// <summary>
            /// 集群服务节点
            /// </summary>
            private ServerInfo[] serverInfos;
            /// <summary>
            /// 集群服务节点
            /// </summary>
            public ServerInfo[] ServerInfos
            {
                get
                {
                    return serverInfos;
                }
                // Compares references, so assigning the same array again changes nothing, while an
                // array with equal contents still replaces the stored one.
                set
                {
                    if (serverInfos != value)
                    {
                        serverInfos = value;
                    }
                }
            }
            /// <summary>
            /// 获取或设置配置管理平台密码
            /// </summary>
            public string ExitPwd { get; set; } = "123456";
            /// <summary>
            /// 是否启用权限验证
            /// </summary>
            public bool Auth { get; set; }
            /// <summary>
            /// Api处理中心的配置
            /// </summary>
            public ApiProxyConfig ApiProxyConfig { get; set; }
            /// <summary>
            /// 注册中心配置
            /// </summary>
            public RegisterCenterConfig RegisterCenterConfig { get; set; }
            /// <summary>
            /// 健康检查配置
            /// </summary>
            public HealCheckConfig HealCheckConfig { get; set; }
            /// <summary>
            /// 权限认证配置
            /// </summary>
            public PermissionConfig PermissionConfig { get; set; }
            /// <summary>
            /// 日志管理配置
            /// </summary>
            public NLogConfig NLogConfig { get; set; }
            /// <summary>
            /// 浏览器容器配置
            /// </summary>
            public HMIServerConfig HMIServerConfig { get; set; }
            /// <summary>
            /// Writes this instance's values into the target, not the reverse. The target and its
            /// ApiProxyConfig, RegisterCenterConfig, HealCheckConfig, PermissionConfig and
            /// NLogConfig must be non-null, as must the same sub-objects here; otherwise a
            /// NullReferenceException stops the copy part-way. Target sub-objects are edited in
            /// place, and ExitPwd, Auth and HMIServerConfig are not transferred.
            /// </summary>
            public void Clone(ApiGatewayConfig config)
            {
                // The node array is shared by reference, so later edits to its elements show up in
                // both configs.
                config.ServerInfos = ServerInfos;
                //基础基础据
                config.ApiProxyConfig.Enable = ApiProxyConfig.Enable;
                config.ApiProxyConfig.RetryCount = ApiProxyConfig.RetryCount;
                config.ApiProxyConfig.RetryInterval = ApiProxyConfig.RetryInterval;
                config.ApiProxyConfig.Timeout = ApiProxyConfig.Timeout;
                config.ApiProxyConfig.Formatter = ApiProxyConfig.Formatter;
                //注册中心
                config.RegisterCenterConfig.IsRegister = RegisterCenterConfig.IsRegister;
                config.RegisterCenterConfig.Timeout = RegisterCenterConfig.Timeout;
                config.RegisterCenterConfig.Enable = RegisterCenterConfig.Enable;
                //健康监测
                config.HealCheckConfig.Interval = HealCheckConfig.Interval;
                config.HealCheckConfig.RetriesCount = HealCheckConfig.RetriesCount;
                config.HealCheckConfig.Timeout = HealCheckConfig.Timeout;
                config.HealCheckConfig.Enable = HealCheckConfig.Enable;
                //权限认证配置
                config.PermissionConfig.Enable = PermissionConfig.Enable;
                config.PermissionConfig.AdminUser = PermissionConfig.AdminUser;
                config.PermissionConfig.AdminPsw = PermissionConfig.AdminPsw;
                //日志记录配置
                config.NLogConfig.Enable = NLogConfig.Enable;
                config.NLogConfig.Ip = NLogConfig.Ip;
                config.NLogConfig.Port = NLogConfig.Port;
                config.NLogConfig.LogSaveDir = NLogConfig.LogSaveDir;
            }
        }
    }
