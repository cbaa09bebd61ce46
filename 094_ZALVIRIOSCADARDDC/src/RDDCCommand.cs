/*
 * Exposes redundancy state and manual switching to scripts. Reads go to the ServiceManager and to
 * its container's monitor and session. Each switch method first requires the server status to be
 * Running and the pair to be connected, then checks the current role and calls the manager's
 * Switch with the manual state. Both directions use the same Switch call, so the role check before
 * it is the only thing that decides which way the role changes.
 */
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using System;
using System.Linq;
using System.Collections.Generic;
using SCADA_Common = ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.RDDC
{
    /// <summary>
    /// 脚本API
    /// </summary>
    public class RDDCCommand : BaseObject, IBaseCommand
    {
        private readonly RedundancyServer _redundancyServer;
        private readonly Engine.ServiceManager _serviceManager;
        private readonly SCADA_Common.IProject _project;

        /// <summary>
        /// 构造函数，初始化变量
        /// </summary>
        internal RDDCCommand(RedundancyServer redundancyServer, Engine.ServiceManager serviceManager)
        {
            // The project comes from the global server host, not from the redundancy server, and
            // only GetRDDCInfo reads it, for the object count.
            _project = SCADA_Common.ServerHostManager.GetServerHost().Project;
            _redundancyServer = redundancyServer;
            _serviceManager = serviceManager;
            Name = "RddcCommand";
        }

        /// <summary>
        /// 获取当前的冗余状态
        /// </summary>
        /// <returns></returns>
        [Script(VisibleLevel.Script, "获取当前的工程状态", "返回：工程状态（ProjectState），Primary = 0，Standby = 1，Switching = 2，Unknown = 3")]
        [API]
        public SCADA_Common.ProjectState GetCurrentStatus()
        {
            return _serviceManager.RDDCState;
        }

        /// <summary>
        /// 获取连接状态
        /// </summary>
        /// <returns></returns>
        [Script(VisibleLevel.Script, "获取冗余的连接状态", "返回：是否成功（bool）")]
        [API]
        public bool GetRddcConnectStatus()
        {
            return _serviceManager.Connected;
        }

        /// <summary>
        /// 冗余切换
        /// </summary>
        /// <returns></returns>
        [Script(VisibleLevel.Script, "冗余切换", "返回：是否成功（bool）")]
        [API]
        public bool RddcSwitch()
        {
            // Toggles the role: Primary goes to standby, Standby goes to primary, any other state
            // is refused. The return value is the result reported by the called switch method.
            if (_redundancyServer.Status != SCADA_Common.ControllerStatus.Running)
                return false;
            // Connection is checked only inside the called methods, so a disconnected Primary or
            // Standby still reaches them and gets false back from there.
            if (_serviceManager.RDDCState == SCADA_Common.ProjectState.Primary)
                return SwitchToStandby();
            else if(_serviceManager.RDDCState == SCADA_Common.ProjectState.Standby)
                return SwitchToPrimary();
            else
            {
                // Reached for any role other than Primary or Standby, for example Switching or
                // Unknown.
                Logger.Info("当前无法切换");
                return false;
            }
        }

        /// <summary>
        /// 获取冗余信息
        /// </summary>
        /// <returns></returns>
        [Script(VisibleLevel.Script, "获取冗余信息", "返回：状态信息")]
        [API]
        public object GetRDDCInfo()
        {
            // Values that may be missing come out as null instead of throwing: Runnning when the
            // container has no session, Objects when the project is null, an IP when its address
            // list is empty, and SyncServices when the monitor has no services monitor.
            var c = _serviceManager.GetContainer();
            var communication = _redundancyServer.Settings.Communication;
            var flag = _serviceManager.Connected;
            // Each monitor timestamp is formatted as time of day with milliseconds, such as
            // 14:05:09.123, so the date is dropped.
            return new
            {
                Connected = flag,
                Runnning = c.RddcSession?.Running,
                WorkingState = Convert.ToString(_serviceManager.RDDCState),
                Objects = _project?.Objects.Count,
                DefaultPrimary = c.Monitor.DefaultPrimary,
                HeartBeat = c.Monitor.HeartBeat.ToString("HH:mm:ss.fff"),
                LastServiceRequestTime = c.Monitor.ServiceRequest.ToString("HH:mm:ss.fff"),
                LastSubscribeRequestTime = c.Monitor.SubscribeRequest.ToString("HH:mm:ss.fff"),
                LastServiceResponseTime = c.Monitor.ServiceResponse.ToString("HH:mm:ss.fff"),
                LastSubscribeResponseTime = c.Monitor.SubscribeResponse.ToString("HH:mm:ss.fff"),
                SetIpPort = new List<object> {
                    new
                    {
                        // Each row pairs the local and remote value of one setting; ports are
                        // converted to strings to match the IP values.
                        Name = "IP",
                        Local = communication.Local.IPs.FirstOrDefault(),
                        Remote = communication.Remote.IPs.FirstOrDefault()
                    },
                    new
                    {
                        Name = "Port",
                        Local = communication.Local.Port.ToString(),
                        Remote = communication.Remote.Port.ToString()
                    },
                    new
                    {
                        Name ="HostName",
                        Local = c.Monitor.LocalHostName,
                        Remote = c.Monitor.RemoteHostName
                    }
                },
                SyncServices = c.Monitor.ServicesMonitor == null ? null : new
                {
                    SendObjectDuration = c.Monitor.ServicesMonitor.SerializeOrDeserializeObjectsTime,
                    SendAllServicesDuration = c.Monitor.ServicesMonitor.SerializeOrDeserializeServicesTime,
                    SendObjectCount = c.Monitor.ServicesMonitor.ObjectsCount,
                    SendOneServicesDuration = c.Monitor.ServicesMonitor.ServicesTime
                }
            };
        }

        /// <summary>
        /// 切换成主机
        /// </summary>
        /// <returns></returns>
        public bool SwitchToPrimary()
        {
            // Refuses unless the server is Running and connected, and then unless the current role
            // is Standby; only then does it request a manual switch and report true once that call
            // returns.
            if (_redundancyServer.Status != SCADA_Common.ControllerStatus.Running || !_serviceManager.Connected)
                return false;
            if (_serviceManager.RDDCState != SCADA_Common.ProjectState.Standby)
                return false;
            _serviceManager.Switch(null, Model.SwitchState.Manual);
            return true;
        }

        /// <summary>
        /// 切换成备机
        /// </summary>
        /// <returns></returns>
        [Script(VisibleLevel.Script, "切换成备机", "返回：是否成功（bool）")]
        [API]
        public bool SwitchToStandby()
        {
            // Mirror of SwitchToPrimary that requires the Primary role instead.
            if (_redundancyServer.Status != SCADA_Common.ControllerStatus.Running || !_serviceManager.Connected)
                return false;
            if (_serviceManager.RDDCState != SCADA_Common.ProjectState.Primary)
                return false;
            _serviceManager.Switch(null, Model.SwitchState.Manual);
            return true;
        }
    }
}
