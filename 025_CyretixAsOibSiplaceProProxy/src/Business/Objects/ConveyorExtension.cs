/*
 * ConveyorExtension is a client-side proxy for a non-server business object that holds two
 * read-only values, SubID and ExtensionLength, copied from a data contract. The constructors
 * attach the proxy to a parent, then either load contract data or take an association id, and then
 * register it in the parent's sub-object cache. LoadData maps temporary negative OIDs through the
 * session's MapOids, copies the fields, marks the object as a resource object and caches it as a
 * static non-server object under its OID. After deserialization, the session, the cache entry and
 * the parent links are restored. Each lookup method wraps an Internal version that checks the
 * object's own OID and then defers to an On hook, logging the result and rethrowing any exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Contracts.Data;
using Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Cyretix.As.Oib.SiplacePro.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// ProxyClass of business object ConveyorExtension.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ConveyorExtension : NonServerObjectBase, IUndo, IDeserializationCallback, IProxy
    {
        #region Serialization
        /// <summary>
        /// The session is set before the cache check, because registration depends on _session
        /// being non-null. If the object is not a resource object, it is not re-registered, but its
        /// parent links are still fixed.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            //Create a new Session to work in:
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // This was a NonServer object, which wasn't re-instantiated while constructing our parent, so we should register it now.
            if (_session != null && IsResourceObject)
            {
                // The object is registered under its current OID, so later lookups through the
                // session cache can find this same instance again.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Need to fix up parent pointer
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Constructors
        /// <summary>
        /// These are the backing values for the read-only SubID and ExtensionLength properties.
        /// They start at 0, matching the DefaultValue attributes, and only LoadData changes them.
        /// </summary>
        private int _fieldSubID = 0;
        private double _fieldExtensionLength = 0.0;
        /// <summary>
        /// Creates an instance with no session or parent; both fields keep their zero defaults
        /// until LoadData fills them.
        /// </summary>
        internal ConveyorExtension()
        {

        }

        /// <summary>
        /// The parent is set before LoadData so that the object is already attached when it is
        /// loaded and registered in the session cache, and then it is added to the parent's
        /// sub-object cache.
        /// </summary>
        internal ConveyorExtension(Contracts.Data.Business.Objects.ConveyorExtension data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor marks the object as loaded without calling LoadData, so both fields
        /// stay 0. It does not call SetAsResourceObject, so a later LoadData is not skipped by its
        /// early return unless IsResourceObject is already true.
        /// </summary>
        internal ConveyorExtension(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// The association id is stored after LoadData, so it is set whether or not LoadData
        /// returned early.
        /// </summary>
        internal ConveyorExtension(Contracts.Data.Business.Objects.ConveyorExtension data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Serialization support methods
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Any contract object of another type makes the cast give null, and the call then does
            // nothing.
            Contracts.Data.Business.Objects.ConveyorExtension businessdata = data as Contracts.Data.Business.Objects.ConveyorExtension;
            // Casting to object makes this a plain reference check that skips any user-defined !=
            // operator on the contract type.
            if ((object)businessdata != null)
            {
                LoadData(businessdata);
            }
        }

        internal void LoadData(Contracts.Data.Business.Objects.ConveyorExtension data)
        {
            // The lock stops concurrent loads of the same instance from interleaving the OID
            // mapping, the field copies and the cache registration.
            lock (LockObject)
            {
                // This is logged before the skip check, so calls that are ignored below still
                // write this line.
                Logger.DoLog("Loading ConveyorExtension with OID: {0}", data.OID);

                // A resource object is loaded only once. Once IsLoaded and IsResourceObject are
                // both true, fresh data is ignored and SubID and ExtensionLength keep their first
                // values.
                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded goes back to true only at the end, so if any step below throws, the
                // object stays marked as not loaded.
                IsLoaded = false;

                // Negative OIDs are temporary. For example, data.OID -5 with MapOids {-5: 1234}
                // becomes 1234, and an unmapped -5 is kept as it is. The mapping is written back
                // into the passed data object itself.
                if (data.OID < 0)
                {
                    // Sessions are often re-created while the client app is running!
                    // so the new server session has no idea about the "temporary" OIDS,
                    // which were recorded during the OID Mapping phase of Update().
                    //
                    // So consult the shadowed OID Mapping, and re-assign the OID if found.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID is set after the mapping, so the cache key used below is the resolved
                // OID and not the temporary one.
                SetOid(data.OID);

                _fieldSubID = data.SubID;
                _fieldExtensionLength = data.ExtensionLength;
                // Call base-class method:
                base.LoadData(data);
                SetAsResourceObject();
                // The cache entry uses OID as it is after SetOid, which is the same key
                // OnDeserialization uses when it re-registers the object.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                IsLoaded = true;
            }
        }
        #endregion

        #region Reload
        /// <summary>
        /// for internal use only.
        /// </summary>
        public override void Reload()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// (SubID) For internal use.  Use when working with restrictions, which store
        /// information about interoperability relationships between equipment (e.g.,
        /// which TableTypes are allowed for each StationType).  Read only.
        /// </summary>
        /// <returns>Integer</returns>
        [Model(true)]
        [Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int SubID
        {
            get
            {
                // There is no setter, so this value can change on the client only through
                // LoadData.
                return _fieldSubID;
            }
        }

        /// <summary>
        /// (ExtensionLength) Length of the conveyor extension
        /// </summary>
        /// <returns>Float</returns>
        [Model(true)]
        [Documentation("Length of the conveyor extension")]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ExtensionLength
        {
            get
            {
                return _fieldExtensionLength;
            }
        }
        #endregion

        #region Channel handling
        Contracts.Service.Business.Objects.IConveyorExtension GetChannel()
        {
            // A service channel for the IConveyorExtension contract is fetched by name and bound
            // to this object's session instance.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IConveyorExtension>("IConveyorExtension", SessionInstance);
        }
        object IProxy.GetProxy()
        {
            // The channel is returned as a plain object, so callers of IProxy must cast it to the
            // contract interface themselves.
            return GetChannel();
        }
        #endregion

        #region Parent/Child methods

        /// <summary />
        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;

            // Only the start line depends on debug logging. The result lines in the finally block
            // are written on every call.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorExtension[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                retVal = InternalFindObject(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.FindObject(): Got exception!", Logger.LogLevel.WARNING, exp);
                // Using a bare throw keeps the original stack trace after the warning is logged.
                throw;
            }
            finally
            {
                // The finally block also runs after an exception, when retVal is still null, so a
                // failed lookup logs "did not find Object" after the warning.
                if (retVal != null)
                {
                    Logger.DoLog("ConveyorExtension[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ConveyorExtension[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return retVal;
        }

        /// <summary />
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorExtension[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                // This works like FindObject, except that the deep variant is used. The same
                // logging pattern follows, including a "did not find" line after an exception.
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.FindObjectDeep(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("ConveyorExtension[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ConveyorExtension[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return retVal;
        }

        /// <summary />
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try block, so this argument error is not logged as a
            // warning. The finally block would also fail on dictServerObjects.Count if it were
            // null.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorExtension[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                // The Internal method for this class adds no entries, so the dictionary comes back
                // as it was passed in.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.GetChildServerObjects(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
            finally
            {
                // The count covers the whole dictionary, including any entries the caller added
                // before this call.
                Logger.DoLog("ConveyorExtension[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }

        }

        /// <summary />
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                // There is no debug start line or result line here; only failures are logged.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.GetChildSubObjects(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
        }

        /// <summary />
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorExtension[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                // Unlike FindObject, this never returns the object itself, because
                // InternalFindServerObject skips the own-OID check and goes straight to the hook.
                retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.FindServerObject(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("ConveyorExtension[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ConveyorExtension[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return retVal;
        }

        /// <summary />
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ConveyorExtension[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
            finally
            {
                // The result is logged in the finally block, so after an exception it reports
                // false.
                Logger.DoLog("ConveyorExtension[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
            }

            return retVal;
        }
        #endregion

        #region IUndo Members

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the undo operation is read; any further entries are ignored
            // here.
            UndoProperty event_args = operation[0];
            PropertyId id = event_args.Id;
            object value = event_args.Value;

            PropertyId Id = id;
            // There are no property-specific cases, so SubID, ExtensionLength and any other id all
            // go to the default case.
            switch (Id)
            {
                default:
                    value = OnCustomUndo(id, value);
                    // The hook's result is written back into the same UndoProperty, so whoever
                    // holds the operation sees the replaced value.
                    event_args.Value = value;
                    break;
            }
        }
        #endregion

        #region Find methods
        /// <summary>
        /// The InternalFindObject method provides the find method implementation for the object.
        /// </summary>
        /// <returns> The local OID or an object contained in the object that has the specified OID.
        /// </returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on the object's own OID returns it before the hook runs. For example, if
                // OID is 1234, a call with 1234 returns this, and any other id goes to
                // OnInternalFindObject.
                if (OID == nOid)
                {
                    return this;
                }
                IObject retVal = null;

                // A null result from the hook is returned as it is, and FindObject then logs it as
                // not found.
                retVal = OnInternalFindObject(nOid);
                return retVal;
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.InternalFindObject(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
        }

        /// <summary>
        /// The InternalFindObjectDeep method provides the find method implementation
        /// for the object.
        /// </summary>
        /// <returns> The local OID or an object contained in the object that has the specified
        /// OID. Includes non server objects.
        /// </returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;

                // The own-OID match comes first here as well, so the deep search returns this for
                // its own id before looking through any contained objects.
                if (OID == nOid)
                {
                    return this;
                }

                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
        }

        /// <summary />
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;

                // The hook alone decides the result, because there is no own-OID match for server
                // object ids.
                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.InternalFindServerObject(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
        }

        /// <summary>
        /// The InternalGetChildServerObjects method gets a list of parent assocaited
        /// server object.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// The InternalGetChildSubObjects method gets a list of parent assocaited
        /// NonServer or Structured objects. These sub objects will point to our
        /// parent, not us!
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        /// <summary />
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // The object counts as referenced when the id is its own OID. Any other id is
                // decided by OnInternalIsReferencedInHierarchy.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exp)
            {
                Logger.DoLog("ConveyorExtension.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.WARNING, exp);
                throw;
            }
        }
        #endregion
    }
}
