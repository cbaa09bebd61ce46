/*
 * Client-side proxy for one advanced nozzle settings record held by a remote service. It caches
 * fifteen primitive values and one child ComponentSensorSettings object, and it forwards changes
 * to the service through an IAdvancedNozzleSettings channel. Public constructors create the record
 * on the service and pass the returned contract object to LoadData. Internal constructors build
 * the proxy from data, an association id or a create notification supplied by a parent. The
 * setters of cached values call the service first, then record the old value with the
 * RollbackManager, then update the cache, all inside a TransactionScope, and IUndo.Undo swaps a
 * recorded value back. Service notifications update the cache through the Process*Notification
 * methods, and the Find and Get methods walk this object and its single child.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    
    // <summary>
    // Represents the advanced nozzle Settings.
    // </summary>
    [Serializable]
    public sealed class AdvancedNozzleSettings : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// The only child object of this record, or null when the data carries none. LoadData
        /// reuses the existing instance when OID and object type match and otherwise replaces it.
        /// The AdvancedComponentSensorSettings setter swaps it and fixes parent links.
        /// ProcessCreateNotification fills it only while it is null or still has OID 0, and
        /// ProcessDeleteSubObjectNotification clears it. Every Find, Get and IsReferenced method
        /// recurses into this field, so it is the one branch of the hierarchy below this object
        /// that this class knows about.
        /// </summary>
        private ComponentSensorSettings _fieldAdvancedComponentSensorSettings = null;

        /// <summary>
        /// Runs after the runtime formatter has rebuilt this [Serializable] object from a stream.
        /// The restored fields have no live session, so the session is set first. A resource object
        /// is then registered in the static non-server cache under its OID, and parent links are
        /// restored last, after the object is reachable through the cache.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // This must come before the cache step below, which reads _session. If setting the
            // deserialization session leaves _session null, the cache registration is skipped, but
            // parents are still restored.
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null)
            {
                // Only resource objects go into the static cache here. Other objects are
                // registered only when LoadData runs for them.
                if (IsResourceObject)
                {
                    _session.ObjectCache.AddStaticNonServer(this.OID, this);
                }
            }
            this.SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Cached copy of DeltaZHeight. The property attribute limits it to -50..50, and its
        /// default is 0. It changes through the setter after the service accepts a value, through
        /// LoadData, through an update notification, through Undo, or through deserialization.
        /// </summary>
        private double _fieldDeltaZHeight = 0D;

        /// <summary>
        /// Cached ReferenceRunAngle, whose attribute range is -2π..2π, about -6.2832..6.2832, so
        /// one full turn each way. The ReferenceRunAngleDegrees property never reads or writes this
        /// field; it asks the service instead.
        /// </summary>
        private double _fieldReferenceRunAngle = 0D;

        /// <summary>
        /// Cached flag for ReducedDurationPlaceDown. It stays false until data, a notification or
        /// the setter changes it.
        /// </summary>
        private bool _fieldReducedDurationPlaceDown = false;

        /// <summary>
        /// Cached flag for DisableAutomaticNozzleChange. It starts false, as its DefaultValue
        /// attribute states.
        /// </summary>
        private bool _fieldDisableAutomaticNozzleChange = false;


        /// <summary>
        /// Cached presence check mode. It is an int that the Documentation attribute calls a bit
        /// set. This class never tests single bits; it stores, sends and restores the whole value.
        /// </summary>
        private int _fieldComponentPresenceCheckMode = 0;

        /// <summary>
        /// Cached absence check mode. It is handled exactly like the presence mode, but in its own
        /// field, with its own property id.
        /// </summary>
        private int _fieldComponentAbsenceCheckMode = 0;

        /// <summary>
        /// Both waiting times start at 100, which the property documentation gives in milliseconds,
        /// and their attribute range is 0..100000. A proxy built by the data-less association
        /// constructor keeps this 100 until data or a notification arrives. Every path through
        /// LoadData overwrites it from the contract object.
        /// </summary>
        private int _fieldComponentPickupWaitingTime = 100;

        private int _fieldComponentPlaceWaitingTime = 100;

        /// <summary>
        /// This flag and the child field are loaded and updated independently. The setter for one
        /// never touches the other. Only the convenience constructors derive the flag, from whether
        /// a sensor settings object was passed in.
        /// </summary>
        private bool _fieldHasAdvancedComponentSensorSettings = false;

        /// <summary>
        /// The four Overwrite flags tell, per their Documentation attributes, whether a nozzle
        /// value replaces the matching component shape setting. The proxy stores them and sends
        /// them without checking the values they gate.
        /// </summary>
        private bool _fieldOverwriteComponentAbsenceCheckMode = false;

        private bool _fieldOverwriteComponentPresenceCheckMode = false;

        private bool _fieldOverwriteComponentPickupWaitingTime = false;

        private bool _fieldOverwriteComponentPlaceWaitingTime = false;

        /// <summary>
        /// Both deactivation flags start false, so the functions they name stay active unless data,
        /// a notification or a setter says otherwise.
        /// </summary>
        private bool _fieldDeactivateMechanicalCentering = false;

        private bool _fieldDeactivateExternalAirBlastRemoval = false;

        /// <summary>
        /// Creates a new record on the service with default values and loads the returned data, on
        /// the session chosen by the parameterless base constructor. The body is the retry pattern
        /// used for every remote call in this class: loop while attempts remain, probe liveness if
        /// needed, make the call, mark the session alive, and leave.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdvancedNozzleSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AdvancedNozzleSettings()
            : base() 
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings()"); }
            // The attempt counter belongs to this call only and starts at 0. It is passed by ref
            // to the helpers. The loop body never increments it itself, so any progress toward
            // MaxNumberOfRetryAttempts comes from ForceCheckAlive and HandleCommunicationError.
            int nCommunicationRetryAttempt = 0;

            // The loop ends in one of three ways: a return after a successful call, an exception
            // rethrown from the general catch, or the counter reaching MaxNumberOfRetryAttempts.
            // In the last case the constructor finishes without LoadData having run, so the fields
            // keep their initializers. With a limit of 0, no remote call is attempted at all.
            while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The liveness probe is skipped while the session is initializing, so calls
                    // made during setup go straight to the channel. Once the service is marked
                    // down, each pass runs ForceCheckAlive, and continue re-tests both the attempt
                    // limit and this flag before any remote call is made.
                    if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                        continue;
                    }
                    // A channel is fetched on every attempt, not once before the loop. A retry
                    // after a communication error therefore uses whatever channel SessionManager
                    // returns at that moment.
                    IAdvancedNozzleSettings proxy = this.GetChannel();

                    // Create returns the contract object for the new record. LoadData copies it
                    // into the fields, resolves its OID, registers this object in the session
                    // cache and builds the child.
                    this.LoadData(proxy.Create());
                    // Marking the shared session alive means later calls through this session skip
                    // the liveness probe until a failure handler runs again.
                    this.SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    // Communication and socket failures are handed to the helper together with the
                    // counter by ref. If the counter is still below the limit afterward, the loop
                    // goes round and tries again.
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                }
                catch (Exception generalException)
                {
                    // Any other exception is logged at EXCEPTION level and rethrown unchanged, so
                    // it ends the loop at once and is not counted as a retry attempt.
                    Logger.DoLog("AdvancedNozzleSettings(): Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                    throw;
                }
            }
        }

        /// <summary>
        /// The same creation path as the parameterless constructor, but bound to the given session.
        /// This lets each of several sessions create records through its own channel.
        /// </summary>
        public AdvancedNozzleSettings(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session) 
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings()"); }
            int nCommunicationRetryAttempt = 0;

            while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                        continue;
                    }
                    IAdvancedNozzleSettings proxy = this.GetChannel();

                    this.LoadData(proxy.Create());
                    this.SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                }
                catch (Exception generalException)
                {
                    Logger.DoLog("AdvancedNozzleSettings(ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps contract data that a parent has already fetched. It is the only internal
        /// constructor that passes true to SetParent. The parent is set before LoadData, so the
        /// parent link exists while LoadData registers this object and builds its child. The object
        /// is then added to the sub-object cache of its server object.
        /// </summary>
        internal  AdvancedNozzleSettings(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) 
            :
                base(session) 
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the constructor above, but it passes false to SetParent and stores the
        /// association id. _aid is assigned after LoadData, and it is the value
        /// OnUpdatedAssociation later sends to the service.
        /// </summary>
        internal  AdvancedNozzleSettings(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) 
            :
                base(session) 
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification, which the base constructor also receives.
        /// The object type is fixed to AdvancedNozzleSettings. An embedded update, when present, is
        /// applied through the same per-property path as later updates. Without one, the fields
        /// keep their initializers, for example 100 for both waiting times and false for every
        /// flag.
        /// </summary>
        internal AdvancedNozzleSettings(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            this.UpdateObjectType(ObjectType.AdvancedNozzleSettings);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // The object is marked loaded only after the update is applied. From then on, a
            // LoadData call on a resource object returns without changes.
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty proxy for an association, with no data from the service. The fields
        /// keep their initializers, _aid is stored, and IsLoaded is set, so the object counts as
        /// loaded even though no contract object was copied.
        /// </summary>
        internal  AdvancedNozzleSettings(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) 
            :
                base(session) 
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.AdvancedNozzleSettings);
            _aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Entry point used through the base type. The as cast yields null when data is some other
        /// contract type, and such data is ignored without any error or log entry.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings derivedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings;

            if (derivedData != null)
            {
                LoadData(derivedData);
            }

        }


        /// <summary>
        /// Copies a contract object into this proxy while holding LockObject, so concurrent loads
        /// of the same object run one after another. The order is fixed: resolve and set the OID,
        /// copy the primitives, register the object as newly created, let the base class load its
        /// part, reuse or build the child, then set IsLoaded last.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings data)
        {
            lock (LockObject)
            {
                // A resource object that has loaded once keeps its values. Any later LoadData,
                // including the one issued by Reload, returns here without touching a field.
                if(this.IsLoaded == true && IsResourceObject) return;

                // This line logs without the debug guard used elsewhere. data must not be null,
                // because data.OID is read here before any other check.
                Logger.DoLog("Loading AdvancedNozzleSettings with OID: {0}", data.OID);

                // The flag is cleared during the copy. If any later step throws, it stays false,
                // and the half-filled object reads as not loaded.
                this.IsLoaded = false;

                // Negative OIDs are looked up in the session's MapOids. For example, data.OID -3
                // with MapOids[-3] = 1200 becomes 1200, and the contract object itself is changed
                // to 1200 as well. A negative OID with no entry is kept as it is, and a zero or
                // positive OID is never looked up.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID is set before the primitive fields and before the cache registrations
                // below, which all use the resolved value.
                this.SetOid(data.OID);
                _fieldDeltaZHeight = data.DeltaZHeight;

                _fieldReferenceRunAngle = data.ReferenceRunAngle;

                _fieldReducedDurationPlaceDown = data.ReducedDurationPlaceDown;

                _fieldDisableAutomaticNozzleChange = data.DisableAutomaticNozzleChange;

                _fieldComponentPresenceCheckMode = data.ComponentPresenceCheckMode;

                _fieldComponentAbsenceCheckMode = data.ComponentAbsenceCheckMode;

                _fieldComponentPickupWaitingTime = data.ComponentPickupWaitingTime;

                _fieldComponentPlaceWaitingTime = data.ComponentPlaceWaitingTime;

                _fieldHasAdvancedComponentSensorSettings = data.HasAdvancedComponentSensorSettings;

                _fieldOverwriteComponentAbsenceCheckMode = data.OverwriteComponentAbsenceCheckMode;

                _fieldOverwriteComponentPresenceCheckMode = data.OverwriteComponentPresenceCheckMode;

                _fieldOverwriteComponentPickupWaitingTime = data.OverwriteComponentPickupWaitingTime;

                _fieldOverwriteComponentPlaceWaitingTime = data.OverwriteComponentPlaceWaitingTime;

                _fieldDeactivateMechanicalCentering = data.DeactivateMechanicalCentering;

                _fieldDeactivateExternalAirBlastRemoval = data.DeactivateExternalAirBlastRemoval;

                // Registers this object under its final OID before the child is created below. The
                // cache therefore already holds it when GetOrCreateNonserver receives this as the
                // parent.
                this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);


                // A null child in the data clears the cached child outright; nothing from the old
                // child is merged or kept.
                if (data.AdvancedComponentSensorSettings != null)
                {
                    // The existing child is reloaded in place only when both its OID and its
                    // object type match the incoming data. The type is compared as an int because
                    // the contract carries it as ObjectType_Int. Reusing the instance keeps it
                    // identical for any code that already holds a reference to it.
                    if (_fieldAdvancedComponentSensorSettings != null && _fieldAdvancedComponentSensorSettings.OID == data.AdvancedComponentSensorSettings.OID && (int)_fieldAdvancedComponentSensorSettings.ObjectType == data.AdvancedComponentSensorSettings.ObjectType_Int)
                    {
                        _fieldAdvancedComponentSensorSettings.LoadData(data.AdvancedComponentSensorSettings);
                    }
                    else
                    {
                        // Otherwise the helper supplies a ComponentSensorSettings for the data,
                        // with this object as parent and the sensor settings association id
                        // attached.
                        _fieldAdvancedComponentSensorSettings = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentSensorSettings, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentSensorSettings>(this.SessionInstance, data.AdvancedComponentSensorSettings, this, AssociationId.AdvancedNozzleSettings_m_spAdvancedComponentSensorSettings, false);
                    }
                }
                else
                {
                    // When the data has no child, the field is simply set to null here. There is
                    // no detach call like the one in the property setter.
                    _fieldAdvancedComponentSensorSettings = null;
                }
                // Resource objects also go into the static non-server cache, the same registration
                // that OnDeserialization performs.
                if (IsResourceObject)
                {
                    this.SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // The object type is set again here. OnLoadDataComplete is the extension point
                // that runs once all fields and the child are in place, before IsLoaded becomes
                // true.
                this.UpdateObjectType(ObjectType.AdvancedNozzleSettings);
                this.OnLoadDataComplete(data);

                this.IsLoaded = true;
            }
        }


        /// <summary>
        /// Fetches the current state by OID, ParentId and ServerObjectId and loads it, using the
        /// usual retry loop. For a resource object that is already loaded, LoadData returns early,
        /// so the fetched values are discarded and the cache is unchanged.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings.Reload()"); }
            int nCommunicationRetryAttempt = 0;

            while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                        continue;
                    }
                    IAdvancedNozzleSettings proxy = this.GetChannel();

                    // The three ids passed here are the same ones every setter sends. Together
                    // they locate the record on the service.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings data = proxy.Reload(OID, ParentId, ServerObjectId);

                    this.LoadData(data);
                    this.SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                }
                catch (Exception generalException)
                {
                    Logger.DoLog("AdvancedNozzleSettings.Reload(): Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                    throw;
                }
            }
        }


        #region Properties

        // <summary>
        // Defines the distance from the nozzle tip (nominal nozzle length) to the deepest immersion on the tip. (e.g. used for MELF components)
        // </summary>
        [DefaultValue(0)]
        [RangeValue(-50, 50)]
        [Model(true)]
        [Documentation("Defines the distance from the nozzle tip (nominal nozzle length) to the deepest immersion on the tip. (e.g. used for MELF components)")]
        [PropertyStereoType(PropertyType.Primitive)]
        public double DeltaZHeight
        {
            // The getter returns the cached value without a remote call. It can therefore lag
            // behind the service until a notification or reload arrives.
            get { return _fieldDeltaZHeight; }
            set
            {
                // Equal values return before any remote call, so no transaction, rollback entry or
                // change is made. double.Equals treats NaN as equal to NaN and 0.0 as equal to
                // -0.0, so neither counts as a change. The -50..50 range from the attribute is not
                // checked here, so for example 75 is passed to the service as it is.
                if (_fieldDeltaZHeight.Equals(value))
                {
                    return;
                }
                // The scope wraps the remote call and the rollback entry. Commit is reached once
                // the loop ends, whether by success or by running out of attempts. A rethrown
                // exception skips Commit, and the using block then disposes the scope without it.
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            // The service is called first. If the call throws, the rollback entry
                            // and the field assignment below are never reached, so the cache still
                            // holds the old value when the loop retries.
                            proxy.set_DeltaZHeight(this.OID, this.ParentId, this.ServerObjectId, value);
                            // RollbackManager receives the old value, read before the assignment
                            // below, keyed by property id and this object. IUndo.Undo later
                            // receives that value back in operation[0].
                            this.RollbackManager.Set(_fieldDeltaZHeight, PropertyId.AdvancedNozzleSettings_DeltaZHeight, this);
                            _fieldDeltaZHeight = value;
                            this.SessionInstance.IsServiceAlive = true;
                            // break, not return, so control still reaches the Commit after the
                            // loop.
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:double DeltaZHeight: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Defines the angle to which the nozzle is rotated during reference run
        // </summary>
        [DefaultValue(0)]
        [RangeValue((2*Math.PI)*(-1.0), (2*Math.PI))]
        [Model(true)]
        [Documentation("Defines the angle to which the nozzle is rotated during reference run")]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ReferenceRunAngle
        {
            get { return _fieldReferenceRunAngle; }
            // Same server-first, then rollback, then cache order as DeltaZHeight. The value is in
            // radians, given the attribute range of -2π..2π: one full turn of 6.2832 is inside the
            // range and 7.0 is outside, but neither is checked here before the call.
            set
            {
                if (_fieldReferenceRunAngle.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ReferenceRunAngle(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldReferenceRunAngle, PropertyId.AdvancedNozzleSettings_ReferenceRunAngle, this);
                            _fieldReferenceRunAngle = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:double ReferenceRunAngle: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Reduce the duration of the nozzle in lower position, while placing a component. This increases the performance of the station, but can lead to placement errors. Use this only on small nozzles.
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Reduce the duration of the nozzle in lower position, while placing a component. This increases the performance of the station, but can lead to placement errors. Use this only on small nozzles.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool ReducedDurationPlaceDown
        {
            get { return _fieldReducedDurationPlaceDown; }
            // Setting the value the flag already holds, for example false to false, returns at
            // once. Only a real flip opens a transaction and reaches the service.
            set
            {
                if (_fieldReducedDurationPlaceDown.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ReducedDurationPlaceDown(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldReducedDurationPlaceDown, PropertyId.AdvancedNozzleSettings_ReducedDurationPlaceDown, this);
                            _fieldReducedDurationPlaceDown = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool ReducedDurationPlaceDown: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Disables the automatic nozzle change at the station. This is mandatory for special nozzles which can't be put in the nozzle changer.
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Disables the automatic nozzle change at the station. This is mandatory for special nozzles which can't be put in the nozzle changer.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool DisableAutomaticNozzleChange
        {
            get { return _fieldDisableAutomaticNozzleChange; }
            // The change goes to the service with this object's OID, ParentId and ServerObjectId.
            // The cached flag changes only after that call returns without an exception.
            set
            {
                if (_fieldDisableAutomaticNozzleChange.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_DisableAutomaticNozzleChange(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldDisableAutomaticNozzleChange, PropertyId.AdvancedNozzleSettings_DisableAutomaticNozzleChange, this);
                            _fieldDisableAutomaticNozzleChange = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool DisableAutomaticNozzleChange: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Defines the presence check mode. Bit set of ComponentPresenceChecking
        // </summary>
        [DefaultValue(0)]
        [Model(true)]
        [Documentation("Defines the presence check mode. Bit set of ComponentPresenceChecking")]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentPresenceCheckMode
        {
            get { return _fieldComponentPresenceCheckMode; }
            // The whole int is sent, so a caller that combines flags must build the complete bit
            // set. For example, with a current value of 1, setting 1 | 4 sends 5, records 1 for
            // undo, and caches 5.
            set
            {
                if (_fieldComponentPresenceCheckMode.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ComponentPresenceCheckMode(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldComponentPresenceCheckMode, PropertyId.AdvancedNozzleSettings_ComponentPresenceCheckMode, this);
                            _fieldComponentPresenceCheckMode = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:int ComponentPresenceCheckMode: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Defines the absence check mode. Bit set of ComponentPresenceChecking
        // </summary>
        [DefaultValue(0)]
        [Model(true)]
        [Documentation("Defines the absence check mode. Bit set of ComponentPresenceChecking")]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentAbsenceCheckMode
        {
            get { return _fieldComponentAbsenceCheckMode; }
            // Works like ComponentPresenceCheckMode, with its own field and property id. The two
            // modes are independent here, and nothing in this setter consults
            // OverwriteComponentAbsenceCheckMode.
            set
            {
                if (_fieldComponentAbsenceCheckMode.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ComponentAbsenceCheckMode(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldComponentAbsenceCheckMode, PropertyId.AdvancedNozzleSettings_ComponentAbsenceCheckMode, this);
                            _fieldComponentAbsenceCheckMode = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:int ComponentAbsenceCheckMode: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Replaces the waiting time on pick up in milliseconds of a component shape picked by this nozzle, if activated via OverwriteComponentPickupWaitingTime.
        // </summary>
        [DefaultValue(100)]
        [RangeValue(0, 100000)]
        [Model(true)]
        [Documentation("Replaces the waiting time on pick up in milliseconds of a component shape picked by this nozzle, if activated via OverwriteComponentPickupWaitingTime.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentPickupWaitingTime
        {
            get { return _fieldComponentPickupWaitingTime; }
            // The range 0..100000 and the default 100 come from the attributes only. Changing 100
            // to 250 sends 250, stores 100 with the RollbackManager and caches 250; a later undo
            // swaps the two back.
            set
            {
                if (_fieldComponentPickupWaitingTime.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ComponentPickupWaitingTime(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldComponentPickupWaitingTime, PropertyId.AdvancedNozzleSettings_ComponentPickupWaitingTime, this);
                            _fieldComponentPickupWaitingTime = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:int ComponentPickupWaitingTime: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Replaces the waiting time on place in milliseconds of a component shape picked by this nozzle, if activated via OverwriteComponentPlaceWaitingTime
        // </summary>
        [DefaultValue(100)]
        [RangeValue(0, 100000)]
        [Model(true)]
        [Documentation("Replaces the waiting time on place in milliseconds of a component shape picked by this nozzle, if activated via OverwriteComponentPlaceWaitingTime")]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentPlaceWaitingTime
        {
            get { return _fieldComponentPlaceWaitingTime; }
            // Follows the same path as ComponentPickupWaitingTime. Its own property id in the
            // rollback entry is what makes Undo restore this field and not the pickup time.
            set
            {
                if (_fieldComponentPlaceWaitingTime.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ComponentPlaceWaitingTime(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldComponentPlaceWaitingTime, PropertyId.AdvancedNozzleSettings_ComponentPlaceWaitingTime, this);
                            _fieldComponentPlaceWaitingTime = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:int ComponentPlaceWaitingTime: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Specifies if the nozzle type has advanced component sensor settings
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Specifies if the nozzle type has advanced component sensor settings")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool HasAdvancedComponentSensorSettings
        {
            get { return _fieldHasAdvancedComponentSensorSettings; }
            // Sends only the flag. It neither creates nor removes the
            // AdvancedComponentSensorSettings child, which has its own setter and its own remote
            // call.
            set
            {
                if (_fieldHasAdvancedComponentSensorSettings.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_HasAdvancedComponentSensorSettings(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldHasAdvancedComponentSensorSettings, PropertyId.AdvancedNozzleSettings_HasAdvancedComponentSensorSettings, this);
                            _fieldHasAdvancedComponentSensorSettings = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool HasAdvancedComponentSensorSettings: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Defines the angle (in degrees) to which the nozzle is rotated during reference run
        // </summary>
        [DefaultValue(0)]
        [RangeValue((360)*(-1), (360))]
        [Model(false)]
        [Documentation("Defines the angle (in degrees) to which the nozzle is rotated during reference run")]
        public double ReferenceRunAngleDegrees
        {
            // Unlike the cached properties, this getter asks the service on every read and stores
            // nothing. If the attempts run out without an exception reaching the general catch,
            // retval keeps default(double), which is 0, and that value is returned.
            get
            {
                double retval = default(double);
                int nCommunicationRetryAttempt = 0;
                while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                            continue;
                        }
                        IAdvancedNozzleSettings proxy = this.GetChannel();


                        retval = proxy.get_ReferenceRunAngleDegrees(this.OID, this.ParentId, this.ServerObjectId);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                    }
                    catch (Exception generalException)
                    {
                        Logger.DoLog("AdvancedNozzleSettings:double ReferenceRunAngleDegrees: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                        throw;
                    }
                }
                return (double) (retval);
            }
            // The setter has no equality check and no rollback entry, so repeating a value still
            // makes a remote call, and Undo has no entry for it. The ±360 degree range spans the
            // same full turn each way as the ±2π radian range of ReferenceRunAngle. The cached
            // radian field is not updated here; it changes only through data or an update
            // notification.
            set
            {
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_ReferenceRunAngleDegrees(this.OID, this.ParentId, this.ServerObjectId, (double) (value));
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:double ReferenceRunAngleDegrees: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Indicates whether the nozzle component absence checking mode is overwriting the setting in the component shape
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Indicates whether the nozzle component absence checking mode is overwriting the setting in the component shape")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool OverwriteComponentAbsenceCheckMode
        {
            get { return _fieldOverwriteComponentAbsenceCheckMode; }
            // Toggling true and then false produces two rollback entries. Undoing the second one
            // swaps the field back to true; undoing the first one then restores false.
            set
            {
                if (_fieldOverwriteComponentAbsenceCheckMode.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_OverwriteComponentAbsenceCheckMode(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldOverwriteComponentAbsenceCheckMode, PropertyId.AdvancedNozzleSettings_OverwriteComponentAbsenceCheckMode, this);
                            _fieldOverwriteComponentAbsenceCheckMode = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool OverwriteComponentAbsenceCheckMode: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Indicates whether the nozzle component prensence checking mode is overwriting the setting in the component shape
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Indicates whether the nozzle component prensence checking mode is overwriting the setting in the component shape")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool OverwriteComponentPresenceCheckMode
        {
            get { return _fieldOverwriteComponentPresenceCheckMode; }
            // Paired with ComponentPresenceCheckMode, but the two setters are separate remote
            // calls in separate transactions, so setting both takes two round trips and two
            // rollback entries.
            set
            {
                if (_fieldOverwriteComponentPresenceCheckMode.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_OverwriteComponentPresenceCheckMode(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldOverwriteComponentPresenceCheckMode, PropertyId.AdvancedNozzleSettings_OverwriteComponentPresenceCheckMode, this);
                            _fieldOverwriteComponentPresenceCheckMode = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool OverwriteComponentPresenceCheckMode: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Determines if the Pickup waiting time of a component shape, picked with this nozzle will be overwritten by the value in ComponentPickupWaitingTime.
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Determines if the Pickup waiting time of a component shape, picked with this nozzle will be overwritten by the value in ComponentPickupWaitingTime.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool OverwriteComponentPickupWaitingTime
        {
            get { return _fieldOverwriteComponentPickupWaitingTime; }
            // Gates ComponentPickupWaitingTime, per its Documentation attribute. The proxy accepts
            // the flag and the time in either order and keeps no link between them.
            set
            {
                if (_fieldOverwriteComponentPickupWaitingTime.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_OverwriteComponentPickupWaitingTime(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldOverwriteComponentPickupWaitingTime, PropertyId.AdvancedNozzleSettings_OverwriteComponentPickupWaitingTime, this);
                            _fieldOverwriteComponentPickupWaitingTime = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool OverwriteComponentPickupWaitingTime: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Determines if the place waiting time of a component shape, picked with this nozzle will be overwritten by the value in ComponentPlaceWaitingTime.
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Determines if the place waiting time of a component shape, picked with this nozzle will be overwritten by the value in ComponentPlaceWaitingTime.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool OverwriteComponentPlaceWaitingTime
        {
            get { return _fieldOverwriteComponentPlaceWaitingTime; }
            // Each call opens its own TransactionScope on this session. How successive or nested
            // scopes combine is decided inside TransactionScope, not in this setter.
            set
            {
                if (_fieldOverwriteComponentPlaceWaitingTime.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_OverwriteComponentPlaceWaitingTime(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldOverwriteComponentPlaceWaitingTime, PropertyId.AdvancedNozzleSettings_OverwriteComponentPlaceWaitingTime, this);
                            _fieldOverwriteComponentPlaceWaitingTime = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool OverwriteComponentPlaceWaitingTime: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Deactivates the mechanical centring of a nozzle type. (e.g. grippers will be destroyed when pressed in the center hole)
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Deactivates the mechanical centring of a nozzle type. (e.g. grippers will be destroyed when pressed in the center hole)")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool DeactivateMechanicalCentering
        {
            get { return _fieldDeactivateMechanicalCentering; }
            // Cached and sent like the other flags. A failed remote call leaves the old flag in
            // place, because the field is assigned only after the call returns.
            set
            {
                if (_fieldDeactivateMechanicalCentering.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_DeactivateMechanicalCentering(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldDeactivateMechanicalCentering, PropertyId.AdvancedNozzleSettings_DeactivateMechanicalCentering, this);
                            _fieldDeactivateMechanicalCentering = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool DeactivateMechanicalCentering: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Deactivates the external air blast removal function at the centering station.
        // </summary>
        [DefaultValue(false)]
        [Model(true)]
        [Documentation("Deactivates the external air blast removal function at the centering station.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool DeactivateExternalAirBlastRemoval
        {
            get { return _fieldDeactivateExternalAirBlastRemoval; }
            // The last of the primitive setters. Its property id is also the last primitive case
            // in ProcessUpdateNotification and in Undo.
            set
            {
                if (_fieldDeactivateExternalAirBlastRemoval.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();


                            proxy.set_DeactivateExternalAirBlastRemoval(this.OID, this.ParentId, this.ServerObjectId, value);
                            this.RollbackManager.Set(_fieldDeactivateExternalAirBlastRemoval, PropertyId.AdvancedNozzleSettings_DeactivateExternalAirBlastRemoval, this);
                            _fieldDeactivateExternalAirBlastRemoval = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:bool DeactivateExternalAirBlastRemoval: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        // <summary>
        // Special settings of the component sensor
        // </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [Documentation("Special settings of the component sensor")]
        [PropertyStereoType(PropertyType.Aggregate)]
        public ComponentSensorSettings AdvancedComponentSensorSettings
        {
            // Returns the cached child, or null, without a remote call.
            get { return _fieldAdvancedComponentSensorSettings; }
            set
            {
                // The shortcut applies only when a child is cached and Equals the new value.
                // Assigning null while the field is already null still makes a remote call.
                if (_fieldAdvancedComponentSensorSettings != null && _fieldAdvancedComponentSensorSettings.Equals(value))
                {
                    return;
                }

                // The session check runs before the transaction opens and before any remote call.
                this.ValidateObjectSessionInstances(value);

                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int nCommunicationRetryAttempt = 0;
                    while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                                continue;
                            }
                            IAdvancedNozzleSettings proxy = this.GetChannel();

                            // An old child that is being replaced, by another object or by null,
                            // is first detached: it is removed from the sub-object cache and its
                            // parent is set to null. This happens inside the loop, before the
                            // remote call of the current attempt.
                            if( _fieldAdvancedComponentSensorSettings != null && _fieldAdvancedComponentSensorSettings != value )
                            {
                                _fieldAdvancedComponentSensorSettings.RemoveFromSubObjectCacheAndSetParentNull();
                            }

                            if (value != null)
                            {
                                // The service receives value.OID, not the object itself.
                                proxy.set_AdvancedComponentSensorSettings(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                // The previous child, which may be null, is recorded for rollback
                                // under the sensor settings property id before the field changes.
                                this.RollbackManager.Set(_fieldAdvancedComponentSensorSettings, PropertyId.AdvancedNozzleSettings_AdvancedComponentSensorSettings, this);
                                _fieldAdvancedComponentSensorSettings = value;
                                // The new child is made a child of this object and added to the
                                // server object's sub-object cache. This mirrors the detach step
                                // above.
                                _fieldAdvancedComponentSensorSettings.SetParent(this, false);
                                _fieldAdvancedComponentSensorSettings.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // null is sent in place of an OID, and the cached child then
                                // becomes null.
                                proxy.set_AdvancedComponentSensorSettings(this.OID, this.ParentId, this.ServerObjectId, null);
                                this.RollbackManager.Set(_fieldAdvancedComponentSensorSettings, PropertyId.AdvancedNozzleSettings_AdvancedComponentSensorSettings, this);
                                _fieldAdvancedComponentSensorSettings = null;
                            }
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                        }
                        catch (Exception generalException)
                        {
                            Logger.DoLog("AdvancedNozzleSettings:ProxyBiz.ComponentSensorSettings AdvancedComponentSensorSettings: Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }


        // <summary>
        // This property was never used in SIPLACE Pro and is obsolete.
        // </summary>
        [Model(false)]
        [Obsolete("This property was never used in SIPLACE Pro and is obsolete.")]
        public string OverwriteComponentPresenceCheck
        {
            // Marked Obsolete. The getter returns a constant without a remote call, and the setter
            // discards whatever it is given.
            get { return string.Empty; }
            set { }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Tells the service that this object's association changed. It sends _aid as an int
        /// together with the three ids that locate the object, using the usual retry loop, and
        /// returns after the first successful call.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings.OnUpdatedAssociation()"); }
            int nCommunicationRetryAttempt = 0;

            while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                        continue;
                    }

                    this.GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    this.SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                }
                catch (Exception generalException)
                {
                    Logger.DoLog("AdvancedNozzleSettings.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                    throw;
                }
            }
        }

        private IAdvancedNozzleSettings GetChannel()
        {
            // Every remote call in this class goes through here. The channel is requested by
            // contract name and by this object's session.
            return SessionManager.GetChannel<IAdvancedNozzleSettings>("IAdvancedNozzleSettings", this.SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel through IProxy, typed as object, to callers that work with
        /// proxies generically.
        /// </summary>
        object IProxy.GetProxy()
        {
            return (object)this.GetChannel();
        }

        /// <summary>
        /// Dispatches a create notification by its association id. Only the sensor settings
        /// association is handled here; any other id goes to the OnCustomProcessCreateNotification
        /// hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId associationId = (AssociationId)notificationCreate.AID_Int;

            switch (associationId)
            {
                case AssociationId.AdvancedNozzleSettings_m_spAdvancedComponentSensorSettings:
                    // An existing child with a non-zero OID is kept, so a repeated notification
                    // does not replace it. A missing child, or one still at OID 0, is replaced by
                    // the one the helper builds from the notification.
                    if (_fieldAdvancedComponentSensorSettings == null ||_fieldAdvancedComponentSensorSettings.OID == 0 )
                    {
                        _fieldAdvancedComponentSensorSettings = Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentSensorSettings>(this.SessionInstance, notificationCreate, this);
                    }
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Returns true when the deleted OID belongs to this object's child. In that case the child
        /// is removed from the named server parent, if there is one, and the field is cleared. For
        /// any other OID, including one when no child is cached, the
        /// OnCustomProcessDeleteSubObjectNotification hook decides the result.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldAdvancedComponentSensorSettings != null)
            {
                if (_fieldAdvancedComponentSensorSettings.OID == nDeleteSubObjectOid)
                {
                    // ServerParentNamed may be null, and then only the local field is cleared.
                    if (this.ServerParentNamed != null)
                    {
                        this.ServerParentNamed.RemoveSubObject(_fieldAdvancedComponentSensorSettings);
                    }
                    _fieldAdvancedComponentSensorSettings = null;
                    return true;
                }
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet in order. The property id selects the field, and SetVersionAndUpdate
        /// receives the packet's version and the field by ref. Unknown ids go to
        /// OnCustomProcessUpdateNotification. This method makes no remote call.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
            {
                int version = notificationUpdatePacket.Version;
                switch ((PropertyId)notificationUpdatePacket.PropertyId_Int)
                {
                    case PropertyId.AdvancedNozzleSettings_DeltaZHeight:
                        // NewValue is unboxed with a cast to the field's exact type. A boxed
                        // double unboxes to double, but a boxed int or float throws
                        // InvalidCastException. The same rule holds for the bool and int cases
                        // below, and it stops the loop for the remaining packets.
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_DeltaZHeight, version, ref _fieldDeltaZHeight, ( double ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_ReferenceRunAngle:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_ReferenceRunAngle, version, ref _fieldReferenceRunAngle, ( double ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_ReducedDurationPlaceDown:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_ReducedDurationPlaceDown, version, ref _fieldReducedDurationPlaceDown, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_DisableAutomaticNozzleChange:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_DisableAutomaticNozzleChange, version, ref _fieldDisableAutomaticNozzleChange, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_ComponentPresenceCheckMode:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_ComponentPresenceCheckMode, version, ref _fieldComponentPresenceCheckMode, ( int ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_ComponentAbsenceCheckMode:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_ComponentAbsenceCheckMode, version, ref _fieldComponentAbsenceCheckMode, ( int ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_ComponentPickupWaitingTime:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_ComponentPickupWaitingTime, version, ref _fieldComponentPickupWaitingTime, ( int ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_ComponentPlaceWaitingTime:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_ComponentPlaceWaitingTime, version, ref _fieldComponentPlaceWaitingTime, ( int ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_HasAdvancedComponentSensorSettings:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_HasAdvancedComponentSensorSettings, version, ref _fieldHasAdvancedComponentSensorSettings, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_OverwriteComponentAbsenceCheckMode:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_OverwriteComponentAbsenceCheckMode, version, ref _fieldOverwriteComponentAbsenceCheckMode, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_OverwriteComponentPresenceCheckMode:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_OverwriteComponentPresenceCheckMode, version, ref _fieldOverwriteComponentPresenceCheckMode, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_OverwriteComponentPickupWaitingTime:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_OverwriteComponentPickupWaitingTime, version, ref _fieldOverwriteComponentPickupWaitingTime, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_OverwriteComponentPlaceWaitingTime:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_OverwriteComponentPlaceWaitingTime, version, ref _fieldOverwriteComponentPlaceWaitingTime, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_DeactivateMechanicalCentering:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_DeactivateMechanicalCentering, version, ref _fieldDeactivateMechanicalCentering, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_DeactivateExternalAirBlastRemoval:
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_DeactivateExternalAirBlastRemoval, version, ref _fieldDeactivateExternalAirBlastRemoval, ( bool ) (notificationUpdatePacket.NewValue));
                        break;

                    case PropertyId.AdvancedNozzleSettings_AdvancedComponentSensorSettings:
                        // Here the child arrives as a ComponentSensorSettings instance and goes
                        // through the same helper as the primitives. Unlike the property setter,
                        // this method does no detaching or cache work of its own.
                        SetVersionAndUpdate(PropertyId.AdvancedNozzleSettings_AdvancedComponentSensorSettings, version, ref _fieldAdvancedComponentSensorSettings, ( ComponentSensorSettings ) (notificationUpdatePacket.NewValue));
                        break;
                    default:
                        // Ids that belong to no case above are passed on packet by packet, so one
                        // notification can mix known and custom properties.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }

        /// <summary>
        /// Public wrapper around InternalFindObject that adds logging. The finally block logs found
        /// or not found even while an exception is being rethrown, and those two lines run without
        /// the debug guard.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings[{1}]:FindObject({0})", nOid, this.OID); }
            try
            {
                foundObject = InternalFindObject( nOid );
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.FindObject(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
            finally
            {
                if( foundObject != null )
                {
                    Logger.DoLog("AdvancedNozzleSettings[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("AdvancedNozzleSettings[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Same as FindObject, but it routes through InternalFindObjectDeep, which asks the child
        /// for a deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings[{1}]:FindObjectDeep({0})", nOid, this.OID); }
            try
            {
                foundObject = InternalFindObjectDeep( nOid );
            }
            catch( Exception exc )
            {
                Logger.DoLog("AdvancedNozzleSettings.FindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
            finally
            {
                if( foundObject != null )
                {
                    Logger.DoLog("AdvancedNozzleSettings[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("AdvancedNozzleSettings[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Collects the server objects reachable below this object into dictServerObjects, whose
        /// int values carry a hierarchy level. A null dictionary throws before anything is logged.
        /// The count logged in finally is the dictionary's total, including entries the caller
        /// added beforehand.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if ( dictServerObjects == null ) throw new ArgumentNullException( "dictServerObjects" );

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID); }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch( Exception exc )
            {
                Logger.DoLog("AdvancedNozzleSettings.GetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
            finally
            {
                Logger.DoLog("AdvancedNozzleSettings[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Fills childObjects with this object and its eligible sub-objects. A null list throws
        /// ArgumentNullException, and exceptions from the walk are logged and rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if( childObjects == null ) throw new ArgumentNullException( "childObjects" );

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch( Exception exc )
            {
                Logger.DoLog("AdvancedNozzleSettings.GetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }

        /// <summary>
        /// Searches by server object id rather than by OID, through InternalFindServerObject, with
        /// the same logging as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings[{1}]:FindServerObject({0})", nServerObjectId, this.OID); }
            try
            {
                foundObject = InternalFindServerObject( nServerObjectId );
            }
            catch( Exception exc )
            {
                Logger.DoLog("AdvancedNozzleSettings.FindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
            finally
            {
                if( foundObject != null )
                {
                    Logger.DoLog("AdvancedNozzleSettings[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("AdvancedNozzleSettings[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Reports whether nOid is this object, its child, or anything the child or the hook finds
        /// below. The result is logged in finally regardless of the debug setting.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID); }
            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch( Exception exc )
            {
                Logger.DoLog("AdvancedNozzleSettings.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
            finally
            {
                Logger.DoLog("AdvancedNozzleSettings[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, this.OID);
            }
            return retVal;
        }

        /// <summary>
        /// Restores one property from a rollback entry by swapping values; only operation[0] is
        /// read. For example, if DeltaZHeight is 5.0 and the entry holds 2.0, the field becomes 2.0
        /// and the entry becomes 5.0, so applying the same operation again brings back 5.0. No
        /// remote call is made, so only the local cache changes.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            // After the swap, origValue holds the value that was current before the undo. It is
            // stored back into the operation at the end.
            object origValue = undoProperty.Value;

            // Each case logs the current and stored values under the Undo category and then swaps
            // them. The cast unboxes the stored object to the field type, so the entry must hold
            // exactly that type, or InvalidCastException is thrown before the field changes.
            switch (propertyId)
            {
            
                case PropertyId.AdvancedNozzleSettings_DeltaZHeight:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDeltaZHeight + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_DeltaZHeight = _fieldDeltaZHeight;
                    _fieldDeltaZHeight = ( double )origValue;
                    origValue = temp_AdvancedNozzleSettings_DeltaZHeight;
                    break;

                case PropertyId.AdvancedNozzleSettings_ReferenceRunAngle:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldReferenceRunAngle + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_ReferenceRunAngle = _fieldReferenceRunAngle;
                    _fieldReferenceRunAngle = ( double )origValue;
                    origValue = temp_AdvancedNozzleSettings_ReferenceRunAngle;
                    break;

                case PropertyId.AdvancedNozzleSettings_ReducedDurationPlaceDown:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldReducedDurationPlaceDown + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_ReducedDurationPlaceDown = _fieldReducedDurationPlaceDown;
                    _fieldReducedDurationPlaceDown = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_ReducedDurationPlaceDown;
                    break;

                case PropertyId.AdvancedNozzleSettings_DisableAutomaticNozzleChange:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDisableAutomaticNozzleChange + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_DisableAutomaticNozzleChange = _fieldDisableAutomaticNozzleChange;
                    _fieldDisableAutomaticNozzleChange = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_DisableAutomaticNozzleChange;
                    break;

                case PropertyId.AdvancedNozzleSettings_ComponentPresenceCheckMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentPresenceCheckMode + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_ComponentPresenceCheckMode = _fieldComponentPresenceCheckMode;
                    _fieldComponentPresenceCheckMode = ( int )origValue;
                    origValue = temp_AdvancedNozzleSettings_ComponentPresenceCheckMode;
                    break;

                case PropertyId.AdvancedNozzleSettings_ComponentAbsenceCheckMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentAbsenceCheckMode + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_ComponentAbsenceCheckMode = _fieldComponentAbsenceCheckMode;
                    _fieldComponentAbsenceCheckMode = ( int )origValue;
                    origValue = temp_AdvancedNozzleSettings_ComponentAbsenceCheckMode;
                    break;

                case PropertyId.AdvancedNozzleSettings_ComponentPickupWaitingTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentPickupWaitingTime + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_ComponentPickupWaitingTime = _fieldComponentPickupWaitingTime;
                    _fieldComponentPickupWaitingTime = ( int )origValue;
                    origValue = temp_AdvancedNozzleSettings_ComponentPickupWaitingTime;
                    break;

                case PropertyId.AdvancedNozzleSettings_ComponentPlaceWaitingTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldComponentPlaceWaitingTime + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_ComponentPlaceWaitingTime = _fieldComponentPlaceWaitingTime;
                    _fieldComponentPlaceWaitingTime = ( int )origValue;
                    origValue = temp_AdvancedNozzleSettings_ComponentPlaceWaitingTime;
                    break;

                case PropertyId.AdvancedNozzleSettings_HasAdvancedComponentSensorSettings:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldHasAdvancedComponentSensorSettings + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_HasAdvancedComponentSensorSettings = _fieldHasAdvancedComponentSensorSettings;
                    _fieldHasAdvancedComponentSensorSettings = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_HasAdvancedComponentSensorSettings;
                    break;

                case PropertyId.AdvancedNozzleSettings_OverwriteComponentAbsenceCheckMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOverwriteComponentAbsenceCheckMode + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_OverwriteComponentAbsenceCheckMode = _fieldOverwriteComponentAbsenceCheckMode;
                    _fieldOverwriteComponentAbsenceCheckMode = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_OverwriteComponentAbsenceCheckMode;
                    break;

                case PropertyId.AdvancedNozzleSettings_OverwriteComponentPresenceCheckMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOverwriteComponentPresenceCheckMode + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_OverwriteComponentPresenceCheckMode = _fieldOverwriteComponentPresenceCheckMode;
                    _fieldOverwriteComponentPresenceCheckMode = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_OverwriteComponentPresenceCheckMode;
                    break;

                case PropertyId.AdvancedNozzleSettings_OverwriteComponentPickupWaitingTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOverwriteComponentPickupWaitingTime + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_OverwriteComponentPickupWaitingTime = _fieldOverwriteComponentPickupWaitingTime;
                    _fieldOverwriteComponentPickupWaitingTime = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_OverwriteComponentPickupWaitingTime;
                    break;

                case PropertyId.AdvancedNozzleSettings_OverwriteComponentPlaceWaitingTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOverwriteComponentPlaceWaitingTime + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_OverwriteComponentPlaceWaitingTime = _fieldOverwriteComponentPlaceWaitingTime;
                    _fieldOverwriteComponentPlaceWaitingTime = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_OverwriteComponentPlaceWaitingTime;
                    break;

                case PropertyId.AdvancedNozzleSettings_DeactivateMechanicalCentering:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDeactivateMechanicalCentering + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_DeactivateMechanicalCentering = _fieldDeactivateMechanicalCentering;
                    _fieldDeactivateMechanicalCentering = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_DeactivateMechanicalCentering;
                    break;

                case PropertyId.AdvancedNozzleSettings_DeactivateExternalAirBlastRemoval:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDeactivateExternalAirBlastRemoval + "] Orig Value = [" + origValue + "].", "Undo");
                    object temp_AdvancedNozzleSettings_DeactivateExternalAirBlastRemoval = _fieldDeactivateExternalAirBlastRemoval;
                    _fieldDeactivateExternalAirBlastRemoval = ( bool )origValue;
                    origValue = temp_AdvancedNozzleSettings_DeactivateExternalAirBlastRemoval;
                    break;

                default:
                    // Ids without a case here, including the one for
                    // AdvancedComponentSensorSettings, go to OnCustomUndo. Its return value is
                    // what gets written back into the entry.
                    origValue = OnCustomUndo(propertyId, origValue);
                    break;
            }
            undoProperty.Value = origValue;
        }

        /// <summary>
        /// Search order: this object, then a recursive search in the child, then the child's own
        /// OID, then the OnInternalFindObject hook. The first match wins, and a miss everywhere
        /// returns whatever the hook returns.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return (IObject)this;
                }

                IObject retVal = null;

                if (_fieldAdvancedComponentSensorSettings != null)
                {
                    retVal = ((InternalIObject) _fieldAdvancedComponentSensorSettings).InternalFindObject( nOid );
                    if(retVal != null)
                    {
                        return retVal;
                    }

                    // This catches the child itself in case its own search returns null for its
                    // OID.
                    if ( _fieldAdvancedComponentSensorSettings.OID == nOid )
                    {
                        return _fieldAdvancedComponentSensorSettings;
                    }
                }

                retVal = OnInternalFindObject(nOid);
                return retVal;
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.InternalFindObject(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }

        /// <summary>
        /// Same order as InternalFindObject, but it calls the child's deep search and then
        /// OnInternalFindObjectDeep.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;

                if ( this.OID == nOid )
                {
                    return this;
                }

                if (_fieldAdvancedComponentSensorSettings != null)
                {
                    retVal = ((InternalIObject) _fieldAdvancedComponentSensorSettings).InternalFindObjectDeep( nOid );
                    if(retVal != null)
                    {
                        return retVal;
                    }

                    if ( _fieldAdvancedComponentSensorSettings.OID == nOid )
                    {
                        return _fieldAdvancedComponentSensorSettings;
                    }
                }

                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }
        /// <summary>
        /// Only the child and the OnInternalFindServerObject hook are searched; this object's own
        /// ids are not compared here.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;

                if (_fieldAdvancedComponentSensorSettings != null)
                {
                    retVal = ((InternalIObject) _fieldAdvancedComponentSensorSettings).InternalFindServerObject(nServerObjectId);
                    if(retVal != null)
                    {
                        return retVal;
                    }
                }

                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.InternalFindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }

        /// <summary>
        /// The level is raised by one before descending, so a call with level 2 hands 3 to both the
        /// child and the hook. Because the level is a value parameter, the caller's variable is
        /// unchanged. This object does not add itself to the dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;

                if (_fieldAdvancedComponentSensorSettings != null)
                {
                    // A resource child is skipped, so nothing below it is collected through this
                    // object.
                    if (!_fieldAdvancedComponentSensorSettings.IsResourceObject)
                    {
                        ((InternalIObject) _fieldAdvancedComponentSensorSettings).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }

        /// <summary>
        /// A pre-order walk: this object is added first, then the child's own walk, then the hook.
        /// The child is skipped when it is a resource or named object. Duplicates are not filtered,
        /// so calling this twice on one list adds everything twice.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                childObjects.Add((IObject)this);

                if (_fieldAdvancedComponentSensorSettings != null)
                {
                    if (!_fieldAdvancedComponentSensorSettings.IsResourceObject && !_fieldAdvancedComponentSensorSettings.IsNamedObject )
                    {
                        ((InternalIObject) _fieldAdvancedComponentSensorSettings).InternalGetChildSubObjects(childObjects);
                    }
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }

        /// <summary>
        /// Same order as InternalFindObject, but it returns true on the first match and false only
        /// when the hook also answers false.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if ( this.OID == nOid )
                {
                    return true;
                }

                if (_fieldAdvancedComponentSensorSettings != null)
                {
                    if (((InternalIObject) _fieldAdvancedComponentSensorSettings).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if ( _fieldAdvancedComponentSensorSettings.OID == nOid )
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("AdvancedNozzleSettings.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, exc);
                throw;
            }
        }

        #endregion


        #region Constructors
        /// <summary>
        /// Creates a record with initial values on the default session. Each nullable argument that
        /// has a value overrides the matching property of a fresh contract object; a null argument
        /// leaves that property as the contract object's constructor set it. The filled object goes
        /// to CreateWithInitialData, the reply is loaded, and the whole loop runs inside one
        /// TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdvancedNozzleSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, bool? bReducedDurationPlaceDown, bool? bDisableAutomaticNozzleChange, int? nComponentPresenceCheckMode, int? nComponentAbsenceCheckMode, int? nComponentPickupWaitingTime, int? nComponentPlaceWaitingTime, bool? bHasAdvancedComponentSensorSettings, bool? bOverwriteComponentAbsenceCheckMode, bool? bOverwriteComponentPresenceCheckMode, bool? bOverwriteComponentPickupWaitingTime, bool? bOverwriteComponentPlaceWaitingTime, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval)
            : base()
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings(dDeltaZHeight,dReferenceRunAngle,bReducedDurationPlaceDown,bDisableAutomaticNozzleChange,nComponentPresenceCheckMode,nComponentAbsenceCheckMode,nComponentPickupWaitingTime,nComponentPlaceWaitingTime,bHasAdvancedComponentSensorSettings,bOverwriteComponentAbsenceCheckMode,bOverwriteComponentPresenceCheckMode,bOverwriteComponentPickupWaitingTime,bOverwriteComponentPlaceWaitingTime,bDeactivateMechanicalCentering,bDeactivateExternalAirBlastRemoval)"); }

            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                int nCommunicationRetryAttempt = 0;

                while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                            continue;
                        }
                        IAdvancedNozzleSettings proxy = this.GetChannel();
                        // The contract object is built anew on every attempt, so a retry sends the
                        // same values taken from the arguments.
                        var initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings();
                        // For example, passing 1.5 for dDeltaZHeight and null for every other
                        // argument sends DeltaZHeight 1.5, with every other value at the contract
                        // object's defaults.
                        if (dDeltaZHeight.HasValue)
                        {
                            initialData.DeltaZHeight = dDeltaZHeight.Value ;
                        }
                        if (dReferenceRunAngle.HasValue)
                        {
                            initialData.ReferenceRunAngle = dReferenceRunAngle.Value ;
                        }
                        if (bReducedDurationPlaceDown.HasValue)
                        {
                            initialData.ReducedDurationPlaceDown = bReducedDurationPlaceDown.Value ;
                        }
                        if (bDisableAutomaticNozzleChange.HasValue)
                        {
                            initialData.DisableAutomaticNozzleChange = bDisableAutomaticNozzleChange.Value ;
                        }
                        if (nComponentPresenceCheckMode.HasValue)
                        {
                            initialData.ComponentPresenceCheckMode = nComponentPresenceCheckMode.Value ;
                        }
                        if (nComponentAbsenceCheckMode.HasValue)
                        {
                            initialData.ComponentAbsenceCheckMode = nComponentAbsenceCheckMode.Value ;
                        }
                        if (nComponentPickupWaitingTime.HasValue)
                        {
                            initialData.ComponentPickupWaitingTime = nComponentPickupWaitingTime.Value ;
                        }
                        if (nComponentPlaceWaitingTime.HasValue)
                        {
                            initialData.ComponentPlaceWaitingTime = nComponentPlaceWaitingTime.Value ;
                        }
                        if (bHasAdvancedComponentSensorSettings.HasValue)
                        {
                            initialData.HasAdvancedComponentSensorSettings = bHasAdvancedComponentSensorSettings.Value ;
                        }
                        if (bOverwriteComponentAbsenceCheckMode.HasValue)
                        {
                            initialData.OverwriteComponentAbsenceCheckMode = bOverwriteComponentAbsenceCheckMode.Value ;
                        }
                        if (bOverwriteComponentPresenceCheckMode.HasValue)
                        {
                            initialData.OverwriteComponentPresenceCheckMode = bOverwriteComponentPresenceCheckMode.Value ;
                        }
                        if (bOverwriteComponentPickupWaitingTime.HasValue)
                        {
                            initialData.OverwriteComponentPickupWaitingTime = bOverwriteComponentPickupWaitingTime.Value ;
                        }
                        if (bOverwriteComponentPlaceWaitingTime.HasValue)
                        {
                            initialData.OverwriteComponentPlaceWaitingTime = bOverwriteComponentPlaceWaitingTime.Value ;
                        }
                        if (bDeactivateMechanicalCentering.HasValue)
                        {
                            initialData.DeactivateMechanicalCentering = bDeactivateMechanicalCentering.Value ;
                        }
                        if (bDeactivateExternalAirBlastRemoval.HasValue)
                        {
                            initialData.DeactivateExternalAirBlastRemoval = bDeactivateExternalAirBlastRemoval.Value ;
                        }

                        // The service's reply is loaded, not initialData, so whatever the reply
                        // holds, including its OID, is what the cache ends up with.
                        this.LoadData(proxy.CreateWithInitialData(initialData));
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                    }
                    catch (Exception generalException)
                    {
                        Logger.DoLog("AdvancedNozzleSettings(double? dDeltaZHeight,double? dReferenceRunAngle,bool? bReducedDurationPlaceDown,bool? bDisableAutomaticNozzleChange,int? nComponentPresenceCheckMode,int? nComponentAbsenceCheckMode,int? nComponentPickupWaitingTime,int? nComponentPlaceWaitingTime,bool? bHasAdvancedComponentSensorSettings,bool? bOverwriteComponentAbsenceCheckMode,bool? bOverwriteComponentPresenceCheckMode,bool? bOverwriteComponentPickupWaitingTime,bool? bOverwriteComponentPlaceWaitingTime,bool? bDeactivateMechanicalCentering,bool? bDeactivateExternalAirBlastRemoval): Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                        throw;
                    }
                }
                // Commit follows the loop. A rethrown exception leaves the scope uncommitted when
                // the using block disposes it.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-bound counterpart of the constructor above, with the same argument order and the
        /// same handling of null arguments. The session overloads that take a
        /// ComponentSensorSettings all end here.
        /// </summary>
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, bool? bReducedDurationPlaceDown, bool? bDisableAutomaticNozzleChange, int? nComponentPresenceCheckMode, int? nComponentAbsenceCheckMode, int? nComponentPickupWaitingTime, int? nComponentPlaceWaitingTime, bool? bHasAdvancedComponentSensorSettings, bool? bOverwriteComponentAbsenceCheckMode, bool? bOverwriteComponentPresenceCheckMode, bool? bOverwriteComponentPickupWaitingTime, bool? bOverwriteComponentPlaceWaitingTime, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting AdvancedNozzleSettings(dDeltaZHeight,dReferenceRunAngle,bReducedDurationPlaceDown,bDisableAutomaticNozzleChange,nComponentPresenceCheckMode,nComponentAbsenceCheckMode,nComponentPickupWaitingTime,nComponentPlaceWaitingTime,bHasAdvancedComponentSensorSettings,bOverwriteComponentAbsenceCheckMode,bOverwriteComponentPresenceCheckMode,bOverwriteComponentPickupWaitingTime,bOverwriteComponentPlaceWaitingTime,bDeactivateMechanicalCentering,bDeactivateExternalAirBlastRemoval)"); }

            using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
            {
                int nCommunicationRetryAttempt = 0;

                while (nCommunicationRetryAttempt < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nCommunicationRetryAttempt);
                            continue;
                        }
                        IAdvancedNozzleSettings proxy = this.GetChannel();
                        var initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings();
                        if (dDeltaZHeight.HasValue)
                        {
                            initialData.DeltaZHeight = dDeltaZHeight.Value ;
                        }
                        if (dReferenceRunAngle.HasValue)
                        {
                            initialData.ReferenceRunAngle = dReferenceRunAngle.Value ;
                        }
                        if (bReducedDurationPlaceDown.HasValue)
                        {
                            initialData.ReducedDurationPlaceDown = bReducedDurationPlaceDown.Value ;
                        }
                        if (bDisableAutomaticNozzleChange.HasValue)
                        {
                            initialData.DisableAutomaticNozzleChange = bDisableAutomaticNozzleChange.Value ;
                        }
                        if (nComponentPresenceCheckMode.HasValue)
                        {
                            initialData.ComponentPresenceCheckMode = nComponentPresenceCheckMode.Value ;
                        }
                        if (nComponentAbsenceCheckMode.HasValue)
                        {
                            initialData.ComponentAbsenceCheckMode = nComponentAbsenceCheckMode.Value ;
                        }
                        if (nComponentPickupWaitingTime.HasValue)
                        {
                            initialData.ComponentPickupWaitingTime = nComponentPickupWaitingTime.Value ;
                        }
                        if (nComponentPlaceWaitingTime.HasValue)
                        {
                            initialData.ComponentPlaceWaitingTime = nComponentPlaceWaitingTime.Value ;
                        }
                        if (bHasAdvancedComponentSensorSettings.HasValue)
                        {
                            initialData.HasAdvancedComponentSensorSettings = bHasAdvancedComponentSensorSettings.Value ;
                        }
                        if (bOverwriteComponentAbsenceCheckMode.HasValue)
                        {
                            initialData.OverwriteComponentAbsenceCheckMode = bOverwriteComponentAbsenceCheckMode.Value ;
                        }
                        if (bOverwriteComponentPresenceCheckMode.HasValue)
                        {
                            initialData.OverwriteComponentPresenceCheckMode = bOverwriteComponentPresenceCheckMode.Value ;
                        }
                        if (bOverwriteComponentPickupWaitingTime.HasValue)
                        {
                            initialData.OverwriteComponentPickupWaitingTime = bOverwriteComponentPickupWaitingTime.Value ;
                        }
                        if (bOverwriteComponentPlaceWaitingTime.HasValue)
                        {
                            initialData.OverwriteComponentPlaceWaitingTime = bOverwriteComponentPlaceWaitingTime.Value ;
                        }
                        if (bDeactivateMechanicalCentering.HasValue)
                        {
                            initialData.DeactivateMechanicalCentering = bDeactivateMechanicalCentering.Value ;
                        }
                        if (bDeactivateExternalAirBlastRemoval.HasValue)
                        {
                            initialData.DeactivateExternalAirBlastRemoval = bDeactivateExternalAirBlastRemoval.Value ;
                        }

                        // Exactly as in the default-session version, the reply rather than the
                        // initial data is loaded, and IsServiceAlive is set only after LoadData
                        // has finished.
                        this.LoadData(proxy.CreateWithInitialData(initialData));
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationRetryAttempt, socketException, SessionInstance);
                    }
                    catch (Exception generalException)
                    {
                        Logger.DoLog("AdvancedNozzleSettings(double? dDeltaZHeight,double? dReferenceRunAngle,bool? bReducedDurationPlaceDown,bool? bDisableAutomaticNozzleChange,int? nComponentPresenceCheckMode,int? nComponentAbsenceCheckMode,int? nComponentPickupWaitingTime,int? nComponentPlaceWaitingTime,bool? bHasAdvancedComponentSensorSettings,bool? bOverwriteComponentAbsenceCheckMode,bool? bOverwriteComponentPresenceCheckMode,bool? bOverwriteComponentPickupWaitingTime,bool? bOverwriteComponentPlaceWaitingTime,bool? bDeactivateMechanicalCentering,bool? bDeactivateExternalAirBlastRemoval, ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, generalException);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Convenience overload on the default session. It forwards to the eleven-argument overload
        /// below with null for both Overwrite check-mode flags and both check modes, and that
        /// overload in turn reaches the fifteen-argument creation constructor. Those four values
        /// therefore keep the contract defaults.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdvancedNozzleSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, ComponentSensorSettings objAdvancedComponentSensorSettings, bool? bReducedDurationPlaceDown, ComponentPresenceCheck? objOverwriteComponentPresenceCheck, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, bool? bDisableAutomaticNozzleChange)
            :
            this(
                dDeltaZHeight,
                dReferenceRunAngle,
                objAdvancedComponentSensorSettings,
                bReducedDurationPlaceDown,
                bDeactivateMechanicalCentering,
                bDeactivateExternalAirBlastRemoval,
                bDisableAutomaticNozzleChange,
                default(bool?),
                default(int?),
                default(bool?),
                default(int?) )
        {
        }

        /// <summary>
        /// Forwards to the sixteen-argument overload. It keeps both check modes and both Overwrite
        /// check-mode flags, and it passes null for the gripper flag, both waiting times and both
        /// Overwrite waiting-time flags.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdvancedNozzleSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, ComponentSensorSettings objAdvancedComponentSensorSettings, bool? bReducedDurationPlaceDown, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, bool? bDisableAutomaticNozzleChange, bool? bOverwriteComponentPresenceCheckMode, int? nComponentPresenceCheckMode, bool? bOverwriteComponentAbsenceCheckMode, int? nComponentAbsenceCheckMode)
            :
            this(
                dDeltaZHeight,
                dReferenceRunAngle,
                objAdvancedComponentSensorSettings,
                bReducedDurationPlaceDown,
                bDeactivateMechanicalCentering,
                bDeactivateExternalAirBlastRemoval,
                bDisableAutomaticNozzleChange,
                nComponentPresenceCheckMode,
                nComponentAbsenceCheckMode,
                default(bool?),
                default(int?),
                default(int?),
                bOverwriteComponentAbsenceCheckMode,
                bOverwriteComponentPresenceCheckMode,
                default(bool?),
                default(bool?) )
        {
        }

        /// <summary>
        /// Session-bound version of the overload above. It forwards the same way to the
        /// sixteen-argument session overload, so the same values end up null.
        /// </summary>
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, ComponentSensorSettings objAdvancedComponentSensorSettings, bool? bReducedDurationPlaceDown, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, bool? bDisableAutomaticNozzleChange, bool? bOverwriteComponentPresenceCheckMode, int? nComponentPresenceCheckMode, bool? bOverwriteComponentAbsenceCheckMode, int? nComponentAbsenceCheckMode, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            :
            this(
                dDeltaZHeight,
                dReferenceRunAngle,
                objAdvancedComponentSensorSettings,
                bReducedDurationPlaceDown,
                bDeactivateMechanicalCentering,
                bDeactivateExternalAirBlastRemoval,
                bDisableAutomaticNozzleChange,
                nComponentPresenceCheckMode,
                nComponentAbsenceCheckMode,
                default(bool?),
                default(int?),
                default(int?),
                bOverwriteComponentAbsenceCheckMode,
                bOverwriteComponentPresenceCheckMode,
                default(bool?),
                default(bool?),
                session)
        {
        }

        /// <summary>
        /// Session-bound version of the eight-argument overload. Both check modes and both
        /// Overwrite check-mode flags are sent as null, by way of the overload above.
        /// </summary>
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, ComponentSensorSettings objAdvancedComponentSensorSettings, bool? bReducedDurationPlaceDown, ComponentPresenceCheck? objOverwriteComponentPresenceCheck, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, bool? bDisableAutomaticNozzleChange, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            :
            this(
                dDeltaZHeight,
                dReferenceRunAngle,
                objAdvancedComponentSensorSettings,
                bReducedDurationPlaceDown,
                bDeactivateMechanicalCentering,
                bDeactivateExternalAirBlastRemoval,
                bDisableAutomaticNozzleChange,
                default(bool?),
                default(int?),
                default(bool?),
                default(int?),
                session)
        {
        }

        /// <summary>
        /// Maps the sixteen-argument order onto the order of the fifteen-argument creation
        /// constructor. HasAdvancedComponentSensorSettings is derived from
        /// objAdvancedComponentSensorSettings != null: passing an instance sends true and passing
        /// null sends false, so this flag is never left at the contract default on this path.
        /// </summary>
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, ComponentSensorSettings objAdvancedComponentSensorSettings, bool? bReducedDurationPlaceDown, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, bool? bDisableAutomaticNozzleChange, int? nComponentPresenceCheckMode, int? nComponentAbsenceCheckMode, bool? bIsMechanicalGripper, int? nComponentPickupWaitingTime, int? nComponentPlaceWaitingTime, bool? bOverwriteComponentAbsenceCheckMode, bool? bOverwriteComponentPresenceCheckMode, bool? bOverwriteComponentPickupWaitingTime, bool? bOverwriteComponentPlaceWaitingTime, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            :
            this(
                dDeltaZHeight,
                dReferenceRunAngle,
                bReducedDurationPlaceDown,
                bDisableAutomaticNozzleChange,
                nComponentPresenceCheckMode,
                nComponentAbsenceCheckMode,
                nComponentPickupWaitingTime,
                nComponentPlaceWaitingTime,
                (objAdvancedComponentSensorSettings != null),
                bOverwriteComponentAbsenceCheckMode,
                bOverwriteComponentPresenceCheckMode,
                bOverwriteComponentPickupWaitingTime,
                bOverwriteComponentPlaceWaitingTime,
                bDeactivateMechanicalCentering,
                bDeactivateExternalAirBlastRemoval,
session)
        {
        }

        /// <summary>
        /// Default-session twin of the overload above, with the same argument mapping and the same
        /// derived flag. It ends in the obsolete fifteen-argument creation constructor.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdvancedNozzleSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AdvancedNozzleSettings(double? dDeltaZHeight, double? dReferenceRunAngle, ComponentSensorSettings objAdvancedComponentSensorSettings, bool? bReducedDurationPlaceDown, bool? bDeactivateMechanicalCentering, bool? bDeactivateExternalAirBlastRemoval, bool? bDisableAutomaticNozzleChange, int? nComponentPresenceCheckMode, int? nComponentAbsenceCheckMode, bool? bIsMechanicalGripper, int? nComponentPickupWaitingTime, int? nComponentPlaceWaitingTime, bool? bOverwriteComponentAbsenceCheckMode, bool? bOverwriteComponentPresenceCheckMode, bool? bOverwriteComponentPickupWaitingTime, bool? bOverwriteComponentPlaceWaitingTime)
            :
            this(
                dDeltaZHeight,
                dReferenceRunAngle,
                bReducedDurationPlaceDown,
                bDisableAutomaticNozzleChange,
                nComponentPresenceCheckMode,
                nComponentAbsenceCheckMode,
                nComponentPickupWaitingTime,
                nComponentPlaceWaitingTime,
                (objAdvancedComponentSensorSettings != null),
                bOverwriteComponentAbsenceCheckMode,
                bOverwriteComponentPresenceCheckMode,
                bOverwriteComponentPickupWaitingTime,
                bOverwriteComponentPlaceWaitingTime,
                bDeactivateMechanicalCentering,
                bDeactivateExternalAirBlastRemoval
                )
        {
        }

        #endregion
    }
}
