using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// Tag whose value has no fixed type (ClassType "DynamicTag"). Updates raise ValueChangedType.UpdateValueChanged
    /// with the source's name and writes raise ValueChangedType.Write, the kinds DynamicIOTag listens to.
    /// </summary>
    public class DynamicTag : BaseTag, ITag
    {
        protected object _value;

        public override string ClassType { get; set; } = nameof(DynamicTag);

        public object InitValue { get; set; }

        [JsonIgnore]
        public object Value
        {
            get => _value;
            set => WriteTagValue(value);
        }

        [JsonIgnore]
        public Type ValueType
        {
            get => _value?.GetType() ?? typeof(object);
            set { }
        }

        /// <summary>
        /// Any non-null value is accepted as it is.
        /// </summary>
        public virtual bool IsValidValue(object value, out object actualValue)
        {
            actualValue = value;
            return value != null;
        }

        public virtual void UpdateTagValue(object value, ushort qualityStamp, DateTime timeStamp, string updateSourceName)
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
            OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.UpdateValueChanged, oldValue, _value, updateSourceName));
        }

        public void WriteTagValue(object value)
        {
            WriteTagValue(value, GoodQuality, DateTime.Now);
        }

        public virtual void WriteTagValue(object value, ushort qualityStamp, DateTime timeStamp)
        {
            var project = ServerHostManager.GetServerHost()?.Project;
            if ((IsReadOnly && project?.State == ProjectState.Running) || IsSysTag)
            {
                return;
            }

            if (!IsValidValue(value, out var validValue) || OnValueChanging(new TagChangingEventArgs(this)))
            {
                return;
            }

            var oldValue = _value;
            _value = validValue;
            _qualityStamp = qualityStamp;
            TimeStamp = timeStamp;
            OnPropertyChanged(nameof(Value));
            OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.Write, oldValue, _value));
        }

        public virtual void SetSystemTagValue(object value)
        {
            var oldValue = _value;
            _value = value;
            _qualityStamp = GoodQuality;
            TimeStamp = DateTime.Now;
            OnPropertyChanged(nameof(Value));
            OnValueChanged(new TagChangedEventArgs(this, ValueChangedType.ValueChanged, oldValue, _value));
        }
    }
}
