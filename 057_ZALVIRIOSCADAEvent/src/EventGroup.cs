/*
 * Holds one node of the event configuration tree: child EventGroups in Groups and EventItem
 * subscriptions in Items, both created on first access with this group as owner. Start and Stop
 * walk the tree depth-first, with each group handling its child groups before its own items. The
 * key, value and name-check overrides combine or consult these two collections.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Event
{
    /// <summary>
    /// 事件监听组
    /// </summary>
    public class EventGroup : ZALVIRIO.SCADA.Common.Collection.BaseObjCollection<ZALVIRIO.SCADA.Common.Object.IBaseObject>
    {
        /// <summary>
        /// 采集组集合
        /// </summary>
        private ZALVIRIO.SCADA.Common.Collection.ObjectCollection<EventGroup, EventGroup> _eventGroups;
        /// <summary>
        /// 采集组集合
        /// </summary>
        public ZALVIRIO.SCADA.Common.Collection.ObjectCollection<EventGroup, EventGroup> Groups
        {
            // Created lazily, so a group read from configuration without a Groups entry still
            // yields an empty collection; assigning null makes the next read create a fresh empty
            // one.
            get => _eventGroups ?? (_eventGroups = new ZALVIRIO.SCADA.Common.Collection.ObjectCollection<EventGroup, EventGroup>(this));
            set => _eventGroups = value;
        }
        /// <summary>
        /// 采集项集合
        /// </summary>
        private ZALVIRIO.SCADA.Common.Collection.ObjectCollection<EventGroup, EventItem> _items;

        /// <summary>
        /// 采集项集合
        /// </summary>
        public ZALVIRIO.SCADA.Common.Collection.ObjectCollection<EventGroup, EventItem> Items
        {
            get => _items ?? (_items = new ZALVIRIO.SCADA.Common.Collection.ObjectCollection<EventGroup, EventItem>(this));
            set => _items = value;
        }

        /// <summary>
        /// 根节点名称
        /// </summary>
        public const string EventResName = ("Event");

        /// <summary>
        /// 索引器
        /// </summary>
        /// <param name="name">对象名称</param>
        /// <returns>对象</returns>
        public override ZALVIRIO.SCADA.Common.Object.IBaseObject this[string name] => Groups[name];

        /// <summary>
        /// 获取键名称集合
        /// </summary>
        /// <returns>键名称集合</returns>
        public override List<string> GetKeys()
        {
            // Keys come back as group names first, then item names, so a group holding groups A
            // and B and item C gives A, B, C.
            var keys = Groups.Keys;
            keys.AddRange(Items.Keys);
            return keys;
        }

        /// <summary>
        /// 获取对象集合
        /// </summary>
        /// <returns>对象集合</returns>
        public override List<ZALVIRIO.SCADA.Common.Object.IBaseObject> GetValues()
        {
            var values = Groups.Values.OfType<ZALVIRIO.SCADA.Common.Object.IBaseObject>().ToList();
            values.AddRange(Items.Values.OfType<ZALVIRIO.SCADA.Common.Object.IBaseObject>().ToList());
            return values;
        }

        /// <summary>
        /// 验证名称的有效性
        /// </summary>
        /// <param name="name">对象名称</param>
        /// <param name="parent">父对象</param>
        /// <returns>名称有效性</returns>
        public override bool IsUniqueName(string name, ZALVIRIO.SCADA.Common.Collection.IObjCollection parent)
        {
            // A parent whose Identity is long.MinValue marks the inner probe call made below. In
            // that case only this group's child group names are checked, and a name is unique when
            // Groups[name] yields null.
            if (parent?.Identity == long.MinValue)
                return Groups[name] == null;
            // With no parent, any name is accepted. Otherwise the parent is asked with a throwaway
            // group tagged long.MinValue, so an EventGroup parent answers through its own Groups
            // lookup, for example true when it has no child group of that name.
            return parent == null || parent.IsUniqueName(name, new EventGroup() {Identity = long.MinValue});
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            foreach (EventGroup item in Groups)
                item.Start();
            foreach (EventItem item in Items)
                item.Start();
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            foreach (EventGroup item in Groups)
                item.Stop();
            foreach (EventItem item in Items)
                item.Stop();
        }
    }
}
