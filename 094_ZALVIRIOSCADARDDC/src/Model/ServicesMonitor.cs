/*
 * Holds timing and count figures, each as a total plus a per-name dictionary of ValueHolder
 * counters. The dictionaries stay null until Init or a setter assigns them. Init replaces all six
 * with new dictionaries and seeds each given name with a zero holder, so calling it again discards
 * earlier per-name values, while the six scalar totals are left as they are.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    public class ServicesMonitor
    {
        public long SerializeOrDeserializeObjectsTime { get; set; }


        public Dictionary<string, ValueHolder<long>> SerializeOrDeserializeObjectsTimeDic { get; set; }

        public long SerializeOrDeserializeServicesTime { get; set; }


        public Dictionary<string, ValueHolder<long>> SerializeOrDeserializeServicesTimeDic { get; set; }

        public int ObjectsCount { get; set; }


        public Dictionary<string, ValueHolder<int>> ObjectsCountDic { get; set; }

        public long ObjectsTime { get; set; }

        public Dictionary<string, ValueHolder<long>> ObjectsTimeDic { get; set; }

        public long ImageTime { get; set; }


        public Dictionary<string, ValueHolder<long>> ImageTimeDic { get; set; }


        public void Init(List<string> names)
        {
            SerializeOrDeserializeObjectsTimeDic = new Dictionary<string, ValueHolder<long>>();
            SerializeOrDeserializeServicesTimeDic = new Dictionary<string, ValueHolder<long>>();
            ObjectsCountDic = new Dictionary<string, ValueHolder<int>>();
            ObjectsTimeDic = new Dictionary<string, ValueHolder<long>>();
            // ServicesTimeDic is declared below Init but is reset here along with the other five.
            ServicesTimeDic = new Dictionary<string, ValueHolder<long>>();
            ImageTimeDic = new Dictionary<string, ValueHolder<long>>();

            // A duplicate name just overwrites its entry with a fresh zero holder, and an empty
            // list leaves every dictionary empty.
            foreach (var name in names)
            {
                SerializeOrDeserializeObjectsTimeDic[name] = new ValueHolder<long>(0);
                SerializeOrDeserializeServicesTimeDic[name] = new ValueHolder<long>(0);
                ObjectsCountDic[name] = new ValueHolder<int>(0);
                ObjectsTimeDic[name] = new ValueHolder<long>(0);
                ServicesTimeDic[name] = new ValueHolder<long>(0);
                ImageTimeDic[name] = new ValueHolder<long>(0);
            }
        }

        public long ServicesTime { get; set; }


        public Dictionary<string, ValueHolder<long>> ServicesTimeDic { get; set; }
    }
}
