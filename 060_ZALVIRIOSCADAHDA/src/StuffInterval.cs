/*
 * An aggregation interval whose Stuff text is its number followed by the unit's enum member name.
 * Either setter rebuilds the text from the current pair, so after both are set, in any order,
 * Stuff matches them. Stuff stays null until one of them is set.
 */
using ZALVIRIO.SCADA.DataHelper;
using System;
using System.Text;

namespace ZALVIRIO.SCADA.HDA
{
    public class StuffInterval
    {
        public StuffInterval()
        { }
        private uint _interval { get; set; }

        public uint Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
                // Uses the unit already stored, so setting Interval first briefly gives text with
                // the default unit.
                GetStuffInterval(value, aggregateTime);
            }
        }
        private AggregateTimeUnit aggregateTime { get; set; }

        public AggregateTimeUnit AggregateTimeUnit
        {
            get
            {
                return aggregateTime;
            }
            set
            {
                aggregateTime = value;
                GetStuffInterval(_interval, value);
            }
        }

        private string _stuff;

        public string Stuff
        {
            get
            {
                return _stuff;
            }
        }

        /// <summary>
        /// 设定值
        /// </summary>
        public void GetStuffInterval(uint interval, AggregateTimeUnit aggregateTimeUnit)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(interval.ToString());
            // Enum.GetName returns null for a value with no defined member. Appending null adds
            // nothing, so the text is then just the digits.
            sb.Append(Enum.GetName(typeof(AggregateTimeUnit), aggregateTimeUnit));
            _stuff = sb.ToString();
        }
    }
}
