using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警组: a node of the alarm tree holding alarm items and child groups. The manager's root
    /// group is named "Alarm", so an item "X" in it is addressed as "Alarm.X".
    /// </summary>
    public class AlarmGroup : BaseObjCollection<IBaseObject>
    {
        private ObjectCollection<AlarmGroup, AlarmItem> _alarms;
        private ObjectCollection<AlarmGroup, AlarmGroup> _alarmGroups;

        /// <summary> 报警集合 </summary>
        public ObjectCollection<AlarmGroup, AlarmItem> Alarms
        {
            get => _alarms ?? (_alarms = new ObjectCollection<AlarmGroup, AlarmItem>(this));
            set => _alarms = value;
        }

        /// <summary> 子报警组集合 </summary>
        public ObjectCollection<AlarmGroup, AlarmGroup> AlarmGroups
        {
            get => _alarmGroups ?? (_alarmGroups = new ObjectCollection<AlarmGroup, AlarmGroup>(this));
            set => _alarmGroups = value;
        }

        /// <summary>
        /// Starts every alarm of this group, then the child groups.
        /// </summary>
        public void Start(AlarmServer server)
        {
            foreach (var alarm in Alarms)
            {
                alarm.Start(server);
            }
            foreach (var group in AlarmGroups)
            {
                group.Start(server);
            }
        }

        public void Stop()
        {
            foreach (var alarm in Alarms)
            {
                alarm.Stop();
            }
            foreach (var group in AlarmGroups)
            {
                group.Stop();
            }
        }

        public override IBaseObject this[string name] => (IBaseObject)Alarms[name] ?? AlarmGroups[name];

        public override List<string> GetKeys()
        {
            return Alarms.Keys.Concat(AlarmGroups.Keys).ToList();
        }

        public override List<IBaseObject> GetValues()
        {
            return Alarms.Values.OfType<IBaseObject>().Concat(AlarmGroups.Values).ToList();
        }

        /// <summary>
        /// Uses the same long.MinValue probe protocol as the rule and template collections.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent is { Identity: long.MinValue })
            {
                return this[name] == null;
            }
            if (parent != null)
            {
                return parent.IsUniqueName(name, new AlarmGroup { Identity = long.MinValue });
            }
            return true;
        }
    }
}
