/*
 * Client-side proxy for a cylinder-shaped body record held by a remote service, reached through an
 * IBodyVCyl channel that SessionManager hands out per session. Constructors either ask the service
 * to create the record and load what it returns, or build the proxy from data, a create
 * notification or an association id the session already has. LoadData copies server values into
 * the five private fields and registers the object in the session's ObjectCache. Property setters
 * push each change to the service first, record the old value with RollbackManager and only then
 * update the field, all inside a TransactionScope on the session. Server-side changes arrive
 * through ProcessUpdateNotification, IUndo.Undo swaps stored values back, and the Find and
 * child-list methods pass work to On* hooks after at most a check of the object's own OID.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System.ServiceModel;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Platform Service Object: BodyVCyl
    /// </summary>
    [System.Serializable()]
    public sealed class BodyVCyl : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        /// <summary>
        /// Cached copies of the server values; the getters read these without any service call. The
        /// initializers match the DefaultValue attributes below (angle 0, reflectivity -1, height
        /// 10, diameter 5) and hold until LoadData or a notification overwrites them; the colour
        /// starts as default(Color).
        /// </summary>
        private System.Drawing.Color _fieldColor;
        private double _fieldAngle = 0d;
        /// <summary>
        /// Starts at -1, the lower end of the RangeValue(-1, 100) declared on Reflectivity.
        /// </summary>
        private int _fieldReflectivity = -1;
        private double _fieldHeight = 10d;
        private double _fieldDiameter = 5d;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        [System.Obsolete( "This constructor only works when connecting to one SPI adapter. Please use BodyVCyl(ProxyArch.Session session) if you are connecting to more than one adapter." )]
        public BodyVCyl(double? dAngle, System.Drawing.Color? objColor, int? nReflectivity, double? dHeight, double? dDiameter)
        {
            // Creates a new record on the service, seeded with whichever optional values are
            // supplied, using SessionInstance as set up by the parameterless base constructor.
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl(dAngle,objColor,nReflectivity,dHeight,dDiameter)" );

      // The whole create runs inside a TransactionScope on the session; an exception rethrown from
      // the last catch leaves the scope through Dispose without reaching Commit.
      using ( var ta = new TransactionScope(SessionInstance))
      {
        // Retry loop shared by every remote call in this class: the counter starts at 0 and the
        // loop runs while it is below MaxNumberOfRetryAttempts; a success breaks out, a
        // communication or socket failure goes to ReliableChannelHelper with the counter by
        // reference, and any other exception is logged and rethrown.
        int retryAttempt = 0;
        while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
        {
            try
              {
                // While the session is marked not alive and is not initializing, no remote call is
                // tried on this pass; ForceCheckAlive receives the counter by reference and the
                // loop restarts, so the attempt count can advance here too.
                if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                {
                    ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                    continue;
                }
                // Only supplied values are copied into the contract object; a null argument leaves
                // that member as the new contract object has it. Example: (null, null, 50, 12.5,
                // null) sends Reflectivity 50 and Height 12.5 and nothing else.
                var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl();
                  
                  if ( dAngle.HasValue )
                    data.Angle = dAngle.Value;
                  
                  if ( objColor.HasValue )
                    data.Color = objColor.Value;
                  
                  if ( nReflectivity.HasValue )
                    data.Reflectivity = nReflectivity.Value;
                  
                  if ( dHeight.HasValue )
                    data.Height = dHeight.Value;
                  
                  if ( dDiameter.HasValue )
                    data.Diameter = dDiameter.Value;
                  
                  // The service returns the created record and LoadData takes the OID and all
                  // values from that reply, so the fields hold what the service returned, not the
                  // raw arguments.
                  LoadData( GetChannel().CreateWithInitialData( data ) );
                  // A completed call marks the session alive again, which lets later calls skip
                  // the ForceCheckAlive branch.
                  SessionInstance.IsServiceAlive = true;
                  break;
              }
              catch ( CommunicationException ex )
              {
                  // Communication and socket errors are not rethrown here; whether the loop tries
                  // again depends on how HandleCommunicationError moves the counter.
                  ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
              }
              catch ( System.Net.Sockets.SocketException ex )
              {
                  ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
              }
              catch ( System.Exception ex )
              {
                  // Any other exception ends the constructor after logging, with no further
                  // attempt.
                  Logger.DoLog( "BodyVCyl(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dHeight,double? dDiameter): Got exception!" , Logger.LogLevel.ERROR , ex );
                  throw;
              }
          }
          ta.Commit();
        }
    }
        /// <summary>
        /// Constructor
        /// </summary>
        public BodyVCyl(double? dAngle, System.Drawing.Color? objColor, int? nReflectivity, double? dHeight, double? dDiameter, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            // Same create-with-initial-values flow as the obsolete overload, but against the
            // session passed to the base constructor, so each proxy talks to the channel of its
            // own session.
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl(dAngle,objColor,nReflectivity,dHeight,dDiameter)" );

      using ( var ta = new TransactionScope(SessionInstance))
      {
        int retryAttempt = 0;
        while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
        {
            try
              {
                if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                {
                    ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                    continue;
                }
                // Same per-argument copying as above: each HasValue check decides separately
                // whether that member is sent.
                var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl();
                  
                  if ( dAngle.HasValue )
                    data.Angle = dAngle.Value;
                  
                  if ( objColor.HasValue )
                    data.Color = objColor.Value;
                  
                  if ( nReflectivity.HasValue )
                    data.Reflectivity = nReflectivity.Value;
                  
                  if ( dHeight.HasValue )
                    data.Height = dHeight.Value;
                  
                  if ( dDiameter.HasValue )
                    data.Diameter = dDiameter.Value;
                  
                  // Until this runs, the fields still hold their initializer values; afterwards
                  // they hold the service's copy of the new record.
                  LoadData( GetChannel().CreateWithInitialData( data ) );
                  SessionInstance.IsServiceAlive = true;
                  break;
              }
              catch ( CommunicationException ex )
              {
                  ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
              }
              catch ( System.Net.Sockets.SocketException ex )
              {
                  ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
              }
              catch ( System.Exception ex )
              {
                  Logger.DoLog( "BodyVCyl(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dHeight,double? dDiameter, ProxyArch.Session session): Got exception!" , Logger.LogLevel.ERROR , ex );
                  throw;
              }
          }
          ta.Commit();
        }
    }
        #endregion

        #region Properties
        /// <summary>
        /// Assign the angle of rotation (degrees)
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Assign the angle of rotation (degrees)")]
        [System.ComponentModel.DefaultValue( 0.0 )]
        public double AngleDegrees
        {
            // Degree view over Angle: both directions scale by Globals constants and the setter
            // assigns through Angle, so a degree change also makes the remote call, rollback entry
            // and transaction that Angle's setter performs. Nothing is stored separately in
            // degrees.
            get => Globals.RADTODEG* Angle;
            set => Angle = value * Globals.DEGTORAD;
        }

        #endregion
        #region Deserialization

        /// <summary>
        /// OnDeserialization
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set first, because the next step reads _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            
            // Only resource objects are re-registered in the static non-server cache here.
            if ( _session != null && IsResourceObject )
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            
            // Parent links are restored last, after the session is in place.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        [System.Obsolete( "This constructor only works when connecting to one SPI adapter. Please use BodyVCyl(ProxyArch.Session session) if you are connecting to more than one adapter." )]
        public BodyVCyl()
        {
            // Creates a record on the service with Create() and loads the returned data. Unlike
            // the initial-value constructors, this one opens no TransactionScope.
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl()" );

      // Same retry pattern as above; only Create() and the load are inside it.
      int retryAttempt = 0;
      while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
      {
        try
          {
            if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
            {
                ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                continue;
            }
            LoadData( GetChannel().Create() );
              SessionInstance.IsServiceAlive = true;
              break;
          }
          catch ( CommunicationException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Net.Sockets.SocketException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Exception ex )
          {
              Logger.DoLog( "BodyVCyl(): Got exception!" , Logger.LogLevel.ERROR , ex );
              throw;
          }
      }
    }

        /// <summary>
        /// Constructor
        /// </summary>
        public BodyVCyl(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            // Session-specific form of the empty create; the start message matches the obsolete
            // overload's, while the error message names the session parameter.
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl()" );

      int retryAttempt = 0;
      while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
      {
        try
          {
            if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
            {
                ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                continue;
            }
            // Create() takes no values, so the record carries whatever the service sets up, and
            // LoadData then copies those into the fields.
            LoadData( GetChannel().Create() );
              SessionInstance.IsServiceAlive = true;
              break;
          }
          catch ( CommunicationException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Net.Sockets.SocketException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Exception ex )
          {
              Logger.DoLog( "BodyVCyl(ProxyArch.Session session): Got exception!" , Logger.LogLevel.ERROR , ex );
              throw;
          }
      }
    }

        /// <summary>
        /// Constructor, expects to be called only by Session GetObject Mechanism.
        /// </summary>
        internal BodyVCyl(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base( session)
        {
            // Wraps data the session already holds instead of calling the service. The parent is
            // set before LoadData, and the sub-object cache entry is added last, after LoadData
            // has set the OID.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor, expects to be called only by Session GetObject Mechanism.
        /// </summary>
        internal BodyVCyl(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base (session)
        {
            // Same as the previous wrapper but with SetParent's flag false and an association id
            // stored in _aid after loading; OnUpdatedAssociation later sends this _aid to the
            // service.
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor, called when Create Object is requested from this Session.
        /// </summary>
        internal BodyVCyl(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session, notificationCreate)
        {
            // Built from a create notification instead of server data: the type is set explicitly
            // and any update packets carried with the notification are applied through
            // ProcessUpdateNotification, so fields absent from those packets keep their
            // initializers. IsLoaded is set without LoadData running.
            SetParent(parent, false);
            UpdateObjectType( Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BodyVCyl );
            
            if ( notificationCreate.NotificationUpdate != null )
            {
                ProcessUpdateNotification( notificationCreate.NotificationUpdate );
            }
            
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor, called when Create Object is requested from this Session.
        /// </summary>
        internal BodyVCyl(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            // Creates a loaded proxy from parent, type and association id alone; no server data is
            // read, so all five fields hold their initializers until a reload or notification.
            SetParent(parent, false);
            UpdateObjectType( Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BodyVCyl );
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region Internal operations

        /// <summary>
        /// Synchronize Server Data with Proxy Data
        /// </summary>
        internal override void LoadDataFromBase( global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data )
        {
            // Entry point for base-class data: anything that is not this contract type, including
            // null, is ignored without loading.
            var subObjData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl;
            
            if ( subObjData != null )
                LoadData(subObjData);
        }

        /// <summary>
        /// Synchronize Server Data with Proxy Data
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyVCyl data)
        {
            {
            // All loading happens under LockObject, so two LoadData calls on the same object
            // cannot interleave their field copies.
            lock ( LockObject )
            {
              // Resource objects are loaded once: after the first load, later calls (Reload
              // included) return here and leave the fields unchanged.
              if ( IsLoaded && IsResourceObject )
                  return;
              
              // data must not be null; data.OID is read here without a check.
              Logger.DoLog( "Loading BodyVCyl with OID: {0}" , data.OID );
              // IsLoaded stays false for the whole copy and becomes true only at the end; if
              // anything below throws, the object is left marked not loaded.
              IsLoaded = false;
              
              // A negative OID with an entry in MapOids is replaced by the mapped id, and the
              // replacement is written back into data too. Example: data.OID -4 with MapOids[-4] =
              // 1530 leads to SetOid(1530); a negative OID without an entry is kept as is.
              if ( data.OID < 0 && SessionInstance.MapOids.ContainsKey( data.OID ) )
                  data.OID = SessionInstance.MapOids[data.OID];
              
              SetOid(data.OID);
              
              // Every value is taken from data unconditionally, so a load replaces earlier local
              // values and notification values alike.
              _fieldAngle = data.Angle;
              _fieldColor = data.Color;
              _fieldReflectivity = data.Reflectivity;
              _fieldHeight = data.Height;
              _fieldDiameter = data.Diameter;
              // Registered as newly created under the OID just set, before base.LoadData runs.
              SessionInstance.ObjectCache.AddNonServerNewlyCreated( OID , this );
              
              
              base.LoadData(data);
              
              // Resource objects additionally go into the static non-server cache, the same cache
              // OnDeserialization fills.
              if ( IsResourceObject )
              {
                  SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
              }
              
              UpdateObjectType( Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.BodyVCyl );
              // OnLoadDataComplete runs after the type is set and before IsLoaded turns true.
              OnLoadDataComplete(data);
              IsLoaded = true;
            }
        }
        }

        /// <summary>
        /// Reload all the Object data contained into the Object itself from the server
        /// </summary>
        public override void Reload()
        {
            // Fetches the record again by OID, ParentId and ServerObjectId and routes it through
            // LoadData; for a resource object that is already loaded, LoadData returns early and
            // the reply does not change its fields.
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl.Reload()" );

      int retryAttempt = 0;
      while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
      {
        try
          {
            if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
            {
                ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                continue;
            }
            // The fetch sits inside the retry loop, so each attempt asks GetChannel for the
            // channel again.
            var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
              LoadData( data );
              SessionInstance.IsServiceAlive = true;
              break;
          }
          catch ( CommunicationException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Net.Sockets.SocketException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Exception ex )
          {
              Logger.DoLog( "BodyVCyl.Reload(): Got exception!" , Logger.LogLevel.ERROR , ex );
              throw;
          }
      }
    }
        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// Body angle, as expressed in radians for offset purposes. Default: 0.0
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Body angle, as expressed in radians for offset purposes. Default: 0.0")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double Angle
        {
          get
          {
            // Returns the cached radians value; no service call.
            return _fieldAngle;
          }
          set
          {
            // An unchanged value returns early, so no remote call, rollback entry or transaction
            // happens. double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so those
            // repeat assignments are skipped as well.
            if ( _fieldAngle.Equals (value ))
              {
                return;
              }
            
            
            // The transaction is opened only after the equality check, around the remote set and
            // the rollback record.
            using ( var ta = new TransactionScope(SessionInstance))
            {
              int retryAttempt = 0;
              while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
              {
                try
                  {
                    if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                        continue;
                    }
                    // Order matters: the service is changed first, then RollbackManager records
                    // the old field value, and only then is the field overwritten. If the remote
                    // call throws, neither the rollback entry nor the field change happens, and a
                    // retry starts from the same old value.
                    GetChannel().set_Angle(OID,  ParentId,  ServerObjectId, (double) value );
                    RollbackManager.Set(_fieldAngle,  PropertyId.BodyVCyl_Angle,  this);
                    _fieldAngle = value;
                    // Reaching this line means the remote set returned; the session is marked
                    // alive for later calls.
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch ( CommunicationException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Net.Sockets.SocketException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Exception ex )
                  {
                      Logger.DoLog( "BodyVCyl:double Angle: Got exception!" , Logger.LogLevel.ERROR , ex );
                      throw;
                  }
              }
              ta.Commit();
            }
          }
        }

        /// <summary>
        /// Changes an object's color in SIPLACE Pro Desk.
        /// </summary>
        [System.ComponentModel.DefaultValue((string)null)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Changes an object's color in SIPLACE Pro Desk.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public System.Drawing.Color Color
        {
          get
          {
            return _fieldColor;
          }
          set
          {
            // Color.Equals compares the whole struct, so a named colour and one built from the
            // same ARGB values count as different and still trigger a remote call.
            if ( _fieldColor.Equals (value ))
              {
                return;
              }
            
            
            using ( var ta = new TransactionScope(SessionInstance))
            {
              int retryAttempt = 0;
              while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
              {
                try
                  {
                    if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                        continue;
                    }
                    // Same service, then rollback, then field order as Angle; RollbackManager
                    // records the old Color before it is replaced.
                    GetChannel().set_Color(OID,  ParentId,  ServerObjectId, value );
                    RollbackManager.Set(_fieldColor,  PropertyId.BodyVCyl_Color,  this);
                    _fieldColor = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch ( CommunicationException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Net.Sockets.SocketException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Exception ex )
                  {
                      Logger.DoLog( "BodyVCyl:System.Drawing.Color Color: Got exception!" , Logger.LogLevel.ERROR , ex );
                      throw;
                  }
              }
              ta.Commit();
            }
          }
        }

        /// <summary>
        /// Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(-1, 100)]
        [System.ComponentModel.DefaultValue(-1)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int Reflectivity
        {
          get
          {
            return _fieldReflectivity;
          }
          set
          {
            // No range check happens in this setter: any int is sent to set_Reflectivity, and the
            // RangeValue(-1, 100) attribute is not read here.
            if ( _fieldReflectivity.Equals (value ))
              {
                return;
              }
            
            
            using ( var ta = new TransactionScope(SessionInstance))
            {
              int retryAttempt = 0;
              while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
              {
                try
                  {
                    if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                        continue;
                    }
                    GetChannel().set_Reflectivity(OID,  ParentId,  ServerObjectId, (int) value );
                    RollbackManager.Set(_fieldReflectivity,  PropertyId.BodyVCyl_Reflectivity,  this);
                    _fieldReflectivity = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch ( CommunicationException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Net.Sockets.SocketException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Exception ex )
                  {
                      Logger.DoLog( "BodyVCyl:int Reflectivity: Got exception!" , Logger.LogLevel.ERROR , ex );
                      throw;
                  }
              }
              ta.Commit();
            }
          }
        }

        /// <summary>
        /// Height of specified object in mm's.
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(10)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Height of specified object in mm's.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double Height
        {
          get
          {
            return _fieldHeight;
          }
          set
          {
            // Same flow as Angle: an equal value returns early, the RangeValue(0, 300) attribute
            // is not checked here, and the field changes only after set_Height returns.
            if ( _fieldHeight.Equals (value ))
              {
                return;
              }
            
            
            using ( var ta = new TransactionScope(SessionInstance))
            {
              int retryAttempt = 0;
              while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
              {
                try
                  {
                    if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                        continue;
                    }
                    GetChannel().set_Height(OID,  ParentId,  ServerObjectId, (double) value );
                    RollbackManager.Set(_fieldHeight,  PropertyId.BodyVCyl_Height,  this);
                    _fieldHeight = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch ( CommunicationException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Net.Sockets.SocketException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Exception ex )
                  {
                      Logger.DoLog( "BodyVCyl:double Height: Got exception!" , Logger.LogLevel.ERROR , ex );
                      throw;
                  }
              }
              ta.Commit();
            }
          }
        }

        /// <summary>
        /// Object diameter as expressed in mm's
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(5)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Object diameter as expressed in mm's")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double Diameter
        {
          get
          {
            return _fieldDiameter;
          }
          set
          {
            // Same flow as Height: an equal value skips the remote call; otherwise set_Diameter
            // runs first, the old diameter is recorded for rollback, then the field is updated.
            if ( _fieldDiameter.Equals (value ))
              {
                return;
              }
            
            
            using ( var ta = new TransactionScope(SessionInstance))
            {
              int retryAttempt = 0;
              while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
              {
                try
                  {
                    if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                        continue;
                    }
                    GetChannel().set_Diameter(OID,  ParentId,  ServerObjectId, (double) value );
                    RollbackManager.Set(_fieldDiameter,  PropertyId.BodyVCyl_Diameter,  this);
                    _fieldDiameter = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch ( CommunicationException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Net.Sockets.SocketException ex )
                  {
                      ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
                  }
                  catch ( System.Exception ex )
                  {
                      Logger.DoLog( "BodyVCyl:double Diameter: Got exception!" , Logger.LogLevel.ERROR , ex );
                      throw;
                  }
              }
              ta.Commit();
            }
          }
        }

        #endregion

        #endregion

        #region Public Operations

        /// <summary>
        /// WCF Service Client callback, used by all subobject collections after an update of the involved object
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Tells the service that the association identified by _aid changed for this object,
            // sending _aid as its int value; it uses the same retry loop as the setters but no
            // TransactionScope, and changes nothing locally.
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl.OnUpdatedAssociation()" );

      int retryAttempt = 0;
      while ( retryAttempt < (int) SessionInstance.MaxNumberOfRetryAttempts )
      {
        try
          {
            if ( ! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
            {
                ReliableChannelHelper.ForceCheckAlive( SessionInstance , ref retryAttempt );
                continue;
            }
              GetChannel().AssociationChanged_Int(OID,  ParentId,  ServerObjectId, (int) _aid);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch ( CommunicationException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Net.Sockets.SocketException ex )
          {
              ReliableChannelHelper.HandleCommunicationError( ref retryAttempt , ex , SessionInstance );
          }
          catch ( System.Exception ex )
          {
              Logger.DoLog( "BodyVCyl.OnUpdatedAssociation(): Got exception!" , Logger.LogLevel.ERROR , ex );
              throw;
          }
      }
    }

        #endregion

        #region Generic proxy access methods

        /// <summary>
        /// Internal method to access underlying WCF Client
        /// </summary>
        private IBodyVCyl GetChannel()
        {
            // A channel is requested on every call rather than kept in a field, so after
            // ReliableChannelHelper has handled an error, the next attempt gets whatever channel
            // SessionManager then returns for this session.
            return SessionManager.GetChannel<IBodyVCyl>("IBodyVCyl", SessionInstance);
        }

        /// <summary>
        /// Gets the proxy associated to the server object
        /// </summary>
        object IProxy.GetProxy()
        {
            // Exposes through IProxy the same channel that GetChannel returns.
            return GetChannel();
        }

        #endregion

        #region Notifications Handling

        /// <summary>
        /// Process the notification/events received from the SPI adapter for child object creation
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)(notificationCreate.AID_Int);

            
            // Handling of the create notification is left entirely to
            // OnCustomProcessCreateNotification.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Process delete from parent association for this object notification
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The custom hook's result is returned unchanged; this class checks no sub-object
            // associations of its own.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Update the local cache with the last updated value from the service oriented infrastructure
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Each packet names one property by id; the matching field is updated locally without
            // a remote call, transaction or rollback entry, and ids not listed here go to
            // OnCustomProcessUpdateNotification. Packets are applied in list order, so a later
            // packet for the same property is processed after an earlier one.
            foreach ( NotificationUpdatePacket packet in notificationUpdate.Packets )
            {
                var iPacketVersion = packet.Version;
                switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int)
                {
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Angle:
                        // SetVersionAndUpdate receives the packet version and the field by
                        // reference, so the write to _fieldAngle happens inside that method rather
                        // than here.
                        SetVersionAndUpdate<double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Angle, iPacketVersion, ref _fieldAngle, (double) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Color:
                        // Color is read from ColorValue, not NewValue, and is written straight to
                        // the field without SetVersionAndUpdate, so the packet version is not
                        // passed along for this property.
                        _fieldColor = packet.ColorValue;
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Reflectivity:
                        SetVersionAndUpdate<int>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Reflectivity, iPacketVersion, ref _fieldReflectivity, (int) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Height:
                        SetVersionAndUpdate<double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Height, iPacketVersion, ref _fieldHeight, (double) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Diameter:
                        SetVersionAndUpdate<double>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Diameter, iPacketVersion, ref _fieldDiameter, (double) packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region Find Methods

        /// <summary>
        /// Locates a Object based on its OID (object id).
        /// </summary>
        /// <param name="nOid">OID of Object to search for</param>
        /// <returns>IObject found or null</returns>
        public override IObject FindObject(int nOid)
        {
            // Public wrapper: logs the start only when debug logging is on, delegates to
            // InternalFindObject and logs the outcome in finally. Because finally also runs when
            // the catch rethrows, a failed search logs the error and then the 'did not find'
            // message.
            IObject value = null;
            
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl[{1}]:FindObject({0})" , nOid , OID );

            try
            {
              value = InternalFindObject(nOid);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.FindObject(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
            finally
            {
                if ( value != null )
                  Logger.DoLog( "BodyVCyl[{2}].FindObject({0}) found object type: {1}" , nOid , value.GetType().Name , OID );
                else
                  Logger.DoLog( "BodyVCyl[{1}].FindObject({0}) did not find Object" , nOid , OID );
            }

            return value;
        }

        /// <summary>
        /// Locates a Object based on its OID (object id), performs a deep search within all the children of the Object.
        /// </summary>
        /// <param name="nOid">OID of Object to search for</param>
        /// <returns>IObject found or null</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper shape as FindObject over InternalFindObjectDeep; for this object the
            // deep and flat searches differ only in which hook they reach.
            IObject value = null;
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl[{1}]:FindObjectDeep({0})" , nOid , OID );

            try
            {
              value = InternalFindObjectDeep(nOid);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.FindObjectDeep(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
            finally
            {
                if ( value != null )
                  Logger.DoLog( "BodyVCyl[{2}].FindObjectDeep({0}) found object type: {1}" , nOid , value.GetType().Name , OID );
                else
                  Logger.DoLog( "BodyVCyl[{1}].FindObjectDeep({0}) did not find Object" , nOid , OID );
            }

            return value;
        }

        /// <summary>
        /// Gets the full list of ServerObject children objects of the current Object.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">whether only the loaded objects will be returned - true, or all potential children objects - false</param>
        public override void GetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The argument is checked before any logging, so a null dictionary throws
            // ArgumentNullException without a start message; the finally below reads
            // dictServerObjects.Count and relies on this check.
            if ( dictServerObjects == null )
                throw new System.ArgumentNullException("dictServerObjects");
        
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl[{2}]:GetChildServerObjects({0},{1})" , bOnlyIncludeLoaded , nHierarchyLevel , OID );

            try
            {
              InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.GetChildServerObjects(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
            finally
            {
                // Logs the dictionary's total count, which includes entries the caller added
                // before this call, not only those added here.
                Logger.DoLog( "BodyVCyl[{2}]:GetChildServerObjects({0},{1}) returning {3} objects." , bOnlyIncludeLoaded , nHierarchyLevel , OID , dictServerObjects.Count );
            }
        }

        /// <summary>
        /// Gets the full list of child objects of the current Object.
        /// </summary>
        public override void GetChildSubObjects( System.Collections.Generic.List<IObject> childObjects)
        {
            // Checked here because InternalGetChildSubObjects adds to the list without a null
            // check.
            if ( childObjects == null )
                throw new System.ArgumentNullException("childObjects");
            
            try
            {
              InternalGetChildSubObjects(childObjects);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.GetChildSubObjects(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }

        /// <summary>
        /// Locates an Object based on its OID (object id).
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Same wrapper shape as FindObject, but keyed by ServerObjectId and delegating to
            // InternalFindServerObject.
            IObject value = null;
            
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl[{1}]:FindServerObject({0})" , nServerObjectId , OID );

            try
            {
              value = InternalFindServerObject(nServerObjectId);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.FindServerObject(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
            finally
            {
                if ( value != null )
                  Logger.DoLog( "BodyVCyl[{2}].FindServerObject({0}) found object type: {1}" , nServerObjectId , value.GetType().Name , OID );
                else
                  Logger.DoLog( "BodyVCyl[{1}].FindServerObject({0}) did not find Object" , nServerObjectId , OID );
            }
            
            return value;
        }

        /// <summary>
        /// Returns true when a object is found within the hierarchy
        /// </summary>
        /// <param name="nOid">OID of Object to search for</param>
        /// <returns>True if found</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // The result defaults to false, so when an exception occurs the finally logs
            // 'returning: False' before the rethrow reaches the caller.
            bool value = false;
            if  ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting BodyVCyl[{1}]:IsReferencedInHierarchy({0})" , nOid , OID );

            try
            {
              value = InternalIsReferencedInHierarchy(nOid);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.IsReferencedInHierarchy(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
            finally
            {
                Logger.DoLog( "BodyVCyl[{2}].IsReferencedInHierarchy({0}) returning: {1}" , nOid , value , OID );
            }

            return value;
        }
        #endregion

        #region  Undo Operations

        /// <summary>
        /// IUndo Interface implementation. 
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is used. The switch swaps values: the
            // stored value goes into the field and the field's current value is written back into
            // property.Value, so applying the same operation again returns to the state before the
            // undo. Example: Diameter field 8, stored 5 gives field 5 and property.Value 8.
            UndoProperty property = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId pid = property.Id;
            object value = property.Value; // keep value 

            switch (pid)
            {
                  
                  case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Angle:
                  {
                    // Only the local field is reverted; no remote call is made.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldAngle + "] Orig Value = [" + value + "].", "Undo");
                    object tempObject = _fieldAngle;
                    // The stored object is unboxed with a direct cast, so it must be a boxed
                    // double; any other boxed type throws InvalidCastException.
                    _fieldAngle = (double) value;
                    value = tempObject;
                    break;
                  }
                  
                  case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Color:
                  {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
                    object tempObject = _fieldColor;
                    // The cast unboxes a Color struct; a stored value of another type throws
                    // InvalidCastException.
                    _fieldColor = (System.Drawing.Color) value;
                    value = tempObject;
                    break;
                  }
                  
                  case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Reflectivity:
                  {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + value + "].", "Undo");
                    object tempObject = _fieldReflectivity;
                    _fieldReflectivity = (int) value;
                    value = tempObject;
                    break;
                  }
                  
                  case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Height:
                  {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldHeight + "] Orig Value = [" + value + "].", "Undo");
                    object tempObject = _fieldHeight;
                    _fieldHeight = (double) value;
                    value = tempObject;
                    break;
                  }
                  
                  case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyVCyl_Diameter:
                  {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldDiameter + "] Orig Value = [" + value + "].", "Undo");
                    object tempObject = _fieldDiameter;
                    _fieldDiameter = (double) value;
                    value = tempObject;
                    break;
                  }
                
                default:
                  // Ids this class does not handle go to OnCustomUndo, whose return value is
                  // stored back just like the swapped values above.
                  value = OnCustomUndo( pid, value );
                  break;
                
            }
            // Writing the previous value back is what makes the operation reversible; without it,
            // the next use of the operation would carry the value just applied.
            property.Value = value;
        }

        #endregion
        #region Internal Find Methods

        /// <summary>
        /// Locates a Object based on its OID (object id).
        /// </summary>
        /// <param name="nOid">OID of Object to search for</param>
        /// <returns>IObject found or null</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
              // A direct OID match returns this object; any other id is left to
              // OnInternalFindObject, which may return null.
              if (this.OID == nOid)
              {
                return this;
              }

              IObject value = null;
              value = OnInternalFindObject(nOid);
              
              return value;
            }
            catch ( System.Exception ex )
            {
                // When reached through FindObject, an exception is logged here and again in the
                // wrapper's catch before it reaches the caller.
                Logger.DoLog( "BodyVCyl.InternalFindObject(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }

        /// <summary>
        /// Locates a Object based on its OID (object id).
        /// </summary>
        /// <param name="nOid">OID of Object to search for</param>
        /// <returns>IObject found or null</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
              IObject value = null;
              // Same self-check as InternalFindObject; other OIDs go to OnInternalFindObjectDeep.
              if (this.OID == nOid)
              {
                return this; //As a non-Server Object, no hierarchy needs to be examined
              }

              value = OnInternalFindObjectDeep(nOid);

              return value;
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.InternalFindObjectDeep(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }

        /// <summary>
        /// Locates a Object based on its ServerObjectId .
        /// </summary>
        /// <param name="nServerObjectId">ServerObjectId of Object to search for</param>
        /// <returns>IObject found or null</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
              IObject value = null;
              // No comparison against this object's own ids is made; the ServerObjectId lookup is
              // delegated entirely to the hook.
              value = OnInternalFindServerObject(nServerObjectId);

              return value;
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.InternalFindServerObject(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }


        /// <summary>
        /// Gets the full list of ServerObject children objects of the current Object.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">should only the loaded child objects be returned? - true, or all potential children objects - false</param>
        public override void InternalGetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
              
              // The increment is on the local copy of the int, so the caller's level is untouched
              // and the hook sees one more. Example: called with 2,
              // OnInternalGetChildServerObjects receives 3.
              nHierarchyLevel++;
              OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.InternalGetChildServerObjects(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }

        /// <summary>
        /// Gets the full list of child objects of the current Object.
        /// </summary>
        /// <param name="childObjects">Reference to client object list to return the loaded containment object.</param>
        public override void InternalGetChildSubObjects( System.Collections.Generic.List<IObject> childObjects)
        {
            try
            {
              // This object is added before the hook runs, so it comes before anything the hook
              // adds; calling this twice with the same list adds it twice, because List<T> allows
              // duplicates.
              childObjects.Add( this);
              OnInternalGetChildSubObjects(childObjects);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.InternalGetChildSubObjects(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }

        /// <summary>
        /// Searches the Object hierarchy (upwards) to determine if a object is referenced in the heirarchy.
        /// </summary>
        /// <returns>True if found</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
              // A match on this object's own OID counts as referenced; otherwise the upward search
              // is left to OnInternalIsReferencedInHierarchy.
              if (this.OID == nOid)
              {
                return true;
              }
              
              return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch ( System.Exception ex )
            {
                Logger.DoLog( "BodyVCyl.InternalIsReferencedInHierarchy(): Got exception!" , Logger.LogLevel.ERROR , ex );
                throw;
            }
        }
        #endregion

    }
}
