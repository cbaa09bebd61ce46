/*
 * A named node in a device tree that keeps subgroups and devices in two separate collections, each
 * created on first access with this group as its owner. The indexer, key list and value list merge
 * both collections, subgroups first. Name uniqueness is checked by the parent. A call with a real
 * parent is forwarded to that parent together with a sentinel group whose Identity is
 * long.MinValue, and the sentinel tells the receiving group to check its own direct subgroups and
 * devices.
 */
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.Common.Object;


namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class DeviceGroup : BaseObjCollection<IBaseObject>
    {
        private ObjectCollection<DeviceGroup, DeviceGroup> _deviceGroups;
        private ObjectCollection<DeviceGroup, BaseDevice> _devices;

        public ObjectCollection<DeviceGroup, DeviceGroup> DeviceGroups
        {
            get { return _deviceGroups ?? (_deviceGroups = new ObjectCollection<DeviceGroup, DeviceGroup>(this)); }
            set { _deviceGroups = value; }
        }

        public ObjectCollection<DeviceGroup, BaseDevice> Devices
        {
            get { return _devices ?? (_devices = new ObjectCollection<DeviceGroup, BaseDevice>(this)); }
            set { _devices = value; }
        }

        public DeviceGroup()
        {
        }

        public DeviceGroup(string name)
        {
            Name = name;
        }

        public override IBaseObject this[string name]
        {
            get
            {
                // When a subgroup and a device share a name, the indexer returns the subgroup.
                DeviceGroup deviceGroup = DeviceGroups[name];
                return deviceGroup != null ? deviceGroup : Devices[name];
            }
        }

        public override List<string> GetKeys()
        {
            List<string> allKeys = DeviceGroups.Keys;
            allKeys.AddRange(Devices.Keys);
            return allKeys;
        }

        public override List<IBaseObject> GetValues()
        {
            List<IBaseObject> allValues = DeviceGroups.Values.OfType<IBaseObject>().ToList();
            allValues.AddRange(Devices.Values.OfType<IBaseObject>().ToList());
            return allValues;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
            {
                return DeviceGroups[name] == null && Devices[name] == null;
            }
            // A null parent means there are no siblings to clash with, so any name is accepted.
            return parent == null || parent.IsUniqueName(name, new DeviceGroup {Identity = long.MinValue});
        }  
    }
}
