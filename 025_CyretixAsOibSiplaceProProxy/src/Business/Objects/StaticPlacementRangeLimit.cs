/*
 * Holds two read-only edge offsets taken from a data contract, ties the object to a parent and
 * registers it in the session's object caches. Data enters through LoadData, or through
 * LoadDataFromBase when the contract's type matches. LoadData remaps negative OIDs through the
 * session's MapOids table, copies the offsets, marks the object as a resource object and caches it
 * by OID. The public lookup methods wrap their Internal counterparts with logging and rethrow. The
 * Internal versions first compare against this object's OID and then defer to the On* hooks.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Using Statements
    using Architecture.Attributes;
    using Architecture.BaseClasses;
    using Architecture.Interfaces;
    using Architecture.Objects;
    using Architecture.Rollback;
    using Architecture.Types;
    using Common.Proxy.Logging;
    using Types;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    #endregion

    [Serializable]
    public sealed class StaticPlacementRangeLimit
        : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// The session instance is restored before anything else because both the cache
        /// registration and the parent restoration below depend on the session. Only resource
        /// objects are re-registered in the static non-server cache under their OID.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            //Set the session object first after de-serialization
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        #region Fields

        /// <summary>
        /// Backing value for LeadingEdgeOffset. It is written only in LoadData and stays 0 until
        /// data is loaded.
        /// </summary>
        private Double _fieldLeadingEdgeOffset = 0;
        /// <summary>
        /// Backing value for TrailingEdgeOffset. It is written only in LoadData and stays 0 until
        /// data is loaded.
        /// </summary>
        private Double _fieldTrailingEdgeOffset = 0;
        #endregion

        #region Constructors & destructor

        /// <summary>
        /// Creates an instance with no parent, no session argument and no loaded data, so both
        /// offsets remain 0.
        /// </summary>
        internal StaticPlacementRangeLimit()
        {
        }

        /// <summary>
        /// The parent is set before LoadData runs, so the object is already attached when it is
        /// cached under its OID. It is then registered with the parent as a sub-object.
        /// </summary>
        internal StaticPlacementRangeLimit(Contracts.Data.Business.Objects.StaticPlacementRangeLimit data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, false);

            LoadData(data);

            // Register the object to the server object cache of this session object.
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// No data contract is given here, yet the object is still flagged as loaded. Its offsets
        /// therefore stay 0, and no OID is set by this constructor.
        /// </summary>
        internal StaticPlacementRangeLimit(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Unlike the data-less constructor, _aid is assigned after LoadData. LoadData itself sets
        /// IsLoaded, so it is not set again here.
        /// </summary>
        internal StaticPlacementRangeLimit(Contracts.Data.Business.Objects.StaticPlacementRangeLimit data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }


        #endregion

        /// <summary>
        /// The contract is converted with "as", so a contract of another type, or null, is ignored
        /// without any error and leaves the object unchanged.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var dataDevivative = data as Contracts.Data.Business.Objects.StaticPlacementRangeLimit;
            if (dataDevivative != null)
            {
                LoadData(dataDevivative);
            }
        }

        /// <summary>
        /// data must not be null, because its OID is read for the log message before any check. The
        /// whole load runs under LockObject, so concurrent loads of the same object are serialised.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.StaticPlacementRangeLimit data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading StaticPlacementRangeLimit with OID: {0}", data.OID);

                if (IsLoaded &&
                    IsResourceObject)
                    return;

                // IsLoaded is cleared for the duration of the load. If any step below throws, the
                // flag stays false.
                IsLoaded = false;
                // A negative OID that is present in MapOids is replaced, and the contract itself
                // is modified in place. For example, if MapOids maps -5 to 1200, data.OID becomes
                // 1200 and the object is cached under 1200. A negative OID that is not in the map
                // is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                _fieldLeadingEdgeOffset = data.LeadingEdgeOffset;
                _fieldTrailingEdgeOffset = data.TrailingEdgeOffset;

                base.LoadData(data);

                // The object is marked as a resource object before it is added to the session
                // cache. This is what makes later LoadData calls return early.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                IsLoaded = true;
            }
        }

        public override void Reload()
        {

        }

        [DefaultValue(0)]
        [Documentation("The offset of the leading edge relative to the station origin")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double LeadingEdgeOffset
        {
            get
            {
                return _fieldLeadingEdgeOffset;
            }
        }

        [DefaultValue(0)]
        [Documentation("The offset of the trailing edge relative to the station origin")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double TrailingEdgeOffset
        {
            get
            {
                return _fieldTrailingEdgeOffset;
            }
        }

        #region Private Methods

        /// <summary>
        /// Asks the SessionManager for a service channel typed to the contract interface, selected
        /// by the interface name and this object's session. IProxy.GetProxy returns this channel.
        /// </summary>
        private Contracts.Service.Business.Objects.IStaticPlacementRangeLimit GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IStaticPlacementRangeLimit>("IStaticPlacementRangeLimit", SessionInstance);
        }

        Object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        /// <summary>
        /// The start message is written only at debug level, but the outcome is always logged. If
        /// the internal lookup throws, the error is logged, the finally block then reports "did not
        /// find" because foundObject is still null, and the exception is rethrown.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StaticPlacementRangeLimit[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StaticPlacementRangeLimit[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StaticPlacementRangeLimit[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Follows the same logging and rethrow pattern as FindObject, but delegates to the deep
        /// search.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StaticPlacementRangeLimit[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StaticPlacementRangeLimit[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StaticPlacementRangeLimit[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// The null check comes before any logging, so a null dictionary throws without a log
        /// entry. The final count is that of the whole dictionary, so it includes any entries the
        /// caller had already added.
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StaticPlacementRangeLimit[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StaticPlacementRangeLimit[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// The argument is validated first, and only failures are logged.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Follows the same logging and rethrow pattern as FindObject. The search for a server
        /// object ID is delegated entirely to InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StaticPlacementRangeLimit[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("StaticPlacementRangeLimit[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StaticPlacementRangeLimit[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// The result is logged in the finally block. If the check throws, the logged value is
        /// false even though the exception is rethrown.
        /// </summary>
        public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
            var bIsReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StaticPlacementRangeLimit[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                bIsReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StaticPlacementRangeLimit[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
            }

            return bIsReferenced;
        }

        /// <summary>
        /// Only the first entry of the operation is used. Its stored value is passed through
        /// OnCustomUndo, and the result is written back into that entry. No field of this object is
        /// changed here, and both offsets have getters only.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            var undoProperty = operation[0];
            var propId = undoProperty.Id;
            var oldValue = undoProperty.Value;
            oldValue = OnCustomUndo(propId, oldValue);
            undoProperty.Value = oldValue;
        }

        /// <summary>
        /// An exact OID match returns this object without consulting the hook. Any other ID is
        /// handed to OnInternalFindObject, which may return null.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject foundObject = null;
                foundObject = OnInternalFindObject(nOid);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks this object's OID first and then asks OnInternalFindObjectDeep, the same order
        /// that InternalFindObject uses.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }

                foundObject = OnInternalFindObjectDeep(nOid);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other Internal lookups, this one makes no OID comparison on the object
        /// itself. The server object ID goes straight to OnInternalFindServerObject.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject foundObject = null;
                foundObject = OnInternalFindServerObject(nServerObjectId);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds no entries, so the dictionary passed by GetChildServerObjects comes back unchanged.
        /// </summary>
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
        }

        /// <summary>
        /// Leaves childObjects unchanged.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        /// <summary>
        /// A match on this object's own OID counts as referenced. Otherwise the answer comes from
        /// OnInternalIsReferencedInHierarchy.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticPlacementRangeLimit.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }
}
