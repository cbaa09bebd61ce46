using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.DataHelper.Entities
{
    public class Point
    {
        private DateTime? _timestamp;

        #region =====================Influx Point===========================

        /// <summary>
        /// The name of the time series.
        /// </summary>
        public string Measurement { get; set; }

        /// <summary>
        /// Enables storing metadata about a particular time series.
        /// </summary>
        public Dictionary<string, string> Tags { get; set; }

        /// <summary>
        /// Represents the value for a particular key (Measurement) at a specified time (Timestamp).
        /// </summary>
        public Dictionary<string, object> Fields { get; set; }

        /// <summary>
        /// The time precision of the timestamps written with this data point.
        /// </summary>
        public TimeUnit Precision { get; set; }

        /// <summary>
        /// The timestamp associated with this data point, stored as UTC.
        /// </summary>
        public DateTime? Timestamp { get => _timestamp; set => _timestamp = UtilConvert.ObjToDate(value).ToUniversalTime(); }

        /// <summary>
        /// The key associated with the point.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Empty Tags and Fields let callers add entries without null checks; precision defaults to
        /// Milliseconds.
        /// </summary>
        public Point()
        {
            Tags = new Dictionary<string, string>();
            Fields = new Dictionary<string, object>();
            Precision = TimeUnit.Milliseconds;
        }

        #endregion =====================Influx Point===========================

        /// <summary>
        /// Needs a non-null timestamp, since .Value throws otherwise. Tag values follow in tag-name
        /// order, so insertion order never changes the key: tags {b:"2", a:"1"} append "12" after
        /// the time text.
        /// </summary>
        public static string GetKey(DateTime? timestamp, Dictionary<string, string> tags)
        {
            StringBuilder key = new StringBuilder();
            key.Append(timestamp.Value.ToUnixTime().ToString());
            foreach (var tag in tags.OrderBy(k => k.Key))
            {
                key.Append(tag.Value);
            }
            return key.ToString();
        }

        public string GetTagValue(string tagName)
        {
            string value;
            // TryGetValue leaves value null for an absent tag, so a missing tag yields null rather
            // than throwing.
            this.Tags.TryGetValue(tagName, out value);
            return value;
        }

        /// <summary>
        /// Uses nothing from this instance; fields is stored by reference and Timestamp stays null.
        /// </summary>
        public Point Create(Dictionary<string, object> fields, string measurement)
        {
            return new Point()
            {
                Fields = fields,
                Measurement = measurement
            };
        }
    }
}
