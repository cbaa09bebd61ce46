using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Represents the Server Object <c>StaticSupportPinPicker</c>.
    /// </summary>
    [Serializable]
    public sealed class StaticSupportPinPicker : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Restores the session and parent references after deserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Binds the object to the session that is currently deserializing, before any cache
            // access; _session is null when no such session is set, and then the cache
            // registration is skipped.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects live in the static non-server cache, matching the registration
            // done in LoadData.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the session is known.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// See <see cref="SubID"/>.
        /// </summary>
        private int _fieldSubID = 0;

        /// <summary>
        /// See <see cref="SupportPinModuleType"/>.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType _fieldSupportPinModuleType = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType.None;

        /// <summary>
        /// See <see cref="TravelRangeSelector"/>.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector _fieldTravelRangeSelector = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector.Default;


        #region Constructors

        /// <summary>
        /// Creates the StaticSupportPinPicker instance with empty values.
        /// </summary>
        internal StaticSupportPinPicker()
        {
        }


        /// <summary>
        /// Creates a new instance of StaticSupportPinPicker loaded with the given data.
        /// </summary>
        /// <param name="data">The contract data to load.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="session">The session instance of the corresponding client proxy.</param>
        internal StaticSupportPinPicker(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker data, IObject parent, Session session)
            : base(session)
        {
            // The parent is set before LoadData so the load and the sub-object cache registration
            // can reach it.
            SetParent(parent, false);

            LoadData(data);

            // Add to server object sub object cache.
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Creates a new instance of StaticSupportPinPicker with the given Instance Id (<paramref name="aid"/>).
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="session">The session instance of the corresponding client proxy.</param>
        /// <param name="aid">Association ID for the new instance.</param>
        /// <remarks>This Constructor will <b>NOT</b> load the newly created instance.</remarks>
        internal StaticSupportPinPicker(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            // The association id is assigned after the parent and before the cache registration
            // that follows.
            _aid = aid;

            // object is not loaded but we do not want to hit the back-end 
            // to load this object directly
            IsLoaded = true;

            // Registered without loading data, so every field keeps its default until a later load
            // fills it.
            AddToServerObjectSubObjectCache(parent);
        }



        /// <summary>
        /// Creates a new instance of StaticSupportPinPicker loaded with the given data and Association ID.
        /// </summary>
        internal StaticSupportPinPicker(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);

            // LoadData runs before the association id is assigned, so _aid is not yet set during
            // the load.
            LoadData(data);
            _aid = aid;

            // Add to server object sub object cache.
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructors

        /// <summary>
        /// Data of any other contract type is ignored, leaving the instance unchanged rather than
        /// throwing.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var internalData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker;
            if (internalData != null)
            {
                LoadData(internalData);
            }
        }

        /// <summary>
        /// Loads this instance with the data from the contract.
        /// </summary>
        /// <param name="data">The contract data to load.</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSupportPinPicker data)
        {
            // The whole load runs under the instance lock, so readers never see a half-assigned
            // set of fields or a cache entry pointing at an object still being filled.
            lock (LockObject)
            {
                Logger.DoLog("Loading StaticSupportPinPicker with OID: {0}", data.OID);

                // When not loading through Reload() and being a resource object, we're already loaded.
                if (IsLoaded && IsResourceObject)
                    return;

                // Cleared before the fields change so that, while loading, the object does not
                // report itself as loaded; it is set again only after the cache holds the
                // instance.
                IsLoaded = false;

                // A negative OID marks a client-side id that the server may since have replaced;
                // when the session holds a mapping, the mapped id is used so the cache key and the
                // object's OID agree with the server. Ids without a mapping are kept as they are.
                if (data.OID < 0)
                {
                    // remappidxoid
                    if (SessionInstance.MapOids.ContainsKey(data.OID)) data.OID = SessionInstance.MapOids[data.OID];
                }
                // Set the OID.
                SetOid(data.OID);
                _fieldSubID = data.SubID;
                // The integer is cast straight to the enum without a range check; a value the
                // client enum does not define is stored as is and returned by the property.
                _fieldSupportPinModuleType = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType)data.SupportPinModuleType_Int;
                _fieldTravelRangeSelector = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector)data.TravelRangeSelector_Int;

                // The base class loads its shared data after the derived fields, so anything the
                // base load triggers already sees this type's values.
                base.LoadData(data);

                // Must precede the cache insert and the final IsLoaded flag: once this is set, a
                // later LoadData call on a loaded instance returns early and never overwrites
                // these values.
                SetAsResourceObject();

                // Add to static non server object cache.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                // Now the service object is fully loaded.
                IsLoaded = true;
            }
        }



        #region Methods

        #region Load/Reload methods

        /// <summary>
        /// Left empty: the settings are read-only resource data, and LoadData on a loaded resource
        /// object returns early anyway.
        /// </summary>
        public override void Reload()
        {
        }
        #endregion


        #endregion Methods

        #region Properties

        /// <summary>
        /// <para>
        /// <i>Internaler Wert für eine gegebenene Ausprägung einer Property. Wird für Restrictions verwendet.</i>
        /// Take a note about the behaviour of
        /// <see cref="DefaultValueAttribute" />
        /// attribute, with
        /// <see cref="T:System.Int32" />
        /// type.
        /// </para>
        /// <remarks>
        /// <para>
        /// For internal use.  Use when working with restrictions, which store
        /// information about interoperability relationships between equipment
        /// (e.g., which TableTypes are allowed for each StationType).
        /// Read only.
        /// </para>
        /// </remarks>
        /// </summary>
        [DefaultValue(0)]
        [Documentation(@"For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int SubID
        {
            get { return _fieldSubID; }
        }

        /// <summary>
        /// <para>
        /// Specifies the support pin module type.
        /// Take a note about the behaviour of
        /// <see cref="DefaultValueAttribute" />
        /// attribute, with
        /// <see cref="T:Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType" />
        /// type.
        /// </para>
        /// </summary>
        [DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType.None)]
        [Documentation(@"Specifies the support pin module type.")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SupportPinModuleType SupportPinModuleType
        {
            get { return _fieldSupportPinModuleType; }
        }

        /// <summary>
        /// <para>
        /// Determines the heads travelrange
        /// Take a note about the behaviour of
        /// <see cref="DefaultValueAttribute" />
        /// attribute, with
        /// <see cref="T:Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector" />
        /// type.
        /// </para>
        /// </summary>
        [DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector.Default)]
        [Documentation(@"Determines the heads travelrange")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector TravelRangeSelector
        {
            get { return _fieldTravelRangeSelector; }
        }
        #endregion Properties

        #region Proxy Objects


        #region IProxy Members

        /// <summary>
        /// Returns the channel for the client proxy to communicate with the service
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The proxy is only kept alive during this function call, so returning a property could lead to unwanted behaviour.")]
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticSupportPinPicker GetChannel()
        {
            // A new channel is requested for each call and not kept on the instance, so each
            // caller uses it only within its own call.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticSupportPinPicker>("IStaticSupportPinPicker", SessionInstance);
        }

        /// <summary>
        /// Returns the channel as an object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion


        #endregion // Proxy Objects

        #region Tree traversing methods

        /// <summary>
        /// Wraps InternalFindObject with logging; exceptions are logged at error level and rethrown
        /// unchanged. The finally block logs the outcome even when the search throws, and then
        /// retValue is still null.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject retValue = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StaticSupportPinPicker[{1}]:FindObject({0})", nOid, OID);
            try
            {
                retValue = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (retValue != null)
                    Logger.DoLog("StaticSupportPinPicker[{2}].FindObject({0}) found object type: {1}", nOid, retValue.GetType().Name, OID);
                else
                    Logger.DoLog("StaticSupportPinPicker[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return retValue;
        }

        /// <summary>
        /// Same pattern as FindObject, delegating to the deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retValue = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StaticSupportPinPicker[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                retValue = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (retValue != null)
                    Logger.DoLog("StaticSupportPinPicker[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retValue.GetType().Name, OID);
                else
                    Logger.DoLog("StaticSupportPinPicker[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return retValue;
        }

        /// <summary>
        /// A null dictionary is rejected up front, because the finally block reads its Count.
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StaticSupportPinPicker[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StaticSupportPinPicker[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// This type adds no child sub-objects of its own; the list is only handed to the internal
        /// method, which is empty.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject retValue = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StaticSupportPinPicker[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                retValue = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (retValue != null)
                    Logger.DoLog("StaticSupportPinPicker[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retValue.GetType().Name, OID);
                else
                    Logger.DoLog("StaticSupportPinPicker[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return retValue;
        }

        /// <summary>
        /// The result is logged in every case, including false after an exception.
        /// </summary>
        public override Boolean IsReferencedInHierarchy(int nOid)
        {
            Boolean retValue = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StaticSupportPinPicker[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            try
            {
                retValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("StaticSupportPinPicker[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retValue, OID);
            }
            return retValue;
        }
        #endregion Tree traversing methods

        #region IUndo Members



        /// <summary>
        /// This function is called anytime an IUndo object needs to apply an UndoNode operation.
        /// </summary>
        /// <param name="operation">The Undo operation to apply.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property entry of the operation is applied; any further entries are
            // not read here.
            var up = operation[0];
            var propId = up.Id;
            var val = up.Value;

            var asCustomUndo = propId;
            // This type has no undoable properties of its own, so every id goes to the custom undo
            // handler, and the value it returns is written back into the undo entry.
            switch (propId)
            {
                default:
                    val = OnCustomUndo(asCustomUndo, val);
                    break;
            }

            up.Value = val;
        }

        #endregion


        #region Internal FindObject Methods

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // A match on this object's own OID ends the search before the hook that searches
                // the same hierarchy level.
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    IObject foundObject = null;
                    // find object on this hierarchy level
                    foundObject = OnInternalFindObject(nOid);
                    return foundObject;
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject foundObject = null;
                // Same own-OID check as InternalFindObject, but a miss continues with the deep
                // search hook.
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    foundObject = OnInternalFindObjectDeep(nOid);
                }
                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                // There is no own-id check here: this is not a server object, so only the hook can
                // return a match.
                IObject foundObject = null;
                // no node found so search deeper
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
        }

        /// <summary>
        /// Left empty: there are no sub-objects to add.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override Boolean InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An object counts as referenced in its own hierarchy, so a match on its own OID
                // returns true without calling the hook.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StaticSupportPinPicker.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion Internal FindObject Methods
    } // End of Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticSupportPinPicker
} // End of namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
