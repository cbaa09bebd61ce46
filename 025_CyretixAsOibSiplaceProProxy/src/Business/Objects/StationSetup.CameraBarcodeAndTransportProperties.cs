/*
 * Exposes station setup settings through a remote service channel: placement distribution and
 * pre-pick modes, periodic fiducial measurement, the station type, the PCB camera, barcode system
 * and PCB transport names with their lists of names, and the front long-board stopper offset. Each
 * accessor runs one retry loop. While the session flags the service dead outside initialization,
 * the loop asks ReliableChannelHelper to check liveness; otherwise it calls the channel and stops.
 * The enum and bool properties cache their value, skip unchanged writes and log old values with
 * RollbackManager, while the rest go to the server on every access. Setters commit a
 * TransactionScope after the loop.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Net.Sockets;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    public sealed partial class StationSetup : NonServerObjectBase,
        System.Runtime.Serialization.IDeserializationCallback,
        IProxy, IUndo
    {
        #region Class Fields & Properties

        /// <summary>
        /// Placement distribution mode as cached in this proxy. The getter returns the field with
        /// no server call, and the setter pushes a changed value to the server before updating the
        /// field. Undefined is the declared default.
        /// </summary>
        [DefaultValue(ComponentPlacementDistributionMode.Undefined),
         Documentation("Controls the distribution of component placements in stations " +
                     "with more than one placement area."),
         Model(true)]
        public ComponentPlacementDistributionMode PlacementDistributionMode
        {
            get
            {
                // Returns the cached field with no server call, so reading this property never
                // retries and never raises communication errors.
                return (_fieldPlacementDistributionMode);
            }
            set
            {
                // Equal values return at once, so no transaction is opened, nothing is sent and no
                // rollback entry is recorded. For example, setting Undefined while the field
                // already holds Undefined does nothing.
                if (_fieldPlacementDistributionMode.Equals(value))
                {
                    return;
                }

                // The scope is bound to the session and committed after the loop. An exception
                // rethrown from inside leaves the using block before Commit, so the scope is
                // disposed uncommitted.
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    // With MaxNumberOfRetryAttempts at 3 the loop runs i = 0, 1, 2, unless a break
                    // ends it or a helper changes i through its reference. At 0 or below the body
                    // never runs, nothing is sent, and the scope is still committed.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         i++)
                    {
                        try
                        {
                            // The server call is skipped only when the service is flagged dead and
                            // the session is not initializing. During initialization the call is
                            // tried even while the flag says the service is down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // The liveness check gets the loop counter by reference, so it can
                                // move the attempt count. This pass makes no server call, and the
                                // next pass tests the flag again.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The new value is sent first, cast to int for this _Int
                                // operation, and the object is addressed by OID, ParentId and
                                // ServerObjectId. If this call throws, the lines below do not run,
                                // so the field and the rollback log keep their old state.
                                GetChannel().set_PlacementDistributionMode_Int(OID, ParentId, ServerObjectId,
                                    (int) value);
                                // The old field value is recorded under its PropertyId only after
                                // the server accepted the write and before the field is
                                // overwritten. Moving this below the assignment would record the
                                // new value instead of the previous one.
                                RollbackManager.Set(_fieldPlacementDistributionMode,
                                    PropertyId.StationSetup_PlacementDistributionMode, this);
                                // The cache is updated last, so it only ever reflects a value the
                                // server accepted.
                                _fieldPlacementDistributionMode = value;
                                // A successful call clears any earlier dead-service flag, so later
                                // accessors on this session go straight to the channel.
                                SessionInstance.IsServiceAlive = true;
                                // Leaves the loop after the first success. Without the break, the
                                // same write would be sent again on every remaining attempt.
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Communication failures pass the counter to the helper by reference,
                            // and the helper can change it and so change how many attempts remain.
                            // Neither the field nor the rollback log has been touched at this
                            // point.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            // Socket errors from the transport get the same handling as
                            // communication failures.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged at Error level with this property's
                            // name and then rethrown. This ends the loop, leaves the field as it
                            // was and skips Commit.
                            Logger.DoLog(
                                "StationSetup:ProxyBizTypes.ComponentPlacementDistributionMode PlacementDistributionMode: Got exception!",
                                Logger.LogLevel.Error, ex);
                            // The bare throw keeps the original exception and its stack trace.
                            throw;
                        }
                    }
                    // Reached after a successful break, or after the attempts run out. In the
                    // second case the field and rollback log were never changed, but the scope is
                    // committed all the same.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Pre-pick mode, cached and written in the same order as PlacementDistributionMode: server
        /// call, rollback entry, then field. Default is the declared default value.
        /// </summary>
        [DefaultValue(StationPrePickMode.Default),
         Documentation("Defines how the pre pick of components is handled at the station"),
         Model(true)]
        public StationPrePickMode PrePickMode
        {
            get
            {
                return (_fieldPrePickMode);
            }
            set
            {
                // Repeating the current mode is ignored, which also keeps the rollback log free of
                // entries that would only restore the same value.
                if (_fieldPrePickMode.Equals(value))
                {
                    return;
                }

                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         i++)
                    {
                        try
                        {
                            // The liveness gate is the same as in the other accessors, so a
                            // dead-service flag delays the write until the helper lets a pass
                            // reach the channel.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The enum is cast to int for the _Int operation. A cast enum
                                // value outside the declared members is still sent as its number,
                                // because no range check happens here.
                                GetChannel().set_PrePickMode_Int(OID, ParentId, ServerObjectId,
                                    (int) value);
                                // The previous mode is logged under StationSetup_PrePickMode only
                                // once the channel call has returned without an exception.
                                RollbackManager.Set(_fieldPrePickMode,
                                    PropertyId.StationSetup_PrePickMode, this);
                                _fieldPrePickMode = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Handled like the other communication failures: the counter goes to
                            // the helper by reference, and the cached mode stays unchanged.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // The logged text names this property, which is what tells these
                            // otherwise identical handlers apart in the log.
                            Logger.DoLog(
                                "StationSetup:ProxyBizTypes.StationPrePickMode PrePickMode: Got exception!",
                                Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // The commit happens whether or not a write reached the server within the
                    // allowed attempts.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Boolean switch, cached like the two enum modes, with a declared default of false and
        /// typed as a primitive property.
        /// </summary>
        [DefaultValue(false),
        Documentation(
            "Activates the periodic measurement of fiducials in case the fiducial expiration time is set on a board side."),
        Model(true),
        PropertyStereoType(PropertyType.Primitive)]
        public bool ActivatePeriodicFiducialMeasurement
        {
            get
            {
                return (_fieldActivatePeriodicFiducialMeasurement);
            }
            set
            {
                // Setting true twice sends only the first write. The second is caught here before
                // any transaction exists.
                if (_fieldActivatePeriodicFiducialMeasurement.Equals(value))
                {
                    return;
                }

                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0;
                        i < SessionInstance.MaxNumberOfRetryAttempts;
                        i++)
                    {
                        try
                        {
                            // The liveness gate matches the other setters, so a dead service makes
                            // this pass call only the helper.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The bool goes to the channel as it is, so this operation needs
                                // no cast and has no _Int suffix.
                                GetChannel().set_ActivatePeriodicFiducialMeasurement(OID, ParentId, ServerObjectId,
                                    value);
                                // The old flag is logged before the assignment, so the entry holds
                                // the state before this write.
                                RollbackManager.Set(_fieldActivatePeriodicFiducialMeasurement,
                                    PropertyId.StationSetup_ActivatePeriodicFiducialMeasurement, this);
                                _fieldActivatePeriodicFiducialMeasurement = value;
                                // Marks the service alive after the server confirmed the write.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Communication failure: the helper receives the counter, and the flag
                            // keeps its previous value.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Logged with this property's name, then rethrown below, so no commit
                            // follows.
                            Logger.DoLog(
                                "StationSetup:bool ActivatePeriodicFiducialMeasurement: Got exception!",
                                Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Committed even when every attempt ended in a communication failure handled
                    // above.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Read-only and uncached. Every read runs the retry loop, fetches the station type
        /// contract from the server and turns it into a proxy object.
        /// </summary>
        [Model(false)]
        public StationType StationType
        {
            get
            {
                // Stays null unless a contract arrives. That is the result both when every attempt
                // fails and when the server replies with null.
                StationType oProp = null;
                // Fully qualified to tell the contract type apart from the proxy StationType of
                // the same name used as this property's type.
                Contracts.Data.Business.Objects.StationType oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // A read while the service is flagged dead outside initialization
                            // spends this pass on the liveness check and returns nothing yet.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // The contract is fetched by the same three identifiers the setters
                            // use.
                            oPropContract =
                                GetChannel().get_StationTypeNi(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // The helper gets the counter and may change it, and oPropContract keeps
                        // whatever it held before this pass.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:ProxyBiz.StationType StationType: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Only a non-null contract is converted, so the session-based helper is never
                // called with null.
                if (oPropContract != null)
                {
                    // GetOrCreateServer takes the session and the contract and yields the proxy
                    // StationType that this getter returns.
                    oProp = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.StationType,
                        StationType>(SessionInstance, oPropContract);
                }
                return (oProp);
            }
        }

        /// <summary>
        /// Returns a static string Array of the allowed PCB Camera Names for this Station Setup
        /// </summary>
        [Model(false),
         Documentation("Returns a static string Array of the allowed PCB Camera Names for this Station Setup")]
        public ArrayList PCBCameraTypeNameList
        {
            // Asks the server on each read and returns the ArrayList reference it received,
            // without copying or converting it here.
            get
            {
                // null is returned when no attempt completes, for example when
                // MaxNumberOfRetryAttempts is 0.
                ArrayList oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // The list comes straight from the channel, and this code does not
                            // cache it between reads.
                            oPropContract = GetChannel().get_PCBCameraTypeNameList(OID, ParentId,
                                ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // Failed reads go through the same counter-based helper as writes.
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:System.Collections.ArrayList PCBCameraTypeNameList: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
        }

        /// <summary>
        /// Camera type name held only on the server. The getter fetches it on each read, and the
        /// setter sends it with no local field, no equality check and no rollback entry.
        /// </summary>
        [Model(false)]
        public string PCBCameraTypeName
        {
            get
            {
                // null is the result when no attempt completes, which a caller cannot tell apart
                // from a server reply of null.
                string oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Fetched fresh on every read, so two reads can differ if the server
                            // value changed in between.
                            oPropContract = GetChannel().get_PCBCameraTypeName(OID, ParentId,
                                ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:string PCBCameraTypeName: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
            // Every assignment goes to the server, even one that repeats the current name, because
            // there is no cached value to compare with.
            set
            {
                // Each write opens its own session scope and commits it after the loop.
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The string is forwarded as given, null included, and no check
                                // against PCBCameraTypeNameList happens here.
                                GetChannel().set_PCBCameraTypeName(OID, ParentId, ServerObjectId,
                                    value);
                                // No field is set after the call, because the next read fetches
                                // the name from the server again.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Logged and rethrown, so the scope is disposed without Commit.
                            Logger.DoLog(
                                "StationSetup:string PCBCameraTypeName: Got exception!",
                                Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Committed after success or after the attempts are used up.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns a static string Array of the Barcode System Type Names for this Station Setup
        /// </summary>
        [Model(false),
        Documentation("Returns a static string Array of the Barcode System Type Names for this Station Setup")]
        public ArrayList BarcodeSystemTypeNameList
        {
            // Barcode system type names, fetched on each read like the camera list; null when no
            // attempt succeeds.
            get
            {
                ArrayList oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // The channel's ArrayList is returned unchanged to the caller.
                            oPropContract = GetChannel().get_BarcodeSystemTypeNameList(OID, ParentId,
                                ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:System.Collections.ArrayList BarcodeSystemTypeNameList: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
        }

        /// <summary>
        /// Same server-only read and write pattern as PCBCameraTypeName, using the barcode system
        /// channel operations.
        /// </summary>
        [Model(false)]
        public string BarcodeSystemTypeName
        {
            get
            {
                // Remains null if the loop ends without a successful call.
                string oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Each read contacts the server, because no barcode name is cached in
                            // this proxy.
                            oPropContract = GetChannel().get_BarcodeSystemTypeName(OID, ParentId,
                                ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:string BarcodeSystemTypeName: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
            // No equality shortcut and no rollback entry: every assignment is sent, and undo state
            // for this property is not recorded here.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Forwarded unchecked, so whether the name must be one of
                                // BarcodeSystemTypeNameList is not decided in this code.
                                GetChannel().set_BarcodeSystemTypeName(OID, ParentId, ServerObjectId,
                                    value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog(
                                "StationSetup:string BarcodeSystemTypeName: Got exception!",
                                Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Committed even if no write got through within the attempt limit.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns a static string Array of the PCBTransport Names for this Station Setup
        /// </summary>
        [Model(false),
        Documentation("Returns a static string Array of the PCBTransport Names for this Station Setup")]
        public ArrayList PCBTransportList
        {
            // PCB transport names, fetched on each read; the reference from the channel is
            // returned as received.
            get
            {
                ArrayList oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Same three identifiers as every other call, so the server resolves
                            // the station setup the same way for lists and values.
                            oPropContract = GetChannel().get_PCBTransportList(OID, ParentId,
                                ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:System.Collections.ArrayList PCBTransportList: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
        }

        /// <summary>
        /// PCB transport name, stored only on the server and read and written with the shared retry
        /// loop.
        /// </summary>
        [Model(false)]
        public string PCBTransport
        {
            get
            {
                // null is returned when all attempts fail.
                string oPropContract = null;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // A fresh server read on every access.
                            oPropContract = GetChannel().get_PCBTransport(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:string PCBTransport: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
            // Sends every assignment without comparing it to the current value.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The string goes to the server unchanged, with no local
                                // validation against PCBTransportList.
                                GetChannel().set_PCBTransport(OID, ParentId, ServerObjectId,
                                    value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog(
                                "StationSetup:string PCBTransport: Got exception!",
                                Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // The commit follows the loop in every non-throwing case.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns the LongBoard Stopper position in the Front of the machine.
        /// </summary>
        [Model(false),
        Documentation("Returns the LongBoard Stopper position in the Front of the machine.")]
        public double LongBoardStopperOffsetFront
        {
            // Front long-board stopper offset, read from and written to the server on each access
            // with nothing cached locally.
            get
            {
                // Starts at 0, so a read whose attempts all fail returns 0.0, the same as a real
                // zero offset.
                double oPropContract = 0;
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // The only place the result is set; a handled failure leaves it at its
                            // previous value for the next pass.
                            oPropContract = GetChannel().get_LongBoardStopperOffsetFront(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(
                            "StationSetup:double LongBoardStopperOffsetFront: Got exception!",
                            Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return (oPropContract);
            }
            // Writes the double straight through: no rounding, range check or local copy here, so
            // the next read returns whatever the server stored.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Sent as a raw double, with no conversion and no cached value to
                                // update.
                                GetChannel().set_LongBoardStopperOffsetFront(OID, ParentId, ServerObjectId,
                                    value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Unexpected exceptions are logged with this property's name and
                            // rethrown, which skips the commit below.
                            Logger.DoLog(
                                "StationSetup:double LongBoardStopperOffsetFront: Got exception!",
                                Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Reached after a successful write or after the attempts run out; the scope is
                    // committed in both cases.
                    transaction.Commit();
                }
            }
        }

        #endregion
    }
}
