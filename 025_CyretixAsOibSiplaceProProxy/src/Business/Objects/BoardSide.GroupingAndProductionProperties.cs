/*
 * Exposes the board side's grouping, production and measurement settings as properties. Each
 * getter returns a locally cached field, and each scalar setter pushes the change to a remote
 * service before updating that cache. Every scalar setter follows one pattern: do nothing when the
 * value is unchanged, open a TransactionScope on SessionInstance, then loop up to
 * SessionInstance.MaxNumberOfRetryAttempts times. Each pass calls the matching set_ method on
 * GetChannel(), records the old value with RollbackManager, stores the new value and marks the
 * service alive. Communication and socket failures go to ReliableChannelHelper with the attempt
 * counter passed by reference; any other exception is logged and rethrown. The two list properties
 * have only getters and hand out the cached list objects.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    
    #endregion
    
    /// <summary>
    /// Represents a board side.
    /// </summary>
    public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
        #region Public PropertyAccessors

        /// <summary>
        /// Defines a maximum value of the board warpage.
        /// </summary>
        [Documentation("Defines a maximum value of the board warpage.")]
        [Model(true)]
        [RangeValue(0, 100)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(1.5)]
        public double WarpageMaximum {
            get
            {
                // Reads only the cached field and makes no remote call, so it returns whatever
                // value was last stored locally.
                return _fieldWarpageMaximum;
            }

            // The new value is sent to the server before the cache changes. If the remote call
            // fails, the local value stays as it was and no rollback entry is written.
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so those
                // assignments count as no change. For example, if the cached value is 1.5, setting
                // 1.5 again makes no remote call and opens no transaction.
                if (_fieldWarpageMaximum.Equals(value)) 
                {
                }
                else
                {
                    // The scope is opened once and spans every retry attempt, so one transaction
                    // covers both the remote change and the rollback entry. The using block
                    // disposes it on every exit, while Commit is reached only after the loop.
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        // The loop has no increment clause. The counter i changes only where it is
                        // passed by reference to ReliableChannelHelper, so the loop ends by the
                        // break after a success, by a rethrown exception, or when those calls
                        // bring i to the limit.
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                // If the session already regards the service as down and is not
                                // initializing, this pass only checks the connection instead of
                                // calling the server. During initialization the remote call is
                                // attempted even while the service is flagged as down.
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    // The counter i is passed by reference, so whatever the check
                                    // does to it decides whether the loop makes another attempt.
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The server receives OID, ParentId and ServerObjectId
                                    // together with the new value. If this call throws, the
                                    // following lines are skipped, so neither the rollback record
                                    // nor the cached field changes.
                                    GetChannel().set_WarpageMaximum(OID, ParentId, ServerObjectId, value);

                                    // The old value is recorded before the field is overwritten,
                                    // because it is lost after the assignment. The entry is keyed
                                    // by PropertyId.BoardSide_WarpageMaximum and by this instance,
                                    // so it identifies both the property and the object it belongs
                                    // to.
                                    RollbackManager.Set(_fieldWarpageMaximum, PropertyId.BoardSide_WarpageMaximum, this);

                                    // Assigned only after the server accepted the value, which
                                    // keeps the cache in step with what was sent.
                                    _fieldWarpageMaximum = value;

                                    // A successful call shows the connection works, so the flag is
                                    // set back to true. The next setter using this session then
                                    // calls the server directly instead of checking the connection
                                    // first.
                                    SessionInstance.IsServiceAlive = true;
                                    // Leaves the retry loop after the first success, so the value
                                    // is sent exactly once per accepted change.
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                // WCF communication failures are handed over together with the
                                // counter by reference. The loop condition then decides whether
                                // another attempt runs.
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                // Raw socket errors take the same path as WCF communication
                                // errors, including the shared counter.
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                // Any other exception is not retried. It is logged at error level
                                // with the property name and then rethrown unchanged, so the
                                // caller sees the original stack trace; leaving the using block
                                // this way skips Commit.
                                Logger.DoLog("BoardSide:double WarpageMaximum: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        // Reached only when no exception escaped the loop.
                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Switches the component shortage tracking on and off. Shortage tracking is a line feature, which assures that the amount of all components of a board are available in the current setup of the line. Otherwise it is prevented that the production of the board will be started.
        /// </summary>
        [Documentation("Switches the component shortage tracking on and off. Shortage tracking is a line feature, which assures that the amount of all components of a board are available in the current setup of the line. Otherwise it is prevented that the production of the board will be started.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        public bool ComponentShortageTracking {
            get
            {
                return _fieldComponentShortageTracking;
            }

            // Uses the same send-then-cache sequence as WarpageMaximum. bool.Equals means only a
            // real change, such as false to true, reaches the server; assigning the current value
            // does nothing.
            set
            {
                if (_fieldComponentShortageTracking.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The flag is forwarded with the object's three identifiers; a
                                    // failure here leaves both the cache and the rollback log
                                    // untouched.
                                    GetChannel().set_ComponentShortageTracking(OID, ParentId, ServerObjectId, value);

                                    // The previous flag is logged under
                                    // PropertyId.BoardSide_ComponentShortageTracking before it is
                                    // replaced, so the entry holds the value from before this
                                    // change.
                                    RollbackManager.Set(_fieldComponentShortageTracking, PropertyId.BoardSide_ComponentShortageTracking, this);

                                    _fieldComponentShortageTracking = value;

                                    // Marks the service reachable again after a successful call,
                                    // like every setter in this class.
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                // The log text names the type and the property, so an error entry
                                // identifies which setter failed.
                                Logger.DoLog("BoardSide:bool ComponentShortageTracking: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Switches if a board side is used in a Product Group. The name of the product group is set in the attribute ProductGoupName
        /// </summary>
        [Documentation("Switches if a board side is used in a Product Group. The name of the product group is set in the attribute ProductGoupName")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        public bool BoardGrouping {
            get
            {
                return _fieldBoardGrouping;
            }

            // Changing the flag does not touch ProductGroupName. Setting both means two separate
            // remote calls, two transactions and two rollback entries.
            set
            {
                if (_fieldBoardGrouping.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // Only the flag is sent; the group name is written by its own
                                    // property setter.
                                    GetChannel().set_BoardGrouping(OID, ParentId, ServerObjectId, value);

                                    // Records the old flag before the cache changes, keyed to this
                                    // property and this instance.
                                    RollbackManager.Set(_fieldBoardGrouping, PropertyId.BoardSide_BoardGrouping, this);

                                    _fieldBoardGrouping = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:bool BoardGrouping: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        // Commits the one transaction that covers this property's remote call and
                        // rollback entry.
                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// The attribute determines the product group to which the board side is belonging. All board sides which have the identical value are belonging to the same product group.
        /// </summary>
        [Documentation("The attribute determines the product group to which the board side is belonging. All board sides which have the identical value are belonging to the same product group.")]
        [Model(true)]
        [RangeValue(255)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue("")]
        public string ProductGroupName {
            get
            {
                return _fieldProductGroupName;
            }

            set
            {
                // The static String.Equals is ordinal and case-sensitive and accepts null on
                // either side. Null against null skips the call, but null against an empty string
                // does not, and "Line A" against "line a" counts as a change and reaches the
                // server.
                if (String.Equals(_fieldProductGroupName, value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The string is forwarded exactly as given, including null or
                                    // an empty string.
                                    GetChannel().set_ProductGroupName(OID, ParentId, ServerObjectId, value);

                                    // The previous name, which may be null, is recorded before the
                                    // new one is cached.
                                    RollbackManager.Set(_fieldProductGroupName, PropertyId.BoardSide_ProductGroupName, this);

                                    // Board sides are compared by this exact string, so the cached
                                    // text matches what the server received.
                                    _fieldProductGroupName = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:string ProductGroupName: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// The guid links two or more board sides together, which are produced. Used by LED Pairing.
        /// </summary>
        [Documentation("The guid links two or more board sides together, which are produced. Used by LED Pairing.")]
        [Model(true)]
        [RangeValue(255)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue("")]
        public string GroupGuid {
            get
            {
                return _fieldGroupGuid;
            }

            set
            {
                // Compared as plain text with the same ordinal, null-aware String.Equals, so two
                // spellings of the same identifier in different letter case count as different
                // values.
                if (String.Equals(_fieldGroupGuid, value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The value travels as a string and is not parsed as a Guid
                                    // here, so any text is forwarded unchanged.
                                    GetChannel().set_GroupGuid(OID, ParentId, ServerObjectId, value);

                                    // The earlier text is logged under
                                    // PropertyId.BoardSide_GroupGuid before it is overwritten.
                                    RollbackManager.Set(_fieldGroupGuid, PropertyId.BoardSide_GroupGuid, this);

                                    _fieldGroupGuid = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:string GroupGuid: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Determines the position correction method the station will use to correct the component positions while placing.
        /// </summary>
        [Documentation("Determines the position correction method the station will use to correct the component positions while placing.")]
        [Model(true)]
        [DefaultValue(PositionCorrectionMethod.Undefined)]
        public PositionCorrectionMethod CorrectionMethod {
            get
            {
                return _fieldCorrectionMethod;
            }

            set
            {
                // Enum Equals compares the underlying values of the same enum type, so only a
                // different member, or a different numeric value, counts as a change.
                if (_fieldCorrectionMethod.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The enum reaches the server as its integer through the _Int
                                    // variant of the setter, while the cache and rollback entry
                                    // keep the enum type. A numeric value with no named member is
                                    // cast and sent in the same way.
                                    GetChannel().set_CorrectionMethod_Int(OID, ParentId, ServerObjectId, (int)value);

                                    // The rollback entry stores the typed enum value rather than
                                    // the integer that was sent.
                                    RollbackManager.Set(_fieldCorrectionMethod, PropertyId.BoardSide_CorrectionMethod, this);

                                    _fieldCorrectionMethod = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                // The logged signature names the enum type, which separates this
                                // entry from the integer sent to the server.
                                Logger.DoLog("BoardSide:ProxyBizTypes.PositionCorrectionMethod CorrectionMethod: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// List of assigned process attributes
        /// </summary>
        [Documentation("List of assigned process attributes")]
        [Model(true)]
        [CollectionType("ProcessAttribute", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        [TypeConverter (typeof (ExpandableObjectConverter))]
        public ListProxy<ProcessAttribute> ProcessAttributes => _fieldProcessAttributes;
        /// <summary>
        /// The sequence order of the production in case 2 board sides are produced.
        /// </summary>
        [Documentation("The sequence order of the production in case 2 board sides are produced.")]
        [Model(true)]
        [DefaultValue(BoardSideProductionSequence.Undefined)]
        public BoardSideProductionSequence ProductionSequence {
            get
            {
                return _fieldProductionSequence;
            }

            set
            {
                // The unchanged check works on the enum value, so reassigning the current sequence
                // makes no call.
                if (_fieldProductionSequence.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // Sent as an integer through the _Int variant, just like
                                    // CorrectionMethod, while the field keeps the enum.
                                    GetChannel().set_ProductionSequence_Int(OID, ParentId, ServerObjectId, (int)value);

                                    // The old sequence is logged for this property and object
                                    // before the cache is replaced.
                                    RollbackManager.Set(_fieldProductionSequence, PropertyId.BoardSide_ProductionSequence, this);

                                    _fieldProductionSequence = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:ProxyBizTypes.BoardSideProductionSequence ProductionSequence: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        // Commit runs only after the loop, once per change.
                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Selects the board side for PCB counting
        /// </summary>
        [Documentation("Selects the board side for PCB counting")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        public bool CountAsAssembledPCB {
            get
            {
                return _fieldCountAsAssembledPCB;
            }

            set
            {
                // A bool comparison, so only a real change of the counting flag reaches the
                // server.
                if (_fieldCountAsAssembledPCB.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The flag is forwarded with the same three identifiers as
                                    // every other setter in this class.
                                    GetChannel().set_CountAsAssembledPCB(OID, ParentId, ServerObjectId, value);

                                    // Records the previous counting flag under
                                    // PropertyId.BoardSide_CountAsAssembledPCB before the cache
                                    // changes.
                                    RollbackManager.Set(_fieldCountAsAssembledPCB, PropertyId.BoardSide_CountAsAssembledPCB, this);

                                    _fieldCountAsAssembledPCB = value;

                                    // A successful call resets the session's alive flag, so later
                                    // setters skip the connection check.
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:bool CountAsAssembledPCB: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Determines the weight class of the board.
        /// </summary>
        [Documentation("Determines the weight class of the board.")]
        [Model(true)]
        [DefaultValue(BoardWeightClass.Undefined)]
        public BoardWeightClass BoardWeightClass {
            get
            {
                return _fieldBoardWeightClass;
            }

            set
            {
                // Compared as an enum value; if the weight class is already cached, assigning it
                // again does nothing.
                if (_fieldBoardWeightClass.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The integer form of the enum goes to the _Int remote setter,
                                    // and the typed value is cached afterwards.
                                    GetChannel().set_BoardWeightClass_Int(OID, ParentId, ServerObjectId, (int)value);

                                    // The old weight class is kept in its enum form for rollback.
                                    RollbackManager.Set(_fieldBoardWeightClass, PropertyId.BoardSide_BoardWeightClass, this);

                                    _fieldBoardWeightClass = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:ProxyBizTypes.BoardWeightClass BoardWeightClass: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        // Committed once after the loop ends without an exception escaping it.
                        operation.Commit();
                    }
                }
            }
        }   
        /// <summary>
        /// Defines the period in seconds after which time the fiducial has to be measured again by the station. 0 means never.
        /// </summary>
        [Documentation("Defines the period in seconds after which time the fiducial has to be measured again by the station. 0 means never.")]
        [Model(true)]
        [RangeValue(0, 9999)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(0)]
        public int FiducialMeasurementExpirationTime {
            get
            {
                return _fieldFiducialMeasurementExpirationTime;
            }

            set
            {
                // An int comparison. If the cached value is 0, assigning 0 makes no call, while
                // assigning 30 sends 30, records 0 for rollback and caches 30.
                if (_fieldFiducialMeasurementExpirationTime.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The value is sent as given; this setter itself does not
                                    // compare it against the 0 to 9999 range in the attribute.
                                    GetChannel().set_FiducialMeasurementExpirationTime(OID, ParentId, ServerObjectId, value);

                                    // The previous period is recorded under
                                    // PropertyId.BoardSide_FiducialMeasurementExpirationTime
                                    // before it is overwritten.
                                    RollbackManager.Set(_fieldFiducialMeasurementExpirationTime, PropertyId.BoardSide_FiducialMeasurementExpirationTime, this);

                                    _fieldFiducialMeasurementExpirationTime = value;

                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                // The logged text names this int property, so the failed setter
                                // can be found in the log.
                                Logger.DoLog("BoardSide:int FiducialMeasurementExpirationTime: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Determines if the board barcode label for this board side is located on the opposite side and has to be read by a barcode reader from below.
        /// </summary>
        [Documentation("Determines if the board barcode label for this board side is located on the opposite side and has to be read by a barcode reader from below.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        public bool BarcodeLocatedOnTheOtherSide {
            get
            {
                return _fieldBarcodeLocatedOnTheOtherSide;
            }

            set
            {
                // A bool comparison, so only switching the barcode side reaches the server.
                if (_fieldBarcodeLocatedOnTheOtherSide.Equals(value)) 
                {
                }
                else
                {
                    using (var operation = new TransactionScope(SessionInstance))
                    {
                        for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                        {
                            try
                            {
                                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                }
                                else
                                {
                                    // The flag goes to the server first; the cache changes only if
                                    // this call returns normally.
                                    GetChannel().set_BarcodeLocatedOnTheOtherSide(OID, ParentId, ServerObjectId, value);

                                    // The old flag is logged for this property and instance, after
                                    // the remote call and before the assignment.
                                    RollbackManager.Set(_fieldBarcodeLocatedOnTheOtherSide, PropertyId.BoardSide_BarcodeLocatedOnTheOtherSide, this);

                                    _fieldBarcodeLocatedOnTheOtherSide = value;

                                    // Marks the service alive after a successful call, so the next
                                    // attempt on this session goes straight to the server.
                                    SessionInstance.IsServiceAlive = true;
                                    break;
                                }
                            }
                            catch (CommunicationException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException exception)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref i, exception, SessionInstance);
                            }
                            catch (Exception e)
                            {
                                Logger.DoLog("BoardSide:bool BarcodeLocatedOnTheOtherSide: Got exception!", Logger.LogLevel.Error, e);
                                throw;
                            }
                        }

                        // Commits the change for the barcode flag once the retry loop has
                        // finished.
                        operation.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// List of fiducial placements which are used for height measurement and not for vision system.
        /// </summary>
        [Documentation("List of fiducial placements which are used for height measurement and not for vision system.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        [TypeConverter (typeof (ExpandableObjectConverter))]
        public FiducialList HeightMeasurementPoints => _fieldHeightMeasurementPoints;

        #endregion
    }
}
