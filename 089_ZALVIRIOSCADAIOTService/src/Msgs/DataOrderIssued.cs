/*
 * Order-issue payload holding a list of models. Each model has an Id, an OrderType written as its
 * enum name, an order string, and Ps as nested name-to-value maps.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZALVIRIO.SCADA.IOTService.Enum;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Msgs
{
    public class DataOrderIssued : BaseData
    {
        public List<ModelsOrderIssued> Models { get; set; }
    }

    public class ModelsOrderIssued : BaseModels
    {
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public OrderType OrderType { get; set; }
        public string Order { get; set; }
        public Dictionary<string, Dictionary<string, object>> Ps { get; set; }
    }
}
