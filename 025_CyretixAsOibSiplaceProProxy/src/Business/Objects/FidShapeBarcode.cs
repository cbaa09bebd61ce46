/*
 * Client-side proxy for a barcode record that keeps five numeric and three text settings plus an
 * ordered list of filter child objects, mirroring an object held by a remote service. Public
 * constructors ask the service to create the object and then copy the returned data in through
 * LoadData, which also builds or resynchronises the filter list. Each property setter sends the
 * new value to the service first, records the old value with the rollback manager, and only then
 * updates the local field. Notification handlers and IUndo.Undo change the same fields without
 * calling the service, and the find and child-collection methods walk this object, its filter list
 * and the base-class hooks in a fixed order.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#region File History
//---------------------------------------------------------------------------
//
// File: FidShapeBarcode.cs
//
// Description: Calibrate With Shapes barcode data collection
//
//---------------------------------------------------------------------------
#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using DataObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using DataBaseClasses = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

    /// <summary>
    /// the FidShapeBarcode Class Proxy
    /// </summary>
    [Serializable]
    public sealed class FidShapeBarcode:NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region SOM-configurable-attributes
        /// <summary>
        /// Created lazily: LoadData builds it on the first load when still null, and the two
        /// notification-style secondary constructors build it directly, so it can be null only
        /// before any of those has run.
        /// </summary>
        private ListProxy<FiducialBarcodeFilter> _fieldBarcodeFilters;
        /// <summary>
        /// The initial values match the DefaultValue attributes on the properties (5 for the four
        /// sizes, 0 for ModuleSize, empty strings for the text fields). They stay in effect only
        /// until LoadData or an update notification overwrites them.
        /// </summary>
        private double _fieldWidth = 5.00;
        private double _fieldLength = 5.00;
        private double _fieldSizeTolX = 5.00;
        private double _fieldSizeTolY = 5.00;
        /// <summary>
        /// Unlike the four size fields, the module size starts at zero, matching its
        /// DefaultValue(0) attribute.
        /// </summary>
        private double _fieldModuleSize = (double) 0;
        /// <summary>
        /// The three text fields start as empty strings rather than null, so the string setters' !=
        /// comparison treats a first assignment of "" as no change and skips the service call.
        /// </summary>
        private string _fieldType = "";
        private string _fieldOutputFormat = "";
        private string _fieldReserved = "";
        #endregion

        #region primaryConstructors
        /// <summary>
        /// This method creates a new proxy FidShapeBarcode.
        /// </summary>
        /// <param name="dWidth">(nullable) double value representing Width</param>
        /// <param name="dLength">(nullable) double value representing Length</param>
        /// <param name="dSizeTolX">(nullable) double value representing SizeTolX</param>
        /// <param name="dSizeTolY">(nullable) double value representing SizeTolY</param>
        /// <param name="dModuleSize">(nullable) double value representing ModuleSize</param>
        /// <param name="strType">string value representing Type</param>
        /// <param name="strOutputFormat">string value representing OutputFormat</param>
        /// <param name="strReserved">string value representing Reserved</param>
        /// <remarks>This constructor only works when connecting to one SPI adapter. Please use FidShapeBarcode(ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeBarcode(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FidShapeBarcode(double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, double? dModuleSize, string strType, string strOutputFormat, string strReserved)
        {
            // The debug check avoids building the log message when debug logging is off.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode(dWidth,dLength,dSizeTolX,dSizeTolY,dModuleSize,strType,strOutputFormat,strReserved)");
            }

            // The whole create, including any retries, runs inside one session transaction scope
            // that is committed only after the loop ends without an exception escaping.
            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                // Shared retry pattern: retryCount is passed by reference to the helper methods,
                // which may advance it, so the number of passes is governed both by
                // MaxNumberOfRetryAttempts and by those helpers. With a maximum of zero the body
                // never runs and no service call is made.
                for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                {
                    try
                    {
                        // When the session is marked as not alive and is not in its initialising
                        // phase, this pass is spent on a liveness check instead of the create
                        // call; a later pass performs the create once the session is usable again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // The data object is built afresh on each pass, so a retry after a
                            // communication error resends the same arguments.
                            DataObjects.FidShapeBarcode l_Data = new DataObjects.FidShapeBarcode();
                            // Only arguments that carry a value are copied; a null nullable double
                            // or a null string leaves that member of the data object at whatever
                            // the data class initialises it to. For example, passing dWidth = 12.5
                            // and dLength = null sends Width 12.5 and the data object's own
                            // Length.
                            if (dWidth.HasValue)
                                l_Data.Width = dWidth.Value;
                            if (dLength.HasValue)
                                l_Data.Length = dLength.Value;
                            if (dSizeTolX.HasValue)
                                l_Data.SizeTolX = dSizeTolX.Value;
                            if (dSizeTolY.HasValue)
                                l_Data.SizeTolY = dSizeTolY.Value;
                            if (dModuleSize.HasValue)
                                l_Data.ModuleSize = dModuleSize.Value;
                            if (strType != null)
                                l_Data.Type = strType;
                            if (strOutputFormat != null)
                                l_Data.OutputFormat = strOutputFormat;
                            if (strReserved != null)
                                l_Data.Reserved = strReserved;

                            // The service returns the created object's data, and LoadData copies
                            // it into the fields, so the final property values are those returned
                            // by the service, not the constructor arguments themselves.
                            LoadData(GetChannel().CreateWithInitialData(l_Data));
                            // Marking the session alive after a successful round trip lets later
                            // calls skip the liveness-check branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException exc)
                    {
                        // Communication and socket failures are handed to the retry helper, which
                        // receives retryCount by reference and decides whether another pass is
                        // made.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        // Any other exception is logged at error level and rethrown unchanged, so
                        // it leaves the loop at once and the transaction scope is disposed without
                        // reaching Commit.
                        Logger.DoLog("FidShapeBarcode(double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,double? dModuleSize,string strType,string strOutputFormat,string strReserved): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                // Reached only when no exception escaped the loop.
                l_TransactionScope.Commit();
            }
        }


        /// <summary>
        /// This method creates a new proxy FidShapeBarcode.
        /// This constructor is used when a Session has already been created and more than one adapter we are connecting to
        /// </summary>
        /// <param name="dWidth">(nullable) double value representing Width</param>
        /// <param name="dLength">(nullable) double value representing Length</param>
        /// <param name="dSizeTolX">(nullable) double value representing SizeTolX</param>
        /// <param name="dSizeTolY">(nullable) double value representing SizeTolY</param>
        /// <param name="dModuleSize">(nullable) double value representing ModuleSize</param>
        /// <param name="strType">string value representing Type</param>
        /// <param name="strOutputFormat">string value representing OutputFormat</param>
        /// <param name="strReserved">string value representing Reserved</param>
        /// <param name="session">Session object to use for communicating with the external server.
        /// A session must first be manually created if you are using multiple machines.</param>
        public FidShapeBarcode(double? dWidth, double? dLength, double? dSizeTolX, double? dSizeTolY, double? dModuleSize, string strType, string strOutputFormat, string strReserved, Session session):base(session)
        {
            // Same create sequence as the obsolete constructor above, but the base class is bound
            // to the session passed in, so several sessions can exist side by side.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode(dWidth,dLength,dSizeTolX,dSizeTolY,dModuleSize,strType,strOutputFormat,strReserved)");
            }

            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            DataObjects.FidShapeBarcode l_Data = new DataObjects.FidShapeBarcode();
                            if (dWidth.HasValue)
                                l_Data.Width = dWidth.Value;
                            if (dLength.HasValue)
                                l_Data.Length = dLength.Value;
                            if (dSizeTolX.HasValue)
                                l_Data.SizeTolX = dSizeTolX.Value;
                            if (dSizeTolY.HasValue)
                                l_Data.SizeTolY = dSizeTolY.Value;
                            if (dModuleSize.HasValue)
                                l_Data.ModuleSize = dModuleSize.Value;
                            if (strType != null)
                                l_Data.Type = strType;
                            if (strOutputFormat != null)
                                l_Data.OutputFormat = strOutputFormat;
                            if (strReserved != null)
                                l_Data.Reserved = strReserved;

                            // As in the other constructors, the fields end up holding the
                            // service's returned data rather than the raw arguments.
                            LoadData(GetChannel().CreateWithInitialData(l_Data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                    }
                    catch (SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("FidShapeBarcode(double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,double? dModuleSize,string strType,string strOutputFormat,string strReserved, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                        throw;
                    }
                }
                l_TransactionScope.Commit();
            }
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // After binary deserialization the object has no usable session, so it is rebound to
            // the session the deserialization process is initialising before any cache or parent
            // work is done.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are registered in the session's static cache under their OID;
            // other deserialized objects are not added here.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, after the session and cache registration are in
            // place.
            SetParentsAfterDeserialization();
        }
		
        /// <summary>
        /// This method creates a new proxy FidShapeBarcode object.
        /// </summary>
        /// <remarks>This constructor only works when connecting to one SPI adapter. Please use FidShapeBarcode(ProxyArch.Session session) if you are connecting to more than one adapter.</remarks>
       [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeBarcode(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public FidShapeBarcode()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode()");
            }
            
            // Unlike the argument-taking constructors, this one does not open a transaction scope;
            // it only retries the plain create call. The session comes from the implicit call to
            // the base class's parameterless constructor.
            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        // Create takes no initial data, so every field is set from what the
                        // service returns.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("FidShapeBarcode(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// This method creates a new proxy FidShapeBarcode object.
        /// This constructor is used when a Session has already been created
        /// </summary>
        /// <param name="session">Session object to use for communicating with the external server.
        /// A session must first be manually created if you are using multiple machines.</param>
        public FidShapeBarcode(Session session):base(session)
        {
            // Session-bound twin of the parameterless constructor, using the same retry pattern
            // without a transaction scope.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode()");
            }
            
            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        // The returned data replaces the field initialisers through LoadData.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("FidShapeBarcode(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }
        #endregion

        #region secondaryConstructors
        /// <summary>
        /// Builds a proxy from data already received from the service, so no service call is made
        /// here.
        /// </summary>
        internal FidShapeBarcode(DataObjects.FidShapeBarcode data, IObject parent, Session session)
            :base(session) 
        {
            // This overload passes true as SetParent's second argument, while the other secondary
            // constructors pass false.
            SetParent(parent, true);
            // LoadData runs before the cache registration, so the OID it sets (after any MapOids
            // translation) is the one known when the object is added under its parent.
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Same as the previous overload but also records the association id, which
        /// OnUpdatedAssociation later sends to the service.
        /// </summary>
        internal FidShapeBarcode(DataObjects.FidShapeBarcode data, IObject parent, AssociationId aid, Session session)
            :base(session) 
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Builds the proxy from a create notification raised elsewhere, without reading data from
        /// the service.
        /// </summary>
        internal FidShapeBarcode(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            :base(session, notificationCreate)
{
            SetParent(parent, false);

            // Sets the object type explicitly because LoadData, which would otherwise set it, is
            // not called on this path.
            UpdateObjectType(ObjectType.FidShapeBarcode);
            // An attached update notification fills in whichever property values it carries;
            // fields it does not mention keep their initial values such as 5.00 or "".
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The list is created with the filter association id and its change events are wired,
            // so later edits to the list are forwarded to the service by the OnBarcodeFilters
            // handlers.
            _fieldBarcodeFilters = new ListProxy<FiducialBarcodeFilter>(SessionInstance, this, AssociationId.FidShapeBarcode_m_spBarcodeFilters, false, false);
                _fieldBarcodeFilters.ListAdding += new ListChangeEvent(OnBarcodeFiltersAdding);
                _fieldBarcodeFilters.ListRemoving += new ListChangeEvent(OnBarcodeFiltersRemoving);
                _fieldBarcodeFilters.ListClearing += new ListChangeEvent(OnBarcodeFiltersClearing);
                _fieldBarcodeFilters.ListSwapping += new ListChangeEvent(OnBarcodeFiltersSwapping);
                _fieldBarcodeFilters.ListMoving += new ListChangeEvent(OnBarcodeFiltersMoving);

            // Marked loaded without a LoadData call, so a later LoadData on a resource object will
            // return early.
            IsLoaded = true;

            AddToServerObjectSubObjectCache (parent);

        }
        /// <summary>
        /// Creates an empty proxy for a given parent and association: every property keeps its
        /// field initialiser value (four sizes at 5.00, module size 0, empty strings) and the
        /// filter list starts empty.
        /// </summary>
        internal FidShapeBarcode(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);

            UpdateObjectType(ObjectType.FidShapeBarcode);
            _fieldBarcodeFilters = new ListProxy<FiducialBarcodeFilter>(SessionInstance, this, AssociationId.FidShapeBarcode_m_spBarcodeFilters, false, false);
                _fieldBarcodeFilters.ListAdding += new ListChangeEvent(OnBarcodeFiltersAdding);
                _fieldBarcodeFilters.ListRemoving += new ListChangeEvent(OnBarcodeFiltersRemoving);
                _fieldBarcodeFilters.ListClearing += new ListChangeEvent(OnBarcodeFiltersClearing);
                _fieldBarcodeFilters.ListSwapping += new ListChangeEvent(OnBarcodeFiltersSwapping);
                _fieldBarcodeFilters.ListMoving += new ListChangeEvent(OnBarcodeFiltersMoving);

            // Stored so OnUpdatedAssociation can report which association changed.
            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache (parent);

        }
        #endregion

        #region LoadMethods        
        internal override void LoadDataFromBase(DataBaseClasses.ObjectBase data)
        {
            // Data of any other type is ignored without error, since the as cast then yields null.
            DataObjects.FidShapeBarcode l_Data = data as DataObjects.FidShapeBarcode;
            if (l_Data != null)
            {
                LoadData(l_Data);
            }
        }
        
        internal void LoadData(DataObjects.FidShapeBarcode data)
        {
            // The whole load runs under the object's lock so a concurrent reader or loader does
            // not see a half-copied set of fields or a half-synchronised filter list.
            lock (LockObject)
            {
                // A resource object that is already loaded is not refreshed; this also makes
                // Reload leave such an object's fields unchanged.
                if (IsLoaded && IsResourceObject)
                    return;
                
                Logger.DoLog("Loading FidShapeBarcode with OID: {0}", data.OID);
                
                // Cleared for the duration of the load; if an exception escapes below, the flag
                // stays false.
                IsLoaded = false;

                // A negative OID that has an entry in the session's MapOids is replaced by the
                // mapped value, and the data object itself is changed too. For example, with
                // MapOids[-3] = 42, data.OID becomes 42 and SetOid receives 42; a negative OID
                // with no entry is used as it is.
                if (data.OID<0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before the cache registration below, which is keyed by OID.
                SetOid(data.OID);

                // All eight primitive fields are overwritten directly, bypassing the setters, so
                // no service call or rollback entry is made.
                _fieldWidth = data.Width;
                _fieldLength = data.Length;
                _fieldSizeTolX = data.SizeTolX;
                _fieldSizeTolY = data.SizeTolY;
                _fieldModuleSize = data.ModuleSize;
                _fieldType = data.Type;
                _fieldOutputFormat = data.OutputFormat;
                _fieldReserved = data.Reserved;
                // Registration as newly created happens before base.LoadData and before the filter
                // list is built.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);

                // First load: the list is built from scratch. Later loads take the else branch and
                // resynchronise the existing list instead.
                if (_fieldBarcodeFilters == null)
                {
                    // For a resource object the list is created without an association id and
                    // without change handlers, so changes made to it are not forwarded to the
                    // service by this class.
                    if (IsResourceObject) 
                    {
                        _fieldBarcodeFilters = new ListProxy<FiducialBarcodeFilter>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        // For ordinary objects the list carries the filter association id and all
                        // five change events are routed to the handlers below.
                        _fieldBarcodeFilters = new ListProxy<FiducialBarcodeFilter>(SessionInstance, this, AssociationId.FidShapeBarcode_m_spBarcodeFilters, false, false);
                        _fieldBarcodeFilters.ListAdding += new ListChangeEvent(OnBarcodeFiltersAdding);
                        _fieldBarcodeFilters.ListRemoving += new ListChangeEvent(OnBarcodeFiltersRemoving);
                        _fieldBarcodeFilters.ListClearing += new ListChangeEvent(OnBarcodeFiltersClearing);
                        _fieldBarcodeFilters.ListSwapping += new ListChangeEvent(OnBarcodeFiltersSwapping);
                        _fieldBarcodeFilters.ListMoving += new ListChangeEvent(OnBarcodeFiltersMoving);
                    }
                    // A null filter collection in the data leaves the new list empty.
                    if (data.BarcodeFilters != null)
                    {
                        foreach (DataObjects.FiducialBarcodeFilter child in data.BarcodeFilters)
                        {
                            // GetOrCreateNonserver either returns an existing proxy for the child
                            // data or creates one owned by this list; AddInternal then appends it,
                            // and because it is not the public add path, it is not forwarded to
                            // the service by the add handler.
                            FiducialBarcodeFilter l_FiducialBarcodeFilterItem = ObjectInstanceHelper.GetOrCreateNonserver<DataObjects.FiducialBarcodeFilter, FiducialBarcodeFilter>(SessionInstance, child, _fieldBarcodeFilters, AssociationId.FidShapeBarcode_m_spBarcodeFilters, false);
                            _fieldBarcodeFilters.AddInternal(l_FiducialBarcodeFilterItem);
                        }
                    }

                }
                else
                {
                    // On reloads the list object is kept, so references held by callers stay
                    // valid, and only its contents are brought in line with the data.
                    if (data.BarcodeFilters != null)
                    {
                        // The helper maps positions in the incoming data to proxies already in the
                        // list that can be reused; positions without an entry get a new proxy.
                        Dictionary<int, FiducialBarcodeFilter> index2object = CollectionHelper.GetNewIndexesAndObjects<DataObjects.FiducialBarcodeFilter, FiducialBarcodeFilter>(_fieldBarcodeFilters, data.BarcodeFilters);

                        List<FiducialBarcodeFilter> newCollection = new List<FiducialBarcodeFilter>(data.BarcodeFilters.Count);

                        int dataIndex = 0;
                        foreach (DataObjects.FiducialBarcodeFilter child in data.BarcodeFilters)
                        {
                            FiducialBarcodeFilter targetObject = null;
                            // Example: with existing proxies for filters A and B and incoming data
                            // [B, C], if the helper maps position 0 to B, B is reloaded in place
                            // and C is created, giving [B, C].
                            if (index2object.ContainsKey(dataIndex))
                            {
                                // using existing object
                                targetObject = index2object[dataIndex];
                                targetObject.LoadData(child);
                            }
                            else
                            {
                                // create a new object
                                targetObject = ObjectInstanceHelper.GetOrCreateNonserver<DataObjects.FiducialBarcodeFilter, FiducialBarcodeFilter>(SessionInstance, child, _fieldBarcodeFilters, AssociationId.FidShapeBarcode_m_spBarcodeFilters, false);
                            }
                            // The new collection follows the order of the incoming data, whatever
                            // order the list had before.
                            newCollection.Add(targetObject);
                            dataIndex++;
                        }// end foreach
                        // SyncInternal replaces the list contents with the rebuilt collection in a
                        // single step.
                        _fieldBarcodeFilters.SyncInternal(newCollection);
                    }
                    else
                    {
                        // A null filter collection in reloaded data empties the existing list.
                        _fieldBarcodeFilters.ClearInternal();
                    }

                }

                // Resource objects are also registered in the static cache, in addition to the
                // newly-created registration above.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.FidShapeBarcode);
                // The completion hook runs before IsLoaded is set, so it still sees the object as
                // loading.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Reloads the object from the server
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode.Reload()");
            }
            
            // Reload uses the same retry pattern but without a transaction scope.
            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        // The service is addressed by this object's OID together with its parent
                        // and server object ids.
                        DataObjects.FidShapeBarcode l_Data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        // For a resource object that is already loaded, LoadData returns at once,
                        // so the reload has no effect on its fields.
                        LoadData(l_Data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("FidShapeBarcode.Reload(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }
        #endregion

        #region basicComponentAccessors

        #region onAdding methods
        #region BarcodeFilters
        /// <summary>
        /// Runs when the filter list raises ListAdding; it informs the service of the added item by
        /// OID inside its own transaction. It does not retry, so a communication error propagates
        /// to the list's caller.
        /// </summary>
        private int OnBarcodeFiltersAdding(object sender, ListChangeArgs args)
        {
            int rVal = -1;
            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                // Checks that the item belongs to a matching session before anything is sent.
                ValidateObjectSessionInstances(args.Item);

                // The cast assumes the list item is a FiducialBarcodeFilter; the added item is
                // identified to the service only by its OID.
                GetChannel().BarcodeFiltersAdd(OID, ParentId, ServerObjectId, ((FiducialBarcodeFilter) args.Item).OID );
                {
                    // The inner braces are a plain block; Commit is reached only if the service
                    // call returns without throwing.
                    l_TransactionScope.Commit();
                }
            }
            // The value returned is -1 on every path through this handler.
            return rVal;
        }
        #endregion
        #endregion

        #region onRemoving methods
        #region BarcodeFilters
        private int OnBarcodeFiltersRemoving(object sender, ListChangeArgs args)
        {
            int rVal = -1;
            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                // The position sent to the service is taken from the current list with IndexOf,
                // which gives -1 for an item not in the list.
                GetChannel().BarcodeFiltersRemove(OID, ParentId, ServerObjectId, BarcodeFilters.IndexOf(((FiducialBarcodeFilter)args.Item)));
                {
                    l_TransactionScope.Commit();
                }
            }
            return rVal;
        }
        #endregion
        #endregion

        #region onClearing methods
        #region BarcodeFilters
        private int OnBarcodeFiltersClearing(object sender, ListChangeArgs args)
        {
            int rVal = -1;
            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                // Only this object's identifiers are sent; the service clears its whole filter
                // collection.
                GetChannel().BarcodeFiltersClear(OID, ParentId, ServerObjectId);
                {
                    l_TransactionScope.Commit();
                }
            }
            return rVal;
        }
        #endregion
        #endregion

        #region onSwapping methods
        #region BarcodeFilters
        private int OnBarcodeFiltersSwapping(object sender, ListChangeArgs args)
        {
            int rVal = -1;
            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                // The two list values from the event arguments are passed through as they are,
                // with no local check.
                GetChannel().BarcodeFiltersSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2 );
                {
                    l_TransactionScope.Commit();
                }
            }
            return rVal;
        }
        #endregion
        #endregion

        #region onMoving methods
        #region BarcodeFilters
        private int OnBarcodeFiltersMoving(object sender, ListChangeArgs args)
        {
            int rVal = -1;
            using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
            {
                // Same pattern as the swap handler: both event values go to the service unchanged,
                // and the commit follows only a successful call.
                GetChannel().BarcodeFiltersMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2 );
                {
                    l_TransactionScope.Commit();
                }
            }
            return rVal;
        }
        #endregion
        #endregion
        #endregion basicComponentAccessors

        #region propertyAccessors
        #region Width
        /// <summary>
        /// Width
        /// </summary>
        [Documentation("Width")]
        [RangeValue(0, 300)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(5)]
        public double Width
        {
            get
            {
                return _fieldWidth;
            }
            set
            {
                // double.Equals is used, so assigning the current value makes no service call; for
                // example, setting Width to 5.0 when the field holds 5.0 does nothing. It also
                // treats NaN as equal to NaN.
                if (!_fieldWidth.Equals(value))
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    // The service is updated before the local field, so if the
                                    // call throws, the field and rollback log are left untouched.
                                    GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
                                    // The old value is recorded with the rollback manager before
                                    // it is overwritten; IUndo.Undo later uses that property id to
                                    // swap it back.
                                    RollbackManager.Set(_fieldWidth, PropertyId.FidShapeBarcode_Width, this);
                                    _fieldWidth = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:double Width: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        // Commit follows the retry loop only if no exception escaped it.
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

        #region Length
        /// <summary>
        /// Length
        /// </summary>
        [Documentation("Length")]
        [RangeValue(0, 300)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(5)]
        public double Length
        {
            get
            {
                return _fieldLength;
            }
            set
            {
                // Same send-then-record-then-assign sequence as Width, for the Length field.
                if (!_fieldLength.Equals(value))
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldLength, PropertyId.FidShapeBarcode_Length, this);
                                    _fieldLength = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:double Length: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

        #region SizeTolX
        /// <summary>
        /// SizeTolX
        /// </summary>
        [Documentation("SizeTolX")]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(5)]
        public double SizeTolX
        {
            get
            {
                return _fieldSizeTolX;
            }
            set
            {
                // Same sequence as Width for SizeTolX; the RangeValue attribute on the property is
                // not checked by the setter.
                if (!_fieldSizeTolX.Equals(value))
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldSizeTolX, PropertyId.FidShapeBarcode_SizeTolX, this);
                                    _fieldSizeTolX = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:double SizeTolX: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

        #region SizeTolY
        /// <summary>
        /// SizeTolY
        /// </summary>
        [Documentation("SizeTolY")]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(5)]
        public double SizeTolY
        {
            get
            {
                return _fieldSizeTolY;
            }
            set
            {
                // Same sequence as SizeTolX, for the Y tolerance.
                if (!_fieldSizeTolY.Equals(value))
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldSizeTolY, PropertyId.FidShapeBarcode_SizeTolY, this);
                                    _fieldSizeTolY = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:double SizeTolY: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

        #region ModuleSize
        /// <summary>
        /// Size of a module (Bar/Dot size)
        /// </summary>
        [Documentation("Size of a module (Bar/Dot size)")]
        [RangeValue(0, 300)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue(0)]
        public double ModuleSize
        {
            get
            {
                return _fieldModuleSize;
            }
            set
            {
                // Same sequence as the other numeric setters, for the module size.
                if (!_fieldModuleSize.Equals(value))
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_ModuleSize(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldModuleSize, PropertyId.FidShapeBarcode_ModuleSize, this);
                                    _fieldModuleSize = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:double ModuleSize: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

        #region Type
        /// <summary>
        /// Type of the barcode, used internally by SIPLACE Vision
        /// </summary>
        [Documentation("Type of the barcode, used internally by SIPLACE Vision")]
        [RangeValue(1000)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue("")]
        public string Type
        {
            get
            {
                return _fieldType;
            }
            set
            {
                // String equality is ordinal here, so null and "" count as different and changing
                // between them does reach the service.
                if (_fieldType != value)
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_Type(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldType, PropertyId.FidShapeBarcode_Type, this);
                                    _fieldType = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:string Type: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

	#region BarcodeFilters
        /// <summary>
        /// Pointer to the interface of the FiducialBarcodeFilter collection
        /// </summary>
        [Documentation("Pointer to the interface of the FiducialBarcodeFilter collection")]
        [Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
		[CollectionType("FiducialBarcodeFilter", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<FiducialBarcodeFilter> BarcodeFilters
        {
            // Read-only: the list object itself is replaced only inside this class, and callers
            // change the filters through the list, whose events forward each change to the
            // service.
            get
            {
                return _fieldBarcodeFilters;
            }
        }
		#endregion
	
        #region OutputFormat
        /// <summary>
        /// Format string
        /// </summary>
        [Documentation("Format string")]
        [RangeValue(1000)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue("")]
        public string OutputFormat
        {
            get
            {
                return _fieldOutputFormat;
            }
            set
            {
                // Same send-then-record-then-assign sequence as Type, for OutputFormat.
                if (_fieldOutputFormat != value)
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_OutputFormat(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldOutputFormat, PropertyId.FidShapeBarcode_OutputFormat, this);
                                    _fieldOutputFormat = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:string OutputFormat: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion

        #region Reserved
        /// <summary>
        /// Reserved for future use
        /// </summary>
        [Documentation("Reserved for future use")]
        [RangeValue(1000)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [DefaultValue("")]
        public string Reserved
        {
            get
            {
                return _fieldReserved;
            }
            set
            {
                // Same sequence as the other string setters, for the Reserved field.
                if (_fieldReserved != value)
                {
                    using (TransactionScope l_TransactionScope = new TransactionScope(SessionInstance))
                    {
                        for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                                }
                                else
                                {
                                    GetChannel().set_Reserved(OID, ParentId, ServerObjectId, value);
                                    RollbackManager.Set(_fieldReserved, PropertyId.FidShapeBarcode_Reserved, this);
                                    _fieldReserved = value;
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                    
                                }
                            }
                            catch (CommunicationException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (SocketException exc)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                            }
                            catch (Exception exc)
                            {
                                Logger.DoLog("FidShapeBarcode:string Reserved: Got exception!", Logger.LogLevel.Error, exc);
                                throw; 
                            }
                        }
                        l_TransactionScope.Commit();
                    }
                }
                
            }
        }
        #endregion
        #endregion propertyAccessors
	
        #region Private methods
        #region Methods invoked when the object is updated from elsewhere in the  hierarchy
        /// <summary>
        /// Method to be invoked when the object has been updated elsewhere in the hierarchy
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode.OnUpdatedAssociation()");
            }
            // Reports the association change to the service using the stored association id; for
            // an object built without one, _aid holds whatever the base class left in it.
            for (int retryCount = 0; retryCount < SessionInstance.MaxNumberOfRetryAttempts; retryCount++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        // The enum is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, exc, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("FidShapeBarcode.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exc);
                    throw;
                }
            }
        }
        #endregion Methods invoked when the object is updated from elsewhere in the  hierarchy

        /// <summary>
        /// Returns an instance of the channel for reaching the server
        /// </summary>
        private IFidShapeBarcode GetChannel()
        {
            // The channel is looked up from the session manager on every call, by interface name
            // and session, rather than cached in a field.
            return SessionManager.GetChannel<IFidShapeBarcode>("IFidShapeBarcode", SessionInstance);
        }

        /// <summary>
        /// Gets the open channel for reaching the server
        /// </summary>
        object IProxy.GetProxy()
        {
            // Exposes the same per-call channel lookup through the IProxy interface.
            return this.GetChannel();
        }
        #region ProcessCreateNotification method
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id arrives as an integer and is cast to the enum; only the filter
            // association is handled here.
            AssociationId l_AggragationType = (AssociationId) notificationCreate.AID_Int;

            switch (l_AggragationType)
            {
                case AssociationId.FidShapeBarcode_m_spBarcodeFilters:
                    // Creation of a filter child is delegated to the list, which adds the matching
                    // proxy.
                    _fieldBarcodeFilters.ProcessCreateNotification(notificationCreate);
                    break;

                default:
                    // Any other association is passed to the overridable hook.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        #endregion

        #region ProcessDeleteNotification method
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The filter list is tried first; the hook is consulted only when the list reports
            // that it did not handle the OID.
            if (_fieldBarcodeFilters.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        #region ProcessUpdateNotification method
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, and each one carries its own version, which
            // SetVersionAndUpdate receives with the field to update.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int curNotificationVersion = packet.Version;
                PropertyId PropertyId = (PropertyId)packet.PropertyId_Int;
                switch (PropertyId)
                {
                    case PropertyId.FidShapeBarcode_Width:
                        // The cast from object to double is an unboxing conversion, so the packet
                        // must carry a boxed double exactly; a boxed int, for example, would raise
                        // InvalidCastException.
                        SetVersionAndUpdate<double>(PropertyId.FidShapeBarcode_Width, curNotificationVersion, ref _fieldWidth, (double)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_Length:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeBarcode_Length, curNotificationVersion, ref _fieldLength, (double)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_SizeTolX:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeBarcode_SizeTolX, curNotificationVersion, ref _fieldSizeTolX, (double)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_SizeTolY:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeBarcode_SizeTolY, curNotificationVersion, ref _fieldSizeTolY, (double)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_ModuleSize:
                        SetVersionAndUpdate<double>(PropertyId.FidShapeBarcode_ModuleSize, curNotificationVersion, ref _fieldModuleSize, (double)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_Type:
                        // String values are cast by reference, so a null NewValue is accepted and
                        // stored.
                        SetVersionAndUpdate<string>(PropertyId.FidShapeBarcode_Type, curNotificationVersion, ref _fieldType, (string)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_OutputFormat:
                        SetVersionAndUpdate<string>(PropertyId.FidShapeBarcode_OutputFormat, curNotificationVersion, ref _fieldOutputFormat, (string)packet.NewValue);
                        break;
                    
                    case PropertyId.FidShapeBarcode_Reserved:
                        SetVersionAndUpdate<string>(PropertyId.FidShapeBarcode_Reserved, curNotificationVersion, ref _fieldReserved, (string)packet.NewValue);
                        break;
                    
                    default:
                        // Property ids that this class does not know go to the overridable hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion
        #endregion

        #region IObject methods

        /// <summary>
        /// Returns a reference to an Object given its Object Id value (if it contained within this object)
        /// </summary>
        /// <param name="nOid">Object ID of object to find</param>
        /// <returns>IObject value of matching object, or null if not found.</returns>
        public override IObject FindObject(int nOid)
        {
            IObject result = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode[{1}]:FindObject({0})", nOid, OID);
            }
            
            // Public wrapper that adds logging around InternalFindObject; the outcome message is
            // written in the finally block, so a failed search is also logged as not found.
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.FindObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FidShapeBarcode[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeBarcode[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Returns a reference to an Object given its Object Id value (if it contained within this object)
        /// </summary>
        /// <param name="nOid">Object ID of object to find</param>
        /// <returns>IObject value of matching object, or null if not found.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper pattern as FindObject, around the deep search.
            IObject result = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            
            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FidShapeBarcode[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeBarcode[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets all child ServerObjectBase's
        /// </summary>
        /// <param name="bOnlyIncludeLoaded"> indicates if we should include the non-loaded children in the search process</param>
        /// <param name="nHierarchyLevel">level of this object in hierarchy</param>
        /// <param name="dictServerObjects">Dictionary hashtable for ServerObjects</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging so the finally block, which reads the
            // dictionary's Count, never runs with a null dictionary.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                // Logged even when the walk throws, reporting however many entries the dictionary
                // holds at that point.
                Logger.DoLog("FidShapeBarcode[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Gets all child SubObjects
        /// </summary>
        /// <param name="childObjects">list of child objects</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected before the walk starts.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Returns a reference to a ServerObject given its Object Id value
        /// </summary>
        /// <param name="nServerObjectId">Server Object ID</param>
        /// <returns>the requested ServerObject</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            
            try
            {
                // Delegates to InternalFindServerObject, which searches children but does not
                // compare this object's own id.
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FidShapeBarcode[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FidShapeBarcode[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Returns true if the entity is in the hierarchy
        /// </summary>
        /// <param name="nOid">Oid of the object</param>
        /// <returns>true if the object is contained in the hierarchy</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FidShapeBarcode[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            
            try
            {
                // Wrapper that logs the boolean result in every case, including when the inner
                // check throws.
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
            finally
            {
                Logger.DoLog("FidShapeBarcode[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            
            return result;
        }
        #endregion

        #region IUndo members

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the undo operation is handled, even if the operation
            // holds more.
            UndoProperty up = operation[0];
            PropertyId PropId = up.Id;
            // Each case below swaps the stored value with the current field, writes the field
            // directly with no service call, and hands the previous field value back into the
            // operation.
            object value = up.Value;

            switch (PropId)
            {
                case PropertyId.FidShapeBarcode_Width:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldWidth +
                    "] Orig Value = [" + value + "].", "Undo");
                    // Boxing the current value before overwriting keeps it for the swap; for
                    // example, with Width at 7 and an undo value of 5, the field becomes 5 and the
                    // operation then holds 7, so applying it again restores 7.
                    object l_Width = _fieldWidth;
                    _fieldWidth = (double)value;
                    value = l_Width;
                    break;
                
                case PropertyId.FidShapeBarcode_Length:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldLength +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_Length = _fieldLength;
                    _fieldLength = (double)value;
                    value = l_Length;
                    break;
                
                case PropertyId.FidShapeBarcode_SizeTolX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldSizeTolX +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_SizeTolX = _fieldSizeTolX;
                    _fieldSizeTolX = (double)value;
                    value = l_SizeTolX;
                    break;
                
                case PropertyId.FidShapeBarcode_SizeTolY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldSizeTolY +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_SizeTolY = _fieldSizeTolY;
                    _fieldSizeTolY = (double)value;
                    value = l_SizeTolY;
                    break;
                
                case PropertyId.FidShapeBarcode_ModuleSize:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldModuleSize +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_ModuleSize = _fieldModuleSize;
                    _fieldModuleSize = (double)value;
                    value = l_ModuleSize;
                    break;
                
                case PropertyId.FidShapeBarcode_Type:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldType +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_Type = _fieldType;
                    _fieldType = (string)value;
                    value = l_Type;
                    break;
                
                case PropertyId.FidShapeBarcode_OutputFormat:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldOutputFormat +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_OutputFormat = _fieldOutputFormat;
                    _fieldOutputFormat = (string)value;
                    value = l_OutputFormat;
                    break;
                
                case PropertyId.FidShapeBarcode_Reserved:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID +
                    "] PropertyId [" + PropId + "] Value ] [" + _fieldReserved +
                    "] Orig Value = [" + value + "].", "Undo");
                    object l_Reserved = _fieldReserved;
                    _fieldReserved = (string)value;
                    value = l_Reserved;
                    break;
                
                default:
                    // Unknown property ids are passed to the overridable hook, whose return value
                    // becomes the value written back into the operation.
                    value = OnCustomUndo(PropId, value);
                    break;

            }
            // Writing the swapped value back lets the same operation act as a redo when applied
            // again.
            up.Value = value;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// This method returns a specified object within the object tree.
        /// </summary>
        /// <param name="nOid">Object ID of object to find</param>
        /// <returns>IObject value of matching object, or null if not found.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Search order is this object, then the filter list's children, then the list
                // itself, then the overridable hook; the first match wins.
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    IObject object2Find = null;

                    if (_fieldBarcodeFilters != null)
                    {
                        // The list's children are searched before the list's own OID is compared.
                        object2Find = ((InternalIObject)_fieldBarcodeFilters).InternalFindObject(nOid);
                        if (object2Find != null) return object2Find;
                        if (((IObject)_fieldBarcodeFilters).OID == nOid) return _fieldBarcodeFilters;
                    }

                    // Returns null when neither this object, the filter list nor the hook matched.
                    object2Find = OnInternalFindObject(nOid);
                    return object2Find;
                }
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }
        
        /// <summary>
        /// This method returns a specified object within the object tree.
        /// </summary>
        /// <param name="nOid">Object ID of object to find</param>
        /// <returns>IObject value of matching object, or null if not found.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject object2Find = null;

                if (OID == nOid)
                {
                    return this;
                }
                else 
                {
                    // Same order as InternalFindObject, but the list is asked for its deep search.
                    if (_fieldBarcodeFilters != null)
                    {
                        object2Find = ((InternalIObject)_fieldBarcodeFilters).InternalFindObjectDeep(nOid);
                        if (object2Find != null) return object2Find;
                        if (((IObject)_fieldBarcodeFilters).OID == nOid) return _fieldBarcodeFilters;
                    }
        
                    object2Find = OnInternalFindObjectDeep(nOid);
                    return object2Find;
                }
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }
        
        /// <summary>
        /// This method returns a specified object within the object tree based on the server object ID.
        /// </summary>
        /// <param name="nServerObjectId">Server object ID of object to find</param>
        /// <returns>IObject value of matching object, or null if not found.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject object2Find = null;

                // This object's own id is not compared; only the filter list and the hook are
                // searched.
                if (_fieldBarcodeFilters != null)
                {
                    object2Find = ((InternalIObject)_fieldBarcodeFilters).InternalFindServerObject(nServerObjectId);
                    if (object2Find != null) return object2Find;
                }

                object2Find = OnInternalFindServerObject(nServerObjectId);
                return object2Find;
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Gets all child ServerObjects owned by this object
        /// </summary>
        /// <param name="bOnlyIncludeLoaded"> indicates if we should include the non-loaded children in the search process</param>
        /// <param name="nHierarchyLevel">Level of this object in hierarchy</param>
        /// <param name="dictServerObjects">Dictionary hashtable for ServerObjects</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before descending, so children report one level below
                // the value passed in; for example, a call with 2 passes 3 to the filter list.
                nHierarchyLevel++;

                //Ask each child to give us its ServerObjects
                if (_fieldBarcodeFilters != null && !((IObject)_fieldBarcodeFilters).IsResourceObject)
                {
                    ((InternalIObject)_fieldBarcodeFilters).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Gets all child SubObjects owned by this object
        /// </summary>
        /// <param name="childObjects">list of child objects</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                //Ask each child to give us its SubObjects
                childObjects.Add(this);

                // The filter list is walked only when it is neither a resource object nor a named
                // object.
                if (_fieldBarcodeFilters != null && !((IObject)_fieldBarcodeFilters).IsResourceObject && !((IObject)_fieldBarcodeFilters).IsNamedObject)
                {
                    ((InternalIObject)_fieldBarcodeFilters).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }
        
        /// <summary>
        /// This method checks to see if the current object matches the one being searched for and then checks child collections.
        /// </summary>
        /// <param name="nOid">Oid of the Object</param>
        /// <returns>true if the object is contained in the hierarchy</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Same order as InternalFindObject: this object, then the list's children, then
                // the list itself, then the hook.
                if (OID == nOid)
                {
                    return true;
                }
                else
                {
                    if (_fieldBarcodeFilters != null)
                    {
                        // A match anywhere below the list returns true before the list's own OID
                        // is compared.
                        if (((InternalIObject)_fieldBarcodeFilters).InternalIsReferencedInHierarchy(nOid)) return true;
                        if (((IObject)_fieldBarcodeFilters).OID == nOid) return true;
                    }
    
                    // False unless the overridable hook reports a match.
                    return OnInternalIsReferencedInHierarchy(nOid);
                }
            }
            catch (Exception exc)
            {
                Logger.DoLog("FidShapeBarcode.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw;
            }
        }
        #endregion Internal methods

        #endregion Private methods
    }
}
