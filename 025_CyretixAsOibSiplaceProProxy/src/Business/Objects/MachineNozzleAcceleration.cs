/*
 * Keeps a client-side copy of six on/off acceleration-limit flags and one optional
 * NozzleAcceleration sub-object, and mirrors every change through a remote service channel fetched
 * per call from SessionManager. Public constructors ask the service to create the object and pass
 * the returned data contract to LoadData. Internal constructors build the proxy from data or
 * notifications already received while a parent is being loaded. Setters call the service first,
 * then record the old value with RollbackManager, then change the local field, inside a session
 * TransactionScope. Update, create and delete notifications and IUndo.Undo change the same fields
 * without calling the service, while the Find and GetChild methods search or collect this object
 * and its sub-object.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Serializable, so instances can be written out and read back. After reading,
    /// OnDeserialization reattaches the object to a session, the cache and its parents.
    /// </summary>
    [Serializable]
    public sealed class MachineNozzleAcceleration: NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Optional composite sub-object. It is null when the loaded data has none, reused or
        /// replaced by LoadData, set by a create notification and cleared by a delete notification
        /// for its OID.
        /// </summary>
        private NozzleAcceleration _fieldNozzleAcceleration;
        /// <summary>
        /// The six flags start true, matching each property's DefaultValue(true). They keep that
        /// value until LoadData, a setter, an update notification or Undo overwrites them.
        /// </summary>
        private bool _fieldUseMaxX = true;
        private bool _fieldUseMaxY = true;
        private bool _fieldUseMaxZUp = true;
        private bool _fieldUseMaxZDown = true;
        private bool _fieldUseMaxDP = true;
        private bool _fieldUseMaxStar = true;

/// <summary>
/// Creates the object on the service with chosen initial flags. No session is passed to the base
/// constructor, so SessionInstance and the channel come from whatever the parameterless base
/// constructor sets up.
/// </summary>
[Obsolete("This constructor only works when connecting to one SPI adapter. Please use MachineNozzleAcceleration(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MachineNozzleAcceleration(bool? bUseMaxX, bool? bUseMaxY, bool? bUseMaxZUp, bool? bUseMaxZDown, bool? bUseMaxDP, bool? bUseMaxStar)
        {
            // The start message is built only when debug logging is on, so the normal path costs
            // nothing.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration(bUseMaxX,bUseMaxY,bUseMaxZUp,bUseMaxZDown,bUseMaxDP,bUseMaxStar)");
            // The transaction scope wraps the whole retry loop, so the create is committed once,
            // after the loop, rather than once per attempt.
            using (var ts = new TransactionScope(SessionInstance))
            {
                // The header has no increment. attempt changes only through the ref argument given
                // to ForceCheckAlive and HandleCommunicationError, so those helpers decide how
                // many tries are used.
                for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // While the session is marked dead and is not initializing, no service
                        // call is made. The helper gets the attempt counter and continue restarts
                        // the loop.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            //check to see if communication error can be resolved
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                            continue;
                        }

                        // A fresh data contract is filled only for arguments that have a value,
                        // and a null argument leaves that property as the contract object holds
                        // it. Example: (false, null, null, null, null, true) sends UseMaxX false
                        // and UseMaxStar true and leaves the other four untouched.
                        var data = new Contracts.Data.Business.Objects.MachineNozzleAcceleration();
                        if (bUseMaxX != null)
                        {
                            data.UseMaxX = (bool)bUseMaxX;
                        }
                        if (bUseMaxY != null)
                        {
                            data.UseMaxY = (bool)bUseMaxY;
                        }
                        if (bUseMaxZUp != null)
                        {
                            data.UseMaxZUp = (bool)bUseMaxZUp;
                        }
                        if (bUseMaxZDown != null)
                        {
                            data.UseMaxZDown = (bool)bUseMaxZDown;
                        }
                        if (bUseMaxDP != null)
                        {
                            data.UseMaxDP = (bool)bUseMaxDP;
                        }
                        if (bUseMaxStar != null)
                        {
                            data.UseMaxStar = (bool)bUseMaxStar;
                        }

                        // The service returns the created object's data, and LoadData copies its
                        // OID, flags and sub-object into this proxy, so local fields reflect the
                        // server's answer rather than the arguments.
                        LoadData(GetChannel().CreateWithInitialData(data));

                        // A successful round trip marks the service alive again, so later calls
                        // skip the alive check. break ends the retries.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Communication and socket failures are retried. The helper receives the
                        // attempt counter by ref, and the loop tries again while attempt stays
                        // below MaxNumberOfRetryAttempts.
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged at Failed level and rethrown unchanged.
                        // The using block then disposes the scope without reaching Commit.
                        Logger.DoLog("MachineNozzleAcceleration(bool? bUseMaxX,bool? bUseMaxY,bool? bUseMaxZUp,bool? bUseMaxZDown,bool? bUseMaxDP,bool? bUseMaxStar): Got exception!", Logger.LogLevel.Failed, ex);
                        throw;
                    }
                }
                // Reached once the loop exits, either by a successful break or by the attempt
                // counter reaching its limit.
                ts.Commit();
            }
        }

        /// <summary>
        /// Same create-with-initial-flags path as the obsolete overload, but it binds to the given
        /// session through the base constructor. SessionInstance, its retry limit and the channel
        /// all come from that session.
        /// </summary>
        public MachineNozzleAcceleration(bool? bUseMaxX, bool? bUseMaxY, bool? bUseMaxZUp, bool? bUseMaxZDown, bool? bUseMaxDP, bool? bUseMaxStar, Session session)
        : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration(bUseMaxX,bUseMaxY,bUseMaxZUp,bUseMaxZDown,bUseMaxDP,bUseMaxStar)");
            using (var ts = new TransactionScope(SessionInstance))
            {
                for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // The same alive gate as in every service call of this class: no call is
                        // made while the session is down and not initializing.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            //check to see if communication error can be resolved
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                            continue;
                        }

                        // Null arguments are skipped, so only supplied flags go to
                        // CreateWithInitialData. Example: all six null sends a contract with its
                        // own values.
                        var data = new Contracts.Data.Business.Objects.MachineNozzleAcceleration();
                        if (bUseMaxX != null)
                        {
                            data.UseMaxX = (bool)bUseMaxX;
                        }
                        if (bUseMaxY != null)
                        {
                            data.UseMaxY = (bool)bUseMaxY;
                        }
                        if (bUseMaxZUp != null)
                        {
                            data.UseMaxZUp = (bool)bUseMaxZUp;
                        }
                        if (bUseMaxZDown != null)
                        {
                            data.UseMaxZDown = (bool)bUseMaxZDown;
                        }
                        if (bUseMaxDP != null)
                        {
                            data.UseMaxDP = (bool)bUseMaxDP;
                        }
                        if (bUseMaxStar != null)
                        {
                            data.UseMaxStar = (bool)bUseMaxStar;
                        }

                        // LoadData runs only after the service call succeeds. A thrown call leaves
                        // the fields at their initial true values.
                        LoadData(GetChannel().CreateWithInitialData(data));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Socket and communication errors are handed to the helper with the
                        // counter by ref, and the loop then decides whether another attempt is
                        // allowed.
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("MachineNozzleAcceleration(bool? bUseMaxX,bool? bUseMaxY,bool? bUseMaxZUp,bool? bUseMaxZDown,bool? bUseMaxDP,bool? bUseMaxStar, ProxyArch.Session session): Got exception!", Logger.LogLevel.Failed, ex);
                        throw;
                    }
                }
                // Commit follows the loop, whichever way it ended without an exception.
                ts.Commit();
            }
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// Runs after the object graph has been deserialized. The session is set first, because the
        /// cache registration below reads _session.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are put into the session's static non-server cache, keyed by
            // OID. Other objects are not registered here, and nothing happens when no session is
            // set.
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);

            // Parent links are restored last, after the session and cache are in place.
            SetParentsAfterDeserialization();
        }
        #endregion
        /// <summary>
        /// Asks the service for a new object with its default data. Unlike the flag constructors,
        /// this call is not wrapped in a TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use MachineNozzleAcceleration(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MachineNozzleAcceleration()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration()");
            for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        //check to see if communication error can be resolved
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }

                    // Create takes no arguments. The flags therefore end up as the service returns
                    // them, overwriting the true defaults from the field initializers.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("MachineNozzleAcceleration(): Got exception!", Logger.LogLevel.Failed, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-bound version of the parameterless create, with the same retry loop and no
        /// transaction scope.
        /// </summary>
        public MachineNozzleAcceleration(Session session)
        : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration()");
            for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        //check to see if communication error can be resolved
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }

                    // The returned data is loaded before the session is marked alive. An exception
                    // inside LoadData falls to the generic catch and is rethrown.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("MachineNozzleAcceleration(ProxyArch.Session session): Got exception!", Logger.LogLevel.Failed, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Builds the proxy from data already received for a parent. The order is: set parent, load
        /// data, then register in the parent's server-object sub-object cache.
        /// </summary>
        internal MachineNozzleAcceleration(Contracts.Data.Business.Objects.MachineNozzleAcceleration data,
                        IObject parent, Session session)
        : base(session)
        {
            // This is the only constructor here that passes true as SetParent's second argument.
            // The constructors below pass false.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Like the previous constructor, but it also stores the association id that
        /// OnUpdatedAssociation later sends to the service. _aid is assigned only after LoadData
        /// has run.
        /// </summary>
        internal MachineNozzleAcceleration(Contracts.Data.Business.Objects.MachineNozzleAcceleration data,
                        IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Builds the proxy from a create notification, which also goes to the base constructor. No
        /// data contract is loaded, so the flags keep their defaults unless the nested update
        /// changes them.
        /// </summary>
        internal MachineNozzleAcceleration(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // The object type is set explicitly because LoadData, which normally sets it, is not
            // called on this path.
            UpdateObjectType(ObjectType.MachineNozzleAcceleration);

            // A create notification may carry an initial update. Its packets are applied through
            // ProcessUpdateNotification before the object is marked loaded and cached.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Creates an empty, already-loaded proxy for a parent association. The flags stay true and
        /// the sub-object stays null until notifications fill them.
        /// </summary>
        internal MachineNozzleAcceleration(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.MachineNozzleAcceleration);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Entry point for generic base code. The data is loaded only when it is of this type, and
        /// any other contract type, or null, is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var objectData = data as Contracts.Data.Business.Objects.MachineNozzleAcceleration;

            if (objectData != null)
                LoadData(objectData);
        }
        /// <summary>
        /// Copies a data contract into this proxy under the instance lock, and resolves temporary
        /// OIDs and the sub-object on the way.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.MachineNozzleAcceleration data)
        {
            // The lock keeps concurrent loads from interleaving field writes and IsLoaded changes
            // on this instance.
            lock (LockObject)
            {
                // An already-loaded resource object is never reloaded, and the incoming data is
                // dropped. Non-resource objects are reloaded on every call.
                if (IsLoaded && IsResourceObject) return;
                Logger.DoLog("Loading MachineNozzleAcceleration with OID: {0}", data.OID);
                // IsLoaded stays false while the fields are being replaced. If anything below
                // throws, it is left false.
                IsLoaded = false;

                // Negative OIDs are replaced through the session's MapOids table when an entry
                // exists. Example: data.OID -7 with MapOids[-7] = 512 gives OID 512, while a
                // negative OID with no entry is kept. The contract object itself is changed, so
                // base.LoadData sees the mapped OID.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }
                SetOid(data.OID);


                // All six flags are copied before the object is cached and before base.LoadData
                // runs.
                _fieldUseMaxX = data.UseMaxX;
                _fieldUseMaxY = data.UseMaxY;
                _fieldUseMaxZUp = data.UseMaxZUp;
                _fieldUseMaxZDown = data.UseMaxZDown;
                _fieldUseMaxDP = data.UseMaxDP;
                _fieldUseMaxStar = data.UseMaxStar;
                // Registered in the newly-created cache under the final, mapped OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                // An existing sub-object is reused and reloaded in place only when both its OID
                // and its object type match the incoming data. Otherwise ObjectInstanceHelper
                // supplies an instance, with this object as parent and the NozzleAcceleration
                // association id.
                if (data.NozzleAcceleration != null)
                {
                    if (_fieldNozzleAcceleration != null && _fieldNozzleAcceleration.OID == data.NozzleAcceleration.OID && (int)_fieldNozzleAcceleration.ObjectType == data.NozzleAcceleration.ObjectType_Int)
                    {
                        _fieldNozzleAcceleration.LoadData(data.NozzleAcceleration);
                    }
                    else
                    {
                        _fieldNozzleAcceleration = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleAcceleration>(SessionInstance, data.NozzleAcceleration, this, AssociationId.MachineNozzleAcceleration_m_spNozzleAcceleration, false);
                    }
                }
                else
                {
                    // Data without a sub-object clears the reference, so a reload can drop a
                    // previously linked NozzleAcceleration.
                    _fieldNozzleAcceleration = null;
                }
                // Resource objects are also put into the static cache, the same registration that
                // OnDeserialization repeats after reading.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                // The type is set and the completion hook runs before IsLoaded becomes true, so
                // the hook still sees the object as loading.
                UpdateObjectType(ObjectType.MachineNozzleAcceleration);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches current data by OID, parent id and server object id and hands it to LoadData.
        /// For an already-loaded resource object, LoadData returns early and the fetched data is
        /// not applied.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration.Reload()");

            for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        //check to see if communication error can be resolved
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }

                    // The three ids together address this non-server object through its parent and
                    // server object on the service side.
                    var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("MachineNozzleAcceleration.Reload(): Got exception!", Logger.LogLevel.Failed, ex);
                    throw;
                }
            }
        }

        #region "Properties"
        /// <summary>
        /// DefaultValue(true) matches the field initializer. The Documentation, Model and
        /// PropertyStereoType attributes describe the property as a primitive model value.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes whether user or system-defined maximum horizontal acceleration (of a head) settings are enabled.  Default: True (machine defined).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool UseMaxX
        {
            get
            {
                return _fieldUseMaxX;
            }
            set
            {
                // Assigning the current value returns at once, with no service call, no
                // transaction and no rollback record.
                if (_fieldUseMaxX.Equals(value))
                    return;
                // Each change runs in its own TransactionScope, which is committed after the retry
                // loop.
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                //check to see if communication error can be resolved
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }

                            // Order matters. The service is updated first, so if it throws,
                            // neither the rollback record nor the field changes. The old value is
                            // recorded before the field changes. Example: true set to false sends
                            // false, records true, then stores false.
                            GetChannel().set_UseMaxX(OID, ParentId, ServerObjectId, value);

                            RollbackManager.Set(_fieldUseMaxX, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxX, this);
                            _fieldUseMaxX = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("MachineNozzleAcceleration:bool UseMaxX: Got exception!", Logger.LogLevel.Failed, ex);
                            throw;
                        }
                    }
                    // Committing closes the scope that holds the rollback record made above.
                    ts.Commit();
                }
            }
        }
        [System.ComponentModel.DefaultValue(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes whether user or system-defined maximum horizontal acceleration (of a head) settings are enabled.  Default: True (machine defined).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool UseMaxY
        {
            get
            {
                return _fieldUseMaxY;
            }
            set
            {
                // Unchanged values are ignored, so repeated assignments create no service traffic
                // or undo entries.
                if (_fieldUseMaxY.Equals(value))
                    return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                //check to see if communication error can be resolved
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }

                            // Service write for UseMaxY, which must succeed before anything local
                            // changes.
                            GetChannel().set_UseMaxY(OID, ParentId, ServerObjectId, value);

                            // The pre-change value goes to RollbackManager, so an undo can swap it
                            // back through IUndo.Undo.
                            RollbackManager.Set(_fieldUseMaxY, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxY, this);
                            _fieldUseMaxY = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("MachineNozzleAcceleration:bool UseMaxY: Got exception!", Logger.LogLevel.Failed, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        [System.ComponentModel.DefaultValue(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes whether user or system-defined maximum up acceleration settings (of a head) are enabled.  Default: True (machine defined).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool UseMaxZUp
        {
            get
            {
                return _fieldUseMaxZUp;
            }
            set
            {
                // Same no-op guard: setting UseMaxZUp to its current value does nothing.
                if (_fieldUseMaxZUp.Equals(value))
                    return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                //check to see if communication error can be resolved
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }

                            // The write goes to the service with the object's addressing ids. A
                            // retried attempt resends the same value.
                            GetChannel().set_UseMaxZUp(OID, ParentId, ServerObjectId, value);

                            // The rollback entry records the old value under UseMaxZUp's property
                            // id, which Undo later switches on.
                            RollbackManager.Set(_fieldUseMaxZUp, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxZUp, this);
                            _fieldUseMaxZUp = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("MachineNozzleAcceleration:bool UseMaxZUp: Got exception!", Logger.LogLevel.Failed, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        [System.ComponentModel.DefaultValue(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes whether user or system-defined maximum down acceleration settings (of a head) are enabled.  Default: True (machine defined).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool UseMaxZDown
        {
            get
            {
                return _fieldUseMaxZDown;
            }
            set
            {
                // Equal values return early for UseMaxZDown as well.
                if (_fieldUseMaxZDown.Equals(value))
                    return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                //check to see if communication error can be resolved
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }

                            // Only after this call returns is the old value recorded and the field
                            // changed.
                            GetChannel().set_UseMaxZDown(OID, ParentId, ServerObjectId, value);

                            // The rollback record is keyed by UseMaxZDown's property id, and the
                            // id must match the Undo switch case.
                            RollbackManager.Set(_fieldUseMaxZDown, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxZDown, this);
                            _fieldUseMaxZDown = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("MachineNozzleAcceleration:bool UseMaxZDown: Got exception!", Logger.LogLevel.Failed, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        [System.ComponentModel.DefaultValue(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes whether user or system-defined maximum turning acceleration settings (of individual nozzle segments) are enabled.  Default: True (machine defined).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool UseMaxDP
        {
            get
            {
                return _fieldUseMaxDP;
            }
            set
            {
                // The early return also skips opening a transaction scope for UseMaxDP.
                if (_fieldUseMaxDP.Equals(value))
                    return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                //check to see if communication error can be resolved
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }

                            // Remote write of UseMaxDP. A communication error here leaves the
                            // local field unchanged for the next attempt.
                            GetChannel().set_UseMaxDP(OID, ParentId, ServerObjectId, value);

                            // Old UseMaxDP value is saved for rollback before the assignment
                            // below.
                            RollbackManager.Set(_fieldUseMaxDP, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxDP, this);
                            _fieldUseMaxDP = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("MachineNozzleAcceleration:bool UseMaxDP: Got exception!", Logger.LogLevel.Failed, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        [System.ComponentModel.DefaultValue(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Describes whether user or system-defined maximum turning acceleration settings (of a revolver head) are enabled.  Default: True (machine defined).")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Primitive)]
        public bool UseMaxStar
        {
            get
            {
                return _fieldUseMaxStar;
            }
            set
            {
                // Setting UseMaxStar to its current value leaves everything unchanged.
                if (_fieldUseMaxStar.Equals(value))
                    return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                //check to see if communication error can be resolved
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }

                            // Service update for UseMaxStar. Socket and communication failures are
                            // retried through the helper.
                            GetChannel().set_UseMaxStar(OID, ParentId, ServerObjectId, value);

                            // The previous UseMaxStar value is recorded so Undo can restore it.
                            RollbackManager.Set(_fieldUseMaxStar, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxStar, this);
                            _fieldUseMaxStar = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("MachineNozzleAcceleration:bool UseMaxStar: Got exception!", Logger.LogLevel.Failed, ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        /// <summary>
        /// There is no setter, so the reference changes only through LoadData, notifications and
        /// deletion. ExpandableObjectConverter lets property grids expand the sub-object's own
        /// properties.
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Each nozzle is rated to work with a certain range of components.  At times, however, the size and weight of a component may require nozzle acceleration to be reduced; otherwise, dropped components may result.  Use this property to link to desired NozzleAcceleration objects.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(PropertyType.Composite)]
        public NozzleAcceleration NozzleAcceleration
        {
            get
            {
                return _fieldNozzleAcceleration;
            }
        }
        #endregion

        /// <summary>
        /// Tells the service that this object's association changed by sending _aid as an int. The
        /// constructors that take an AssociationId store it, and it uses the same retry pattern as
        /// the setters.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration.OnUpdatedAssociation()");
            for (var attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        //check to see if communication error can be resolved
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }

                    // This object's OID is passed first, with the server object id third.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("MachineNozzleAcceleration.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Failed, ex);
                    throw;
                }
            }
        }
        #region "IProxy"
        /// <summary>
        /// Looked up on each call by contract name and session, never kept in a field. Every
        /// service call uses whatever channel SessionManager currently returns for this session.
        /// </summary>
        private Contracts.Service.Business.Objects.IMachineNozzleAcceleration GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IMachineNozzleAcceleration>("IMachineNozzleAcceleration", SessionInstance);
        }
        /// <summary>
        /// Lets generic code reach the raw service channel for this object without knowing its
        /// contract type.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion
        #region "NotificationManagement"
        /// <summary>
        /// Dispatches on the notification's association id. Only the NozzleAcceleration association
        /// is handled here, and everything else goes to OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            var aid = (AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case AssociationId.MachineNozzleAcceleration_m_spNozzleAcceleration:
                    // An existing sub-object with a nonzero OID is kept, so a duplicate create
                    // notification does not replace it. A missing sub-object, or one with OID 0,
                    // is created from the notification.
                    if (_fieldNozzleAcceleration == null || _fieldNozzleAcceleration.OID == 0)
                    {
                        _fieldNozzleAcceleration = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<NozzleAcceleration>(SessionInstance, notificationCreate, this);
                    }
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        /// <summary>
        /// Returns true when the deleted OID is this object's sub-object. In that case it is
        /// removed from the named server parent, if one exists, and the reference is cleared. Any
        /// other OID, or no sub-object, goes to the custom hook, whose result is returned.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldNozzleAcceleration != null)
            {
                if (_fieldNozzleAcceleration.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldNozzleAcceleration);
                    }
                    _fieldNozzleAcceleration = null;
                    return true;
                }
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        /// <summary>
        /// Packets are applied in their listed order, so a later packet for the same property is
        /// handled after an earlier one. Each packet's version goes to SetVersionAndUpdate together
        /// with the field by ref.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (var packet in notificationUpdate.Packets)
            {
                var nVersion = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.MachineNozzleAcceleration_UseMaxX:
                        // (bool) unboxes NewValue, so the packets for the six flags must carry a
                        // boxed bool.
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_UseMaxX, nVersion, ref _fieldUseMaxX, (bool)packet.NewValue);
                        break;
                    case PropertyId.MachineNozzleAcceleration_UseMaxY:
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_UseMaxY, nVersion, ref _fieldUseMaxY, (bool)packet.NewValue);
                        break;
                    case PropertyId.MachineNozzleAcceleration_UseMaxZUp:
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_UseMaxZUp, nVersion, ref _fieldUseMaxZUp, (bool)packet.NewValue);
                        break;
                    case PropertyId.MachineNozzleAcceleration_UseMaxZDown:
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_UseMaxZDown, nVersion, ref _fieldUseMaxZDown, (bool)packet.NewValue);
                        break;
                    case PropertyId.MachineNozzleAcceleration_UseMaxDP:
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_UseMaxDP, nVersion, ref _fieldUseMaxDP, (bool)packet.NewValue);
                        break;
                    case PropertyId.MachineNozzleAcceleration_UseMaxStar:
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_UseMaxStar, nVersion, ref _fieldUseMaxStar, (bool)packet.NewValue);
                        break;
                    case PropertyId.MachineNozzleAcceleration_NozzleAcceleration:
                        // The sub-object reference is updated from the packet, which must hold a
                        // proxy NozzleAcceleration or null for the cast to succeed.
                        SetVersionAndUpdate(PropertyId.MachineNozzleAcceleration_NozzleAcceleration, nVersion, ref _fieldNozzleAcceleration, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleAcceleration)packet.NewValue);
                        break;
                    // Property ids not known to this class go to the custom hook one packet at a
                    // time.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion
        #region "Generic Object Functions"
        /// <Summary>
        ///Searches the whole hierarchy for the object with a specific OID
        ///</Summary>
        ///<Returns>
        ///Return the the found object or nothing when this object has not been found
        ///</Returns>
        public override IObject FindObject(int nOid)
        {
            // Delegates to InternalFindObject and only adds logging. The finally block writes the
            // outcome even when an exception is rethrown, in which case spObject is still null and
            // a not-found message is logged.
            IObject spObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration[{1}]:FindObject({0})", nOid, OID);
            try
            {
                spObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.FindObject(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
            finally
            {
                if (spObject != null)
                {
                    Logger.DoLog("MachineNozzleAcceleration[{2}].FindObject({0}) found object type: {1}", nOid, spObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("MachineNozzleAcceleration[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return spObject;
        }

        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper shape as FindObject, but it uses the deep search, which asks the
            // sub-object for InternalFindObjectDeep.
            IObject spObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                spObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.FindObjectDeep(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
            finally
            {
                if (spObject != null)
                {
                    Logger.DoLog("MachineNozzleAcceleration[{2}].FindObjectDeep({0}) found object type: {1}", nOid, spObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("MachineNozzleAcceleration[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return spObject;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check sits before try, so the finally block can always read
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.GetChildServerObjects(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("MachineNozzleAcceleration[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The argument is checked before delegating, because the internal method adds to the
            // list without a null check.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.GetChildSubObjects(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }
        public override IObject FindServerObject(int nServerObjectId)
        {
            // A wrapper around InternalFindServerObject that logs the found type name or a
            // not-found message.
            IObject sRet = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                sRet = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.FindServerObject(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
            finally
            {
                if (sRet != null)
                {
                    Logger.DoLog("MachineNozzleAcceleration[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, sRet.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("MachineNozzleAcceleration[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return sRet;
        }
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Starts false, so a failure before assignment is logged as false before the exception
            // propagates.
            var bRet = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting MachineNozzleAcceleration[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            try
            {
                bRet = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("MachineNozzleAcceleration[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
            }
            return bRet;
        }
        #endregion
        #region "static undo"
        /// <summary>
        /// Only the first property of the operation is read. For the six flags, the field takes the
        /// stored value and the operation keeps the value just replaced, so applying the same
        /// operation again reverses the undo. Example: field false and stored true give field true
        /// and stored false.
        /// </summary>
        void IUndo.Undo(Architecture.Rollback.UndoOperation operation)
        {
            var undoProperty = operation[0];
            var pid = undoProperty.Id;
            var value = undoProperty.Value;
            switch (pid)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxX:
						// Logs the current and the stored value before the swap, under the Undo
						// category.
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldUseMaxX + "] Orig Value = [" + value + "].", "Undo");
						var oldUseMaxX = _fieldUseMaxX;
						_fieldUseMaxX = (bool)value;
						value = oldUseMaxX;
                        break;
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxY:
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldUseMaxY + "] Orig Value = [" + value + "].", "Undo");
						var oldUseMaxY = _fieldUseMaxY;
						_fieldUseMaxY = (bool)value;
						value = oldUseMaxY;
                        break;
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxZUp:
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldUseMaxZUp + "] Orig Value = [" + value + "].", "Undo");
						var oldUseMaxZUp = _fieldUseMaxZUp;
						_fieldUseMaxZUp = (bool)value;
						value = oldUseMaxZUp;
                        break;
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxZDown:
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldUseMaxZDown + "] Orig Value = [" + value + "].", "Undo");
						var oldUseMaxZDown = _fieldUseMaxZDown;
						_fieldUseMaxZDown = (bool)value;
						value = oldUseMaxZDown;
                        break;
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxDP:
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldUseMaxDP + "] Orig Value = [" + value + "].", "Undo");
						var oldUseMaxDP = _fieldUseMaxDP;
						_fieldUseMaxDP = (bool)value;
						value = oldUseMaxDP;
                        break;
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.MachineNozzleAcceleration_UseMaxStar:
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldUseMaxStar + "] Orig Value = [" + value + "].", "Undo");
						var oldUseMaxStar = _fieldUseMaxStar;
						_fieldUseMaxStar = (bool)value;
						value = oldUseMaxStar;
                        break;
                default:
                    // Other ids go to OnCustomUndo, and its return value becomes the new stored
                    // value.
                    value = OnCustomUndo(pid, value);
                    break;
            }
            // Writing the value back is what makes the operation reusable for the opposite
            // direction.
            undoProperty.Value = value;
        }
        #endregion

        #region "InternalObject"
        /// <summary>
        /// Search order is this object, then recursively inside the sub-object, then the
        /// sub-object's own OID, then the custom hook. The first hit wins.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                IObject spRet = null;
                if (_fieldNozzleAcceleration != null)
                {
                    spRet = ((InternalIObject)_fieldNozzleAcceleration).InternalFindObject(nOid);
                    if (spRet != null)
                    {
                        return spRet;
                    }
                    // This direct check only matters when the sub-object's own search returned
                    // null for its own OID.
                    if (_fieldNozzleAcceleration.OID == nOid)
                    {
                        return _fieldNozzleAcceleration;
                    }
                }
                spRet = OnInternalFindObject(nOid);
                return spRet;
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.InternalFindObject(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }

        /// <summary>
        /// Same order as InternalFindObject, except that the sub-object is asked for its deep
        /// search.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject spRet = null;
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldNozzleAcceleration != null)
                {
                    spRet = ((InternalIObject)_fieldNozzleAcceleration).InternalFindObjectDeep(nOid);
                    if (spRet != null)
                    {
                        return spRet;
                    }
                    if (_fieldNozzleAcceleration.OID == nOid)
                    {
                        return _fieldNozzleAcceleration;
                    }
                }
                spRet = OnInternalFindObjectDeep(nOid);
                return spRet;
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }
        /// <summary>
        /// This object's own OID is not compared here. Only the sub-object and the custom hook are
        /// searched for the server object id.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject spRet = null;
                if (_fieldNozzleAcceleration != null)
                {
                    spRet = ((InternalIObject)_fieldNozzleAcceleration).InternalFindServerObject(nServerObjectId);
                    if (spRet != null)
                    {
                        return spRet;
                    }
                }
                spRet = OnInternalFindServerObject(nServerObjectId);
                return spRet;
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.InternalFindServerObject(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised by one before descending. Example: called with level 2, both
                // the sub-object and the custom hook receive 3.
                nHierarchyLevel = nHierarchyLevel + 1;
                if (_fieldNozzleAcceleration != null)
                {
                    // Resource sub-objects are not descended into, so their server objects are not
                    // collected from here.
                    if (!((IObject)_fieldNozzleAcceleration).IsResourceObject)
                    {
                        ((InternalIObject)_fieldNozzleAcceleration).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added first, then the sub-object's subtree unless it is a
                // resource or named object, then anything the custom hook adds. The list is not
                // checked for duplicates.
                childObjects.Add(this);
                if (_fieldNozzleAcceleration != null)
                {
                    if (!((IObject)_fieldNozzleAcceleration).IsResourceObject && !((IObject)_fieldNozzleAcceleration).IsNamedObject)
                    {
                        ((InternalIObject)_fieldNozzleAcceleration).InternalGetChildSubObjects(childObjects);
                    }
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns true when nOid is this object, anything below the sub-object, the sub-object
        /// itself, or when the custom hook reports it.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldNozzleAcceleration != null)
                {
                    if (((InternalIObject)_fieldNozzleAcceleration).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldNozzleAcceleration.OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MachineNozzleAcceleration.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Failed, ex);
                throw;
            }
        }
        #endregion
    }
}
