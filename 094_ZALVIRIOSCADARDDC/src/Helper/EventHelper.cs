/*
 * Holds the module and event names for RDDC events. RegisterEvent registers Disconnected,
 * Connected and StatusChanged with the project's event server, and ClientGrub triggers the first
 * two under the same names when its connection state changes.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.EventBus;
namespace ZALVIRIO.SCADA.RDDC.Helper
{
    public class EventHelper
    {
        public const string ModuleName = "RDDC";

        public const string DisConnected = "Disconnected";

        public const string Connected = "Connected";

        public const string StatusChanged = "StatusChanged";

        /// <summary>
        /// The constant's name and value differ: ChangedFailed carries the event name SwitchFailed.
        /// </summary>
        public const string ChangedFailed = "SwitchFailed";

        public static void RegisterEvent()
        {
            var disConnectInfo = new EventInfo() { ModuleName = ModuleName, EventName = DisConnected };

            var connectInfo = new EventInfo() { ModuleName = ModuleName, EventName = Connected };

            var stateChanged = new EventInfo() { ModuleName = ModuleName, EventName = StatusChanged };

            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(disConnectInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(connectInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(stateChanged);
        }
    }
}
