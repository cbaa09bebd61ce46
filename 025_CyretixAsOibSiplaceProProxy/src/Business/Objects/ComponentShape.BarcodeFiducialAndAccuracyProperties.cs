/*
 * Keeps a client-side copy of one group of a component shape's settings in step with a remote
 * service. The group covers precision class, nozzle orientation, compression, the Pin1 check, the
 * barcode fiducial (offsets, angle and type reference), placement accuracy and a list of external
 * links. Each getter returns the locally cached value. Most setters follow one pattern. Equal
 * values return at once. Otherwise a TransactionScope opens on SessionInstance and a retry loop
 * runs, bounded by MaxNumberOfRetryAttempts. Inside it, each attempt sends the value through
 * GetChannel() with the shape's OID, then records the old value with RollbackManager.Set, then
 * updates the field. Communication and socket failures go to ReliableChannelHelper for another
 * attempt.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// The shape of an electronic component which also includes soldering information.
    /// </summary>
    public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase, IDeserializationCallback
    {
        #region Instance state

        /// <summary>
        /// Setting this sends the enum to the service and caches it locally. The getter reads only
        /// the cached field and never asks the service. The setter is the template for the other
        /// scalar setters in this class, which differ only in the channel method, the PropertyId
        /// and the log text.
        /// </summary>
        [Documentation("Determines if components of this shape need to be handled by a special process, due to accuracy and precision reasons.")]
        [DefaultValue(PrecisionClass.Undefined)]
        [Model(true)]
        public PrecisionClass RequiredPrecisionClass
        {
            get { return _fieldRequiredPrecisionClass; }
            set
            {
                // An unchanged value returns before any work. No transaction is opened, no call is
                // sent and no undo record is written, so repeated assignments of the same value
                // cost nothing.
                if (_fieldRequiredPrecisionClass.Equals(value)) return;
                // One scope spans every retry of this assignment. It is committed only when
                // control leaves the loop normally. An exception rethrown from the last catch
                // leaves the using block without reaching Commit.
                using (var ts = new TransactionScope(SessionInstance))
                {
                    // The loop body never increments n itself. n changes only through the
                    // ReliableChannelHelper calls that take it by ref, so those helpers alone
                    // decide how many attempts remain.
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // A session marked dead is not called directly unless it is still
                            // initializing. ForceCheckAlive gets n by ref, and continue goes back
                            // to the loop test, which may now end the loop with no call sent.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // The enum travels as its underlying int through the _Int channel
                            // method. The remote call comes first, so a failure here leaves the
                            // undo record and the field untouched.
                            GetChannel().set_RequiredPrecisionClass_Int(OID, ((int)value));
                            // The field still holds the previous value at this point, so the undo
                            // record gets the old value. Swapping this line with the next would
                            // record the new value and make a rollback a no-op.
                            RollbackManager.Set(_fieldRequiredPrecisionClass, PropertyId.ComponentShape_RequiredPrecisionClass, this);
                            _fieldRequiredPrecisionClass = value;
                            // Flagging the session alive after a success means later setters on
                            // any object of this session skip the ForceCheckAlive branch until
                            // something marks it dead again.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            // Communication faults are swallowed here and handed to the helper,
                            // which may change n. The loop then either retries the same call or
                            // ends on the attempt limit.
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            // Any other exception is logged and rethrown with throw;, which keeps
                            // the original stack trace. It ends the loop at once, without a retry
                            // and without Commit.
                            Logger.DoLog("ComponentShape:ProxyBizTypes.PrecisionClass RequiredPrecisionClass: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // Commit is reached after a successful break, and also when the loop stops
                    // because n reached MaxNumberOfRetryAttempts. For example, with
                    // MaxNumberOfRetryAttempts set to 0 the body never runs: no call is sent, the
                    // field keeps its old value, and Commit still runs.
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Follows the same send, record, assign sequence. Whatever the documentation says about
        /// converting 180 and 270 degrees for older stations, this setter sends the chosen value
        /// unchanged.
        /// </summary>
        [Documentation("Specifies the orientation of the nozzle, when the component is picked. Default is 0 degrees. Station software version less than 60x only support 0 and 90 degrees. In case a component shape is downloaded to such a station, the values 180 and 270 degrees will be converted to 0 and 90 degrees.")]
        [DefaultValue(Orientation90Degrees.Value0)]
        [Model(true)]
        public Orientation90Degrees NozzleOrientation
        {
            get { return _fieldNozzleOrientation; }
            set
            {
                if (_fieldNozzleOrientation.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // The enum is cast to int for the _Int channel method, and the enum
                            // member goes over the wire as that number.
                            GetChannel().set_NozzleOrientation_Int(OID, ((int)value));
                            RollbackManager.Set(_fieldNozzleOrientation, PropertyId.ComponentShape_NozzleOrientation, this);
                            _fieldNozzleOrientation = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:ProxyBizTypes.Orientation90Degrees NozzleOrientation: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// This property has no setter and always returns the same list instance. Links are added
        /// or removed through that list, not here, and this property opens no transaction and runs
        /// no retry loop.
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks => _fieldExternalLinks;

        /// <summary>
        /// The RangeValue attribute is not checked in this setter. A value such as 2000 is sent to
        /// the service as given, and the service's answer decides whether it is accepted.
        /// </summary>
        [RangeValue((-1000), 1000)]
        [DefaultValue(0)]
        [Documentation("Defines the distance, the component shape is to be compressed. This is used in order to place soft springs in the solder paste.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CompressionDistance
        {
            get { return _fieldCompressionDistance; }
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Assigning
                // -0.0 when the field holds 0.0 therefore returns here without calling the
                // service.
                if (_fieldCompressionDistance.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // The cast to double does not change the value. It is passed as is, in
                            // the same unit the caller used.
                            GetChannel().set_CompressionDistance(OID, ((double)value));
                            RollbackManager.Set(_fieldCompressionDistance, PropertyId.ComponentShape_CompressionDistance, this);
                            _fieldCompressionDistance = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:double CompressionDistance: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Bool flag with the same retry pattern. The value goes straight to the channel with no
        /// cast, and the undo record keeps the previous true or false.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Specifies if the user must teach the component shape in a way, that the Pin1 can be checked by the vision system.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool RequiresPin1Check
        {
            get { return _fieldRequiresPin1Check; }
            set
            {
                if (_fieldRequiresPin1Check.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            GetChannel().set_RequiresPin1Check(OID, value);
                            RollbackManager.Set(_fieldRequiresPin1Check, PropertyId.ComponentShape_RequiresPin1Check, this);
                            _fieldRequiresPin1Check = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:bool RequiresPin1Check: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// The offset vector is split into two independent properties. Setting X and Y means two
        /// setter calls, each with its own transaction, retries and undo record. Nothing here ties
        /// them together, so Y can fail after X has already been committed.
        /// </summary>
        [RangeValue((-500), 500)]
        [DefaultValue(0)]
        [Documentation("Offset Vector X of optional barcode fiducial.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetBarcodeFiducialX
        {
            get { return _fieldOffsetBarcodeFiducialX; }
            set
            {
                if (_fieldOffsetBarcodeFiducialX.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // X is sent alone with the shape's OID. The cached Y is neither read
                            // nor resent.
                            GetChannel().set_OffsetBarcodeFiducialX(OID, ((double)value));
                            RollbackManager.Set(_fieldOffsetBarcodeFiducialX, PropertyId.ComponentShape_OffsetBarcodeFiducialX, this);
                            _fieldOffsetBarcodeFiducialX = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:double OffsetBarcodeFiducialX: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Y counterpart of OffsetBarcodeFiducialX, with the same range attribute and the same
        /// independent transaction.
        /// </summary>
        [RangeValue((-500), 500)]
        [DefaultValue(0)]
        [Documentation("Offset Vector Y of optional barcode fiducial.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetBarcodeFiducialY
        {
            get { return _fieldOffsetBarcodeFiducialY; }
            set
            {
                if (_fieldOffsetBarcodeFiducialY.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // Only Y goes to the service here, so the X offset stays as last
                            // committed by its own setter.
                            GetChannel().set_OffsetBarcodeFiducialY(OID, ((double)value));
                            RollbackManager.Set(_fieldOffsetBarcodeFiducialY, PropertyId.ComponentShape_OffsetBarcodeFiducialY, this);
                            _fieldOffsetBarcodeFiducialY = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:double OffsetBarcodeFiducialY: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// A reference to another server object, kept in two fields: an id
        /// (_fieldBarcodeFiducialTypeId) and a lazily resolved object cache
        /// (_fieldBarcodeFiducialType). The getter fills the cache from the id on demand. The
        /// setter keeps both fields consistent after each successful call.
        /// </summary>
        [Documentation("Reference to the optional barcode fiducial type.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public FiducialType BarcodeFiducialType
        {
            get
            {
                try
                {
                    // The lookup runs only while the cache is empty and the id reports IsLoaded.
                    // With no loaded id the getter returns null without a lookup. Once resolved,
                    // the object is served from the cache on later reads.
                    if (_fieldBarcodeFiducialType == null && _fieldBarcodeFiducialTypeId.IsLoaded)
                    {
                        _fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(SessionInstance, _fieldBarcodeFiducialTypeId);
                    }
                    return _fieldBarcodeFiducialType;
                }
                catch (Exception e)
                {
                    // A failed lookup is logged and rethrown. The cache stays null, so the next
                    // read tries the lookup again.
                    Logger.DoLog("ComponentShape:ProxyBiz.FiducialType BarcodeFiducialType: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            set
            {
                // Two cases skip the write: the cached object equals the new value, or no id is
                // loaded and null is assigned, meaning clearing an already empty reference. With
                // an empty cache but a loaded id, even the same object is sent again, because the
                // first test needs a non-null cache.
                if ((_fieldBarcodeFiducialType != null && _fieldBarcodeFiducialType.Equals(value)) || (!_fieldBarcodeFiducialTypeId.IsLoaded && value == null)) return;
                // The session check runs before the transaction and the retry loop, so whatever it
                // does with a mismatched object happens once and is never retried.
                ValidateObjectSessionInstances(value);
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // Setting and clearing use different channel methods. A non-null value
                            // is sent as its OID through set_BarcodeFiducialTypeRef, while null
                            // goes through set_BarcodeFiducialType.
                            if (value != null)
                            {
                                GetChannel().set_BarcodeFiducialTypeRef(OID, value.OID);
                                // The id, the undo record and the cached object change only after
                                // the service call returns. A failed call leaves all three as they
                                // were, so a retry sends the same request again.
                                // The undo record stores the previous object, not its id. It is
                                // null only when the reference was unset.
                                RollbackManager.Set(BarcodeFiducialType, PropertyId.ComponentShape_BarcodeFiducialTypeRef, this);
                                _fieldBarcodeFiducialTypeId.SetOID(value.OID, SessionInstance);
                                _fieldBarcodeFiducialType = value;
                            }
                            else
                            {
                                // Clearing sends null, then resets the id to 0 and empties the
                                // cache. Reading BarcodeFiducialType for the undo record just
                                // before the reset can trigger the getter's lazy lookup of the old
                                // object.
                                GetChannel().set_BarcodeFiducialType(OID, null);
                                RollbackManager.Set(BarcodeFiducialType, PropertyId.ComponentShape_BarcodeFiducialTypeRef, this);
                                _fieldBarcodeFiducialTypeId.SetOID(0, SessionInstance);
                                _fieldBarcodeFiducialType = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:ProxyBiz.FiducialType BarcodeFiducialType: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// The angle is sent in the unit the documentation gives, radians, with no conversion. A
        /// caller holding degrees must convert first: 90 degrees is about 1.5708 here.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Angle of the barcode fiducial in [rad]")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double BarcodeFiducialAngle
        {
            get { return _fieldBarcodeFiducialAngle; }
            set
            {
                // The same double equality rules apply: NaN matches NaN and -0.0 matches 0.0, so
                // neither starts a service call.
                if (_fieldBarcodeFiducialAngle.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            GetChannel().set_BarcodeFiducialAngle(OID, ((double)value));
                            RollbackManager.Set(_fieldBarcodeFiducialAngle, PropertyId.ComponentShape_BarcodeFiducialAngle, this);
                            _fieldBarcodeFiducialAngle = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:double BarcodeFiducialAngle: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Enum sent as int through set_PlacementAccuracyStandardDeviation_Int. It is meant to be
        /// read together with PlacementAccuracy and RequiredPrecisionClass, yet each of the three
        /// is written in its own transaction.
        /// </summary>
        [DefaultValue(StandardDeviationClass.Sigma_3)]
        [Documentation("The standard deviation of the position accuracy which must be reached. Used in conjunction with precision class and placement accuracy attribute.")]
        [Model(true)]
        public StandardDeviationClass PlacementAccuracyStandardDeviation
        {
            get { return _fieldPlacementAccuracyStandardDeviation; }
            set
            {
                if (_fieldPlacementAccuracyStandardDeviation.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // Only this enum is sent. PlacementAccuracy and RequiredPrecisionClass
                            // keep their committed values and are not checked against it.
                            GetChannel().set_PlacementAccuracyStandardDeviation_Int(OID, ((int)value));
                            RollbackManager.Set(_fieldPlacementAccuracyStandardDeviation, PropertyId.ComponentShape_PlacementAccuracyStandardDeviation, this);
                            _fieldPlacementAccuracyStandardDeviation = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:ProxyBizTypes.StandardDeviationClass PlacementAccuracyStandardDeviation: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Integer accuracy in micrometers. The RangeValue of 1 to 1000 is not checked in this
        /// setter, so 0 or 5000 reaches the service unchanged.
        /// </summary>
        [RangeValue(1, 1000)]
        [DefaultValue(25)]
        [Documentation("Accuracy in position which a placed component of this shape must reach. Unit: [Micro Meters]. Used in conjunction with the precision class and placement accuracy standard deviation.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int PlacementAccuracy
        {
            get { return _fieldPlacementAccuracy; }
            set
            {
                // int equality is exact. Assigning 25 while the field already holds 25 returns
                // with no transaction or call.
                if (_fieldPlacementAccuracy.Equals(value)) return;
                using (var ts = new TransactionScope(SessionInstance))
                {
                    var n = 0;
                    while (n < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                               ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref n);
                               continue;
                            }
                            // The int goes to the channel as is, with no cast, unlike the enum
                            // setters that use _Int methods.
                            GetChannel().set_PlacementAccuracy(OID, value);
                            RollbackManager.Set(_fieldPlacementAccuracy, PropertyId.ComponentShape_PlacementAccuracy, this);
                            _fieldPlacementAccuracy = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException communicationError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, communicationError, SessionInstance);
                        }
                        catch (SocketException socketError)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref n, socketError, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ComponentShape:int PlacementAccuracy: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    // The same commit rule applies as above: Commit runs after a successful break
                    // and also when the attempt limit ends the loop.
                    ts.Commit();
                }
            }
        }

        #endregion Instance state
    }
}
