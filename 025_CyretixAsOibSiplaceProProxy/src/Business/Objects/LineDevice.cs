namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using Cyretix.As.Oib.Common.Proxy;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using System.Reflection;
    using System.Net.Sockets;
    using System.ServiceModel;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using ProxyDataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
    using ProxyDataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using ProxyServiceBiz = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using System.ComponentModel;
    using System.Drawing.Design;

    /// <summary>
    /// LineDevice.
	/// Devices of a placement line. This includes modules m_spStationsInLine, 
	/// conveyor lanes m_spConveyorLaneAssignments in module line m_spModuleLines and vision devices m_spPrintersInLine 
	/// of print module line m_spPrinterLines.
    /// </summary>
    [Serializable()]
    public sealed class LineDevice : 
                    ProxyArch.BaseClasses.NonServerObjectBase, 
                    System.Runtime.Serialization.IDeserializationCallback,
                    ProxyArch.Interfaces.IProxy,
                    ProxyArch.Interfaces.IUndo
    {

        /// <summary>
        /// Mapping of conveyor lanes of the device to the line conveyor lanes
        /// </summary>
        private ProxyArch.Collections.ListProxy<ConveyorLaneAssignment> _fieldConveyorLaneAssignments = null;

        /// <summary>
        /// Specifies which kind of device is referenced
        /// </summary>
        private ProxyBizTypes.DeviceInLineSpecies _fieldDeviceInLineSpecies = ProxyBizTypes.DeviceInLineSpecies.Undefined;

        /// <summary>
        /// Backing coupler for StationInLineRef
        /// </summary>
        private readonly ProxyArch.Objects.Coupler _fieldStationInLineRefId = new ProxyArch.Objects.Coupler();

        /// <summary>
        /// Reference to a station in line.
        /// </summary>
        private StationInLine _fieldStationInLineRef = null;
        
        /// <summary>
        /// Backing coupler for PrinterInLineRef
        /// </summary>
        private readonly ProxyArch.Objects.Coupler _fieldPrinterInLineRefId = new ProxyArch.Objects.Coupler();

        /// <summary>
        /// Reference to a printer in line.
        /// </summary>
        private PrinterInLine _fieldPrinterInLineRef = null;
        
        /// <summary>
        /// Backing coupler for GenericDeviceInLineRef
        /// </summary>
        private readonly ProxyArch.Objects.Coupler _fieldGenericDeviceInLineRefId = new ProxyArch.Objects.Coupler();

        /// <summary>
        /// Reference to a generic device in line.
        /// </summary>
        private GenericDeviceInLine _fieldGenericDeviceInLineRef = null;


        /// <summary>
        /// Constructor: will provide inital values from the server, if the server object is default constructed
        /// </summary>
        /// <param name="objDeviceInLineSpecies">DeviceInLineSpecies value to initialize with</param>
        /// <param name="objStationInLineRef">Reference to a station in line. initialization value</param>
        /// <param name="objPrinterInLineRef">Reference to a printer in line. initialization value</param>
        /// <param name="objGenericDeviceInLineRef">Reference to a generic device in line. initialization value</param>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineDevice(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LineDevice(ProxyBizTypes.DeviceInLineSpecies? objDeviceInLineSpecies, StationInLine objStationInLineRef, PrinterInLine objPrinterInLineRef, GenericDeviceInLine objGenericDeviceInLineRef) 
        {
            // This overload passes no session to the base constructor, so every call below uses
            // the session SessionInstance gives for the current thread. The debug text is a fixed
            // string and does not contain the argument values.
            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice((DataContractBizTypes.DeviceInLineSpecies)(int)objDeviceInLineSpecies,objStationInLineRef==null?0:objStationInLineRef.OID,objPrinterInLineRef==null?0:objPrinterInLineRef.OID,objGenericDeviceInLineRef==null?0:objGenericDeviceInLineRef.OID)");
            }

            // Wrap the complete object activation process in a transaction scope.
            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // The for header never changes retryIndex. Only ForceCheckAlive and
                // HandleCommunicationError get it by reference, so the loop repeats until the
                // create call succeeds and breaks, or those helpers raise retryIndex to
                // MaxNumberOfRetryAttempts. Each pass builds inObject again from the arguments, so
                // a retry after a dropped connection sends the same initial data.
                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Runs only when the session has marked the service dead and is not
                            // initializing. The helper probes the connection and may move
                            // retryIndex. The continue starts the next pass, which checks the
                            // alive flag again before the create call.
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }

                        // Construct temporary object that will be used by the create method of the service contract implementation.
                        ProxyDataBiz.LineDevice inObject = new ProxyDataBiz.LineDevice();

                        // Each argument is optional. A null species leaves DeviceInLineSpecies_Int
                        // at the contract object's own default, and a null reference leaves both
                        // of its OID fields unset, so only the values supplied go to
                        // CreateWithInitialData.
                        if (objDeviceInLineSpecies != null)
                        {
                            // The species goes over the wire as its integer value, because the
                            // contract type stores it as an int. LoadData casts it back.
                            inObject.DeviceInLineSpecies_Int = (int)objDeviceInLineSpecies;
                        }

                        if (objStationInLineRef != null)
                        {
                            inObject.StationInLineRef = objStationInLineRef.OID;
                            // A reference is sent as the referenced object's OID together with the
                            // OID of its ServerParent, with 0 when it has no server parent.
                            // Example: a station with OID 12 under a server parent with OID 5
                            // sends 12 and 5.
                            inObject.StationInLineRef_ServerOID = objStationInLineRef.ServerParent == null ? 0 : objStationInLineRef.ServerParent.OID;
                        }

                        if (objPrinterInLineRef != null)
                        {
                            inObject.PrinterInLineRef = objPrinterInLineRef.OID;
                            // The printer reference is encoded the same way as the station: its
                            // own OID plus its ServerParent's OID, or 0 when the parent is null.
                            inObject.PrinterInLineRef_ServerOID = objPrinterInLineRef.ServerParent == null ? 0 : objPrinterInLineRef.ServerParent.OID;
                        }

                        if (objGenericDeviceInLineRef != null)
                        {
                            inObject.GenericDeviceInLineRef = objGenericDeviceInLineRef.OID;
                            // The generic device reference also travels as an OID pair, so all
                            // three references can be set in one create call.
                            inObject.GenericDeviceInLineRef_ServerOID = objGenericDeviceInLineRef.ServerParent == null ? 0 : objGenericDeviceInLineRef.ServerParent.OID;
                        }

                        // Finally call the implementation of the interface.
                        LoadData(GetChannel().CreateWithInitialData(inObject));

                        // The alive flag is set only after CreateWithInitialData has returned and
                        // LoadData has filled the fields. Later calls then skip the reconnect
                        // probe at the top of their loops.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        // Communication and socket failures do not end the constructor. They go to
                        // ReliableChannelHelper with retryIndex by reference, and the loop runs
                        // again from the alive check.
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        // Any other exception is logged with the full signature text and rethrown.
                        // The using block is left without reaching scope.Commit, and the object
                        // never finishes construction.
                        Logger.DoLog("LineDevice(ProxyBizTypes.DeviceInLineSpecies? objDeviceInLineSpecies,ProxyBiz.StationInLine objStationInLineRef,ProxyBiz.PrinterInLine objPrinterInLineRef,ProxyBiz.GenericDeviceInLine objGenericDeviceInLineRef): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Commit is placed after the loop, so the server create call and the loading that
                // follows it are grouped in one transaction scope.
                scope.Commit();
            }
        }

        /// <summary>
        /// Constructor which uses the session that is passed to it instead of relying on the session instance mapped to this thread.
        /// </summary>
        /// <param name="objDeviceInLineSpecies">DeviceInLineSpecies value to initialize with</param>
        /// <param name="objStationInLineRef">Reference to a station in line. initialization value</param>
        /// <param name="objPrinterInLineRef">Reference to a printer in line. initialization value</param>
        /// <param name="objGenericDeviceInLineRef">Reference to a generic device in line. initialization value</param>
        /// <param name="session">The session instance to use.</param>
        public LineDevice(ProxyBizTypes.DeviceInLineSpecies? objDeviceInLineSpecies, StationInLine objStationInLineRef, PrinterInLine objPrinterInLineRef, GenericDeviceInLine objGenericDeviceInLineRef, ProxyArch.Objects.Session session) : base(session) 
        {
            // Same activation path as the thread-session overload. Because base(session) runs
            // first, SessionInstance already refers to the given session, and the channel,
            // transaction scope and retry limit all come from it. This keeps objects of different
            // sessions apart.
            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice((DataContractBizTypes.DeviceInLineSpecies)(int)objDeviceInLineSpecies,objStationInLineRef==null?0:objStationInLineRef.OID,objPrinterInLineRef==null?0:objPrinterInLineRef.OID,objGenericDeviceInLineRef==null?0:objGenericDeviceInLineRef.OID)");
            }

            // Wrap the complete object activation process in a transaction scope.
            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // Retries work as in the other initial-data constructor. retryIndex changes only
                // through the ref calls to ReliableChannelHelper, and success leaves through
                // break.
                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            // Reconnect check against the passed session, not a thread-mapped one.
                            // The continue sends control back to the alive test.
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }

                        // Construct temporary object that will be used by the create method of the service contract implementation.
                        ProxyDataBiz.LineDevice inObject = new ProxyDataBiz.LineDevice();

                        // Only non-null arguments are copied into the contract object.
                        if (objDeviceInLineSpecies != null)
                        {
                            inObject.DeviceInLineSpecies_Int = (int)objDeviceInLineSpecies;
                        }

                        if (objStationInLineRef != null)
                        {
                            inObject.StationInLineRef = objStationInLineRef.OID;
                            // The referenced object's OID and its ServerParent's OID (0 if none)
                            // are written into the paired fields of the data object.
                            inObject.StationInLineRef_ServerOID = objStationInLineRef.ServerParent == null ? 0 : objStationInLineRef.ServerParent.OID;
                        }

                        if (objPrinterInLineRef != null)
                        {
                            inObject.PrinterInLineRef = objPrinterInLineRef.OID;
                            inObject.PrinterInLineRef_ServerOID = objPrinterInLineRef.ServerParent == null ? 0 : objPrinterInLineRef.ServerParent.OID;
                        }

                        if (objGenericDeviceInLineRef != null)
                        {
                            inObject.GenericDeviceInLineRef = objGenericDeviceInLineRef.OID;
                            inObject.GenericDeviceInLineRef_ServerOID = objGenericDeviceInLineRef.ServerParent == null ? 0 : objGenericDeviceInLineRef.ServerParent.OID;
                        }

                        // Finally call the implementation of the interface.
                        LoadData(GetChannel().CreateWithInitialData(inObject));

                        // Reached only after the create call and LoadData succeeded on the passed
                        // session.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        // The error helper receives the passed session, so reconnect state is
                        // tracked per session.
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        // Unexpected errors are logged and rethrown without committing the scope.
                        Logger.DoLog("LineDevice(ProxyBizTypes.DeviceInLineSpecies? objDeviceInLineSpecies,ProxyBiz.StationInLine objStationInLineRef,ProxyBiz.PrinterInLine objPrinterInLineRef,ProxyBiz.GenericDeviceInLine objGenericDeviceInLineRef, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Commits the transaction that wraps the create call on the given session.
                scope.Commit();
            }
        }

        /// <summary>
        /// Method that is called before SetLaneAssignmentOfFirstDeviceLane is sent to the server
        /// </summary>
        /// <param name="sectionLaneId">Lane that is first device lane in track</param>
        private void OnSetLaneAssignmentOfFirstDeviceLaneBusinessRuleCheck(int sectionLaneId)
        {
            // Runs after SetLaneAssignmentOfFirstDeviceLane has committed its transaction. It
            // hands over to the base BusinessRuleReload.
            BusinessRuleReload();
        }

        /// <summary>
        /// Callback Method for the OnDeserialization Event
        /// </summary>
        /// <param name="sender">Object that the Event was Associated with</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
        {
            // A deserialized object arrives with no session. The session flagged for
            // deserialization is attached first, because the cache registration and parent fix-up
            // below both go through it.
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            // Only resource objects are put into the static non-server cache under their OID, and
            // only when a deserialization session was found.
            if(_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, once the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Constructor: will provide inital values from the server, if the server object is default constructed
        /// </summary>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineDevice(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LineDevice() 
        {
            // Unlike the initial-data overloads, this path has no transaction scope around it. It
            // calls Create with no arguments and loads whatever data the service returns, on the
            // thread-mapped session.
            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice()");
            }

            // The same retry pattern: the loop only advances through the ref calls to
            // ReliableChannelHelper and ends with break after LoadData succeeds.
            for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check connection and reconnect if necessary.
                    if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        // Probes and possibly reconnects before Create is attempted on a dead
                        // channel.
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                        continue;
                    }

                    // Finally call the implementation of the interface.
                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                                catch(CommunicationException cex)
                {
                    // Transport failures are retried rather than thrown.
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                }
                catch (SocketException sex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    // Non-transport exceptions are logged and propagate to the caller.
                    Logger.DoLog("LineDevice(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructor: will provide inital values from the server, if the server object is default constructed
        /// </summary>
        /// <param name="session">The session instance to use.</param>
        public LineDevice(ProxyArch.Objects.Session session) : base(session) 
        {
            // Session-bound form of the default constructor. base(session) fixes SessionInstance
            // before the Create call. The debug text is the same as the parameterless overload's.
            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice()");
            }

            // Retry loop as above, on the given session, with no surrounding transaction scope.
            for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check connection and reconnect if necessary.
                    if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                        continue;
                    }

                    // Finally call the implementation of the interface.
                    LoadData(GetChannel().Create());

                    // Success marks this session's service alive.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                                catch(CommunicationException cex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                }
                catch (SocketException sex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    // Logged with this overload's signature and rethrown.
                    Logger.DoLog("LineDevice(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructor that instatiates by data from server
        /// </summary>
        /// <param name="data">Instantiation data</param>
        /// <param name="parent">The parent object</param>
        /// <param name="session">The session instance to use.</param>
        internal LineDevice(ProxyDataBiz.LineDevice data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : base(session)
        {
            // Used when the service already supplied the data. The parent is set before LoadData.
            // The sub-object cache entry is added afterwards, when SetOid in LoadData has applied
            // the final OID, including any remapping from MapOids.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor that instatiates by data from server
        /// </summary>
        /// <param name="data">Instantiation data</param>
        /// <param name="parent">The parent object</param>
        /// <param name="aid">AssociationID</param>
        /// <param name="session">The session instance to use.</param>
        internal LineDevice(ProxyDataBiz.LineDevice data, ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
        {
            // Differs from the previous constructor in the flag passed to SetParent and in storing
            // the association id. The id is assigned after LoadData, so the value given here is
            // the one kept.
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        } 

        /// <summary>
        /// Constructor that instatiates by data from server
        /// </summary>
        /// <param name="parent">The parent object</param>
        /// <param name="notificationCreate">Instantiation notification</param>
        /// <param name="session">The session instance to use.</param>
        internal LineDevice(ProxyArch.Interfaces.IObject parent, ProxyDataArch.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session) : base(session, notificationCreate)
        {
            // Built from a server create notification. The base constructor receives the
            // notification, and the object type is fixed before any update packets are applied.
            SetParent(parent, false);

            UpdateObjectType(ProxyTypes.ObjectType.LineDevice);

            // An embedded update notification is optional. When present, its property packets are
            // applied through the same switch that handles later update notifications.
            if(notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }



            // The list is created here directly, not in LoadData, with the association id and all
            // five change handlers. Any later LoadData then takes the branch that synchronises an
            // existing list.
            _fieldConveyorLaneAssignments = new ProxyArch.Collections.ListProxy<ConveyorLaneAssignment>(SessionInstance, this, ProxyTypes.AssociationId.LineDevice_m_spConveyorLaneAssignments, false, false);
            _fieldConveyorLaneAssignments.ListAdding += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsAdding);
            _fieldConveyorLaneAssignments.ListRemoving += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsRemoving);
            _fieldConveyorLaneAssignments.ListClearing += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsClearing);
            _fieldConveyorLaneAssignments.ListSwapping += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsSwapping);
            _fieldConveyorLaneAssignments.ListMoving += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsMoving);


            // The object counts as loaded without a LoadData call. Its values came only from the
            // notification.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor that instatiates by data from server and sets object parent
        /// </summary>
        /// <param name="parent">The parent object</param>
        /// <param name="aid">AssociationId</param>
        /// <param name="session">The session instance to use.</param>
        internal LineDevice(ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
        {
            // Creates an empty, loaded object under a parent with a given association id, without
            // contacting the service. Only the conveyor list is set up, and the references stay
            // unresolved.
            SetParent(parent, false);

            UpdateObjectType(ProxyTypes.ObjectType.LineDevice);
            _fieldConveyorLaneAssignments = new ProxyArch.Collections.ListProxy<ConveyorLaneAssignment>(SessionInstance, this, ProxyTypes.AssociationId.LineDevice_m_spConveyorLaneAssignments, false, false);
            _fieldConveyorLaneAssignments.ListAdding += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsAdding);
            _fieldConveyorLaneAssignments.ListRemoving += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsRemoving);
            _fieldConveyorLaneAssignments.ListClearing += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsClearing);
            _fieldConveyorLaneAssignments.ListSwapping += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsSwapping);
            _fieldConveyorLaneAssignments.ListMoving += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsMoving);
            // The association id is stored before IsLoaded is set and before the object is added
            // to the sub-object cache.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Method for loading the base class of this object.
        /// </summary>
        /// <param name="data">Data to load</param>
        internal override void LoadDataFromBase(ProxyDataArch.BaseClasses.ObjectBase data)
        {
            // Accepts any base data object and loads it only if it is a LineDevice data object.
            // Any other type, or null, is ignored without error.
            ProxyDataBiz.LineDevice objLineDevice = data as ProxyDataBiz.LineDevice;

            if(objLineDevice != null)
            {
                LoadData(objLineDevice);
            }
        }

        /// <summary>
        /// Method for loading data sent as an instance of the data structure as defined in the contracts assembly
        /// </summary>
        /// <param name="data">Data to load</param>
        internal void LoadData(ProxyDataBiz.LineDevice data)
        {
            // All loads of one instance are serialised on LockObject. A reload and a
            // notification-driven load therefore cannot interleave their field updates.
            lock(LockObject)
            {
                // A resource object that has fully loaded once is never overwritten. Later
                // LoadData calls, including those from Reload, return here unchanged.
                if(IsLoaded == true && IsResourceObject == true)
                    return;

                Logger.DoLog("Loading LineDevice with OID: {0}", data.OID);

                // IsLoaded stays false for the whole load and is set back to true only at the end.
                IsLoaded = false;

                // A negative OID is looked up in the session's MapOids. If it is found, the mapped
                // value replaces it in the data object itself. Example: -7 mapped to 1042 makes
                // both data.OID and this object's OID 1042. An unmapped negative OID is kept as it
                // is.
                if(data.OID < 0)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);

                // The integer from the contract is cast straight to the enum, so a value with no
                // named member is kept as a bare numeric enum value.
                _fieldDeviceInLineSpecies = (ProxyBizTypes.DeviceInLineSpecies)data.DeviceInLineSpecies_Int;
                // Cache the object before loading referenced objects to avoid endless recursions.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base load runs after the newly-created cache entry exists, so references
                // that lead back to this OID can find the object instead of recursing.
                base.LoadData(data);

                // A null list means first load, and the list is built and filled from the data. A
                // list that already exists is kept and synchronised in place, so any handlers and
                // external references to it stay valid.
                if (_fieldConveyorLaneAssignments == null)
                {
                    // A resource object's list gets no association id and no change handlers, so
                    // edits to it are not forwarded to the service. A non-resource list is bound
                    // to the conveyor lane association and forwards every change.
                    if(IsResourceObject == true)
                    {
                        _fieldConveyorLaneAssignments = new ProxyArch.Collections.ListProxy<ConveyorLaneAssignment>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldConveyorLaneAssignments = new ProxyArch.Collections.ListProxy<ConveyorLaneAssignment>(SessionInstance, this, ProxyTypes.AssociationId.LineDevice_m_spConveyorLaneAssignments, false, false);
                        _fieldConveyorLaneAssignments.ListAdding += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsAdding);
                        _fieldConveyorLaneAssignments.ListRemoving += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsRemoving);
                        _fieldConveyorLaneAssignments.ListClearing += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsClearing);
                        _fieldConveyorLaneAssignments.ListSwapping += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsSwapping);
                        _fieldConveyorLaneAssignments.ListMoving += new ProxyArch.Collections.ListChangeEvent(OnConveyorLaneAssignmentsMoving);
                    }

                    if (data.ConveyorLaneAssignments != null)
                    {
                        foreach (ProxyDataBiz.ConveyorLaneAssignment item in data.ConveyorLaneAssignments)
                        {
                            // Each data item becomes a ConveyorLaneAssignment through
                            // GetOrCreateNonserver, which is given the session, the list as parent
                            // and the association id.
                            ConveyorLaneAssignment newItem = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<ProxyDataBiz.ConveyorLaneAssignment, ConveyorLaneAssignment>(SessionInstance, item, _fieldConveyorLaneAssignments, ProxyTypes.AssociationId.LineDevice_m_spConveyorLaneAssignments, false);
                            // Items are added with AddInternal rather than through the public path
                            // that raises ListAdding, so filling the list on load goes through
                            // AddInternal rather than that handler.
                            _fieldConveyorLaneAssignments.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.ConveyorLaneAssignments != null)
                    {
                        // On reload, the helper maps data positions to objects the list already
                        // holds. Matched positions reuse and refresh those objects, and all other
                        // positions get a new or cached instance.
                        Dictionary<int, ConveyorLaneAssignment> dictNewIndexesAndObjects = ProxyArch.Collections.CollectionHelper.GetNewIndexesAndObjects<ProxyDataBiz.ConveyorLaneAssignment, ConveyorLaneAssignment>(_fieldConveyorLaneAssignments, data.ConveyorLaneAssignments);

                        List<ConveyorLaneAssignment> items = new List<ConveyorLaneAssignment>(data.ConveyorLaneAssignments.Count);

                        int i = 0;
                        foreach (ProxyDataBiz.ConveyorLaneAssignment item in data.ConveyorLaneAssignments)
                        {
                            ConveyorLaneAssignment bizItem = null;

                            // Example: data has three items and the dictionary holds keys 0 and 2.
                            // Items 0 and 2 are the existing objects refreshed with LoadData, item
                            // 1 comes from GetOrCreateNonserver, and the list is then synced to
                            // those three in data order.
                            if (dictNewIndexesAndObjects.ContainsKey(i))
                            {
                                bizItem = dictNewIndexesAndObjects[i];
                                bizItem.LoadData(item);
                            }
                            else
                            {
                                bizItem = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<ProxyDataBiz.ConveyorLaneAssignment, ConveyorLaneAssignment>(SessionInstance, item, _fieldConveyorLaneAssignments, ProxyTypes.AssociationId.LineDevice_m_spConveyorLaneAssignments, false);
                            }
                            items.Add(bizItem);
                            i++;
                        }
                        // SyncInternal receives the complete list in server order, so position and
                        // membership follow the server's data.
                        _fieldConveyorLaneAssignments.SyncInternal(items);
                    }
                    else
                    {
                        // A missing collection in the data empties the local list.
                        _fieldConveyorLaneAssignments.ClearInternal();
                    }
                }

                // Each reference keeps only the OID from the data in its coupler and drops the
                // resolved object. The getter resolves it again on next access, from the object
                // cache or from the service. The same applies to the two lines below.
                _fieldStationInLineRefId.SetOID(data.StationInLineRef, SessionInstance); _fieldStationInLineRef = null;

                _fieldPrinterInLineRefId.SetOID(data.PrinterInLineRef, SessionInstance); _fieldPrinterInLineRef = null;

                _fieldGenericDeviceInLineRefId.SetOID(data.GenericDeviceInLineRef, SessionInstance); _fieldGenericDeviceInLineRef = null;


                // Even if server information is partial (e.g. Copy), 
                // resource objects can be always added immedately to the cache / empty versions 
                // have no origins, we can fill the gap on-demand by asking the server.
                if (IsResourceObject == true)
                {
                    // Resource objects are also registered in the static non-server cache under
                    // their final OID.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // The object type is set on every load, so objects created through any constructor
                // end up tagged as LineDevice.
                UpdateObjectType(ProxyTypes.ObjectType.LineDevice);

                // The completion hook runs while IsLoaded is still false and the lock is still
                // held.
                OnLoadDataComplete(data);

                // Set last, so the early return at the top only takes effect for resource objects
                // whose previous load ran to completion.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads object from the service.
        /// </summary>
        public override void Reload()
        {        
            // Fetches fresh data by OID, ParentId and ServerObjectId and passes it through
            // LoadData. For a resource object that is already loaded, LoadData returns at once, so
            // the fetched data is discarded.
            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice.Reload()");
            }
            
            // Retries follow the usual pattern, and the alive flag is set only after LoadData has
            // finished.
            for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check connection and reconnect if necessary.
                    if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                        continue;
                    }

                    // The three ids together identify this object on the service side. The same
                    // triple is passed to every channel call in this class.
                    ProxyDataBiz.LineDevice objLineDevice = GetChannel().Reload(OID, ParentId, ServerObjectId);

                    LoadData(objLineDevice);

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                                catch(CommunicationException cex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                }
                catch (SocketException sex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    // Non-transport failures are logged and rethrown to the caller of Reload.
                    Logger.DoLog("LineDevice.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Event for ConveyorLaneAssignments being added
        /// </summary>
        private int OnConveyorLaneAssignmentsAdding(object sender, ProxyArch.Collections.ListChangeArgs args)
        {
            // Forwards an add to the service inside its own transaction scope and returns -1.
            int retVal = -1;

            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // The added item must belong to the same session as this object. The check runs
                // before the service is called.
                ValidateObjectSessionInstances(args.Item);
                // The item is sent as its OID only, and the service is not told its position.
                GetChannel().ConveyorLaneAssignmentsAdd(OID, ParentId, ServerObjectId, ((ConveyorLaneAssignment)args.Item).OID);
                scope.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Event for ConveyorLaneAssignments being removed
        /// </summary>
        private int OnConveyorLaneAssignmentsRemoving(object sender, ProxyArch.Collections.ListChangeArgs args)
        {
            int retVal = -1;

            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // Removal is sent by position, which IndexOf reads from the local list when the
                // event fires. The item must still be in ConveyorLaneAssignments at that point for
                // the position to match the service's list.
                GetChannel().ConveyorLaneAssignmentsRemove(OID, ParentId, ServerObjectId, ConveyorLaneAssignments.IndexOf((ConveyorLaneAssignment)args.Item));
                scope.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Event for ConveyorLaneAssignments being cleared
        /// </summary>
        private int OnConveyorLaneAssignmentsClearing(object sender, ProxyArch.Collections.ListChangeArgs args)
        {
            int retVal = -1;

            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // A clear is a single call with no item data. Each handler commits its own scope.
                GetChannel().ConveyorLaneAssignmentsClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Event for ConveyorLaneAssignments being swapped
        /// </summary>
        private int OnConveyorLaneAssignmentsSwapping(object sender, ProxyArch.Collections.ListChangeArgs args)
        {
            int retVal = -1;

            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed through unchanged as the two positions to swap.
                GetChannel().ConveyorLaneAssignmentsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                scope.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Event for ConveyorLaneAssignments being moved
        /// </summary>
        private int OnConveyorLaneAssignmentsMoving(object sender, ProxyArch.Collections.ListChangeArgs args)
        {
            int retVal = -1;

            using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // For a move, Value1 and Value2 are again forwarded as given. The handler does not
                // interpret them.
                GetChannel().ConveyorLaneAssignmentsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                scope.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// Mapping of conveyor lanes of the device to the line conveyor lanes
        /// </summary>
        [ProxyArch.Attributes.CollectionType("ConveyorLaneAssignment",ProxyArch.Attributes.CollectionTypeAttribute.PartType.Value,1,global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
        [ProxyArch.Attributes.Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ProxyArch.Attributes.Documentation("Mapping of conveyor lanes of the device to the line conveyor lanes")]
        public ProxyArch.Collections.ListProxy<ConveyorLaneAssignment> ConveyorLaneAssignments
        {
            get
            {
                // Returns the live ListProxy itself. Adding, removing, clearing, swapping or
                // moving through it triggers the handlers above and a service call.
                return _fieldConveyorLaneAssignments;
            }
        }



        /// <summary>
        /// Specifies which kind of device is referenced
        /// </summary>
        [ProxyArch.Attributes.Model(true)]
        [ProxyArch.Attributes.Documentation("Specifies which kind of device is referenced")]
        [DefaultValue(ProxyBizTypes.DeviceInLineSpecies.Undefined)]
        public ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies 
        {
            get 
            {
                // Returns the cached value with no service call. It is refreshed by LoadData,
                // update notifications and Undo.
                return _fieldDeviceInLineSpecies;
            }
            set 
            {
                // Setting the current value again makes no service call and adds no rollback
                // entry.
                if(_fieldDeviceInLineSpecies.Equals(value)) return;

                using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check connection and reconnect if necessary.
                            if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                                continue;
                            }

                            // The service is called first. The old value is handed to
                            // RollbackManager and the field is changed only after that call
                            // returned, so a failed call leaves the local value as it was.
                            GetChannel().set_DeviceInLineSpecies_Int(OID, ParentId, ServerObjectId, (int)value);
                            RollbackManager.Set(_fieldDeviceInLineSpecies, ProxyTypes.PropertyId.LineDevice_DeviceInLineSpecies, this);
                            _fieldDeviceInLineSpecies = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                                                catch(CommunicationException cex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("LineDevice:ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // The scope commits after the loop, so the rollback entry joins this
                    // transaction.
                    scope.Commit();
                }
            }
        }




        /// <summary>
        /// Reference to a station in line.
        /// </summary>
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Reference)]
        [ProxyArch.Attributes.Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ProxyArch.Attributes.Documentation("Reference to a station in line.")]
        public StationInLine StationInLineRef
        {
            get
            {
                // Resolution order: first the already-resolved object. Next, a cache lookup by the
                // coupler's OID if the coupler is loaded. Last, a service call when the coupler is
                // empty or the cache has no match. The alive check comes before all of these, so
                // even a resolved reference waits for the reconnect probe while the service is
                // marked dead.
                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }
                        
                        // Check the single reference if it might reference a non-resource object
                        if(_fieldStationInLineRef != null)
                        {
                            // Fast path: an object resolved before is returned without touching
                            // the cache or the channel.
                            break;
                        }

                        // Resolve underlying coupler if refering object was accessed before
                        if(_fieldStationInLineRefId.IsLoaded == true)
                        {
                            // Looks in the session's object cache by the OID kept in the coupler,
                            // for example the one LoadData stored.
                            _fieldStationInLineRef = SessionInstance.ObjectCache.GetSubObject<StationInLine>(_fieldStationInLineRefId.OID, false);
                        }

                        // Retrieve scalar reference of StationInLineRef; if nonull then there's no retrieval needed - we can use the physical object.
                        if (_fieldStationInLineRefId.IsEmpty == true || _fieldStationInLineRef == null)
                        {
                            // Reached when there is no OID or no cached object. The service
                            // returns the station data, or null when no station is referenced.
                            ProxyDataBiz.StationInLine objDevice = GetChannel().get_StationInLineRefNi(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;

                            if(objDevice != null)
                            {
                                // The OID is stored in the coupler before the object is created,
                                // and GetOrCreateNonserverReference receives this object and
                                // ServerParentNamed.
                                _fieldStationInLineRefId.SetOID(objDevice.OID, SessionInstance);
                                _fieldStationInLineRef = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<ProxyDataBiz.StationInLine, StationInLine>(SessionInstance, objDevice, this, ServerParentNamed);
                            }
                        }

                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("LineDevice:ProxyBiz.StationInLine StationInLineRef: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // Returns null when the service reported no station.
                return _fieldStationInLineRef;
            }
            set 
            {
                // Returns early when the value equals the resolved object, or when null is being
                // set and the coupler is not loaded. Example: setting null on a device whose
                // coupler was never loaded makes no service call.
                if((_fieldStationInLineRef != null && _fieldStationInLineRef.Equals(value)) || (!_fieldStationInLineRefId.IsLoaded && value == null)) return;

                // Session membership is checked before the transaction starts.
                ValidateObjectSessionInstances(value);
                
                using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check connection and reconnect if necessary.
                            if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                                continue;
                            }
                            
                            if(value != null)
                            {
                                // A non-null value is sent by OID through the Ref variant of the
                                // setter. The coupler, rollback entry and field follow only after
                                // the call succeeds.
                                GetChannel().set_StationInLineRefRef(OID, ParentId, ServerObjectId, value.OID);
                                _fieldStationInLineRefId.SetOID(value.OID, SessionInstance);
                                RollbackManager.Set(_fieldStationInLineRef, ProxyTypes.PropertyId.LineDevice_StationInLineRef, this);
                                _fieldStationInLineRef = value;
                            }
                            else
                            {
                                // Clearing uses the other setter with null, and the coupler is
                                // reset to OID 0.
                                GetChannel().set_StationInLineRef(OID, ParentId, ServerObjectId, null);
                                _fieldStationInLineRefId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldStationInLineRef, ProxyTypes.PropertyId.LineDevice_StationInLineRef, this);
                                // The previous station is detached from the named server parent's
                                // sub-objects before the field is cleared.
                                if(ServerParentNamed != null)
                                {
                                    ServerParentNamed.RemoveSubObject(_fieldStationInLineRef);
                                }
                                _fieldStationInLineRef = null;
                            }

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                                                catch(CommunicationException cex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("LineDevice:ProxyBiz.StationInLine StationInLineRef: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // The service change and the rollback entry are committed together.
                    scope.Commit();
                }
            }
        }

                
        /// <summary>
        /// Reference to a printer in line.
        /// </summary>
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Reference)]
        [ProxyArch.Attributes.Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ProxyArch.Attributes.Documentation("Reference to a printer in line.")]
        public PrinterInLine PrinterInLineRef
        {
            get
            {
                // Resolves the printer the same way as the station reference: resolved object,
                // then cache by coupler OID, then the service.
                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }
                        
                        // Check the single reference if it might reference a non-resource object
                        if(_fieldPrinterInLineRef != null)
                        {
                            // The resolved printer is returned without a lookup.
                            break;
                        }

                        // Resolve underlying coupler if refering object was accessed before
                        if(_fieldPrinterInLineRefId.IsLoaded == true)
                        {
                            // The cache lookup uses the coupler's OID when it is loaded.
                            _fieldPrinterInLineRef = SessionInstance.ObjectCache.GetSubObject<PrinterInLine>(_fieldPrinterInLineRefId.OID, false);
                        }

                        // Retrieve scalar reference of PrinterInLineRef; if nonull then there's no retrieval needed - we can use the physical object.
                        if (_fieldPrinterInLineRefId.IsEmpty == true || _fieldPrinterInLineRef == null)
                        {
                            // Fetched from the service only when the coupler is empty or the cache
                            // lookup failed. A null result leaves the reference null.
                            ProxyDataBiz.PrinterInLine objDevice = GetChannel().get_PrinterInLineRefNi(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;

                            if(objDevice != null)
                            {
                                _fieldPrinterInLineRefId.SetOID(objDevice.OID, SessionInstance);
                                // The coupler records the fetched OID, and the object is obtained
                                // or created with this object and ServerParentNamed.
                                _fieldPrinterInLineRef = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<ProxyDataBiz.PrinterInLine, PrinterInLine>(SessionInstance, objDevice, this, ServerParentNamed);
                            }
                        }

                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("LineDevice:ProxyBiz.PrinterInLine PrinterInLineRef: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return _fieldPrinterInLineRef;
            }
            set 
            {
                // The same early-return rule as StationInLineRef: an equal value, or null while
                // the coupler is not loaded.
                if((_fieldPrinterInLineRef != null && _fieldPrinterInLineRef.Equals(value)) || (!_fieldPrinterInLineRefId.IsLoaded && value == null)) return;

                ValidateObjectSessionInstances(value);
                
                using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check connection and reconnect if necessary.
                            if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                                continue;
                            }
                            
                            if(value != null)
                            {
                                // Assigning a printer sends its OID, then updates the coupler, the
                                // rollback entry and the field, in that order.
                                GetChannel().set_PrinterInLineRefRef(OID, ParentId, ServerObjectId, value.OID);
                                _fieldPrinterInLineRefId.SetOID(value.OID, SessionInstance);
                                RollbackManager.Set(_fieldPrinterInLineRef, ProxyTypes.PropertyId.LineDevice_PrinterInLineRef, this);
                                _fieldPrinterInLineRef = value;
                            }
                            else
                            {
                                // Clearing sends null, sets the coupler to 0 and detaches the old
                                // printer from ServerParentNamed.
                                GetChannel().set_PrinterInLineRef(OID, ParentId, ServerObjectId, null);
                                _fieldPrinterInLineRefId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldPrinterInLineRef, ProxyTypes.PropertyId.LineDevice_PrinterInLineRef, this);
                                if(ServerParentNamed != null)
                                {
                                    ServerParentNamed.RemoveSubObject(_fieldPrinterInLineRef);
                                }
                                _fieldPrinterInLineRef = null;
                            }

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                                                catch(CommunicationException cex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("LineDevice:ProxyBiz.PrinterInLine PrinterInLineRef: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits the printer change.
                    scope.Commit();
                }
            }
        }

                
        /// <summary>
        /// Reference to a generic device in line.
        /// </summary>
        [ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Reference)]
        [ProxyArch.Attributes.Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ProxyArch.Attributes.Documentation("Reference to a generic device in line.")]
        public GenericDeviceInLine GenericDeviceInLineRef
        {
            get
            {
                // Same lazy resolution as the other two references.
                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }
                        
                        // Check the single reference if it might reference a non-resource object
                        if(_fieldGenericDeviceInLineRef != null)
                        {
                            break;
                        }

                        // Resolve underlying coupler if refering object was accessed before
                        if(_fieldGenericDeviceInLineRefId.IsLoaded == true)
                        {
                            // Cache hit by the coupler's OID avoids a service call.
                            _fieldGenericDeviceInLineRef = SessionInstance.ObjectCache.GetSubObject<GenericDeviceInLine>(_fieldGenericDeviceInLineRefId.OID, false);
                        }

                        // Retrieve scalar reference of GenericDeviceInLineRef; if nonull then there's no retrieval needed - we can use the physical object.
                        if (_fieldGenericDeviceInLineRefId.IsEmpty == true || _fieldGenericDeviceInLineRef == null)
                        {
                            // The service returns the generic device, or null when none is
                            // referenced.
                            ProxyDataBiz.GenericDeviceInLine objDevice = GetChannel().get_GenericDeviceInLineRefNi(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;

                            if(objDevice != null)
                            {
                                _fieldGenericDeviceInLineRefId.SetOID(objDevice.OID, SessionInstance);
                                // Stores the OID, then gets or creates the object under this
                                // device and ServerParentNamed.
                                _fieldGenericDeviceInLineRef = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<ProxyDataBiz.GenericDeviceInLine, GenericDeviceInLine>(SessionInstance, objDevice, this, ServerParentNamed);
                            }
                        }

                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("LineDevice:ProxyBiz.GenericDeviceInLine GenericDeviceInLineRef: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return _fieldGenericDeviceInLineRef;
            }
            set 
            {
                // Skips the service when nothing would change.
                if((_fieldGenericDeviceInLineRef != null && _fieldGenericDeviceInLineRef.Equals(value)) || (!_fieldGenericDeviceInLineRefId.IsLoaded && value == null)) return;

                ValidateObjectSessionInstances(value);
                
                using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check connection and reconnect if necessary.
                            if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                                continue;
                            }
                            
                            if(value != null)
                            {
                                // A non-null value is sent by OID. The coupler and field change
                                // only after the call returned.
                                GetChannel().set_GenericDeviceInLineRefRef(OID, ParentId, ServerObjectId, value.OID);
                                _fieldGenericDeviceInLineRefId.SetOID(value.OID, SessionInstance);
                                RollbackManager.Set(_fieldGenericDeviceInLineRef, ProxyTypes.PropertyId.LineDevice_GenericDeviceInLineRef, this);
                                _fieldGenericDeviceInLineRef = value;
                            }
                            else
                            {
                                // Clearing resets the coupler to 0 and removes the previous device
                                // from the named parent's sub-objects.
                                GetChannel().set_GenericDeviceInLineRef(OID, ParentId, ServerObjectId, null);
                                _fieldGenericDeviceInLineRefId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldGenericDeviceInLineRef, ProxyTypes.PropertyId.LineDevice_GenericDeviceInLineRef, this);
                                if(ServerParentNamed != null)
                                {
                                    ServerParentNamed.RemoveSubObject(_fieldGenericDeviceInLineRef);
                                }
                                _fieldGenericDeviceInLineRef = null;
                            }

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                                                catch(CommunicationException cex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog("LineDevice:ProxyBiz.GenericDeviceInLine GenericDeviceInLineRef: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits the generic device change.
                    scope.Commit();
                }
            }
        }




        /// <summary>
        ///   ParentSlot.
        /// </summary>
        [ProxyArch.Attributes.Model(false)]
        public LineSlot ParentSlot
        {
            get
            {
                // Nothing is cached for ParentSlot. Every read calls the service, and the result
                // is null when the service returns no slot.
                LineSlot retVal = null;
                ProxyDataBiz.LineSlot objLineSlot = null;      

                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }

                        // Only the service call sits inside the retry loop. Building the proxy
                        // object happens after the loop.
                        objLineSlot = GetChannel().get_ParentSlotNi(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("LineDevice:ProxyBiz.LineSlot ParentSlot: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                if(objLineSlot != null)
                {
                    // The slot object is obtained or created with this device as its parent.
                    retVal = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<ProxyDataBiz.LineSlot, LineSlot>(SessionInstance, objLineSlot, this, true);
                }

                return retVal;
            }
        }

        /// <summary>
        ///   LowestLaneID.
        /// </summary>
        [ProxyArch.Attributes.Model(false)]
        public int LowestLaneID
        {
            get
            {
                // Every read asks the service. No local field holds the lowest lane id.
                int retVal = 0;

                for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check connection and reconnect if necessary.
                        if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                            continue;
                        }

                        // The value comes straight from the service.
                        retVal = GetChannel().get_LowestLaneID(OID, ParentId, ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                                        catch(CommunicationException cex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                    }
                    catch (SocketException sex)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("LineDevice:int LowestLaneID: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return retVal;
            }
        }


        /// <summary>
        /// SetLaneAssignmentOfFirstDeviceLane: This method assigns the first device lane which is needed later on by FOV
        /// </summary>
        /// <param name="sectionLaneId">Lane that is first device lane in track</param>
        public void SetLaneAssignmentOfFirstDeviceLane(int sectionLaneId)
        {
            // The outer try covers the whole call. The inner loop only catches transport errors,
            // so any other exception reaches the outer catch and is logged and rethrown.
            try
            {
                int inSectionLaneId = sectionLaneId;
                using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
                    for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Check connection and reconnect if necessary.
                            if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                                continue;
                            }

                            // Sends the lane id with the usual id triple.
                            GetChannel().SetLaneAssignmentOfFirstDeviceLane(OID, ParentId, ServerObjectId, inSectionLaneId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                                                catch(CommunicationException cex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                        }
                    }
                    // The service call is committed before the business rule check runs.
                    scope.Commit();
                }

            					// The rule check runs outside the transaction scope, after the
            					// commit.
            					OnSetLaneAssignmentOfFirstDeviceLaneBusinessRuleCheck(sectionLaneId);

            }
            catch (System.Exception ex)
            {
                Logger.DoLog("LineDevice.SetLaneAssignmentOfFirstDeviceLane(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        /// <summary>
        /// AssociationId updated.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Tells the service the association id now held in _aid, sent as an int.
            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice.OnUpdatedAssociation()");
            }
            
            for(int retryIndex = 0; retryIndex < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check connection and reconnect if necessary.
                    if(SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryIndex);
                        continue;
                    }
                    
                    // The cast to int fits the contract's integer parameter.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                                catch(CommunicationException cex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, cex, SessionInstance);
                }
                catch (SocketException sex)
                {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryIndex, sex, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    Logger.DoLog("LineDevice.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Do NOT use for anything other than connction management before or after actual work! 
        /// e.g. do not use in properties!
        /// Changes between C# and VisualBasic for accessing WCF specific functionality.
        /// In VisualBasic Namespace visibility for modules can be controlled via the "Friend" keyword. 
        /// Unfortunately the designer only generates the "Public" keyword for classes.
        /// In order to access the ClientChannel for a method, the friend modifier cannot be altered.
        /// </summary>
        /// <returns>The WCF channel</returns>
        private ProxyServiceBiz.ILineDevice GetChannel()
        {
            // The channel is looked up from the session by contract name on every call rather than
            // kept in the object. This is how objects of different sessions talk to their own
            // service.
            return ProxyArch.Objects.SessionManager.GetChannel<ProxyServiceBiz.ILineDevice>("ILineDevice", SessionInstance);
        }

        /// <summary>
        /// Returns proxy 
        /// </summary>
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            // Exposes the same channel through the IProxy interface.
            return GetChannel();
        }

        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The association id is carried as an int and cast back to the enum.
            ProxyTypes.AssociationId aid = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                // Create notifications for the conveyor lane association go to the list. Any other
                // association falls through to the custom hook.
                case ProxyTypes.AssociationId.LineDevice_m_spConveyorLaneAssignments:
                    _fieldConveyorLaneAssignments.ProcessCreateNotification(notificationCreate);
                    return;
            }

            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The conveyor list is asked first. Only if it did not handle the deletion does the
            // custom hook get the OID.
            if(_fieldConveyorLaneAssignments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Updates the objects properties from notification.
        /// </summary>
        /// <param name="notificationUpdate">Update notification</param>
        internal override void ProcessUpdateNotification(ProxyDataArch.Notifications.NotificationUpdate notificationUpdate)
        {
            // Every packet is handled on its own, and each one carries the version passed to
            // SetVersionAndUpdate.
            foreach (ProxyDataArch.Notifications.NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
            {
                int version = notificationPacket.Version;

                switch ((ProxyTypes.PropertyId)notificationPacket.PropertyId_Int)
                {
                    /* attribute: persistent publicDeviceInLineSpecies */
                    case ProxyTypes.PropertyId.LineDevice_DeviceInLineSpecies:
                        // The species packet's NewValue is cast straight to the enum and applied
                        // by reference to the field, together with the version.
                        SetVersionAndUpdate<ProxyBizTypes.DeviceInLineSpecies>
                        (
                            ProxyTypes.PropertyId.LineDevice_DeviceInLineSpecies,
                            version,
                            ref _fieldDeviceInLineSpecies,
                            (ProxyBizTypes.DeviceInLineSpecies)notificationPacket.NewValue
                        );
                        break;

                    /* reference: persistent public StationInLineRef */
                    case ProxyTypes.PropertyId.LineDevice_StationInLineRef:
                        // Reference packets carry the new target as an int OID. The coupler is
                        // passed so the helper receives both the coupler and the object field.
                        SetVersionAndUpdateReference<StationInLine>(
                                ProxyTypes.PropertyId.LineDevice_StationInLineRef,
                                version,
                                ref _fieldStationInLineRef,
                                _fieldStationInLineRefId,
                                (int)notificationPacket.NewValue
                        );
                        break;

                    /* reference: persistent public PrinterInLineRef */
                    case ProxyTypes.PropertyId.LineDevice_PrinterInLineRef:
                        SetVersionAndUpdateReference<PrinterInLine>(
                                ProxyTypes.PropertyId.LineDevice_PrinterInLineRef,
                                version,
                                ref _fieldPrinterInLineRef,
                                _fieldPrinterInLineRefId,
                                (int)notificationPacket.NewValue
                        );
                        break;

                    /* reference: persistent public GenericDeviceInLineRef */
                    case ProxyTypes.PropertyId.LineDevice_GenericDeviceInLineRef:
                        SetVersionAndUpdateReference<GenericDeviceInLine>(
                                ProxyTypes.PropertyId.LineDevice_GenericDeviceInLineRef,
                                version,
                                ref _fieldGenericDeviceInLineRef,
                                _fieldGenericDeviceInLineRefId,
                                (int)notificationPacket.NewValue
                        );
                        break;

                // Property ids not listed here go to the custom packet hook.
                default:
                    OnCustomProcessUpdateNotification(notificationPacket);
                    break;
                }
            }
        }

        /// <summary>
        /// Find.
        /// </summary>
        /// <param name="nOid">OID to search for</param>
        public override ProxyArch.Interfaces.IObject FindObject(int nOid)
        {
            // A logging wrapper around InternalFindObject. The finally block logs whether
            // something was found, also when an exception is on its way out.
            ProxyArch.Interfaces.IObject objRetval = null;

            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice[{1}]:FindObject({0})", nOid, OID);
            }
            
            try
            {
                objRetval = InternalFindObject(nOid);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if(objRetval != null)
                {
                    Logger.DoLog("LineDevice[{2}].FindObject({0}) found object type: {1}", nOid, objRetval.GetType().Name, OID);                    
                }
                else
                {
                    Logger.DoLog("LineDevice[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objRetval;
        }

        /// <summary>
        /// Finds a specific object by ServerOID AND OID within the chain of Server->Server/Component/Module->ModuleStation.
        /// In contrast to FindObject() all branches will be traversed depth first.
        /// </summary>
        /// <param name="nOid">OID to search for</param>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
        {
            // Wraps InternalFindObjectDeep with the same logging as FindObject.
            ProxyArch.Interfaces.IObject objRetval = null;

            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            
            try
            {
                objRetval = InternalFindObjectDeep(nOid);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if(objRetval != null)
                {
                    Logger.DoLog("LineDevice[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objRetval.GetType().Name, OID);                    
                }
                else
                {
                    Logger.DoLog("LineDevice[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            
            return objRetval;
        }

        /// <summary>
        /// Recursively filling a dictionary mapping ServerObjects to the nested level under the root object
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only ServerObjects that are loaded should be included</param>
        /// <param name="nHierarchyLevel">The current nested level</param>
        /// <param name="dictServerObjects">Reference to the dictionary to be updated</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try, so the finally block that logs
            // dictServerObjects.Count always has a dictionary.
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
        
            if(Logger.IsDebugEnabled)  
            {
                Logger.DoLog("Starting LineDevice[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("LineDevice[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        
        /// <summary>
        /// Recursively filling a List<> accumulating all resource or non-server objects that are owned by this instance
        /// </summary>
        /// <param name="childObjects">Reference to List<> to be updated</param>
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            // Rejects a null list before delegating to InternalGetChildSubObjects.
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
        
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Try to parent server object with an ID - if it is present in the object graph.
        /// </summary>
        /// <param name="nServerObjectId">ServerObjectID to search for</param>
        public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            // Wraps InternalFindServerObject and logs the outcome in finally.
            ProxyArch.Interfaces.IObject objRetval = null;

            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            
            try
            {
                objRetval = InternalFindServerObject(nServerObjectId);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if(objRetval != null)
                {
                    Logger.DoLog("LineDevice[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objRetval.GetType().Name, OID);                    
                }
                else
                {
                    Logger.DoLog("LineDevice[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            
            return objRetval;
        }

        /// <summary>
        /// Check whether any owned instance has a physical hierarchy, that references an object (via its OID)
        /// </summary>
        /// <param name="nOid">OID to search for</param>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Delegates to InternalIsReferencedInHierarchy and logs the result in finally.
            bool bRetval = false;

            if(Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting LineDevice[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            
            try
            {
                bRetval = InternalIsReferencedInHierarchy(nOid);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("LineDevice[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRetval, OID);
            }
            return bRetval;
        }

        /// <summary>
        /// Implementation of interface IUndo
        /// </summary>
        /// <param name="operation"> UndoOperation </param>
        void ProxyArch.Interfaces.IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
        {
            // Only the first undo property of the operation is read. Its value is swapped with the
            // current one, so applying the same operation again reverses it. Example: current
            // species A with original B gives field B and up.Value A.
            ProxyArch.Rollback.UndoProperty up = operation[0];
            ProxyTypes.PropertyId propertyId = up.Id;
            object valOrig = up.Value;

            switch(propertyId)
            {
                /* attribute: persistent public DeviceInLineSpecies */
                case ProxyTypes.PropertyId.LineDevice_DeviceInLineSpecies:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDeviceInLineSpecies + "] Orig Value = [" + valOrig + "].", "Undo");
                    ProxyBizTypes.DeviceInLineSpecies swap = _fieldDeviceInLineSpecies;
                    _fieldDeviceInLineSpecies = (ProxyBizTypes.DeviceInLineSpecies)valOrig;
                    valOrig = swap;
                    break;

                /* reference; persistent public StationInLineRef */
                case ProxyTypes.PropertyId.LineDevice_StationInLineRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStationInLineRef + "] Orig Value = [" + valOrig + "].", "Undo");
                    // An object being replaced is removed from the sub-object cache and loses its
                    // parent, unless it is the same instance that is being restored.
                    if(_fieldStationInLineRef != null && (object)_fieldStationInLineRef != (object)(StationInLine)valOrig)
                    {
                        _fieldStationInLineRef.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    StationInLine objStationInLineRef = _fieldStationInLineRef;
                    _fieldStationInLineRef = (StationInLine)valOrig;
                    if(_fieldStationInLineRef != null)
                    {
                        // The restored station is re-attached with this device as parent and added
                        // to the sub-object cache. The previous station then goes into the undo
                        // property.
                        _fieldStationInLineRef.SetParent(this, false);
                        _fieldStationInLineRef.AddToServerObjectSubObjectCache(this);
                    }
                    valOrig = objStationInLineRef;
                    break;

                /* reference; persistent public PrinterInLineRef */
                case ProxyTypes.PropertyId.LineDevice_PrinterInLineRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPrinterInLineRef + "] Orig Value = [" + valOrig + "].", "Undo");
                    // The same swap as for the station: detach the outgoing printer, restore the
                    // original and re-attach it.
                    if(_fieldPrinterInLineRef != null && (object)_fieldPrinterInLineRef != (object)(PrinterInLine)valOrig)
                    {
                        _fieldPrinterInLineRef.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    PrinterInLine objPrinterInLineRef = _fieldPrinterInLineRef;
                    _fieldPrinterInLineRef = (PrinterInLine)valOrig;
                    if(_fieldPrinterInLineRef != null)
                    {
                        _fieldPrinterInLineRef.SetParent(this, false);
                        _fieldPrinterInLineRef.AddToServerObjectSubObjectCache(this);
                    }
                    valOrig = objPrinterInLineRef;
                    break;

                /* reference; persistent public GenericDeviceInLineRef */
                case ProxyTypes.PropertyId.LineDevice_GenericDeviceInLineRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldGenericDeviceInLineRef + "] Orig Value = [" + valOrig + "].", "Undo");
                    // The generic device reference is undone with the same detach, restore and
                    // re-attach steps.
                    if(_fieldGenericDeviceInLineRef != null && (object)_fieldGenericDeviceInLineRef != (object)(GenericDeviceInLine)valOrig)
                    {
                        _fieldGenericDeviceInLineRef.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    GenericDeviceInLine objGenericDeviceInLineRef = _fieldGenericDeviceInLineRef;
                    _fieldGenericDeviceInLineRef = (GenericDeviceInLine)valOrig;
                    if(_fieldGenericDeviceInLineRef != null)
                    {
                        _fieldGenericDeviceInLineRef.SetParent(this, false);
                        _fieldGenericDeviceInLineRef.AddToServerObjectSubObjectCache(this);
                    }
                    valOrig = objGenericDeviceInLineRef;
                    break;

                default:
                    // Properties not handled here go to OnCustomUndo, whose return value is stored
                    // back as the value for the next undo.
                    valOrig = OnCustomUndo(propertyId, valOrig);
                    break;
           }
           // Writing the replaced value back is what makes the swap reversible.
           up.Value = valOrig;
        }

        /// <summary>
        /// Internal implementation of FindObject.
        /// </summary>
        /// <param name="nOid">The OID to search for</param>
        public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
        {
            // Search order: this object, then the conveyor list, then the station, printer and
            // generic device references, and finally the custom hook. Each child is searched
            // inside before its own OID is compared. Only references already resolved are
            // searched, so no service call is made.
            try
            {
                if(OID == nOid)
                {
                    return this;
                }

                ProxyArch.Interfaces.IObject objRetval = null;

                /* ConveyorLaneAssignments */
                if(_fieldConveyorLaneAssignments != null)
                {
                    // Searches inside the list's items first.
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldConveyorLaneAssignments).InternalFindObject(nOid);
                    if(objRetval != null)
                        return objRetval;

                    // The list itself carries an OID and can be the match.
                    if(((ProxyArch.Interfaces.IObject)_fieldConveyorLaneAssignments).OID == nOid)
                        return _fieldConveyorLaneAssignments;
                }


                /* StationInLineRef */
                if(_fieldStationInLineRef != null)
                {
                    // Only a resolved station is searched. An unresolved coupler is not followed.
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldStationInLineRef).InternalFindObject(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldStationInLineRef).OID == nOid)
                        return _fieldStationInLineRef;
                }


                /* PrinterInLineRef */
                if(_fieldPrinterInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldPrinterInLineRef).InternalFindObject(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldPrinterInLineRef).OID == nOid)
                        return _fieldPrinterInLineRef;
                }


                /* GenericDeviceInLineRef */
                if(_fieldGenericDeviceInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldGenericDeviceInLineRef).InternalFindObject(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldGenericDeviceInLineRef).OID == nOid)
                        return _fieldGenericDeviceInLineRef;
                }



                // Falls back to the custom hook when nothing built in matched.
                objRetval = OnInternalFindObject(nOid);

                return objRetval;
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Internal implementation of FindObjectDeep.
        /// </summary>
        /// <param name="nOid">The OID to search for</param>
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            // Same order as InternalFindObject, but each child is searched with its deep variant.
            try
            {
                ProxyArch.Interfaces.IObject objRetval = null;

                if(OID == nOid)
                {
                    return this;
                }

                /* ConveyorLaneAssignments */
                if(_fieldConveyorLaneAssignments != null)
                {
                    // Deep search of the conveyor list's items comes before the list's own OID.
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldConveyorLaneAssignments).InternalFindObjectDeep(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldConveyorLaneAssignments).OID == nOid)
                        return _fieldConveyorLaneAssignments;
                }


                /* StationInLineRef */
                if(_fieldStationInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldStationInLineRef).InternalFindObjectDeep(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldStationInLineRef).OID == nOid)
                        return _fieldStationInLineRef;
                }


                /* PrinterInLineRef */
                if(_fieldPrinterInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldPrinterInLineRef).InternalFindObjectDeep(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldPrinterInLineRef).OID == nOid)
                        return _fieldPrinterInLineRef;
                }


                /* GenericDeviceInLineRef */
                if(_fieldGenericDeviceInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldGenericDeviceInLineRef).InternalFindObjectDeep(nOid);
                    if(objRetval != null)
                        return objRetval;

                    if(((ProxyArch.Interfaces.IObject)_fieldGenericDeviceInLineRef).OID == nOid)
                        return _fieldGenericDeviceInLineRef;
                }



                // Custom deep search runs last.
                objRetval = OnInternalFindObjectDeep(nOid);

                return objRetval;
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///  Try to parent server object with an ID - if it is present in the object graph.
        /// </summary>
        /// <param name="nServerObjectId">ServerObjectID to search for</param>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            // This object's own id is not compared here. Only the list, the resolved references
            // and the custom hook are searched for the server object id.
            try
            {
                ProxyArch.Interfaces.IObject objRetval = null;

                if(_fieldConveyorLaneAssignments != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldConveyorLaneAssignments).InternalFindServerObject(nServerObjectId);
                    if(objRetval != null)
                        return objRetval;
                }

                if(_fieldStationInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldStationInLineRef).InternalFindServerObject(nServerObjectId);
                    if(objRetval != null)
                        return objRetval;
                }

                if(_fieldPrinterInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldPrinterInLineRef).InternalFindServerObject(nServerObjectId);
                    if(objRetval != null)
                        return objRetval;
                }

                if(_fieldGenericDeviceInLineRef != null)
                {
                    objRetval = ((ProxyArch.Interfaces.InternalIObject)_fieldGenericDeviceInLineRef).InternalFindServerObject(nServerObjectId);
                    if(objRetval != null)
                        return objRetval;
                }


                objRetval = OnInternalFindServerObject(nServerObjectId);

                return objRetval;
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Recursively filling a dictionary mapping ServerObjects to the nested level under the root object
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only ServerObjects that are loaded should be included</param>
        /// <param name="nHierarchyLevel">The current nested level</param>
        /// <param name="dictServerObjects">Reference to the dictionary to be updated</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Only the local copy is incremented, so every child is called with one level more
                // than this device. Example: called with 0, the list and references are walked at
                // level 1.
                nHierarchyLevel++;

                // Resource objects are skipped, and only non-resource members are walked for
                // server objects.
                if(_fieldConveyorLaneAssignments != null && !((ProxyArch.Interfaces.IObject)_fieldConveyorLaneAssignments).IsResourceObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldConveyorLaneAssignments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if(_fieldStationInLineRef != null && !((ProxyArch.Interfaces.IObject)_fieldStationInLineRef).IsResourceObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldStationInLineRef).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if(_fieldPrinterInLineRef != null && !((ProxyArch.Interfaces.IObject)_fieldPrinterInLineRef).IsResourceObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldPrinterInLineRef).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if(_fieldGenericDeviceInLineRef != null && !((ProxyArch.Interfaces.IObject)_fieldGenericDeviceInLineRef).IsResourceObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldGenericDeviceInLineRef).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The custom hook receives the incremented level as well.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Recursively filling a List<> accumulating all resource or non-server objects that are owned by an instance
        /// </summary>
        /// <param name="childObjects">Reference to List<> to be updated</param>
        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            try
            {
                // This device is added before its members, so the list holds parents ahead of
                // their children.
                childObjects.Add(this);
                
                // Members that are resource or named objects are not collected.
                if(_fieldConveyorLaneAssignments != null && !((ProxyArch.Interfaces.IObject)_fieldConveyorLaneAssignments).IsResourceObject && !((ProxyArch.Interfaces.IObject)_fieldConveyorLaneAssignments).IsNamedObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldConveyorLaneAssignments).InternalGetChildSubObjects(childObjects);
                }
                
                if(_fieldStationInLineRef != null && !((ProxyArch.Interfaces.IObject)_fieldStationInLineRef).IsResourceObject && !((ProxyArch.Interfaces.IObject)_fieldStationInLineRef).IsNamedObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldStationInLineRef).InternalGetChildSubObjects(childObjects);
                }
                
                if(_fieldPrinterInLineRef != null && !((ProxyArch.Interfaces.IObject)_fieldPrinterInLineRef).IsResourceObject && !((ProxyArch.Interfaces.IObject)_fieldPrinterInLineRef).IsNamedObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldPrinterInLineRef).InternalGetChildSubObjects(childObjects);
                }
                
                if(_fieldGenericDeviceInLineRef != null && !((ProxyArch.Interfaces.IObject)_fieldGenericDeviceInLineRef).IsResourceObject && !((ProxyArch.Interfaces.IObject)_fieldGenericDeviceInLineRef).IsNamedObject)
                {
                    ((ProxyArch.Interfaces.InternalIObject)_fieldGenericDeviceInLineRef).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        ///  Check whether any owned instance has a physical hierarchy, that references an object (via its OID)
        /// </summary>
        /// <param name="nOid">The OID to search for</param>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // True as soon as this object, a member's hierarchy or a member's own OID matches.
                // Otherwise the custom hook decides.
                if(OID == nOid)
                {
                    return true;
                }

                /* ConveyorLaneAssignments */
                if(_fieldConveyorLaneAssignments != null)
                {
                    // The list's items are checked first, then the list's own OID.
                    if(((ProxyArch.Interfaces.InternalIObject)_fieldConveyorLaneAssignments).InternalIsReferencedInHierarchy(nOid))
                        return true;

                    if(((ProxyArch.Interfaces.IObject)_fieldConveyorLaneAssignments).OID == nOid)
                        return true;
                }


                /* StationInLineRef */
                if(_fieldStationInLineRef != null)
                {
                    if(((ProxyArch.Interfaces.InternalIObject)_fieldStationInLineRef).InternalIsReferencedInHierarchy(nOid))
                        return true;

                    if(((ProxyArch.Interfaces.IObject)_fieldStationInLineRef).OID == nOid)
                        return true;
                }


                /* PrinterInLineRef */
                if(_fieldPrinterInLineRef != null)
                {
                    if(((ProxyArch.Interfaces.InternalIObject)_fieldPrinterInLineRef).InternalIsReferencedInHierarchy(nOid))
                        return true;

                    if(((ProxyArch.Interfaces.IObject)_fieldPrinterInLineRef).OID == nOid)
                        return true;
                }


                /* GenericDeviceInLineRef */
                if(_fieldGenericDeviceInLineRef != null)
                {
                    if(((ProxyArch.Interfaces.InternalIObject)_fieldGenericDeviceInLineRef).InternalIsReferencedInHierarchy(nOid))
                        return true;

                    if(((ProxyArch.Interfaces.IObject)_fieldGenericDeviceInLineRef).OID == nOid)
                        return true;
                }


                // The result falls back to the custom hook when no built-in member matched.
                return OnInternalIsReferencedInHierarchy(nOid);                
            }
            catch(System.Exception ex)
            {
                Logger.DoLog("LineDevice.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


    }
}
