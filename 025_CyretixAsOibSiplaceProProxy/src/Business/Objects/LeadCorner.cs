#define TRACE
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// This class is <b>read only</b>.
    /// <para />
    /// <para />
    /// <b>Model documentation: </b>Defines a corner of an ExtendedFiducial objects
    /// </summary>
    [Serializable]
    public sealed class LeadCorner: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        private PolygonPoint _fieldStartPoint;
        private PolygonPoint _fieldCornerPoint1;
        private PolygonPoint _fieldCornerPoint2;
        private PolygonPoint _fieldEndPoint;
        private Color _fieldColor;

        #endregion

        #region Constructors

        /// <summary>
        /// Automatically created default constructor
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadCorner(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadCorner(Color? objColor)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner(objColor)");

            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // nTry is not advanced by the loop header. Only ForceCheckAlive and
                // HandleCommunicationError advance it through the ref argument, so every pass that
                // neither succeeds nor reaches one of them would repeat without limit.
                for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                            continue;
                        }
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner objLeadCorner = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner();
                        // A null colour leaves the contract object's default colour, so the server
                        // creates the corner with that colour.
                        if (objColor != null)
                            objLeadCorner.Color = objColor.Value;
                        // LoadData takes the OID and the points from the object the server
                        // returns. The local contract object only carries the requested colour.
                        LoadData(GetChannel().CreateWithInitialData(objLeadCorner));
                        // A successful call marks the service alive again so later calls skip the
                        // liveness check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("LeadCorner(System.Drawing.Color? objColor): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                // This is reached both after a successful create and after the retry budget runs
                // out without an exception.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Automatically created constructor with session
        /// </summary>
        public LeadCorner(Color? objColor, Session session):base(session)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner(objColor)");

            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Same retry rules as the parameterless-session constructor: only the error
                // helpers advance nTry.
                for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                            continue;
                        }
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner objLeadCorner = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner();
                        if (objColor != null)
                            objLeadCorner.Color = objColor.Value;
                        LoadData(GetChannel().CreateWithInitialData(objLeadCorner));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                    }
                    catch (SocketException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("LeadCorner(System.Drawing.Color? objColor, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Deserialization Callback to intitialize the Session Instance. Note: this instance will not be 
        /// ready until the Server Tree is Loaded!
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Attach the session first, because the cache registration below reads _session and
            // does nothing while it is null.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);
            // Parent links are restored only after the session is set and any cache entry is made.
            SetParentsAfterDeserialization();
        }
        /// <summary>
        /// Automatically created default constructor
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadCorner(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadCorner()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner()");

            // Unlike the colour constructors, this creation runs without a TransactionScope.
            for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                        continue;
                    }
                    // Create() passes no initial data, so the server chooses the colour.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("LeadCorner(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        /// <summary>
        /// Automatically created constructor with session
        /// </summary>
        public LeadCorner(Session session):base(session)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner()");

            // Same retry pattern as the other constructors. There is no TransactionScope here.
            for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                        continue;
                    }
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("LeadCorner(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion

        #region Constructors helpers
        internal LeadCorner(Contracts.Data.Business.Objects.LeadCorner data, IObject parent, Session session):base(session)
        {
            // This is the only constructor helper that passes true to SetParent. The helpers that
            // take an association id, or that build from a notification, pass false.
            SetParent(parent, true);
            LoadData(data);

            // The object is registered under the parent only after its data, and so its OID, has
            // been loaded.
            AddToServerObjectSubObjectCache(parent);
        }

        internal LeadCorner(Contracts.Data.Business.Objects.LeadCorner data, IObject parent, AssociationId aid, Session session):base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is set after LoadData, so it is not available while the
            // sub-points are being created.
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        internal LeadCorner(IObject parent, NotificationCreateSubObject notificationCreate, Session session):base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadCorner);

            // A create notification may carry an initial update. It is applied before IsLoaded is
            // set, so the object is marked loaded only with those values in place.
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        internal LeadCorner(IObject parent, AssociationId aid, Session session):base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadCorner);
            _aid = aid;
            // Marked loaded without any data: the fields stay at their defaults until an update
            // notification or a Reload arrives.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type is ignored silently.
            Contracts.Data.Business.Objects.LeadCorner objLeadCorner = data as Contracts.Data.Business.Objects.LeadCorner;
            if (objLeadCorner != null)
                LoadData(objLeadCorner);
        }

        internal void LoadData(Contracts.Data.Business.Objects.LeadCorner data)
        {
            // The whole load runs under LockObject, so readers that take the same lock never see a
            // half-loaded corner.
            lock (LockObject)
            {
                // A resource object is loaded only once. Later loads, Reload included, leave it
                // unchanged.
                if (IsLoaded && IsResourceObject)
                    return;
                Logger.DoLog("Loading LeadCorner with OID: {0}", data.OID);

                // IsLoaded stays false from here until the last step, so a failure part-way leaves
                // the object marked not loaded.
                IsLoaded = false;
                // A negative OID is a temporary one. If the session has already mapped it, the
                // mapped OID replaces it, and the incoming data object is changed as well.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }
                SetOid(data.OID);

                _fieldColor = data.Color;

                // The object is cached under its final OID before the sub-points are built, so a
                // point created below can already find this corner by OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                //Load base class data
                base.LoadData(data);

              // Used for local objects as sub objects
                // Load StartPoint

              
                if (data.StartPoint != null)
                {
                    // An existing point is reloaded in place only when both the OID and the object
                    // type match. This keeps references held elsewhere valid. Any mismatch gets a
                    // looked-up or new instance from ObjectInstanceHelper.
                    if (_fieldStartPoint != null && _fieldStartPoint.OID == data.StartPoint.OID && (int)_fieldStartPoint.ObjectType == data.StartPoint.ObjectType_Int)
                        _fieldStartPoint.LoadData(data.StartPoint);
                    else
                        _fieldStartPoint = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, data.StartPoint, this, AssociationId.LeadCorner_m_spStartPoint, false);
                }
                else
                    _fieldStartPoint = null;

              
              // Used for local objects as sub objects
                // Load CornerPoint1

              
                if (data.CornerPoint1 != null)
                {
                    if (_fieldCornerPoint1 != null && _fieldCornerPoint1.OID == data.CornerPoint1.OID && (int)_fieldCornerPoint1.ObjectType == data.CornerPoint1.ObjectType_Int)
                        _fieldCornerPoint1.LoadData(data.CornerPoint1);
                    else
                        _fieldCornerPoint1 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, data.CornerPoint1, this, AssociationId.LeadCorner_m_spCornerPoint1, false);
                }
                else
                    _fieldCornerPoint1 = null;

              
              // Used for local objects as sub objects
                // Load CornerPoint2

              
                if (data.CornerPoint2 != null)
                {
                    if (_fieldCornerPoint2 != null && _fieldCornerPoint2.OID == data.CornerPoint2.OID && (int)_fieldCornerPoint2.ObjectType == data.CornerPoint2.ObjectType_Int)
                        _fieldCornerPoint2.LoadData(data.CornerPoint2);
                    else
                        _fieldCornerPoint2 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, data.CornerPoint2, this, AssociationId.LeadCorner_m_spCornerPoint2, false);
                }
                else
                    _fieldCornerPoint2 = null;

              
              // Used for local objects as sub objects
                // Load EndPoint

              
                if (data.EndPoint != null)
                {
                    if (_fieldEndPoint != null && _fieldEndPoint.OID == data.EndPoint.OID && (int)_fieldEndPoint.ObjectType == data.EndPoint.ObjectType_Int)
                        _fieldEndPoint.LoadData(data.EndPoint);
                    else
                        _fieldEndPoint = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PolygonPoint, PolygonPoint>(SessionInstance, data.EndPoint, this, AssociationId.LeadCorner_m_spEndPoint, false);
                }
                else
                    _fieldEndPoint = null;
                // Resource objects are also kept in the static cache, which is what the guard at
                // the top of this method relies on.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.LeadCorner);
                // OnLoadDataComplete runs before IsLoaded is set back to true.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Automatically created method to refresh data for this object from the server.
        /// </summary>
        /// <seealso cref="ServerObjectBase.Reload" />
        public override void Reload()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner.Reload()");

            for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                        continue;
                    }
                    // The server is addressed by OID, parent id and server object id together. The
                    // reply goes through LoadData, so a loaded resource object ignores it.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("LeadCorner.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Readonly property StartPoint
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Start point")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public PolygonPoint StartPoint
        {
            get { return _fieldStartPoint; }
        }

        /// <summary>
        /// Readonly property CornerPoint1
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("If there is a gap between CornerPoint1 and CornerPoint2, then this means that the Corner is rounded!")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public PolygonPoint CornerPoint1
        {
            get { return _fieldCornerPoint1; }
        }

        /// <summary>
        /// Readonly property CornerPoint2
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("If there is a gap between CornerPoint1 and CornerPoint2, then this means that the Corner is rounded!")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public PolygonPoint CornerPoint2
        {
            get { return _fieldCornerPoint2; }
        }

        /// <summary>
        /// Readonly property EndPoint
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("End point")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public PolygonPoint EndPoint
        {
            get { return _fieldEndPoint; }
        }

        /// <summary>
        /// Property changes an object's color
        /// </summary>
        /// <value>
        /// <list type="bullet">
        /// <item>Read/Write property</item>
        /// </list>
        /// </value>
        /// <exception cref="System.ServiceModel.CommunicationException">
        /// Connection to server was lost while setting this property value <see cref="Color"/>
        /// <blockquote><b>Recommendation:</b> Programmer should not still continue from this type of exception at any time</blockquote>
        /// </exception>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.DocumentationAttribute("Changes an object's color")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.ModelAttribute(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoTypeAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        [DefaultValueAttribute(null)]
        public Color Color
        {
            get { return _fieldColor; }
            set
            {
			// An unchanged colour returns early, with no server call, no undo record and no
			// transaction.
			if (_fieldColor.Equals(value))
                return;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                                continue;
                            }
                            // The server is updated first. If this call throws, neither the undo
                            // record nor the local field has changed.
                            GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                            // The old colour is recorded before the field is overwritten, because
                            // the undo entry has to hold the previous value.
                            RollbackManager.Set(_fieldColor, PropertyId.LeadCorner_Color, this);
                            _fieldColor = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                        }
                        catch (SocketException exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("LeadCorner:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // As in the constructors, Commit also runs when all attempts are used up
                    // without an exception.
                    transactionScope.Commit();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Handles when the association changes.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner.OnUpdatedAssociation()");

            for (int nTry = 0; nTry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    //First check to see if we are alive, if not, we can not continue until the connection has been initialized
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTry);
                        continue;
                    }
                    // The association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (SocketException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, exception, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("LeadCorner.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Get the service channel.
        /// </summary>
        private ILeadCorner GetChannel()
        {
            // The channel is looked up per session by its contract name, so each session talks to
            // its own server.
            return SessionManager.GetChannel<ILeadCorner>("ILeadCorner", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Handles create notification messages that come from the server.
        /// </summary>
        /// <param name="notificationCreate">Exposes the create sub object notification contract message</param>
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId) notificationCreate.AID_Int)
            {
                case AssociationId.LeadCorner_m_spStartPoint:
                    // A create notification fills a point only when it is missing or still has OID
                    // 0. A point that is already loaded is kept.
                    if (_fieldStartPoint == null || _fieldStartPoint.OID == 0)
                        _fieldStartPoint = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PolygonPoint>(SessionInstance, notificationCreate, this);
                    break;
                case AssociationId.LeadCorner_m_spCornerPoint1:
                    if (_fieldCornerPoint1 == null || _fieldCornerPoint1.OID == 0)
                        _fieldCornerPoint1 = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PolygonPoint>(SessionInstance, notificationCreate, this);
                    break;
                case AssociationId.LeadCorner_m_spCornerPoint2:
                    if (_fieldCornerPoint2 == null || _fieldCornerPoint2.OID == 0)
                        _fieldCornerPoint2 = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PolygonPoint>(SessionInstance, notificationCreate, this);
                    break;
                case AssociationId.LeadCorner_m_spEndPoint:
                    if (_fieldEndPoint == null || _fieldEndPoint.OID == 0)
                        _fieldEndPoint = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<PolygonPoint>(SessionInstance, notificationCreate, this);
                    break;
                default:
                    // Associations not handled here are passed to the custom hook.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Handles processes delete sub object notification.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">Delete sub object oid</param>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Only the first point with a matching OID is removed, and the method returns at once.
            // If no point matches, the custom hook decides.
            if (_fieldStartPoint != null && _fieldStartPoint.OID == nDeleteSubObjectOid)
            {
                // The point is detached from the named server parent, when there is one, before
                // the field is cleared.
                if (ServerParentNamed != null)

                    ServerParentNamed.RemoveSubObject(_fieldStartPoint);

                _fieldStartPoint = null;
                return true;
            }
            if (_fieldCornerPoint1 != null && _fieldCornerPoint1.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)

                    ServerParentNamed.RemoveSubObject(_fieldCornerPoint1);

                _fieldCornerPoint1 = null;
                return true;
            }
            if (_fieldCornerPoint2 != null && _fieldCornerPoint2.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)

                    ServerParentNamed.RemoveSubObject(_fieldCornerPoint2);

                _fieldCornerPoint2 = null;
                return true;
            }
            if (_fieldEndPoint != null && _fieldEndPoint.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)

                    ServerParentNamed.RemoveSubObject(_fieldEndPoint);

                _fieldEndPoint = null;
                return true;
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Updates the LeadCorner using the NotificationUpdate message from the server.
        /// </summary>
        /// <param name="notificationUpdate">Exposes the update notification message contract </param>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order they arrive. A later packet for the same property
            // overwrites an earlier one.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket objNotificationUpdate in notificationUpdate.Packets)
            {
                int nVersion = objNotificationUpdate.Version;
                switch ((PropertyId) objNotificationUpdate.PropertyId_Int)
                {
                    case PropertyId.LeadCorner_StartPoint:
                        SetVersionAndUpdate(PropertyId.LeadCorner_StartPoint, nVersion, ref _fieldStartPoint, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PolygonPoint)objNotificationUpdate.NewValue);
                        break;
                    case PropertyId.LeadCorner_CornerPoint1:
                        SetVersionAndUpdate(PropertyId.LeadCorner_CornerPoint1, nVersion, ref _fieldCornerPoint1, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PolygonPoint)objNotificationUpdate.NewValue);
                        break;
                    case PropertyId.LeadCorner_CornerPoint2:
                        SetVersionAndUpdate(PropertyId.LeadCorner_CornerPoint2, nVersion, ref _fieldCornerPoint2, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PolygonPoint)objNotificationUpdate.NewValue);
                        break;
                    case PropertyId.LeadCorner_EndPoint:
                        SetVersionAndUpdate(PropertyId.LeadCorner_EndPoint, nVersion, ref _fieldEndPoint, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PolygonPoint)objNotificationUpdate.NewValue);
                        break;
                    case PropertyId.LeadCorner_Color:
                        // The colour is assigned directly. No version is checked and no undo
                        // record is made, unlike the points, which go through SetVersionAndUpdate.
                        _fieldColor = objNotificationUpdate.ColorValue;
                        break;
                    default:
                        OnCustomProcessUpdateNotification(objNotificationUpdate);
                        break;
                }
            }
        }


        /// <summary>
        /// Searches the entire Registry hierarchy for an object that matches this OID.
        /// Use the IsNull() extension method to validate the object returned is not null.
        /// </summary>
        /// <param name="nOid">The unique ID for the object we need to find</param>
        /// <returns>
        /// Returns the object that has the corresponding OID. Support object sync between remoting and note object models
        /// </returns>
        /// <remarks>
        /// Use this method to find sub objects for any Named or Assigned object and their children.
        /// <para />
        /// The returned object will be anything in the proxy registry that inherits from the IObject interface.
        /// Use the ObjectType property to decide what type the object is to cast it to correctly.
        /// <para />
        /// This method expects the object to be part of the Registry hierarchy and will return null if the object is not found.
        /// <para />
        /// Objects that are part of the hierarchy are <b>NamedObject</b> or <b>AssignedObject</b> types.  Searching for objects that are not part of the
        /// registry hierarchy will return null. Users of this method should check for null ptr or use the null extension to verify correctly.
        /// <para />
        /// <b>This method will automatically lock the registry for the remainder of the call. </b>
        /// </remarks>
        ///<seealso cref="ServerObjectBase.FindObject" />
        public override IObject FindObject(int nOid)
        {
            IObject objIObject = null;
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner[{1}]:FindObject({0})", nOid, OID);
            try
            {
                objIObject = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (objIObject != null)
                    Logger.DoLog("LeadCorner[{2}].FindObject({0}) found object type: {1}", nOid, objIObject.GetType().Name, OID);
                else
                    Logger.DoLog("LeadCorner[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return objIObject;
        }

        /// <summary>
        /// Searches the entire Registry hierarchy for an object that matches this OID.
        /// Use the IsNull() extension method to validate the object returned is not null.
        /// </summary>
        /// <param name="nOid">The unique ID for the object we need to find</param>
        /// <returns>
        /// Returns the object that has the corresponding OID. Support object sync between remoting and note object models
        /// </returns>
        /// <remarks>
        /// Use this method to find sub objects for any Named or Assigned object and their children.
        /// <para />
        /// This method searches the hierarchy pf the object to the deepest level and returns the first match. If there
        /// are more references, you have to search again with the starting point returned from the 
        /// previous call.
        /// <para />
        /// The returned object will be anything in the proxy registry that inherits from the IObject interface.
        /// Use the ObjectType property to decide what type the object is to cast it to correctly.
        /// <para />
        /// This method expects the object to be part of the Registry hierarchy and will return null if the object is not found.
        /// <para />
        /// Objects that are part of the hierarchy are <b>NamedObject</b> or <b>AssignedObject</b> types.  Searching for objects that are not part of the
        /// registry hierarchy will return null. Users of this method should check for null ptr or use the null extension to verify correctly.
        /// <para />
        /// <b>This method will automatically lock the registry for the remainder of the call. </b>
        /// </remarks>
        ///<seealso cref="ServerObjectBase.FindObjectDeep" />
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objIObject = null;
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                objIObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (objIObject != null)
                    Logger.DoLog("LeadCorner[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objIObject.GetType().Name, OID);
                else
                    Logger.DoLog("LeadCorner[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return objIObject;
        }

        /// <summary>
        /// Gets the direct clock objects for this object up to the hierarchy level requested.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">If set to true, then only objects that are already loaded will be included in the collection.</param>
        /// <param name="nHierarchyLevel">Requested depth of the child objects to include in the collection.</param>
        /// <param name="dictServerObjects">The dictionary collection of ServerObjectBase objects returned to the caller.</param>
        /// <seealso cref="ServerObjectBase.GetChildServerObjects"/>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try block, because the finally block reads
            // dictServerObjects.Count.
            if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("LeadCorner[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Gets the direct child sub objects.
        /// </summary>
        /// <param name="childObjects">The collection of IObject objects returned to the caller.</param>
        /// <seealso cref="ServerObjectBase.GetChildSubObjects"/>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected before the recursive walk starts adding to it.
            if (null == childObjects) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Locates a ServerObject using its Server object ID
        /// </summary>
        /// <param name="nServerObjectId">the server object ID of the object</param>
        /// <returns>reference to the instance of ServerObject whose ServerObjectId matches the oid</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objIObject = null;
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                objIObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (objIObject != null)
                    Logger.DoLog("LeadCorner[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objIObject.GetType().Name, OID);
                else
                    Logger.DoLog("LeadCorner[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return objIObject;
        }

        /// <summary>
        /// Given a valid OID, this method will query the local instance of the OfflineEditObject hierarchy and validate
        /// if OID is reference by non-containment or being contained in hierarchy.
        /// </summary>
        /// <param name="nOid">The unique ID to find in the hierarchy.</param>
        /// <returns>Returns true if the OID is being referenced or contained in the hierarchy</returns>
        /// <remarks>
        /// Use this method to quickly verify if an update or delete event is really affects the UI. Before calling
        /// this method, you have to query FindObject(OID) to verify if the object is in the proxy registry first.
        /// If FindObject() returns object is not null, then call this method.  It is quicker than FindObject because
        /// it doesn't execute Linq queries.
        /// </remarks>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReferenced = false;
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting LeadCorner[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            try
            {
                bReferenced =  InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("LeadCorner[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, OID);
            }
            return bReferenced;
        }


        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read.
            UndoProperty item = operation[0];
            PropertyId nPropertyId = item.Id;
            object objPropertyValue = item.Value;
            switch (nPropertyId)
            {
                case PropertyId.LeadCorner_Color:
                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", nPropertyId, "] Value ] [", _fieldColor, "] Orig Value = [", objPropertyValue, "]."), "Undo");
                    // The current colour is swapped with the stored one. The value that is
                    // overwritten ends up in the local variable.
                    Object leadcorner_Color = _fieldColor;
                    _fieldColor = (Color)objPropertyValue;
                    objPropertyValue = leadcorner_Color;
                    break;
                default: 
                    objPropertyValue = OnCustomUndo(nPropertyId, objPropertyValue);
                    break;
            }
            item.Value = objPropertyValue;
        }

        /// <summary>
        /// Find an object in the proxy registry that matches the given oid. Support object sync between remoting and note object models
        /// </summary>
        /// <remarks>
        /// There is no guarantee that this object will be part of the parent registry hierarchy. It is the responsibility of the caller to 
        /// verify the return is not null.
        /// </remarks>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Search order is this corner, then StartPoint, CornerPoint1, CornerPoint2,
                // EndPoint, then the custom hook. The first match wins.
                if (OID == nOid)
                    return this;
                IObject objIObject;
                if (_fieldStartPoint != null)
                {
                    // Each point's own subtree is searched before its OID is compared here.
                    objIObject = _fieldStartPoint.InternalFindObject(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldStartPoint.OID == nOid)
                        return _fieldStartPoint;
                }
                if (_fieldCornerPoint1 != null)
                {
                    objIObject = _fieldCornerPoint1.InternalFindObject(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldCornerPoint1.OID == nOid)
                        return _fieldCornerPoint1;
                }
                if (_fieldCornerPoint2 != null)
                {
                    objIObject = _fieldCornerPoint2.InternalFindObject(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldCornerPoint2.OID == nOid)
                        return _fieldCornerPoint2;
                }
                if (_fieldEndPoint != null)
                {
                    objIObject = _fieldEndPoint.InternalFindObject(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldEndPoint.OID == nOid)
                        return _fieldEndPoint;
                }

                objIObject = OnInternalFindObject(nOid);
                return objIObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Find an object in the proxy registry that matches the given oid. Support object sync between remoting and note object models
        /// </summary>
        /// <remarks>
        /// Unlike FindObject, this method will look through the entire hierarchy.
        /// </remarks>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objIObject;
                if (OID == nOid)
                    return this;
                if (_fieldStartPoint != null)
                {
                    objIObject = _fieldStartPoint.InternalFindObjectDeep(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldStartPoint.OID == nOid)
                        return _fieldStartPoint;
                }
                if (_fieldCornerPoint1 != null)
                {
                    objIObject = _fieldCornerPoint1.InternalFindObjectDeep(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldCornerPoint1.OID == nOid)
                        return _fieldCornerPoint1;
                }
                if (_fieldCornerPoint2 != null)
                {
                    objIObject = _fieldCornerPoint2.InternalFindObjectDeep(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldCornerPoint2.OID == nOid)
                        return _fieldCornerPoint2;
                }
                if (_fieldEndPoint != null)
                {
                    objIObject = _fieldEndPoint.InternalFindObjectDeep(nOid);
                    if (objIObject != null)
                        return objIObject;
                    if (_fieldEndPoint.OID == nOid)
                        return _fieldEndPoint;
                }

                objIObject = OnInternalFindObjectDeep(nOid);
                return objIObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Find a server object in the proxy registry that matches the given server object id.
        /// </summary>
        /// <remarks>
        /// There is no guarantee that this object will be part of the parent registry hierarchy. It is the responsibility of the caller to 
        /// verify the return is not null.
        /// </remarks>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objIObject;

                // The corner does not compare its own id here. Only the points and the custom hook
                // are searched.
                if (_fieldStartPoint != null)
                {
                    objIObject = _fieldStartPoint.InternalFindServerObject(nServerObjectId);
                    if (objIObject != null)
                        return objIObject;
                }

                if (_fieldCornerPoint1 != null)
                {
                    objIObject = _fieldCornerPoint1.InternalFindServerObject(nServerObjectId);
                    if (objIObject != null)
                        return objIObject;
                }

                if (_fieldCornerPoint2 != null)
                {
                    objIObject = _fieldCornerPoint2.InternalFindServerObject(nServerObjectId);
                    if (objIObject != null)
                        return objIObject;
                }

                if (_fieldEndPoint != null)
                {
                    objIObject = _fieldEndPoint.InternalFindServerObject(nServerObjectId);
                    if (objIObject != null)
                        return objIObject;
                }

                objIObject = OnInternalFindServerObject(nServerObjectId);
                return objIObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the direct clock objects for this object up to the hierarchy level requested.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once, so all four points are visited at the same depth. For
                // example, a call with level 2 passes 3 to each of them.
                nHierarchyLevel = nHierarchyLevel + 1;
                // Resource points are skipped, so shared resources are not collected as children.
                if (_fieldStartPoint != null && !_fieldStartPoint.IsResourceObject)
                    _fieldStartPoint.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldCornerPoint1 != null && !_fieldCornerPoint1.IsResourceObject)
                    _fieldCornerPoint1.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldCornerPoint2 != null && !_fieldCornerPoint2.IsResourceObject)
                    _fieldCornerPoint2.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldEndPoint != null && !_fieldEndPoint.IsResourceObject)
                    _fieldEndPoint.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the direct child sub objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // The corner adds itself before its points, so the list is in parent-first order.
                childObjects.Add(this);
                // Named and resource points are not walked, so only the corner's own sub-objects
                // are collected.
                if (_fieldStartPoint != null && !_fieldStartPoint.IsResourceObject && !_fieldStartPoint.IsNamedObject)
                    _fieldStartPoint.InternalGetChildSubObjects(childObjects);
                if (_fieldCornerPoint1 != null && !_fieldCornerPoint1.IsResourceObject && !_fieldCornerPoint1.IsNamedObject)
                    _fieldCornerPoint1.InternalGetChildSubObjects(childObjects);
                if (_fieldCornerPoint2 != null && !_fieldCornerPoint2.IsResourceObject && !_fieldCornerPoint2.IsNamedObject)
                    _fieldCornerPoint2.InternalGetChildSubObjects(childObjects);
                if (_fieldEndPoint != null && !_fieldEndPoint.IsResourceObject && !_fieldEndPoint.IsNamedObject)
                    _fieldEndPoint.InternalGetChildSubObjects(childObjects);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Internal helper method to find an object from the local instance of the OfflineEditObject hierarchy.
        /// </summary>
        /// <param name="nOid">The unique ID to find in the hierarchy.</param>
        /// <returns>Returns true if the corresponding OID is being contained in the hierarchy</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            { 
                // Same order as InternalFindObject, but this returns only whether the OID is
                // present.
                if (OID == nOid)
                    return true;
                if (_fieldStartPoint != null)
                {
                    if (_fieldStartPoint.InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldStartPoint.OID == nOid)
                        return true;
                }
                if (_fieldCornerPoint1 != null)
                {
                    if (_fieldCornerPoint1.InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldCornerPoint1.OID == nOid)
                        return true;
                }
                if (_fieldCornerPoint2 != null)
                {
                    if (_fieldCornerPoint2.InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldCornerPoint2.OID == nOid)
                        return true;
                }
                if (_fieldEndPoint != null)
                {
                    if (_fieldEndPoint.InternalIsReferencedInHierarchy(nOid))
                        return true;
                    if (_fieldEndPoint.OID == nOid)
                        return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("LeadCorner.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        #endregion
    }
}
