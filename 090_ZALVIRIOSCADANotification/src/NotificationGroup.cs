/*
 * Tree node for the notification configuration. Each group owns child groups and notification
 * items, exposes both as one keyed collection, and forwards Start and Stop down the tree.
 */
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Notification
{
    public class NotificationGroup : BaseObjCollection<IBaseObject>
    {
        private ObjectCollection<NotificationGroup, BaseNotificationItem> _items;

        private ObjectCollection<NotificationGroup, NotificationGroup> _groups;
        public ObjectCollection<NotificationGroup, NotificationGroup> Groups
        {
            get { return _groups ?? (_groups = new ObjectCollection<NotificationGroup, NotificationGroup>(this)); }
            set => _groups = value;
        }

        public ObjectCollection<NotificationGroup, BaseNotificationItem> Items
        {
            get { return _items ?? (_items = new ObjectCollection<NotificationGroup, BaseNotificationItem>(this)); }
            set => _items = value;
        }

        public override List<string> GetKeys()
        {
            // Keys list groups first and then items, matching the order used by GetValues.
            List<string> keys = Groups.Keys;
            keys.AddRange(Items.Keys);
            return keys;
        }

        public override List<IBaseObject> GetValues()
        {
            List<IBaseObject> values = Groups.Values.OfType<IBaseObject>().ToList();
            values.AddRange(Items.Values.OfType<IBaseObject>().ToList());
            return values;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // Called with the long.MinValue marker, the group checks both child collections, so a
            // name is taken if any child group or item uses it. Otherwise the check moves up to
            // the parent, and a root group with no parent accepts any name.
            if (parent != null && parent.Identity == long.MinValue)
                return Groups[name] == null && Items[name] == null;
            return parent == null || parent.IsUniqueName(name,
                new NotificationGroup
                {
                    Identity = long.MinValue
                });
        }

        /// <summary>
        /// Groups are searched first, so if a group and an item share a name, the group is
        /// returned.
        /// </summary>
        public override IBaseObject this[string name] => Groups[name] ?? (IBaseObject) Items[name];

        public void Start()
        {
            // Within a group, child groups start before items, whereas the server's top level
            // starts items first.
            foreach (NotificationGroup objCollection in Groups)
                objCollection.Start();
            foreach (BaseNotificationItem objCollection in Items)
                objCollection.Start();
        }

        public void Stop()
        {
            foreach (NotificationGroup objCollection in Groups)
                objCollection.Stop();
            foreach (BaseNotificationItem objCollection in Items)
                objCollection.Stop();
        }
    }
}
