namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces
{
    public partial interface ICollectionRecord
    {
        string ObjectTypeName { get; }
        int RecordId { get; }
    }
    public partial interface InternalIObject : global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject
    {
        bool InternalIsReferencedInHierarchy(int nOid);
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId);
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid);
        void InternalGetChildSubObjects(global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects);
        void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects);
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid);
    }
    public partial interface IObject
    {
        int OID { get; }
        bool IsNamedObject { get; }
        bool IsResourceObject { get; }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject Parent { get; }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId);
        global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId AssociationId { get; }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ServerParent { get; }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType ObjectType { get; }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session SessionInstance { get; }
        int ServerParentOID { get; }
        void GetChildSubObjects(global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects);
        bool Remodeled { get; }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase ServerParentNamed { get; }
    }
    public partial interface IProxy
    {
        object GetProxy();
    }
    public partial interface IUndo
    {
        void Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation);
    }
}
