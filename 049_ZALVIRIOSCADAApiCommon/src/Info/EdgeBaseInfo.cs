/*
 * Snapshot of an edge gateway's state. It holds the running project, the service start and
 * power-on times, and counts of devices, IO points, tags and alarms. It also holds version, serial
 * and OS details, a work status code, and memory and disk figures.
 */
using System;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.ApiCommon.Info
{
    public class EdgeBaseInfo : BaseInfo
    {
        public string ProjectName { get; set; }

        public string ProjectFullPath { get; set; }

        public DateTime ServiceStartTime { get; set; }

        public DateTime GateWayPowerOnTime { get; set; }

        public bool IsRunning { get; set; }

        public int DeviceCount { get; set; }

        public int IOCount { get; set; }

        public int TagCount { get; set; }

        public int AlarmCount { get; set; }

        public byte ProjectState { get; set; }

        public string Version { get; set; }

        public byte AuthorizationStatus { get; set; }

        public string SN { get; set; }

        public string OSVersion { get; set; }

        /// <summary>
        /// 工作状态
        /// 0   A->B->C
        /// 1   正在向 A->B->C 迁移 
        /// 2   正在询问是否可以迁移到 A->B->C
        /// 3   正在等待默认迁移计时器归零
        /// 4   获取不到有效状态
        /// 5   初始化中
        /// </summary>
        public int WorkStatus { get; set; }

        public bool IsRddcConnected { get; set; }

        public string FileVersion { get; set; }

        public string MachineName { get; set; }

        /// <summary>
        /// Memory figures are doubles whose unit this type does not fix, while ServiceMemoryRate is
        /// kept as preformatted text.
        /// </summary>
        public double ServiceMemory { get; set; }

        public double GatewayMemory { get; set; }

        public double GatewayAvailMemory { get; set; }

        public string ServiceMemoryRate { get; set; }

        /// <summary>
        /// Disk information is a single string, so consumers must parse it themselves.
        /// </summary>
        public string GatewayDiskInfo { get; set; }
    }
}
