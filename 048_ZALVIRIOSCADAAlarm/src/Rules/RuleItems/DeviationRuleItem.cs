/*
 * Raises an alarm when an analog value strays too far from a setpoint in either direction. Value
 * is the setpoint taken from LimitValue, and Dvalue is the allowed deviation taken from
 * DeviationValue; each may be a number or the name of a real tag whose changes are followed
 * through ValueChanged subscriptions. Start resolves both once, run-time edits of either property
 * re-resolve them, and every later update calls Recheck so the parent rule reacts. Check compares
 * each incoming value with the band Value ± Dvalue, using the parent AnalogDeviationRule's dead
 * band and delay interval, and Stop drops both subscriptions.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using ZALVIRIO.SCADA.Alarm.Helper;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    public class DeviationRuleItem : BaseRuleItem<double>
    {
        /// <summary>
        /// Raw deviation setting, a number or a tag name, resolved into Dvalue.
        /// </summary>
        private object _deviationValue;
        [JsonIgnore]
        public ITag DeviationLinkTag { get; set; }

        /// <summary>
        /// Allowed distance on each side of Value, in the same units as the checked value.
        /// </summary>
        [JsonIgnore]
        public double Dvalue { get; set; }

        /// <summary>
        /// 偏差值  值和变量名称都可进行填入
        /// </summary>
        [Script("偏差值", VisibleLevel = VisibleLevel.Normal)]
        [Reference("偏差值", false, ConvertType = typeof(AlarmRefConverter))]
        public object DeviationValue
        {
            get { return _deviationValue; }
            set
            {
                if (!Equals(_deviationValue, value))
                {
                    // The first assignment from null only stores the value; later edits re-resolve
                    // Dvalue, but only once the item has a parent. Unlike LimitValue, no
                    // property-change notification is raised.
                    var flag = _deviationValue == null;
                    _deviationValue = value;
                    if (!flag && Parent != null) DeviationValueChange();

                }
            }
        }

        /// <summary>
        /// ClassType names the concrete type; nameof keeps it equal to the class name.
        /// </summary>
        public override string ClassType { get; set; } = nameof(DeviationRuleItem);              

        public DeviationRuleItem()
        {

        }
        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            try
            {
                // An open record selects the branch: without one the item tests for entry into
                // alarm, with one it tests for recovery.
                var alarmRecord = GetAlarmRecord(alarm);
                double curValue = Convert.ToDouble(msg.Value);
                var deadBand = (Parent as AnalogDeviationRule).DeadBand;
                if (alarmRecord == null)
                {
                    // Entry is inclusive at the band edges: with Value 50 and Dvalue 5 an alarm is
                    // raised at 45 or below and at 55 or above.
                    if (curValue <= Value - Dvalue || curValue >= Value + Dvalue)
                    {
                        // If the alarm item's condition expression does not hold, no record is
                        // created and false is returned.
                        if (!alarm.ConditionConfig.IsConcludeAlarmExpression())
                            return false;
                        // isDelay is true whenever the parent's DelayInterval is above zero.
                        GenerateNewAlarmRecord(msg.Value, alarm.FullName, alarm.Identity, alarm.TagPath, (Parent as AnalogDeviationRule).DelayInterval > 0);
                        return true;
                    }
                    else
                    {
                        return true;
                    }

                }
                else
                {
                    // Recovery needs the value strictly inside a band narrowed by the dead band on
                    // both sides: Value 50, Dvalue 5 and DeadBand 1 give 46 < value < 54, so a
                    // reading of 54.5 keeps the alarm open and returns true.
                    var up = Value + Dvalue - deadBand;
                    var down = Value - Dvalue + deadBand;
                    if (curValue < up && curValue > down)
                    {
                        RecoveryAlarm(alarmRecord, msg.Value);
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A value that cannot be converted to double, or any failure while checking, is
                // logged and reported as false.
                Logger.WarnException(ex);
                return false;
            }
        }

        public override void LimitValueChanged()
        {
            try
            {
                // Subscriptions and values change only when AlarmHelper.IsRunner reports true;
                // otherwise an edit only stores the setting.
                if (!AlarmHelper.IsRunner())
                {
                    return;
                }
                // The old link tag is unsubscribed before re-resolving, so moving to another tag
                // or to a number leaves no handler on the previous tag; a new delegate for the
                // same method and target removes the existing one.
                if (LinkTag != null)
                {
                    //switch off
                    LinkTag.ValueChanged -= new EventHandler<TagChangedEventArgs>(TagValueChanged);
                    LinkTag = null;
                }
                UpdataValue();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public void DeviationValueChange()
        {
            try
            {
                if (!AlarmHelper.IsRunner())
                {
                    return;
                }
                if (DeviationLinkTag != null)
                {
                    //switch off
                    DeviationLinkTag.ValueChanged -= new EventHandler<TagChangedEventArgs>(DeviationTagValueChanged);
                    DeviationLinkTag = null;
                }
                UpdataDeviationValue();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        /// <summary>
        /// OfflineToOnline events are ignored; other events whose value parses as a number replace
        /// the setpoint and call Recheck, while unparsable values leave it unchanged.
        /// </summary>
        private void TagValueChanged(object sender, TagChangedEventArgs e)
        {
            if (e.EventType == ValueChangedType.OfflineToOnline)
            {
                return;
            }

            double result;
            if (double.TryParse(e.Value.ToString(), out result))
            {
                Value = result;
                Recheck();
            }
        }

        private void DeviationTagValueChanged(object sender, TagChangedEventArgs e)
        {
            // Stricter than TagValueChanged: only ValueChanged events update Dvalue.
            if (e.EventType != ValueChangedType.ValueChanged)
            {
                return;
            }

            double result;
            if (double.TryParse(e.Value.ToString(), out result))
            {
                Dvalue = result;
                Recheck();
            }
        }

        private void UpdataValue()
        {
            // A setting that names a known tag follows that tag; otherwise it is parsed as a
            // number. A tag that is not an IRealTag, or text that is neither a tag nor a number,
            // leaves Value as it was and calls nothing.
            ITag linkTag = AlarmHelper.GetTag(LimitValue.ToString());
            if (linkTag == null)
            {
                if (double.TryParse(LimitValue.ToString(), out double result))
                {
                    Value = result;
                    Recheck();
                }

                return;
            }
            else
            {
                if (linkTag is IRealTag)
                {
                    this.LinkTag = linkTag;
                    LinkTag.ValueChanged += new EventHandler<TagChangedEventArgs>(TagValueChanged);
                    Value = (double)linkTag.Value;
                    Recheck();
                }
            }
        }

        private void UpdataDeviationValue()
        {
            // Same resolution as UpdataValue, applied to DeviationValue and Dvalue.
            ITag linkTag = AlarmHelper.GetTag(DeviationValue.ToString());
            if (linkTag == null)
            {
                if (double.TryParse(DeviationValue.ToString(), out double result))
                {
                    Dvalue = result;
                    Recheck();
                }

                return;
            }
            else
            {
                if (linkTag is IRealTag)
                {
                    this.DeviationLinkTag = linkTag;
                    DeviationLinkTag.ValueChanged += new EventHandler<TagChangedEventArgs>(DeviationTagValueChanged);
                    Dvalue = (double)linkTag.Value;
                    Recheck();
                }
            }
        }

        #region 方法
        public override void Start()
        {
            try
            {
                // Settings starting with "IO" or "Tag" are taken as tag names and anything else as
                // a number; an unknown tag, a tag that is not an IRealTag, or an unparsable number
                // disables the item and logs a warning. A null setting throws here and is only
                // logged, leaving the item enabled. Start reads the values without calling
                // Recheck.
                if (LimitValue.ToString().StartsWith("IO") || LimitValue.ToString().StartsWith("Tag"))
                {
                    LinkTag = AlarmHelper.GetTag(LimitValue.ToString());
                    if (LinkTag != null && LinkTag is IRealTag)
                    {
                        Value = Convert.ToDouble(LinkTag.Value);
                        LinkTag.ValueChanged += new EventHandler<TagChangedEventArgs>(TagValueChanged);
                    }
                    else
                    {
                        Enable = false;
                        Logger.Warn($"{LimitValue.ToString()} is not exist");
                    }
                }
                else
                {
                    if (double.TryParse(LimitValue.ToString(), out double result))
                    {
                        Value = result;
                    }
                    else
                    {
                        Enable = false;
                        Logger.Warn($"{Name} converter limit value error");
                    }
                }

                // The deviation is resolved independently of the limit, so a failed limit still
                // lets this half run, and a failure in either half leaves Enable false.
                if (DeviationValue.ToString().StartsWith("IO") || DeviationValue.ToString().StartsWith("Tag"))
                {
                    DeviationLinkTag = AlarmHelper.GetTag(DeviationValue.ToString());
                    if (DeviationLinkTag != null && DeviationLinkTag is IRealTag)
                    {
                        Dvalue = Convert.ToDouble(DeviationLinkTag.Value);
                        DeviationLinkTag.ValueChanged += new EventHandler<TagChangedEventArgs>(DeviationTagValueChanged);
                    }
                    else
                    {
                        Enable = false;
                        Logger.Warn($"{DeviationValue.ToString()} link tag is not exist");
                    }
                }
                else
                {
                    if (double.TryParse(DeviationValue.ToString(), out double result))
                    {
                        Dvalue = result;
                    }
                    else
                    {
                        Enable = false;
                        Logger.Warn($"converter limit value error");
                    }
                }


            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        /// <summary>
        /// With both subscriptions removed, a stopped item no longer updates Value or Dvalue or
        /// calls Recheck.
        /// </summary>
        public override void Stop()
        {
            if (LinkTag != null)
            {
                LinkTag.ValueChanged -= new EventHandler<TagChangedEventArgs>(TagValueChanged);
                LinkTag = null;
            }

            if (DeviationLinkTag != null)
            {
                DeviationLinkTag.ValueChanged -= new EventHandler<TagChangedEventArgs>(DeviationTagValueChanged);
                DeviationLinkTag = null;
            }
        }

        #endregion 方法
        /// <summary>
        /// Differs from the base record in two ways: a numeric value is stored as a double rather
        /// than as the raw object, and the record's LimitValue holds the deviation Dvalue rather
        /// than the setpoint. The key has the same parts as in the base, so GetAlarmRecord still
        /// finds it.
        /// </summary>
        internal override AlarmRecord GenerateNewAlarmRecord(object value, string linkAlarmPath, long alarmId, string linkTagFullPath, bool isDelay = false)
        {
            if (_alarmCommand == null)
                _alarmCommand = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"] as AlarmCommand;

            bool result = double.TryParse(value?.ToString(), out double curValue);

            AlarmRecord alarm;
            alarm = new AlarmRecord()
            {
                AlarmID = alarmId,
                AlarmRuleType = (Parent as IAlarmRule).AlarmRuleType,
                LinkAlarmPath = linkAlarmPath,
                AlarmType = Name,
                AlarmLevel = AlarmLevel,
                AlarmStatus = AlarmStatus.Alarm,
                AlarmValue = result ? (object)curValue : value,
                AlarmChildrenValue = GetAlarmChildrenValue(linkAlarmPath),
                TriggerTime = DateTime.Now,
                LimitValue = Dvalue,
                AlarmSource = Environment.MachineName,
                AlarmContent = GetAlarmContent(linkAlarmPath),
                Description = Description,
                LinkTagFullName = linkTagFullPath,
                AssetsCode = GetAssetsCode(linkTagFullPath)
            };

            string alarmKey = AlarmHelper.GetDefaultKey(linkAlarmPath, alarm.AlarmRuleType.ToString(), Name);
            return _alarmCommand.AddAlarm(alarmKey, alarm, isDelay);
        }
    }
}
