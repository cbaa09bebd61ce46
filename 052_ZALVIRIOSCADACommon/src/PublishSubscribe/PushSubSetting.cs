using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    /// <summary>
    /// register passive secondary topic
    /// when publish true,On changing the value of the data or it's statement,meanwhile,when changing the value of the data but its value is the same as the last,the data is allowed to be pushed.
    /// when publish false,On changing the value of the data or it's statement,meanwhile,when changing the value of the data but its value is the same as the last,the data is no allowed to be pushed.
    ///
    /// the server will push statement that exceed the min time interval,and the interval is limited by the below.
    ///   When publish mode is all data,min interval time is 500ms
    /// </summary>
    public class PushSubSetting : SubSetting
    {
        /// <summary>
        /// Default 30000, in the same unit as the 500 ms floor.
        /// </summary>
        private int _interval = 30000;
        public int Interval
        {
            get
            {
                // Reads are clamped, but the stored value is kept as written. Setting 200 reads
                // back 500.
                if (_interval < 500)
                {
                    return 500;
                }
                else
                {
                    return _interval;
                }
            }
            set
            {
                _interval = value;
            }
        }

        /// <summary>
        /// Auto writes a type name when the runtime controller differs from IPushController, so the
        /// concrete controller can be recreated on deserialization.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IPushController PushDataAction { get; set; }

        public PublishMode PublishMode { get; set; }

        public override string ClassType { get => "PushSubSetting"; set { } }
    }
}
