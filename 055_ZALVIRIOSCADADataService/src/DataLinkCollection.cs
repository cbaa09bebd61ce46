using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// The content of Modules/DataService.scfg: the module's links, each created from its ClassType.
    /// </summary>
    public class DataLinkCollection : BaseObject
    {
        [JsonProperty(ItemConverterType = typeof(DataLinkConverter))]
        public List<DataLink> DataLinks { get; set; } = new List<DataLink>();
    }
}
