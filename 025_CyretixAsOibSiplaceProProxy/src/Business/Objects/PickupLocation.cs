/*
 * Client-side proxy for a pickup-location sub-object with three offsets. It keeps local copies of
 * the offsets and mirrors them to a remote service through a channel that SessionManager looks up
 * on each call. Public constructors ask the service to create the object and pass the returned
 * data to LoadData, which sets the OID, fills the offset fields and registers the instance in the
 * session's object cache; internal constructors build it under a given parent from data or
 * notifications already in hand. Property setters, Reload and OnUpdatedAssociation share one retry
 * loop: up to the session's MaxNumberOfRetryAttempts, probe liveness while the service is marked
 * down, otherwise make the call, mark the service alive and stop. Setters record the previous
 * value with RollbackManager so IUndo.Undo can swap it back, and update notifications overwrite
 * the fields by property id.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using System.ComponentModel;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using PickupLocationData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PickupLocation;




namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Serializable, so OnDeserialization below rebinds a rebuilt instance to the deserialization
    /// session and object cache and restores its parent links.
    /// </summary>
    [Serializable]
    public sealed class PickupLocation : ProxyArch.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
    {
        #region Fields

        /// <summary>
        /// Local copies of the three offsets. Getters read only these, and they change only through
        /// LoadData, a successful setter call, an update notification or Undo; each stays 0 until
        /// one of those sets it.
        /// </summary>
        private Double _fieldOffsetX = 0d;
        private Double _fieldOffsetY = 0d;
        private Double _fieldOffsetZ = 0d;

        #endregion 

        #region Construction

        /// <summary>
        /// Uses the SessionInstance the base class provides without an explicit session. A null
        /// argument leaves that offset at whatever a new PickupLocationData starts with, so (null,
        /// 2.0, null) sets only OffsetY explicitly.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PickupLocation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PickupLocation(Double? dOffsetX, Double? dOffsetY, Double? dOffsetZ)
        {

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation(dOffsetX,dOffsetY,dOffsetZ)");
            }
            // The whole create, retries included, runs inside one transaction scope. Commit is
            // reached whenever the loop exits, whether by break or by using up all attempts; an
            // exception that escapes leaves the using block without Commit.
            using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                
                // Retry loop shared by every remote call in this class. nRetryCount is passed by
                // ref to the helpers, so they can move it and thereby lengthen or end the loop;
                // with MaxNumberOfRetryAttempts of 3 and no helper change, at most three passes
                // run.
                for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
                {
                    try
                    {
                        // When the service is flagged down and the session is not initializing,
                        // this pass only probes liveness and makes no create call. The pass still
                        // counts as an attempt unless the helper changes the counter.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {
                            // A fresh data object carries the initial values; only non-null
                            // arguments are copied into it.
                            PickupLocationData data = new PickupLocationData();
						
                            if (dOffsetX != null)
                            {
                                data.OffsetX = dOffsetX.Value;
                            }
						
                            if (dOffsetY != null)
                            {
                                data.OffsetY = dOffsetY.Value;
                            }
						
                            if (dOffsetZ != null)
                            {
                                data.OffsetZ = dOffsetZ.Value;
                            }
						
					
                            // The service builds the object from the initial data, and LoadData
                            // then adopts the returned OID and offsets. The service is marked
                            // alive only after the call succeeds, so a failed call never clears a
                            // down flag.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication and socket errors go to the shared handler and the loop
                        // continues with the next attempt.
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException s)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                    }
                    catch(Exception e)
                    {
                        // Any other exception is logged and rethrown unchanged, with no retry;
                        // construction fails and the transaction scope is left without Commit.
                        Logger.DoLog("PickupLocation(double? dOffsetX,double? dOffsetY,double? dOffsetZ): Got exception!",Logger.LogLevel.Error,e);
                        throw;
                    }
                }
                ts.Commit();
            }
           
        }
        /// <summary>
        /// Same steps as the obsolete overload, except that the base class is bound to the given
        /// session first. The SessionInstance, channel and cache used below therefore all belong to
        /// that session.
        /// </summary>
        public PickupLocation(Double? dOffsetX, Double? dOffsetY, Double? dOffsetZ,ProxyArch.Objects.Session session):base(session)
        {

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation(dOffsetX,dOffsetY,dOffsetZ)");
            }
            using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                
                for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {
                            PickupLocationData data = new PickupLocationData();
						
                            if (dOffsetX != null)
                            {
                                data.OffsetX = dOffsetX.Value;
                            }
						
                            if (dOffsetY != null)
                            {
                                data.OffsetY = dOffsetY.Value;
                            }
						
                            if (dOffsetZ != null)
                            {
                                data.OffsetZ = dOffsetZ.Value;
                            }
						
					
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException s)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                    }
                    catch(Exception e)
                    {
                        Logger.DoLog("PickupLocation(double? dOffsetX,double? dOffsetY,double? dOffsetZ, ProxyArch.Session session): Got exception!",Logger.LogLevel.Error,e);
                        throw;
                    }
                }
                ts.Commit();
            }
           
        }
        /// <summary>
        /// Runs after the serializer has rebuilt the fields. It binds the object to the session
        /// reserved for deserialization and registers it as a static non-server object, but only
        /// when that session is set and this is a resource object. Parent links are restored last.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Asks the service for a default object with no initial data. Unlike the offset overloads,
        /// this path opens no TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PickupLocation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PickupLocation()
        {

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation()");
            }
            for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {
                        // Create returns the new object's data, which LoadData applies the same
                        // way as in the offset overloads.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException s)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("PickupLocation(): Got exception!",Logger.LogLevel.Error,e);
                    throw;
                }
            }
        }


        /// <summary>
        /// Session-bound form of the parameterless constructor, with the same retry loop and no
        /// transaction scope.
        /// </summary>
        public PickupLocation(ProxyArch.Objects.Session session)
            :base(session)
        {

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation()");
            }
            for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException s)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("PickupLocation(ProxyArch.Session session): Got exception!",Logger.LogLevel.Error,e);
                    throw;
                }
            }
        
        }

        /// <summary>
        /// Wraps data already in hand without a remote call. The parent is set before LoadData, and
        /// the object joins the parent's sub-object cache last, after LoadData has set its OID.
        /// </summary>
        internal PickupLocation(PickupLocationData data, IObject parent, ProxyArch.Objects.Session session)
            :base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>
        /// Like the constructor above, but also stores the association id, and passes false rather
        /// than true as the second SetParent argument.
        /// </summary>
        internal PickupLocation(PickupLocationData data, IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
            :base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>
        /// Builds the object from a create notification. The base receives the notification, the
        /// type is fixed to PickupLocation, and any update bundled with it is applied through
        /// ProcessUpdateNotification. IsLoaded is set without calling LoadData, so the offsets stay
        /// 0 unless the bundled update sets them.
        /// </summary>
        internal PickupLocation(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
            :base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.PickupLocation);
            if(notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            IsLoaded = true;
            
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Creates an empty instance that is marked loaded and tied to an association id. All
        /// offsets stay 0 until a notification or Reload fills them.
        /// </summary>
        internal PickupLocation(IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
            :base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.PickupLocation);
            _aid = aid;
            IsLoaded = true;
            
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Entry point for generic code that holds the base data type. Data of any other type fails
        /// the as-cast, and so does null; both are ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            PickupLocationData convertedData = data as PickupLocationData;
                   
            if (convertedData != null)
            {
                LoadData(convertedData);
            }
        }
		
        /// <summary>
        /// Applies a data snapshot while holding LockObject, so two loads of the same object cannot
        /// interleave.
        /// </summary>
        internal void LoadData(PickupLocationData data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never loaded again. For example,
                // Reload on such an object fetches data, and the data is then discarded here.
                if (IsLoaded && IsResourceObject)
                    return;
                Logger.DoLog("Loading PickupLocation with OID: {0}", data.OID);
                // IsLoaded stays false while the load runs; if any step below throws, it remains
                // false.
                IsLoaded = false;
                // A negative OID that has an entry in the session's MapOids is replaced by the
                // mapped value, and the incoming data object is changed too. For example, with
                // MapOids[-4] = 17 the object takes OID 17; a negative id with no entry is kept as
                // it is.
                if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID))
                {
                    data.OID = SessionInstance.MapOids[data.OID];
                }
                
                SetOid(data.OID);
               
                _fieldOffsetX = data.OffsetX;
             
                _fieldOffsetY = data.OffsetY;
             
                _fieldOffsetZ = data.OffsetZ;
             
                // Registered as newly created before base.LoadData runs, and also as a static
                // non-server object when it is a resource object; both registrations use the OID
                // set above.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                
                base.LoadData(data);
                
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
                UpdateObjectType(ObjectType.PickupLocation);
            
                // The completion hook sees the fully applied state; IsLoaded becomes true only
                // after the hook returns.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        #endregion 

        #region Public methods

        /// <summary>
        /// Fetches current data by OID, parent id and server object id and applies it through
        /// LoadData. If the channel returns a different data type, the cast throws
        /// InvalidCastException, which the generic catch logs and rethrows. For a resource object
        /// that is already loaded, LoadData returns early and the fetched values are not applied.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation.Reload()");
            }
            for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {
                        PickupLocationData data = (PickupLocationData)GetChannel().Reload(OID, ParentId, ServerObjectId);
			
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException s)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("PickupLocation.Reload(): Got exception!",Logger.LogLevel.Error,e);
                    throw;
                }
            }
        }
        #endregion 
        #region Public properties
        
        /// <summary>
        /// These attributes describe the range and default as metadata. The setter below performs
        /// no range check of its own and sends the value as given.
        /// </summary>
        [RangeValue( -10000,10000)]
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Offset X [mm] for a PickupLocation accounts for where the component will be picked up along the X axis in the 'pocket' or area from which it will be picked up. Typically used when a component's dimensions prevent it from being well-situated in the pocket.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double OffsetX
        {
            get
            {
            
                return _fieldOffsetX;
            
            }
            set
            {
                // Double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Assigning
                // either of those over its match therefore makes no remote call and opens no
                // transaction.
                if (_fieldOffsetX.Equals(value))
                {
                    return;
                }
            
                using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                
                    for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                // The order matters: the server is updated first, then the old
                                // value is recorded for rollback, then the local copy changes. If
                                // set_OffsetX throws, no rollback entry is written and the field
                                // keeps its old value. For example, changing 1.5 to 2.0 records
                                // 1.5 only after the server has accepted 2.0.
                                GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOffsetX, PropertyId.PickupLocation_OffsetX, this);
                                _fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException s)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("PickupLocation:double OffsetX: Got exception!",Logger.LogLevel.Error,e);
                            throw;
                        }
                    }
                    // As in the constructors, Commit runs whether the loop ended in success or ran
                    // out of attempts.
                    ts.Commit();
                }

            }
        }

        [RangeValue( -10000,10000)]
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double OffsetY
        {
            get
            {
            
                return _fieldOffsetY;
            
            }
            // Same no-op rule and the same call, record, assign sequence as OffsetX, using the
            // OffsetY channel method and rollback key.
            set
            {
                if (_fieldOffsetY.Equals(value))
                {
                    return;
                }
            
                using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                
                    for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOffsetY, PropertyId.PickupLocation_OffsetY, this);
                                _fieldOffsetY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException s)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("PickupLocation:double OffsetY: Got exception!",Logger.LogLevel.Error,e);
                            throw;
                        }
                    }
                    ts.Commit();
                }

            }
        }
    
        [RangeValue(-10000,10000)]
        [DefaultValue(0)]
        [Documentation("Offset Z vector relative to the parent object in mm's.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double OffsetZ
        {
            get
            {
            
                return _fieldOffsetZ;
            
            }
            // Mirrors the OffsetX setter; only the channel method and the
            // PropertyId.PickupLocation_OffsetZ rollback key differ.
            set
            {
                if (_fieldOffsetZ.Equals(value))
                {
                    return;
                }
            
                using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                
                    for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldOffsetZ, PropertyId.PickupLocation_OffsetZ, this);
                                _fieldOffsetZ = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException s)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("PickupLocation:double OffsetZ: Got exception!",Logger.LogLevel.Error,e);
                            throw;
                        }
                    }
                    ts.Commit();
                }

            }
        }
    
        #endregion 
        #region Other interface implementations


        /// <summary>
        /// Tells the service that the stored association id changed. It uses the retry loop but
        /// opens no TransactionScope and records nothing for rollback.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation.OnUpdatedAssociation()");
            }
            for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; nRetryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {
                        // (int)_aid passes the enum's underlying integer value to the service.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException s)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, s, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("PickupLocation.OnUpdatedAssociation(): Got exception!",Logger.LogLevel.Error,e);
                    throw;
                }
            }
        }
        /// <summary>
        /// The channel is looked up on each call by contract name and session, so every retry pass
        /// asks SessionManager again instead of reusing one channel across attempts.
        /// </summary>
        private IPickupLocation GetChannel()
        {
            return SessionManager.GetChannel<IPickupLocation>("IPickupLocation", SessionInstance);
        }
        /// <summary>
        /// Explicit IProxy member that returns the same channel to code working through the
        /// interface.
        /// </summary>
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
		
        /// <summary>
        /// The notification is handed to OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            
            OnCustomProcessCreateNotification(notificationCreate);
        }
        /// <summary>
        /// Whether a sub-object deletion is handled is decided entirely by the custom hook, and its
        /// result is returned unchanged.
        /// </summary>
        internal override  bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
		
        /// <summary>
        /// Each packet is routed by property id. The three offset ids go to SetVersionAndUpdate
        /// with the packet's version and a reference to their field; any other id goes to
        /// OnCustomProcessUpdateNotification. (Double)packet.NewValue unboxes, so a boxed value of
        /// another type throws InvalidCastException and the remaining packets are not processed.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {

            foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 version = packet.Version;
                
              switch((PropertyId)packet.PropertyId_Int)
              {
                case PropertyId.PickupLocation_OffsetX:
                    SetVersionAndUpdate(PropertyId.PickupLocation_OffsetX, version, ref _fieldOffsetX, (Double) packet.NewValue);
                    break;
                case PropertyId.PickupLocation_OffsetY:
                    SetVersionAndUpdate(PropertyId.PickupLocation_OffsetY, version, ref _fieldOffsetY, (Double) packet.NewValue);
                    break;
                case PropertyId.PickupLocation_OffsetZ:
                    SetVersionAndUpdate(PropertyId.PickupLocation_OffsetZ, version, ref _fieldOffsetZ, (Double) packet.NewValue);
                    break;
                default:
                    OnCustomProcessUpdateNotification(packet);
                    break;
                }
              }
        }

        /// <summary>
        /// Public wrapper: logs the start when debug logging is on, delegates to
        /// InternalFindObject, and logs and rethrows any exception. The result line in finally is
        /// called outside the IsDebugEnabled check, and it also runs after an exception, when
        /// rValue is still null.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            IObject rValue = null;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation[{1}]:FindObject({0})", nOid,OID);
            }
            try
            {
                rValue = InternalFindObject(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("PickupLocation.FindObject(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                if(rValue != null)
                {
                    Logger.DoLog("PickupLocation[{2}].FindObject({0}) found object type: {1}", nOid, rValue.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("PickupLocation[{1}].FindObject({0}) did not find Object", nOid,OID );
                }
            }
            return rValue;

       }
        /// <summary>
        /// Same wrapper pattern as FindObject, around InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject rValue = null;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation[{1}]:FindObjectDeep({0})", nOid,OID);        
            }
            try
            {
                rValue = InternalFindObjectDeep(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("PickupLocation.FindObjectDeep(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                if(rValue != null)
                {
                    Logger.DoLog("PickupLocation[{2}].FindObjectDeep({0}) found object type: {1}", nOid, rValue.GetType().Name,OID);  
                }
                else
                {
                    Logger.DoLog("PickupLocation[{1}].FindObjectDeep({0}) did not find Object", nOid,OID);   

                }
            }
            return rValue;

       }
        /// <summary>
        /// A null dictionary is rejected before any logging or traversal. The count logged in
        /// finally is the dictionary's size after the call, so it includes any entries that were
        /// already in it.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation[{2}]:GetChildServerObjects({0},{1})",bOnlyIncludeLoaded,nHierarchyLevel,OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("PickupLocation.GetChildServerObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                Logger.DoLog("PickupLocation[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",bOnlyIncludeLoaded,nHierarchyLevel,OID,dictServerObjects.Count);
            }
       }
        /// <summary>
        /// Null is rejected. This object itself is added to the list ahead of its descendants; see
        /// InternalGetChildSubObjects.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if(childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("PickupLocation.GetChildSubObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        /// <summary>
        /// Same wrapper pattern as FindObject, around InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject rValue = null;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation[{1}]:FindServerObject({0})", nServerObjectId,OID);
            }
            try
            {
                rValue = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception e)
            {
                Logger.DoLog("PickupLocation.FindServerObject(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                if(rValue != null)
                {
                    Logger.DoLog("PickupLocation[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, rValue.GetType().Name,OID);  
                }
                else
                {
                    Logger.DoLog("PickupLocation[{1}].FindServerObject({0}) did not find Object", nServerObjectId,OID);   

                }
            }
            return rValue;

       }
        /// <summary>
        /// Returns false when the search finds nothing. If an exception escapes, the value logged
        /// in finally is the initial false.
        /// </summary>
        public override Boolean  IsReferencedInHierarchy(Int32 nOid)
        {
            Boolean rValue = false;
            
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting PickupLocation[{1}]:IsReferencedInHierarchy({0})", nOid,OID);
            }
            try
            {
                rValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                    Logger.DoLog("PickupLocation[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, rValue,OID);   
            }
            return rValue;

       }
       #endregion 
        #region Undo methods, to allow the proxy to rollback if an error occurs

        /// <summary>
        /// Reads only the first property of the operation and swaps values: the field takes the
        /// stored value, and the stored value becomes the field's previous value. For example,
        /// OffsetX 2.0 with stored 1.0 ends as OffsetX 1.0 with stored 2.0, so applying the same
        /// operation again restores 2.0. Ids not handled here go to OnCustomUndo, and its return
        /// value is stored back.
        /// </summary>
        void ProxyArch.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            UndoProperty undoProperty = operation[0];
            PropertyId id = undoProperty.Id;
            var value = undoProperty.Value;
            
            switch(id)
            {
                case PropertyId.PickupLocation_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");	 
                    var tempOffsetX = _fieldOffsetX;
                    // The cast unboxes, so the stored value must be a boxed Double, as
                    // RollbackManager.Set receives from the setters.
                    _fieldOffsetX = (Double)value;
                    value = tempOffsetX;
                    break;
                case PropertyId.PickupLocation_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");	 
                    var tempOffsetY = _fieldOffsetY;
                    _fieldOffsetY = (Double)value;
                    value = tempOffsetY;
                    break;
                case PropertyId.PickupLocation_OffsetZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + value + "].", "Undo");	 
                    var tempOffsetZ = _fieldOffsetZ;
                    _fieldOffsetZ = (Double)value;
                    value = tempOffsetZ;
                    break;
                default:
                    value = OnCustomUndo(id,value);
                    break;
            }
            undoProperty.Value = value;
        }
        #endregion Undo methods, to allow the proxy to rollback if an error occurs

        #region Internal hierarchy methods


        /// <summary>
        /// Matches this object's own OID first; otherwise the hook decides, and null means nothing
        /// was found.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                if(OID == nOid)
                {
                    return this;
                }
            
                IObject rValue = null;
                rValue = OnInternalFindObject(nOid);
                return rValue;
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.InternalFindObject(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        /// <summary>
        /// Same self check as InternalFindObject, followed by the deep hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject rValue = null;
                if(OID == nOid)
                {
                    return this;
                }
                rValue = OnInternalFindObjectDeep(nOid);
                return rValue;
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        /// <summary>
        /// Unlike the OID searches, there is no comparison against this object here; the hook alone
        /// decides.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject rValue = null;
                rValue = OnInternalFindServerObject(nServerObjectId);
                return rValue;
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.InternalFindServerObject(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        /// <summary>
        /// Raises the level by one before calling the hook, so children are reported one level
        /// deeper than the caller. For example, a call with level 2 passes 3. Only the local
        /// parameter copy changes, so the caller's value stays the same.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                nHierarchyLevel = nHierarchyLevel + 1;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        /// <summary>
        /// Appends this object first and lets the hook append any descendants after it, so the
        /// added entries start with this object.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        /// <summary>
        /// True if nOid is this object's own OID; otherwise the hook's answer is returned.
        /// </summary>
        public override Boolean  InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                if(OID == nOid)
                {
                    return true;
                }			
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e)
            {
                
                Logger.DoLog("PickupLocation.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
       }
        #endregion 
    } // end of PickupLocation

}
