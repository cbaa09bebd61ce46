/*
 * Client-side proxy for a tray reserve held by a remote service. Property writes and operations go
 * over the channel from GetChannel, and only after that call returns does the code update the
 * local field, record the old value for rollback or trigger a business-rule reload. Server
 * payloads enter through LoadData, which copies primitive values and stores references to other
 * server objects as couplers that are resolved to proxies on first read. It also rebuilds the
 * owned sub-objects: the feeder offset, the verification-attribute dictionary and the reserve
 * type. Create, update and delete notifications from the server change the same fields through the
 * ProcessXxxNotification methods, and Undo swaps recorded values back during rollback. Remote
 * calls share one retry-loop pattern driven by the session's liveness flag and retry limit, mostly
 * inside a TransactionScope that commits only when no exception left the loop.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;

using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Xml.Serialization; 
using Cyretix.As.Oib.SiplacePro.Contracts.Data;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.Common.Proxy.Logging;

using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using ProxyBizInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyArchBase=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [Serializable()]
    public sealed class TrayReserve : NonServerObjectBase, ProxyBizInterfaces.IReserve, IObject, IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
    {
        /// <summary>
        /// Cached proxy for the linked type object; its OID lives separately in _fieldTypeId. A
        /// null here while the coupler is loaded means "known by id but not yet resolved". The Type
        /// getter and the deep, server-object and child-collection searches fill it in on demand.
        /// LoadData resets it to null so the next read resolves the current id.
        /// </summary>
        private TrayReserveType _fieldType;
        /// <summary>
        /// Owned feeder-offset sub-object. It is built from the payload in LoadData or from a
        /// create notification. It is set to null when a payload carries none or when a delete
        /// notification names its OID. No public setter exists; PutFeederOffset changes it on the
        /// server and then reloads this object.
        /// </summary>
        private FeederOffset _fieldFeederOffset;
        /// <summary>
        /// Cached component proxy paired with _fieldComponentId, using the same lazy pattern as
        /// _fieldType. It is reset to null on every LoadData and resolved again by the Component
        /// getter or the search methods.
        /// </summary>
        private Component _fieldComponent;
        private int _fieldID = 0;
        /// <summary>
        /// Holds only the OID of the linked type. The field is readonly, so the same Coupler
        /// instance is kept and re-pointed with SetOID by LoadData, the Type setter and Undo. The
        /// setter and Undo use OID 0 to mean "no type".
        /// </summary>
        private readonly Coupler _fieldTypeId = new Coupler();
        /// <summary>
        /// OffsetX/OffsetY share these two fields with SetOffset and the virtual-offset-vector
        /// setters. All of those write here, so the last successful call of any of them decides
        /// what the OffsetX and OffsetY getters return.
        /// </summary>
        private double _fieldOffsetX = 0;
        private double _fieldOffsetY = 0;
        private bool _fieldComponentIsFixed = false;
        private int _fieldCycleTime = 0;
        private int _fieldHeadWaitTime = 0;
        /// <summary>
        /// Verification attributes keyed by enum. The dictionary is created on the first LoadData
        /// or in the notification/association constructors, and later loads merge into the same
        /// instance. For non-resource objects its Adding/Removing/Clearing events are wired to the
        /// handlers below, which forward each edit to the server.
        /// </summary>
        private DictionaryProxy<ProxyBizTypes.VerificationAttributeType, VerificationAttribute> _fieldVerificationAttributes;
        /// <summary>
        /// Declared as the interface because LoadData may fill it with one of three different
        /// static proxy classes, chosen by the payload's ObjectType_Int. The field can only be set
        /// from a payload or cleared by a delete notification.
        /// </summary>
        private ProxyBizInterfaces.IReserveType _fieldReserveType;
        /// <summary>
        /// OID-only link to the component. It is set by LoadData and by ComponentRef update
        /// packets; the ComponentObject setter does not touch it.
        /// </summary>
        private readonly Coupler _fieldComponentId = new Coupler();
        
        /// <summary>
        /// Creates a new object on the server from the given initial values and loads the state the
        /// server sends back. Only arguments that carry a value are copied into the contract data.
        /// For example, passing only nID = 7 sends ID 7 and leaves every other contract field at
        /// its default. No session is handed to the base constructor here, so SessionInstance is
        /// whatever the base class provides without one.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserve(int? nID,ProxyBiz.TrayReserveType objType,double? dOffsetX,double? dOffsetY,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserve(int? nID, TrayReserveType objType, double? dOffsetX, double? dOffsetY, Boolean? bComponentIsFixed, int? nCycleTime, int? nHeadWaitTime)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve(nID,objType==null?0:objType.OID,dOffsetX,dOffsetY,bComponentIsFixed,nCycleTime,nHeadWaitTime)");
            // The transaction spans the whole retry loop. An exception other than the two
            // communication types is rethrown past Commit, so the scope is disposed without being
            // committed.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Each pass first checks liveness. When the service is marked dead and the session
                // is not initializing, ForceCheckAlive gets the counter by reference and the pass
                // is skipped, so that helper can change how many attempts remain.
                // CommunicationException and SocketException are passed to
                // HandleCommunicationError with the counter; any other exception is logged and
                // rethrown immediately.
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        // The contract object is rebuilt on every pass because it is created
                        // inside the try. A retried attempt therefore starts from fresh contract
                        // defaults rather than from a half-filled object.
                        Contracts.Data.Business.Objects.TrayReserve proxydata = new Contracts.Data.Business.Objects.TrayReserve();
                        if(nID.HasValue)
                            proxydata.ID = nID.Value;
                        if(objType!=null)
                            proxydata.Type = objType.OID;
                        if(dOffsetX.HasValue)
                            proxydata.OffsetX = dOffsetX.Value;
                        if(dOffsetY.HasValue)
                            proxydata.OffsetY = dOffsetY.Value;
                        if(bComponentIsFixed.HasValue)
                            ((Contracts.Data.Business.Interfaces.IReserve)proxydata).ComponentIsFixed = bComponentIsFixed.Value;
                        if(nCycleTime.HasValue)
                            ((Contracts.Data.Business.Interfaces.IReserve)proxydata).CycleTime = nCycleTime.Value;
                        if(nHeadWaitTime.HasValue)
                            ((Contracts.Data.Business.Interfaces.IReserve)proxydata).HeadWaitTime = nHeadWaitTime.Value;
                        
                        // The server creates the object and returns its data. LoadData copies that
                        // data into this proxy, including the OID the server assigned, and builds
                        // the sub-objects.
                        LoadData(GetChannel().CreateWithInitialData(proxydata));
                                          
                        // Setting the flag after a successful call lets later retry loops skip the
                        // ForceCheckAlive branch until a communication error clears it again.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve(int? nID,ProxyBiz.TrayReserveType objType,double? dOffsetX,double? dOffsetY,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                // Reached only when no exception escaped the loop. A failed create rethrows before
                // this point.
                transactionScope.Commit();
            }
        }


        /// <summary>
        /// Same creation path as the obsolete overload, but bound to the given session through the
        /// base constructor. GetChannel, the retry limit and the liveness flag therefore all come
        /// from that session.
        /// </summary>
        public TrayReserve(int? nID, TrayReserveType objType, double? dOffsetX, double? dOffsetY, Boolean? bComponentIsFixed, int? nCycleTime, int? nHeadWaitTime, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve(nID,objType==null?0:objType.OID,dOffsetX,dOffsetY,bComponentIsFixed,nCycleTime,nHeadWaitTime)");
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        Contracts.Data.Business.Objects.TrayReserve proxydata = new Contracts.Data.Business.Objects.TrayReserve();
                        if (nID.HasValue)
                            proxydata.ID = nID.Value;
                        if (objType != null)
                            proxydata.Type = objType.OID;
                        if (dOffsetX.HasValue)
                            proxydata.OffsetX = dOffsetX.Value;
                        if (dOffsetY.HasValue)
                            proxydata.OffsetY = dOffsetY.Value;
                        if (bComponentIsFixed.HasValue)
                            ((Contracts.Data.Business.Interfaces.IReserve)proxydata).ComponentIsFixed = bComponentIsFixed.Value;
                        if (nCycleTime.HasValue)
                            ((Contracts.Data.Business.Interfaces.IReserve)proxydata).CycleTime = nCycleTime.Value;
                        if (nHeadWaitTime.HasValue)
                            ((Contracts.Data.Business.Interfaces.IReserve)proxydata).HeadWaitTime = nHeadWaitTime.Value;
                        
                        // The server's reply replaces whatever the arguments said. A value the
                        // server adjusts on creation is what the local fields end up holding.
                        LoadData(GetChannel().CreateWithInitialData(proxydata));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve(int? nID,ProxyBiz.TrayReserveType objType,double? dOffsetX,double? dOffsetY,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }
        
        /// <summary>
        /// dAngle is accepted but dropped: this overload forwards every other argument to the
        /// seven-argument constructor. This matches the Angle and AngleDegrees properties, which
        /// ignore writes.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserve(int? nID,ProxyBiz.TrayReserveType objType,double? dOffsetX,double? dOffsetY,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime,double? dAngle, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserve(int? nID, TrayReserveType objType, double? dOffsetX, double? dOffsetY, Boolean? bComponentIsFixed, int? nCycleTime, int? nHeadWaitTime, double? dAngle)
            : this(nID,objType,dOffsetX,dOffsetY,bComponentIsFixed,nCycleTime,nHeadWaitTime)
        {
        }

        /// <summary>
        /// Session-bound variant of the angle overload. The angle is discarded before chaining to
        /// the eight-argument constructor.
        /// </summary>
        public TrayReserve(int? nID, TrayReserveType objType, double? dOffsetX, double? dOffsetY, Boolean? bComponentIsFixed, int? nCycleTime, int? nHeadWaitTime, double? dAngle, Session session)
            : this(nID, objType, dOffsetX, dOffsetY, bComponentIsFixed, nCycleTime, nHeadWaitTime, session)
        {
        }
    	    
        ///<summary>This Property is not used.</summary>
        [DefaultValue(0d)]
        [Documentation("This Property is not used.")]
        [Obsolete("This Property is not used.")]
        public double AngleDegrees
        {
            get
            {
                // Reads return 0 whatever was written, because the setter below stores nothing and
                // makes no server call.
                return 0;
            }
            set
            {
            }
        	
        }

        ///<summary>This Property is not used.</summary>
        [DefaultValue(0d)]
        [Documentation("This Property is not used.")]
        [Obsolete("This Property is not used.")]
        public double Angle
        {
            get
            {
                return 0;
            }
            // Assignments are accepted and discarded; Angle keeps no field and is never sent to
            // the server.
            set
            {
            }
        	
        }


         /// <summary>
         /// Runs after SetOffset has reached the server. The new offsets are mirrored into the
         /// fields the OffsetX/OffsetY getters read, but no RollbackManager entry is written. The
         /// session is instead told via RequiresReloadOnRollback that this object must be reloaded
         /// if the transaction is rolled back.
         /// </summary>
         private void OnSetOffsetBusinessRuleCheck(double dX, double dY)
        {
            _fieldOffsetX = dX;
            _fieldOffsetY = dY;
            SessionInstance.RequiresReloadOnRollback(this);        }

         /// <summary>
         /// _fieldFeederOffset is not updated from the argument. The whole object is refreshed
         /// through BusinessRuleReload after PutFeederOffset, so the local feeder offset comes from
         /// server state.
         /// </summary>
         private void OnPutFeederOffsetBusinessRuleCheck( FeederOffset pFeederOffset)
        {
            BusinessRuleReload();        }

         /// <summary>
         /// Virtual-offset-vector writes land in the same two fields as SetOffset. After
         /// SetVirtualOffsetVector(1.5, -2.0), OffsetX reads 1.5 and OffsetY reads -2.0 locally,
         /// with no server round trip for the read.
         /// </summary>
         private void OnSetVirtualOffsetVectorBusinessRuleCheck(double dX, double dY)
        {
            _fieldOffsetX = dX;
            _fieldOffsetY = dY;
            SessionInstance.RequiresReloadOnRollback(this);        }

         /// <summary>
         /// X-only variant: _fieldOffsetY keeps its current value, and the reload-on-rollback
         /// request covers the changed X.
         /// </summary>
         private void OnSetVirtualOffsetVectorXBusinessRuleCheck(double dX)
        {
            _fieldOffsetX = dX;
            SessionInstance.RequiresReloadOnRollback(this);        }

         /// <summary>
         /// Y-only variant: _fieldOffsetX keeps its current value.
         /// </summary>
         private void OnSetVirtualOffsetVectorYBusinessRuleCheck(double dY)
        {
            _fieldOffsetY = dY;
            SessionInstance.RequiresReloadOnRollback(this);        }

         /// <summary>
         /// The object is reloaded because the server call may have changed the component and the
         /// feeder offset together. proxyReturn is handed back unchanged so the caller still
         /// receives the server's answer.
         /// </summary>
         private bool OnAssignComponentAndOffsetBusinessRuleCheck(bool proxyReturn,  Component pComponent,  FeederOffset pFeederOffset, bool bIsFixed)
        {
            BusinessRuleReload();
            return proxyReturn;        }
        
      /// <summary>
      /// Called at the end of the ComponentObject setter. That setter never touches _fieldComponent
      /// or _fieldComponentId, so this reload is the only local refresh after the component link
      /// changes.
      /// </summary>
      private void OnBusinessRuleCheckSetComponentObject()
      {
            BusinessRuleReload();      }
        	    
        /// <summary>
        /// After deserialization the object has no live session, so it is bound to the session the
        /// framework marks for deserialization. Resource objects are then registered in the static
        /// non-server cache under their OID, the same cache LoadData fills for them. Parent links
        /// are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
        	SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && this.IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }
            SetParentsAfterDeserialization();
        }

    	
        /// <summary>
        /// Creates an empty object on the server with Create() and loads the returned data. It uses
        /// the default SessionInstance, as the other obsolete overloads do.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayReserve(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TrayReserve()
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        LoadData(GetChannel().Create());
                        
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve(): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }

                }
                transactionScope.Commit();
            }

        }

        /// <summary>
        /// Creates a server object from the given type object's OID. Everything runs against
        /// initObj's session, which is also handed to the base, so the new reserve belongs to the
        /// same session as its type. A null initObj throws NullReferenceException while the base
        /// argument is evaluated, before any server call.
        /// </summary>
        public TrayReserve(TrayReserveType initObj) : base(initObj.SessionInstance)
        {
            using (TransactionScope transactionScope = new TransactionScope(initObj.SessionInstance))
            {
                for (int retriesAttempts = 0; retriesAttempts < initObj.SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        // Create with an OID asks the server to base the new reserve on that type;
                        // the returned payload then goes through the normal LoadData path.
                        LoadData(GetChannel().Create(initObj.OID));

                        initObj.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, initObj.SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, initObj.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve(ProxyBiz.TrayReserveType initObj): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }

                }
                
                transactionScope.Commit();
            }
        }
        
        /// <summary>
        /// Session-bound counterpart of the parameterless constructor. The transaction, channel and
        /// retry settings all come from the given session.
        /// </summary>
        public TrayReserve(Session session) : base(session)
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        LoadData(GetChannel().Create());

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }

                }
                transactionScope.Commit();
            }

        }
        
        /// <summary>
        /// Uses the explicitly given session for the transaction and the channel. initObj
        /// contributes only its OID, so it may come from a different session than the one used
        /// here.
        /// </summary>
        public TrayReserve(TrayReserveType initObj,Session session) : base(session)
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        LoadData(GetChannel().Create(initObj.OID));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }

                }
                transactionScope.Commit();
            }

        }

        /// <summary>
        /// Builds a proxy from data that arrived inside a parent's payload, so no server call is
        /// made. The parent link is set first, then the data is loaded, and last the object joins
        /// the parent's sub-object cache.
        /// </summary>
        internal TrayReserve(Contracts.Data.Business.Objects.TrayReserve data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        internal TrayReserve(Contracts.Data.Business.Objects.TrayReserve data, IObject parent, ProxyTypes.AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // Assigned after LoadData. OnUpdatedAssociation later sends this value to the server
            // to say which association slot the object occupies.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a server create notification. The base receives the notification, any update
        /// packets embedded in it are applied as ordinary property updates, and an empty
        /// verification-attribute dictionary is created with its server-forwarding handlers.
        /// IsLoaded is set without fetching anything, so the object's state is exactly what the
        /// notification carried.
        /// </summary>
        internal TrayReserve(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.TrayReserve);
            // The embedded update is optional. Without it, every property stays at its field
            // initialiser (0, false or null).
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

            var readOnlyValues = new List<bool> {false};
            _fieldVerificationAttributes = new DictionaryProxy<ProxyBizTypes.VerificationAttributeType, VerificationAttribute>(
                SessionInstance,
                this,
                ProxyTypes.AssociationId.TrayReserve_m_spVerificationAttributes, false, readOnlyValues);
            // With these handlers wired, later edits that callers make to VerificationAttributes
            // send the matching add, remove or clear call to the server.
            _fieldVerificationAttributes.DictionaryAdding += OnVerificationAttributesAdding;
            _fieldVerificationAttributes.DictionaryRemoving += OnVerificationAttributesRemoving;
            _fieldVerificationAttributes.DictionaryClearing += OnVerificationAttributesClearing;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>
        /// Creates an empty proxy for an association slot without any server data. Only the type
        /// tag, the dictionary, the association id and the parent are set before the object is
        /// marked loaded. No OID comes from a payload here.
        /// </summary>
        internal TrayReserve(IObject parent, ProxyTypes.AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ProxyTypes.ObjectType.TrayReserve);
            var readOnlyValues = new List<bool> {false};
            _fieldVerificationAttributes = new DictionaryProxy<ProxyBizTypes.VerificationAttributeType, VerificationAttribute>(
                SessionInstance,
                this,
                ProxyTypes.AssociationId.TrayReserve_m_spVerificationAttributes, false, readOnlyValues);
            _fieldVerificationAttributes.DictionaryAdding += OnVerificationAttributesAdding;
            _fieldVerificationAttributes.DictionaryRemoving += OnVerificationAttributesRemoving;
            _fieldVerificationAttributes.DictionaryClearing += OnVerificationAttributesClearing;
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
    	
        /// <summary>
        /// Fetches the current state by OID, parent id and server object id and passes it to
        /// LoadData. Unlike the setters, it opens no transaction. For a resource object that is
        /// already loaded, LoadData returns immediately, so a reload leaves that object's fields as
        /// they were.
        /// </summary>
        public override void Reload()
        {
            for(int retries=0; retries<SessionInstance.MaxNumberOfRetryAttempts; retries++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                       // ForceCheckAlive receives the loop counter by reference, so it can use up
                       // or adjust the remaining attempts before the next pass.
                       ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries); 
                       continue;
                    }
                    Contracts.Data.Business.Objects.TrayReserve data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                    LoadData(data);                           
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("TrayReserve.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
    	
        /// <summary>
        /// Accepts a base-typed payload. Anything that isn't tray reserve contract data is ignored
        /// silently rather than causing an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var loadData = data as Contracts.Data.Business.Objects.TrayReserve;
            if (loadData != null)
            {
                LoadData(loadData);
            }
        }
    	
        /// <summary>
        /// Copies a server payload into this proxy while holding LockObject, so two LoadData calls
        /// on the same object run one after the other. IsLoaded is false for the whole load and
        /// becomes true only on the last line. An exception midway therefore leaves the object
        /// marked not loaded.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.TrayReserve data)
        {
            lock (LockObject)
            {

                Logger.DoLog("Loading TrayReserve with OID: {0}",data.OID);
    
                // Resource objects load only once. A later payload for a resource object that is
                // already loaded is ignored entirely, including its sub-objects.
                if (IsLoaded && IsResourceObject)
                    return;
                IsLoaded = false;
                
                // Negative OIDs are looked up in the session's MapOids. With MapOids[-3] = 812,
                // the payload itself is rewritten to 812 before SetOid, so base.LoadData and the
                // caches below see 812. A negative OID with no mapping is kept as it is.
                if (data.OID < 0 )
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];                        
                    }
                }
                SetOid(data.OID);
                // Cast once to the reserve interface to read the members that hold
                // ComponentIsFixed, CycleTime, HeadWaitTime, FeederOffset, Component, the
                // attribute map and ReserveType.
                var reserveData = (Contracts.Data.Business.Interfaces.IReserve)data;
                            
                            _fieldID = data.ID;
            					
                            _fieldOffsetX = data.OffsetX;
            					
                            _fieldOffsetY = data.OffsetY;
            					
                            _fieldComponentIsFixed = reserveData.ComponentIsFixed;
            					
                            _fieldCycleTime = reserveData.CycleTime;
            					
                            _fieldHeadWaitTime = reserveData.HeadWaitTime;
                
                // The object is registered in the newly-created non-server cache on every load,
                // resource or not. Resource objects are also added to the static cache near the
                // end.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                
                
                base.LoadData(data);
                // Only the OID is stored. Clearing _fieldType makes the next Type read resolve
                // again from the new coupler value, so an object cached during an earlier load is
                // not returned when the id has changed.
                _fieldTypeId.SetOID(data.Type, SessionInstance);
                _fieldType = null;


                // An existing feeder offset is reloaded in place only when both its OID and its
                // object type match the payload. Otherwise a proxy is fetched or created for the
                // feeder-offset association slot. A payload without a feeder offset clears the
                // field.
                if (reserveData.FeederOffset != null)
                {
                    if (_fieldFeederOffset != null	//Have a FeederOffset object already
						&& _fieldFeederOffset.OID == reserveData.FeederOffset.OID
						&& (int)_fieldFeederOffset.ObjectType == reserveData.FeederOffset.ObjectType_Int)
                    {
                        _fieldFeederOffset.LoadData(reserveData.FeederOffset);
                    }
                    else
                    {
                        // This object is passed as the parent, and the association id tells the
                        // helper which slot of this reserve the offset fills.
                        _fieldFeederOffset = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FeederOffset, FeederOffset>(SessionInstance, reserveData.FeederOffset, this, ProxyTypes.AssociationId.TrayReserve_m_spFeederOffset, false);
                    }
                }    			
                else
                {
                    _fieldFeederOffset = null;
                }

                // The component link follows the same scheme as the type: store the OID, drop the
                // cached proxy, and resolve lazily on the next read.
                _fieldComponentId.SetOID(reserveData.Component, SessionInstance);
                _fieldComponent = null;

				
                // The first load builds the dictionary. Later loads merge into the existing
                // instance, so subscribed handlers and references callers already hold stay valid
                // across reloads.
                if (_fieldVerificationAttributes == null)
                {
                    var readOnlyValues = new List<bool> {false};
                    // Resource objects get a dictionary without an association id and without the
                    // event handlers, so edits to it are not forwarded to the server by this
                    // class.
                    if (IsResourceObject)
                    {
                        _fieldVerificationAttributes = new DictionaryProxy<ProxyBizTypes.VerificationAttributeType, VerificationAttribute>(
                            SessionInstance,
                            this, false, readOnlyValues);
                    }
                    else
                    {
                        _fieldVerificationAttributes = new DictionaryProxy<ProxyBizTypes.VerificationAttributeType, VerificationAttribute>(
                            SessionInstance,
                            this,
                            ProxyTypes.AssociationId.TrayReserve_m_spVerificationAttributes, false, readOnlyValues);
                        _fieldVerificationAttributes.DictionaryAdding += OnVerificationAttributesAdding;
                        _fieldVerificationAttributes.DictionaryRemoving += OnVerificationAttributesRemoving;
                        _fieldVerificationAttributes.DictionaryClearing += OnVerificationAttributesClearing;
                    }

                    // Each int key is cast straight to the enum. Key 2 becomes
                    // (VerificationAttributeType)2 whether or not that enum member is named. The
                    // dictionary, not this reserve, is passed as the parent of each value proxy.
                    if (reserveData.VerificationAttributes_Int != null)
                        foreach (KeyValuePair<int, Contracts.Data.Business.Objects.VerificationAttribute> pair in reserveData.VerificationAttributes_Int)
                        {
                            int k = pair.Key;
                            ProxyBizTypes.VerificationAttributeType realKey = (ProxyBizTypes.VerificationAttributeType)k;
                            Contracts.Data.Business.Objects.VerificationAttribute proxy_value = pair.Value;


                            VerificationAttribute proxy = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.VerificationAttribute, VerificationAttribute>(SessionInstance, proxy_value, this._fieldVerificationAttributes, ProxyTypes.AssociationId.TrayReserve_m_spVerificationAttributes, false);
                            _fieldVerificationAttributes.AddInternal(realKey, proxy, -1);
                        }
                }
                else
                {

                    // Merge path for existing dictionaries. The helper returns the entries to drop
                    // and fills dOld. For each incoming key: a key missing locally is added; a key
                    // present and listed in dOld is removed and re-added with the new proxy; a key
                    // present otherwise is left as it is. Keys returned for removal are dropped
                    // only after this pass.
                    if (reserveData.VerificationAttributes_Int != null)
                    {
                        Dictionary<ProxyBizTypes.VerificationAttributeType, Contracts.Data.Business.Objects.VerificationAttribute> dOld;
                        var dictionary = CollectionHelper.GetItemsToBeRemovedPrimiveKeyEnum(_fieldVerificationAttributes, reserveData.VerificationAttributes_Int, out dOld);
                        //not removed yet to easier be able to reuse existing objects


                        foreach (KeyValuePair<int, Contracts.Data.Business.Objects.VerificationAttribute> pair in reserveData.VerificationAttributes_Int)
                        {
                            int k = pair.Key;
                            ProxyBizTypes.VerificationAttributeType realKey = (ProxyBizTypes.VerificationAttributeType)k; 
                            Contracts.Data.Business.Objects.VerificationAttribute proxy_value = pair.Value;
                            
                            VerificationAttribute proxy = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.VerificationAttribute, VerificationAttribute>(SessionInstance, proxy_value, this._fieldVerificationAttributes, ProxyTypes.AssociationId.TrayReserve_m_spVerificationAttributes, false);

                     
                                // Example: local keys {1, 2} and payload keys {2, 3}. Key 3 is
                                // added. Key 2 is swapped for the new proxy only if dOld holds it.
                                // Key 1 goes in the later removal loop if the helper returned it
                                // for removal.
                                if (!_fieldVerificationAttributes.ContainsKey(realKey)) //add new
                                {
                                    _fieldVerificationAttributes.AddInternal(realKey, proxy, -1);
                                }
                                else if (dOld.ContainsKey(realKey))//replace existing, push original object back
                                {
                                    // Removing and re-adding, rather than assigning in place,
                                    // keeps the dictionary's internal bookkeeping consistent for
                                    // the replaced entry.
                                    _fieldVerificationAttributes.RemoveInternal(realKey);
                                    _fieldVerificationAttributes.AddInternal(realKey, proxy, -1);
                                }
                        }

                        // Removal runs after the add/replace pass, so a proxy that was still
                        // reachable through the old dictionary could be reused by
                        // GetOrCreateNonserver above.
                        foreach (var kvPair in dictionary)
                        {
                            _fieldVerificationAttributes.RemoveInternal(kvPair.Key);
                        }

                        // Removed entries that still hold an object get the dictionary as their
                        // parent again and are re-registered in its sub-object cache.
                        foreach (var kvPair in dictionary)
                        {
                            if (kvPair.Value != null)
                            {
                                kvPair.Value.SetParent(_fieldVerificationAttributes, false);
                                kvPair.Value.AddToServerObjectSubObjectCache(_fieldVerificationAttributes);
                            }
                        }
                    }
                    else
                    {
                        // A payload with no attribute map at all empties the local dictionary.
                        _fieldVerificationAttributes.ClearInternal();
                    }
                }
                // The payload's ObjectType_Int selects the contract class the reserve type is cast
                // to and the static proxy that is fetched or created. The three checks are
                // independent ifs. A value matching none of them leaves _fieldReserveType holding
                // whatever it had before this load.
                if (reserveData.ReserveType != null)
                {
                    if (reserveData.ReserveType.ObjectType_Int == 32)
                    {
                            _fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearReserveType, LinearReserveType>(SessionInstance, (Contracts.Data.Business.Objects.LinearReserveType)(object)reserveData.ReserveType);
                    }
                    if (reserveData.ReserveType.ObjectType_Int == 35)
                    {
                            _fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFixedReserveType, TapeFixedReserveType>(SessionInstance, (Contracts.Data.Business.Objects.TapeFixedReserveType)(object)reserveData.ReserveType);
                    }
                    if (reserveData.ReserveType.ObjectType_Int == 22)
                    {
                            _fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TrayReserveType, TrayReserveType>(SessionInstance, (Contracts.Data.Business.Objects.TrayReserveType)(object)reserveData.ReserveType);
                    }
                }
                else
                {
                    _fieldReserveType = null;
                }
        	    
        	    
        	    // Resource objects also go into the static non-server cache, the same cache
        	    // OnDeserialization fills, keyed by the OID set above.
        	    if(IsResourceObject)
        	    {
        	        SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        	    }
        	    UpdateObjectType(ProxyTypes.ObjectType.TrayReserve);
                // The completion hook runs while the lock is still held and before IsLoaded turns
                // true, so it sees a fully copied object that is still flagged as loading.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Forwards a dictionary add to the server. The added value's session is checked first. The
        /// enum key is then converted to int through IConvertible with the current culture, and the
        /// key and the value's OID are sent. There is no retry loop here, so a communication error
        /// propagates to whoever edited the dictionary. The returned -1 is never changed.
        /// </summary>
        private int OnVerificationAttributesAdding(object sender, DictionaryChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                // The value is cast to VerificationAttribute to read its OID; only the id is sent,
                // not the object.
                GetChannel().VerificationAttributes_IntAdd(this.OID, this.ParentId, this.ServerObjectId, ((System.IConvertible)args.Key).ToInt32(System.Threading.Thread.CurrentThread.CurrentCulture), ((VerificationAttribute)args.Value).OID);
                transactionScope.Commit();
            }
            return nResult;
        }
        
        /// <summary>
        /// Sends only the converted key. The server needs no OID to remove an entry.
        /// </summary>
        private int OnVerificationAttributesRemoving(object sender, DictionaryChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().VerificationAttributes_IntRemove(this.OID, this.ParentId, this.ServerObjectId, ((System.IConvertible)args.Key).ToInt32(System.Threading.Thread.CurrentThread.CurrentCulture));
                transactionScope.Commit();
            }
            return nResult;
        }
        
        /// <summary>
        /// Clears every attribute on the server with one call rather than one removal per key.
        /// </summary>
        private int OnVerificationAttributesClearing(object sender, DictionaryChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().VerificationAttributes_IntClear(this.OID, this.ParentId, this.ServerObjectId);
                transactionScope.Commit();
            }
            return nResult;
        }

        [DefaultValue(0)]
        [Documentation("Identifies type equipment for download purposes.  For internal use.")]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        [Model(true)]
        public int ID
        {
            get 
            {
                return _fieldID;
            }
            // An unchanged value returns early with no server call. The server is updated first,
            // then RollbackManager records the old value, then the field changes. If set_ID
            // throws, neither the rollback record nor the field is touched.
            set
            {
                if (_fieldID == value)
                    return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_ID(this.OID, this.ParentId, this.ServerObjectId, value);
                            // The old value must be captured before the assignment below
                            // overwrites it; Undo later swaps it back into _fieldID.
                            RollbackManager.Set(_fieldID, ProxyTypes.PropertyId.TrayReserve_ID, this);
                            _fieldID = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:int ID: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [Documentation("Use TypeRef object property to maintain a connection to a live 'type' object (e.g., IStationType for Station).")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor","Siemens.SiplacePro.Framework")]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Coupler)]
        [DefaultValue(null)]
        [Model(true)]
        public TrayReserveType Type
        {
            // Resolves lazily. On the first read after a load, the coupler's OID is turned into a
            // server-object proxy and cached. If the coupler isn't loaded, the getter returns null
            // without contacting the server.
            get 
            {
                try
                {
                    if (_fieldType == null)
                    {
                        if (_fieldTypeId.IsLoaded)
                        {							
                            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayReserveType>(SessionInstance, _fieldTypeId);
                        }
                    }
                    return _fieldType;
                }
                catch (Exception exception)
                {
                    Logger.DoLog("TrayReserve:ProxyBiz.TrayReserveType Type: Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
            set
            {
                // Returns early when the cached object equals value, or when no type is linked and
                // null is assigned. If _fieldType is unresolved but the coupler is loaded, the
                // first test can't match and the code goes on to the server call.
                if ((_fieldType != null && _fieldType.Equals(value)) || (!_fieldTypeId.IsLoaded && value == null))
                    return;
                // Checks that the new type belongs to this object's session before anything is
                // sent.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            // A non-null value goes through set_TypeRef by OID. A null value goes
                            // through set_Type with null.
                            if (value != null )
                            {
                                GetChannel().set_TypeRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                // Assigning from the Type getter resolves the previously linked
                                // object from the coupler if needed. RollbackManager then records
                                // that object rather than a cache that might still be null.
                                _fieldType = Type;
                                _fieldTypeId.SetOID(value.OID, SessionInstance);
                                RollbackManager.Set(_fieldType, ProxyTypes.PropertyId.TrayReserve_TypeRef, this);
                                _fieldType = value;
                            }
                            else
                            {
                                GetChannel().set_Type(this.OID, this.ParentId, this.ServerObjectId, null);
                                _fieldType = Type;
                                // Coupler OID 0 stands for "no type". Undo writes 0 the same way
                                // when the restored value is null.
                                _fieldTypeId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldType, ProxyTypes.PropertyId.TrayReserve_TypeRef, this);
                                _fieldType = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:ProxyBiz.TrayReserveType Type: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine." +
					"Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [DefaultValue(0)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        [Model(true)]
        public double OffsetX
        {
            get 
            {
                return _fieldOffsetX;
            }
            set
            {
                // double.Equals is used instead of ==, so assigning NaN when the field already
                // holds NaN counts as unchanged and skips the server call.
                if (_fieldOffsetX.Equals(value))
                    return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_OffsetX(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetX, ProxyTypes.PropertyId.TrayReserve_OffsetX, this);
                            _fieldOffsetX = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:double OffsetX: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine." +
						"Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [DefaultValue(0)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        [Model(true)]
        public double OffsetY
        {
            get 
            {
                return _fieldOffsetY;
            }
            set
            {
                if (_fieldOffsetY.Equals(value))
                    return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_OffsetY(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldOffsetY, ProxyTypes.PropertyId.TrayReserve_OffsetY, this);
                            _fieldOffsetY = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:double OffsetY: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [DefaultValue(false)]
        [Documentation("True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.")]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        [Model(true)]
        public bool ComponentIsFixed
        {
            get 
            {
                return _fieldComponentIsFixed;
            }
            set
            {
                if (_fieldComponentIsFixed == value)
                    return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_ComponentIsFixed(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldComponentIsFixed, ProxyTypes.PropertyId.TrayReserve_ComponentIsFixed, this);
                            _fieldComponentIsFixed = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:bool ComponentIsFixed: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [RangeValue(0, 360000)]
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        [DefaultValue(0)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        [Model(true)]
        public int CycleTime
        {
            get 
            {
                return _fieldCycleTime;
            }
            set
            {
                // The range attribute describes 0 to 360000, but this setter doesn't check it. Any
                // int is sent to the server as given, and only a successful call changes the
                // field.
                if (_fieldCycleTime == value)
                    return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_CycleTime(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldCycleTime, ProxyTypes.PropertyId.TrayReserve_CycleTime, this);
                            _fieldCycleTime = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:int CycleTime: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        [DefaultValue(0)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        [Model(true)]
        public int HeadWaitTime
        {
            get 
            {
                return _fieldHeadWaitTime;
            }
            set
            {
                // Same order as the other primitive setters: server call, then rollback record of
                // the old value, then the field. A rollback therefore restores exactly the value
                // shown before this write.
                if (_fieldHeadWaitTime == value)
                    return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_HeadWaitTime(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldHeadWaitTime, ProxyTypes.PropertyId.TrayReserve_HeadWaitTime, this);
                            _fieldHeadWaitTime = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:int HeadWaitTime: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        [Documentation("Link to the FeederOffset object, which affects where SIPLACE Pro will look for a component in a feeder's reserve." +
					"  Not used by the Line Computer.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Composite)]
        [Model(true)]
        public FeederOffset FeederOffset
        {
            // Read-only here. The feeder offset changes through PutFeederOffset or
            // AssignComponentAndOffset, both of which reload this object afterwards.
            get 
            {
                return _fieldFeederOffset;
            }
        }

        [Documentation("The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor","Siemens.SiplacePro.Framework")]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Coupler)]
        [DefaultValue(null)]
        [Model(true)]
        public Component Component
        {
            // Same lazy coupler resolution as Type, but without a try/catch logging wrapper. There
            // is no setter; the link changes via ComponentObject or AssignComponentAndOffset.
            get
            {
                if (_fieldComponent != null)
                    return _fieldComponent;

                // An unloaded coupler means no component is known, and the getter returns null
                // without a server call.
                if (_fieldComponentId.IsLoaded)
                {							
                    _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                }
                return _fieldComponent;
            }
        }

        [Documentation("Contains the map of VerificationAttributeTypes and the belonging values. This attributes have to be additionally verified by a setup verification system.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [CollectionType("VerificationAttributeType", CollectionTypeAttribute.PartType.Key, 1,
            global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Enum)]
        [CollectionType("VerificationAttribute", CollectionTypeAttribute.PartType.Value, 1,
            global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(ProxyArchTypes.PropertyType.Collection)]
        [Model(true)]
        public DictionaryProxy<ProxyBizTypes.VerificationAttributeType, VerificationAttribute> VerificationAttributes
        {
            // Returns the live dictionary. For non-resource objects, edits through it are sent to
            // the server by the handlers wired in LoadData or the constructors.
            get { return _fieldVerificationAttributes; }
        }

        [Model(false)]
        public Component ComponentObject {
            // Unlike Component, this reads from the server every time and caches nothing. It
            // returns null when the server reports no component, or when the loop ends without a
            // successful call.
            get 
            {
                Component returnValue = null;
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        // The server returns contract data that is turned into a server-object
                        // proxy via GetOrCreateServer, not via the local coupler.
                        Contracts.Data.Business.Objects.Component ComponentObjectTemp = GetChannel().get_ComponentObjectNi(this.OID, this.ParentId, this.ServerObjectId);
                        if (ComponentObjectTemp != null)
                        {
                            returnValue = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.Component, Component>(SessionInstance, ComponentObjectTemp);
                        }
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve:ProxyBiz.Component ComponentObject: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                return returnValue;
            }
            set {
                // The current value is read through the getter, so every set costs one extra
                // server round trip just for the no-op check.
                var otherValue = ComponentObject;
                if ((otherValue != null && otherValue.Equals(value)) || (otherValue == null && value == null))
                    return;
                ValidateObjectSessionInstances(value);
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            // A non-null component is linked by OID through
                            // set_ComponentObjectRef. A null value goes through
                            // set_ComponentObject with null.
                            if (value != null )
                            {
                                GetChannel().set_ComponentObjectRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                            }
                            else
                            {
                                GetChannel().set_ComponentObject(this.OID, this.ParentId, this.ServerObjectId, null);
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:ProxyBiz.Component ComponentObject: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }

                // Runs only after Commit. If the loop threw, the reload is skipped along with the
                // commit.
                OnBusinessRuleCheckSetComponentObject();
            }
        }
        		
        [Documentation("Obtain the ReserveType object associated with the reserve")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType ReserveType
        {
            get 
            {
                 // There is no setter. The value comes from LoadData payloads and is cleared only
                 // by a matching delete notification.
                 return _fieldReserveType;
            }
        }

        [Documentation("Orientation of the TrayReserve")]
        [Model(false)]
        public ProxyBizTypes.Orientation90Degrees Orientation
        {
            get
            {
                // Value0 is what the caller gets if no attempt succeeds. The server's int is cast
                // straight to the enum, so an undefined number passes through unchanged.
                ProxyBizTypes.Orientation90Degrees returnValue = ProxyBizTypes.Orientation90Degrees.Value0;
                for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                            continue;
                        }
                        // No local field holds the orientation, so every read is a server call.
                        returnValue = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Orientation90Degrees)GetChannel().get_Orientation_Int(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("TrayReserve:ProxyBizTypes.Orientation90Degrees Orientation: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                return returnValue;
            } 
            // Every write is sent, even an unchanged value. Nothing is recorded with
            // RollbackManager and nothing is mirrored locally, because no field holds the
            // orientation.
            set 
            {
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
                                continue;
                            }
                            GetChannel().set_Orientation_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("TrayReserve:ProxyBizTypes.Orientation90Degrees Orientation: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
		
		/// <summary>
		/// Reads the offset from the server, not from _fieldOffsetX/_fieldOffsetY. The temporaries
		/// are passed by ref and copied to the out parameters only after the loop, so a caller gets
		/// 0, 0 if no attempt succeeds. Exceptions other than the two communication types are
		/// logged by the outer catch and rethrown.
		/// </summary>
		public void GetOffset(out double pdX,out double pdY)
		{
		    try {
				double temppdX = 0, temppdY = 0;
				// Both out parameters get 0 before any remote call, so they hold a defined value
				// from the start.
				pdX = 0; pdY = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().GetOffset(this.OID, this.ParentId, this.ServerObjectId, ref temppdX, ref temppdY);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}                
					// Copied after the loop, once per call, rather than inside it.
					pdX = temppdX;
					pdY = temppdY;
                    transactionScope.Commit();
                }
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.GetOffset(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
        }
		
		/// <summary>
		/// Sends both coordinates in one call. The local mirror and the reload-on-rollback request
		/// run only after Commit, so an exception leaves the local offsets unchanged.
		/// </summary>
		public void SetOffset(double dX,double dY)
		{
		    try {
				double temp_dX = dX, temp_dY = dY;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().SetOffset(this.OID, this.ParentId, this.ServerObjectId, temp_dX, temp_dY);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
				    transactionScope.Commit();
				}
				// This call is outside the using block, so it runs after the transaction has been
				// committed.
				OnSetOffsetBusinessRuleCheck(dX, dY);
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.SetOffset(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Links a feeder offset on the server and then reloads this object so the local
		/// FeederOffset reflects the change.
		/// </summary>
		public void PutFeederOffset( FeederOffset pFeederOffset)
		{
		    try {
				// A null feeder offset is sent as a null id: PutFeederOffset(null) passes null,
				// not 0.
				int? temp_pFeederOffset = pFeederOffset == null ? null : (int?)pFeederOffset.OID;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().PutFeederOffset(this.OID, this.ParentId, this.ServerObjectId, temp_pFeederOffset);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
				    transactionScope.Commit();
				}
				// Reached only after a successful commit; the reload discards any stale local
				// feeder offset.
				OnPutFeederOffsetBusinessRuleCheck(pFeederOffset);
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.PutFeederOffset(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Same shape as GetOffset but queries the virtual offset vector. The result is not stored
		/// locally, even though the virtual-vector setters write the offset fields.
		/// </summary>
		public void GetVirtualOffsetVector(out double pdX,out double pdY)
		{
		    try {
				double temppdX = 0, temppdY = 0;
				pdX = 0; pdY = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().GetVirtualOffsetVector(this.OID, this.ParentId, this.ServerObjectId, ref temppdX, ref temppdY);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}                
					pdX = temppdX;
					pdY = temppdY;
                    transactionScope.Commit();
                }
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.GetVirtualOffsetVector(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
        }
		
		public void SetVirtualOffsetVector(double dX,double dY)
		{
		    try {
				double temp_dX = dX, temp_dY = dY;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().SetVirtualOffsetVector(this.OID, this.ParentId, this.ServerObjectId, temp_dX, temp_dY);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
				    transactionScope.Commit();
				}
				OnSetVirtualOffsetVectorBusinessRuleCheck(dX, dY);
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.SetVirtualOffsetVector(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Returns the X component from the server, or 0 if no attempt succeeds.
		/// </summary>
		public double GetVirtualOffsetVectorX()
		{
		    try {
				double temppdX = 0, temppdY = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							// The server result is received into temppdY and copied into temppdX
							// after the loop; temppdX is what the method returns.
							temppdY = GetChannel().GetVirtualOffsetVectorX(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
					temppdX = temppdY;
                    transactionScope.Commit();
                }
				return temppdX;
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.GetVirtualOffsetVectorX(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		public void SetVirtualOffsetVectorX(double dX)
		{
		    try {
				double temp_dX = dX;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().SetVirtualOffsetVectorX(this.OID, this.ParentId, this.ServerObjectId, temp_dX);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
				    transactionScope.Commit();
				}
				OnSetVirtualOffsetVectorXBusinessRuleCheck(dX);
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.SetVirtualOffsetVectorX(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Mirrors GetVirtualOffsetVectorX for Y. The result passes through the same two
		/// temporaries before being returned.
		/// </summary>
		public double GetVirtualOffsetVectorY()
		{
		    try {
				double temppdX = 0, temppdY = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							temppdY = GetChannel().GetVirtualOffsetVectorY(this.OID, this.ParentId, this.ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
					temppdX = temppdY;
                    transactionScope.Commit();
                }
				return temppdX;
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.GetVirtualOffsetVectorY(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		public void SetVirtualOffsetVectorY(double dY)
		{
		    try {
				double temp_dY = dY;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							GetChannel().SetVirtualOffsetVectorY(this.OID, this.ParentId, this.ServerObjectId, temp_dY);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
				    transactionScope.Commit();
				}
				OnSetVirtualOffsetVectorYBusinessRuleCheck(dY);
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.SetVirtualOffsetVectorY(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Null component or feeder-offset arguments become null ids. The server's boolean is kept
		/// through Commit; the business-rule hook then reloads the whole object and returns the
		/// same boolean. False is returned if no attempt succeeded.
		/// </summary>
		public bool AssignComponentAndOffset( Component pComponent,  FeederOffset pFeederOffset, bool bIsFixed)
		{
		    try {
				int? temp_pComponent = pComponent == null ? null : (int?)pComponent.OID;
				int? temp_pFeederOffset = pFeederOffset == null ? null : (int?)pFeederOffset.OID;
				var temp_bIsFixed = bIsFixed;
				bool bReturnValue = false;
				bool bReturnValue_Temp = false;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							bReturnValue_Temp = GetChannel().AssignComponentAndOffset(this.OID, this.ParentId, this.ServerObjectId, temp_pComponent, temp_pFeederOffset, temp_bIsFixed);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}
					// The result is copied out of the loop only once the loop has ended, whether
					// by success or by running out of attempts.
					bReturnValue = bReturnValue_Temp;
                    transactionScope.Commit();
                }
				// The reload happens even when the server answered false. The local component and
				// feeder offset then still come from fresh server state.
				bReturnValue = OnAssignComponentAndOffsetBusinessRuleCheck(bReturnValue, pComponent, pFeederOffset, bIsFixed);
				return bReturnValue;
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.AssignComponentAndOffset(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Sends the start track, the shape OID (null when no shape is given) and the pickup angle
		/// unchanged, and returns the server's integer. It returns 0 when no attempt succeeds.
		/// Nothing local changes, so no reload follows.
		/// </summary>
		public int GetPUPValue(int lStartTrack,  ComponentShape pComponentShape, double dPickupAngle)
		{
		    try {
				int temp_lStartTrack = lStartTrack;
				int? temp_pComponentShape = pComponentShape == null ? null : (int?)pComponentShape.OID;
				double temp_dPickupAngle = dPickupAngle;
				int bReturnValue = 0;
				int bReturnValue_Temp = 0;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int retriesAttempts = 0; retriesAttempts < SessionInstance.MaxNumberOfRetryAttempts; retriesAttempts++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesAttempts);
								continue;
							}
							bReturnValue_Temp = GetChannel().GetPUPValue(this.OID, this.ParentId, this.ServerObjectId, temp_lStartTrack, temp_pComponentShape, temp_dPickupAngle);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
						catch (SocketException exception)
						{
						    ReliableChannelHelper.HandleCommunicationError(ref retriesAttempts, exception, SessionInstance);
						}
					}                
					bReturnValue = bReturnValue_Temp;
                    transactionScope.Commit();
                }
				return bReturnValue;
			}catch(System.Exception exception)
			{
		        Logger.DoLog("TrayReserve.GetPUPValue(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}

        /// <summary>
        /// Tells the server which association slot this object occupies by sending _aid as an int.
        /// _aid is set by the internal constructors that take an AssociationId. There is no
        /// transaction here, only the retry loop.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            for(int retries=0; retries<SessionInstance.MaxNumberOfRetryAttempts; retries++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                       ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries); 
                       continue;
                    }
                    GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid );
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("TrayReserve.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Resolved on every call from the session manager by contract name and session, so each
        /// remote call uses the channel that session currently provides.
        /// </summary>
        private Contracts.Service.Business.Objects.ITrayReserve GetChannel()
        {
        	return SessionManager.GetChannel<Contracts.Service.Business.Objects.ITrayReserve>( "ITrayReserve" , SessionInstance);
       	}
		
		/// <summary>
		/// Exposes the same channel to architecture code that knows the object only through IProxy.
		/// </summary>
		object ProxyArch.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}
        #region ProcessUpdateNotification
        /// <summary>
        /// Routes a create notification by association id. Feeder-offset creations go to the
        /// feeder-offset slot, verification-attribute creations are handed to the dictionary, and
        /// any other id goes to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            switch ((ProxyTypes.AssociationId)(notificationCreate.AID_Int))
            {
                case ProxyTypes.AssociationId.TrayReserve_m_spFeederOffset:
					// A feeder offset is created only when none exists or the existing one has OID
					// 0. A repeated notification for an offset already built is ignored.
					if (_fieldFeederOffset == null || _fieldFeederOffset.OID == 0)
					{
						_fieldFeederOffset = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FeederOffset>(SessionInstance, notificationCreate, this);
					}
                    break;

                case ProxyTypes.AssociationId.TrayReserve_m_spVerificationAttributes:
                    _fieldVerificationAttributes.ProcessCreateNotification(notificationCreate);
                    break;

                default:
                    {
                        OnCustomProcessCreateNotification(notificationCreate);
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks owned children in a fixed order: the feeder offset, then the verification
        /// dictionary, then the reserve type. It stops at the first match and returns true. A
        /// matched feeder offset or reserve type is also removed from the named server parent when
        /// there is one. Type and Component are references, not owned children, and aren't checked.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldFeederOffset != null)
            {
                if (_fieldFeederOffset.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldFeederOffset);
                    }
                    _fieldFeederOffset = null;
                    return true;
                }
            }
           
            // The dictionary reports whether one of its values had that OID; if so, the search
            // ends here.
            if (_fieldVerificationAttributes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
           
            if (_fieldReserveType != null)
            {
                if (_fieldReserveType.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldReserveType);
                    }
                    _fieldReserveType = null;
                    return true;
                }
            }
            // Returns whatever the custom hook reports when no built-in child matched.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet in order and passes the packet's version to every update helper.
        /// Primitive values are unboxed from object to the field's type. A NewValue boxed as a
        /// different type throws InvalidCastException and stops processing of the remaining
        /// packets.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (var packet in notificationUpdate.Packets)
            {
                // The version goes with each packet, so SetVersionAndUpdate can decide whether the
                // new value applies.
                int version = packet.Version;
                switch ((ProxyTypes.PropertyId)(packet.PropertyId_Int))
                {
                    case ProxyTypes.PropertyId.TrayReserve_ID:
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_ID, version, ref _fieldID, (int)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_TypeRef:
                        // Reference packets carry the target OID as an int.
                        // SetVersionAndUpdateReference updates the coupler and the cached proxy
                        // field together.
                        this.SetVersionAndUpdateReference(ProxyTypes.PropertyId.TrayReserve_TypeRef, version, ref _fieldType, _fieldTypeId, (int)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_OffsetX:
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_OffsetX, version, ref _fieldOffsetX, (double)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_OffsetY:
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_OffsetY, version, ref _fieldOffsetY, (double)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_ComponentIsFixed:
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_ComponentIsFixed, version, ref _fieldComponentIsFixed, (bool)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_CycleTime:
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_CycleTime, version, ref _fieldCycleTime, (int)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_HeadWaitTime:
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_HeadWaitTime, version, ref _fieldHeadWaitTime, (int)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_FeederOffset:
                        // The feeder-offset packet carries the proxy object itself, unlike the
                        // Type and Component packets, which carry an OID.
                        this.SetVersionAndUpdate(ProxyTypes.PropertyId.TrayReserve_FeederOffset, version, ref _fieldFeederOffset, (FeederOffset)packet.NewValue);
                        break;

                    case ProxyTypes.PropertyId.TrayReserve_ComponentRef:
                        this.SetVersionAndUpdateReference(ProxyTypes.PropertyId.TrayReserve_ComponentRef, version, ref _fieldComponent, _fieldComponentId, (int)packet.NewValue);
                        break;

                    default:
                        {
                            // Unlisted property ids, such as Orientation, which has no local
                            // field, go to the custom hook.
                            OnCustomProcessUpdateNotification(packet);
                            break;
                        }
                }
            }
        }
        #endregion
    	
        /// <summary>
        /// Public wrapper around InternalFindObject. The start is logged only when debug logging is
        /// on. The outcome is logged in finally, which also runs when the search throws.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve[{1}]:FindObject({0})", nOid, this.OID);
            try
            {
                retVal = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // retVal is still null when the search threw, so this branch logs "did not find"
                // before the exception continues upward.
                if (retVal != null)
                    Logger.DoLog("TrayReserve[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, this.OID);
                else
                    Logger.DoLog("TrayReserve[{1}].FindObject({0}) did not find Object", nOid, this.OID);
            }
            return retVal;
        }
            
        /// <summary>
        /// Same wrapper pattern over InternalFindObjectDeep, which can resolve and cache the Type
        /// and Component proxies as a side effect.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve[{1}]:FindObjectDeep({0})", nOid, this.OID);
            try
            {
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("TrayReserve[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, this.OID);
                else
                    Logger.DoLog("TrayReserve[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
            }
            return retVal;
        }
            
        /// <summary>
        /// Public wrapper that validates the dictionary and delegates to
        /// InternalGetChildServerObjects with the caller's starting level.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArchBase.ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary throws before any logging; the finally block below reads its
            // Count, so it must not be null.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The logged count is the dictionary's total, which includes entries the caller
                // put there before this call.
                Logger.DoLog("TrayReserve[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID,dictServerObjects.Count);
            }
        }
        
        /// <summary>
        /// Collects this object and its owned children into the caller's list; the list must not be
        /// null.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
            
        /// <summary>
        /// Wrapper over InternalFindServerObject with the same start and outcome logging as
        /// FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            try
            {
                retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("TrayReserve[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, this.OID);
                else
                    Logger.DoLog("TrayReserve[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
            }
            return retVal;
        }
        
        /// <summary>
        /// Wrapper over InternalIsReferencedInHierarchy; the result, false when the check threw, is
        /// logged in finally.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting TrayReserve[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("TrayReserve[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, this.OID);
            }
            return retVal;
        }

        #region Rollback
        /// <summary>
        /// Reverses one recorded property change without any server call. Each case swaps values:
        /// the stored original goes into the field, and the value it displaced goes back into the
        /// UndoProperty. For example, OffsetX at 5.0 with a stored 2.0 becomes 2.0, and the record
        /// then holds 5.0, so applying the same operation again restores 5.0.
        /// </summary>
        void ProxyArch.Interfaces.IUndo.Undo(UndoOperation operation)
        {
            UndoProperty uProperty;
            object value;
            ProxyTypes.PropertyId prop;

            // Only the first property of the operation is read; each setter here records a single
            // property per RollbackManager.Set.
            uProperty = operation[0];
            prop = uProperty.Id;
            value = uProperty.Value;

            switch (prop)
            {

                case ProxyTypes.PropertyId.TrayReserve_ID:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldID + "] Orig Value = [" + value + "].", "Undo");
                    object tempID = _fieldID;
                    _fieldID = (int)value;
                    value = tempID;

                    break;

                // The coupler follows the restored object, taking its OID or 0 when the original
                // was null, so the Type getter and the searches agree with _fieldType.
                case ProxyTypes.PropertyId.TrayReserve_TypeRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldType + "] Orig Value = [" + value + "].", "Undo");
                    object tempType = _fieldType;
                    _fieldType = (TrayReserveType)value;
                    if (_fieldType != null)
                    {
                        _fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldTypeId.SetOID(0, SessionInstance);
                    }
                    value = tempType;

                    break;

                case ProxyTypes.PropertyId.TrayReserve_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
                    object tempOffsetX = _fieldOffsetX;
                    _fieldOffsetX = (double)value;
                    value = tempOffsetX;

                    break;

                case ProxyTypes.PropertyId.TrayReserve_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
                    object tempOffsetY = _fieldOffsetY;
                    _fieldOffsetY = (double)value;
                    value = tempOffsetY;

                    break;

                case ProxyTypes.PropertyId.TrayReserve_ComponentIsFixed:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldComponentIsFixed + "] Orig Value = [" + value + "].", "Undo");
                    object tempComponentIsFixed = _fieldComponentIsFixed;
                    _fieldComponentIsFixed = (bool)value;
                    value = tempComponentIsFixed;

                    break;

                case ProxyTypes.PropertyId.TrayReserve_CycleTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldCycleTime + "] Orig Value = [" + value + "].", "Undo");
                    object tempCycleTime = _fieldCycleTime;
                    _fieldCycleTime = (int)value;
                    value = tempCycleTime;

                    break;

                case ProxyTypes.PropertyId.TrayReserve_HeadWaitTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldHeadWaitTime + "] Orig Value = [" + value + "].", "Undo");
                    object tempHeadWaitTime = _fieldHeadWaitTime;
                    _fieldHeadWaitTime = (int)value;
                    value = tempHeadWaitTime;

                    break;

                // Properties not handled here go to OnCustomUndo. Its return value becomes the
                // stored value, keeping the swap contract.
                default:
                    {
                        value = OnCustomUndo(prop, value);
                        break;
                    }
            }
            // Writing the displaced value back is what makes the swap reversible.
            uProperty.Value = value;
        }
        #endregion
        
        /// <summary>
        /// Shallow search. It checks this OID, then the feeder-offset subtree, the verification
        /// dictionary, the reserve type and finally the custom hook. Type and Component are neither
        /// resolved nor searched here; InternalFindObjectDeep does that.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                IObject retVal = null;
                if (OID == nOid)
                {
                    return this;
                }
                // Each child's subtree is searched before the child's own OID is compared, so a
                // match reported by the child's search is returned first.
                if (_fieldFeederOffset != null)
                {
                    retVal = _fieldFeederOffset.InternalFindObject(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldFeederOffset.OID == nOid)
                    {
                        return _fieldFeederOffset;
                    }
                }
                if (_fieldVerificationAttributes != null)
                {
                    retVal = _fieldVerificationAttributes.InternalFindObject(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldVerificationAttributes.OID == nOid)
                    {
                        return _fieldVerificationAttributes;
                    }
                }
                if (_fieldReserveType != null)
                {
                    retVal = ((InternalIObject)_fieldReserveType).InternalFindObject(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldReserveType.OID == nOid)
                    {
                        return _fieldReserveType;
                    }
                }
                // Returns null when neither the built-in children nor the hook find the OID.
                retVal = OnInternalFindObject(nOid);
                return retVal;
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        
        /// <summary>
        /// Deep search that also follows Type and Component. If only their OIDs are known, each
        /// coupler is resolved and cached in its field first, so a search can create proxies as a
        /// side effect. Order: self, type, feeder offset, component, verification dictionary,
        /// reserve type, custom hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;
                if (OID == nOid)
                {
                    return this;
                }
                // Resolution happens even when the OID being sought turns out to be elsewhere, so
                // the cached field stays filled afterward.
                if (_fieldType == null && _fieldTypeId.IsLoaded)
                {
                    _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayReserveType>(SessionInstance, _fieldTypeId);
                }
                if (_fieldType != null)
                {
                    retVal = _fieldType.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldType.OID == nOid)
                    {
                        return _fieldType;
                    }
                }
                if (_fieldFeederOffset != null)
                {
                    retVal = _fieldFeederOffset.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldFeederOffset.OID == nOid)
                    {
                        return _fieldFeederOffset;
                    }
                }
                // Same lazy resolution for the component, done only when nothing earlier in the
                // order matched.
                if (_fieldComponent == null && _fieldComponentId.IsLoaded)
                {
                    _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                }
                if (_fieldComponent != null)
                {
                    retVal = _fieldComponent.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldComponent.OID == nOid)
                    {
                        return _fieldComponent;
                    }
                }
                if (_fieldVerificationAttributes != null)
                {
                    retVal = _fieldVerificationAttributes.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldVerificationAttributes.OID == nOid)
                    {
                        return _fieldVerificationAttributes;
                    }
                }
                if (_fieldReserveType != null)
                {
                    retVal = ((InternalIObject)_fieldReserveType).InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    if (_fieldReserveType.OID == nOid)
                    {
                        return _fieldReserveType;
                    }
                }
                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
            
        /// <summary>
        /// Matches the Type and Component coupler OIDs directly, so a referenced object is found by
        /// id and resolved only when it matches. Owned children are searched recursively between
        /// those checks. Example: with _fieldComponentId at 4711 and nServerObjectId 4711, the
        /// component proxy is created if needed and returned before the verification dictionary is
        /// searched.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;
                // Comparing against the coupler rather than _fieldType lets an unresolved type
                // still be found by its id.
                if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
                {
                    if (_fieldType == null)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayReserveType>(SessionInstance, _fieldTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
                    return _fieldType;
                }
                // The feeder offset is owned and not a server object itself, so only its own
                // server-object search is used; its OID isn't compared.
                if (_fieldFeederOffset != null)
                {
                    retVal = _fieldFeederOffset.InternalFindServerObject(nServerObjectId);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }
                if (_fieldComponentId.IsLoaded && _fieldComponentId.OID == nServerObjectId)
                {
                    if (_fieldComponent == null)
                    {
                        _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldComponent.ObjectType);
                    return _fieldComponent;
                }
                if (_fieldVerificationAttributes != null)
                {
                    retVal = _fieldVerificationAttributes.InternalFindServerObject(nServerObjectId);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }
                if (_fieldReserveType != null)
                {
                    retVal = ((InternalIObject)_fieldReserveType).InternalFindServerObject(nServerObjectId);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }
                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        
        /// <summary>
        /// Collects referenced server objects with their depth. The level is increased once on
        /// entry, so a call with 0 records the type and component at 1, and their children at 2 and
        /// deeper. A server object already in the dictionary keeps its first level, but its
        /// children are still walked. When bOnlyIncludeLoaded is true, couplers aren't resolved, so
        /// an unresolved type or component is skipped.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArchBase.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The increment changes only the local copy, so sibling calls made by the caller
                // are not affected.
                nHierarchyLevel++;
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldType == null && _fieldTypeId.IsLoaded)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TrayReserveType>(SessionInstance, _fieldTypeId);
                    }
                }
                // Only objects flagged as server objects become dictionary entries; a resolved
                // type that isn't one is neither added nor walked.
                if (_fieldType != null && _fieldType.IsServerObject)
                {
                    if(!dictServerObjects.ContainsKey(_fieldType))
                    {
                         dictServerObjects.Add(_fieldType, nHierarchyLevel);
                    }
                    _fieldType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // Owned children that aren't resource objects are walked at the same level without
                // being added themselves; only server objects become entries.
                if (_fieldFeederOffset != null && !_fieldFeederOffset.IsResourceObject)
                {
                    _fieldFeederOffset.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldComponent == null && _fieldComponentId.IsLoaded)
                    {
                        _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance, _fieldComponentId);
                    }
                }
                if (_fieldComponent != null && _fieldComponent.IsServerObject)
                {
                    if(!dictServerObjects.ContainsKey(_fieldComponent))
                    {
                         dictServerObjects.Add(_fieldComponent, nHierarchyLevel);
                    }
                    _fieldComponent.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldVerificationAttributes != null && !_fieldVerificationAttributes.IsResourceObject)
                {
                    _fieldVerificationAttributes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The reserve type is reached through InternalIObject, since the interface-typed
                // field doesn't expose the internal walk directly.
                if (_fieldReserveType != null && !_fieldReserveType.IsResourceObject)
                {
                    ((InternalIObject)_fieldReserveType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Adds this object first, then recurses only into owned children that are neither resource
        /// nor named objects; skipped children take their subtrees with them. Type and Component
        /// are references and are never added.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is always added first, so the list starts with the object the walk
                // began at.
                childObjects.Add(this);
                if (_fieldFeederOffset != null && !_fieldFeederOffset.IsResourceObject && !_fieldFeederOffset.IsNamedObject)
                {
                    _fieldFeederOffset.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldVerificationAttributes != null && !_fieldVerificationAttributes.IsResourceObject && !_fieldVerificationAttributes.IsNamedObject)
                {
                    _fieldVerificationAttributes.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldReserveType != null && !_fieldReserveType.IsResourceObject && !_fieldReserveType.IsNamedObject)
                {
                    ((InternalIObject)_fieldReserveType).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }

        }
        
        /// <summary>
        /// Checks only references already held in fields. Type and Component count only if they
        /// were resolved earlier, because their couplers are not consulted. A resolved child is
        /// asked recursively before its own OID is compared.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                // An unresolved type returns false here even when _fieldTypeId holds the sought
                // OID.
                if (_fieldType != null)
                {
                    if (_fieldType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldType.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldFeederOffset != null)
                {
                    if (_fieldFeederOffset.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldFeederOffset.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldComponent != null)
                {
                    if (_fieldComponent.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldComponent.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldVerificationAttributes != null)
                {
                    if (_fieldVerificationAttributes.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldVerificationAttributes.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldReserveType != null)
                {
                    if (((InternalIObject)_fieldReserveType).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldReserveType.OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("TrayReserve.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
    }
}
