/*
 * Exposes a component shape held by a remote service as a local proxy object. Most property reads
 * and writes are forwarded over a channel keyed by the object's OID, so the values are not kept in
 * this object. Each remote accessor wraps its call in the same retry loop. The loop checks the
 * session's alive flag, forces an alive check when the service is down and not initializing, hands
 * communication and socket errors to ReliableChannelHelper, and logs and rethrows any other
 * exception. Writes run inside a TransactionScope on the session, and cached values record their
 * previous value with RollbackManager before it is replaced. The remaining members convert or
 * alias other properties, or build lists from session identities or channel results.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase, IObject, IDeserializationCallback, IProxy, IUndo
    {
        private DIPF _fieldDIPF;
        private DictionaryProxy<IReserveType, FeederOffset> _fieldReserveTypes;
        private NozzleCameraRel _fieldNozzleCameraRel;
        private MTCAcceleration _fieldMTCAccel;
        private DipHandlingInfo _fieldDipHandlingInfo;
        private IReserveType _fieldDefaultReserveType;
        private DictionaryProxy<int, String> _fieldComments;
        private GlueHandlingInfo _fieldGlueHandlingInfo;
        private ListProxy<ExternalLink> _fieldExternalLinks;
        private FiducialType _fieldBarcodeFiducialType;
        private int _fieldLRUNumber;
        private IFeederType _fieldDefaultFeederType;

        /// <summary>
        /// DefaultValue from System.ComponentModel is only metadata for designers and serializers
        /// and initializes nothing. The getter below yields false, not true, when no read succeeds.
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Legacy attribute to determine the Use Standard Force")]
        [Model(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool UseStandardForcePlace
        {
            // DebuggerStepThrough makes the debugger step over this accessor, so set a breakpoint
            // inside the loop to trace a remote read.
            [DebuggerStepThrough]
            get
            {
                // Stays false unless a channel read succeeds. If the loop ends because the counter
                // reached MaxNumberOfRetryAttempts, or that limit is 0, false is returned and no
                // exception is thrown.
                var result = false;
                var numRetryAttempts = 0;
                // The loop body never increments the counter itself. It is passed by reference to
                // the two helper calls, so only they can move it toward the limit.
                while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The call is skipped while the session reports the service as down,
                        // unless the session is still initializing, in which case the call is
                        // attempted anyway.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // No read happens on this pass. After the alive check the loop tests
                            // the counter again and, if it is still below the limit, tries the
                            // call once more.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                        }
                        else
                        {
                            // GetChannel is called on every attempt rather than once before the
                            // loop, so a retry uses whatever channel it returns at that point.
                            result = GetChannel().get_UseStandardForcePlace(this.OID);
                            // A successful call sets the alive flag again, which lets later
                            // accessors on the same session skip the forced alive check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException Exception)
                    {
                        // Communication failures are absorbed here and the loop continues. Whether
                        // another attempt follows depends on the counter after the helper returns.
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException Exception)
                    {
                        // Socket errors get the same handling as communication errors, sharing the
                        // same counter.
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (Exception exp) {

                        // Any other exception is logged with the property name and rethrown
                        // unchanged, ending the loop on the first such failure without further
                        // attempts.
                        Logger.DoLog("ComponentShape:bool UseStandardForcePlace: Got exception!", Logger.LogLevel.ERROR, exp);
                        throw;
                    }
                }

                return result;
            }
            [DebuggerStepThrough]
            set
            {
                // The write and its commit share one scope. If an exception escapes the loop, the
                // using block disposes the scope without reaching Commit.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    var numRetryAttempts = 0;
                    while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                            }
                            else
                            {
                                // This value is neither cached locally nor recorded for rollback,
                                // so every read goes back to the server and a write has no early
                                // return for unchanged values.
                                GetChannel().set_UseStandardForcePlace(this.OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (Exception exp) {

                            Logger.DoLog("ComponentShape:bool UseStandardForcePlace: Got exception!", Logger.LogLevel.ERROR, exp);
                            throw;
                        }
                    }
                    // Commit is reached whenever the loop ends without an exception: either by
                    // break after a write, or by the counter reaching the limit.
                    scope.Commit();
                }
                // Runs only after the scope has been disposed, and only when no exception left the
                // setter. It is specific to this property among those here.
                BusinessRuleReload();
            }
        }

        /// <summary>
        /// Comment is an alias for the identity's UserText. Reads and writes go straight through
        /// Identity, with no retry loop or transaction in this accessor.
        /// </summary>
        public String Comment
        {
            [DebuggerStepThrough]
            get
            {
                return this.Identity.UserText;
            }
            [DebuggerStepThrough]
            set
            {
                this.Identity.UserText = value;
            }
        }

        /// <summary>
        /// Obsolete alias that forwards both ways to DefaultFeederType, so it ends up reading and
        /// writing DefaultReserveType.
        /// </summary>
        [Obsolete("Please use DefaultReserveType instead")]
        public IFeederType DefaultFeederTypeObject
        {
            [DebuggerStepThrough]
            get
            {
                return this.DefaultFeederType;
            }
            [DebuggerStepThrough]
            set
            {
                this.DefaultFeederType = value;
            }
        }

        /// <summary>
        /// Obsolete alias that forwards both ways to DefaultReserveType, so both names always see
        /// the same value.
        /// </summary>
        [Obsolete("Please use DefaultReserveType instead")]
        public IReserveType DefaultReserveTypeObject
        {
            [DebuggerStepThrough]
            get
            {
                return this.DefaultReserveType;
            }
            [DebuggerStepThrough]
            set
            {
                this.DefaultReserveType = value;
            }
        }

        /// <summary>
        /// Bridges the feeder-type API onto DefaultReserveType, which is the value actually stored.
        /// </summary>
        [Obsolete("Please use DefaultReserveType instead")]
        public IFeederType DefaultFeederType
        {
            [DebuggerStepThrough]
            get
            {
                // Returns null when no default reserve type is set; otherwise returns that reserve
                // type converted with ToFeederType.
                return this.DefaultReserveType?.ToFeederType();
            }
            [DebuggerStepThrough]
            set
            {
                // A null value, or one for which ToReserveType returns null, leaves
                // DefaultReserveType unchanged. This property therefore cannot clear the default.
                var reserveType = value?.ToReserveType();
                if (reserveType != null)
                {
                    this.DefaultReserveType = reserveType;
                }
            }
        }

        [Obsolete("Use DefaultReserveType instead")]
        public String DefaultFeederShortName
        {
            [DebuggerStepThrough]
            get
            {
                // Yields the Name only when the converted feeder type is a NamedObjectBase. A null
                // default, or any other type, gives null.
                return (this.DefaultFeederType as NamedObjectBase)?.Name;
            }
            [DebuggerStepThrough]
            set
            {
            }
        }

        /// <summary>
        /// Builds a new ArrayList on every read, so changing the returned list does not affect the
        /// next read.
        /// </summary>
        public ArrayList TrayFeederListShortName
        {
            [DebuggerStepThrough]
            get
            {
                // Tray feeder names come first, then matrix tray feeder names, each in the order
                // GetIdentities returns them. Nothing is sorted or de-duplicated, and the list is
                // empty when neither pattern matches.
                var trayShortNames = new ArrayList();
                // Each pattern ends in a wildcard and is resolved by the session's identity
                // lookup. The two lookups are separate calls with no retry loop around them.
                foreach (var identity in SessionInstance.GetIdentities("TrayFeederType:*"))
                {
                    trayShortNames.Add(identity.Name);
                }

                foreach (var identity in SessionInstance.GetIdentities("MatrixTrayFeederType:*"))
                {
                    trayShortNames.Add(identity.Name);
                }

                return trayShortNames;
            }
        }

        /// <summary>
        /// True indicates if a nozzle has a vertical (Y) orientation relative to a component's physical dimensions (for component pickup purposes).  Default: False.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("True indicates if a nozzle has a vertical (Y) orientation relative to a component's physical dimensions (for component pickup purposes).  Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Obsolete("ComponentShape.VerticalNozzle property was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20)")] 
        public bool VerticalNozzle
        {
            // Uses the same retry loop as UseStandardForcePlace, but also keeps the last known
            // value in a field that the setter compares against.
            [DebuggerStepThrough]
            get
            {
                // The cached field is reset before the read. A read that exhausts its retries
                // therefore leaves false cached, and the next setter comparison uses that false.
                _fieldVerticalNozzle = false;
                var numRetryAttempts = 0;
                while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                        }
                        else
                        {
                            // A successful read refreshes the cached field as well as supplying
                            // the return value.
                            _fieldVerticalNozzle = GetChannel().get_VerticalNozzle(this.OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (Exception exp) {

                        Logger.DoLog("ComponentShape:bool VerticalNozzle: Got exception!", Logger.LogLevel.ERROR, exp);
                        throw;
                    }
                }

                return _fieldVerticalNozzle;
            }
            [DebuggerStepThrough]
            set
            {
                // The early return compares with the cached field, not with a fresh server value.
                // That field holds the result of the last successful read or write on this
                // instance, or false if neither happened. An equal value causes no server call, no
                // transaction and no rollback entry.
                if (_fieldVerticalNozzle.Equals(value)) return;

                using (var scope = new TransactionScope(SessionInstance))
                {
                    var numRetryAttempts = 0;
                    while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                            }
                            else
                            {
                                // The server call comes first, so nothing local changes when it
                                // throws.
                                GetChannel().set_VerticalNozzle(this.OID, value);
                                // Records the old cached value under this property's id before it
                                // is overwritten. Swapping this line with the next would record
                                // the new value instead of the old one.
                                RollbackManager.Set(_fieldVerticalNozzle, PropertyId.ComponentShape_VerticalNozzle, this);
                                // The cache is updated only after both the server write and the
                                // rollback record have succeeded.
                                _fieldVerticalNozzle = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (Exception exp) {

                            Logger.DoLog("ComponentShape:bool VerticalNozzle: Got exception!", Logger.LogLevel.ERROR, exp);
                            throw;
                        }
                    }
                    // As in the first setter, Commit also runs when the retries ran out without
                    // any write being made.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// RangeValue and DefaultValue describe the property for tooling; nothing in these
        /// accessors reads them. When a read fails, the getter returns 0, not the declared default
        /// of 1.
        /// </summary>
        [RangeValue(0, 99)]
        [DefaultValue(1)]
        [Documentation("Z axis movement profile for picking up a specific component.Note:  While this feature was specifically introduced for 0201 components, all component shapes have configurable travel profiles in order introduce special handling capability.  In general, the faster you pickup/place a component with travel profiles, the faster the your cycle time, unless the profile results in dropped components.  'Crawl' refers to moving at a slower rate than normal.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Obsolete("ComponentShape.TravelProfilePickupLower property was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20). Please use TravelProfileTypePickupLower instead")] 
        public int TravelProfilePickupLower
        {
            [DebuggerStepThrough]
            get
            {
                // Uses the same read-through cache as VerticalNozzle, with 0 cached and returned
                // when no read succeeds.
                _fieldTravelProfilePickupLower = 0;
                var numRetryAttempts = 0;
                while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                        }
                        else
                        {
                            // Example: with MaxNumberOfRetryAttempts at 3, a first call that
                            // throws a CommunicationException goes to HandleCommunicationError. If
                            // the counter is left at 1, the next pass calls the channel again, and
                            // a returned 4 is cached and returned.
                            _fieldTravelProfilePickupLower = GetChannel().get_TravelProfilePickupLower(this.OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (Exception exp) {

                        Logger.DoLog("ComponentShape:int TravelProfilePickupLower: Got exception!", Logger.LogLevel.ERROR, exp);
                        throw;
                    }
                }

                return _fieldTravelProfilePickupLower;
            }
            [DebuggerStepThrough]
            set
            {
                // Example: after a read returned 4, setting 4 returns here with no server call.
                // Setting 7 goes to the server, records 4 with RollbackManager and caches 7.
                if (_fieldTravelProfilePickupLower.Equals(value)) return;

                using (var scope = new TransactionScope(SessionInstance))
                {
                    var numRetryAttempts = 0;
                    while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                            }
                            else
                            {
                                GetChannel().set_TravelProfilePickupLower(this.OID, value);
                                // The rollback entry pairs the previous value with
                                // PropertyId.ComponentShape_TravelProfilePickupLower, so an undo
                                // can restore this one property.
                                RollbackManager.Set(_fieldTravelProfilePickupLower, PropertyId.ComponentShape_TravelProfilePickupLower, this);
                                _fieldTravelProfilePickupLower = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (Exception exp) {

                            Logger.DoLog("ComponentShape:int TravelProfilePickupLower: Got exception!", Logger.LogLevel.ERROR, exp);
                            throw;
                        }
                    }
                    // Commit follows the loop, so a write that failed with a rethrown exception
                    // never commits.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// The declared default here is 2, but the getter still returns 0 when every read attempt
        /// fails.
        /// </summary>
        [RangeValue(0, 99)]
        [DefaultValue(2)]
        [Documentation("Z axis movement profile for picking up a specific component.Note:  While this feature was specifically introduced for 0201 components, all component shapes have configurable travel profiles in order introduce special handling capability.  In general, the faster you pickup/place a component with travel profiles, the faster the your cycle time, unless the profile results in dropped components.  'Crawl' refers to moving at a slower rate than normal.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Obsolete("ComponentShape.TravelProfilePickupRaise property was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20). Please use TravelProfileTypePickupRaise instead")] 
        public int TravelProfilePickupRaise
        {
            [DebuggerStepThrough]
            get
            {
                // Resetting to 0 before the loop means that a failed read also changes the value
                // the setter's early return compares with.
                _fieldTravelProfilePickupRaise = 0;
                var numRetryAttempts = 0;
                while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                        }
                        else
                        {
                            // Only a successful channel read reaches this assignment; every error
                            // path leaves the 0 set above.
                            _fieldTravelProfilePickupRaise = GetChannel().get_TravelProfilePickupRaise(this.OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (Exception exp) {

                        Logger.DoLog("ComponentShape:int TravelProfilePickupRaise: Got exception!", Logger.LogLevel.ERROR, exp);
                        throw;
                    }
                }

                return _fieldTravelProfilePickupRaise;
            }
            [DebuggerStepThrough]
            set
            {
                // Skips the transaction entirely when the value matches the cached one, so
                // repeated writes of the same value make only one server call.
                if (_fieldTravelProfilePickupRaise.Equals(value)) return;

                using (var scope = new TransactionScope(SessionInstance))
                {
                    var numRetryAttempts = 0;
                    while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                            }
                            else
                            {
                                GetChannel().set_TravelProfilePickupRaise(this.OID, value);
                                // Captures the previous cached value before the assignment below;
                                // the id ties it to the pickup raise profile.
                                RollbackManager.Set(_fieldTravelProfilePickupRaise, PropertyId.ComponentShape_TravelProfilePickupRaise, this);
                                _fieldTravelProfilePickupRaise = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (Exception exp) {

                            Logger.DoLog("ComponentShape:int TravelProfilePickupRaise: Got exception!", Logger.LogLevel.ERROR, exp);
                            throw;
                        }
                    }
                    // Reached after a break or after the retries are used up, but not after a
                    // rethrown exception.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Declared default 5, range 0 to 99, with the same read-through cache and transactional
        /// write as the pickup profiles.
        /// </summary>
        [RangeValue(0, 99)]
        [DefaultValue(5)]
        [Documentation("Z axis movement profile for placing a specific component.Note:  While this feature was specifically introduced for 0201 components, all component shapes have configurable travel profiles in order introduce special handling capability. In general, the faster you pickup/place a component with travel profiles, the faster the your cycle time, unless the profile results in dropped components.  'Crawl' refers to moving at a slower rate than normal.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Obsolete("ComponentShape.TravelProfilePlaceLower property was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20). Please use TravelProfileTypePlaceLower instead")] 
        public int TravelProfilePlaceLower
        {
            [DebuggerStepThrough]
            get
            {
                // A read that exhausts its retries caches and returns 0.
                _fieldTravelProfilePlaceLower = 0;
                var numRetryAttempts = 0;
                while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                        }
                        else
                        {
                            _fieldTravelProfilePlaceLower = GetChannel().get_TravelProfilePlaceLower(this.OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (Exception exp) {

                        Logger.DoLog("ComponentShape:int TravelProfilePlaceLower: Got exception!", Logger.LogLevel.ERROR, exp);
                        throw;
                    }
                }

                return _fieldTravelProfilePlaceLower;
            }
            [DebuggerStepThrough]
            set
            {
                // Equal to the cached value means no server call and no rollback entry; the cache
                // may be 0 from a failed read, in which case writing 0 is skipped.
                if (_fieldTravelProfilePlaceLower.Equals(value)) return;

                using (var scope = new TransactionScope(SessionInstance))
                {
                    var numRetryAttempts = 0;
                    while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                            }
                            else
                            {
                                GetChannel().set_TravelProfilePlaceLower(this.OID, value);
                                // The old value goes to RollbackManager only after
                                // set_TravelProfilePlaceLower has returned without throwing.
                                RollbackManager.Set(_fieldTravelProfilePlaceLower, PropertyId.ComponentShape_TravelProfilePlaceLower, this);
                                _fieldTravelProfilePlaceLower = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (Exception exp) {

                            Logger.DoLog("ComponentShape:int TravelProfilePlaceLower: Got exception!", Logger.LogLevel.ERROR, exp);
                            throw;
                        }
                    }
                    // The scope is committed after the loop and disposed by the using block in
                    // either outcome.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Declared default 9, range 0 to 99, following the same pattern as the other three travel
        /// profiles.
        /// </summary>
        [RangeValue(0, 99)]
        [DefaultValue(9)]
        [Documentation("Z axis movement profile for placing a specific component.Note:  While this feature was specifically introduced for 0201 components, all component shapes have configurable travel profiles in order introduce special handling capability.  In general, the faster you pickup/place a component with travel profiles, the faster the your cycle time, unless the profile causes dropped components.  'Crawl' refers to moving at a slower rate than normal.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Obsolete("ComponentShape.TravelProfilePlaceRaise property was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20). Please use TravelProfileTypePlaceRaise instead")] 
        public int TravelProfilePlaceRaise
        {
            [DebuggerStepThrough]
            get
            {
                // Reset to 0 so that a failed read never returns a stale value from an earlier
                // call.
                _fieldTravelProfilePlaceRaise = 0;
                var numRetryAttempts = 0;
                while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                        }
                        else
                        {
                            _fieldTravelProfilePlaceRaise = GetChannel().get_TravelProfilePlaceRaise(this.OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException Exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                    }
                    catch (Exception exp) {

                        Logger.DoLog("ComponentShape:int TravelProfilePlaceRaise: Got exception!", Logger.LogLevel.ERROR, exp);
                        throw;
                    }
                }

                return _fieldTravelProfilePlaceRaise;
            }
            [DebuggerStepThrough]
            set
            {
                // Compares against the cache from the last read or write; a caller that never read
                // the property compares against 0.
                if (_fieldTravelProfilePlaceRaise.Equals(value)) return;

                using (var scope = new TransactionScope(SessionInstance))
                {
                    var numRetryAttempts = 0;
                    while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
                            }
                            else
                            {
                                GetChannel().set_TravelProfilePlaceRaise(this.OID, value);
                                // The rollback record for the place raise profile is written
                                // between the server write and the cache update, which keeps the
                                // recorded value the old one.
                                RollbackManager.Set(_fieldTravelProfilePlaceRaise, PropertyId.ComponentShape_TravelProfilePlaceRaise, this);
                                _fieldTravelProfilePlaceRaise = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException Exception)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, Exception, SessionInstance);
                        }
                        catch (Exception exp) {

                            Logger.DoLog("ComponentShape:int TravelProfilePlaceRaise: Got exception!", Logger.LogLevel.ERROR, exp);
                            throw;
                        }
                    }
                    // Commit is the last step inside the scope; disposal of the scope follows at
                    // the end of the using block.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Has no remote call of its own; it only converts to and from BarcodeFiducialAngle.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Angle of the barcode fiducial in Degrees")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double BarcodeFiducialAngleDegrees
        {
            [DebuggerStepThrough]
            get
            {
                // Reads the radian-based BarcodeFiducialAngle and scales it to degrees on every
                // get, so no degree value is stored.
                return Globals.RADTODEG * this.BarcodeFiducialAngle;
            }
            [DebuggerStepThrough]
            set
            {
                // Scales degrees back to radians and assigns BarcodeFiducialAngle, whose setter
                // does the storing. A degree round trip may differ in the last floating-point
                // digits.
                this.BarcodeFiducialAngle = value * Globals.DEGTORAD;
            }
        }

        /// <summary>
        /// Unlike the properties, this makes a single channel call with no retry loop, so
        /// communication errors reach the caller directly.
        /// </summary>
        public ListProxy<CameraType> GetAssignedCameras()
        {
            // Returns the contract-level camera objects assigned to this shape's OID.
            var cameras = GetChannel().GetAssignedCameras(OID);

            // Builds a new list owned by this shape on every call, so the result is a snapshot and
            // is not kept up to date.
            var result = new ListProxy<CameraType>(SessionInstance, this, AssociationId.Null, false, false);

            foreach (var camera in cameras)
            {
                // Maps each contract CameraType to its proxy CameraType through the session's
                // instance helper. A null result is skipped rather than added.
                var tmpChild = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, camera);
                if (tmpChild != null) result.AddInternal(tmpChild, -1);
            }

            // With no assigned cameras, the returned list is empty, not null.
            return result;
        }
    }
}
