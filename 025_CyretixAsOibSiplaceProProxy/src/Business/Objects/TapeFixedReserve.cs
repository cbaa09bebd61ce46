/*
 * Keeps a client-side copy of one tape fixed reserve that lives as a non-server child of another
 * object in a session. LoadData copies the primitive values out of a contract data object,
 * rebuilds the fiducial list and the pickup offset child, and stores the type reference as a
 * coupler that is resolved only when first needed. The public properties return these cached
 * values, while `type` and GetOffset call the remote ITapeFixedReserve channel each time through a
 * retry loop driven by session settings. The find and reference methods search the fiducials, the
 * pickup offset and the type reference in that order before handing off to the On... hooks.
 * IUndo.Undo swaps a field with the value carried by the undo operation, so a second call restores
 * the first state.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
# pragma warning disable 108
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
#pragma warning restore 108
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    #pragma warning disable 1591

    /// <summary>
    /// <p>Business object: Tape Fixed Reserve.</p>
    /// </summary>
    [Serializable]
    public sealed class TapeFixedReserve : 
        NonServerObjectBase,
        IDeserializationCallback,
        IProxy,
        IUndo
    {
        #pragma warning restore 1591

        #region IDeserializationCallback Members

        /// <summary>
        /// Runs after binary deserialization to attach the instance to a session again. The session
        /// must be set first, because the cache registration below reads _session.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are put into the static non-server cache. If no
            // deserialization session is available, registration is skipped and only the parent
            // links are restored.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Runs last, so parent links are restored whether or not the object was cached.
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Copies of the contract data values. Only LoadData sets them, and IUndo.Undo can later
        /// overwrite them.
        /// </summary>
        private int _fieldID = default(int);
        private bool _fieldComponentIsFixed = default(bool);
        private int _fieldCycleTime = default(int);
        private int _fieldHeadWaitTime = default(int);
        private double _fieldOffsetX = 0.0;
        private double _fieldOffsetY = 0.0;
        private double _fieldOffsetZ = 0.0;

        /// <summary>
        /// A new list is created on every LoadData; the old one is not changed in place. It stays
        /// null for an instance built only with a parent and an association id.
        /// </summary>
        private ListProxy<Fiducial> _fieldFiducials;
        /// <summary>
        /// Null when the loaded data had no pickup offset. It is kept across loads when the
        /// incoming offset has the same OID and object type.
        /// </summary>
        private PickupOffset _fieldDefaultPickupOffset;
        /// <summary>
        /// Holds the OID of the referenced type object. The field is readonly, so each load resets
        /// it with SetOID instead of replacing it.
        /// </summary>
        private readonly Coupler _fieldTypeRefId = new Coupler();
        /// <summary>
        /// The resolved type object, filled lazily from the coupler. LoadData clears it so that the
        /// next access resolves the new coupler value.
        /// </summary>
        private TapeFixedReserveType _fieldTypeRef;

        #endregion

        #region Private Contructors

        /// <summary>
        /// Creates a default, empty, uninitialized, instance of <b>TapeFixedReserve</b> for internal use only.
        /// </summary>
        ///
        internal TapeFixedReserve()
        {
        }

        /// <summary>
        /// Creates a default instance of the TapeFixedReserve object as a nonserver child object
        /// </summary>
        ///
        internal TapeFixedReserve(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserve data,
            IObject parent,
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            // The parent is set before LoadData so it is already in place while the data and
            // children are loaded.
            SetParent(parent, false);
            LoadData(data);
            // Runs after LoadData, so the object already carries the OID taken from the data when
            // it is added to the parent's sub-object cache.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a default instance of the TapeFixedReserve object as a nonserver child object
        /// </summary>
        ///
        internal TapeFixedReserve(
            IObject parent,
            AssociationId aid,
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            // No data is loaded here. The primitive fields keep their defaults, Fiducials stays
            // null and the coupler is empty, yet IsLoaded is set to true directly.
            SetParent(parent, false);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the data-only constructor, except that the association id is stored after the
        /// data has been loaded.
        /// </summary>
        internal TapeFixedReserve(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserve data,
            IObject parent,
            AssociationId aid,
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Internal Base Methods

        /// <summary>
        /// Any data that is not a TapeFixedReserve contract object, null included, is ignored
        /// without an error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var instance = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserve;
            if (instance != null)
            {
                LoadData(instance);
            }
        }
        #endregion

        #region Internal

        /// <summary>
        /// Fills the proxy from contract data while holding LockObject. data must not be null,
        /// because its OID is read for the log before anything else. Order matters here: the OID is
        /// mapped and set, then the fields are copied, then the base data is loaded, then the
        /// object is cached, and only after that are children built that name this object as their
        /// parent.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserve data)
        {
            lock (LockObject)
            {
                // log when load is called on the object
                Logger.DoLog("Loading TapeFixedReserve with OID: {0}", data.OID);

                // A resource object that is already loaded is not refreshed. The call returns
                // before any field or child changes.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                // Stays false if an exception stops the load partway, so a half-filled object is
                // not reported as loaded.
                IsLoaded = false;

                // A negative OID that the session's MapOids knows is replaced by its mapped value
                // and written back into data. For example, with OID -5 and MapOids holding -5 →
                // 1234, the object gets OID 1234. A negative OID that is not in the map is kept
                // unchanged.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                //Set OID before adding to cache
                SetOid(data.OID);
                // The values are copied without checks, so a CycleTime outside its declared range
                // of 0 to 360000 is stored as given.
                _fieldID = data.ID;
                _fieldComponentIsFixed = data.ComponentIsFixed;
                _fieldCycleTime = data.CycleTime;
                _fieldHeadWaitTime = data.HeadWaitTime;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldOffsetZ = data.OffsetZ;

                // Base data is loaded only after this class's own fields have been copied.
                base.LoadData(data);

                // The object is registered under the OID set above, which may be the mapped value.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);


                // The list is created even when the data holds no fiducials, so after a load
                // Fiducials is an empty list rather than null.
                _fieldFiducials = new ListProxy<Fiducial>(SessionInstance, this, false, false);
                if (data.Fiducials != null)
                {
                    foreach (var loopData in data.Fiducials)
                    {
                        // The list is passed as the parent, so each fiducial hangs under the list
                        // and not directly under this object. The helper returns the instance that
                        // ends up in the list.
                        var newObj = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial, Fiducial>(SessionInstance, loopData, _fieldFiducials);
                        _fieldFiducials.AddInternal(newObj);
                    }
                }

                if (data.DefaultPickupOffset != null)
                {
                    // The existing offset is reloaded in place only if both OID and object type
                    // match. For example, an existing offset with OID 40 and incoming data with
                    // OID 40 and the same type is reloaded, while incoming OID 41 gets a new
                    // instance from the helper.
                    if (_fieldDefaultPickupOffset != null &&
                        _fieldDefaultPickupOffset.OID == data.DefaultPickupOffset.OID &&
                        _fieldDefaultPickupOffset.ObjectType == (ObjectType)data.DefaultPickupOffset.ObjectType_Int)
                    {
                        _fieldDefaultPickupOffset.LoadData(data.DefaultPickupOffset);
                    }
                    else
                    {
                        _fieldDefaultPickupOffset = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PickupOffset, PickupOffset>(SessionInstance, data.DefaultPickupOffset, this);
                    }
                }
                else
                {
                    // Missing pickup offset data clears the child, so DefaultPickupOffset then
                    // returns null.
                    _fieldDefaultPickupOffset = null;
                }
                // initialize Attribute accessor for a Coupler
                _fieldTypeRefId.SetOID(data.TypeRef, SessionInstance);
                // The old resolved type is dropped even if the OID did not change. The next
                // TypeRef access resolves it again.
                _fieldTypeRef = null;

                // Set only after all fields and children have been loaded.
                IsLoaded = true;
            }
        }

        #endregion

        #region Reload

        /// <summary>
        /// Does nothing. The values change only through LoadData or Undo.
        /// </summary>
        public override void Reload()
        {
        }

        #endregion

        #region Public Properties


        #region ID
        /// <summary>
        /// Like the other value properties below, this returns the cached field and makes no server
        /// call. The attributes only describe the property.
        /// </summary>
        [Model(true)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Identifies type equipment for download purposes.  For internal use.")]
        public int ID 
        { get { return _fieldID; } } 
        #endregion


        #region ComponentIsFixed
        [Model(true)]
        [DefaultValue(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.")]
        public bool ComponentIsFixed 
        { get { return _fieldComponentIsFixed; } } 
        #endregion


        #region CycleTime
        /// <summary>
        /// RangeValue declares limits for this value, but neither this getter nor LoadData enforces
        /// them.
        /// </summary>
        [Model(true)]
        [DefaultValue(0)]
        [RangeValue(0, 360000)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        public int CycleTime 
        { get { return _fieldCycleTime; } } 
        #endregion


        #region HeadWaitTime
        [Model(true)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        public int HeadWaitTime 
        { get { return _fieldHeadWaitTime; } } 
        #endregion


        #region Fiducials
        /// <summary>
        /// Returns the list built during the last LoadData, or null if no data has been loaded.
        /// </summary>
        [Model(true)]
        [CollectionType("Fiducial", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Read only.  Link to system-defined collection of fiducials (track-teaching or feeder).")]
        public ListProxy<Fiducial> Fiducials 
        { get { return _fieldFiducials; } } 
        #endregion


        #region OffsetX
        [Model(true)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        public double OffsetX 
        { get { return _fieldOffsetX; } } 
        #endregion


        #region OffsetY
        [Model(true)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        public double OffsetY 
        { get { return _fieldOffsetY; } } 
        #endregion


        #region OffsetZ
        [Model(true)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
        public double OffsetZ 
        { get { return _fieldOffsetZ; } } 
        #endregion


        #region DefaultPickupOffset
        /// <summary>
        /// Null when the last loaded data had no pickup offset.
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Pickup Offset")]
        public PickupOffset DefaultPickupOffset 
        { get { return _fieldDefaultPickupOffset; } } 
        #endregion


        #region TypeRef
        /// <summary>
        /// Resolves the coupler into a type proxy on first access and caches the result until the
        /// next LoadData.
        /// </summary>
        [Model(true)]
        [DefaultValue(null)]
        [PropertyStereoType(PropertyType.Coupler)]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined physical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
        public TapeFixedReserveType TypeRef
        {
            get
            {
                // A cached value is returned without any further lookup.
                if (_fieldTypeRef != null)
                {
                    return _fieldTypeRef;
                }
                // When the coupler holds no OID, null is returned and nothing is cached, so later
                // calls try again.
                if (_fieldTypeRefId.IsLoaded)
                {
                    _fieldTypeRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TapeFixedReserveType>(SessionInstance, _fieldTypeRefId);
                }
                return _fieldTypeRef;
            }
        }
        /// <summary>
        /// Unlike TypeRef, this asks the server every time and does not cache the result.
        /// </summary>
        [Model(false)]
        public TapeFixedReserveType type
        {
            get
            {
                TapeFixedReserveType deserializedValue = null;
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType returnType = null;
                // Tries at most MaxNumberOfRetryAttempts times. The helpers take i by reference,
                // so they can change how many attempts remain. If no attempt succeeds and no
                // helper throws, returnType stays null and the property returns null.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
                {
                    try
                    {
                        // While the service is marked as not alive and the session is not
                        // initializing, an attempt only checks whether the service is alive and
                        // makes no call. A later attempt makes the call.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // OID, ParentId and ServerObjectId together identify this non-server
                            // object on the server.
                            returnType = GetChannel().get_typeNi(OID, ParentId, ServerObjectId);
                            // A successful call marks the service alive again and ends the retry
                            // loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication and socket failures go to the shared error handler so the
                        // loop can retry. Any other exception is logged and rethrown without a
                        // retry.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TapeFixedReserve:ProxyBiz.TapeFixedReserveType type: Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                // A null reply from the server makes the property return null.
                if (returnType != null)
                {
                    deserializedValue = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType, TapeFixedReserveType>(SessionInstance, returnType);
                }
                return deserializedValue;
            }
        }
        #endregion

        #endregion

        #region Methods

        #region GetOffset
        /// <summary>
        /// Asks the server for the offset each time, using the same retry pattern inside a
        /// TransactionScope. If every attempt fails without an exception escaping, the out values
        /// are all zero.
        /// </summary>
        public void GetOffset(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double x = 0;
                double y = 0;
                double z = 0;
                // The out parameters are set to zero before any remote call. The assignments after
                // the loop then always overwrite them with the local values, which are also zero
                // if no call succeeded.
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                GetChannel().GetOffset(OID, ParentId, ServerObjectId, out x, out y, out z);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                    }

                    pdX = (double)x;
                    pdY = (double)y;
                    pdZ = (double)z;
                    // The transaction is committed only after the values are assigned. If an
                    // exception occurs, the scope is disposed without a commit.
                    ts.Commit();
                }
            }
            catch (Exception e)
            {
                // Catches everything thrown in the transaction, including errors from the retry
                // helpers, logs it and rethrows it.
                Logger.DoLog("TapeFixedReserve.GetOffset(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the channel from SessionManager by the name "ITapeFixedReserve" for this object's
        /// session on every call. It does not keep the channel in a field.
        /// </summary>
        private ITapeFixedReserve GetChannel()
        {
            return SessionManager.GetChannel<ITapeFixedReserve>("ITapeFixedReserve", this.SessionInstance);
        }

        #endregion

        #region Public Find methods

        /// <summary>
        /// Wraps InternalFindObject with logging and rethrowing. It matches only this object's own
        /// OID or the hook's result and does not search children; FindObjectDeep does that.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFixedReserve[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                objFound = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The finally block also runs when the search throws. In that case objFound is
                // still null, so "did not find" is logged before the exception is rethrown.
                if (objFound != null)
                {
                    Logger.DoLog("TapeFixedReserve[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("TapeFixedReserve[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objFound;
        }

        /// <summary>
        /// Wraps InternalFindObjectDeep with the same logging pattern as FindObject.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFixedReserve[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                objFound = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog("TapeFixedReserve[{2}].FindObjectDeep({0}) found object type: {1}", nOid,
                        objFound.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("TapeFixedReserve[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objFound;
        }

        /// <summary>
        /// Because InternalGetChildServerObjects is empty, the dictionary is left unchanged. The
        /// count logged at the end includes any entries the caller added beforehand.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFixedReserve[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("TapeFixedReserve[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
                    bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }

        }

        /// <summary>
        /// Checks for null and then delegates. The internal method is empty, so the list comes back
        /// unchanged.
        /// </summary>
        public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Wraps InternalFindServerObject with the same logging and rethrow pattern as FindObject.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFixedReserve[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                objFound = InternalFindServerObject(nServerObjectId);

            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog("TapeFixedReserve[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId,
                        objFound.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("TapeFixedReserve[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return objFound;
        }

        /// <summary>
        /// Wraps InternalIsReferencedInHierarchy. The final log records the result, which is false
        /// when an exception was thrown.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bResult = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFixedReserve[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                bResult = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("TapeFixedReserve[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
            }

            return bResult;
        }

        #region IProxy Members

        /// <summary>
        /// Returns the same channel that GetChannel fetches.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region IUndo Members

        /// <summary>
        /// Only the first entry of the operation is used. The field and the stored value are
        /// swapped, so the operation then holds the value that was replaced. For example, with
        /// CycleTime 200 and a stored value of 150, the field becomes 150 and the operation holds
        /// 200, so a second call restores 200. Each stored value must be a boxed value of the
        /// field's exact type, or the unboxing cast throws InvalidCastException.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            var operation1 = operation[0];
            var id = operation1.Id;
            var oldValue = operation1.Value;
            switch (id)
            {
                case PropertyId.TapeFixedReserve_ID:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldID + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldID;
                        _fieldID = (int)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                case PropertyId.TapeFixedReserve_ComponentIsFixed:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldComponentIsFixed + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldComponentIsFixed;
                        _fieldComponentIsFixed = (bool)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                case PropertyId.TapeFixedReserve_CycleTime:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldCycleTime + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldCycleTime;
                        _fieldCycleTime = (int)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                case PropertyId.TapeFixedReserve_HeadWaitTime:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldHeadWaitTime + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldHeadWaitTime;
                        _fieldHeadWaitTime = (int)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                case PropertyId.TapeFixedReserve_OffsetX:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldOffsetX + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldOffsetX;
                        _fieldOffsetX = (double)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                case PropertyId.TapeFixedReserve_OffsetY:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldOffsetY + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldOffsetY;
                        _fieldOffsetY = (double)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                case PropertyId.TapeFixedReserve_OffsetZ:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + this._fieldOffsetZ + "] Orig Value = [" + oldValue + "].", "Undo");
                    {
                        object objTemp = _fieldOffsetZ;
                        _fieldOffsetZ = (double)oldValue;
                        oldValue = objTemp;
                    }
                    break;
                // Property ids not handled here go to OnCustomUndo, and whatever it returns is
                // written back as the operation's value.
                default:
                    oldValue = OnCustomUndo(id, oldValue);
                    break;
            }
            // Writing back the swapped value is what lets the same operation be applied again to
            // reverse the undo.
            operation1.Value = oldValue;
        }

        #endregion

        #region Internal Always Call Methods

        /// <summary>
        /// Matches only this object's own OID. Otherwise the result comes from
        /// OnInternalFindObject, which may be null.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject objectFound = null;

                objectFound = OnInternalFindObject(nOid);

                return objectFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Checks in this order: this object, the fiducial list (its contents first, then the
        /// list's own OID), the pickup offset, the type reference, and finally the hook. The first
        /// match wins.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objectFound = null;

                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldFiducials != null)
                {
                    objectFound = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldFiducials).InternalFindObjectDeep(nOid);
                    if (objectFound != null)
                    {
                        return objectFound;
                    }
                    if (_fieldFiducials.OID == nOid)
                    {
                        return _fieldFiducials;
                    }
                }
                if (_fieldDefaultPickupOffset != null)
                {
                    objectFound = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldDefaultPickupOffset).InternalFindObjectDeep(nOid);
                    if (objectFound != null)
                    {
                        return objectFound;
                    }
                    if (_fieldDefaultPickupOffset.OID == nOid)
                    {
                        return _fieldDefaultPickupOffset;
                    }
                }
                // Resolves the coupler in the same way as the TypeRef getter, so a deep search
                // caches the type object as a side effect.
                if (_fieldTypeRef == null && _fieldTypeRefId.IsLoaded)
                {
                    _fieldTypeRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TapeFixedReserveType>(SessionInstance, _fieldTypeRefId);
                }
                if (_fieldTypeRef != null)
                {
                    objectFound = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldTypeRef).InternalFindObjectDeep(nOid);
                    if (objectFound != null)
                    {
                        return objectFound;
                    }
                    if (_fieldTypeRef.OID == nOid)
                    {
                        return _fieldTypeRef;
                    }
                }

                objectFound = OnInternalFindObjectDeep(nOid);

                return objectFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Does not compare this object's own id, because it is not a server object. The type
        /// reference is matched by comparing the coupler OID with the server object id, and the
        /// type object itself is not searched further.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objectFound = null;
                if (_fieldFiducials != null)
                {
                    objectFound = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldFiducials).InternalFindServerObject(nServerObjectId);
                    if (objectFound != null)
                    {
                        return objectFound;
                    }
                }
                if (_fieldDefaultPickupOffset != null)
                {
                    objectFound = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldDefaultPickupOffset).InternalFindServerObject(nServerObjectId);
                    if (objectFound != null)
                    {
                        return objectFound;
                    }
                }
                if (_fieldTypeRefId.IsLoaded && _fieldTypeRefId.OID == nServerObjectId)
                {
                    // The type proxy is created here only when the coupler's OID matches, and it
                    // is kept for later TypeRef access.
                    if (_fieldTypeRef == null)
                    {
                        _fieldTypeRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TapeFixedReserveType>(SessionInstance, _fieldTypeRefId);

                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldTypeRef.ObjectType);
                    return _fieldTypeRef;
                }
                objectFound = OnInternalFindServerObject(nServerObjectId);

                return objectFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Empty: this object reports no child server objects.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Empty: this object reports no sub-objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
        }

        /// <summary>
        /// Follows the same order as InternalFindObjectDeep but returns a boolean. Unlike the deep
        /// search, it checks the type reference only if it has already been resolved and never
        /// resolves the coupler itself.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldFiducials != null)
                {
                    if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldFiducials).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldFiducials.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldDefaultPickupOffset != null)
                {
                    if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldDefaultPickupOffset).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldDefaultPickupOffset.OID == nOid)
                    {
                        return true;
                    }
                }
                // An unresolved coupler is skipped, so its OID is not seen here until TypeRef or a
                // search has resolved it.
                if (_fieldTypeRef != null)
                {
                    if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldTypeRef).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldTypeRef.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TapeFixedReserve.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion

        #endregion
    }
}
