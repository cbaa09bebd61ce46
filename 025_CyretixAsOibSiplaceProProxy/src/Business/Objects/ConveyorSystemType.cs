using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ConveyorSystemType_DS = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorSystemType;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Library (resource) object naming the type of a station's conveyor system; a station
    /// conveyor system refers to it by OID. It holds no properties of its own and is never changed
    /// by the client.
    /// </summary>
    [System.Serializable]
    public sealed class ConveyorSystemType : StaticObjectBase, IDeserializationCallback
    {
        public ConveyorSystemType()
        {
            IsLoaded = true;
        }

        internal ConveyorSystemType(ConveyorSystemType_DS data, Session session) : base(session)
        {
            LoadData(data);
        }

        internal ConveyorSystemType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            LoadData((ConveyorSystemType_DS)data);
        }

        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var typedData = data as ConveyorSystemType_DS;
            if (typedData != null)
                LoadData(typedData);
        }

        internal void LoadData(ConveyorSystemType_DS data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading ConveyorSystemType with OID: {0}", data.OID);
                if (IsLoaded && IsResourceObject)
                    return;
                IsLoaded = false;
                if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID))
                    data.OID = SessionInstance.MapOids[data.OID];
                SetOid(data.OID);
                base.LoadData(data);
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                UpdateObjectType(ObjectType.ConveyorSystemType);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            SetParentsAfterDeserialization();
        }

        /// <summary>A resource object is read once; there is nothing to read again.</summary>
        public override void Reload()
        {
        }

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
                OnCustomProcessUpdateNotification(packet);
        }

        public override IObject FindObject(int nOid) { return InternalFindObject(nOid); }
        public override IObject FindObjectDeep(int nOid) { return InternalFindObjectDeep(nOid); }
        public override IObject FindServerObject(int nServerObjectId) { return InternalFindServerObject(nServerObjectId); }
        public override bool IsReferencedInHierarchy(int nOid) { return InternalIsReferencedInHierarchy(nOid); }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            InternalGetChildSubObjects(childObjects);
        }

        public override IObject InternalFindObject(int nOid) { return OID == nOid ? this : OnInternalFindObject(nOid); }
        public override IObject InternalFindObjectDeep(int nOid) { return OID == nOid ? this : OnInternalFindObjectDeep(nOid); }
        public override IObject InternalFindServerObject(int nServerObjectId) { return OID == nServerObjectId ? this : OnInternalFindServerObject(nServerObjectId); }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            return OID == nOid || OnInternalIsReferencedInHierarchy(nOid);
        }
    }
}
