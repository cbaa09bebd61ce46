using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// Untyped part shared by every tag class (Tag&lt;T&gt;, DynamicTag and the IO tags built on them):
    /// flags, time and quality stamps, and the changing/changed events.
    /// Saved tags carry a short ClassType ("Int32Tag"), so the Tag module's converter reads them.
    /// </summary>
    [JsonConverter(typeof(TagJsonConverter))]
    public abstract class BaseTag : BaseObject
    {
        /// <summary>Name of the internal tag a device keeps its online state in.</summary>
        public const string System_IsOnLine = "IsOnLine";

        /// <summary>Name of the internal tag a device keeps its work state in.</summary>
        public const string System_WorkState = "WorkState";

        /// <summary>Quality written with a value set by hand; the same code as the IO core's DataQuality.Good.</summary>
        protected const ushort GoodQuality = 1;

        protected ushort _qualityStamp;

        private bool _isReadOnly;
        private bool _isWriteOnly;

        public event EventHandler<TagChangingEventArgs> ValueChanging;

        public event EventHandler<TagChangedEventArgs> ValueChanged;

        public TagType TagType { get; set; }

        public virtual bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                if (_isReadOnly == value) return;
                _isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public virtual bool IsWriteOnly
        {
            get => _isWriteOnly;
            set => _isWriteOnly = value;
        }

        public bool IsSysTag { get; set; }

        public string ExtendedDomain { get; set; }

        public bool IsSaveInitValue { get; set; }

        [JsonIgnore]
        public DateTime TimeStamp { get; set; }

        [JsonIgnore]
        public ushort QualityStamp
        {
            get => _qualityStamp;
            set
            {
                if (_qualityStamp == value) return;
                _qualityStamp = value;
                OnPropertyChanged(nameof(QualityStamp));
            }
        }

        /// <summary>
        /// Raises ValueChanging; true when a handler cancelled the change.
        /// </summary>
        protected virtual bool OnValueChanging(TagChangingEventArgs args)
        {
            ValueChanging?.Invoke(this, args);
            return args.Cancel;
        }

        protected virtual void OnValueChanged(TagChangedEventArgs args)
        {
            ValueChanged?.Invoke(this, args);
        }

        public virtual void UpdateQAndS(DateTime timeStamp, ushort qualityStamp)
        {
            TimeStamp = timeStamp;
            QualityStamp = qualityStamp;
        }
    }
}
