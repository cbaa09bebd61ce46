using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.CNC
{
    /// <summary>
    /// Base of the CNC drivers: a RealDevice (Haas frames its Q-codes through the channel; Fanuc and
    /// Syntec switch the package pipeline off and poll on their own thread) that offers the
    /// controller's register names and raises and recovers controller alarms in the Alarm module.
    /// </summary>
    public abstract class BaseCNCDevice : RealDevice
    {
        /// <summary>
        /// The register names a tag of this controller can be bound to.
        /// </summary>
        public abstract IEnumerable<string> GetSystemPara();

        /// <summary>
        /// Raises the controller alarm alarmKey (its type and number) with the text alarmContent on
        /// this device, through the Alarm module's AlarmCommand as the other drivers reach it.
        /// </summary>
        protected void AddAlarm(string alarmKey, string alarmContent)
        {
            CallAlarmCommand("AddAlarm", new[] { typeof(Dictionary<string, object>) }, new object[]
            {
                new Dictionary<string, object>
                {
                    { "AlarmType", alarmKey },
                    { "AlarmLevel", "info" },
                    { "AlarmValue", 0 },
                    { "LimitValue", 0 },
                    { "AlarmSource", Environment.MachineName },
                    { "AlarmContent", alarmContent },
                    { "LinkAlarmPath", FullName }
                }
            });
        }

        /// <summary>
        /// Recovers the alarm alarmKey raised by AddAlarm.
        /// </summary>
        protected void RecoveryAlarm(string alarmKey, string alarmContent)
        {
            CallAlarmCommand("RecoveryAlarm", new[] { typeof(Dictionary<string, object>), typeof(object) }, new object[]
            {
                new Dictionary<string, object>
                {
                    { "AlarmType", alarmKey },
                    { "LinkAlarmPath", FullName },
                    { "AlarmContent", alarmContent }
                },
                0
            });
        }

        private void CallAlarmCommand(string method, Type[] parameterTypes, object[] parameters)
        {
            try
            {
                var alarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
                var invoker = DynamicEmitCalls.GetMethodInvoker(alarmCommand.GetType().GetMethod(method, parameterTypes));
                invoker(alarmCommand, parameters);
            }
            catch (Exception ex)
            {
                Logger.Error($"{FullName} {method}: the Alarm module may not be loaded. {ex.Message}");
            }
        }
    }
}
