/*
 * Generic base for named-object collections. Subclasses supply the name list, the value list,
 * lookup by name and the uniqueness check, and this class maps the non-generic IObjCollection
 * members onto those typed ones. It also owns the four change events; ListObjectCollection, for
 * example, raises them through the Notify methods after changing its contents. The Add, Clear,
 * Remove and Replace members do nothing unless a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Collection
{
    /// <summary>
    /// 一个对象集合的基类
    /// </summary>
    /// <typeparam name="T">指定集合类型</typeparam>
    public abstract class BaseObjCollection<T> : BaseObject, IObjCollection<T> where T : IBaseObject
    {
        #region 实现IOBject接口
        /// <summary>
        /// 获取集合所有对象名称
        /// </summary>
        /// <returns>集合对象名称集</returns>
        public abstract List<string> GetKeys();
        /// <summary>
        /// 获取集合所有对象值集
        /// </summary>
        /// <returns>集合对象集</returns>
        public abstract List<T> GetValues();

        /// <summary>
        /// 一个索引器，用于获取数据库中一个指定名称的子对象
        /// </summary>
        /// <param name="name">指定子对象名称</param>
        /// <returns>返回一个指定名称的子对象</returns>
        public abstract T this[string name] { get; }

        /// <summary>
        /// Re-declared abstract, so every derived collection must supply its own name uniqueness
        /// rule; the explicit IBaseObject member below forwards to it.
        /// </summary>
        public abstract override bool IsUniqueName(string name, IObjCollection parent);

        #endregion

        #region 实现IOCollection接口
        /// <summary>
        /// 获取集合一个指定名称的子对象
        /// </summary>
        /// <param name="name">指定子对象名称</param>
        /// <returns>返回一个指定名称的子对象</returns>
        public T GetChildObject(string name)
        {
            return this[name];
        }

        /// <summary>
        /// The explicit non-generic members forward to the typed ones, so callers holding only
        /// IObjCollection get the same lookup and values.
        /// </summary>
        IBaseObject IObjCollection.this[string name] => this[name];

        List<IBaseObject> IObjCollection.GetValues()
        {
            // OfType drops null entries, so this list can be shorter than the typed GetValues
            // result.
            return GetValues().OfType<IBaseObject>().ToList();
        }

        IBaseObject IObjCollection.GetChildObject(string name)
        {
            return GetChildObject(name);
        }

        bool IBaseObject.IsUniqueName(string name, IObjCollection parent)
        {
            return IsUniqueName(name, parent);
        }
        #endregion

        #region 实现集合通知

        public event EventHandler<CollectionChangedArgs> ItemAdded;
        public event EventHandler<CollectionChangedArgs> ItemCleared;
        public event EventHandler<CollectionChangedArgs> ItemRemoved;
        public event EventHandler<CollectionChangedArgs> ItemReplaced;

        /// <summary>
        /// The cleared event passes the collection as its item; the other events pass the changed
        /// item.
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

        /// <summary>添加集合项的虚方法</summary>
        public virtual void Add(object item)
        {

        }
        /// <summary>清空集合的虚方法</summary>
        public virtual void Clear()
        {

        }
        /// <summary>移除集合项的虚方法</summary>
        public virtual void Remove(object item)
        {

        }
        /// <summary>替换集合项的虚方法 </summary>
        public virtual void Replace(object item)
        {

        }
        #endregion
    }
}
