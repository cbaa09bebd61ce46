/*
 * Supplies the shared behaviour of alarm rule items: each item holds a configured limit, a typed
 * Value resolved from it, and the level, content and enable flag copied into the alarms it raises.
 * Subclasses implement Check, Start, Stop and LimitValueChanged. When Check decides to alarm it
 * calls GenerateNewAlarmRecord, and when the condition clears it calls RecoveryAlarm; both hand
 * the record to the project's AlarmCommand object. Those two methods and GetAlarmRecord build one
 * key from the alarm path, the parent rule's AlarmRuleType and the item's Name, so a later check
 * finds the record an earlier one created when the path passed in is the alarm item's FullName.
 * Recheck pushes a changed limit up to the parent rule.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZALVIRIO.SCADA.Alarm.Helper;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;


namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    /// <summary>
    /// T is the type of the resolved limit held in Value, double or bool in the subclasses shown.
    /// </summary>
    [Serializable]
    public abstract class BaseRuleItem<T> : BaseObject, IAlarmRuleItem where T : IComparable
    {
        #region property

        /// <summary>
        /// Raw configured limit, either a number or a tag name, which subclasses resolve into
        /// Value.
        /// </summary>
        private object _limitValue;
        /// <summary>
        /// Cached AlarmCommand, looked up in the project's objects on first use by
        /// GenerateNewAlarmRecord or RecoveryAlarm.
        /// </summary>
        [JsonIgnore]
        internal AlarmCommand _alarmCommand;

        /// <summary>
        /// 是否为系统规则
        /// </summary>
        public bool IsSysRule { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        [Script("报警级别", VisibleLevel = VisibleLevel.Normal)]
        public AlarmLevel AlarmLevel { get; set; } = AlarmLevel.Info;

        /// <summary>
        /// 关联对象
        /// </summary>
        [JsonIgnore]
        public ITag LinkTag { get; set; }

        /// <summary>
        /// 关联限值
        /// </summary>
        [JsonIgnore]
        public ITag LowLimitLinkTag { get; set; }

        /// <summary>
        /// Working limit parsed from LimitValue or read from its linked tag; subclasses compare
        /// against it, and the base record stores it as LimitValue.
        /// </summary>
        [JsonIgnore]
        internal T Value { get; set; }

        /// <summary>
        /// 限值  值和变量名称都可进行填入
        /// </summary>
        [Script("限值", VisibleLevel = VisibleLevel.Normal)]
        [Reference("限值", false, ConvertType = typeof(AlarmRefConverter))]
        public object LimitValue
        {
            get { return _limitValue; }
            set
            {
                // An equal value is ignored, so no re-resolution or change notification happens on
                // repeated assignment.
                if (!Equals(_limitValue, value))
                {
                    // The first assignment from null, as when a setting is loaded, only stores the
                    // value; only later edits call LimitValueChanged so the subclass re-resolves
                    // Value.
                    var flag = _limitValue == null;
                    _limitValue = value;
                    if (!flag) LimitValueChanged();
                    OnPropertyChanged("LimitValue");
                }
            }
        }

        /// <summary>
        /// 报警内容
        /// </summary>
        [Script("报警内容", VisibleLevel = VisibleLevel.Normal)]        
        public string AlarmContent { get; set; }

        /// <summary>
        /// 是否启动
        /// </summary>
        [Script("是否启用", VisibleLevel = VisibleLevel.Normal)]
        public bool Enable { get; set; }

        #endregion property
        #region 构造函数

        public abstract void Start();
        public abstract void Stop();

        #endregion 构造函数

        #region 方法

        /// <summary>
        /// Evaluates one value change of the alarm item's tag; each subclass decides when to raise
        /// or recover and what its return value reports.
        /// </summary>
        public abstract bool Check(ValueChangedMsg msg, AlarmItem alarm);

        internal virtual AlarmRecord GenerateNewAlarmRecord(object value, string linkAlarmPath, long alarmId, string linkTagFullPath, bool isDelay = false)
        {
            // Resolved lazily from the running project under the fixed object name "AlarmCommand".
            if (_alarmCommand == null)
                _alarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"] as AlarmCommand;

            AlarmRecord alarm;
            // TriggerTime is local time, AlarmSource is this machine's name, and AlarmContent may
            // be replaced by the linked object's description via GetAlarmContent.
            alarm = new AlarmRecord()
            {
                AlarmID = alarmId,
                AlarmRuleType = (Parent as IAlarmRule).AlarmRuleType,
                LinkAlarmPath = linkAlarmPath,
                AlarmType = Name,
                AlarmLevel = AlarmLevel,
                AlarmStatus = AlarmStatus.Alarm,
                AlarmValue = value,
                AlarmChildrenValue = GetAlarmChildrenValue(linkAlarmPath),
                TriggerTime = DateTime.Now,
                LimitValue = Value,
                AlarmSource = Environment.MachineName,                
                AlarmContent = GetAlarmContent(linkAlarmPath),
                Description = Description,
                LinkTagFullName = linkTagFullPath,
                AssetsCode=GetAssetsCode(linkTagFullPath)
            };

            // Same key parts as GetAlarmRecord and RecoveryAlarm use, so later lookups by path,
            // rule type and item name find this record.
            string alarmKey = AlarmHelper.GetDefaultKey(alarm.LinkAlarmPath, alarm.AlarmRuleType.ToString(), alarm.AlarmType);
            return _alarmCommand.AddAlarm(alarmKey, alarm, isDelay);
        }

        /// <summary>
        /// Only paths starting with "IO." get a code, read from the AssetsCode property of the
        /// tag's parent; other paths give an empty string, and any failure, such as a missing
        /// object, is logged and also gives an empty string.
        /// </summary>
        public string GetAssetsCode(string linkTagFullPath)
        {
            string assetsCode = "";
            try
            {
                if (linkTagFullPath.StartsWith("IO."))
                {
                    assetsCode = (ServerHostManager.GetServerHost().Project.Objects[linkTagFullPath] as ITag)
                        .Parent.GetPropertyValue("AssetsCode").ToString();
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }

            return assetsCode;
        }

        /// <summary>
        /// Builds a JSON object mapping each child tag's full name to its current value from the
        /// alarm item's semicolon-separated TagChildren list; entries not in the project are
        /// skipped, and an empty list gives "{}".
        /// </summary>
        protected string GetAlarmChildrenValue(string fullPath)
        {
            var values = new System.Collections.Generic.Dictionary<string, object>();
            AlarmItem alarmItem = ServerHostManager.GetServerHost().Project.Objects[fullPath] as AlarmItem;
            if (!string.IsNullOrEmpty(alarmItem.TagChildren))
            {
                var tagChilds = alarmItem.TagChildren.Split(';');
                for (int i = 0; i < tagChilds.Length; i++)
                {
                    var item = tagChilds[i];
                    if (ServerHostManager.GetServerHost().Project.Objects.ContainsKey(item))
                    {
                        var tag = ServerHostManager.GetServerHost().Project.Objects[item] as ITag;
                        // Dictionary.Add throws if the same full name is listed twice.
                        values.Add(tag.FullName, tag.Value);
                    }
                }
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(values);
        }

        protected string GetAlarmContent(string linkAlarmPath)
        {
            var alarmContent = string.IsNullOrEmpty(AlarmContent) ? string.Empty : AlarmContent;

            // The placeholder $description$, matched in any case with surrounding spaces ignored,
            // becomes the description of the object at linkAlarmPath; if no such object exists the
            // placeholder text is returned as it is.
            if (alarmContent.ToLower().Trim() == "$description$" && ServerHostManager.GetServerHost().Project.Objects.ContainsKey(linkAlarmPath))
            {
                alarmContent = ServerHostManager.GetServerHost().Project.Objects[linkAlarmPath].Description;
            }

            return alarmContent;
        }

        /// <summary>
        /// Recovers the record under the same key it was created with; value is the tag value at
        /// recovery.
        /// </summary>
        internal virtual void RecoveryAlarm(AlarmRecord alarmRecord, object value)
        {
            if (_alarmCommand == null)
                _alarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"] as AlarmCommand;
            string alarmKey = AlarmHelper.GetDefaultKey(alarmRecord.LinkAlarmPath, alarmRecord.AlarmRuleType.ToString(), alarmRecord.AlarmType);
            _alarmCommand.RecoveryAlarm(alarmKey, alarmRecord, value);
        }


        public virtual void LowLimitValueChanged()
        {

        }

        public abstract void LimitValueChanged();

        #endregion 方法

        public virtual void Recheck()
        {
            // A disabled item or one without a parent returns without notifying anything.
            if (!Enable || Parent == null) return;
            IAlarmRule rule = Parent as IAlarmRule;
            if (rule != null)
            {
                (Parent as AnalogLimitRule)?.UpdataSectionWhenLimitChanged(this as AnalogCalculatorRuleItem);
                rule.ChildLimitChanged();
            }
        }

        public virtual AlarmRecord GetAlarmRecord(AlarmItem alarm)
        {
            try
            {
                if (Parent == null || alarm == null)
                    return null;

                // Any lookup failure is logged and treated as no open record.
                string alarmKey = AlarmHelper.GetDefaultKey(alarm.FullName, (Parent as IAlarmRule).AlarmRuleType.ToString(), Name);
                return alarm.GetAlarmServer().AlarmManager.AlarmRecordCollection.GetAlarmRecord(alarmKey);
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                return null;
            }
        }

        
    }
}
