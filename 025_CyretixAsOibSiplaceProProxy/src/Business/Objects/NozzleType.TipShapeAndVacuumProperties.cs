/*
 * Holds the tip-shape and vacuum settings of a nozzle type as properties. Each getter returns a
 * locally held field, and each setter writes through to the server before changing that field.
 * Every setter follows one sequence: turn away resource objects, skip unchanged values, open a
 * TransactionScope on the session, push the value over the channel inside a retry loop, record the
 * old value with the RollbackManager, store the new value, mark the service alive, and commit the
 * scope. The retry counter ixRetry is advanced only by the ReliableChannelHelper calls that take
 * it by ref. The session's IsServiceAlive flag is shared state that every setter here reads and
 * writes.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Architecture;
    using Architecture.Attributes;
    using Architecture.Interfaces;
    using Architecture.BaseClasses;
    using Architecture.Objects;
    using Architecture.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    /// <summary>
    /// Describes a nozzle and nozzle properties. 
    /// </summary>
    public sealed partial class NozzleType : ServerObjectBase, Interfaces.ICustomizableResourceObject, IObject, IProxy, IDeserializationCallback, IUndo
    {
        #region Properties

        /// <summary>
        /// Describes the material of which a nozzle is composed (e.g., ceramic).  Default: NM_UNDEFINED
        /// </summary>
        [DefaultValue(Business.Types.NozzleMaterial.Undefined)]
        [Documentation("Describes the material of which a nozzle is composed (e.g., ceramic).  Default: NM_UNDEFINED")]
        [Model(true)]
        public Business.Types.NozzleMaterial Material
        {
            // Reads only the cached field and makes no channel call, so reading costs nothing and
            // still returns a value while the service is marked down.
            get
            {
                return _fieldMaterial;
            }
            // The material goes to the server first, and the local field changes only after that
            // call returns. This keeps the proxy from holding a value the server did not accept.
            set
            {
                // A resource object cannot be changed through this setter. The call logs a warning
                // and returns without an exception, so a caller only notices the ignored write by
                // reading the property back.
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.Material: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // Returning early on an equal value avoids a channel round trip, an empty
                // transaction and a rollback entry that would only restore the same value.
                if (_fieldMaterial.Equals(value))
                {
                    return;
                }
                // The scope ties this write to the session so that the rollback entry below
                // belongs to a transaction. An exception rethrown from the loop leaves the using
                // block before Commit is reached.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // The header has no increment. ixRetry advances only inside ForceCheckAlive or
                    // HandleCommunicationError, and a successful call leaves by break. If the
                    // count reaches MaxNumberOfRetryAttempts without success, the loop ends with
                    // the field unchanged and Commit is still reached. With a limit of 0 the body
                    // never runs and nothing is sent.
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // If the session already marks the service down and is not
                            // initializing, the channel call is not tried. The helper probes the
                            // connection and updates ixRetry, then continue re-tests the loop
                            // bound. During initialization the call is tried even when the service
                            // is marked down.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The enum is sent as its underlying integer through the _Int channel
                            // method, so the server receives the numeric member value and not its
                            // name.
                            GetChannel().set_Material_Int((int)OID, (int)value);
                            // The old value is recorded after the server call, so a call that
                            // throws leaves no rollback entry for a change that never happened.
                            // The entry pairs the previous material with
                            // PropertyId.NozzleType_Material and this object.
                            RollbackManager.Set(_fieldMaterial, PropertyId.NozzleType_Material, this);
                            // The field is assigned last, so a RollbackManager failure on the line
                            // above leaves the field at its old value.
                            _fieldMaterial = value;
                            // A call that succeeded proves the link works. Setting the shared flag
                            // back to true lets later setters on this session skip the alive
                            // probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            // WCF communication failures are not rethrown. The helper moves
                            // ixRetry on, and the loop then either retries or ends.
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            // A socket-level failure goes to the same helper, so both kinds of
                            // connection error count against one shared retry budget.
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            // Any other exception is logged with the property name and rethrown
                            // with a bare throw, which keeps the original stack trace. No retry
                            // happens and Commit is skipped.
                            Logger.DoLog("NozzleType:ProxyBizTypes.NozzleMaterial Material: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // Commit is reached both after a successful break and after the retry count
                    // runs out.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// 'True' indicates if nozzle can handle horizontally cylindrical components. Default: False.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("'True' indicates if nozzle can handle horizontally cylindrical components. Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Concave
        {
            // Returns the cached flag. Changing it does not touch ConcaveDiameter, ConcaveWidth or
            // FlatDiameter; each of those is stored and sent on its own.
            get
            {
                return _fieldConcave;
            }
            set
            {
                // This is the same resource-object guard as in Material: a warning is logged and
                // the write is dropped without an error.
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.Concave: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // For a bool, only a real flip from false to true or back reaches the server and
                // the rollback log.
                if (_fieldConcave.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // This is the same retry loop as in Material, with ixRetry advanced only by
                    // the helper calls.
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The bool is passed to the channel as it is, with no cast, unlike the
                            // integer conversion used for Material.
                            GetChannel().set_Concave((int)OID, value);
                            // The previous flag is stored under PropertyId.NozzleType_Concave so
                            // that a rollback can restore it.
                            RollbackManager.Set(_fieldConcave, PropertyId.NozzleType_Concave, this);
                            _fieldConcave = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            // The log text names the property and its type, so the failing setter
                            // can be told apart from the others in this file.
                            Logger.DoLog("NozzleType:bool Concave: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Describes the diameter of a nozzle vacuum's concave cross section used to handle horizontally cylindrical components if the Concave property evaluates to 'True.'
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Describes the diameter of a nozzle vacuum's concave cross section used to handle horizontally cylindrical components if the Concave property evaluates to 'True.'")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ConcaveDiameter
        {
            get
            {
                // Returns the cached diameter, which is 0 according to the DefaultValue attribute
                // until a write succeeds or the field is filled elsewhere in the class.
                return _fieldConcaveDiameter;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.ConcaveDiameter: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so either
                // case returns early. A small difference such as 1.0 against 1.0000001 still goes
                // to the server.
                if (_fieldConcaveDiameter.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // When the service is marked down outside initialization, the helper
                            // probes the connection instead of the diameter being sent.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The double cast leaves the value as it is, so the diameter reaches
                            // the channel exactly as given.
                            GetChannel().set_ConcaveDiameter((int)OID, (double)value);
                            // The old diameter is logged for rollback only after the channel
                            // accepted the new one.
                            RollbackManager.Set(_fieldConcaveDiameter, PropertyId.NozzleType_ConcaveDiameter, this);
                            _fieldConcaveDiameter = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            Logger.DoLog("NozzleType:double ConcaveDiameter: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // Commit is reached after a successful write or after the retries are used up;
                    // an unexpected exception skips it.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Describes the width of a nozzle vacuum's cross section used to handle horizontally cylindrical components if the Concave property evaluates to 'True.'
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Describes the width of a nozzle vacuum's cross section used to handle horizontally cylindrical components if the Concave property evaluates to 'True.'")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ConcaveWidth
        {
            get
            {
                // Returns the cached width without contacting the server.
                return _fieldConcaveWidth;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.ConcaveWidth: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // The same double equality rules apply here: NaN over NaN or -0.0 over 0.0 is
                // treated as no change.
                if (_fieldConcaveWidth.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // This alive check is shared with every other setter through
                            // SessionInstance. A failure recorded by one property's write makes
                            // the next write probe first.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The width is sent unchanged under this object's OID. No relation to
                            // ConcaveDiameter or to the Concave flag is checked here.
                            GetChannel().set_ConcaveWidth((int)OID, (double)value);
                            // The rollback entry uses PropertyId.NozzleType_ConcaveWidth, so undo
                            // restores only this width.
                            RollbackManager.Set(_fieldConcaveWidth, PropertyId.NozzleType_ConcaveWidth, this);
                            _fieldConcaveWidth = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            // A communication error uses up retry budget through the helper; the
                            // width field stays at its old value until a call succeeds.
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            Logger.DoLog("NozzleType:double ConcaveWidth: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // Commit follows the loop whether or not the write went through.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Describes the diameter of a nozzle vacuum's flat cross section used to handle vertically cylindrical components if the Concave property evaluates to 'False.'
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Describes the diameter of a nozzle vacuum's flat cross section used to handle vertically cylindrical components if the Concave property evaluates to 'False.'")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double FlatDiameter
        {
            get
            {
                // Returns the cached flat diameter. This value is kept even while Concave is true.
                return _fieldFlatDiameter;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.FlatDiameter: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // An equal value returns before the transaction opens, so a repeated set costs
                // nothing on the server.
                if (_fieldFlatDiameter.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // This is the same retry loop as the other setters; the counter moves only
                    // through the helpers.
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The flat diameter goes to the server unchanged, with no check
                            // against Concave.
                            GetChannel().set_FlatDiameter((int)OID, (double)value);
                            RollbackManager.Set(_fieldFlatDiameter, PropertyId.NozzleType_FlatDiameter, this);
                            // The field changes only after both the server call and the rollback
                            // record have succeeded.
                            _fieldFlatDiameter = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            // Unexpected errors are logged and rethrown without a retry.
                            Logger.DoLog("NozzleType:double FlatDiameter: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Portion of a nozzle's surface through which compressed air establishes a seal to a component.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Portion of a nozzle's surface through which compressed air establishes a seal to a component.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double VacuumCrossSection
        {
            get
            {
                // Returns the cached cross-section value.
                return _fieldVacuumCrossSection;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.VacuumCrossSection: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // Equality uses double.Equals, so an exact bit-level difference such as 2.5
                // against 2.5000001 counts as a change and is sent.
                if (_fieldVacuumCrossSection.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // The call waits for a probe when the shared flag shows the service
                            // down and the session is not initializing.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The cross section is passed through the double cast unchanged.
                            GetChannel().set_VacuumCrossSection((int)OID, (double)value);
                            RollbackManager.Set(_fieldVacuumCrossSection, PropertyId.NozzleType_VacuumCrossSection, this);
                            _fieldVacuumCrossSection = value;
                            // Reaching this line shows the channel works, so the shared alive flag
                            // is reset for all properties of this session.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            Logger.DoLog("NozzleType:double VacuumCrossSection: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // The scope is committed after the loop, as in every setter here.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Unique numerical alias required for nozzle names (e.g., strings) to be used by a placement machine's machine controller.
        /// Caution:    You must enter information in a X9Y format where X refers to nozzle series (use 4, 7, 8, or 9 to designate the desired series) and Y refers to a number (0-9) that you choose:
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Unique numerical alias required for nozzle names (e.g., strings) to be used by a placement machine's machine controller. Caution:    You must enter information in a X9Y format where X refers to nozzle series (use 4, 7, 8, or 9 to designate the desired series) and Y refers to a number (0-9) that you choose:")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MCNumber
        {
            get
            {
                // Returns the cached alias number, which is 0 according to the DefaultValue
                // attribute.
                return _fieldMCNumber;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.MCNumber: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // An equal alias is skipped. The setter does not check whether another nozzle type
                // already uses the number.
                if (_fieldMCNumber.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // The alive check runs before each attempt, including retries after a
                            // communication error.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The value is sent as given. The X9Y layout described in the summary
                            // is not checked here, so 497, which matches it, and 12, which does
                            // not, both reach the channel unchanged.
                            GetChannel().set_MCNumber((int)OID, (int)value);
                            // The old alias is kept under PropertyId.NozzleType_MCNumber so that
                            // undo can restore it.
                            RollbackManager.Set(_fieldMCNumber, PropertyId.NozzleType_MCNumber, this);
                            _fieldMCNumber = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            // The log entry identifies this setter before the exception is
                            // rethrown to the caller.
                            Logger.DoLog("NozzleType:int MCNumber: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Represents a nozzle's maximum suction values in mbar's.   Values differ per nozzle type.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(10000)]
        [Documentation("Represents a nozzle's maximum suction values in mbar's.   Values differ per nozzle type.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MaxVacOpen
        {
            get
            {
                // Returns the cached maximum vacuum, which is 10000 according to the DefaultValue
                // attribute, the top of its declared range.
                return _fieldMaxVacOpen;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.MaxVacOpen: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // Setting 10000 on a fresh object returns here without a server call, because it
                // matches the default.
                if (_fieldMaxVacOpen.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // This is the same retry loop; when retries run out the write is lost without
                    // an exception.
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The setter does not check the RangeValue bounds of 0 to 10000; a
                            // value such as 12000 or -5 goes to the channel as it is.
                            GetChannel().set_MaxVacOpen((int)OID, (int)value);
                            // The previous maximum is logged for rollback after the server
                            // accepted the new one.
                            RollbackManager.Set(_fieldMaxVacOpen, PropertyId.NozzleType_MaxVacOpen, this);
                            _fieldMaxVacOpen = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            Logger.DoLog("NozzleType:int MaxVacOpen: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // Commit closes the transaction around this single property change.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Minimum vacuum difference, Represents a nozzle's maximum suction values in mbar's.  Values differ per nozzle type.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(0)]
        [Documentation("Minimum vacuum difference, Represents a nozzle's maximum suction values in mbar's.  Values differ per nozzle type.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MinVacDiff
        {
            get
            {
                // Returns the cached minimum vacuum difference, 0 by default.
                return _fieldMinVacDiff;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.MinVacDiff: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // An integer equality test: only a changed number reaches the server.
                if (_fieldMinVacDiff.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // When the service is marked down outside initialization, the write
                            // waits for the helper's probe before it is attempted.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // As with MaxVacOpen, the 0 to 10000 range is not checked here. The
                            // setter also does not compare this value with MaxVacOpen, so a
                            // minimum above the maximum is sent as given.
                            GetChannel().set_MinVacDiff((int)OID, (int)value);
                            // The rollback entry uses PropertyId.NozzleType_MinVacDiff.
                            RollbackManager.Set(_fieldMinVacDiff, PropertyId.NozzleType_MinVacDiff, this);
                            _fieldMinVacDiff = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            Logger.DoLog("NozzleType:int MinVacDiff: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // Commit runs after the loop; a rethrown unexpected exception bypasses it.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Cubic vacuum, When handling rectangular components, this method's return values represent an acceptable nozzle-to-component seal in mbar's.
        /// </summary>
        [RangeValue(0, 10000)]
        [DefaultValue(0)]
        [Documentation("Cubic vacuum, When handling rectangular components, this method's return values represent an acceptable nozzle-to-component seal in mbar's.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CubicVac
        {
            get
            {
                // Returns the cached cubic vacuum value, 0 by default.
                return _fieldCubicVac;
            }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("NozzleType.CubicVac: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warn);
                    return;
                }
                // Equal values return early, with no transaction and no rollback record.
                if (_fieldCubicVac.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int ixRetry = 0; ixRetry < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // This alive check reads the same session flag that the other setters
                            // set after a success.
                            if (!SessionInstance.IsServiceAlive && 
                                !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ixRetry);
                                continue;
                            }
                            // The value is sent unchanged; the 0 to 10000 range attribute is not
                            // checked in this setter.
                            GetChannel().set_CubicVac((int)OID, (int)value);
                            // The old value is recorded only after the channel call returned
                            // without an error.
                            RollbackManager.Set(_fieldCubicVac, PropertyId.NozzleType_CubicVac, this);
                            _fieldCubicVac = value;
                            // Marks the service alive so that the next setter on this session
                            // calls the channel directly.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ixRetry, exc, SessionInstance);
                        }
                        catch (Exception exc)
                        {
                            // Logged and rethrown; ixRetry is not advanced, because the loop is
                            // left at once.
                            Logger.DoLog("NozzleType:int CubicVac: Got exception!", Logger.LogLevel.Error, exc);
                            throw;
                        }
                    }
                    // Commit ends the transaction for the cubic vacuum change, as in each setter
                    // in this file.
                    scope.Commit();
                }
            }
        }

        #endregion
    }
}
