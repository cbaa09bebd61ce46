/*
 * Keeps a client-side proxy for one fiducial definition whose state lives in a remote service.
 * Constructors and public setters first call the service over a typed channel and only then change
 * the local field, inside a session transaction that records rollback values. Data comes back as
 * data contracts through LoadData, or as create, update and delete notifications that patch the
 * fields and the single shape child. Each remote call runs the same retry loop, which checks
 * service liveness and passes communication and socket failures to ReliableChannelHelper. Lookups
 * and child enumeration visit this object and its shape before handing off to overridable hooks,
 * and IUndo swaps stored values back into the fields.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using DataContractArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using DataContractBizObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

    /// <summary>
    /// A sealed, serializable proxy with no server identity of its own; it is reached through a
    /// parent and registers itself in the session's object cache when loaded. It implements
    /// IDeserializationCallback to reattach to a session after deserialization, IUndo so rollback
    /// can swap field values, and IProxy to expose its service channel.
    /// </summary>
    [Serializable()] 
    public sealed class FiducialDIPF : NonServerObjectBase, IDeserializationCallback, IUndo, IProxy
    {
        /// <summary>
        /// Holds the one shape child, typed as ObjectBase because it can be any of the five shape
        /// classes listed on the FidShape property. It is null until data or a create notification
        /// supplies a shape, and it is cleared by a null shape in the data or by a matching delete
        /// notification.
        /// </summary>
        private ObjectBase _fieldFidShape = null;

        /// <summary>
        /// These starting values match the DefaultValue attributes on the properties. LoadData
        /// overwrites all of them, so they survive only on paths that never call LoadData, such as
        /// the constructor that takes just a parent and an association id.
        /// </summary>
        private double _fieldLength = 10;

        private double _fieldWidth = 10;

        private double _fieldSizeTolX = 0.2;

        private double _fieldSizeTolY = 0.2;

        /// <summary>
        /// Has no public setter; it changes only through LoadData or an update notification, after
        /// NewFiducialShapeType has asked the service for a new shape.
        /// </summary>
        private FidShapeType _fieldFidShapeType = FidShapeType.Rectangle;

        private bool _fieldIsComplete = false;

        private bool _fieldPlaceWhenPresent = true;

        /// <summary>
        /// Stored as the enum here but sent to and read from the service as an int, so the enum and
        /// the service's numbering must stay in step.
        /// </summary>
        private FiducialEvaluationMode _fieldEvaluationMode = FiducialEvaluationMode.Standard;





        /// <summary>
        /// Builds the object from the ambient session rather than an explicit one. Only parameters
        /// that have a value are copied onto the outgoing data contract; the others stay at the
        /// contract's own defaults, and the service's reply is what ends up in the fields.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialDIPF(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialDIPF(double? dLength, double? dWidth, double? dSizeTolX, double? dSizeTolY, bool? bIsComplete, bool? bPlaceWhenPresent, FiducialEvaluationMode? objEvaluationMode)
        {
            // The start message is written only at debug level, while the error log in the catch
            // below is always written.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF(dLength,dWidth,dSizeTolX,dSizeTolY,bIsComplete,bPlaceWhenPresent,(DataContractBizTypes.FiducialEvaluationMode)(int)objEvaluationMode)");
            }

            // The creation runs inside a session transaction so that it commits as one unit. If an
            // exception escapes, Commit is never reached and disposing the scope ends it without a
            // commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))            
            {
                // The for statement has no increment, so retries changes only through the ref
                // calls to ReliableChannelHelper. The loop ends either on the break after a
                // successful call or once those calls have pushed retries to
                // MaxNumberOfRetryAttempts.
                for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // When the session has marked the service as down and is not still
                        // initializing, no remote call is tried; ForceCheckAlive probes the
                        // service and may advance retries, and continue runs the loop condition
                        // again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            continue;
                        }
                        
                        // A fresh data contract is built on each attempt, so a retry never reuses
                        // a partly filled object.
                        DataContractBizObjects.FiducialDIPF dataFromService = new DataContractBizObjects.FiducialDIPF();
                        // A null parameter leaves the matching contract member alone. For example,
                        // passing dLength 5 and every other argument null sends only Length = 5.
                        if (dLength.HasValue)
                        {
                            dataFromService.Length = dLength.Value;
                        }
                        if (dWidth.HasValue)
                        {
                            dataFromService.Width = dWidth.Value;
                        }
                        if (dSizeTolX.HasValue)
                        {
                            dataFromService.SizeTolX = dSizeTolX.Value;
                        }
                        if (dSizeTolY.HasValue)
                        {
                            dataFromService.SizeTolY = dSizeTolY.Value;
                        }
                        if (bIsComplete.HasValue)
                        {
                            dataFromService.IsComplete = bIsComplete.Value;
                        }
                        if (bPlaceWhenPresent.HasValue)
                        {
                            dataFromService.PlaceWhenPresent = bPlaceWhenPresent.Value;
                        }
                        if (objEvaluationMode.HasValue)
                        {
                            // The evaluation mode crosses the channel as its int value, not as the
                            // enum.
                            dataFromService.EvaluationMode_Int = (int)objEvaluationMode.Value;
                        }
                        // CreateWithInitialData makes the object on the service and returns its
                        // data, which LoadData then copies into the fields, OID and shape child.
                        // LoadData must run before the liveness flag is set and the loop breaks.
                        LoadData(GetChannel().CreateWithInitialData(dataFromService));
                        // A successful round trip marks the service as alive again, so later calls
                        // skip the ForceCheckAlive probe.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comEx)
                    {
                        // Communication and socket failures are passed to the helper together with
                        // the retry counter by reference; the helper decides whether the loop
                        // tries again.
                        ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown at once, without a retry, and
                        // the transaction is left uncommitted.
                        Logger.DoLog("FiducialDIPF(double? dLength,double? dWidth,double? dSizeTolX,double? dSizeTolY,bool? bIsComplete,bool? bPlaceWhenPresent,ProxyBizTypes.FiducialEvaluationMode? objEvaluationMode): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Commit runs once the loop has ended, whether it ended by the break or by using
                // up the retry count.
                scope.Commit();                
            }
        }

        /// <summary>
        /// Same flow as the constructor above, except the base class is given the explicit session,
        /// so SessionInstance, the channel and the transaction all belong to that session.
        /// </summary>
        public FiducialDIPF(double? dLength, double? dWidth, double? dSizeTolX, double? dSizeTolY, bool? bIsComplete, bool? bPlaceWhenPresent, FiducialEvaluationMode? objEvaluationMode, Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF(dLength,dWidth,dSizeTolX,dSizeTolY,bIsComplete,bPlaceWhenPresent,(DataContractBizTypes.FiducialEvaluationMode)(int)objEvaluationMode)");
            }

            // Opens the transaction on the session passed in, which base(session) has already
            // stored in SessionInstance.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Same retry rules as above: only the helper calls move retries, and only success
                // breaks out early.
                for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            continue;
                        }

                        DataContractBizObjects.FiducialDIPF dataFromService = new DataContractBizObjects.FiducialDIPF();
                        if (dLength.HasValue)
                        {
                            dataFromService.Length = dLength.Value;
                        }
                        if (dWidth.HasValue)
                        {
                            dataFromService.Width = dWidth.Value;
                        }
                        if (dSizeTolX.HasValue)
                        {
                            dataFromService.SizeTolX = dSizeTolX.Value;
                        }
                        if (dSizeTolY.HasValue)
                        {
                            dataFromService.SizeTolY = dSizeTolY.Value;
                        }
                        if (bIsComplete.HasValue)
                        {
                            dataFromService.IsComplete = bIsComplete.Value;
                        }
                        if (bPlaceWhenPresent.HasValue)
                        {
                            dataFromService.PlaceWhenPresent = bPlaceWhenPresent.Value;
                        }
                        if (objEvaluationMode.HasValue)
                        {
                            dataFromService.EvaluationMode_Int = (int)objEvaluationMode.Value;
                        }
                        LoadData(GetChannel().CreateWithInitialData(dataFromService));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException comEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("FiducialDIPF(double? dLength,double? dWidth,double? dSizeTolX,double? dSizeTolY,bool? bIsComplete,bool? bPlaceWhenPresent,ProxyBizTypes.FiducialEvaluationMode? objEvaluationMode, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Forwards to the session-aware constructor with a null evaluation mode and
        /// Session.CurrentSession, so the evaluation mode is left at the data contract's default.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialDIPF(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialDIPF(double? dLength, double? dWidth, double? dSizeTolX, double? dSizeTolY, bool? bIsComplete, bool? bPlaceWhenPresent) : this(dLength, dWidth, dSizeTolX, dSizeTolY, bIsComplete, bPlaceWhenPresent, null, Session.CurrentSession)
        {
            return;
        }

        /// <summary>
        /// Forwards to the full constructor with a null evaluation mode and the given session, so
        /// no evaluation mode is sent.
        /// </summary>
        public FiducialDIPF(double? dLength, double? dWidth, double? dSizeTolX, double? dSizeTolY, bool? bIsComplete, bool? bPlaceWhenPresent, Session session) : this(dLength, dWidth, dSizeTolX, dSizeTolY, bIsComplete, bPlaceWhenPresent, null, session)
        {
            return;
        }

        /// <summary>
        /// Business-rule hook run after NewFiducialShapeType. It ignores proxyReturn and newVal,
        /// calls BusinessRuleReload, and returns the FidShape field as it stands afterwards; that
        /// field is what the caller finally receives.
        /// </summary>
        ObjectBase OnNewFiducialShapeType_IntBusinessRuleCheck(ObjectBase proxyReturn, FidShapeType newVal)
        {
            BusinessRuleReload();
            return FidShape;
        }

        #region --- Serializing --- 
        /// <exclude />
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialized objects have no session yet, so the session that is being set up for
            // deserialization is attached first; the cache registration and parent links below
            // depend on it.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go back into the static cache, under their deserialized OID,
            // which matches the registration LoadData makes for resource objects.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the session and cache entry exist.
            SetParentsAfterDeserialization();
        }
        #endregion
        /// <summary>
        /// Creates an empty object on the service through the ambient session. Unlike the
        /// constructors with initial data, this path opens no TransactionScope, so nothing is
        /// committed here.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialDIPF(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FiducialDIPF()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF()");
            }

            // Same retry loop as the constructors above: only the ReliableChannelHelper calls
            // advance retries.
            for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        continue;
                    }
                                
                    // Create returns the service's defaults for a new object, and LoadData copies
                    // them over the field initializers.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialDIPF(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-aware version of the parameterless constructor: it creates an empty object on
        /// the service through the given session's channel, without a transaction scope.
        /// </summary>
        public FiducialDIPF(Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF()");
            }

            // Same retry loop; the liveness probe and error handling act on the explicit session.
            for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        continue;
                    }
                               
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialDIPF(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data the service already has, under a known parent, without any remote call. The
        /// parent is set before LoadData, and the sub-object cache entry is added afterwards, once
        /// the OID is known.
        /// </summary>
        internal FiducialDIPF(DataContractBizObjects.FiducialDIPF data, IObject parent, Session session) : base(session)
        {
            // The true flag here and the false flag in the sibling constructors are passed through
            // to SetParent as given.
            SetParent(parent, true);
            LoadData(data);
            // Registration has to follow LoadData because it depends on the OID that LoadData
            // sets.
            AddToServerObjectSubObjectCache(parent);
        }
                        
        /// <summary>
        /// Like the constructor above, but it also records which association of the parent holds
        /// this object. _aid is later sent by OnUpdatedAssociation.
        /// </summary>
        internal FiducialDIPF(DataContractBizObjects.FiducialDIPF data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association is stored after LoadData and is not sent to the service here.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the object from a create notification instead of a data contract. The base class
        /// takes the notification, the object type is fixed to FiducialDIPF, and any update packets
        /// in the notification are applied before the object counts as loaded.
        /// </summary>
        internal FiducialDIPF(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // The type is set explicitly because no data contract is loaded on this path.
            UpdateObjectType(ObjectType.FiducialDIPF);

            // A create notification may carry initial property values; with none, the fields keep
            // their initializer defaults.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Set by hand because LoadData, which normally sets IsLoaded, is not called on this
            // path.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Builds a placeholder with only a parent and an association id. No data is loaded, so
        /// every field keeps its initializer value until a later LoadData or update notification.
        /// </summary>
        internal FiducialDIPF(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FiducialDIPF);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for callers that hold only the base data contract. Data of any other
        /// concrete type fails the as cast and is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(DataContractArch.ObjectBase data)
        {
            DataContractBizObjects.FiducialDIPF val = data as DataContractBizObjects.FiducialDIPF;
            if (val != null)
            {
                LoadData(val);
            }
            return;
        }

        /// <summary>
        /// Copies a data contract into this proxy under LockObject, so concurrent loads and reloads
        /// of the same object run one at a time.
        /// </summary>
        internal void LoadData(DataContractBizObjects.FiducialDIPF data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten. Reload and the
                // constructors therefore leave its fields as they are and return here.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading FiducialDIPF with OID: {0}", data.OID);
                // IsLoaded stays false while the copy is under way; if anything below throws, it
                // remains false.
                IsLoaded = false;
            
                // Only negative OIDs are looked up in the session's MapOids. For example, an
                // incoming OID of -5 with a map entry -5 to 1234 is rewritten to 1234 on the data
                // contract before SetOid; a negative OID with no entry, and any OID of zero or
                // more, is used unchanged.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }                    
                // The OID has to be set before the cache registrations below, which are keyed by
                // it.
                SetOid(data.OID);

                _fieldLength = data.Length;
                _fieldWidth = data.Width;
                _fieldSizeTolX = data.SizeTolX;
                _fieldSizeTolY = data.SizeTolY;
                // Both enums come in as ints and are cast without a range check, so a number with
                // no named member is stored as is.
                _fieldFidShapeType = (FidShapeType)data.FidShapeType_Int;
                _fieldIsComplete = data.IsComplete;
                _fieldPlaceWhenPresent = data.PlaceWhenPresent;
                _fieldEvaluationMode = (FiducialEvaluationMode)data.EvaluationMode_Int;

                // The object is registered as newly created before base.LoadData runs on the same
                // data.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);

                // The shape child is rebuilt from the nested data. A null shape clears the child;
                // a shape whose ObjectType_Int matches none of the five branches below leaves the
                // current child unchanged.
                if (data.FidShape != null)
                {
                    // When the current child has the same OID as the incoming shape, it is
                    // refreshed in place, so outside references to it stay valid; otherwise
                    // GetOrCreateUnion supplies the instance for that OID, with this object as
                    // parent. The four branches that follow do the same for the other shape types.
                    if (data.FidShape.ObjectType_Int == (int)ObjectType.FidShapeEllipse)
                    {
                        if (_fieldFidShape != null && _fieldFidShape.OID == data.FidShape.OID)
                        {
                            _fieldFidShape.LoadDataFromBase((DataContractBizObjects.FidShapeEllipse)data.FidShape);
                        }
                        else
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateUnion<DataContractBizObjects.FidShapeEllipse, FidShapeEllipse>(SessionInstance, (DataContractBizObjects.FidShapeEllipse)data.FidShape, this);
                        }
                    }
                    // The branches are separate if statements rather than else-ifs, but at most
                    // one can match because each tests a different ObjectType value.
                    if (data.FidShape.ObjectType_Int == (int)ObjectType.FidShapeRectangle)
                    {
                        if (_fieldFidShape != null && _fieldFidShape.OID == data.FidShape.OID)
                        {
                            _fieldFidShape.LoadDataFromBase((DataContractBizObjects.FidShapeRectangle)data.FidShape);
                        }
                        else
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateUnion<DataContractBizObjects.FidShapeRectangle, FidShapeRectangle>(SessionInstance, (DataContractBizObjects.FidShapeRectangle)data.FidShape, this);
                        }
                    }
                    if (data.FidShape.ObjectType_Int == (int)ObjectType.FidShapeDiamond)
                    {
                        if (_fieldFidShape != null && _fieldFidShape.OID == data.FidShape.OID)
                        {
                            _fieldFidShape.LoadDataFromBase((DataContractBizObjects.FidShapeDiamond)data.FidShape);
                        }
                        else
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateUnion<DataContractBizObjects.FidShapeDiamond, FidShapeDiamond>(SessionInstance, (DataContractBizObjects.FidShapeDiamond)data.FidShape, this);
                        }
                    }
                    if (data.FidShape.ObjectType_Int == (int)ObjectType.FidShapeCross)
                    {
                        if (_fieldFidShape != null && _fieldFidShape.OID == data.FidShape.OID)
                        {
                            _fieldFidShape.LoadDataFromBase((DataContractBizObjects.FidShapeCross)data.FidShape);
                        }
                        else
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateUnion<DataContractBizObjects.FidShapeCross, FidShapeCross>(SessionInstance, (DataContractBizObjects.FidShapeCross)data.FidShape, this);
                        }
                    }
                    if (data.FidShape.ObjectType_Int == (int)ObjectType.FidShapeBarcode)
                    {
                        if (_fieldFidShape != null && _fieldFidShape.OID == data.FidShape.OID)
                        {
                            _fieldFidShape.LoadDataFromBase((DataContractBizObjects.FidShapeBarcode)data.FidShape);
                        }
                        else
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateUnion<DataContractBizObjects.FidShapeBarcode, FidShapeBarcode>(SessionInstance, (DataContractBizObjects.FidShapeBarcode)data.FidShape, this);
                        }
                    }
                }
                else
                {
                    // A null shape in the data drops the local reference; nothing is removed from
                    // any cache here.
                    _fieldFidShape = null;
                }
                // Resource objects are also put in the static cache, which OnDeserialization fills
                // again for restored instances.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // The object type is fixed to FiducialDIPF whatever the base load set, then
                // OnLoadDataComplete runs before the object is marked loaded.
                UpdateObjectType(ObjectType.FiducialDIPF);            
                OnLoadDataComplete(data);               
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches the current data from the service by OID, parent id and server object id, and
        /// applies it through LoadData. Because LoadData returns early for a loaded resource
        /// object, a reload of such an object does not change its fields.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF.Reload()");
            }

            // Same retry loop as the constructors; Reload opens no transaction of its own and so
            // joins whichever scope the caller has open.
            for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        continue;
                    }
                      
                    // The fetch and the load happen within one attempt, so a communication failure
                    // during the fetch retries the whole step.
                    DataContractBizObjects.FiducialDIPF data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialDIPF.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        
        /// <summary>
        /// Length
        /// </summary>
        [Model(true)]
        [Documentation("Length")]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 300)]
        [DefaultValue(10)]
        public double Length
        {
            get
            {
                return _fieldLength;
            }
            // The setter sends the new value to the service first and updates the field only if
            // that call returns. The RangeValue and DefaultValue attributes are not checked here,
            // so the value goes to the service as given.
            set
            {

                // Double.Equals treats two NaN values as equal, unlike ==, so setting NaN over NaN
                // also returns early. An unchanged value needs no remote call, transaction or
                // rollback entry.
                if (_fieldLength.Equals(value))
                {
                    return; 
                }

                // Each change gets its own transaction, committed once the retry loop has ended.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // If the service call throws, the steps below do not run, so neither
                            // the rollback record nor the field changes on a failed attempt.
                            GetChannel().set_Length(OID, ParentId, ServerObjectId, value);                            
                            // The old value is handed to RollbackManager before the field is
                            // overwritten; putting these two lines the other way round would
                            // record the new value as the one to restore.
                            RollbackManager.Set(_fieldLength, PropertyId.FiducialDIPF_Length, this);
                            _fieldLength = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:double Length: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    // Commit follows the loop in the same way as in the constructors.
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// Width
        /// </summary>
        [Model(true)]
        [Documentation("Width")]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 300)]
        [DefaultValue(10)]
        public double Width
        {
            get
            {
                return _fieldWidth;
            }
            set
            {

                // Same early return for an unchanged value as Length, using Double.Equals.
                if (_fieldWidth.Equals(value))
                {
                    return; 
                }

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // Service first, then the rollback record of the old width, then the
                            // field, as in the Length setter.
                            GetChannel().set_Width(OID, ParentId, ServerObjectId, value);                            
                            RollbackManager.Set(_fieldWidth, PropertyId.FiducialDIPF_Width, this);
                            _fieldWidth = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:double Width: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// SizeTolX
        /// </summary>
        [Model(true)]
        [Documentation("SizeTolX")]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 100)]
        [DefaultValue(0.2)]
        public double SizeTolX
        {
            get
            {
                return _fieldSizeTolX;
            }
            // Follows the Length setter exactly: early return on an equal value, then service
            // call, rollback record, field update and commit.
            set
            {

                if (_fieldSizeTolX.Equals(value))
                {
                    return; 
                }

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // The old X tolerance is recorded for rollback only after the service
                            // has accepted the new one.
                            GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);                            
                            RollbackManager.Set(_fieldSizeTolX, PropertyId.FiducialDIPF_SizeTolX, this);
                            _fieldSizeTolX = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:double SizeTolX: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// SizeTolY
        /// </summary>
        [Model(true)]
        [Documentation("SizeTolY")]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 100)]
        [DefaultValue(0.2)]
        public double SizeTolY
        {
            get
            {
                return _fieldSizeTolY;
            }
            // Same pattern as SizeTolX, for the Y tolerance.
            set
            {

                if (_fieldSizeTolY.Equals(value))
                {
                    return; 
                }

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // Service call, rollback record of the old value, then assignment, in
                            // that order.
                            GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);                            
                            RollbackManager.Set(_fieldSizeTolY, PropertyId.FiducialDIPF_SizeTolY, this);
                            _fieldSizeTolY = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:double SizeTolY: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// Links to object that defines the geometrical shape of a fiducial
        /// </summary>
        [Model(true)]
        [Documentation("Links to object that defines the geometrical shape of a fiducial")]
        [PropertyStereoType(PropertyType.Union)]
        [UnionTypeAttribute(typeof(FidShapeEllipse), typeof(FidShapeRectangle), typeof(FidShapeDiamond), typeof(FidShapeCross), typeof(FidShapeBarcode))]
        public ObjectBase FidShape
        {
            // Read-only; the child is replaced only by LoadData, create notifications and delete
            // notifications, so callers have to cast it to the concrete shape type they expect.
            get 
            {
                return _fieldFidShape;
            }
        }
        /// <summary>
        /// Enumeration that defines the geometrical shape of a fiducial.
        /// </summary>
        [Model(true)]
        [Documentation("Enumeration that defines the geometrical shape of a fiducial.")]
        [DefaultValue(FidShapeType.Rectangle)]
        public FidShapeType FidShapeType
        {
            // Read-only here; to change the shape type, callers use NewFiducialShapeType, and the
            // new value arrives through Reload or an update notification.
            get 
            {
                return _fieldFidShapeType;
            }
        }
        /// <summary>
        /// If the fiducial/ inkspot has never been taught at a SIPLACE Vision system, this flag is false. Triggers a teach process at the station. Needed since there is no geometrical editor in SIPLACE Pro for fiducials yet.
        /// </summary>
        [Model(true)]
        [Documentation("If the fiducial/ inkspot has never been taught at a SIPLACE Vision system, this flag is false. Triggers a teach process at the station. Needed since there is no geometrical editor in SIPLACE Pro for fiducials yet.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        public bool IsComplete
        {
            get
            {
                return _fieldIsComplete;
            }
            // Same service-first pattern as the numeric setters; a bool that already matches
            // returns without a transaction.
            set
            {

                if (_fieldIsComplete.Equals(value))
                {
                    return; 
                }

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // The old flag is recorded for rollback after the service call
                            // succeeds and before the field changes.
                            GetChannel().set_IsComplete(OID, ParentId, ServerObjectId, value);                            
                            RollbackManager.Set(_fieldIsComplete, PropertyId.FiducialDIPF_IsComplete, this);
                            _fieldIsComplete = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:bool IsComplete: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// Place when present is used to describe an 'inverse' ink spot. It means in case the inkspot is detected a component/Panel will be placed. Supported only in conjuction with SIPLACE Vision 4.1
        /// </summary>
        [Model(true)]
        [Documentation("Place when present is used to describe an 'inverse' ink spot. It means in case the inkspot is detected a component/Panel will be placed. Supported only in conjuction with SIPLACE Vision 4.1")]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(true)]
        public bool PlaceWhenPresent
        {
            get
            {
                return _fieldPlaceWhenPresent;
            }
            // Same pattern as IsComplete: early return when unchanged, service call, rollback
            // record, field update, commit.
            set
            {

                if (_fieldPlaceWhenPresent.Equals(value))
                {
                    return; 
                }

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // The service is updated before the rollback record and the local
                            // field.
                            GetChannel().set_PlaceWhenPresent(OID, ParentId, ServerObjectId, value);                            
                            RollbackManager.Set(_fieldPlaceWhenPresent, PropertyId.FiducialDIPF_PlaceWhenPresent, this);
                            _fieldPlaceWhenPresent = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:bool PlaceWhenPresent: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// Determines in which way a fiducial type is used for position evaluation.
        /// </summary>
        [Model(true)]
        [Documentation("Determines in which way a fiducial type is used for position evaluation.")]
        [DefaultValue(FiducialEvaluationMode.Standard)]
        public FiducialEvaluationMode EvaluationMode
        {
            get
            {
                return _fieldEvaluationMode;
            }
            // Same pattern as the other setters, except the value crosses the channel as its int.
            set
            {

                // Enum Equals compares the underlying values, so the remote call happens only when
                // the mode really changes.
                if (_fieldEvaluationMode.Equals(value))
                {
                    return; 
                }

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                      
                            
                            // The rollback record below stores the enum, not the int that was
                            // sent.
                            GetChannel().set_EvaluationMode_Int(OID, ParentId, ServerObjectId, (int)value);                            
                            RollbackManager.Set(_fieldEvaluationMode, PropertyId.FiducialDIPF_EvaluationMode, this);
                            _fieldEvaluationMode = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("FiducialDIPF:ProxyBizTypes.FiducialEvaluationMode EvaluationMode: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }

                    }
                    scope.Commit();
                }
            }
        }      
        /// <summary>
        /// Asks the service to create a shape of the given type, then reloads this object so the
        /// new shape and shape type arrive through LoadData. The value finally returned is whatever
        /// OnNewFiducialShapeType_IntBusinessRuleCheck returns, which is the FidShape field after
        /// BusinessRuleReload, not the proxy built from the service's reply.
        /// </summary>
        public ObjectBase NewFiducialShapeType(FidShapeType newVal)
        {
            try
            {
                // The enum is converted once, outside the retry loop, because the channel takes an
                // int.
                int newVal_Int = (int)newVal;                            
                ObjectBase proxyReturn = null;
                DataContractArch.ObjectBase dataSubReturn = null;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }                        
                        
                            // This inner try catches only communication and socket errors. Any
                            // other exception reaches the outer catch, which logs and rethrows it,
                            // and the scope is disposed without a commit.
                            dataSubReturn = GetChannel().NewFiducialShapeType_Int(OID, ParentId, ServerObjectId, newVal_Int);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                        }
                    }
                    // Reload runs inside the same transaction and after the loop whatever way the
                    // loop ended; it has its own retry loop.
                    Reload();
                    if (dataSubReturn != null)
                    {
                        // A proxy is built from the returned data only when the service returned
                        // something; a null reply leaves proxyReturn null.
                        proxyReturn = ObjectInstanceHelper.GetOrCreateUnionType(SessionInstance, dataSubReturn, this, true);
                    }
                    // Committed after the reload, so the create and the refresh of local state
                    // form one unit.
                    scope.Commit();
                }
                // The hook runs after the scope is disposed, so BusinessRuleReload happens outside
                // this transaction.
                proxyReturn = OnNewFiducialShapeType_IntBusinessRuleCheck(proxyReturn, newVal);
            return proxyReturn;
            }
            catch (Exception ex)
            {
                // The outer catch logs and rethrows everything, including failures from Reload and
                // from the business-rule hook.
                Logger.DoLog("FiducialDIPF.NewFiducialShapeType_Int(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the current association id to the service. The OID is passed first and
        /// ServerObjectId third, as in the other service calls.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF.OnUpdatedAssociation()");
            }

            // Same retry loop as elsewhere; no transaction scope is opened for this call.
            for (int retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        continue;
                    }
                               
                    // The association id is sent as its int value, and a successful call marks the
                    // service as alive.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, sockEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("FiducialDIPF.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        
        /// <exclude />
        IFiducialDIPF GetChannel() 
        { 
            // Each call asks the SessionManager for a typed channel by contract name and session,
            // so every remote call goes through the session that owns this object.
            return SessionManager.GetChannel<IFiducialDIPF>("IFiducialDIPF", SessionInstance); 
        } 
        /// <summary>
        /// Explicit IProxy member: returns the same channel that the property setters and service
        /// calls use, typed as object.
        /// </summary>
        object IProxy.GetProxy() 
        {  
            return GetChannel(); 
        }
                        
        /// <exclude />
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id comes as an int and is cast without a check; only the shape
            // association is handled here.
            AssociationId aidFromDataContract = (AssociationId)notificationCreate.AID_Int;                        
            // For the shape association, one of the five ObjectType branches below may create the
            // child, and the method returns without calling the custom hook. Notifications for any
            // other association go to OnCustomProcessCreateNotification.
            if (aidFromDataContract == AssociationId.FiducialDIPF_m_spFidShape) 
                {                                                            
                    if (notificationCreate.ObjectType_Int == (int)ObjectType.FidShapeEllipse)
                    {
                        // A child is created only when there is none yet or the current one has
                        // OID 0. An existing shape with a real OID is kept, and the notification
                        // is then ignored. The same rule holds in each of the four branches below.
                        if (_fieldFidShape == null || _fieldFidShape.OID == 0)
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FidShapeEllipse>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == (int)ObjectType.FidShapeRectangle)
                    {
                        if (_fieldFidShape == null || _fieldFidShape.OID == 0)
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FidShapeRectangle>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == (int)ObjectType.FidShapeDiamond)
                    {
                        if (_fieldFidShape == null || _fieldFidShape.OID == 0)
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FidShapeDiamond>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == (int)ObjectType.FidShapeCross)
                    {
                        if (_fieldFidShape == null || _fieldFidShape.OID == 0)
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FidShapeCross>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == (int)ObjectType.FidShapeBarcode)
                    {
                        if (_fieldFidShape == null || _fieldFidShape.OID == 0)
                        {
                            _fieldFidShape = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FidShapeBarcode>(SessionInstance, notificationCreate, this);
                        }
                    }                    
                // This return keeps shape-association notifications away from the custom hook,
                // even when no branch matched the object type.
                return; 
            } 
            OnCustomProcessCreateNotification(notificationCreate);            
        }
        /// <exclude />        
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Handles the delete only when the OID is that of the current shape; every other OID
            // is passed to the custom hook, whose result is returned.
            if (_fieldFidShape != null)
            {
                if (_fieldFidShape.OID == nDeleteSubObjectOid)
                {
                    // The shape is also taken out of the named server parent's sub-object list
                    // when such a parent exists; with no such parent, only the local reference is
                    // cleared.
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldFidShape);
                    }
                    // Returning true tells the caller that this object owned and handled the
                    // deleted sub-object.
                    _fieldFidShape = null;
                    return true;
                }
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <exclude />
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {                        
            // Packets are applied in order, each keyed by its property id.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {                    
                // Each packet's version goes to SetVersionAndUpdate together with the field, so
                // that method decides whether the field is overwritten.
                int version = packet.Version;                
                switch ((PropertyId)packet.PropertyId_Int)
                {                    
                    case PropertyId.FiducialDIPF_Length:
                        // NewValue is unboxed with a direct cast, so it must hold exactly the
                        // field's type; a boxed value of another type makes the cast throw
                        // InvalidCastException.
                        this.SetVersionAndUpdate<double>(PropertyId.FiducialDIPF_Length, version, ref _fieldLength, (double)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_Width:
                        this.SetVersionAndUpdate<double>(PropertyId.FiducialDIPF_Width, version, ref _fieldWidth, (double)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_SizeTolX:
                        this.SetVersionAndUpdate<double>(PropertyId.FiducialDIPF_SizeTolX, version, ref _fieldSizeTolX, (double)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_SizeTolY:
                        this.SetVersionAndUpdate<double>(PropertyId.FiducialDIPF_SizeTolY, version, ref _fieldSizeTolY, (double)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_FidShapeType:
                        // The shape type has no public setter but can still change through a
                        // notification; the shape child itself is not updated here, only through
                        // create and delete notifications.
                        this.SetVersionAndUpdate<FidShapeType>(PropertyId.FiducialDIPF_FidShapeType, version, ref _fieldFidShapeType, (FidShapeType)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_IsComplete:
                        this.SetVersionAndUpdate<bool>(PropertyId.FiducialDIPF_IsComplete, version, ref _fieldIsComplete, (bool)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_PlaceWhenPresent:
                        this.SetVersionAndUpdate<bool>(PropertyId.FiducialDIPF_PlaceWhenPresent, version, ref _fieldPlaceWhenPresent, (bool)packet.NewValue);
                        break;                    
                    case PropertyId.FiducialDIPF_EvaluationMode:
                        this.SetVersionAndUpdate<FiducialEvaluationMode>(PropertyId.FiducialDIPF_EvaluationMode, version, ref _fieldEvaluationMode, (FiducialEvaluationMode)packet.NewValue);
                        break;                    
                    // Property ids not handled here, including any that belong to other classes,
                    // are passed to the custom hook.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
                
        /// <exclude />        
        public override IObject FindObject(int nOid)        
        {            
            // Public wrapper that only adds logging around InternalFindObject; the search order
            // lives there.
            IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF[{1}]:FindObject({0})", nOid, OID);
            }
            
            try
            {
                // The result is kept in obj so the finally block can log what was found.
                obj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // This runs even when the search throws, in which case obj is still null and the
                // "did not find" message is written before the exception travels on. These result
                // messages are written without the debug-level check used for the start message.
                if (obj != null)
                {
                    Logger.DoLog("FiducialDIPF[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialDIPF[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return obj;
        }

        /// <exclude />       
        public override IObject FindObjectDeep(int nOid)        
        {            
            // Logging wrapper around InternalFindObjectDeep, built the same way as FindObject.
            IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            
            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("FiducialDIPF[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialDIPF[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return obj;
        }

        /// <exclude />
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {                           
            // A null dictionary is rejected before any logging or traversal, so the finally block
            // below can always read Count.
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            
            try
            {
                // Objects are added to the caller's dictionary by the traversal; nothing is
                // returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);                
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // The logged count covers the whole dictionary, including entries that were in it
                // before this call.
                Logger.DoLog("FiducialDIPF[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);              
            }                        
        }      

        /// <exclude />
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The list is checked here because InternalGetChildSubObjects adds to it without a
            // check.
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                // Adds this object, then its shape subtree when allowed, then whatever the hook
                // adds.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialDIPF.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <exclude />        
        public override IObject FindServerObject(int nServerObjectId)        
        {            
            // Logging wrapper around InternalFindServerObject; this object has no server object id
            // of its own, so only the shape subtree and the hook are searched.
            IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            
            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("FiducialDIPF[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialDIPF[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return obj;
        }
        
        /// <exclude />
        public override bool IsReferencedInHierarchy(int nOid)
        {            
            // Starts false, so a thrown exception leaves false in the finally log.
            bool isReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialDIPF[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            
            try
            {
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                // The result is logged whether the check succeeds or throws.
                Logger.DoLog("FiducialDIPF[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, OID);            
            }
            return isReferenced;            
        }

        /// <summary>
        /// Swaps the stored value with the current field. Only the first property of the operation
        /// is read. After the swap, value holds the value being replaced, and it is written
        /// back to the operation.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {                             
            // Each case swaps the field with the stored value. For example, with _fieldLength at
            // 12 and a stored value of 10, the field becomes 10 and 12 is written back to the
            // operation, so calling Undo again restores 12.
            UndoProperty propInfo = operation[0];                       
            PropertyId propId = propInfo.Id;
            object value = propInfo.Value;
            
            switch (propId)
            {                
                case PropertyId.FiducialDIPF_Length:
                    // The value is logged before and after the swap for tracing.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLength + "] Orig Value = [" + value + "].", "Undo");                    
                    // The current value is kept in a temporary before the cast assignment because
                    // the field is overwritten on the next line. The cast is an unbox, so the
                    // stored value has to be a boxed double.
                    object _LengthTemp = _fieldLength;
                    _fieldLength = (double)value;
                    value = _LengthTemp;                    
                    break;                    
                case PropertyId.FiducialDIPF_Width:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + value + "].", "Undo");                    
                    object _WidthTemp = _fieldWidth;
                    _fieldWidth = (double)value;
                    value = _WidthTemp;                    
                    break;                    
                case PropertyId.FiducialDIPF_SizeTolX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + value + "].", "Undo");                    
                    object _SizeTolXTemp = _fieldSizeTolX;
                    _fieldSizeTolX = (double)value;
                    value = _SizeTolXTemp;                    
                    break;                    
                case PropertyId.FiducialDIPF_SizeTolY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + value + "].", "Undo");                    
                    object _SizeTolYTemp = _fieldSizeTolY;
                    _fieldSizeTolY = (double)value;
                    value = _SizeTolYTemp;                    
                    break;                    
                case PropertyId.FiducialDIPF_IsComplete:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldIsComplete + "] Orig Value = [" + value + "].", "Undo");                    
                    object _IsCompleteTemp = _fieldIsComplete;
                    _fieldIsComplete = (bool)value;
                    value = _IsCompleteTemp;                    
                    break;                    
                case PropertyId.FiducialDIPF_PlaceWhenPresent:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPlaceWhenPresent + "] Orig Value = [" + value + "].", "Undo");                    
                    object _PlaceWhenPresentTemp = _fieldPlaceWhenPresent;
                    _fieldPlaceWhenPresent = (bool)value;
                    value = _PlaceWhenPresentTemp;                    
                    break;                    
                case PropertyId.FiducialDIPF_EvaluationMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldEvaluationMode + "] Orig Value = [" + value + "].", "Undo");                    
                    object _EvaluationModeTemp = _fieldEvaluationMode;
                    _fieldEvaluationMode = (FiducialEvaluationMode)value;
                    value = _EvaluationModeTemp;                    
                    break;                    
                default: 
                {                    
                    // Property ids without a case here are passed to OnCustomUndo, whose return
                    // value is treated as the replaced value and written back.
                    value = OnCustomUndo(propId, value);                                        
                    break;
                }
            }
            // Writing back makes the operation hold the value that was just replaced, which is
            // what makes repeated calls toggle between the two values.
            propInfo.Value = value;
        }

        /// <exclude />
        public override IObject InternalFindObject(int nOid)        
        {            
            try
            {                
                // The order of the search is: this object, then the shape's own subtree, then the
                // shape itself, then the hook; the first hit wins.
                if (OID == nOid)
                {
                    return this;                    
                }
                IObject objReturn = null;                
                
                if (_fieldFidShape != null)
                {                      
                    // The cast to InternalIObject assumes every shape class implements it; a shape
                    // that does not would throw InvalidCastException, which the catch below logs
                    // and rethrows.
                    objReturn = ((InternalIObject)_fieldFidShape).InternalFindObject(nOid);                    
                    if (objReturn != null)
                    {
                        return objReturn;                        
                    }
                
                    // Checked after the subtree search, so a match found inside the shape is
                    // returned in preference to the shape.
                    if (_fieldFidShape.OID == nOid)
                    {                        
                        return _fieldFidShape;                        
                    }
                }                
                // With no match locally, the hook's result is returned, which may be null.
                objReturn = OnInternalFindObject(nOid);
                return objReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <exclude />
        public override IObject InternalFindObjectDeep(int nOid)        
        {            
            // Same order as InternalFindObject, but the shape is searched with the deep variant.
            try
            {
                IObject objReturn = null;  
                if (OID == nOid)
                {
                    return this;
                }
                             
                // A null shape skips straight to the hook.
                if (_fieldFidShape != null)
                {                      
                    objReturn = ((InternalIObject)_fieldFidShape).InternalFindObjectDeep(nOid);                    
                    if (objReturn != null)
                    {
                        return objReturn;                        
                    }
                
                    if (_fieldFidShape.OID == nOid)
                    {                        
                        return _fieldFidShape;                        
                    }
                }                
                objReturn = OnInternalFindObjectDeep(nOid);
                return objReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <exclude />
        public override IObject InternalFindServerObject(int nServerObjectId)        
        {            
            try
            {
                // There is no self check, so a server object id is matched only inside the shape
                // subtree or by the hook.
                IObject objReturn = null;                

                if (_fieldFidShape != null)
                { 
                    objReturn = ((InternalIObject)_fieldFidShape).InternalFindServerObject(nServerObjectId);                    
                    if (objReturn != null)
                    {
                        return objReturn;                        
                    }
                }
                objReturn = OnInternalFindServerObject(nServerObjectId);
                return objReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <exclude />
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {

            try
            {
                // The level is raised once before descending, so the shape and the hook both see
                // the child level. For example, a call with level 2 passes 3 to the shape's
                // traversal and 3 to OnInternalGetChildServerObjects.
                nHierarchyLevel++;

                if (_fieldFidShape != null)
                {
                    // Resource-object shapes are skipped, so their server objects are not
                    // collected through this fiducial.
                    if (_fieldFidShape.IsResourceObject == false)
                    {
                        ((InternalIObject)_fieldFidShape).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }                   
                // The hook runs whether or not a shape exists.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <exclude />
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is always added first, before its shape and before anything the hook
                // adds.
                childObjects.Add(this);

                if (_fieldFidShape != null)
                {
                    // A shape that is a resource object or a named object is left out, together
                    // with its own sub-objects.
                    if (_fieldFidShape.IsResourceObject == false && _fieldFidShape.IsNamedObject == false)
                    {
                        ((InternalIObject)_fieldFidShape).InternalGetChildSubObjects(childObjects);
                    }
                }                
                // Runs after the shape so any extra children follow it in the list.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <exclude />
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // True for this object's own OID, for any OID referenced in the shape's subtree,
                // for the shape's OID, and otherwise whatever the hook returns.
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldFidShape != null)
                {
                    // The shape's subtree is asked before the shape's own OID, as in
                    // InternalFindObject.
                    if (((InternalIObject)_fieldFidShape).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (_fieldFidShape.OID == nOid)
                    {
                        return true;
                    }
                }                
                // Gives overriding logic the last word when neither this object nor its shape
                // holds the OID.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("FiducialDIPF.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        
    }

}
