#pragma warning disable 1587

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using ProxyArchInterface = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
    using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using ProxyData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    
    using ProxyType = Cyretix.As.Oib.SiplacePro.Proxy.Types;
    

    // Serializable, so the object can be serialized; after deserialization the
    // IDeserializationCallback implementation below rebinds it to the session that is currently
    // initializing and restores its cache entries and parent links.
    [Serializable]
#pragma warning disable 0618
    public sealed class SPIPlacingArea : NonServerObjectBase, ProxyArchInterface.IProxy, ProxyArchInterface.IUndo, IDeserializationCallback
    {
        /// <summary>
        /// Composite child with no public setter. LoadData, create notifications, delete
        /// notifications and update packets replace or clear it, and it is null whenever the loaded
        /// data carries no stop edge.
        /// </summary>
        private StopEdge _fieldStopEdge; 
        /// <summary>
        /// Starts as Alternating, matching the DefaultValue attribute on PlacementMode, but every
        /// LoadData overwrites it from the integer in the data contract.
        /// </summary>
        private ProxyBizTypes.PlacementAreaPlacementMode _fieldPlacementMode = ProxyBizTypes.PlacementAreaPlacementMode.Alternating; 
        /// <summary>
        /// Aggregate reference that the public setter can replace. Each time it changes, the
        /// previous instance is detached and the new one is parented to this object and put in its
        /// sub-object cache.
        /// </summary>
        private PlacementRangeLimit _fieldCustomPlacementRangeLimit; 
        /// <summary>
        /// Vacuum tool setups keyed by conveyor lane number. It is created by LoadData on first
        /// load or by the notification and association-id constructors, and its add, remove and
        /// clear events forward changes to the service only when the handlers below are attached.
        /// </summary>
        private DictionaryProxy<int, VacuumToolSetup> _fieldConveyorLaneVacuumToolSetup; 

        #region Construction and Initializing methods

        /// <summary>Initializes a new instance of the <see cref="SPIPlacingArea" /> class. This constructor should only be called by the OIB factory
        /// to create a new instance of SPIPlacingArea and add it to the ObjectCache of the SiplacePro OIB Session object</summary>
        /// <param name="objPlacementMode">Nullabe parameter with initial data. Actual type is <see cref="DataContractBizTypes.PlacementAreaPlacementMode" />.</param>
        /// <param name="objCustomPlacementRangeLimit">Nullabe parameter with initial data. Actual type is ProxyBiz.PlacementRangeLimit.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SPIPlacingArea(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SPIPlacingArea(ProxyBizTypes.PlacementAreaPlacementMode? objPlacementMode, PlacementRangeLimit objCustomPlacementRangeLimit)
        {
            // The start message is built only when debug logging is on; failures inside the loop
            // are logged at error level regardless.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea((DataContractBizTypes.PlacementAreaPlacementMode)(int)objPlacementMode,objCustomPlacementRangeLimit==null?0:objCustomPlacementRangeLimit.OID)");
            }

            // The whole retry loop runs inside one transaction scope. Commit is reached only when
            // the loop ends without an exception escaping; a rethrown exception leaves the scope
            // through Dispose without a commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // index counts attempts and is passed by reference to the reliable-channel
                // helpers, so they decide how far it advances. The loop ends either on the break
                // after a successful create or once index reaches MaxNumberOfRetryAttempts.
                int index = 0;
                while (index < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the session is marked as not alive and is not initializing, no
                        // service call is made on this pass; ForceCheckAlive is asked to probe the
                        // connection and the loop tries again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        }
                        else
                        {
                            // A fresh data contract carries only the values the caller supplied;
                            // fields not set here keep whatever defaults the contract type gives
                            // them.
                            ProxyData.SPIPlacingArea data = new ProxyData.SPIPlacingArea();

                            if (objPlacementMode != null)
                            {
                                // The nullable enum is sent as its integer value, and only when it
                                // has a value. For a null argument the field is left unset and the
                                // service decides the mode.
                                data.PlacementMode_Int = (int) objPlacementMode.Value;
                            }

                            if (objCustomPlacementRangeLimit != null)
                            {
                                // Only the OID of the range limit is sent, as a reference to an
                                // object the service already knows; none of its other state
                                // travels with it.
                                data.CustomPlacementRangeLimit = new ProxyData.PlacementRangeLimit { OID = objCustomPlacementRangeLimit.OID };
                            }

                            #region LoadData with InitialData
                            // The service creates the object and returns its data, and LoadData
                            // copies that into this proxy, giving it its OID and child objects.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            #endregion LoadData with InitialData

                            // A successful round trip marks the session alive again, so later
                            // calls skip the ForceCheckAlive branch; break then leaves the retry
                            // loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException cex)
                    {
                        // Communication and socket failures are not rethrown here: the helper
                        // handles them and may advance index, and the loop retries until the limit
                        // is reached.
                        ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown unchanged, so the constructor
                        // fails and the transaction scope is disposed without committing.
                        Logger.DoLog(@"SPIPlacingArea(ProxyBizTypes.PlacementAreaPlacementMode? objPlacementMode,ProxyBiz.PlacementRangeLimit objCustomPlacementRangeLimit): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // Commits the creation once the loop has finished; this line is only reached when
                // no exception escaped the loop.
                scope.Commit();
            }
        }

        /// <summary>Initializes a new instance of the <see cref="SPIPlacingArea" /> class. This constructor should only be called by the OIB factory
        /// to create a new instance of SPIPlacingArea and add it to the ObjectCache of the SiplacePro OIB Session object</summary>
        /// <param name="objPlacementMode">Nullabe parameter with initial data. Actual type is <see cref="DataContractBizTypes.PlacementAreaPlacementMode" />.</param>
        /// <param name="objCustomPlacementRangeLimit">Nullabe parameter with initial data. Actual type is ProxyBiz.PlacementRangeLimit.</param>
        /// <param name="session">Session object(ProxyArch.Session)</param>
        public SPIPlacingArea(ProxyBizTypes.PlacementAreaPlacementMode? objPlacementMode, PlacementRangeLimit objCustomPlacementRangeLimit, Session session)
            : base(session)
        {
            // Same create-and-load sequence as the obsolete overload above; the only difference is
            // that the given session is passed to the base constructor before any of it runs.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea((DataContractBizTypes.PlacementAreaPlacementMode)(int)objPlacementMode,objCustomPlacementRangeLimit==null?0:objCustomPlacementRangeLimit.OID)");
            }

            // As above, a single transaction scope covers every attempt and is committed only
            // after the loop finishes without an exception escaping.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int index = 0;
                while (index < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Probes the connection instead of calling the service while the session
                        // is marked dead and not initializing; the loop then tries again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        }
                        else
                        {
                                // Built fresh on each attempt that reaches this branch, so a
                                // retried attempt never reuses a half-filled contract.
                                ProxyData.SPIPlacingArea data = new ProxyData.SPIPlacingArea();

                            if (objPlacementMode != null)
                            {
                                data.PlacementMode_Int = (int) objPlacementMode.Value;
                            }

                            if (objCustomPlacementRangeLimit != null)
                            {
                                // Sends only the range limit's OID as a reference, exactly like
                                // the other initial-data overload.
                                data.CustomPlacementRangeLimit = new ProxyData.PlacementRangeLimit { OID = objCustomPlacementRangeLimit.OID };
                            }

                            #region LoadData with InitialData
                            // The created object's data comes back from the service and is loaded
                            // into this proxy, setting its OID and children.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            #endregion LoadData with InitialData

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException cex)
                    {
                        // Socket and communication errors go to the helper for another attempt;
                        // any other exception type is logged and rethrown, ending construction.
                        ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(@"SPIPlacingArea(ProxyBizTypes.PlacementAreaPlacementMode? objPlacementMode,ProxyBiz.PlacementRangeLimit objCustomPlacementRangeLimit, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // Commits only after the loop has ended without an exception escaping.
                scope.Commit();
            }
        }

        // Neccessairy to make the deserialization work.
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Set session instance with the initializing session.

            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // A resource object is put back into the session's static non-server cache under its
            // OID. This requires the session that SetSessionInstance has just assigned, which is
            // why the session is bound first.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the session and cache registration above.
            SetParentsAfterDeserialization();
        }

        /// <summary>Initializes a new instance of the <see cref="SPIPlacingArea" /> class. This constructor should
        /// only be called by the OIB factory to create a new instance of SPIPlacingArea and
        /// add it to the ObjectCache of the SiplacePro OIB Session object.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SPIPlacingArea(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SPIPlacingArea()
        {
            // Unlike the initial-data overloads, this constructor does not open a transaction
            // scope around the create call.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea()");
            }

            // Same retry pattern: helpers receive index by reference, and the loop ends on success
            // or when index reaches the session's retry limit.
            int index = 0;
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                    }
                    else
                    {
                        // Asks the service to create the object with its own defaults and loads
                        // whatever data comes back, including the OID.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    // Communication and socket errors lead to another attempt through the helper;
                    // any other exception is logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog(@"SPIPlacingArea(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="SPIPlacingArea" /> class. This constructor should
        /// only be called by the OIB factory to create a new instance of SPIPlacingArea and
        /// add it to the ObjectCache of the SiplacePro OIB Session object.</summary>
        /// <param name="session">Session object(ProxyArch.Session)</param>
        public SPIPlacingArea(Session session)
            : base(session)
        {
            // Session-aware variant of the parameterless constructor: the session is passed to the
            // base constructor, and the create call runs without a transaction scope.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea()");
            }

            int index = 0;
            // Retries the create until it succeeds or the session's retry limit is used up,
            // probing the connection while the session is marked dead.
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                    }
                    else
                    {
                        // Service-side create with default values; the returned data fills this
                        // proxy.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    // Transport failures are retried through the helper; any other exception is
                    // logged and rethrown.
                    ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog(@"SPIPlacingArea(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>Constructor only called by LoadData method of the parent object. Parent is set correctly and in
        /// data all sub objects are expected to be of correct server object type. If no such object
        /// exists in the cache then a new instance have to be cerated here.</summary>
        /// <param name="data">Data object(ProxyData.SPIPlacingArea). Contains initial value for SPIPlacingArea</param>
        /// <param name="parent">The parent object(Interface<see cref="ProxyArchInterface.IObject"/>)</param>
        /// <param name="session">Session object(ProxyArch.Session)</param>
        internal SPIPlacingArea(ProxyData.SPIPlacingArea data, ProxyArchInterface.IObject parent, Session session)
            : base(session)
        {
			// The parent is set before LoadData, and the object is added to the parent's
			// sub-object cache only afterwards, once LoadData has given it its OID.
			SetParent(parent, true);
			LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}
        
        /// <summary>Constructor only called by LoadData method of the parent object. Parent is set correctly and in
        /// data all sub objects are expected to be of correct server object type. If no such object
        /// exists in the cache then a new instance have to be cerated here.</summary>
        /// <param name="data">Data object(ProxyData.SPIPlacingArea). Contains initial value for SPIPlacingArea</param>
        /// <param name="parent">The parent object(Interface<see cref="ProxyArchInterface.IObject"/>)</param>
        /// <param name="aid">Association id (ProxyType.AssociationId)</param>
        /// <param name="session">Session object(ProxyArch.Session)</param>
        internal SPIPlacingArea(ProxyData.SPIPlacingArea data, ProxyArchInterface.IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // The association id is stored after loading, so the object has its OID before it is
            // linked to the parent's cache under that association.
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>Constructor only called by LoadDataFromBase method of the parent object. Parent is set correctly and in
        /// data all sub objects are expected to be of StaticType. If no such object exists in the cache
        /// then a new instance have to be cerated here.</summary>
        /// <param name="parent">The parent object(Interface<see cref="ProxyArchInterface.IObject"/>)</param>
        /// <param name="notificationCreate">Data object(ProxyData.SPIPlacingArea). Contains initial value for SPIPlacingArea</param>
        /// <param name="session">Session object(ProxyArch.Session)</param>
        internal SPIPlacingArea(ProxyArchInterface.IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
			// Built from a create notification instead of loaded data, so no service call is made.
			// The type is fixed, then any update packets in the notification are applied before
			// the child dictionary exists.
			SetParent(parent, false);
			UpdateObjectType(ProxyType.ObjectType.SPIPlacingArea);
			if (notificationCreate.NotificationUpdate != null) 
            {
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

            // A one-element list of flags holding false is passed through to the dictionary proxy,
            // the same as in the other places that build this dictionary.
            List<bool> bTransArray = new List<bool>();
            bTransArray.Add(false);
            // The dictionary is created with its association id and its three change events are
            // always wired here, so later edits through the public property reach the service.
            _fieldConveyorLaneVacuumToolSetup = new DictionaryProxy<int, VacuumToolSetup>(SessionInstance, this, ProxyType.AssociationId.SPIPlacingArea_m_spConveyorLaneVacuumToolSetup, false, bTransArray);
            _fieldConveyorLaneVacuumToolSetup.DictionaryAdding += OnConveyorLaneVacuumToolSetupAdding;
            _fieldConveyorLaneVacuumToolSetup.DictionaryRemoving += OnConveyorLaneVacuumToolSetupRemoving;
            _fieldConveyorLaneVacuumToolSetup.DictionaryClearing += OnConveyorLaneVacuumToolSetupClearing;

            // The object is marked loaded without any LoadData call, and it joins the parent's
            // sub-object cache only after its fields are in place.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>Constructor only called by LoadDataFromBase method of the parent object. Parent is set correctly and in
        /// data all sub objects are expected to be of StaticType. If no such object exists in the cache
        /// then a new instance have to be cerated here.</summary>
        /// <param name="parent">The parent object(Interface<see cref="ProxyArchInterface.IObject"/>)</param>
        /// <param name="aid">Association id (ProxyType.AssociationId)</param>
        /// <param name="session">Session object(ProxyArch.Session)</param>
        internal SPIPlacingArea(ProxyArchInterface.IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Creates an empty, typed shell under the parent without any service call or initial
            // data; its stop edge and range limit stay null until a notification or a later
            // LoadData fills them.
            SetParent(parent, false);
            UpdateObjectType(ProxyType.ObjectType.SPIPlacingArea);


            List<bool> bTransArray = new List<bool>();
            bTransArray.Add(false);
            // Same dictionary setup as the notification constructor: with its association id and
            // with the add, remove and clear handlers attached.
            _fieldConveyorLaneVacuumToolSetup = new DictionaryProxy<int, VacuumToolSetup>(SessionInstance, this, ProxyType.AssociationId.SPIPlacingArea_m_spConveyorLaneVacuumToolSetup, false, bTransArray);
            _fieldConveyorLaneVacuumToolSetup.DictionaryAdding += OnConveyorLaneVacuumToolSetupAdding;
            _fieldConveyorLaneVacuumToolSetup.DictionaryRemoving += OnConveyorLaneVacuumToolSetupRemoving;
            _fieldConveyorLaneVacuumToolSetup.DictionaryClearing += OnConveyorLaneVacuumToolSetupClearing;

            // The association id is stored before the object is marked loaded and linked into the
            // parent's cache.
            _aid = aid;

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>LoadDataFromBase is a base type LoadData method that the calls the strong type LoadData.</summary>
        /// <param name="data">Data contract base type(Contracts.Data.Architecture.BaseClasses.ObjectBase)</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
			// A null argument or data of another contract type is ignored silently, with no load
			// and no error.
			var loadData = data as ProxyData.SPIPlacingArea;
            if (loadData != null) {
                LoadData(loadData);
            }
        }
		/// <summary>Internal load method to populate the proxy data from the input.</summary>
		/// <param name="data">The loaded data (ProxyData.SPIPlacingArea)</param>
		internal void LoadData(ProxyData.SPIPlacingArea data)
        {
            // The whole load runs under the object's lock, so concurrent loads of the same proxy
            // are serialized.
            lock(LockObject)
            {
                // A resource object is loaded only once: after its first load, later LoadData
                // calls, including the one from Reload, return without touching any state.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                // Logs the incoming OID before any remapping, so a temporary negative id may
                // appear here.
                Logger.DoLog(@"Loading SPIPlacingArea with OID: {0}", data.OID);

                // IsLoaded stays false for the duration of the load and is set back to true only
                // at the very end, so an exception part-way leaves the object marked as not
                // loaded.
                IsLoaded = false;

                // A negative OID is replaced with its entry in the session's OID map when one
                // exists; for example, with -5 mapped to 1203, both data.OID and this object's OID
                // become 1203. The data contract passed in is modified, and an unmapped negative
                // OID is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
				// The integer from the contract is cast straight to the enum without a range
				// check, so any integer the service sends is stored as it stands.
				_fieldPlacementMode = (ProxyBizTypes.PlacementAreaPlacementMode)data.PlacementMode_Int;
			    // The object is registered in the newly-created non-server cache as soon as its
			    // OID is known, before base data and child objects are loaded.
			    SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // An existing stop edge is refreshed in place only when both its OID and its
                // object type match the incoming data; otherwise the helper supplies an instance,
                // which replaces the field. Missing data clears the field.
                if (data.StopEdge != null)
                {
                    if (_fieldStopEdge != null && _fieldStopEdge.OID == data.StopEdge.OID && (int)_fieldStopEdge.ObjectType == data.StopEdge.ObjectType_Int)
                    {
                        _fieldStopEdge.LoadData(data.StopEdge);
                    }
                    else
                    {
                        _fieldStopEdge = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.StopEdge, StopEdge>(SessionInstance, data.StopEdge, this, AssociationId.SPIPlacingArea_m_spStopEdge, false);
                    }
                }
                else
                {
                    _fieldStopEdge = null;
                }
                if (data.CustomPlacementRangeLimit != null)
                {
                    // Same reuse rule as for the stop edge: refresh in place on a matching OID and
                    // object type, otherwise get or create an instance through the helper; missing
                    // data sets the field to null.
                    if (_fieldCustomPlacementRangeLimit != null && _fieldCustomPlacementRangeLimit.OID == data.CustomPlacementRangeLimit.OID && (int)_fieldCustomPlacementRangeLimit.ObjectType == data.CustomPlacementRangeLimit.ObjectType_Int)
                    {
                        _fieldCustomPlacementRangeLimit.LoadData(data.CustomPlacementRangeLimit);
                    }
                    else
                    {
                        _fieldCustomPlacementRangeLimit = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.PlacementRangeLimit, PlacementRangeLimit>(SessionInstance, data.CustomPlacementRangeLimit, this, AssociationId.SPIPlacingArea_m_spCustomPlacementRangeLimit, false);
                    }
                }
                else
                {
                    _fieldCustomPlacementRangeLimit = null;
                }

                // The first load creates the dictionary and fills it from the data; later loads
                // take the reconcile branch below and keep the same dictionary instance.
                if (_fieldConveyorLaneVacuumToolSetup == null)
                {
                    List<bool> bTransArray = new List<bool>();
                    bTransArray.Add(false);
                    // A resource object gets a dictionary with no association id and no change
                    // handlers, so edits to it never call the service; other objects get the
                    // service-backed variant with all three handlers attached.
                    if (IsResourceObject)
                    {
                        _fieldConveyorLaneVacuumToolSetup = new DictionaryProxy<int, VacuumToolSetup>(SessionInstance, this, false, bTransArray);
                    }
                    else
                    {
                        _fieldConveyorLaneVacuumToolSetup = new DictionaryProxy<int, VacuumToolSetup>(SessionInstance, this, ProxyType.AssociationId.SPIPlacingArea_m_spConveyorLaneVacuumToolSetup, false, bTransArray);
                        _fieldConveyorLaneVacuumToolSetup.DictionaryAdding += OnConveyorLaneVacuumToolSetupAdding;
                        _fieldConveyorLaneVacuumToolSetup.DictionaryRemoving += OnConveyorLaneVacuumToolSetupRemoving;
                        _fieldConveyorLaneVacuumToolSetup.DictionaryClearing += OnConveyorLaneVacuumToolSetupClearing;
                    }

                    if (data.ConveyorLaneVacuumToolSetup != null)
                    {
                        // Each value is resolved through the helper with the dictionary, not this
                        // object, as its parent, then added with AddInternal, which bypasses the
                        // change events so loading does not echo back to the service.
                        foreach (KeyValuePair<int, ProxyData.VacuumToolSetup> item in data.ConveyorLaneVacuumToolSetup)
                        {
                            int dictionaryKey = item.Key;
                            int tempKey = dictionaryKey;
                            ProxyData.VacuumToolSetup dictionaryValue = item.Value;
                            VacuumToolSetup tempValue = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.VacuumToolSetup, VacuumToolSetup>(SessionInstance, dictionaryValue, _fieldConveyorLaneVacuumToolSetup, ProxyType.AssociationId.SPIPlacingArea_m_spConveyorLaneVacuumToolSetup, false);
                            _fieldConveyorLaneVacuumToolSetup.AddInternal(tempKey, tempValue, -1);
                        }
                    }
                }
                else
                {
                    if (data.ConveyorLaneVacuumToolSetup != null)
                    {
                        Dictionary<int, ProxyData.VacuumToolSetup> itemsToAdd;
                        // The helper compares the current entries with the incoming ones: it
                        // returns the entries to remove and, through the out parameter, the keys
                        // whose values must be re-added.
                        Dictionary<int, VacuumToolSetup> itemsToRemove = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<int, VacuumToolSetup, ProxyData.VacuumToolSetup>(_fieldConveyorLaneVacuumToolSetup, data.ConveyorLaneVacuumToolSetup, out itemsToAdd);

                        // For each incoming key: a key not yet present is added; a present key
                        // listed in itemsToAdd is replaced by a remove followed by an add; any
                        // other present key keeps its current entry. For example, an incoming key
                        // 3 that is missing locally is simply added.
                        foreach (KeyValuePair<int, ProxyData.VacuumToolSetup> item in data.ConveyorLaneVacuumToolSetup)
                        {
                            int dictionaryKey = item.Key;
                            int tempKey = dictionaryKey;
                            ProxyData.VacuumToolSetup dictionaryValue = item.Value;
                            VacuumToolSetup tempValue = ObjectInstanceHelper.GetOrCreateNonserver<ProxyData.VacuumToolSetup, VacuumToolSetup>(SessionInstance, dictionaryValue, _fieldConveyorLaneVacuumToolSetup, ProxyType.AssociationId.SPIPlacingArea_m_spConveyorLaneVacuumToolSetup, false);
                            if (!_fieldConveyorLaneVacuumToolSetup.ContainsKey(tempKey))
                            {
                                _fieldConveyorLaneVacuumToolSetup.AddInternal(tempKey, tempValue, -1);
                            }
                            else
                            {
                                if (itemsToAdd.ContainsKey(tempKey))
                                {
                                    _fieldConveyorLaneVacuumToolSetup.RemoveInternal(tempKey);
                                    _fieldConveyorLaneVacuumToolSetup.AddInternal(tempKey, tempValue, -1);
                                }
                                else
                                {
                                    if (_fieldConveyorLaneVacuumToolSetup.ContainsKey(tempKey))
                                    {
                                        // Updated by reference!
                                    }
                                }
                            }
                        }

                        // All removals happen after the incoming entries have been applied, and
                        // they use the internal methods, so no service call is triggered.
                        foreach (KeyValuePair<int, VacuumToolSetup> item in itemsToRemove)
                        {
                            _fieldConveyorLaneVacuumToolSetup.RemoveInternal(item.Key);
                        }
                        // Each removed value that is not null is then given the dictionary as
                        // parent again and put back into its sub-object cache.
                        foreach (KeyValuePair<int, VacuumToolSetup> item in itemsToRemove)
                        {
                            if (item.Value != null)
                            {
                                item.Value.SetParent(_fieldConveyorLaneVacuumToolSetup, false);
                                item.Value.AddToServerObjectSubObjectCache(_fieldConveyorLaneVacuumToolSetup);
                            }
                        }
                    }
                    else
                    {
                        // Data without a dictionary empties the local one through ClearInternal,
                        // which also makes no service call.
                        _fieldConveyorLaneVacuumToolSetup.ClearInternal();
                    }
                }

                // A resource object also goes into the static non-server cache, the same cache
                // OnDeserialization restores.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ProxyType.ObjectType.SPIPlacingArea);
                // The hook for derived or extended handling runs while the object is still marked
                // as not loaded; IsLoaded becomes true only after it returns.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }
            #endregion Load/Reload/GetChannel methods

        #region ISiplaceObject methods

        /// <summary>Discards any cached information about the current object, reloads the data from the server
        /// and repopulates all members of the object.</summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea.Reload()");
            }

            // Same retry loop as the constructors, but with no transaction scope because nothing
            // is written.
            int index = 0;
            while (index < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                    }
                    else
                    {
                        // The object is located on the service by its OID, parent id and server
                        // object id together, and the fresh data then goes through the normal
                        // LoadData reconcile.
                        ProxyData.SPIPlacingArea data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    // Communication and socket errors lead to another attempt; other exceptions
                    // are logged and rethrown to the caller of Reload.
                    ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog(@"SPIPlacingArea.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion ISiplaceObject methods

        #region Dictionary Adding/Removing/Clearing methods
        /// <summary>
        /// Runs when an entry is added through the public dictionary. The value's session is
        /// validated, then the lane key and the value's OID are sent inside a transaction. There is
        /// no retry loop, so a communication error reaches the caller, and the return value is
        /// always -1.
        /// </summary>
        private int OnConveyorLaneVacuumToolSetupAdding(object sender, DictionaryChangeArgs args)
        {
            int nReturnId = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                // Key and value are cast directly; a key that is not an int or a value that is not
                // a VacuumToolSetup throws InvalidCastException before anything is sent.
                GetChannel().ConveyorLaneVacuumToolSetupAdd(OID, ParentId, ServerObjectId, (int)args.Key, ((VacuumToolSetup)args.Value).OID);
                scope.Commit();
            }
            return nReturnId;
        }

        /// <summary>
        /// Runs when a key is removed through the public dictionary. Only the lane key is sent,
        /// inside its own transaction and without retries, and the method always returns -1.
        /// </summary>
        private int OnConveyorLaneVacuumToolSetupRemoving(object sender, DictionaryChangeArgs args)
        {
            int nReturnId = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ConveyorLaneVacuumToolSetupRemove(OID, ParentId, ServerObjectId, (int)args.Key);
                scope.Commit();
            }
            return nReturnId;
        }

        /// <summary>
        /// Runs when the public dictionary is cleared. It issues a single clear call for this
        /// object and always returns -1.
        /// </summary>
        private int OnConveyorLaneVacuumToolSetupClearing(object sender, DictionaryChangeArgs args)
        {
            int nReturnId = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ConveyorLaneVacuumToolSetupClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return nReturnId;
        }
        #endregion Dictionary Adding/Removing/Clearing methods

        #region Properties
        /// <summary>Contains information about all stoppers of the placing area.</summary>
        [Documentation("Contains information about all stoppers of the placing area.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PropertyStereoType(PropertyType.Composite)]
        [Model(true)]
        public StopEdge StopEdge
        {
            // Read-only for callers: the stop edge can change only through loading and service
            // notifications.
            get { return _fieldStopEdge; }
        }
        /// <summary>Gets or sets a value that specifies the placement mode of the placement area.</summary>
        [System.ComponentModel.DefaultValue(ProxyBizTypes.PlacementAreaPlacementMode.Alternating)]
        [Documentation("Specifies the placement mode of the placement area.")]
        [Model(true)]
        public ProxyBizTypes.PlacementAreaPlacementMode PlacementMode
        {
            get { return _fieldPlacementMode; }
            set
            {
                // Assigning the current value returns at once, so it causes no service call and no
                // rollback entry.
                if (_fieldPlacementMode.Equals(value))
                {
                    return;
                }
                // The service update and the rollback record share one transaction, committed
                // after the retry loop ends without an exception escaping.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int index = 0;
                    while (index < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                            }
                            else
                            {
                                // The order matters: the service is updated first, then the old
                                // value is recorded for rollback, then the field changes. If the
                                // service call throws, neither the rollback record nor the local
                                // field is touched.
                                GetChannel().set_PlacementMode_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldPlacementMode, PropertyId.SPIPlacingArea_PlacementMode, this);
                                _fieldPlacementMode = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            // Transport failures lead to another attempt through the helper; other
                            // exceptions are logged and rethrown out of the setter.
                            ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog(@"SPIPlacingArea:ProxyBizTypes.PlacementAreaPlacementMode PlacementMode: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                     }
                     scope.Commit();
                }
            }
        }
        /// <summary>Gets or sets a value that defines a custom setting of the placement range limits which
        /// overrides the settings of the station type.</summary>
        [Documentation("Defines a custom setting of the placement range limits which overrides the settings of the station type")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PropertyStereoType(PropertyType.Aggregate)]
        [Model(true)]
        public PlacementRangeLimit CustomPlacementRangeLimit
        {
            get { return _fieldCustomPlacementRangeLimit; }
            set
            {
                // The early return happens only when the current limit is non-null and Equals the
                // new value; assigning null while already null still goes through the service call
                // below.
                if (_fieldCustomPlacementRangeLimit != null && _fieldCustomPlacementRangeLimit.Equals(value))
                {
                    return;
                }
                // The new value's session is checked before the transaction starts, so a value
                // that fails this check never reaches the service.
                ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int index = 0;
                    while (index < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                            }
                            else
                            {
                                // The previous limit is detached from the sub-object cache and its
                                // parent link cleared only when a different instance replaces it;
                                // reassigning the same instance keeps it attached.
                                if (_fieldCustomPlacementRangeLimit != null && !ReferenceEquals(_fieldCustomPlacementRangeLimit, value))
                                {
                                    _fieldCustomPlacementRangeLimit.RemoveFromSubObjectCacheAndSetParentNull();
                                }
 
                                if (value != null)
                                {
                                    // Only the new limit's OID is sent. The old reference is then
                                    // recorded for rollback, and the new instance becomes the
                                    // field, is parented to this object and enters its sub-object
                                    // cache.
                                    GetChannel().set_CustomPlacementRangeLimit(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldCustomPlacementRangeLimit, PropertyId.SPIPlacingArea_CustomPlacementRangeLimit, this);
                                    _fieldCustomPlacementRangeLimit = value;
                                    _fieldCustomPlacementRangeLimit.SetParent(this, false);
                                    _fieldCustomPlacementRangeLimit.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Clearing sends a null reference to the service, records the
                                    // old limit for rollback and then empties the field.
                                    GetChannel().set_CustomPlacementRangeLimit(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldCustomPlacementRangeLimit, PropertyId.SPIPlacingArea_CustomPlacementRangeLimit, this);
                                    _fieldCustomPlacementRangeLimit = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            // Socket and communication errors are retried through the helper;
                            // other exceptions are logged and rethrown without committing.
                            ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog(@"SPIPlacingArea:ProxyBiz.PlacementRangeLimit CustomPlacementRangeLimit: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>Gets a value that contains the setup of the vacuum tools per conveyor lane.</summary>
        [Documentation("Setup of the vacuum tools per conveyor lane.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("VacuumToolSetup", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        [Model(true)]
        public DictionaryProxy<int, VacuumToolSetup> ConveyorLaneVacuumToolSetup
        {
            // Edits made through the returned dictionary reach the service only when its change
            // handlers are attached; a resource object loaded by LoadData has none.
            get { return _fieldConveyorLaneVacuumToolSetup; }
        }
#endregion Properties
		/// <summary>
		/// Tells the service that this object's association has changed, sending the stored
		/// association id. It retries like the other calls but opens no transaction scope.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
		    if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog(@"Starting SPIPlacingArea.OnUpdatedAssociation()");
                }
                // Each attempt either probes a dead session or makes the call; the loop ends on
                // success or when the retry limit is reached.
                int index = 0;
                while (index < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref index);
                        }
                        else
                        {
                            // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                            GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException cex)
                    {
                        // Communication and socket errors lead to another attempt; any other
                        // exception is logged and rethrown.
                        ReliableChannelHelper.HandleCommunicationError(ref index, cex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException sEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref index, sEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(@"SPIPlacingArea.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
        }

        /// <summary>Gets the communication channel to use for the object.</summary>
        private ISPIPlacingArea GetChannel()
        {
            // The channel is looked up on every call by contract name and session, so each service
            // call in this class uses whatever channel the session manager currently holds for
            // that session.
            return SessionManager.GetChannel<ISPIPlacingArea>("ISPIPlacingArea", SessionInstance);
        }
        object ProxyArchInterface.IProxy.GetProxy()
        {
            // Exposes the same session-bound channel through the proxy interface.
            return GetChannel();
        } 

        ///<summary>The ProcessCreateNotification(...) can be overwritten to
        /// do some custom handling of the create of subobjects of a sub-type.</summary>
        /// <param name="notificationCreate">NotificationCreateSubObject</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
			// The notification's integer association id decides which child slot the new
			// sub-object belongs to.
			switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.SPIPlacingArea_m_spStopEdge:
                    // A new stop edge is created only when the slot is empty or holds an object
                    // whose OID is still 0; an already identified stop edge is kept and the
                    // notification is ignored.
                    if (_fieldStopEdge == null || _fieldStopEdge.OID == 0)
                    {
                        _fieldStopEdge = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StopEdge>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case AssociationId.SPIPlacingArea_m_spCustomPlacementRangeLimit:
                    // Same rule for the range limit: only an empty slot, or one whose OID is 0, is
                    // filled from the notification.
                    if (_fieldCustomPlacementRangeLimit == null || _fieldCustomPlacementRangeLimit.OID == 0)
                    {
                        _fieldCustomPlacementRangeLimit = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PlacementRangeLimit>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case AssociationId.SPIPlacingArea_m_spConveyorLaneVacuumToolSetup:
                    // Creates for the vacuum tool dictionary are handed to the dictionary itself.
                    _fieldConveyorLaneVacuumToolSetup.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    // Association ids this class does not handle go to the overridable hook.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Returns true for the first child whose OID matches, checking the stop edge, then the
        /// range limit, then the dictionary; if none matches, the answer comes from the hook.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldStopEdge != null)
            {
                if (_fieldStopEdge.OID == nDeleteSubObjectOid)
                {
                    // When a named server parent exists, the deleted child is also removed from it
                    // before the local field is cleared.
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldStopEdge);
                    }
                    _fieldStopEdge = null;
                    return true;
                }
            }
            if (_fieldCustomPlacementRangeLimit != null)
            {
                if (_fieldCustomPlacementRangeLimit.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldCustomPlacementRangeLimit);
                    }
                    _fieldCustomPlacementRangeLimit = null;
                    return true;
                }
            }
            // The dictionary reports whether one of its values had the given OID.
            if (_fieldConveyorLaneVacuumToolSetup.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        ///// <summary>ProcessUpdateNotification(NotificationUpdate notificationUpdate) is called when the Service
        ///// Interface informs this object that a property has changed value.The
        ///// void ProcessUpdateNotification(notificationUpdate) method can be
        ///// overwritten to do some custom handling due to the update..</summary>
        ///// <param name="notificationUpdate">NotificationUpdate</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order received, each with its own version number.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int tempVersion = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int) {
                case PropertyId.SPIPlacingArea_StopEdge:
                    // Each value is cast to the field's type before SetVersionAndUpdate runs, so a
                    // packet carrying a value of another type throws InvalidCastException and the
                    // remaining packets are not applied.
                    SetVersionAndUpdate(PropertyId.SPIPlacingArea_StopEdge, tempVersion, ref _fieldStopEdge, (StopEdge)packet.NewValue);
                    break;
                case PropertyId.SPIPlacingArea_PlacementMode: 
                    SetVersionAndUpdate(PropertyId.SPIPlacingArea_PlacementMode, tempVersion, ref _fieldPlacementMode, (ProxyBizTypes.PlacementAreaPlacementMode)packet.NewValue);
                    break;
				case PropertyId.SPIPlacingArea_CustomPlacementRangeLimit:
					SetVersionAndUpdate(PropertyId.SPIPlacingArea_CustomPlacementRangeLimit, tempVersion, ref _fieldCustomPlacementRangeLimit, (PlacementRangeLimit)packet.NewValue);
					break;
                default:
                    // Property ids not handled here, such as any for the vacuum tool dictionary,
                    // go to the overridable hook.
                    OnCustomProcessUpdateNotification(packet);
                    break;
				}
            }
		}

        ///<summary>The FindObject(...) method will look for a child object
        /// with attribute OID corresponding to paramter nOid.
        /// If this object OID is corresponding to the input value
        /// then this object reference is returned.
        /// If no subobject with the correct value is found the method
        /// returns Null(or C# null) as return value.</summary>
        /// <param name="nOid">OID for the wanted object</param>
        public override IObject FindObject(int nOid)
        {
            // Stays null if the search throws, so the finally block then logs the object as not
            // found before the exception continues.
            IObject objFound = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea[{1}]:FindObject({0})", nOid, this.OID);
            }

            try
            {
                // The actual search is done by InternalFindObject, which checks this object, its
                // children and then the hook.
                objFound = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    // The result line is written in finally, so it appears both after a normal
                    // return and after a failed search.
                    Logger.DoLog(@"SPIPlacingArea[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("SPIPlacingArea[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }

            return objFound;
        }

        ///<summary>The FindObjectDeep(...) method will look for itself or any child object
        /// with attribute OID corresponding to paramter nOid.
        /// The sub-object tree is search downwards recursively until the OID is found.
        /// If this object OID is corresponding to the input value
        /// then this object reference is returned.
        /// If no subobject with the correct value is found the method
        /// returns Null(or C# null) as return value.</summary>
        /// <param name="nOid">OID for the wanted object</param>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objFound = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }

            try
            {
                // Same wrapper pattern as FindObject, but the search goes through the children's
                // deep variant.
                objFound = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog(@"SPIPlacingArea[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("SPIPlacingArea[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }

            return objFound;
        }

        ///<summary>The GetChildSubObjects(...) method will find all the sub object under this
        /// object including any sub objects of the sub objects found recursively.</summary>
        ///<param name="childObjects">List of sub objects</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {

            // A null list is rejected before any logging or traversal.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                // Adds this object first and then its non-resource, non-named children,
                // recursively.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        ///<summary>The GetChildServerObjects(...) method will find all the server object under this
        /// object including any sub objects of the sub objects found recursively.
        ///
        /// Note: Only objects that are loaded will be reported if bOnlyIncludeLoaded is
        /// set to true otherwise all non loaded objects will also be included in the search.</summary>
        ///<param name="bOnlyIncludeLoaded">Only loaded objects are returned</param>
        /// <param name="nHierarchyLevel">A running number that increases by 1 per
        /// level of sub objects. The value should
        /// be zero when the method is called
        /// from the factory method Find.</param>
        /// <param name="dictServerObjects">List with all the found server objects</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The dictionary is shared across the recursion, so a null argument is rejected up
            // front.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }

            try
            {
                // Server objects found below this object are collected into the shared dictionary;
                // the level passed in is the caller's level.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The logged count is the dictionary's total size, which includes entries the
                // caller had already added before this call.
                Logger.DoLog(@"SPIPlacingArea[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        ///<summary>The FindServerObject(...) method will try to find the server object coresponding to
        /// the input nServerObjectId.</summary>
        /// <param name="nServerObjectId">ServerObject OID which is the OID for a serverobject</param>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }

            try
            {
                // The search only looks at children and the hook; this object's own OID is never
                // compared with the server object id.
                objFound = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog(@"SPIPlacingArea[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("SPIPlacingArea[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }

            return objFound;
        }

        ///<summary>The IsReferencedInHierarchy(...) method loops through the children of this object
        /// recursively and will stop as soon as the input Oid is found or when
        /// there are no more objects to traverse.</summary>
        ///<param name="nOid">Oid parameter</param>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReturnValue = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting SPIPlacingArea[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }

            try
            {
                // Stays false if the search throws, which is what the finally log then reports.
                bReturnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog(@"SPIPlacingArea[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturnValue, this.OID);
            }
            return bReturnValue;
        }

        /// <summary>
        /// Only the first property of the operation is used. The value swap records the current
        /// value in the local variable, and that variable is written back to the operation.
        /// </summary>
        void ProxyArchInterface.IUndo.Undo(UndoOperation operation)
        {
            // The operation's first property supplies both the property id and the value to swap
            // in.
            UndoProperty prop = operation[0];
            PropertyId pid = prop.Id;
            object value = prop.Value;
            switch (pid)
            {
                case PropertyId.SPIPlacingArea_PlacementMode:
                    // Logs the current value and the recorded value before swapping them.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldPlacementMode + "] Orig Value = [" + value + "].", "Undo");
                    object objPlacementMode = _fieldPlacementMode;
                    // Worked swap: if the field holds Alternating and the recorded value is some
                    // other mode M, the field becomes M and the operation ends up holding
                    // Alternating, so applying it again swaps them back. No service call is made;
                    // only local state changes.
                    _fieldPlacementMode = (ProxyBizTypes.PlacementAreaPlacementMode)value;
                    value = objPlacementMode;
                    break;

                case PropertyId.SPIPlacingArea_CustomPlacementRangeLimit:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldCustomPlacementRangeLimit + "] Orig Value = [" + value + "].", "Undo");
                    // The outgoing limit is detached only when a different instance is being
                    // restored, mirroring the setter.
                    if (_fieldCustomPlacementRangeLimit != null && !ReferenceEquals(_fieldCustomPlacementRangeLimit, (PlacementRangeLimit)value))
                    {
                        _fieldCustomPlacementRangeLimit.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    object objCustomPlacementRangeLimit = _fieldCustomPlacementRangeLimit;
                    _fieldCustomPlacementRangeLimit = (PlacementRangeLimit)value;
                    // A restored limit that is not null is parented to this object and cached
                    // again; restoring null just leaves the field empty.
                    if (_fieldCustomPlacementRangeLimit != null)
                    {
                        _fieldCustomPlacementRangeLimit.SetParent(this, false);
                        _fieldCustomPlacementRangeLimit.AddToServerObjectSubObjectCache(this);
                    }
                    value = objCustomPlacementRangeLimit;
                    break;

                default:
                    // Property ids not handled here are delegated to the hook, and whatever it
                    // returns is written back into the operation.
                    value = OnCustomUndo(pid, value);
                    break;
            }
            // Writes the outgoing value back into the operation, so the recorded value now holds
            // what was current before the undo.
            prop.Value = value;
        }

        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // The search order is fixed: this object, then the stop edge's subtree, the range
                // limit's subtree and the dictionary, then the hook; the first hit wins.
                if (this.OID == nOid)
                {
                    return this;
                }

                IObject objFound = null;
                if (_fieldStopEdge != null)
                {
                    // The child's own search runs first, and the child's OID is compared directly
                    // only when that search returns null.
                    objFound = ((InternalIObject)_fieldStopEdge).InternalFindObject(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    if (_fieldStopEdge.OID == nOid)
                    {
                        return _fieldStopEdge;
                    }
                }
                if (_fieldCustomPlacementRangeLimit != null)
                {
                    objFound = ((InternalIObject)_fieldCustomPlacementRangeLimit).InternalFindObject(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    if (_fieldCustomPlacementRangeLimit.OID == nOid)
                    {
                        return _fieldCustomPlacementRangeLimit;
                    }
                }
                if (_fieldConveyorLaneVacuumToolSetup != null)
                {
                    // The dictionary is searched like any other child, and its own OID can match
                    // as well.
                    objFound = ((InternalIObject)_fieldConveyorLaneVacuumToolSetup).InternalFindObject(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    if (_fieldConveyorLaneVacuumToolSetup.OID == nOid)
                    {
                        return _fieldConveyorLaneVacuumToolSetup;
                    }
                }
                // Returns null when the hook finds nothing.
                objFound = OnInternalFindObject(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objFound = null;
                // Same order as InternalFindObject, but each child uses its deep search, which
                // walks the whole subtree below it.
                if (this.OID == nOid)
                {
                    return this;
                }
                if (_fieldStopEdge != null)
                {
                    objFound = ((InternalIObject)_fieldStopEdge).InternalFindObjectDeep(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    if (_fieldStopEdge.OID == nOid)
                    {
                        return _fieldStopEdge;
                    }
                }
                if (_fieldCustomPlacementRangeLimit != null)
                {
                    objFound = ((InternalIObject)_fieldCustomPlacementRangeLimit).InternalFindObjectDeep(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    if (_fieldCustomPlacementRangeLimit.OID == nOid)
                    {
                        return _fieldCustomPlacementRangeLimit;
                    }
                }
                if (_fieldConveyorLaneVacuumToolSetup != null)
                {
                    // Deep search inside the dictionary's values, followed by a check of the
                    // dictionary's own OID.
                    objFound = ((InternalIObject)_fieldConveyorLaneVacuumToolSetup).InternalFindObjectDeep(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    if (_fieldConveyorLaneVacuumToolSetup.OID == nOid)
                    {
                        return _fieldConveyorLaneVacuumToolSetup;
                    }
                }
                // The hook is the last step, reached only when no child matched.
                objFound = OnInternalFindObjectDeep(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // Walks the children in the same order but never returns this object or a child
                // matched only by its OID; only the children's own server-object searches or the
                // hook can produce a result.
                IObject objFound = null;
                if (_fieldStopEdge != null)
                {
                    objFound = ((InternalIObject)_fieldStopEdge).InternalFindServerObject(nServerObjectId);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                }
                if (_fieldCustomPlacementRangeLimit != null)
                {
                    objFound = ((InternalIObject)_fieldCustomPlacementRangeLimit).InternalFindServerObject(nServerObjectId);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                }
                if (_fieldConveyorLaneVacuumToolSetup != null)
                {
                    objFound = ((InternalIObject)_fieldConveyorLaneVacuumToolSetup).InternalFindServerObject(nServerObjectId);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                }
                // Null when neither the children nor the hook find the server object.
                objFound = OnInternalFindServerObject(nServerObjectId);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before descending, so every child is called with the
                // caller's level plus one; for example, a call with 0 passes 1 to the stop edge,
                // the range limit and the dictionary.
                nHierarchyLevel++;
                // Children that are resource objects are skipped, as are null slots.
                if (_fieldStopEdge != null && !_fieldStopEdge.IsResourceObject)
                {
                    ((InternalIObject)_fieldStopEdge).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldCustomPlacementRangeLimit != null && !_fieldCustomPlacementRangeLimit.IsResourceObject)
                {
                    ((InternalIObject)_fieldCustomPlacementRangeLimit).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldConveyorLaneVacuumToolSetup != null && !_fieldConveyorLaneVacuumToolSetup.IsResourceObject)
                {
                    ((InternalIObject)_fieldConveyorLaneVacuumToolSetup).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The hook receives the raised level as well.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list comes out in pre-order;
                // resource and named children and their subtrees are left out.
                childObjects.Add(this);
                if (_fieldStopEdge != null && !_fieldStopEdge.IsResourceObject && !_fieldStopEdge.IsNamedObject)
                {
                    ((InternalIObject)_fieldStopEdge).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldCustomPlacementRangeLimit != null && !_fieldCustomPlacementRangeLimit.IsResourceObject && !_fieldCustomPlacementRangeLimit.IsNamedObject)
                {
                    ((InternalIObject)_fieldCustomPlacementRangeLimit).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldConveyorLaneVacuumToolSetup != null && !_fieldConveyorLaneVacuumToolSetup.IsResourceObject && !_fieldConveyorLaneVacuumToolSetup.IsNamedObject)
                {
                    ((InternalIObject)_fieldConveyorLaneVacuumToolSetup).InternalGetChildSubObjects(childObjects);
                }
                // Runs after the built-in children, so anything the hook adds is appended after
                // them.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // True as soon as this object, any child subtree or a child's own OID matches,
                // checked in the same fixed order; otherwise the hook decides.
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldStopEdge != null)
                {
                    if (((InternalIObject)_fieldStopEdge).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldStopEdge.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldCustomPlacementRangeLimit != null)
                {
                    if (((InternalIObject)_fieldCustomPlacementRangeLimit).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldCustomPlacementRangeLimit.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldConveyorLaneVacuumToolSetup != null)
                {
                    // The dictionary's subtree is searched first, then its own OID is compared.
                    if (((InternalIObject)_fieldConveyorLaneVacuumToolSetup).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldConveyorLaneVacuumToolSetup.OID == nOid)
                    {
                        return true;
                    }
                }
                // Reached only when no child matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog(@"SPIPlacingArea.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }

} 
