/*
 * Abstract base for numeric and date tags that holds the range (MinValue, MaxValue), Deadband,
 * Unit and Digits, raising OnPropertyChanged when they are set. The untyped IRealTag members
 * forward to the typed ones through Cast and drop values that fail to convert. While Parent is
 * set, the range setters refuse a bound lying beyond both Value and the opposite bound, so the
 * order of range updates matters.
 */
using System;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Tag
{
    /// <inheritdoc cref="IRealTag" />
    public abstract class RealTag<T> : Tag<T>, IRealTag<T>
        where T : IComparable
    {
        private byte _decimalPlaces;

        object IRealTag.MaxValue
        {
            get => MaxValue;
            set
            {
                // A value that Cast cannot convert leaves MaxValue unchanged without any error.
                if (Cast(value, out T result))
                {
                    MaxValue = result;
                }
            }
        }
        T _maxValue;
    

        /// <summary>
        /// 最小值
        /// </summary>
        [ScriptAttribute("最小值", VisibleLevel = VisibleLevel.Company)]
        public T MinValue
        {
            get => _minValue;
            set
            {
                // Refused only when attached to a Parent and above both Value and MaxValue; with
                // range [0,10] and Value 5, setting MinValue 20 first is refused, but setting
                // MaxValue 30 first lets MinValue 20 through.
                if (Parent != null && value.CompareTo(Value) > 0 && value.CompareTo(MaxValue) > 0) return;
                _minValue = value;
                OnPropertyChanged(nameof(MinValue));
            }
        }

        private T _deadband;

        /// <summary>
        /// 死区
        /// <para>
        /// 只有两次Write过来的两次变量值之间的差值大于<see cref="IRealTag.Deadband" />,变量的值才会改变
        /// </para>
        /// 
        /// <remarks>如果不关心等于,请置为0</remarks>
        /// </summary>
        /// <value>
        /// The deadband.
        /// </value>
        [ScriptAttribute("死区", VisibleLevel = VisibleLevel.Company)]
        public T Deadband
        {
            get => _deadband;
            set
            {
                // Equal values return early, so assigning the same deadband again raises no
                // notification.
                if (Equals(_deadband, value)) return;
                _deadband = value;
                OnPropertyChanged(nameof(Deadband));
            }
        }


        /// <summary>
        /// 最大值
        /// </summary>
        [ScriptAttribute("最大值", VisibleLevel = VisibleLevel.Company)]
        public T MaxValue
        {
            get => _maxValue;
            set
            {
                // Mirror of the MinValue check: refused only when attached to a Parent and below
                // both Value and MinValue; unlike Deadband, an equal value still raises the
                // notification.
                if (Parent != null && value.CompareTo(Value) < 0 && value.CompareTo(MinValue) < 0) return;
                _maxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }

        object IRealTag.MinValue
        {
            get => MinValue;
            set
            {
                if (Cast(value, out T result))
                {
                    MinValue = result;
                }
            }
        }

        object IRealTag.Deadband
        {
            get => Deadband;
            set
            {
                if (Cast(value, out T result))
                {
                    Deadband = result;
                }
            }
        }
        T _minValue;

        string _unit;
        /// <summary>
        /// 变量单位
        /// </summary>
        [ScriptAttribute("单位", VisibleLevel = VisibleLevel.Company)]
        public string Unit
        {
            get => _unit;

            set
            {
                if (_unit == value) return;
                _unit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }



        /// <summary>
        /// 小数位
        /// <para>类型为float或者double时,<see cref="Digits" />属性起作用</para>
        /// </summary>
        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.Company)]
        public virtual byte Digits
        {
            get => _decimalPlaces;
            set
            {
                // Values above 15 are dropped silently, and an unchanged value raises no
                // notification.
                if (value > 15) return;
                if (_decimalPlaces == value) return;
                _decimalPlaces = value;
                OnPropertyChanged(nameof(Digits));
            }
        }
    }
}
