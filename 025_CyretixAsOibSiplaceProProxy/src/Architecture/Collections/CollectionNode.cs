using System.Collections;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections
{
    /// <summary>
    /// The object-tree part shared by ListProxy and DictionaryProxy: a collection is an object of its own (symbolic
    /// OID, parent, association) whose children are the objects it holds. Held named objects are references: they
    /// are reported as server objects but not searched into; held sub-objects belong to the collection's owner.
    /// </summary>
    internal sealed class CollectionNode
    {
        internal CollectionNode(Session session, IObject parent, AssociationId aid)
        {
            Session = session;
            Parent = parent;
            Aid = aid;
            Oid = Session.ProxySymbolicId;
        }

        internal Session Session { get; private set; }
        internal IObject Parent { get; set; }
        internal AssociationId Aid { get; private set; }
        internal int Oid { get; private set; }

        internal IObject ServerParent
        {
            get { return Parent == null ? null : (Parent is NamedObjectBase ? Parent : Parent.ServerParent); }
        }

        internal void Register(IObject collection)
        {
            if (Session == null)
                return;
            if (collection.IsResourceObject)
                Session.ObjectCache.AddStaticCollection(collection);
            else
                Session.ObjectCache.AddCollection(collection);
        }

        /// <summary>Gives a held sub-object its place in the tree; named objects are only referenced.</summary>
        internal void Adopt(IObject collection, object item)
        {
            var sub = item as ObjectBase;
            if (sub != null && !sub.IsNamedObject)
                sub.SetParent(collection, Aid);
        }

        internal void Release(object item)
        {
            var sub = item as ObjectBase;
            if (sub != null && !sub.IsNamedObject)
                sub.RemoveFromSubObjectCacheAndSetParentNull();
        }

        internal static IEnumerable<IObject> Objects(IEnumerable items)
        {
            foreach (object item in items)
            {
                var obj = item as IObject;
                if (obj != null)
                    yield return obj;
            }
        }

        internal static IObject FindObject(IEnumerable items, int nOid)
        {
            foreach (IObject obj in Objects(items))
                if (obj.OID == nOid)
                    return obj;
            return null;
        }

        internal static IObject FindObjectDeep(IEnumerable items, int nOid)
        {
            foreach (IObject obj in Objects(items))
            {
                if (obj.OID == nOid)
                    return obj;
                var inner = obj as InternalIObject;
                if (inner != null && !obj.IsNamedObject)
                {
                    IObject found = inner.InternalFindObjectDeep(nOid);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        internal static IObject FindServerObject(IEnumerable items, int nServerObjectId)
        {
            foreach (IObject obj in Objects(items))
            {
                if (obj.IsNamedObject)
                {
                    if (obj.OID == nServerObjectId)
                        return obj;
                    continue;
                }
                var inner = obj as InternalIObject;
                IObject found = inner == null ? null : inner.InternalFindServerObject(nServerObjectId);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal static bool IsReferenced(IEnumerable items, int nOid)
        {
            foreach (IObject obj in Objects(items))
            {
                if (obj.OID == nOid)
                    return true;
                var inner = obj as InternalIObject;
                if (inner != null && !obj.IsNamedObject && inner.InternalIsReferencedInHierarchy(nOid))
                    return true;
            }
            return false;
        }

        internal static void GetChildSubObjects(IEnumerable items, List<IObject> childObjects)
        {
            foreach (IObject obj in Objects(items))
            {
                if (obj.IsNamedObject || obj.IsResourceObject)
                    continue;
                childObjects.Add(obj);
                var inner = obj as InternalIObject;
                if (inner != null)
                    inner.InternalGetChildSubObjects(childObjects);
            }
        }

        internal static void GetChildServerObjects(IEnumerable items, bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            foreach (IObject obj in Objects(items))
            {
                var server = obj as ServerObjectBase;
                if (server != null)
                {
                    if (!dictServerObjects.ContainsKey(server))
                        dictServerObjects.Add(server, nHierarchyLevel);
                    continue;
                }
                var inner = obj as InternalIObject;
                if (inner != null && !obj.IsNamedObject && !obj.IsResourceObject)
                    inner.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
        }
    }
}
