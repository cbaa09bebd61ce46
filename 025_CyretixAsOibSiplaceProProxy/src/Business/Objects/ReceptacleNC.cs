namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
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
    using System.Drawing;
    using System.Runtime.Serialization;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Holds no children of its own: both child-collecting overrides are empty, and each lookup
    /// checks only its own OID before passing the query to the On* hooks of the base class.
    /// </summary>
    [Serializable]
    public sealed class ReceptacleNC : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region <<< Constructors >>>

        #region <<< ReceptacleNC() >>>

        /// <summary ISTOP="true">
        /// Our constructor used by non-generated internal calls.
        /// </summary>
        internal ReceptacleNC()
        {
        }

        #endregion <<< ReceptacleNC() >>>

        #region <<< ReceptacleNC(IObject pParent, AssociationId pnAssociationId, Session session) >>>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session"></param>
        /// <summary ISTOP="true">
        /// Our constructor used by non-generated internal calls.
        /// </summary>
        internal ReceptacleNC(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Attaches to the parent first, so the parent is in place by the time the object is
            // added to the parent's cache at the end of the constructor.
            SetParent(parent, false);
            // This constructor never calls LoadData, so every value field keeps its initializer
            // (0, or 1000 for MaximumNozzleLength) and the OID is never set here.
            _aid = aid;
            IsLoaded = true;  //null object so is always loaded.
            // Registration comes last, after the parent, association id and loaded flag are all
            // set.
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion <<< ReceptacleNC(IObject pParent, AssociationId pnAssociationId, Session session) >>>

        #region <<< ReceptacleNC(ReceptacleNC data, IObject parent, Session session) >>>

        /// <summary ISTOP="true">
        /// Our constructor used by our internal implementation.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="session"></param>
        internal ReceptacleNC(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC data, IObject parent, Session session) : base(session)
        {
            // This overload takes no association id, so _aid keeps its default value.
            SetParent(parent, false);

            // LoadData dereferences data.OID straight away, so passing a null data object throws a
            // NullReferenceException here.
            LoadData(data);

            // Runs after LoadData, so the OID and field values are already in place when the
            // object is added to the parent's cache.
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion <<< ReceptacleNC(pParent, session) >>>

        #region <<< ReceptacleNC(ReceptacleNC data, IObject parent, AssociationId pnAssociationId, Session session) >>>

        /// <summary ISTOP="true">
        /// Our constructor used by non-generated internal calls.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session"></param>
        internal ReceptacleNC(
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC data,
            IObject parent,
            AssociationId aid,
            Session session)
            : base(session)
        {
            SetParent(parent, false);
            // LoadData does not touch _aid, so assigning it afterwards keeps the supplied
            // association id whatever the data object holds.
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion <<< ReceptacleNC(ReceptacleNC data, IObject parent, AssociationId pnAssociationId, Session session) >>>

        #endregion <<< Constructors >>>

        #region <<< Methods >>>

        #region <<< LoadDataFromBase() >>>

        /// <summary>
        /// Entry point for loading from the base data type. A data object of any other concrete
        /// type is ignored without an error, and the proxy keeps its current values.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.ReceptacleNC ReceptacleNCData = data as Contracts.Data.Business.Objects.ReceptacleNC;
            if (ReceptacleNCData != null)
            {
                LoadData(ReceptacleNCData);
            }
        }

        #endregion <<< LoadDataFromBase(...) >>>

        #region <<< LoadData() >>>

        /// <summary>
        /// Copies a data-contract snapshot into this proxy. Once a load has finished and
        /// SetAsResourceObject has run, later calls on the same instance return at the guard below
        /// and leave the fields as they are.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC data)
        {
            // The lock keeps concurrent loads from interleaving the OID mapping, the field copies
            // and the cache registration.
            lock (LockObject)
            {
                Logger.DoLog("Loading ReceptacleNC with OID: {0}", data.OID);
                // Both flags must be set for the skip. A loaded object that is not yet a resource
                // object, such as one built with an association id only, still goes through the
                // full load.
                if (IsLoaded && IsResourceObject) return; //no need to reload.

                // If anything below throws, IsLoaded stays false, because the statement that sets
                // it to true is never reached.
                IsLoaded = false;

                //to account for deserialized objects with negative oids. (can happen...for example if the object returned is by GetObjectsByPath)
                if (data.OID < 0)
                {
                    // For example, if data.OID is -5 and MapOids maps -5 to 1234, the data object
                    // itself is rewritten to 1234 before SetOid. A negative OID that has no entry
                    // in the map is used unchanged.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }

                // Must come before AddStaticNonServer, which registers the object under OID.
                SetOid(data.OID);

                _fieldInnerDiameter = data.InnerDiameter;
                _fieldColor = data.Color;
                _fieldOuterDiameter = data.OuterDiameter;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldSequenceNumber = data.SequenceNumber;
                _fieldMaximumNozzleLength = data.MaximumNozzleLength;
                // The base load runs after the receptacle fields have been copied.
                base.LoadData(data);

                SetAsResourceObject();

                // Registers the object in the session cache under the OID that was just set, and
                // under the same key as the registration in OnDeserialization.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                IsLoaded = true; //need to do this at the end, else we get into deadlock situations with preloading.
            }
        }

        #endregion <<< LoadData(...) >>>

        #region <<< Reload() >>>

        /// <summary>
        /// Empty, so nothing is fetched from the server. The cached values change only through
        /// LoadData, and LoadData skips the work once the object is a loaded resource object.
        /// </summary>
        public override void Reload()
        {
        }

        #endregion <<< Reload() >>>

        #region <<< GetOffset() >>>

        /// <summary ISTOP="false">
        /// </summary>
        /// <param name="pdX"></param>
        /// <param name="pdY"></param>
        public void GetOffset(out Double pdX, out Double pdY)
        {
            // Any exception is logged and rethrown unchanged, including one from the transaction
            // scope or from a null channel.
            try
            {
                Double dX = 0;
                Double dY = 0;

                // Out parameters must be assigned on every path. If the retry loop ends without a
                // successful call, the zeros in dX and dY are what the caller receives.
                pdX = 0;
                pdY = 0;

                // Commit is reached only when no exception escapes the loop. A thrown exception
                // leaves the scope before Commit is called.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // The counter is passed by ref to the helper calls. The loop itself never
                    // increments it, so only those helpers can move it toward
                    // MaxNumberOfRetryAttempts and end the loop.
                    int nRetryAttempts = 0;
                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // While the session marks the service as not alive, and is not
                            // initializing, that pass of the loop runs only a liveness check and
                            // makes no offset call.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) //don't check for life if initializing!
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                // The server locates the receptacle by its OID, its parent id and
                                // its server object id, and writes the results into the local
                                // variables by ref.
                                GetChannel().GetOffset(OID, ParentId, ServerObjectId, ref dX, ref dY);
                                // A successful call marks the service as alive again, so later
                                // calls go straight to the channel.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException eSvcModel)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, eSvcModel, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException eSockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, eSockEx, SessionInstance);
                        }
                    }

                    // The locals are copied into the out parameters only after the loop, so a
                    // half-finished attempt never reaches the caller.
                    pdX = dX;
                    pdY = dY;

                    ts.Commit();
                }
            }
            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.GetOffset(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }

        #endregion <<< GetOffset() >>>

        #region <<< GetChannel() >>>
        /// <summary>
        /// Asks the session manager for a channel under a fixed contract name for this session. The
        /// as-cast returns null if the object is not that interface, and the call in GetOffset
        /// would then throw a NullReferenceException, which the retry catches do not handle.
        /// </summary>
        private Contracts.Service.Business.Objects.IReceptacleNC GetChannel()
        {
            const string CHADDRESS = "IReceptacleNC";
            Object proxy = SessionManager.GetChannel<Contracts.Service.Business.Objects.IReceptacleNC>(CHADDRESS, SessionInstance);
            Contracts.Service.Business.Objects.IReceptacleNC channel = proxy as Contracts.Service.Business.Objects.IReceptacleNC;
            return channel;
        }
        #endregion <<< GetChannel() >>>

        #region <<< GetProxy() >>>
        /// <summary>
        /// Explicit interface member that hands out the same channel GetOffset uses.
        /// </summary>
        Object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion <<< GetProxy() >>>

        #region <<< FindObject(...) >>>
        /// <summary>
        /// The start message is written only at debug level, but the found or not-found message in
        /// the finally block is always written.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            #region <<< Logging >>>
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ReceptacleNC[{1}]:FindObject({0})", nOid, OID);
            }
            #endregion <<< Logging >>>

            IObject xFoundObject = null;

            try
            {
                xFoundObject = InternalFindObject(nOid);
            }

            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.FindObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }

            finally
            {
                // If InternalFindObject throws, xFoundObject is still null here, so the log
                // records "did not find" before the exception is rethrown.
                if (xFoundObject != null)
                {
                    Logger.DoLog("ReceptacleNC[{2}].FindObject({0}) found object type: {1}", nOid, xFoundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ReceptacleNC[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return xFoundObject;
        }
        #endregion <<< FindObject(...) >>>

        #region <<< FindObjectDeep(...) >>>
        /// <summary>
        /// Same wrapper pattern as FindObject, around the deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            #region <<< Logging >>>
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ReceptacleNC[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            #endregion <<< Logging >>>

            IObject xFoundObject = null;

            try
            {
                xFoundObject = InternalFindObjectDeep(nOid);
            }

            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }

            finally
            {
                if (xFoundObject != null)
                {
                    Logger.DoLog("ReceptacleNC[{2}].FindObjectDeep({0}) found object type: {1}", nOid, xFoundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ReceptacleNC[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return xFoundObject;
        }
        #endregion <<< FindObjectDeep(...) >>>

        #region <<< GetChildServerObjects(...) >>>
        /// <summary>
        /// The null check comes before any logging, so a null dictionary fails before a start
        /// message is written.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");

            #region <<< Logging >>>
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ReceptacleNC[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            #endregion <<< Logging >>>

            try
            {
                // InternalGetChildServerObjects is empty for this type, so the dictionary comes
                // back exactly as it was passed in.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }

            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }

            finally
            {
                // The count logged is the size of the caller's dictionary, because this object
                // adds nothing to it.
                Logger.DoLog("ReceptacleNC[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        #endregion <<< GetChildServerObjects(...) >>>

        #region <<< GetChildSubObjects(...) >>>
        /// <summary>
        /// Unlike the other wrappers, this one writes no start or result log. The internal call is
        /// empty, so childObjects is left unchanged.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (null == childObjects) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }

            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }
        #endregion <<< GetChildSubObjects(...) >>>

        #region <<< FindServerObject(...) >>>
        /// <summary>
        /// Unlike FindObject, there is no match against this object's own id. The whole search is
        /// handed to OnInternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            #region <<< Logging >>>
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ReceptacleNC[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            #endregion <<< Logging >>>

            IObject xFoundObject = null;

            try
            {
                xFoundObject = InternalFindServerObject(nServerObjectId);
            }

            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }

            finally
            {
                if (xFoundObject != null)
                {
                    Logger.DoLog("ReceptacleNC[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, xFoundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ReceptacleNC[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return xFoundObject;
        }
        #endregion <<< FindServerObject(...) >>>

        #region <<< IsReferencedInHierarchy(...) >>>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            #region <<< Logging >>>
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ReceptacleNC[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            #endregion <<< Logging >>>

            bool bReferencedInHierarchy = false;

            try
            {
                // Returns true for this object's own OID, so a receptacle always counts as
                // referenced in its own hierarchy.
                bReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
            }

            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }

            finally
            {
                Logger.DoLog("ReceptacleNC[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferencedInHierarchy, OID);
            }
            return bReferencedInHierarchy;
        }
        #endregion <<< IsReferencedInHierarchy(...) >>>

        #region <<< Undo(UndoOperation operation) >>>
        /// <summary>
        /// Reads only the first property of the operation, passes its value through OnCustomUndo,
        /// and writes the result back into that operation entry. No receptacle field is assigned
        /// here.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty property = operation[0];
            PropertyId propertyId = property.Id;
            Object value = property.Value;
            PropertyId pid = propertyId;
            value = OnCustomUndo(propertyId, value);
            property.Value = value;
        }
        #endregion <<< Undo(UndoOperation operation) >>>

        #region <<< InternalFindObject(...) >>>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A direct match returns this object without calling the hook. For example, with
                // OID 42 and nOid 42 the result is this object, while nOid 43 goes to
                // OnInternalFindObject.
                if (OID == nOid)
                {
                    return this;
                }

                IObject xFoundObject = null;
                xFoundObject = OnInternalFindObject(nOid);
                return xFoundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }
        #endregion <<< InternalFindObject(...) >>>

        #region <<< InternalFindObjectDeep(...) >>>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject xFoundObject = null;
                // Same self-match rule as InternalFindObject, applied before the deep hook.
                if (OID == nOid)
                {
                    return this;
                }

                xFoundObject = OnInternalFindObjectDeep(nOid);
                return xFoundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }
        #endregion <<< InternalFindObjectDeep(...) >>>

        #region <<< InternalFindServerObject(...) >>>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject xFoundObject = null;
                // No self-match: a server object id is never compared with this object's OID.
                xFoundObject = OnInternalFindServerObject(nServerObjectId);
                return xFoundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }
        #endregion <<< InternalFindServerObject(...) >>>

        #region <<< InternalGetChildServerObjects(...) >>>
        /// <summary>
        /// Left empty: a receptacle contributes no child server objects.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
        }
        #endregion <<< InternalGetChildServerObjects(...) >>>

        #region <<< InternalGetChildSubObjects(...) >>>
        /// <summary>
        /// Left empty: a receptacle contributes no child sub-objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }
        #endregion <<< InternalGetChildSubObjects(...) >>>

        #region <<< InternalIsReferencedInHierarchy(...) >>>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Checked before the hook, so the own-OID case never reaches
                // OnInternalIsReferencedInHierarchy.
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ReceptacleNC.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exception);
                throw;
            }
        }
        #endregion <<< InternalIsReferencedInHierarchy(...) >>>
        #endregion <<< Methods >>>

        #region <<< Properties >>>

        #region <<< InnerDiameter >>>
        /// <summary xmlns="ISTOP">
        /// <para>Read only.  Inner dimension of a nozzlechanger's receptacle.</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Read only.  Inner dimension of a nozzlechanger's receptacle.")]
        [DefaultValue(0)]
        public Double InnerDiameter
        {
            // There is no setter. The value changes only through LoadData and stays 0 on an
            // instance that has never been loaded.
            get
            {
                return _fieldInnerDiameter;
            }
        }
        #endregion <<< InnerDiameter >>>

        #region <<< Color >>>
        /// <summary xmlns="ISTOP">
        /// <para>Changes an object's color in SIPLACE Pro Desk.</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
        [DefaultValue(null)]
        public System.Drawing.Color Color
        {
            // Before any load, the field holds default(Color), which is Color.Empty.
            get
            {
                return _fieldColor;
            }
        }
        #endregion <<< Color >>>

        #region <<< OuterDiameter >>>
        /// <summary xmlns="ISTOP">
        /// <para>Read only.  Outer dimension of a nozzlechanger's receptacle.</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Read only.  Outer dimension of a nozzlechanger's receptacle.")]
        [DefaultValue(0)]
        public Double OuterDiameter
        {
            // Cached value from the last load, with no server round trip.
            get
            {
                return _fieldOuterDiameter;
            }
        }
        #endregion <<< OuterDiameter >>>

        #region <<< OffsetX >>>
        /// <summary xmlns="ISTOP">
        /// <para>Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [DefaultValue(0)]
        public Double OffsetX
        {
            // This is the cached value from load time. GetOffset asks the server for the offset
            // and does not update this field.
            get
            {
                return _fieldOffsetX;
            }
        }
        #endregion <<< OffsetX >>>

        #region <<< OffsetY >>>
        /// <summary xmlns="ISTOP">
        /// <para>Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [DefaultValue(0)]
        public Double OffsetY
        {
            // Cached counterpart of the Y value that GetOffset returns from the server. The two
            // are not synchronized.
            get
            {
                return _fieldOffsetY;
            }
        }
        #endregion <<< OffsetY >>>

        #region <<< SequenceNumber >>>
        /// <summary xmlns="ISTOP">
        /// <para>Read only.  Order of nozzles in a magazine (from left to right in descending rows).</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Read only.  Order of nozzles in a magazine (from left to right in descending rows).")]
        [DefaultValue(0)]
        public Int32 SequenceNumber
        {
            // Cached from load. An unloaded instance reports 0.
            get
            {
                return _fieldSequenceNumber;
            }
        }
        #endregion <<< SequenceNumber >>>

        #region <<< MaximumNozzleLength >>>
        /// <summary xmlns="ISTOP">
        /// <para>The maximum length of a nozzle which fits in the pocket. This is introduced because of the CPP heads nozzle magazines which have only 4 valid pockets for long nozzles.</para>
        /// <para>Property Source: M</para>
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 1000)]
        [Documentation("The maximum length of a nozzle which fits in the pocket. This is introduced because of the CPP heads nozzle magazines which have only 4 valid pockets for long nozzles.")]
        [DefaultValue(1000)]
        public Double MaximumNozzleLength
        {
            // An instance that has never been loaded reports 1000, the field's initializer, which
            // matches the declared default and the top of the declared range.
            get
            {
                return _fieldMaximumNozzleLength;
            }
        }
        #endregion <<< MaximumNozzleLength >>>

        #region <<< Fields >>>
        /// <summary>
        /// The backing fields are written only in LoadData, and the properties read them without
        /// taking the lock.
        /// </summary>
        private System.Drawing.Color _fieldColor;
        private Double _fieldInnerDiameter = 0;
        private Double _fieldOuterDiameter = 0;
        private Double _fieldOffsetX = 0;
        private Double _fieldOffsetY = 0;
        private Int32 _fieldSequenceNumber = 0;
        /// <summary>
        /// Initialized to 1000, unlike the other numeric fields, which start at 0.
        /// </summary>
        private Double _fieldMaximumNozzleLength = 1000;
        #endregion <<< Fields >>>

        /// <summary>
        /// Runs after the whole object graph has been deserialized. The session comes from the
        /// static Session.InitializingSessionForDeserialization, so that value must be set before
        /// deserialization starts.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Set current session instance for marked objects
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // A deserialized resource object is registered in the session's object cache.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Lazy add this object to its parent collection...we have to do it late, otherwise the parent's DataMembers aren't deserialized correctly...
            SetParentsAfterDeserialization();
        }

        #endregion <<< Properties >>>
    }
}
