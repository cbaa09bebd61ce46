using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections
{
    /// <summary>
    /// A list-valued association of a business object. Changes made by the user (Add, Insert, Remove, Clear, Move,
    /// Swap) first raise the matching event, whose handler in the owner sends the change to the server and returns
    /// the collection record id; the *Internal methods apply server data without raising events.
    /// </summary>
    [Serializable]
    public class ListProxy<T> : Collection<T>, InternalIObject
    {
        [NonSerialized] private readonly CollectionNode _node;
        private readonly List<int> _records = new List<int>();
        private bool _internalChange;

        public event ListChangeEvent ListAdding;
        public event ListChangeEvent ListRemoving;
        public event ListChangeEvent ListClearing;
        public event ListChangeEvent ListMoving;
        public event ListChangeEvent ListSwapping;

        public ListProxy(Session session, IObject parent) : this(session, parent, default(AssociationId), false, false) { }
        public ListProxy(Session session, IObject parent, bool bOwnsItems) : this(session, parent, default(AssociationId), bOwnsItems, false) { }
        public ListProxy(Session session, IObject parent, AssociationId aid) : this(session, parent, aid, false, false) { }
        public ListProxy(Session session, IObject parent, bool bOwnsItems, bool bReadOnly) : this(session, parent, default(AssociationId), bOwnsItems, bReadOnly) { }
        public ListProxy(Session session, IObject parent, AssociationId aid, bool bOwnsItems) : this(session, parent, aid, bOwnsItems, false) { }

        /// <param name="session">Session of the owner.</param>
        /// <param name="parent">Owning object.</param>
        /// <param name="aid">Association this list stands for.</param>
        /// <param name="bOwnsItems">True when the owner owns the items (they are created and deleted with it).</param>
        /// <param name="bReadOnly">True when the list is read-only for the user.</param>
        public ListProxy(Session session, IObject parent, AssociationId aid, bool bOwnsItems, bool bReadOnly)
        {
            _node = new CollectionNode(session, parent, aid);
            OwnsItems = bOwnsItems;
            IsListReadOnly = bReadOnly;
            _node.Register(this);
        }

        public bool OwnsItems { get; private set; }
        public bool IsListReadOnly { get; private set; }

        #region user changes

        protected override void InsertItem(int index, T item)
        {
            int record = _internalChange ? -1 : Raise(ListAdding, new ListChangeArgs(item));
            base.InsertItem(index, item);
            _records.Insert(index, record);
            _node.Adopt(this, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            if (!_internalChange)
                Raise(ListRemoving, new ListChangeArgs(item));
            base.RemoveItem(index);
            _records.RemoveAt(index);
            _node.Release(item);
        }

        protected override void ClearItems()
        {
            if (!_internalChange)
                Raise(ListClearing, new ListChangeArgs(null));
            var old = new List<T>(this);
            base.ClearItems();
            _records.Clear();
            foreach (T item in old)
                _node.Release(item);
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        /// <summary>Moves the item at <paramref name="from"/> to position <paramref name="to"/>.</summary>
        public void Move(int from, int to)
        {
            if (!_internalChange)
                Raise(ListMoving, new ListChangeArgs(from, to));
            T item = Items[from];
            int record = _records[from];
            Items.RemoveAt(from);
            _records.RemoveAt(from);
            Items.Insert(to, item);
            _records.Insert(to, record);
        }

        /// <summary>Swaps the items at the two positions.</summary>
        public void Swap(int first, int second)
        {
            if (!_internalChange)
                Raise(ListSwapping, new ListChangeArgs(first, second));
            T item = Items[first];
            Items[first] = Items[second];
            Items[second] = item;
            int record = _records[first];
            _records[first] = _records[second];
            _records[second] = record;
        }

        private int Raise(ListChangeEvent handler, ListChangeArgs args)
        {
            return handler == null ? -1 : handler(this, args);
        }

        #endregion

        #region server data (no events)

        public void AddInternal(T item) { AddInternal(item, -1); }

        public void AddInternal(T item, int collectionRecord)
        {
            RunInternal(() => Add(item));
            _records[Count - 1] = collectionRecord;
        }

        public void RemoveInternal(T item) { RunInternal(() => Remove(item)); }

        public void ClearInternal() { RunInternal(Clear); }

        /// <summary>Makes the list hold exactly <paramref name="items"/>, in that order.</summary>
        public void SyncInternal(IList<T> items)
        {
            var records = new Dictionary<T, int>();
            for (int i = 0; i < Count; i++)
                if (this[i] != null && !records.ContainsKey(this[i]))
                    records.Add(this[i], _records[i]);
            RunInternal(() =>
            {
                foreach (T old in new List<T>(this))
                    if (!items.Contains(old))
                        Remove(old);
                Items.Clear();
                _records.Clear();
                foreach (T item in items)
                {
                    int record;
                    Items.Add(item);
                    _records.Add(item != null && records.TryGetValue(item, out record) ? record : -1);
                    _node.Adopt(this, item);
                }
            });
        }

        /// <summary>Like SyncInternal, for lists with collection records: position -> (item, record).</summary>
        public void SyncInternalSimple(Dictionary<int, KeyValuePair<T, int>> items)
        {
            var ordered = new List<int>(items.Keys);
            ordered.Sort();
            var list = new List<T>();
            foreach (int position in ordered)
                list.Add(items[position].Key);
            SyncInternal(list);
            for (int i = 0; i < ordered.Count; i++)
                _records[i] = items[ordered[i]].Value;
        }

        public bool ContainsCollectionRecord(T item, int collectionRecord)
        {
            for (int i = 0; i < Count; i++)
                if (_records[i] == collectionRecord && EqualityComparer<T>.Default.Equals(this[i], item))
                    return true;
            return false;
        }

        /// <summary>Position in the new data -> item of this list with the same OID, for items that can be reused.</summary>
        public Dictionary<int, T> GetNewIndexesAndObjects<TData, TItem>(IList<TData> data)
        {
            return CollectionHelper.GetNewIndexesAndObjects<TData, T>(this, data);
        }

        public void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            foreach (ObjectBase item in CollectionNode.Objects(this).OfType<ObjectBase>())
                if (!item.IsNamedObject && item.OID == notificationCreate.OID)
                    item.ProcessCreateNotification(notificationCreate);
        }

        /// <summary>Takes the deleted sub-object out of the list; true when it was held here.</summary>
        public bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            for (int i = 0; i < Count; i++)
            {
                var obj = this[i] as IObject;
                if (obj != null && obj.OID == nDeleteSubObjectOid)
                {
                    int index = i;
                    RunInternal(() => RemoveItem(index));
                    return true;
                }
            }
            return false;
        }

        private void RunInternal(Action action)
        {
            bool old = _internalChange;
            _internalChange = true;
            try { action(); }
            finally { _internalChange = old; }
        }

        #endregion

        #region IObject

        public int OID { get { return _node.Oid; } }
        public bool IsNamedObject { get { return false; } }
        public bool IsResourceObject { get { return Parent != null && Parent.IsResourceObject; } }
        public IObject Parent { get { return _node.Parent; } }
        public IObject ServerParent { get { return _node.ServerParent; } }
        public int ServerParentOID { get { return ServerParent == null ? 0 : ServerParent.OID; } }
        public NamedObjectBase ServerParentNamed { get { return ServerParent as NamedObjectBase; } }
        public AssociationId AssociationId { get { return _node.Aid; } }
        public ObjectType ObjectType { get { return Parent == null ? default(ObjectType) : Parent.ObjectType; } }
        public Session SessionInstance { get { return _node.Session; } }
        public bool Remodeled { get; set; }

        public IObject FindServerObject(int nServerObjectId) { return InternalFindServerObject(nServerObjectId); }
        public void GetChildSubObjects(List<IObject> childObjects) { InternalGetChildSubObjects(childObjects); }

        public void RemoveFromSubObjectCacheAndSetParentNull()
        {
            foreach (T item in this)
                _node.Release(item);
            _node.Parent = null;
        }

        public IObject InternalFindObject(int nOid) { return CollectionNode.FindObject(this, nOid); }
        public IObject InternalFindObjectDeep(int nOid) { return CollectionNode.FindObjectDeep(this, nOid); }
        public IObject InternalFindServerObject(int nServerObjectId) { return CollectionNode.FindServerObject(this, nServerObjectId); }
        public bool InternalIsReferencedInHierarchy(int nOid) { return CollectionNode.IsReferenced(this, nOid); }
        public void InternalGetChildSubObjects(List<IObject> childObjects) { CollectionNode.GetChildSubObjects(this, childObjects); }
        public void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            CollectionNode.GetChildServerObjects(this, bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        #endregion
    }
}
