/*
 * A subscribe source that lists object paths with their dispatcher settings. It counts as empty
 * until at least one item exists.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Repository;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.HDA
{
    /// <summary>
    /// 按照对象订阅
    /// </summary>
    public class ObjectSubscribeSource : SubscribeSource
    {
        public override string ClassType { get { return nameof(ObjectSubscribeSource); } }
        public List<ObjectSubscribeItem> ObjectSubscribeItems { get; set; }

        public override bool IsEmpty()
        {
            // A null list and an empty list both count as empty.
            return ObjectSubscribeItems == null || !(ObjectSubscribeItems.Count > 0);
        }
    }

    public class ObjectSubscribeItem
    {
        public DispatcherSetting DispatcherSetting { get; set; }

        private List<string> _objectPaths;
       
        public List<string> ObjectPaths
        { get { return _objectPaths = _objectPaths ?? new List<string>(); }
            set { _objectPaths = value; } 
        }
    }
}
