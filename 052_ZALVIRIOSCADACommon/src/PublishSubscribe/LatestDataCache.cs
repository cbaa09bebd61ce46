/*
 * Wraps a message with a cache key, so a later message for the same value or property overwrites
 * the earlier one in a keyed store.
 */
using ZALVIRIO.SCADA.Common.Message;
using System.Threading;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class LatestDataCache
    {
        public Msg Data { get; set; }
        public string Key { get; set; }

        static int _orderRecord;

        public LatestDataCache()
        {

        }

        public LatestDataCache(Msg msg)
        {
            if (msg is ValueMsg valueMsg)
            {
                Key = valueMsg.FullName + ".Value";
            }
            else if (msg is PropertyMsg propertyMsg)
            {
                Key = propertyMsg.FullName + "." + propertyMsg.PropertyName;
            }
            else
            {
                // Any other kind of message gets a fresh process-wide number as its key, so none
                // of them collide and all are kept; Interlocked keeps concurrent constructions
                // distinct.
                var value = Interlocked.Increment(ref _orderRecord);
                Key = value.ToString();
            }

            Data = msg;
        }
    }
}
