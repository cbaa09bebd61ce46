/*
 * Client-side proxy for a grid panel object held by a remote service, reached through a channel
 * that SessionManager returns for the "IGridPanel" contract. Constructors create the server object
 * or wrap server data, and LoadData copies that data into local fields. Reads of primitive
 * properties come from those fields, while Name and Height query the server on each read. Setters
 * push each change to the server first, then record the old value with RollbackManager for IUndo
 * and update the field, inside a TransactionScope. Every remote call sits in the same retry loop
 * bounded by the session's MaxNumberOfRetryAttempts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using ProxyTypes=Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyArch=Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using DataBiz=Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ProxyBiz=Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Attributes=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
// StartExtraUsing{ProductToProxy}

// EndExtraUsing{ProductToProxy}

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Sealed, serializable proxy whose fields hold the values last loaded, set or received by
    /// notification. The two references, PanelType and Inkspot, are each kept twice: as an OID in a
    /// Coupler and as a lazily resolved proxy object. Both parts are needed by the getters, the
    /// undo logic and the tree searches below. IDeserializationCallback lets a deserialized copy
    /// attach to a session again, and IUndo lets the rollback machinery swap stored values back
    /// into the fields.
    /// </summary>
    [Serializable]
    public sealed class GridPanel  : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        // StartExtraFields{ProductToProxy}

        // EndExtraFields{ProductToProxy}

        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.GridPanelType _fieldPanelType = null;
        
        /// <summary>
        /// Resolved inkspot proxy. Null means either that no inkspot is set or that it has not been
        /// resolved yet; the Inkspot getter tells the two apart through _fieldInkspotId. LoadData
        /// resets this to null on every load, so an object from before the load is never returned.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FiducialPlacement _fieldInkspot = null;
        
        /// <summary>
        /// Local copy of Angle. It is written by LoadData, by the Angle setter after the server
        /// call succeeds, by update notifications (by ref) and by Undo.
        /// </summary>
        private double _fieldAngle = 0;
        
        /// <summary>
        /// Local copy of OffsetX. It follows the same write paths as _fieldAngle and is never read
        /// from the server by the getter.
        /// </summary>
        private double _fieldOffsetX = 0;
        
        /// <summary>
        /// Local copy of OffsetY, kept in step with the server only through LoadData, the setter,
        /// notifications and Undo.
        /// </summary>
        private double _fieldOffsetY = 0;
        
        /// <summary>
        /// Local copy of Omit. The setter compares against it to skip unchanged assignments.
        /// </summary>
        private bool _fieldOmit = false;
        
		/// <summary>
		/// OID side of the PanelType reference. LoadData and the setter fill it through SetOID,
		/// with 0 used when the reference is cleared. The getter reads IsLoaded and IsEmpty on it
		/// to choose between the object cache and a server request. Being readonly, the same
		/// instance is always the one handed to SetVersionAndUpdateReference.
		/// </summary>
		private readonly ProxyArch.Objects.Coupler _fieldPanelTypeId = new ProxyArch.Objects.Coupler();
		
        /// <summary>
        /// Local copy of CountAsAssembledPCB, updated in the same places as the other primitive
        /// fields.
        /// </summary>
        private bool _fieldCountAsAssembledPCB = false;
        
		/// <summary>
		/// OID side of the Inkspot reference, used exactly as _fieldPanelTypeId is used for
		/// PanelType.
		/// </summary>
		private readonly ProxyArch.Objects.Coupler _fieldInkspotId = new ProxyArch.Objects.Coupler();
		
        /// <summary>
        /// Local copy of OffsetZ. It is loaded last among the primitives in LoadData, but nothing
        /// depends on that order.
        /// </summary>
        private double _fieldOffsetZ = 0;
        

        // StartExtraConstructors{ProductToProxy}

        // EndExtraConstructors{ProductToProxy}

        /// <summary>
        /// Instantiate GridPanel.
        /// </summary>
        /// <param name="dAngle"></param>
        /// <param name="dOffsetX"></param>
        /// <param name="dOffsetY"></param>
        /// <param name="bOmit"></param>
        /// <param name="objPanelType"></param>
        /// <param name="bCountAsAssembledPCB"></param>
        /// <param name="objInkspot"></param>
        /// <param name="dOffsetZ"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GridPanel(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
        public GridPanel(Double? dAngle, Double? dOffsetX, Double? dOffsetY, Boolean? bOmit, ProxyBiz.GridPanelType objPanelType, Boolean? bCountAsAssembledPCB, ProxyBiz.FiducialPlacement objInkspot, Double? dOffsetZ)
        {
            // No base(session) call here, so SessionInstance is the default session for every step
            // below. The logged text is a literal string, so it shows the argument expressions,
            // not their values.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel(dAngle,dOffsetX,dOffsetY,bOmit,objPanelType==null?0:objPanelType.OID,bCountAsAssembledPCB,objInkspot==null?0:objInkspot.OID,dOffsetZ)");
            }
            // One TransactionScope spans the whole create. Only the explicit Commit after the loop
            // completes it; an exception leaving the loop disposes the scope without Commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Retry loop used by every remote operation in this class. Each pass either checks
                // the service or does the work and breaks. Communication and socket errors go to
                // ReliableChannelHelper with the counter by reference, and the loop moves on. Any
                // other exception is logged and rethrown. Example: with MaxNumberOfRetryAttempts 3
                // and three socket errors that the handler does not turn into a throw, the loop
                // ends after three passes and LoadData never runs.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // While the session marks the service as not alive and is not
                        // initializing, a pass is spent on ForceCheckAlive instead of the create
                        // call. The counter goes in by reference, so that helper can change how
                        // many passes remain. The create is then tried on a later pass.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Builds the data contract sent to CreateWithInitialData. Each
                            // nullable argument is copied only when it has a value, so a null
                            // argument leaves the contract's own default for that property.
                            var obj = new DataBiz.GridPanel();
                            
                            if (dAngle.HasValue)
                            {
                                obj.Angle = dAngle.Value;
                            }
                            
                            if (dOffsetX.HasValue)
                            {
                                obj.OffsetX = dOffsetX.Value;
                            }
                            
                            if (dOffsetY.HasValue)
                            {
                                obj.OffsetY = dOffsetY.Value;
                            }
                            
                            if (bOmit.HasValue)
                            {
                                obj.Omit = bOmit.Value;
                            }
                            
                            // A reference is sent as the referenced proxy's OID plus the OID of
                            // its server parent. Without a server parent, the ?. and ?? give 0. A
                            // null objPanelType leaves both contract fields unset.
                            if (objPanelType != null)
                            {
                                obj.PanelType = objPanelType.OID;
                                obj.PanelType_ServerOID = objPanelType.ServerParent?.OID ?? 0;
                            }
                            
                            
                            if (bCountAsAssembledPCB.HasValue)
                            {
                                obj.CountAsAssembledPCB = bCountAsAssembledPCB.Value;
                            }
                            
                            // The inkspot reference follows the same rule: its OID plus its server
                            // parent's OID, or 0 when there is no server parent.
                            if (objInkspot != null)
                            {
                                obj.Inkspot = objInkspot.OID;
                                obj.Inkspot_ServerOID = objInkspot.ServerParent?.OID ?? 0;
                            }
                            
                            
                            if (dOffsetZ.HasValue)
                            {
                                obj.OffsetZ = dOffsetZ.Value;
                            }
                            
                            // StartExtraCreate{ProductToProxyExpanded}

                            // EndExtraCreate{ProductToProxyExpanded}

                            LoadData(GetChannel().CreateWithInitialData(obj));
                            // Reached only when CreateWithInitialData and LoadData both returned
                            // without throwing, so LoadData has already set the OID and fields
                            // from the server's reply. The service is then marked alive and the
                            // loop ends.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commEx)
                    {
                        // Communication failures do not propagate from here. The handler receives
                        // the counter by reference, and the loop goes on to its next pass unless
                        // the handler throws or moves the counter past the limit.
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        // Socket errors get the same handling as communication errors above.
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Every other exception is logged with the constructor's signature and
                        // rethrown unchanged. The using block then disposes the scope without
                        // reaching Commit.
                        Logger.DoLog("GridPanel(double? dAngle,double? dOffsetX,double? dOffsetY,bool? bOmit,ProxyBiz.GridPanelType objPanelType,bool? bCountAsAssembledPCB,ProxyBiz.FiducialPlacement objInkspot,double? dOffsetZ): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Commit runs both after a successful break and when the passes run out without a
                // successful create. Only an exception thrown out of the loop skips it.
                scope.Commit();
            }
        }

        /// <summary>
        /// Instantiate GridPanel using a specific session.  This constructor is needed when connecting to more than one SPI adapter.
        /// </summary>
        /// <param name="dAngle"></param>
        /// <param name="dOffsetX"></param>
        /// <param name="dOffsetY"></param>
        /// <param name="bOmit"></param>
        /// <param name="objPanelType"></param>
        /// <param name="bCountAsAssembledPCB"></param>
        /// <param name="objInkspot"></param>
        /// <param name="dOffsetZ"></param>
        /// <param name="session"></param>
        public GridPanel(Double? dAngle, Double? dOffsetX, Double? dOffsetY, Boolean? bOmit, ProxyBiz.GridPanelType objPanelType, Boolean? bCountAsAssembledPCB, ProxyBiz.FiducialPlacement objInkspot, Double? dOffsetZ, ProxyArch.Objects.Session session) : base(session)
        {
            // base(session) binds the proxy to the given session before anything here reads
            // SessionInstance. The retry limit, alive flag, channel and transaction below
            // therefore all come from that session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel(dAngle,dOffsetX,dOffsetY,bOmit,objPanelType==null?0:objPanelType.OID,bCountAsAssembledPCB,objInkspot==null?0:objInkspot.OID,dOffsetZ)");
            }
            // Same transaction, retry and commit behaviour as the obsolete full constructor,
            // applied to the supplied session.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Argument-to-contract mapping is identical to the other full
                            // constructor. A change to how arguments are copied must be made in
                            // both.
                            var obj = new DataBiz.GridPanel();
                            
                            if (dAngle.HasValue)
                            {
                                obj.Angle = dAngle.Value;
                            }
                            
                            if (dOffsetX.HasValue)
                            {
                                obj.OffsetX = dOffsetX.Value;
                            }
                            
                            if (dOffsetY.HasValue)
                            {
                                obj.OffsetY = dOffsetY.Value;
                            }
                            
                            if (bOmit.HasValue)
                            {
                                obj.Omit = bOmit.Value;
                            }
                            
                            // Panel type is sent as its OID plus its server parent's OID, 0 when
                            // it has none; a null argument leaves both unset.
                            if (objPanelType != null)
                            {
                                obj.PanelType = objPanelType.OID;
                                obj.PanelType_ServerOID = objPanelType.ServerParent?.OID ?? 0;
                            }
                            
                            
                            if (bCountAsAssembledPCB.HasValue)
                            {
                                obj.CountAsAssembledPCB = bCountAsAssembledPCB.Value;
                            }
                            
                            // Inkspot is mapped the same way as the panel type just above.
                            if (objInkspot != null)
                            {
                                obj.Inkspot = objInkspot.OID;
                                obj.Inkspot_ServerOID = objInkspot.ServerParent?.OID ?? 0;
                            }
                            
                            
                            if (dOffsetZ.HasValue)
                            {
                                obj.OffsetZ = dOffsetZ.Value;
                            }
                            
                            // StartExtraCreate{ProductToProxyExpanded}

                            // EndExtraCreate{ProductToProxyExpanded}

                            LoadData(GetChannel().CreateWithInitialData(obj));
                            // Marks the supplied session's service as alive once the server reply
                            // has been loaded.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The logged signature includes the session parameter, so log entries from
                        // this overload can be told apart from the obsolete one.
                        Logger.DoLog("GridPanel(double? dAngle,double? dOffsetX,double? dOffsetY,bool? bOmit,ProxyBiz.GridPanelType objPanelType,bool? bCountAsAssembledPCB,ProxyBiz.FiducialPlacement objInkspot,double? dOffsetZ, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Completes the transaction on the supplied session, with the same conditions as
                // the other constructor's Commit.
                scope.Commit();
            }
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // offline deserialization
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
            // Only resource objects are registered in the static non-server cache, and only when a
            // session was actually set by the call above.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored after the cache registration, using the session just
            // assigned.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Instantiate GridPanel.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GridPanel(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
        public GridPanel()
        {
            // Parameterless create: the server builds the object with its own defaults and
            // LoadData copies the reply. Unlike the constructors that take values, this one opens
            // no TransactionScope of its own.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel()");
            }
            // Same retry rules as the other constructors. If every pass fails without a throw, the
            // proxy is left without server data and with no OID set by LoadData.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Create returns the new object's full data contract, which becomes this
                        // proxy's OID and field values.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("GridPanel(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Instantiate GridPanel using a specific session.  This constructor is needed when connecting to more than one SPI adapter.
        /// </summary>
        /// <param name="session"></param>
        public GridPanel(ProxyArch.Objects.Session session) : base(session)
        {
            // Logs the same text as the parameterless constructor, so these two cannot be told
            // apart in the debug log; the exception message below does differ.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel()");
            }
            // Same retry loop as the parameterless constructor, but against the session passed to
            // base(session).
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Asks the supplied session's GridPanel service for a new default object
                        // and loads its reply.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("GridPanel(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data already received from the server, so no remote call is made. This is the only
        /// constructor shown that passes true to SetParent. Registration in the parent's sub-object
        /// cache comes after LoadData, which is what sets the OID.
        /// </summary>
        internal GridPanel(DataBiz.GridPanel data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            // StartExtraConstructor{ProductToProxy}
            
            // EndExtraConstructor{ProductToProxy}
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the constructor above, but SetParent gets false and the association id is stored
        /// in _aid. OnUpdatedAssociation later sends that id to the server.
        /// </summary>
        internal GridPanel(DataBiz.GridPanel data, ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            // StartExtraConstructor{ProductToProxy}
            
            // EndExtraConstructor{ProductToProxy}
            
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification instead of a data contract. The object type
        /// is set explicitly, because LoadData, which normally sets it, is not called here.
        /// </summary>
        internal GridPanel(ProxyArch.Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.GridPanel);
            // A create notification may carry no update part; the fields then keep their declared
            // defaults of 0 and false.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Marked loaded although only notification packets filled it, so a later LoadData on a
            // resource object returns early.
            IsLoaded = true;
            // StartExtraConstructor{ProductToProxy}
            
            // EndExtraConstructor{ProductToProxy}
            
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Placeholder with no property data: only parent, type and association id are set, yet
        /// IsLoaded becomes true. Fields keep their defaults until notifications, setters or a
        /// LoadData on a non-resource object change them.
        /// </summary>
        internal GridPanel(ProxyArch.Interfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.GridPanel);
            _aid = aid;
            IsLoaded = true;
            // StartExtraConstructor{ProductToProxy}
            
            // EndExtraConstructor{ProductToProxy}
            
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Entry point for shared code that holds only the base contract type. Data that is not a
        /// GridPanel contract is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var objBase = data as DataBiz.GridPanel;
            if (objBase != null)
            {
                LoadData(objBase);
            }
        }
        internal void LoadData(Contracts.Data.Business.Objects.GridPanel data)
        {
            // The whole load runs under LockObject, so two loads cannot interleave their field
            // writes. An already loaded resource object returns at once, and the data passed in is
            // dropped.
            lock (LockObject)
            {
                if ((IsLoaded) && IsResourceObject) return;
                Logger.DoLog("Loading GridPanel with OID: {0}",data.OID);
                // IsLoaded stays false while fields are rewritten and is set true only at the end,
                // so it remains false if any step below throws.
                IsLoaded = false;
                // Negative OIDs are replaced through the session's MapOids when an entry exists.
                // The replacement is written into the contract itself, so base.LoadData also sees
                // the mapped value. Example: data.OID -5 with MapOids[-5] = 120 gives this proxy
                // OID 120; -5 with no entry stays -5.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before the object is cached below, since both cache calls
                // key on OID.
                SetOid(data.OID);
                _fieldAngle = data.Angle;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldOmit = data.Omit;
                _fieldCountAsAssembledPCB = data.CountAsAssembledPCB;
                _fieldOffsetZ = data.OffsetZ;
                // StartExtraDataLoadBeginning{ProductToProxyExpanded}
                
                // EndExtraDataLoadBeginning{ProductToProxyExpanded}

                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // The base class loads its part only after this proxy is registered as newly
                // created under its final OID.
                base.LoadData(data);

                // Only the panel type's OID is kept here. The proxy object is cleared so the next
                // PanelType read resolves it again from the cache or the server.
                _fieldPanelTypeId.SetOID(data.PanelType, SessionInstance);
                _fieldPanelType = null;
                
                // The inkspot reference is reset the same way: OID stored, resolved object
                // cleared.
                _fieldInkspotId.SetOID(data.Inkspot, SessionInstance);
                _fieldInkspot = null;
                // StartExtraDataLoad{ProductToProxyExpanded}
                
                // EndExtraDataLoad{ProductToProxyExpanded}
                
                if (IsResourceObject)
                {
                    // Resource objects also go into the static non-server cache, the same cache
                    // that OnDeserialization fills.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ProxyTypes.ObjectType.GridPanel);
                // OnLoadDataComplete receives the contract while IsLoaded is still false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        /// <summary>
        ///  Reloads the object.
        /// </summary>
        public override void Reload()
        {
            // Reload refetches by OID, ParentId and ServerObjectId and hands the result to
            // LoadData. For a resource object that is already loaded, LoadData returns at once, so
            // the fields keep their old values even though the server was asked.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel.Reload()");
            }
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The server identifies the object by three ids together, the same triple
                        // every getter and setter below sends.
                        Contracts.Data.Business.Objects.GridPanel data = GetChannel().Reload(OID,ParentId, ServerObjectId);
                        // Cached PanelType and Inkspot objects are cleared by this load and are
                        // resolved again on their next read.
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("GridPanel.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Angle of the grid panel
        /// </summary>
        [Attributes.Documentation("Angle of the grid panel")]
        [DefaultValue(0)]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        [Attributes.Model(true)]
        public Double Angle
        {
            get
            {
                return _fieldAngle;
            }
            set
            {
                // An equal value returns at once: no server call, no transaction and no rollback
                // entry. Double.Equals treats NaN as equal to NaN, so assigning NaN twice is also
                // a no-op.
                if (_fieldAngle.Equals(value))
                {
                    return;
                }
                // The scope groups the server change with its rollback record. Commit after the
                // loop completes it, and an exception disposes it uncommitted.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // StartPreChecksSet{ProductToProxyProperty}

                    // EndPreChecksSet{ProductToProxyProperty}

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	// The server is changed first. Only if that call returns are the
                            	// old value handed to RollbackManager and the local copy replaced.
                            	// If it throws, neither the rollback record nor the field changes.
                            	GetChannel().set_Angle(OID,ParentId, ServerObjectId,value);
                                // The rollback record holds the value from before the change,
                                // keyed by GridPanel_Angle, which is the case Undo switches on to
                                // put it back.
                                RollbackManager.Set(_fieldAngle,ProxyTypes.PropertyId.GridPanel_Angle, this);
                                _fieldAngle = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:double Angle: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // StartPostChecksSet{ProductToProxyProperty}

                    // EndPostChecksSet{ProductToProxyProperty}

                    scope.Commit();
                }
            }
        }
        /// <summary>
        /// Offset of the grid panel in X direction.
        /// </summary>
        [Attributes.Documentation("Offset of the grid panel in X direction.")]
        [DefaultValue(0)]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        [Attributes.Model(true)]
        public Double OffsetX
        {
            get
            {
                return _fieldOffsetX;
            }
            set
            {
                // Skips the round trip when OffsetX already holds this exact value; the comparison
                // is exact, so 1.0 and 1.0000001 count as different.
                if (_fieldOffsetX.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // StartPreChecksSet{ProductToProxyProperty}

                    // EndPreChecksSet{ProductToProxyProperty}

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	// Same order as Angle: server first, then the rollback record with
                            	// the old OffsetX, then the local field.
                            	GetChannel().set_OffsetX(OID,ParentId, ServerObjectId,value);
                                RollbackManager.Set(_fieldOffsetX,ProxyTypes.PropertyId.GridPanel_OffsetX, this);
                                _fieldOffsetX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:double OffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // StartPostChecksSet{ProductToProxyProperty}

                    // EndPostChecksSet{ProductToProxyProperty}

                    scope.Commit();
                }
            }
        }
        /// <summary>
        /// Offset of the grid panel in Y direction
        /// </summary>
        [Attributes.Documentation("Offset of the grid panel in Y direction")]
        [DefaultValue(0)]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        [Attributes.Model(true)]
        public Double OffsetY
        {
            get
            {
                return _fieldOffsetY;
            }
            set
            {
                // Unchanged OffsetY values return early without opening a transaction.
                if (_fieldOffsetY.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // StartPreChecksSet{ProductToProxyProperty}

                    // EndPreChecksSet{ProductToProxyProperty}

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	// Sends the new OffsetY, then records the old one under
                            	// GridPanel_OffsetY for Undo before overwriting it.
                            	GetChannel().set_OffsetY(OID,ParentId, ServerObjectId,value);
                                RollbackManager.Set(_fieldOffsetY,ProxyTypes.PropertyId.GridPanel_OffsetY, this);
                                _fieldOffsetY = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:double OffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // StartPostChecksSet{ProductToProxyProperty}

                    // EndPostChecksSet{ProductToProxyProperty}

                    scope.Commit();
                }
            }
        }
        /// <summary>
        /// True if the object will be skipped during placement process.  Default: False.  Note: Using an inkspot means the placement machine makes the decision to place/not place at runtime depending on whether it finds the inkspot or not.
        /// </summary>
        [Attributes.Documentation("True if the object will be skipped during placement process.  Default: False.  Note: Using an inkspot means the placement machine makes the decision to place/not place at runtime depending on whether it finds the inkspot or not.")]
        [DefaultValue(false)]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        [Attributes.Model(true)]
        public Boolean Omit
        {
            get
            {
                return _fieldOmit;
            }
            set
            {
                // Assigning the current Omit value does nothing. Only an actual flip reaches the
                // server.
                if (_fieldOmit.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // StartPreChecksSet{ProductToProxyProperty}

                    // EndPreChecksSet{ProductToProxyProperty}

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	// The old flag is recorded for rollback only after the server has
                            	// accepted the new one.
                            	GetChannel().set_Omit(OID,ParentId, ServerObjectId,value);
                                RollbackManager.Set(_fieldOmit,ProxyTypes.PropertyId.GridPanel_Omit, this);
                                _fieldOmit = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:bool Omit: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // StartPostChecksSet{ProductToProxyProperty}

                    // EndPostChecksSet{ProductToProxyProperty}

                    scope.Commit();
                }
            }
        }
        /// <summary>
        /// Reference to the GridPanelType
        /// </summary>
        [Attributes.Documentation("Reference to the GridPanelType")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Reference)]
        [Attributes.Model(true)]
        public ProxyBiz.GridPanelType PanelType
        {
            get
            {

                // Resolves the reference lazily. A cached proxy is returned at once through the
                // break below. Otherwise a loaded OID in the coupler is looked up in the session's
                // object cache. If the coupler is empty or the cache has no entry, the server is
                // asked.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // StartPreChecksGet{ProductToProxyPropertyRef}

                            // EndPreChecksGet{ProductToProxyPropertyRef}

                            if (_fieldPanelType != null)
                            {
                                break;
                            }
                             // A cache miss leaves _fieldPanelType null, which falls through to
                             // the server request below.
                             if (_fieldPanelTypeId.IsLoaded)
                             {
                                 _fieldPanelType = SessionInstance.ObjectCache.GetSubObject<ProxyBiz.GridPanelType>(_fieldPanelTypeId.OID, false);
                             }
                             // The server is asked when the coupler holds no OID or the cache
                             // lookup returned nothing.
                             if (_fieldPanelTypeId.IsEmpty || _fieldPanelType == null)
                             {
                                // A null reply leaves the coupler and the cached proxy unchanged,
                                // so the getter returns null and asks the server again on the next
                                // read.
                                Contracts.Data.Business.Objects.GridPanelType obj = GetChannel().get_PanelTypeNi(OID,ParentId, ServerObjectId);
                                
                                // The service is marked alive as soon as the call returns, even
                                // when it returned null.
                                SessionInstance.IsServiceAlive = true;
                                if (obj != null)
                                {
                                    _fieldPanelTypeId.SetOID(obj.OID, SessionInstance);
                                    // The coupler is updated to the server's OID first.
                                    // GetOrCreateNonserverReference then supplies the proxy, with
                                    // this object and ServerParentNamed passed to it.
                                    _fieldPanelType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.GridPanelType, ProxyBiz.GridPanelType >(SessionInstance, obj, this, ServerParentNamed);
                                }
                            }

                            // StartPostChecksGet{ProductToProxyPropertyRef}

                            // EndPostChecksGet{ProductToProxyPropertyRef}

                            break;
                        }
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                    	Logger.DoLog("GridPanel:ProxyBiz.GridPanelType PanelType: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Returns null if no pass reached the lookup, for example when every pass went to
                // ForceCheckAlive or to error handling without a throw.
                return _fieldPanelType;
            }
            set
            {
                // The setter does nothing when the cached proxy Equals the new value. It also does
                // nothing when the new value is null and the coupler holds no loaded OID. Example:
                // value null, coupler not loaded, cached proxy null makes the second condition
                // false, so no server call is made.
                if ((_fieldPanelType == null || !_fieldPanelType.Equals(value)) && (_fieldPanelTypeId.IsLoaded || value != null))
                {
                    // ValidateObjectSessionInstances runs once, before the transaction opens and
                    // outside the retry loop, so anything it throws reaches the caller without a
                    // retry.
                    ValidateObjectSessionInstances(value);
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        // StartPreChecksSet{ProductToProxyPropertyRef}

                        // EndPreChecksSet{ProductToProxyPropertyRef}

                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // Resolves the old link for undo before the server changes it.
                                    _fieldPanelType = PanelType;
                                    // Setting and clearing use two different service operations:
                                    // set_PanelTypeRef with the new OID, or set_PanelType with
                                    // null.
                                    if (value != null)
                                    {
                                    	// add ref
                                        GetChannel().set_PanelTypeRef(OID,ParentId, ServerObjectId,new Nullable<int>(value.OID));
                                        // The coupler takes the new OID before the rollback record
                                        // is written. The record then holds the old proxy resolved
                                        // just above, which may be null.
                                        _fieldPanelTypeId.SetOID(value.OID, SessionInstance);
                                        RollbackManager.Set(_fieldPanelType, ProxyTypes.PropertyId.GridPanel_PanelType, this);
                                        _fieldPanelType = value;
                                    }
                                    else
                                    {
 										// remove ref
                                        GetChannel().set_PanelType(OID,ParentId, ServerObjectId,null);
                                        // Clearing stores OID 0 in the coupler, the same value
                                        // other code reads as no panel type.
                                        _fieldPanelTypeId.SetOID(0, SessionInstance);
                                        RollbackManager.Set(_fieldPanelType, ProxyTypes.PropertyId.GridPanel_PanelType, this);
                                        // The old proxy is removed from the named server parent
                                        // only after the rollback record has kept a reference to
                                        // it. Undo can then give it back its parent and cache
                                        // entry.
                                        if (ServerParentNamed != null)
                                        {
                                            ServerParentNamed.RemoveSubObject(_fieldPanelType);
                                        }
                                        _fieldPanelType = null;
                                    }
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException commEx)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                            }
                            catch (SocketException socketEx)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                            	Logger.DoLog("GridPanel:ProxyBiz.GridPanelType PanelType: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }
                        // StartPostChecksSet{ProductToProxyPropertyRef}

                        // EndPostChecksSet{ProductToProxyPropertyRef}

                        scope.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Determines if the panel itself represents a PCB. It indicates, which panels are counted in the trace data.
        /// </summary>
        [Attributes.Documentation("Determines if the panel itself represents a PCB. It indicates, which panels are counted in the trace data.")]
        [DefaultValue(false)]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        [Attributes.Model(true)]
        public Boolean CountAsAssembledPCB
        {
            get
            {
                return _fieldCountAsAssembledPCB;
            }
            set
            {
                // Skips the server when the flag already has this value.
                if (_fieldCountAsAssembledPCB.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // StartPreChecksSet{ProductToProxyProperty}

                    // EndPreChecksSet{ProductToProxyProperty}

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	// The server is updated before the old flag is recorded for
                            	// rollback and the field changes.
                            	GetChannel().set_CountAsAssembledPCB(OID,ParentId, ServerObjectId,value);
                                RollbackManager.Set(_fieldCountAsAssembledPCB,ProxyTypes.PropertyId.GridPanel_CountAsAssembledPCB, this);
                                _fieldCountAsAssembledPCB = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:bool CountAsAssembledPCB: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // StartPostChecksSet{ProductToProxyProperty}

                    // EndPostChecksSet{ProductToProxyProperty}

                    scope.Commit();
                }
            }
        }
        /// <summary>
        /// Defines the inkspot of the grid panel. Null in case no inkspot is assigned
        /// </summary>
        [Attributes.Documentation("Defines the inkspot of the grid panel. Null in case no inkspot is assigned")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Aggregate)]
        [Attributes.Model(true)]
        public ProxyBiz.FiducialPlacement Inkspot
        {
            get
            {

                // Same three-step lazy resolution as PanelType: cached proxy, then the object
                // cache by the coupler's OID, then the server.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // StartPreChecksGet{ProductToProxyPropertyRef}

                            // EndPreChecksGet{ProductToProxyPropertyRef}

                            if (_fieldInkspot != null)
                            {
                                break;
                            }
                             // A cache lookup is attempted only when the coupler already holds a
                             // loaded OID.
                             if (_fieldInkspotId.IsLoaded)
                             {
                                 _fieldInkspot = SessionInstance.ObjectCache.GetSubObject<ProxyBiz.FiducialPlacement>(_fieldInkspotId.OID, false);
                             }
                             if (_fieldInkspotId.IsEmpty || _fieldInkspot == null)
                             {
                                // A null reply means the server reports no inkspot; coupler and
                                // cache stay as they were, and null is returned.
                                Contracts.Data.Business.Objects.FiducialPlacement obj = GetChannel().get_InkspotNi(OID,ParentId, ServerObjectId);
                                
                                SessionInstance.IsServiceAlive = true;
                                if (obj != null)
                                {
                                    _fieldInkspotId.SetOID(obj.OID, SessionInstance);
                                    // The coupler is set before the proxy is obtained, keeping the
                                    // OID and the object in agreement.
                                    _fieldInkspot = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.FiducialPlacement, ProxyBiz.FiducialPlacement >(SessionInstance, obj, this, ServerParentNamed);
                                }
                            }

                            // StartPostChecksGet{ProductToProxyPropertyRef}

                            // EndPostChecksGet{ProductToProxyPropertyRef}

                            break;
                        }
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                    	Logger.DoLog("GridPanel:ProxyBiz.FiducialPlacement Inkspot: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Returns null when no inkspot is set or when no pass reached the lookup.
                return _fieldInkspot;
            }
            set
            {
                // Same guard as PanelType: an equal value, or clearing when no OID is loaded,
                // skips the whole setter.
                if ((_fieldInkspot == null || !_fieldInkspot.Equals(value)) && (_fieldInkspotId.IsLoaded || value != null))
                {
                    // Runs before any transaction or retry, so a failure here changes nothing.
                    ValidateObjectSessionInstances(value);
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        // StartPreChecksSet{ProductToProxyPropertyRef}

                        // EndPreChecksSet{ProductToProxyPropertyRef}

                        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // Resolves the old link for undo before the server changes it.
                                    _fieldInkspot = Inkspot;
                                    // A non-null value goes through set_InkspotRef with its OID;
                                    // null goes through set_Inkspot.
                                    if (value != null)
                                    {
                                    	// add ref
                                        GetChannel().set_InkspotRef(OID,ParentId, ServerObjectId,new Nullable<int>(value.OID));
                                        // Coupler first, then the rollback record holding the
                                        // previous inkspot proxy, then the cached field.
                                        _fieldInkspotId.SetOID(value.OID, SessionInstance);
                                        RollbackManager.Set(_fieldInkspot, ProxyTypes.PropertyId.GridPanel_Inkspot, this);
                                        _fieldInkspot = value;
                                    }
                                    else
                                    {
 										// remove ref
                                        GetChannel().set_Inkspot(OID,ParentId, ServerObjectId,null);
                                        // The OID is reset to 0 and the previous inkspot is
                                        // recorded for Undo before it is detached.
                                        _fieldInkspotId.SetOID(0, SessionInstance);
                                        RollbackManager.Set(_fieldInkspot, ProxyTypes.PropertyId.GridPanel_Inkspot, this);
                                        if (ServerParentNamed != null)
                                        {
                                            // The removed inkspot leaves the named server parent's
                                            // sub-objects; Undo can add it back.
                                            ServerParentNamed.RemoveSubObject(_fieldInkspot);
                                        }
                                        _fieldInkspot = null;
                                    }
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException commEx)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                            }
                            catch (SocketException socketEx)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                            	Logger.DoLog("GridPanel:ProxyBiz.FiducialPlacement Inkspot: Got exception!", Logger.LogLevel.ERROR, ex);
                                throw;
                            }
                        }
                        // StartPostChecksSet{ProductToProxyPropertyRef}

                        // EndPostChecksSet{ProductToProxyPropertyRef}

                        scope.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Offset of the grid panel in Z direction.
        /// </summary>
        [Attributes.Documentation("Offset of the grid panel in Z direction.")]
        [DefaultValue(0)]
        [Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        [Attributes.Model(true)]
        public Double OffsetZ
        {
            get
            {
                return _fieldOffsetZ;
            }
            set
            {
                // An equal OffsetZ returns without a server call.
                if (_fieldOffsetZ.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // StartPreChecksSet{ProductToProxyProperty}

                    // EndPreChecksSet{ProductToProxyProperty}

                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	// Same server-first ordering as the other primitive setters.
                            	GetChannel().set_OffsetZ(OID,ParentId, ServerObjectId,value);
                                RollbackManager.Set(_fieldOffsetZ,ProxyTypes.PropertyId.GridPanel_OffsetZ, this);
                                _fieldOffsetZ = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:double OffsetZ: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // StartPostChecksSet{ProductToProxyProperty}

                    // EndPostChecksSet{ProductToProxyProperty}

                    scope.Commit();
                }
            }
        }
        [Attributes.Model(false)]
        public String Name
        {
            get
            {
                String obj = null;
                // Name is never cached: each read is a server call. The result starts as null,
                // which is returned if no pass reaches the call.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                        	obj = GetChannel().get_Name(OID,ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                    	Logger.DoLog("GridPanel:string Name: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return obj;
            }
            set
            {
                // No equality shortcut and no RollbackManager record: every assignment is sent to
                // the server, and Undo has no case for Name.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                            	GetChannel().set_Name(OID,ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                        	Logger.DoLog("GridPanel:string Name: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }
        [Attributes.Documentation("Returns the overall grid panel height.")]
        [DefaultValue(0)]
        [Attributes.Model(false)]
        public Double Height
        {
            get
            {
                // Read-only and computed by the server, fetched on every read. If no pass reaches
                // the call, 0 is returned.
                Double obj = 0;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                        	obj = GetChannel().get_Height(OID,ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                    	Logger.DoLog("GridPanel:double Height: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return obj;
            }
        }
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel.OnUpdatedAssociation()");
            }
            // Sends the stored association id to the server. _aid is set in this class only by the
            // constructors that take an AssociationId.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId,(int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("GridPanel.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        private Contracts.Service.Business.Objects.IGridPanel GetChannel()
        {
            // The channel is looked up by contract name and session on every call rather than
            // stored in a field.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IGridPanel>("IGridPanel", SessionInstance);
        }
        object ProxyArch.Interfaces.IProxy.GetProxy()
        {
            // Exposes the raw service channel for this object's session through IProxy.
            return GetChannel();
        }
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The notification is passed whole to OnCustomProcessCreateNotification.
            ProxyTypes.AssociationId aid = (ProxyTypes.AssociationId) notificationCreate.AID_Int;
            // StartProcessNotifyCreate{ProductToProxy}
            
            // EndProcessNotifyCreate{ProductToProxy}
            
            OnCustomProcessCreateNotification(notificationCreate);
        }
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The result comes entirely from OnCustomProcessDeleteSubObjectNotification; the false
            // start value is always replaced.
            bool bFound = false;
            // StartProcessDeleteSubObjectNotify{ProductToProxy}
            
            // EndProcessDeleteSubObjectNotify{ProductToProxy}
            
            bFound = OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
            return bFound;
        }
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. PropertyId_Int selects the field, and NewValue is
            // unboxed to that field's type, so a packet holding a differently boxed type throws
            // InvalidCastException. Each field goes by ref to SetVersionAndUpdate together with
            // the packet's version.
            foreach (var packet in notificationUpdate.Packets)
            {
                int nNewVersion = packet.Version;
                switch ((ProxyTypes.PropertyId) packet.PropertyId_Int)
                {
                    case ProxyTypes.PropertyId.GridPanel_Angle:
                        SetVersionAndUpdate(ProxyTypes.PropertyId.GridPanel_Angle, nNewVersion, ref _fieldAngle, (Double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GridPanel_OffsetX:
                        SetVersionAndUpdate(ProxyTypes.PropertyId.GridPanel_OffsetX, nNewVersion, ref _fieldOffsetX, (Double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GridPanel_OffsetY:
                        SetVersionAndUpdate(ProxyTypes.PropertyId.GridPanel_OffsetY, nNewVersion, ref _fieldOffsetY, (Double)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GridPanel_Omit:
                        SetVersionAndUpdate(ProxyTypes.PropertyId.GridPanel_Omit, nNewVersion, ref _fieldOmit, (Boolean)packet.NewValue);
                        break;
                    // Reference packets carry an int OID. The cached proxy goes by ref and the
                    // coupler by value, so that method can update both parts of the reference.
                    case ProxyTypes.PropertyId.GridPanel_PanelType:
                        SetVersionAndUpdateReference(ProxyTypes.PropertyId.GridPanel_PanelType, nNewVersion, ref _fieldPanelType, _fieldPanelTypeId, (int)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GridPanel_CountAsAssembledPCB:
                        SetVersionAndUpdate(ProxyTypes.PropertyId.GridPanel_CountAsAssembledPCB, nNewVersion, ref _fieldCountAsAssembledPCB, (Boolean)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GridPanel_Inkspot:
                        SetVersionAndUpdateReference(ProxyTypes.PropertyId.GridPanel_Inkspot, nNewVersion, ref _fieldInkspot, _fieldInkspotId, (int)packet.NewValue);
                        break;
                    case ProxyTypes.PropertyId.GridPanel_OffsetZ:
                        SetVersionAndUpdate(ProxyTypes.PropertyId.GridPanel_OffsetZ, nNewVersion, ref _fieldOffsetZ, (Double)packet.NewValue);
                        break;
                    // Ids not handled here go to OnCustomProcessUpdateNotification rather than
                    // being dropped.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        /// <summary>
        /// Searches for the object with the requested OID thoughout the entire object hierarchy/tree.
        /// </summary>
        /// <param name="nOid">The OID we are searching for.</param>
        public override ProxyArch.Interfaces.IObject FindObject(int nOid)
        {
            // Public wrapper that logs the start, outcome and exceptions; the search itself is
            // InternalFindObject.
            ProxyArch.Interfaces.IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                obj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // The finally block also runs when an exception is rethrown. obj is then still
                // null, so "did not find" is logged after the error entry.
                if (obj != null)
                {
                    Logger.DoLog("GridPanel[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GridPanel[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return obj;
        }
        /// <summary>
        /// The same as FindObject except that it digs down into Named and Resource objects.  You should probably not call this method because of performance reasons.  This method is primarily for use internally in ProxyWrapper.
        /// </summary>
        /// <param name="nOid">The OID we are searching for.</param>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
        {
            // Logging wrapper around InternalFindObjectDeep, with the same finally-block logging
            // as FindObject.
            ProxyArch.Interfaces.IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("GridPanel[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GridPanel[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return obj;
        }

        /// <summary>
        /// This method fills the Dictionary with our ServerObjectBase child objects.  The dictionary is populated so that we know the order to destroy server objects when the our server object is destroyed.  
        /// We start at a low value so that when we walk the hierarchy, we set the low values on our children, and higher values on parents.  When we destroy server objects, we start with the highest values first.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">True will only insert loaded objects into the dictionary, False will insert all child objects</param>
        /// <param name="nHierarchyLevel">Count of how many levels we are from the top</param>
        /// <param name="dictServerObjects">Dictionary that we will populate with our server objects</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary throws before anything is logged. The final log line reports the
            // dictionary's total count, including entries it held before this call.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                // nHierarchyLevel is passed unchanged; the internal method raises it before
                // descending.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); 
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("GridPanel[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// This method fills the List with our SubObjectBase child objects.
        /// </summary>
        /// <param name="childObjects">List that we will populate</param>
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            // A null list throws ArgumentNullException. There is no start or end logging here,
            // unlike the other wrappers.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects); 
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// This method searches a tree for a ServerObject.
        /// </summary>
        /// <param name="nServerObjectId">OID of the object we are looking for</param>
        public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            // Logging wrapper around InternalFindServerObject, with the same found and not-found
            // reporting.
            ProxyArch.Interfaces.IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("GridPanel[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GridPanel[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return obj;
        }

        /// <summary>
        /// This method walks up the hierarchy from the leaf to the root looking for the current OID.  We do this so that we know not to remove an object that is referenced.  If we removed an object then our reference would get destroyed and we could cause an error.
        /// </summary>
        /// <param name="nOid">OID of the object we are looking for.</param>
        /// <returns>True means it is referenced in the tree.</returns>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {
            // Logging wrapper around InternalIsReferencedInHierarchy. The finally block logs the
            // result, which is false if an exception occurred.
            bool bFound = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GridPanel[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                bFound = InternalIsReferencedInHierarchy(nOid); 
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("GridPanel[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bFound, OID);
            }
            return bFound;
        }
        void ProxyArch.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is handled. Each case swaps values: the
            // field takes the stored value, and prop.Value receives the field's previous value at
            // the end. Example: Angle is 30 and the stored value is 10, so Angle becomes 10 and
            // the operation now holds 30; applying the same operation again restores 30. No server
            // call is made here.
            var prop = operation[0];
            var id = prop.Id;
            var value = prop.Value;
            switch (id)
            {
                case ProxyTypes.PropertyId.GridPanel_Angle:
                    // Logs current and stored values before the swap, under the "Undo" category.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldAngle + "] Orig Value = [" + value + "].", "Undo");
                   { var oldVal = _fieldAngle; _fieldAngle = (Double) value; value = oldVal; }
                    break;
                case ProxyTypes.PropertyId.GridPanel_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
                   { var oldVal = _fieldOffsetX; _fieldOffsetX = (Double) value; value = oldVal; }
                    break;
                case ProxyTypes.PropertyId.GridPanel_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
                   { var oldVal = _fieldOffsetY; _fieldOffsetY = (Double) value; value = oldVal; }
                    break;
                case ProxyTypes.PropertyId.GridPanel_Omit:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOmit.ToString() + "] Orig Value = [" + value + "].", "Undo");
                   { var oldVal = _fieldOmit; _fieldOmit = (Boolean) value; value = oldVal; }
                    break;
                case ProxyTypes.PropertyId.GridPanel_PanelType:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPanelType + "] Orig Value = [" + value + "].", "Undo");
                    // A current panel type that differs (by !=) from the one being restored is
                    // detached from the sub-object cache and loses its parent before the swap.
                    if (_fieldPanelType != null && _fieldPanelType != (GridPanelType)value)
                    {
                        _fieldPanelType.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    { var oldVal = _fieldPanelType; _fieldPanelType = (GridPanelType) value;
                        // The restored proxy, if any, gets this object as its parent again and
                        // rejoins the sub-object cache. This reverses what the setter did when it
                        // cleared the reference.
                        if (_fieldPanelType != null)
                        {
                            _fieldPanelType.SetParent(this, false);
                            _fieldPanelType.AddToServerObjectSubObjectCache(this);
                        }
                        value = oldVal;
                    }
                    break;
                case ProxyTypes.PropertyId.GridPanel_CountAsAssembledPCB:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCountAsAssembledPCB.ToString() + "] Orig Value = [" + value + "].", "Undo");
                   { var oldVal = _fieldCountAsAssembledPCB; _fieldCountAsAssembledPCB = (Boolean) value; value = oldVal; }
                    break;
                case ProxyTypes.PropertyId.GridPanel_Inkspot:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldInkspot + "] Orig Value = [" + value + "].", "Undo");
                    // Same detach-then-restore handling as the panel type, applied to the inkspot.
                    if (_fieldInkspot != null && _fieldInkspot != (FiducialPlacement)value)
                    {
                        _fieldInkspot.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    { var oldVal = _fieldInkspot; _fieldInkspot = (FiducialPlacement) value;
                        // A non-null restored inkspot is reattached to this object and to the
                        // cache.
                        if (_fieldInkspot != null)
                        {
                            _fieldInkspot.SetParent(this, false);
                            _fieldInkspot.AddToServerObjectSubObjectCache(this);
                        }
                        value = oldVal;
                    }
                    break;
                case ProxyTypes.PropertyId.GridPanel_OffsetZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + value + "].", "Undo");
                   { var oldVal = _fieldOffsetZ; _fieldOffsetZ = (Double) value; value = oldVal; }
                    break;
                // Other ids go to OnCustomUndo, whose return value is stored back as the swapped
                // value.
                default:
                    value = OnCustomUndo(id, value);
                    break;
            }
            // Writing the swapped value back lets the same operation reverse the undo later.
            prop.Value = value;
        }
        public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // Searches depth-first: this object, then the panel type subtree, then the inkspot
                // subtree, then OnInternalFindObject. Only references already resolved into the
                // cached fields are searched; an OID held only in a coupler is not loaded for the
                // search.
                if (OID == nOid)
                {
                    return this;
                }
                ProxyArch.Interfaces.IObject objTemp = null;
                if (_fieldPanelType != null)
                {
                    objTemp = _fieldPanelType.InternalFindObject(nOid);
                    if (objTemp != null)
                    {
                        return objTemp;
                    }
                    // Checked only after the child's own search returned null, which is redundant
                    // only if that search already compares the child's own OID.
                    if (_fieldPanelType.OID == nOid)
                    {
                        return _fieldPanelType;
                    }
                }
                if (_fieldInkspot != null)
                {
                    objTemp = _fieldInkspot.InternalFindObject(nOid);
                    if (objTemp != null)
                    {
                        return objTemp;
                    }
                    if (_fieldInkspot.OID == nOid)
                    {
                        return _fieldInkspot;
                    }
                }
                objTemp = OnInternalFindObject(nOid);
                return objTemp;
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                ProxyArch.Interfaces.IObject objTemp = null;
                // Same order as InternalFindObject, but each child is searched with its deep
                // variant.
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldPanelType != null)
                {
                    objTemp = _fieldPanelType.InternalFindObjectDeep(nOid);
                    if (objTemp != null)
                    {
                        return objTemp;
                    }
                    if (_fieldPanelType.OID == nOid)
                    {
                        return _fieldPanelType;
                    }
                }
                if (_fieldInkspot != null)
                {
                    objTemp = _fieldInkspot.InternalFindObjectDeep(nOid);
                    if (objTemp != null)
                    {
                        return objTemp;
                    }
                    if (_fieldInkspot.OID == nOid)
                    {
                        return _fieldInkspot;
                    }
                }
                objTemp = OnInternalFindObjectDeep(nOid);
                return objTemp;
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // Does not compare this object's own OID. Only resolved references and
                // OnInternalFindServerObject are searched, in that order.
                ProxyArch.Interfaces.IObject obj = null;
                if (_fieldPanelType != null)
                {
                    obj = _fieldPanelType.InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
                if (_fieldInkspot != null)
                {
                    obj = _fieldInkspot.InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
                obj = OnInternalFindServerObject(nServerObjectId);
                return obj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
    {
            try
            {
                // The level is raised once, so both references are searched one level below the
                // caller. Example: called with 2, panel type and inkspot recurse with 3. Resource
                // objects are skipped, and this object adds no entry of its own here.
                nHierarchyLevel++;
                if (_fieldPanelType != null && !_fieldPanelType.IsResourceObject)
                {
                    _fieldPanelType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldInkspot != null && !_fieldInkspot.IsResourceObject)
                {
                    _fieldInkspot.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
    }
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<ProxyArch.Interfaces.IObject> childObjects)
    {
            try
            {
                // Adds itself first, then descends into resolved references that are neither
                // resource nor named objects. The list is not checked for duplicates.
                childObjects.Add(this);
                if (_fieldPanelType != null && !_fieldPanelType.IsResourceObject && !_fieldPanelType.IsNamedObject)
                {
                    _fieldPanelType.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldInkspot != null && !_fieldInkspot.IsResourceObject && !_fieldInkspot.IsNamedObject)
                {
                    _fieldInkspot.InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
    }
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // check current
                if (OID == nOid)
                {
                    return true;
                }
                // walk thru children.  dig down thru named and resource objects as they could be referencing us
                if (_fieldPanelType != null)
                {
                    // The child's subtree is searched before its own OID is compared, and either
                    // match returns true.
                    if (_fieldPanelType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldPanelType.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldInkspot != null)
                {
                    if (_fieldInkspot.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldInkspot.OID == nOid)
                    {
                        return true;
                    }
                }
                // When neither reference matches, the answer comes from
                // OnInternalIsReferencedInHierarchy.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("GridPanel.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
    }
}
