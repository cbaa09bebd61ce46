/*
 * Ties one alarm to one tag and feeds the tag's changes, as ValueChangedMsg objects, into the
 * server's AlarmHandleCollection, where the rules of the linked rule template evaluate them
 * through Check. Start needs the AlarmServer before anything else: it resolves the tag from
 * TagPath, finds the template in the manager's DicRuleTemplate, subscribes to tag and limit
 * events, and queues an initial message when the tag's quality is Good. A background thread
 * started by Start re-checks rate-of-change-low rules whose value has not changed for too long.
 * That thread and the tag event handler share _lastTriggerTime. Stop removes the subscriptions and
 * ends the thread through IsStoped.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Conditions;
using ZALVIRIO.SCADA.Alarm.Enums;
using ZALVIRIO.SCADA.Alarm.Helper;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警
    /// </summary>
    public class AlarmItem : BaseObjCollection<IAlarmRule>, IAlarm
    {
        /// <summary>
        /// 最后触发报警时间（解决关电后变量最后状态丢失 报警重复触发 存在报警记录）
        /// </summary>
        private DateTime _lastTriggerTime = DateTime.Now;
        /// <summary>
        /// Set by Start and cleared by Stop; every path that queues a message reaches the manager
        /// through it via GetAlarmServer.
        /// </summary>
        private AlarmServer _server;
        /// <summary>
        /// Cleared by Start and set by Stop; the no-change thread checks it once per pass, so it
        /// ends within about one second after Stop.
        /// </summary>
        private bool IsStoped { get; set; }
        /// <summary> 关联变量 </summary>
        private string _tagPath;
        /// <summary> 关联变量 </summary>
        [ReferenceAttribute("关联变量")]
        [Common.Script.ScriptAttribute("关联变量", VisibleLevel = Common.Script.VisibleLevel.Config)]
        public string TagPath
        {
            get => _tagPath;
            set
            {
                // Raises PropertyChanged only on a real change; assigning the same path again
                // notifies nothing.
                if (_tagPath != value)
                {
                    _tagPath = value;
                    OnPropertyChanged("TagPath");
                }
            }
        }

        /// <summary> 报警条件配置 </summary>
        private BaseAlarmConditionConfig _conditionConfig;
        /// <summary> 报警条件配置 </summary>
        [ReferenceAttribute(DisplayName = "报警条件配置")]
        [Common.Script.ScriptAttribute("报警条件", VisibleLevel = Common.Script.VisibleLevel.Config)]
        public BaseAlarmConditionConfig ConditionConfig
        {
            // Creates a "none" condition on first read, so the getter never returns null.
            get => _conditionConfig ?? (_conditionConfig = new AlarmNoneConditionConfig());
            set
            {
                _conditionConfig = value;
                // The setter writes Parent on the new config, so the assigned value must not be
                // null.
                _conditionConfig.Parent = this;
                OnPropertyChanged("ConditionConfig");
            }
        }

        /// <summary> 子变量 </summary>
        private string _tagChildren;
        /// <summary> 子变量 </summary>
        [ReferenceAttribute("子变量")]
        [Common.Script.ScriptAttribute("子变量", VisibleLevel = Common.Script.VisibleLevel.Config)]
        public string TagChildren
        {
            get => _tagChildren;
            set
            {
                if (_tagChildren != value)
                {
                    _tagChildren = value;
                    OnPropertyChanged("TagChildren");
                }
            }
        }

        /// <summary> 关联模板 </summary>
        [Common.Script.ScriptAttribute("关联模板", VisibleLevel = Common.Script.VisibleLevel.Config)]
        public string TemplateLink { get; set; }

        /// <summary> 变量 </summary>
        [JsonIgnore]
        public ITag Tag { get; set; }
        /// <summary> 模版报警规则 </summary>
        [JsonIgnore]
        public List<IAlarmRule> TemplateRules { get; set; }

        //报警规则集合
        private ObjectCollection<IAlarm, IAlarmRule> _alarmRules;
        //报警规则集合
        [Obsolete]
        public ObjectCollection<IAlarm, IAlarmRule> AlarmRules
        {
            // Creates an empty collection on first read.
            get => _alarmRules ?? (_alarmRules = new ObjectCollection<IAlarm, IAlarmRule>());
            set => _alarmRules = value;
        }

        /// <summary>
        /// 开启报警
        /// </summary>
        public void Start(AlarmServer server)
        {
            _server = server;
            IsStoped = false;
            // The tag is looked up again on every Start; if it is not found, nothing is subscribed
            // and no initial message is queued.
            Tag = AlarmHelper.GetTag(TagPath);
            // Restarts the no-change timer, so a timeout counts from Start and not from an earlier
            // run.
            _lastTriggerTime = DateTime.Now;
            if (Tag != null)
            {
                ConditionConfig?.Start();
                ConditionConfig?.RegisterAlarmItem(this);
                // Matches TemplateLink exactly against the dictionary keys; with no match,
                // TemplateRules keeps whatever it held before and no limit events are subscribed.
                var ruleTemplate = GetTempalteRule(TemplateLink);
                if (ruleTemplate != null)
                {
                    TemplateRules = ruleTemplate.RulesTemplate.Values;
                    foreach (IAlarmRule alarmRule in TemplateRules)
                    {
                        alarmRule.LimitValueChanged += Rule_LimitValueChanged;
                    }
                }
                Tag.ValueChanged += TagValueChanged;
                // The old and new values are the same and both times are MinValue, so the rules
                // test the current value at startup without a real change having occurred.
                if (Tag.QualityStamp == (int)QualityStampEnum.Good)
                {
                    var msg = new ValueChangedMsg(Tag.Value, Tag.Value, DateTime.MinValue, DateTime.MinValue);
                    GetAlarmServer().AlarmManager.AlarmHandleCollection.Add(msg, this);
                }
            }
            // Starts one thread on every call to Start; the thread runs until IsStoped is set, or
            // ends at once when there are no qualifying rules.
            new Thread(CheckValueNoChangeTimeOut).Start();
        }

        private void CheckValueNoChangeTimeOut(object obj)
        {
            // Takes the first AnalogRate template rule and keeps only its enabled
            // RateOfChangeLowRuleItem children that have a positive NoChangeLimitValue, in
            // seconds.
            var nfs = TemplateRules?
                    .Where(t => t.AlarmRuleType == AlarmRuleType.AnalogRate)
                    .FirstOrDefault()?
                    .ChildRules?
                    .OfType<RateOfChangeLowRuleItem>()?
                    .Where(t => t.Enable && t.NoChangeLimitValue > 0)
                    .ToArray();
            // If no rule qualifies, the thread returns and never polls.
            if (nfs == null || nfs.Count() <= 0)
            {
                return;
            }
            while (!IsStoped)
            {
                try
                {
                    foreach (var item in nfs)
                    {
                        // Example: with a limit of 60 and _lastTriggerTime at 10:00:00, at
                        // 10:01:01 the elapsed time is 61, which is more than 60, so the rule
                        // checks the unchanged current value. This repeats every second until a
                        // tag change moves _lastTriggerTime forward.
                        if ((DateTime.Now - _lastTriggerTime).TotalSeconds > item.NoChangeLimitValue)
                        {
                            item.Check(new ValueChangedMsg(Tag.Value, Tag.Value, _lastTriggerTime,_lastTriggerTime), this);
                        }
                    }
                    // The one-second sleep sets the poll rate; an exception thrown earlier in the
                    // pass skips it, and the loop runs again at once.
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.StackTrace);
                    
                }
            }
        }

        /// <summary>
        /// When a template rule's limit changes, the current value is queued again as an unchanged
        /// message, so alarms are evaluated against the new limit.
        /// </summary>
        private void Rule_LimitValueChanged(IAlarmRule sender)
        {
            if (Tag == null || sender == null)
            {
                return;
            }

            var msg = new ValueChangedMsg(Tag.Value, Tag.Value, DateTime.MinValue, DateTime.MinValue);
            GetAlarmServer().AlarmManager.AlarmHandleCollection.Add(msg, this);
        }
        private void TagValueChanged(object sender, TagChangedEventArgs e)
        {
            // A quality-only change queues a message only when the quality turns Good; a change to
            // bad quality queues nothing and leaves _lastTriggerTime as it was.
            if (e.EventType == ValueChangedType.OnlyQualityChanged)
            {
                if (Tag.QualityStamp == (int)QualityStampEnum.Good)
                {
                    Logger.Debug($"#Alarm# Tag {e.Tag?.FullName} QualityStamp Change To Good, linkAlarm: {this.FullName}, value:{Tag.Value}");
                    var msg = new ValueChangedMsg(Tag.Value, Tag.Value, DateTime.MinValue, DateTime.MinValue);
                    AddHandleMsg(msg);
                    _lastTriggerTime = e.Tag.TimeStamp;
                }
            }
            else
            {
                Logger.Debug($"#Alarm# Tag {e.Tag?.FullName} Change, linkAlarm: {this.FullName} , value :{e.Value}, oldValue: {e.OldValue}");
                // The message is built before _lastTriggerTime is moved forward, so it carries the
                // previous trigger time as its old time, next to the tag's new timestamp.
                var msg = new ValueChangedMsg(e.Value, e.OldValue, e.Tag.TimeStamp, _lastTriggerTime);
                AddHandleMsg(msg);
                _lastTriggerTime = e.Tag.TimeStamp;
            }
        }

        /// <summary>
        /// Pairs the message with this alarm and hands it to the server's handle collection;
        /// _server must be set, that is Start must have run.
        /// </summary>
        internal void AddHandleMsg(ValueChangedMsg msg)
        {
            GetAlarmServer().AlarmManager.AlarmHandleCollection.Add(msg, this);
        }

        //获取模版规则集合
        private RuleTemplate GetTempalteRule(string ruleTemplateName)
        {
            // A linear scan by exact key; it returns null when no template has that name,
            // including when the name is null.
            foreach (var dic in _server.AlarmManager.DicRuleTemplate)
            {
                if (dic.Key == ruleTemplateName)
                {
                    return dic.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// 报警规则停止
        /// </summary>
        public void Stop()
        {
            // The flag is set first, so the polling thread stops after its current pass.
            IsStoped = true;
            ConditionConfig?.Stop();
            _server = null;
            if (Tag != null)
            {
                // Handlers are removed only when a tag was resolved; TemplateRules itself stays
                // assigned after Stop.
                Tag.ValueChanged -= TagValueChanged;
                Tag = null;
                if (TemplateRules != null)
                {
                    foreach (IAlarmRule alarmRule in TemplateRules)
                    {
                        alarmRule.LimitValueChanged -= Rule_LimitValueChanged;
                    }
                }
            }
            _server = null;
        }

        /// <summary>
        /// 检查报警逻辑
        /// </summary>
        /// <param name="msg"></param>
        public void Check(ValueChangedMsg msg)
        {
            // Runs every template rule in list order on the same message; it does nothing when no
            // template was linked.
            if (TemplateRules != null)
            {
                foreach (var alarmRule in TemplateRules)
                {
                    alarmRule.Check(msg, this);
                }
            }
        }

        internal AlarmServer GetAlarmServer()
        {
            return _server;
        }

        /// <summary>
        /// 恢复全部报警项
        /// </summary>
        internal void RecoveryAllAlarm()
        {
            // Selects records whose LinkAlarmPath equals this alarm's FullName, and recovers each
            // one by a key built from its path, rule type and alarm type.
            var alarms = _server?.AlarmManager.AlarmRecordCollection.AlarmCollection.GetAlarmRecords(this.FullName);
            if (alarms == null)
            {
                return;
            }
            foreach (var alarmRecord in alarms)
            {
                string key = AlarmHelper.GetDefaultKey(alarmRecord.LinkAlarmPath, alarmRecord.AlarmRuleType.ToString(),alarmRecord.AlarmType);
                _server?.AlarmCommand.RecoveryAlarm(key, alarmRecord,alarmRecord.AlarmValue);
            }
        }
        /// <summary>
        /// 根据名称获取报警规则item
        /// </summary>
        public override IAlarmRule this[string name] => null;
        /// <summary>
        /// 获取items键集合
        /// </summary>
        public override List<string> GetKeys()
        {
            // Rules are held in TemplateRules and not in the base collection, so this always
            // returns an empty list, as GetValues does.
            return new List<string>();
        }
        /// <summary>
        /// 获取items值集合
        /// </summary>
        public override List<IAlarmRule> GetValues()
        {
            return new List<IAlarmRule>();
        }

        /// <summary>
        /// 判断当前同级下是否有同一个名称
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // Always true, so names are never rejected as duplicates here.
            return true;
        }

        /// <summary>
        /// 根据属性名称获取属性值
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override object GetPropertyValue(string propertyName)
        {
            // Tag is excluded from JSON, so it is returned here by name before the base lookup
            // runs.
            if (propertyName == "Tag")
            {
                return Tag;
            }
            return base.GetPropertyValue(propertyName);
        }
    }
}
