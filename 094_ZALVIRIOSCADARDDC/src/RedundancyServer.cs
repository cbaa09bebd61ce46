/*
 * Plugs the redundancy engine into the host as a controller with persisted settings. Load reads
 * the JSON settings, builds the InstanceContainer and the ServiceManager and links them both ways.
 * Init sets missing parent links and creates the script command. Start launches the manager and
 * subscribes to the host's switch notification, and Stop unsubscribes and stops the manager. Start
 * and Stop touch the manager only when redundancy is enabled and the host is not Switching.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Engine;
using ZALVIRIO.SCADA.RDDC.Helper;
using ZALVIRIO.SCADA.RDDC.Model;
using System;
using System.Diagnostics;
using System.IO;
using SCADA_Common = ZALVIRIO.SCADA.Common;
using SCADA_Repository = ZALVIRIO.SCADA.Common.Repository;
using SCADA_Rddc = ZALVIRIO.SCADA.Common.RDDC;

namespace ZALVIRIO.SCADA.RDDC
{
    public class RedundancyServer : BaseObject, IPlugIn, ZALVIRIO.SCADA.Common.PlugIn.IController, IPersistence
    {
        private bool _runOnce = true;
        private ServiceManager _serviceManager;

        /// <summary>
        /// 对象的完整路径
        /// </summary>
        [JsonIgnore]
        public override string FullName => Name;
        public ServiceManager ServiceManager => _serviceManager;
        /// <summary>
        /// 网络服务的引用
        /// </summary>
        [JsonIgnore]
        public INetService NetService { get; set; }
        /// <summary>
        /// 是否启用标志
        /// </summary>
        public bool IsEnable { get; set; }
        /// <summary>
        /// 插件运行类型
        /// </summary>
        public ZALVIRIO.SCADA.Common.PlugIn.RunMode RunMode { get; set; }

        /// <summary>
        /// 当前模块上下文信息
        /// </summary>
        [JsonIgnore]
        public ModuleContext ModuleContext { get; set; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 绝对全路径文件名称
        /// </summary>
        [JsonIgnore]
        public string FullFileName => ModuleContext != null && !Path.IsPathRooted(FileName)
                                                       ? Path.Combine(ModuleContext.HostDir, FileName)
                                                       : FileName;
        /// <summary>
        /// 脚本API对象
        /// </summary>
        [Script(ScriptType = ScriptType.Command, VisibleLevel = VisibleLevel.Script)]
        [JsonIgnore]
        public IBaseCommand Command { get; set; }
        /// <summary>
        /// 插件开发接口
        /// </summary>
        [JsonIgnore]
        public IPlugInDev PlugInDev { get; set; }
        /// <summary>
        /// 冗余服务器的保存/加载操作
        /// </summary>
        [JsonIgnore]
        public SCADA_Repository.IRepository Repository { get; set; }
        /// <summary>
        /// 冗余服务器是否正在运行
        /// </summary>
        [JsonIgnore]
        public bool IsRunning { get; private set; }
        /// <summary>
        /// 冗余服务器的状态
        /// </summary>
        [JsonIgnore]
        public ControllerStatus Status { get; set; }
        /// <summary>
        /// 冗余服务器的设置信息
        /// </summary>
        public RDDCSettings Settings { get; set; }

        /// <summary>
        /// 冗余服务器是否只更改一个服务状态
        /// </summary>
        public bool RunOnce
        {
            get { return _runOnce; }
            set { _runOnce = value; }
        }

        /// <summary>
        /// 冗余服务器退出
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            return true;
        }

        /// <summary>
        /// 加载冗余服务器
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // FullName on the child groups needs these Parent links to build its dotted path; a
            // child assigned through a setter may lack one, so it is set here only when missing.
            if (Settings.Communication.Parent == null)
            {
                Settings.Communication.Parent = Settings;
            }
            if (Settings.ProvidedServices.Parent == null)
            {
                Settings.ProvidedServices.Parent = Settings;
            }
            Status = ControllerStatus.Initialized;
            // _serviceManager is assigned only in Load, so Load must run before Init for the
            // command to hold the live manager; Init also dereferences Settings, which Load sets.
            Command = new RDDCCommand(this, _serviceManager);
            EventHelper.RegisterEvent();
            return true;
        }

        /// <summary>
        /// 冗余服务器加载冗余信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Load(string fileName)
        {
            // Reads from FullFileName, which joins a relative FileName with the module's host
            // directory (FileName rddc.json with HostDir C:\App gives C:\App\rddc.json); an
            // absolute FileName is used as it is.
            Repository = new SCADA_Repository.JsonRepository(FullFileName);
            Repository.Load(typeof(RDDCSettings));
            // When the repository yields no RDDCSettings model, a default instance is used, and
            // that instance is disabled because Enabled defaults to false.
            Settings = Repository.Model as RDDCSettings ?? new RDDCSettings();
            Settings.Parent = this;
            var container = new InstanceContainer(ModuleContext.Host, Settings);
            _serviceManager = new ServiceManager(container);
            // The container reads its session and grubs through this property, so it is linked
            // before the client grub is started below.
            container.ServiceManager = _serviceManager;
            // The early client start needs three things: redundancy is enabled, the manager
            // reports it can start, and the process name differs from the one excluded here.
            if (Settings.Enabled && _serviceManager.CanStart() && Process.GetCurrentProcess().ProcessName != "MELLARIADev")
            {
                _serviceManager.EarlierStartClientGrub();
            }
            return true;
        }

        /// <summary>
        /// 冗余服务器保存冗余信息
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            return SaveAs(FullFileName);
        }

        /// <summary>
        /// 冗余服务器另存为操作
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool SaveAs(string fileName)
        {
            // Each save creates a new repository for the given file with the current Settings as
            // its model, so Repository then refers to the last file written.
            Repository = new SCADA_Repository.JsonRepository(fileName)
            {
                Model = Settings
            };
            Repository.Save();
            return true;
        }

        /// <summary>
        /// 冗余服务器启动
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            try
            {
                Status = ControllerStatus.Starting;
                // While the host is switching, or when redundancy is disabled, the manager is left
                // alone and the status still moves to Running.
                if (ModuleContext.Host.State != ProjectState.Switching && Settings.Enabled)
                {
                    try
                    {
                        _serviceManager.Start();
                        // The handler is attached only when the manager's Start returns without
                        // throwing; after a logged exception the notification stays unsubscribed.
                        ModuleContext.Host.RDDCNotifyManager.RDDCNotifyInfoEvent += RDDCNotifyManager_RDDCNotifyInfoEvent;
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.Info(ex.ToString());
                    }
                }
                Status = ControllerStatus.Running;
                return true;
            }
            catch (Exception ex)
            {
                // An exception outside the inner block is logged, true is still returned and
                // Status stays at Starting.
                LoggerHelper.Info(ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// 工程通知物理切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RDDCNotifyManager_RDDCNotifyInfoEvent(object sender, SCADA_Rddc.RDDCNotifyInfoEventArgs e)
        {
            LoggerHelper.Info("工程通知冗余切换");
            // Every host notification requests an automatic switch, whatever the current role.
            _serviceManager.Switch(null, SwitchState.Auto);
        }

        /// <summary>
        /// 冗余服务器停机
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // Removing a handler that was never attached has no effect on a C# event, so this runs
            // whether or not Start subscribed.
            ModuleContext.Host.RDDCNotifyManager.RDDCNotifyInfoEvent -= RDDCNotifyManager_RDDCNotifyInfoEvent;
            Status = ControllerStatus.Stopping;
            Status = ControllerStatus.Stopped;
            // Uses the same enabled and not-switching test as Start; the null-conditional covers a
            // manager that Load never created.
            if (ModuleContext.Host.State != ProjectState.Switching && Settings.Enabled)
            {
                _serviceManager?.Stop();
            }
            return true;
        }
    }
}
