/*
 * Holds one parsed test result as a set of properties. Each setter stores a value only when it
 * differs from the current one and then calls OnPropertyChanged with the property's name. The
 * values are filled from the fields of a device result line: group, timestamp, result type,
 * pressure and flow with their units.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SCADA.Drive.UPTON
{
    public class LT_LinkTestResult:INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties below. Each is written only through its setter's
        /// equality check.
        /// </summary>
        string _Group;

        DateTime _Timestamp;

        LT_LinkResultType _ResultType;

        LT_LinkWorkMode _WorkMode;
        decimal _Press;

        string _PressUnit;

        decimal _Flow;

        string _FlowUnit;

        int _CycleCount;

        /// <summary>
        /// 测试组名
        /// </summary>
        public string Group
        {
            get
            {
                return _Group;
            }
            set
            {
                // Strings compare by value here, so setting an equal string with a different
                // reference does nothing.
                if (_Group != value)
                {
                    _Group = value;
                    OnPropertyChanged("Group");
                }
            }
        }
        /// <summary>
        /// 测试时间戳
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return _Timestamp;
            }
            set
            {
                // DateTime equality compares ticks only, so a value with a different Kind but the
                // same ticks is treated as unchanged.
                if (_Timestamp != value)
                {
                    _Timestamp = value;
                    OnPropertyChanged("Timestamp");
                }
            }
        }
        /// <summary>
        /// 结果类型
        /// </summary>
        public LT_LinkResultType ResultType
        {
            get
            {
                return _ResultType;
            }
            set
            {
                // The result type comes from Enum.Parse of the result line's text, so unknown
                // names fail before reaching this setter.
                if (_ResultType != value)
                {
                    _ResultType = value;
                    OnPropertyChanged("ResultType");
                }
            }
        }
        /// <summary>
        /// 工作模式
        /// </summary>
        public LT_LinkWorkMode WorkMode
        {
            get
            {
                return _WorkMode;
            }
            set
            {
                if (_WorkMode != value)
                {
                    _WorkMode = value;
                    OnPropertyChanged("WorkMode");
                }
            }
        }
        /// <summary>
        /// 压力值
        /// </summary>
        public decimal Press
        {
            get
            {
                return _Press;
            }
            set
            {
                // Decimal equality ignores scale, so setting 1.00 over a stored 1.0 keeps 1.0 and
                // its formatting.
                if (_Press != value)
                {
                    _Press = value;
                    OnPropertyChanged("Press");
                }
            }
        }
        /// <summary>
        /// 压力单位
        /// </summary>
        public string PressUnit
        {
            get
            {
                return _PressUnit;
            }
            set
            {
                if (_PressUnit != value)
                {
                    _PressUnit = value;
                    OnPropertyChanged("PressUnit");
                }
            }
        }

        /// <summary>
        /// 流量值
        /// </summary>
        public decimal Flow
        {
            get
            {
                return _Flow;
            }
            set
            {
                // Same rule as Press: values equal in amount but different in scale are not
                // stored.
                if (_Flow != value)
                {
                    _Flow = value;
                    OnPropertyChanged("Flow");
                }
            }
        }

        /// <summary>
        /// 流量单位
        /// </summary>
        public string FlowUnit
        {
            get
            {
                return _FlowUnit;
            }
            set
            {
                if (_FlowUnit != value)
                {
                    _FlowUnit = value;
                    OnPropertyChanged("FlowUnit");
                }
            }
        }
        /// <summary>
        /// 测试周期数量
        /// </summary>
        public int CycleCount
        {
            get
            {
                return _CycleCount;
            }
            set
            {
                if (_CycleCount != value)
                {
                    _CycleCount = value;
                    OnPropertyChanged("CycleCount");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter calls this after storing a new value, passing the property name as a
        /// string.
        /// </summary>
        public void OnPropertyChanged(string propername)
        {
            
        }
    }
}
