/*
 * Client-side proxy for a glue-material parameter record held by a remote service. It fills its
 * state from a data contract fetched over a service channel, registers itself in the session's
 * object cache and answers lookups within the object hierarchy. The public constructors, Reload
 * and OnUpdatedAssociation share one retry loop. While the session's service is marked dead and
 * not initializing, ReliableChannelHelper is asked to check it; otherwise the channel call runs,
 * and communication or socket failures go to the helper. The internal constructors build the
 * object from data or notifications already in hand, without any service call. Notification, undo
 * and lookup methods handle only this object's own OID and pass everything else to OnCustom and
 * OnInternal hooks.
 */
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Serialization

    [Serializable]
    public sealed partial class GlueMaterialParameters : NonServerObjectBase, IDeserializationCallback, IProxy
    {
        /// <summary>
        /// Runs after the object graph has been deserialized. Constructors are not executed for
        /// deserialized instances, so the session binding and cache registration normally done
        /// during loading are redone here.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Binds the instance to the session that is currently set up for deserialization,
            // since no constructor supplied one.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Cache registration needs a session. When none is set up, the object is still
            // deserialized but is not placed in the static cache.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored only after the session is bound.
            SetParentsAfterDeserialization();
        }
    }


    #endregion Serialization

    #region Constructors

    partial class GlueMaterialParameters
    {
        /// <summary>
        /// Behaves like the session constructor, but runs against whatever SessionInstance the
        /// parameterless base constructor provides.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use " +
                  "GlueMaterialParameters(ProxyArch.Session session) if you are connecting to " +
                  "more than one adapter.")]
        public GlueMaterialParameters()
        {
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters()");
            }

            // The loop never increments retryAttempts itself. It ends on break after success, on a
            // rethrown exception, or when the helper raises the counter, passed by reference, to
            // MaxNumberOfRetryAttempts.
            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // While the service is known to be down, no call is attempted. ForceCheckAlive
                    // updates the counter and continue re-tests the loop bound. During session
                    // initialization the call goes through even if the service is not marked
                    // alive.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                    }

                    // The service creates the record and returns its data contract. LoadData then
                    // assigns the OID and registers the object in the cache.
                    LoadData(GetChannel().Create());

                    // A successful call marks the service alive, so later calls skip the alive
                    // check.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch(CommunicationException exception)
                {
                    // Communication and socket failures are handed to the helper, which adjusts
                    // the retry count; the loop then tries again.
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch(Exception exception)
                {
                    // Any other failure is logged and rethrown with its stack intact, so
                    // construction fails.
                    Logger.DoLog("GlueMaterialParameters(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a new record on the service for the given session, using the same retry loop as
        /// Reload.
        /// </summary>
        public GlueMaterialParameters(Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters(ProxyArch.Session session)");
            }

            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                    }

                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch(CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch(Exception exception)
                {
                    Logger.DoLog("GlueMaterialParameters(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data already received, for example as part of a parent's payload, without calling
        /// the service. The parent is set first, and the sub-object cache entry is added last,
        /// after LoadData has assigned the OID.
        /// </summary>
        internal GlueMaterialParameters(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters data, IObject parent, Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);

            LoadData(data);

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the data constructor, but also stores the association id. The id is assigned
        /// after LoadData, so it stays as given here.
        /// </summary>
        internal GlueMaterialParameters(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters data, IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);

            LoadData(data);

            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the object from a create notification. There is no data contract here, so the
        /// object type is set explicitly. An attached update, if present, is applied before the
        /// object is marked loaded.
        /// </summary>
        internal GlueMaterialParameters(IObject parent, NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);

            UpdateObjectType(ObjectType.GlueMaterialParameters);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            IsLoaded = true;


            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an object with no data of its own, marked as loaded and tied to its parent
        /// through the association id.
        /// </summary>
        internal GlueMaterialParameters(IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);

            UpdateObjectType(ObjectType.GlueMaterialParameters);

            _aid = aid;

            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }
    }


    #endregion Constructors

    #region Load Data

    partial class GlueMaterialParameters
    {
        /// <summary>
        /// Loads only when the base data really is a glue-material contract. Data of any other type
        /// is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters derivedData = data as global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters;
            if (derivedData != null)
            {
                LoadData(derivedData);
            }
        }

        /// <summary>
        /// Runs under LockObject, so concurrent loads of the same instance are serialized. A null
        /// data argument fails at the first access to data.OID.
        /// </summary>
        internal void LoadData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters data)
        {
            lock (LockObject)
            {
                // This log entry is written on every load, not only at debug level.
                Logger.DoLog("Loading GlueMaterialParameters with OID: {0}",
                             data.OID);

                // An already loaded resource object keeps its first state; later loads are
                // ignored.
                if(IsLoaded && IsResourceObject)
                    return;

                // IsLoaded stays false for the rest of the load. If any step throws, the object is
                // left marked as not loaded.
                IsLoaded = false;

                // A negative OID found in the session's MapOids is replaced by its mapped value
                // before it is used. For example, -5 mapped to 1200 makes both the data contract
                // and this object use 1200. A negative OID with no mapping is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);

                // The object enters the newly created cache before the base data is loaded.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // Resource objects are also placed in the static non-server cache; this is the
                // same registration that deserialization repeats.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.GlueMaterialParameters);
                
                // The completion hook runs after the object type has been set, but before IsLoaded
                // becomes true.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches fresh data for this OID, ParentId and ServerObjectId and loads it. It uses the
        /// same retry and alive-check loop as the constructors. For a loaded resource object,
        /// LoadData ignores the fetched data.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters.Reload()");
            }

            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                    }

                    global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueMaterialParameters data =
                        GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch(CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch(Exception exception)
                {
                    Logger.DoLog("GlueMaterialParameters.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        // overwriting the virtual function
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters.OnUpdatedAssociation()");
            }

            // Tells the service about the current association id, sent as its integer value. It
            // uses the same retry loop as Reload.
            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                    }

                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId,
                                                        (int) _aid);

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch(CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exception, SessionInstance);
                }
                catch(Exception exception)
                {
                    Logger.DoLog("GlueMaterialParameters.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks the SessionManager for the channel registered under the interface name for this
        /// object's session. Every service call in this class goes through here.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGlueMaterialParameters GetChannel()
        {
            return SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGlueMaterialParameters>(
                "IGlueMaterialParameters", SessionInstance);
        }


        /// <summary>
        /// Exposes the raw service channel to callers that work through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
    }


    #endregion Load Data

    #region Notifications

    partial class GlueMaterialParameters
    {
        /// <summary>
        /// All create handling is delegated to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId cid = (AssociationId)notificationCreate.AID_Int;

            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The hook's result tells the caller whether the deleted sub-object was handled.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Each packet is passed to OnCustomProcessUpdateNotification in order. The switch has only
        /// a default branch, so this class sets no property from a packet itself.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                PropertyId pid = (PropertyId)packet.PropertyId_Int;

                switch(pid)
                {
                    default:
                        break;
                }

                OnCustomProcessUpdateNotification(packet);
            }
        }
    }


    #endregion Notifications

    #region IObject

    partial class GlueMaterialParameters
    {
        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block also runs when the search
        /// throws; foundObject is then null, so a "did not find" entry is logged before the
        /// exception propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("GlueMaterialParameters[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GlueMaterialParameters[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Same pattern as FindObject, but over the deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("GlueMaterialParameters[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GlueMaterialParameters[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// The null check comes before any logging. The count logged at the end is the dictionary's
        /// total size, including entries it held before this call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("GlueMaterialParameters[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// The resulting list starts with this object itself, followed by whatever the hook adds.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Same logging wrapper as FindObject, but searching by server object id.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundServerObject = null;
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                foundServerObject = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (foundServerObject != null)
                {
                    Logger.DoLog("GlueMaterialParameters[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundServerObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GlueMaterialParameters[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return foundServerObject;
        }

        /// <summary>
        /// The result is logged in finally, so a failing check logs false before the exception
        /// propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bRetValue = false;
            if (Logger.IsDebugEnabled)
            {
                // report to the logger
                Logger.DoLog("Starting GlueMaterialParameters[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                bRetValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("GlueMaterialParameters[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRetValue, OID);
            }
            return bRetValue;
        }
    }


    #endregion IObject

    #region IUndo

    partial class GlueMaterialParameters : IUndo
    {
        // IUndo interface
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is processed. The value returned by
            // OnCustomUndo is written back into that undo item, so the operation ends up holding
            // the hook's value.
            UndoProperty undoItem = operation[0];
            PropertyId id = undoItem.Id;
            object theVal = undoItem.Value;
            switch (id)
            {
                default:
                    break;
            }

            theVal = OnCustomUndo(id, theVal);

            undoItem.Value = theVal;
        }
    }


    #endregion IUndo

    #region Expands

    partial class GlueMaterialParameters
    {
        /// <summary>
        /// A match on this object's own OID wins; only otherwise is the hook asked.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                IObject foundObject = null;

                foundObject = OnInternalFindObject(nOid);

                return foundObject;
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Checks its own OID first, like the shallow search; the deep variant differs only in the
        /// hook it calls.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }

                foundObject = OnInternalFindObjectDeep(nOid);

                return foundObject;
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// There is no self-check here, because this class derives from NonServerObjectBase; the
        /// search is left entirely to the hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundServerObject = null;

                foundServerObject = OnInternalFindServerObject(nServerObjectId);

                return foundServerObject;
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before the hook is called. A call at level 2 hands level 3
                // to the hook. The caller's value is unchanged, since the parameter is passed by
                // value.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list runs from parent to
                // children.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An object always counts as referenced by its own OID.
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception exception)
            {
                Logger.DoLog("GlueMaterialParameters.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
    }


    #endregion Expands
}
