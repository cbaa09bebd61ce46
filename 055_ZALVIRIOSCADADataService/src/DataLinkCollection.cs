using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// The content of Modules/DataService.scfg: the module's links, each created from its ClassType.
    /// Named "DataService" by the module, so link and item full names start with "DataService.".
    /// </summary>
    public class DataLinkCollection : BaseObjCollection<DataLink>
    {
        public const string DataServiceName = "DataService";

        [JsonProperty(ItemConverterType = typeof(DataLinkConverter))]
        public List<DataLink> DataLinks { get; set; } = new List<DataLink>();

        public override DataLink this[string name] => DataLinks.FirstOrDefault(m => m.Name == name);

        public override List<string> GetKeys()
        {
            return DataLinks.Select(m => m.Name).ToList();
        }

        public override List<DataLink> GetValues()
        {
            return DataLinks.ToList();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            return parent == null || parent.GetChildObject(name) == null;
        }
    }
}
