/*
 * Acts as a controller derived from Runner that owns two services: one handles receiving data and
 * configuration, the other is the OPC UA server service. It reports its progress through Status.
 * Init must run before Start or Stop, because those methods call the services that Init creates.
 * Start starts only RecDataAndConfigService, while Stop stops both services. Exit relies on Stop.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using System;

namespace ZALVIRIO.SCADA.OPCUAServer
{
    public class OPCUAServer : Runner
    {
        #region 属性
        /// <summary>
        /// 日志类型
        /// </summary>
        public const string OPCUAServerStr = "MELLARIA OPC UA Server";
        /// <summary>
        /// 日志类型
        /// </summary>
        public const string OPCUAServerStr_ReceiveDataService = "MELLARIA OPC UA Server里与SMDC互联（接收地址和数据、发送数据）的服务";
        /// <summary>
        /// 日志类型
        /// </summary>
        public const string OPCUAServerStr__OPCUAServerService = "MELLARIA OPC UA Server里OPCUAServer服务";

        /// <summary>
        /// 单例
        /// </summary>
        private static OPCUAServer _instance = null;
        public override string ClassType
        {
            // Builds "full type name,module file name" from the type and its assembly's manifest
            // module. The empty setter discards any assigned value, so the getter always
            // recomputes the string.
            get { return typeof(OPCUAServer).FullName + "," + typeof(OPCUAServer).Assembly.ManifestModule.Name; }
            set { }
        }

        public RecDataAndConfigService RecDataAndConfigService { get; set; }
        public OPCUAServerService OPCUAServerService { get; set; }      
        #endregion

        #region 单例
        /// <summary>
        /// Creates the instance lazily, with no locking. If construction throws, the exception is
        /// logged and null is returned, and a later call tries again.
        /// </summary>
        public static OPCUAServer GetInstance()
        {
            if (_instance == null)
            {
                try
                {
                    _instance = new OPCUAServer();

                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
            return _instance;
        }
        public OPCUAServer()
        {
            // Any directly constructed instance replaces the singleton, so the last one
            // constructed is what GetInstance returns.
            _instance = this;
        }
        #endregion


        /// <summary>
        /// Both services receive this controller. Status is left at Initing here.
        /// </summary>
        public override bool Init()
        {
            Status = ControllerStatus.Initing;
            RecDataAndConfigService = new RecDataAndConfigService(this);
            OPCUAServerService = new OPCUAServerService(this);
            return true;
        }
        public override bool Start()
        {
            // Returning false on a second call keeps the receive service from being started twice.
            if (IsRunning)
            {
                return false;
            }
            Status = ControllerStatus.Starting;
            RecDataAndConfigService.Start();
            IsRunning = true;
            Logger.Info("MELLARIA OPC UA Server启动");
            Status = ControllerStatus.Running;
            return true;
        }
        public override bool Stop()
        {
            if (!IsRunning)
            {
                return false;
            }
            Status = ControllerStatus.Stopping;
            RecDataAndConfigService.Stop();
            OPCUAServerService.Stop();
            IsRunning = false;
            Logger.Info("MELLARIA OPC UA Server停止");
            Status = ControllerStatus.Stopped;
            return true;
        }
        /// <summary>
        /// Calls Stop only when running and reports success either way.
        /// </summary>
        public override bool Exit()
        {

            if (IsRunning)
            {
                Stop();
            }

            return true;
        }
        /// <summary>
        /// Loading and saving are no-ops that always report success.
        /// </summary>
        public override bool Load(string fileName)
        {
            return true;
        }
        public override bool SaveAs(string fileName)
        {
            return true;
        }
    }
}
