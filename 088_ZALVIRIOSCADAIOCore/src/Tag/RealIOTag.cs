/*
 * Shared base for numeric tags that holds a tag range, an engineering range, a deadband, a unit, a
 * decimal-place count and a value table, and converts between this tag's value and a linked tag's
 * value. MinValue, MaxValue, Deadband, Unit and Digits raise OnPropertyChanged when they store;
 * the engineering bounds only store. The object-typed interface members convert through Cast.
 * CalcLinkTagValue and CalcBackLinkTagValue copy straight through unless ConvertType is
 * TagValueConvertToLinkTag. With a ranged link tag they pass both ranges to CalcConvertValue and
 * CalcConvertBackValue, which pick a formula by ConverterMode and work in double or object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// 模拟量IO测点
    /// </summary>
    /// <typeparam name="T">值类型</typeparam>
    public abstract class RealIOTag<T> : IOTag<T>, IRealIOTag<T> where T : struct, IComparable
    {
        private byte _decimalPlaces;
        private T _maxValue;
        private T _minValue;
        /// <summary>
        /// Keys are looked up forward by GetValueTableValue and values are searched in reverse by
        /// GetValueTableKey.
        /// </summary>
        private Dictionary<T, T> _valueTable;
        private T _deadband;

        private string _unit;
        object ZALVIRIO.SCADA.Common.IRealTag.MaxValue
        {
            get
            {
                return MaxValue;
            }
            set
            {
                // A value Cast cannot convert is ignored without error, and the typed setter's own
                // checks still apply.
                if (Cast(value, out var tValue)) MaxValue = tValue;
            }
        }
        [ScriptAttribute("最小值", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public T MinValue
        {
            get => _minValue;
            set
            {
                // Any one condition is enough: with Value 50 and MaxValue 100, setting 70 is
                // accepted because 70 <= 100, even though it exceeds Value. Without a Parent every
                // value is accepted.
                if (Parent == null || value.CompareTo(Value) <= 0 || value.CompareTo(MaxValue) <= 0)
                {
                    _minValue = value;
                    OnPropertyChanged("MinValue");
                }
            }
        }
        [ScriptAttribute("死区", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public T Deadband
        {
            get => _deadband;
            set
            {
                if (!Equals(_deadband, value))
                {
                    _deadband = value;
                    OnPropertyChanged("Deadband");
                }
            }
        }
        [ScriptAttribute("最大值", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public T MaxValue
        {
            get => _maxValue;
            set
            {
                // Mirror of the MinValue check: a value is stored when there is no Parent, or when
                // it is at least Value or at least MinValue.
                if (Parent == null || value.CompareTo(Value) >= 0 || value.CompareTo(MinValue) >= 0)
                {
                    _maxValue = value;
                    OnPropertyChanged("MaxValue");
                }
            }
        }
        object ZALVIRIO.SCADA.Common.IRealTag.MinValue
        {
            get
            {
                return MinValue;
            }
            set
            {
                if (Cast(value, out var tValue)) MinValue = tValue;
            }
        }
        object ZALVIRIO.SCADA.Common.IRealTag.Deadband
        {
            get
            {
                return Deadband;
            }
            set
            {
                if (Cast(value, out var tValue)) Deadband = tValue;
            }
        }
        [ScriptAttribute("单位", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public string Unit
        {
            get => _unit;
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }
        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public virtual byte Digits
        {
            get { return _decimalPlaces; }

            set
            {
                // Values above 15 are dropped without notification.
                if (value <= 15)
                {
                    if (_decimalPlaces != value)
                    {
                        _decimalPlaces = value;
                        OnPropertyChanged("Digits");
                    }
                }
            }
        }

        public Dictionary<T, T> ValueTable
        {
            // Created lazily, so assigning null makes the next read return a fresh empty table.
            get => _valueTable ?? (_valueTable = new Dictionary<T, T>());
            set => _valueTable = value;
        }

        protected T? GetValueTableKey(T value)
        {
            // Reverse lookup: returns the key of the first entry whose value compares equal, in
            // the dictionary's enumeration order, so duplicate values resolve to whichever entry
            // is enumerated first; null when none matches.
            var keys = ValueTable.Where(m => value.CompareTo(m.Value) == 0).ToList();
            if (keys?.Count > 0)
            {
                return keys[0].Key;
            }

            return null;
        }

        /// <summary>
        /// Forward lookup by key; null means the key is missing.
        /// </summary>
        protected T? GetValueTableValue(T key)
        {
            if (ValueTable.ContainsKey(key))
            {
                return ValueTable[key];
            }

            return null;
        }

        private T _maxEngineerValue;
        /// <summary>
        /// 工程最大值
        /// </summary>
        [ScriptAttribute("最大工程值", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public T MaxEngineerValue
        {
            get => _maxEngineerValue; set
            {
                if (!Equals(_maxEngineerValue, value))
                {
                    // Only a value strictly greater than the current minimum is accepted, and
                    // rejection is silent. Both bounds start at default(T), so on a new tag set
                    // MaxEngineerValue first: setting MinEngineerValue to 10 while the maximum is
                    // still 0 is rejected.
                    if (value.CompareTo(_minEngineerValue) > 0)
                    {
                        _maxEngineerValue = value;
                    }
                }
            }
        }

        private T _minEngineerValue;
        /// <summary>
        /// 工程最小值
        /// </summary>
        [ScriptAttribute("最小工程值", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public T MinEngineerValue
        {
            get => _minEngineerValue; set
            {
                if (!Equals(_minEngineerValue, value))
                {
                    // Only a value strictly below the current maximum is accepted, otherwise it is
                    // dropped silently; see the ordering note on MaxEngineerValue.
                    if (value.CompareTo(_maxEngineerValue) < 0)
                    {
                        _minEngineerValue = value;
                    }
                }
            }
        }

        object IRealIOTag.MaxEngineerValue
        {
            get => MaxEngineerValue;
            set
            {
                if (Cast(value, out var tValue)) MaxEngineerValue = tValue;
            }
        }
        object IRealIOTag.MinEngineerValue
        {
            get => MinEngineerValue;
            set
            {
                if (Cast(value, out var tValue)) MinEngineerValue = tValue;
            }
        }

        public override bool CalcLinkTagValue(object tagvalue, out object linkTagValue)
        {
            // Without TagValueConvertToLinkTag the value is copied across unchanged and counts as
            // success.
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                linkTagValue = tagvalue;
                return true;
            }

            // A link tag without a range cannot be scaled, so its current value is returned with
            // false (null when there is no LinkTag).
            if (!(LinkTag is Common.IRealTag linkTag))
            {
                linkTagValue = LinkTag?.Value;
                return false;
            }

            // This tag's range is the source range and the link tag's range the destination range.
            return CalcConvertValue(tagvalue, MinValue, MaxValue, out linkTagValue, linkTag.MinValue, linkTag.MaxValue);
        }

        //POINT：曾思考由数据源值直接换算，但换算的正确数据需要注意数据源值是否在正确的范围，换算时工作量过大；之前换算为工程值，再由工程值往下换算时工作量较小！
        public override bool CalcBackLinkTagValue(object linkTagValue, out T tagvalue)
        {
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                // Convert.ChangeType throws when the link value cannot be converted to T, rather
                // than returning false.
                tagvalue = (T)Convert.ChangeType(linkTagValue, typeof(T));
                return true;
            }

            // With no ranged link tag the current Value is kept and false is returned.
            if (!(LinkTag is Common.IRealTag linkTag))
            {
                tagvalue = Value;
                return false;
            }

            // Same ranges as CalcLinkTagValue, with the roles reversed inside
            // CalcConvertBackValue.
            return CalcConvertBackValue(out tagvalue, MinValue, MaxValue, linkTagValue, linkTag.MinValue, linkTag.MaxValue);
        }
        /// <summary>
        /// 计算IO测点值转换为链接测点值
        /// </summary>
        /// <typeparam name="TD">链接测点值类型</typeparam>
        /// <param name="sourceValue">当前测点值</param>
        /// <param name="sourceMinValue">当前测点最小值</param>
        /// <param name="sourceMaxValue">当前测点最大值</param>
        /// <param name="desValue">链接测点值</param>
        /// <param name="desMinValue">链接测点最小值</param>
        /// <param name="desMaxValue">链接测点最大值</param>
        /// <returns></returns>
        public bool CalcConvertValue<TD>(object sourceValue,
            object sourceMinValue, object sourceMaxValue,
            out TD desValue,
            object desMinValue, object desMaxValue)
        {
            // value holds the source value until a mode replaces it, so each early false return
            // hands back the source converted to TD.
            object value = sourceValue;
            // Direct callers get the same guard: a link tag without a range yields the source
            // value converted to TD and false.
            if (!(LinkTag is Common.IRealTag linkTag))
            {
                desValue = (TD)Convert.ChangeType(value, typeof(TD));
                return false;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    value = sourceValue;
                    break;
                case IoDataConverterMode.Linear:
                    {
                        var dataValue = Convert.ToDouble(sourceValue);
                        var dataMinValue = Convert.ToDouble(sourceMinValue);
                        var dataMaxValue = Convert.ToDouble(sourceMaxValue);
                        var linkMinValue = Convert.ToDouble(desMinValue);
                        // Linear scaling in double. Example: source range 0..100, destination
                        // 0..10, source 50 gives (10-0)*(50-0)/(100-0)+0 = 5.
                        value = (Convert.ToDouble(desMaxValue) - linkMinValue) * (dataValue - dataMinValue) / (dataMaxValue - dataMinValue) + linkMinValue;
                    }
                    break;
                case IoDataConverterMode.Sqrt:
                    {
                        var dataValue = Convert.ToDouble(sourceValue);
                        // Only the source value is used; the ranges play no part in this mode.
                        value = Math.Sqrt(dataValue);
                    }
                    break;
                case IoDataConverterMode.ValueTable:
                    {
                        // Forward lookup keyed by the source value converted to T; a hit returns
                        // the table value converted to TD at once.
                        var k = GetValueTableValue((T)Convert.ChangeType(sourceValue, typeof(T)));
                        if (!k.HasValue)
                        {
                            desValue = (TD)Convert.ChangeType(value, typeof(TD));
                            return false;
                        }
                        desValue = (TD)Convert.ChangeType(k.Value, typeof(TD));
                        return true;
                    }
                case IoDataConverterMode.BCD8421:
                    {
                        // Floating-point types have no BCD form here, so they are rejected before
                        // the hex formatting.
                        if (typeof(T) == typeof(float) || typeof(T) == typeof(double))
                        {
                            desValue = (TD)Convert.ChangeType(value, typeof(TD));
                            return false;
                        }
                        // dynamic lets the integral T be formatted with "X" at runtime. Example:
                        // 0x25 (37) gives "25", which is then converted from the string to TD as
                        // 25; "2A" fails the non-digit match.
                        dynamic v = sourceValue;
                        var vs = v.ToString("X");
                        if (System.Text.RegularExpressions.Regex.IsMatch(vs, "\\D{1,}"))
                        {
                            desValue = (TD)Convert.ChangeType(value, typeof(TD));
                            return false;
                        }
                        desValue = (TD)Convert.ChangeType(vs, typeof(TD));
                        return true;
                    }
                case IoDataConverterMode.Expression:
                    {
                        object tempree;
                        // This direction evaluates EngineerToIOTagExpression; when it is empty the
                        // source value passes through.
                        if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                            tempree = sourceValue;
                        else if (!ExecuteExpression(EngineerToIOTagExpression, out tempree))
                        {
                            desValue = (TD)Convert.ChangeType(value, typeof(TD));
                            return false;
                        }

                        // The expression result is forced to double before the final conversion to
                        // TD.
                        value = Convert.ToDouble(tempree);
                    }
                    break;
                default:
                    desValue = (TD)Convert.ChangeType(value, typeof(TD));
                    return false;
            }

            desValue = (TD)Convert.ChangeType(value, typeof(TD));
            return true;
        }

        /// <summary>
        /// 计算链接测点值转换为IO测点值
        /// </summary>
        /// <typeparam name="TS">当前测点值类型</typeparam>
        /// <param name="sourceValue">当前测点值</param>
        /// <param name="sourceMinValue">当前测点最小值</param>
        /// <param name="sourceMaxValue">当前测点最大值</param>
        /// <param name="desValue">链接测点值</param>
        /// <param name="desMinValue">链接测点最小值</param>
        /// <param name="desMaxValue">链接测点最大值</param>
        /// <returns></returns>
        public bool CalcConvertBackValue<TS>(out TS sourceValue,
            object sourceMinValue, object sourceMaxValue,
            object desValue,
            object desMinValue, object desMaxValue)
        {
            // value starts as the link value, so failure paths return the link value converted to
            // TS.
            object value = desValue;
            if (!(LinkTag is Common.IRealTag linkTag))
            {
                sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                return false;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    // Copies the link value, converted to TS, without scaling.
                    value = (TS)Convert.ChangeType(value, typeof(TS));
                    break;
                case IoDataConverterMode.Linear:
                    {
                        var dataMinValue = Convert.ToDouble(sourceMinValue);
                        var dataMaxValue = Convert.ToDouble(sourceMaxValue);
                        var linkValue = Convert.ToDouble(desValue);
                        var linkMinValue = Convert.ToDouble(desMinValue);
                        var linkMaxValue = Convert.ToDouble(desMaxValue);
                        // Inverse of the linear scaling in CalcConvertValue. Example: link range
                        // 0..10, source range 0..100, link value 5 gives 100*5/10+0 = 50.
                        value = (dataMaxValue - dataMinValue) * (linkValue - linkMinValue) / (linkMaxValue - linkMinValue) + dataMinValue;
                    }
                    break;
                case IoDataConverterMode.Sqrt:
                    {
                        var linkValue = Convert.ToDouble(desValue);
                        // Inverse of the square root: the link value is squared and must pass Cast
                        // into T, otherwise false.
                        var sValue = linkValue * linkValue;
                        if (Cast(sValue, out T cValue))
                            value = cValue;
                        else
                        {
                            sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                            return false;
                        }
                    }
                    break;
                case IoDataConverterMode.ValueTable:
                    {
                        // Reverse lookup: the key whose table value equals the link value
                        // converted to T.
                        var k = GetValueTableKey((T)Convert.ChangeType(desValue, typeof(T)));
                        if (!k.HasValue)
                        {
                            sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                            return false;
                        }
                        sourceValue = (TS)Convert.ChangeType(k.Value, typeof(TS));
                        return true;
                    }
                case IoDataConverterMode.BCD8421:
                    {
                        if (typeof(T) == typeof(float) || typeof(T) == typeof(double))
                        {
                            sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                            return false;
                        }
                        var linkValue = Convert.ToDouble(desValue);
                        // Negative link values are rejected before the hex parse.
                        if (linkValue < 0)
                        {
                            sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                            return false;
                        }
                        // The link value's text is read as hex digits, so 25 becomes 0x25 = 37;
                        // text that is not hex, such as "2.5", makes Convert.ToUInt64 throw.
                        var v = Convert.ToUInt64(desValue.ToString(), 16);
                        sourceValue = (TS)Convert.ChangeType(v, typeof(TS));
                        return true;
                    }
                case IoDataConverterMode.Expression:
                    {
                        object tempree;
                        // This direction evaluates IOTagToEngineerExpression; an empty expression
                        // passes the link value through.
                        if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                            tempree = value;
                        else if (!ExecuteExpression(IOTagToEngineerExpression, out T expressionValue))
                        {
                            sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                            return false;
                        }
                        else
                            tempree = expressionValue;
                        value = tempree;
                    }
                    break;
                default:
                    sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
                    return false;
            }

            // Every mode that breaks out of the switch ends here with a single conversion of value
            // to TS.
            sourceValue = (TS)Convert.ChangeType(value, typeof(TS));
            return true;
        }
    }
}
