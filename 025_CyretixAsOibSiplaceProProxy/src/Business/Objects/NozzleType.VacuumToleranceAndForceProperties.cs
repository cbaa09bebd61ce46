/*
 * Exposes a nozzle type's vacuum tolerances, size limits and force flags as properties. Getters
 * return locally cached fields. Setters push the new value to the server through the channel
 * before updating the cache. Every setter follows the same path: refuse resource objects with a
 * warning, skip unchanged values, open a TransactionScope on the session, and call the channel's
 * per-property setter inside a retry loop. After that call it records the old value with
 * RollbackManager, stores the new value, marks the service alive and commits. The attempt counter
 * is shared with ReliableChannelHelper by reference, and the session's liveness and initializing
 * flags decide whether a call is tried or a liveness check runs first. The cross-section object
 * and the comments dictionary are exposed read-only, with no setter.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using System;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Architecture.Attributes;
    using Architecture.BaseClasses;
    using Architecture.Collections;
    using Architecture.Interfaces;
    using Architecture.Objects;
    using Architecture.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Business.Interfaces;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using Types;
    using Proxy.Types;

    /// <summary>
    /// NozzleType object. The NozzleType object contains data describing the characteristics of a vacuum nozzle.
    /// You can use these characteristics to further control the efficiency of a nozzle and minimize disruptions.
    /// </summary>
    public sealed partial class NozzleType : ServerObjectBase, IDeserializationCallback, ICustomizableResourceObject
    {
        /// <summary>
        /// Non cubic vacuum, When handling cylindrical components, this property's return value represents an acceptable
        /// nozzle-to-component seal in mbar's.  
        /// 
        /// Note: NonCubicVac values are always lower than CubicVac values as the nozzle-to-
        ///       component seal is not as efficient.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(0)]
        [Documentation("Non cubic vacuum, When handling cylindrical components, this property's return value represents an acceptable nozzle-to-component seal in mbar's.  " +
            "Note: NonCubicVac values are always lower than CubicVac values as the nozzle-to- component seal is not as efficient.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int NonCubicVac
        {
            // Reads only the cached field, with no server round trip. The value changes here only
            // after a channel call in the setter below has returned without throwing.
            get
            {
                return _fieldNonCubicVac;
            }
            // The setter does no range check of its own against the 0–10000 range declared by
            // RangeValue. A value such as 12000 or -5 is passed to the channel exactly as given.
            set
            {
                // Resource objects cannot be changed through this proxy. The setter logs a warning
                // and returns without throwing, so the caller sees no error and the value stays as
                // it was. Callers that need to know should test IsResourceObject first.
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.NonCubicVac: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // An equal value returns before any transaction or channel call. Writing 250 when
                // the field already holds 250 costs no server round trip and adds no rollback
                // entry.
                if (_fieldNonCubicVac.Equals(value))
                {
                    return;
                }
                // The scope spans the whole retry loop. The using block disposes it on every exit
                // path, including a rethrown exception, while Commit below is reached only when
                // the loop ends without an exception escaping.
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    // This counter is never incremented in this method. It changes only through
                    // the ref parameters of the ReliableChannelHelper calls, so how soon the loop
                    // reaches MaxNumberOfRetryAttempts depends entirely on what those helpers do
                    // with it.
                    int i = 0;
                    // If MaxNumberOfRetryAttempts is zero or negative, the body never runs: no
                    // channel call is made, the field keeps its value, and execution goes straight
                    // to Commit.
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // A call is attempted when the service is marked alive, or while the
                            // session is still initializing even if it is not marked alive. In any
                            // other state a liveness check runs instead.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // The counter goes by reference, so the helper can count the check
                                // as an attempt. This is the only way this branch moves the loop
                                // toward its limit.
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                // Restarts the loop so the liveness condition is tested again
                                // before any channel call is made.
                                continue;
                            }
                            // The server is written first. If this call throws, neither the
                            // rollback entry nor the cached field has been touched, so the cache
                            // does not take a value whose channel call did not complete.
                            GetChannel().set_NonCubicVac(OID, value);
                            // Must stay before the assignment on the next line, because it hands
                            // over the field's current, previous value together with the property
                            // id and this object. Swapping the two lines would record the new
                            // value instead of the old one.
                            this.RollbackManager.Set(_fieldNonCubicVac, PropertyId.NozzleType_NonCubicVac, this);
                            _fieldNonCubicVac = value;
                            // A completed call shows the service answers, so the session flag is
                            // set back to true and later calls through the same session skip the
                            // liveness branch.
                            SessionInstance.IsServiceAlive = true;
                            // Leaves the loop after the first success; without it the same value
                            // would be sent again on every remaining iteration.
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Communication failures are not rethrown. The helper receives the
                            // counter and the exception, and the loop then retries the channel
                            // call on its next iteration.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            // Socket errors get exactly the same treatment as communication
                            // errors, sharing the same attempt counter.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged at ERROR level with the property name
                            // and type in the message.
                            Logger.DoLog("NozzleType:int NonCubicVac: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            // A bare throw keeps the original stack trace. Control leaves the
                            // using block without reaching Commit.
                            throw;
                        }
                    }
                    // Runs after a successful break and also when the counter reaches the limit
                    // without any call succeeding. In that second case the field is unchanged and
                    // no exception reaches the caller.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Leaky tolerance, If a nozzle or its associated flexible hose (which supplies the compressed air) is not operating 
        /// up to specifications (because it is misshapen, punctured etc.), components may be dropped or placed incorrectly.  
        /// This property's return values represent acceptable nozzle suction values in mbar's.
        /// 
        /// Max:        10000
        /// Min:        0
        /// Default:    0
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(0)]
        [Documentation("Leaky tolerance, If a nozzle or its associated flexible hose (which supplies the compressed air) is not operating up to specifications (because it is misshapen, punctured etc.), " +
            "components may be dropped or placed incorrectly.  This property's return values represent acceptable nozzle suction values in mbar's. Max: 10000" +
            "Min: 0" +
            "Default: 0")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int VacTolLeaky
        {
            // Cached read with no channel call, like the other getters in this class.
            get
            {
                return _fieldVacTolLeaky;
            }
            // Same shape as the NonCubicVac setter. The 0–10000 range in the attributes is
            // documentation here, not a check: values outside it are passed through unchanged.
            set
            {
                // Resource objects are silently skipped after a WARNING log entry; no exception
                // tells the caller the value was not applied.
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.VacTolLeaky: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // Int Equals compares by value, so only a real change leads to a server call and a
                // rollback entry.
                if (_fieldVacTolLeaky.Equals(value))
                {
                    return;
                }
                // One transaction per property change, so each assignment to this property commits
                // on its own scope.
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // While the session is initializing, calls go ahead even if the
                            // service is not yet marked alive.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // OID identifies this nozzle type on the server. The channel exposes
                            // one setter per property, so this call changes only the leaky
                            // tolerance.
                            GetChannel().set_VacTolLeaky(OID, value);
                            // Records the pre-change tolerance under its own PropertyId before the
                            // field is overwritten, keeping the rollback entry separate from those
                            // of the other vacuum values.
                            this.RollbackManager.Set(_fieldVacTolLeaky, PropertyId.NozzleType_VacTolLeaky, this);
                            _fieldVacTolLeaky = value;
                            // Resets the liveness flag after a call that returned normally.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Handled communication errors keep the loop running; the retry count
                            // now depends on how the helper changed i.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Logged with the property name, then rethrown unchanged.
                            Logger.DoLog("NozzleType:int VacTolLeaky: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    // Commits even when every attempt failed with a handled communication error,
                    // since those errors never leave the loop.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Dirty tolerance, If a nozzle is not operating up to specifications (because it is dirty other otherwise obstructed),
        /// components may be dropped or placed incorrectly.  This property's return values represent acceptable nozzle suction 
        /// values in mbar's.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(0)]
        [Documentation("Dirty tolerance, If a nozzle is not operating up to specifications (because it is dirty other otherwise obstructed), " +
            "components may be dropped or placed incorrectly.  This property's return values represent acceptable nozzle suction values in mbar's.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int VacTolDirty
        {
            // Returns the cached dirty tolerance.
            get
            {
                return _fieldVacTolDirty;
            }
            set
            {
                // Same resource-object guard as the other setters: warn and return, leaving the
                // field untouched.
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.VacTolDirty: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // An equal value ends the setter before a transaction is opened.
                if (_fieldVacTolDirty.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // The channel call is skipped while the service is marked not alive,
                            // unless the session is initializing.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Writes only the dirty tolerance on the server object identified by
                            // OID; the leaky tolerance and the vacuum values are independent
                            // fields with their own channel setters.
                            GetChannel().set_VacTolDirty(OID, value);
                            // The old dirty tolerance is handed to the rollback manager before the
                            // assignment below replaces it.
                            this.RollbackManager.Set(_fieldVacTolDirty, PropertyId.NozzleType_VacTolDirty, this);
                            _fieldVacTolDirty = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // Communication failures go to the shared helper, which may adjust the
                            // counter and the session state before the next iteration.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Unexpected exceptions escape to the caller after logging, and the
                            // transaction is disposed without Commit.
                            Logger.DoLog("NozzleType:int VacTolDirty: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// A link to NozzleCrossSection object, which contains data describing the area nozzles use to handle components.
        /// This data is useful so users can visually determine in SIPLACE Pro Desk whether a nozzle is a good fit for a
        /// specified component shape.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Documentation("A link to NozzleCrossSection object, which contains data describing the area nozzles use to handle components.  " +
            "This data is useful so users can visually determine in SIPLACE Pro Desk whether a nozzle is a good fit for a specified component shape.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public NozzleCrossSection CrossSection => _fieldCrossSection;

        /// <summary>
        /// Returns 'True' if the feeder/nozzle/vision system/camera works with 0201 components. Default: False
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Returns 'True' if the feeder/nozzle/vision system/camera works with 0201 components. Default: False")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Supports0201
        {
            // Returns the cached flag.
            get
            {
                return _fieldSupports0201;
            }
            // For a bool, the equality check below means a server call happens only when the flag
            // actually toggles between true and false.
            set
            {
                if (IsResourceObject)
                {
                    // Logged as a warning only; callers setting this on a resource object get no
                    // exception.
                    Logger.DoLog("NozzleType.Supports0201: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                if (_fieldSupports0201.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Sends the new flag for the object identified by OID before the local
                            // field changes.
                            GetChannel().set_Supports0201(OID, value);
                            // Stores the previous flag for rollback before it is overwritten.
                            this.RollbackManager.Set(_fieldSupports0201, PropertyId.NozzleType_Supports0201, this);
                            _fieldSupports0201 = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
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
                            Logger.DoLog("NozzleType:bool Supports0201: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    // Commit is reached both after success and after the attempts are used up.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP) 
        /// or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.
        /// </summary>
        [DefaultValue(ResourceIDs.Undefined)]
        [Documentation("Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.")]
        [Model(true)]
        public ResourceIDs BaseTypeID
        {
            // Returns the cached enum value.
            get
            {
                return _fieldBaseTypeID;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.BaseTypeID: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // Enum Equals compares both the type and the underlying number, so re-assigning
                // the same ResourceIDs member returns early.
                if (_fieldBaseTypeID.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The channel takes an int, so the enum is cast to its underlying
                            // number. The cast does not validate the value: a number with no named
                            // ResourceIDs member is sent just as it is.
                            GetChannel().set_BaseTypeID_Int(OID, (int)value);
                            // The rollback entry keeps the old value as ResourceIDs, not as the
                            // int sent to the channel.
                            this.RollbackManager.Set(_fieldBaseTypeID, PropertyId.NozzleType_BaseTypeID, this);
                            // The cache stores the enum, so the getter returns the same typed
                            // value that was assigned.
                            _fieldBaseTypeID = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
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
                            // The log message names the property as a ResourceIDs-typed value.
                            Logger.DoLog("NozzleType:ProxyBizTypes.ResourceIDs BaseTypeID: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Maximum Diameter (used by optimizer to detect collisions at the TWIN Head segments)
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Maximum Diameter (used by optimizer to detect collisions at the TWIN Head segments)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MaxDiameter
        {
            // Returns the cached diameter.
            get
            {
                return _fieldMaxDiameter;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.MaxDiameter: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN twice
                // skips the second call. It also treats 0.0 and -0.0 as equal, so changing only
                // the sign of zero sends nothing.
                if (_fieldMaxDiameter.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // No range is declared or checked for the diameter, so a negative
                            // value still goes to the channel.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // The double is passed as given; no rounding or unit conversion
                            // happens on this side.
                            GetChannel().set_MaxDiameter(OID, value);
                            // The previous diameter is recorded before the field is replaced.
                            this.RollbackManager.Set(_fieldMaxDiameter, PropertyId.NozzleType_MaxDiameter, this);
                            _fieldMaxDiameter = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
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
                            // The log message includes the property name and its double type.
                            Logger.DoLog("NozzleType:double MaxDiameter: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The real height of a component. Used to dictate maximum component size per specific head.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("The real height of a component. Used to dictate maximum component size per specific head.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double RealHeight
        {
            // Returns the cached height.
            get
            {
                return _fieldRealHeight;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.RealHeight: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // The comparison is exact: 1.2 and 1.2000000001 count as different, so even a tiny
                // floating-point difference causes a server call and a rollback entry.
                if (_fieldRealHeight.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Sends the height for this OID; the cached field changes only after
                            // this call returns.
                            GetChannel().set_RealHeight(OID, value);
                            // Records the old height under its PropertyId so it can be told apart
                            // from the diameter entry.
                            this.RollbackManager.Set(_fieldRealHeight, PropertyId.NozzleType_RealHeight, this);
                            _fieldRealHeight = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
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
                            Logger.DoLog("NozzleType:double RealHeight: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    // Commits the single-property transaction opened above.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// LowForceNozzle
        /// </summary>
        [DefaultValue(false)]
        [Documentation("LowForceNozzle")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool CanHandleSmallForces
        {
            // Returns the cached flag; it is stored separately from IsLowForce.
            get
            {
                return _fieldCanHandleSmallForces;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.CanHandleSmallForces: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // An unchanged value returns early without a transaction.
                if (_fieldCanHandleSmallForces.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // This flag has its own channel setter and field. Changing it does not
                            // change IsLowForce on either the server or the local side.
                            GetChannel().set_CanHandleSmallForces(OID, value);
                            // The previous flag value goes to the rollback manager before the
                            // assignment.
                            this.RollbackManager.Set(_fieldCanHandleSmallForces, PropertyId.NozzleType_CanHandleSmallForces, this);
                            _fieldCanHandleSmallForces = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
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
                            // Logged and rethrown, so the transaction scope is disposed without
                            // Commit.
                            Logger.DoLog("NozzleType:bool CanHandleSmallForces: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// LowForce Nozzle
        /// </summary>
        [DefaultValue(false)]
        [Documentation("LowForce Nozzle")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool IsLowForce
        {
            // Returns the cached flag, which is independent of CanHandleSmallForces.
            get
            {
                return _fieldIsLowForce;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.IsLowForce: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARNING);
                    return;
                }
                // Toggling between true and false is the only case that reaches the server.
                if (_fieldIsLowForce.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(this.SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // Writes only IsLowForce for the object identified by OID.
                            GetChannel().set_IsLowForce(OID, value);
                            // Records the old flag value first, so the rollback entry holds the
                            // value from before this change.
                            this.RollbackManager.Set(_fieldIsLowForce, PropertyId.NozzleType_IsLowForce, this);
                            _fieldIsLowForce = value;
                            // Set after a completed call, so later calls through this session skip
                            // the liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            // Socket errors share the retry handling of communication errors.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NozzleType:bool IsLowForce: Got exception!", Logger.LogLevel.ERROR, ex, new object[0]);
                            throw;
                        }
                    }
                    // Reached when the loop ends, whether through success or through the attempt
                    // limit.
                    transactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Comments
        /// </summary>
        [Documentation("Comments")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments => _fieldComments;
    }
}
