/*
 * Holds the settings of a tray reserve type, such as an incomplete-description flag, overall
 * height, species, pick-up rules, cycle and wait times, X/Y size and zero-point offset. Getters
 * read a local field, and setters push each change to a remote service before updating that field.
 * Each scalar setter runs the same sequence: refuse on resource objects, skip unchanged values,
 * open a session TransactionScope, call the channel setter inside a retry loop, record the prior
 * value with RollbackManager, store the new value, mark the service alive, then commit. Retry
 * counting and liveness probing go to ReliableChannelHelper through a ref counter shared with the
 * loop. The two collection properties only hand out their proxy objects.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using dto = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using types = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.ComponentModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class TrayReserveType : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType
    {

        /// <summary>
        /// Boolean flag read straight from its backing field. Writes go through the full
        /// remote-update sequence, which the comments in this setter walk through step by step. The
        /// other scalar setters repeat it with only the channel method, PropertyId and field
        /// changed.
        /// </summary>
        [DefaultValueAttribute(false)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("In case the attribute is true, the geometry of the tray has to be defined on the station in a dynamic editing workflow.")]
        public bool IncompleteTrayDescription
        {
            // The getter returns the cached field without any server call, so it reflects only
            // what this proxy last stored.
            get { return _fieldIncompleteTrayDescription; }
            set
            {
                // Resource objects are treated as unwritable: the call logs a warning and returns
                // normally, so the caller gets no exception and the field keeps its old value. A
                // caller that needs to know must check IsResourceObject itself.
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.IncompleteTrayDescription: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                // Assigning the current value again does nothing: no transaction is opened and the
                // server is not called.
                bool changed = (value != _fieldIncompleteTrayDescription);
                if (changed)
                {
                    // The scope spans the whole retry loop, so all attempts belong to one session
                    // transaction. The using block disposes it whether or not Commit is reached.
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        // retriesRemaining starts at 0 and the loop header never changes it; only
                        // ForceCheckAlive and HandleCommunicationError move it, through ref. The
                        // loop ends by break after a successful call, by an escaping exception, or
                        // once those helpers raise the counter to MaxNumberOfRetryAttempts. If
                        // MaxNumberOfRetryAttempts is 0 or less, the body never runs and the scope
                        // is committed with no server call or field change.
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                // While the session is marked down, no remote call is tried; the
                                // liveness probe runs instead, and continue re-checks the loop
                                // condition with the counter the probe may have advanced. During
                                // initialization the probe is skipped and the call is attempted
                                // directly.
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                // The server update comes first, so if it throws, neither the
                                // rollback record nor the local field is touched and the proxy's
                                // state stays as it was.
                                GetChannel().set_IncompleteTrayDescription(OID, value);
                                // This runs before the assignment so RollbackManager receives the
                                // previous value. For example, changing false to true records
                                // false under TrayReserveType_IncompleteTrayDescription.
                                RollbackManager.Set(_fieldIncompleteTrayDescription, PropertyId.TrayReserveType_IncompleteTrayDescription, this);
                                _fieldIncompleteTrayDescription = value;
                                // A successful call shows the channel works, so the session is
                                // marked alive again and later setters skip the probe.
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                // Transport faults go to the helper, which adjusts the shared
                                // counter. If it returns without throwing, the loop starts over at
                                // the liveness check.
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                // Socket errors are treated the same as WCF communication errors.
                                // Both specific catches must stay ahead of the Exception catch,
                                // because C# rejects a general catch placed before a more specific
                                // one.
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                // Any other failure is logged with its exception and rethrown,
                                // ending the loop at once. The using block then disposes the scope
                                // without Commit having run.
                                Logger.DoLog("TrayReserveType:bool IncompleteTrayDescription: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        // Reached only when the loop exits without an exception, whether by break
                        // or because the counter reached the limit.
                        scope.Commit();
                    }
                }
            }
        }

#region Properties 
        /// <summary>
        /// Get-only: callers receive the ListProxy itself and change its contents through it, never
        /// by assigning a new list. CollectionType declares a single value part of type
        /// ExternalLink.
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Collection which contains references to external documents.")]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        public ListProxy<dto.ExternalLink> ExternalLinks { get { return _fieldExternalLinks; } }

        /// <summary>
        /// RangeValue declares 0 to 9999 for this height, but the setter body checks neither bound,
        /// so any double is sent to the server as given.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Overall height of the tray reserve type in [mm]. In case this height exceeds the sum of the height and the component shape height, this value is used for collision detection (e.g. WPC light barrier handling - min station SW version 710)")]
        [RangeValue(0, 9999)]
        public Double OverallHeight
        {
            get { return _fieldOverallHeight; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.OverallHeight: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                // Doubles are compared with Equals rather than !=, so assigning NaN when the field
                // already holds NaN counts as unchanged and makes no server call. With !=, NaN
                // would always compare as different.
                bool changed = !_fieldOverallHeight.Equals(value);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                GetChannel().set_OverallHeight(OID, value);
                                RollbackManager.Set(_fieldOverallHeight, PropertyId.TrayReserveType_OverallHeight, this);
                                _fieldOverallHeight = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:double OverallHeight: Got exception!", Logger.LogLevel.Error, ex);
                                // The rethrow keeps the original stack trace. The log text names
                                // the property and its type, so failures in these near-identical
                                // setters can be told apart.
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// The setter below writes through to the server like the other scalar properties. Enum
        /// values are compared with != and Undefined is the declared default.
        /// </summary>
        [DefaultValueAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies.Undefined)]
        [Model(true)]
        [Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies Species
        {
            get { return _fieldSpecies; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.Species: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                bool changed = (value != _fieldSpecies);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                // The channel takes the enum cast to int, so the member's numeric
                                // value is what is sent, while the field keeps the enum type.
                                GetChannel().set_Species_Int(OID, (int)value);
                                RollbackManager.Set(_fieldSpecies, PropertyId.TrayReserveType_Species, this);
                                _fieldSpecies = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:ProxyBizTypes.ReserveSpecies Species: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// A scalar enum beside the PickUpPlaceYRules dictionary further down. Like Species, it is
        /// sent as an int through a separate _Int channel method.
        /// </summary>
        [DefaultValueAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY.Undefined)]
        [Model(true)]
        [Documentation("Rules required to pickup and place components based on their length (Y dimensions).")]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY PickUpPlaceY
        {
            get { return _fieldPickUpPlaceY; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.PickUpPlaceY: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                bool changed = (value != _fieldPickUpPlaceY);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                // A value outside the declared enum members still casts to an int
                                // and is sent, because this setter does no membership check.
                                GetChannel().set_PickUpPlaceY_Int(OID, (int)value);
                                RollbackManager.Set(_fieldPickUpPlaceY, PropertyId.TrayReserveType_PickUpPlaceY, this);
                                _fieldPickUpPlaceY = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:ProxyBizTypes.PickUpPlaceY PickUpPlaceY: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Maps a key pair of OperatorPickUpPlaceY and a double to a double. The three
        /// CollectionType attributes number the two key parts and the single value part. Because
        /// the property is get-only, rules are edited through the DictionaryProxy. Two rules with
        /// the same operator but different doubles are distinct keys, since KeyValuePair compares
        /// both members.
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("Object property to link to PickUpPlaceYRuleCollection, which holds the rules required to pickup and place components based on their length (Y dimensions).")]
        [CollectionType("OperatorPickUpPlaceY", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [CollectionType("double", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.Double)]
        [CollectionType("double", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Double)]
        public DictionaryProxy<KeyValuePair<types.OperatorPickUpPlaceY, Double>, Double> PickUpPlaceYRules { get { return _fieldPickUpPlaceYRules; } }

        /// <summary>
        /// Documentation gives this in milliseconds, and RangeValue declares 0 to 360000. As with
        /// OverallHeight, the setter sends any int, including negatives, without checking.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        [RangeValue(0, 360000)]
        public int CycleTime
        {
            get { return _fieldCycleTime; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.CycleTime: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                bool changed = (value != _fieldCycleTime);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                GetChannel().set_CycleTime(OID, value);
                                RollbackManager.Set(_fieldCycleTime, PropertyId.TrayReserveType_CycleTime, this);
                                _fieldCycleTime = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:int CycleTime: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike CycleTime, this property declares no RangeValue, so only the int type limits it.
        /// The read-only note in Documentation does not stop the setter from writing through.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        public int HeadWaitTime
        {
            get { return _fieldHeadWaitTime; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.HeadWaitTime: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                bool changed = (value != _fieldHeadWaitTime);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                GetChannel().set_HeadWaitTime(OID, value);
                                RollbackManager.Set(_fieldHeadWaitTime, PropertyId.TrayReserveType_HeadWaitTime, this);
                                _fieldHeadWaitTime = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:int HeadWaitTime: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// RangeValue declares 0 to 999.999. SizeX and SizeY are stored and sent separately, so
        /// changing both takes two scopes and two server calls.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("X dimension of an object (in mm's).")]
        [RangeValue(0d, 999.999)]
        public Double SizeX
        {
            get { return _fieldSizeX; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.SizeX: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                // Equals treats 0.0 and -0.0 as equal, so changing only the sign of zero is also
                // skipped.
                bool changed = !_fieldSizeX.Equals(value);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                GetChannel().set_SizeX(OID, value);
                                RollbackManager.Set(_fieldSizeX, PropertyId.TrayReserveType_SizeX, this);
                                _fieldSizeX = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:double SizeX: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// The Y counterpart of SizeX, with the same declared range. Nothing here reads or updates
        /// _fieldSizeX.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
        [RangeValue(0d, 999.999)]
        public Double SizeY
        {
            get { return _fieldSizeY; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.SizeY: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                bool changed = !_fieldSizeY.Equals(value);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                GetChannel().set_SizeY(OID, value);
                                RollbackManager.Set(_fieldSizeY, PropertyId.TrayReserveType_SizeY, this);
                                _fieldSizeY = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:double SizeY: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        scope.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// This is the only signed range in the file: RangeValue allows -999.999 to 999.999.
        /// Documentation lists ±508.0 for other object kinds, but this attribute carries the tray
        /// reserve bounds.
        /// </summary>
        [DefaultValueAttribute(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).               IBoardside\tIPanel\tIReceptacle\tITrayReserveTypeMax\t508.0\t508.0\t999.999\t                    999.999Min\t-508.0\t-508.0\t-999.999\t                   -999.999Default\t0.0\t0.0\t0.0\t                    0.0Refer to online help for more extensive offset information.")]
        [RangeValue(-999.999, 999.999)]
        public Double OffsetZeroPointX
        {
            get { return _fieldOffsetZeroPointX; }
            set
            {
                if (IsResourceObject)
                {
                    Logger.DoLog("TrayReserveType.OffsetZeroPointX: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }
                bool changed = !_fieldOffsetZeroPointX.Equals(value);
                if (changed)
                {
                    using (TransactionScope scope = new TransactionScope(SessionInstance))
                    {
                        for (int retriesRemaining = 0; retriesRemaining < SessionInstance.MaxNumberOfRetryAttempts; )
                        {
                            try
                            {
                                if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                                {
                                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesRemaining);
                                    continue;
                                }
                                // As with the other doubles, the value goes to
                                // set_OffsetZeroPointX unrounded, even past the three decimals the
                                // range suggests.
                                GetChannel().set_OffsetZeroPointX(OID, value);
                                RollbackManager.Set(_fieldOffsetZeroPointX, PropertyId.TrayReserveType_OffsetZeroPointX, this);
                                _fieldOffsetZeroPointX = value;
                                SessionInstance.IsServiceAlive= true;
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException communicationException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, communicationException, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException socketException)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retriesRemaining, socketException, SessionInstance);
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog("TrayReserveType:double OffsetZeroPointX: Got exception!", Logger.LogLevel.Error, ex);
                                throw;
                            }
                        }
                        // The field already holds the new offset before this commit. The getter
                        // reads only that field and never queries the server again.
                        scope.Commit();
                    }
                }
            }
        }
#endregion
    }
}
