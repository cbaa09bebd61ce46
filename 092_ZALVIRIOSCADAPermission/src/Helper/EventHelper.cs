/*
 * Defines the Permission module's event names and registers each one, paired with the module name,
 * with the event server of the current server host's project. Code that raises or listens for
 * these events can reuse the same string constants so the names match what was registered.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;

namespace ZALVIRIO.SCADA.Permission.Helper
{
    public class EventHelper
    {
        /// <summary>
        /// Module name set on every EventInfo built below; together with an event name it
        /// identifies one registered event.
        /// </summary>
        public const string ModuleName = "Permission";
        public const string Login = "Login";
        public const string LogOut = "Logout";
        public const string PasswordChanged = "PasswordChanged";
        public const string UserAdded = "UserAdded";
        public const string UserDeleted = "UserDeleted";
        public const string UserEnabled = "UserEnabled";
        public const string UserDisabled = "UserDisabled";

        /// <summary>
        /// Builds one EventInfo per event-name constant, seven in all, and registers each; it
        /// dereferences the host's Project, EventManager and EventServer, so all of them must exist
        /// when this runs.
        /// </summary>
        public static void RegisterEvent()
        {
            EventInfo loginInfo = new EventInfo() { ModuleName = ModuleName, EventName = Login };
            EventInfo logOutInfo = new EventInfo() { ModuleName = ModuleName, EventName = LogOut };
            EventInfo passwordChangedInfo = new EventInfo() { ModuleName = ModuleName, EventName = PasswordChanged };
            EventInfo userAddedInfo = new EventInfo() { ModuleName = ModuleName, EventName = UserAdded };
            EventInfo userDeletedInfo = new EventInfo() { ModuleName = ModuleName, EventName = UserDeleted };
            EventInfo userEnabledInfo = new EventInfo { ModuleName = ModuleName, EventName = UserEnabled };
            EventInfo userDisabledInfo = new EventInfo { ModuleName = ModuleName, EventName = UserDisabled };
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(loginInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(logOutInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(passwordChangedInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(userAddedInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(userDeletedInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(userEnabledInfo);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(userDisabledInfo);
        }
    }
}
