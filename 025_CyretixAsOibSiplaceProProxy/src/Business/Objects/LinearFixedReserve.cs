/*
 * Holds a client-side copy of one linear fixed reserve and keeps it in step with the session's
 * object graph. LoadData fills the fields from a transmitted data contract while holding the
 * instance lock, registers the object in the session's static non-server cache, and builds the
 * fiducial list and pickup-offset child. The type reference is kept only as a coupler and is
 * resolved on first use. The public properties are read-only, so the fields change only through a
 * load or through IUndo.Undo, which swaps a stored value with the current one. The FindObject
 * family and IsReferencedInHierarchy wrap Internal* helpers that check this object, the type
 * reference, the fiducials and the pickup offset in that order before falling back to On* hooks.
 * GetOffset is the one live service call, made through a channel inside a transaction with
 * retries.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using System.Drawing;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Linear Reserve supports single row feeders like the 16, 12, or 8 mm Combo Feeders. If components are
    /// repeatedly misused, the ongoing error will cause the associated feeder to be skipped on the worklist.
    /// 
    /// For use with dual-head systems (e.g., SIPLACE HS and HF machines).
    /// </summary>
    [Serializable]
    public sealed class LinearFixedReserve : NonServerObjectBase, IDeserializationCallback, IUndo, IProxy
    {
        /// <summary>
        /// Runs once the formatter has rebuilt the object graph. It attaches this instance to the
        /// session exposed by Session.InitializingSessionForDeserialization, puts it back into that
        /// session's static cache when it counts as a resource object, and then restores parent
        /// links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
            // When no initializing session is set, cache registration is skipped, but
            // SetParentsAfterDeserialization below still runs.
            if (_session != null)
            {
                if (this.IsResourceObject == true)
                {
                    // The cache is keyed by OID, as in the registration LoadData makes, so session
                    // lookups by OID reach this instance again.
                    _session.ObjectCache.AddStaticNonServer(this.OID, this);
                }
            }
            SetParentsAfterDeserialization();
        }

        #region members

        /// <summary>
        /// Read-only.  Identifies type equipment for download purposes.  For internal use.
        /// </summary>        
        [DefaultValue(0)]
        [Documentation("Read-only.  Identifies type equipment for download purposes.  For internal use.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ID
        {
            get { return _fieldID; }
        }
        /// <summary>
        /// None of the backing fields below has a setter; LoadData and IUndo.Undo are the only code
        /// in this class that writes them, so each one holds its initializer value until the first
        /// load.
        /// </summary>
        private int _fieldID = 0;

        /// <summary>
        /// True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.        /// </summary>        
        [DefaultValue(false)]
        [Documentation("True ensures component remains with assigned feeder (and assigned order from left to right in the feeder) after optimization. Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool ComponentIsFixed
        {
            get { return _fieldComponentIsFixed; }
        }
        private bool _fieldComponentIsFixed = false;

        /// <summary>
        /// Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.        /// </summary>        
        [RangeValue(0, 360000)]
        [DefaultValue(0)]
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CycleTime
        {
            get { return _fieldCycleTime; }
        }
        /// <summary>
        /// Neither LoadData nor Undo consults the RangeValue attribute; both store the incoming int
        /// exactly as given.
        /// </summary>
        private int _fieldCycleTime = 0;

        /// <summary>
        /// Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.        /// </summary>        
        [DefaultValue(0)]
        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int HeadWaitTime
        {
            get { return _fieldHeadWaitTime; }
        }
        private int _fieldHeadWaitTime = 0;

        /// <summary>
        /// Use Type object property to maintain a connection to a 'type' object, which generally defined physical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).        /// </summary>        
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined physical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public LinearReserveType TypeRef
        {
            get
            {
                // A resolved type object is reused; LoadData sets this field back to null on each
                // load, so the next read resolves the coupler again.
                if (_fieldTypeRef != null)
                {
                    return _fieldTypeRef;
                }

                // The coupler is resolved only once it reports IsLoaded, which follows SetOID in
                // LoadData. Until then the getter returns null and tries again on the next read.
                if (_fieldTypeRefId.IsLoaded)
                {
                    // Turns the coupler's OID into a server object through the session helper and
                    // caches the result, so later reads return it without another lookup.
                    _fieldTypeRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<LinearReserveType>(SessionInstance, _fieldTypeRefId);
                }

                
                return _fieldTypeRef;
            }
        }

        private LinearReserveType _fieldTypeRef;
        /// <summary>
        /// Readonly, so one coupler lives as long as this instance; each load only updates its OID
        /// through SetOID rather than replacing it.
        /// </summary>
        private readonly Coupler _fieldTypeRefId = new Coupler();

        /// <summary>
        /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)        /// </summary>        
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetX
        {
            get { return _fieldOffsetX; }
        }
        /// <summary>
        /// The offset fields reflect loaded data only; GetOffset asks the service for current
        /// values and does not write them back here.
        /// </summary>
        private double _fieldOffsetX = 0.0;

        /// <summary>
        /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)        /// </summary>        
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetY
        {
            get { return _fieldOffsetY; }
        }
        private double _fieldOffsetY = 0.0;

        /// <summary>
        /// Offset Z vector relative to the parent object.  Default: 0.0 mm        /// </summary>        
        [DefaultValue(0)]
        [Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZ
        {
            get { return _fieldOffsetZ; }
        }
        private double _fieldOffsetZ = 0.0;

        /// <summary>
        /// Read only.  Link to system-defined collection of fiducials (track-teaching or feeder).        /// </summary>        
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Read only.  Link to system-defined collection of fiducials (track-teaching or feeder).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [CollectionType("Fiducial", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        public ListProxy<Fiducial> Fiducials
        {
            // Partial propertys just get/set data members...
            get { return _fieldFiducials; }
        }
        /// <summary>
        /// Stays null until the first LoadData; every load then replaces it with a new list. The
        /// search helpers check it for null before use.
        /// </summary>
        private ListProxy<Fiducial> _fieldFiducials;

        /// <summary>
        /// Pickup Offset        /// </summary>        
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Pickup Offset")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public PickupOffset DefaultPickupOffset
        {
            // Partial propertys just get/set data members...
            get { return _fieldDefaultPickupOffset; }
        }
        /// <summary>
        /// Kept across reloads when the incoming OID and object type match, otherwise replaced;
        /// null when the data carries no pickup offset.
        /// </summary>
        private PickupOffset _fieldDefaultPickupOffset;

        /// <summary>
        /// Color of the reserve instance        /// </summary>        
        [DefaultValue(null)]
        [Documentation("Color of the reserve instance")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            get { return _fieldColor; }
        }
        /// <summary>
        /// Color is a struct, so before any load this holds default(Color), the empty color, even
        /// though the attribute above says null.
        /// </summary>
        private Color _fieldColor;

        #endregion members

        #region constructors and initialization

        /// <summary>
        /// Creates an instance with no session, parent or data; nothing here sets an OID or marks
        /// the object loaded.
        /// </summary>
        internal LinearFixedReserve()
            : base()
        {
        }

        /// <summary>
        /// Sets the parent first and loads the data next, which assigns the OID. The parent's
        /// sub-object cache entry is therefore made for an object that already carries its OID and
        /// field values.
        /// </summary>
        internal LinearFixedReserve(Contracts.Data.Business.Objects.LinearFixedReserve data, IObject parent, Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            this.LoadData(data);
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds an instance from an association id alone. No data fields are filled, yet IsLoaded
        /// is set to true, so the object counts as loaded while the times, offsets and collections
        /// keep their defaults.
        /// </summary>
        internal LinearFixedReserve(IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            _aid = aid;
            this.IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same order as the data constructor, plus the association id. _aid is assigned only after
        /// LoadData has finished, so the load runs before the id is stored.
        /// </summary>
        internal LinearFixedReserve(Contracts.Data.Business.Objects.LinearFixedReserve data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            this.LoadData(data);
            _aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }

        #endregion constructors and initialization

        #region LoadData
        /// <summary>
        /// Process data from object base.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // If the base object is a different contract type, the as-cast yields null and the
            // call does nothing, leaving every field unchanged.
            Contracts.Data.Business.Objects.LinearFixedReserve d = data as Contracts.Data.Business.Objects.LinearFixedReserve;

            if (d != null)
            {
                LoadData(d);
            }
        }

        /// <summary>
        /// Utilize transmitted data to populate object data members.
        /// </summary>
        /// <remarks>
        /// This method is used by the Session class while building the branch to populate the various data members of this class instance.  That a stub instance 
        /// is created and added to the parent branch is critical when constructing neighboring branches to ensure all relationships are maintained.  This method 
        /// is responsible for populating the data members required to generate the object's Id and to ensure the parent id is maintained.  This method must NOT throw 
        /// exceptions because the Session.OptimizeBranch() and Session.BuildBranch() are counting on process the union of all branches to satisfy all association;
        /// therefore, exception handling is handled by the caller.  This method should be called within a lock such that populating the data members occurs 
        /// atomically.
        /// </remarks>
        internal void LoadData(Contracts.Data.Business.Objects.LinearFixedReserve data)
        {
            // Holds the instance lock for the whole load, so two loads on the same object cannot
            // interleave. The property getters do not take this lock. Monitor.Exit in finally
            // releases it on the early return and on exceptions too.
            object lockObject = this.LockObject;
            Monitor.Enter(lockObject);
            try
            {
                Logger.DoLog("Loading LinearFixedReserve with OID: {0}", data.OID);
                // A loaded resource object is treated as settled: any later load returns here and
                // leaves every field, the fiducials and the pickup offset as they were.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                // IsLoaded is cleared while the fields are rewritten and set again only at the
                // end, so an exception partway through leaves the object marked as not loaded.
                IsLoaded = false;

                // A negative OID is looked up in the session's MapOids and, if found, replaced on
                // the data contract itself, so the caller's data object changes as well. For
                // example, with MapOids[-5] = 120, data.OID becomes 120 and this instance takes
                // OID 120; an unmapped -5 is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
                _fieldID = data.ID;
                _fieldComponentIsFixed = data.ComponentIsFixed;
                _fieldCycleTime = data.CycleTime;
                _fieldHeadWaitTime = data.HeadWaitTime;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldOffsetZ = data.OffsetZ;
                _fieldColor = data.Color;
                // Base loading runs after this class's own fields are copied and before the object
                // is marked as a resource and cached.
                base.LoadData(data);
                // Each completed load marks the object as a resource. That mark is what makes the
                // early return above apply to every later load.
                this.SetAsResourceObject();
                // Registration happens after SetOid, so the cache key is the mapped OID whenever a
                // mapping applied.
                SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);

                // Partial propertys just get/set data members...
                _fieldTypeRefId.SetOID(data.TypeRef, SessionInstance);
                // Only the link is stored. The object is resolved later by the TypeRef getter or
                // by InternalFindObjectDeep or InternalFindServerObject.
                _fieldTypeRef = null; // create on demand only

                // Partial propertys just get/set data members...
                _fieldFiducials = new ListProxy<Fiducial>(SessionInstance, (IObject)this, false, false);
                // When the data carries no fiducials, the freshly created list simply stays empty,
                // so Fiducials is not null after a load that gets this far.
                if (data.Fiducials != null)
                {
                    foreach (Contracts.Data.Business.Objects.Fiducial OfieldRowData in data.Fiducials)
                    {
                        // Each row goes through the session helper, which may return an instance
                        // the session already holds rather than a new one; the new list is passed
                        // along with it.
                        Fiducial index = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.Fiducial,Fiducial>(SessionInstance, OfieldRowData, _fieldFiducials);
                        // Rows are added one at a time in the order they appear in data.Fiducials.
                        _fieldFiducials.AddInternal(index, -1);
                    }
                }

                // Partial propertys just get/set data members...
                if (data.DefaultPickupOffset != null)
                {
                    // The current child is kept only when both its OID and its object type match
                    // the incoming data; it is then reloaded in place, so anything holding the
                    // same instance sees the new values. For example, a current offset with OID 40
                    // and incoming OID 40 of the same type is reloaded, while incoming OID 41
                    // produces a different object.
                    if (_fieldDefaultPickupOffset != null && _fieldDefaultPickupOffset.OID == data.DefaultPickupOffset.OID && _fieldDefaultPickupOffset.ObjectType == (ObjectType)data.DefaultPickupOffset.ObjectType_Int)
                    {   // reload same object
                        _fieldDefaultPickupOffset.LoadData(data.DefaultPickupOffset);
                    }
                    else
                    {   // load new
                        // Otherwise the helper supplies a pickup offset with this reserve as
                        // parent, and it replaces the previous one.
                        _fieldDefaultPickupOffset = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.PickupOffset,PickupOffset>(SessionInstance, data.DefaultPickupOffset, this, false);
                    }
                }
                else
                {
                    // Absent data clears the child, so DefaultPickupOffset returns null after this
                    // load.
                    _fieldDefaultPickupOffset = null;
                }

                IsLoaded = true;
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }
        #endregion LoadData

        public override void Reload()
        {

        }

        /// <summary>
        /// Public wrapper that adds a start log when debug logging is on, an error log with
        /// rethrow, and an outcome log. The search itself is InternalFindObject, which compares
        /// only this object's own OID before calling the hook.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject objRefHandle = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFixedReserve[{1}]:FindObject({0})", nOid, this.OID);
            }

            try
            {
                objRefHandle = InternalFindObject(nOid);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

            finally
            {
                // This finally block also runs after an exception. In that case objRefHandle is
                // still null, so "did not find" is logged before the exception propagates.
                if (objRefHandle != null)
                {
                    Logger.DoLog("LinearFixedReserve[{2}].FindObject({0}) found object type: {1}", nOid, objRefHandle.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("LinearFixedReserve[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            return objRefHandle;
        }

        /// <summary>
        /// Same wrapper pattern as FindObject, but it delegates to the deep search, which also
        /// walks the type reference, the fiducials and the pickup offset.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objRefHandle = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFixedReserve[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }

            try
            {
                objRefHandle = InternalFindObjectDeep(nOid);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

            finally
            {
                if (objRefHandle != null)
                {
                    Logger.DoLog("LinearFixedReserve[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objRefHandle.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("LinearFixedReserve[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return objRefHandle;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try, so a missing dictionary throws
            // ArgumentNullException without the error log. The finally log reads
            // dictServerObjects.Count and relies on this check having passed.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFixedReserve[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }

            try
            {
                // The internal helper adds nothing, so the count logged below is whatever the
                // caller's dictionary already held.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

            finally
            {
                Logger.DoLog("LinearFixedReserve[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Same guard as above; the delegated helper adds no sub objects, so the list comes
            // back unchanged.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Delegates to InternalFindServerObject, which searches by server object id through the
        /// type-reference coupler, the fiducials and the pickup offset.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objRefHandle = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFixedReserve[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }

            try
            {
                objRefHandle = InternalFindServerObject(nServerObjectId);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

            finally
            {
                if (objRefHandle != null)
                {
                    Logger.DoLog("LinearFixedReserve[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objRefHandle.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("LinearFixedReserve[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            return objRefHandle;
        }

        /// <summary>
        /// Reports whether nOid is this object or anything below it. The result is logged in
        /// finally even when an exception is rethrown, and in that case false is logged.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool isReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LinearFixedReserve[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }

            try
            {
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

            finally
            {
                Logger.DoLog("LinearFixedReserve[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, this.OID);
            }

            return isReferenced;
        }

        #region IUndo

        /// <summary>
        /// Undo swaps rather than overwrites. The stored value goes into the field, and the field's
        /// previous value is written back into the operation, so applying the same operation again
        /// reverses it. For example, with CycleTime 200 and a stored 150, the field becomes 150 and
        /// op.Value becomes 200.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only operation[0] is read, and only it receives the swapped value.
            UndoProperty op = operation[0];
            PropertyId propertyId = op.Id;

            object value = op.Value;

            // Each case unboxes op.Value to the field's exact type, so a boxed value of another
            // type, such as an int for OffsetX, throws InvalidCastException.
            switch (propertyId)
            {
                case PropertyId.LinearFixedReserve_ID:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldID + "] Orig Value = [" + value + "].", "Undo");
                    // The old value is boxed before the field changes so it can be handed back
                    // through op.Value.
                    object lfr_ID = _fieldID;
                    _fieldID = (System.Int32)value;
                    value = lfr_ID;
                    break;

                case PropertyId.LinearFixedReserve_ComponentIsFixed:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentIsFixed.ToString() + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_ComponentIsFixed = _fieldComponentIsFixed;
                    _fieldComponentIsFixed = (System.Boolean)value;
                    value = lfr_ComponentIsFixed;
                    break;

                case PropertyId.LinearFixedReserve_CycleTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCycleTime + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_CycleTime = _fieldCycleTime;
                    _fieldCycleTime = (System.Int32)value;
                    value = lfr_CycleTime;
                    break;

                case PropertyId.LinearFixedReserve_HeadWaitTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldHeadWaitTime + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_HeadWaitTime = _fieldHeadWaitTime;
                    _fieldHeadWaitTime = (System.Int32)value;
                    value = lfr_HeadWaitTime;
                    break;

                case PropertyId.LinearFixedReserve_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_OffsetX = _fieldOffsetX;
                    _fieldOffsetX = (System.Double)value;
                    value = lfr_OffsetX;
                    break;

                case PropertyId.LinearFixedReserve_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_OffsetY = _fieldOffsetY;
                    _fieldOffsetY = (System.Double)value;
                    value = lfr_OffsetY;
                    break;

                case PropertyId.LinearFixedReserve_OffsetZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_OffsetZ = _fieldOffsetZ;
                    _fieldOffsetZ = (System.Double)value;
                    value = lfr_OffsetZ;
                    break;

                case PropertyId.LinearFixedReserve_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
                    object lfr_Color = _fieldColor;
                    _fieldColor = (System.Drawing.Color)value;
                    value = lfr_Color;
                    break;

                // Any other property id goes to OnCustomUndo, and its return value is stored back
                // just like the swapped values above.
                default:
                    value = OnCustomUndo(propertyId, value);
                    break;
            }

            // Writes the pre-undo value into the operation so the same operation can later be
            // applied in the other direction.
            op.Value = value;
        }
        #endregion IUndo

        #region FindObject helper methods...

        /// <summary>
        /// Shallow search: it matches only this object's OID and never looks into the type
        /// reference, fiducials or pickup offset. Any other id is left to the OnInternalFindObject
        /// hook.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }

                // not found, call custom hook incase we want to add our own in future.
                IObject foundObj = null;
                foundObj = OnInternalFindObject(nOid);
                return foundObj;
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objRefHandle = null;

                if (this.OID == nOid)
                {
                    return this;
                }

                // The deep search first resolves a pending type reference, so a TypeRef that was
                // never read is still searched once its coupler is loaded.
                if (_fieldTypeRef == null && _fieldTypeRefId.IsLoaded)
                {
                    _fieldTypeRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<LinearReserveType>(SessionInstance, _fieldTypeRefId);
                }

                if (_fieldTypeRef != null)
                {
                    // Each child is searched below itself first and then compared by its own OID.
                    // The first match wins, in the order type reference, fiducials, pickup offset,
                    // then the hook.
                    objRefHandle = _fieldTypeRef.InternalFindObjectDeep(nOid);
                    if (objRefHandle != null)
                    {
                        return objRefHandle;
                    }
                    if (_fieldTypeRef.OID == nOid)
                    {
                        return _fieldTypeRef;
                    }
                }

                if (_fieldFiducials != null)
                {
                    objRefHandle = _fieldFiducials.InternalFindObjectDeep(nOid);
                    if (objRefHandle != null)
                    {
                        return objRefHandle;
                    }
                    // The fiducial list has an OID of its own and can itself be the result, not
                    // only the fiducials inside it.
                    if (_fieldFiducials.OID == nOid)
                    {
                        return _fieldFiducials;
                    }
                }

                if (_fieldDefaultPickupOffset != null)
                {
                    objRefHandle = _fieldDefaultPickupOffset.InternalFindObjectDeep(nOid);
                    if (objRefHandle != null)
                    {
                        return objRefHandle;
                    }
                    if (_fieldDefaultPickupOffset.OID == nOid)
                    {
                        return _fieldDefaultPickupOffset;
                    }
                }

                // not found, call custom hook incase we want to add our own in future.
                objRefHandle = OnInternalFindObjectDeep(nOid);
                return objRefHandle;
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Compares the server object id with the coupler's stored OID without resolving the type
        /// reference; the object is created only when the id matches.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objRefHandle = null;

                if (_fieldTypeRefId.IsLoaded && _fieldTypeRefId.OID == nServerObjectId)
                {
                    if (_fieldTypeRef == null)
                    {
                        _fieldTypeRef = ObjectInstanceHelper.GetOrCreateServerFromCoupler<LinearReserveType>(SessionInstance, _fieldTypeRefId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldTypeRef.ObjectType);
                    return _fieldTypeRef;
                }

                // The fiducials and then the pickup offset are asked. This object's own OID is
                // never compared in this search.
                if (_fieldFiducials != null)
                {
                    objRefHandle = _fieldFiducials.InternalFindServerObject(nServerObjectId);
                    if (objRefHandle != null)
                    {
                        return objRefHandle;
                    }
                }

                if (_fieldDefaultPickupOffset != null)
                {
                    objRefHandle = _fieldDefaultPickupOffset.InternalFindServerObject(nServerObjectId);
                    if (objRefHandle != null)
                    {
                        return objRefHandle;
                    }
                }

                objRefHandle = OnInternalFindServerObject(nServerObjectId);
                return objRefHandle;
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Empty: this object contributes no server objects, so the caller's dictionary is left as
        /// it was.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // no children server objects
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            // no sub objects
        }

        /// <summary>
        /// This check uses the type reference only if it has already been resolved. An unresolved
        /// coupler is not inspected, so an id reachable only through it gives false unless the
        /// OnInternalIsReferencedInHierarchy hook says otherwise.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }

                if (_fieldTypeRef != null)
                {
                    if (_fieldTypeRef.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldTypeRef.OID == nOid)
                    {
                        return true;
                    }
                }

                if (_fieldFiducials != null)
                {
                    if (_fieldFiducials.InternalIsReferencedInHierarchy(nOid))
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
                    if (_fieldDefaultPickupOffset.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldDefaultPickupOffset.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }

            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion FindObject helper methods...

        #region methods

        /// <summary>
        /// Gets the offset of the fixed reserve instance. Offsets of Reserve visual objects
        /// are static.
        /// </summary>
        /// <param name="pdX">X component of offset</param>
        /// <param name="pdY">Y component of offset.</param>
        /// <param name="pdZ">Z component of offset</param>
        public void GetOffset(out double pdX, out double pdY, out double pdZ)
        {
            // Fetches the offset from the service rather than from OffsetX, OffsetY and OffsetZ,
            // inside a transaction scope that is committed after the retry loop. Any exception is
            // logged and rethrown, and the scope is then disposed without a commit.
            try
            {
                // The locals start at zero because they are read after the loop even when no call
                // succeeded; the out parameters are zeroed because C# requires them to be assigned
                // before the method returns. If no attempt succeeds, the caller receives 0, 0, 0.
                double 
                    pdXout = 0,
                    pdYout = 0,
                    pdZout = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // Tries up to MaxNumberOfRetryAttempts times. Communication and socket
                    // exceptions go to HandleCommunicationError and the loop goes on; any other
                    // exception leaves both the loop and the scope. The helpers get the counter by
                    // ref and may change it, which changes how many attempts remain: with 3
                    // attempts and a helper that sets i to 3, the loop ends with no further calls.
                    for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // While the service is marked not alive and the session is not
                            // initializing, no call is made; the alive check runs, and the
                            // iteration counts as an attempt unless the helper moves i.
                            if ((!this.SessionInstance.IsServiceAlive) && (!this.SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                                continue;
                            }
                            // The call passes this object's OID together with its parent id and
                            // server object id.
                            this.GetChannel().GetOffset(this.OID, this.ParentId, this.ServerObjectId, out pdXout, out pdYout, out pdZout);
                            // A completed call marks the service alive again and leaves the loop
                            // at once.
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }

                        catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance); }

                        catch (System.Net.Sockets.SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance); }

                        catch (Exception) { throw; }
                    }
                    pdX = pdXout;
                    pdY = pdYout;
                    pdZ = pdZout;
                    // The commit runs after the loop whether or not any attempt succeeded.
                    scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("LinearFixedReserve.GetOffset(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion methods

        /// <summary>
        /// Gets a reference to the service channel.
        /// </summary>
        /// <returns>A service channel.</returns>
        private Contracts.Service.Business.Objects.ILinearFixedReserve GetChannel()
        {
            // The channel is looked up by contract name for this instance's session on every call;
            // the object keeps no reference to it.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.ILinearFixedReserve>("ILinearFixedReserve", this.SessionInstance);
        }

        /// <summary>
        /// Exposes the raw proxy associated with this instance.
        /// </summary>
        /// <returns>The raw proxy instance.</returns>
        object IProxy.GetProxy()
        {
            // Returns the service channel, not this object, obtained afresh through GetChannel on
            // each call.
            return this.GetChannel();
        }
    }
}
