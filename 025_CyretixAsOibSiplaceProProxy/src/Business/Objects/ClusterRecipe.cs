/*
 * Proxies a cluster recipe that lives on a remote service. Constructors create the recipe there,
 * and properties either read locally cached fields or call the service channel that SessionManager
 * hands out. Every remote call sits in the same retry loop: it probes a channel marked dead,
 * passes CommunicationException and SocketException to ReliableChannelHelper, and logs and
 * rethrows anything else. Cached setters call the service, then record the old value with
 * RollbackManager, then update the cache, so IUndo.Undo can swap it back. LoadData and update
 * notifications refill the cache, and two board references held as couplers are resolved lazily
 * into Board objects for the find and hierarchy walks.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Runtime.Serialization;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using System.ComponentModel;
using ProxyArch=Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyTypes=Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyBiz=Cyretix.As.Oib.SiplacePro.Proxy.Business;
using ProxyBizTypes=Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using DataContractA=Cyretix.As.Oib.SiplacePro.Contracts.Data;
using DataContractsA=Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ServiceContract=Cyretix.As.Oib.SiplacePro.Contracts.Service;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Cluster recipe object (optimizer parameter for placing boards)
    /// </summary>
    [Serializable]
    public sealed partial class ClusterRecipe : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Gets/sets quantity of PCB's (Printed Circuit Boards) to be produced.  Default: 1.
        /// Note: -1 indicates an infinite number of boards shall be produced.
        /// Caution: Do not use '0' as it is not used by optimization.
        /// on DEK, BoardStopCount
        /// - [0, 500]
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Quantity of PCB's (Printed Circuit Boards) to be produced.  Default: 1.Note: -1 indicates an infinite number of boards shall be produced. Caution: Do not use '0' as it is not used by optimization.on DEK, BoardStopCount--[0, 500]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int LotSize
        {
            // Unlike the other cached properties, LotSize asks the service on every read; the
            // field only holds the latest answer so the setter's equality check and Undo have
            // something to work with.
            get
            {
                // The cache is cleared to 0 before the call. If the loop ends without a successful
                // call and without an exception escaping, the getter returns 0, and the next
                // setter comparison is made against 0 rather than the last known lot size.
                _fieldLotSize = default(int);

                // The loop has no increment clause: i changes only through the ref argument passed
                // to ReliableChannelHelper. The number of attempts therefore depends on what those
                // helpers do with it and on MaxNumberOfRetryAttempts. The loop is left by break on
                // success, by a rethrown exception, or when i has reached the limit.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    // Only CommunicationException and SocketException lead to another attempt. Any
                    // other exception is final. The specific catches must stay above the
                    // catch-all, which the compiler enforces.
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // A channel marked dead is probed instead of called. The probe is
                            // skipped while the session is initializing, so calls made during
                            // initialization go straight to the channel even when IsServiceAlive
                            // is false.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            // continue goes back to the loop condition with whatever value the
                            // probe left in i. The service call below is not attempted in this
                            // pass; the next pass repeats the alive check first.
                            continue;
                        }

                        //Call the server to get the value
                        _fieldLotSize = this.GetChannel().get_LotSize(OID, ParentId, ServerObjectId);

                        // A successful round trip marks the service alive, so later calls on the
                        // same session skip the probe until a communication failure changes the
                        // flag again.
                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                    catch (CommunicationException exc)
                    {
                        // The helper receives the attempt counter by reference. After it returns
                        // without throwing, the whole attempt is repeated from the alive check
                        // onward, including a fresh channel lookup through GetChannel.
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        // Socket failures take exactly the same path as WCF communication
                        // failures, sharing the one attempt counter.
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        // Anything other than the two communication exceptions is logged at error
                        // level and then rethrown. The bare throw keeps the original stack trace
                        // for the caller.
                        Logger.DoLog("ClusterRecipe:int LotSize: Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }

                // Returns the value from the last successful call, or 0 if none succeeded in this
                // read.
                return _fieldLotSize;
            }
            // The equality check uses the cache, which the getter, LoadData, an update
            // notification or Undo last wrote. Assigning the value the server already holds costs
            // no call only if the cache agrees with it.
            set
            {
                //Check if value already exists.
                if (_fieldLotSize.Equals(value))
                    return;

                // The scope brackets the service call and the undo record. Commit is reached only
                // when no exception escapes the loop. A rethrown failure leaves the scope
                // uncommitted when the using block disposes it.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            //Call the server to set the value
                            this.GetChannel().set_LotSize(OID, ParentId, ServerObjectId, value);

                            // The old value is recorded only after the service accepted the new
                            // one, so a failed call leaves neither an undo entry nor a changed
                            // cache. Example: cache 5, value 10 gives a rollback entry holding 5,
                            // then the cache becomes 10.
                            RollbackManager.Set(_fieldLotSize, ProxyTypes.PropertyId.ClusterRecipe_LotSize, this);

                            // The cache is written last, after the undo record has captured the
                            // previous value; swapping these two lines would record the new value
                            // as the one to restore.
                            _fieldLotSize = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:int LotSize: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Commit also runs when the loop runs out of attempts without a successful
                    // call. In that case no undo entry was written and the cache still holds the
                    // old lot size.
                    transactionScope.Commit();

                }
            }
        }


        /// <summary>
        /// Runs after the runtime has rebuilt the object graph from a serialized stream.
        /// Constructors are not run by that process, so the session link, cache entry and parent
        /// links are restored here instead.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Order matters: the session is attached before _session is tested and used for the
            // cache registration below.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects go into the static non-server cache, keyed by OID. Without a
            // session, registration is skipped, but parent links are still restored on the next
            // line.
            if ((_session != null) && (IsResourceObject))
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// NOTE: This constructor only works when connecting to one SPI adapter.
        /// Please use ClusterRecipe(ProxyArch.Session session) if you
        /// are connecting to more than one adapter.
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterRecipe(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterRecipe
        (
        )
        {
            // Checking IsDebugEnabled first avoids the logging call entirely when debug output is
            // off.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ClusterRecipe()", Logger.Empty);
            }

            // Same retry loop as the properties. Here a failure that exhausts the attempts leaves
            // the constructed object without server data, because LoadData never ran.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    //Make sure connection channel is open. If it's not perform a forced
                    //check if the channel is alive.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    // Create asks the service for a new object, and LoadData fills the OID and
                    // every cached field from the reply. A retried attempt calls Create again.
                    LoadData(this.GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

                    break;

                }
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                }
                catch (SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }

            }
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public ClusterRecipe
        (
            Session session
        ) : base(session)
        {
            // Same debug-only trace as the parameterless constructor.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ClusterRecipe()", Logger.Empty);
            }

            // The loop uses the session given to the base constructor, so all retries and the
            // alive probe go through that session's channel and state.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    //Make sure connection channel is open. If it's not perform a forced
                    //check if the channel is alive.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    // Creation and loading work as in the parameterless constructor, but the
                    // channel comes from the session passed in.
                    LoadData(this.GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

                    break;

                }
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                }
                catch (SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                }
                catch (Exception znoEx)
                {
                    // The logged signature names the session overload so failures of the two plain
                    // constructors can be told apart in the log.
                    Logger.DoLog("ClusterRecipe(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }

            }
        }

        /// <summary>
        /// Contructor used for creating a new object locally before it is created on the server.  Once all the properties
        /// are set the save method must be called to save object on the server.
        /// </summary>
        /// <remarks>
        /// NOTE: This constructor only works when connecting to one SPI adapter.
        /// Please use ClusterRecipe(ProxyArch.Session session) if you
        /// are connecting to more than one adapter.
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterRecipe(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterRecipe
        (
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoardRef, 
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoard2Ref, 
            ProxyBizTypes.BoardOrientation? objBoardOrientation, 
            ProxyBizTypes.BoardOrientation? objBoard2Orientation, 
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSide, 
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoard2Side, 
            int? nLotSize, 
            string strName, 
            ProxyBizTypes.ConveyorLaneType? objConveyorLane, 
            double? dCombinedBoardLength, 
            double? dCombinedBoardWidth, 
            bool? bOmit
        )
        {
            // The debug line is a fixed string, not a formatted dump of the argument values.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting ClusterRecipe(objBoardRef==null?0:objBoardRef.OID,objBoard2Ref==null?0:objBoard2Ref.OID,(DataContractBizTypes.BoardOrientation)(int)objBoardOrientation,(DataContractBizTypes.BoardOrientation)(int)objBoard2Orientation,(DataContractBizTypes.BoardSide)(int)objBoardSide,(DataContractBizTypes.BoardSide)(int)objBoard2Side,nLotSize,strName,(DataContractBizTypes.ConveyorLaneType)(int)objConveyorLane,dCombinedBoardLength,dCombinedBoardWidth,bOmit)", Logger.Empty);
            }

            // Unlike the plain constructors, initial-data creation runs inside a transaction
            // scope, committed only when no exception escapes the loop.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {

                // Each attempt repeats the alive check, the data build and the create call.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The data contract is rebuilt on every attempt, so a retry sends the same
                        // initial values again rather than a partly filled object.
                        DataContractA.Business.Objects.ClusterRecipe objData = new DataContractA.Business.Objects.ClusterRecipe();

                        // Boards are sent by OID only. A null board leaves the contract's
                        // reference at whatever value the contract type starts with.
                        if (objBoardRef != null)
                        {
                            objData.BoardRef = objBoardRef.OID;
                        }

                        if (objBoard2Ref != null)
                        {
                            objData.Board2Ref = objBoard2Ref.OID;
                        }

                        // Each nullable argument is copied only when it has a value, so the caller
                        // chooses which properties the server receives. Enums are sent as their
                        // integer values through the _Int members.
                        if (objBoardOrientation.HasValue)
                        {
                            objData.BoardOrientation_Int = (int)objBoardOrientation;
                        }

                        if (objBoard2Orientation.HasValue)
                        {
                            objData.Board2Orientation_Int = (int)objBoard2Orientation;
                        }

                        if (objBoardSide.HasValue)
                        {
                            objData.BoardSide_Int = (int)objBoardSide;
                        }

                        if (objBoard2Side.HasValue)
                        {
                            objData.Board2Side_Int = (int)objBoard2Side;
                        }

                        // A null lot size leaves the contract's own starting value in place; it is
                        // not replaced by the proxy field's 0.
                        if (nLotSize.HasValue)
                        {
                            objData.LotSize = nLotSize.Value;
                        }

                        // The name is skipped only when null; an empty string is sent as given.
                        if (strName != null)
                        {
                            objData.Name = strName;
                        }

                        if (objConveyorLane.HasValue)
                        {
                            objData.ConveyorLane_Int = (int)objConveyorLane;
                        }

                        // Length and width are copied without any range check; the RangeValue
                        // attribute on the properties is not applied here.
                        if (dCombinedBoardLength.HasValue)
                        {
                            objData.CombinedBoardLength = dCombinedBoardLength.Value;
                        }

                        if (dCombinedBoardWidth.HasValue)
                        {
                            objData.CombinedBoardWidth = dCombinedBoardWidth.Value;
                        }

                        if (bOmit.HasValue)
                        {
                            objData.Omit = bOmit.Value;
                        }

                        // CreateWithInitialData returns the server's view of the new object, and
                        // LoadData copies that into the cache. The cached fields therefore show
                        // what the server stored, not simply the arguments.
                        LoadData(this.GetChannel().CreateWithInitialData(objData));

                        // Marked alive only after the reply has been loaded; a failure inside
                        // LoadData propagates through the catch-all and is not retried.
                        SessionInstance.IsServiceAlive = true;

                        break;

                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        Logger.DoLog("ClusterRecipe(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoardRef,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoard2Ref,ProxyBizTypes.BoardOrientation? objBoardOrientation,ProxyBizTypes.BoardOrientation? objBoard2Orientation,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSide,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoard2Side,int? nLotSize,string strName,ProxyBizTypes.ConveyorLaneType? objConveyorLane,double? dCombinedBoardLength,double? dCombinedBoardWidth,bool? bOmit): Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }

                // Commit follows the loop whether it ended by a successful break or by exhausting
                // its attempts.
                transactionScope.Commit();

            }
        }

        /// <summary>
        /// Contructor used for creating a new object locally before it is created on the server.  Once all the properties
        /// are set the save method must be called to save object on the server.
        /// </summary>
        public ClusterRecipe
        (
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoardRef, 
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoard2Ref, 
            ProxyBizTypes.BoardOrientation? objBoardOrientation, 
            ProxyBizTypes.BoardOrientation? objBoard2Orientation, 
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSide, 
            global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoard2Side, 
            int? nLotSize, 
            string strName, 
            ProxyBizTypes.ConveyorLaneType? objConveyorLane, 
            double? dCombinedBoardLength, 
            double? dCombinedBoardWidth, 
            bool? bOmit,
            Session session
        ) : base(session)
        {
            // Same debug-only trace as the overload without a session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(@"Starting ClusterRecipe(objBoardRef==null?0:objBoardRef.OID,objBoard2Ref==null?0:objBoard2Ref.OID,(DataContractBizTypes.BoardOrientation)(int)objBoardOrientation,(DataContractBizTypes.BoardOrientation)(int)objBoard2Orientation,(DataContractBizTypes.BoardSide)(int)objBoardSide,(DataContractBizTypes.BoardSide)(int)objBoard2Side,nLotSize,strName,(DataContractBizTypes.ConveyorLaneType)(int)objConveyorLane,dCombinedBoardLength,dCombinedBoardWidth,bOmit)", Logger.Empty);
            }

            // The scope is opened on the session passed to the base constructor, so the creation
            // belongs to that session's transaction.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {

                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // Field-by-field copy identical to the overload without a session; a
                        // property added to one must be added to the other, or the two
                        // constructors will send different data.
                        DataContractA.Business.Objects.ClusterRecipe objData = new DataContractA.Business.Objects.ClusterRecipe();

                        // Board references are sent by OID. The referenced Board objects are not
                        // checked against this session here.
                        if (objBoardRef != null)
                        {
                            objData.BoardRef = objBoardRef.OID;
                        }

                        if (objBoard2Ref != null)
                        {
                            objData.Board2Ref = objBoard2Ref.OID;
                        }

                        if (objBoardOrientation.HasValue)
                        {
                            objData.BoardOrientation_Int = (int)objBoardOrientation;
                        }

                        if (objBoard2Orientation.HasValue)
                        {
                            objData.Board2Orientation_Int = (int)objBoard2Orientation;
                        }

                        if (objBoardSide.HasValue)
                        {
                            objData.BoardSide_Int = (int)objBoardSide;
                        }

                        if (objBoard2Side.HasValue)
                        {
                            objData.Board2Side_Int = (int)objBoard2Side;
                        }

                        // nLotSize.Value is read only when HasValue is true, so a null argument
                        // never throws here.
                        if (nLotSize.HasValue)
                        {
                            objData.LotSize = nLotSize.Value;
                        }

                        if (strName != null)
                        {
                            objData.Name = strName;
                        }

                        if (objConveyorLane.HasValue)
                        {
                            objData.ConveyorLane_Int = (int)objConveyorLane;
                        }

                        if (dCombinedBoardLength.HasValue)
                        {
                            objData.CombinedBoardLength = dCombinedBoardLength.Value;
                        }

                        if (dCombinedBoardWidth.HasValue)
                        {
                            objData.CombinedBoardWidth = dCombinedBoardWidth.Value;
                        }

                        if (bOmit.HasValue)
                        {
                            objData.Omit = bOmit.Value;
                        }

                        // The server reply, not the argument list, becomes the cached state.
                        LoadData(this.GetChannel().CreateWithInitialData(objData));

                        SessionInstance.IsServiceAlive = true;

                        break;

                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        Logger.DoLog("ClusterRecipe(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoardRef,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board objBoard2Ref,ProxyBizTypes.BoardOrientation? objBoardOrientation,ProxyBizTypes.BoardOrientation? objBoard2Orientation,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSide,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoard2Side,int? nLotSize,string strName,ProxyBizTypes.ConveyorLaneType? objConveyorLane,double? dCombinedBoardLength,double? dCombinedBoardWidth,bool? bOmit, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }

                // Skipped when an exception is rethrown out of the loop, so the scope is disposed
                // uncommitted.
                transactionScope.Commit();

            }
        }

            /// <summary>
            /// Wraps data the server has already sent for a sub-object of parent; no service call
            /// is made. This is the only constructor here that passes true to SetParent.
            /// </summary>
            internal ClusterRecipe
            (
                DataContractA.Business.Objects.ClusterRecipe data, 
                IObject parent, 
                Session session
            )
                : base(session)
            {
                // The parent is attached before LoadData, and the sub-object cache registration
                // comes last, after LoadData has set the OID.
                SetParent(parent, true);

                LoadData(data);

                // Registration uses the parent passed in, after all cached fields are filled.
                AddToServerObjectSubObjectCache(parent);
            }

            /// <summary>
            /// Same as the previous constructor, but it also keeps the association ID and passes
            /// false to SetParent.
            /// </summary>
            internal ClusterRecipe
            (
                DataContractA.Business.Objects.ClusterRecipe data, 
                IObject parent, 
                ProxyTypes.AssociationId aid, 
                Session session
            )
                : base(session)
            {
                SetParent(parent, false);

                LoadData(data);

                // _aid is stored after loading and is what OnUpdatedAssociation later sends to the
                // service.
                _aid = aid;

                AddToServerObjectSubObjectCache(parent);
            }

            /// <summary>
            /// Builds the proxy from a create notification. The base constructor receives the
            /// notification itself, and this class fills in what it can from the embedded update.
            /// </summary>
            internal ClusterRecipe
            (
                IObject parent, 
                DataContractsA.Notifications.NotificationCreateSubObject notificationCreate, 
                Session session
            )
                : base(session, notificationCreate)
            {
                SetParent(parent, false);

                // The object type is set explicitly because LoadData, which would otherwise set
                // it, is not called on this path.
                UpdateObjectType(ProxyTypes.ObjectType.ClusterRecipe);

                // An embedded update is applied through the same packet handler as live
                // notifications. Cached fields not named in any packet keep their field
                // initializer values.
                if (notificationCreate.NotificationUpdate != null)
                {
                    ProcessUpdateNotification(notificationCreate.NotificationUpdate);
                }

                // IsLoaded is set only after the packets are applied. For a resource object, this
                // makes later LoadData calls return early.
                IsLoaded = true;

                AddToServerObjectSubObjectCache(parent);
            }

            /// <summary>
            /// No data is loaded: every cached field keeps its initializer value, and both board
            /// couplers stay as constructed. Because IsLoaded is still set, LoadData will return
            /// early for this object if it is a resource object.
            /// </summary>
            internal ClusterRecipe
            (
                IObject parent, 
                ProxyTypes.AssociationId aid, 
                Session session
            )
                : base(session)
            {
                SetParent(parent, false);

                UpdateObjectType(ProxyTypes.ObjectType.ClusterRecipe);

                // The association ID is the only state taken from the arguments besides the
                // parent.
                _aid = aid;

                IsLoaded = true;

                AddToServerObjectSubObjectCache(parent);
            }

            /// <summary>
            /// Entry point for base-typed data. Anything that is not a ClusterRecipe contract,
            /// including null, is ignored without error.
            /// </summary>
            internal override void LoadDataFromBase
            (
                DataContractsA.BaseClasses.ObjectBase data
            )
            {
                // The as-cast yields null for any other contract type instead of throwing.
                DataContractA.Business.Objects.ClusterRecipe objData = data as DataContractA.Business.Objects.ClusterRecipe;

                if (objData != null)
                {
                    LoadData(objData);
                }
            }

            /// <summary>
            /// Copies a full server snapshot into the cache. It is called by the constructors,
            /// Reload and LoadDataFromBase.
            /// </summary>
            internal void LoadData
            (
                DataContractA.Business.Objects.ClusterRecipe data
            )
            {
                // The lock on LockObject serializes LoadData calls on this object. Property
                // getters do not take it, so they can read the fields while a load is in progress.
                lock (this.LockObject)
                {
                    // A resource object is loaded once. Later calls, including those from Reload,
                    // return here and keep the existing cache.
                    if (this.IsLoaded && IsResourceObject)
                        return;

                    // Logged before the OID mapping below, so a temporary negative OID is what
                    // appears in this line.
                    Logger.DoLog("Loading ClusterRecipe with OID: {0}", data.OID);

                    // IsLoaded stays false for the whole fill. If an exception escapes part way,
                    // the object is left marked as not loaded, with some fields already
                    // overwritten.
                    this.IsLoaded = false;

                    // Negative OIDs are looked up in the session's OID map. A mapped one is
                    // rewritten in the data object itself. Example: data.OID -3 with MapOids[-3] =
                    // 812 gives SetOid(812). An unmapped negative OID is kept unchanged.
                    if (data.OID < 0)
                    {
                        if (SessionInstance.MapOids.ContainsKey(data.OID))
                            data.OID = SessionInstance.MapOids[data.OID];
                    }

                    // Every later step, including the cache registrations, uses the OID set here.
                    SetOid(data.OID);

                    // Enum fields are cast straight from the contract's integers without range
                    // checks. An integer with no named member is still stored as that enum value.
                    _fieldBoardOrientation = (ProxyBizTypes.BoardOrientation)data.BoardOrientation_Int;

                    _fieldBoard2Orientation = (ProxyBizTypes.BoardOrientation)data.Board2Orientation_Int;

                    _fieldBoardSide = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)data.BoardSide_Int;

                    _fieldBoard2Side = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)data.Board2Side_Int;

                    // LotSize is cached here even though its getter asks the service again on each
                    // read.
                    _fieldLotSize = data.LotSize;

                    // The name is taken as sent and may be null if the contract carries none.
                    _fieldName = data.Name;

                    _fieldConveyorLane = (ProxyBizTypes.ConveyorLaneType)data.ConveyorLane_Int;

                    _fieldCombinedBoardLength = data.CombinedBoardLength;

                    _fieldCombinedBoardWidth = data.CombinedBoardWidth;

                    _fieldOmit = data.Omit;

                    // LotSizeCountUnit has no setter. LoadData and update notifications are the
                    // only places its cached value changes.
                    _fieldLotSizeCountUnit = (ProxyBizTypes.LotSizeCountUnit)data.LotSizeCountUnit_Int;

                    // Registered under the OID just set, before base.LoadData runs.
                    SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                    base.LoadData(data);

                    // Each coupler gets the new board OID, and the resolved Board is dropped. The
                    // next BoardRef read then resolves it afresh instead of returning a board from
                    // before this load.
                    this._fieldBoardRefId.SetOID(data.BoardRef, this.SessionInstance);
                    this._fieldBoardRef = null;

                    // Board2 is reset the same way: coupler first, then the cached instance
                    // cleared.
                    this._fieldBoard2RefId.SetOID(data.Board2Ref, this.SessionInstance);
                    this._fieldBoard2Ref = null;

                    // Resource objects are also registered in the static non-server cache, as
                    // after deserialization.
                    if (IsResourceObject)
                    {
                        SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                    }

                    UpdateObjectType(ProxyTypes.ObjectType.ClusterRecipe);

                    // The completion hook runs before IsLoaded turns true, so it still sees the
                    // object as loading.
                    OnLoadDataComplete(data);

                    IsLoaded = true;

                }

            }

            /// <summary>
            /// Fetches the current server state by OID, parent ID and server object ID, then hands
            /// it to LoadData. For a resource object that is already loaded, LoadData returns early
            /// and the fetched data is not applied.
            /// </summary>
            public override void Reload
            (
            )
            {

                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe.Reload()", Logger.Empty);
                }

                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The reply replaces every cached field, including both board OIDs,
                        // through LoadData.
                        DataContractA.Business.Objects.ClusterRecipe objData = this.GetChannel().Reload(OID, ParentId, ServerObjectId);

                        LoadData(objData);

                        SessionInstance.IsServiceAlive = true;

                        break;

                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        Logger.DoLog("ClusterRecipe.Reload(): Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }
            }
            /// <summary>
        /// This object property links to a board object.  Use this type of link to maintain a live connection with a specified board object.
        /// </summary>
        [Documentation(@"This object property links to a board object.  Use this type of link to maintain a live connection with a specified board object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board BoardRef
        {
            // Resolves lazily. On the first read after a load, the Board is obtained from the
            // coupler and cached. With a coupler that is not loaded, null is returned and nothing
            // is cached.
            get
            {
                try
                {

                    // A cached instance is returned as is; the coupler is consulted only when the
                    // field is null.
                    if (this._fieldBoardRef == null)
                    {
                        if (this._fieldBoardRefId.IsLoaded)
                        {
                            // The helper returns an existing Board for the coupler's OID or
                            // creates one. A read can therefore create a proxy object as a side
                            // effect.
                            this._fieldBoardRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoardRefId);
                        }
                    }

                    return this._fieldBoardRef;

                }
                catch (Exception znoEx)
                {
                    // Failures while resolving are logged and rethrown; this getter has no retry
                    // loop of its own.
                    Logger.DoLog("ClusterRecipe:ProxyBiz.Board BoardRef: Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
            }

            set
            {
                // Returns early when the cached board equals the new one, or when clearing a
                // reference that is already empty. A reference held in the coupler but never
                // resolved is not compared, so assigning that same board again still goes to the
                // service.
                if ((this._fieldBoardRef != null && this._fieldBoardRef.Equals(value)) || (!this._fieldBoardRefId.IsLoaded && value == null))
                    return;

                // The session check runs before the transaction is opened and before any service
                // call.
                ValidateObjectSessionInstances(value);

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Setting and clearing use different service operations: a board is
                            // sent by OID through set_BoardRefRef, while clearing passes null to
                            // set_BoardRef.
                            if (value != null)
                            {

                                // The service is told first. If this call throws, the coupler, the
                                // cache and the undo log are all left untouched.
                                this.GetChannel().set_BoardRefRef(OID, ParentId, ServerObjectId, value.OID);

                                Board previousBoardRef = this.BoardRef;

                                // The coupler is updated before the undo record is written, but
                                // the record stores the old Board instance, not the old
                                // OID.
                                this._fieldBoardRefId.SetOID(value.OID, this.SessionInstance);

                                // The value recorded is the old board, resolved from the coupler
                                // before it was changed, so undo restores it.
                                RollbackManager.Set(previousBoardRef, ProxyTypes.PropertyId.ClusterRecipe_BoardRefRef, this);

                                // The new instance is cached directly, so the next read needs no
                                // lookup.
                                this._fieldBoardRef = value;

                            }
                            else
                            {
                                // Clearing goes through the plain set_BoardRef operation with a
                                // null value instead of an OID.
                                this.GetChannel().set_BoardRef(OID, ParentId, ServerObjectId, null);

                                // The old board is read through the getter before the coupler is
                                // reset, so a never-resolved reference is still turned into an
                                // instance that undo can restore.
                                RollbackManager.Set(this.BoardRef, ProxyTypes.PropertyId.ClusterRecipe_BoardRefRef, this);

                                // 0 is the OID written whenever the reference is cleared, both
                                // here and in Undo.
                                this._fieldBoardRefId.SetOID(0, this.SessionInstance);

                                this._fieldBoardRef = null;
                            }

                            // Reached only after both branches have completed their local updates.
                            SessionInstance.IsServiceAlive = true;

                            break;

                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBiz.Board BoardRef: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // The commit follows the loop, whether it ended by success or by running out
                    // of attempts.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// This object property links to a board object.  Use this type of link to maintain a live connection with a specified board object.
        /// </summary>
        [Documentation(@"This object property links to a board object.  Use this type of link to maintain a live connection with a specified board object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board Board2Ref
        {
            // Same lazy resolution as BoardRef, using the second coupler.
            get
            {
                try
                {

                    if (this._fieldBoard2Ref == null)
                    {
                        if (this._fieldBoard2RefId.IsLoaded)
                        {
                            // Creates or fetches the Board for the stored OID; the result stays
                            // cached until LoadData, a notification or Undo replaces it.
                            this._fieldBoard2Ref = ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoard2RefId);
                        }
                    }

                    return this._fieldBoard2Ref;

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe:ProxyBiz.Board Board2Ref: Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
            }

            set
            {
                // Same early-return rule as BoardRef: equal cached board, or clearing an empty
                // coupler. Null is also accepted for ValidateObjectSessionInstances below.
                if ((this._fieldBoard2Ref != null && this._fieldBoard2Ref.Equals(value)) || (!this._fieldBoard2RefId.IsLoaded && value == null))
                    return;

                // Validation comes before the scope is opened, so nothing is recorded if it
                // throws.
                ValidateObjectSessionInstances(value);

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The branch decides which service operation is used and what OID the
                            // coupler ends with: the board's OID, or 0.
                            if (value != null)
                            {

                                // The board is identified to the service by its OID only.
                                this.GetChannel().set_Board2RefRef(OID, ParentId, ServerObjectId, value.OID);

                                // The old board is read through the getter before the coupler
                                // changes. Example: coupler holds 40 and the value has OID 77. The
                                // undo entry records board 40, and then the coupler becomes 77.
                                Board previousBoard2Ref = this.Board2Ref;

                                this._fieldBoard2RefId.SetOID(value.OID, this.SessionInstance);

                                // The undo entry stores the Board instance, not its OID, which is
                                // what Undo casts it back to.
                                RollbackManager.Set(previousBoard2Ref, ProxyTypes.PropertyId.ClusterRecipe_Board2RefRef, this);

                                this._fieldBoard2Ref = value;

                            }
                            else
                            {
                                // Clearing sends null through set_Board2Ref, not set_Board2RefRef.
                                this.GetChannel().set_Board2Ref(OID, ParentId, ServerObjectId, null);

                                // The getter captures the old board before the coupler reset on
                                // the next line empties it.
                                RollbackManager.Set(this.Board2Ref, ProxyTypes.PropertyId.ClusterRecipe_Board2RefRef, this);

                                this._fieldBoard2RefId.SetOID(0, this.SessionInstance);

                                // After clearing, the getter returns null until a new board is set
                                // or data is reloaded.
                                this._fieldBoard2Ref = null;
                            }

                            SessionInstance.IsServiceAlive = true;

                            break;

                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBiz.Board Board2Ref: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Committed after a successful break or after the attempts run out, never
                    // after a rethrow.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Dictates how board will oriented during placement operations.
        /// </summary>
        [DefaultValue(ProxyBizTypes.BoardOrientation.Value0)]
        [Documentation(@"Dictates how board will oriented during placement operations.")]
        [Model(true)]
        public ProxyBizTypes.BoardOrientation BoardOrientation
        {
            // Reads only the cache. Server-side changes arrive through LoadData or
            // ProcessUpdateNotification, never through a call here.
            get
            {
                return this._fieldBoardOrientation;
            }

            set
            {
                // Enum equality means no service call when the value is unchanged.
                if (this._fieldBoardOrientation.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Sent as its integer value, matching the _Int members of the data
                            // contract and the cast in LoadData.
                            this.GetChannel().set_BoardOrientation_Int(OID, ParentId, ServerObjectId, (int)value);

                            // The previous orientation goes into the undo log only after the
                            // service accepted the new one; Undo swaps it back into this field.
                            RollbackManager.Set(this._fieldBoardOrientation, ProxyTypes.PropertyId.ClusterRecipe_BoardOrientation, this);

                            this._fieldBoardOrientation = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBizTypes.BoardOrientation BoardOrientation: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Committing after the loop makes the undo record part of the session's
                    // transaction.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Dictates how board will oriented during placement operations.
        /// </summary>
        [DefaultValue(ProxyBizTypes.BoardOrientation.Value0)]
        [Documentation(@"Dictates how board will oriented during placement operations.")]
        [Model(true)]
        public ProxyBizTypes.BoardOrientation Board2Orientation
        {
            // Cache-only read, kept current by LoadData and by Board2Orientation packets.
            get
            {
                return this._fieldBoard2Orientation;
            }

            set
            {
                // Unchanged values return before any transaction is opened.
                if (this._fieldBoard2Orientation.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The integer form goes to the service; there is no check that the
                            // value is a named member of the enum.
                            this.GetChannel().set_Board2Orientation_Int(OID, ParentId, ServerObjectId, (int)value);

                            // Records the orientation being replaced under the Board2Orientation
                            // property ID, which Undo matches on.
                            RollbackManager.Set(this._fieldBoard2Orientation, ProxyTypes.PropertyId.ClusterRecipe_Board2Orientation, this);

                            this._fieldBoard2Orientation = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBizTypes.BoardOrientation Board2Orientation: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Same commit rule as the other cached setters.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Gets/sets side of a specified board.
        /// </summary>
        [DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top)]
        [Documentation(@"Gets/sets side of a specified board.")]
        [Model(true)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide BoardSide
        {
            // Cache-only read. The field starts at Top until LoadData or a notification sets it.
            get
            {
                return this._fieldBoardSide;
            }

            set
            {
                // No call and no undo entry when the side is already the requested one.
                if (this._fieldBoardSide.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Sent as an integer through set_BoardSide_Int.
                            this.GetChannel().set_BoardSide_Int(OID, ParentId, ServerObjectId, (int)value);

                            // Example: cache Top and a different new side give an undo entry
                            // holding Top and a cache holding the new side.
                            RollbackManager.Set(this._fieldBoardSide, ProxyTypes.PropertyId.ClusterRecipe_BoardSide, this);

                            this._fieldBoardSide = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBizTypes.BoardSide BoardSide: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Reached on success or when the attempts run out.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Gets/sets side of a specified board.
        /// </summary>
        [DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top)]
        [Documentation(@"Gets/sets side of a specified board.")]
        [Model(true)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide Board2Side
        {
            // Cache-only read, filled by LoadData and Board2Side packets.
            get
            {
                return this._fieldBoard2Side;
            }

            set
            {
                // Compared with the cached side before any service traffic.
                if (this._fieldBoard2Side.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The integer value goes to the service.
                            this.GetChannel().set_Board2Side_Int(OID, ParentId, ServerObjectId, (int)value);

                            // The undo entry is tagged Board2Side so Undo restores the second
                            // board's side, not the first's.
                            RollbackManager.Set(this._fieldBoard2Side, ProxyTypes.PropertyId.ClusterRecipe_Board2Side, this);

                            this._fieldBoard2Side = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBizTypes.BoardSide Board2Side: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Commit follows the loop.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Contains the name
        /// </summary>
        [RangeValue(125)]
        [DefaultValue("")]
        [Documentation(@"Contains the name")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string Name
        {
            // Returns the cache, which may be null if the server sent no name.
            get
            {
                return this._fieldName;
            }

            set
            {
                // The comparison uses the static string.Equals, so a null cached name is handled.
                // It starts as an empty string.
                if (string.Equals(this._fieldName, value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The value goes to the service unvalidated. Nothing in this setter
                            // enforces the RangeValue attribute, and null is passed on as is.
                            this.GetChannel().set_Name(OID, ParentId, ServerObjectId, value);

                            // Example: cache "A" and value "B" give an undo entry "A" and then a
                            // cache "B".
                            RollbackManager.Set(this._fieldName, ProxyTypes.PropertyId.ClusterRecipe_Name, this);

                            this._fieldName = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:string Name: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Same commit rule as the other setters.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Conveyor lane type (normal/double, synchronous/asynchronous, ...)
        /// </summary>
        [DefaultValue(ProxyBizTypes.ConveyorLaneType.RightLane)]
        [Documentation(@"Conveyor lane type (normal/double, synchronous/asynchronous, ...)")]
        [Model(true)]
        public ProxyBizTypes.ConveyorLaneType ConveyorLane
        {
            // Cache-only read. The field starts at RightLane until loaded.
            get
            {
                return this._fieldConveyorLane;
            }

            set
            {
                // Enum equality check against the cache.
                if (this._fieldConveyorLane.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Sent as an integer through set_ConveyorLane_Int.
                            this.GetChannel().set_ConveyorLane_Int(OID, ParentId, ServerObjectId, (int)value);

                            // The old lane is recorded after the service accepted the new one.
                            RollbackManager.Set(this._fieldConveyorLane, ProxyTypes.PropertyId.ClusterRecipe_ConveyorLane, this);

                            this._fieldConveyorLane = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:ProxyBizTypes.ConveyorLaneType ConveyorLane: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Commit after the loop.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Board Length (X) in mm for the board combined by Board 1 or Board 2
        /// for Siplace, [50, 3000]
        /// for DEK, [50, 510]
        /// </summary>
        [RangeValue(50, 3000)]
        [DefaultValue(50)]
        [Documentation(@"Board Length (X) in mm for the board combined by Board 1 or Board 2for Siplace, [50, 3000]for DEK, [50, 510]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CombinedBoardLength
        {
            // Cache-only read. The field starts at 50.0 until loaded.
            get
            {
                return this._fieldCombinedBoardLength;
            }

            set
            {
                // double.Equals is an exact comparison, so 50.0 and 50.0000001 count as different
                // and trigger a call. NaN equals NaN under double.Equals, so a second NaN
                // assignment makes no call.
                if (this._fieldCombinedBoardLength.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // No range check here; the RangeValue attribute is not enforced by
                            // this setter, so an out-of-range length is sent as given.
                            this.GetChannel().set_CombinedBoardLength(OID, ParentId, ServerObjectId, value);

                            // Example: cache 50.0 and value 120.5 give an undo entry of 50.0 and
                            // then a cache of 120.5.
                            RollbackManager.Set(this._fieldCombinedBoardLength, ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardLength, this);

                            this._fieldCombinedBoardLength = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:double CombinedBoardLength: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Commit after the loop.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Board Width (Y) in mm for the board combined by Board 1 or Board 2
        /// for Siplace, [50, 3000]
        /// for DEK, [38, 510] ?
        /// </summary>
        [RangeValue(50, 3000)]
        [DefaultValue(50)]
        [Documentation(@"Board Width (Y) in mm for the board combined by Board 1 or Board 2for Siplace, [50, 3000]for DEK, [38, 510] ?")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CombinedBoardWidth
        {
            // Cache-only read, starting at 50.0.
            get
            {
                return this._fieldCombinedBoardWidth;
            }

            set
            {
                // Exact comparison, as for the length.
                if (this._fieldCombinedBoardWidth.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Sent unchecked; whether a width outside the attribute's range is
                            // accepted is decided by the service.
                            this.GetChannel().set_CombinedBoardWidth(OID, ParentId, ServerObjectId, value);

                            // The undo entry holds the width being replaced, tagged
                            // CombinedBoardWidth.
                            RollbackManager.Set(this._fieldCombinedBoardWidth, ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardWidth, this);

                            this._fieldCombinedBoardWidth = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:double CombinedBoardWidth: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Commit after the loop.
                    transactionScope.Commit();

                }
            }
        }
        /// <summary>
        /// Omits a recipe if a cluster is calculated.
        /// </summary>
        [DefaultValue(false)]
        [Documentation(@"Omits a recipe if a cluster is calculated.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Omit
        {
            // Cache-only read, starting at false.
            get
            {
                return this._fieldOmit;
            }

            set
            {
                // No call when the flag already matches.
                if (this._fieldOmit.Equals(value))
                    return;

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The flag is sent as is.
                            this.GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);

                            // Example: cache false and value true give an undo entry of false and
                            // a cache of true.
                            RollbackManager.Set(this._fieldOmit, ProxyTypes.PropertyId.ClusterRecipe_Omit, this);

                            this._fieldOmit = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, this.SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:bool Omit: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Commit after the loop.
                    transactionScope.Commit();

                }
            }
        }

        /// <summary>
        /// Defines the unit, which is used to count the lot size. Default is counting boards
        /// </summary>
        [DefaultValue(ProxyBizTypes.LotSizeCountUnit.CountBoards)]
        [Documentation(@"Defines the unit, which is used to count the lot size. Default is counting boards")]
        [Model(true)]
        public ProxyBizTypes.LotSizeCountUnit LotSizeCountUnit
        {
            // Read-only in this class. The value comes from LoadData or an update notification,
            // and Undo has no case for it.
            get => this._fieldLotSizeCountUnit;
        }

        /// <summary>
        /// Number of lots for counting boards
        /// </summary>
        [Model(false)]
        public int LotSizeBoards
        {
            // Not cached: every read is a service call, and 0 is returned if the loop ends without
            // a successful one.
            get
            {
                // A local variable replaces a cache field, so nothing on the object changes when
                // this property is read.
                int returnValue = default(int);

                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        //Call the server to get the value
                        returnValue = this.GetChannel().get_LotSizeBoards(OID, ParentId, ServerObjectId);

                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        Logger.DoLog("ClusterRecipe:int LotSizeBoards: Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }

                return returnValue;
            }
            // No equality check and no undo record: every assignment is sent, even one equal to
            // the current server value, and IUndo.Undo cannot reverse it.
            set
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            //Call the server to set the value
                            this.GetChannel().set_LotSizeBoards(OID, ParentId, ServerObjectId, value);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:int LotSizeBoards: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // The scope still wraps the call, although it records no undo entry.
                    transactionScope.Commit();

                }
            }
        }

        /// <summary>
        /// Number of lots counting assembled PCBs
        /// </summary>
        [Model(false)]
        public int LotSizeAssembledPCBs
        {
            // Uncached like LotSizeBoards; each read is a round trip and yields 0 if no attempt
            // succeeds.
            get
            {
                int returnValue = default(int);

                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        //Call the server to get the value
                        returnValue = this.GetChannel().get_LotSizeAssembledPCBs(OID, ParentId, ServerObjectId);

                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        Logger.DoLog("ClusterRecipe:int LotSizeAssembledPCBs: Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }

                return returnValue;
            }
            // Sent on every assignment, with no comparison and no rollback entry.
            set
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            //Make sure connection channel is open. If it's not perform a forced
                            //check if the channel is alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            //Call the server to set the value
                            this.GetChannel().set_LotSizeAssembledPCBs(OID, ParentId, ServerObjectId, value);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                        }
                        catch (Exception znoEx)
                        {
                            Logger.DoLog("ClusterRecipe:int LotSizeAssembledPCBs: Got exception!", Logger.LogLevel.Error, znoEx);
                            throw;
                        }

                    }

                    // Committed after the loop like the other setters.
                    transactionScope.Commit();

                }
            }
        }
            /// <summary>
            /// Notifies the service that this object's association changed, using _aid, which only
            /// the aid-taking constructors in this class set.
            /// </summary>
            protected override void OnUpdatedAssociation()
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe.OnUpdatedAssociation()", Logger.Empty);
                }

                // Standard retry loop; no transaction scope is opened here.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        //Make sure connection channel is open. If it's not perform a forced
                        //check if the channel is alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)this._aid);

                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, exc, SessionInstance);
                    }
                    catch (Exception znoEx)
                    {
                        Logger.DoLog("ClusterRecipe.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, znoEx);
                        throw;
                    }

                }
            }

            /// <summary>
            /// Looked up on every call instead of stored. Each retry attempt therefore uses
            /// whatever channel SessionManager holds for this session and the IClusterRecipe key at
            /// that moment.
            /// </summary>
            private ServiceContract.Business.Objects.IClusterRecipe GetChannel()
            {
                return SessionManager.GetChannel<ServiceContract.Business.Objects.IClusterRecipe>("IClusterRecipe", SessionInstance);
            }

            /// <summary>
            /// Exposes the same channel lookup through IProxy.
            /// </summary>
            object IProxy.GetProxy()
            {
                return GetChannel();
            }

            /// <summary>
            /// Passes the whole notification to the custom hook.
            /// </summary>
            internal override void ProcessCreateNotification(DataContractsA.Notifications.NotificationCreateSubObject notificationCreate)
            {
                // ReSharper disable once UnusedVariable
                ProxyTypes.AssociationId aid = (ProxyTypes.AssociationId)notificationCreate.AID_Int;

                OnCustomProcessCreateNotification(notificationCreate);
            }

            /// <summary>
            /// The custom hook's answer is returned unchanged to the caller.
            /// </summary>
            internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
            {
                return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
            }

            /// <summary>
            /// Applies server-pushed changes directly to the cache: no service call and no undo
            /// record are made here. Each packet carries its own version, which is handed to
            /// SetVersionAndUpdate together with the field passed by reference.
            /// </summary>
            internal override void ProcessUpdateNotification(DataContractsA.Notifications.NotificationUpdate notificationUpdate)
            {
                foreach (DataContractsA.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
                {
                    // ReSharper disable once InconsistentNaming
                    int _version = packet.Version;

                    // PropertyId_Int is cast to the enum. Packets for properties not listed here
                    // fall through to the custom hook.
                    switch ((ProxyTypes.PropertyId)packet.PropertyId_Int)
                    {
                        case ProxyTypes.PropertyId.ClusterRecipe_BoardRefRef:
                            // Reference packets carry the new board OID as a boxed int. The cached
                            // Board and its coupler are both passed to the helper.
                            SetVersionAndUpdateReference(ProxyTypes.PropertyId.ClusterRecipe_BoardRefRef, _version, ref this._fieldBoardRef, this._fieldBoardRefId, (int)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_Board2RefRef:
                            // Same reference handling for the second board.
                            SetVersionAndUpdateReference(ProxyTypes.PropertyId.ClusterRecipe_Board2RefRef, _version, ref this._fieldBoard2Ref, this._fieldBoard2RefId, (int)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_BoardOrientation:
                            // Unboxing: NewValue must hold the enum itself or its underlying
                            // integer type, or the cast throws InvalidCastException.
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_BoardOrientation, _version, ref this._fieldBoardOrientation, (ProxyBizTypes.BoardOrientation)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_Board2Orientation:
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_Board2Orientation, _version, ref this._fieldBoard2Orientation, (ProxyBizTypes.BoardOrientation)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_BoardSide:
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_BoardSide, _version, ref this._fieldBoardSide, (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_Board2Side:
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_Board2Side, _version, ref this._fieldBoard2Side, (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_LotSize:
                            // An (int) unbox needs a boxed int exactly; a boxed long or double
                            // would throw.
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_LotSize, _version, ref this._fieldLotSize, (int)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_Name:
                            // A string cast accepts null, so a packet can set the cached name to
                            // null.
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_Name, _version, ref this._fieldName, (string)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_ConveyorLane:
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_ConveyorLane, _version, ref this._fieldConveyorLane, (ProxyBizTypes.ConveyorLaneType)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardLength:
                            // A (double) unbox requires a boxed double; a boxed integer would
                            // throw InvalidCastException rather than convert.
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardLength, _version, ref this._fieldCombinedBoardLength, (double)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardWidth:
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardWidth, _version, ref this._fieldCombinedBoardWidth, (double)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_Omit:
                            // Requires a boxed bool.
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_Omit, _version, ref this._fieldOmit, (bool)packet.NewValue);
                            break;

                        case ProxyTypes.PropertyId.ClusterRecipe_LotSizeCountUnit:
                            // This is one of the two paths that change LotSizeCountUnit, since the
                            // property has no setter.
                            SetVersionAndUpdate(ProxyTypes.PropertyId.ClusterRecipe_LotSizeCountUnit, _version, ref this._fieldLotSizeCountUnit, (ProxyBizTypes.LotSizeCountUnit)packet.NewValue);
                            break;

                        default:
                            // Unrecognised property IDs, and any property this switch leaves out,
                            // go to the custom hook.
                            OnCustomProcessUpdateNotification(packet);
                            break;
                    }
                }
            }
            /// <summary>
            /// Wraps InternalFindObject with logging. The finally block logs at the default level
            /// even when debug logging is off, and after an exception it reports not found before
            /// the rethrow propagates.
            /// </summary>
            public override ProxyArch.Interfaces.IObject FindObject
            (
                int nOid
            )
            {

                ProxyArch.Interfaces.IObject returnValue = null;

                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe[{1}]:FindObject({0})", nOid, OID);
                }

                try
                {

                    // The shallow search: this object or the custom hook, without the board
                    // references.
                    returnValue = InternalFindObject(nOid);

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe.FindObject(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
                finally
                {
                    if (returnValue != null)
                    {
                        Logger.DoLog("ClusterRecipe[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
                    }
                    else
                    {
                        Logger.DoLog("ClusterRecipe[{1}].FindObject({0}) did not find Object", nOid, OID);
                    }
                }

                return returnValue;
            }

            /// <summary>
            /// Same wrapper as FindObject, but around the search that also walks both board
            /// references.
            /// </summary>
            public override ProxyArch.Interfaces.IObject FindObjectDeep
            (
                int nOid
            )
            {

                ProxyArch.Interfaces.IObject returnValue = null;

                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe[{1}]:FindObjectDeep({0})", nOid, OID);
                }

                try
                {

                    // May resolve board couplers and create Board instances as a side effect.
                    returnValue = InternalFindObjectDeep(nOid);

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
                finally
                {
                    if (returnValue != null)
                    {
                        Logger.DoLog("ClusterRecipe[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
                    }
                    else
                    {
                        Logger.DoLog("ClusterRecipe[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                    }
                }

                return returnValue;
            }

            /// <summary>
            /// Throws for a null dictionary before anything is logged. The final log line reports
            /// the dictionary's total count, including entries the caller added beforehand.
            /// </summary>
            public override void GetChildServerObjects
            (
                bool bOnlyIncludeLoaded, 
                int nHierarchyLevel, 
                Dictionary<ServerObjectBase, int> dictServerObjects
            )
            {

                if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
                }

                try
                {

                    // The dictionary is filled in place; nothing is returned.
                    InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
                finally
                {
                    Logger.DoLog("ClusterRecipe[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
                }

            }

            /// <summary>
            /// Validates the list, then delegates. Unlike the other wrappers, there is no debug
            /// trace or result log here.
            /// </summary>
            public override void GetChildSubObjects
            (
                List<ProxyArch.Interfaces.IObject> childObjects
            )
            {

                if (childObjects == null) throw new ArgumentNullException("childObjects");

                try
                {

                    InternalGetChildSubObjects(childObjects);

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
            }

            /// <summary>
            /// Wraps InternalFindServerObject, which matches on coupler OIDs instead of on this
            /// object's own OID.
            /// </summary>
            public override ProxyArch.Interfaces.IObject FindServerObject
            (
                int nServerObjectId
            )
            {

                ProxyArch.Interfaces.IObject returnValue = null;

                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe[{1}]:FindServerObject({0})", nServerObjectId, OID);
                }

                try
                {

                    returnValue = InternalFindServerObject(nServerObjectId);

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe.FindServerObject(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
                finally
                {
                    if (returnValue != null)
                    {
                        Logger.DoLog("ClusterRecipe[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
                    }
                    else
                    {
                        Logger.DoLog("ClusterRecipe[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                    }
                }

                return returnValue;
            }

            /// <summary>
            /// The finally block logs false after an exception, because returnValue is still at its
            /// initial value when the rethrow leaves.
            /// </summary>
            public override bool IsReferencedInHierarchy
            (
                int nOid
            )
            {

                bool returnValue = false;

                if (Logger.IsDebugEnabled)
                {
                    Logger.DoLog("Starting ClusterRecipe[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
                }

                try
                {

                    // Follows only boards already resolved in the cache.
                    returnValue = InternalIsReferencedInHierarchy(nOid);

                }
                catch (Exception znoEx)
                {
                    Logger.DoLog("ClusterRecipe.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, znoEx);
                    throw;
                }
                finally
                {
                    Logger.DoLog("ClusterRecipe[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
                }

                return returnValue;
            }
            /// <summary>
            /// Reads only the first property of the operation. It swaps the current value with the
            /// recorded one and leaves the current value in the record, so applying the same record
            /// again flips back. Only the cache changes; no service call is made here.
            /// </summary>
            void IUndo.Undo
            (
                UndoOperation operation
            )
            {

                // Index 0 is the only entry used; any further properties in the operation are
                // ignored by this method.
                UndoProperty undoProperty = operation[0];

                ProxyTypes.PropertyId propertyId = undoProperty.Id;

                object oPreviousValue = undoProperty.Value;

                switch (propertyId)
                {
                    // Board references restore both the instance and the coupler, keeping the two
                    // in step for later lazy reads and searches.
                    case ProxyTypes.PropertyId.ClusterRecipe_BoardRefRef:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardRef + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board BoardPreviousValue = _fieldBoardRef;

                        _fieldBoardRef = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board)oPreviousValue;
                        // A null previous value empties the coupler with OID 0, matching what the
                        // setter writes when clearing.
                        if (_fieldBoardRef != null)
                        {
                            this._fieldBoardRefId.SetOID(_fieldBoardRef.OID, this.SessionInstance);
                        }
                        else
                        {
                            this._fieldBoardRefId.SetOID(0, this.SessionInstance);
                        }

                        // The record now holds the board being replaced, ready for the reverse
                        // swap.
                        oPreviousValue = BoardPreviousValue;

                        break;

                    // Same swap for the second board, including the coupler update.
                    case ProxyTypes.PropertyId.ClusterRecipe_Board2RefRef:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoard2Ref + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board Board2PreviousValue = _fieldBoard2Ref;

                        _fieldBoard2Ref = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board)oPreviousValue;
                        if (_fieldBoard2Ref != null)
                        {
                            this._fieldBoard2RefId.SetOID(_fieldBoard2Ref.OID, this.SessionInstance);
                        }
                        else
                        {
                            this._fieldBoard2RefId.SetOID(0, this.SessionInstance);
                        }

                        oPreviousValue = Board2PreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_BoardOrientation:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardOrientation + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        ProxyBizTypes.BoardOrientation BoardOrientationPreviousValue = _fieldBoardOrientation;

                        // The unbox must match the boxed type RollbackManager.Set stored, which
                        // the orientation setter passed as the enum.
                        _fieldBoardOrientation = (ProxyBizTypes.BoardOrientation)oPreviousValue;

                        oPreviousValue = BoardOrientationPreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_Board2Orientation:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoard2Orientation + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        ProxyBizTypes.BoardOrientation Board2OrientationPreviousValue = _fieldBoard2Orientation;

                        _fieldBoard2Orientation = (ProxyBizTypes.BoardOrientation)oPreviousValue;

                        oPreviousValue = Board2OrientationPreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_BoardSide:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardSide + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide BoardSidePreviousValue = _fieldBoardSide;

                        _fieldBoardSide = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)oPreviousValue;

                        oPreviousValue = BoardSidePreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_Board2Side:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoard2Side + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide Board2SidePreviousValue = _fieldBoard2Side;

                        _fieldBoard2Side = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)oPreviousValue;

                        oPreviousValue = Board2SidePreviousValue;

                        break;

                    // Example: cache 10 and record 5 give a field of 5 and a record of 10. A
                    // second pass gives back 10 and 5.
                    case ProxyTypes.PropertyId.ClusterRecipe_LotSize:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLotSize + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        int LotSizePreviousValue = _fieldLotSize;

                        _fieldLotSize = (int)oPreviousValue;

                        oPreviousValue = LotSizePreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_Name:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldName + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        string NamePreviousValue = _fieldName;

                        // A null recorded name is restored as null.
                        _fieldName = (string)oPreviousValue;

                        oPreviousValue = NamePreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_ConveyorLane:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldConveyorLane + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        ProxyBizTypes.ConveyorLaneType ConveyorLanePreviousValue = _fieldConveyorLane;

                        _fieldConveyorLane = (ProxyBizTypes.ConveyorLaneType)oPreviousValue;

                        oPreviousValue = ConveyorLanePreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardLength:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCombinedBoardLength + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        double CombinedBoardLengthPreviousValue = _fieldCombinedBoardLength;

                        // The recorded value must be a boxed double, as stored by the length
                        // setter.
                        _fieldCombinedBoardLength = (double)oPreviousValue;

                        oPreviousValue = CombinedBoardLengthPreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_CombinedBoardWidth:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCombinedBoardWidth + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        double CombinedBoardWidthPreviousValue = _fieldCombinedBoardWidth;

                        _fieldCombinedBoardWidth = (double)oPreviousValue;

                        oPreviousValue = CombinedBoardWidthPreviousValue;

                        break;

                    case ProxyTypes.PropertyId.ClusterRecipe_Omit:

                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOmit + "] Orig Value = [" + oPreviousValue + "].", "Undo");

                        bool OmitPreviousValue = _fieldOmit;

                        _fieldOmit = (bool)oPreviousValue;

                        oPreviousValue = OmitPreviousValue;

                        break;

                    // Unlisted properties, LotSizeCountUnit among them, go to OnCustomUndo, whose
                    // return value becomes the new record value.
                    default:
                        oPreviousValue = OnCustomUndo(propertyId, oPreviousValue);
                        break;
                }
                // Writing back makes the record hold the value just replaced, so the same record
                // can reverse this undo.
                undoProperty.Value = oPreviousValue;
            }
        /// <summary>
        /// Matches only this object's OID, then asks the custom hook. Unlike the deep search, it
        /// does not look at the referenced boards.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObject
        (
            int nOid
        )
        {

            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                ProxyArch.Interfaces.IObject returnValue = null;

                // The hook's result is returned as is, null included.
                returnValue = OnInternalFindObject(nOid);

                return returnValue;

            }
            catch (Exception znoEx)
            {
                Logger.DoLog("ClusterRecipe.InternalFindObject(): Got exception!", Logger.LogLevel.Error, znoEx);
                throw;
            }
        }

        /// <summary>
        /// Search order: this object, then Board's subtree and Board itself, then the same for
        /// Board2, then the hook. The first match wins, so a hit under Board hides one under
        /// Board2.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep
        (
            int nOid
        )
        {

            try
            {

                ProxyArch.Interfaces.IObject returnValue = null;

                if (OID == nOid)
                {
                    return this;
                }

                // Unresolved references are resolved first, which may create Board instances
                // during a search.
                if (this._fieldBoardRef == null && this._fieldBoardRefId.IsLoaded)
                {
                    this._fieldBoardRef = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoardRefId);
                }

                if (this._fieldBoardRef != null)
                {
                    // The board's subtree is searched before the board's own OID is compared.
                    returnValue = this._fieldBoardRef.InternalFindObjectDeep(nOid);

                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (this._fieldBoardRef.OID == nOid)
                    {
                        return this._fieldBoardRef;
                    }
                }

                // The second coupler is resolved the same way before it is searched.
                if (this._fieldBoard2Ref == null && this._fieldBoard2RefId.IsLoaded)
                {
                    this._fieldBoard2Ref = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoard2RefId);
                }

                if (this._fieldBoard2Ref != null)
                {
                    returnValue = this._fieldBoard2Ref.InternalFindObjectDeep(nOid);

                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (this._fieldBoard2Ref.OID == nOid)
                    {
                        return this._fieldBoard2Ref;
                    }
                }

                // Reached only when neither board or their subtrees matched.
                returnValue = OnInternalFindObjectDeep(nOid);

                return returnValue;

            }
            catch (Exception znoEx)
            {
                Logger.DoLog("ClusterRecipe.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, znoEx);
                throw;
            }
        }

        /// <summary>
        /// Compares coupler OIDs first and resolves a Board only on a match. This object's own OID
        /// is not checked, and the boards' subtrees are not searched.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject
        (
            int nServerObjectId
        )
        {

            try
            {
                ProxyArch.Interfaces.IObject returnValue = null;

                // Checking the coupler's OID avoids creating a Board for references that do not
                // match.
                if (this._fieldBoardRefId.IsLoaded && (this._fieldBoardRefId.OID == nServerObjectId))
                {
                    if (this._fieldBoardRef == null)
                    {
                        this._fieldBoardRef = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoardRefId);
                    }

                    // Logged at the default level with the resolved board's object type.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, this._fieldBoardRef.ObjectType);

                    return this._fieldBoardRef;
                }

                // The second reference is tried only when the first did not match.
                if (this._fieldBoard2RefId.IsLoaded && (this._fieldBoard2RefId.OID == nServerObjectId))
                {
                    if (this._fieldBoard2Ref == null)
                    {
                        this._fieldBoard2Ref = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoard2RefId);
                    }

                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, this._fieldBoard2Ref.ObjectType);

                    return this._fieldBoard2Ref;
                }

                // The hook is the last resort when neither coupler holds the ID.
                returnValue = OnInternalFindServerObject(nServerObjectId);

                return returnValue;

            }
            catch (Exception znoEx)
            {
                Logger.DoLog("ClusterRecipe.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, znoEx);
                throw;
            }
        }

        /// <summary>
        /// Collects referenced server objects with their depth, recursing through each board.
        /// </summary>
        public override void InternalGetChildServerObjects
        (
            bool bOnlyIncludeLoaded, 
            int nHierarchyLevel, 
            Dictionary<ServerObjectBase, int> dictServerObjects
        )
        {
            try
            {

                // The level is raised by one before anything is recorded. Example: a call with
                // level 2 records the boards at level 3 and passes 3 into their own walks.
                nHierarchyLevel += 1;

                // With bOnlyIncludeLoaded false, unresolved references are resolved, which may
                // create Board instances. With true, only boards already cached are visited.
                if (bOnlyIncludeLoaded == false)
                {
                    if (this._fieldBoardRef == null && this._fieldBoardRefId.IsLoaded)
                    {
                        this._fieldBoardRef = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoardRefId);
                    }
                }

                // Only boards flagged as server objects are collected. A board reached a second
                // time keeps the level it was first recorded with, but its subtree is walked
                // again.
                if ((this._fieldBoardRef != null) && (this._fieldBoardRef.IsServerObject))
                {
                    if (!dictServerObjects.ContainsKey(this._fieldBoardRef))
                    {
                        dictServerObjects.Add(this._fieldBoardRef, nHierarchyLevel);
                    }

                    // The board's walk receives the already raised level, so its own children end
                    // up one deeper.
                    this._fieldBoardRef.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (bOnlyIncludeLoaded == false)
                {
                    if (this._fieldBoard2Ref == null && this._fieldBoard2RefId.IsLoaded)
                    {
                        this._fieldBoard2Ref = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board>(SessionInstance, this._fieldBoard2RefId);
                    }
                }

                // The second board follows the same rules, after the first one's whole subtree.
                if ((this._fieldBoard2Ref != null) && (this._fieldBoard2Ref.IsServerObject))
                {
                    if (!dictServerObjects.ContainsKey(this._fieldBoard2Ref))
                    {
                        dictServerObjects.Add(this._fieldBoard2Ref, nHierarchyLevel);
                    }

                    this._fieldBoard2Ref.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The hook sees the raised level, the same one the boards were recorded with.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception znoEx)
            {
                Logger.DoLog("ClusterRecipe.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, znoEx);
                throw;
            }
        }

        /// <summary>
        /// Adds this object itself before calling the hook. The referenced boards are not treated
        /// as sub-objects and are not added.
        /// </summary>
        public override void InternalGetChildSubObjects
        (
            List<ProxyArch.Interfaces.IObject> childObjects
        )
        {
            try
            {
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception znoEx)
            {
                Logger.DoLog("ClusterRecipe.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, znoEx);
                throw;
            }
        }

        /// <summary>
        /// Uses only boards already resolved in the cache. A reference held only in its coupler is
        /// not followed, unlike in InternalFindObjectDeep.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy
        (
            int nOid
        )
        {
            try
            {

                if (OID == nOid)
                {
                    return true;
                }

                if (this._fieldBoardRef != null)
                {
                    // A board's own hierarchy is checked before its OID, following the order used
                    // by the deep search.
                    if (this._fieldBoardRef.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (this._fieldBoardRef.OID == nOid)
                    {
                        return true;
                    }
                }

                if (this._fieldBoard2Ref != null)
                {
                    if (this._fieldBoard2Ref.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (this._fieldBoard2Ref.OID == nOid)
                    {
                        return true;
                    }
                }

                // The hook decides when neither this object nor a resolved board matched.
                return OnInternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception znoEx)
            {
                Logger.DoLog("ClusterRecipe.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, znoEx);
                throw;
            }
        }

        #region Business Property Fields
        /// <summary>
        /// Reference to a Board object.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board _fieldBoardRef = null;
        /// <summary>
        /// Coupler of the referenced object.
        /// </summary>
        private readonly Architecture.Objects.Coupler _fieldBoardRefId = new Architecture.Objects.Coupler();
        /// <summary>
        /// Reference to a Board object.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Board _fieldBoard2Ref = null;
        /// <summary>
        /// Coupler of the referenced object.
        /// </summary>
        private readonly Architecture.Objects.Coupler _fieldBoard2RefId = new Architecture.Objects.Coupler();
        /// <summary>
        /// Dictates how board will oriented during placement operations.
        /// </summary>
        private ProxyBizTypes.BoardOrientation _fieldBoardOrientation = ProxyBizTypes.BoardOrientation.Value0;
        /// <summary>
        /// Dictates how board will oriented during placement operations.
        /// </summary>
        private ProxyBizTypes.BoardOrientation _fieldBoard2Orientation = ProxyBizTypes.BoardOrientation.Value0;
        /// <summary>
        /// Gets/sets side of a specified board.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide _fieldBoardSide = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top;
        /// <summary>
        /// Gets/sets side of a specified board.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide _fieldBoard2Side = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top;
        /// <summary>
        /// Gets/sets quantity of PCB's (Printed Circuit Boards) to be produced.  Default: 1.
        /// Note: -1 indicates an infinite number of boards shall be produced.
        /// Caution: Do not use '0' as it is not used by optimization.
        /// on DEK, BoardStopCount
        /// - [0, 500]
        /// </summary>
        private int _fieldLotSize = 0;
        /// <summary>
        /// Contains the name
        /// </summary>
        private string _fieldName = "";
        /// <summary>
        /// Conveyor lane type (normal/double, synchronous/asynchronous, ...)
        /// </summary>
        private ProxyBizTypes.ConveyorLaneType _fieldConveyorLane = ProxyBizTypes.ConveyorLaneType.RightLane;
        /// <summary>
        /// Board Length (X) in mm for the board combined by Board 1 or Board 2
        /// for Siplace, [50, 3000]
        /// for DEK, [50, 510]
        /// </summary>
        private double _fieldCombinedBoardLength = 50.0;
        /// <summary>
        /// Board Width (Y) in mm for the board combined by Board 1 or Board 2
        /// for Siplace, [50, 3000]
        /// for DEK, [38, 510] ?
        /// </summary>
        private double _fieldCombinedBoardWidth = 50.0;
        /// <summary>
        /// Omits a recipe if a cluster is calculated.
        /// </summary>
        private bool _fieldOmit = false;
        /// <summary>
        /// Defines the unit, which is used to count the lot size. Default is counting boards
        /// </summary>
        private ProxyBizTypes.LotSizeCountUnit _fieldLotSizeCountUnit = ProxyBizTypes.LotSizeCountUnit.CountBoards;
        #endregion Business Property Fields

    }
}
