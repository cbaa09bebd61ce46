using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;

namespace ZALVIRIO.SCADA.Alarm.Helper
{
    /// <summary>
    /// Registers the events the alarm records raise on the project's event bus (module "Alarm"),
    /// so event items can bind to them.
    /// </summary>
    public class AlarmEventHelper
    {
        public const string ModuleName = "Alarm";
        public const string AlarmTriggered = "AlarmTriggered";
        public const string AlarmRecovered = "AlarmRecovered";
        public const string AlarmAcked = "AlarmAcked";

        public static void RegisterEvent()
        {
            var eventServer = ServerHostManager.GetServerHost().Project.EventManager.EventServer;
            foreach (var eventName in new[] { AlarmTriggered, AlarmRecovered, AlarmAcked })
            {
                eventServer.Register(new EventInfo() { ModuleName = ModuleName, EventName = eventName });
            }
        }
    }
}
