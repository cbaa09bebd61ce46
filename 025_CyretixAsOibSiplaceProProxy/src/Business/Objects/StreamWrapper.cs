/*
 * Mirrors one server-side stream wrapper on the client, holding a read-only stream type. Public
 * constructors and Reload call the server through the IStreamWrapper channel. They retry
 * communication and socket failures, while internal constructors build the object from data or
 * notifications a parent has already received. Every path ends in LoadData or in setting IsLoaded
 * directly, and each ties the object into the session's object cache and its parent's sub-object
 * cache. Later update notifications change the type field. The lookup and traversal methods check
 * this object's own OID and then hand off to the OnInternal and OnCustom hooks of the partial
 * class.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;

// Cyretix.As.Oib.Architecture includes
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
// Cyretix.As.Oib.SiplacePro.Contracts includes
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    ///  Stream Wrapper.
    ///  
    /// </summary>
    [Serializable()]
    public sealed partial class StreamWrapper : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Rebuilds runtime links that serialization does not carry. The session is set first
        /// because the cache registration and the parent fix-up both depend on it.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Binds the object to the session that is running the deserialization, so _session is
            // ready for the check below.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                // Resource objects are registered again in the static cache, so that later lookups
                // by OID reach this deserialized instance.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Stays Undefined until LoadData or a StreamWrapper_Type update packet assigns it, because
        /// the Type property has no setter.
        /// </summary>
        private Proxy.Business.Types.StreamType _fieldType = Proxy.Business.Types.StreamType.Undefined;

        /// <summary>
        ///  Stream Type.
        /// </summary>
        [Documentation("Stream Type")]
        [Model(true)]
        [DefaultValue(Proxy.Business.Types.StreamType.Undefined)]
        public Proxy.Business.Types.StreamType Type
        {
            get { return _fieldType; }
        }
        


        /// <summary>
        ///  Stream Wrapper.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StreamWrapper(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StreamWrapper()
        {
            // This constructor uses the class's default SessionInstance rather than one passed in.
            // Otherwise it behaves like the session constructor below.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper()");
            }
            // Retry counter for the loop. It is passed by reference to ReliableChannelHelper so
            // the helper can move it on, and the loop stops once it reaches
            // MaxNumberOfRetryAttempts.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the session marks the service as down and is not initializing, no
                    // server call is made. The helper is asked to check liveness, and the loop
                    // starts over.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    // The server creates the object and returns its data, which is loaded at once.
                    // Only a call that succeeds sets IsServiceAlive back to true.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    // Communication and socket failures go back through the loop. If the counter
                    // runs out, the constructor returns normally with no data loaded.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    continue;
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged and rethrown unchanged, so it ends the
                    // constructor without a retry.
                    Logger.DoLog("StreamWrapper(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

        }

        /// <summary>
        ///  Stream Wrapper.
        /// </summary>
        public StreamWrapper(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper(ProxyArch.Session session)");
            }
            // Uses the same retry loop as the parameterless constructor, but against the session
            // passed to the base constructor.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    continue;
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StreamWrapper(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        ///  Stream Wrapper.
        /// </summary>
        internal StreamWrapper(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper data, IObject parent, Session session)
            : base(session)
        {
            // The parent is attached before LoadData so that loading already has its parent
            // context. The data comes from the parent's own fetch, so no server call is made here.
            SetParent(parent, false);
			LoadData(data);
            // Add object to the cache of sub-objects for this parent with the key of the association
            // This ensures the parent knows about the child and will be able to maintain the child 
            // in the event of an update.
            AddToServerObjectSubObjectCache(parent);
        }

        // Constructor for Pool associations thats is passed the association id
        internal StreamWrapper(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper data, IObject parent, Proxy.Types.AssociationId aid, Session session)
            : base(session)
        {
            // Works like the constructor above, and also stores the association id.
            SetParent(parent, false);
            LoadData(data);
            // Kept for OnUpdatedAssociation, which sends it to the server as an integer.
            _aid = aid;

            // Add object to the cache of sub-objects for this parent with the key of the association
            // This ensures the parent knows about the child and will be able to maintain the child 
            // in the event of an update.
            AddToServerObjectSubObjectCache(parent);
        }

        // Constructor for NewNotification
        internal StreamWrapper(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // Built from a create notification, so no data object exists and LoadData is never
            // called. The object type has to be set here explicitly.
            SetParent(parent, false);
            UpdateObjectType(Proxy.Types.ObjectType.StreamWrapper);

            // Property values are applied only when the create notification carries an update
            // part. Without one, the type field keeps its Undefined default.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Marked as loaded whether or not any property values arrived.
            IsLoaded = true;

            // Add object to the cache of sub-objects for this parent with the key of the association
            // This ensures the parent knows about the child and will be able to maintain the child 
            // in the event of an update.
            AddToServerObjectSubObjectCache(parent);
        }

        // Constructor for an association without data
        internal StreamWrapper(IObject parent, Proxy.Types.AssociationId aid, Session session)
            : base(session)
        {
            // Has no data at all: only the parent link, the object type and the association id are
            // set. The object still counts as loaded.
            SetParent(parent, false);
            UpdateObjectType(Proxy.Types.ObjectType.StreamWrapper);

            _aid = aid;

            IsLoaded = true;

            // Add object to the cache of sub-objects for this parent with the key of the association
            // This ensures the parent knows about the child and will be able to maintain the child 
            // in the event of an update.
            AddToServerObjectSubObjectCache(parent);
        }

        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type is ignored and nothing changes.
            Contracts.Data.Business.Objects.StreamWrapper cast = data as Contracts.Data.Business.Objects.StreamWrapper;
            if (cast != null)
            {
                LoadData(cast);
            }

        }

        /// <summary>
        /// Runs under LockObject, so concurrent loads and notifications for the same object are
        /// serialized.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper data)
        {
            lock (LockObject)
            {
                // The data must not be null, because its OID is read here before anything else.
                Logger.DoLog("Loading StreamWrapper with OID: {0}", data.OID);

                // A resource object that is already loaded is never reloaded, so later calls,
                // Reload included, leave it unchanged.
                if (IsLoaded && IsResourceObject)
                    return;

                // Cleared while loading so that a load which fails partway leaves the object
                // marked as not loaded.
                IsLoaded = false;

                // A negative OID that has an entry in the session's MapOids is swapped for the
                // mapped value. For example, if -5 maps to 1234, the object takes OID 1234. A
                // negative OID with no entry is kept as it is. The swap also changes the incoming
                // data object.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // Set the oid
                SetOid(data.OID);
                                
        // A plain integer-to-enum cast with no range check, so an integer with no named StreamType
        // member is stored as it is. After this the object is put in the newly-created cache and
        // the base data is loaded. Resource objects are then also put in the static cache, since
        // the resource flag is known only after the base load.
        _fieldType = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StreamType)data.Type_Int;

                // Cache the object with the Session cache
                // Check to see if this Newly created object came from the server as a reterival of an existing object
                // in which case the destructor will not be called hence the use of the AddNonServerNewlyCreated
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // Invoke base class loader
                base.LoadData(data);

                // Check if it is a Resource Object which must be created once only. Note we check the Flags
                // from the Base class because the type is not known until the base type has been asked
                if (IsResourceObject)
                {
                    // safety check
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // Set Object Type
                UpdateObjectType(Proxy.Types.ObjectType.StreamWrapper);

                // The custom hook runs after the OID, type and cache registration are all in
                // place. IsLoaded is set last, so it turns true only when the whole load has
                // finished.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        
        /// <summary>
        ///  Reloads the StreamWrapper data and synchronises all parent and child objects
        /// accordingly. It is normally used when an error occurs to reload the object with the correct
        /// data from the server.
        ///  
        /// </summary>
        public override void Reload()
        {
            // Fetches fresh data by OID, ParentId and ServerObjectId, using the same retry loop as
            // the constructors.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper.Reload()");
            }
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    // The server result goes through LoadData, so the negative-OID mapping and the
                    // resource-object rule apply to a reload too.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper reloadData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(reloadData);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    continue;
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StreamWrapper.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        ///  Informs the server that the association of this object changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Sends the stored association id to the server, using the same retry and error
            // handling as the constructors.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper.OnUpdatedAssociation()");
            }
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }
                    
                    // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    // Sets the session back to alive only after the server call succeeds.
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
                    continue;
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StreamWrapper.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

        }
        
        /// <summary>
        ///  Returns the service alias of the StreamWrapper's channel proxy
        /// </summary>
        /// <returns>
        ///  needed channel proxy
        /// </returns>
        private IStreamWrapper GetChannel()
        {
            // The channel is looked up again on every call by its service name and this object's
            // session. It is not kept in a field.
            return SessionManager.GetChannel<IStreamWrapper>("IStreamWrapper", SessionInstance);
        }

        #region " Proxy Interfaces "

        /// <summary>
        /// Gives callers the same session-bound channel that this object's own server calls use.
        /// </summary>
        object Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // For New Objects the Association is sent in the Create Notification
            Proxy.Types.AssociationId aid = (Proxy.Types.AssociationId)notificationCreate.AID_Int;

             // Handling of the create notification is left entirely to the custom hook.
             OnCustomProcessCreateNotification(notificationCreate);

        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The custom hook decides whether the deleted sub-object was handled, and its answer
            // is returned as is.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
        // Packets are applied one at a time in the order received, so if a property appears twice,
        // the later packet is processed last.
        foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;

                Proxy.Types.PropertyId pid = (Proxy.Types.PropertyId)packet.PropertyId_Int;
                
                switch (pid)
                {
                        case Proxy.Types.PropertyId.StreamWrapper_Type : 
                      // The packet's version and a reference to the field are passed together, so
                      // SetVersionAndUpdate can assign _fieldType directly.
                      SetVersionAndUpdate(Proxy.Types.PropertyId.StreamWrapper_Type, version, ref _fieldType, (Proxy.Business.Types.StreamType)packet.NewValue);
                        break ; 

                    default:
                        // Properties this class does not handle go to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// A logging wrapper around InternalFindObject. The finally block logs the outcome even
        /// when the call throws, and in that case reports the object as not found.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject found = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                found = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
               if (found != null)
                {
                    Logger.DoLog("StreamWrapper[{2}].FindObject({0}) found object type: {1}", nOid, found.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StreamWrapper[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return found;
        }

        /// <summary>
        /// Works like FindObject, but calls the deep variant.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject found = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                found = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (found != null)
                {
                    Logger.DoLog("StreamWrapper[{2}].FindObjectDeep({0}) found object type: {1}", nOid, found.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StreamWrapper[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return found;
        }



        /// <summary>
        /// The dictionary is checked before anything else, so a null argument fails at once and the
        /// finally block never reads its Count. The hierarchy level is passed on unchanged, because
        /// the internal method adds one.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StreamWrapper[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }

        }

        /// <summary>
        /// Rejects a null list up front, then delegates. Errors are logged and rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }



        /// <summary>
        /// A logging wrapper around InternalFindServerObject, with the same finally-block reporting
        /// as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Try to find the shadowed ID
            IObject found = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                found = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
               if (found != null)
                {
                    Logger.DoLog("StreamWrapper[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, found.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StreamWrapper[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
           }
                        
            return found;
        }


        /// <summary>
        /// The result is logged in the finally block, and it stays false if the internal call
        /// throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool found = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StreamWrapper[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                found = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StreamWrapper[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, found, OID);
            }

            return found;
        }


        #region " IUndo implementation "

        /// <summary>
        /// Reads only the first property of the operation. There is no case for any property id, so
        /// every undo goes to OnCustomUndo, and the value it returns is written back into that
        /// property entry.
        /// </summary>
        void Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            UndoProperty u1 = operation[0];
            Proxy.Types.PropertyId pid = u1.Id;
            object valueOld = u1.Value;
            switch (pid)
            {
                default:
                    valueOld = OnCustomUndo(pid, valueOld);
                    break;
            }
            u1.Value = valueOld;
        }

        #endregion



        /// <summary>
        /// Returns this object when the OID matches. Otherwise the custom hook gives the result,
        /// which may be null.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    // Found the object
                    return this;
                }

                IObject found = null;
                // Custom code for FindObject goes here
                found = OnInternalFindObject(nOid);
                return found;

            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Does the same own-OID check as InternalFindObject before asking the deep custom hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject found = null;

                if (OID == nOid)
                {
                    // Found the object
                    return this;
                }

                found = OnInternalFindObjectDeep(nOid); 
                return found;

            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        /// <summary>
        /// The server object id is not compared with this object, so the result comes entirely from
        /// the custom hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // Try to find the shadowed ID
                IObject found = null;

                // Custom code for FindObject goes here
                found = OnInternalFindServerObject(nServerObjectId);
                return found;
            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before the hook is called, so children see a depth one
                // deeper. For example, a call with level 0 reaches the hook with level 1.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {

            try
            {
                // This object is added before its sub-objects, so it always comes ahead of them in
                // the list.
                childObjects.Add(this);


                OnInternalGetChildSubObjects(childObjects);

            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {

            try
            {
                // An OID that matches this object counts as referenced, without asking the hook.
                if (OID == nOid)
                {
                    // Found the object
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception ex)
            {
                Logger.DoLog("StreamWrapper.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

    }
}
