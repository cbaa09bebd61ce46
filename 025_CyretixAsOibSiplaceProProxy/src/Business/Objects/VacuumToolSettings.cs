namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ComponentModel;
    using Cyretix.As.Oib.Common.Proxy;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Contracts = Cyretix.As.Oib.SiplacePro.Contracts;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;

    /// <summary>
    /// This is the proxy side class for ProxyBiz.VacuumToolSettings and represents
    /// the corresponding object on the server side.
    /// </summary>
    [Serializable]
    public sealed class VacuumToolSettings : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region Deserialization
        /// <summary>
        /// Occurs when the Proxy object is deserialized and all of the objects in the graph are connected.
        /// </summary>
        /// <param name="sender">The object that raised the deserialization event.</param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialized objects carry no session, so the session being initialized for
            // deserialization is attached before anything uses SessionInstance.
            SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);

            // Only resource objects go into the static cache, matching what LoadData does for live
            // objects.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // Parent links are restored last, once all objects in the graph have been connected.
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Member Variables
        private VacuumToolType _fieldType;
        private readonly Coupler _fieldTypeId = new Coupler();
        #endregion

        #region Constructors
        /// <summary>
        /// This constructor creates a new server object of type VacuumToolSettings. When using this constructor the _session instance used
        /// will be Session.DefaultInstance.
        /// <br/>
        /// Please use VacuumToolSettings(ProxyArch.Session session) instead.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public VacuumToolSettings()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings()");
            }

            // Each pass either checks that the service is alive or makes the create call;
            // ForceCheckAlive and HandleCommunicationError take nTry by reference and may change
            // it, so the number of passes can differ from MaxNumberOfRetryAttempts. If every
            // attempt fails the loop ends without an exception and the object stays unloaded.
            for (int nTry = 0; nTry < this.SessionInstance.MaxNumberOfRetryAttempts; nTry++)
            {
                try
                {
                    // A dead service is checked again before being called, except while the
                    // session is initializing, when the call is attempted anyway.
                    if (!SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nTry);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        this.SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    // Only communication and socket errors are retried; any other exception is
                    // logged and rethrown at once.
                    Logger.DoLog("VacuumToolSettings(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// This constructor creates a new server object of type VacuumToolSettings based upon the session instance passed.
        /// </summary>
        /// <param name="session">Session instance</param>
        public VacuumToolSettings(ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings()");
            }

            // Same retry rule as the parameterless constructor; ends silently after the last
            // failed attempt.
            for (int nTry = 0; nTry < this.SessionInstance.MaxNumberOfRetryAttempts; nTry++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nTry);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        this.SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSettings(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// This constructor is called every time the server sends a collection of VacuumToolSettings 
        /// objects to a client.
        /// </summary>
        /// <param name="data">the data coming from the server</param>
        /// <param name="parent">the <see cref="IObject"/> parent of this instance</param>
        /// <param name="session">Session instance</param>
        internal VacuumToolSettings(
            Contracts.Data.Business.Objects.VacuumToolSettings data,
            IObject parent,
            ProxyArch.Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Internal constructor used when an association is created during a Copy/Paste or
        /// Cut/Insert operation.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session">Session instance</param>
        internal VacuumToolSettings(
            Contracts.Data.Business.Objects.VacuumToolSettings data,
            IObject parent, AssociationId aid,
            ProxyArch.Session session) : base(session)
        {
            // The association id passed by the caller replaces whatever LoadData derived, so it is
            // assigned after LoadData.
            SetParent(parent, false);
            LoadData(data);
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This constructor is called every time the client needs to create a new object to send to the server.
        /// </summary>
        /// <param name="parent">the <see cref="IObject"/> parent of this instance</param>
        /// <param name="notificationCreate"></param>
        /// <param name="session">Session instance</param>
        internal VacuumToolSettings(
            IObject parent, 
            Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate,
            ProxyArch.Session session) : base(session, notificationCreate)
        {
            // No server round trip happens here; the state comes entirely from the create
            // notification, and the object is marked loaded even when that notification has no
            // update part.
            SetParent(parent, false);
            this.UpdateObjectType(ProxyTypes.ObjectType.VacuumToolSettings);

            if (notificationCreate.NotificationUpdate != null)
            {
                this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Internal constructor used when one passes an oid to an association setting
        /// that sets the object being associated with that oid.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session">Session instance</param>
        internal VacuumToolSettings(
            IObject parent,
            AssociationId aid,
            ProxyArch.Session session) : base(session)
        {
            SetParent(parent, false);
            this.UpdateObjectType(ProxyTypes.ObjectType.VacuumToolSettings);
            // The object holds only its association id and carries no data yet, but it still
            // counts as loaded, so LoadData will skip it if it is a resource object.
            this._aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// This method is used internally to load the data into the object
        /// when it is passed from the server.
        /// </summary>
        /// <param name="data">Data from the server</param>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var dataVacuumToolSettings = data as Contracts.Data.Business.Objects.VacuumToolSettings;
            // Data of any other contract type is ignored without error.
            if (dataVacuumToolSettings != null)
            {
                LoadData(dataVacuumToolSettings);
            }
        }

        /// <summary>
        /// This method is used internally to load the data into the object
        /// when it is passed from the server.
        /// </summary>
        /// <param name="data">Data from the server</param>
        internal void LoadData(Contracts.Data.Business.Objects.VacuumToolSettings data)
        {
            lock (LockObject)
            {
                // Resource objects are shared through the static cache, so once loaded they are
                // not reloaded from later data.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading VacuumToolSettings with OID: {0}", data.OID);

                // Cleared for the duration of the load and set again only at the end, so an
                // exception part way through leaves the object marked as not loaded.
                IsLoaded = false;

                // A negative OID marks an object created on the client before the server assigned
                // its id; if the session has already mapped it, the real server OID is used so the
                // cache key matches the server.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // Registered before base.LoadData so that lookups by OID made during the rest of
                // the load already find this instance.
                this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
                base.LoadData(data);

                _fieldTypeId.SetOID(data.Type, this.SessionInstance);
                // The cached reference is dropped because the coupler may now point at a different
                // OID; the Type getter rebuilds it lazily on next access.
                _fieldType = null;

                //
                // If this is a resource object, then it should
                // be cached in the STATIC session cache.
                //
                if (this.IsResourceObject)
                {
                    this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

                UpdateObjectType(ProxyTypes.ObjectType.VacuumToolSettings);
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// This method reloads this instance with data froim the server.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings.Reload()");
            }

            // Same retry rule as creation; if all attempts fail the local state keeps its previous
            // values.
            for (int nTry = 0; nTry < this.SessionInstance.MaxNumberOfRetryAttempts; nTry++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nTry);
                    }
                    else
                    {
                        Contracts.Data.Business.Objects.VacuumToolSettings data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        this.SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSettings.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// <para>Defines the Coupler <see cref="VacuumToolType"/>.</para>
        /// </summary>
        [Documentation("Coupler to the VacuumToolType")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue((string)null)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public VacuumToolType Type
        {
            get
            {
                try
                {
                    // Read and upgrade LazyProps. This will read the value and then make sure
                    // the LazyProp is loaded as well. Note that we may still return null.
                    if (_fieldType == null)
                    {
                        // A coupler that was never loaded gives null here without a server call;
                        // once loaded, the referenced object is fetched or created once and then
                        // kept until LoadData, the setter or undo replaces it.
                        if (_fieldTypeId.IsLoaded)
                        {
                            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(this.SessionInstance, _fieldTypeId);
                        }
                    }
                    return _fieldType;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSettings:ProxyBiz.VacuumToolType Type: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            set
            {
                // A no-op when the same type is already set, or when clearing a coupler that was
                // never loaded; no server call and no undo entry is recorded in either case.
                if ((_fieldType != null && _fieldType.Equals(value)) ||
                    (!_fieldTypeId.IsLoaded && value == null))
                {
                    return;
                }

                ValidateObjectSessionInstances(value);
                // The scope is committed only after the retry loop ends, whether the loop broke on
                // success or ran out of attempts; a rethrown non-communication exception leaves
                // the scope without a commit.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int nTry = 0; nTry < this.SessionInstance.MaxNumberOfRetryAttempts; nTry++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nTry);
                            }
                            else
                            {
                                //
                                // Update reference (with version check)
                                //
                                if (value != null)
                                {
                                    // The server is called first; if it throws, the local coupler
                                    // and cached reference stay unchanged, so the client never
                                    // shows a value the server rejected.
                                    GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
                                    _fieldType = Type;
                                    _fieldTypeId.SetOID(value.OID, this.SessionInstance);
                                    // The undo entry records the old reference held in _fieldType
                                    // before it is overwritten, so IUndo.Undo can restore it; the
                                    // order of these two lines matters.
                                    RollbackManager.Set(_fieldType, PropertyId.VacuumToolSettings_TypeRef, this);
                                    _fieldType = value;
                                }
                                else
                                {
                                    // Clearing goes through set_Type with null rather than
                                    // set_TypeRef, and the coupler is then reset to OID 0, the
                                    // value the rest of this class treats as "no type".
                                    GetChannel().set_Type(OID, ParentId, ServerObjectId, null);
                                    _fieldType = Type;
                                    _fieldTypeId.SetOID(0, this.SessionInstance);
                                    RollbackManager.Set(_fieldType, PropertyId.VacuumToolSettings_TypeRef, this);
                                    _fieldType = null;
                                }

                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("VacuumToolSettings:ProxyBiz.VacuumToolType Type: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }
        #endregion

        #region VacuumToolSettings Standard Overrides

        /// <summary>
        /// This method is a callback that updates an object with the current property values.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings.OnUpdatedAssociation()");
            }
            for (int nTry = 0; nTry < this.SessionInstance.MaxNumberOfRetryAttempts; nTry++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nTry);
                    }
                    else
                    {
                        // We need to update the Server about our AssociationID value
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) _aid);

                        this.SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nTry, ex, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSettings.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        private Contracts.Service.Business.Objects.IVacuumToolSettings GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IVacuumToolSettings>("IVacuumToolSettings", this.SessionInstance);
        }

        /// <summary>
        /// This method is defined to support the IProxy interface. It returns the 
        /// communication channel that is used to talk to the back. The return type
        /// is expected to be an Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.* type.
        /// </summary>
        /// <returns>The communication channel.</returns>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// This method processes an insert notification to create a "sub object" type.
        /// </summary>
        /// <param name="notificationCreate">the create notification</param>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// This method processes a delete sub object notification.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">the delete sub object OID</param>
        /// <returns>
        /// if true, cleanup is now done in session
        /// </returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// This method processes an update notification.
        /// </summary>
        /// <param name="notificationUpdate">the update notification</param>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet is handled on its own: the Type coupler is applied here with its
            // version, and every other property id goes to the custom handler.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                var nPacketVersion = packet.Version;
                var propId = (PropertyId)packet.PropertyId_Int;
                switch (propId)
                {
                    //
                    // Process any updates for Coupler (Stereotype=Coupler) Properties here...
                    //
                    case PropertyId.VacuumToolSettings_TypeRef:
                        // The packet's NewValue is the referenced OID as an int; the version
                        // decides whether the local reference is replaced.
                        SetVersionAndUpdateReference(PropertyId.VacuumToolSettings_TypeRef, nPacketVersion, ref _fieldType, _fieldTypeId, (int) packet.NewValue);
                        continue;
                }

                //
                //  Else, it is a property that we do NOT handle ourselves....
                //
                this.OnCustomProcessUpdateNotification(packet);
            }
        }

        /// <summary>
        /// Before we expose this object through the proxy, we call this method. This allows us
        /// to implement any kind of "cleanup" here.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override IObject FindObject(int nOid)
        {
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings[{1}]:FindObject({0})", nOid, this.OID);
            }

            try
            {
                objFound = InternalFindObject(nOid);

            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog("VacuumToolSettings[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("VacuumToolSettings[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            return objFound;
        }

        /// <summary>
        /// Before we expose this object through the proxy, we call this method. This allows us
        /// to implement any kind of "cleanup" here.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }

            try
            {
                objFound = InternalFindObjectDeep(nOid);

            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog("VacuumToolSettings[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("VacuumToolSettings[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return objFound;
        }

        /// <summary>
        /// Gets all child objects; including this object (so it can be used to travers the
        /// whole "hierarchy") - adds ALL sub objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded"></param>
        /// <param name="nHierarchyLevel"></param>
        /// <param name="dictServerObjects"></param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before the try so the finally block can read the count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("VacuumToolSettings[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Called to return all child "SubObjects" - including THIS object.
        /// </summary>
        /// <param name="childObjects">the list of child objects</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the associated ServerObject from the nServerObjectId that is passed...
        /// </summary>
        /// <param name="nServerObjectId"></param>
        /// <returns></returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }

            try
            {
                objFound = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                {
                    Logger.DoLog("VacuumToolSettings[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("VacuumToolSettings[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }

            return objFound;
        }

        /// <summary>
        /// Can be used to determine if an object is referenced anywhere in the parent hierarchy.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            var bReturn = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSettings[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }

            try
            {
                bReturn = InternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("VacuumToolSettings[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturn, OID);
            }

            return bReturn;
        }
        #endregion

        #region Undo Implementation
        /// <summary>
        /// This method applies an UndoOperation to this instance. It essentially
        /// reverses the action that caused the operation to be recorded in the first
        /// place. For example, Undoing an add to a list will cause the object that was
        /// added to the list to be removed.
        /// </summary>
        /// <param name="operation">The operation being undone.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is applied.
            UndoProperty undoProperty = operation[0];
            PropertyId property = undoProperty.Id;
            Object origValue = undoProperty.Value;

            switch (property)
            {
                case PropertyId.VacuumToolSettings_TypeRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + property + "] Value " +
                                "] [" + _fieldType + "] Orig Value = [" + origValue + "].", "Undo");
                    // Undo changes local state only; no server call is made.
                    undoProperty.Value = _fieldType;
                    _fieldType = (VacuumToolType) origValue;
                    if (_fieldType != null)
                    {
                        _fieldTypeId.SetOID(_fieldType.OID, this.SessionInstance);
                    }
                    else
                    {
                        // OID 0 again stands for "no type", the same as when the setter clears the
                        // value.
                        _fieldTypeId.SetOID(0, this.SessionInstance);
                    }
                    return;
            } 
            undoProperty.Value = OnCustomUndo(property, origValue);
        }
        #endregion

        #region Internal FindObject Implementations

        /// <summary>
        /// This method is called to search for an object in the hierarchy with the
        /// specified OID.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param><returns>
        /// The object found or null if not found.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                //
                // If we are the object your after...
                //
                if (OID == nOid)
                {
                    return this;
                }

                IObject objFound = null;

                objFound = OnInternalFindObject(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// This method is called internally to find objects - performs a deep search.
        /// </summary>
        /// <param name="nOid">The OID to search for.</param>
        /// <returns>The found object or null.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objFound = null;
                //
                // If we are the object your after...
                //
                if (OID == nOid)
                {
                    return this;
                }

                // A deep search loads the coupled type if needed, so it may create the referenced
                // object; FindObject stops at this object and its custom hook.
                if (_fieldType == null)
                {
                    if (_fieldTypeId.IsLoaded)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(this.SessionInstance, _fieldTypeId);
                    }
                }
                if (_fieldType != null)
                {
                    objFound = ((InternalIObject) _fieldType).InternalFindObjectDeep(nOid);
                    if (objFound != null)
                    {
                        return objFound;
                    }
                    // The type's own OID is checked only after its subtree, so a match deeper in
                    // that subtree is returned first.
                    if (_fieldType.OID == nOid)
                    {
                        return _fieldType;
                    }
                }

                objFound = OnInternalFindObjectDeep(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// This method is called to find a server object inside of this object.
        /// It always causes a deep search anyway even if the server object id is
        /// found at this level.
        /// </summary>
        /// <param name="nServerObjectId">the server object id</param>
        /// <returns>The server object or null if not found</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objServerObject = null;

                // Only a loaded coupler can match; an unloaded one falls through to the custom
                // search without creating anything.
                if (_fieldTypeId.IsLoaded && (_fieldTypeId.OID == nServerObjectId))
                {
                    if (_fieldType == null)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(this.SessionInstance, _fieldTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
                    return _fieldType;
                }

                objServerObject = OnInternalFindServerObject(nServerObjectId);
                return objServerObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// This method is called to find all server objects (that does not really
        /// include this object but includes all sub objects etc.)
        /// </summary>
        /// <param name="bOnlyIncludeLoaded"></param>
        /// <param name="nHierarchyLevel"></param>
        /// <param name="dictServerObjects"></param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Children found here are recorded one level below the level passed in; for
                // example, a call with level 2 adds the type at level 3.
                nHierarchyLevel++;

                // With bOnlyIncludeLoaded set, an unresolved type is skipped rather than created.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldType == null)
                    {
                        if (_fieldTypeId.IsLoaded)
                        {
                            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(this.SessionInstance, _fieldTypeId);
                        }
                    }
                }
                if (_fieldType != null && _fieldType.IsServerObject)
                {
                    // The first level recorded for an object wins, so an object reached along
                    // several paths keeps the level where it was first found.
                    if (!dictServerObjects.ContainsKey(_fieldType))
                    {
                        dictServerObjects.Add(_fieldType, nHierarchyLevel);
                    }
                    ((InternalIObject)_fieldType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// This method is called to add ALL CHILD SUB OBJECTS.
        /// </summary>
        /// <param name="childObjects">the list of child sub objects</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its sub objects, so the list starts with this
                // object.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Used to determine if an object is referenced in the hierarchy.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                // Unlike the deep find, this check never resolves the coupler; an unresolved type
                // is not searched.
                if (_fieldType != null)
                {
                    if (((InternalIObject) _fieldType).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldType.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSettings.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }
}
