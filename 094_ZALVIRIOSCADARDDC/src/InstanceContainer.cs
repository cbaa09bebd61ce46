/*
 * Acts as the shared context and factory of the redundancy engine. It holds the project, the
 * settings, one monitor and one business handle, and it builds the boot, services, sentinels,
 * socket endpoints, lock, session and commands, passing itself to each so they can reach that
 * shared state. At construction it finds the request-handle classes by reflection, and it later
 * splits them between the network entry and the primary service by their Primary and Grub flags.
 * The session, server grub and client grub are read through the ServiceManager property, which
 * must be assigned after construction before those getters return anything but null.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Engine;
using ZALVIRIO.SCADA.RDDC.Engine.Handle;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using SuperSocket = ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.RDDC.BLL;

namespace ZALVIRIO.SCADA.RDDC
{
    /// <summary>
    /// 实例容器
    /// </summary>
    public class InstanceContainer : IContainer
    {
        private readonly IProject _project;
        private readonly RDDCSettings _settings;
        private readonly IBusinessHandle _businessHandle;
        private readonly IMonitor _monitor;
        /// <summary>
        /// 请求操作
        /// </summary>
        private List<IRequestHandle> _requestHandles = new List<IRequestHandle>();

        /// <summary>
        /// 构造函数，初始化变量
        /// </summary>
        /// <param name="project"></param>
        /// <param name="settings"></param>
        public InstanceContainer(IProject project, RDDCSettings settings)
        {
            _project = project;
            _settings = settings;
            // Monitor and BusinessHandle are created before LoadInstance, so the handle
            // constructors, which receive this container, already find both set.
            _monitor = new Monitor(this);
            _businessHandle = new BusinessHandle(project, this);
            LoadInstance();
        }
        /// <summary>
        /// 从Engine的Handle目录下加载请求操作类
        /// </summary>
        private void LoadInstance()
        {
            // Matches every class whose namespace equals ZALVIRIO.SCADA.RDDC.Engine.Handle exactly
            // and that implements IRequestHandle; classes in sub-namespaces are not matched
            // because the comparison is by equality.
            var ts = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsClass && t.Namespace == "ZALVIRIO.SCADA.RDDC.Engine.Handle" && typeof(IRequestHandle).IsAssignableFrom(t));
            foreach (var t in ts)
            {
                // Each matched type needs a constructor that accepts this container; if none fits,
                // Activator throws and the container constructor fails with it.
                var o = Activator.CreateInstance(t, this);
                if(o != null)
                {
                    // The types were already filtered by IsAssignableFrom, so the cast succeeds
                    // and each created instance is added once, in the order GetTypes returned
                    // them.
                    var handle = o as IRequestHandle;
                    if (handle != null)
                        _requestHandles.Add(handle);
                }
            }
        }
        public IBusinessHandle BusinessHandle { get { return _businessHandle; } }
        public IProject Project { get { return _project; } }
        public RDDCSettings Settings { get { return _settings; } }
        public IMonitor Monitor { get { return _monitor; } }

        public IRddcLock RddcLock { get; set; }
        public object ServiceManager { get; set; }
        /// <summary>
        /// Casts the untyped ServiceManager property and yields null while it is unset or holds
        /// another type; ServerGrub and ClientGrub read it the same way.
        /// </summary>
        public IRddcSession RddcSession { get { return (ServiceManager as ServiceManager)?.RddcSession; } }
        public DateTime StartTime { get; set; }
        public ITag WorkStateTag { get; set; }
        public IGrub ServerGrub { get { return (ServiceManager as ServiceManager)?.Grub; } }
        public ITag IsRddcConnectedTag { get; set; }
        /// <summary>
        /// Alias of ServerGrub, returning the same instance.
        /// </summary>
        public IGrub Grub { get { return ServerGrub; } }
        public IClientGrub ClientGrub { get { return (ServiceManager as ServiceManager)?.ClientGrub; } }

        /// <summary>
        /// 创建主机主备态入口
        /// </summary>
        /// <param name="businessHandle"></param>
        /// <returns></returns>
        public IBoot CreateBoot(IBusinessHandle businessHandle)
        {
            return new Boot(businessHandle,this);
        }

        /// <summary>
        /// 创建网络操作入口
        /// </summary>
        /// <param name="socketServer"></param>
        /// <param name="serviceManager"></param>
        /// <returns></returns>
        public IGrub CreateGrub(SuperSocket.SocketServer socketServer, object serviceManager)
        {
            // Only handles with both Primary and Grub set go to the network entry, while
            // CreatePrimaryService takes those with Primary set and Grub clear. No handle reaches
            // both, and handles whose Primary is false go to neither. The Where is deferred, so
            // the filter runs when the receiver enumerates it.
            return new Grub(socketServer, serviceManager, this, _requestHandles.Where(item => item.Primary && item.Grub));
        }

        /// <summary>
        /// 创建握手包
        /// </summary>
        /// <returns></returns>
        public HandShakeInfo CreateHandShakePackage()
        {
            // Ticks is the time since StartTime in 100-nanosecond units: StartTime 10:00:00 and
            // now 10:00:05 give 50,000,000. If StartTime was never set it is DateTime.MinValue
            // (tick 0), and Ticks then equals the current time's full tick count.
            return new HandShakeInfo()
            {
                Ticks = DateTime.Now.Ticks - StartTime.Ticks,
                HostName = Dns.GetHostName(),
                State = _project.State,
                DefaultPrimary = _settings.ProvidedServices.DefaultPrimary
            };
        }

        /// <summary>
        /// 创建Primary服务处理者类PrimaryServic实例
        /// </summary>
        /// <param name="grub"></param>
        /// <returns></returns>
        public IRDDCService CreatePrimaryService(IGrub grub)
        {
            // Receives the Primary handles without the Grub flag, the complement of the set given
            // to CreateGrub.
            return new PrimaryService(grub, _businessHandle, this, _requestHandles.Where(item => item.Primary && !item.Grub));
        }
        /// <summary>
        /// 创建Manual切换哨兵类ManualSwitchSentinel实例
        /// </summary>
        /// <param name="serviceManager"></param>
        /// <param name="client"></param>
        /// <param name="timerCallback"></param>
        /// <returns></returns>
        public ISentinel CreateManualSwitchSentinel(object serviceManager, IClientGrub client, System.Threading.TimerCallback timerCallback, Action beforeStart)
        {
            return new ManualSwitchSentinel(serviceManager, client, this, timerCallback, beforeStart);
        }
        /// <summary>
        /// 创建备机服务处理者类StandbyService实例
        /// </summary>
        /// <param name="clientGrub"></param>
        /// <returns></returns>
        public IRDDCService CreateStandbyService(IClientGrub clientGrub)
        {
            return new StandbyService(clientGrub, _businessHandle,this);
        }
        /// <summary>
        /// 创建被动切换哨兵类PassiveSwitchSentinel实例
        /// </summary>
        /// <param name="serviceManager"></param>
        /// <param name="clientGrub"></param>
        /// <param name="timerCallback"></param>
        /// <returns></returns>
        public ISentinel CreatePassiveSwtichSentinel(object serviceManager, IClientGrub clientGrub, bool fromLocal, System.Threading.TimerCallback timerCallback, Action beforeStart)
        {
            return new PassiveSwitchSentinel(serviceManager, clientGrub, this, fromLocal, timerCallback, beforeStart);
        }
        /// <summary>
        /// 创建客户端网络操作入口
        /// </summary>
        /// <returns></returns>
        public IClientGrub CreateClientGrub()
        {
            return new ClientGrub(this);
        }

        /// <summary>
        /// 创建冗余锁
        /// </summary>
        /// <param name="clientGrub"></param>
        /// <returns></returns>
        public IRddcLock CreateRddcLock(IClientGrub clientGrub)
        {
            return new RddcLock(clientGrub,this);
        }
        /// <summary>
        /// 创建重新连接的哨兵类
        /// </summary>
        /// <param name="serviceManager"></param>
        /// <param name="clientGrub"></param>
        /// <param name="forceReconnect"></param>
        /// <param name="timerCallback"></param>
        /// <returns></returns>
        public ISentinel CreateReconnectSentinel(object serviceManager, IClientGrub clientGrub, bool forceReconnect, System.Threading.TimerCallback timerCallback, Action beforeStart)
        {
            return new ReconnectSentinel(serviceManager, clientGrub, this, forceReconnect, timerCallback, beforeStart);
        }

        public void Clear()
        {
        }

        /// <summary>
        /// 创建客户端操作类
        /// </summary>
        /// <returns></returns>
        public SuperSocket.SocketClient CreateSocketClient()
        {
            // Connects to the first remote IP only. The IPs getter never returns null, so an empty
            // list gives a null Ip here instead of an exception.
            return new SuperSocket.SocketClient(new SuperSocket.SocketClientConfig()
            {
                Ip = _settings.Communication.Remote.IPs.FirstOrDefault(),
                Port = _settings.Communication.Remote.Port
            })
            {
                MinConnect = true
            };
        }
        /// <summary>
        /// 创建服务端操作类
        /// </summary>
        /// <returns></returns>
        public SuperSocket.SocketServer CreateSocketServer()
        {
            // Listens on the configured local port; the local IP list is not used for the server.
            return new SuperSocket.SocketServer(new SuperSocket.SocketServerConfig()
            {
                ListenPort = _settings.Communication.Local.Port,
                IsSyncInvoke = true
            });
        }
        /// <summary>
        /// 创建冗余会话池
        /// </summary>
        /// <returns></returns>
        public IRddcSession CreateRddcSession()
        {
            return new RddcSession(this);
        }
        /// <summary>
        /// 异步操作
        /// </summary>
        /// <returns>异步操作对象</returns>
        public IAsyncCommand CreateAsyncCommand(IClientGrub clientGrub, bool retrySend = false)
        {
            // Both timeouts come from the Communication settings, 5000 and 30000 milliseconds
            // unless configured otherwise; retrySend defaults to false.
            return new AsyncCommand()
            {
                SocketClient = clientGrub,
                RetrySend = retrySend,
                ConnectTimeout = _settings.Communication.ConnectTimeout,
                OperationTimeout = _settings.Communication.OperationTimeout
            };
        }

        /// <summary>
        /// The host name and timeout, 10000 by default, are passed through unchanged together with
        /// this container.
        /// </summary>
        public ITestHostReachabledCommand CreateTestHostReachabledCommand(string hostName, int timeout = 10000)
        {
            return new TestHostReachabledCommand(this, hostName,timeout);
        }
    }
}
