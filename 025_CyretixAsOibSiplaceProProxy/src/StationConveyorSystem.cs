/*
 * Client-side proxy for one station conveyor system held by a remote service. It keeps local
 * copies of rail orientation, wideness, mode, input and output speeds and three object references,
 * and sends every change to the service through the IStationConveyorSystem channel. Each remote
 * call runs in the same retry loop: it checks the session's liveness flag, passes communication
 * and socket errors to ReliableChannelHelper, and rethrows any other error. Setters call the
 * service first, then record the old value with RollbackManager, then update the field, which lets
 * Undo swap the value back. Data arrives through LoadData and update notifications, and references
 * are resolved lazily from Coupler ids.
 */
using System.Runtime.Serialization; using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;using InternalIObject=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject;using EnumCyretix=Cyretix;using System;using System.Collections.Generic;using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;using System.ServiceModel;using System.Net.Sockets;using Cyretix.As.Oib.Common.Proxy.Logging;using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;using System.ComponentModel;using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;using System.Collections;using System.Globalization;using OIB = Cyretix.As.Oib.SiplacePro.Proxy.Types;using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects; using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;using Cyretix.As.Oib.SiplacePro.Proxy.Types;using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types; namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// The class is serializable and implements IDeserializationCallback. After deserialization it
    /// rebinds itself to a session and re-registers in that session's cache. It implements IUndo so
    /// the rollback entries its setters record can be applied back onto its fields.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// This object represents the usage of conveyor sub systems in the station. This object is set and unset in the
    /// context of the coverage dialog. 
    /// </summary>
    public sealed class StationConveyorSystem : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// Holds the resolved input extension object. It is null before the getter has resolved
        /// _fieldInputConveyorExtensionId and also when no extension is set. LoadData resets it to
        /// null so the next read looks the object up again.
        /// </summary>
        private ConveyorExtension _fieldInputConveyorExtension = null;
        /// <summary>
        /// Holds the resolved output extension object. It follows the same rules as the input
        /// field: it is null until resolved or when unset, and LoadData clears it.
        /// </summary>
        private ConveyorExtension _fieldOutputConveyorExtension = null;
        /// <summary>
        /// Holds the resolved static conveyor system object. It is cleared by LoadData and filled
        /// lazily by the StaticStationConveyorSystem getter from its coupler.
        /// </summary>
        private StaticStationConveyorSystem _fieldStaticStationConveyorSystem = null;
        /// <summary>
        /// These initial values match the DefaultValue attributes on the properties. They stay in
        /// effect only until LoadData or a notification replaces them, or for contained objects
        /// that are created with no data at all.
        /// </summary>
        private FixedConveyorRailOrientation _fieldFixedRailOrientation = FixedConveyorRailOrientation.Right;
        private ConveyorWideness _fieldConveyorWideness = ConveyorWideness.Position_230_0;
        private ConveyorMode _fieldConveyorMode = ConveyorMode.Single;
        /// <summary>
        /// Each reference keeps its OID in a Coupler, separate from the resolved object. IsLoaded
        /// and IsEmpty decide whether the getter looks in the session cache or asks the service.
        /// Setting OID 0 marks the reference as unset.
        /// </summary>
        private readonly Coupler _fieldInputConveyorExtensionId = new Coupler();
        private readonly Coupler _fieldOutputConveyorExtensionId = new Coupler();
        /// <summary>
        /// Both speeds are in mm/s and start at 0, which matches DefaultValue(0). These are local
        /// copies only; the service receives a new value through the setters.
        /// </summary>
        private double _fieldInputConveyorSpeed = 0;
        private double _fieldOutputConveyorSpeed = 0;
        /// <summary>
        /// This coupler holds the OID of the static conveyor system. It is filled by LoadData, by
        /// the getter after a service fetch, and by the setter.
        /// </summary>
        private readonly Coupler _fieldStaticStationConveyorSystemId = new Coupler();
        #endregion
        #region Constructors
        /// <summary>
        /// cTor for master data management
        /// </summary>
        /// <param name="objFixedRailOrientation"></param>
        /// <param name="objConveyorWideness"></param>
        /// <param name="objConveyorMode"></param>
        /// <param name="objInputConveyorExtension"></param>
        /// <param name="objOutputConveyorExtension"></param>
        /// <param name="dInputConveyorSpeed">[mm/s]</param>
        /// <param name="dOutputConveyorSpeed">[mm/s]</param>
        /// <param name="objStaticStationConveyorSystem"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationConveyorSystem(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationConveyorSystem(
                FixedConveyorRailOrientation? objFixedRailOrientation, 
                ConveyorWideness? objConveyorWideness, 
                ConveyorMode? objConveyorMode, 
                ConveyorExtension objInputConveyorExtension, 
                ConveyorExtension objOutputConveyorExtension, 
                double? dInputConveyorSpeed, 
                double? dOutputConveyorSpeed, 
                StaticStationConveyorSystem objStaticStationConveyorSystem)
        {
            // This obsolete overload does not pass a session to the base class. SessionInstance,
            // the channel and the cache therefore come from whatever session the base class
            // supplies by default.
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem((DataContractBizTypes.FixedConveyorRailOrientation)(int)objFixedRailOrientation,(DataContractBizTypes.ConveyorWideness)(int)objConveyorWideness,(DataContractBizTypes.ConveyorMode)(int)objConveyorMode,objInputConveyorExtension==null?0:objInputConveyorExtension.OID,objOutputConveyorExtension==null?0:objOutputConveyorExtension.OID,dInputConveyorSpeed,dOutputConveyorSpeed,objStaticStationConveyorSystem==null?0:objStaticStationConveyorSystem.OID)");
            }
            // Creation runs inside a TransactionScope on the session. The Commit after the loop
            // completes it. An exception leaves the using block before Commit is reached.
            using (TransactionScope scoper = new TransactionScope(SessionInstance))
            {
                // On each pass the loop either probes liveness or makes the call. ForceCheckAlive
                // and HandleCommunicationError take nAttemptCount by ref, so they can change how
                // many passes remain. If the passes run out without a successful call, the loop
                // just ends. Nothing here raises an error, and Commit runs even though LoadData
                // never ran.
                for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                {
                    try
                    {
                        // When the session is flagged dead and is not initializing, this pass is
                        // spent on a liveness check instead of the create. The create is tried
                        // again on a later pass.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                        }
                        else
                        {
                            // Only non-null arguments are copied into the contract object. A null
                            // argument leaves that member at the contract type's own initial
                            // value, and that value is what the service receives.
                            Contracts.Data.Business.Objects.StationConveyorSystem data = new Contracts.Data.Business.Objects.StationConveyorSystem();

                            // Enum values travel as ints in the *_Int members. LoadData later
                            // casts the returned ints back to the same enum types.
                            if (objFixedRailOrientation != null)
                                data.FixedRailOrientation_Int = (int)objFixedRailOrientation.Value;

                            if (objConveyorWideness != null)
                                data.ConveyorWideness_Int = (int)objConveyorWideness.Value;

                            if (objConveyorMode != null)
                                data.ConveyorMode_Int = (int)objConveyorMode.Value;

                            // References are sent as the OID of the given object only. The service
                            // resolves them on its side, and LoadData stores the returned OIDs in
                            // the couplers.
                            if (objInputConveyorExtension != null)
                                data.InputConveyorExtension = objInputConveyorExtension.OID;

                            if (objOutputConveyorExtension != null)
                                data.OutputConveyorExtension = objOutputConveyorExtension.OID;

                            if (dInputConveyorSpeed != null)
                                data.InputConveyorSpeed = dInputConveyorSpeed.Value;

                            if (dOutputConveyorSpeed != null)
                                data.OutputConveyorSpeed = dOutputConveyorSpeed.Value;

                            if (objStaticStationConveyorSystem != null)
                                data.StaticStationConveyorSystem = objStaticStationConveyorSystem.OID;

                            // CreateWithInitialData returns the service's view of the new object,
                            // including its OID. LoadData copies that into the fields and
                            // couplers. The session is marked alive and the loop ends only after
                            // that succeeds.
                            this.LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        // Communication and socket failures go to the helper with the attempt
                        // count by ref, and the loop goes on. Any other exception is logged and
                        // rethrown at once without a retry, which also skips Commit.
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("StationConveyorSystem(ProxyBizTypes.FixedConveyorRailOrientation? objFixedRailOrientation,ProxyBizTypes.ConveyorWideness? objConveyorWideness,ProxyBizTypes.ConveyorMode? objConveyorMode,ProxyBiz.ConveyorExtension objInputConveyorExtension,ProxyBiz.ConveyorExtension objOutputConveyorExtension,double? dInputConveyorSpeed,double? dOutputConveyorSpeed,ProxyBiz.StaticStationConveyorSystem objStaticStationConveyorSystem): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                scoper.Commit();
            }
        }

        /// <summary>
        /// cTor for master data management
        /// </summary>
        /// <param name="objFixedRailOrientation"></param>
        /// <param name="objConveyorWideness"></param>
        /// <param name="objConveyorMode"></param>
        /// <param name="objInputConveyorExtension"></param>
        /// <param name="objOutputConveyorExtension"></param>
        /// <param name="dInputConveyorSpeed">[mm/s]</param>
        /// <param name="dOutputConveyorSpeed">[mm/s]</param>
        /// <param name="objStaticStationConveyorSystem"></param>
        /// <param name="session">defines the proxy/proxy to service connection to be used</param>
        public StationConveyorSystem(
                FixedConveyorRailOrientation? objFixedRailOrientation, 
                ConveyorWideness? objConveyorWideness, 
                ConveyorMode? objConveyorMode, 
                ConveyorExtension objInputConveyorExtension, 
                ConveyorExtension objOutputConveyorExtension, 
                double? dInputConveyorSpeed, 
                double? dOutputConveyorSpeed, 
                StaticStationConveyorSystem objStaticStationConveyorSystem, 
                Architecture.Objects.Session session)
            : base(session)
        {
            // This has the same flow as the obsolete overload. The difference is base(session),
            // which binds the object to the given session, so SessionInstance, GetChannel and the
            // object cache all belong to that connection. Use it when several adapters are
            // connected.
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem((DataContractBizTypes.FixedConveyorRailOrientation)(int)objFixedRailOrientation,(DataContractBizTypes.ConveyorWideness)(int)objConveyorWideness,(DataContractBizTypes.ConveyorMode)(int)objConveyorMode,objInputConveyorExtension==null?0:objInputConveyorExtension.OID,objOutputConveyorExtension==null?0:objOutputConveyorExtension.OID,dInputConveyorSpeed,dOutputConveyorSpeed,objStaticStationConveyorSystem==null?0:objStaticStationConveyorSystem.OID)");
            }
            using (TransactionScope scoper = new TransactionScope(SessionInstance))
            {
                for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                        }
                        else
                        {
                            // The contract object is rebuilt on every pass. Values set on a failed
                            // pass are therefore not carried over into the next attempt.
                            Contracts.Data.Business.Objects.StationConveyorSystem data = new Contracts.Data.Business.Objects.StationConveyorSystem();

                            if (objFixedRailOrientation != null)
                                data.FixedRailOrientation_Int = (int)objFixedRailOrientation.Value;

                            if (objConveyorWideness != null)
                                data.ConveyorWideness_Int = (int)objConveyorWideness.Value;

                            if (objConveyorMode != null)
                                data.ConveyorMode_Int = (int)objConveyorMode.Value;

                            if (objInputConveyorExtension != null)
                                data.InputConveyorExtension = objInputConveyorExtension.OID;

                            if (objOutputConveyorExtension != null)
                                data.OutputConveyorExtension = objOutputConveyorExtension.OID;

                            if (dInputConveyorSpeed != null)
                                data.InputConveyorSpeed = dInputConveyorSpeed.Value;

                            if (dOutputConveyorSpeed != null)
                                data.OutputConveyorSpeed = dOutputConveyorSpeed.Value;

                            if (objStaticStationConveyorSystem != null)
                                data.StaticStationConveyorSystem = objStaticStationConveyorSystem.OID;

                            // The object's OID comes only from the service's reply. A failure
                            // before this line leaves the new proxy without server data.
                            this.LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("StationConveyorSystem(ProxyBizTypes.FixedConveyorRailOrientation? objFixedRailOrientation,ProxyBizTypes.ConveyorWideness? objConveyorWideness,ProxyBizTypes.ConveyorMode? objConveyorMode,ProxyBiz.ConveyorExtension objInputConveyorExtension,ProxyBiz.ConveyorExtension objOutputConveyorExtension,double? dInputConveyorSpeed,double? dOutputConveyorSpeed,ProxyBiz.StaticStationConveyorSystem objStaticStationConveyorSystem, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                scoper.Commit();
            }
        }

        /// <summary>
        /// cTor for master data management
        /// </summary>
        /// <param name="objFixedRailOrientation"></param>
        /// <param name="objConveyorWideness"></param>
        /// <param name="objConveyorMode"></param>
        /// <param name="objInputConveyorExtension"></param>
        /// <param name="objOutputConveyorExtension"></param>
        /// <param name="dInputConveyorSpeed">[mm/s]</param>
        /// <param name="dOutputConveyorSpeed">[mm/s]</param>
        /// <param name="objStaticStationConveyorSystem"></param>
        /// <param name="session">defines the proxy/proxy to service connection to be used</param>
        public StationConveyorSystem(
                StaticStationConveyorSystem objStaticStationConveyorSystem,
                FixedConveyorRailOrientation? objFixedRailOrientation, 
                ConveyorWideness? objConveyorWideness, 
                ConveyorMode? objConveyorMode, 
                ConveyorExtension objInputConveyorExtension, 
                ConveyorExtension objOutputConveyorExtension, 
                double? dInputConveyorSpeed, 
                double? dOutputConveyorSpeed, 
                Architecture.Objects.Session session)
            : this(objFixedRailOrientation, objConveyorWideness, objConveyorMode, objInputConveyorExtension, objOutputConveyorExtension, dInputConveyorSpeed, dOutputConveyorSpeed, objStaticStationConveyorSystem, session)
        {
        }

        /// <summary>
        /// cTor for master data management
        /// </summary>
        /// <param name="objStaticStationConveyorSystem"></param>
        /// <param name="objFixedRailOrientation"></param>
        /// <param name="objConveyorWideness"></param>
        /// <param name="objConveyorMode"></param>
        /// <param name="objInputConveyorExtension"></param>
        /// <param name="objOutputConveyorExtension"></param>
        /// <param name="dInputConveyorSpeed">[mm/s]</param>
        /// <param name="dOutputConveyorSpeed">[mm/s]</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationConveyorSystem(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationConveyorSystem(
                StaticStationConveyorSystem objStaticStationConveyorSystem,
                FixedConveyorRailOrientation? objFixedRailOrientation, 
                ConveyorWideness? objConveyorWideness, 
                ConveyorMode? objConveyorMode, 
                ConveyorExtension objInputConveyorExtension, 
                ConveyorExtension objOutputConveyorExtension, 
                double? dInputConveyorSpeed, 
                double? dOutputConveyorSpeed)
            : this(objFixedRailOrientation, objConveyorWideness, objConveyorMode, objInputConveyorExtension, objOutputConveyorExtension, dInputConveyorSpeed, dOutputConveyorSpeed, objStaticStationConveyorSystem)
        {
        }

        #endregion
        #region Deserialization handling

        /// <summary>
        /// The function is used as a callin by the system, after the object was fully deserialized.
        /// Since during construction it cannot be guaranteed that objects that are referenced are already there
        /// the final resolution of references is done at this point.
        /// </summary>
        /// <param name="sender">is allways null, the context is found in this.serializationContext</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The object is rebound to the session reserved for deserialization before anything
            // uses SessionInstance. A resource object is then added to that session's static cache
            // under its OID. Parent links are restored last, once the deserialized graph is
            // complete.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);
            SetParentsAfterDeserialization();

        }

        #endregion
        #region Master data constructor
        /// <summary>
        ///  For data management only
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationConveyorSystem(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationConveyorSystem()
        {
            // This creates an empty object on the service with Create and loads the returned data.
            // Unlike the initial-data constructors, it opens no TransactionScope and calls no
            // Commit. It uses the base class's default session.
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem()");
            }
            for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                    }
                    else
                    {
                        // Create takes no arguments, so every value comes from the service's
                        // defaults as they appear in the reply passed to LoadData.
                        this.LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StationConveyorSystem(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion
        #region Master data constructor
        /// <summary>
        ///  For data management only
        /// </summary>
        public StationConveyorSystem(Architecture.Objects.Session session)
            : base(session)
        {
            // This is the session-bound counterpart of the empty-object constructor. The retry
            // loop and the Create call are the same, but the channel is taken from the given
            // session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem()");
            }
            for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                    }
                    else
                    {
                        // Create is called again on each pass until one succeeds. A communication
                        // error after the service already created the object leads to another
                        // Create on the next pass.
                        this.LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StationConveyorSystem(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion

        #region Constructor for server object
        /// <summary>
        /// This constructor is for automatic loading from the proxy framework. Shall not be used in 
        /// other context!
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="session">defines the proxy/proxy to service connection to be used</param>
        internal StationConveyorSystem(Contracts.Data.Business.Objects.StationConveyorSystem data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            // Loading a server object passes true to SetParent, while the sub-object constructors
            // below pass false. Data is loaded before the object is added to the parent's
            // sub-object cache, so the cache entry uses the OID that LoadData has set.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Constructor for contained object with association
        /// <summary>
        /// This constructor is for automatic loading from the proxy framework. Shall not be used in 
        /// other context!
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session">defines the proxy/proxy to service connection to be used</param>
        internal StationConveyorSystem(
                Contracts.Data.Business.Objects.StationConveyorSystem data, 
                IObject parent, 
                OIB.AssociationId aid, 
                Architecture.Objects.Session session)
            : base(session)
        {
            // This is like the server-object constructor, but SetParent gets false and the
            // association id is stored in _aid. OnUpdatedAssociation later sends that id to the
            // service.
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Constructor for notification
        /// <summary>
        /// This constructor is for automatic loading from the proxy framework during a notification. Shall not be used in 
        /// other context!
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="notificationCreate"></param>
        /// <param name="session">defines the proxy/proxy to service connection to be used</param>
        internal StationConveyorSystem(
                IObject parent, 
                Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, 
                Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            // The object is built from a create notification. The base constructor receives the
            // notification, the object type is fixed, and any update packets bundled with the
            // notification are applied through ProcessUpdateNotification. Only then are IsLoaded
            // and cache registration done.
            SetParent(parent, false);
            UpdateObjectType(OIB.ObjectType.StationConveyorSystem);
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Constructor for contained object
        /// <summary>
        /// This constructor is for automatic loading from the proxy framework. Shall not be used in 
        /// other context!
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session">defines the proxy/proxy to service connection to be used</param>
        internal StationConveyorSystem(
                IObject parent, 
                OIB.AssociationId aid, 
                Architecture.Objects.Session session)
            : base(session)
        {
            // This creates a contained object with no data. The fields keep their initial
            // defaults, the couplers stay as constructed, and IsLoaded is set true. The reference
            // getters will ask the service when first read.
            SetParent(parent, false);
            UpdateObjectType(OIB.ObjectType.StationConveyorSystem);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Load methodes

        /// <summary>
        /// Framework code calls this with the base data type. Data of any other concrete type is
        /// ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.StationConveyorSystem obj = data as Contracts.Data.Business.Objects.StationConveyorSystem;
            if (obj != null)
                LoadData(obj);
        }

        /// <summary>
        /// Loads the master data of this object from an object that was sent from the programme host
        /// </summary>
        /// <param name="data"></param>
        internal void LoadData(Contracts.Data.Business.Objects.StationConveyorSystem data)
        {
            // LockObject is held for the whole load, so concurrent loads of the same instance run
            // one after another and never mix values.
            lock(LockObject)
            {
                // A resource object that is already loaded is never overwritten here. Later loads,
                // including those from Reload, leave its values unchanged.
                if (IsLoaded && IsResourceObject) return;
                Logger.DoLog("Loading StationConveyorSystem with OID: {0}", data.OID);
                // IsLoaded is false during the load and is set true only at the end. An exception
                // part way through leaves it false.
                IsLoaded = false;
                
                // A negative OID is looked up in the session's MapOids and replaced when a mapping
                // exists. For example, data with OID -3 and a mapping from -3 to 1050 is stored
                // and cached as 1050. An unmapped negative OID is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                // The OID must be set before the cache registration below, because both cache
                // calls key on OID.
                SetOid(data.OID);
                // The enums are cast straight from the ints with no range check, so an int outside
                // the enum still ends up in the field.
                _fieldFixedRailOrientation = (FixedConveyorRailOrientation)data.FixedRailOrientation_Int;
                _fieldConveyorWideness = (ConveyorWideness)data.ConveyorWideness_Int;
                _fieldConveyorMode = (ConveyorMode)data.ConveyorMode_Int;
                _fieldInputConveyorSpeed = data.InputConveyorSpeed;
                _fieldOutputConveyorSpeed = data.OutputConveyorSpeed;
    
    
                // The object is registered in the session's newly-created cache under the final
                // OID, before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                
                base.LoadData(data);
        
                // Only the OIDs are taken from the data. The matching resolved objects are reset
                // to null, so the next read of each reference property resolves it again from the
                // cache or the service.
                _fieldInputConveyorExtensionId.SetOID(data.InputConveyorExtension, SessionInstance);
                _fieldInputConveyorExtension = null;
                _fieldOutputConveyorExtensionId.SetOID(data.OutputConveyorExtension, SessionInstance);
                _fieldOutputConveyorExtension = null;
                _fieldStaticStationConveyorSystemId.SetOID(data.StaticStationConveyorSystem, SessionInstance);
                _fieldStaticStationConveyorSystem = null;
    
                // Resource objects are also added to the static non-server cache.
                // OnDeserialization does the same for objects restored from a stream.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
    
                UpdateObjectType(OIB.ObjectType.StationConveyorSystem);
    
                // OnLoadDataComplete receives the raw data while IsLoaded is still false. Code in
                // that hook sees the new field values, but the object is not yet marked as loaded.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches the current data by OID, ParentId and ServerObjectId and passes it to LoadData.
        /// No TransactionScope is opened. For a loaded resource object, LoadData returns at once,
        /// so the reply is not applied.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem.Reload()");
            }
            for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                    }
                    else
                    {
                        // The reply is passed to LoadData unchanged. Any negative OID mapping and
                        // the cache registration happen there again.
                        var objStationConveyorSystemReloaded = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(objStationConveyorSystemReloaded);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StationConveyorSystem.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Attributes
        /// <summary>
        /// The getter returns the local copy with no service call. That copy changes only through
        /// LoadData, this setter, an update notification or Undo.
        /// </summary>
        [DefaultValue(FixedConveyorRailOrientation.Right)]
        [Documentation("Determines the orientation of the fixed rail in a station. (normally set equal for the whole line). The valid settings for this attribute are determined by the IStaticStationConveyorSystem in the station type.")]
        [Model(true)]
        public FixedConveyorRailOrientation FixedRailOrientation
        {
            get
            {
                return _fieldFixedRailOrientation;
            }
            set
            {
                // An unchanged value returns at once, so no service call, no rollback entry and no
                // transaction are created.
                if (_fieldFixedRailOrientation.Equals(value))
                {
                    return;
                }
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // Order matters here. The service is called first, so a failing
                                // call leaves both the field and the rollback log untouched.
                                // RollbackManager then records the old value before the field is
                                // overwritten.
                                GetChannel().set_FixedRailOrientation_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldFixedRailOrientation, OIB.PropertyId.StationConveyorSystem_FixedRailOrientation, this);
                                _fieldFixedRailOrientation = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:ProxyBizTypes.FixedConveyorRailOrientation FixedRailOrientation: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// The setter follows the same pattern as FixedRailOrientation: skip when equal, then
        /// service call, rollback entry and field update inside a transaction.
        /// </summary>
        [DefaultValue(ConveyorWideness.Position_230_0)]
        [Documentation("Determines the wideness setting for a conveyor system. (normally set equal for the whole line).The valid settings for this attribute are determined by the IStaticStationConveyorSystem in the station type.")]
        [Model(true)]
        public ConveyorWideness ConveyorWideness
        {
            get
            {
                return _fieldConveyorWideness;
            }
            set
            {
                // Equals on the enum compares values, so assigning the current wideness again
                // costs nothing.
                if (_fieldConveyorWideness.Equals(value))
                {
                    return;
                }
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // The enum is sent as its int. If the service rejects a wideness
                                // that the static conveyor system does not allow, the error comes
                                // back as an exception and the field keeps its old value.
                                GetChannel().set_ConveyorWideness_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldConveyorWideness, OIB.PropertyId.StationConveyorSystem_ConveyorWideness, this);
                                _fieldConveyorWideness = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:ProxyBizTypes.ConveyorWideness ConveyorWideness: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// The setter follows the same pattern as the other enum properties. RollbackManager stores
        /// the previous mode under StationConveyorSystem_ConveyorMode, which IUndo.Undo matches on.
        /// </summary>
        [DefaultValue(ConveyorMode.Single)]
        [Documentation("Determines the settings for the conveyor mode, the mode in which the conveyor system is operated.The valid settings for this attribute are determined by the IStaticStationConveyorSystem in the station type.")]
        [Model(true)]
        public ConveyorMode ConveyorMode
        {
            get
            {
                return _fieldConveyorMode;
            }
            set
            {
                // Equal values return before any transaction is opened.
                if (_fieldConveyorMode.Equals(value))
                {
                    return;
                }
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // The service is updated before the local field. A communication
                                // error here goes through the retry handling, and the field is
                                // assigned only after a call returns.
                                GetChannel().set_ConveyorMode_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldConveyorMode, OIB.PropertyId.StationConveyorSystem_ConveyorMode, this);
                                _fieldConveyorMode = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:ProxyBizTypes.ConveyorMode ConveyorMode: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// This reference is resolved lazily. The getter may call the service, so reading the
        /// property can be slow and can throw.
        /// </summary>
        [Documentation("References the configured InputConveyorExtension (in case it exists)")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Reference)]
        public ConveyorExtension InputConveyorExtension
        {
            get
            {
                // Resolution tries three places in order: the resolved field, then the session
                // object cache by the coupler's OID, then the service. Each path ends the loop
                // with break.
                for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                        }
                        else
                        {
                            // A resolved object is returned only after the liveness check passes,
                            // because this test sits inside the branch taken when the service is
                            // alive or initializing.
                            if (_fieldInputConveyorExtension != null)
                            {
                                break;
                            }
                            // When the coupler holds a loaded id, the cache is tried first. If the
                            // cache has no such object, the field stays null and the service is
                            // asked below.
                            if (_fieldInputConveyorExtensionId.IsLoaded)
                            {
                                _fieldInputConveyorExtension = SessionInstance.ObjectCache.GetSubObject<ConveyorExtension>(_fieldInputConveyorExtensionId.OID, false);
                            }
                            // The service is asked when the coupler is empty or the cache missed.
                            // A null answer leaves both the coupler and the field unchanged, and
                            // the getter returns null.
                            if (_fieldInputConveyorExtensionId.IsEmpty || _fieldInputConveyorExtension == null)
                            {
                                Contracts.Data.Business.Objects.ConveyorExtension objectValue = GetChannel().get_InputConveyorExtensionNi(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                if (objectValue != null)
                                {
                                    _fieldInputConveyorExtensionId.SetOID(objectValue.OID, SessionInstance);
                                    // The returned contract data is turned into a proxy through
                                    // ObjectInstanceHelper, passing this object and
                                    // ServerParentNamed. The coupler is updated first, so it
                                    // matches the object returned.
                                    _fieldInputConveyorExtension = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.ConveyorExtension, ConveyorExtension>(SessionInstance, objectValue, this, ServerParentNamed);
                                }
                            }
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("StationConveyorSystem:ProxyBiz.ConveyorExtension InputConveyorExtension: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // The result is null when no extension is set on the service, or when all passes
                // ended without a successful call.
                return _fieldInputConveyorExtension;
            }
            set
            {
                // The set is skipped when the resolved object equals the new value, or when the
                // coupler has no loaded id and null is assigned, which means clearing an already
                // unset reference. A reference that is not yet resolved into the field never
                // counts as equal, so assigning the current object again still reaches the
                // service.
                if ((_fieldInputConveyorExtension != null && _fieldInputConveyorExtension.Equals(value)) || (!_fieldInputConveyorExtensionId.IsLoaded && value == null))
                {
                    return;
                }
                // The new value's session is checked before the transaction starts. The check runs
                // for null too, and its result for null is decided by
                // ValidateObjectSessionInstances.
                ValidateObjectSessionInstances(value);
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // Resolves the old link for undo before the server changes it.
                                _fieldInputConveyorExtension = InputConveyorExtension;
                                // Setting a value sends only value.OID through the Ref call. Then
                                // the coupler is updated, the old object resolved just above is
                                // recorded for rollback, and finally the field is assigned.
                                if (value != null)
                                {
                                    // we know it should be set an object reference
                                    GetChannel().set_InputConveyorExtensionRef(OID, ParentId, ServerObjectId, value.OID);
                                    _fieldInputConveyorExtensionId.SetOID(value.OID, SessionInstance);
                                    RollbackManager.Set(_fieldInputConveyorExtension, OIB.PropertyId.StationConveyorSystem_InputConveyorExtension, this);
                                    _fieldInputConveyorExtension = value;
                                }
                                else
                                {
                                    // not a association but reference - unset
                                    GetChannel().set_InputConveyorExtension(OID, ParentId, ServerObjectId, null);
                                    // Clearing sends null to the service and sets the coupler to
                                    // OID 0. The old object is recorded for rollback and then
                                    // removed from ServerParentNamed when one exists, before the
                                    // field is set to null.
                                    _fieldInputConveyorExtensionId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldInputConveyorExtension, OIB.PropertyId.StationConveyorSystem_InputConveyorExtension, this);
                                    if (ServerParentNamed != null) ServerParentNamed.RemoveSubObject(_fieldInputConveyorExtension);
                                    _fieldInputConveyorExtension = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:ProxyBiz.ConveyorExtension InputConveyorExtension: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// This uses the same lazy resolution and set logic as InputConveyorExtension, with the
        /// output coupler and the service's output calls.
        /// </summary>
        [Documentation("References the configured OutputConveyorExtension (in case it exists)")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Reference)]
        public ConveyorExtension OutputConveyorExtension
        {
            get
            {
                for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                        }
                        else
                        {
                            // The cached object is used only after the liveness branch has been
                            // passed, exactly as for the input extension.
                            if (_fieldOutputConveyorExtension != null)
                            {
                                break;
                            }
                            if (_fieldOutputConveyorExtensionId.IsLoaded)
                            {
                                _fieldOutputConveyorExtension = SessionInstance.ObjectCache.GetSubObject<ConveyorExtension>(_fieldOutputConveyorExtensionId.OID, false);
                            }
                            // An empty coupler or a cache miss leads to
                            // get_OutputConveyorExtensionNi. A null reply leaves the property
                            // null.
                            if (_fieldOutputConveyorExtensionId.IsEmpty || _fieldOutputConveyorExtension == null)
                            {
                                Contracts.Data.Business.Objects.ConveyorExtension objectValue = GetChannel().get_OutputConveyorExtensionNi(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                if (objectValue != null)
                                {
                                    _fieldOutputConveyorExtensionId.SetOID(objectValue.OID, SessionInstance);
                                    _fieldOutputConveyorExtension = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.ConveyorExtension, ConveyorExtension>(SessionInstance, objectValue, this, ServerParentNamed);
                                }
                            }
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("StationConveyorSystem:ProxyBiz.ConveyorExtension OutputConveyorExtension: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return _fieldOutputConveyorExtension;
            }
            set
            {
                // Skips assigning the resolved object again and skips clearing a reference that
                // was never loaded. An unresolved field makes a repeat assignment reach the
                // service.
                if ((_fieldOutputConveyorExtension != null && _fieldOutputConveyorExtension.Equals(value)) || (!_fieldOutputConveyorExtensionId.IsLoaded && value == null))
                {
                    return;
                }
                ValidateObjectSessionInstances(value);
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // Resolves the old link for undo before the server changes it.
                                _fieldOutputConveyorExtension = OutputConveyorExtension;
                                // Assigning an output extension sends its OID, updates the
                                // coupler, logs the old object for rollback and then stores the
                                // new one.
                                if (value != null)
                                {
                                    // we know it should be set an object reference
                                    GetChannel().set_OutputConveyorExtensionRef(OID, ParentId, ServerObjectId, value.OID);
                                    _fieldOutputConveyorExtensionId.SetOID(value.OID, SessionInstance);
                                    RollbackManager.Set(_fieldOutputConveyorExtension, OIB.PropertyId.StationConveyorSystem_OutputConveyorExtension, this);
                                    _fieldOutputConveyorExtension = value;
                                }
                                else
                                {
                                    // not a association but reference - unset
                                    GetChannel().set_OutputConveyorExtension(OID, ParentId, ServerObjectId, null);
                                    // Clearing resets the coupler to OID 0 and detaches the old
                                    // object from ServerParentNamed when present. The rollback
                                    // entry keeps the old object so Undo can attach it again.
                                    _fieldOutputConveyorExtensionId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldOutputConveyorExtension, OIB.PropertyId.StationConveyorSystem_OutputConveyorExtension, this);
                                    if (ServerParentNamed != null) ServerParentNamed.RemoveSubObject(_fieldOutputConveyorExtension);
                                    _fieldOutputConveyorExtension = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:ProxyBiz.ConveyorExtension OutputConveyorExtension: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// RangeValue declares 0 to 9999 mm/s. The setter itself does not check the range and sends
        /// the value as given.
        /// </summary>
        [RangeValue(0,9999)]
        [DefaultValue(0)]
        [Documentation("Speed of the input conveyor in [mm/s]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double InputConveyorSpeed
        {
            get
            {
                return _fieldInputConveyorSpeed;
            }
            set
            {
                // double.Equals compares the exact values. For example, setting 120.0 when the
                // field already holds 120.0 returns with no call, while 120.0001 goes to the
                // service.
                if (_fieldInputConveyorSpeed.Equals(value))
                {
                    return;
                }
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // Only after the service accepts the speed is the old value
                                // recorded for rollback and the field replaced.
                                GetChannel().set_InputConveyorSpeed(OID, ParentId, ServerObjectId, (double)value);
                                RollbackManager.Set(_fieldInputConveyorSpeed, OIB.PropertyId.StationConveyorSystem_InputConveyorSpeed, this);
                                _fieldInputConveyorSpeed = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:double InputConveyorSpeed: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// This mirrors InputConveyorSpeed: mm/s, 0 by default, range 0 to 9999 declared by
        /// attribute only.
        /// </summary>
        [RangeValue(0,9999)]
        [DefaultValue(0)]
        [Documentation("Speed of the output conveyor in [mm/s]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OutputConveyorSpeed
        {
            get
            {
                return _fieldOutputConveyorSpeed;
            }
            set
            {
                // Equal values return early, so repeating a speed adds no rollback entry.
                if (_fieldOutputConveyorSpeed.Equals(value))
                {
                    return;
                }
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // The service call comes first. The rollback entry and field
                                // change happen only after the call returns.
                                GetChannel().set_OutputConveyorSpeed(OID, ParentId, ServerObjectId, (double)value);
                                RollbackManager.Set(_fieldOutputConveyorSpeed, OIB.PropertyId.StationConveyorSystem_OutputConveyorSpeed, this);
                                _fieldOutputConveyorSpeed = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:double OutputConveyorSpeed: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        /// <summary>
        /// This reference is resolved and set the same way as the conveyor extensions, using the
        /// static system coupler and the service's StaticStationConveyorSystem calls.
        /// </summary>
        [Documentation("Reference to the configured conveyor stystem in the station. This has to be changed for dual or single conveyor system types.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Reference)]
        public StaticStationConveyorSystem StaticStationConveyorSystem
        {
            get
            {
                for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                        }
                        else
                        {
                            // A resolved object is returned straight away once the liveness branch
                            // is taken.
                            if (_fieldStaticStationConveyorSystem != null)
                            {
                                break;
                            }
                            if (_fieldStaticStationConveyorSystemId.IsLoaded)
                            {
                                _fieldStaticStationConveyorSystem = SessionInstance.ObjectCache.GetSubObject<StaticStationConveyorSystem>(_fieldStaticStationConveyorSystemId.OID, false);
                            }
                            // An empty coupler or a missed cache lookup makes the getter fetch
                            // from the service. A null reply keeps the property null.
                            if (_fieldStaticStationConveyorSystemId.IsEmpty || _fieldStaticStationConveyorSystem == null)
                            {
                                Contracts.Data.Business.Objects.StaticStationConveyorSystem objectValue = GetChannel().get_StaticStationConveyorSystemNi(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                if (objectValue != null)
                                {
                                    _fieldStaticStationConveyorSystemId.SetOID(objectValue.OID, SessionInstance);
                                    _fieldStaticStationConveyorSystem = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.StaticStationConveyorSystem, StaticStationConveyorSystem>(SessionInstance, objectValue, this, ServerParentNamed);
                                }
                            }
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("StationConveyorSystem:ProxyBiz.StaticStationConveyorSystem StaticStationConveyorSystem: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return _fieldStaticStationConveyorSystem;
            }
            set
            {
                // Returns early for an equal resolved object, or for null when no id is loaded.
                // Otherwise the service is called even when the target may already be set.
                if ((_fieldStaticStationConveyorSystem != null && _fieldStaticStationConveyorSystem.Equals(value)) || (!_fieldStaticStationConveyorSystemId.IsLoaded && value == null))
                {
                    return;
                }
                ValidateObjectSessionInstances(value);
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {
                                // Resolves the old link for undo before the server changes it.
                                _fieldStaticStationConveyorSystem = StaticStationConveyorSystem;
                                // Assigning a system sends value.OID through the Ref call, then
                                // updates the coupler, records the previous object for rollback
                                // and stores the new one.
                                if (value != null)
                                {
                                    // we know it should be set an object reference
                                    GetChannel().set_StaticStationConveyorSystemRef(OID, ParentId, ServerObjectId, value.OID);
                                    _fieldStaticStationConveyorSystemId.SetOID(value.OID, SessionInstance);
                                    RollbackManager.Set(_fieldStaticStationConveyorSystem, OIB.PropertyId.StationConveyorSystem_StaticStationConveyorSystem, this);
                                    _fieldStaticStationConveyorSystem = value;
                                }
                                else
                                {
                                    // not a association but reference - unset
                                    GetChannel().set_StaticStationConveyorSystem(OID, ParentId, ServerObjectId, null);
                                    // Clearing resets the coupler to 0 and removes the previous
                                    // object from ServerParentNamed if that parent exists. Undo
                                    // can re-attach it from the rollback entry.
                                    _fieldStaticStationConveyorSystemId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldStaticStationConveyorSystem, OIB.PropertyId.StationConveyorSystem_StaticStationConveyorSystem, this);
                                    if (ServerParentNamed != null) ServerParentNamed.RemoveSubObject(_fieldStaticStationConveyorSystem);
                                    _fieldStaticStationConveyorSystem = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("StationConveyorSystem:ProxyBiz.StaticStationConveyorSystem StaticStationConveyorSystem: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
            }
        }
        #endregion

        #region Methodes
        /// <summary>
        /// This function checks if a Lane is active or not
        /// </summary>
        /// <returns></returns>
        public Boolean IsConveyorLaneActive(ConveyorLaneType nLane)
        {
            // Asks the service whether the given lane is active, sending the lane enum as its int.
            // Nothing is cached; every call goes to the service.
            try
            {
                int nIntLane = (int)nLane;
                // defining return value
                bool functionReturnValue = false;
                // Both variables start at false. If every retry pass ends without a successful
                // call, the method returns false instead of throwing.
                bool _functionReturnValue = false;

                // The query runs inside a TransactionScope like the setters. Commit is reached
                // only when no exception escapes the loop.
                using (TransactionScope scoper = new TransactionScope(SessionInstance))
                {
                    for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
                    {
                        // The inner try catches only communication and socket errors. Any other
                        // exception leaves the using block and is logged and rethrown by the outer
                        // catch.
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                            }
                            else
                            {

                                _functionReturnValue = GetChannel().IsConveyorLaneActive_Int(OID, ParentId, ServerObjectId, nIntLane);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                        }
                    }

                    // The result is copied out of the loop variable after the retries finish, so a
                    // failed run returns the initial false.
                    functionReturnValue = _functionReturnValue; // if there is a transaction now the object will be committed - if there is not transaction a commit will take place to
                    scoper.Commit();
                }
                return functionReturnValue;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.IsConveyorLaneActive_Int(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Tells the service that the association identified by _aid changed, sending _aid as its
        /// int. It uses the usual retry loop without a transaction.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem.OnUpdatedAssociation()");
            }
            for (int nAttemptCount = 0; nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts; nAttemptCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
                    }
                    else
                    {
                        // OID, ParentId and ServerObjectId identify the object on the service
                        // side, as in every other channel call in this class.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId,(int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("StationConveyorSystem.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// The channel is fetched from SessionManager on every call, keyed by the contract name and
        /// this object's session. Each proxy call therefore goes through the connection of
        /// SessionInstance.
        /// </summary>
        private Contracts.Service.Business.Objects.IStationConveyorSystem GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IStationConveyorSystem>("IStationConveyorSystem", SessionInstance);
        }

        /// <summary>
        /// Exposes the raw service channel through IProxy. Callers that use it bypass the retry
        /// loop, the rollback entries and the local field updates.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region Low level, internal handling of notifications
        // just inherit the comment for this function
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The create notification is handed to the OnCustomProcessCreateNotification hook.
            OIB.AssociationId _aid = (OIB.AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Deleting a sub-object is left entirely to the custom hook, and its result is
            // returned as is.
            return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // For each of the update packets, create the dataspecific for this type of object and set the new values and version
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket obj in notificationUpdate.Packets)
            {
                // Each packet carries a property id, a version and a new value. The version and
                // the field (by ref) go to SetVersionAndUpdate, which decides how the field
                // changes.
                int nVersion = obj.Version;
                switch ((OIB.PropertyId)obj.PropertyId_Int)
                {
                    case OIB.PropertyId.StationConveyorSystem_FixedRailOrientation:
                        // The enum packets cast NewValue straight to the enum type before it is
                        // handed to the update helper.
                        SetVersionAndUpdate(OIB.PropertyId.StationConveyorSystem_FixedRailOrientation, nVersion, ref _fieldFixedRailOrientation, (FixedConveyorRailOrientation)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_ConveyorWideness:
                        SetVersionAndUpdate(OIB.PropertyId.StationConveyorSystem_ConveyorWideness, nVersion, ref _fieldConveyorWideness, (ConveyorWideness)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_ConveyorMode:
                        SetVersionAndUpdate(OIB.PropertyId.StationConveyorSystem_ConveyorMode, nVersion, ref _fieldConveyorMode, (ConveyorMode)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_InputConveyorExtension:
                        // A reference packet carries the new OID as an int. The helper receives
                        // both the resolved object field by ref and its coupler.
                        SetVersionAndUpdateReference<ConveyorExtension>(OIB.PropertyId.StationConveyorSystem_InputConveyorExtension, nVersion, ref _fieldInputConveyorExtension, _fieldInputConveyorExtensionId, (int)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_OutputConveyorExtension:
                        SetVersionAndUpdateReference<ConveyorExtension>(OIB.PropertyId.StationConveyorSystem_OutputConveyorExtension, nVersion, ref _fieldOutputConveyorExtension, _fieldOutputConveyorExtensionId, (int)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_InputConveyorSpeed:
                        // For example, a packet with property id
                        // StationConveyorSystem_InputConveyorSpeed and NewValue 150.0 passes 150.0
                        // and the packet's version to the helper for _fieldInputConveyorSpeed.
                        SetVersionAndUpdate(OIB.PropertyId.StationConveyorSystem_InputConveyorSpeed, nVersion, ref _fieldInputConveyorSpeed, (double)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_OutputConveyorSpeed:
                        SetVersionAndUpdate(OIB.PropertyId.StationConveyorSystem_OutputConveyorSpeed, nVersion, ref _fieldOutputConveyorSpeed, (double)obj.NewValue);
                        break;
                    case OIB.PropertyId.StationConveyorSystem_StaticStationConveyorSystem:
                        SetVersionAndUpdateReference<StaticStationConveyorSystem>(OIB.PropertyId.StationConveyorSystem_StaticStationConveyorSystem, nVersion, ref _fieldStaticStationConveyorSystem, _fieldStaticStationConveyorSystemId, (int)obj.NewValue);
                        break;
                    default:
                        // Property ids not handled by this class go to the custom hook.
                        OnCustomProcessUpdateNotification(obj);
                        break;
                }
            }
        }
        #endregion

        #region FindObject
        /// <summary>
        /// This public wrapper logs, delegates to InternalFindObject and logs the outcome in
        /// finally. When the search throws, foundObject is still null there, so the "did not find"
        /// line is written before the exception propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StationConveyorSystem[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorSystem[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;            
        }
        /// <summary>
        /// This follows the same wrapper pattern as FindObject, delegating to
        /// InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StationConveyorSystem[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorSystem[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;            
        }
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The argument is checked before anything is logged. The finally block reads
            // dictServerObjects.Count, which is only safe because of this check.
            if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                // Collection happens in InternalGetChildServerObjects. The count logged afterwards
                // includes entries the dictionary held before the call.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StationConveyorSystem[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Throws for a null list before delegating. InternalGetChildSubObjects adds this
            // object first and then its children.
            if(childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                // This wrapper is like FindObject but searches by server object id through
                // InternalFindServerObject.
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StationConveyorSystem[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorSystem[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;            
        }
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool isReferenced = false;
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorSystem[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                // Returns the result of InternalIsReferencedInHierarchy. The finally block logs
                // the value, which is false when an exception escaped.
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StationConveyorSystem[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, OID);
            }
            return isReferenced;
        }
      
        #endregion 

        #region Undo handling

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is handled, matched by its property id
            // against the ids the setters pass to RollbackManager.
            UndoProperty undoProperty = operation[0];
            OIB.PropertyId propertyId = undoProperty.Id;
            // The stored value and the current field are swapped. The field takes the recorded
            // value and the record takes the replaced value, so applying the same operation again
            // restores the state before the undo. For example, a speed changed from 120 to 200
            // becomes 120 again, and the record then holds 200. Only local fields change; the
            // service is not called.
            Object objValue = undoProperty.Value;
            switch (propertyId)
            {
                case OIB.PropertyId.StationConveyorSystem_FixedRailOrientation:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFixedRailOrientation + "] Orig Value = [" + objValue + "].", "Undo");
                        Object objTemp = _fieldFixedRailOrientation;
                        _fieldFixedRailOrientation = (FixedConveyorRailOrientation)objValue;
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_ConveyorWideness:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldConveyorWideness + "] Orig Value = [" + objValue + "].", "Undo");
                        Object objTemp = _fieldConveyorWideness;
                        _fieldConveyorWideness = (ConveyorWideness)objValue;
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_ConveyorMode:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldConveyorMode + "] Orig Value = [" + objValue + "].", "Undo");
                        Object objTemp = _fieldConveyorMode;
                        _fieldConveyorMode = (ConveyorMode)objValue;
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_InputConveyorExtension:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldInputConveyorExtension + "] Orig Value = [" + objValue + "].", "Undo");
                        // For references, the current object is detached from the sub-object cache
                        // and from its parent only when it differs from the restored one. The
                        // restored object is then re-parented to this object with false and added
                        // back to the cache.
                        if (_fieldInputConveyorExtension != null && _fieldInputConveyorExtension != ((ConveyorExtension)objValue))
                        {
                            _fieldInputConveyorExtension.RemoveFromSubObjectCacheAndSetParentNull();
                        }
                        Object objTemp = _fieldInputConveyorExtension;
                        _fieldInputConveyorExtension = ((ConveyorExtension)objValue);
                        if (_fieldInputConveyorExtension != null)
                        {
                            _fieldInputConveyorExtension.SetParent(this, false);
                            _fieldInputConveyorExtension.AddToServerObjectSubObjectCache(this);
                        }
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_OutputConveyorExtension:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOutputConveyorExtension + "] Orig Value = [" + objValue + "].", "Undo");
                        // The output extension is handled like the input one: detach the current
                        // object if it differs, then attach the restored object to this object.
                        if (_fieldOutputConveyorExtension != null && _fieldOutputConveyorExtension != ((ConveyorExtension)objValue))
                        {
                            _fieldOutputConveyorExtension.RemoveFromSubObjectCacheAndSetParentNull();
                        }
                        Object objTemp = _fieldOutputConveyorExtension;
                        _fieldOutputConveyorExtension = ((ConveyorExtension)objValue);
                        if (_fieldOutputConveyorExtension != null)
                        {
                            _fieldOutputConveyorExtension.SetParent(this, false);
                            _fieldOutputConveyorExtension.AddToServerObjectSubObjectCache(this);
                        }
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_InputConveyorSpeed:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldInputConveyorSpeed + "] Orig Value = [" + objValue + "].", "Undo");
                        Object objTemp = _fieldInputConveyorSpeed;
                        // The unboxing cast expects the recorded value to be a boxed double, which
                        // is what the speed setters give RollbackManager.
                        _fieldInputConveyorSpeed = (double)objValue;
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_OutputConveyorSpeed:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOutputConveyorSpeed + "] Orig Value = [" + objValue + "].", "Undo");
                        Object objTemp = _fieldOutputConveyorSpeed;
                        _fieldOutputConveyorSpeed = (double)objValue;
                        objValue = objTemp;
                    }
                    break;
                case OIB.PropertyId.StationConveyorSystem_StaticStationConveyorSystem:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStaticStationConveyorSystem + "] Orig Value = [" + objValue + "].", "Undo");
                        // The static system reference follows the same detach-then-attach sequence
                        // as the extensions.
                        if (_fieldStaticStationConveyorSystem != null && _fieldStaticStationConveyorSystem != ((StaticStationConveyorSystem)objValue))
                        {
                            _fieldStaticStationConveyorSystem.RemoveFromSubObjectCacheAndSetParentNull();
                        }
                        Object objTemp = _fieldStaticStationConveyorSystem;
                        _fieldStaticStationConveyorSystem = ((StaticStationConveyorSystem)objValue);
                        if (_fieldStaticStationConveyorSystem != null)
                        {
                            _fieldStaticStationConveyorSystem.SetParent(this, false);
                            _fieldStaticStationConveyorSystem.AddToServerObjectSubObjectCache(this);
                        }
                        objValue = objTemp;
                    }
                    break;
                default:
                    // Unhandled property ids go to OnCustomUndo, and its return value is written
                    // back as the record's new value.
                    objValue = OnCustomUndo(propertyId, objValue);
                    break;
            }
            // Writing back the swapped value is what lets the same operation be applied again to
            // reverse the undo.
            undoProperty.Value = objValue;
        }

        #endregion

        #region InternalFindObject functions
        /// <summary>
        /// Searches this object, then each reference already resolved into its field. A reference
        /// not yet read through its getter is not searched, and no service call is made. Each
        /// child's subtree is searched before the child's own OID is compared.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                IObject retObject = null;
                if(_fieldInputConveyorExtension != null)
                {
                    retObject = ((InternalIObject)_fieldInputConveyorExtension).InternalFindObject(nOid);
                    if (retObject != null)
                        return retObject;
                    if (_fieldInputConveyorExtension.OID == nOid)
                    {
                        return _fieldInputConveyorExtension;
                    }
                }
                if(_fieldOutputConveyorExtension != null)
                {
                    retObject = ((InternalIObject)_fieldOutputConveyorExtension).InternalFindObject(nOid);
                    if (retObject != null)
                        return retObject;
                    if (_fieldOutputConveyorExtension.OID == nOid)
                    {
                        return _fieldOutputConveyorExtension;
                    }
                }
                if(_fieldStaticStationConveyorSystem != null)
                {
                    retObject = ((InternalIObject)_fieldStaticStationConveyorSystem).InternalFindObject(nOid);
                    if (retObject != null)
                        return retObject;
                    if (_fieldStaticStationConveyorSystem.OID == nOid)
                    {
                        return _fieldStaticStationConveyorSystem;
                    }
                }
                // delegate to override
                retObject = OnInternalFindObject(nOid);
                return retObject;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Follows the same order as InternalFindObject but recurses with InternalFindObjectDeep.
        /// Only already resolved references are visited.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                if(_fieldInputConveyorExtension != null)
                {
                    retObject = ((InternalIObject)_fieldInputConveyorExtension).InternalFindObjectDeep(nOid);
                    if (retObject != null)
                        return retObject;
                    // if there is a new info inside - we superseed if not inside
                    if (_fieldInputConveyorExtension.OID == nOid)
                    {
                        return _fieldInputConveyorExtension;
                    }
                }
                if(_fieldOutputConveyorExtension != null)
                {
                    retObject = ((InternalIObject)_fieldOutputConveyorExtension).InternalFindObjectDeep(nOid);
                    if (retObject != null)
                        return retObject;
                    // if there is a new info inside - we superseed if not inside
                    if (_fieldOutputConveyorExtension.OID == nOid)
                    {
                        return _fieldOutputConveyorExtension;
                    }
                }
                if(_fieldStaticStationConveyorSystem != null)
                {
                    retObject = ((InternalIObject)_fieldStaticStationConveyorSystem).InternalFindObjectDeep(nOid);
                    if (retObject != null)
                        return retObject;
                    // if there is a new info inside - we superseed if not inside
                    if (_fieldStaticStationConveyorSystem.OID == nOid)
                    {
                        return _fieldStaticStationConveyorSystem;
                    }
                }
                // delegate to override
                retObject = OnInternalFindObjectDeep(nOid);
                return retObject;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// This object's own id is not compared here. Only the resolved children and the hook are
        /// asked for the server object id.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retObject = null;
                if(_fieldInputConveyorExtension != null)
                {
                    retObject = ((InternalIObject)_fieldInputConveyorExtension).InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                        return retObject;
                }
                if(_fieldOutputConveyorExtension != null)
                {
                    retObject = ((InternalIObject)_fieldOutputConveyorExtension).InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                        return retObject;
                }
                if(_fieldStaticStationConveyorSystem != null)
                {
                    retObject = ((InternalIObject)_fieldStaticStationConveyorSystem).InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                        return retObject;
                }
                // delegate to override
                retObject = OnInternalFindServerObject(nServerObjectId);
                return retObject;
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region InternalGetChildServerObjects

        /// <summary>
        /// The hierarchy level is increased once before descending, so every child is visited one
        /// level deeper than the level passed in. Children that are resource objects, or not yet
        /// resolved, are skipped.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                if(_fieldInputConveyorExtension != null && !_fieldInputConveyorExtension.IsResourceObject)
                    ((InternalIObject)_fieldInputConveyorExtension).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if(_fieldOutputConveyorExtension != null && !_fieldOutputConveyorExtension.IsResourceObject)
                    ((InternalIObject)_fieldOutputConveyorExtension).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if(_fieldStaticStationConveyorSystem != null && !_fieldStaticStationConveyorSystem.IsResourceObject)
                    ((InternalIObject)_fieldStaticStationConveyorSystem).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                // The hook receives the already increased level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added first, then children that are neither resource nor named
                // objects. The list order is therefore this object, input extension, output
                // extension, static system, then the hook's additions.
                childObjects.Add(this);
                if(_fieldInputConveyorExtension != null && !_fieldInputConveyorExtension.IsResourceObject && !_fieldInputConveyorExtension.IsNamedObject)
                    ((InternalIObject)_fieldInputConveyorExtension).InternalGetChildSubObjects(childObjects);
                if(_fieldOutputConveyorExtension != null && !_fieldOutputConveyorExtension.IsResourceObject && !_fieldOutputConveyorExtension.IsNamedObject)
                    ((InternalIObject)_fieldOutputConveyorExtension).InternalGetChildSubObjects(childObjects);
                if(_fieldStaticStationConveyorSystem != null && !_fieldStaticStationConveyorSystem.IsResourceObject && !_fieldStaticStationConveyorSystem.IsNamedObject)
                    ((InternalIObject)_fieldStaticStationConveyorSystem).InternalGetChildSubObjects(childObjects);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region InternalIsReferencedInHierarchy

        /// <summary>
        /// Returns true for this object's own OID, for a match anywhere in a resolved child's
        /// hierarchy, or for the child's own OID. Otherwise the answer comes from the hook.
        /// Unresolved references are not checked.
        /// </summary>
        public override Boolean InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return true;
                if(_fieldInputConveyorExtension != null)
                {
                    if (((InternalIObject)_fieldInputConveyorExtension).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    // if there is a new info inside - we superseed if not inside
                    if(_fieldInputConveyorExtension.OID == nOid)
                    {
                        return true;
                    }
                }
                if(_fieldOutputConveyorExtension != null)
                {
                    if (((InternalIObject)_fieldOutputConveyorExtension).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    // if there is a new info inside - we superseed if not inside
                    if(_fieldOutputConveyorExtension.OID == nOid)
                    {
                        return true;
                    }
                }
                if(_fieldStaticStationConveyorSystem != null)
                {
                    if (((InternalIObject)_fieldStaticStationConveyorSystem).InternalIsReferencedInHierarchy(nOid))
                        return true;
                    // if there is a new info inside - we superseed if not inside
                    if(_fieldStaticStationConveyorSystem.OID == nOid)
                    {
                        return true;
                    }
                }
                // delegate to override
                return this.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("StationConveyorSystem.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion
    }
}
