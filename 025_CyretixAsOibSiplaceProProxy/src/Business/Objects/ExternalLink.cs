/*
 * Keeps a client-side copy of a record held by a remote service, made of a description string and
 * an external reference string, and forwards every change to that service over a channel obtained
 * from SessionManager. The constructors ask the service to create the record, and LoadData then
 * copies the reply into the local fields, maps a temporary negative OID and registers the object
 * in the session's object cache. Each remote call uses the same retry loop. If the session is
 * marked not alive and is not initializing, ReliableChannelHelper.ForceCheckAlive runs instead of
 * the call. Otherwise the call is made and the session is marked alive. CommunicationException and
 * SocketException go with the retry counter to HandleCommunicationError, and any other exception
 * is logged and rethrown. The property setters send the value first, then give the old value to
 * RollbackManager and replace the field, so IUndo.Undo can swap it back; update notifications
 * change the same fields through SetVersionAndUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /*===========================================================================*/
    [Serializable]
    public sealed class ExternalLink : NonServerObjectBase, IDisposable, IDeserializationCallback, IProxy, IUndo
    {
            
        /// <summary>
        /// Backing value of Description. It starts as an empty string and is replaced by LoadData,
        /// by the setter after a successful service call, by update notifications and by Undo.
        /// </summary>
        private string _fieldDescription = "";
        /// <summary>
        /// Backing value of ExternalReference, written through the same four paths as the
        /// description field.
        /// </summary>
        private string _fieldExternalReference = "";
        
        /*===========================================================================*/
        #region constructors / cloning

        /*===========================================================================*/
        /// <summary>
        /// Usage: new ExternalLink(strDescription,strExternalReference)
        /// </summary>
        /*===========================================================================*/
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ExternalLink(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ExternalLink(string strDescription,string strExternalReference)
        {
            // Debug logging is checked first, so the start message costs nothing when debug output
            // is off.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink(strDescription,strExternalReference)");
            }
                                              
            // The session-bound scope brackets the whole retry loop. Commit runs once, after the
            // loop ends by break or by reaching the attempt limit, while an exception leaving the
            // loop disposes the scope without Commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The loop header never advances retryCount. Only ForceCheckAlive and
                // HandleCommunicationError change it through ref, so those helpers alone decide
                // when MaxNumberOfRetryAttempts is reached.
                for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // While the session is known to be down and is not initializing, this pass
                        // makes no create call. The helper checks liveness and may change the
                        // counter, then the loop tries again.
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // The contract data object carries the initial values to the service
                            // in a single create call.
                            SiplacePro.Contracts.Data.Business.Objects.ExternalLink data = new SiplacePro.Contracts.Data.Business.Objects.ExternalLink();
                            
                                      
                            // A null argument is not copied, so that property keeps whatever the
                            // contract object's constructor set. The same rule applies to the
                            // reference below.
                            if (strDescription!=null)
                            {
                                data.Description = strDescription;
                            }
                            if (strExternalReference!=null)
                            {
                                data.ExternalReference = strExternalReference;
                            }
                            
                            // The service creates the record and returns its data. LoadData sets
                            // the OID, both fields and the cache entries from that reply, so local
                            // state reflects what the server stored rather than the raw arguments.
                            LoadData(GetChannel().CreateWithInitialData(data));

                            // A successful call marks the session alive, so later calls skip the
                            // liveness check. The break then leaves the loop and reaches Commit.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication failures are passed with the counter to the helper, which
                        // decides whether this loop goes around again.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        // Socket failures take the same path as communication failures.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged and rethrown unchanged. It leaves the
                        // using block, so the scope is disposed without Commit.
                        Logger.DoLog("ExternalLink(string strDescription,string strExternalReference): Got exception!",
                            Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                // NonServerObjects do not use enlisted transactions

                scope.Commit();
            }
        }

        /*===========================================================================*/
        /// <summary>
        /// Usage: new ExternalLink(strDescription,strExternalReference,ProxyArch.Session session)
        /// </summary>
        /*===========================================================================*/
        public ExternalLink(string strDescription,string strExternalReference,SiplacePro.Proxy.Architecture.Objects.Session session) : base( session )
        {
            // Same sequence as the obsolete overload above. Here base(session) binds
            // SessionInstance to the given session, so the retry state, channel and cache all
            // belong to that session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink(strDescription,strExternalReference)");
            }
                                              
            // The scope and the retry loop behave exactly as in the two-argument constructor.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            SiplacePro.Contracts.Data.Business.Objects.ExternalLink data = new SiplacePro.Contracts.Data.Business.Objects.ExternalLink();
                            
                                      
                            if (strDescription!=null)
                            {
                                data.Description = strDescription;
                            }
                            if (strExternalReference!=null)
                            {
                                data.ExternalReference = strExternalReference;
                            }
                            
                            // The reply, not the arguments, fills the fields and the OID.
                            LoadData(GetChannel().CreateWithInitialData(data));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // The logged signature differs from the obsolete overload, so log entries
                        // show which constructor failed.
                        Logger.DoLog("ExternalLink(string strDescription,string strExternalReference, ProxyArch.Session session): Got exception!",
                            Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }

                // NonServerObjects do not use enlisted transactions

                scope.Commit();
            }
        }
 
        /*===========================================================================*/
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
            // After deserialization the object is bound to the session that Session exposes for an
            // ongoing deserialization. It has to be bound before the cache step below, which reads
            // _session.
            SetSessionInstance(SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Only resource objects with a bound session are placed in the static non-server cache
            // under their OID, matching the resource branch of LoadData.
            if( (_session!=null) && (this.IsResourceObject) )
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, once the session and the cache entry are in place.
            SetParentsAfterDeserialization();

        }
 
        /*===========================================================================*/
        /// <summary>
        /// Usage: new ExternalLink()
        /// </summary>
        /*===========================================================================*/
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ExternalLink(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ExternalLink()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink()");
            }
                                              
            // Unlike the constructors with initial data, the parameterless creates run without a
            // TransactionScope.
            for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {                                      
                        // Create takes no initial values, so both fields come from whatever the
                        // service puts in its reply.
                        LoadData(GetChannel().Create());

                        SessionInstance.IsServiceAlive = true;
                        // The return leaves the constructor directly once the data is loaded.
                        return;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ExternalLink(): Got exception!",
                        Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
 
        /*===========================================================================*/
        /// <summary>
        /// Usage: new ExternalLink(ProxyArch.Session session)
        /// </summary>
        /*===========================================================================*/
        public ExternalLink(Session session) : base( session )
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink()");
            }
                                              
            // Same retry pattern as the parameterless constructor, but bound to the session passed
            // to base(session).
            for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {                                      
                        // The channel is resolved for the given session, so the record is created
                        // on that session's service.
                        LoadData(GetChannel().Create());

                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ExternalLink(ProxyArch.Session session): Got exception!",
                        Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
 
        /*===========================================================================*/
        /// <summary>
        /// Save Parent and load Data for deserialization
        /// Note: OID being set already
        /// </summary>
        /*===========================================================================*/
        internal ExternalLink(SiplacePro.Contracts.Data.Business.Objects.ExternalLink data, IObject parent, SiplacePro.Proxy.Architecture.Objects.Session session) : base (session)
        {
            // This overload passes true to SetParent, while the AID overload below passes false.
            SetParent(parent, true);
            // The incoming data already carries its OID, so LoadData can map it and register the
            // object before the parent cache entry is added.
            LoadData(data);
            // The object is registered with its parent only after loading, when its OID is set.
            AddToServerObjectSubObjectCache(parent);
        }

        /*===========================================================================*/
        /// <summary>
        /// Save Parent and AID and load Data for deserialization
        /// Note: OID being set already
        /// </summary>
        /*===========================================================================*/
        internal ExternalLink(SiplacePro.Contracts.Data.Business.Objects.ExternalLink data, IObject parent, SiplacePro.Proxy.Types.AssociationId aid, SiplacePro.Proxy.Architecture.Objects.Session session) : base (session)
        {
            // Same as the overload above, but it also records the association ID.
            SetParent(parent, false);
            LoadData(data);
            // The AID is stored after loading. OnUpdatedAssociation later sends it to the service
            // as an int.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
         }

        /// <summary>
        /// Builds the object from a create notification rather than a data object. The object type
        /// is therefore set directly, and property values come only from the optional embedded
        /// update.
        /// </summary>
        internal ExternalLink(IObject parent, SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, SiplacePro.Proxy.Architecture.Objects.Session session ) : base (session, notificationCreate)
        {
            SetParent(parent,false);
            UpdateObjectType(SiplacePro.Proxy.Types.ObjectType.ExternalLink);
            // A notification without an update leaves both fields at their empty-string defaults.
            if (notificationCreate.NotificationUpdate!=null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Marked as loaded without calling LoadData, so no OID mapping or object-cache
            // registration from LoadData takes place on this path.
            IsLoaded=true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an object that has only a parent and an association. Both fields stay empty
        /// until a load or an update notification fills them.
        /// </summary>
        internal ExternalLink(IObject parent, SiplacePro.Proxy.Types.AssociationId aid, SiplacePro.Proxy.Architecture.Objects.Session session) : base (session)
        {
            SetParent (parent,false);
            UpdateObjectType(SiplacePro.Proxy.Types.ObjectType.ExternalLink);
            _aid = aid;
            IsLoaded=true;
            AddToServerObjectSubObjectCache (parent);
        }
        #endregion
        #region load

        /*===========================================================================*/
        internal override void LoadDataFromBase(SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type gives null here and is ignored without error.
            SiplacePro.Contracts.Data.Business.Objects.ExternalLink castedData = data as SiplacePro.Contracts.Data.Business.Objects.ExternalLink;
            if (castedData!=null)
            {
                LoadData(castedData);
            }
        }
 
        /*===========================================================================*/
        internal void LoadData(SiplacePro.Contracts.Data.Business.Objects.ExternalLink data)
        {
            // The lock on LockObject keeps concurrent loads of the same object from interleaving
            // the field writes and the IsLoaded changes.
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten. A Reload on such
                // an object fetches data and then leaves the fields unchanged.
                if ((IsLoaded) && (IsResourceObject)) return;

                Logger.DoLog("Loading ExternalLink with OID: {0}", new object[] { data.OID });
            
                // IsLoaded is false while loading and set true only at the end. If any step
                // throws, the object stays marked as not loaded.
                IsLoaded = false;

                // A negative OID is a temporary ID. If MapOids has an entry for it, data.OID
                // itself is rewritten, so base.LoadData also sees the mapped value. For example,
                // -5 mapped to 1200 makes both the object and the data use 1200, while an unmapped
                // -5 is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                // Fields are copied from the data as they are, including null.
                _fieldDescription = data.Description;
                _fieldExternalReference = data.ExternalReference;

                // The newly-created cache entry is added before base.LoadData, and resource
                // objects are added to the static cache as well, so lookups by OID can find the
                // object once it is loaded.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                                base.LoadData(data);

                if (IsResourceObject)
                {
                   SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType( SiplacePro.Proxy.Types.ObjectType.ExternalLink );
                // The completion hook runs after the fields, the cache entries and the object type
                // are set, but before IsLoaded turns true.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }
        #endregion
        #region reload

        /*===========================================================================*/
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink.Reload()");
            }
                                              
            // Reload has no TransactionScope. It fetches the record by OID, ParentId and
            // ServerObjectId and then passes it through the normal LoadData path.
            for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        SiplacePro.Contracts.Data.Business.Objects.ExternalLink data = 
                            GetChannel().Reload(OID, ParentId, ServerObjectId);

                        // LoadData applies the same OID mapping and resource-object guard as an
                        // initial load.
                        LoadData(data);

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ExternalLink.Reload(): Got exception!",
                        Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        #endregion
        #region get/set
        /*===========================================================================*/
        // Description
        /*===========================================================================*/
        /// <summary>
        /// Description of the link
        /// </summary>
        [Documentation("Description of the link")]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue("")]
        [Model(true)]
        [RangeValue(128)]
public string Description
        {
            get
            {
                return _fieldDescription;
            }
            set
            {
                // Setting an equal value does nothing, so no server call is made and no undo entry
                // is written. A null value equals only a null field; otherwise it is sent on.
                if (string.Equals(_fieldDescription, value)) return;
                                // The scope covers the service call and the undo record for this
                                // one property change.
                                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // Unlike the constructors, this loop header adds one per pass, on top of any
                    // change the helpers make to retryCount through ref.
                    for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;retryCount++)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The service is called before anything local changes. If the call
                                // throws, neither the field nor the undo history has been touched.
                                GetChannel().set_Description(OID, ParentId, ServerObjectId, value );
                                
                                // The old value goes to RollbackManager before the field is
                                // overwritten, so IUndo.Undo receives the value to restore.
                                RollbackManager.Set(_fieldDescription, PropertyId.ExternalLink_Description, this);
                                _fieldDescription = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ExternalLink:string Description: Got exception!",
                                Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // NonServerObjects do not use enlisted transactions

                    scope.Commit();
                }
            }
        }
 
 
 
        /*===========================================================================*/
        // ExternalReference
        /*===========================================================================*/
        /// <summary>
        /// The external reference.
        /// </summary>
        [Documentation("The external reference.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue("")]
        [Model(true)]
        [RangeValue(1024)]
public string ExternalReference
        {
            get
            {
                return _fieldExternalReference;
            }
            set
            {
                // As with Description, equal values short-circuit and null is sent unless the field is null.
                if (string.Equals(_fieldExternalReference, value)) return;
                                // Same scope, retry loop and order as the Description setter:
                                // service call first, then the undo record, then the field.
                                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;retryCount++)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The value goes to the service before the local field changes, so
                                // a failing call leaves the old reference in place.
                                GetChannel().set_ExternalReference(OID, ParentId, ServerObjectId, value );
                                
                                // The undo entry is keyed by ExternalLink_ExternalReference, the
                                // id that IUndo.Undo switches on to restore this field.
                                RollbackManager.Set(_fieldExternalReference, PropertyId.ExternalLink_ExternalReference, this);
                                _fieldExternalReference = value;

                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ExternalLink:string ExternalReference: Got exception!",
                                Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // NonServerObjects do not use enlisted transactions

                    scope.Commit();
                }
            }
        }
 
        #endregion
        #region AssociationUpdate
        /*===========================================================================*/
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink.OnUpdatedAssociation()");
            }
                                              
            // Sends the current association ID to the service with the same retry loop. No
            // TransactionScope is used.
            for (int retryCount = 0;retryCount<SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        // The AssociationId value is sent as its integer form.
                        GetChannel().AssociationChanged_Int(OID,ParentId,ServerObjectId,(int)_aid);

                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ExternalLink.OnUpdatedAssociation(): Got exception!",
                        Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        #endregion
 
        #region private methods
 
        /*===========================================================================*/
        /*===========================================================================*/
        private SiplacePro.Contracts.Service.Business.Objects.IExternalLink GetChannel()
        {
            // The channel is fetched from SessionManager on each call, by interface name and this
            // object's session, and is not kept in a field.
            return SessionManager.GetChannel<SiplacePro.Contracts.Service.Business.Objects.IExternalLink>("IExternalLink", this.SessionInstance);
        }
        #endregion

        #region Interface IProxy
        /*===========================================================================*/
        /// <summary>
        /// Get a channel and cast it as an Object
        /// </summary>
        object IProxy.GetProxy()
        {
            // Callers using IProxy get the same channel the object uses for its own service calls.
            return GetChannel();
        }
        #endregion
        #region ProcessCreateNotification
        
        /*===========================================================================*/
        /// <summary>
        /// Create event notification.
        /// </summary>
        /*===========================================================================*/

        internal override void ProcessCreateNotification( SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate )
        {
            AssociationId aid = (AssociationId) notificationCreate.AID_Int;

            // Neither field is set from the create notification here; the custom hook receives the
            // whole notification.
            OnCustomProcessCreateNotification(notificationCreate);    
        }
        #endregion
        #region ProcessDeleteSubObjectNotification
        
        /*===========================================================================*/
        /// <summary>
        /// DeleteSubObject notification.
        /// </summary>
        /*===========================================================================*/

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The result depends entirely on the custom hook.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        #endregion
        #region ProcessUpdateNotification

        /*===========================================================================*/
        /// <summary>
        /// Update event notification.
        /// </summary>
        /*===========================================================================*/
        internal override void ProcessUpdateNotification(SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate ) 
        {
            // Packets are applied in order, so if two packets name the same property, the later
            // one is applied last.
            foreach( SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets )
            {
                int newVersion = packet.Version;
                // The integer property ID is cast to PropertyId. IDs other than the two fields go
                // to the custom hook.
                switch( (PropertyId)packet.PropertyId_Int )
                {
                    case PropertyId.ExternalLink_Description:
                        // The field is passed by ref together with the packet's version, so
                        // SetVersionAndUpdate can replace the value and track the version in a
                        // single step. A NewValue that is not a string makes the cast throw.
                        this.SetVersionAndUpdate(PropertyId.ExternalLink_Description, newVersion, ref _fieldDescription, (String) packet.NewValue );	
                        break;
                    case PropertyId.ExternalLink_ExternalReference:
                        this.SetVersionAndUpdate(PropertyId.ExternalLink_ExternalReference, newVersion, ref _fieldExternalReference, (String) packet.NewValue );	
                        break;

                    default:
                        // Property IDs not handled here are left to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion
        #region FindObject
 
        /*===========================================================================*/
        public override IObject FindObject(int nOid)
        {
            // Public wrapper that adds logging around InternalFindObject and passes any exception
            // on after logging it.
            IObject tmpObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink[{1}]:FindObject({0})", new object[] {nOid,this.OID});
            }
            try 
            {
                tmpObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.FindObject(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                // The finally block also runs after an exception. tmpObject is then still null, so
                // "did not find" is logged after the error entry.
                if (tmpObject!=null)
                {
                    Logger.DoLog("ExternalLink[{2}].FindObject({0}) found object type: {1}",
                        new object[] {nOid,tmpObject.GetType().Name,this.OID});
                }
                else
                {
                    Logger.DoLog("ExternalLink[{1}].FindObject({0}) did not find Object",
                        new object[] {nOid,this.OID});
                }
            }
            return tmpObject;
        }
        #endregion
        #region FindObjectDeep
 
        /*===========================================================================*/
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper pattern as FindObject, around the deep search.
            IObject tmpObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink[{1}]:FindObjectDeep({0})", new object[] {nOid,this.OID});
            }
            try 
            {
                tmpObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.FindObjectDeep(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                if (tmpObject!=null)
                {
                    Logger.DoLog("ExternalLink[{2}].FindObjectDeep({0}) found object type: {1}",
                        new object[] {nOid,tmpObject.GetType().Name,this.OID});
                }
                else
                {
                    Logger.DoLog("ExternalLink[{1}].FindObjectDeep({0}) did not find Object",
                        new object[] {nOid,this.OID});
                }
            }
            return tmpObject;
        }
        #endregion
        #region GetChildServerObjects
 
        /*===========================================================================*/
        
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
        {
            // The null check comes first, because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException( "dictServerObjects" );
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink[{2}]:GetChildServerObjects({0},{1})", new object[] {bOnlyIncludeLoaded, nHierarchyLevel,this.OID});
            }
            try 
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.GetChildServerObjects(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                // Count is the dictionary's total size, so entries the caller added before this
                // call are included in the reported number.
                Logger.DoLog("ExternalLink[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] {bOnlyIncludeLoaded, nHierarchyLevel,this.OID,dictServerObjects.Count});
            }
        }
        #endregion
        #region GetChildSubObjects
 
        /*===========================================================================*/
        
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The list is required; InternalGetChildSubObjects adds this object to it.
            if (childObjects == null) throw new ArgumentNullException( "childObjects" );
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.GetChildSubObjects(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
        #region FindServerObject
 
        /*===========================================================================*/
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Same wrapper pattern as FindObject, with the search keyed by server object ID.
            IObject tmpObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink[{1}]:FindServerObject({0})", new object[] {nServerObjectId,this.OID});
            }
            try 
            {
                tmpObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.FindServerObject(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                if (tmpObject!=null)
                {
                    Logger.DoLog("ExternalLink[{2}].FindServerObject({0}) found object type: {1}",
                        new object[] {nServerObjectId,tmpObject.GetType().Name,this.OID});
                }
                else
                {
                    Logger.DoLog("ExternalLink[{1}].FindServerObject({0}) did not find Object",
                        new object[] {nServerObjectId,this.OID});
                }
            }
            return tmpObject;
        }
        #endregion
        #region IsReferencedInHierarchy
 
        /*===========================================================================*/
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Starts false, so the finally log shows false if the internal check throws.
            bool retValue = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ExternalLink[{1}]:IsReferencedInHierarchy({0})", new object[] {nOid,this.OID});
            }
            try
            {
                retValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.IsReferencedInHierarchy(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                Logger.DoLog("ExternalLink[{2}].IsReferencedInHierarchy({0}) returning: {1}", 
                    new object[] {nOid,retValue,this.OID});
            }
            return retValue;
        }
        #endregion

        #region Undo

        /*===========================================================================*/
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is restored.
            UndoProperty prop = operation[0];
            PropertyId id = prop.Id;
            Object origValue = prop.Value;

		    switch( id )
            {		
                case PropertyId.ExternalLink_Description:
                    Logger.DoLog("Object [" + this.ObjectTypeName 
                        + "] OID [" + this.OID 
                        + "] PropertyId [" + id 
                        + "] Value ] [" + _fieldDescription 
                        + "] Orig Value = [" + origValue + "].", 
                        new object[] {"Undo"});
                    // Swaps the values: the current value is saved, the original is written back,
                    // and the saved value is put into prop.Value. For example, with a current "A"
                    // and a stored "B", the field becomes "B" and the record holds "A", so a redo
                    // can swap them again.
                    Object _DescriptionTmp = _fieldDescription;
                    // A null original value stays null, while a non-string value makes the cast
                    // throw.
                    _fieldDescription = (string)origValue;
                    origValue = _DescriptionTmp;
                    break;        
                case PropertyId.ExternalLink_ExternalReference:
                    Logger.DoLog("Object [" + this.ObjectTypeName 
                        + "] OID [" + this.OID 
                        + "] PropertyId [" + id 
                        + "] Value ] [" + _fieldExternalReference 
                        + "] Orig Value = [" + origValue + "].", 
                        new object[] {"Undo"});
                    // Same swap as for the description, applied to the reference field.
                    Object _ExternalReferenceTmp = _fieldExternalReference;
                    _fieldExternalReference = (string)origValue;
                    origValue = _ExternalReferenceTmp;
                    break;        
                   
                default:
                     // For other IDs, the hook restores its own state and returns the value to
                     // store back in the record.
                     origValue = OnCustomUndo(id,origValue);
                     break;
            }
            // Writing back into the record is what makes a repeated undo reverse the swap just
            // done.
            prop.Value = origValue;
        }
        #endregion

        #region  InternalFindObject
 
        /*===========================================================================*/
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                
                // A match on this object's own OID returns immediately, without asking the hook.
                if (this.OID==nOid)
                {
                    return this;
                }
                
                IObject tmpObject = null;

                // Any other OID is answered by the hook, which may return null.
                tmpObject = OnInternalFindObject(nOid);

                return tmpObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.InternalFindObject(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
        #region InternalFindObjectDeep
 
        /*===========================================================================*/
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject tmpObject = null;
                
                // The deep search also checks this object first and only then hands the ID to the
                // hook.
                if (this.OID==nOid)
                {
                    return this;
                }
                
                tmpObject = OnInternalFindObjectDeep(nOid);

                return (tmpObject);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.InternalFindObjectDeep(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
        #region InternalFindServerObject
 
        /*===========================================================================*/
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject tmpObject = null;
                
                // There is no comparison with this object's OID here; only the hook can answer a
                // server-object lookup.
                tmpObject = OnInternalFindServerObject(nServerObjectId);

                return (tmpObject);
                
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.InternalFindServerObject(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
        #region InternalGetChildServerObjects
 
        /*===========================================================================*/
        /// <summary>
        /// Recursive function used to collect objects for the flat list during a 
        /// server object hierarchy load.  This function needs to be overriden and 
        /// call the base implementation in all classes that inherit from Object that 
        /// may potentially contain a reference or be associated with a server object.
        /// This will allow the entire server object hierarchy to be traversed.
        /// </summary>
        /*===========================================================================*/
        
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects  )
        {

            try
            {
                // The level is increased before the hook is called. Because the int is passed by
                // value, the caller's level is unchanged; a call at level 2 hands 3 to the hook.
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.InternalGetChildServerObjects(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
        #region InternalGetChildSubObjects

        /*===========================================================================*/
        /// <summary>
        /// Recursive function used to collect objects for the flat list during a 
        /// server object hierarchy load.  This function needs to be overriden and 
        /// call the base implementation in all classes that inherit from Object that 
        /// will traverse into a sub-object.
        /// </summary>
        /*===========================================================================*/
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {

            try
            {
                // The object adds itself before the hook runs, so it comes ahead of anything the
                // hook appends. Each call adds it again, even if it is already in the list.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
                
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.InternalGetChildSubObjects(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
        #region InternalIsReferencedInHierarchy
 
        /*===========================================================================*/
        public override bool  InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object's own OID counts as referenced; otherwise the hook
                // decides.
                if (this.OID==nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ExternalLink.InternalIsReferencedInHierarchy(): Got exception!",
                    Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion
    }
    
    /*===========================================================================*/
}
