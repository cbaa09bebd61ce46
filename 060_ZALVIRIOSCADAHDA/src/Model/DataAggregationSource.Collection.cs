using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Collection;

namespace ZALVIRIO.SCADA.HDA.Model
{
    /// <summary>
    /// The collection side: the children are the retention policy configs and the aggregations.
    /// </summary>
    public partial class DataAggregationSource
    {
        public override IBaseObject this[string name]
        {
            get { return GetValues().FirstOrDefault(m => m.Name == name); }
        }

        public override List<string> GetKeys()
        {
            return GetValues().Select(m => m.Name).ToList();
        }

        public override List<IBaseObject> GetValues()
        {
            return RetentionPolicyConfigs.Cast<IBaseObject>().Concat(DataAggregations.Cast<IBaseObject>()).ToList();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            return parent == null || parent.GetChildObject(name) == null;
        }
    }
}
