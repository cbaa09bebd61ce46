/*
 * A named retention period in days. Hour is derived from Day and is not written to JSON.
 */
namespace ZALVIRIO.SCADA.HDA
{
    using Newtonsoft.Json;

    public class RetentionPolicy
    {
        private int _hour;

        public string Name { get; set; }

        private int _day;

        public int Day
        {
            get { return _day; }
            set
            {
                // Only positive days update Hour, for example 7 gives 168. Zero or a negative
                // value leaves the earlier Hour as it was.
                if (value > 0 && value < int.MaxValue)
                {
                    _hour = value * 24;
                }
                _day = value;
            }
        }

        [JsonIgnore]
        public int Hour
        { get { return _hour; } }
    }
}
