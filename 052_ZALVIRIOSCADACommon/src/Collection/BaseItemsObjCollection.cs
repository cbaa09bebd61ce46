/*
 * Abstract base for non-generic collections that leaves Add, Clear, Remove and Replace to
 * subclasses and gives them four change events to raise. A subclass changes its contents, then
 * calls the matching Notify method so that listeners see the change.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Collection
{
    /// <summary>
    /// 聚合集合基类
    /// </summary>
    public abstract class BaseItemsObjCollection : BaseObject, ICollectionNotify
    {
        #region 实现集合通知

        /// <summary>
        /// Each event is raised only when it has subscribers, so calling a Notify method with none
        /// attached does nothing.
        /// </summary>
        public event EventHandler<CollectionChangedArgs> ItemAdded;
        public event EventHandler<CollectionChangedArgs> ItemCleared;
        public event EventHandler<CollectionChangedArgs> ItemRemoved;
        public event EventHandler<CollectionChangedArgs> ItemReplaced;

        /// <summary>
        /// The cleared event carries the collection itself as its item, since no single item
        /// applies; the other three events carry the affected item.
        /// </summary>
        public void NotifyItemCleared()
        {
            ItemCleared?.Invoke(this, new CollectionChangedArgs(this));
        }

        public void NotifyItemRemoved(object item)
        {
            ItemRemoved?.Invoke(this, new CollectionChangedArgs(item));
        }

        public void NotifyItemAdded(object item)
        {
            ItemAdded?.Invoke(this, new CollectionChangedArgs(item));
        }

        public void NotifyItemReplaced(object item)
        {
            ItemReplaced?.Invoke(this, new CollectionChangedArgs(item));
        }
        #endregion

        #region 实现集合基础方法

        /// <summary>添加集合项的抽象方法</summary>
        public abstract void Add(object item);

        /// <summary>清空集合的抽象方法</summary>
        public abstract void Clear();

        /// <summary>移除集合项的抽象方法</summary>
        public abstract void Remove(object item);

        /// <summary>替换集合项的抽象方法 </summary>
        public abstract void Replace(object item);

        #endregion
    }
}
