using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// Typed tag. Writes (Value, WriteTagValue) come from users and raise ValueChangedType.UpdateTagValue;
    /// updates (UpdateTagValue) come from a source such as a linked IO tag and raise
    /// ValueChangedType.UpdateIOTagValue with the source's name, so the source can ignore its own echo.
    /// </summary>
    public abstract class Tag<T> : BaseTag, ITag<T> where T : IComparable
    {
        protected T _value;

        private T _initValue;

        public T InitValue
        {
            get => _initValue;
            set
            {
                _initValue = value;
                OnPropertyChanged(nameof(InitValue));
            }
        }

        object ITag.InitValue
        {
            get => InitValue;
            set
            {
                if (Cast(value, out T t))
                {
                    InitValue = t;
                }
            }
        }

        [JsonIgnore]
        public T Value
        {
            get => _value;
            set => WriteTagValue(value);
        }

        [JsonIgnore]
        object ITag.Value
        {
            get => Value;
            set
            {
                if (Cast(value, out T t))
                {
                    Value = t;
                }
            }
        }

        [JsonIgnore]
        public Type ValueType
        {
            get => typeof(T);
            set { }
        }

        /// <summary>
        /// Converts any value (boxed number, string, JSON token) to T; false when it cannot.
        /// </summary>
        public virtual bool Cast(object value, out T result)
        {
            result = default(T);
            if (value == null)
            {
                return false;
            }

            if (value is JValue jValue)
            {
                value = jValue.Value;
                if (value == null) return false;
            }

            if (value is T t)
            {
                result = t;
                return true;
            }

            try
            {
                var type = typeof(T);
                if (type.IsEnum)
                {
                    result = (T)(value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value));
                    return true;
                }

                if (type == typeof(bool) && value is string str)
                {
                    if (str == "1" || str == "0")
                    {
                        result = (T)(object)(str == "1");
                        return true;
                    }
                }

                if (type == typeof(DateTime) && value is string dateStr)
                {
                    result = (T)(object)DateTime.Parse(dateStr, CultureInfo.InvariantCulture);
                    return true;
                }

                result = (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                result = default(T);
                return false;
            }
        }

        /// <summary>
        /// Checks a new value and gives the value to store; the typed tags clamp to their limits and
        /// apply the deadband here.
        /// </summary>
        public virtual bool IsValidValue(T value, out T actualValue)
        {
            actualValue = value;
            return true;
        }

        public void UpdateTagValue(T value)
        {
            UpdateTagValue(value, QualityStamp, DateTime.Now, "");
        }

        public virtual void UpdateTagValue(T value, ushort qualityStamp, DateTime timeStamp, string updateSourceName)
        {
            if (!IsValidValue(value, out var validValue) || OnValueChanging(new TagChangingEventArgs(this)))
            {
                UpdateQAndS(timeStamp, qualityStamp);
                return;
            }

            var oldValue = _value;
            _value = validValue;
            _qualityStamp = qualityStamp;
            TimeStamp = timeStamp;
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(QualityStamp));
            OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateIOTagValue, oldValue, _value, updateSourceName));
        }

        void ITag.UpdateTagValue(object value, ushort qualityStamp, DateTime timeStamp, string updateSourceName)
        {
            if (Cast(value, out T t))
            {
                UpdateTagValue(t, qualityStamp, timeStamp, updateSourceName);
            }
            else
            {
                UpdateQAndS(timeStamp, qualityStamp);
            }
        }

        public void WriteTagValue(T value)
        {
            WriteTagValue(value, GoodQuality, DateTime.Now);
        }

        /// <summary>
        /// User write. System tags are set only through SetSystemTagValue, and read-only tags refuse
        /// writes while the project runs, as the IO tags do.
        /// </summary>
        public virtual void WriteTagValue(T value, ushort qualityStamp, DateTime timeStamp)
        {
            var project = ServerHostManager.GetServerHost()?.Project;
            if ((IsReadOnly && project?.State == ProjectState.Running) || IsSysTag)
            {
                return;
            }

            IsValidValue(value, out var newVal);
            if (OnValueChanging(new TagChangingEventArgs(this)))
            {
                return;
            }

            var oldValue = _value;
            _value = newVal;
            _qualityStamp = qualityStamp;
            TimeStamp = timeStamp;
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(QualityStamp));
            OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateTagValue, oldValue, _value, ""));
        }

        void ITag.WriteTagValue(object value, ushort qualityStamp, DateTime timeStamp)
        {
            if (Cast(value, out T t))
            {
                WriteTagValue(t, qualityStamp, timeStamp);
            }
        }

        public virtual void SetSystemTagValue(object value)
        {
            if (!Cast(value, out T t))
            {
                return;
            }

            var oldValue = _value;
            _value = t;
            _qualityStamp = GoodQuality;
            TimeStamp = DateTime.Now;
            if (!EqualityComparer<T>.Default.Equals(oldValue, t))
            {
                OnPropertyChanged(nameof(Value));
                OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.ValueChanged, oldValue, _value, ""));
            }
        }
    }
}
