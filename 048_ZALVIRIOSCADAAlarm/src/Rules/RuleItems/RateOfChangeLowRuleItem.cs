/*
 * Raises an alarm when an analog tag changes too slowly in the configured direction. Check
 * measures the rate between the old and new values and alarms when it is at or below the limit in
 * Value, recovering once the trend stops or the rate rises above that limit. The item also keeps a
 * no-change timeout limit, NoChangeLowLimit, given as a number or a real tag. InitValue resolves
 * it, run-time edits re-resolve it, and a linked tag's changes update NoChangeLimitValue and call
 * Recheck; Stop removes that subscription after the base class's own cleanup.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Xml.Serialization;
using ZALVIRIO.SCADA.Alarm.Helper;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    public class RateOfChangeLowRuleItem : RateOfChangeRuleItem
    {
        private DateTime _lastTriggerTime = DateTime.MinValue;
        private AutoResetEvent _waitValueChage = new AutoResetEvent(false);

        private double _lastValue;

        /// <summary>
        /// 邻限值关联标签
        /// </summary>
        [JsonIgnore]
        public ITag NoChangedLimitLinkTag { get; set; }

        #region 方法
        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            try
            {
                if (!Enable)
                {
                    return false;
                }

                // A message whose trigger time equals its previous trigger time is treated as a
                // repeat and ignored.
                if (msg.TriggerTime == msg.LastTriggerTime)
                {
                    return false;
                }

                double newValue = Convert.ToDouble(msg.Value);
                double oldValue = Convert.ToDouble(msg.OldValue);

                var alarmRecord = GetAlarmRecord(alarm);

                // The trend must run in the configured direction. For Increase, that means the new
                // value is above the old one, and the flag is cleared unless IsOneWay is set.
                var isTrendChange = (RateOneWayType == RateOneWayType.Increase && newValue > oldValue)
                    || (RateOneWayType == RateOneWayType.Decrease && newValue < oldValue);

                isTrendChange &= IsOneWay;

                // Only real (analog) tags are evaluated; any other tag type returns false without
                // recovering.
                if (alarm.Tag is IRealTag tag)
                {
                    if (isTrendChange)
                    {
                        double rate;
                        if (RateOfChangeType == RateOfChangeType.Percent)
                        {
                            // Percent mode scales the change by the tag's range and by the seconds
                            // since the last trigger, measured up to now: old 40, new 42, TimeUnit
                            // 60, 10 s elapsed and range 0 to 100 give 2 × 100 × 60 / (10 × 100) =
                            // 12. If MaxValue equals MinValue the double division yields infinity,
                            // so the rate never counts as low.
                            rate = Math.Abs(newValue - oldValue) * 100 * TimeUnit
                                   / ((DateTime.Now - msg.LastTriggerTime).TotalSeconds * (Convert.ToDouble(tag.MaxValue) - Convert.ToDouble(tag.MinValue)));
                        }
                        else
                        {
                            // Absolute mode uses the raw difference, with no time factor.
                            rate = Math.Abs(newValue - oldValue);
                        }

                        // Low means at or below the limit; if a record is already open it is kept,
                        // and true is returned without creating another.
                        if (rate <= Value)
                        {
                            if (alarmRecord == null)
                            {
                                if (!alarm.ConditionConfig.IsConcludeAlarmExpression())
                                    return false;
                                alarmRecord = GenerateNewAlarmRecord(msg.Value, alarm.FullName, alarm.Identity, alarm.TagPath);
                            }
                            return true;
                        }
                    }

                    // Reached when the trend does not qualify or the rate is above the limit; any
                    // open record is recovered.
                    if (alarmRecord != null)
                        RecoveryAlarm(alarmRecord, msg.Value);
                    return false;
                }

                return false;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        /// <summary>
        /// 无变化超时限值
        /// </summary>
        [JsonIgnore]
        public int NoChangeLimitValue { get; set; }

        /// <summary>
        /// 无变化超时限值  可填变量或者数字
        /// </summary>
        [Script("无变化超时", VisibleLevel = VisibleLevel.Normal)]
        [Reference("无变化超时", false, ConvertType = typeof(AlarmRefConverter))]
        public object NoChangeLowLimit
        {
            get { return _noChangeLowLimit; }
            set
            {
                // The backing field starts at 10, not null, so any edit to a different value,
                // including the first load of a saved setting, calls NoChangeLimitChnaged; a boxed
                // int 10 and a double 10.0 count as different.
                if (!Equals(_noChangeLowLimit, value))
                {
                    bool flag = _noChangeLowLimit == null;
                    _noChangeLowLimit = value;
                    if (!flag)
                        NoChangeLimitChnaged();
                }
            }
        }

        private void NoChangeLimitChnaged()
        {
            try
            {
                // Only when AlarmHelper.IsRunner reports true does an edit change the subscription
                // or NoChangeLimitValue.
                if (!AlarmHelper.IsRunner())
                {
                    return;
                }
                if (NoChangedLimitLinkTag != null)
                {
                    //switch off
                    NoChangedLimitLinkTag.ValueChanged -= new EventHandler<TagChangedEventArgs>(NoChangeLimitLinkTag_ValueChanged);
                    NoChangedLimitLinkTag = null;
                }
                UpdateNoChangeLimitValue();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }
        private void UpdateNoChangeLimitValue()
        {
            object obj = NoChangeLowLimit;
            ITag tag = AlarmHelper.GetTag(Convert.ToString(obj));
            // With no matching tag, a null setting gives 0; otherwise the text is converted to
            // double and truncated, so "12.7" gives 12, and non-numeric text throws, which
            // NoChangeLimitChnaged logs.
            if (tag == null)
            {
                if (obj == null)
                {
                    NoChangeLimitValue = 0;
                    return;
                }
                NoChangeLimitValue = (int)Convert.ToDouble(Convert.ToString(obj));
                return;
            }
            else
            {
                // A tag that is not an IRealTag leaves both the limit and the subscription
                // unchanged.
                if (tag is IRealTag)
                {
                    this.NoChangedLimitLinkTag = tag;
                    NoChangedLimitLinkTag.ValueChanged += new EventHandler<TagChangedEventArgs>(NoChangeLimitLinkTag_ValueChanged);
                    NoChangeLimitValue = (int)Convert.ToDouble(tag.Value);
                }
            }
        }

        public override void Stop()
        {
            // The base Stop runs first, then the no-change link tag is released.
            base.Stop();
            if (NoChangedLimitLinkTag != null)
            {
                NoChangedLimitLinkTag.ValueChanged -= new EventHandler<TagChangedEventArgs>(NoChangeLimitLinkTag_ValueChanged);
                NoChangedLimitLinkTag = null;
            }
        }

        /// <summary>
        /// 无变化超时判定值变化
        /// </summary>
        private void NoChangeLimitLinkTag_ValueChanged(object sender, TagChangedEventArgs e)
        {
            // OfflineToOnline events are skipped; a parsed value is truncated to int, so 7.9
            // becomes 7, and Recheck then notifies the parent.
            if (e.EventType == ValueChangedType.OfflineToOnline)
            {
                return;
            }

            double result;
            if (double.TryParse(e.Value.ToString(), out result))
            {
                NoChangeLimitValue = (int)result;
                Recheck();
            }
        }
        #endregion 方法

        public override string ClassType { get; set; } =
             nameof(RateOfChangeLowRuleItem);
        /// <summary>
        /// Default no-change limit used until a setting is loaded.
        /// </summary>
        private object _noChangeLowLimit = 10;

        public RateOfChangeLowRuleItem()
        {

        }
        /// <summary>
        /// LinkValues是否填写判定
        /// </summary>
        protected override void InitValue()
        {
            // The base class resolves its own limits before the no-change limit is handled.
            base.InitValue();
            // Settings with an "IO" or "Tag" prefix must resolve to an IRealTag, or the item is
            // disabled with a warning.
            if (Convert.ToString(NoChangeLowLimit).StartsWith("IO") || Convert.ToString(NoChangeLowLimit).StartsWith("Tag"))
            {
                NoChangedLimitLinkTag = AlarmHelper.GetTag(NoChangeLowLimit.ToString());
                if (NoChangedLimitLinkTag != null && NoChangedLimitLinkTag is IRealTag)
                {
                    NoChangeLimitValue = (int)Convert.ToDouble(NoChangedLimitLinkTag.Value);
                    NoChangedLimitLinkTag.ValueChanged += new EventHandler<TagChangedEventArgs>(NoChangeLimitLinkTag_ValueChanged);
                }
                else
                {
                    Enable = false;
                    Logger.Warn($"rule {Name} low limit link tag is not exist");
                }

            }
            else
            {
                if (double.TryParse(Convert.ToString(NoChangeLowLimit), out double limitValue))
                {
                    // The parsed double is stored back through the setter; when it differs from
                    // the stored object, such as the text "10" or the default boxed int 10, the
                    // setter calls NoChangeLimitChnaged, which sets NoChangeLimitValue when
                    // running. Unparsable text, including a null setting, disables the item.
                    NoChangeLowLimit = limitValue;
                }
                else
                {
                    Enable = false;
                    Logger.Warn($"rule {Name} converter low limit value error");
                }

            }

        }
    }
}
