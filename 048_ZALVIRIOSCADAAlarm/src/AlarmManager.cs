/*
 * Owns the alarm group tree, the named rule templates and the subsystems for subscriptions, record
 * triggers, records and the handle queue. Init must run before Start: it creates the subsystems,
 * which are null until then, and copies the rule templates into AlarmTemplate. Start builds the
 * identity and full-name lookup maps from the group tree, starts the subsystems and every template
 * rule, and then starts the tree with the parent AlarmServer. Stop stops the rules, the tree and
 * the subsystems, and clears the maps so that the next Start rebuilds them.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Object;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警管理器
    /// </summary>
    public class AlarmManager : BaseObject
    {
        /// <summary>
        /// 获取或设置RootGroup
        /// </summary>
        private AlarmGroup _rootGroup;
        public AlarmGroup RootGroup
        {
            // Creates a root group named "Alarm" on first read, with this manager as its parent.
            get => _rootGroup ?? (_rootGroup = new AlarmGroup { Name = "Alarm", Parent = this });
            set => _rootGroup = value;
        }

        /// <summary>
       /// 获取或设置报警模板
       /// </summary>
        private AlarmTemplate _alarmTemplate;
        /// <summary>
        /// Excluded from JSON; Init rebuilds its contents from DicRuleTemplate.
        /// </summary>
        [JsonIgnore]
        public AlarmTemplate AlarmTemplate
        {
            get => _alarmTemplate ?? (_alarmTemplate = new AlarmTemplate() { Name = "AlarmTemplate" });
            set => _alarmTemplate = value;
        }
        /// <summary>
        /// 获取或设置DicRuleTemplate
        /// </summary>
        private Dictionary<string, RuleTemplate> _dicRuleTemplate;
        public Dictionary<string, RuleTemplate> DicRuleTemplate
        {
            // Creates an empty template dictionary on first read; the key is the name that an
            // alarm's TemplateLink must match.
            get => _dicRuleTemplate ?? (_dicRuleTemplate = new Dictionary<string, RuleTemplate>());
            set => _dicRuleTemplate = value;
        }

        /// <summary>
        /// 获取或设置AlarmSubscribeManager
        /// </summary>
        [JsonIgnore]
        public AlarmSubscribeManager AlarmSubscribeManager { get; set; }
        /// <summary>
        /// 获取AlarmRecordTriggers
        /// </summary>
        [JsonIgnore]
        public AlarmRecordTriggers AlarmRecordTriggers { get; private set; }
        /// <summary>
        /// 获取AlarmRecordCollection
        /// </summary>
        [JsonIgnore]
        public AlarmRecordCollection AlarmRecordCollection { get; private set; }

      

        /// <summary>
        /// 获取报警Queue
        /// </summary>
        [JsonIgnore]
        public AlarmHandleCollection AlarmHandleCollection { get; private set; }

        //报警ID集合
        private Dictionary<long, IAlarm> _alarmIdMap;
        /// <summary>
        /// 报警ID集合
        /// </summary>
        [JsonIgnore]
        public Dictionary<long, IAlarm> AlarmIdMap
        {
            // Creates the map on first read; InitMap fills it and Stop clears it.
            get => _alarmIdMap ?? (_alarmIdMap = new Dictionary<long, IAlarm>()); 
            set => _alarmIdMap = value;
        }

        //报警FullName集合
        private Dictionary<string,IAlarm> _alarmFullNameMap;
        /// <summary>
        /// 报警FullName集合
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, IAlarm> AlarmFullNameMap
        {
            get => _alarmFullNameMap ?? (_alarmFullNameMap = new Dictionary<string, IAlarm>());
            set => _alarmFullNameMap = value;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public AlarmManager()
        {
        }

        /// <summary>
        /// 报警管理器开启
        /// </summary>
        public void Start()
        {
            // The maps are filled before anything starts, so lookups by identity or full name work
            // once the groups run.
            InitMap(RootGroup);
            AlarmSubscribeManager.Start();
            AlarmRecordTriggers.Start();
            AlarmRecordCollection.Start();
            AlarmHandleCollection.Start();
            // Template rules start before the group tree, whose Start receives Parent cast to
            // AlarmServer; if Parent is not an AlarmServer, it receives null.
            foreach (var x in DicRuleTemplate.Values)
            {
                foreach (var r in x.RulesTemplate)
                {
                    r.Start();
                }
            }
            //报警组树开启
            RootGroup.Start(Parent as AlarmServer);
        }

        private void InitMap(AlarmGroup alarmGroup)
        {
            if (RootGroup == null)
            {
                return;
            }
            foreach (var item in alarmGroup.Alarms)
            {
                // On a duplicate Identity or FullName, the first alarm found wins and later ones
                // are skipped without any message; the walk goes depth-first through the child
                // groups.
                if (!AlarmIdMap.ContainsKey(item.Identity))
                {
                    AlarmIdMap.Add(item.Identity, item);
                }
                if (!AlarmFullNameMap.ContainsKey(item.FullName))
                {
                    AlarmFullNameMap.Add(item.FullName, item);
                }
            }
            foreach (var childrenAlarmGroup in alarmGroup.AlarmGroups)
            {
                InitMap(childrenAlarmGroup);
            }
        }

        /// <summary>
        /// 报警管理器停止
        /// </summary>
        public void Stop()
        {
            //停止管理器里的所用规则
            foreach (var x in DicRuleTemplate.Values)
            {
                // Template rules are stopped before the group tree, and the subsystems after it.
                foreach (var r in x.RulesTemplate)
                {
                    r.Stop();
                }
            }
            //报警组树停止
            RootGroup.Stop();

            AlarmSubscribeManager.Stop();
            AlarmRecordTriggers.Stop();
            AlarmRecordCollection.Stop();
            AlarmIdMap.Clear();
            AlarmFullNameMap.Clear();
            AlarmHandleCollection.Stop();
        }

        internal void Init()
        {
            // Clears the templates so that calling Init again does not add them twice. The
            // triggers object is created before the record collection, which takes it as an
            // argument.
            AlarmTemplate.Templates.Clear();
            AlarmSubscribeManager = new AlarmSubscribeManager(this, "AlarmSubscribeManager");
            AlarmRecordTriggers = new AlarmRecordTriggers(this);
            AlarmRecordCollection = new AlarmRecordCollection(this, AlarmRecordTriggers);
            AlarmHandleCollection = new AlarmHandleCollection();
            foreach (var item in DicRuleTemplate.Values)
            {
                AlarmTemplate.Templates.Add(item);
            }
        }
    }
}
