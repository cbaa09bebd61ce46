using System;
using ZALVIRIO.SCADA.Alarm.Helper;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    /// <summary>
    /// Base of the rate-of-change items: the rate limit (a number or a tag path, resolved into
    /// Value), the direction that counts, the rate mode and the time unit the rate is given per.
    /// </summary>
    public abstract class RateOfChangeRuleItem : BaseRuleItem<double>
    {
        /// <summary> 是否单方向 </summary>
        [Script("单方向", VisibleLevel = VisibleLevel.Normal)]
        public bool IsOneWay { get; set; }

        /// <summary> 单方向变化类型 </summary>
        [Script("变化方向", VisibleLevel = VisibleLevel.Normal)]
        public RateOneWayType RateOneWayType { get; set; } = RateOneWayType.Increase;

        /// <summary> 变化率方式 </summary>
        [Script("变化率方式", VisibleLevel = VisibleLevel.Normal)]
        public RateOfChangeType RateOfChangeType { get; set; } = RateOfChangeType.Absolute;

        /// <summary> 变化率检测单位 </summary>
        [Script("检测单位", VisibleLevel = VisibleLevel.Normal)]
        public ROCUnitType ROCUnitType { get; set; } = ROCUnitType.Second;

        /// <summary>
        /// Seconds in the rate's time unit: 1, 60 or 3600.
        /// </summary>
        protected double TimeUnit
        {
            get
            {
                switch (ROCUnitType)
                {
                    case ROCUnitType.Minute:
                        return 60;
                    case ROCUnitType.Hour:
                        return 3600;
                    default:
                        return 1;
                }
            }
        }

        public override void Start()
        {
            try
            {
                if (!Enable)
                    return;
                InitValue();
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }

        public override void Stop()
        {
            if (LinkTag != null)
            {
                LinkTag.ValueChanged -= TagValueChanged;
                LinkTag = null;
            }
        }

        /// <summary>
        /// Resolves LimitValue into Value: a text starting with "IO" or "Tag" names a real tag
        /// whose value is followed, any other text must be a number. Otherwise the item is
        /// disabled.
        /// </summary>
        protected virtual void InitValue()
        {
            var limitStr = Convert.ToString(LimitValue);
            if (limitStr.StartsWith("IO") || limitStr.StartsWith("Tag"))
            {
                LinkTag = AlarmHelper.GetTag(limitStr);
                if (LinkTag != null && LinkTag is IRealTag)
                {
                    Value = Convert.ToDouble(LinkTag.Value);
                    LinkTag.ValueChanged += TagValueChanged;
                }
                else
                {
                    Enable = false;
                    Logger.Warn($"rule {Name} limit link tag {limitStr} is not exist");
                }
            }
            else if (double.TryParse(limitStr, out double value))
            {
                Value = value;
            }
            else
            {
                Enable = false;
                Logger.Warn($"rule {Name} converter limit value error");
            }
        }

        private void TagValueChanged(object sender, TagChangedEventArgs e)
        {
            if (e.EventType == ValueChangedType.OfflineToOnline)
                return;
            if (double.TryParse(Convert.ToString(e.Value), out double value))
            {
                Value = value;
                Recheck();
            }
        }

        public override void LimitValueChanged()
        {
            try
            {
                if (!AlarmHelper.IsRunner())
                    return;
                Stop();
                InitValue();
                Recheck();
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
        }
    }
}
