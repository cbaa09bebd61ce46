/*
 * Shared container for one node's redundancy components. It holds the instances in use (project,
 * settings, monitor, business handle, session, lock and state tags) and builds new sentinels,
 * grubs, services, sockets and commands on request. The factory signatures chain together:
 * CreateGrub takes a SocketServer like the one CreateSocketServer returns, and
 * CreatePrimaryService takes an IGrub. An IClientGrub from CreateClientGrub is what the standby
 * service, lock, async command and sentinel factories take.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket;
using System;
using System.Threading;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public partial interface IContainer
    {
        /// <summary>
        /// 环境初始化完成时间
        /// </summary>
        DateTime StartTime { get; set; }

        IProject Project { get; }

        RDDCSettings Settings { get; }

        IMonitor Monitor { get; }

        IBusinessHandle BusinessHandle { get; }

        IRddcSession RddcSession { get; }

        /// <summary>
        /// Settable, unlike RddcSession, so a lock from CreateRddcLock can be stored here.
        /// </summary>
        IRddcLock RddcLock { get; set; }
        object ServiceManager { get; set; }

        /// <summary>
        /// 主用节点专用，与备用机通讯使用
        /// </summary>
        IGrub ServerGrub { get; }

        /// <summary>
        /// 工作状态
        /// </summary>
        ITag WorkStateTag { get; set; }

        /// <summary>
        /// 通讯状态
        /// </summary>
        ITag IsRddcConnectedTag { get; set; }

        /// <summary>
        /// 初始化组件重复使用
        /// </summary>
        void Clear();

        /// <summary>
        /// All three sentinel factories take the same service manager, client grub, timer callback
        /// and beforeStart action; the passive one adds fromLocal and the reconnect one adds
        /// forceReconnect.
        /// </summary>
        ISentinel CreateManualSwitchSentinel(object serviceManager, IClientGrub client, TimerCallback timerCallback, Action beforeStart);

        ISentinel CreatePassiveSwtichSentinel(object serviceManager, IClientGrub clientGrub, bool fromLocal, TimerCallback timerCallback, Action beforeStart);

        ISentinel CreateReconnectSentinel(object serviceManager, IClientGrub clientGrub, bool forceReconnect, TimerCallback timerCallback, Action beforeStart);

        IBoot CreateBoot(IBusinessHandle businessHandle);

        IClientGrub CreateClientGrub();

        IGrub CreateGrub(SocketServer socketServer, object serviceManager);

        IRDDCService CreatePrimaryService(IGrub grub);

        IRDDCService CreateStandbyService(IClientGrub clientGrub);

        HandShakeInfo CreateHandShakePackage();

        IRddcLock CreateRddcLock(IClientGrub clientGrub);

        SocketClient CreateSocketClient();

        SocketServer CreateSocketServer();

        IRddcSession CreateRddcSession();
        IAsyncCommand CreateAsyncCommand(IClientGrub clientGrub, bool retrySend = false);

        ITestHostReachabledCommand CreateTestHostReachabledCommand(string hostName, int timeout = 10000);
    }
}
