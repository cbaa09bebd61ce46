/*
 * Keeps a client-side copy of a board object held by a remote service and keeps both sides in
 * step. Constructors, Load and Reload fetch a board data object through the IBoard channel and
 * pass it to LoadData. LoadData fills the primitive fields, the two side objects and the comment
 * and external-link collection proxies. Setters and collection event handlers push local edits to
 * the service inside a TransactionScope on SessionInstance, and the setters record old values with
 * RollbackManager so IUndo.Undo can swap them back. Server notifications and the Find/GetChild
 * walks then work on the same cached fields, so LoadData must run before them.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using System.ComponentModel;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using System.Runtime.Serialization;
using ArchInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ArchData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using BizData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using BizServices = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ArchNotifications = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Description of an assembly that has to be populated in the machine.
    /// </summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class Board : ServerObjectBase, IReferableNamedObject, IDeserializationCallback, IProxy, IUndo
    {
        #region Private Fields

        /// <summary>
        /// The side objects are assigned only in LoadData and ProcessUpdateNotification. LoadData
        /// sets a side to null when the incoming data has none, so TopSide, BottomSide and
        /// GetBoardSide can return null. InternalFindObjectDeep and the other hierarchy walks check
        /// for null before using either side.
        /// </summary>
        private BoardSide _fieldTopSide;
        /// <summary>
        /// Handled in LoadData exactly like the top side. It is refreshed in place when its OID and
        /// object type match the incoming data, and replaced with an object from
        /// ObjectInstanceHelper otherwise.
        /// </summary>
        private BoardSide _fieldBottomSide;
        /// <summary>
        /// Starts as true, matching its DefaultValue attribute. Unlike the other primitive fields,
        /// LoadData does not copy it. Apart from the setter, only OnLoadData,
        /// OnCustomProcessUpdateNotification and OnCustomUndo change it.
        /// </summary>
        private Boolean _fieldAllowReducedFiducialMeasurementSteps = true;
        /// <summary>
        /// The initial values 50, 50 and 1.5 mirror the DefaultValue attributes on Length, Width
        /// and Height. They hold only until the first successful LoadData copies the real values
        /// from the data object.
        /// </summary>
        private Double _fieldLength = 50;
        private Double _fieldWidth = 50;
        private Double _fieldHeight = 1.5;
        private Boolean _fieldIsWorkHoldingDevice = false;
        /// <summary>
        /// Null until the first LoadData, which builds the proxy once. Later loads sync its entries
        /// in place rather than creating a new proxy, so the event handlers subscribed on it stay
        /// attached for the life of the board.
        /// </summary>
        private DictionaryProxy<Int32, String> _fieldComments;
        private Boolean _fieldUsePanelOffsetForInkspots = true;
        private Boolean _fieldRequiresTraceInformation = false;
        private Boolean _fieldRequiresPCBBarcodeForTraceability = false;
        /// <summary>
        /// Kept as the enum locally but exchanged with the service as an Int32. The setter casts it
        /// for set_EnforcedFiducialCount_Int, and LoadData casts EnforcedFiducialCount_Int back, so
        /// both sides must agree on the underlying numbers.
        /// </summary>
        private EnforcedFiducialCount _fieldEnforcedFiducialCount = EnforcedFiducialCount.Undefined;
        /// <summary>
        /// Built once in LoadData and synced on later loads, like _fieldComments. For boards that
        /// are not resource objects, its list events are wired to the OnExternalLinks* handlers,
        /// which forward each edit to the service.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<ExternalLink> _fieldExternalLinks;

        #endregion

        #region Public Properties

        /// <summary>
        /// Access to the base class.
        /// </summary>
        [Model(false)]
        public NamedObjectBase AsNamedObjectBase
        {
            // Returns this same instance typed as the base class. No server call is made and
            // nothing is copied.
            get { return (NamedObjectBase)this; }
        }

        /// <summary>
        /// Comment
        /// </summary>
        public String Comment
        {
            // Reads and writes go straight through Identity.UserText. This accessor adds no
            // transaction, retry loop or rollback record of its own, unlike the other property
            // setters of this class.
            get { return Identity.UserText; }
            set { Identity.UserText = value; }

        }

        /// <summary>
        /// Allows the optimizer to reduced the amount of measured fiducials from 3 to 2 in case one is not possible to be measured.
        /// Normally the optimizer measures 3 fiducials for each panel if these are defined.
        /// In case it is not possible to measure one of these (e.g. travel range restrictions), the optimizer will automatically measure only the two reachable ones.
        /// This behavior can lead to inaccurate component placements. 
        /// So a new attribute is defined at the board, which allows the user to switch off this behavior. 
        /// What means at least 3 fiducials have to be measured (if defined).
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Allows the optimizer to reduced the amount of measured fiducials from 3 to 2 in case one is not possible to be measured.Normally the optimizer measures 3 fiducials for each panel if these are defined.In case it is not possible to measure one of these (e.g. travel range restrictions), the optimizer will automatically measure only the two reachable ones.This behavior can lead to inaccurate component placements.So a new attribute is defined at the board, which allows the user to switch off this behavior. What means at least 3 fiducials have to be measured (if defined).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Obsolete("This property not supported in all SIPLACE Pro Versions. It is only supported in version V10.0 and V11.0. For version 11.1 and above it has been removed.")]
        public Boolean AllowReducedFiducialMeasurementSteps 
        { 
            // Returns the cached value only; no round trip is made. The value is refreshed by
            // OnLoadData, by update notifications through OnCustomProcessUpdateNotification, and
            // by OnCustomUndo.
            get 
            { 
                return _fieldAllowReducedFiducialMeasurementSteps; 
            } 
            set
            {
                // Assigning the current value returns before any transaction is opened. No server
                // call is made and no rollback entry is written, so repeated assignments of the
                // same flag cost nothing and leave the undo history unchanged.
                if (_fieldAllowReducedFiducialMeasurementSteps.Equals(value))
                {
                    return;
                }

                // The scope wraps the whole retry loop, so every attempt belongs to one
                // transaction. Commit is reached after a successful attempt and also when the loop
                // ends because the attempts ran out. An exception rethrown from the general catch
                // leaves the using block without Commit.
                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    // nNumRetry is passed by ref to ReliableChannelHelper, which decides how the
                    // count moves; the loop itself only compares it with MaxNumberOfRetryAttempts.
                    // With a maximum of 0 or less, the body never runs: nothing is sent, the field
                    // stays unchanged, and the empty scope is still committed.
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // When the service is marked down and the session is not initializing,
                            // no call is attempted. ForceCheckAlive probes the connection and
                            // updates the counter, then continue re-enters the loop check. While
                            // the session is initializing, the remote call is tried even if
                            // IsServiceAlive is false.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            
                            // Order matters here. The remote set runs first, so if it throws,
                            // neither the rollback record nor the local field changes, and the
                            // proxy keeps the value the server still has. RollbackManager.Set is
                            // called before the assignment, so it receives the old value.
                            GetChannel().set_AllowReducedFiducialMeasurementSteps(OID, value);
                            RollbackManager.Set(_fieldAllowReducedFiducialMeasurementSteps, PropertyId.Board_AllowReducedFiducialMeasurementSteps, this);
                            _fieldAllowReducedFiducialMeasurementSteps = value; 
                            // A successful call marks the service alive again, so later accessors
                            // on the same session skip the ForceCheckAlive branch until a failure
                            // clears the flag.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Communication and socket failures count as retryable. The helper
                            // gets the counter by ref and decides about the next attempt, and the
                            // loop then re-checks its bound instead of propagating the exception.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Any other exception is logged with the property name and rethrown
                            // unchanged. No further attempt is made, and Commit is skipped because
                            // control leaves the using block.
                            Logger.DoLog("Board:bool AllowReducedFiducialMeasurementSteps: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Top Side Board 
        /// </summary>
        [Documentation("Top Panel. This object property enables you to link to an existing BoardSide object, which links to placement, panel, and fiducial information for the topside of a board.")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public BoardSide TopSide { get { return _fieldTopSide; } }

        /// <summary>
        /// Gets the board side objects.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <returns></returns>
        public BoardSide GetBoardSide(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide side)
        {
            // The parameter is the enum Business.Types.BoardSide. It is fully qualified because
            // the returned class is also called BoardSide. Top and Bottom map to the cached side
            // properties, which may be null. Any other value, such as an integer cast to the enum,
            // throws NotSupportedException.
            switch (side)
            {
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Top:
                    return this.TopSide;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide.Bottom:
                    return this.BottomSide;
                default:
                    throw new NotSupportedException("BoardSide type [" + side + "] is not supported.");
            }
        }

        /// <summary>
        /// Bottom Side Board
        /// </summary>
        [Documentation("Bottom Panel, enabling you to return an existing BoardSide object, which links to placement, panel, and fiducial information for the BottomSide of a board.")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public BoardSide BottomSide { get { return _fieldBottomSide; } }

        /// <summary>
        /// Length of the board (X)
        /// </summary>
        [RangeValue(1, 2000)]
        [DefaultValue(50)]
        [Documentation("Board Length (X) in mm")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double Length
        {
            get
            {
                // Returns the cached length in mm without contacting the service. LoadData and
                // Board_Length update notifications keep it current.
                return _fieldLength;
            }
            set
            {
                // Double.Equals treats two NaN values as equal and also treats 0.0 and -0.0 as
                // equal. So re-assigning NaN, or switching between the two zeros, returns here
                // without a server call or rollback entry.
                if (_fieldLength.Equals(value))
                {
                    return;
                }

                // Uses the same transaction and retry pattern as
                // AllowReducedFiducialMeasurementSteps. The 1 to 2000 bounds exist only as the
                // RangeValue attribute; the setter passes the value to the service as given
                // without checking it.
                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            GetChannel().set_Length(OID, value);
                            // Worked example: with Length at 50, setting 80 sends 80 through
                            // set_Length, records 50 under Board_Length, and then stores 80. A
                            // later IUndo.Undo with that record puts 50 back into the field and
                            // leaves 80 in the record.
                            RollbackManager.Set(_fieldLength, PropertyId.Board_Length, this);
                            _fieldLength = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:double Length: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Witdh of the board (Y)
        /// </summary>
        [RangeValue(1, 2000)]
        [DefaultValue(50)]
        [Documentation("Board Width (Y) in mm")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double Width
        {
            get
            {
                return _fieldWidth;
            }
            set
            {
                // Width follows the same flow as Length: an early return on Equals, the remote
                // set_Width, a rollback record of the old width, and then the local assignment.
                if (_fieldWidth.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            
                            // The remote call runs before RollbackManager.Set, so a failed attempt
                            // leaves no rollback entry behind. A retry after a communication error
                            // sends the same value again.
                            GetChannel().set_Width(OID, value);
                            RollbackManager.Set(_fieldWidth, PropertyId.Board_Width, this);
                            _fieldWidth = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:double Width: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Height of the board (Z)
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(1.5)]
        [Documentation("Board Height (Z) in mm")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double Height
        {
            get
            {
                return _fieldHeight;
            }
            set
            {
                // Height's declared range is 0 to 100 with a default of 1.5. Like the other
                // dimensions, the declared range is not checked before set_Height is called.
                if (_fieldHeight.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            
                            GetChannel().set_Height(OID, value);
                            // The old height goes to RollbackManager under Board_Height.
                            // IUndo.Undo later casts it back to Double, so the stored value must
                            // stay a boxed Double.
                            RollbackManager.Set(_fieldHeight, PropertyId.Board_Height, this);
                            _fieldHeight = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:double Height: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// If this flag is set, the board description will hold work holding device parameters
        /// </summary>
        [DefaultValue(false)]
        [Documentation("If this flag is set, the board description will hold")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean IsWorkHoldingDevice
        {
            get
            {
                return _fieldIsWorkHoldingDevice;
            }
            set
            {
                // Boolean flags compare by value, so only a real change of IsWorkHoldingDevice
                // opens a transaction and reaches set_IsWorkHoldingDevice.
                if (_fieldIsWorkHoldingDevice.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            GetChannel().set_IsWorkHoldingDevice(OID, value);
                            // Records the previous flag under Board_IsWorkHoldingDevice. The
                            // matching case in IUndo.Undo swaps it back and casts it with
                            // (Boolean), which fails if anything other than a boxed bool is
                            // stored.
                            RollbackManager.Set(_fieldIsWorkHoldingDevice, PropertyId.Board_IsWorkHoldingDevice, this);
                            _fieldIsWorkHoldingDevice = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:bool IsWorkHoldingDevice: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Comments
        /// </summary>
        [Documentation("Comments")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<Int32, System.String> Comments
        {
            // Returns the proxy built in LoadData, which is null before the first load. On boards
            // that are not resource objects, edits through it raise DictionaryAdding,
            // DictionaryRemoving and DictionaryClearing, and the OnComments* handlers forward
            // those to the service.
            get { return _fieldComments; }
        }

        /// <summary>
        /// Flag indicates whether the coordinate system in the ink spot editor refers to the panel origin or the board origin.
        /// </summary>
        [DefaultValue(true)]
        [Documentation("If true, Board Editor will show Inkspot coordinates related to the panel origin.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean UsePanelOffsetForInkspots
        {
            get
            {
                return _fieldUsePanelOffsetForInkspots;
            }
            set
            {
                // Flag flow matches the other Boolean setters. An unchanged value returns at once;
                // otherwise set_UsePanelOffsetForInkspots runs inside the retry loop before the
                // rollback record and the local assignment.
                if (_fieldUsePanelOffsetForInkspots.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            
                            GetChannel().set_UsePanelOffsetForInkspots(OID, value);
                            RollbackManager.Set(_fieldUsePanelOffsetForInkspots, PropertyId.Board_UsePanelOffsetForInkspots, this);
                            _fieldUsePanelOffsetForInkspots = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:bool UsePanelOffsetForInkspots: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Attribute that signals if a board requires the generation of trace data for the components when the board is produced on the station
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Attribute that signals if a board requires the generation of trace data for the components when the board is produced on the station")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean RequiresTraceInformation
        {
            get
            {
                return _fieldRequiresTraceInformation;
            }
            set
            {
                // An unchanged value skips the transaction entirely. A changed value is sent with
                // set_RequiresTraceInformation first, and the field changes only after the server
                // call returns without throwing.
                if (_fieldRequiresTraceInformation.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            GetChannel().set_RequiresTraceInformation(OID, value);
                            RollbackManager.Set(_fieldRequiresTraceInformation, PropertyId.Board_RequiresTraceInformation, this);
                            _fieldRequiresTraceInformation = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:bool RequiresTraceInformation: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// If the flag is set, the individual PCB barcode is to be read and written to the traceability data at the station. In case the PCB barcode couldn't be read the manual PCB barcode dialog is shown at the station
        /// </summary>
        [DefaultValue(false)]
        [Documentation("If the flag is set, the individual PCB barcode is to be read and written to the traceability data at the station. In case the PCB barcode couldn't be read the manual PCB barcode dialog is shown at the station")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Boolean RequiresPCBBarcodeForTraceability
        {
            get
            {
                return _fieldRequiresPCBBarcodeForTraceability;
            }
            set
            {
                // Same early return and call order as the other flags. The rollback entry is
                // written under Board_RequiresPCBBarcodeForTraceability, the id that IUndo.Undo
                // and ProcessUpdateNotification both switch on.
                if (_fieldRequiresPCBBarcodeForTraceability.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            GetChannel().set_RequiresPCBBarcodeForTraceability(OID, value);
                            RollbackManager.Set(_fieldRequiresPCBBarcodeForTraceability, PropertyId.Board_RequiresPCBBarcodeForTraceability, this);
                            _fieldRequiresPCBBarcodeForTraceability = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:bool RequiresPCBBarcodeForTraceability: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Determines the minimum number of fiducials, which have to  measured for position correction. Default is undefined, which means three are measured if available but two are also allowed.
        /// Normally the optimizer measures 3 fiducials for each panel if these are defined.
        /// In case it is not possible to measure one of these (e.g. travel range restrictions), the optimizer will automatically measure only the two reachable ones.
        /// This behavior can lead to inaccurate component placements. 
        /// This attribute allows the user to switch off this behavior. 
        /// What means at least 3 or 4 fiducials have to be measured (if defined).
        /// </summary>
        [DefaultValue(EnforcedFiducialCount.Undefined)]
        [Documentation("Determines the minimum number of fiducials, which have to measured for position correction. Default is undefined, which means three are measured if available but two are also allowed.Normally the optimizer measures 3 fiducials for each panel if these are defined.In case it is not possible to measure one of these (e.g. travel range restrictions), the optimizer will automatically measure only the two reachable ones.This behavior can lead to inaccurate component placements.This attribute allows the user to switch off this behavior. What means at least 3 or 4 fiducials have to be measured (if defined).")]
        [Model(true)]
        public EnforcedFiducialCount EnforcedFiducialCount
        {
            get
            {
                return _fieldEnforcedFiducialCount;
            }
            set
            {
                // Enum.Equals compares the underlying value, so only a different member (or
                // different integer) triggers the remote call and a rollback record.
                if (_fieldEnforcedFiducialCount.Equals(value))
                {
                    return;
                }

                using (TransactionScope session = new TransactionScope(SessionInstance))
                {
                    Int32 nNumRetry = 0;
                    while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                                continue;
                            }
                            // The service receives the enum as its Int32 value. LoadData converts
                            // EnforcedFiducialCount_Int back with a plain cast, so an integer with
                            // no named member still round-trips unchanged.
                            GetChannel().set_EnforcedFiducialCount_Int(OID, (Int32)value);
                            // The old value is stored as the enum, not the int. IUndo.Undo casts
                            // it back with (EnforcedFiducialCount), and an update notification
                            // must likewise carry the enum type in NewValue.
                            RollbackManager.Set(_fieldEnforcedFiducialCount, PropertyId.Board_EnforcedFiducialCount, this);
                            _fieldEnforcedFiducialCount = value; 
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("Board:ProxyBizTypes.EnforcedFiducialCount EnforcedFiducialCount: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }

                    session.Commit();
                }
            }
        }

        /// <summary>
        /// Collection which contains references to external documents.
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<ExternalLink> ExternalLinks
        {
            // Returns the list proxy built in LoadData, which is null before the first load. On
            // boards that are not resource objects, Add, Remove, Clear, Swap and Move raise the
            // events that the OnExternalLinks* handlers forward to the service.
            get { return _fieldExternalLinks; }
        }

        /// <summary>
        /// Flag indicates if any panel of inkspots with user defined data fields are defined in this Board.
        /// </summary>
        [Model(false)]
        public Boolean IsAnyPanelInkspotPresent
        {
            // Not cached. Every read asks the service through get_IsAnyPanelInkspotPresent, using
            // the retry loop but no transaction. If no attempt succeeds before the limit, the
            // getter returns the initial false.
            get
            {
                Boolean bRetVal = false;

                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        // The answer is computed on the server from the board's panels, so it
                        // reflects data that may not yet be loaded into this proxy.
                        bRetVal = GetChannel().get_IsAnyPanelInkspotPresent(OID); 
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board:bool IsAnyPanelInkspotPresent: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                return bRetVal;
            }
        }

        #endregion //Public Properties

        #region Constructors

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use BoardProxyBiz.Board() if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Board(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Board()
        {
            // The constructors without a Session argument run on whatever SessionInstance the base
            // class provides when no session is given. Each creation constructor follows the same
            // steps: choose a folder OID, ask the IBoard channel to create the board there, and
            // load the returned data inside a committed transaction.
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }

                        // With no folder supplied, the new board is created in the session's
                        // temporary folder for Board objects. GetTempFolder is called again on
                        // each attempt.
                        int nTempOID = SessionInstance.GetTempFolder(ObjectServerType.Board).OID;
                        // CreateFromFolder returns the new board's data object. LoadData then sets
                        // the OID, registers this instance in the object cache, and builds the
                        // side objects and collection proxies from that data.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolder(nTempOID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                session.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use BoardProxyBiz.Board(ProxyBiz.Folder folder) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Board(Folder folder)
        {
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        // A null folder throws NullReferenceException when folder.OID is read. The
                        // general catch logs and rethrows it without a retry, and the transaction
                        // is left without Commit.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                session.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use BoardProxyBiz.Board(String strName,String strUserText) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Board(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Board(String strName, String strUserText)
        {
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }

                        int nTempOID = SessionInstance.GetTempFolder(ObjectServerType.Board).OID;
                        // Passes the name and user text to the service along with the temp-folder
                        // OID. Whatever the service does with empty or null strings is decided
                        // there, not here.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolderWithNameUserText(nTempOID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                session.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use BoardProxyBiz.Board(ProxyBiz.Folder folder,String strName,String strUserText) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Board(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Board(Folder folder, String strName, String strUserText)
        {
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        // Same as the temp-folder variant, but the board is created in the
                        // caller's folder, so folder must be non-null and belong to the same
                        // session.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                session.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use BoardProxyBiz.Board(ProxyBiz.Folder folder,String strName) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Board(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Board(Folder folder, String strName)
        {
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        // Creates the board with a name only; no user text is sent. The name is
                        // not checked locally before the call.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                session.Commit();
            }
        }

        /// <summary>
        /// This constructor used to create a new Board on a session other than the session singleton.
        /// </summary>
        public Board(Session session) : base(session)
        {
            // The session is handed to the base constructor before this body runs. The
            // transaction, the temp folder and the channel are then all obtained through
            // SessionInstance.
            using (TransactionScope oSession = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }


                        // The temporary folder is looked up on the instance's own session, so a
                        // board created here lands in that session's temp folder, not the default
                        // session's.
                        int nTempOID = SessionInstance.GetTempFolder(ObjectServerType.Board).OID;
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolder(nTempOID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                oSession.Commit();
            }
        }

        /// <summary>
        /// This constructor used to create a new Board on a session other than the session singleton.
        /// </summary>
        public Board(Folder folder, Session session) : base(session)
        {
            using (TransactionScope oSession = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        // The folder's OID is sent as is. The folder should come from the same
                        // session as the one passed in, since only its OID travels to this
                        // session's channel.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                oSession.Commit();
            }
        }

        /// <summary>
        /// This constructor used to create a new Board on a session other than the session singleton.
        /// </summary>
        public Board(String strName, String strUserText, Session session) : base(session)
        {
            using (TransactionScope oSession = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }


                        int nTempOID = SessionInstance.GetTempFolder(ObjectServerType.Board).OID;
                        // Same name-and-user-text creation as the obsolete overload, but on the
                        // explicit session.
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolderWithNameUserText(nTempOID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                oSession.Commit();
            }
        }

        /// <summary>
        /// This constructor used to create a new Board on a session other than the session singleton.
        /// </summary>
        public Board(Folder folder, String strName, String strUserText, Session session) : base(session)
        {
            using (TransactionScope oSession = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                oSession.Commit();
            }
        }

        /// <summary>
        /// This constructor used to create a new Board on a session other than the session singleton.
        /// </summary>
        public Board(Folder folder, String strName, Session session) : base(session)
        {
            using (TransactionScope oSession = new TransactionScope(SessionInstance))
            {
                Int32 nNumRetry = 0;
                while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                            continue;
                        }
                        LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Board(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }

                oSession.Commit();
            }
        }

        /// <summary>
        /// Loads an existing board by OID. Unlike the public constructors, no transaction is
        /// opened; Load brings its own retry loop.
        /// </summary>
        internal Board(int nOid, Session session) : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Loads an existing board by path through the same retry loop, without a transaction.
        /// </summary>
        internal Board(String strPath, Session session) : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Builds the proxy from data that was already fetched, so no channel call is made. The
        /// data goes straight into LoadData.
        /// </summary>
        internal Board(BizData.Board data, Session session) : base(session)
        {
            LoadData(data);
        }

        internal Board(ArchData.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            // The explicit cast throws InvalidCastException when the data is not board data.
            // LoadDataFromBase handles the same case by silently doing nothing.
            LoadData((BizData.Board)data);
        }


        /// <summary>
        /// Returns straight after a successful LoadData. If the attempts run out, the method simply
        /// ends: LoadData is never reached and IsLoaded stays unset, yet the constructor still
        /// completes.
        /// </summary>
        private void Load(int nOid)
        {
            Int32 nNumRetry = 0;
            while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                        continue;
                    }
                    
                    // LoadNi fetches the board data by OID. LoadData then maps negative OIDs,
                    // fills fields and registers the instance in the session cache.
                    LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("Board.Load(int nOid): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        
        private void Load(string strPath)
        {
            Int32 nNumRetry = 0;
            while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                        continue;
                    }
                    // The path is passed to LoadNi unchanged. Resolving it, and deciding what
                    // happens for an unknown path, is left to the service.
                    LoadData(((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("Board.Load(string strPath): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion //Constructors
        
        #region Public Conversion Methods

        /// <summary>
        /// Loads this instance from a base data object if it holds board data.
        /// </summary>
        internal override void LoadDataFromBase(ArchData.BaseClasses.ObjectBase data)
        {
            // Only board data is accepted. Any other ObjectBase subtype, and null, falls through
            // without loading and without an error.
            if (data is BizData.Board)
            {
                LoadData((BizData.Board)data);
            }
        }

        #endregion //Public Conversion Methods

        #region Public Dynamic Data Load/Save function

        internal void LoadData(BizData.Board data)
        {
            // The lock on LockObject serializes loads of this instance. A Reload and a
            // notification-driven reload then cannot interleave their field and collection
            // updates.
            lock (LockObject)
            {
                Logger.DoLog("Loading Board with OID: {0}", data.OID);
                // A resource object that is already loaded returns early. A later LoadData or
                // Reload with newer data leaves it unchanged.
                if (IsLoaded && IsResourceObject)
                {
                    // if its already loaded and pointing to a resource no need to rebuild tree
                    return;
                }

                // IsLoaded stays false while the tree is rebuilt. If any step below throws, the
                // final assignment is skipped and the board remains marked as not loaded.
                IsLoaded = false;
                // Negative OIDs are looked up in SessionInstance.MapOids and replaced when an
                // entry exists. Example: data.OID -7 with MapOids[-7] = 1042 makes this board
                // 1042. The data object itself is changed, and a negative OID without an entry is
                // kept as is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the cache registration, so the instance is cached under
                // its final, possibly remapped, OID.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(this.OID, this);
                _fieldLength = data.Length;
                _fieldWidth = data.Width;
                _fieldHeight = data.Height;
                _fieldIsWorkHoldingDevice = data.IsWorkHoldingDevice;
                _fieldUsePanelOffsetForInkspots = data.UsePanelOffsetForInkspots;
                _fieldRequiresTraceInformation = data.RequiresTraceInformation;
                _fieldRequiresPCBBarcodeForTraceability = data.RequiresPCBBarcodeForTraceability;
                // The int from the data is cast straight to the enum with no range check, the
                // reverse of the cast in the EnforcedFiducialCount setter.
                _fieldEnforcedFiducialCount = (EnforcedFiducialCount)data.EnforcedFiducialCount_Int;
                // The base data is loaded after this class's primitive fields are copied and
                // before the side objects and collections are rebuilt.
                base.LoadData(data);
                if (data.TopSide != null)
                {
                    // When the cached side has the same OID and object type as the incoming one,
                    // it is refreshed in place, so references other code holds to it stay valid. A
                    // different OID or type gets a new or cached instance from
                    // ObjectInstanceHelper under the Board_m_spTopSide association.
                    if (_fieldTopSide != null && _fieldTopSide.OID == data.TopSide.OID && (int)_fieldTopSide.ObjectType == data.TopSide.ObjectType_Int)//Check if OID was present
                    {
                        _fieldTopSide.LoadData(data.TopSide);
                    }
                    else
                    {
                        _fieldTopSide = ObjectInstanceHelper.GetOrCreateNonserver<BizData.BoardSide, BoardSide>(SessionInstance, data.TopSide, this, AssociationId.Board_m_spTopSide, false);
                    }
                }
                else
                {
                    // No side in the data clears the cached side, so TopSide returns null
                    // afterwards.
                    _fieldTopSide = null;
                }
                
                if (data.BottomSide != null)
                {
                    // Same reuse test as the top side, under the Board_m_spBottomSide association.
                    // Both OID and type must match before the existing object is refreshed.
                    if (_fieldBottomSide != null && _fieldBottomSide.OID == data.BottomSide.OID && (int)_fieldBottomSide.ObjectType == data.BottomSide.ObjectType_Int)//Check if OID was present
                    {
                        _fieldBottomSide.LoadData(data.BottomSide);
                    }
                    else
                    {
                        _fieldBottomSide = ObjectInstanceHelper.GetOrCreateNonserver<BizData.BoardSide, BoardSide>(SessionInstance, data.BottomSide, this, AssociationId.Board_m_spBottomSide, false);
                    }
                }
                else
                {
                    _fieldBottomSide = null;
                }

                // The first load creates the dictionary proxy and fills it. Later loads take the
                // else branch and sync the existing proxy.
                if (_fieldComments == null)
                {
                    List<Boolean> lstIsBizObject_CR = new List<Boolean>();
                    lstIsBizObject_CR.Add(false);
                    // Resource boards get a proxy without an association id and without event
                    // handlers. Edits through that proxy therefore never reach the OnComments*
                    // handlers or the service.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, lstIsBizObject_CR);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.Board_m_spComments, false, lstIsBizObject_CR);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    if (data.Comments_CR != null)
                    {
                        // Each Comments_CR entry maps a key to a pair of sub OID and text.
                        // Example: {5: (120, "note")} becomes AddInternal(5, "note", 120). The
                        // outer key serves as both the dictionary key and nOid.
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kvp in data.Comments_CR)
                        { 
                            int nOid = kvp.Key;
                            int nKey = nOid;
                            string sValue = kvp.Value.Value;
                            int nSubOid = kvp.Value.Key;
                            string sTempValue = sValue;
                            _fieldComments.AddInternal(nKey, sTempValue, nSubOid);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // The helper returns the keys it considers candidates for removal. The
                        // loop below removes from this list any key it re-adds, and whatever
                        // remains afterwards is deleted.
                        List<int> lstOidsToRemove = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);

                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kvp in data.Comments_CR)
                        {
                            int nOid = kvp.Key;
                            int nKey = nOid;
                            string sValue = kvp.Value.Value;
                            int nSubOid = kvp.Value.Key;
                            string sTempValue = sValue;

                            // A record that already matches both key and sub OID is left
                            // untouched, including its text. Example: local key 1 with sub OID 10
                            // and incoming key 1 with sub OID 15 fails this test, so key 1 is
                            // removed and re-added with 15.
                            if (!_fieldComments.ContainsCollectionRecord(nKey, nSubOid))
                            {
                                if (_fieldComments.ContainsKey(nKey))
                                {
                                    _fieldComments.RemoveInternal(nKey);
                                    // The key is dropped from the removal list because it has just
                                    // been replaced. Without this, the final loop would delete the
                                    // entry that was re-added.
                                    lstOidsToRemove.Remove(nKey);
                                }
                                _fieldComments.AddInternal(nKey, sTempValue, nSubOid);
                            }
                        }
                    
                        // Remove all remaining Oids in the lstOids
                        foreach (int oid in lstOidsToRemove)
                        {
                            // Deletes the keys that the helper listed and that no incoming record
                            // replaced.
                            _fieldComments.RemoveInternal(oid);
                        }
                    }
                    else
                    {
                        // A null Comments_CR on a later load empties the local dictionary.
                        _fieldComments.ClearInternal();
                    }
                }

                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        // Like the comments proxy, a resource board's link list gets no
                        // association id and no event handlers, so changes made through it stay
                        // local.
                        _fieldExternalLinks = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<ExternalLink>(SessionInstance, this, AssociationId.Board_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    if (data.ExternalLinks != null)
                    {
                        foreach (BizData.ExternalLink dataRecord in data.ExternalLinks)
                        {
                            // Each record is created or fetched from the cache with the list proxy
                            // as its parent. AddInternal with -1 appends it, so the local order
                            // follows data.ExternalLinks.
                            ExternalLink bizRecord = ObjectInstanceHelper.GetOrCreateNonserver<BizData.ExternalLink, ExternalLink>(SessionInstance, dataRecord, _fieldExternalLinks, AssociationId.Board_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(bizRecord, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // The helper returns a map from positions in data.ExternalLinks to
                        // existing business objects that can be reused. Positions missing from the
                        // map get new objects below.
                        Dictionary<int, ExternalLink> dictOidsToBizRecords = CollectionHelper.GetNewIndexesAndObjects<BizData.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> lstRecordSyncBizObjects = new List<ExternalLink>(data.ExternalLinks.Count);

                        int i = 0;
                        foreach (BizData.ExternalLink dataRecord in data.ExternalLinks)
                        {
                            ExternalLink bizRecord = null;
                            // Example: with three incoming links where the map holds positions 0
                            // and 2, those two existing objects are refreshed via LoadData and
                            // position 1 is created new. All three then go into the sync list in
                            // data order.
                            if (dictOidsToBizRecords.ContainsKey(i))
                            {
                                bizRecord = dictOidsToBizRecords[i];
                                bizRecord.LoadData(dataRecord);
                            }
                            else
                            {
                                bizRecord = ObjectInstanceHelper.GetOrCreateNonserver<BizData.ExternalLink, ExternalLink>(SessionInstance, dataRecord, _fieldExternalLinks, AssociationId.Board_m_spExternalLinks, false);
                            }
                            lstRecordSyncBizObjects.Add(bizRecord);
                            ++i;
                        }
                    
                        // SyncInternal makes the local list match the rebuilt list, including
                        // order, so the list proxy instance and its event subscriptions survive
                        // the reload.
                        _fieldExternalLinks.SyncInternal(lstRecordSyncBizObjects);
                    }
                    else
                    {
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                // The object type is fixed to Board before the OnLoadDataComplete hook runs, and
                // IsLoaded becomes true only after that hook has returned without throwing.
                UpdateObjectType(ObjectType.Board);
                
                OnLoadDataComplete(data);
                
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Loads the data that is not part of the generated load.
        /// </summary>
        /// <param name="dataObjectBase">Data object holding the board data.</param>
        protected override void OnLoadData(ArchData.BaseClasses.ObjectBase dataObjectBase)
        {
            // The as-cast makes other data types a no-op. This is where
            // AllowReducedFiducialMeasurementSteps is loaded, since LoadData does not copy it.
            BizData.Board data = dataObjectBase as BizData.Board;
            if (data != null)
            {
                _fieldAllowReducedFiducialMeasurementSteps = data.AllowReducedFiducialMeasurementSteps;
            }
        }

        /// <summary>
        /// Loads all data from Data Object.
        /// </summary>
        public override void Reload()
        {
            // Fetches fresh data by the current OID and runs LoadData through the retry loop,
            // without a transaction. For a resource board that is already loaded, LoadData returns
            // early, so Reload leaves it unchanged.
            Int32 nNumRetry = 0;
            while (nNumRetry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetry);
                        continue;
                    }
                    
                    BizData.Board data = ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).LoadNi(OID);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetry, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("Board.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }
        #endregion //Public Dynamic Data Load/Save function

        #region Notification delegates for collection/list updates.

        /// <summary>
        /// Runs when a comment is added through the proxy on a board that is not a resource object.
        /// It returns whatever CommentsAdd2 returns; the other handlers in this region return -1.
        /// There is no retry loop, so a communication error propagates to the caller of the proxy
        /// method.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                nReturn = ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CommentsAdd2((int)OID, (int)args.Key, (String)args.Value);
                session.Commit();
            }

            return nReturn;
        }
        
        /// <summary>
        /// Removes the entry by key on the server inside its own committed transaction. A failure
        /// throws before Commit.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CommentsRemove((int)OID, (int)args.Key);
                session.Commit();
            }

            return nReturn;
        }
        
        /// <summary>
        /// Clears all comments for this board's OID on the server. The local clear is left to the
        /// proxy that raised the event.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).CommentsClear((int)OID);
                session.Commit();
            }

            return nReturn;
        }

        /// <summary>
        /// The item's session is validated before anything is sent. Only the link's OID is passed,
        /// wrapped in Nullable&lt;int&gt;, so the link must already have a server identity.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).ExternalLinksAdd((int)OID, new Nullable<int>(((ExternalLink)args.Item).OID));
                session.Commit();
            }

            return nReturn;
        }
        
        /// <summary>
        /// The index is read from ExternalLinks at the moment the event fires. An item not found in
        /// the list yields -1, which is sent to ExternalLinksRemove as is.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).ExternalLinksRemove((int)OID, (int)ExternalLinks.IndexOf((ExternalLink)args.Item));
                session.Commit();
            }

            return nReturn;
        }
        
        /// <summary>
        /// Clears the whole link list for this board on the server in one call, inside its own
        /// transaction.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).ExternalLinksClear((int)OID);
                session.Commit();
            }

            return nReturn;
        }
        
        /// <summary>
        /// Value1 and Value2 are cast to int and passed in order as the two positions to swap.
        /// Their meaning as indexes comes from ListChangeArgs as raised by the list proxy.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).ExternalLinksSwap((int)OID, (int)args.Value1, (int)args.Value2);
                session.Commit();
            }

            return nReturn;
        }

        /// <summary>
        /// Passes the move's two values in order, like the swap handler. The server applies the
        /// move, and the proxy updates its local order.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope session = new TransactionScope(SessionInstance))
            {
                ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoard)GetChannel()).ExternalLinksMove((int)OID, (int)args.Value1, (int)args.Value2);
                session.Commit();
            }

            return nReturn;
        }

        #endregion

        #region IProxy Members

        /// <summary>
        /// The channel is requested from SessionManager on every call instead of being kept in a
        /// field. Each retry attempt therefore asks again for the IBoard channel of this session.
        /// </summary>
        private BizServices.IBoard GetChannel()
        {
            return SessionManager.GetChannel<BizServices.IBoard>("IBoard", SessionInstance);
        }

        /// <summary>
        /// Exposes the current service channel for IProxy users. Each call returns a freshly
        /// requested channel.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion //IProxy Members

        #region Private Methods

        /// <summary>
        /// Routes create notifications by association id to the matching collection proxy, and
        /// everything else to the custom hook. Both proxies are used without a null check, so
        /// LoadData must have run first.
        /// </summary>
        internal override void ProcessCreateNotification(ArchNotifications.NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.Board_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    return;
                case AssociationId.Board_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    return;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    return;
            }
        }

        /// <summary>
        /// Asks comments first, then external links, then the custom hook. The first proxy that
        /// reports the sub object as handled stops the search.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Each packet is applied in turn. NewValue is cast to the field's type, so a packet of the
        /// wrong type throws InvalidCastException and stops the remaining packets.
        /// AllowReducedFiducialMeasurementSteps has no case here and reaches the custom handler
        /// through default.
        /// </summary>
        internal override void ProcessUpdateNotification(ArchNotifications.NotificationUpdate notificationUpdate)
        {
            foreach (ArchNotifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 nVersion = packet.Version;

                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.Board_TopSide:
                        // The packet for a side must carry a BoardSide instance in NewValue; the
                        // cached side is then replaced through SetVersionAndUpdate along with the
                        // packet version.
                        SetVersionAndUpdate(PropertyId.Board_TopSide, nVersion, ref _fieldTopSide, (BoardSide)packet.NewValue);
                        break;
                    case PropertyId.Board_BottomSide:
                        SetVersionAndUpdate(PropertyId.Board_BottomSide, nVersion, ref _fieldBottomSide, (BoardSide)packet.NewValue);
                        break;
                    case PropertyId.Board_Length:
                        SetVersionAndUpdate(PropertyId.Board_Length, nVersion, ref _fieldLength, (Double)packet.NewValue);
                        break;
                    case PropertyId.Board_Width:
                        SetVersionAndUpdate(PropertyId.Board_Width, nVersion, ref _fieldWidth, (Double)packet.NewValue);
                        break;
                    case PropertyId.Board_Height:
                        SetVersionAndUpdate(PropertyId.Board_Height, nVersion, ref _fieldHeight, (Double)packet.NewValue);
                        break;
                    case PropertyId.Board_IsWorkHoldingDevice:
                        SetVersionAndUpdate(PropertyId.Board_IsWorkHoldingDevice, nVersion, ref _fieldIsWorkHoldingDevice, (Boolean)packet.NewValue);
                        break;
                    case PropertyId.Board_UsePanelOffsetForInkspots:
                        SetVersionAndUpdate(PropertyId.Board_UsePanelOffsetForInkspots, nVersion, ref _fieldUsePanelOffsetForInkspots, (Boolean)packet.NewValue);
                        break;
                    case PropertyId.Board_RequiresTraceInformation:
                        SetVersionAndUpdate(PropertyId.Board_RequiresTraceInformation, nVersion, ref _fieldRequiresTraceInformation, (Boolean)packet.NewValue);
                        break;
                    case PropertyId.Board_RequiresPCBBarcodeForTraceability:
                        SetVersionAndUpdate(PropertyId.Board_RequiresPCBBarcodeForTraceability, nVersion, ref _fieldRequiresPCBBarcodeForTraceability, (Boolean)packet.NewValue);
                        break;
                    case PropertyId.Board_EnforcedFiducialCount:
                        SetVersionAndUpdate(PropertyId.Board_EnforcedFiducialCount, nVersion, ref _fieldEnforcedFiducialCount, (EnforcedFiducialCount)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles update notifications for properties that are not part of the generated update handling.
        /// </summary>
        /// <param name="packet">Update packet.</param>
        internal override void OnCustomProcessUpdateNotification(ArchNotifications.NotificationUpdatePacket packet)
        {
            // Only AllowReducedFiducialMeasurementSteps is handled here; other ids are ignored.
            // The value is assigned directly, without the version passed to SetVersionAndUpdate in
            // the generated cases.
            PropertyId id = (PropertyId)packet.PropertyId_Int;
            if (id == PropertyId.Board_AllowReducedFiducialMeasurementSteps)
            {
                _fieldAllowReducedFiducialMeasurementSteps = (Boolean)packet.NewValue;
            }
        }

        /// <summary>
        /// Undoes properties that are not part of the generated undo handling.
        /// </summary>
        /// <param name="propertyId">Id of the property.</param>
        /// <param name="value">Value to restore.</param>
        /// <returns>The value that was replaced.</returns>
        internal override object OnCustomUndo(PropertyId propertyId, object value)
        {
            // Swaps in the stored value and returns the current one. Example: field true with a
            // stored false sets the field to false and returns true. The value must be a boxed
            // bool for the cast.
            if (propertyId == PropertyId.Board_AllowReducedFiducialMeasurementSteps)
            {
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + this._fieldAllowReducedFiducialMeasurementSteps.ToString() + "] Orig Value = [" + value + "].", "Undo");
                object oAllowReducedFiducialMeasurementSteps = this._fieldAllowReducedFiducialMeasurementSteps;
                this._fieldAllowReducedFiducialMeasurementSteps = (Boolean)value;
                value = oAllowReducedFiducialMeasurementSteps;
            }
            // For any other property id, the value comes back unchanged, so IUndo.Undo writes the
            // same value back into the record.
            return value;
        }
        #endregion //Private Methods

        #region IReferableNamedObject Members

        /// <summary>
        /// External - Find an object that was referenced.
        /// </summary>
        /// <param name="nOid">Oid used to find the object.</param>
        /// <returns>Object instance requested or NULL if not found.</returns>
        public override IObject FindObject(Int32 nOid)
        {
            // The public wrapper adds logging around InternalFindObject: a debug-level start
            // message, and an outcome message in the finally block.
            IObject referableNamedObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
            }

            try
            {
                referableNamedObject = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The finally block also runs when InternalFindObject throws. In that case the
                // result is still null, so a failure logs both the error and "did not find".
                if (referableNamedObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, referableNamedObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
                }
            }

            return referableNamedObject;
        }

        /// <summary>
        /// External - Find an object that was referenced. This method searches deeper than only sub levels.
        /// It also searches through resource objects.
        /// </summary>
        /// <param name="nOid">Oid used to find the object.</param>
        /// <returns>Object instance requested or NULL if not found.</returns>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject referableNamedObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
            }

            try
            {
                // Delegates to InternalFindObjectDeep, which checks this board, both sides, the
                // comment proxy, the link list and then the custom hook. The first match is
                // returned.
                referableNamedObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (referableNamedObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, referableNamedObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
                }
            }

            return referableNamedObject;
        }

        /// <summary>
        /// External - Returns all child objects from mainly server objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">True if only loaded objects should be returned.</param>
        /// <param name="nHierarchyLevel">Hierarchy level of the current object.</param>
        /// <param name="dictServerObjects">All found objects.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before any logging. The finally block below reads
            // dictServerObjects.Count, which would otherwise fail on null.
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The count is logged even when the walk threw. It then shows how many objects
                // were collected before the failure.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
                    bOnlyIncludeLoaded, nHierarchyLevel, this, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Extenal - Returns all child objects from mainly from subobjects.
        /// </summary>
        /// <param name="childObjects">All found objectes.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The null check comes first, so the internal walk can add to childObjects without
            // checking it.
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// External - Uses the Server Object List to find an object.
        /// </summary>
        /// <param name="nServerObjectId">ServerObject to search for.</param>
        /// <returns>Object or NULL if not found.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject referableNamedObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this);
            }

            try
            {
                // Delegates to InternalFindServerObject, which, unlike the deep search, relies on
                // each child to recognise the id and does not compare the child's own OID here.
                referableNamedObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (referableNamedObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, referableNamedObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
                }
            }

            return referableNamedObject;
        }

        /// <summary>
        /// External - Checks if the OID is in the hierarchy.
        /// </summary>
        /// <param name="nOid">OID that should to be searched.</param>
        /// <returns>True if it exists else false.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            Boolean bRetVal = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this);
            }

            try
            {
                bRetVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The outcome is logged on every path, including after an exception, when bRetVal
                // is still false.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}",
                    nOid, bRetVal, this);
            }

            return bRetVal;
        }

        #endregion //IReferableNamedObject Members

        #region IUndo Members

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read. Any further entries in the same
            // UndoOperation are not handled here.
            UndoProperty property = operation[0];

            PropertyId id = property.Id;
            object value = property.Value;

            switch (id)
            {
                // Example: the record holds 50 and the field holds 80. The field becomes 50 and
                // value becomes 80, which is written back below, so applying the same operation
                // again restores 80.
                case PropertyId.Board_Length:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldLength + "] Orig Value = [" + value + "].", "Undo");
                    object oLength = this._fieldLength;
                    this._fieldLength = (Double)value;
                    value = oLength;
                    break;
                case PropertyId.Board_Width:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldWidth + "] Orig Value = [" + value + "].", "Undo");
                    object oWidth = this._fieldWidth;
                    this._fieldWidth = (Double)value;
                    value = oWidth;
                    break;
                case PropertyId.Board_Height:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldHeight + "] Orig Value = [" + value + "].", "Undo");
                    object oHeight = this._fieldHeight;
                    this._fieldHeight = (Double)value;
                    value = oHeight;
                    break;
                case PropertyId.Board_IsWorkHoldingDevice:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldIsWorkHoldingDevice.ToString() + "] Orig Value = [" + value + "].", "Undo");
                    object oIsWorkHoldingDevice = this._fieldIsWorkHoldingDevice;
                    this._fieldIsWorkHoldingDevice = (Boolean)value;
                    value = oIsWorkHoldingDevice;
                    break;
                case PropertyId.Board_UsePanelOffsetForInkspots:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldUsePanelOffsetForInkspots.ToString() + "] Orig Value = [" + value + "].", "Undo");
                    object oUsePanelOffsetForInkspots = this._fieldUsePanelOffsetForInkspots;
                    this._fieldUsePanelOffsetForInkspots = (Boolean)value;
                    value = oUsePanelOffsetForInkspots;
                    break;
                case PropertyId.Board_RequiresTraceInformation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldRequiresTraceInformation.ToString() + "] Orig Value = [" + value + "].", "Undo");
                    object oRequiresTraceInformation = this._fieldRequiresTraceInformation;
                    this._fieldRequiresTraceInformation = (Boolean)value;
                    value = oRequiresTraceInformation;
                    break;
                case PropertyId.Board_RequiresPCBBarcodeForTraceability:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldRequiresPCBBarcodeForTraceability.ToString() + "] Orig Value = [" + value + "].", "Undo");
                    object oRequiresPCBBarcodeForTraceability = this._fieldRequiresPCBBarcodeForTraceability;
                    this._fieldRequiresPCBBarcodeForTraceability = (Boolean)value;
                    value = oRequiresPCBBarcodeForTraceability;
                    break;
                case PropertyId.Board_EnforcedFiducialCount:
                    // The enum is logged, stored and restored as EnforcedFiducialCount, matching
                    // what the setter handed to RollbackManager.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + this._fieldEnforcedFiducialCount + "] Orig Value = [" + value + "].", "Undo");
                    object oEnforcedFiducialCount = this._fieldEnforcedFiducialCount;
                    this._fieldEnforcedFiducialCount = (EnforcedFiducialCount)value;
                    value = oEnforcedFiducialCount;
                    break;
                default:
                    // Ids without a case here, including AllowReducedFiducialMeasurementSteps, go
                    // to OnCustomUndo, which returns the value to store back.
                    value = OnCustomUndo(id, value);
                    break;
            }
            // Writes the replaced value into the record. The operation then holds the state from
            // before this undo and can swap it back on a second call.
            property.Value = value;
        }

        #endregion //IUndo Members

        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // A deserialized board takes the session marked for deserialization, because no
            // session survives serialization.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null)
            {
                // Only resource objects are registered in the session's static cache after
                // deserialization. Other boards are not added to any cache here.
                if (IsResourceObject)
                {
                    _session.ObjectCache.AddStaticObject(OID, this);
                }
            }
            // Parent links are restored after the session is set, so parents can be attached to
            // objects that already have their session.
            SetParentsAfterDeserialization();
        }
        #endregion //IDeserializationCallback Members

        #region Internal/Custom Methods

        /// <summary>
        /// External - Find an object that was referenced.
        /// </summary>
        /// <param name="nOid">Oid used to find the object.</param>
        /// <returns>Object instance requested or NULL if not found.</returns>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // Matches this board first, then hands the search to InternalFindSubObject for sub
                // objects.
                if (OID == nOid)
                {
                    return this;
                }
                return InternalFindSubObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Internal - Find an object that was referenced. This method searches deeper than only sub levels.
        /// It also searches through resource objects.
        /// </summary>
        /// <param name="nOid">Oid used to find the object.</param>
        /// <returns>Object instance requested or NULL if not found.</returns>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject referableNamedObject = null;

                //Search here
                if (OID == nOid)
                {
                    return this;
                }
                // For each child, the child's own subtree is searched before the child's OID is
                // compared, and the first non-null result wins. The search order is top side,
                // bottom side, comments, external links, then the custom hook.
                if (_fieldTopSide != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldTopSide).InternalFindObjectDeep(nOid);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                    if (_fieldTopSide.OID == nOid)
                    {
                        return _fieldTopSide;
                    }
                }
                if (_fieldBottomSide != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldBottomSide).InternalFindObjectDeep(nOid);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                    if (_fieldBottomSide.OID == nOid)
                    {
                        return _fieldBottomSide;
                    }
                }
                // The comment proxy is searched like an object: first its contents, then its own
                // OID. A board-level search can therefore return the collection proxy itself.
                if (_fieldComments != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return _fieldComments;
                    }
                }

                if (_fieldExternalLinks != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return _fieldExternalLinks;
                    }
                }

                // Reached only when nothing above matched. The hook's result, possibly null, is
                // returned as is.
                referableNamedObject = OnInternalFindObjectDeep(nOid);

                return referableNamedObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        //! Uses the Server Object List to find an object.
        /// <summary>
        /// Internal - Uses the Server Object List to find an object.
        /// </summary>
        /// <param name="nServerObjectId">ServerObject to search for.</param>
        /// <returns>Object or NULL if not found.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject referableNamedObject = null;

                //Search here
                if (OID == nServerObjectId)
                {
                    return this;
                }

                // Unlike the deep search, the server-object search does not compare a child's own
                // OID after recursing, so a match depends on the child's InternalFindServerObject
                // recognising itself.
                if (_fieldTopSide != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldTopSide).InternalFindServerObject(nServerObjectId);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                }
                if (_fieldBottomSide != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldBottomSide).InternalFindServerObject(nServerObjectId);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                }
                if (_fieldComments != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                }

                if (_fieldExternalLinks != null)
                {
                    referableNamedObject = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (referableNamedObject != null)
                    {
                        return referableNamedObject;
                    }
                }

                // Falls back to the custom hook after all four children return null.
                referableNamedObject = OnInternalFindServerObject(nServerObjectId);

                return referableNamedObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        
        /// <summary>
        /// Internal - Returns all child objects from mainly server objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">True if only loaded objects should be returned.</param>
        /// <param name="nHierarchyLevel">Hierarchy level of the current object.</param>
        /// <param name="dictServerObjects">All found objects.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                //search here
                nHierarchyLevel++;
                // The level has already been raised by one, so every direct child is visited with
                // the caller's level plus one. Example: a call with 0 passes 1 to both sides and
                // both collections. Children that are resource objects are skipped.
                if (_fieldTopSide != null && !_fieldTopSide.IsResourceObject)
                {
                    ((InternalIObject)_fieldTopSide).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);    
                }
                if (_fieldBottomSide != null && !_fieldBottomSide.IsResourceObject)
                {
                    ((InternalIObject)_fieldBottomSide).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);    
                }
	            	
                if (_fieldComments != null && !_fieldComments.IsResourceObject)
                {
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                } 
                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
	            // The custom hook sees the already incremented level, the same one used for the
	            // children.
	            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Internal - Returns all child objects from mainly from subobjects.
        /// </summary>
        /// <param name="childObjects">All found objectes.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Children that are resource objects or named objects are skipped. Only plain sub
                // objects contribute to childObjects through their own walk.
                if (_fieldTopSide != null && !_fieldTopSide.IsResourceObject && !_fieldTopSide.IsNamedObject)
                {
                    ((InternalIObject)_fieldTopSide).InternalGetChildSubObjects(childObjects);    
                }
                if (_fieldBottomSide != null && !_fieldBottomSide.IsResourceObject && !_fieldBottomSide.IsNamedObject)
                {
                    ((InternalIObject)_fieldBottomSide).InternalGetChildSubObjects(childObjects);    
                }
	            	
                if (_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
                {
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                } 
                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                }
	            OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Internal - Checks if the OID is in the hierarchy.
        /// </summary>
        /// <param name="nOid">OID that should to be searched.</param>
        /// <returns>True if it exists else false.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                //Search here
                if (OID == nOid)
                {
                    return true;
                }
                // Uses the same order as InternalFindObjectDeep: for each child, its subtree
                // first, then its own OID. It returns a bool instead of the object.
                if (_fieldTopSide != null)
                {
                    if (((InternalIObject)_fieldTopSide).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldTopSide.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldBottomSide != null)
                {
                    if (((InternalIObject)_fieldBottomSide).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldBottomSide.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldComments != null)
                {
                    if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return true;
                    }
                }

                // Reached only when no child matched. The custom hook makes the final decision.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Board.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        #endregion //Internal/Custom Methods
    }
}
