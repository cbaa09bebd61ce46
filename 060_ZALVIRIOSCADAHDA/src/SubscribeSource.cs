/*
 * Abstract subscribe source. Its JSON converter picks the concrete subclass from ClassType.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.HDA.Common;

namespace ZALVIRIO.SCADA.HDA
{
    [JsonConverter(typeof(SubscribeSourceJsonConverter))]
    public abstract class SubscribeSource : IIsEmpty
    {
        public abstract string ClassType { get; }

        public abstract bool IsEmpty();
    }
}
