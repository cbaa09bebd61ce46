/*
 * One named aggregation whose query rule the AggregationsWorker creates in the database. The
 * getter creates an empty rule when none is set, so it never returns null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.Services;
using ZALVIRIO.SCADA.HDA.ExtensionData;
using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.DataHelper;

namespace ZALVIRIO.SCADA.HDA.Model
{
    public class DataAggregation : BaseObject
    {
        private QueryRuleConfig _queryRuleConfig;
        public QueryRuleConfig QueryRuleConfig
        {
            get { return _queryRuleConfig ?? (_queryRuleConfig = new QueryRuleConfig()); }
            set { _queryRuleConfig = value; }
        }

    }
}
