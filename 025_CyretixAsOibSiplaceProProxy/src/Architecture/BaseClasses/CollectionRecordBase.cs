/*
 * Wraps one entry of a parent collection object, either a primitive value or an IObject, so that
 * the entry itself behaves as an IObject whose parent, session and association come from the
 * parent. The record id is either stored explicitly or, when the stored id is -1, taken from the
 * wrapped object's OID. Searches, child enumeration and removal pass through to the wrapped object
 * unless it is flagged as a reference to a non-server object, in which case it is never searched
 * or collected from here. When the id changes, UpdateRecordId re-keys the record in the sub-object
 * dictionary of the parent's server parent, if that parent is a NamedObjectBase.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses
{
    /// <summary>
    /// Non-generic base that declares UpdateRecordId, so a record can be re-keyed through a
    /// reference that does not name TValue.
    /// </summary>
    [Serializable]
    public abstract class CollectionRecordInternal
    {
        internal abstract void UpdateRecordId(int nRecordId);
    }

    [Serializable]
    public class CollectionRecordBase<TValue> : CollectionRecordInternal, ICollectionRecord, IObject, InternalIObject
    {
        public readonly TValue Value;

        /// <summary>
        /// Explicit record id, where -1 means none was stored. In that case RecordId falls back to
        /// the wrapped object's OID, while OID still returns -1.
        /// </summary>
        protected int m_RecordId = -1;
        /// <summary>
        /// Exposed through Remodeled, which decides which of the server parent's two sub-object
        /// dictionaries holds this record.
        /// </summary>
        protected bool m_bIsRemodeled;
        protected IObject m_Parent;
        /// <summary>
        /// When true, lookups, child collection and removal never descend into the wrapped object.
        /// </summary>
        protected bool m_valueIsReferenceToNonserverObject;

        internal CollectionRecordBase(TValue obj, IObject parent, int recordId, bool valueIsReferenceToNonserverObject, bool isRemodeled)
        {
            var objtovalue = obj as IObject;
            m_valueIsReferenceToNonserverObject = valueIsReferenceToNonserverObject;
            m_bIsRemodeled = isRemodeled;
            // A wrapped object from a different non-null session than the parent is rejected
            // unless it is a resource object. When the value is not an IObject, the check stops at
            // the first test and parent is not read.
            if (objtovalue != null && parent.SessionInstance != null && objtovalue.SessionInstance != null &&
                !ReferenceEquals(parent.SessionInstance, objtovalue.SessionInstance) &&
                !objtovalue.IsResourceObject)
            {
                throw new ArgumentException("This value child object " + objtovalue +
                                            " must belong to the same Session as the parent dictionary object: " +
                                            parent);
            }
            Value = obj;
            m_Parent = parent;
            // && binds before ||, so a primitive always stores recordId, even -1. An object stores
            // it only when it is not -1 and differs from the object's OID. Example: value OID 42
            // with recordId 42 leaves m_RecordId at -1, and RecordId reports 42; recordId 7 stores
            // 7.
            if (objtovalue == null || objtovalue.OID != recordId && !(recordId == -1))
            {
                m_RecordId = recordId;
            }
        }

        /// <summary>
        /// Forwarded from the parent. Like SessionInstance and ServerParent, it dereferences
        /// m_Parent, so it throws NullReferenceException once the record is detached.
        /// </summary>
        public int ServerParentOID
        {
            get
            {
                return m_Parent.ServerParentOID;
            }
        }

        public int RecordId
        {
            get
            {
                if (m_RecordId != -1) return m_RecordId;
                var objtovalue = Value as IObject;
                if (objtovalue != null)
                {
                    return objtovalue.OID;
                }
                return -1;
            }
        }

        public bool IsPrimitive
        {
            get
            {
                // Anything not implementing IObject counts as primitive, including a null Value.
                return !(Value is IObject);
            }
        }

        public override string ToString()
        {
            return RecordId + " Primitive: " + IsPrimitive + " Value: " + Value;
        }

        #region ICollectionRecord Members

        public object ValueObject
        {
            get
            {
                return Value;
            }
        }

        public IObject IObjectValue
        {
            get
            {
                return Value as IObject;
            }
        }

        /// <summary>
        /// oldOid is taken from the current id before it changes, so the parent's cache entry under
        /// the old key is replaced by one under the new id.
        /// </summary>
        internal override void UpdateRecordId(int nRecordId)
        {
            var oldOid = m_RecordId;
            m_RecordId = nRecordId;
            if (m_Parent != null)
            {
                if (m_Parent.ServerParent != null)
                {
                    // Only a NamedObjectBase server parent holds the OID-keyed sub-object
                    // dictionaries; for any other server parent there is nothing to re-key.
                    var namedObject = m_Parent.ServerParent as NamedObjectBase;
                    if (namedObject != null) namedObject.UpdateSubObjectOID(this, oldOid, nRecordId);
                }
            }
        }

        /// <summary>
        /// Detaches the record. With its own id, it is dropped from the server parent's sub-object
        /// dictionary and from the session's collection-record cache. Without one (-1), removal is
        /// passed to an owned wrapped object instead. m_Parent is cleared last because ServerParent
        /// and SessionInstance are read through it.
        /// </summary>
        protected void RemoveFromSubObjectCacheAndSetParentNullBase()
        {
            if (ServerParent != null)
            {
                if (m_RecordId != -1)
                {
                    ((NamedObjectBase)ServerParent).RemoveSubObject(this);
                    SessionInstance.ObjectCache.RemoveCollectionRecord(m_RecordId);
                }
                else
                {
                    // A value that is only a reference to a non-server object is left untouched.
                    if (IObjectValue != null && !m_valueIsReferenceToNonserverObject)
                    {
                        ((ObjectBase)IObjectValue).RemoveFromSubObjectCacheAndSetParentNull();
                    }
                }
            }
            m_Parent = null;
        }

        public Session SessionInstance
        {
            get
            {
                return m_Parent.SessionInstance;
            }
        }

        #endregion

        #region IObject Members

        public int OID
        {
            get
            {
                return m_RecordId;
            }
        }

        /// <summary>
        /// Reports the wrapped object's type so the record can be matched by type, as in
        /// NamedObjectBase.InternalFindSubObjectIncludingRemodeled. Primitives report
        /// ObjectType.Null.
        /// </summary>
        public ObjectType ObjectType
        {
            get
            {
                if (IObjectValue != null)
                {
                    return IObjectValue.ObjectType;
                }

                return ObjectType.Null;
            }
        }

        public string ObjectTypeName
        {
            get
            {
                return "CollectionRecordBase<" + typeof(TValue) + ">";
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public IObject Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public IObject ServerParent
        {
            get
            {
                return m_Parent.ServerParent;
            }
        }

        public NamedObjectBase ServerParentNamed
        {
            get
            {
                return m_Parent.ServerParent as NamedObjectBase;
            }
        }

        public bool IsResourceObject
        {
            get
            {
                return false;
            }
        }

        public bool IsNamedObject
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Becomes true when RemoveFromSubObjectCacheAndSetParentNullBase clears the parent.
        /// </summary>
        public bool IsDetached
        {
            get
            {
                return m_Parent == null;
            }
        }

        public AssociationId AssociationId
        {
            get
            {
                if (m_Parent != null) return m_Parent.AssociationId;
                return AssociationId.Null;
            }
        }

        #endregion

        #region InternalIObject Members

        public bool Remodeled
        {
            get
            {
                return m_bIsRemodeled;
            }
        }

        public IObject FindObject(int nOid)
        {
            return InternalFindObject(nOid);
        }

        public IObject FindObjectDeep(int nOid)
        {
            return InternalFindObjectDeep(nOid);
        }

        /// <summary>
        /// Unlike the InternalFind methods, this never matches the record's own id; it only asks an
        /// owned wrapped object.
        /// </summary>
        public IObject FindServerObject(int nServerObjectId)
        {
            if (IObjectValue != null && !m_valueIsReferenceToNonserverObject)
            {
                IObject found = IObjectValue.FindServerObject(nServerObjectId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public bool IsReferencedInHierarchy(int nOid)
        {
            return InternalIsReferencedInHierarchy(nOid);
        }

        public void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        public void GetChildSubObjects(List<IObject> childObjects)
        {
            InternalGetChildSubObjects(childObjects);
        }

        #endregion

        #region IObject Members

        /// <summary>
        /// Matches the record's own stored id before descending. Because an unset id is -1, a
        /// search for -1 returns this record when no id was stored.
        /// </summary>
        public IObject InternalFindObject(int nOid)
        {
            if (nOid == m_RecordId) return this;
            var objvalue = IObjectValue as InternalIObject;
            if (objvalue != null && !m_valueIsReferenceToNonserverObject)
            {
                IObject found = objvalue.InternalFindObject(nOid);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Same order as InternalFindObject, but descends with the wrapped object's deep search.
        /// </summary>
        public IObject InternalFindObjectDeep(int nOid)
        {
            if (nOid == m_RecordId) return this;
            var objvalue = IObjectValue as InternalIObject;
            if (objvalue != null && !m_valueIsReferenceToNonserverObject)
            {
                IObject found = objvalue.InternalFindObjectDeep(nOid);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public IObject InternalFindServerObject(int nServerObjectId)
        {
            var objvalue = IObjectValue as InternalIObject;
            if (objvalue != null && !m_valueIsReferenceToNonserverObject)
            {
                IObject found = objvalue.InternalFindServerObject(nServerObjectId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public bool InternalIsReferencedInHierarchy(int nOid)
        {
            if (nOid == m_RecordId) return true;
            var objvalue = IObjectValue as InternalIObject;
            if (objvalue != null && !m_valueIsReferenceToNonserverObject)
            {
                if (objvalue.InternalIsReferencedInHierarchy(nOid))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Server objects are gathered only from an owned wrapped object; the record contributes
        /// nothing of its own.
        /// </summary>
        public void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            var objvalue = IObjectValue as InternalIObject;
            if (objvalue != null && !m_valueIsReferenceToNonserverObject)
            {
                objvalue.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
        }

        /// <summary>
        /// Adds nothing for the record itself. It forwards to the wrapped object unless that object
        /// is a NamedObjectBase, which keeps its own sub-object dictionaries, or is only a
        /// reference. So NamedObjectBase.AddSubObject called with a record registers only what the
        /// wrapped object reports.
        /// </summary>
        public void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            var objvalue = IObjectValue as InternalIObject;
            if (objvalue != null && !(IObjectValue is NamedObjectBase) && !m_valueIsReferenceToNonserverObject)
            {
                objvalue.InternalGetChildSubObjects(childObjects);
            }
        }

        #endregion
    }

}
