/*
 * Client-side proxy for a board element whose real state lives in a remote service. Every public
 * constructor asks the service to create the element and loads the returned data contract, the
 * writable scalar properties are cached locally and written through to the service, and computed
 * values such as OffsetX or AssembledPCBCount are fetched on every read. Most service calls share
 * one pattern: a loop bounded by the session's MaxNumberOfRetryAttempts that checks liveness
 * first, hands communication and socket errors to ReliableChannelHelper, and rethrows anything
 * else. LoadData is the one path that turns a contract into local state, including the board
 * coupler and the dictionary of placing-area configurations. Server notifications, undo operations
 * and hierarchy searches then update or read those same fields.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using DataContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataContractBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;


using ServiceContractBiz = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Represents board elements.
    /// </summary>
    [Serializable()]
    public sealed class BoardElement : NonServerObjectBase, IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
    {
        /// <summary>
        /// Cached Board instance behind the Board property. It stays null until something resolves
        /// it from m_fieldBoardId, and LoadData resets it to null so that the next read resolves
        /// the board again from the freshly loaded coupler OID.
        /// </summary>
        private ProxyBiz.Board m_fieldBoard;
        /// <summary>
        /// Placing-area configurations keyed by a (Station, PlacingArea) pair. It is created in
        /// LoadData or in the notification and association constructors. Except on resource
        /// objects, its Adding, Removing and Clearing events are wired to handlers that forward
        /// each change to the service.
        /// </summary>
        private DictionaryProxy<KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>, ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig> m_spPlacingAreaSpecificConfigurations;
        /// <summary>
        /// Holds the OID of the referenced board. The field is readonly, so the reference changes
        /// only through SetOID, which LoadData, the Board setter and Undo call; its IsLoaded flag
        /// decides whether a board can be resolved from it at all.
        /// </summary>
        private readonly ProxyArch.Objects.Coupler m_fieldBoardId = new ProxyArch.Objects.Coupler();
        /// <summary>
        /// Local copies of the writable scalar properties. These initial values match the
        /// DefaultValue attributes on BoardSideProduced, BoardOrientation, the three explicit
        /// offsets and BoardElementOffsetMode, and LoadData overwrites all of them from the data
        /// contract.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide m_fieldBoardSideProduced = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top;
        private ProxyBizTypes.BoardOrientation m_fieldBoardOrientation = ProxyBizTypes.BoardOrientation.Value0;
        private double m_fieldExplicitOffsetX = 0d;
        private double m_fieldExplicitOffsetY = 0d;
        private double m_fieldExplicitOffsetZ = 0d;
        private ProxyBizTypes.BoardElementOffsetMode m_fieldBoardElementOffsetMode = ProxyBizTypes.BoardElementOffsetMode.AutomaticOffsetX;
        /// <summary>
        /// SubLaneId starts as Undefined; unlike the fields above, its property carries no
        /// DefaultValue attribute.
        /// </summary>
        private ProxyBizTypes.ConveyorSubLaneType m_fieldSubLaneId = ProxyBizTypes.ConveyorSubLaneType.Undefined;

        //************************************************************************

        /// <summary>
        /// This constructor initiates a new board element with all coupler and non-identity data set.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardElement(ProxyBiz.Board objBoard,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSideProduced,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dExplicitOffsetZ,ProxyBizTypes.BoardElementOffsetMode? objBoardElementOffsetMode,ProxyBizTypes.ConveyorSubLaneType? objSubLaneId, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BoardElement(ProxyBiz.Board objBoard,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSideProduced,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dExplicitOffsetZ,ProxyBizTypes.BoardElementOffsetMode? objBoardElementOffsetMode,ProxyBizTypes.ConveyorSubLaneType? objSubLaneId)
        {
            // The message is a fixed literal: the parameter expressions written inside it are
            // never evaluated, so the debug log shows the same text for every call.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement(objBoard==null?0:objBoard.OID,(DataContractBizTypes.BoardSide)(int)objBoardSideProduced,(DataContractBizTypes.BoardOrientation)(int)objBoardOrientation,dExplicitOffsetX,dExplicitOffsetY,dExplicitOffsetZ,(DataContractBizTypes.BoardElementOffsetMode)(int)objBoardElementOffsetMode,(DataContractBizTypes.ConveyorSubLaneType)(int)objSubLaneId)");
            }
            // The scope wraps the whole retry loop and is committed only after the loop ends. An
            // exception rethrown from inside the loop leaves the using block without reaching
            // Commit.
            using(var scope = new TransactionScope(this.SessionInstance))
            {
                //for automatic retry mechanism
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        // The loop has no increment of its own: i changes only through the ref
                        // argument handed to ReliableChannelHelper, so the loop ends by break
                        // after a successful call, by an escaping exception, or once the helper
                        // has moved i up to the limit. While the service is marked dead and the
                        // session is not initializing, a pass only checks liveness and makes no
                        // create call. With MaxNumberOfRetryAttempts of 0 the body never runs.
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            // Each nullable argument is copied only when it has a value. A null
                            // argument leaves the data contract's own default for that member, so
                            // passing null is not the same as passing the proxy-side default.
                            DataContractBiz.BoardElement structData = new DataContractBiz.BoardElement();
                            if(objBoard != null)
                            {
                                // Only the board's OID crosses the wire; with a null board the
                                // Board member keeps its contract default.
                                structData.Board = objBoard.OID;
                            }
                            if(objBoardSideProduced != null)
                            {
                                // Enum arguments travel as their int value, e.g. a BoardSide goes
                                // into BoardSideProduced_Int and is cast back in LoadData.
                                structData.BoardSideProduced_Int = (int)objBoardSideProduced.Value;
                            }
                            if(objBoardOrientation != null)
                            {
                                structData.BoardOrientation_Int = (int)objBoardOrientation.Value;
                            }
                            if(dExplicitOffsetX != null)
                            {
                                structData.ExplicitOffsetX = dExplicitOffsetX.Value;
                            }
                            if(dExplicitOffsetY != null)
                            {
                                structData.ExplicitOffsetY = dExplicitOffsetY.Value;
                            }
                            if(dExplicitOffsetZ != null)
                            {
                                structData.ExplicitOffsetZ = dExplicitOffsetZ.Value;
                            }
                            if(objBoardElementOffsetMode != null)
                            {
                                structData.BoardElementOffsetMode_Int = (int)objBoardElementOffsetMode.Value;
                            }
                            if(objSubLaneId != null)
                            {
                                structData.SubLaneId_Int = (int)objSubLaneId.Value;
                            }
                           
                            // The service creates the element from the initial data and returns a
                            // populated contract. LoadData takes the OID and every field from that
                            // reply, so the values held locally afterwards are the service's, not
                            // the raw arguments.
                            this.LoadData(this.GetChannel().CreateWithInitialData(structData));
                            // A successful call marks the service alive again, so later calls on
                            // this session skip the liveness check.
                            this.SessionInstance.IsServiceAlive = true;           
                            // Leaving the loop here is the only success exit; the scope is
                            // committed right after.
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // Communication failures go to the helper with the counter by reference,
                        // which lets it decide whether another attempt follows.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        // Socket failures are treated exactly like communication failures above.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged as a warning and rethrown with its
                        // original stack, ending the loop and skipping Commit.
                        Logger.DoLog("BoardElement(ProxyBiz.Board objBoard,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSideProduced,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dExplicitOffsetZ,ProxyBizTypes.BoardElementOffsetMode? objBoardElementOffsetMode,ProxyBizTypes.ConveyorSubLaneType? objSubLaneId): Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for
                // Commit runs after the loop whether it ended by break or by the counter reaching
                // the limit.
                scope.Commit();
            }
        }

        /// <summary>
        /// This constructor initiates a new board element with all coupler and non-identity data set.
        /// </summary>
        public BoardElement(ProxyBiz.Board objBoard,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSideProduced,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dExplicitOffsetZ,ProxyBizTypes.BoardElementOffsetMode? objBoardElementOffsetMode,ProxyBizTypes.ConveyorSubLaneType? objSubLaneId, ProxyArch.Objects.Session session) : base(session)
        {
            // Same creation sequence as the obsolete overload; base(session) binds the object to
            // the given session before the scope, the retry limit and the channel are taken from
            // SessionInstance.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement(objBoard==null?0:objBoard.OID,(DataContractBizTypes.BoardSide)(int)objBoardSideProduced,(DataContractBizTypes.BoardOrientation)(int)objBoardOrientation,dExplicitOffsetX,dExplicitOffsetY,dExplicitOffsetZ,(DataContractBizTypes.BoardElementOffsetMode)(int)objBoardElementOffsetMode,(DataContractBizTypes.ConveyorSubLaneType)(int)objSubLaneId)");
            }
            using(var scope = new TransactionScope(this.SessionInstance))
            {
                //for automatic retry mechanism
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            // Nullable arguments are copied into the contract only when set,
                            // exactly as in the obsolete overload.
                            DataContractBiz.BoardElement structData = new DataContractBiz.BoardElement();
                            if(objBoard != null)
                            {
                                structData.Board = objBoard.OID;
                            }
                            if(objBoardSideProduced != null)
                            {
                                structData.BoardSideProduced_Int = (int)objBoardSideProduced.Value;
                            }
                            if(objBoardOrientation != null)
                            {
                                structData.BoardOrientation_Int = (int)objBoardOrientation.Value;
                            }
                            if(dExplicitOffsetX != null)
                            {
                                structData.ExplicitOffsetX = dExplicitOffsetX.Value;
                            }
                            if(dExplicitOffsetY != null)
                            {
                                structData.ExplicitOffsetY = dExplicitOffsetY.Value;
                            }
                            if(dExplicitOffsetZ != null)
                            {
                                structData.ExplicitOffsetZ = dExplicitOffsetZ.Value;
                            }
                            if(objBoardElementOffsetMode != null)
                            {
                                structData.BoardElementOffsetMode_Int = (int)objBoardElementOffsetMode.Value;
                            }
                            if(objSubLaneId != null)
                            {
                                structData.SubLaneId_Int = (int)objSubLaneId.Value;
                            }
                           
                            // The reply from CreateWithInitialData is loaded the same way, so the
                            // local fields end up with the service's values.
                            this.LoadData(this.GetChannel().CreateWithInitialData(structData));
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement(ProxyBiz.Board objBoard,global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide? objBoardSideProduced,ProxyBizTypes.BoardOrientation? objBoardOrientation,double? dExplicitOffsetX,double? dExplicitOffsetY,double? dExplicitOffsetZ,ProxyBizTypes.BoardElementOffsetMode? objBoardElementOffsetMode,ProxyBizTypes.ConveyorSubLaneType? objSubLaneId, ProxyArch.Session session): Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for
                // Reached after a successful create or after the retry counter ran out.
                scope.Commit();
            }
        }

        /// <summary>
        /// This is the method called when the deserialization has completed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialization bypasses the constructors, so the object is first attached to the
            // session reserved for deserialization before anything reads SessionInstance.
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            // Only resource objects are registered in the static non-server cache under their OID;
            // others are left out of that cache here.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }
            // Parent links are restored last, after the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }
        //************************************************************************
        
		/// <summary>
		/// This constructor simply initiates a new
		/// board element with ID = 0.
		/// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BoardElement()
        {

            // Parameterless variant: the service creates an element from no initial data through
            // Create(), and LoadData fills every field from the reply.
            using(var scope = new TransactionScope(this.SessionInstance))
            {
                //for automatic retry mechanism
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            // The whole returned contract, including its configuration collection,
                            // goes through LoadData.
                            this.LoadData(this.GetChannel().Create());
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement(): Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for
                scope.Commit();

            } // end of TransactionScope


            
        }
        /// <summary>
        /// This constructor creates a new board element and (re)initializes it
        /// (as much as possible) to an exact copy of the passed parameter.
        /// </summary>
        /// <param name="initObj">The object to copy from.</param>
        public BoardElement(ProxyBiz.Board initObj)
        {

            // Scope, retry limit and liveness checks here all use the board's session, while
            // GetChannel below resolves the channel from this object's own SessionInstance.
            using(var scope = new TransactionScope(initObj.SessionInstance))
            {
                //for automatic retry mechanism
                for (int i = 0; i < initObj.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref i);
                        }
                        else
                        {
                            // Only the board's OID is sent to Create; the returned contract is
                            // loaded as in the other constructors.
                            this.LoadData(this.GetChannel().Create(initObj.OID));
                            // The alive flag is set on the board's session, the same one checked
                            // at the top of the loop.
                            initObj.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, initObj.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, initObj.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement(ProxyBiz.Board initObj): Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for
                scope.Commit();

            } // end of TransactionScope
            
        }
		/// <summary>
		/// This constructor simply initiates a new
		/// board element with ID = 0.
		/// </summary>
        public BoardElement(ProxyArch.Objects.Session session) : base(session)
        {

            // Session-bound counterpart of the parameterless constructor: the same create-and-load
            // loop, with the session fixed by base(session) first.
            using(var scope = new TransactionScope(this.SessionInstance))
            {
                //for automatic retry mechanism
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            this.LoadData(this.GetChannel().Create());
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement(ProxyArch.Session session): Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for
                scope.Commit();

            } // end of TransactionScope


            
        }
        /// <summary>
        /// This constructor creates a new board element and (re)initializes it
        /// (as much as possible) to an exact copy of the passed parameter.
        /// </summary>
        /// <param name="initObj">The object to copy from.</param>
        public BoardElement(ProxyBiz.Board initObj, ProxyArch.Objects.Session session) : base(session)
        {

            // Session-bound counterpart of the board-based constructor; here the scope, liveness
            // and channel all come from the passed session, and only initObj.OID is taken from the
            // board.
            using(var scope = new TransactionScope(this.SessionInstance))
            {
                //for automatic retry mechanism
                for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            // The board's OID is the only input to Create; the reply replaces
                            // every local field through LoadData.
                            this.LoadData(this.GetChannel().Create(initObj.OID));
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for
                scope.Commit();

            } // end of TransactionScope
            
        }

        /// <summary>
        /// Elementary Constructor required for all Framework objects.
        /// </summary>
        internal BoardElement(DataContractBiz.BoardElement data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : base (session)
        {
            // No service call happens here: the caller supplies the contract. The parent is set
            // before LoadData runs, and the cache registration with the parent comes only after
            // the data is loaded and the OID is known.
            SetParent(parent, false);

            // LoadData also builds the configuration dictionary from the contract, with change
            // handlers unless this is a resource object.
            LoadData(data);

            // Registration relies on the OID that LoadData has just set, so it has to follow it.
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor but also records the association id;
        /// OnUpdatedAssociation later sends this id to the service.
        /// </summary>
        internal BoardElement(DataContractBiz.BoardElement data, ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base (session)
        {
            SetParent(parent, false);

            LoadData(data);
            // _aid is assigned after LoadData, so nothing LoadData does can see the new id.
            this._aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the element from a create notification instead of a service reply. base(session,
        /// notificationCreate) receives the notification first, then the parent, the object type
        /// and any bundled property updates are applied.
        /// </summary>
        internal BoardElement(ProxyArch.Interfaces.IObject parent,
                              DataContract.Notifications.NotificationCreateSubObject notificationCreate,
                              ProxyArch.Objects.Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);

            // The object type is fixed explicitly because no contract passes through LoadData on
            // this path.
            UpdateObjectType(ProxyTypes.ObjectType.BoardElement);

            // The update part is optional. When present, its packets set the scalar fields and the
            // board coupler through ProcessUpdateNotification before the dictionary exists; none
            // of the property cases in that switch touches the dictionary.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Two-entry flag list passed unchanged as the last argument of the dictionary
            // constructor; the same list is built wherever the dictionary is created.
            List<System.Boolean> booleanList = new List<System.Boolean>();
            booleanList.Add(false);
            booleanList.Add(true);

            // The dictionary is tied to this element through the BoardElement association id, and
            // the three change events are hooked next so that local edits reach the service.
            this.m_spPlacingAreaSpecificConfigurations = 
                new DictionaryProxy<KeyValuePair<Station,PlacingArea>, PlacingAreaSpecificSupportPinPositionConfig>(
                SessionInstance,
                this,
                ProxyTypes.AssociationId.BoardElement_m_spPlacingAreaSpecificConfigurations,
                false,
                booleanList);
            this.m_spPlacingAreaSpecificConfigurations.DictionaryAdding +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsAdding);
            this.m_spPlacingAreaSpecificConfigurations.DictionaryRemoving +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsRemoving);
            this.m_spPlacingAreaSpecificConfigurations.DictionaryClearing +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsClearing);

            // IsLoaded is set directly because no contract was loaded; from here on, LoadData's
            // early return for loaded resource objects applies to this instance too.
            IsLoaded = true;
            // Cache registration is the last step, after type, fields and dictionary are in place.
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty element for a parent association without any service call or contract:
        /// SetOid is not called here, the scalar fields keep their initial values, and the
        /// dictionary starts empty with its handlers attached.
        /// </summary>
        internal BoardElement(ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base (session)
        {
            SetParent(parent, false);

            UpdateObjectType(ProxyTypes.ObjectType.BoardElement);

            
            List<System.Boolean> booleanList = new List<System.Boolean>();
            booleanList.Add(false);
            booleanList.Add(true);

            this.m_spPlacingAreaSpecificConfigurations = 
                new DictionaryProxy<KeyValuePair<Station,PlacingArea>, PlacingAreaSpecificSupportPinPositionConfig>(
                SessionInstance,
                this,
                ProxyTypes.AssociationId.BoardElement_m_spPlacingAreaSpecificConfigurations,
                false,
                booleanList);
            this.m_spPlacingAreaSpecificConfigurations.DictionaryAdding +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsAdding);
            this.m_spPlacingAreaSpecificConfigurations.DictionaryRemoving +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsRemoving);
            this.m_spPlacingAreaSpecificConfigurations.DictionaryClearing +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsClearing);
            // The association id is stored so that OnUpdatedAssociation can send it later.
            _aid = aid;
            IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// This method reloads the values of this object from Backend.
		/// </summary>
		public override void Reload()
		{
            //for automatic retry mechanism
            for (int i=0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
            {
                // BEGIN EXCEPTION  BLOCK ************
                try
                { 
                    // Reload runs without a TransactionScope and uses the same liveness-and-retry
                    // loop as the constructors.
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                    }
                    else
                    {
                        // The request is keyed by OID, ParentId and ServerObjectId. The reply goes
                        // through LoadData, which returns at once for a resource object that is
                        // already loaded, so such an object keeps its current field values after
                        // Reload.
                        DataContractBiz.BoardElement objData = this.GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                        this.LoadData(objData);
                        this.SessionInstance.IsServiceAlive = true;           
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("BoardElement.Reload(): Got exception!", Logger.LogLevel.Warning, ex);
                    throw;
                }
                // END EXCEPTION  BLOCK ************
            } // end for

		}
        /// <summary>
        /// Entry point for a base-typed contract; a contract of any other type is ignored silently
        /// because the as-cast yields null.
        /// </summary>
        internal override void LoadDataFromBase(DataContract.BaseClasses.ObjectBase data)
        {
            DataContractBiz.BoardElement objData = data as DataContractBiz.BoardElement;
            if(objData != null)
            {
                this.LoadData(objData);
            }
        }
        /// <summary>
        /// The only path that copies a contract into local state. All of it runs under LockObject,
        /// so two loads of the same object cannot interleave.
        /// </summary>
        internal void LoadData(DataContractBiz.BoardElement data)
        {
            lock (this.LockObject)
            {
            
                // Logged on every call, including the ones that return early on the next line.
                Logger.DoLog("Loading BoardElement with OID: {0}", data.OID);

                // A loaded resource object is never loaded again; every other object is reloaded
                // on each call.
                if ((IsLoaded) && (IsResourceObject)) return;

                // IsLoaded stays false for the whole load and becomes true only at the end, so an
                // exception part-way leaves the object marked as not loaded.
                IsLoaded = false;

                // Negative OIDs are looked up in the session's MapOids and replaced when a mapping
                // exists. Example: data.OID is -3 and MapOids holds -3 → 42, so both the contract
                // and this object take 42; an unmapped -3 stays -3. The contract is changed in
                // place, not copied.
                if (data.OID < 0)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the fields and before any cache registration that uses it.
                SetOid(data.OID);


                // Enum members arrive as ints and are cast back without range checks; an int with
                // no named member is stored as it is.
                this.m_fieldBoardSideProduced = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)data.BoardSideProduced_Int;
                this.m_fieldBoardOrientation = (ProxyBizTypes.BoardOrientation)data.BoardOrientation_Int;
                this.m_fieldExplicitOffsetX = data.ExplicitOffsetX;
                this.m_fieldExplicitOffsetY = data.ExplicitOffsetY;
                this.m_fieldExplicitOffsetZ = data.ExplicitOffsetZ;
                this.m_fieldBoardElementOffsetMode = (ProxyBizTypes.BoardElementOffsetMode)data.BoardElementOffsetMode_Int;
                this.m_fieldSubLaneId = (ProxyBizTypes.ConveyorSubLaneType)data.SubLaneId_Int;

                // The object is registered as newly created under its final OID before the base
                // class loads its own part of the contract.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

                base.LoadData(data);

                // Only the board OID is kept. Clearing the cached instance right after forces the
                // next Board read or hierarchy search to resolve the board again from this OID.
                this.m_fieldBoardId.SetOID(data.Board, SessionInstance);
                this.m_fieldBoard = null;

                // if it is NULL this means that it is LOCALLY NULL, otherwise the Collection is
                // already sitting in the Memory and we don't want to create new instances before
                // the collection has loaded
                if (m_spPlacingAreaSpecificConfigurations == null)
                { 
                    List<System.Boolean> booleanList = new List<System.Boolean>();
                    booleanList.Add(false);
                    booleanList.Add(true);

                    // Resource objects get a dictionary without an association id and without
                    // change handlers, so edits to it are not forwarded by this class; other
                    // objects get the associated dictionary with all three handlers.
                    if (IsResourceObject)
		            {
			            this.m_spPlacingAreaSpecificConfigurations = new DictionaryProxy<KeyValuePair<Station,PlacingArea>, PlacingAreaSpecificSupportPinPositionConfig>(SessionInstance, this, false, booleanList);
		            }
		            else
		            {
						this.m_spPlacingAreaSpecificConfigurations = 
									new DictionaryProxy<KeyValuePair<Station,PlacingArea>, PlacingAreaSpecificSupportPinPositionConfig>(
									SessionInstance,
									this,
									ProxyTypes.AssociationId.BoardElement_m_spPlacingAreaSpecificConfigurations,
									false,
									booleanList);
						this.m_spPlacingAreaSpecificConfigurations.DictionaryAdding +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsAdding);
						this.m_spPlacingAreaSpecificConfigurations.DictionaryRemoving +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsRemoving);
						this.m_spPlacingAreaSpecificConfigurations.DictionaryClearing +=new DictionaryChangeEvent(OnPlacingAreaSpecificConfigurationsClearing);
		            }
					// With no configurations in the contract, the new dictionary simply stays
					// empty.
					if (data.PlacingAreaSpecificConfigurations != null)
					{
						foreach (KeyValuePair<KeyValuePair<DataContractBiz.Station, 
                            DataContractBiz.PlacingArea>, DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig> itemKeyValue in data.PlacingAreaSpecificConfigurations)
						{
                            // Each entry is rebuilt from proxies: the station through the
                            // server-object helper, and the placing area through the static
                            // non-server helper with the dictionary passed as owner.
                            DataContractBiz.Station keydata = itemKeyValue.Key.Key;
                            ProxyBiz.Station keyProxy =

                            ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServer<DataContractBiz.Station, ProxyBiz.Station>(this.SessionInstance, keydata);

                            DataContractBiz.PlacingArea keyStaticNonserverData = itemKeyValue.Key.Value;
                                             
                            ProxyBiz.PlacingArea keyProxystatic = 
                                ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<DataContractBiz.PlacingArea, ProxyBiz.PlacingArea>(this.SessionInstance, keyStaticNonserverData, this.m_spPlacingAreaSpecificConfigurations);

                            // The value proxy is obtained with the dictionary and its association
                            // id, tying the configuration to this collection.
                            DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig valueData = itemKeyValue.Value;

                            ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig valueProxy = 
                            ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig, ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig>(this.SessionInstance, valueData, this.m_spPlacingAreaSpecificConfigurations, ProxyTypes.AssociationId.BoardElement_m_spPlacingAreaSpecificConfigurations, false);
                            // Entries are added with AddInternal, passing -1 as the last argument,
                            // in the order the contract enumerates them.
                            this.m_spPlacingAreaSpecificConfigurations.AddInternal(new KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>(keyProxy, keyProxystatic), valueProxy, -1);
                        }
                    }

                    }
                else
                {
                    // Merge path for an existing dictionary: the keys to drop are computed from
                    // the current contents before any addition, new keys are added, keys already
                    // present are kept with their current value, and the computed keys are removed
                    // at the end.
                    if (data.PlacingAreaSpecificConfigurations != null)
                    {
                        // build list of those items to be removed (to not modify the collection within the foreach)
                        List<KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>> listItemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved2IObjectKeys < ProxyBiz.Station, ProxyBiz.PlacingArea, ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig, DataContractBiz.Station, DataContractBiz.PlacingArea, DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig > (ref this.m_spPlacingAreaSpecificConfigurations, data.PlacingAreaSpecificConfigurations);

                        // The proxies are rebuilt for every contract entry, including entries
                        // whose key is already present.
                        foreach (KeyValuePair<KeyValuePair<DataContractBiz.Station,
                            DataContractBiz.PlacingArea>, DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig> itemKeyValue in data.PlacingAreaSpecificConfigurations)
                        {
                            DataContractBiz.Station keydata = itemKeyValue.Key.Key;
                            ProxyBiz.Station keyProxy =

                            ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServer<DataContractBiz.Station, ProxyBiz.Station>(this.SessionInstance, keydata);

                            DataContractBiz.PlacingArea keyStaticNonserverData = itemKeyValue.Key.Value;
                                             
                            ProxyBiz.PlacingArea keyProxystatic = 
                                ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<DataContractBiz.PlacingArea, ProxyBiz.PlacingArea>(this.SessionInstance, keyStaticNonserverData, this.m_spPlacingAreaSpecificConfigurations);

                            DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig valueData = itemKeyValue.Value;

                            ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig valueProxy = 
                            ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataContractBiz.PlacingAreaSpecificSupportPinPositionConfig, ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig>(this.SessionInstance, valueData, this.m_spPlacingAreaSpecificConfigurations, ProxyTypes.AssociationId.BoardElement_m_spPlacingAreaSpecificConfigurations, false);

                            // The lookup uses the rebuilt pair, so an existing entry is found only
                            // when this pair compares equal to the stored key.
                            KeyValuePair<Station,PlacingArea> itemKeyProxy = new KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>(keyProxy, keyProxystatic);
                            // try to find it, we are loading
                            if (!this.m_spPlacingAreaSpecificConfigurations.ContainsKey(itemKeyProxy))
                            {
                                // Example: current keys {A, B} and contract keys {B, C}: C is
                                // added here and B keeps its current value, while what gets
                                // dropped is decided solely by the list built before this loop.
                                this.m_spPlacingAreaSpecificConfigurations.AddInternal(itemKeyProxy, valueProxy, -1);
													
                            }
                            else
                            {
                                // load and leave it
                            }
                        }

                        // remove all those that need to be removed
                        foreach (KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea> itemToBeRemoved in listItemsToBeRemoved)
                        {
                            // Removal happens after the contract has been enumerated, so the
                            // dictionary is not changed while entries are still being matched
                            // against it.
                            this.m_spPlacingAreaSpecificConfigurations.RemoveInternal(itemToBeRemoved);
                        }
                    }
                    else
                    {
                        // A null configuration collection in the contract empties the existing
                        // dictionary rather than leaving it unchanged.
                        this.m_spPlacingAreaSpecificConfigurations.ClearInternal();
                    }
                }
                // Resource objects are also registered in the static non-server cache, the same
                // registration OnDeserialization performs.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

                // The object type is set again after base.LoadData, then the completion hook
                // receives the contract before the object is marked loaded.
                UpdateObjectType(ProxyTypes.ObjectType.BoardElement);
                OnLoadDataComplete(data);

                IsLoaded = true;

            }
        }
        /// <summary>
        /// Handler for the dictionary's Adding event. Station, placing area and configuration are
        /// each checked against this object's session before the service is told, by OID, which
        /// pair maps to which configuration.
        /// </summary>
        private int OnPlacingAreaSpecificConfigurationsAdding(object sender, DictionaryChangeArgs args)
        {
            // The result is always -1; nothing in the body changes it.
            int retVal = -1;
            using(TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
                // The event carries the key as object, so it is cast back to the (Station,
                // PlacingArea) pair.
                KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea> kv = (KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>)args.Key;
                ValidateObjectSessionInstances(kv.Key);
                ValidateObjectSessionInstances(kv.Value);
                ValidateObjectSessionInstances(args.Value);
                // Unlike the property setters there is no retry loop: a communication failure
                // propagates to the code that raised the event, and Commit is skipped.
                this.GetChannel().PlacingAreaSpecificConfigurationsAdd(this.OID, this.ParentId,
                                  this.ServerObjectId, kv.Key.OID, kv.Value.OID,((ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig)args.Value).OID);
            scope.Commit();
            }
            return retVal;
        }
        /// <summary>
        /// Handler for Removing: only the OIDs of the key pair are sent, and no session check is
        /// made on them.
        /// </summary>
        private int OnPlacingAreaSpecificConfigurationsRemoving(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using(TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea> kv = (KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>)args.Key;
                // The removed configuration's own OID is not part of the request; the service
                // identifies the entry by the station and placing-area OIDs.
                this.GetChannel().PlacingAreaSpecificConfigurationsRemove(this.OID, this.ParentId,
                                  this.ServerObjectId, kv.Key.OID, kv.Value.OID);
            scope.Commit();
            }
            return retVal;
        }
        /// <summary>
        /// Handler for Clearing: a single call removes all configurations of this element on the
        /// service side, and it returns -1 like the other two.
        /// </summary>
        private int OnPlacingAreaSpecificConfigurationsClearing(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using(TransactionScope scope = new TransactionScope(SessionInstance))
            {
                this.GetChannel().PlacingAreaSpecificConfigurationsClear(this.OID, this.ParentId,
                                  this.ServerObjectId);
            scope.Commit();
            }
            return retVal;
        }
        /// <summary>
        /// This object property links to a board object.  Use this type of link to maintain a live connection with a specified board object.
        /// </summary>
        [DefaultValue(null)]
        [Documentation("This object property links to a board object.  Use this type of link to maintain a live connection with a specified board object.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Coupler)]
        public ProxyBiz.Board Board
        {
            // Lazy resolution: the board is looked up from the coupler on the first read after a
            // load or reset and then cached in m_fieldBoard; while the coupler is not loaded the
            // getter returns null.
            get
            {
                try
                {
                    if (m_fieldBoard == null)
                    {
                        if (m_fieldBoardId.IsLoaded == true)
                        {
                            m_fieldBoard = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Board>(this.SessionInstance, this.m_fieldBoardId);
                        }
                    }
                    return m_fieldBoard;
                }
	            catch (Exception ex)
	            {
		            // Errors from resolution are logged and rethrown unchanged.
		            Logger.DoLog("BoardElement:ProxyBiz.Board Board: Got exception!", Logger.LogLevel.Warning, ex);
		            throw;
	            }
            }
            // The early return covers two cases: the cached board equals value, or no board is
            // referenced and value is null. When the coupler holds an OID but m_fieldBoard has not
            // been resolved yet, even the same board passes the check and is sent to the service
            // again.
            set
            {
                // re-entrance check
                if ((m_fieldBoard != null  && m_fieldBoard.Equals(value)) ||
                   (m_fieldBoardId.IsLoaded == false && value == null)) return;

                // A board from another session is rejected before any transaction starts or any
                // service call is made.
                ValidateObjectSessionInstances(value);



                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                // A non-null board is sent through set_BoardRef with its OID; a
                                // null board goes through set_Board with null instead.
                                if (value != null)
                                {
                                    // The service is updated first; local state changes only after
                                    // that call returns, so a failing call leaves the coupler and
                                    // the cache as they were.
                                    this.GetChannel().set_BoardRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                    this.m_fieldBoard = Board;
                                    this.m_fieldBoardId.SetOID(value.OID, this.SessionInstance);
                                    // The previous instance, resolved from the coupler before it
                                    // changed, is recorded for undo.
                                    RollbackManager.Set(m_fieldBoard, PropertyId.BoardElement_BoardRef, this);
                                    // The cache is then set to value directly, so the next read
                                    // needs no lookup; Undo later restores the recorded instance
                                    // and its OID together.
                                    m_fieldBoard = value;
                                }
                                else
                                {
                                    this.GetChannel().set_Board(this.OID, this.ParentId, this.ServerObjectId, null);
                                    this.m_fieldBoard = Board;
                                    // Clearing writes OID 0 into the coupler, after the getter
                                    // above captured the old instance for the rollback record.
                                    this.m_fieldBoardId.SetOID(0, this.SessionInstance);
                                    RollbackManager.Set(m_fieldBoard, PropertyId.BoardElement_BoardRef, this);
                                    // The cache is emptied so the getter returns null without a
                                    // lookup until a new board is set or loaded.
                                    m_fieldBoard = null;
                                }
                                 
                                // Only reached after a successful call; the break ends the retry
                                // loop.
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:ProxyBiz.Board Board: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Gets/sets side of a specified board.
        /// </summary>
        [DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top)]
        [Documentation("Gets/sets side of a specified board.")]
        [Model(true)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide BoardSideProduced
        {
            // Returns the cached field; it changes through the setter, LoadData, update
            // notifications and Undo.
            get
            {
                return m_fieldBoardSideProduced;
            }
            // Equal values return before any transaction or service call: setting Top while the
            // field already holds Top does nothing.
            set
            {
                // re-entrance check
                if (m_fieldBoardSideProduced.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                // Order matters: the service call comes first, then the old value
                                // is recorded with RollbackManager, then the field changes. If the
                                // call throws, neither the rollback entry nor the field is
                                // touched.
                                this.GetChannel().set_BoardSideProduced_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                                RollbackManager.Set(m_fieldBoardSideProduced, PropertyId.BoardElement_BoardSideProduced, this);
                                m_fieldBoardSideProduced = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:ProxyBizTypes.BoardSide BoardSideProduced: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Dictates how board will oriented during placement operations.
        /// </summary>
        [DefaultValue(Business.Types.BoardOrientation.Value0)]
        [Documentation("Dictates how board will oriented during placement operations.")]
        [Model(true)]
        public ProxyBizTypes.BoardOrientation BoardOrientation
        {
            get
            {
                return m_fieldBoardOrientation;
            }
            // Same write-through steps as BoardSideProduced: equality check, service call with the
            // int value, rollback record of the old value, then the local field.
            set
            {
                // re-entrance check
                if (m_fieldBoardOrientation.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_BoardOrientation_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                                // The rollback entry holds the previous orientation under its own
                                // property id, which IUndo.Undo switches on.
                                RollbackManager.Set(m_fieldBoardOrientation, PropertyId.BoardElement_BoardOrientation, this);
                                m_fieldBoardOrientation = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:ProxyBizTypes.BoardOrientation BoardOrientation: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Determines the geometrical offset of the board in X- direction, when the board
        /// arrays offset mode is set to explicit.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Determines the geometrical offset of the board in X- direction, when the board arrays offset mode is set to explicit.")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public double ExplicitOffsetX
        {
            // Reads only the cached field; no service call is made on read.
            get
            {
                return m_fieldExplicitOffsetX;
            }
            // Equality uses double.Equals: writing 1.5 over 1.5 returns early, writing NaN over
            // NaN also returns early because Equals treats two NaNs as equal, and 0.0 and -0.0
            // compare equal so the second write is skipped.
            set
            {
                // re-entrance check
                if (m_fieldExplicitOffsetX.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_ExplicitOffsetX(this.OID, this.ParentId, this.ServerObjectId, (double)value);
                                // The previous offset is recorded only after the service accepted
                                // the new one.
                                RollbackManager.Set(m_fieldExplicitOffsetX, PropertyId.BoardElement_ExplicitOffsetX, this);
                                m_fieldExplicitOffsetX = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:double ExplicitOffsetX: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Determines the geometrical offset of the board in Y- direction, when the board
        /// arrays offset mode is set to explicit.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Determines the geometrical offset of the board in Y- direction, when the board arrays offset mode is set to explicit.")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public double ExplicitOffsetY
        {
            get
            {
                return m_fieldExplicitOffsetY;
            }
            // Same write-through steps as ExplicitOffsetX, with its own property id for rollback
            // and notifications.
            set
            {
                // re-entrance check
                if (m_fieldExplicitOffsetY.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_ExplicitOffsetY(this.OID, this.ParentId, this.ServerObjectId, (double)value);
                                RollbackManager.Set(m_fieldExplicitOffsetY, PropertyId.BoardElement_ExplicitOffsetY, this);
                                m_fieldExplicitOffsetY = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:double ExplicitOffsetY: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Determines the geometrical offset of the board in Z- direction, when the board
        /// arrays offset mode is set to explicit.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Determines the geometrical offset of the board in Z- direction, when the board arrays offset mode is set to explicit.")]
        [Model(true)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
        public double ExplicitOffsetZ
        {
            get
            {
                return m_fieldExplicitOffsetZ;
            }
            // Same write-through steps as ExplicitOffsetX; the same double.Equals rule decides the
            // early return.
            set
            {
                // re-entrance check
                if (m_fieldExplicitOffsetZ.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_ExplicitOffsetZ(this.OID, this.ParentId, this.ServerObjectId, (double)value);
                                RollbackManager.Set(m_fieldExplicitOffsetZ, PropertyId.BoardElement_ExplicitOffsetZ, this);
                                m_fieldExplicitOffsetZ = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:double ExplicitOffsetZ: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Contains all placement area specific support pin position configurations.
        /// </summary>
        [Documentation("Contains all placement area specific support pin position configurations.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType(
        "Station",
        CollectionTypeAttribute.PartType.Key,
        1,
        global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.ServerObject)]
        [CollectionType(
        "PlacingArea",
        CollectionTypeAttribute.PartType.Key,
        2,
        global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [CollectionType(
        "PlacingAreaSpecificSupportPinPositionConfig",
        CollectionTypeAttribute.PartType.Value,
        1,
        global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
        public DictionaryProxy<KeyValuePair<ProxyBiz.Station, ProxyBiz.PlacingArea>, ProxyBiz.PlacingAreaSpecificSupportPinPositionConfig> PlacingAreaSpecificConfigurations
        {
            // Returns the dictionary itself, not a copy; changes made through it raise the events
            // that the change handlers forward to the service.
            get { return m_spPlacingAreaSpecificConfigurations; }
        }
        /// <summary>
        /// Determines the mode in which manner the boards are arranged in the placing area.
        /// </summary>
        [DefaultValue(ProxyBizTypes.BoardElementOffsetMode.AutomaticOffsetX)]
        [Documentation("Determines the mode in which manner the boards are arranged in the placing area.")]
        [Model(true)]
        public ProxyBizTypes.BoardElementOffsetMode BoardElementOffsetMode
        {
            get
            {
                return m_fieldBoardElementOffsetMode;
            }
            // Write-through with rollback like the other enum properties: equality check, service
            // call with the int value, rollback record, then the field.
            set
            {
                // re-entrance check
                if (m_fieldBoardElementOffsetMode.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_BoardElementOffsetMode_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                                RollbackManager.Set(m_fieldBoardElementOffsetMode, PropertyId.BoardElement_BoardElementOffsetMode, this);
                                m_fieldBoardElementOffsetMode = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:ProxyBizTypes.BoardElementOffsetMode BoardElementOffsetMode: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Not cached: every read is a service call through the retry loop, and retVal stays 0 if
        /// the loop ends without a successful call and no exception escapes.
        /// </summary>
        [Model(false)]
        public double OffsetX
        {
            get
            {

                double retVal = 0;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = (double)this.GetChannel().get_OffsetX(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:double OffsetX: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
            // No equality check and no rollback record: every assignment goes to the service, even
            // with an unchanged value, and IUndo.Undo has no case for this property.
            set
            {
                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_OffsetX(this.OID, this.ParentId, this.ServerObjectId, (double)value);
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:double OffsetX: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Read from the service on each access, like OffsetX; 0 when no attempt succeeds.
        /// </summary>
        [Model(false)]
        public double OffsetY
        {
            get
            {

                double retVal = 0;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = (double)this.GetChannel().get_OffsetY(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:double OffsetY: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
            // Every assignment reaches the service; nothing is cached or recorded for undo.
            set
            {
                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_OffsetY(this.OID, this.ParentId, this.ServerObjectId, (double)value);
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:double OffsetY: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Read from the service on each access; 0 when no attempt succeeds.
        /// </summary>
        [Model(false)]
        public double OffsetZ
        {
            get
            {

                double retVal = 0;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = (double)this.GetChannel().get_OffsetZ(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:double OffsetZ: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
            // Every assignment reaches the service; nothing is cached or recorded for undo.
            set
            {
                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_OffsetZ(this.OID, this.ParentId, this.ServerObjectId, (double)value);
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:double OffsetZ: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// Read-only value supplied by the service; each read is a round trip, and it returns 0
        /// when no attempt succeeds.
        /// </summary>
        [Model(false)]
        public double XDimension
        {
            get
            {

                double retVal = 0;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = (double)this.GetChannel().get_XDimension(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:double XDimension: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
        }
        /// <summary>
        /// Read-only, fetched on each access like XDimension.
        /// </summary>
        [Model(false)]
        public double YDimension
        {
            get
            {

                double retVal = 0;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = (double)this.GetChannel().get_YDimension(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:double YDimension: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
        }
        /// <summary>
        /// Assign a board Element to a sub lane of a conveyor lane.
        /// </summary>
        [Documentation("Assign a board Element to a sub lane of a conveyor lane.")]
        [Model(true)]
        public ProxyBizTypes.ConveyorSubLaneType SubLaneId
        {
            get
            {
                return m_fieldSubLaneId;
            }
            // Write-through with rollback like the other enum properties; the int value is what
            // the service receives.
            set
            {
                // re-entrance check
                if (m_fieldSubLaneId.Equals(value)) return;

                using(var scope = new TransactionScope(this.SessionInstance))
                {
                    //for automatic retry mechanism
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {

                        // BEGIN EXCEPTION  BLOCK ************
                        try
                        { 
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                            }
                            else
                            {
                                this.GetChannel().set_SubLaneId_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                                RollbackManager.Set(m_fieldSubLaneId, PropertyId.BoardElement_SubLaneId, this);
                                m_fieldSubLaneId = value;           
                                this.SessionInstance.IsServiceAlive = true;           
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("BoardElement:ProxyBizTypes.ConveyorSubLaneType SubLaneId: Got exception!", Logger.LogLevel.Warning, ex);
                            throw;
                        }
                        // END EXCEPTION  BLOCK ************

                    } // end for
                
                    scope.Commit();

                } // end of TransactionScope

            }
        }
        /// <summary>
        /// retVal starts as null, so the string is null if no attempt succeeds.
        /// </summary>
        [Model(false)]
        public string AssembledPCBCountString
        {
            get
            {

                string retVal = null;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = this.GetChannel().get_AssembledPCBCountString(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:string AssembledPCBCountString: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
        }
        /// <summary>
        /// Fetched on each access; 0 when no attempt succeeds, which cannot be told apart from a
        /// real count of 0.
        /// </summary>
        [Model(false)]
        public int AssembledPCBCount
        {
            get
            {

                int retVal = 0;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = this.GetChannel().get_AssembledPCBCount(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:int AssembledPCBCount: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
        }
        /// <summary>
        /// Fetched on each access; false when no attempt succeeds.
        /// </summary>
        [Model(false)]
        public bool HasAssembledPCBMarkers
        {
            get
            {

                bool retVal = false;

                //for automatic retry mechanism
                for (int i =0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {

                    // BEGIN EXCEPTION  BLOCK ************
                    try
                    { 
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = this.GetChannel().get_HasAssembledPCBMarkers(this.OID, this.ParentId, this.ServerObjectId);
                            this.SessionInstance.IsServiceAlive = true;           
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("BoardElement:bool HasAssembledPCBMarkers: Got exception!", Logger.LogLevel.Warning, ex);
                        throw;
                    }
                    // END EXCEPTION  BLOCK ************

                } // end for

                return retVal;
            }
        }

		/// <summary>
		/// Sends the stored association id as an int through the retry loop; no TransactionScope is
		/// opened here.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{

            //for automatic retry mechanism
            for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts;)
            {
                // BEGIN EXCEPTION  BLOCK ************
                try
                { 
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                    }
                    else
                    {
                        this.GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);
                        this.SessionInstance.IsServiceAlive = true;           
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("BoardElement.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Warning, ex);
                    throw;
                }
                // END EXCEPTION  BLOCK ************
            } // end for

        }
        /// <summary>
        /// The channel is looked up by interface name through SessionManager on each call, so every
        /// service call uses whatever channel the session holds at that moment.
        /// </summary>
        private ServiceContractBiz.IBoardElement GetChannel()
        {
            return ProxyArch.Objects.SessionManager.GetChannel<ServiceContractBiz.IBoardElement>("IBoardElement",this.SessionInstance);
        }

        /// <summary>
        /// Exposes the service channel itself as this object's proxy.
        /// </summary>
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            return this.GetChannel();
        }

        /// <summary>
        /// Routes a sub-object create notification by its association id: only the placing-area
        /// configurations association is handled here, and every other id goes to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(DataContract.Notifications.NotificationCreateSubObject notificationCreate)
        {
            ProxyTypes.AssociationId aid = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case ProxyTypes.AssociationId.BoardElement_m_spPlacingAreaSpecificConfigurations :
                    m_spPlacingAreaSpecificConfigurations.ProcessCreateNotification(notificationCreate);
                    break;
    
                default :
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        
        /// <summary>
        /// The dictionary gets the first chance to consume the deletion; the custom hook is asked
        /// only when the dictionary returns false.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {            
            if (m_spPlacingAreaSpecificConfigurations.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
           return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);                                      
        }
        
        /// <summary>
        /// Applies each packet in order, passing its version along with the new value. Unknown
        /// property ids go to the custom hook.
        /// </summary>
        internal override void ProcessUpdateNotification(DataContract.Notifications.NotificationUpdate notificationUpdate)
        {
          
            foreach (DataContract.Notifications.NotificationUpdatePacket updatePacket in notificationUpdate.Packets)                
            {
                int version = updatePacket.Version;
                switch ((PropertyId)updatePacket.PropertyId_Int)
                {
                    case PropertyId.BoardElement_BoardRef :               
                        // The board reference is updated through the coupler; NewValue is cast to
                        // Int32, so a packet for this property must carry an int OID.
                        SetVersionAndUpdateReference(PropertyId.BoardElement_BoardRef, version, ref m_fieldBoard, m_fieldBoardId, (Int32)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_BoardSideProduced :               
                        // Unboxing to the enum works when NewValue is a boxed int or the enum
                        // itself.
                        SetVersionAndUpdate(PropertyId.BoardElement_BoardSideProduced, version, ref m_fieldBoardSideProduced, (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_BoardOrientation :               
                        SetVersionAndUpdate(PropertyId.BoardElement_BoardOrientation, version, ref m_fieldBoardOrientation, (ProxyBizTypes.BoardOrientation)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_ExplicitOffsetX :               
                        // These are unboxing casts: NewValue must hold exactly a double, or the
                        // cast throws InvalidCastException.
                        SetVersionAndUpdate(PropertyId.BoardElement_ExplicitOffsetX, version, ref m_fieldExplicitOffsetX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_ExplicitOffsetY :               
                        SetVersionAndUpdate(PropertyId.BoardElement_ExplicitOffsetY, version, ref m_fieldExplicitOffsetY, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_ExplicitOffsetZ :               
                        SetVersionAndUpdate(PropertyId.BoardElement_ExplicitOffsetZ, version, ref m_fieldExplicitOffsetZ, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_BoardElementOffsetMode :               
                        SetVersionAndUpdate(PropertyId.BoardElement_BoardElementOffsetMode, version, ref m_fieldBoardElementOffsetMode, (ProxyBizTypes.BoardElementOffsetMode)updatePacket.NewValue);
                        break;
                    case PropertyId.BoardElement_SubLaneId :               
                        SetVersionAndUpdate(PropertyId.BoardElement_SubLaneId, version, ref m_fieldSubLaneId, (ProxyBizTypes.ConveyorSubLaneType)updatePacket.NewValue);
                        break;

                    default :
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }
            }
        }
        /// <summary>
        /// Public wrapper: delegates to InternalFindObject and logs the outcome in finally, so a
        /// result line is written even when the search throws, then as not found.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement[{1}]:FindObject({0})", nOid, this.OID);
            }
            try
            {
                retVal = InternalFindObject(nOid);
            }
                   
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.FindObject(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("BoardElement[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("BoardElement[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
         return retVal;
        }
        /// <summary>
        /// Same wrapper shape as FindObject, around the deep search that also follows the board
        /// reference.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }
            try
            {
                retVal = InternalFindObjectDeep(nOid);
            }
                   
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.FindObjectDeep(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("BoardElement[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("BoardElement[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
         return retVal;
        }
        /// <summary>
        /// A null dictionary is rejected before any logging. The finally block reports the
        /// dictionary's count after the walk, which includes entries present before the call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
                   
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.GetChildServerObjects(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("BoardElement[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }

        }
        /// <summary>
        /// Null check, then delegation; errors are logged and rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);            
            }       
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.GetChildSubObjects(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
        }

        /// <summary>
        /// Wrapper around InternalFindServerObject with the same finally logging as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }
            try
            {
                retVal = InternalFindServerObject(nServerObjectId);
            }
                   
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.FindServerObject(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("BoardElement[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("BoardElement[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
         return retVal;
        }
        /// <summary>
        /// The finally block logs the result, which is still false when the search throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool isReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardElement[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }
            try
            {
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }
                   
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("BoardElement[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, this.OID);
            }
         return isReferenced;
        }


        /// <summary>
        /// This method does an undo on one property.
        /// </summary>
        void IUndo.Undo(Architecture.Rollback.UndoOperation operation)
        {

            object Value;


            // Only the first property of the operation is used; any further entries are ignored
            // here.
            ProxyArch.Rollback.UndoProperty undoProperty = operation[0];

            PropertyId propertyID = (PropertyId)undoProperty.Id;
            Value = undoProperty.Value;

            // Each case swaps: the recorded value becomes the field value and the previous field
            // value is written back into undoProperty, so applying the same operation again
            // reverses the first. Example: ExplicitOffsetX is 2.0 and the recorded value 1.0;
            // after Undo the field holds 1.0 and undoProperty.Value holds 2.0.
            switch (propertyID)
            {
                case PropertyId.BoardElement_BoardRef :
                    // Undo changes local fields only; no service call is made here.
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldBoard + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldBoard = this.m_fieldBoard;
                    m_fieldBoard = (ProxyBiz.Board)Value;
                    // The coupler follows the restored instance: its OID when non-null, 0 when the
                    // recorded board was null.
                    if (m_fieldBoard != null)
                    {
                        m_fieldBoardId.SetOID(m_fieldBoard.OID, this.SessionInstance);
                    }
                    else
                    {
                        m_fieldBoardId.SetOID(0, this.SessionInstance);
                    }
                    Value = UndoValuem_fieldBoard;
                    break;
                case PropertyId.BoardElement_BoardSideProduced :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldBoardSideProduced + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldBoardSideProduced = this.m_fieldBoardSideProduced;
                    m_fieldBoardSideProduced = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide)Value;
                    Value = UndoValuem_fieldBoardSideProduced;
                    break;
                case PropertyId.BoardElement_BoardOrientation :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldBoardOrientation + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldBoardOrientation = this.m_fieldBoardOrientation;
                    m_fieldBoardOrientation = (ProxyBizTypes.BoardOrientation)Value;
                    Value = UndoValuem_fieldBoardOrientation;
                    break;
                case PropertyId.BoardElement_ExplicitOffsetX :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldExplicitOffsetX + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldExplicitOffsetX = this.m_fieldExplicitOffsetX;
                    // The cast unboxes, so the recorded value must be a boxed double, which is
                    // what the setter recorded from the double field.
                    m_fieldExplicitOffsetX = (double)Value;
                    Value = UndoValuem_fieldExplicitOffsetX;
                    break;
                case PropertyId.BoardElement_ExplicitOffsetY :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldExplicitOffsetY + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldExplicitOffsetY = this.m_fieldExplicitOffsetY;
                    m_fieldExplicitOffsetY = (double)Value;
                    Value = UndoValuem_fieldExplicitOffsetY;
                    break;
                case PropertyId.BoardElement_ExplicitOffsetZ :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldExplicitOffsetZ + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldExplicitOffsetZ = this.m_fieldExplicitOffsetZ;
                    m_fieldExplicitOffsetZ = (double)Value;
                    Value = UndoValuem_fieldExplicitOffsetZ;
                    break;
                case PropertyId.BoardElement_BoardElementOffsetMode :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldBoardElementOffsetMode + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldBoardElementOffsetMode = this.m_fieldBoardElementOffsetMode;
                    m_fieldBoardElementOffsetMode = (ProxyBizTypes.BoardElementOffsetMode)Value;
                    Value = UndoValuem_fieldBoardElementOffsetMode;
                    break;
                case PropertyId.BoardElement_SubLaneId :
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyID + "] Value ] [" + this.m_fieldSubLaneId + "] Orig Value = [" + Value + "].", "Undo");
                    object UndoValuem_fieldSubLaneId = this.m_fieldSubLaneId;
                    m_fieldSubLaneId = (ProxyBizTypes.ConveyorSubLaneType)Value;
                    Value = UndoValuem_fieldSubLaneId;
                    break;

                default :
                    // Ids this class does not handle go to the custom hook, whose return value is
                    // written back like the built-in cases.
                    Value = OnCustomUndo(propertyID, Value);
                    break;
            }
            // after this, return the original value to our caller, so it can do a signalChange()
            undoProperty.Value = Value;
        }

        /// <summary>
        /// Shallow search: this object, then the configuration dictionary's contents, then the
        /// dictionary object itself, then the custom hook. The board reference is not searched
        /// here.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                IObject retVal = null;
                if (this.OID == nOid)
                {
                    return this;
                }
                if (m_spPlacingAreaSpecificConfigurations != null)
                {
                    retVal = ((InternalIObject)m_spPlacingAreaSpecificConfigurations).InternalFindObject(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (((ProxyArch.Interfaces.IObject)m_spPlacingAreaSpecificConfigurations).OID == nOid)
                    {
                        return m_spPlacingAreaSpecificConfigurations;
                    }
                }
                retVal = OnInternalFindObject(nOid);
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.InternalFindObject(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
        }
        /// <summary>
        /// Deep search: this object, the board subtree and the board itself, the dictionary subtree
        /// and the dictionary itself, then the custom hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;
                if (this.OID == nOid)
                {
                    return this;
                }
                // An unresolved board is resolved here and stays cached in m_fieldBoard, so a
                // search has this side effect.
                if (m_fieldBoard == null &&
                    m_fieldBoardId.IsLoaded == true)
                {
                    m_fieldBoard = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Board>(this.SessionInstance, this.m_fieldBoardId);
                }
                if (m_fieldBoard != null)
                {
                    retVal = ((InternalIObject)m_fieldBoard).InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (((ProxyArch.Interfaces.IObject)m_fieldBoard).OID == nOid)
                    {
                        return m_fieldBoard;
                    }
                }
                if (m_spPlacingAreaSpecificConfigurations != null)
                {
                    retVal = ((InternalIObject)m_spPlacingAreaSpecificConfigurations).InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (((ProxyArch.Interfaces.IObject)m_spPlacingAreaSpecificConfigurations).OID == nOid)
                    {
                        return m_spPlacingAreaSpecificConfigurations;
                    }
                }
                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
        }
        /// <summary>
        /// Compares the server object id with the coupler's OID, so nothing is loaded unless it
        /// matches; on a match the board is resolved and returned before the dictionary is
        /// searched.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                ProxyArch.Interfaces.IObject retVal = null;
                if (this.m_fieldBoardId.IsLoaded == true &&
                    this.m_fieldBoardId.OID == nServerObjectId)
                {
                    if (m_fieldBoard == null)
                    {
                        m_fieldBoard = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Board>(this.SessionInstance, this.m_fieldBoardId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, this.m_fieldBoard.ObjectType);
                    return m_fieldBoard;
                }
                if (m_spPlacingAreaSpecificConfigurations != null)
                {
                    retVal = ((InternalIObject)m_spPlacingAreaSpecificConfigurations).InternalFindServerObject(nServerObjectId);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }
                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.InternalFindServerObject(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
        }
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once on entry: called with 0, the board is added at level 1
                // and its own children are walked with 1 passed in.
                nHierarchyLevel++;
                // With bOnlyIncludeLoaded false an unresolved board is resolved now; with true
                // only an already cached board is considered.
                if (bOnlyIncludeLoaded == false)
                {
                    if (this.m_fieldBoard == null &&
                        m_fieldBoardId.IsLoaded == true)
                    {
                        m_fieldBoard = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Board>(this.SessionInstance, this.m_fieldBoardId);
                    }
                }
                if (m_fieldBoard != null && m_fieldBoard.IsServerObject)
                {
                    // A board already in the dictionary keeps its first level, but its children
                    // are still walked again.
                    if(dictServerObjects.ContainsKey(this.m_fieldBoard) == false)
                    {
                        dictServerObjects.Add(this.m_fieldBoard, nHierarchyLevel);
                    }
                    ((InternalIObject)m_fieldBoard).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // Resource-object dictionaries are skipped.
                if (m_spPlacingAreaSpecificConfigurations != null &&
                    ((ProxyArch.Interfaces.IObject)m_spPlacingAreaSpecificConfigurations).IsResourceObject == false)
                {
                    ((InternalIObject)m_spPlacingAreaSpecificConfigurations).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }

        }
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // The element adds itself first, then the dictionary's sub-objects unless the
                // dictionary is a resource or named object, then whatever the hook adds.
                childObjects.Add(this);
                if (m_spPlacingAreaSpecificConfigurations != null &&
                    ((ProxyArch.Interfaces.IObject)m_spPlacingAreaSpecificConfigurations).IsResourceObject == false &&
                    ((ProxyArch.Interfaces.IObject)m_spPlacingAreaSpecificConfigurations).IsNamedObject == false)
                {
                    ((InternalIObject)m_spPlacingAreaSpecificConfigurations).InternalGetChildSubObjects(childObjects);            
                }
                OnInternalGetChildSubObjects(childObjects);            
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
        }
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {

                // Unlike the deep search, only an already cached board is checked; a board known
                // only by its coupler OID is not resolved here.
                if (this.OID == nOid)
                {
                    return true;
                }

                if (m_fieldBoard != null)
                {
                    if (((InternalIObject)m_fieldBoard).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (((ProxyArch.Interfaces.IObject)m_fieldBoard).OID == nOid)
                    {
                        return true;    
                    }
                }

                if (m_spPlacingAreaSpecificConfigurations != null)
                {
                    if (((InternalIObject)m_spPlacingAreaSpecificConfigurations).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (((ProxyArch.Interfaces.IObject)m_spPlacingAreaSpecificConfigurations).OID == nOid)
                    {
                        return true;    
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BoardElement.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Warning, ex);
                throw;
            }
        }
    }
}
