using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections
{
    /// <summary>
    /// A dictionary-valued association of a business object. Add, indexer set, Remove and Clear by the user raise
    /// DictionaryAdding/Removing/Clearing first (the owner's handler sends the change to the server and returns the
    /// collection record id); the *Internal methods apply server data without events.
    /// </summary>
    [Serializable]
    public class DictionaryProxy<TKey, TValue> : Dictionary<TKey, TValue>, InternalIObject, DictionaryProxyBase
    {
        [NonSerialized] private readonly CollectionNode _node;
        private readonly Dictionary<TKey, int> _records = new Dictionary<TKey, int>();

        public event DictionaryChangeEvent DictionaryAdding;
        public event DictionaryChangeEvent DictionaryRemoving;
        public event DictionaryChangeEvent DictionaryClearing;

        public DictionaryProxy(Session session, IObject parent, List<bool> flags) : this(session, parent, default(AssociationId), false, flags) { }
        public DictionaryProxy(Session session, IObject parent, bool bOwnsItems, List<bool> flags) : this(session, parent, default(AssociationId), bOwnsItems, flags) { }
        public DictionaryProxy(Session session, IObject parent, AssociationId aid, List<bool> flags) : this(session, parent, aid, false, flags) { }

        /// <param name="session">Session of the owner.</param>
        /// <param name="parent">Owning object.</param>
        /// <param name="aid">Association this dictionary stands for.</param>
        /// <param name="bOwnsItems">True when the owner owns the held objects.</param>
        /// <param name="flags">Per-part flags of the association (key, value), as the owner declares them.</param>
        public DictionaryProxy(Session session, IObject parent, AssociationId aid, bool bOwnsItems, List<bool> flags)
        {
            _node = new CollectionNode(session, parent, aid);
            OwnsItems = bOwnsItems;
            Flags = flags == null ? new List<bool>() : new List<bool>(flags);
            _node.Register(this);
        }

        protected DictionaryProxy(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public bool OwnsItems { get; private set; }
        public List<bool> Flags { get; private set; }
        public bool IsRemodeled { get; set; }

        #region user changes

        public new void Add(TKey key, TValue value)
        {
            if (ContainsKey(key))
                throw new ArgumentException("An item with the same key has already been added.");
            int record = Raise(DictionaryAdding, new DictionaryChangeArgs(key, value));
            AddInternal(key, value, record);
        }

        public new TValue this[TKey key]
        {
            get { return base[key]; }
            set
            {
                if (ContainsKey(key))
                    Remove(key);
                Add(key, value);
            }
        }

        public new bool Remove(TKey key)
        {
            TValue value;
            if (!TryGetValue(key, out value))
                return false;
            Raise(DictionaryRemoving, new DictionaryChangeArgs(key, value));
            RemoveInternal(key);
            return true;
        }

        public new void Clear()
        {
            Raise(DictionaryClearing, new DictionaryChangeArgs(null, null));
            ClearInternal();
        }

        private int Raise(DictionaryChangeEvent handler, DictionaryChangeArgs args)
        {
            return handler == null ? -1 : handler(this, args);
        }

        #endregion

        #region server data (no events)

        public void AddInternal(TKey key, TValue value) { AddInternal(key, value, -1); }

        public void AddInternal(TKey key, TValue value, int collectionRecord)
        {
            base[key] = value;
            _records[key] = collectionRecord;
            _node.Adopt(this, key);
            _node.Adopt(this, value);
        }

        public void RemoveInternal(TKey key)
        {
            TValue value;
            if (!TryGetValue(key, out value))
                return;
            base.Remove(key);
            _records.Remove(key);
            _node.Release(value);
        }

        public void ClearInternal()
        {
            foreach (TValue value in Values.ToList())
                _node.Release(value);
            base.Clear();
            _records.Clear();
        }

        public bool ContainsCollectionRecord(TKey key, int collectionRecord)
        {
            int record;
            return _records.TryGetValue(key, out record) && record == collectionRecord;
        }

        /// <summary>Collection record id the server gave the entry of <paramref name="key"/> (-1 if none).</summary>
        public int GetCollectionRecord(TKey key)
        {
            int record;
            return _records.TryGetValue(key, out record) ? record : -1;
        }

        /// <summary>The key under which <paramref name="value"/> is held, or the default key.</summary>
        public TKey KeyFromValue(TValue value)
        {
            foreach (KeyValuePair<TKey, TValue> entry in this)
                if (EqualityComparer<TValue>.Default.Equals(entry.Value, value))
                    return entry.Key;
            return default(TKey);
        }

        public void UpdateValue(ICollectionRecord record, object newValue)
        {
            foreach (KeyValuePair<TKey, int> entry in _records)
                if (entry.Value == record.RecordId)
                {
                    base[entry.Key] = (TValue)newValue;
                    return;
                }
        }

        public void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            foreach (ObjectBase item in CollectionNode.Objects(Items()).OfType<ObjectBase>())
                if (!item.IsNamedObject && item.OID == notificationCreate.OID)
                    item.ProcessCreateNotification(notificationCreate);
        }

        /// <summary>Takes the entry holding the deleted sub-object out; true when it was held here.</summary>
        public bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            foreach (KeyValuePair<TKey, TValue> entry in this.ToList())
            {
                var key = entry.Key as IObject;
                var value = entry.Value as IObject;
                if (key != null && key.OID == nDeleteSubObjectOid || value != null && value.OID == nDeleteSubObjectOid)
                {
                    RemoveInternal(entry.Key);
                    return true;
                }
            }
            return false;
        }

        private IEnumerable<object> Items()
        {
            foreach (KeyValuePair<TKey, TValue> entry in this)
            {
                yield return entry.Key;
                yield return entry.Value;
            }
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
        public bool Remodeled { get { return IsRemodeled; } }

        public IObject FindServerObject(int nServerObjectId) { return InternalFindServerObject(nServerObjectId); }
        public void GetChildSubObjects(List<IObject> childObjects) { InternalGetChildSubObjects(childObjects); }

        public void RemoveFromSubObjectCacheAndSetParentNull()
        {
            foreach (object item in Items())
                _node.Release(item);
            _node.Parent = null;
        }

        public IObject InternalFindObject(int nOid) { return CollectionNode.FindObject(Items(), nOid); }
        public IObject InternalFindObjectDeep(int nOid) { return CollectionNode.FindObjectDeep(Items(), nOid); }
        public IObject InternalFindServerObject(int nServerObjectId) { return CollectionNode.FindServerObject(Items(), nServerObjectId); }
        public bool InternalIsReferencedInHierarchy(int nOid) { return CollectionNode.IsReferenced(Items(), nOid); }
        public void InternalGetChildSubObjects(List<IObject> childObjects) { CollectionNode.GetChildSubObjects(Items(), childObjects); }
        public void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            CollectionNode.GetChildServerObjects(Items(), bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        #endregion
    }
}
