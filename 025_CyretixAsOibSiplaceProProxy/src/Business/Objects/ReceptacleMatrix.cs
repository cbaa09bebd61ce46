namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using ObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
    using ReceptacleMatrixData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleMatrix;

    
    /// <summary>
    /// A proxy for a receptacle matrix on the service. Every property read and write goes to the
    /// server with retries. The single receptacles child is kept in step by load data and by
    /// create, update and delete notifications.
    /// </summary>
    [Serializable]
    public sealed class ReceptacleMatrix : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        private Receptacle _fieldReceptacles;

        #region Business Rules Check
        void OnSetSeparationDistanceBusinessRuleCheck(double dX, double dY)
        {
        
            
        }
        
        
        void OnSetMatrixSizeBusinessRuleCheck(int lRows, int lColumns)
        {
        
            
        }
        #endregion

        /// <summary>
        /// SetDefaults
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // now set the session instance.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // The static non-server cache is filled only for resource objects, and only when
            // deserialization produced a session.
            if ((_session != null) && (IsResourceObject))
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
        
            // now set our parent in the object tree.
            SetParentsAfterDeserialization();
        }
        

        #region Creation Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ReceptacleMatrix(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ReceptacleMatrix()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix()");

            int nRetryCount = 0;
            // Each pass either calls the service or, when the service is marked dead and the
            // session is not initializing, runs ForceCheckAlive with the same counter. Health
            // checks and communication failures therefore use up the same retry budget.
            while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
            {
                try
                {
                    // While the session is initializing, the call goes to the server even if the
                    // service is flagged as not alive.
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {

                        
                        // The server creates the object and returns its data, which LoadData
                        // applies. This includes OID remapping and cache registration.
                        LoadData(GetChannel().Create());
                        // The alive flag is set only after a successful call. The next proxy call
                        // then skips ForceCheckAlive.
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ReceptacleMatrix(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReceptacleMatrix(Session session): base(session)
        {
            // This constructor uses the given session, while the parameterless one relies on the
            // session chosen by the base class.
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix(ProxyArch.Session session)");

            int nRetryCount = 0;
            while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {

                        
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ReceptacleMatrix(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            
        }
        #endregion
        
        #region Load Existing Data Constructors


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Object containing info to load as new object</param>
        /// <param name="parent">Parent object in hierarchy</param>
        /// <param name="session">Session instance used for tracking</param>
        /// <remarks>This constructor will load data from the data object passed in. Use this when the data object passed in came from
        /// either a Load or a Create or from a Get operation</remarks>
        internal ReceptacleMatrix(ReceptacleMatrixData data, IObject parent, Session session)
            : base(session)
        {
            // Set our Parent 
            // Ok to construct using parent as parent, because this object has not been used at this point, so the parent will not reference the child.
            SetParent(parent, false);

            LoadData(data);

            // Add/update in server parent's cache
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion       

        #region Notification Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Map of subObject data</param>
        /// <param name="parent">Parent object in hierarchy</param>
        /// <param name="session">Session instance used for tracking</param>
        /// <remarks>The dictionary must have *ALL* subObjects defined for this object.  If objects are they should have null values in the map.
        /// If the constructor is correctly called, "correct size objects" *MUST* be created!</remarks>
        /// 
        internal ReceptacleMatrix(ReceptacleMatrixData data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Set our Parent 
            // Ok to construct using parent as parent, because this object has not been used at this point, so the parent will not reference the child.
            SetParent(parent, false);

            LoadData(data);
            // The association id is set after LoadData, so it is not yet available while the load
            // runs.
            _aid = aid;
            // Add/update in server parent's cache
            AddToServerObjectSubObjectCache(parent);
        }

        internal ReceptacleMatrix(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // Set our Parent 
            // Ok to construct using parent as parent, because this object has not been used at this point, so the parent will not reference the child.
            SetParent(parent, false);

            // Update the object type related values
            UpdateObjectType(ObjectType.ReceptacleMatrix);

            // A create notification may carry no update. The object is then marked loaded with
            // only the values given to the base constructor.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // lastly mark object as loaded
            IsLoaded = true;

            // Cache registration comes last, after IsLoaded is true. Lookups through the parent
            // cache never find this object unloaded.
            AddToServerObjectSubObjectCache(parent);

        }
        internal ReceptacleMatrix(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Set our Parent 
            // Ok to construct using parent as parent, because this object has not been used at this point, so the parent will not reference the child.
            SetParent(parent, false);

            // Update the object type related values
            UpdateObjectType(ObjectType.ReceptacleMatrix);
            _aid = aid;
            // lastly mark object as loaded
            IsLoaded = true;
            // This constructor loads no data at all. It is marked loaded with only a parent, a
            // type and an association id.
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Methods for loading/reloading data without create/delete
        //NOTE:  The following methods are used if someone wants to load/reload an existing object.  (Typically, this type of 
        // functionality is used in Element collections.  e.g     foreach(Foo f in parent.FooCollection) {    f.Load(); }  
        // where Load will call all of these methods under the hood.)


        /// <summary>
        /// This method adheres to the IObject interface, and enables us to call "Load()" in a generic way
        /// on this class.  e.g.  IObject o = someObject; o.Load();  Calling Load() in this ok here, because it calls LoadDataFromBase internally
        /// </summary>
        /// <param name="data"></param>
        /// <remarks>Used internally by the framework</remarks>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other type is ignored without an error, and the object keeps its current
            // state.
            ReceptacleMatrixData workingData = data as ReceptacleMatrixData;
            if (workingData != null)
            {
                LoadData(workingData);
            }
        }

        /// <summary>
        /// Loads Data - sets data and notifies clients of data change, 
        /// and updates this object based on the specific object state
        /// </summary>
        /// <param name="data">Object containing info to load as new object</param>
        internal void LoadData(ReceptacleMatrixData data)
        {
            // Keep the object locked in a synchronized state from load until the notification processing is complete
            lock (LockObject)
            {
                // This log call is not gated by IsDebugEnabled, so it is written on every load. It
                // also dereferences data, so a null argument fails here, inside the lock.
                Logger.DoLog("Loading ReceptacleMatrix with OID: {0}", data.OID);


                // If already loaded and is a resource object there is no need to load it again. It will never be any different.
                if (IsLoaded && IsResourceObject)
                {
                    // A resource object that is already loaded returns here without touching
                    // IsLoaded, the OID or the cache. A second load of the same resource object is
                    // therefore a no-op.
                    return;
                }

                // Clear it to make sure if there is an exception the flag is reset.
                IsLoaded = false;

                // If someone forgot to clear it before deleting, well, do it here.
                if (data.OID < 0)
                {
                    // We are going to attempt to find a predefined oid here because we could get notifs
                    // from the server after we re-load from a delete, in which case we would never remove
                    // ourself from the ObjectCache because the server never gets the new oid, instead we
                    // would have the old negative one that has already been deleted and then we have an
                    // object hanging around that points to nothing.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    { 
                        // A negative OID marks a locally created object. If the session has
                        // already mapped it to a server OID, the mapped value is used, so that
                        // later server notifications match this object's cache entry and can
                        // remove it.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // Set our Oid
                // Note this should be done prior to workingData.LoadData(..) so the child objects will be able to properly set up their parent references
                SetOid(data.OID);
                // The object is registered under its final OID before base.LoadData and the child
                // load. Child proxies created below can then resolve this object as their parent
                // through the cache.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);



                // Load base object
                base.LoadData(data);


              
                if (data.Receptacles != null) 
                {
                    // The existing child proxy is reused only when both its OID and its object
                    // type match the incoming data. Callers holding a reference to it then see the
                    // new values. Any mismatch replaces the reference with a get-or-create lookup.
                    if ((_fieldReceptacles != null) && (_fieldReceptacles.OID == data.Receptacles.OID) && (((int)_fieldReceptacles.ObjectType) == data.Receptacles.ObjectType_Int)) 
                    {
                        _fieldReceptacles.LoadData(data.Receptacles);
                    } else 
                    {
                        // The association id ties the child to this matrix's receptacles slot, so
                        // later create and delete notifications for that slot find it.
                        _fieldReceptacles = ObjectInstanceHelper.GetOrCreateNonserver(SessionInstance, data.Receptacles, this, AssociationId.ReceptacleMatrix_m_spReceptacles, false);
                    }
                }
                else
                {
                    // Null receptacle data from the server clears the child reference. The
                    // previous child proxy is not reloaded or kept.
                    _fieldReceptacles = null;
                }


                
                // Update the static nonserver cache
                if (IsResourceObject)
                {
                    // Resource objects are also put in the static non-server cache on every load.
                    // IDeserializationCallback.OnDeserialization does the same for deserialized
                    // instances.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }


                // Update the object type related values
                UpdateObjectType(ObjectType.ReceptacleMatrix);

                // Just before we are finished we must call our virtual function to do any additional processing
                OnLoadDataComplete(data);

                // lastly mark object as loaded
                IsLoaded = true;

            }
        }
                
        /// <summary>
        /// Performs a reload of the data from the server (regardless of if data is cached)
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix.Reload()");

            int nRetryCount = 0;
            while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {

                        // Reload always goes to the server and passes the result through LoadData.
                        // A loaded resource object still returns early inside LoadData, so it is
                        // not changed.
                        ReceptacleMatrixData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ReceptacleMatrix.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            
        }

        #endregion                                

        #region Public Properties
        
        
        [Documentation(@"Link to individual receptacles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)] 
        public Receptacle Receptacles 
        {
            get
            {
                return _fieldReceptacles;
            }
        }
        
        
        
        /// <summary>
        /// The range attribute declares 0.000 to 999.999. This setter sends the value to the server
        /// as given, without checking it.
        /// </summary>
        [RangeValue(0.000, 999.999)]
        [DefaultValue(0)]
        [Documentation(@"Sets overall distance between leftmost and rightmost receptacles in the matrix.")]
        [Model(false)]
        [PropertyStereoType(PropertyType.Primitive)] 
        public double SeparationDistanceX 
        {
            get
            {
                // If the loop ends without a successful call, for example when the retry counter
                // reaches the maximum without a throw, the getter returns 0.
                double val = default(double);
                int nRetryCount = 0;
                while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {

                            // Every read is a round trip to the service. The value is not cached
                            // on the proxy.
                            val = GetChannel().get_SeparationDistanceX(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (SocketException socketException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ReceptacleMatrix:double SeparationDistanceX: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                }
                return val;
            }
            set
            {  
                // The server call runs inside a session transaction scope. Commit is reached only
                // when the retry loop exits without throwing.
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    {
                        // Attempt to set property on server
                        int nRetryCount = 0;
                        while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                        {
                            try
                            {
                                if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                }
                                else
                                {

                                    GetChannel().set_SeparationDistanceX(OID, ParentId, ServerObjectId, value);
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException commException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("ReceptacleMatrix:double SeparationDistanceX: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                    }


                    // Commit also runs when the loop ended by using up retries without a throw.
                    // The transaction is then committed without the value having been sent.
                    ts.Commit();
                }
            }
        }


        
        /// <summary>
        /// The declared range is 0.000 to 999.999. The value reaches the server unchecked by this
        /// proxy.
        /// </summary>
        [RangeValue(0.000, 999.999)]
        [DefaultValue(0)]
        [Documentation(@"Sets overall distance between topmost and bottommost receptacles in the matrix.")]
        [Model(false)]
        [PropertyStereoType(PropertyType.Primitive)] 
        public double SeparationDistanceY 
        {
            get
            {
                double val = default(double);
                int nRetryCount = 0;
                while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {

                            val = GetChannel().get_SeparationDistanceY(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (SocketException socketException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ReceptacleMatrix:double SeparationDistanceY: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                }
                // Without a successful call this returns the default of 0, not a server value.
                return val;
            }
            set
            {  
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    {
                        // Attempt to set property on server
                        int nRetryCount = 0;
                        while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                        {
                            try
                            {
                                if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                }
                                else
                                {

                                    GetChannel().set_SeparationDistanceY(OID, ParentId, ServerObjectId, value);
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException commException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("ReceptacleMatrix:double SeparationDistanceY: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                    }


                    ts.Commit();
                }
            }
        }


        
        /// <summary>
        /// This property is read only. It has no setter, so the count can only be changed through
        /// the matrix size.
        /// </summary>
        [Model(false)] 
        public int NumberOfReceptacles 
        {
            get
            {
                int val = default(int);
                int nRetryCount = 0;
                while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {

                            // The count is read from the server each time. It is not derived
                            // locally from Rows and Columns.
                            val = GetChannel().get_NumberOfReceptacles(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (SocketException socketException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ReceptacleMatrix:int NumberOfReceptacles: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                }
                return val;
            }
        }


        
        /// <summary>
        /// The declared range is 1 to 150, with a default of 1. The value is sent to the server
        /// without a check in this proxy.
        /// </summary>
        [RangeValue(1, 150)]
        [DefaultValue(1)]
        [Documentation(@"Number of rows (m) in the given matrix. Default: 0")]
        [Model(false)]
        public int Rows 
        {
            get
            {
                int val = default(int);
                int nRetryCount = 0;
                while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {

                            val = GetChannel().get_Rows(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (SocketException socketException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ReceptacleMatrix:int Rows: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                }
                // Without a successful call this returns 0, which lies outside the declared range
                // of 1 to 150. That lets a caller tell it apart from a real row count.
                return val;
            }
            set
            {  
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    {
                        // Attempt to set property on server
                        int nRetryCount = 0;
                        while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                        {
                            try
                            {
                                if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                }
                                else
                                {

                                    // Rows is set on its own. Changing rows and columns together
                                    // goes through SetMatrixSize, which makes a single server
                                    // call.
                                    GetChannel().set_Rows(OID, ParentId, ServerObjectId, value);
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException commException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("ReceptacleMatrix:int Rows: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                    }


                    ts.Commit();
                }
            }
        }


        
        /// <summary>
        /// The declared range is 1 to 150, with a default of 1. The proxy sends the value to the
        /// server as given.
        /// </summary>
        [RangeValue(1, 150)]
        [DefaultValue(1)]
        [Documentation(@"Number of columns (n) in this matrix. Columns represent Receptacles with respect to the x-axis. Default: 0")]
        [Model(false)]
        public int Columns 
        {
            get
            {
                int val = default(int);
                int nRetryCount = 0;
                while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                {
                    try
                    {
                        if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                        }
                        else
                        {

                            val = GetChannel().get_Columns(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException commException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (SocketException socketException)   
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ReceptacleMatrix:int Columns: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }

                }
                // Without a successful call this returns 0, which is outside the declared 1 to
                // 150.
                return val;
            }
            set
            {  
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    {
                        // Attempt to set property on server
                        int nRetryCount = 0;
                        while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                        {
                            try
                            {
                                if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                                }
                                else
                                {

                                    GetChannel().set_Columns(OID, ParentId, ServerObjectId, value);
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException commException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("ReceptacleMatrix:int Columns: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                    }


                    ts.Commit();
                }
            }
        }




        #endregion
        #region Methods
        
        
        /// <summary>
        /// GetSeparationDistance		[member function]
        /// </summary>
        /// <param name="pdX">Distance between most left receptacle to most right receptacle.</param>
        /// <param name="pdY">Distance between most top receptacle to most bottom receptacle.</param>
        /// <exception cref="System.Reflection.TargetInvocationException">This exception can be thrown from within this method</exception>
        public void GetSeparationDistance(out double pdX, out double pdY )
        {
            try 
            {
                double outpdX = default(double);
                double outpdY = default(double);
                // The out parameters are assigned before any other work, as C# requires on every
                // path. Callers see 0 if the call does not succeed without throwing.
                pdX = default(double);
                pdY = default(double);
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    
                    // Attempt the function/action on the server
                    int nRetryCount = 0;
                    while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                

                                // The service writes into locals, and the out parameters are only
                                // updated after the loop. A failed attempt never leaves partial
                                // values in them.
                                GetChannel().GetSeparationDistance(OID, ParentId, ServerObjectId, out outpdX, out outpdY);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                        catch (SocketException socketException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                    }
                    // store any out results to the output method params
                    pdX = outpdX;   //assign output to parameter marked as out
                    pdY = outpdY;   //assign output to parameter marked as out








                    // A read also runs in a transaction scope and commits, so it joins any outer
                    // transaction the session holds.
                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.GetSeparationDistance(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }

        
        /// <summary>
        /// SetSeparationDistance		[member function]
        /// </summary>
        /// <param name="dX">Distance between most left receptacle to most right receptacle.</param>
        /// <param name="dY">Distance between most top receptacle to most bottom receptacle.</param>
        /// <exception cref="System.Reflection.TargetInvocationException">This exception can be thrown from within this method</exception>
        public void SetSeparationDistance(double dX, double dY )
        {
            try 
            {
                // The arguments are copied into locals that the retry loop sends unchanged on
                // every attempt.
                double innerdX = dX;
                double innerdY = dY;
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    // Attempt the function/action on the server
                    int nRetryCount = 0;
                    while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                

                                // X and Y are sent in one call, so the server receives both
                                // distances together rather than as two separate property writes.
                                GetChannel().SetSeparationDistance(OID, ParentId, ServerObjectId, innerdX, innerdY);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                        catch (SocketException socketException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                    }
        






                    ts.Commit();
                }
                // Validate input parameters or return value with Business Rule Check
                OnSetSeparationDistanceBusinessRuleCheck(dX,dY);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.SetSeparationDistance(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }
        
        
        /// <summary>
        /// GetMatrixSize		[member function]
        /// </summary>
        /// <param name="plRows">Number of rows this matrix has.</param>
        /// <param name="plColumns">Number of columns this matrix has.</param>
        /// <exception cref="System.Reflection.TargetInvocationException">This exception can be thrown from within this method</exception>
        public void GetMatrixSize(out int plRows, out int plColumns )
        {
            try 
            {
                // The same pattern as GetSeparationDistance applies: locals receive the server
                // values, and the out parameters start at 0.
                int outplRows = default(int);
                int outplColumns = default(int);
                plRows = default(int);
                plColumns = default(int);
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    
                    // Attempt the function/action on the server
                    int nRetryCount = 0;
                    while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                

                                GetChannel().GetMatrixSize(OID, ParentId, ServerObjectId, out outplRows, out outplColumns);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                        catch (SocketException socketException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                    }
                    // store any out results to the output method params
                    plRows = outplRows;   //assign output to parameter marked as out
                    plColumns = outplColumns;   //assign output to parameter marked as out








                    ts.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.GetMatrixSize(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }

        
        /// <summary>
        /// SetMatrixSize		[member function]
        /// </summary>
        /// <param name="lRows">Number of rows this matrix has.</param>
        /// <param name="lColumns">Number of columns this matrix has.</param>
        /// <exception cref="System.Reflection.TargetInvocationException">This exception can be thrown from within this method</exception>
        public void SetMatrixSize(int lRows, int lColumns )
        {
            try 
            {
                int innerlRows = lRows;
                int innerlColumns = lColumns;
                using (TransactionScope ts = new TransactionScope(SessionInstance)) 
                {
                    // Attempt the function/action on the server
                    int nRetryCount = 0;
                    while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                            }
                            else
                            {
                                

                                // Rows and columns go to the server in one call. This avoids the
                                // intermediate size that two separate setter calls would produce.
                                GetChannel().SetMatrixSize(OID, ParentId, ServerObjectId, innerlRows, innerlColumns);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                        catch (SocketException socketException)   
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                        }
                    }
        






                    ts.Commit();
                }
                // Validate input parameters or return value with Business Rule Check
                OnSetMatrixSizeBusinessRuleCheck(lRows,lColumns);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.SetMatrixSize(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }



        #endregion
        #region Helpers

        /// <summary>
        /// Informs the server that the association of this object has changed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix.OnUpdatedAssociation()");

            int nRetryCount = 0;
            while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts) 
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
                    }
                    else
                    {

                        // The association id stored by the notification constructors is sent as an
                        // int. The object id comes from OID and the server id from
                        // ServerObjectId.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        // return leaves the loop on success. HandleCommunicationError ends failed
                        // attempts by advancing the counter, or by throwing once the maximum is
                        // hit.
                        return;
                    }
                }
                catch (CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, commException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, socketException, this.SessionInstance);  //This function will throw an exception if retryCount has hit max
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ReceptacleMatrix.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            
        }

        /// <summary>
        /// This helper method returns an instance of the proxy
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        private IReceptacleMatrix GetChannel()
        {
            // A channel is looked up by contract name for the session on every call. Each retry
            // iteration therefore asks the session manager again, instead of reusing a channel
            // that has failed.
            return SessionManager.GetChannel<IReceptacleMatrix>("IReceptacleMatrix", SessionInstance);
        }

        /// <summary>
        /// This explicit implementation exposes the same channel to code that only holds an IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        
        #endregion
        #region Notification Processing

        //NOTE: The following methods get invoked in response to incoming notifications.

        /// <summary>
        /// Process a "create" event notification
        /// Depending on our relationship to the sub-object in relationship to our parent, this method will either assign
        /// the newly created object to this or one of its child objects.
        /// </summary>
        /// <param name="data">Data representing notification info</param>
        /// <remarks>Used internally by the framework</remarks>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {

            // The notification carries the association as an int. Values with no matching
            // AssociationId member still cast and fall to the default branch.
            AssociationId sourceId = (AssociationId)notificationCreate.AID_Int;
            switch (sourceId)
            {
                
                
                
                case AssociationId.ReceptacleMatrix_m_spReceptacles:
                    //NOTE: this is a special case where we be creating a new standalone object.
                    // Yes, we will be constructing the new proxy explicitly and adding it to the cache in this case.
                        
                    if (_fieldReceptacles == null || _fieldReceptacles.OID == 0)
                    {
                        _fieldReceptacles = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Receptacle>(SessionInstance, notificationCreate, this);
                    }
                    // Returning here skips OnCustomProcessCreateNotification. Only association ids
                    // not handled above reach the subclass hook.
                    return;
                default: break;


                



            }
            
            // Next invoke hook for sub-classes to process
            OnCustomProcessCreateNotification(notificationCreate);
        }


        /// <summary>
        //// <remarks>Used internally by the framework</remarks>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Only a delete for the current child's OID is handled here. Any other OID is passed
            // to the subclass hook, whose result becomes the return value.
            if (_fieldReceptacles != null && _fieldReceptacles.OID == nDeleteSubObjectOid)
            {

                // The child is removed from the parent's cache only when the server parent is a
                // named object. Otherwise only the local reference below is dropped.
                if (ServerParentNamed != null)
                {
                    // Parent is a named object, so remove from the parent/s cache
                    ServerParentNamed.RemoveSubObject(_fieldReceptacles);
                }
                _fieldReceptacles = null;
                // Returning true tells the caller that this object consumed the delete, so it is
                // not forwarded further.
                return true;
            }

            // finally lets invoke hook for sub-classes to process
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }


        /// <summary>
        /// ProcessUpdateNotification
        /// Update internal data based on notification
        /// </summary>
        /// <param name="data"></param>
        /// <remarks>Used internally by the framework</remarks>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {

            // for every notification update packet got to the proper update function
            foreach (var packet in notificationUpdate.Packets)
            {
                // The packet version is passed to SetVersionAndUpdate, which decides whether the
                // new value replaces the field. Packets are applied in the order they arrive in
                // the notification.
                int version = packet.Version; //only one way to get version...bummer...will consolidate a bit more later...
                PropertyId propertyId = (PropertyId)packet.PropertyId_Int;

                switch (propertyId)
                {
                    
                    
                    case PropertyId.ReceptacleMatrix_Receptacles:    // Receptacles
                        // The field is passed by ref so that SetVersionAndUpdate can replace the
                        // child reference itself. The cast throws if the packet value is not a
                        // Receptacle.
                        this.SetVersionAndUpdate<Receptacle>(PropertyId.ReceptacleMatrix_Receptacles, version, ref _fieldReceptacles, (Receptacle)packet.NewValue);
                        // continue skips OnCustomProcessUpdateNotification for this property. Only
                        // unhandled property ids reach the subclass hook.
                        continue;
                    // association
                    default: break;
                }
                
                // Next invoke hook for sub-classes to process
                OnCustomProcessUpdateNotification(packet);
            }
        }

        #region Navigational helpers

        /// <summary>
        /// Returns the found object or null if not in the tree
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;

if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix[{1}]:FindObject({0})", nOid, OID);
try
{
            foundObject = InternalFindObject(nOid);
}
catch (Exception ex)
{
    Logger.DoLog("ReceptacleMatrix.FindObject(): Got exception!", Logger.LogLevel.Error, ex) ;
    throw;
}
finally
{
// This runs in finally, so an exception still produces a log line. In that case foundObject is
// null and the line reports "did not find".
if(foundObject != null) 
    Logger.DoLog("ReceptacleMatrix[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
else
    Logger.DoLog("ReceptacleMatrix[{1}].FindObject({0}) did not find Object", nOid, OID);
}
            return foundObject;
        }

        /// <summary>
        /// Returns the found object or null if not in the tree
        /// This call also checks child objects (deep) for containment.
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;

if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix[{1}]:FindObjectDeep({0})", nOid, OID);
try
{
            foundObject = InternalFindObjectDeep(nOid);
}
catch (Exception ex)
{
    Logger.DoLog("ReceptacleMatrix.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex) ;
    throw;
}
finally
{
if(foundObject != null) 
    Logger.DoLog("ReceptacleMatrix[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
else
    Logger.DoLog("ReceptacleMatrix[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
}
            return foundObject;
        }




        /// <summary>
        /// This method returns a dictionary containing all of the child server objects recursively through the object tree
        /// (This method does not include the object itself being called in the list)
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try block because the finally below reads
            // dictServerObjects.Count.
            if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");

if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
try
{
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
}
catch (Exception ex)
{
    Logger.DoLog("ReceptacleMatrix.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex) ;
    throw;
}
finally
{
    // The count logged is the total size of the dictionary after the call. That total includes any
    // entries the caller added beforehand.
    Logger.DoLog("ReceptacleMatrix[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
}
        }


        /// <summary>
        /// This method returns a collection containing all of the child objects recursively through the object tree
        /// (This method does not include the object itself being called in the list)
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected up front, because InternalGetChildSubObjects adds to it
            // unconditionally.
            if (null == childObjects) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
 
        /// <summary>
        /// Returns the found object or null if not in the tree
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;

if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix[{1}]:FindServerObject({0})", nServerObjectId, OID);
try
{
            foundObject = InternalFindServerObject(nServerObjectId);
}
catch (Exception ex)
{
    Logger.DoLog("ReceptacleMatrix.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex) ;
    throw;
}
finally
{
if(foundObject != null) 
    Logger.DoLog("ReceptacleMatrix[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
else
    Logger.DoLog("ReceptacleMatrix[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
}
            return foundObject;
        }

        /// <summary>
        /// This method determines if a given object OID exists in the hierarchy contained by this object
        /// </summary>
        /// <remarks>Used internally by the framework</remarks>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReferenced = false;

if (Logger.IsDebugEnabled) Logger.DoLog("Starting ReceptacleMatrix[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
try
{
            bReferenced = InternalIsReferencedInHierarchy(nOid);
}
catch (Exception ex)
{
    Logger.DoLog("ReceptacleMatrix.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex) ;
    throw;
}
finally
{
    Logger.DoLog("ReceptacleMatrix[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, OID);
}

            return bReferenced;
        }



        #endregion
    
        #region Internal Implementations

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the undo operation is read. Any further entries in the
            // operation are ignored by this method.
            UndoProperty property = operation[0]; // there is only one property

            PropertyId propertyId = property.Id;
            object value = property.Value;

            switch(propertyId)
            {
                




                default: break;
            }

            // No property id is handled in the switch above, so the undo value is decided by
            // OnCustomUndo alone.
            value = this.OnCustomUndo(propertyId, value);

            // The possibly changed value is written back into the operation, which is how the undo
            // result reaches the caller.
            property.Value = value;
        }
        
        
        
        
        /// <remarks>Used internally by the framework</remarks>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // if this is the object, we are asking for return it.
                if (OID == nOid)
                {
                    return this;
                }

                // check direct child collection.
                IObject foundObject = null;

                if (_fieldReceptacles != null)
                {
                    // check child collection directly to see if it has the object first...
                    foundObject = ((InternalIObject)_fieldReceptacles).InternalFindObject(nOid);
                    // The child's subtree is searched before the child's own OID is compared. A
                    // match deeper in the subtree is returned first.
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    else if (_fieldReceptacles.OID == nOid)  // is it us?
                    {
                        return _fieldReceptacles;
                    }
                }

                // next allow derived classes to make and required finds
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex) ;
                throw;
            }
        }

        /// <remarks>Used internally by the framework</remarks>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;

                // if this is the object, we are asking for return it.
                if (OID == nOid)
                {
                    return this;
                }

                if (_fieldReceptacles != null)
                {
                    // check child collection directly to see if it has the object first...
                    foundObject = ((InternalIObject)_fieldReceptacles).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    else if (_fieldReceptacles.OID == nOid)  // is it us?
                    {
                        return _fieldReceptacles;
                    }
                }

                // next allow derived classes to make and required finds
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex) ;
                throw;
            }
        }


        /// <remarks>Used internally by the framework</remarks>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // next make find
                IObject foundObject = null;

                // The server-object search never compares this object's own id. It only asks the
                // child and then the subclass hook.
                if (_fieldReceptacles != null)
                {
                    // check child collection directly to see if it has the object first...
                    foundObject = ((InternalIObject)_fieldReceptacles).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        // If it is found then return it.
                        return foundObject;
                    }
                }

                // next allow derived classes to make and required finds
                foundObject = OnInternalFindServerObject(nServerObjectId);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex) ;
                throw;
            }
        }

        /// <remarks>Used internally by the framework</remarks>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before descending, so every child reached from here is
                // reported one level deeper than this matrix.
                nHierarchyLevel++; // we are going down the tree.

                // Add our childs if they qualify.
                
                if (_fieldReceptacles != null)
                {
                    // we have to contiune down tree first, otherwise we might include objects
                    // that are loaded without including the sub objects that are not loaded.
                    if(!_fieldReceptacles.IsResourceObject)
                    {
                        ((InternalIObject)_fieldReceptacles).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                

                
                // finally lets invoke hook for sub-classes to process
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex) ;
                throw;
            }
        }


        /// <remarks>Used internally by the framework</remarks>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            // for every sub-object get the child oids.
            // then invoke FindObject on each, passing any found objects off to the found list.
            try
            {
                // add ourself then continue down the tree.
                childObjects.Add(this);

                
                if (_fieldReceptacles != null)
                {
                    // we have to contiune down tree first, otherwise we might include objects
                    // that are loaded without including the sub objects that are not loaded.
                    if( !_fieldReceptacles.IsResourceObject &&  !_fieldReceptacles.IsNamedObject )
                    {
                        ((InternalIObject)_fieldReceptacles).InternalGetChildSubObjects(childObjects);
                    }
                }
                
                
                // finally lets invoke hook for sub-classes to process
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex) ;
                throw;
            }
        }


        /// <remarks>Used internally by the framework</remarks>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // if this is the object, we are asking for return it.

                if (OID == nOid)
                {
                    return true;
                }

                // next make find on children.
                if (_fieldReceptacles != null)
                {
                    // The child's hierarchy is asked first, then the child's own OID. Either match
                    // ends the search with true.
                    if (((InternalIObject)_fieldReceptacles).InternalIsReferencedInHierarchy(nOid)) // check with child collection first.
                        return true;
                    else if (_fieldReceptacles.OID == nOid) // if it is the object we are looking for then return it.
                        return true;
                }

                // next allow derived classes to make and required finds
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ReceptacleMatrix.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex) ;
                throw;
            }
       }
        #endregion
        #endregion
    }
}
