using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System.Collections.Generic;
    using IReserveData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserve;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Proxy for a linear reserve. Every write goes to the server first, inside a transaction with
    /// a retry loop, and the cached fields change only after that call succeeds.
    /// </summary>
    [Serializable()]
    public sealed class LinearReserve : NonServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserve, IObject, IDeserializationCallback, IProxy, IUndo {
        #region Private Data Members
        private int _fieldID = 0;
        private double _fieldOffsetX = (double) 0;
        private double _fieldOffsetY = (double) 0;
        private bool _fieldComponentIsFixed = false;
        private int _fieldCycleTime = 0;
        private int _fieldHeadWaitTime = 0;
        private FeederOffset _fieldFeederOffset;
        private Coupler _fieldComponentId = new Coupler();
        private Component _fieldComponent;
        private DictionaryProxy<VerificationAttributeType, VerificationAttribute> _fieldVerificationAttributes;
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType _fieldReserveType;
        #endregion

        #region Private Methods

        /// <summary>
        /// This method is called from the private 'OnSetOffset' method, after marshalling the call to the server.
        /// </summary>
        /// <param name="dX">
        /// </param>
        /// <param name="dY">
        /// </param>
        private void OnSetOffsetBusinessRuleCheck(double dX,double dY) {
			//This code runs on the client after successfully marshalling the call to the server.
			_fieldOffsetX = dX;_fieldOffsetY = dY;
			// SetOffset records no RollbackManager entry for the two offset fields, so the session
			// is told to reload this object from the server if the transaction is rolled back.
			SessionInstance.RequiresReloadOnRollback(this);
		
        }

        /// <summary>
        /// This method is called from the Proxy's server object method 'AssignComponentAndOffset' after marshalling the call to the server.
        /// </summary>
        /// <param name="proxyReturn">
        /// </param>
        /// <param name="pComponent">
        /// </param>
        /// <param name="pFeederOffset">
        /// </param>
        /// <param name="bIsFixed">
        /// </param>
        /// <returns></returns>
        private bool OnAssignComponentAndOffsetBusinessRuleCheck(bool proxyReturn,Component pComponent,FeederOffset pFeederOffset,bool bIsFixed) {
            //Reload data from server so that properties are current.
			BusinessRuleReload();
		
            return proxyReturn;
        }

        /// <summary>
        /// This method is called from the 'set' method of  the 'ComponentObject' property.
        /// </summary>
        /// <remarks>
        /// This method is called after a successful call to the server to set the associated
        /// object.
        /// </remarks>
        private void OnBusinessRuleCheckSetComponentObject() {
            	BusinessRuleReload();
        }


        /// <summary>
        /// This method is called by .Net after all the properties of this class
        /// instance have been initialized with their original values (state of
        /// this instance before being placed into the stream buffer).
        /// </summary>
        /// <param name="sender">
        /// The object that initiated the callback. The functionality for this 
        /// parameter is not currently implemented.
        /// </param>
        void IDeserializationCallback.OnDeserialization(Object sender) {
            // Deserialized objects are attached to the session used for deserialization, and the
            // real session is set later.
            SetSessionInstance(Session.InitializingSessionForDeserialization); //the session instance for deserialized objects is set later in SessionChanged
            if (_session != null && IsResourceObject) {
                 _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are not serialized directly, so they are restored once the fields are
            // in place.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Public Methods -- Construtors

        /// <summary>
        /// Default Constructor: This constructor is used to create new object instances
        /// on the server, and return a reference to the new object.
        /// 
        /// You should use this constructor whenever you create new objects to insure
        /// that they get created on the server.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LinearReserve(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LinearReserve(Nullable<int> nID,Nullable<double> dOffsetX,Nullable<double> dOffsetY,Nullable<bool> bComponentIsFixed,Nullable<int> nCycleTime,Nullable<int> nHeadWaitTime) {
            if (Logger.IsDebugEnabled) {
                 Logger.DoLog("Starting LinearReserve(nID,dOffsetX,dOffsetY,bComponentIsFixed,nCycleTime,nHeadWaitTime)");
            }
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                int nRetry = 0;
                // The loop ends on a successful break, on a rethrown exception, or once the error
                // and liveness helpers have advanced nRetry, passed by ref, to
                // MaxNumberOfRetryAttempts.
                while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                            //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                        }
                        else {
                             Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve();
                             // Only arguments that have a value are copied. The others keep the
                             // defaults of the contract data object, and the server decides their
                             // values.
                             if (nID.HasValue) {
                             data.ID = nID.Value;
                             }
                             if (dOffsetX.HasValue) {
                             data.OffsetX = dOffsetX.Value;
                             }
                             if (dOffsetY.HasValue) {
                             data.OffsetY = dOffsetY.Value;
                             }
                             if (bComponentIsFixed.HasValue) {
                             ((IReserveData) data).ComponentIsFixed = bComponentIsFixed.Value;
                             }
                             if (nCycleTime.HasValue) {
                             ((IReserveData) data).CycleTime = nCycleTime.Value;
                             }
                             if (nHeadWaitTime.HasValue) {
                             ((IReserveData) data).HeadWaitTime = nHeadWaitTime.Value;
                             }
                            // The proxy takes its OID and all field values from the object the
                            // server returns, not from the arguments.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exctnSocket) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                    }
                    catch (Exception ex) {
                        Logger.DoLog("LinearReserve(int? nID,double? dOffsetX,double? dOffsetY,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime): Got exception!",Logger.LogLevel.Error,ex);
                        throw;
                    }
                }

                
                // The commit runs after the loop ends, whether or not a creation attempt
                // succeeded.
                transactionScope.Commit();
            }

        }

        /// <summary>
        /// This constructor is used to setup the instance for the given session.
        /// </summary>
        public LinearReserve(Nullable<int> nID,Nullable<double> dOffsetX,Nullable<double> dOffsetY,Nullable<bool> bComponentIsFixed,Nullable<int> nCycleTime,Nullable<int> nHeadWaitTime,Session session) : base(session) {
            if (Logger.IsDebugEnabled) {
                 Logger.DoLog("Starting LinearReserve(nID,dOffsetX,dOffsetY,bComponentIsFixed,nCycleTime,nHeadWaitTime)");
            }
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                int nRetry = 0;
                while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                            //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                        }
                        else {
                             Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve();
                             if (nID.HasValue) {
                             data.ID = nID.Value;
                             }
                             if (dOffsetX.HasValue) {
                             data.OffsetX = dOffsetX.Value;
                             }
                             if (dOffsetY.HasValue) {
                             data.OffsetY = dOffsetY.Value;
                             }
                             if (bComponentIsFixed.HasValue) {
                             ((IReserveData) data).ComponentIsFixed = bComponentIsFixed.Value;
                             }
                             if (nCycleTime.HasValue) {
                             ((IReserveData) data).CycleTime = nCycleTime.Value;
                             }
                             if (nHeadWaitTime.HasValue) {
                             ((IReserveData) data).HeadWaitTime = nHeadWaitTime.Value;
                             }
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exctnSocket) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                    }
                    catch (Exception ex) {
                        Logger.DoLog("LinearReserve(int? nID,double? dOffsetX,double? dOffsetY,bool? bComponentIsFixed,int? nCycleTime,int? nHeadWaitTime, ProxyArch.Session session): Got exception!",Logger.LogLevel.Error,ex);
                        throw;
                    }
                }

                
                transactionScope.Commit();
            }

        }

        /// <summary>
        /// Default Constructor: This constructor is used to create new object instances
        /// on the server, and return a reference to the new object.
        /// 
        /// You should use this constructor whenever you create new objects to insure
        /// that they get created on the server.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LinearReserve(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LinearReserve() {
            if (Logger.IsDebugEnabled) {
                 Logger.DoLog("Starting LinearReserve()");
            }
            int nRetry = 0;
            while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                        //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                    }
                    else {
                        // These two constructors create the object with server defaults and open
                        // no transaction scope.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exctnSocket) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                }
                catch (Exception ex) {
                    Logger.DoLog("LinearReserve(): Got exception!",Logger.LogLevel.Error,ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructor specifically for sessions
        /// </summary>
        /// <param name="session">The session to have the object work on</param>
        public LinearReserve(Session session) : base(session) {
            if (Logger.IsDebugEnabled) {
                 Logger.DoLog("Starting LinearReserve()");
            }
            int nRetry = 0;
            while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                        //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                    }
                    else {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exctnSocket) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                }
                catch (Exception ex) {
                    Logger.DoLog("LinearReserve(ProxyArch.Session session): Got exception!",Logger.LogLevel.Error,ex);
                    throw;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This constructor is called internally from the Proxy.
        /// </summary>
        /// <param name="data">
        /// The initial data to load into the proxy object.
        /// </param>
        /// <param name="parent">
        /// The parent interface that holds this proxy.
        /// </param>
        /// <param name="session">
        /// The session instance that will be used by the proxy
        /// </param>
        internal LinearReserve(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data,IObject parent,Session session) : base(session) {
            // The second SetParent argument is true here and false in the other internal
            // constructors.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
            
        }

        /// <summary>
        /// This constructor is called internally from the Proxy.
        /// Normally used when loading a named object
        /// </summary>
        /// <param name="data">
        /// The initial data to load into the proxy object.
        /// </param>
        /// <param name="parent">
        /// The parent interface that holds this proxy.
        /// </param>
        /// <param name="aid">
        /// The ID for the association between the object and it's parent
        /// </param>
        /// <param name="session">
        /// The session instance that will be used by the proxy
        /// </param>
        internal LinearReserve(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data, IObject parent,AssociationId aid, Session session) : base(session) {
            SetParent(parent, false);
            LoadData(data);
            // The association id is set after LoadData, so it is not available to anything
            // LoadData calls.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
            
        }

        /// <summary>
        /// This constructor is normally called as the first initialization of an new-on-server
        /// subobject.
        /// </summary>
        /// <param name="parent">
        /// The parent reference of the object.
        /// </param>
        /// <param name="notificationCreate">
        /// The notification that came when the object got created on the server or in our lazy initialization case
        /// the notification that was added to the parent object.
        /// </param>
        /// <param name="session">
        /// The session instance that will be used by the proxy
        /// </param>
        internal LinearReserve(IObject parent,NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate) {
            SetParent(parent,false);
            
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LinearReserve);
            
            
            // The update packed into the create notification is applied before the collection
            // exists, so only the scalar and reference cases of ProcessUpdateNotification should
            // be reached here.
            if (notificationCreate.NotificationUpdate != null) {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            
            
            // The single false flag is passed through to the dictionary proxy, the same as in
            // every other place the collection is built.
            List<bool> listFlags = new List<bool>();
            listFlags.Add(false);
            _fieldVerificationAttributes = new DictionaryProxy<VerificationAttributeType,VerificationAttribute>(SessionInstance,this,AssociationId.LinearReserve_m_spVerificationAttributes, false,listFlags);
            _fieldVerificationAttributes.DictionaryAdding += new DictionaryChangeEvent(this.OnVerificationAttributesAdding);
            _fieldVerificationAttributes.DictionaryRemoving += new DictionaryChangeEvent(this.OnVerificationAttributesRemoving);
            _fieldVerificationAttributes.DictionaryClearing += new DictionaryChangeEvent(this.OnVerificationAttributesClearing);
            
            // The object counts as loaded without a server round trip, because its state came from
            // the notification.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor is normally called as the first initialization of an new-on-proxy
        /// subobject.
        /// </summary>
        /// <param name="parent">
        /// The parent reference of the object.
        /// </param>
        /// <param name="aid">
        /// The aggregation id that will be placed onto the other side of the aggregation.
        /// </param>
        /// <param name="session">
        /// The session instance that will be used by the proxy
        /// </param>
        internal LinearReserve(IObject parent,AssociationId aid, Session session) : base(session) {
            SetParent(parent,false);
            
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LinearReserve);
            
            
            List<bool> listFlags = new List<bool>();
            listFlags.Add(false);
            _fieldVerificationAttributes = new DictionaryProxy<VerificationAttributeType,VerificationAttribute>(SessionInstance,this, AssociationId.LinearReserve_m_spVerificationAttributes, false,listFlags);
            _fieldVerificationAttributes.DictionaryAdding += new DictionaryChangeEvent(this.OnVerificationAttributesAdding);
            _fieldVerificationAttributes.DictionaryRemoving += new DictionaryChangeEvent(this.OnVerificationAttributesRemoving);
            _fieldVerificationAttributes.DictionaryClearing += new DictionaryChangeEvent(this.OnVerificationAttributesClearing);
            
            // No server data is loaded, so all fields keep their defaults until a notification or
            // a reload arrives.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
            
        }

        /// <summary>
        /// Loads the proxy with data from the contract base type.
        /// This is used in lazy loading senarios to initialize properties that scope
        /// private variables in the Proxy Base class.
        /// </summary>
        /// <param name="dataBase">
        /// The data base object to load into the proxy.
        /// </param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataBase) {
            // Data of any other contract type is ignored silently.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data = dataBase as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve;
            if (data != null) {
                LoadData(data);
            }
        }

        /// <summary>
        /// This method loads all the data from the Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve structure returned from the SIPLACE Pro server.
        /// </summary>
        /// <param name="data">
        /// A reference the associated data class from which to load all the data members.
        /// </param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data) {
            lock (LockObject) {
                // A resource object that is already loaded is never overwritten. This also makes
                // Reload and the business-rule reloads leave such an object unchanged.
                if (IsLoaded && IsResourceObject)
                    return;

                Logger.DoLog("Loading LinearReserve with OID: {0}",data.OID);
                
                // IsLoaded stays false while fields are being replaced and is only set true at the
                // end, so an exception part-way through leaves the object marked as not loaded.
                IsLoaded = false;

                //Check temporary OIDs that need to be updated from previous save operations
                if (data.OID < 0) {
                    if (SessionInstance.MapOids.ContainsKey(data.OID) ) {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
                _fieldID = data.ID;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldComponentIsFixed = ((IReserveData) data).ComponentIsFixed;
                _fieldCycleTime = ((IReserveData) data).CycleTime;
                _fieldHeadWaitTime = ((IReserveData) data).HeadWaitTime;



            // Registration in the object cache happens before base.LoadData, which the comment
            // below says builds the caching hierarchy the sub-objects rely on.
            SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

            base.LoadData(data);// note this line needs to come before the property instantiation because it loads the object caching hierarchy

            
            {
            if (((IReserveData) data).FeederOffset != null) {
                // The existing FeederOffset instance is reused only when both OID and object type
                // match, so references callers already hold stay current. Otherwise a new or
                // cached instance replaces it.
                if (_fieldFeederOffset != null && _fieldFeederOffset.OID == ((IReserveData) data).FeederOffset.OID && (int) _fieldFeederOffset.ObjectType == ((IReserveData) data).FeederOffset.ObjectType_Int) {
                    _fieldFeederOffset.LoadData(((IReserveData) data).FeederOffset);
                }
                else {
                    _fieldFeederOffset = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset,FeederOffset>(SessionInstance, ((IReserveData) data).FeederOffset, this, AssociationId.LinearReserve_m_spFeederOffset, false);
            }
            }
            else {
                _fieldFeederOffset = null;
            }

                        
            }
                        
            {
            // The coupler keeps only the component's OID. Clearing the cached instance makes the
            // Component getter resolve the new OID on its next access instead of returning a stale
            // object.
            _fieldComponentId.SetOID(((IReserveData) data).Component,SessionInstance);
            _fieldComponent = null;
                        
            }
            
            {
            // On the first load create the collection and fill it with the server items.
            // Otherwise merge the server state into the existing collection.
            if (_fieldVerificationAttributes == null) {
                
                List<bool> dictFlag =  new List<bool>();
                dictFlag.Add(false);
                // A resource object's collection gets no association id and no change handlers, so
                // edits to it are not forwarded to the server.
                if (IsResourceObject) {
                    _fieldVerificationAttributes = new DictionaryProxy<VerificationAttributeType,VerificationAttribute>(SessionInstance,this, false, dictFlag);
                }
                else {
                    _fieldVerificationAttributes = new DictionaryProxy<VerificationAttributeType,VerificationAttribute>(SessionInstance,this,  AssociationId.LinearReserve_m_spVerificationAttributes, false, dictFlag);
                    _fieldVerificationAttributes.DictionaryAdding += new DictionaryChangeEvent(this.OnVerificationAttributesAdding);
                    _fieldVerificationAttributes.DictionaryRemoving += new DictionaryChangeEvent(this.OnVerificationAttributesRemoving);
                    _fieldVerificationAttributes.DictionaryClearing += new DictionaryChangeEvent(this.OnVerificationAttributesClearing);
                }
                if (((IReserveData) data).VerificationAttributes_Int != null) {
                    foreach (var dictitem in ((IReserveData) data).VerificationAttributes_Int) {
                        int PK = dictitem.Key;
                        VerificationAttributeType fieldPK = (VerificationAttributeType) PK;
                        object Item = dictitem.Value;
                        // Each entry is resolved through the object-instance helper, so an
                        // instance already cached for that data is reused.
                        VerificationAttribute fieldItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute,VerificationAttribute>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute) Item,  _fieldVerificationAttributes, AssociationId.LinearReserve_m_spVerificationAttributes, false);
                        _fieldVerificationAttributes.AddInternal(fieldPK, fieldItem, -1);
                    }
                }
            }
            else // the collection has already been instantiated so we need to merge in the server state
            {
                // Update existing collection members with data from the server
                // -- If the new collection member is different from the old one,
                //  delete the old one and save the new one, set the Parent reference
                //  of the removed collection items to null.
                if (((IReserveData) data).VerificationAttributes_Int != null) {
                    Dictionary<VerificationAttributeType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute> serverDict;
                    Dictionary<VerificationAttributeType, VerificationAttribute> toBeRemovedItems = Architecture.Collections.CollectionHelper.GetItemsToBeRemovedPrimiveKeyEnum<VerificationAttributeType, VerificationAttribute,Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute>(_fieldVerificationAttributes, ((IReserveData) data).VerificationAttributes_Int, out serverDict);
                    foreach (var dictitem in ((IReserveData) data).VerificationAttributes_Int) {
                        int PK = dictitem.Key;
                        VerificationAttributeType fieldPK = (VerificationAttributeType) PK;
                        
                        object Item = dictitem.Value;
                        VerificationAttribute fieldItem = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute,VerificationAttribute>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VerificationAttribute) Item,  _fieldVerificationAttributes, AssociationId.LinearReserve_m_spVerificationAttributes, false);
                        // Keys the local collection lacks are added. An existing key is replaced
                        // only when the helper's serverDict holds it, and other existing keys are
                        // left as they are.
                        if (!_fieldVerificationAttributes.ContainsKey(fieldPK)) {
                            _fieldVerificationAttributes.AddInternal(fieldPK, fieldItem, -1);
                        }
                        else if (serverDict.ContainsKey(fieldPK)) {
                            _fieldVerificationAttributes.RemoveInternal(fieldPK);
                            _fieldVerificationAttributes.AddInternal(fieldPK, fieldItem, -1);
                        }
                    }
                    // Call RemoveInternal() on all items really removed
                    foreach(var removeKvPair in toBeRemovedItems) {
                        _fieldVerificationAttributes.RemoveInternal(removeKvPair.Key);
                    }
                    foreach (var removeKvPair in toBeRemovedItems) {
                        if (removeKvPair.Value != null) {
                            // Each removed item is re-parented to the collection and put back into
                            // the sub-object cache rather than having its parent cleared.
                            removeKvPair.Value.SetParent(_fieldVerificationAttributes, false);
                            removeKvPair.Value.AddToServerObjectSubObjectCache(_fieldVerificationAttributes);
                        }
                     }
                }
                else {
                    // A null server collection means "no entries", so the local dictionary is
                    // emptied.
                    _fieldVerificationAttributes.ClearInternal();
                 }
            }
                        
            }
                        
            {
            if (((IReserveData) data).ReserveType != null) {

                // These are three separate checks rather than an if/else chain. A reserve type
                // whose object type matches none of them leaves _fieldReserveType holding whatever
                // the previous load set.
                if (((IReserveData) data).ReserveType.ObjectType_Int == (int) Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LinearReserveType) {
                    _fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType,LinearReserveType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType) (object) ((IReserveData) data).ReserveType);
                     
                }
                if (((IReserveData) data).ReserveType.ObjectType_Int == (int) Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.TapeFixedReserveType) {
                    _fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType,TapeFixedReserveType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType) (object) ((IReserveData) data).ReserveType);
                     
                }
                if (((IReserveData) data).ReserveType.ObjectType_Int == (int) Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.TrayReserveType) {
                    _fieldReserveType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType,TrayReserveType>(SessionInstance, (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType) (object) ((IReserveData) data).ReserveType);
                     
                }

            }
            else {
                _fieldReserveType = null;
            }
                        
            }
            

            

            // Resource objects are registered in the static cache only after all of their fields
            // are set.
            if (IsResourceObject) {
                 SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
            }

            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LinearReserve);
            
            
            OnLoadDataComplete(data);
            // Reaching this point means every field has been replaced and the load is complete.
            IsLoaded = true;
            }//lock
        }

        /// <summary>
        /// This method re-loads all the data for the object.  It is useful
        /// to obtain the latest values from the server after making method calls to 
        /// the ProxyBiz.IObject that could have changed values in this interface.
        /// </summary>
        public override void Reload() {
            if (Logger.IsDebugEnabled) {
                 Logger.DoLog("Starting LinearReserve.Reload()");
            }
            int nRetry = 0;
            while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                        //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                    }
                    else {
                        // The server is asked by OID, parent id and server object id. LoadData
                        // then applies the result unless this is an already-loaded resource
                        // object.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserve data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exctnSocket) {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                }
                catch (Exception ex) {
                    Logger.DoLog("LinearReserve.Reload(): Got exception!",Logger.LogLevel.Error,ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// This method is called when an object is added to the Dictionary.  Returning false
        /// from this method cancels the addition.  This method serves as a abstract base to
        /// the event that Parent objects might override to do set other data members.
        /// </summary>
        private int OnVerificationAttributesAdding(object sender,DictionaryChangeArgs  args) {
            // These handlers always return -1, whatever the server call does.
            int nCreatedOid = -1;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) 
                {
                    // The value must belong to this proxy's session before its OID is sent to the
                    // server.
                    ValidateObjectSessionInstances(args.Value);
                    GetChannel().VerificationAttributes_IntAdd(OID, ParentId, ServerObjectId, (int) args.Key, ((VerificationAttribute) args.Value).OID);
                     transactionScope.Commit();
                }
            
            return nCreatedOid;
				
        }

        /// <summary>
        /// This method is called when an object is removed from the Dictionary.  Returning false
        /// from this method cancels the removal.  This method serves as a abstract base to
        /// the event that Parent objects might override to do remove other data members.
        /// </summary>
        private int OnVerificationAttributesRemoving(object sender, DictionaryChangeArgs  args) {
            int nCreatedOid = -1;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) 
                {
                    GetChannel().VerificationAttributes_IntRemove(OID, ParentId, ServerObjectId, (int) args.Key);
                     transactionScope.Commit();
                }
            
            return nCreatedOid;
            
        }

        /// <summary>
        /// This method is called when the dictionary is cleared.  Returning false
        /// from this method cancels the clear.  This method serves as a abstract base to
        /// the event that Parent objects might override to do clear other data members.
        /// </summary>
        private int OnVerificationAttributesClearing(object sender,DictionaryChangeArgs args) {
            int nCreatedOid = -1;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) 
                {
                    GetChannel().VerificationAttributes_IntClear(OID, ParentId, ServerObjectId);
                     transactionScope.Commit();
                }
            
            return nCreatedOid;
				
        }

        #endregion

        #region Public Methods -- Properties

        /// <summary>
        /// Identifies type equipment for download purposes.  For internal use.
        /// 
        /// Default: 0
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [DefaultValue(0)]
        [Documentation("Identifies type equipment for download purposes.  For internal use.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ID {
            get {

                return _fieldID;

            }
            set {
                // An equal value returns without a transaction, a server call or a rollback entry.
                if (_fieldID.Equals(value)) {
                    //no need to update server with same value
                    return;
                }
                else {
                    using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                        int nRetry = 0;
                        while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                            try {
                                if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                    //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                                }
                                else {
                                    // The order matters. The server is updated first, then the old
                                    // value is stored for rollback, then the field changes. If the
                                    // server call throws, neither the field nor the rollback log
                                    // is touched.
                                    GetChannel().set_ID(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldID, PropertyId.LinearReserve_ID, this);
                                    _fieldID = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exctnSocket) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                            }
                            catch (Exception ex) {
                                Logger.DoLog("LinearReserve:int ID: Got exception!",Logger.LogLevel.Error,ex);
                                throw;
                            }
                        }



                        transactionScope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.  
        /// Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)
        /// 
        /// Default: 0
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel\'s Max = 480.0 Min = -480.0 wheras IGroup\'s Max = 100.0 Min = -100.0)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX {
            get {

                return _fieldOffsetX;

            }
            set {
                // double.Equals treats NaN as equal to NaN, so setting NaN over NaN is also a
                // no-op, while 0.0 and -0.0 compare equal and are not sent.
                if (_fieldOffsetX.Equals(value)) {
                    //no need to update server with same value
                    return;
                }
                else {
                    using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                        int nRetry = 0;
                        while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                            try {
                                if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                    //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                                }
                                else {
                                    GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (double) value);
                                    RollbackManager.Set(_fieldOffsetX, PropertyId.LinearReserve_OffsetX, this);
                                    _fieldOffsetX = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exctnSocket) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                            }
                            catch (Exception ex) {
                                Logger.DoLog("LinearReserve:double OffsetX: Got exception!",Logger.LogLevel.Error,ex);
                                throw;
                            }
                        }



                        transactionScope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.  
        /// Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)
        /// 
        /// Default: 0
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel\'s Max = 508.0 Min = -508.0 wheras IGroup\'s Max = 100.0 Min = -100.0)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY {
            get {

                return _fieldOffsetY;

            }
            set {
                if (_fieldOffsetY.Equals(value)) {
                    //no need to update server with same value
                    return;
                }
                else {
                    using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                        int nRetry = 0;
                        while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                            try {
                                if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                    //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                                }
                                else {
                                    GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (double) value);
                                    RollbackManager.Set(_fieldOffsetY, PropertyId.LinearReserve_OffsetY, this);
                                    _fieldOffsetY = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exctnSocket) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                            }
                            catch (Exception ex) {
                                Logger.DoLog("LinearReserve:double OffsetY: Got exception!",Logger.LogLevel.Error,ex);
                                throw;
                            }
                        }



                        transactionScope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization.  Default: False.
        /// 
        /// Default: false
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [DefaultValue(false)]
        [Documentation("True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool ComponentIsFixed {
            get {

                return _fieldComponentIsFixed;

            }
            set {
                if (_fieldComponentIsFixed.Equals(value)) {
                    //no need to update server with same value
                    return;
                }
                else {
                    using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                        int nRetry = 0;
                        while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                            try {
                                if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                    //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                                }
                                else {
                                    GetChannel().set_ComponentIsFixed(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldComponentIsFixed, PropertyId.LinearReserve_ComponentIsFixed, this);
                                    _fieldComponentIsFixed = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exctnSocket) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                            }
                            catch (Exception ex) {
                                Logger.DoLog("LinearReserve:bool ComponentIsFixed: Got exception!",Logger.LogLevel.Error,ex);
                                throw;
                            }
                        }



                        transactionScope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.  Min: 0Max: 360000Default: 0
        /// 
        /// Default: 0
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [RangeValue(0, 360000)]
        [DefaultValue(0)]
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up. Min: 0Max: 360000Default: 0")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CycleTime {
            get {

                return _fieldCycleTime;

            }
            set {
                if (_fieldCycleTime.Equals(value)) {
                    //no need to update server with same value
                    return;
                }
                else {
                    using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                        int nRetry = 0;
                        while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                            try {
                                if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                    //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                                }
                                else {
                                    GetChannel().set_CycleTime(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldCycleTime, PropertyId.LinearReserve_CycleTime, this);
                                    _fieldCycleTime = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exctnSocket) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                            }
                            catch (Exception ex) {
                                Logger.DoLog("LinearReserve:int CycleTime: Got exception!",Logger.LogLevel.Error,ex);
                                throw;
                            }
                        }



                        transactionScope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up.  For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.
        /// 
        /// Default: 0
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [DefaultValue(0)]
        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int HeadWaitTime {
            get {

                return _fieldHeadWaitTime;

            }
            set {
                if (_fieldHeadWaitTime.Equals(value)) {
                    //no need to update server with same value
                    return;
                }
                else {
                    using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                        int nRetry = 0;
                        while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                            try {
                                if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                    //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                                }
                                else {
                                    GetChannel().set_HeadWaitTime(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldHeadWaitTime, PropertyId.LinearReserve_HeadWaitTime, this);
                                    _fieldHeadWaitTime = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exctnSocket) {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                            }
                            catch (Exception ex) {
                                Logger.DoLog("LinearReserve:int HeadWaitTime: Got exception!",Logger.LogLevel.Error,ex);
                                throw;
                            }
                        }



                        transactionScope.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// Link to the FeederOffset object, which affects where SIPLACE Pro will look for a component in a feeder's reserve.  Not used by the Line Computer.
        /// 
        /// Default: 
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [Documentation("Link to the FeederOffset object, which affects where SIPLACE Pro will look for a component in a feeder\'s reserve.  Not used by the Line Computer.")]
        [TypeConverter(typeof (ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public FeederOffset FeederOffset {

            get {
                return _fieldFeederOffset;
            }
            
        }
        
        /// <summary>
        /// The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.
        /// 
        /// Default: 
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [Documentation("The Component object stores pick-up information unique to a particular type of electronic/mechanical device to be mounted on a board.  Use this type of link to maintain a live connection to a component.")]
        [TypeConverter(typeof (ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue((string) null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public Component Component {
            // The component proxy is created on first access from the coupler's OID. The getter
            // returns null while the coupler holds no loaded id.
            get {
                // If previously obtained, return it.
                // Otherwise test whether the data was obtained
                // for this coupled object -- if so then obtain the IObject references on demand
                if (_fieldComponent != null) {
                    return _fieldComponent;
                }
                if (_fieldComponentId.IsLoaded) {
                    _fieldComponent= ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance,_fieldComponentId);
                }

                return _fieldComponent;
                
            }
            
        }
        
        /// <summary>
        /// Contains the map of VerificationAttributeTypes and the belonging values. This attributes have to be additionally verified by a setup verification system.
        /// 
        /// Default: 
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [Documentation("Contains the map of VerificationAttributeTypes and the belonging values. This attributes have to be additionally verified by a setup verification system.")]
        [TypeConverter(typeof (ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("VerificationAttributeType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [CollectionType("VerificationAttribute", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<VerificationAttributeType, VerificationAttribute> VerificationAttributes {
            get {
                return _fieldVerificationAttributes;
            }
        }
        
        /// <summary>
        /// Provides access to the Component instance for this object.
        /// 
        /// Default: 
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [Model(false)]
        public Component ComponentObject {
            // Unlike Component, this getter asks the server on every access and caches nothing. It
            // returns null when the server reports no component.
            get {
            Component fieldReturn = null;
                int nRetry = 0;
                while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                            //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                        }
                        else {
                            // Only non-null data is turned into a proxy, so a missing component
                            // yields null rather than an empty proxy.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Component data = GetChannel().get_ComponentObjectNi(OID, ParentId, ServerObjectId);
					        //the object is checked for null so we don't call LoadData on a null object
					        if (data != null) {
                              fieldReturn = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Component, Component>(SessionInstance, data);
                            }
                            
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException exctnSocket) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                    }
                    catch (Exception ex) {
                        Logger.DoLog("LinearReserve:ProxyBiz.Component ComponentObject: Got exception!",Logger.LogLevel.Error,ex);
                        throw;
                    }
                }
                return fieldReturn;
            }
            set
            {
                // The current value is fetched from the server, not from the cached coupler, so
                // setting a component always costs one extra round trip for the no-change check.
                Component currentValue = ComponentObject;
                if ((currentValue != null && currentValue.Equals(value)) || (currentValue == null && value == null))
                    return;
                // The new component must belong to the same session, because only its OID is sent.
                ValidateObjectSessionInstances(value);
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    int nRetry = 0;
                     while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                           try {
                             if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                 //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                             }
                             else {
                             // A component is sent by OID. Clearing it uses the separate call with
                             // a null value.
                             if (value != null) {
                                 GetChannel().set_ComponentObjectRef(OID, ParentId, ServerObjectId, value.OID);
                             }
                             else {
                                 GetChannel().set_ComponentObject(OID, ParentId, ServerObjectId, null);
                             }
                                SessionInstance.IsServiceAlive = true;
                             break;
                           }
                           }
                           catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                           }
                           catch (System.Net.Sockets.SocketException exctnSocket) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                           }
                           catch (Exception ex) {
                                  Logger.DoLog("LinearReserve:ProxyBiz.Component ComponentObject: Got exception!",Logger.LogLevel.Error,ex);
                                  throw;
                           }
                     }
                    transactionScope.Commit();
                }
                // This runs only after the commit, so the coupler and the cached fields are
                // refreshed from the server's final state.
                OnBusinessRuleCheckSetComponentObject();
            }
        }
        
        /// <summary>
        /// Obtain the ReserveType object associated with the reserve
        /// 
        /// Default: 
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when this property is called on proxies that have been removed from calls to SIPLACE Pro.
        /// </exception>
        [Documentation("Obtain the ReserveType object associated with the reserve")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType ReserveType {

            get {
                return _fieldReserveType;
            }
            
        }
        #endregion

        #region Public Methods -- Business Rules

        /// <summary>
        /// Obtain X Y Offset which is relative to Pick Placing The Component.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The X direction is parallel to the direction the board moves 
        /// through the printer/placement machine and the Y direction 
        /// is perpendicular to this, in the plane of the board.
        /// </para>
        /// </remarks>
        /// <param name="pdX">
        ///    -- X offset value, in mm's.
        /// </param>
        /// <param name="pdY">
        ///    -- Y offset value, in mm's.
        /// </param>

        public void GetOffset(out double pdX,out double pdY) {
            try {
                double dX = 0;
                double dY = 0;
                // The out parameters must be assigned before any exit. They stay 0 if no attempt
                // reaches the server.
                pdX = (double) 0;
            pdY = (double) 0;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    int nRetry = 0;
                     while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                           try {
                             if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                 //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                             }
                             else {
                             // The values come from the server, not from the cached OffsetX and
                             // OffsetY.
                             GetChannel().GetOffset(OID, ParentId, ServerObjectId, ref dX, ref dY);                                    SessionInstance.IsServiceAlive = true;
                             break;
                           }
                           }
                           catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                           }
                           catch (System.Net.Sockets.SocketException exctnSocket) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                           }
                     }
	            pdX = (double)dX;
	            pdY = (double)dY;
                    transactionScope.Commit();
                }
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.GetOffset(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }

        
        /// <summary>
        /// Obtain X Y Offset which is relative to Pick Placing The Component.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The X direction is parallel to the direction the board moves 
        /// through the printer/placement machine and the Y direction 
        /// is perpendicular to this, in the plane of the board.
        /// </para>
        /// </remarks>
        /// <param name="dX">
        ///    -- X offset value, in mm's.
        /// </param>
        /// <param name="dY">
        ///    -- Y offset value, in mm's.
        /// </param>

        public void SetOffset(double dX,double dY) {
            try {
                double dXLoc = (double) dX;
                double dYLoc = (double) dY;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    int nRetry = 0;
                     while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                           try {
                             if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                 //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                             }
                             else {
                             GetChannel().SetOffset(OID, ParentId, ServerObjectId, dXLoc, dYLoc);                                    SessionInstance.IsServiceAlive = true;
                             break;
                           }
                           }
                           catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                           }
                           catch (System.Net.Sockets.SocketException exctnSocket) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                           }
                     }
                    transactionScope.Commit();
                }
                // The local offsets are updated only after the server call and the commit succeed.
                // A failure before this point leaves the cached OffsetX and OffsetY unchanged.
                OnSetOffsetBusinessRuleCheck(dX, dY);
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.SetOffset(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }

        
        /// <summary>
        /// This method is called after a move or copy command.
        /// 
        /// This method assigns new component type to the reserve and overwritesexisting offset value with the given value.
        /// </summary>
        /// <param name="pComponent">
        ///    Reference to new component type, which will be assigned to the reserve. 
        ///    Can be null.
        /// </param>
        /// <param name="pFeederOffset">
        ///    Reference to new feeder offset, which will overwrite the current feeder offset object in the reserve. 
        ///    Can be null.
        /// </param>
        /// <param name="bIsFixed">
        ///    New fixed flag.
        /// </param>
        /// <returns>
        ///    True if the operation is completed successfully.
        /// </returns>

        public bool AssignComponentAndOffset(Component pComponent,FeederOffset pFeederOffset,bool bIsFixed) {
            try {
            int? iComponent;
            if (pComponent != null) {
                // A null component or feeder offset is sent as a null OID, which the server reads
                // as "none".
                iComponent = pComponent.OID;
            }
            else {
                iComponent = null;
            }
            int? iFeederOffset;
            if (pFeederOffset != null) {
                iFeederOffset = pFeederOffset.OID;
            }
            else {
                iFeederOffset = null;
            }
            bool bFixed = bIsFixed;
            bool proxyReturn = false;
            bool bReturn = false;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    int nRetry = 0;
                     while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                           try {
                             if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                 //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                             }
                             else {
                            proxyReturn = GetChannel().AssignComponentAndOffset(OID, ParentId, ServerObjectId, iComponent, iFeederOffset, bFixed);
                                    SessionInstance.IsServiceAlive = true;
                             break;
                           }
                           }
                           catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                           }
                           catch (System.Net.Sockets.SocketException exctnSocket) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                           }
                     }
                    bReturn = proxyReturn;
                    transactionScope.Commit();
                }
				// The reload runs whatever the server returned, so local properties reflect the
				// server even when the assignment reports false.
				bReturn = OnAssignComponentAndOffsetBusinessRuleCheck(bReturn, pComponent, pFeederOffset, bIsFixed);
                return bReturn;
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.AssignComponentAndOffset(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }

        
        /// <summary>
        /// Gets Pickup Value depending on task speed, because it can be placed in reserves with different cycle time.
        /// </summary>
        /// <param name="lStartTrack">
        ///    start track index in reserve
        /// </param>
        /// <param name="pComponentShape">
        ///    Mounted component shape
        /// </param>
        /// <param name="dPickupAngle">
        ///    Pickup angle
        /// </param>
        /// <returns>
        ///    Pickup Vallue
        /// </returns>

        public int GetPUPValue(int lStartTrack,ComponentShape pComponentShape,double dPickupAngle) {
            try {
            int iStartTrack = lStartTrack;
            int? iComponentShape;
            // A null shape is sent as a null OID.
            if (pComponentShape != null) {
                iComponentShape = pComponentShape.OID;
            }
            else {
                iComponentShape = null;
            }
            double dAngle = dPickupAngle;
            int proxyReturn = 0;
            int nPUPValue = 0;
                using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    int nRetry = 0;
                     while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                           try {
                             if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                                 //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                                 ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
                             }
                             else {
                            nPUPValue = GetChannel().GetPUPValue(OID, ParentId, ServerObjectId, iStartTrack, iComponentShape, dAngle);                                    SessionInstance.IsServiceAlive = true;
                             break;
                           }
                           }
                           catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnClientCommunication, SessionInstance);
                           }
                           catch (System.Net.Sockets.SocketException exctnSocket) {
                                 ReliableChannelHelper.HandleCommunicationError(ref nRetry, exctnSocket, SessionInstance);
                           }
                     }
                    proxyReturn = nPUPValue;
                    transactionScope.Commit();
                }
                return proxyReturn;
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.GetPUPValue(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }

        #endregion

        #region Internal Methods

        protected override void OnUpdatedAssociation() {
            if (Logger.IsDebugEnabled) {
                 Logger.DoLog("Starting LinearReserve.OnUpdatedAssociation()");
            }
            int nRetry = 0;
            while (nRetry < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!SessionInstance.IsServiceAlive && SessionInstance.IsInitializing == false) {
                        //the service might be dead and we are not initializing to we will retry after an attempt to check liveness.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nRetry);
                    }
                    else {
                        // The association id stored for this object is sent as an int.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, ((int) _aid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException exctnClientCommunication) {
                    ReliableChannelHelper.HandleCommunicationError(ref  nRetry, exctnClientCommunication, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException exctnSocket) {
                    ReliableChannelHelper.HandleCommunicationError(ref  nRetry, exctnSocket, SessionInstance);
                }
                catch (Exception ex) {
                    Logger.DoLog("LinearReserve.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearReserve GetChannel() {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearReserve>("ILinearReserve", SessionInstance);
        }

        /// <summary>
        /// Callers get the raw service channel for ILinearReserve in this session.
        /// </summary>
        Object IProxy.GetProxy() {
           return GetChannel();
        }

        #endregion

        #region Notification Handlers
        /// <summary>
        /// Identifies if any subobject needs to act on the notification.  If the subobject
        /// is the correct instance, this method will not allow other 'Process' methods to 
        /// also act on the updates and new objects.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
            switch ((AssociationId) notificationCreate.AID_Int) {
            case AssociationId.LinearReserve_m_spFeederOffset:
                // A create notification only builds a FeederOffset when none exists or the
                // existing one still has OID 0. Otherwise the current instance is kept.
                if (_fieldFeederOffset == null || _fieldFeederOffset.OID == 0) {
                    _fieldFeederOffset = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FeederOffset>(SessionInstance, notificationCreate, this);
 
                }

                break;
            case AssociationId.LinearReserve_m_spVerificationAttributes:
                // Create notifications for verification attributes are handed to the collection,
                // which builds the item.
                _fieldVerificationAttributes.ProcessCreateNotification(notificationCreate);
                break;
            default:
                //placed here for future addidtions that might have
                //been made by the custom code
                OnCustomProcessCreateNotification(notificationCreate);
                break;
            }
        }

        /// <summary>
        /// Searches itself and it's sub objects against the object id
        /// If found it will delete the found object from the SubObject list.
        /// </summary>
        /// <param name="nDeleteSubObjectOid"></param>
        /// <returns>True if found, otherwise false.</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {

            if (_fieldFeederOffset != null) {
                if (_fieldFeederOffset.OID == nDeleteSubObjectOid) {
                    // The sub-object is also removed from the named server parent when there is
                    // one.
                    if (ServerParentNamed != null) {
                        ServerParentNamed.RemoveSubObject(_fieldFeederOffset);
                    }
                    _fieldFeederOffset = null;
                    return true;
                }
            }



            // The collection gets its chance before the reserve type, so an OID found there stops
            // the search.
            if (_fieldVerificationAttributes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }



            if (_fieldReserveType != null) {
                if (_fieldReserveType.OID == nDeleteSubObjectOid) {
                    if (ServerParentNamed != null) {
                        ServerParentNamed.RemoveSubObject(_fieldReserveType);
                    }
                    _fieldReserveType = null;
                    return true;
                }
            }

            //placed here for future addidtions that might have
            //been made by the custom code
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Handles the update notification, which denotes a property change within the
        /// server side implementation.  The notification object provides the new value,
        /// and optionally the old value, plus other context information.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
            // Packets are applied in order, and each passes its version to SetVersionAndUpdate
            // together with the new value.
            foreach(NotificationUpdatePacket propertyUpdate in notificationUpdate.Packets) {
                int nNewVersion = propertyUpdate.Version;
                switch ((PropertyId) propertyUpdate.PropertyId_Int) {
                    case PropertyId.LinearReserve_ID:
                        SetVersionAndUpdate<int>(PropertyId.LinearReserve_ID, nNewVersion, ref _fieldID, (int) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_OffsetX:
                        SetVersionAndUpdate<double>(PropertyId.LinearReserve_OffsetX, nNewVersion, ref _fieldOffsetX, (double) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_OffsetY:
                        SetVersionAndUpdate<double>(PropertyId.LinearReserve_OffsetY, nNewVersion, ref _fieldOffsetY, (double) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_ComponentIsFixed:
                        SetVersionAndUpdate<bool>(PropertyId.LinearReserve_ComponentIsFixed, nNewVersion, ref _fieldComponentIsFixed, (bool) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_CycleTime:
                        SetVersionAndUpdate<int>(PropertyId.LinearReserve_CycleTime, nNewVersion, ref _fieldCycleTime, (int) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_HeadWaitTime:
                        SetVersionAndUpdate<int>(PropertyId.LinearReserve_HeadWaitTime, nNewVersion, ref _fieldHeadWaitTime, (int) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_FeederOffset:
                        SetVersionAndUpdate<FeederOffset>(PropertyId.LinearReserve_FeederOffset, nNewVersion, ref _fieldFeederOffset, (FeederOffset) propertyUpdate.NewValue);
                        break;
                    case PropertyId.LinearReserve_ComponentRef:
                        // Only the component's OID arrives. It is stored through the coupler, and
                        // the component proxy itself is resolved later.
                        SetVersionAndUpdateReference<Component>(PropertyId.LinearReserve_ComponentRef, nNewVersion, ref _fieldComponent, _fieldComponentId, (int)propertyUpdate.NewValue);
                        break;
                        default:
                        //placed here for future addidtions that might have
                        //been made by the custom code
                        OnCustomProcessUpdateNotification(propertyUpdate);
                        break;
                }
            }
        }

        #endregion

        #region Find Object Methods

        /// <summary>
        /// Searches through the sub objects for an instance that
        /// has a Oid that is equal to the search param.
        /// </summary>
        /// <param name="nOid">The OID to search for. If
        /// set to 0 (the default constructed value) then this
        /// method always succeeds.</param>
        /// <returns>The actual object instance or null if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid) {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
			if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting LinearReserve[{1}]:FindObject({0})", nOid, OID);
            }
            try {
                found = InternalFindObject(nOid);
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.FindObject(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
            finally {
                // The finally block also runs when the search throws, so a failure is logged as
                // "did not find Object" in addition to the error.
                if (found != null) {
                    Logger.DoLog("LinearReserve[{2}].FindObject({0}) found object type: {1}", nOid, found.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("LinearReserve[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return found;
        }


        /// <summary>
        /// Searches through the sub objects (deep - e.g., all sub objects of the sub objects)
        ///  for an instance that has a Oid that is equal to the search param.
        /// </summary>
        /// <param name="nOid">The OID to search for.</param>
        /// <returns>The actual object instance or null if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid) {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
			if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting LinearReserve[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try {
                found = InternalFindObjectDeep(nOid);
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.FindObjectDeep(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
            finally {
                if (found != null) {
                    Logger.DoLog("LinearReserve[{2}].FindObjectDeep({0}) found object type: {1}", nOid, found.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("LinearReserve[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return found;
        }


        /// <summary>
        /// This method gets all the sub objects that are not in the Server hierarchy.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include those objects that are loaded right now.</param>
        /// <param name="nHierarchyLevel">Current level of the hierarchy.</param>
        /// <param name="dictServerObjects">Acttual Dictionary of Found Server Objects.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded,int nHierarchyLevel,Dictionary<ServerObjectBase,int> dictServerObjects) {
            // The argument is checked before the try, because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects"); 
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting LinearReserve[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.GetChildServerObjects(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
            finally {
                Logger.DoLog("LinearReserve[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }


        /// <summary>
        /// This method gets all the sub objects that are neither server or resource objects.
        /// </summary>
        /// <param name="childObjects">List of te object that will be called to be deleted.</param>
        public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects) {
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
            try {
                InternalGetChildSubObjects(childObjects);
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.GetChildSubObjects(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }


        /// <summary>
        /// Searches itself and it's sub objects against the object id
        /// If found, it will return the found object from the SubObject list
        /// that has a ServerObjectId that is the same as the parameter passed
        /// in.
        /// </summary>
        /// <param name="nServerObjectId">The ServerObjectId to search for. If
        /// set to 0 (the default constructed value) then this
        /// method always succeeds.</param>
        /// <returns>The actual object instance or null if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId) {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
			if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting LinearReserve[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try {
                found = InternalFindServerObject(nServerObjectId);
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.FindServerObject(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
            finally {
                if (found != null) {
                    Logger.DoLog("LinearReserve[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, found.GetType().Name, OID);
                }
                else {
                    Logger.DoLog("LinearReserve[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return found;
        }


        /// <summary>
        /// Verifies that this object or any children of this object has the given OID
		/// in the hierarchy.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override bool IsReferencedInHierarchy(int nOid) {
            bool bReturn = false;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting LinearReserve[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try {
                bReturn = InternalIsReferencedInHierarchy(nOid);
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
            finally {
                Logger.DoLog("LinearReserve[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturn, OID);
            }
            return bReturn;
        }

        #endregion

        #region Undo Methods

        /// <summary>
        /// Only the first property of the operation is undone. The field is swapped directly,
        /// without calling the server.
        /// </summary>
        void IUndo.Undo(UndoOperation operation) {
            //Must hold the local UndoProperty local, because after setting one
            //value back on the object, you must store off the
            //other value (e.g, the original set) in the UndoProperty instance.
            UndoProperty up = operation[0];
            PropertyId id = up.Id;
            object value = up.Value;
            switch (id) {
                    case PropertyId.LinearReserve_ID: {
    				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldID + "] Orig Value = [" + value + "].", "Undo");
    				object oriValue = _fieldID;	_fieldID = (int) value;value = oriValue;}
                       
                        break;
                    case PropertyId.LinearReserve_OffsetX: {
    				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
    				object oriValue = _fieldOffsetX;	_fieldOffsetX = (double) value;value = oriValue;}
                       
                        break;
                    case PropertyId.LinearReserve_OffsetY: {
    				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
    				object oriValue = _fieldOffsetY;	_fieldOffsetY = (double) value;value = oriValue;}
                       
                        break;
                    case PropertyId.LinearReserve_ComponentIsFixed: {
    				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentIsFixed + "] Orig Value = [" + value + "].", "Undo");
    				object oriValue = _fieldComponentIsFixed;	_fieldComponentIsFixed = (bool) value;value = oriValue;}
                       
                        break;
                    case PropertyId.LinearReserve_CycleTime: {
    				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCycleTime + "] Orig Value = [" + value + "].", "Undo");
    				object oriValue = _fieldCycleTime;	_fieldCycleTime = (int) value;value = oriValue;}
                       
                        break;
                    case PropertyId.LinearReserve_HeadWaitTime: {
    				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldHeadWaitTime + "] Orig Value = [" + value + "].", "Undo");
    				object oriValue = _fieldHeadWaitTime;	_fieldHeadWaitTime = (int) value;value = oriValue;}
                       
                        break;
                default:
                    value = OnCustomUndo(id, value);
                    break;
            }
            up.Value = value;
        }
        #endregion

        #region Internal Find Object Methods
        
        /// <summary>
        /// Searches all the sub objects to verify if their Oid matches up to the one passed.
        /// </summary>
        /// <param name="nOid">The OID that will check against for the correct ServerObject.</param>
        /// <returns>The actual object instance or null if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid) {
            try {
                if (OID == nOid) {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
                
                if (_fieldFeederOffset != null) {
                    {
                        found = ((InternalIObject) _fieldFeederOffset).InternalFindObject(nOid);
                        if (found != null) {
                            return found;
                        }
                        // A child's own sub-objects are searched before the child's OID is
                        // compared. For a hit on the child itself, the result is the same either
                        // way.
                        if (_fieldFeederOffset.OID == nOid) {
                            return _fieldFeederOffset;
                        }
                    }
                }
                
                if (_fieldVerificationAttributes != null) {
                    {
                        found = ((InternalIObject) _fieldVerificationAttributes).InternalFindObject(nOid);
                        if (found != null) {
                            return found;
                        }
                        if (_fieldVerificationAttributes.OID == nOid) {
                            return _fieldVerificationAttributes;
                        }
                    }
                }
                
                if (_fieldReserveType != null) {
                    {
                        found = ((InternalIObject) (object) _fieldReserveType).InternalFindObject(nOid);
                        if (found != null) {
                            return found;
                        }
                        if (_fieldReserveType.OID == nOid) {
                            return _fieldReserveType;
                        }
                    }
                }

                //Give the CustomPartial chance to find the sub objects		
                found = OnInternalFindObject(nOid);
                return found;

            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.InternalFindObject(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }			

	    /// <summary>
        /// Searches through the sub objects (deep - e.g., all sub objects of the sub objects)
        ///  for an instance that has a Oid that is equal to the search param.
        /// </summary>
        /// <param name="nOid">The OID to search for.</param>
        /// <returns>The actual object instance or null if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid) {
            try {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
                if (OID == nOid) {
                    return this;
                }
                		    
                if (_fieldFeederOffset != null) {
                    {
                        found = ((InternalIObject) _fieldFeederOffset).InternalFindObjectDeep(nOid);
                        if (found != null) {
                            return found;
                        }
                        if (_fieldFeederOffset.OID == nOid) {
                            return _fieldFeederOffset;
                		
                        }
                    }
                }
                
                // The deep search may create the component proxy from the coupler as a side
                // effect. The shallow search never looks at the component.
                if (_fieldComponent == null && _fieldComponentId.IsLoaded) {
                   _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance,_fieldComponentId);
                }
                if (_fieldComponent != null) {
                    {
                        found = ((InternalIObject) _fieldComponent).InternalFindObjectDeep(nOid);
                        if (found != null) {
                            return found;
                        }
                        if (_fieldComponent.OID == nOid) {
                            return _fieldComponent;
                		
                        }
                    }
                }
                
                if (_fieldVerificationAttributes != null) {
                    {
                        found = ((InternalIObject) _fieldVerificationAttributes).InternalFindObjectDeep(nOid);
                        if (found != null) {
                            return found;
                        }
                        if (_fieldVerificationAttributes.OID == nOid) {
                            return _fieldVerificationAttributes;
                		
                        }
                    }
                }
                
                if (_fieldReserveType != null) {
                    {
                        found = ((InternalIObject) (object) _fieldReserveType).InternalFindObjectDeep(nOid);
                        if (found != null) {
                            return found;
                        }
                        if (_fieldReserveType.OID == nOid) {
                            return _fieldReserveType;
                		
                        }
                    }
                }

                //Give the CustomPartial chance to find the sub objects		
                found = OnInternalFindObjectDeep(nOid);
                return found;
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }

        /// <summary>
        /// Searches itself and it's sub objects against the server object id
        /// </summary>
        /// <param name="nServerObjectId">The ServerOBjectId to search for in the Object.</param>
        /// <returns>The actual object instance or null if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId) {
            try {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject found = null;
                                
                if (_fieldFeederOffset != null) {
                    {
                        found = ((InternalIObject) _fieldFeederOffset).InternalFindServerObject(nServerObjectId);
                        if (found != null) {
                            return found;
                        }
                    }
                }
                                
                // Matching uses the coupler's OID, so the component proxy is only created when it
                // is the object being looked for.
                if (_fieldComponentId.IsLoaded && _fieldComponentId.OID == nServerObjectId) {
                    if (_fieldComponent == null) {
                        _fieldComponent  = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance,_fieldComponentId);
                    }
                    // The log reads the component's ObjectType, so the proxy must have been
                    // created just above.
                    Logger.DoLog("FindServerObject({0}) found {1}.",(object) nServerObjectId , (object) _fieldComponent.ObjectType);
                    return _fieldComponent;
                }
                                
                if (_fieldVerificationAttributes != null) {
                    {
                        found = ((InternalIObject) _fieldVerificationAttributes).InternalFindServerObject(nServerObjectId);
                        if (found != null) {
                            return found;
                        }
                    }
                }
                                
                if (_fieldReserveType != null) {
                    {
                        found = ((InternalIObject) (object) _fieldReserveType).InternalFindServerObject(nServerObjectId);
                        if (found != null) {
                            return found;
                        }
                    }
                }

                //Give the CustomPartial chance to find the sub objects		
                found = OnInternalFindServerObject(nServerObjectId);
                return found;
            }    
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.InternalFindServerObject(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }		


        /// <summary>
        /// This method gets all the sub objects that are not in the Server hierarchy.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include those objects that are loaded right now.</param>
        /// <param name="nHierarchyLevel">Current level of the hierarchy.</param>
        /// <param name="dictServerObjects">Acttual Dictionary of Found Server Objects.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded,int nHierarchyLevel,Dictionary<ServerObjectBase,int> dictServerObjects) {
            try
            {
                // The level is raised once, so all direct children of this reserve share the same
                // level.
                nHierarchyLevel++;
                if (_fieldFeederOffset != null && !_fieldFeederOffset.IsResourceObject) {
                    ((InternalIObject) _fieldFeederOffset).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // When only loaded objects are requested, a component not yet resolved from its
                // coupler is skipped.
                if (!bOnlyIncludeLoaded) {
                    if (_fieldComponent == null && _fieldComponentId.IsLoaded) {
                       _fieldComponent = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Component>(SessionInstance,_fieldComponentId);
                    }
                }
                // Only server objects are recorded, and their children are walked at the same
                // level.
                if (_fieldComponent != null && _fieldComponent.IsServerObject) {
                    // If a component is already present, the level recorded first is kept, but its
                    // children are still walked.
                    if (!dictServerObjects.ContainsKey(_fieldComponent)) {
                        dictServerObjects.Add(_fieldComponent, nHierarchyLevel);
	                }
                    ((InternalIObject) _fieldComponent).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldVerificationAttributes != null && !_fieldVerificationAttributes.IsResourceObject) {
                    ((InternalIObject) _fieldVerificationAttributes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldReserveType != null && !_fieldReserveType.IsResourceObject) {
                    ((InternalIObject) (object) _fieldReserveType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);	            
                
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
            
        }

        /// <summary>
        /// This method gets all the sub objects that are neither server or resource objects.
        /// </summary>
        /// <param name="childObjects">List of te object that will be called to be deleted.</param>
        public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects) {
            try {
                // This reserve is listed before its children, so callers see parents ahead of
                // their sub-objects.
                childObjects.Add(this);

                // Resource and named sub-objects are not collected, so only objects owned by this
                // reserve are listed.
                if (_fieldFeederOffset != null && !_fieldFeederOffset.IsResourceObject && !_fieldFeederOffset.IsNamedObject) {
                    ((InternalIObject) _fieldFeederOffset).InternalGetChildSubObjects(childObjects);
                }

                if (_fieldVerificationAttributes != null && !_fieldVerificationAttributes.IsResourceObject && !_fieldVerificationAttributes.IsNamedObject) {
                    ((InternalIObject) _fieldVerificationAttributes).InternalGetChildSubObjects(childObjects);
                }

                if (_fieldReserveType != null && !_fieldReserveType.IsResourceObject && !_fieldReserveType.IsNamedObject) {
                    ((InternalIObject) (object) _fieldReserveType).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);

            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }



        /// <summary>
        /// Verifies that this object or any children of this object has the given OID
		/// in the hierarchy.  Calls InternalIsReferencedInHierarchy() on any subobject
		/// that can be traversed for internal clean-up.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override bool InternalIsReferencedInHierarchy(int nOid) {
            try {
                if (OID == nOid) {
                    return true;
                }

                if (_fieldFeederOffset != null) {
                    { 
                        if (((InternalIObject) _fieldFeederOffset).InternalIsReferencedInHierarchy(nOid)) {
                            return true;
				        }
                        if (_fieldFeederOffset.OID == nOid) {
                            return true;
                        } 
                    }
                }

                // Only an already-resolved component is checked here. An OID held only in the
                // coupler is not matched.
                if (_fieldComponent != null) {
                    { 
                        if (((InternalIObject) _fieldComponent).InternalIsReferencedInHierarchy(nOid)) {
                            return true;
				        }
                        if (_fieldComponent.OID == nOid) {
                            return true;
                        } 
                    }
                }

                if (_fieldVerificationAttributes != null) {
                    { 
                        if (((InternalIObject) _fieldVerificationAttributes).InternalIsReferencedInHierarchy(nOid)) {
                            return true;
				        }
                        if (_fieldVerificationAttributes.OID == nOid) {
                            return true;
                        } 
                    }
                }

                if (_fieldReserveType != null) {
                    { 
                        if (((InternalIObject) (object) _fieldReserveType).InternalIsReferencedInHierarchy(nOid)) {
                            return true;
				        }
                        if (_fieldReserveType.OID == nOid) {
                            return true;
                        } 
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex) {
                Logger.DoLog("LinearReserve.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error,ex);
                throw;
            }
        }
        #endregion
    }
}
