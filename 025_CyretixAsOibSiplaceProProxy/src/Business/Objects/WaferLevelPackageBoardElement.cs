using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Marked serializable; after deserialization, IDeserializationCallback reattaches a session
    /// and re-registers the object, and IUndo lets the rollback machinery hand back the values that
    /// the setters recorded.
    /// </summary>
    [Serializable()]
    public sealed class WaferLevelPackageBoardElement : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {

        /// <summary>
        /// Cached grid board object. A null here does not mean no board is linked, because the
        /// getter resolves the board lazily from _fieldGridBoardId whenever the coupler holds an
        /// OID.
        /// </summary>
        private GridBoard _fieldGridBoard;
        /// <summary>
        /// Holds the linked board's OID apart from the object itself. LoadData, the setter and Undo
        /// keep it in step with _fieldGridBoard, and clearing the link writes OID 0 into it.
        /// </summary>
        private readonly Coupler _fieldGridBoardId = new Coupler();
        /// <summary>
        /// Local copy of the orientation. Value0 matches the DefaultValueAttribute on the property,
        /// and a proxy built from a notification or an association id keeps it until an update
        /// packet arrives.
        /// </summary>
        private BoardOrientation _fieldBoardOrientation = BoardOrientation.Value0;

        /// <summary>
        /// Local copies of the eight numeric properties. Only the constructors via LoadData, the
        /// setters, update notifications and Undo write them; the getters return them without a
        /// service call.
        /// </summary>
        private double _fieldExplicitOffsetX = 0.0;
        private double _fieldExplicitOffsetY = 0.0;
        private double _fieldMoldingCenterOffsetX = 0.0;
        private double _fieldMoldingCenterOffsetY = 0.0;
        private double _fieldMoldingFactorNumeratorX = 0.0;
        /// <summary>
        /// Both denominators start at 1.0 and both numerators at 0.0, so an untouched fraction
        /// reads 0/1, the same as the DefaultValueAttribute values 0 and 1 declared on the
        /// properties.
        /// </summary>
        private double _fieldMoldingFactorDenominatorX = 1.0;
        private double _fieldMoldingFactorNumeratorY = 0.0;
        private double _fieldMoldingFactorDenominatorY = 1.0;
            

       

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use WaferLevelPackageBoardElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public WaferLevelPackageBoardElement(GridBoard objGridBoard, BoardOrientation? objBoardOrientation, double? dExplicitOffsetX, double? dExplicitOffsetY, double? dMoldingCenterOffsetX, double? dMoldingCenterOffsetY, double? dMoldingFactorNumeratorX, double? dMoldingFactorDenominatorX, double? dMoldingFactorNumeratorY, double? dMoldingFactorDenominatorY)  : base() 
        {
            // The logged text is a literal string, so the argument values themselves never reach
            // the log.
            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement(objGridBoard==null?0:objGridBoard.OID,(DataContractBizTypes.BoardOrientation)(int)objBoardOrientation,dExplicitOffsetX,dExplicitOffsetY,dMoldingCenterOffsetX,dMoldingCenterOffsetY,dMoldingFactorNumeratorX,dMoldingFactorDenominatorX,dMoldingFactorNumeratorY,dMoldingFactorDenominatorY)"); } 

            // The scope wraps the whole retry loop, so the create is committed once, after the
            // loop has ended; an exception thrown inside leaves the using block without Commit.
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
                // The loop header has no increment: the counter moves only through the ref
                // parameter of the ReliableChannelHelper calls, and a successful create leaves the
                // loop through break.
                for (int nRetryAttemptCounter = 0; nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // When the service is marked down and the session is not still
                        // initializing, this pass only probes the connection and does not send the
                        // request; a later pass sends the create.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                        }
                        else
                        {
                            // Builds the data contract that goes to the service. Each null
                            // argument is skipped, so that member keeps whatever the contract
                            // object already holds instead of being overwritten.
                            var dataWaferLevelPackageBoardElement = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement();
                            
                            if (objGridBoard != null)
                            {
                                // The link is sent as the board's OID, not as the proxy object.
                                dataWaferLevelPackageBoardElement.GridBoard = objGridBoard.OID;
                            }
                            if (objBoardOrientation != null)
                            {
                                // The enum is sent as its integer through the _Int member, and
                                // LoadData casts it back on the way in.
                                dataWaferLevelPackageBoardElement.BoardOrientation_Int = (int)objBoardOrientation.Value;
                            }
                            if (dExplicitOffsetX != null)
                            {
                                dataWaferLevelPackageBoardElement.ExplicitOffsetX = dExplicitOffsetX.Value;
                            }
                            if (dExplicitOffsetY != null)
                            {
                                dataWaferLevelPackageBoardElement.ExplicitOffsetY = dExplicitOffsetY.Value;
                            }
                            if (dMoldingCenterOffsetX != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingCenterOffsetX = dMoldingCenterOffsetX.Value;
                            }
                            if (dMoldingCenterOffsetY != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingCenterOffsetY = dMoldingCenterOffsetY.Value;
                            }
                            if (dMoldingFactorNumeratorX != null)
                            {
                                // Numerator and denominator are separate members; for example
                                // numerator 3 and denominator 2 for X are sent as two independent
                                // values, and no fraction is formed on this side.
                                dataWaferLevelPackageBoardElement.MoldingFactorNumeratorX = dMoldingFactorNumeratorX.Value;
                            }
                            if (dMoldingFactorDenominatorX != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorDenominatorX = dMoldingFactorDenominatorX.Value;
                            }
                            if (dMoldingFactorNumeratorY != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorNumeratorY = dMoldingFactorNumeratorY.Value;
                            }
                            if (dMoldingFactorDenominatorY != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorDenominatorY = dMoldingFactorDenominatorY.Value;
                            }

                            // The fields are filled from the contract the service returns, not
                            // from the arguments, so any value the service adjusts or defaults is
                            // what the proxy ends up holding.
                            LoadData(GetChannel().CreateWithInitialData(dataWaferLevelPackageBoardElement));
                            // Marks the connection as healthy, so later calls on this session skip
                            // the ForceCheckAlive branch until something clears the flag again.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication and socket failures go to the helper, which receives the
                        // counter by ref and so controls whether another pass runs.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        // Any other exception is logged with the full signature and rethrown
                        // unchanged, which ends the loop and skips Commit.
                        Logger.DoLog(
                            "WaferLevelPackageBoardElement(ProxyBiz.GridBoard objGridBoard,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dMoldingCenterOffsetX,double? dMoldingCenterOffsetY,double? dMoldingFactorNumeratorX,double? dMoldingFactorDenominatorX,double? dMoldingFactorNumeratorY,double? dMoldingFactorDenominatorY): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                // Reached after a successful break, and also when the loop ends because the
                // counter reached MaxNumberOfRetryAttempts without one.
                transactionScope.Commit();
            }
        }

        #region CYRETIX GenAx
        /// <summary>
        /// Constructor - Creates new instance.
        /// </summary>
        public WaferLevelPackageBoardElement(GridBoard objGridBoard, BoardOrientation? objBoardOrientation, double? dExplicitOffsetX, double? dExplicitOffsetY, double? dMoldingCenterOffsetX, double? dMoldingCenterOffsetY, double? dMoldingFactorNumeratorX, double? dMoldingFactorDenominatorX, double? dMoldingFactorNumeratorY, double? dMoldingFactorDenominatorY, Session session) : base(session)
        {
            // Same creation flow as the session-less constructor above, but base(session) binds
            // SessionInstance to the given session, so the channel, retry limit, MapOids and
            // ObjectCache used below all belong to it.
            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement(objGridBoard==null?0:objGridBoard.OID,(DataContractBizTypes.BoardOrientation)(int)objBoardOrientation,dExplicitOffsetX,dExplicitOffsetY,dMoldingCenterOffsetX,dMoldingCenterOffsetY,dMoldingFactorNumeratorX,dMoldingFactorDenominatorX,dMoldingFactorNumeratorY,dMoldingFactorDenominatorY)"); } 

            // One transaction per creation on this session; Commit is reached only if no exception
            // leaves the loop.
            using (var transactionScope = new TransactionScope(SessionInstance))
            {
                // The counter advances only through the helpers' ref parameter; the create itself
                // leaves the loop with break.
                for (int nRetryAttemptCounter = 0; nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // A down service is probed first rather than sent the create directly;
                        // IsInitializing lets calls pass while the session is still being set up.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                        }
                        else
                        {
                            // Only non-null arguments are copied; passing null for
                            // dMoldingFactorDenominatorX, for example, leaves that member as the
                            // contract object sets it.
                            var dataWaferLevelPackageBoardElement = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement();
                            
                            if (objGridBoard != null)
                            {
                                dataWaferLevelPackageBoardElement.GridBoard = objGridBoard.OID;
                            }
                            if (objBoardOrientation != null)
                            {
                                dataWaferLevelPackageBoardElement.BoardOrientation_Int = (int)objBoardOrientation.Value;
                            }
                            if (dExplicitOffsetX != null)
                            {
                                dataWaferLevelPackageBoardElement.ExplicitOffsetX = dExplicitOffsetX.Value;
                            }
                            if (dExplicitOffsetY != null)
                            {
                                dataWaferLevelPackageBoardElement.ExplicitOffsetY = dExplicitOffsetY.Value;
                            }
                            if (dMoldingCenterOffsetX != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingCenterOffsetX = dMoldingCenterOffsetX.Value;
                            }
                            if (dMoldingCenterOffsetY != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingCenterOffsetY = dMoldingCenterOffsetY.Value;
                            }
                            if (dMoldingFactorNumeratorX != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorNumeratorX = dMoldingFactorNumeratorX.Value;
                            }
                            if (dMoldingFactorDenominatorX != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorDenominatorX = dMoldingFactorDenominatorX.Value;
                            }
                            if (dMoldingFactorNumeratorY != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorNumeratorY = dMoldingFactorNumeratorY.Value;
                            }
                            if (dMoldingFactorDenominatorY != null)
                            {
                                dataWaferLevelPackageBoardElement.MoldingFactorDenominatorY = dMoldingFactorDenominatorY.Value;
                            }

                            // LoadData runs under LockObject and registers this proxy in the
                            // session's ObjectCache under the OID the service assigned.
                            LoadData(GetChannel().CreateWithInitialData(dataWaferLevelPackageBoardElement));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        // A failed connection is handed to the helper with the live counter, so
                        // retries and alive checks stay in one place.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        // Logged and rethrown; the using block then disposes the TransactionScope
                        // without Commit.
                        Logger.DoLog("WaferLevelPackageBoardElement(ProxyBiz.GridBoard objGridBoard,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dMoldingCenterOffsetX,double? dMoldingCenterOffsetY,double? dMoldingFactorNumeratorX,double? dMoldingFactorDenominatorX,double? dMoldingFactorNumeratorY,double? dMoldingFactorDenominatorY, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                // Commits the creation as one step on this session.
                transactionScope.Commit();
            }
        }
        #endregion

        #region CYRETIX Constructors

        /// <summary>
        /// Called after deserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // A deserialized instance carries no live session, so the session that Session marks
            // as initializing for deserialization is attached before the cache is touched.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Resource objects are put back into the static non-server cache under their OID, as
            // LoadData does on first load; other objects are not re-registered here.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, once the session is in place.
            SetParentsAfterDeserialization();
        }           

        /// <summary>
        /// Constructor - Creates new instance with default values.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use WaferLevelPackageBoardElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public WaferLevelPackageBoardElement() : base()
        {
            // Asks the service for a new element with its defaults; unlike the constructors that
            // take initial values, no TransactionScope surrounds this create.
            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement()"); }

            // Same retry loop as elsewhere: the helpers move the counter, and a successful create
            // breaks out.
            for (var nRetryAttemptCounter = 0;
                nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                    }
                    else
                    {
                        // Create takes no arguments, so the fields get the server's defaults
                        // through the returned contract rather than the initializers declared
                        // above.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("WaferLevelPackageBoardElement(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }

        }

        /// <summary>
        /// Constructor - Creates new instance with default values.
        /// </summary>
        public WaferLevelPackageBoardElement(Session session) : base(session)
        {
            // Session-bound form of the default create; every call below resolves through the
            // session given to base(session).
            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement()"); }

            // The loop ends on break, on a rethrown exception, or when the helpers have pushed the
            // counter to MaxNumberOfRetryAttempts.
            for (var nRetryAttemptCounter = 0;
                nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                    }
                    else
                    {
                        // The returned contract carries the new OID and the server defaults into
                        // LoadData.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (Exception exception)
                {
                    // Any exception other than a communication or socket failure is logged and
                    // rethrown, leaving the object without loaded data.
                    Logger.DoLog("WaferLevelPackageBoardElement(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }

        }

        /// <summary>
        /// Constructor - Creates new instance from specified data.
        /// </summary>
        internal WaferLevelPackageBoardElement(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement data, IObject parent, Session session) : base(session)
        {
            // SetParent runs before LoadData and the cache registration runs after it, so
            // AddToServerObjectSubObjectCache sees this object with the OID that SetOid gave it.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor - Creates new instance from specified data.
        /// </summary>
        internal WaferLevelPackageBoardElement(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Same order as the constructor above, but the parent is set with false, and the
            // association id is kept for OnUpdatedAssociation, which sends it to the service.
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor - Creates new instance based on a NotificationCreateSubObject notification.
        /// </summary>
        internal WaferLevelPackageBoardElement(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            // No data contract exists on this path; the notification goes to base(session,
            // notificationCreate), and the fields start from their declared initial values.
            SetParent(parent, false);
            
            // The type is set here directly because LoadData, which sets it on the other paths, is
            // not called.
            UpdateObjectType(ObjectType.WaferLevelPackageBoardElement);    
                    
            //Load Data from the notification
            if (notificationCreate.NotificationUpdate != null)
            {
                // Each packet of the embedded update goes through the same switch that handles
                // later update notifications.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

                        
            // The object counts as loaded even when the notification carried no update; every
            // field then keeps its initial value, such as orientation Value0 and denominators 1.0.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Constructor - Creates new instance that refers to a subobject.
        /// </summary>
        internal WaferLevelPackageBoardElement(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Builds a placeholder that refers to the sub-object only by association id; no
            // service call is made and the fields hold their initial values.
            SetParent(parent, false);
            
            UpdateObjectType(ObjectType.WaferLevelPackageBoardElement);
            
            _aid = aid;
            // Marked loaded at once, so a later LoadData on a resource object would return early
            // without applying its data.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion


        /// <summary>
        /// Typed entry point for the base class: data of any other contract type is ignored without
        /// error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // as yields null for a different contract type instead of throwing, which is what lets
            // the check below skip it.
            var dataWaferLevelPackageBoardElement = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement;

            if (dataWaferLevelPackageBoardElement != null)
            {
                LoadData(dataWaferLevelPackageBoardElement);
            }
        }
            
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.WaferLevelPackageBoardElement data)
        {
            // The lock serializes loads on this object, so a Reload and another load path cannot
            // interleave their field writes.
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten; ordinary objects
                // are reloaded on every call.
                if (IsLoaded && IsResourceObject)
                    return;
            
                // Logged at the default level on every load, not only when debug logging is on.
                Logger.DoLog("Loading WaferLevelPackageBoardElement with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are rewritten and is set back to true only
                // at the end of this block.
                IsLoaded = false;

                //Translate oid if we are connected remotely
                if (data.OID < 0)
                {
                    // A negative OID is replaced only when MapOids holds an entry for it: -7
                    // mapped to 1250 becomes 1250, while an unmapped -7 is kept. The new value is
                    // written into data.OID, so the caller's contract object changes too.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // Every registration below uses the OID set here, after any mapping.
                SetOid(data.OID);

                
                // Casting back from the integer the service sent; an integer with no matching enum
                // member is still stored, because an enum cast does no range check.
                _fieldBoardOrientation = (BoardOrientation)data.BoardOrientation_Int;
                _fieldExplicitOffsetX = data.ExplicitOffsetX;
                _fieldExplicitOffsetY = data.ExplicitOffsetY;
                _fieldMoldingCenterOffsetX = data.MoldingCenterOffsetX;
                _fieldMoldingCenterOffsetY = data.MoldingCenterOffsetY;
                _fieldMoldingFactorNumeratorX = data.MoldingFactorNumeratorX;
                _fieldMoldingFactorDenominatorX = data.MoldingFactorDenominatorX;
                _fieldMoldingFactorNumeratorY = data.MoldingFactorNumeratorY;
                _fieldMoldingFactorDenominatorY = data.MoldingFactorDenominatorY;

                // Registered under the OID set above, before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                
                base.LoadData(data);

                // The link is kept as an OID in the coupler and the cached board is dropped, so
                // the next read of GridBoard resolves it afresh for the new OID.
                _fieldGridBoardId.SetOID(data.GridBoard, SessionInstance);
                _fieldGridBoard = null;

                // Resource objects also go into the static cache; together with the early return
                // above, they keep their first-loaded values.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // The object type is set on every load, even though the constructors may have set
                // it already.
                UpdateObjectType(ObjectType.WaferLevelPackageBoardElement);
                // OnLoadDataComplete is called with the same contract once the fields, coupler,
                // caches and type are all in place.
                OnLoadDataComplete(data);   
                
                // Only now can a resource object's LoadData take the early return above.
                IsLoaded = true;
            }
        }

        public override void Reload()
        {
            // Fetches the current data for this OID, parent and server object from the service and
            // loads it into the fields.
            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement.Reload()"); }

            // Retries the fetch the same way the constructors retry a create.
            for (var nRetryAttemptCounter = 0;
                nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                    }
                    else
                    {
                        // Addressed by OID together with ParentId and ServerObjectId, like every
                        // per-object channel call in this class.
                        var data = GetChannel().Reload(OID,ParentId,ServerObjectId);
                        // For a resource object that is already loaded, LoadData returns early and
                        // the fetched data is dropped.
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (Exception exception)
                {
                    // Any error other than a communication or socket failure is logged and
                    // rethrown to the caller of Reload.
                    Logger.DoLog("WaferLevelPackageBoardElement.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Reference to the grid board.")
        /// </summary>
        [Documentation("Reference to the grid board.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValueAttribute(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public GridBoard GridBoard
        {
            // Resolves lazily: with the coupler holding OID 42 and no cached object, the first
            // read gets or creates the GridBoard proxy for 42 and caches it; with an empty
            // coupler, null is returned and nothing is cached.
            get
            {
                try
                {
                    // An already cached board is returned without looking at the coupler again.
                    if (_fieldGridBoard == null)
                    {
                        if (_fieldGridBoardId.IsLoaded)
                        {
                            _fieldGridBoard = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GridBoard>(SessionInstance, _fieldGridBoardId);
                        }
                    }
                    return _fieldGridBoard;
                }
                catch (Exception exception)
                {
                    // A failure while resolving the board is logged and rethrown rather than
                    // turned into null.
                    Logger.DoLog("WaferLevelPackageBoardElement:ProxyBiz.GridBoard GridBoard: Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }                
            }
            // Changes the link on the service, records the previous board for rollback and updates
            // both the object cache and the coupler.
            set
            {
                // No change when the same object is assigned, or when null is assigned and the
                // coupler holds no OID; assigning null while a board is linked but not yet
                // resolved still goes ahead.
                if ((_fieldGridBoard != null && _fieldGridBoard.Equals(value)) ||
                    (!_fieldGridBoardId.IsLoaded && value == null))
                {
                    return; //no value change
                }

                // The value is checked against this object's session before the transaction opens
                // and before any service call.
                ValidateObjectSessionInstances(value);

                // One transaction covers the service call and the local update for this
                // assignment.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    // Same retry loop as the other setters; the helpers move the counter.
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // A down service is probed first, and the assignment is sent on a
                            // later pass.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                
                                // Linking a board and clearing the link use different channel
                                // operations.
                                if (value != null)
                                {
                                    // The service is told first; the local fields change only
                                    // after it returns, so a thrown call leaves them as they were.
                                    GetChannel().set_GridBoardRef(OID,ParentId,ServerObjectId, value.OID);
                                    _fieldGridBoard = GridBoard;
                                    _fieldGridBoardId.SetOID(value.OID, SessionInstance);
                                    // The previous object is recorded, not the previous OID. It
                                    // is resolved from the old OID first, so an undo restores the
                                    // board rather than unlinking it.
                                    RollbackManager.Set(_fieldGridBoard, PropertyId.WaferLevelPackageBoardElement_GridBoardRef, this);
                                    _fieldGridBoard = value;
                                }
                                else
                                {
                                    // Clearing sends null through set_GridBoard; the rollback
                                    // record comes from the still-linked board that the next line
                                    // resolves.
                                    GetChannel().set_GridBoard(OID,ParentId,ServerObjectId, null);
                                    // Reading the property resolves the old board from the coupler
                                    // before the coupler is cleared on the next line.
                                    _fieldGridBoard = GridBoard;
                                    // OID 0 in the coupler is how an empty link is stored here.
                                    _fieldGridBoardId.SetOID(0, SessionInstance);
                                    // Recorded like the linking branch, so an undo relinks the old
                                    // board.
                                    RollbackManager.Set(_fieldGridBoard, PropertyId.WaferLevelPackageBoardElement_GridBoardRef, this);
                                    // Cleared last, after the rollback record has taken the old
                                    // object.
                                    _fieldGridBoard = null;
                                }
                                
                                // Marks the service healthy after the assignment went through.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Any other failure is logged and rethrown, leaving the link unchanged
                            // locally and skipping Commit.
                            Logger.DoLog("WaferLevelPackageBoardElement:ProxyBiz.GridBoard GridBoard: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // Commits the assignment once the loop has ended.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Dictates how board will oriented during placement operations.")
        /// </summary>
        [Documentation("Dictates how board will oriented during placement operations.")]
        [DefaultValueAttribute(BoardOrientation.Value0)]
        [Model(true)]
        public BoardOrientation BoardOrientation
        {
            get
            {
                // Returns the local copy without a service call; it changes only through LoadData,
                // the setter, update notifications or Undo.
                return _fieldBoardOrientation;
            }
            // Sends the new orientation, records the previous one for rollback and then stores it.
            set
            {
                // Equal values return early, so no service call, transaction or rollback record is
                // made.
                if (_fieldBoardOrientation.Equals(value))
                {
                    return; //no value change
                }

                // One transaction per change, committed after the loop.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    // The counter moves only through the helpers.
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // A down service is probed before the change is sent.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Sent as the integer value, matching the _Int contract member.
                                GetChannel().set_BoardOrientation_Int(OID,ParentId,ServerObjectId, (int)value);
                                
                                // The old value is recorded after the service accepted the new one
                                // and before the field changes; IUndo.Undo later reads it back
                                // from the operation.
                                RollbackManager.Set(_fieldBoardOrientation, PropertyId.WaferLevelPackageBoardElement_BoardOrientation, this);
                                _fieldBoardOrientation = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged with the property name and rethrown, so the local orientation
                            // stays unchanged.
                            Logger.DoLog("WaferLevelPackageBoardElement:ProxyBizTypes.BoardOrientation BoardOrientation: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // Commits once the loop has ended.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Determines the geometrical offset of the board in X- direction.")
        /// </summary>
        [Documentation("Determines the geometrical offset of the board in X- direction.")]
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ExplicitOffsetX
        {
            get
            {
                // Returns the cached value; no service call.
                return _fieldExplicitOffsetX;
            }
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so assigning
                // either one again counts as no change.
                if (_fieldExplicitOffsetX.Equals(value))
                {
                    return; //no value change
                }

                // Service call, rollback record and field update all happen inside this one scope.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    // Retried with the shared loop; break follows a successful call.
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // The same alive check guards every remote call in this class.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Channel first, rollback record second, field last: if
                                // set_ExplicitOffsetX throws, neither the rollback record nor the
                                // local value changes.
                                GetChannel().set_ExplicitOffsetX(OID,ParentId,ServerObjectId, value);
                                
                                // For example, changing 2.5 to 4.0 records 2.5 here, which Undo
                                // puts back.
                                RollbackManager.Set(_fieldExplicitOffsetX, PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetX, this);
                                _fieldExplicitOffsetX = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            // Connection failures are retried through the helper, not passed to
                            // the caller directly.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("WaferLevelPackageBoardElement:double ExplicitOffsetX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    // Commits after the loop, as in the other setters.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Determines the geometrical offset of the board in Y- direction.")
        /// </summary>
        [Documentation("Determines the geometrical offset of the board in Y- direction.")]
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ExplicitOffsetY
        {
            get
            {
                // Local copy; the service is not asked.
                return _fieldExplicitOffsetY;
            }
            set
            {
                // Equal values, including a repeated NaN, skip the service call and rollback
                // record.
                if (_fieldExplicitOffsetY.Equals(value))
                {
                    return; //no value change
                }

                // Scoped like the X offset; Commit is reached only without an exception.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Sent before the field changes, so the local value changes only
                                // after the service accepted it.
                                GetChannel().set_ExplicitOffsetY(OID,ParentId,ServerObjectId, value);
                                
                                // Records the value being replaced under the Y offset's property
                                // id, which Undo switches on.
                                RollbackManager.Set(_fieldExplicitOffsetY, PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetY, this);
                                _fieldExplicitOffsetY = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged and rethrown; the local Y offset keeps its old value.
                            Logger.DoLog("WaferLevelPackageBoardElement:double ExplicitOffsetY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Offset of the molding center in X direction in [mm].")
        /// </summary>
        [Documentation("Offset of the molding center in X direction in [mm].")]
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MoldingCenterOffsetX
        {
            get
            {
                // Local copy, filled by LoadData and kept current by notifications and the setter.
                return _fieldMoldingCenterOffsetX;
            }
            set
            {
                // No change, no call: repeated assignments cost nothing.
                if (_fieldMoldingCenterOffsetX.Equals(value))
                {
                    return; //no value change
                }

                // One transaction per change.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // The value is sent as given; there is no local range check.
                                GetChannel().set_MoldingCenterOffsetX(OID,ParentId,ServerObjectId, value);
                                
                                // The previous value is recorded only after the channel call
                                // returned.
                                RollbackManager.Set(_fieldMoldingCenterOffsetX, PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetX, this);
                                _fieldMoldingCenterOffsetX = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Any other exception is logged and rethrown to the caller.
                            Logger.DoLog("WaferLevelPackageBoardElement:double MoldingCenterOffsetX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Offset of the molding center in Y direction in [mm].")
        /// </summary>
        [Documentation("Offset of the molding center in Y direction in [mm].")]
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MoldingCenterOffsetY
        {
            get
            {
                // Local copy; no service call.
                return _fieldMoldingCenterOffsetY;
            }
            set
            {
                // Equal values return early.
                if (_fieldMoldingCenterOffsetY.Equals(value))
                {
                    return; //no value change
                }

                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Sent first; the field is updated only after the call returned.
                                GetChannel().set_MoldingCenterOffsetY(OID,ParentId,ServerObjectId, value);
                                
                                // The rollback record holds the value being replaced, keyed by the
                                // Y molding-center property id.
                                RollbackManager.Set(_fieldMoldingCenterOffsetY, PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetY, this);
                                _fieldMoldingCenterOffsetY = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged and rethrown; the field is untouched.
                            Logger.DoLog("WaferLevelPackageBoardElement:double MoldingCenterOffsetY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Numerator of the molding factor fraction in [mm] X axis.")
        /// </summary>
        [Documentation("Numerator of the molding factor fraction in [mm] X axis.")]
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MoldingFactorNumeratorX
        {
            get
            {
                // Local copy of the numerator in millimetres; the micrometre form is read from the
                // service by a separate property.
                return _fieldMoldingFactorNumeratorX;
            }
            set
            {
                // Equal values return early, so no rollback record is made.
                if (_fieldMoldingFactorNumeratorX.Equals(value))
                {
                    return; //no value change
                }

                // One transaction per change.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Any double is forwarded as given; numerator and denominator are
                                // set by separate calls.
                                GetChannel().set_MoldingFactorNumeratorX(OID,ParentId,ServerObjectId, value);
                                
                                // Recorded for Undo before the field takes the new value.
                                RollbackManager.Set(_fieldMoldingFactorNumeratorX, PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorX, this);
                                _fieldMoldingFactorNumeratorX = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged and rethrown; the local numerator keeps its old value.
                            Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorNumeratorX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Denominator of the molding factor fraction in [mm] X axis.")
        /// </summary>
        [Documentation("Denominator of the molding factor fraction in [mm] X axis.")]
        [DefaultValueAttribute(1)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MoldingFactorDenominatorX
        {
            get
            {
                // Local copy, 1.0 until data or a change arrives.
                return _fieldMoldingFactorDenominatorX;
            }
            set
            {
                // Equal values return early; for example assigning 1.0 to a fresh object makes no
                // call.
                if (_fieldMoldingFactorDenominatorX.Equals(value))
                {
                    return; //no value change
                }

                // One transaction per change.
                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Forwarded as given, with no local range check.
                                GetChannel().set_MoldingFactorDenominatorX(OID,ParentId,ServerObjectId, value);
                                
                                // The old denominator is recorded for Undo.
                                RollbackManager.Set(_fieldMoldingFactorDenominatorX, PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorX, this);
                                _fieldMoldingFactorDenominatorX = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged and rethrown to the caller.
                            Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorDenominatorX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Numerator of the molding factor fraction in [mm] Y axis.")
        /// </summary>
        [Documentation("Numerator of the molding factor fraction in [mm] Y axis.")]
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MoldingFactorNumeratorY
        {
            get
            {
                // Local copy; no service call.
                return _fieldMoldingFactorNumeratorY;
            }
            set
            {
                // Equal values return early.
                if (_fieldMoldingFactorNumeratorY.Equals(value))
                {
                    return; //no value change
                }

                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Sent before the field changes.
                                GetChannel().set_MoldingFactorNumeratorY(OID,ParentId,ServerObjectId, value);
                                
                                // Recorded under the Y numerator's property id.
                                RollbackManager.Set(_fieldMoldingFactorNumeratorY, PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorY, this);
                                _fieldMoldingFactorNumeratorY = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged and rethrown; the field keeps its old value.
                            Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorNumeratorY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// @CYRETIX_Documentation("Denominator of the molding factor fraction in [mm] Y axis.")
        /// </summary>
        [Documentation("Denominator of the molding factor fraction in [mm] Y axis.")]
        [DefaultValueAttribute(1)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MoldingFactorDenominatorY
        {
            get
            {
                // Local copy, 1.0 until data or a change arrives.
                return _fieldMoldingFactorDenominatorY;
            }
            set
            {
                // Equal values return early.
                if (_fieldMoldingFactorDenominatorY.Equals(value))
                {
                    return; //no value change
                }

                using (var transactionScope = new TransactionScope(SessionInstance))
                {
                    for (var nRetryAttemptCounter = 0;
                        nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                            }
                            else
                            {
                                // Forwarded as given.
                                GetChannel().set_MoldingFactorDenominatorY(OID,ParentId,ServerObjectId, value);
                                
                                // The old denominator goes to the rollback record before the field
                                // changes.
                                RollbackManager.Set(_fieldMoldingFactorDenominatorY, PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorY, this);
                                _fieldMoldingFactorDenominatorY = value;
                        
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logged and rethrown.
                            Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorDenominatorY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

		/// <summary>
		/// @CYRETIX_Documentation("Offset of board X-axis.")
		/// </summary>
		[Model(false)]
		public double OffsetX
		{
			// Computed by the service on every read and never cached; if the loop ends without a
			// successful call, the initial 0 is returned.
			get
			{
				var returnValue = (double)0;

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							// Nothing here derives the value from the explicit or molding-center
							// fields; the service returns it.
							returnValue = GetChannel().get_OffsetX(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						// Logged and rethrown; a read that fails this way returns nothing.
						Logger.DoLog("WaferLevelPackageBoardElement:double OffsetX: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
		}

		/// <summary>
		/// @CYRETIX_Documentation("Offset of board Y-axis.")
		/// </summary>
		[Model(false)]
		public double OffsetY
		{
			// Read from the service on every call; 0 if the loop ends without success.
			get
			{
				var returnValue = (double)0;

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							// The result is returned as the service sends it.
							returnValue = GetChannel().get_OffsetY(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("WaferLevelPackageBoardElement:double OffsetY: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
		}

		[Model(false)]
		public int MoldingFactorX
		{
			// The int result comes straight from the service; nothing here derives it from the
			// numerator and denominator fields.
			get
			{
				var returnValue = 0;

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							// Fetched on every read, so two reads can differ if the service state
							// changed in between.
							returnValue = GetChannel().get_MoldingFactorX(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("WaferLevelPackageBoardElement:int MoldingFactorX: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
		}

		[Model(false)]
		public int MoldingFactorY
		{
			// Same as the X form: fetched on each read, 0 if no call succeeds.
			get
			{
				var returnValue = 0;

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							// Returned unchanged from the service.
							returnValue = GetChannel().get_MoldingFactorY(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("WaferLevelPackageBoardElement:int MoldingFactorY: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
		}

		/// <summary>
		/// @CYRETIX_Documentation("Numerator of the molding factor fraction in [µm] X axis.")
		/// </summary>
		[Documentation("Numerator of the molding factor fraction in [µm] X axis.")]
		[Model(false)]
		public double MoldingFactorNumeratorXMicroMeter
        {
			// There is no local field for this value; each read and each write goes to the
			// service.
			get
			{
				var returnValue = (double)0;

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							// The service returns the micrometre value directly.
							returnValue = GetChannel().get_MoldingFactorNumeratorXMicroMeter(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorNumeratorXMicroMeter: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
			// No equality check and no RollbackManager record; the millimetre numerator field is
			// left as it was.
			set
			{
				// Still wrapped in a TransactionScope, committed after the loop.
				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (var nRetryAttemptCounter = 0;
						nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
							}
							else
							{
								// The only effect on this side is the service call itself.
								GetChannel().set_MoldingFactorNumeratorXMicroMeter(OID,ParentId,ServerObjectId, value);
								
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorNumeratorXMicroMeter: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					}

					transactionScope.Commit();
				}
            }
        }

		/// <summary>
		/// @CYRETIX_Documentation("Numerator of the molding factor fraction in [µm] Y axis.")
		/// </summary>
		[Documentation("Numerator of the molding factor fraction in [µm] Y axis.")]
		[Model(false)]
		public double MoldingFactorNumeratorYMicroMeter
        {
			// Read from the service each time; no local copy.
			get
			{
				var returnValue = (double)0;

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							// The micrometre Y numerator comes from the service directly.
							returnValue = GetChannel().get_MoldingFactorNumeratorYMicroMeter(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorNumeratorYMicroMeter: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
			// No equality check and no rollback record; the millimetre Y field is not touched.
			set
			{
				using (var transactionScope = new TransactionScope(SessionInstance))
				{
					for (var nRetryAttemptCounter = 0;
						nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
							}
							else
							{
								// Sent as given, with no local conversion.
								GetChannel().set_MoldingFactorNumeratorYMicroMeter(OID,ParentId,ServerObjectId, value);
								
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
						}
						catch (Exception exception)
						{
							Logger.DoLog("WaferLevelPackageBoardElement:double MoldingFactorNumeratorYMicroMeter: Got exception!", Logger.LogLevel.Error, exception);
							throw;
						}
					}

					transactionScope.Commit();
				}
            }
        }

		[Model(false)]
		public string AssembledPCBCountString
		{
			// Computed by the service on each read.
			get
			{
				// Starts as null, so a read that never succeeds returns null.
				var returnValue = default(string);

				for (var nRetryAttemptCounter = 0;
					nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
						}
						else
						{
							returnValue = GetChannel().get_AssembledPCBCountString(OID,ParentId,ServerObjectId);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("WaferLevelPackageBoardElement:string AssembledPCBCountString: Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}

				return returnValue;				
			}
		}

         /// <summary>
        /// @CYRETIX_Documentation("Reference to the Recipe.")
        /// </summary>
        [Model(false)]
        public Recipe Recipe
        {
            // Fetches the recipe data from the service on each read and maps it to a Recipe proxy
            // of this session.
            get
            {
                var data = default(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Recipe);

                for (var nRetryAttemptCounter = 0;
                    nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                        }
                        else
                        {
                            // The channel returns a data contract, not a proxy.
                            data = GetChannel().get_RecipeNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("WaferLevelPackageBoardElement:ProxyBiz.Recipe Recipe: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

				var returnValue = default(Recipe);
				// A null contract yields a null Recipe; otherwise GetOrCreateServer maps the
				// contract to a Recipe proxy in this session.
				if (data != null)
				{
					returnValue = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Recipe, Recipe>(SessionInstance, data);
				}

                return returnValue;
            }
        }

        protected override void OnUpdatedAssociation()
        {
            // Tells the service that the association this element belongs to has changed.
            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement.OnUpdatedAssociation()"); }

            for (var nRetryAttemptCounter = 0;
                nRetryAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttemptCounter);
                    }
                    else
                    {
                        // Sends the association id stored by the constructors as an int.
                        GetChannel().AssociationChanged_Int(OID,ParentId,ServerObjectId,(int)_aid);
                        
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttemptCounter, ex, SessionInstance);
                }
                catch (Exception exception)
                {
                    // Logged and rethrown to whichever base class code triggered the update.
                    Logger.DoLog("WaferLevelPackageBoardElement.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        private IWaferLevelPackageBoardElement GetChannel()
        {
            // Looked up on every call by interface name and session, so each session's operations
            // go through its own channel.
            return SessionManager.GetChannel<IWaferLevelPackageBoardElement>("IWaferLevelPackageBoardElement", SessionInstance);
        }

        #region Implements IProxy

        object IProxy.GetProxy()
        {
            // The proxy handed out is the service channel itself.
            return GetChannel();
        }

        #endregion

        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            var aid = (AssociationId)notificationCreate.AID_Int;

            // Every create notification goes to the custom hook; no property of this class holds
            // sub-objects for it to add.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Whether a deleted sub-object belonged here is decided entirely by the custom hook.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, and each carries a version that is passed to the
            // update helper along with the new value.
            foreach (var updatePacket in notificationUpdate.Packets)
            {
                var nVersion = updatePacket.Version;
                
                // The integer id selects which field the packet updates.
                var propertyId = (PropertyId)updatePacket.PropertyId_Int;
                switch (propertyId)
                {
                    case PropertyId.WaferLevelPackageBoardElement_GridBoardRef:
                        // A reference packet carries the new board's OID as an int; the helper
                        // receives both the cached board field and the coupler.
                        SetVersionAndUpdateReference<GridBoard>(PropertyId.WaferLevelPackageBoardElement_GridBoardRef, nVersion, ref _fieldGridBoard, _fieldGridBoardId, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_BoardOrientation:
                        // The packet value is cast back to the enum, as LoadData does with the
                        // integer member.
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_BoardOrientation, nVersion, ref _fieldBoardOrientation, (BoardOrientation)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetX:
                        // The cast unboxes, so NewValue must be a boxed double; a boxed int such
                        // as 5 would throw InvalidCastException instead of being converted.
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetX, nVersion, ref _fieldExplicitOffsetX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetY:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetY, nVersion, ref _fieldExplicitOffsetY, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetX:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetX, nVersion, ref _fieldMoldingCenterOffsetX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetY:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetY, nVersion, ref _fieldMoldingCenterOffsetY, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorX:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorX, nVersion, ref _fieldMoldingFactorNumeratorX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorX:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorX, nVersion, ref _fieldMoldingFactorDenominatorX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorY:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorY, nVersion, ref _fieldMoldingFactorNumeratorY, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorY:
                        SetVersionAndUpdate(PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorY, nVersion, ref _fieldMoldingFactorDenominatorY, (double)updatePacket.NewValue);
                        break;
                    default:
                        // Property ids not handled here go to the custom hook.
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }            
            }
        }

        public override IObject FindObject(int nOid)
        {
            // Stays null unless the search returns an object, which the finally block logs.
            var returnObject = default(IObject);

            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement[{1}]:FindObject({0})", nOid, OID); }

            try
            {
                // The work is done in InternalFindObject; this wrapper only adds logging.
                returnObject = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The finally block logs the outcome even when an exception is being rethrown, in
                // which case it reports that nothing was found.
                if (returnObject != null)
                {
                    Logger.DoLog("WaferLevelPackageBoardElement[{2}].FindObject({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("WaferLevelPackageBoardElement[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return returnObject;
        }

        public override IObject FindObjectDeep(int nOid)
        {
            // Same logging wrapper as FindObject, but around the search that also descends into
            // the grid board.
            var returnObject = default(IObject);

            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement[{1}]:FindObjectDeep({0})", nOid, OID); }

            try
            {
                // May create the grid board proxy as a side effect, since the deep search resolves
                // it.
                returnObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // Logs found or not found even on the exception path.
                if (returnObject != null)
                {
                    Logger.DoLog("WaferLevelPackageBoardElement[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("WaferLevelPackageBoardElement[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return returnObject;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before the try, because the finally block reads dictServerObjects.Count and
            // would otherwise throw a second exception.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }

            try
            {
                // The dictionary is filled in place; nothing is returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The count logged is the dictionary's total size, including entries the caller
                // added earlier.
                Logger.DoLog("WaferLevelPackageBoardElement[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Checked before calling the internal method, which adds to the list without checking.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                // Adds this element and whatever the hook contributes.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override IObject FindServerObject(int nServerObjectId)
        {
            // Searches by server object id, which here matches the grid board's OID.
            var returnObject = default(IObject);

            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement[{1}]:FindServerObject({0})", nServerObjectId, OID); }

            try
            {
                // Resolves the board if its OID matches, even if it was never read before.
                returnObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (returnObject != null)
                {
                    Logger.DoLog("WaferLevelPackageBoardElement[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("WaferLevelPackageBoardElement[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return returnObject;
        }

        public override bool IsReferencedInHierarchy(int nOid)
        {
            // False unless the internal check finds the OID here or through the grid board.
            bool returnValue = false;

            if (Logger.IsDebugEnabled)
            { Logger.DoLog("Starting WaferLevelPackageBoardElement[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }

            try
            {
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // Logged in finally, so a false result is also logged when an exception is
                // rethrown.
                Logger.DoLog("WaferLevelPackageBoardElement[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
            }

            return returnValue;
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is read; it carries the property id and the
            // value recorded by RollbackManager.Set. Undo changes local fields only and makes no
            // channel call.
            var p = operation[0];
            var propertyId = p.Id;
            var oldPropertyValue = p.Value;

            switch (propertyId)
            {

                case PropertyId.WaferLevelPackageBoardElement_GridBoardRef:
                    // Logs the current and recorded values before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldGridBoard + "] Orig Value = [" + 
                                 oldPropertyValue + "].", "Undo");

                    // The current board is kept so it can go back into the operation after the
                    // swap.
                    var currentGridBoard = _fieldGridBoard;
                    // The recorded object is null when no board was linked before the change; the
                    // coupler then gets OID 0.
                    _fieldGridBoard = (GridBoard)oldPropertyValue;
					if (_fieldGridBoard != null) 
                    { 
					    // The coupler follows the restored object, so a later lazy read of
					    // GridBoard resolves the same board.
					    _fieldGridBoardId.SetOID(_fieldGridBoard.OID,SessionInstance);
                    }
                    else 
                    { 
                        _fieldGridBoardId.SetOID(0, SessionInstance);
                    }

                    // The board being replaced becomes the operation's value.
                    oldPropertyValue = currentGridBoard;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_BoardOrientation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldBoardOrientation + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentBoardOrientation = _fieldBoardOrientation;
                    // The recorded value is unboxed as the enum and replaces the current
                    // orientation.
                    _fieldBoardOrientation = (BoardOrientation)oldPropertyValue;
                    // The orientation being replaced goes back into the operation.
                    oldPropertyValue = currentBoardOrientation;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldExplicitOffsetX + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentExplicitOffsetX = _fieldExplicitOffsetX;
                    // Trace: ExplicitOffsetX went from 2.5 to 4.0, so p.Value is 2.5; after this
                    // case the field is 2.5 and p.Value is 4.0.
                    _fieldExplicitOffsetX = (double)oldPropertyValue;
                    oldPropertyValue = currentExplicitOffsetX;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_ExplicitOffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldExplicitOffsetY + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentExplicitOffsetY = _fieldExplicitOffsetY;
                    // Same swap for the Y offset; the unboxing cast requires that the recorded
                    // value is a double.
                    _fieldExplicitOffsetY = (double)oldPropertyValue;
                    oldPropertyValue = currentExplicitOffsetY;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldMoldingCenterOffsetX + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentMoldingCenterOffsetX = _fieldMoldingCenterOffsetX;
                    // Restores the recorded X molding-center offset and keeps the replaced value
                    // for the operation.
                    _fieldMoldingCenterOffsetX = (double)oldPropertyValue;
                    oldPropertyValue = currentMoldingCenterOffsetX;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_MoldingCenterOffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldMoldingCenterOffsetY + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentMoldingCenterOffsetY = _fieldMoldingCenterOffsetY;
                    // Same swap for the Y molding-center offset.
                    _fieldMoldingCenterOffsetY = (double)oldPropertyValue;
                    oldPropertyValue = currentMoldingCenterOffsetY;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldMoldingFactorNumeratorX + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentMoldingFactorNumeratorX = _fieldMoldingFactorNumeratorX;
                    // Restores the X numerator; the micrometre form has no case here.
                    _fieldMoldingFactorNumeratorX = (double)oldPropertyValue;
                    oldPropertyValue = currentMoldingFactorNumeratorX;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldMoldingFactorDenominatorX + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentMoldingFactorDenominatorX = _fieldMoldingFactorDenominatorX;
                    // Restores the X denominator, with the same swap.
                    _fieldMoldingFactorDenominatorX = (double)oldPropertyValue;
                    oldPropertyValue = currentMoldingFactorDenominatorX;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_MoldingFactorNumeratorY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldMoldingFactorNumeratorY + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentMoldingFactorNumeratorY = _fieldMoldingFactorNumeratorY;
                    // Restores the Y numerator.
                    _fieldMoldingFactorNumeratorY = (double)oldPropertyValue;
                    oldPropertyValue = currentMoldingFactorNumeratorY;
                    break;                

                case PropertyId.WaferLevelPackageBoardElement_MoldingFactorDenominatorY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + 
                                 propertyId + "] Value ] [" + _fieldMoldingFactorDenominatorY + "] Orig Value = [" +
                                 oldPropertyValue + "].", "Undo");

                    var currentMoldingFactorDenominatorY = _fieldMoldingFactorDenominatorY;
                    // Restores the Y denominator.
                    _fieldMoldingFactorDenominatorY = (double)oldPropertyValue;
                    oldPropertyValue = currentMoldingFactorDenominatorY;
                    break;                

                default:
                    // Unhandled ids go to OnCustomUndo, whose return value is stored back just
                    // like the swapped values above.
                    oldPropertyValue = OnCustomUndo(propertyId, oldPropertyValue);
                    break;
            }
            // Writing the replaced value back means applying the same operation a second time
            // restores the state that the first call undid.
            p.Value = oldPropertyValue;
        }

        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Matches only this element's own OID; the grid board is not searched here, unlike
                // InternalFindObjectDeep.
                if (OID == nOid)
                {
                    return this;
                }

                var returnObject = default(IObject);

                // Everything beyond this element is left to the hook.
                returnObject = OnInternalFindObject(nOid);

                return returnObject;
            }
            catch (Exception exception)
            {
                // Logged and rethrown to the public wrapper.
                Logger.DoLog("WaferLevelPackageBoardElement.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }

        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                var returnObject = default(IObject);

                // This element is checked before anything is resolved.
                if (OID == nOid)
                {
                    return this;
                }

                // The board is resolved even if it was never read, so a deep search can create its
                // proxy as a side effect.
                if (_fieldGridBoard == null && _fieldGridBoardId.IsLoaded)
                {
                        _fieldGridBoard = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GridBoard>(SessionInstance, _fieldGridBoardId);
                    }
                if (_fieldGridBoard != null)
                {
                    // The board's own subtree is searched before the board's own OID is compared.
                    returnObject = _fieldGridBoard.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    
                    // Reached only when the board's subtree search found nothing.
                    if (_fieldGridBoard.OID == nOid)
                    {
                        return _fieldGridBoard;
                    }
                }

                // The hook is asked only if neither this element nor the board matched.
                returnObject = OnInternalFindObjectDeep(nOid);

                return returnObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                var returnObject = default(IObject);

                // Matches on the coupler's OID, so the board does not need to be resolved yet;
                // coupler OID 42 and nServerObjectId 42 resolve and return the board.
                if (_fieldGridBoardId.IsLoaded && _fieldGridBoardId.OID == nServerObjectId)
                {
                    if (_fieldGridBoard == null)
                    {
                        // Resolved only once the id has matched, so a search for another id does
                        // not create the board.
                        _fieldGridBoard = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GridBoard>(SessionInstance, _fieldGridBoardId);
                    }

                    // Logs the type of the object found.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldGridBoard.ObjectType);
                    return _fieldGridBoard;
                }

                // With no board match, the hook decides.
                returnObject = OnInternalFindServerObject(nServerObjectId);

                return returnObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before the board is recorded: called with level 0, the board
                // is stored at level 1 and its own children are gathered from level 1.
                nHierarchyLevel++;

                // With bOnlyIncludeLoaded true, an unresolved board is skipped rather than
                // created.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldGridBoard == null && _fieldGridBoardId.IsLoaded)
                    {
                        _fieldGridBoard = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GridBoard>(SessionInstance, _fieldGridBoardId);
                    }
                }

                // Only a board that reports itself as a server object is recorded and descended
                // into.
                if (_fieldGridBoard != null && _fieldGridBoard.IsServerObject)
                {
                    // A board already in the dictionary keeps its first level, but its children
                    // are still gathered again.
                    if (!dictServerObjects.ContainsKey(_fieldGridBoard))
                    {
                        dictServerObjects.Add(_fieldGridBoard, nHierarchyLevel);
                    }
                    _fieldGridBoard.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The hook receives the raised level as well.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This element itself is the entry added before the hook adds its own.
                childObjects.Add(this);
            
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this element's own OID counts as referenced.
                if (OID == nOid)
                {
                    return true;
                }
                // Unlike the deep find, an unresolved board is not created here; only a board
                // already cached in _fieldGridBoard is checked, and then the hook decides.
                if (_fieldGridBoard != null)
                {
                    // The board's hierarchy is checked before the board's own OID.
                    if (_fieldGridBoard.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (_fieldGridBoard.OID == nOid)
                    {
                        return true;
                    }
                }
                // Gives the final answer when neither this element nor a cached board matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("WaferLevelPackageBoardElement.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
    }
}
