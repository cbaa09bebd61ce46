/*
 * Records one alarm occurrence with its type, code, description, level, trigger time and recovery
 * time, and raises a change notification through the base class only when a setter receives a
 * different value. Duration is computed live from TriggedTime while the alarm is open. Close
 * freezes it by stamping RecoverTime and caching the elapsed span and its ticks. DurationTicks
 * lets a stored tick count restore that cached span. Alarm<T> adds a typed Tag payload.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SCADA
{
    /// <summary>
    /// Generic variant that carries a caller-chosen detail object in Tag alongside the shared alarm
    /// fields.
    /// </summary>
    public class Alarm<T> : Alarm
    {
        /// <summary>
        /// 报警项的详细信息
        /// </summary>
        public T Tag { get; set; }
    }



    public class Alarm : BaseNotifyPropertyChanged
    {
        private string _AlarmType;
        /// <summary>
        /// 报警类型：区分 机床报警，设备报警，急停报警
        /// </summary>
        public string AlarmType { 
            get { return _AlarmType;}
            set {
                if(value != _AlarmType)
                {
                    _AlarmType = value;
                    OnPropertyChanged("AlarmType");
                }
            }
        }

        /// <summary>
        /// Each instance gets a fresh GUID string, and NotMapped keeps Id out of schema mapping.
        /// </summary>
        private string _Id = Guid.NewGuid().ToString();
        /// <summary>
        /// Id (主键)
        /// </summary>
        [NotMapped]
        public string Id {
            get { return _Id; }
            set {
                if (value != _Id)
                {
                    _Id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        private string _AlarmCode;
        /// <summary>
        /// 报警代码
        /// </summary>
        public string AlarmCode {
            get { return _AlarmCode; }
            set {
                if (value != _AlarmCode)
                {
                    _AlarmCode = value;
                    OnPropertyChanged("AlarmCode");
                }
            }
        }

        
        private string _Desc;
        /// <summary>
        /// 报警说明描述
        /// </summary>
        public string Desc
        {
            get { return _Desc; }
            set
            {
                if (value != _Desc)
                {
                    _Desc = value;
                    OnPropertyChanged("Desc");
                }
            }
        }


        /// <summary>
        /// Defaults to the local time at construction, so a new alarm counts as triggered when it
        /// is created.
        /// </summary>
        private DateTime _TriggedTime = DateTime.Now;
        /// <summary>
        /// 报警触发时间
        /// </summary>
        public DateTime TriggedTime {
            get { return _TriggedTime;}
            set {
                if (value != _TriggedTime)
                {
                    _TriggedTime = value;
                    OnPropertyChanged("TriggedTime");
                }
            }
        }

        /// <summary>
        /// Stays at default(DateTime) until Close stamps it.
        /// </summary>
        private DateTime _RecoverTime;
        /// <summary>
        /// 报警恢复时间
        /// </summary>
        public DateTime RecoverTime {
            get { return _RecoverTime; }
            set {
                if (value != _RecoverTime)
                {
                    _RecoverTime = value;
                    OnPropertyChanged("RecoverTime");
                }
            }
        }

        private int _Level;
        /// <summary>
        /// 警情级别
        /// </summary>
        public int Level { get { return _Level; } 
            set {
                if (value != _Level)
                {
                    _Level = value;
                    OnPropertyChanged("Level");
                }
            }
        }


        private TimeSpan _duration;
        public TimeSpan Duration
        {
            get
            {
                // While open, each read recomputes the span from the current time and refreshes
                // the cached ticks without raising any notification; an alarm triggered at
                // 10:00:00 and read at 10:00:30 reports 30 seconds.
                if (!IsClosed)
                {
                    _duration = DateTime.Now - TriggedTime;
                    _DurationTicks = _duration.Ticks;
                    return DateTime.Now - TriggedTime;
                }
                else
                    return _duration;
            }
        }

        private long _DurationTicks;

        public long DurationTicks
        {
            get { return _DurationTicks; }
            set {
                if ( value != _DurationTicks)
                {
                    _DurationTicks = value;
                    // Setting ticks also rebuilds the cached span, so a closed alarm loaded with
                    // stored ticks reports that duration.
                    _duration = TimeSpan.FromTicks(value);
                    OnPropertyChanged("DurationTicks");
                }
            }
        }

        private bool _IsClosed;
        public bool IsClosed {
            get { return _IsClosed; }
            // The private setter means only Close can change this, and the shown code never sets
            // it back to false.
            private set{
                if (value != _IsClosed)
                {
                    _IsClosed = value;
                    OnPropertyChanged("IsClosed");
                }
            } 
        }

        /// <summary>
        /// RecoverTime must be set before the span is computed. Triggered at 10:00:00 and closed at
        /// 10:05:00 gives 5 minutes, or 3,000,000,000 ticks. Duration is notified explicitly
        /// because it has no setter.
        /// </summary>
        public void Close()
        {
            IsClosed = true;
            RecoverTime = DateTime.Now;
            _duration = RecoverTime - TriggedTime;
            _DurationTicks = _duration.Ticks;
            OnPropertyChanged("Duration");
        }

        public override string ToString()
        {
            // Produces the trigger time to the second, the code in brackets, and then the
            // description.
            return string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", TriggedTime, AlarmCode, Desc);
        }


    }
}
