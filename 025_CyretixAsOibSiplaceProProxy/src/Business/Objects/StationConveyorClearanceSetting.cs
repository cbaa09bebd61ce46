/*
 * A client-side proxy for one conveyor clearance setting, holding a sub id, a discrete-or-range
 * flag, a Z setting and a Z range. The values come only from a data contract and are read-only
 * afterwards. LoadData copies the fields under a lock and maps negative OIDs through the session.
 * It then marks the object as a resource and registers it in the session's static non-server
 * cache. After deserialization the session is rebound, resource instances are re-cached and
 * sub-object parents restored. Lookup methods log around Internal* versions, which check this
 * object's own OID before handing off to the On* hooks.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using Server = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business;
#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Proxy for the server class <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationConveyorClearanceSetting" /> and the data contract <see cref="Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorClearanceSetting" />.
    /// </summary>

    [Serializable]
    public sealed class StationConveyorClearanceSetting : NonServerObjectBase, IProxy, IUndo, IDeserializationCallback
    {
        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session is bound first because the cache step below reads _session and would
            // otherwise see no session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Add only Resource Instances to the cache
            if (_session != null && IsResourceObject)
            {
                // Only resource instances are re-cached here, matching the registration LoadData
                // performs under the same OID.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Set Parent of Sub Objects
            SetParentsAfterDeserialization();
        }

        #endregion

        #region Private Fields

        private Int32 _fieldSubId = 0;

        private Boolean _fieldIsDiscreteSetting = false;

        /// <summary>
        /// Starts at 20 to match the DefaultValue(20) on ClearanceZSetting; the other fields
        /// likewise start at their declared defaults.
        /// </summary>
        private Double _fieldClearanceZSetting = 20;

        private Double _fieldClearanceZRange = 0;
        #endregion

        /// <summary>
        /// Leaves the session, parent and OID unset and IsLoaded untouched, so the fields keep
        /// their initial defaults until LoadData runs.
        /// </summary>
        internal StationConveyorClearanceSetting()
        {
        }
        #region Construction

        /// <summary>
        /// The parent is set before loading, and registration with the parent's sub-object cache
        /// comes last, after LoadData has set the OID.
        /// </summary>
        internal StationConveyorClearanceSetting(Data.Business.Objects.StationConveyorClearanceSetting data,
            IObject parent, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Marked loaded without any data, so SubId 0, IsDiscreteSetting false, ClearanceZSetting
        /// 20 and ClearanceZRange 0 stand as the values. If this instance is also a resource
        /// object, a later LoadData returns early.
        /// </summary>
        internal StationConveyorClearanceSetting(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the data constructor, but _aid is assigned after LoadData and before
        /// registration in the parent's cache.
        /// </summary>
        internal StationConveyorClearanceSetting(Data.Business.Objects.StationConveyorClearanceSetting data,
            IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region Load

        internal override void LoadDataFromBase(Data.Architecture.BaseClasses.ObjectBase data)
        {
            // A null argument or a contract of another type makes the cast return null, and the
            // call then does nothing.
            Data.Business.Objects.StationConveyorClearanceSetting d = data as Data.Business.Objects.StationConveyorClearanceSetting;
            if (d != null)
            {
                LoadData(d);
            }
        }

        /// <summary>
        /// Runs entirely under LockObject, so concurrent loads of the same instance are serialized.
        /// data must not be null, since data.OID is read before any check.
        /// </summary>
        internal void LoadData(Data.Business.Objects.StationConveyorClearanceSetting data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading StationConveyorClearanceSetting with OID: {0}", data.OID);

                // A resource object that has finished loading is never overwritten; repeated loads
                // return here without copying anything.
                if ((IsLoaded) && IsResourceObject)
                {
                    return;
                }

                // Cleared for the duration of the copy and set again only at the end. If anything
                // below throws, the instance stays marked as not loaded.
                IsLoaded = false;
                if (data.OID < 0)
                {
                    // Negative OIDs are looked up in the session's MapOids, and the passed
                    // contract itself is rewritten. For example, with -5 mapped to 1234, both
                    // data.OID and this object's OID become 1234; an unmapped negative OID is kept
                    // as is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                _fieldSubId = data.SubId;
                _fieldIsDiscreteSetting = data.IsDiscreteSetting;
                _fieldClearanceZSetting = data.ClearanceZSetting;
                _fieldClearanceZRange = data.ClearanceZRange;

                // Load the data for the base objects
                base.LoadData(data);

                // Set as Resource Object and add to static cache
                SetAsResourceObject();
                // Registered under the OID set above, so a remapped object is cached under its
                // mapped id rather than the negative one.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Intentionally empty: values change only through LoadData, and for a loaded resource
        /// object not at all.
        /// </summary>
        public override void Reload()
        {
        }

        #endregion

        #region Public Properties

        [DefaultValue(0)]
        [Documentation("Contains a restriction element, that is used whithin the restriction table " +
                        " of the station type, in order to express the station software version dependent behavior.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 SubId
        {
            get
            {
                return _fieldSubId;
            }
        }

        [DefaultValue(false)]
        [Documentation("Determine if this setting is a discrete value or a " +
                        " range.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean IsDiscreteSetting
        {
            get
            {
                return _fieldIsDiscreteSetting;
            }
        }

        [DefaultValue(20)]
        [Documentation("The setting for the conveyor clearance.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double ClearanceZSetting
        {
            get
            {
                return _fieldClearanceZSetting;
            }
        }

        [DefaultValue(0)]
        [Documentation("The setting for the conveyor clearance Range." +
                        "(The range starts with ClearanceZ and ends with the added ClearanceZRange)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double ClearanceZRange
        {
            get
            {
                return _fieldClearanceZRange;
            }
        }
        #endregion

        #region Private Methods

        private Server.Objects.IStationConveyorClearanceSetting GetChannel()
        {
            // Resolved on each call from the interface name and the current session; no channel is
            // kept in a field.
            return SessionManager.GetChannel<Server.Objects.IStationConveyorClearanceSetting>
                ("IStationConveyorClearanceSetting", SessionInstance);
        }

        #endregion

        #region IProxy Members

        object IProxy.GetProxy()
        {
            // Hands out the server channel for this interface, not the proxy object itself.
            return GetChannel();
        }

        #endregion

        #region Find Methods

        /// <summary>
        /// Start logging happens only at debug level, but the outcome is always logged in finally.
        /// When InternalFindObject throws, child is still null, so a "did not find" line follows
        /// the error before the exception is rethrown.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            IObject child = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorClearanceSetting[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                child = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (child != null)
                {
                    Logger.DoLog("StationConveyorClearanceSetting[{2}].FindObject({0}) found object type: {1}", nOid, child.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorClearanceSetting[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return child;
        }

        /// <summary>
        /// Mirrors FindObject but goes through InternalFindObjectDeep, with the same logging order
        /// on success, miss and exception.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject child = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorClearanceSetting[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                child = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (child != null)
                {
                    Logger.DoLog("StationConveyorClearanceSetting[{2}].FindObjectDeep({0}) found object type: {1}", nOid, child.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorClearanceSetting[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return child;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging, so a missing dictionary fails without a
            // start entry.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorClearanceSetting[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // InternalGetChildServerObjects adds nothing, so the count logged is whatever the
                // caller's dictionary already held.
                Logger.DoLog("StationConveyorClearanceSetting[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Unlike the other wrappers, there is no start or result logging here, only error logging.
        /// The list is returned unchanged because the internal method is empty.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// InternalFindServerObject never compares against this object's own OID, so a match can
        /// only come from OnInternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject child = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorClearanceSetting[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                child = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (child != null)
                {
                    Logger.DoLog("StationConveyorClearanceSetting[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, child.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationConveyorClearanceSetting[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return child;
        }

        /// <summary>
        /// True when nOid equals this object's OID or the hook reports a reference. The returned
        /// value is logged in finally even on exceptions, where it is still false.
        /// </summary>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {
            Boolean isreferenced = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationConveyorClearanceSetting[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                isreferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("StationConveyorClearanceSetting[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isreferenced, OID);
            }

            return isreferenced;
        }

        #endregion

        #region IUndo Members

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is read and written back; any further
            // entries are left untouched.
            UndoProperty p = operation[0];
            PropertyId pid = p.Id;
            Object value = p.Value;

            switch (pid)
            {
                // No property has its own case, so every id goes to OnCustomUndo, and its result
                // replaces the stored value.
                default:
                    {
                        value = OnCustomUndo(pid, value);
                        break;
                    }
            }

            p.Value = value;
        }

        #endregion

        #region Internal Methods

        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // The own-OID check comes first, so a match returns this object without calling
                // OnInternalFindObject.
                if (OID == nOid)
                {
                    return this;
                }

                IObject retObj = null;

                retObj = OnInternalFindObject(nOid);

                return retObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject retObj = null;

                // Same order as InternalFindObject: this object wins on a match, and otherwise the
                // deep hook's result, possibly null, is returned.
                if (OID == nOid)
                {
                    return this;
                }

                retObj = OnInternalFindObjectDeep(nOid);

                return retObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject retObj = null;

                retObj = OnInternalFindServerObject(nServerObjectId);

                return retObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Empty: this object contributes no child server objects, so the dictionary is left as
        /// passed.
        /// </summary>
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
        }

        /// <summary>
        /// Empty: no child sub-objects are added to the list.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on the object's own OID counts as referenced; otherwise the answer is
                // OnInternalIsReferencedInHierarchy's.
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("StationConveyorClearanceSetting.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion

    }
}
