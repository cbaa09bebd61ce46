/*
 * Acts as a client-side proxy for one remote component max-setup-count record, keeping local
 * copies of its two values, MaxSetupCount and Ignore, in sync with a service reached through a
 * channel from SessionManager. Public constructors ask the service to create the record and pass
 * the returned data contract to LoadData, while internal constructors build the proxy from data or
 * notifications a parent already holds. Every remote call shares one retry loop: an attempt
 * counter bounded by SessionInstance.MaxNumberOfRetryAttempts, a liveness probe when the session
 * is marked down, and helper-managed retries on communication or socket errors. Property setters
 * call the service first, then record the old value with RollbackManager, then update the field.
 * Update notifications and IUndo.Undo change the fields locally without calling the service.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    
    /// <summary>
    /// The component-based maximum setup count column is read by the setup optimizer (Feeder-Based
    /// Setup Optimization, Chip Mounter-Based Setup Optimization, and
    /// Component Splitting) to determine the maximum allowed physical count per
    /// setup of a component. If this number is not specified then the setup
    /// count is computed using the MaxSetupCount column in the Component table.
    /// When these MaxSetupCount setup data overrides are required, this column
    /// and the IgnoreMaximumSetupCount must be used together.
    /// If the Ignore flag is false then a setup can be split across pick-cluster
    /// boundaries, but if it is true then setups cannot be split across
    /// pick-cluster boundaries. This means that if this number is greater than the
    /// pick size of the feeder, then there may be imbalanced setups, thereby
    /// compromising the optimality of the solution.
    /// </summary>
    [Serializable]
    public sealed partial class ComponentMaxSetupCount : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    { 
        /// <summary>
        /// Local copy of MaxSetupCount. It starts at 10, matching the DefaultValue attribute on the
        /// property, and is overwritten by LoadData, by update notifications, by the setter and by
        /// Undo.
        /// </summary>
        private int _fieldMaxSetupCount = 10;
        /// <summary>
        /// Local copy of Ignore. It starts at false, matching its DefaultValue attribute, and is
        /// changed by the same paths as _fieldMaxSetupCount.
        /// </summary>
        private bool _fieldIgnore = false;

        #region Custom Code

        #region ComponentMaxSetupCount Constructors and BaseClass Overrides
        /// <summary>
        /// Asks the service to create a new record with its server-side values and loads the
        /// returned data into this proxy. Unlike the setters, this creation is not wrapped in a
        /// TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentMaxSetupCount(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ComponentMaxSetupCount()
        {
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount()"); }
            // The helpers receive this counter by ref, so they can advance it. The loop stops only
            // on the count limit, on the break after a successful call, or on a rethrown
            // exception.
            int currentAttempt = 0;
            while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the session is marked not alive and is not initializing, no remote
                    // call is attempted. ForceCheckAlive probes the service, and continue re-tests
                    // the loop condition before the next try.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                        continue;
                    }
                    else
                    {
                        // Create returns the new record's data contract, and LoadData copies its
                        // OID and values into this proxy. Marking the service alive afterwards
                        // lets later calls skip the probe branch.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    // Communication failures are not rethrown here. The helper gets the counter
                    // and the exception, and the loop then tries again while attempts remain.
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                    // identically to communication exceptions
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                }
                catch (Exception e)
                {
                    // Any other exception type ends the loop at once: it is logged and rethrown
                    // unchanged, with no retry.
                    Logger.DoLog("ComponentMaxSetupCount(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Same create-and-load sequence as the parameterless constructor, but base(session) binds
        /// the proxy to the given session instead of the default one.
        /// </summary>
        public ComponentMaxSetupCount(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount()"); }
            int currentAttempt = 0;
            while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                        continue;
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                    // identically to communication exceptions
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ComponentMaxSetupCount(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e); // Log
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a proxy from data the caller already has, so no service call is made. The parent
        /// is set before LoadData, and registration in the parent's cache comes last, after
        /// LoadData has set OID and both fields.
        /// </summary>
        internal ComponentMaxSetupCount(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Like the constructor above, but it also stores an association id, which
        /// OnUpdatedAssociation later sends to the service as an int. SetParent receives false here
        /// instead of true.
        /// </summary>
        internal ComponentMaxSetupCount(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount data, IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds a proxy from a create notification without calling the service. Only properties
        /// carried in the notification's update packets are applied; any other field keeps its
        /// initial value, such as 10 for MaxSetupCount.
        /// </summary>
        internal ComponentMaxSetupCount(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.ComponentMaxSetupCount);
            if (notificationCreate.NotificationUpdate != null)
            {
                // Runs the same per-packet handling as a later update notification, so creation
                // and update go through one path.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Set explicitly because LoadData, which normally sets IsLoaded, is never called on
            // this path.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a proxy that has only a parent and an association id and no data. Both fields
        /// keep their initial values, 10 and false, and the object is still marked loaded.
        /// </summary>
        internal ComponentMaxSetupCount(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.ComponentMaxSetupCount);
            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Accepts data typed as the base contract. Anything that is not this record's data
        /// contract, including null, is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var classedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount;
            if (classedData != null)
            {
                LoadData(classedData);
            }
        }

        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount data)
        {
            // The lock keeps concurrent loads of one proxy from interleaving their field and cache
            // updates.
            lock (LockObject)
            {
                // A resource object loads only once. Later Reload calls still reach the service,
                // but the returned data is dropped here.
                if (IsLoaded && IsResourceObject)
                    return;

                Logger.DoLog("Loading ComponentMaxSetupCount with OID: {0}", data.OID);
                // IsLoaded stays false from here until the last step, so an exception in between
                // leaves the object marked not loaded.
                IsLoaded = false;

                // Negative OIDs are looked up in the session's MapOids table. For example, a
                // data.OID of -5 that maps to 1234 becomes 1234 before SetOid. A negative OID with
                // no entry is kept unchanged. The incoming data object is itself modified.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The possibly remapped OID is set before the caches below are filled, because
                // they are keyed by OID.
                SetOid(data.OID);
                _fieldMaxSetupCount = data.MaxSetupCount;
                _fieldIgnore = data.Ignore;

                // Every load registers the proxy in the newly-created non-server cache, and this
                // happens before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                // IsResourceObject is read only after base.LoadData has run, and only resource
                // objects also go into the static cache.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.ComponentMaxSetupCount);

                // The completion hook receives the raw data while IsLoaded is still false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches fresh data for the record, addressed by the OID, ParentId and ServerObjectId
        /// triple, and passes it through LoadData. No transaction scope is used.
        /// </summary>
        public override void Reload()
        {
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount.Reload()"); }
            int currentAttempt = 0;
            while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                        continue;
                    }
                    else
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentMaxSetupCount  _data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(_data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                    // identically to communication exceptions
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ComponentMaxSetupCount.Reload(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                    throw;
                }
            }
        }

        #endregion
        /// <summary>
        /// The maximum count of a component that the optimizer is allowed to setup during a run of the setup optimization (Component Splitting)
        /// </summary>
        [DefaultValue(10)]
        [Documentation("The maximum count of a component that the optimizer is allowed to setup during a run of the setup optimization (Component Splitting)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MaxSetupCount
        {
            // Returns the cached value and never calls the service.
            get { return _fieldMaxSetupCount; }
            set
            {
                // Assigning the current value returns at once, so no service call, rollback entry
                // or transaction is created.
                if (_fieldMaxSetupCount == value)
                    return;

                // The scope commits only after the retry loop ends. An exception that escapes the
                // loop leaves the scope without reaching Commit.
                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int currentAttempt = 0;
                    while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                                continue;
                            }
                            else
                            {
                                // The service is updated first. If this call throws, neither the
                                // rollback record nor the local field changes, so the proxy never
                                // shows a value the service rejected.
                                GetChannel().set_MaxSetupCount(OID, ParentId, ServerObjectId, value);
                                // Records the old value before the overwrite below. For example,
                                // with the field at 10 and 25 assigned, the service receives 25,
                                // the rollback entry stores 10 under this property id, and the
                                // field becomes 25.
                                RollbackManager.Set(_fieldMaxSetupCount, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_MaxSetupCount, this);
                                _fieldMaxSetupCount = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                            // identically to communication exceptions
                            ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentMaxSetupCount:int MaxSetupCount: Got exception!", Logger.LogLevel.ERROR, e); // Log
                            throw;
                        }
                    }
                    // Also reached when the loop ends because attempts ran out rather than through
                    // the break after success.
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Parameterizes the optimizer to ignore the value of MaxSetupCount.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Parameterizes the optimizer to ignore the value of MaxSetupCount.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Ignore
        {
            // Returns the cached flag without a service call.
            get { return _fieldIgnore; }
            set
            {
                // An unchanged flag returns early, with no service call and no rollback entry.
                if (_fieldIgnore == value)
                    return;

                using (TransactionScope trans = new TransactionScope(SessionInstance))
                {
                    int currentAttempt = 0;
                    while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                                continue;
                            }
                            else
                            {
                                // Same order as the MaxSetupCount setter: service call, then
                                // rollback record of the old flag, then the local update.
                                GetChannel().set_Ignore(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldIgnore, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_Ignore, this);
                                _fieldIgnore = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                            // identically to communication exceptions
                            ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentMaxSetupCount:bool Ignore: Got exception!", Logger.LogLevel.ERROR, e); // Log
                            throw;
                        }
                    }
                    // Commits only after the loop has ended, as in the MaxSetupCount setter.
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Reports the current association id to the server, keyed by OID, ParentId and
        /// ServerObjectId.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
			// Sends the stored association id to the service through the shared retry loop. This
			// runs outside any transaction scope.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount.OnUpdatedAssociation()"); }
            int currentAttempt = 0;
            while (currentAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentAttempt);
                        continue;
                    }
                    else
                    {
                        // _aid is converted to int for the call, and it keeps whatever value a
                        // constructor stored.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    // socket exceptions (which happen if the server is shut off while we're comm-ing) should be handled 
                    // identically to communication exceptions
                    ReliableChannelHelper.HandleCommunicationError(ref currentAttempt, se, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ComponentMaxSetupCount.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the service channel by its interface name and this proxy's session. Each retry
        /// attempt calls it again instead of keeping the channel in a field.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentMaxSetupCount GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponentMaxSetupCount>("IComponentMaxSetupCount", SessionInstance);
        }
        /// <summary>
        /// The IProxy view gives out the same channel that GetChannel resolves.
        /// </summary>
        object IProxy.GetProxy() { return GetChannel(); }
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Handling of a create notification is left entirely to the custom hook.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }
        internal override bool ProcessDeleteSubObjectNotification (int nDeleteSubObjectOid)
        {
            // Whether a deleted sub-object was handled is decided entirely by the custom hook, and
            // its result is returned unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. Each one carries its own version, which
            // SetVersionAndUpdate receives together with the field by ref.
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int newVersion = packet.Version;
                switch ((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int)
                {
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_MaxSetupCount:
                        // Updates the field directly, not through the setter, so a server-side
                        // change is neither sent back to the service nor recorded for rollback.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_MaxSetupCount, newVersion, ref _fieldMaxSetupCount, (int)packet.NewValue);
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_Ignore:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_Ignore, newVersion, ref _fieldIgnore, (bool)packet.NewValue);
                        break;
                    default:
                        // Property ids this class does not know are passed to the custom hook
                        // rather than rejected.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        /// <summary>
        /// Logging wrapper around InternalFindObject. The finally block logs on every exit, so a
        /// thrown search is also logged as not having found an object.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObj = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount[{1}]:FindObject({0})", nOid, OID); }
            try
            {
                foundObj = InternalFindObject(nOid);
                return foundObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.FindObject(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
            finally
            {
                // "is object" is a null test: it is true for any non-null result.
                if (foundObj is object)
                {
                    Logger.DoLog("ComponentMaxSetupCount[{2}].FindObject({0}) found object type: {1}", nOid, foundObj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentMaxSetupCount[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
        }
        /// <summary>
        /// Same wrapper around InternalFindObjectDeep, with the same finally-logging behavior.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObj = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount[{1}]:FindObjectDeep({0})", nOid, OID); }
            try
            {
                foundObj = InternalFindObjectDeep(nOid);
                return foundObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
            finally
            {
                if (foundObj is object)
                {
                    Logger.DoLog("ComponentMaxSetupCount[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentMaxSetupCount[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
        }
        public override void GetChildServerObjects (bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before logging and the try block, so the finally block below
            // never reads Count from a null dictionary.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }
            try
            {
                // Children are added to the caller's dictionary, and the finally block logs the
                // dictionary's total count, including entries that were present before the call.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
            finally
            {
                Logger.DoLog("ComponentMaxSetupCount[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        public override void GetChildSubObjects (List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // Rejects a null list before the internal method tries to add to it.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }
        /// <summary>
        /// Wrapper around InternalFindServerObject that adds entry, result and error logging.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObj = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount[{1}]:FindServerObject({0})", nServerObjectId, OID); }
            try
            {
                foundObj = InternalFindServerObject(nServerObjectId);
                return foundObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
            finally
            {
                if (foundObj is object)
                {
                    Logger.DoLog("ComponentMaxSetupCount[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObj.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentMaxSetupCount[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
        }
        /// <summary>
        /// result keeps its initial false if the internal check throws, so the finally block logs
        /// false for a failed check as well.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting ComponentMaxSetupCount[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
            finally
            {
                Logger.DoLog("ComponentMaxSetupCount[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
        }
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is used. Its id selects which field is
            // swapped.
            UndoProperty undoProperty = operation[0];
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propIdCurrent = undoProperty.Id;
            object valueOrig = undoProperty.Value;
            switch (propIdCurrent)
            {
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_MaxSetupCount:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propIdCurrent + "] Value ] [" + _fieldMaxSetupCount + "] Orig Value = [" + valueOrig + "].", "Undo");
                    //save old data
                    object maxSetupCount = _fieldMaxSetupCount;
                    // Swaps the values: the field takes the stored value, and the value it had
                    // goes back into the operation. For example, with the field at 25 and 10
                    // stored, the field becomes 10 and the entry holds 25, so applying the same
                    // operation again restores 25. Only the local field changes; the service is
                    // not called.
                    _fieldMaxSetupCount = (int)valueOrig;
                    //overwrite data that was saved for undo
                    valueOrig = maxSetupCount;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ComponentMaxSetupCount_Ignore:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propIdCurrent + "] Value ] [" + _fieldIgnore + "] Orig Value = [" + valueOrig + "].", "Undo");
                    //save old data
                    object ignore = _fieldIgnore;
                    // Same swap for the Ignore flag.
                    _fieldIgnore = (bool)valueOrig;
                    //overwrite data that was saved for undo
                    valueOrig = ignore;
                    break;
                default:
                    // For other property ids, the custom hook performs the swap and returns the
                    // value to store back.
                    valueOrig = OnCustomUndo(propIdCurrent, valueOrig);
                    break;
            }
            // Writing the value back into the undo entry is what lets the same operation be
            // applied again in the opposite direction.
            undoProperty.Value = valueOrig;
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject (int nOid)
        {
            try
            {
                // A match on this object's own OID is returned before any sub-objects are
                // searched.
                if (OID == nOid)
                {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundChild = null;
                // Returns whatever the hook finds, which may be null when there is no match.
                foundChild = OnInternalFindObject(nOid);
                return foundChild;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundChild = null;
                // Same self-check as InternalFindObject, followed by the deep-search hook.
                if (OID == nOid)
                {
                    return this;
                }
                foundChild = OnInternalFindObjectDeep(nOid);
                return foundChild;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject (int nServerObjectId)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObj = null; 
                // There is no self-check here: this proxy never matches a server object id itself,
                // and the answer comes only from the hook.
                foundObj = OnInternalFindServerObject(nServerObjectId);
                return foundObj;
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }
        public override void InternalGetChildServerObjects (bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Since the int is passed by value, only the copy given to the hook is
                // incremented. A call with level 2 passes 3 to the hook, and the caller's variable
                // is unchanged.
                nHierarchyLevel++;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }
        public override void InternalGetChildSubObjects (List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added before the hook adds its children, so the list holds the
                // parent ahead of its sub-objects.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object's own OID counts as referenced without consulting the
                // hook.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentMaxSetupCount.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e); // Log
                throw;
            }
        }

        #endregion
        /// <summary>
        /// Deserialization runs no constructor, so the session must be attached here before the
        /// object can use its session or caches.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
			// Set the SessionInstance in the Object just like the constructor does
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Add this Object to the Static cache that might have already had 
			// a Shell created during construction of this object or be created later.
            if (_session != null && IsResourceObject)
            {
                // The null check covers the case where no initializing session has been set. Only
                // resource objects are added to the static cache, as in LoadData.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the session and the cache registration are in
            // place.
            SetParentsAfterDeserialization();
        }
    }
}
