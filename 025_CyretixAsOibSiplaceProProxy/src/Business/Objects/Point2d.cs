/*
 * Keeps a client-side proxy for a two-dimensional point (X and Y doubles) that lives on a remote
 * service and is reached through a per-session IPoint2d channel. Public constructors ask the
 * service to create the point, while internal constructors build it from data or notifications
 * already received as part of a parent object. Every remote call runs inside the same retry loop,
 * which checks that the service is alive and passes communication and socket failures to
 * ReliableChannelHelper. Property setters write to the service first, then record the old value
 * with RollbackManager so that IUndo.Undo can swap it back. Server update notifications and the
 * tree-search methods change or read the same two fields and the session's object cache.
 */
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Sub-object of a parent proxy rather than a server object; [Serializable] plus
    /// IDeserializationCallback lets a deserialized copy register itself again in the session
    /// cache.
    /// </summary>
    [Serializable]
    public sealed class Point2d : NonServerObjectBase , IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// Local copy of the X value; changed only by LoadData, the X setter after a successful
        /// server call, update notifications and Undo.
        /// </summary>
        private double _fieldX = 0;
        private double _fieldY = 0;
        #endregion
        #region Construction
        /// <summary>
        /// Creates a new point on the service, using whatever session the base class provides, and
        /// seeds the remote object with only the coordinates that are given; a null argument leaves
        /// that coordinate at the contract's default.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Point2d(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Point2d(double? dX, double? dY)
        
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d(dX,dY)");

            // The creation call runs inside a TransactionScope on the session, so it commits as
            // one unit with any other changes grouped in the same scope.
            using ( var tranScope = new TransactionScope(SessionInstance))
            {
                
                // Retry loop: the counter is passed by reference to ReliableChannelHelper, so the
                // helper decides how far each failure or liveness check advances it. The loop ends
                // on success (break), on a rethrown exception, or when the counter reaches
                // MaxNumberOfRetryAttempts.
                var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
                // While the session is initializing, the liveness check is skipped so creation can
                // proceed. Otherwise a dead service forces a check that can move the counter
                // before the next pass.
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
                // A fresh contract object carries the initial values; for example, Point2d(2.5,
                // null) sends X = 2.5 and leaves Y untouched.
                Contracts.Data.Business.Objects.Point2d initialData = new Contracts.Data.Business.Objects.Point2d();
                if (dX.HasValue)
                    initialData.@X = dX.Value; 
                if (dY.HasValue)
                    initialData.@Y = dY.Value; 
                // The service returns the created data, which LoadData copies into the fields and
                // registers in the object cache.
                LoadData(GetChannel().CreateWithInitialData(initialData));
                // A successful call marks the service alive again, so later calls skip the forced
                // liveness check.
                SessionInstance.IsServiceAlive = true;
                break;
                } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
                catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
                catch ( Exception exception ) { Logger.DoLog("Point2d(double? dX,double? dY): Got exception!", Logger.LogLevel.Error, exception); throw;}
                }

                // Commit is reached only after the loop ends; an exception rethrown from the
                // general catch leaves the using block without reaching Commit.
                tranScope.Commit();
            }
        }
        /// <summary>
        /// Same creation path as the session-less overload, but bound to the given session, which
        /// picks the channel and the retry limit.
        /// </summary>
        public Point2d(double? dX, double? dY, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d(dX,dY)");

            using ( var tranScope = new TransactionScope(SessionInstance))
            {
                
                var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
                Contracts.Data.Business.Objects.Point2d initialData = new Contracts.Data.Business.Objects.Point2d();
                if (dX.HasValue)
                    initialData.@X = dX.Value; 
                if (dY.HasValue)
                    initialData.@Y = dY.Value; 
                LoadData(GetChannel().CreateWithInitialData(initialData));
                SessionInstance.IsServiceAlive = true;
                break;
                } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
                catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
                catch ( Exception exception ) { Logger.DoLog("Point2d(double? dX,double? dY, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception); throw;}
                }

                tranScope.Commit();
            }
        }

        /// <summary>
        /// Runs after the serializer has rebuilt the object graph, when field values exist but
        /// session links do not.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The deserialized object is bound to the session reserved for deserialization,
            // because no live session is attached at this point.
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Only resource objects go into the static non-server cache, matching the rule in
            // LoadData; the null check guards against a session that was not set.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates a point with default coordinates on the service. Unlike the coordinate
        /// overloads, this path opens no TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Point2d(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Point2d() 
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d()");

            
            // Same retry pattern as the other constructors, but it leaves with return on success
            // instead of break, because nothing follows the loop.
            var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
            // Create() takes no initial data, so X and Y come back at whatever values the service
            // assigns.
            LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            return; 
            } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
            catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
            catch ( Exception exception ) { Logger.DoLog("Point2d(): Got exception!", Logger.LogLevel.Error, exception); throw;}
            }

            
        }
        /// <summary>
        /// Session-bound version of the parameterless constructor; the server call and retry
        /// handling are the same.
        /// </summary>
        public Point2d(Session session) : base (session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d()");

            
            var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
            LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            return; 
            } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
            catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
            catch ( Exception exception ) { Logger.DoLog("Point2d(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception); throw;}
            }

            
        }

        /// <summary>
        /// Builds a proxy from data already received for a parent, for example when the parent's
        /// contents are loaded. No server call is made here.
        /// </summary>
        internal Point2d(
            Contracts.Data.Business.Objects.Point2d data
            , IObject parent
            , Session session
            ) : base (session)
        {
            // This path passes true to SetParent, while the other internal constructors pass
            // false.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the data constructor, but also records which association of the parent holds
        /// this point; OnUpdatedAssociation sends that value to the service.
        /// </summary>
        internal Point2d(
            Contracts.Data.Business.Objects.Point2d data
            , IObject parent
            , AssociationId aid
            , Session session
            ) : base (session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is set after LoadData, so it is in place before the object is added to the
            // parent's sub-object cache.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the point from a server create notification; the base constructor receives the
        /// notification, and any update packets in it are applied through the normal update path.
        /// </summary>
        internal Point2d(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base (session, notificationCreate)
        {
            SetParent(parent, false);
            
            // The object type is set before applying updates, because no LoadData call here would
            // otherwise set it.
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Point2d);

            // A create notification may carry no update; the fields then keep their initial value
            // of 0.
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty, loaded point for a parent association without contacting the service;
        /// X and Y stay 0 until an update notification or setter changes them.
        /// </summary>
        internal Point2d(
            IObject parent
            , AssociationId aid
            , Session session
            ): base (session)
        {
            SetParent(parent, false);

            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Point2d);

             _aid = aid;

             IsLoaded = true;
             AddToServerObjectSubObjectCache(parent);
        }
        #endregion
        #region Loading
        /// <summary>
        /// Entry point for base-class code that holds only a generic ObjectBase.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var theData = data as Contracts.Data.Business.Objects.Point2d;
            // Data of any other contract type is ignored without error.
            if (theData != null)
            {
                LoadData(theData);
            }
        }
        /// <summary>
        /// Copies server data into this proxy under LockObject, so that concurrent loads and
        /// notifications see a consistent state.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.Point2d data)
        {
            lock (LockObject)
            {
                // Resource objects load once: a second load of an already-loaded resource object
                // returns here, so Reload does not refresh those.
                if ((IsLoaded && IsResourceObject)) return;
                Logger.DoLog("Loading Point2d with OID: {0}", data.OID);
                IsLoaded = false;
                // Negative OIDs are temporary IDs; if the session has mapped one to a permanent
                // ID, the mapping is used. For example, -3 mapped to 42 makes this proxy OID 42
                // and also rewrites data.OID. An unmapped negative ID is kept.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                _fieldX = data.X;
                _fieldY = data.Y;
                // Every loaded point is registered as a newly created non-server object under its
                // final OID, before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                // Resource objects are also kept in the static cache, the same cache
                // OnDeserialization fills.
                if (IsResourceObject) SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Point2d);
                OnLoadDataComplete(data);
                // IsLoaded stays false for the whole copy and becomes true only once every step
                // has finished; an exception leaves it false.
                IsLoaded = true;
            }
        }
        /// <summary>
        /// Fetches the current state from the service with the same retry handling and loads it;
        /// the early return in LoadData still applies.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d.Reload()");

            
            var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
            // The service finds the point by its own OID, its parent and its server object, so all
            // three must be set before Reload is called.
            Contracts.Data.Business.Objects.Point2d data = GetChannel().Reload(OID, ParentId, ServerObjectId);
            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            return; 
            } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
            catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
            catch ( Exception exception ) { Logger.DoLog("Point2d.Reload(): Got exception!", Logger.LogLevel.Error, exception); throw;}
            }

            
        }
        #endregion
        #region Tree
        #endregion
        #region Methods
        #endregion
        #region Properties
        /// <summary>
        /// X coordinate, in millimetres according to the attached documentation attribute.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Documentation(@"Point in X (mm)")]
        [Model(true)]
        [PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double X
        { 
            get { return _fieldX; }
            set
            {
                // Double.Equals treats NaN as equal to NaN, so setting the current value, NaN
                // included, makes no server call, adds no rollback entry and opens no transaction.
                if (_fieldX.Equals(value))
                {
                    return;
                }
                // The write is grouped in a TransactionScope so it can be committed or rolled back
                // together with other changes.
                using ( var tranScope = new TransactionScope(SessionInstance))
                {
                    
                    var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
                    // The server is updated first; if this call fails, the local field and the
                    // rollback log stay as they were.
                    GetChannel().set_X(OID, ParentId, ServerObjectId, value);
                    // The old value must be recorded before the field is overwritten; for example,
                    // X going from 1.0 to 4.0 logs 1.0, which IUndo.Undo later restores.
                    RollbackManager.Set(_fieldX, PropertyId.Point2d_X, this);
                    _fieldX = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                    } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
                    catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
                    catch ( Exception exception ) { Logger.DoLog("Point2d:double X: Got exception!", Logger.LogLevel.Error, exception); throw;}
                    }

                    // Commit runs only if the loop finished without a rethrown exception.
                    tranScope.Commit();
                }
            }
        }
        /// <summary>
        /// Y coordinate; the setter follows the same order as X: server write, rollback entry,
        /// local field, commit.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Documentation(@"Point in Y (mm)")]
        [Model(true)]
        [PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public double Y
        { 
            get { return _fieldY; }
            set
            {
                // An unchanged value, as judged by Double.Equals, returns at once with no server
                // call.
                if (_fieldY.Equals(value))
                {
                    return;
                }
                using ( var tranScope = new TransactionScope(SessionInstance))
                {
                    
                    var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
                    // Remote write first, then the rollback entry with the old _fieldY, then the
                    // local assignment.
                    GetChannel().set_Y(OID, ParentId, ServerObjectId, value);
                    RollbackManager.Set(_fieldY, PropertyId.Point2d_Y, this);
                    _fieldY = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                    } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
                    catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
                    catch ( Exception exception ) { Logger.DoLog("Point2d:double Y: Got exception!", Logger.LogLevel.Error, exception); throw;}
                    }

                    tranScope.Commit();
                }
            }
        }
        #endregion
        #region Associations
        /// <summary>
        /// Tells the service that the association holding this point has changed, sending the
        /// current association ID as an int.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d.OnUpdatedAssociation()");

            
            var i = 0; while ( i < SessionInstance.MaxNumberOfRetryAttempts ) {  try {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }
            // OID is passed as the first argument here, as in the setters.
            GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
            SessionInstance.IsServiceAlive = true;
            return; 
            } catch ( CommunicationException communicationexceptionCommunication ) { ReliableChannelHelper.HandleCommunicationError(ref i, communicationexceptionCommunication, SessionInstance); }
            catch ( System.Net.Sockets.SocketException socketexception ) { ReliableChannelHelper.HandleCommunicationError(ref i, socketexception, SessionInstance); }
            catch ( Exception exception ) { Logger.DoLog("Point2d.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception); throw;}
            }

            
        }
        #endregion
        #region ServiceMethodCalls
        /// <summary>
        /// Resolves the typed IPoint2d channel for this proxy's session by name, so each session
        /// talks to its own endpoint.
        /// </summary>
        private IPoint2d GetChannel()
        {
            return SessionManager.GetChannel<IPoint2d>("IPoint2d", this.SessionInstance);
        }
        #endregion
        #region IProxy
        /// <summary>
        /// Gives callers of IProxy the raw service channel, which is the same object GetChannel
        /// returns.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Events Recieved from Cyretix.As.Oib.SiplacePro.Adapter (Server)
        #region Event CreateNotification Received
        /// <summary>
        /// Create notifications are passed whole to the custom hook; this class adds no handling of
        /// its own.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            var aid = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }
        #endregion
        #region Event DeleteSubObject Received
        /// <summary>
        /// The hook's result becomes the result here, letting custom code decide whether the
        /// deleted sub-object was handled.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        #endregion
        #region Event UpdateNotification Received
        /// <summary>
        /// Applies each property packet in the order received; packets for other properties go to
        /// the custom hook.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (var packet in notificationUpdate.Packets)
            {
                var version = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.Point2d_X:
                        // SetVersionAndUpdate receives the field by reference together with the
                        // packet version. The unboxing cast needs NewValue to hold a boxed double;
                        // any other boxed type throws InvalidCastException.
                        SetVersionAndUpdate(PropertyId.Point2d_X, version, ref _fieldX, (double)packet.NewValue);
                        break;
                    case PropertyId.Point2d_Y:
                        SetVersionAndUpdate(PropertyId.Point2d_Y, version, ref _fieldY, (double)packet.NewValue);
                        break;
                    // Property IDs this class does not know are passed on rather than dropped.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #endregion
        #region Traversal
        #region FindObject
        /// <summary>
        /// Logging wrapper around InternalFindObject. The finally block also runs when the search
        /// throws, so a failed search is logged as not found before the exception moves on.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d[{1}]:FindObject({0})", nOid, OID);
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The found object's runtime type name is logged to show what kind of object
                // matched.
                if (result != null)
                    Logger.DoLog("Point2d[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                else
                    Logger.DoLog("Point2d[{1}].FindObject({0}) did not find Object", nOid, OID);
            }

            return result;
        }



        

        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep with the same try, rethrow and finally
        /// logging as FindObject.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                result = InternalFindObjectDeep(nOid);

            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                    Logger.DoLog("Point2d[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                else
                    Logger.DoLog("Point2d[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }

            return result;
        }



        

        #endregion

        #region GetChildServerObjects
        /// <summary>
        /// Collects server objects below this point into the caller's dictionary, tagged with
        /// hierarchy levels, by way of InternalGetChildServerObjects.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try, so a missing dictionary fails at once, and the
            // finally block never dereferences null when it logs Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // Logs the dictionary's total size, which includes entries the caller added before
                // this call.
                Logger.DoLog("Point2d[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        #endregion

        #region GetChildSubObjects
        /// <summary>
        /// Appends this point and its sub-objects to the caller's list; a null list is rejected
        /// before any work is done.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region FindServerObject
        /// <summary>
        /// Logging wrapper around InternalFindServerObject; it returns null when nothing matches.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;
            
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d[{1}]:FindServerObject({0})", nServerObjectId, OID);
            
            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                    Logger.DoLog("Point2d[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                else
                    Logger.DoLog("Point2d[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }


            return result;
        }
        #endregion
        #region IsReferencedInHierarchy
        /// <summary>
        /// Reports whether the given OID is this point or is found by the hierarchy hook; the
        /// result is logged even when the search throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting Point2d[{1}]:IsReferencedInHierarchy({0})", nOid, OID);


            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("Point2d[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }

            return result;
        }
        #endregion
        #endregion

        /// <summary>
        /// Reads only the first entry of the undo operation and swaps values. For example, with
        /// _fieldX = 5 and a stored value of 3, X becomes 3 and the entry then holds 5, so applying
        /// the same operation again redoes the change.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // The operation is indexed at 0, so it must hold at least one entry.
            var toUndo = operation[0];
            var id = toUndo.Id;
            var value = toUndo.Value;
            switch (id)
            {
                case PropertyId.Point2d_X:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldX + "] Orig Value = [" + value + "].", "Undo");
                    // A local swap only: no server call is made, and only the proxy's field
                    // changes.
                    var tempX = _fieldX; _fieldX = (double)value; value = tempX;
                    break;
                case PropertyId.Point2d_Y:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldY + "] Orig Value = [" + value + "].", "Undo");
                    var tempY = _fieldY; _fieldY = (double)value; value = tempY;
                    break;
                default:
                    value = OnCustomUndo(id, value);
                    break;
            }
            // Writing the previous value back makes the entry ready for the opposite direction; in
            // the default case the hook's return value is stored instead.
            toUndo.Value = value;
        }
        /// <summary>
        /// Matches this point's own OID first and returns itself; otherwise the search is passed to
        /// the hook, which may return null.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject result = null;
                result = OnInternalFindObject(nOid);
                return result;
            }

            catch (Exception e)
            {
                Logger.DoLog("Point2d.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Same as InternalFindObject: this point's own OID is checked first, and then the
        /// deep-search hook runs.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject result = null;
                if (OID == nOid)
                {
                    return this;
                }

                result = OnInternalFindObjectDeep(nOid);
                return result;
            }

            catch (Exception e)
            {
                Logger.DoLog("Point2d.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// A Point2d is not a server object, so it never matches itself; the result comes only from
        /// the hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject result = null;
                result = OnInternalFindServerObject(nServerObjectId);
                return result;
            }

            catch (Exception e)
            {
                Logger.DoLog("Point2d.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// nHierarchyLevel is passed by value, so the increment affects only the hook call, not the
        /// caller's count.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Children are reported one level deeper; for example, a call with level 2 passes
                // 3 to the hook.
                nHierarchyLevel += 1;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Adds this point before any of its descendants, so the list is in parent-first order.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Each call adds this point again, so repeated calls on the same list produce
                // duplicate entries.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Point2d.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// True at once when the OID is this point's own; otherwise the hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }

            catch (Exception e)
            {
                Logger.DoLog("Point2d.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
    }
}
