using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Alarm.Helper
{
    /// <summary>
    /// Lookups shared by the alarm items and rules.
    /// </summary>
    public static class AlarmHelper
    {
        /// <summary>
        /// The project's tag at this full path, or null when the path is empty or names no tag.
        /// </summary>
        public static ITag GetTag(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var project = ServerHostManager.GetServerHost()?.Project;
            if (project == null)
                return null;
            return project.Objects.TryGetValue(path, out var obj) ? obj as ITag : null;
        }

        /// <summary>
        /// The record key: alarm path, rule type and alarm type joined with no separator, the same
        /// as AlarmItemsObjCollection.GetDefaultKey.
        /// </summary>
        public static string GetDefaultKey(string linkAlarmPath, string alarmRuleType, string alarmType)
        {
            return $"{linkAlarmPath}{alarmRuleType}{alarmType}";
        }

        /// <summary>
        /// True when the server runs the project (Runtime), false in the designer.
        /// </summary>
        public static bool IsRunner()
        {
            return ServerHostManager.GetServerHost()?.RunMode == RunMode.Runtime;
        }
    }
}
