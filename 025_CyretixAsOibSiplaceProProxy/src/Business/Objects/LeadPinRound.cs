using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using LeadPinRound_DS = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRound;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// A round pin lead of a group grid (one of the lead kinds of GroupGrid.Lead). It carries no
    /// properties of its own; it is built, loaded and searched like the other lead sub-objects.
    /// </summary>
    [Serializable]
    public sealed class LeadPinRound : NonServerObjectBase, IDeserializationCallback, IProxy
    {
        public LeadPinRound(Session session) : base(session)
        {
            UpdateObjectType(ObjectType.LeadPinRound);
            IsLoaded = true;
        }

        internal LeadPinRound(LeadPinRound_DS data, IObject parent, Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        internal LeadPinRound(LeadPinRound_DS data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        internal LeadPinRound(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadPinRound);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        internal LeadPinRound(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadPinRound);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var leadDs = data as LeadPinRound_DS;
            if (leadDs != null)
            {
                LoadData(leadDs);
            }
        }

        internal void LoadData(LeadPinRound_DS data)
        {
            lock (LockObject)
            {
                if (IsLoaded && IsResourceObject)
                    return;

                IsLoaded = false;
                if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID))
                {
                    data.OID = SessionInstance.MapOids[data.OID];
                }
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.LeadPinRound);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);
            SetParentsAfterDeserialization();
        }

        public override void Reload()
        {
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        LoadData(GetChannel().Reload(OID, ParentId, ServerObjectId));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e) { ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
                catch (SocketException e) { ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
            }
        }

        protected override void OnUpdatedAssociation()
        {
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e) { ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
                catch (SocketException e) { ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
            }
        }

        ILeadPinRound GetChannel()
        {
            return (ILeadPinRound)SessionManager.GetChannel<ILeadPinRound>("ILeadPinRound", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            return GetChannel();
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
            // The lead has no properties of its own; every packet goes to the custom hook.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                OnCustomProcessUpdateNotification(packet);
            }
        }

        public override IObject FindObject(int nOid) { return InternalFindObject(nOid); }
        public override IObject FindObjectDeep(int nOid) { return InternalFindObjectDeep(nOid); }
        public override IObject FindServerObject(int nServerObjectId) { return InternalFindServerObject(nServerObjectId); }
        public override bool IsReferencedInHierarchy(int nOid) { return InternalIsReferencedInHierarchy(nOid); }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            InternalGetChildSubObjects(childObjects);
        }

        public override IObject InternalFindObject(int nOid)
        {
            return OID == nOid ? this : OnInternalFindObject(nOid);
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            return OID == nOid ? this : OnInternalFindObjectDeep(nOid);
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            return OnInternalFindServerObject(nServerObjectId);
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel + 1, dictServerObjects);
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            childObjects.Add(this);
            OnInternalGetChildSubObjects(childObjects);
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            return OID == nOid || OnInternalIsReferencedInHierarchy(nOid);
        }
    }
}
