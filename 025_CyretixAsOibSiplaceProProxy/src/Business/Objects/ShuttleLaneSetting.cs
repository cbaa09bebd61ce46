/*
 * Client-side proxy for a shuttle lane setting that lives on a remote service. It keeps local
 * copies of the fixed rail position and orientation, sends each property change through a
 * per-session service channel, and asks the server for the lane ID on every read. Each remote call
 * uses the same loop. If the session's service is marked not alive and the session is not
 * initializing, ReliableChannelHelper.ForceCheckAlive runs. Otherwise the call is made, the
 * service is marked alive and the loop breaks; communication and socket errors go to
 * HandleCommunicationError, and any other exception is logged and rethrown. LoadData copies server
 * data into the fields under a lock, while update notifications and IUndo.Undo write the fields
 * directly; hierarchy lookups check this object's OID and then defer to On... hooks.
 */
using System;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

using DataContractBizObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DataContractArchTypes = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataContractData = Cyretix.As.Oib.SiplacePro.Contracts.Data;



using System.Collections.Generic;
using System.ServiceModel;
using System.Net.Sockets;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// ShuttleLaneSetting object proxy. Represents a ShuttleLaneSetting object on the server side.
    /// </summary>
	[Serializable]
    public sealed class ShuttleLaneSetting : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region Private Members
        /// <summary>
        /// Local copy of the rail offset; 0 matches the DefaultValue on FixedRailPosition and stays
        /// in place only if no server data or update is ever loaded.
        /// </summary>
        private double _fieldFixedRailPosition = 0;
        /// <summary>
        /// Local copy of the orientation; Right matches the DefaultValue attribute on
        /// FixedRailOrientation and is kept by proxies built without data.
        /// </summary>
        private ProxyBizTypes.ConveyorFixedRailOrientation _fieldFixedRailOrientation = ProxyBizTypes.ConveyorFixedRailOrientation.Right;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the ShuttleLaneSetting object using the speicified values.
        /// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ShuttleLaneSetting(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ShuttleLaneSetting(double? dFixedRailPosition, ProxyBizTypes.ConveyorFixedRailOrientation? objFixedRailOrientation)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting(dFixedRailPosition,(DataContractBizTypes.ConveyorFixedRailOrientation)(int)objFixedRailOrientation)");

            // The transaction scope wraps the whole retry loop, so the server-side creation
            // belongs to one session transaction; an exception rethrown from the loop leaves the
            // using block without reaching Commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // retryAttempt is passed by ref to the helpers so they can move the counter. The
                // loop ends on break after a successful call or when the counter reaches
                // MaxNumberOfRetryAttempts; with a maximum of 3 and helpers that leave the counter
                // alone, three failed passes end the loop with no data loaded.
                for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
                {
                    try
                    {
                        // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // This pass makes no creation call; the next pass tries again, and the
                            // for increment counts this pass as an attempt unless the helper
                            // changes the counter.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            // A fresh data-contract object carries the initial values; a null
                            // argument leaves that member untouched on the contract object.
                            DataContractBizObjects.ShuttleLaneSetting dataContractObject = new DataContractBizObjects.ShuttleLaneSetting();
                            if (dFixedRailPosition.HasValue)
                            {
                                dataContractObject.FixedRailPosition = dFixedRailPosition.Value;
                            }
                            if (objFixedRailOrientation.HasValue)
                            {
                                // The orientation travels as its integer value, the same encoding
                                // LoadData casts back to the enum.
                                dataContractObject.FixedRailOrientation_Int = (int)objFixedRailOrientation.Value;
                            }
                            // CreateWithInitialData returns the server's object, and LoadData
                            // copies its OID and fields into this proxy, so the local fields
                            // reflect what the server returned rather than the arguments.
                            LoadData(GetChannel().CreateWithInitialData(dataContractObject));

                            // Marking the service alive after a successful call lets later calls
                            // on this session skip the ForceCheckAlive branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication failures are handed to the helper together with the
                        // counter; whether another attempt follows depends on how the helper
                        // adjusts retryAttempt.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is not retried: it is logged at exception level and
                        // rethrown unchanged, so the scope is left without Commit.
                        Logger.DoLog("ShuttleLaneSetting(double? dFixedRailPosition,ProxyBizTypes.ConveyorFixedRailOrientation? objFixedRailOrientation): Got exception!", Logger.LogLevel.EXCEPTION, e);
                        throw;
                    }
                }
                // Reached both after a successful break and when the attempts run out without one.
                scope.Commit();
            }
        }

        /// <summary>
        /// Constructs the ShuttleLaneSetting object using the speicified values and session.
        /// </summary>
        public ShuttleLaneSetting(double? dFixedRailPosition, ProxyBizTypes.ConveyorFixedRailOrientation? objFixedRailOrientation, Session session) : base(session)
        {
            // Same create-and-load flow as the constructor above; the difference is the session
            // handed to the base constructor, from which SessionInstance, the transaction and the
            // channel are then taken.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting(dFixedRailPosition,(DataContractBizTypes.ConveyorFixedRailOrientation)(int)objFixedRailOrientation)");

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
                {
                    try
                    {
                        // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            // Null arguments again leave their contract members unset, exactly as
                            // in the session-less form.
                            DataContractBizObjects.ShuttleLaneSetting dataContractObject = new DataContractBizObjects.ShuttleLaneSetting();
                            if (dFixedRailPosition.HasValue)
                            {
                                dataContractObject.FixedRailPosition = dFixedRailPosition.Value;
                            }
                            if (objFixedRailOrientation.HasValue)
                            {
                                dataContractObject.FixedRailOrientation_Int = (int)objFixedRailOrientation.Value;
                            }
                            // The returned server object, not the arguments, becomes the proxy's
                            // state through LoadData.
                            LoadData(GetChannel().CreateWithInitialData(dataContractObject));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ShuttleLaneSetting(double? dFixedRailPosition,ProxyBizTypes.ConveyorFixedRailOrientation? objFixedRailOrientation, ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, e);
                        throw;
                    }
                }
                // Committed after the loop, whether it ended by break or by running out of
                // attempts.
                scope.Commit();
            }
        }

        /// <summary>
        /// IDeserializationCallback implementation. Executes after the object has been deserialized.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session is set first because the cache registration below reads _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are put into the static non-server cache, keyed by OID; with a
            // null session registration is skipped.
            if (null != _session && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);

            // Parent links are restored last, once the session and cache entry are in place.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Constructs the ShuttleLaneSetting object using the default values.
        /// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ShuttleLaneSetting(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ShuttleLaneSetting()
        {
            // Unlike the constructors with values, this one and the next call Create without
            // initial data and open no TransactionScope around the call.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting()");

            // Same retry rules as above: success breaks out, communication errors go to the
            // helper, anything else is logged and rethrown.
            for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
            {
                try
                {
                    // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        // Create returns the server's default object, and LoadData overwrites the
                        // field initializers with its values.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ShuttleLaneSetting(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructs the ShuttleLaneSetting object using the default values and the specified session.
        /// </summary>
        public ShuttleLaneSetting(Session session) : base(session)
        {
            // Session-aware form of the default constructor; apart from the session given to the
            // base constructor the flow is identical.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting()");

            for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
            {
                try
                {
                    // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        // The session passed in decides which channel GetChannel returns for this
                        // call.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ShuttleLaneSetting(ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, e);
                    throw;
                }
            }
        }
        #endregion
		
        #region Internal constructors

        /// <summary>
        ///	Constructs the proxy based on data passed in from the server.
        /// </summary>
        /// <param name="data">Data passed in from the server.</param>
        /// <param name="parent">Passed in Parent object.</param>
        /// <param name="session">Session object.</param>
        internal ShuttleLaneSetting(DataContractBizObjects.ShuttleLaneSetting data, IObject parent, Session session) : base(session)
        {
			// The parent is set before the data is loaded, and the object joins the parent's
			// sub-object cache last, once LoadData has given it its OID.
			SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        ///	Constructs the proxy based on data passed in from the server.
        /// </summary>
        /// <param name="data">Data passed in from the server.</param>
        /// <param name="parent">Passed in Parent object.</param>
        /// <param name="aid">Association Id.</param>
        /// <param name="session">Session object.</param>
        internal ShuttleLaneSetting(DataContractBizObjects.ShuttleLaneSetting data, IObject parent, AssociationId aid, Session session) : base(session)
        {
			// Here SetParent receives false, while the constructor above passes true.
			SetParent(parent, false);
            LoadData(data);
            // _aid is stored after LoadData; OnUpdatedAssociation later sends this value to the
            // server as an integer.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
        /// Builds the proxy from a create notification: the base constructor receives the
        /// notification, the object type is fixed to ShuttleLaneSetting, and any bundled property
        /// updates are applied before the object is marked loaded.
        /// </summary>
        internal ShuttleLaneSetting(IObject parent, DataContractArchTypes.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ShuttleLaneSetting);

            // A notification without an update leaves the fields at their initializers, 0 and
            // Right.
            if (notificationCreate.NotificationUpdate != default(DataContractArchTypes.Notifications.NotificationUpdate))
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // IsLoaded is set without going through LoadData, so a later LoadData call on a
            // resource object returns early and keeps these values.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        ///	Constructs the proxy based in the passed in id and type.
        /// </summary>
        /// <param name="parent">Passed in Parent object.</param>
        /// <param name="aid">Association Id.</param>
        /// <param name="session">Session object.</param>
        internal ShuttleLaneSetting(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Builds a proxy from only a parent and an association id, with no data: the fields
            // keep 0 and Right, and the object is still marked loaded.
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ShuttleLaneSetting);

            _aid = aid;
			
			// Marking it loaded here has the same effect on later LoadData calls for resource
			// objects as in the notification constructor.
			IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region IObject Members

        /// <summary>
        /// Used when only the base contract type is at hand; the as-cast yields null for any other
        /// type, and then nothing is loaded and no error is raised.
        /// </summary>
        internal override void LoadDataFromBase(DataContractArchTypes.BaseClasses.ObjectBase data)
        {
            DataContractBizObjects.ShuttleLaneSetting actualData = data as DataContractBizObjects.ShuttleLaneSetting;
            if(actualData != default(DataContractBizObjects.ShuttleLaneSetting))
                LoadData(actualData);
        }

        /// <summary>
        /// Copies a data-contract object into this proxy. The whole load runs under LockObject, so
        /// two loads of the same proxy do not interleave.
        /// </summary>
        internal void LoadData(DataContractBizObjects.ShuttleLaneSetting data)
        {
            lock(LockObject)
            {
                // A resource object that is already loaded is never overwritten, so reloads and
                // repeated loads leave it as it is.
                if(IsLoaded && IsResourceObject) return;

                Logger.DoLog("Loading ShuttleLaneSetting with OID: {0}", data.OID);
                // IsLoaded stays false for the whole load and becomes true only at the end; if any
                // step throws, it stays false.
                IsLoaded = false;

                // Negative OIDs are remapped through the session's MapOids table when an entry
                // exists: an OID of -3 mapped to 42 becomes 42, and the contract object is changed
                // as well. Unmapped negative OIDs and all non-negative ones are used as they are.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }
                SetOid(data.OID);
                _fieldFixedRailPosition = data.FixedRailPosition;
                // The integer from the contract is cast directly back to the enum.
                _fieldFixedRailOrientation = (ProxyBizTypes.ConveyorFixedRailOrientation)data.FixedRailOrientation_Int;

                // The proxy is registered as newly created in the session cache before
                // base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // Resource objects are also registered in the static cache, the same registration
                // OnDeserialization performs.
                if (IsResourceObject)
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                // The object type is set after the base load, so a type that base.LoadData may
                // have set is replaced by ShuttleLaneSetting.
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ShuttleLaneSetting);

                // OnLoadDataComplete receives the contract object after all fields and cache
                // entries are set.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }            
        }


        /// <summary>
        /// Will reload any proxy corresponding to dirty objects to reflect their latest state.
        /// </summary>
        override public void Reload()
        {
            // Fetches the server state by OID, parent id and server object id and passes it to
            // LoadData; a loaded resource object ignores the result because LoadData returns early
            // for it.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting.Reload()");

            for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
            {
                try
                {
                    // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        // All three identifiers are sent because the channel addresses the object
                        // through its parent and server object.
                        DataContractBizObjects.ShuttleLaneSetting oReloadData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(oReloadData);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ShuttleLaneSetting.Reload(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                    throw;
                }
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Property:FixedRailPosition - Double
        /// Y Offset of the fixed rail from the zero point (station center) in [mm].
        /// </summary>
        [RangeValue(-9999, 9999), DefaultValue(0),
        Documentation("Y Offset of the fixed rail from the zero point (station center) in [mm]."),
        Model(true),
                PropertyStereoType(PropertyType.Primitive)]
        public double FixedRailPosition
        {
            get 
            {
                return _fieldFixedRailPosition;
            }
            set
            { 
                // An equal value returns before any server call, transaction or rollback record;
                // double.Equals treats two NaN values as equal, so assigning NaN over NaN is also
                // a no-op.
                if(_fieldFixedRailPosition.Equals(value)) return;
                // The scope bounds the server change and the rollback record that follow, and is
                // committed after the loop.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
                    {
                        try
                        {
                            // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                            }
                            else
                            {
                                // The server is updated first; the old value is recorded and the
                                // field changed only if that call returns, so a thrown call leaves
                                // local state and the rollback record untouched.
                                GetChannel().set_FixedRailPosition(OID, ParentId, ServerObjectId, value);
                                // RollbackManager receives the value before the change together
                                // with the property id that IUndo.Undo switches on to restore it.
                                RollbackManager.Set(_fieldFixedRailPosition, PropertyId.ShuttleLaneSetting_FixedRailPosition, this);
                                // The field is written last, after the rollback record holds the
                                // old value.
                                _fieldFixedRailPosition = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ShuttleLaneSetting:double FixedRailPosition: Got exception!", Logger.LogLevel.EXCEPTION, e);
                            throw;
                        }
                    }
                    // Committed once the loop ends, by break or after the attempts run out.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Property:FixedRailOrientation - Int
        /// Determines which rail of the conveyor lane is fixed.
        /// </summary>
        [DefaultValue(ProxyBizTypes.ConveyorFixedRailOrientation.Right), 
        Documentation("Determines which rail of the conveyor lane is fixed."),
        Model(true)]
        public ProxyBizTypes.ConveyorFixedRailOrientation FixedRailOrientation
        {
            get 
            {
                return _fieldFixedRailOrientation;
            }
            set
            { 
                // Assigning the current orientation returns at once without a server call.
                if(_fieldFixedRailOrientation.Equals(value)) return;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
                    {
                        try
                        {
                            // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                            }
                            else
                            {
                                // Sent as an integer, the same encoding LoadData reads back.
                                GetChannel().set_FixedRailOrientation_Int(OID, ParentId, ServerObjectId, (int)value);
                                // The old orientation is recorded under its own property id, which
                                // the Undo switch handles separately from the position.
                                RollbackManager.Set(_fieldFixedRailOrientation, PropertyId.ShuttleLaneSetting_FixedRailOrientation, this);
                                _fieldFixedRailOrientation = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ShuttleLaneSetting:ProxyBizTypes.ConveyorFixedRailOrientation FixedRailOrientation: Got exception!", Logger.LogLevel.EXCEPTION, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Property:LaneID - Int
        /// ID of the lane in order to distinguish the lanes internally.
        /// </summary>
        [Model(false)]
       public Int32 LaneID
        {
            get 
            {
                // If the attempts run out without a successful call, this 0 is what the getter
                // returns.
                Int32 val = 0;
                for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
                {
                    try
                    {
                        // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            // LaneID has no local field, so each read is a round trip to the
                            // server.
                            val = GetChannel().get_LaneID(OID, ParentId, ServerObjectId);

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ShuttleLaneSetting:int LaneID: Got exception!", Logger.LogLevel.EXCEPTION, e);
                        throw;
                    }
                }
                return val;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Called whenever the object's parent association is changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting.OnUpdatedAssociation()");

            for (int retryAttempt = 0; retryAttempt < SessionInstance.MaxNumberOfRetryAttempts; retryAttempt++)
            {
                try
                {
                    // If server is dead or we are in the middle of initialization, force the channel to initialize first.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        // Sends the stored association id as an integer; _aid is set by the
                        // internal constructors that take one.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ShuttleLaneSetting.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                    throw;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The channel is looked up through SessionManager by service name and this proxy's
        /// session, so every call site uses the channel of the session the object belongs to.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IShuttleLaneSetting GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IShuttleLaneSetting>(
                    "IShuttleLaneSetting", SessionInstance);
        }
        #endregion
        #region IProxy

        /// <summary>
        /// Returns the service channel itself rather than this proxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion IProxy

        #region Internal Methods

        internal override void ProcessCreateNotification(DataContractArchTypes.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId associationId = (AssociationId)notificationCreate.AID_Int;

            // Handling of created sub-objects is left entirely to the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The result is whatever the custom hook decides for the deleted OID.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        

        internal override void ProcessUpdateNotification(DataContractArchTypes.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order; each names a property by integer id and carries a
            // version.
            foreach (DataContractArchTypes.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nVersion = packet.Version;
                
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.ShuttleLaneSetting_FixedRailPosition:
                        // The field is passed by ref together with the packet's version, so the
                        // helper can write the new value straight into the field.
                        SetVersionAndUpdate<double>(PropertyId.ShuttleLaneSetting_FixedRailPosition, nVersion, ref _fieldFixedRailPosition, (double)packet.NewValue);
                    break;

                    case PropertyId.ShuttleLaneSetting_FixedRailOrientation:
                        // Same treatment for the orientation; the packet's value is cast to the
                        // enum before it is passed on.
                        SetVersionAndUpdate<ProxyBizTypes.ConveyorFixedRailOrientation>(PropertyId.ShuttleLaneSetting_FixedRailOrientation, nVersion, ref _fieldFixedRailOrientation, (ProxyBizTypes.ConveyorFixedRailOrientation)packet.NewValue);
                    break;

                    default:
                        // Property ids this class does not handle go to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                    break;
                }
            }
        }
        #endregion
        #region Find Functionality

        /// <summary>
        /// Public lookup that delegates to InternalFindObject and logs the outcome in finally, so a
        /// found or not-found line is written even when the search throws, then as not found.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject objSubObject = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting[{1}]:FindObject({0})", nOid, OID);
            try
            {
                objSubObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.FindObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
            finally
            {
                if (null != objSubObject)
                {
                    Logger.DoLog("ShuttleLaneSetting[{2}].FindObject({0}) found object type: {1}", nOid, objSubObject.GetType().Name,  OID);
                }
                else
                {
                    Logger.DoLog("ShuttleLaneSetting[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objSubObject;
        }

        /// <summary>
        /// Same pattern as FindObject, but through InternalFindObjectDeep, which can reach objects
        /// not yet loaded from the server.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objSubObject = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                objSubObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.FindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
            finally
            {
                if (null != objSubObject)
                {
                    Logger.DoLog("ShuttleLaneSetting[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objSubObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ShuttleLaneSetting[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objSubObject;
        }

        /// <summary>
        /// Wrapper around InternalGetChildServerObjects that validates the dictionary and logs its
        /// size afterwards.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            // The null check sits before the try so the finally block can read
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel,  OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.GetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
            finally
            {
                // Count is the size of the whole dictionary after the call, including entries the
                // caller added beforehand.
                Logger.DoLog("ShuttleLaneSetting[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel,  OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Fills the given list with this object and its sub-objects; nothing is logged on success.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.GetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }

        }

        /// <summary>
        /// Lookup by server object id with the same log-in-finally pattern as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objSubObject = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting[{1}]:FindServerObject({0})", nServerObjectId,  OID);
            try
            {
                objSubObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.FindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
            finally
            {
                if (null != objSubObject)
                {
                    Logger.DoLog("ShuttleLaneSetting[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objSubObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ShuttleLaneSetting[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return objSubObject;
        }

        /// <summary>
        /// The result is logged in finally; when the search throws, the logged value is false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bFound = false;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting ShuttleLaneSetting[{1}]:IsReferencedInHierarchy({0})", nOid,  OID);
            try
            {
                bFound = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
            finally
            {
                Logger.DoLog("ShuttleLaneSetting[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid , bFound, OID);
            }
            return bFound;
        }
        #endregion
        #region Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo Implementation
        /// <summary>
        /// Restores a property from a rollback record and leaves the replaced value in that record.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is read.
            UndoProperty undoProp = operation[0];
            PropertyId id = undoProp.Id;
            object value = undoProp.Value;

            // Undo changes only the local field; no server call is made for the two properties
            // handled here.
            switch (id)
            {
                case PropertyId.ShuttleLaneSetting_FixedRailPosition:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFixedRailPosition + "] Orig Value = [" + value + "].", "Undo");
                    // The current value is saved, the recorded value is written to the field, and
                    // the saved value goes back into the record: with the field at 12.5 and the
                    // record at 10, the field becomes 10 and the record 12.5. Applying the same
                    // record again reverses it.
                    object tmp_FixedRailPosition = _fieldFixedRailPosition;
                    _fieldFixedRailPosition = (double)value;
                    value = tmp_FixedRailPosition;
                    break;
                case PropertyId.ShuttleLaneSetting_FixedRailOrientation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFixedRailOrientation + "] Orig Value = [" + value + "].", "Undo");
                    // Same swap for the orientation, with the recorded value cast back to the
                    // enum.
                    object tmp_FixedRailOrientation = _fieldFixedRailOrientation;
                    _fieldFixedRailOrientation = (ProxyBizTypes.ConveyorFixedRailOrientation)value;
                    value = tmp_FixedRailOrientation;
                    break;
                default:
                    // Other ids go to OnCustomUndo, whose return value replaces the record's
                    // value.
                    value = OnCustomUndo(id, value);
                    break;
            }
            // Writing back into undoProp is what leaves the replaced value in the record after the
            // swap.
            undoProp.Value = value;
        }
        #endregion

        #region Custom Find Functionality

        /// <summary>
        /// Used to recursively find an object based on OID only searching child objects that have already been loaded.
        /// </summary>
        /// <param name="nOid">The OID of the object to look for.</param>
        /// <returns>The object that was found.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID ends the search without asking the hook.
                if (OID == nOid)
                {
                    return this;    
                }

                IObject objectFound = null;
                // Otherwise the hook continues the search, and its result, null included, is
                // returned.
                objectFound = OnInternalFindObject(nOid);
                return objectFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.InternalFindObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
        }


        /// <summary>
        /// Used to recursively find an object based on OID that searches all objects including those that may not have been loaded from the server.
        /// </summary>
        /// <param name="nOid">The OID of the object to look for.</param>
        /// <returns>The object that was found.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objectFound = null;

                // The own-OID check comes first here as well, so the deep hook only runs for other
                // OIDs.
                if (OID == nOid)
                {
                    return this;
                }

                // The deep hook's result, null included, is returned unchanged.
                objectFound = OnInternalFindObjectDeep(nOid);
                return objectFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objectFound = null;
                // No self-check here: the search for a server object id goes straight to the hook.
                objectFound = OnInternalFindServerObject(nServerObjectId);
                return objectFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.InternalFindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                // The level is raised by one before the hook, so a call with level 2 passes 3
                // down; the caller's variable is not changed because the int is passed by value.
                nHierarchyLevel = nHierarchyLevel + 1;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is appended ahead of anything the hook adds.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An object counts as referenced in its own hierarchy when the OID is its own.
                if (OID == nOid)
                {
                    return true;
                }
                // Otherwise the hook decides, and its answer is returned as is.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ShuttleLaneSetting.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, e);
                throw;
            }
        }
        #endregion
    }

}
