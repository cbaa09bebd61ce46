/*
 * Reads and writes shape values such as lead counts, mass, volume and forces on a remote service,
 * through the channel from GetChannel() keyed by OID. Every remote call uses the same retry loop.
 * While the attempt counter is below SessionInstance.MaxNumberOfRetryAttempts, a session that is
 * neither alive nor initializing goes to ReliableChannelHelper.ForceCheckAlive, and otherwise the
 * call runs, IsServiceAlive is set and the loop ends. Communication and socket errors go to
 * HandleCommunicationError with the same counter, and any other exception is logged and rethrown.
 * Setters run inside a TransactionScope on the session and commit after the loop. Three properties
 * keep a local field and register old values with RollbackManager, while the rest query the server
 * on every read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase
    {
        #region properties

        /// <summary>
        /// Not backed by a local field, so each read is a round trip to the service and each write
        /// opens its own transaction.
        /// </summary>
        [Model(false)]
        public bool IsCoplanarity
        {
            // Same read pattern as every server-backed getter in this file. Only a success breaks
            // out of the loop, so if the counter reaches the limit first, the initial false is
            // returned and the caller cannot tell it from a real false.
            get
            {
                var returnValue = false;
                var numberOfRetryAttempts = 0;
                // The while has no braces, so the try statement is its whole body. If
                // MaxNumberOfRetryAttempts is zero or negative, the body never runs and the
                // default value is returned without contacting the service.
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        // The call is attempted only when the session is marked alive, or while it
                        // is initializing. In that state calls go through even before
                        // IsServiceAlive has been set. ForceCheckAlive receives the counter by
                        // reference, so any change it makes to the counter limits the remaining
                        // passes.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            returnValue = GetChannel().get_IsCoplanarity(OID);
                            // Marking the service alive after a good call lets later accessors
                            // skip the ForceCheckAlive branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // The counter is passed by reference so the helper decides how the failure
                        // counts toward the limit. The loop then tries again with the updated
                        // counter and session state.
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        // The general catch must stay after the two specific ones, or the compiler
                        // rejects them as unreachable. Anything that is not a communication or
                        // socket error ends the loop at once and propagates to the caller after
                        // logging.
                        Logger.DoLog("ComponentShape:bool IsCoplanarity: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                // Reached after a successful break, or with the unchanged initial value when the
                // loop runs out of attempts.
                return returnValue;
            }
            // The setter has no equality check and no local cache, so assigning the same value
            // still sends it to the service inside a new transaction.
            set
            {
                // The transaction wraps the whole retry loop. If an exception escapes, disposal
                // happens without the Commit below being reached.
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // No rollback entry is recorded here, unlike the field-backed
                                // properties. Undoing this change is left to whatever the
                                // transaction itself does.
                                GetChannel().set_IsCoplanarity(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:bool IsCoplanarity: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    // Reached whenever the loop ends without an exception, including when every
                    // attempt failed and nothing was written.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The value is held in _fieldLRUNumber, so reads are local and only writes go to the
        /// service.
        /// </summary>
        [Model(true)]
        public int LRUNumber
        {
            // Returns the cached field with no server call. The value stays current only as far as
            // changes go through this setter or other code that updates the field.
            get => _fieldLRUNumber;
            set
            {
                // An unchanged value returns before any transaction, remote call or business rule
                // check. For example, setting 7 when the field already holds 7 does nothing.
                if (_fieldLRUNumber.Equals(value)) return;

                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // The server write comes first. If it throws, the field and the
                                // rollback record are left untouched.
                                GetChannel().set_LRUNumber(OID, value);
                                // The old value must be handed to RollbackManager before the field
                                // is overwritten on the next line. Swapping these two lines would
                                // record the new value as the rollback target.
                                RollbackManager.Set(_fieldLRUNumber, PropertyId.ComponentShape_LRUNumber, this);
                                // Updating the cache only after a successful remote call keeps the
                                // field from holding a value the server never accepted.
                                _fieldLRUNumber = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:int LRUNumber: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    transaction.Commit();
                }
                // Runs after the transaction has committed and been disposed, and only when the
                // value changed. The early return above skips it for an equal value.
                OnBusinessRuleCheckSetLRUNumber();
            }
        }

        /// <summary>
        /// Server-backed with no local field, and read on every access through the standard retry
        /// loop.
        /// </summary>
        [Model(false)]
        [Documentation("This property should only be use by the component shape wizard.")]
        public int TotalNumberOfLeads
        {
            get
            {
                // Stays 0 if the loop ends without a successful call, so a zero result may mean no
                // contact with the service.
                var returnValue = 0;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // The count comes straight from the server for this OID. Nothing here
                            // derives or checks it.
                            returnValue = GetChannel().get_TotalNumberOfLeads(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:int TotalNumberOfLeads: Got exception!", Logger.LogLevel.Error,
                            exception);
                        throw;
                    }
                return returnValue;
            }
            // Sends the value as given, with no range or sign check in this code. Any validation
            // is left to the service.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // Not cached, so the next read of this property fetches it again
                                // from the service rather than returning what was just written.
                                GetChannel().set_TotalNumberOfLeads(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:int TotalNumberOfLeads: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    // Commits even when the loop ran out of attempts without writing, because only
                    // an exception skips this line.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Same server-backed pattern as the lead count, with no local field and a separate
        /// transaction for each write.
        /// </summary>
        [Model(false)]
        [Documentation("This property should only be use by the component shape wizard.")]
        public int TotalNumberOfBalls
        {
            get
            {
                // Default 0 is what callers see when every attempt fails without throwing.
                var returnValue = 0;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // Fetched fresh on every access. Callers that read it repeatedly pay a
                            // round trip each time.
                            returnValue = GetChannel().get_TotalNumberOfBalls(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:int TotalNumberOfBalls: Got exception!", Logger.LogLevel.Error,
                            exception);
                        throw;
                    }
                return returnValue;
            }
            // Each assignment opens and commits its own transaction, so setting this together with
            // the lead count gives two separate transactions unless an outer scope groups them.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // No rollback record and no field update, so local state is
                                // unchanged after the write.
                                GetChannel().set_TotalNumberOfBalls(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:int TotalNumberOfBalls: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Read-only here because no setter is declared, and the value comes from the server on
        /// every read.
        /// </summary>
        [Model(false)]
        public bool Is01005
        {
            get
            {
                // Returned unchanged as false if the loop never reaches a successful call.
                var returnValue = false;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // The server determines this flag for the shape. The proxy only relays
                            // it.
                            returnValue = GetChannel().get_Is01005(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:bool Is01005: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                return returnValue;
            }
        }

        /// <summary>
        /// Unlike the read-only flag above, this one also has a setter that writes to the server.
        /// </summary>
        [Model(false)]
        public bool Is0201
        {
            // Standard server read in which only a completed call marks the service alive and
            // breaks the loop.
            get
            {
                var returnValue = false;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            returnValue = GetChannel().get_Is0201(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:bool Is0201: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                return returnValue;
            }
            // No equality check, so writing the current value still costs a round trip and a
            // transaction.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // The new value is not kept locally, and a later read fetches it
                                // again.
                                GetChannel().set_Is0201(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:bool Is0201: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    // Committed after the loop, whether or not the write actually took place.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Read-only, and the server returns the value, so it is not computed in this proxy.
        /// </summary>
        [Model(false)]
        public double CalculatedMass
        {
            get
            {
                // Initialised to 0, which is also the result when no attempt succeeds.
                double returnValue = 0;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // Each access calls the service. Code comparing this with Mass
                            // performs two separate round trips that are not taken at the same
                            // moment.
                            returnValue = GetChannel().get_CalculatedMass(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:double CalculatedMass: Got exception!", Logger.LogLevel.Error,
                            exception);
                        throw;
                    }
                return returnValue;
            }
        }

        /// <summary>
        /// Read-only and not cached, so there is no way to change it through this proxy.
        /// </summary>
        [Model(false)]
        public double Mass
        {
            get
            {
                // A failed sequence of attempts leaves this at 0.
                double returnValue = 0;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // The value is relayed as returned, with no unit conversion or
                            // validation here.
                            returnValue = GetChannel().get_Mass(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:double Mass: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                return returnValue;
            }
        }

        /// <summary>
        /// Read-only and fetched from the server on every access.
        /// </summary>
        [Model(false)]
        public double Volume
        {
            get
            {
                // Remains 0 when every attempt ends without a successful call.
                double returnValue = 0;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // Like the other shape measures, the value is fetched per call and not
                            // stored.
                            returnValue = GetChannel().get_Volume(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:double Volume: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                return returnValue;
            }
        }

        /// <summary>
        /// The range and default are declared by attributes. The setter below passes the value
        /// through without testing those bounds itself.
        /// </summary>
        [RangeValue(0.5, 15)]
        [DefaultValue(2)]
        [Documentation("Vacuum force to pick up a component from a feeder (for 0201 components).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double PickupForce
        {
            // Served from the cached field, which the setter updates only after the server has
            // accepted the value.
            get => _fieldPickupForce;
            set
            {
                // The comparison uses double.Equals, so an exactly equal value returns early.
                // Because Equals treats NaN as equal to NaN, assigning NaN twice sends it only
                // once.
                if (_fieldPickupForce.Equals(value)) return;

                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // Sent before any local change. An exception here leaves
                                // _fieldPickupForce and the rollback log as they were.
                                GetChannel().set_PickupForce(OID, value);
                                // Records the previous force for rollback. It has to come before
                                // the assignment, or the new value would be recorded instead.
                                RollbackManager.Set(_fieldPickupForce, PropertyId.ComponentShape_PickupForce, this);
                                _fieldPickupForce = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:double PickupForce: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    // Commits the session transaction. Unlike the lead count setter, no business
                    // rule check follows this write.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The getter returns the cached field as it stands, and no setting or process is consulted
        /// in this code.
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(2)]
        [Documentation(
            "Force to place a component on a board.  The placement force depends on the following parameters: material and size of the component, nozzle material, and composition (consistency) of the adhesive or solder paste used to place the component." +
            "In case PlacementForceSetting is set to Standard this property will return 2.0 N." +
            "In case PlacementForceSetting is set to VeryLowForce this property will return 0.5 N. In case the special placement process is set to touch less or spring, the force will always be 0.0 N")]
        [Model(true)]
        public double Force
        {
            // Local read of _fieldForce with no server call, so the value reflects the last
            // accepted write or whatever filled the field.
            get => _fieldForce;
            set
            {
                // An equal value skips the transaction entirely. For example, with the field at
                // 2.0, assigning 2.0 returns at once and assigning 2.5 goes to the server.
                if (_fieldForce.Equals(value)) return;

                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // If this throws a communication or socket error, the loop
                                // retries. Neither the field nor the rollback record changes until
                                // a call returns normally.
                                GetChannel().set_Force(OID, value);
                                // The old value is captured here, before the field is replaced, so
                                // a rollback can restore the force the object held before this
                                // write.
                                RollbackManager.Set(_fieldForce, PropertyId.ComponentShape_Force, this);
                                _fieldForce = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:double Force: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    // Reached after success or after attempts run out. In the second case the
                    // field was never updated, because that happens only inside the success
                    // branch.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Not cached, so reads and writes both go to the server for this OID.
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(2)]
        [Documentation(
            "Force to place a component on a board.  The placement force depends on the following parameters: material and size of the component, nozzle material, and composition (consistency) of the adhesive or solder paste used to place the component." +
            "Does not take the UseStandardForcePickUp into account. And returns the raw force value.")]
        [Model(false)]
        public double PlacementForceRaw
        {
            get
            {
                // Stays 0 if no attempt succeeds, the same as a real zero force.
                double returnValue = 0;
                var numberOfRetryAttempts = 0;
                while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                        else
                        {
                            // The value is read fresh from the server. It is not the cached Force
                            // field, so the two can differ.
                            returnValue = GetChannel().get_PlacementForceRaw(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ComponentShape:double PlacementForceRaw: Got exception!", Logger.LogLevel.Error,
                            exception);
                        throw;
                    }
                return returnValue;
            }
            // There is no equality check, so even an unchanged value is sent and the business rule
            // check below still runs.
            set
            {
                using (var transaction = new TransactionScope(SessionInstance))
                {
                    var numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numberOfRetryAttempts);
                            else
                            {
                                // Only the server receives the value. No local field or rollback
                                // entry is touched.
                                GetChannel().set_PlacementForceRaw(OID, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, ex, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ComponentShape:double PlacementForceRaw: Got exception!", Logger.LogLevel.Error,
                                exception);
                            throw;
                        }
                    // As in the other setters, only an exception from the loop prevents this
                    // commit.
                    transaction.Commit();
                }
                // Runs after the transaction is disposed and on every assignment that finishes
                // without an exception, including when the value did not change.
                OnBusinessRuleCheckSetPlacementForceRaw();
            }
        }


        #endregion
    }
}
