/*
 * Part of the BoardSide proxy class. Its composite and collection properties only return their
 * backing fields, while each scalar setter first sends the new value to the server channel and
 * then updates the local field. Every setter follows the same steps: skip an equal value, open a
 * TransactionScope on SessionInstance, retry while the service is down or the connection fails,
 * record the old value with RollbackManager, store the new value and commit. The private handlers
 * at the end send add, remove, clear, swap and move changes on the Barcodes, ProcessAttributes,
 * VacuumToolList and ChildPanels collections to the server. Each handler makes one channel call
 * inside its own transaction.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Types;
#region Comment

/*
A Fiducial can also be used to identify the position of an ink spot.
 */

#endregion

#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Use this object to define the bottom and top, i.e.the Placement and Test Sides of a Board.The Board is the physical representation of the PCB, that is, the substrate for electrical components.There are generally two sides of a Board.One side is the "top" side and the other is the "bottom" side. 
    /// 
    /// A BoardSide is a container for all of those components that are placed on a single side of a Board.  In SIPLACE Pro, a BoardSide is simply defined in terms of the area of a Board's surface (i.e., Board Outline) and its set of accompanying components.
    /// 
    /// How a PCB Panel (i.e., Board) is manufactured affects the placement process.When a "Panel" (not to be confused with either a PCB Panel or SIPLACE Pro Panel class) is considered a single PCB Board, SIPLACE Pro sets its Standoff and Coordinate System properties accordingly.This is common for a standard (i.e., "normal") PCB.  If, however, a Board contains more than one instance of the same Panel layout, SIPLACE Pro assumes that the manufacturer has used an irregular order of CoordinateSystems(i.e.CoordSys) and uses the Standoff and PanelNumber to correctly locate each mechanically-identical PCB.  In either case, a Standoff Variable defines the distance between parts of a Panel and the ground surface during placement and inspection and is set to the default starting value of 0.25mm (10mils).
    /// </summary>
    public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback
    {
        /// <summary>
        /// Read-only. The getter returns the backing field and makes no channel call, so reading it
        /// never goes to the server.
        /// </summary>
        [Documentation("DIB bitmap")]
        [Model(true),TypeConverter(typeof (ExpandableObjectConverter)),PropertyStereoType(PropertyType.Composite)]
        public BoardDIB BoardDIB
        {
            get { return _fieldBoardDIB; }
        }

        /// <summary>
        /// The dictionary is keyed by string. A clear on it is sent to the server by
        /// OnChildPanelsClearing further down.
        /// </summary>
        [Documentation(
            "Use this object property link to the PanelCollection, which works with PanelMatrix objects.  PanelMatrix objects are used when either a Board or a Panel on a Board contains one or more instances of the same Panel."
            )]
        [Model(true)]
        [CollectionType(
            "string",CollectionTypeAttribute.PartType.Key,1,ObjectStereotype.String
            ),
        CollectionType(
            "PanelMatrix",CollectionTypeAttribute.PartType.Value,1,ObjectStereotype.Object)
        ]
        [TypeConverter(typeof (ExpandableObjectConverter))]
        public DictionaryProxy<string, PanelMatrix> ChildPanels
        {
            get { return _fieldChildPanels; }
        }

        /// <summary>
        /// FiducialList and InkSpotList share the FiducialList type but have separate backing
        /// fields, so changing one list leaves the other alone.
        /// </summary>
        [Documentation(
            "Fiducial List (PCB fiducials on the parent panel are valid only for those placements on a child panel for which no local PCB fiducial is defined)"
            ),Model(true),TypeConverter(typeof (ExpandableObjectConverter)),PropertyStereoType(PropertyType.Composite)]
        public FiducialList FiducialList
        {
            get { return _fieldFiducialList; }
        }

        /// <summary>
        /// Read-only like FiducialList. It returns its own backing field, which is separate from
        /// the fiducial list.
        /// </summary>
        [Documentation(
            "Ink Spot List (an ink spot defined on a parent panel is valid for all child panels regardless whether the child panels have their own ink spots)"
            ),Model(true),TypeConverter(typeof (ExpandableObjectConverter)),PropertyStereoType(PropertyType.Composite)]
        public FiducialList InkSpotList
        {
            get { return _fieldInkSpotList; }
        }

        /// <summary>
        /// RangeValue (-2000 to 2000) and DefaultValue are attribute metadata only. The setter
        /// below sends whatever value it is given.
        /// </summary>
        [Documentation(
            "Offset X vector from object's origin to zero point of its current position (mm). For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve)."
            ),Model(true), PropertyStereoType(PropertyType.Primitive),DefaultValue(0)]
        [RangeValue(-2000,2000)]
        public double OffsetZeroPointX
        {
            get { return _fieldOffsetZeroPointX; }
            set
            {
                // Uses exact double equality, so 1.0 and 1.0000001 count as different and cause a
                // server call. NaN never equals itself, so assigning NaN always goes through the
                // full round trip.
                if (_fieldOffsetZeroPointX == value )
                    return;
                // One transaction spans all retry attempts, and Commit is reached only after the
                // loop ends. An exception rethrown from the loop leaves the using block by Dispose
                // without reaching Commit.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    // ic counts attempts. This code only changes it by passing it by reference to
                    // the ReliableChannelHelper methods, so those helpers decide how many attempts
                    // remain before the loop gives up.
                    int ic = 0;
                    while (ic < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // When the session thinks the service is down and is not initializing,
                            // this pass only probes the connection and does not send the value.
                            // The loop then tries again. During initialization the call is sent
                            // even if the service is marked as down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ic);
                            else
                            {
                                // The server is updated before anything local. If this call
                                // throws, no rollback entry is recorded and the field keeps its
                                // old value.
                                GetChannel().set_OffsetZeroPointX(OID, ParentId, ServerObjectId, value);
                                // RollbackManager receives the old value together with the
                                // property id. This must happen before the next line overwrites
                                // the field, or the old value would be lost.
                                RollbackManager.Set(_fieldOffsetZeroPointX, PropertyId.BoardSide_OffsetZeroPointX,
                                                    this);
                                _fieldOffsetZeroPointX = value;
                                // A successful call proves the channel works, so the session is
                                // marked alive. Later setters then skip the probe.
                                SessionInstance.IsServiceAlive = true;
                                // Leaves the retry loop after the first success, so the value is
                                // sent once.
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // A communication failure is counted through ic and the loop retries,
                            // as long as attempts remain.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            // Socket failures get the same retry handling as communication
                            // failures.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged with the property name and rethrown
                            // with `throw;`, which keeps the original stack trace. There is no
                            // retry for these.
                            Logger.DoLog("BoardSide:double OffsetZeroPointX: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Reached either after the break on success or when ic reaches
                    // MaxNumberOfRetryAttempts. In the second case the local field was never
                    // changed.
                    scope.Commit();
                }
            }
        }

        [Documentation(
            "Offset Y vector from object's origin to 0 point of current position (mm). For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes. The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve)."
            ),Model(true), PropertyStereoType(PropertyType.Primitive),DefaultValue(0)]
        [RangeValue(-2000,2000)]
        public double OffsetZeroPointY
        {
            // Returns the cached value and does not ask the server.
            get { return _fieldOffsetZeroPointY; }
            set
            {
                // Same exact-equality shortcut as OffsetZeroPointX: an equal value causes no
                // transaction and no channel call.
                if (_fieldOffsetZeroPointY == value )
                    return;
                // Same transaction and retry flow as OffsetZeroPointX, but against
                // set_OffsetZeroPointY and its own property id.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    int ic = 0;
                    while (ic < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Probes the connection instead of sending when the service is marked
                            // down outside initialization.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ic);
                            else
                            {
                                // The server call comes first, so a failure leaves the local Y
                                // offset and the rollback record untouched.
                                GetChannel().set_OffsetZeroPointY(OID, ParentId, ServerObjectId, value);
                                // Saves the previous Y offset under BoardSide_OffsetZeroPointY
                                // before it is replaced.
                                RollbackManager.Set(_fieldOffsetZeroPointY, PropertyId.BoardSide_OffsetZeroPointY,
                                                    this);
                                _fieldOffsetZeroPointY = value;
                                SessionInstance.IsServiceAlive = true;
                                // Stops retrying once the value has been sent and stored.
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // Communication errors consume an attempt through ic and loop again.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ic, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Errors other than communication or socket errors are logged and
                            // rethrown, which ends the setter without committing.
                            Logger.DoLog("BoardSide:double OffsetZeroPointY: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits whether the loop ended by success or by running out of attempts.
                    scope.Commit();
                }
            }
        }

        [Documentation(
            "True if the object will be skipped during placement process.  Default: False.  Note: Using an inkspot means the placement machine makes the decision to place/not place at runtime depending on whether it finds the inkspot or not."
            ),Model(true), PropertyStereoType(PropertyType.Primitive),DefaultValue(false)]
        public bool Omit
        {
            // Returns the cached flag.
            get { return _fieldOmit; }
            set
            {
                // Uses Equals instead of ==, which gives the same result for bool. Assigning the
                // current value returns early.
                if (_fieldOmit.Equals(value))
                    return;
                // Same transaction and retry pattern as the offset setters.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    int ic = 0;
                    while (ic < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ic);
                            else
                            {
                                // The flag is sent to the server before the local copy changes.
                                GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);
                                // The old flag is stored for rollback before being overwritten.
                                RollbackManager.Set(_fieldOmit, PropertyId.BoardSide_Omit, this);
                                _fieldOmit = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // A failed send is retried while ic stays below the session limit.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ic, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Unexpected errors are logged and rethrown without retry.
                            Logger.DoLog("BoardSide:bool Omit: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits the transaction after the retry loop ends.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// The list is only exposed here. Adds, removes, clears, swaps and moves on it reach the
        /// server through the OnBarcodes handlers below.
        /// </summary>
        [Documentation("Pointer to the interface of the Barcode collection")]
        [Model(true)]
        [CollectionType(
            "Barcode",CollectionTypeAttribute.PartType.Value,1,ObjectStereotype.Object
            ),PropertyStereoType(PropertyType.Collection)]
        [TypeConverter(typeof (ExpandableObjectConverter))]
        public ListProxy<Barcode> Barcodes
        {
            // Returns the backing list object itself, so callers change the same instance the
            // handlers report on.
            get { return _fieldBarcodes; }
        }

        [Documentation("Changes an object's color in SIPLACE Pro Desk. (RGB)")]
        [DefaultValue(null)]
        [Model(true), PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            // Returns the cached color.
            get { return _fieldColor; }
            set
            {
                // System.Drawing.Color equality also compares how the color was made, not just its
                // ARGB value. Color.Red and Color.FromArgb(255, 0, 0) count as unequal here, so a
                // round trip is made even though the RGB value is the same.
                if (_fieldColor == value)
                    return;
                // Same transaction and retry flow as the other scalar setters.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    int ic =0;
                    while (ic < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // While the service is marked down outside initialization, this pass
                            // only probes the connection.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ic);
                            else
                            {
                                // Color is sent as is. The local field changes only after this
                                // succeeds.
                                GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                                // The previous color is kept for rollback before the field is
                                // replaced.
                                RollbackManager.Set(_fieldColor, PropertyId.BoardSide_Color, this);
                                _fieldColor = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // Communication failures consume an attempt and retry.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ic, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown, skipping Commit.
                            Logger.DoLog("BoardSide:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits once the loop ends.
                    scope.Commit();
                }
            }
        }

        [Documentation(
            "Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the bottomside of a Board is mirrored)."
            )]
        [DefaultValue(CoordSys.Right0)]
        [Model(true)]
        public CoordSys CoordSys
        {
            // Returns the cached enum value.
            get { return _fieldCoordSys; }
            set
            {
                // Enum values are compared directly, so assigning the current coordinate system
                // does nothing.
                if (_fieldCoordSys == value )
                    return;
                using (var scope = new TransactionScope(SessionInstance))
                {
                    // Same transaction and retry flow as the other setters.
                    int ic =0;
                    while (ic < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ic);
                            else
                            {
                                // The enum goes over the channel as its underlying int, so the
                                // server sees the numeric value. Reordering or renumbering
                                // CoordSys members would change what it receives.
                                GetChannel().set_CoordSys_Int(OID, ParentId, ServerObjectId, (int) value);
                                // Rollback stores the enum value itself, not the int that was
                                // sent.
                                RollbackManager.Set(_fieldCoordSys, PropertyId.BoardSide_CoordSys, this);
                                _fieldCoordSys = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // Communication errors are retried through the shared helper.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ic, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other errors are logged and rethrown.
                            Logger.DoLog("BoardSide:ProxyBizTypes.CoordSys CoordSys: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits after the loop finishes.
                    scope.Commit();
                }
            }
        }

        [Documentation(
            "Thickness of the solder paste on the pads in mm's (for Coplanarity purposes).Note: Coplanarity is an option that checks gull-wing components for bent leads while a pad is conductive portion of a board typically used for the connection/attachment of components via leads.  Bent leads may result in a faulty/non-existent connection between a component lead and a pad given the specified thickness of solder paste."
            )]
        [DefaultValue(0.25)]
        [Model(true), PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0,.999)]
        public double Standoff
        {
            // Returns the cached value, which is declared with a default of 0.25.
            get { return _fieldStandoff; }
            set
            {
                // Exact comparison: 0.25 assigned over 0.25 returns at once, while 0.2500001
                // triggers a server call. RangeValue (0 to .999) is not checked in this setter.
                if (_fieldStandoff == value)
                    return;
                // Same retry-in-transaction pattern as the offset setters.
                using (var scope = new TransactionScope(SessionInstance))
                {
                    int ic = 0;
                    while (ic < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref ic);
                            else
                            {
                                // Sends the new value first. A failure leaves the local value and
                                // the rollback record untouched.
                                GetChannel().set_Standoff(OID, ParentId, ServerObjectId, value);
                                // Records the old value under BoardSide_Standoff before it is
                                // overwritten.
                                RollbackManager.Set(_fieldStandoff, PropertyId.BoardSide_Standoff, this);
                                _fieldStandoff = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            // Communication errors use up one attempt and retry.
                            ReliableChannelHelper.HandleCommunicationError(ref ic, commEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref ic, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Unexpected exceptions are logged and rethrown.
                            Logger.DoLog("BoardSide:double Standoff: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commits when the loop ends by success or by running out of attempts.
                    scope.Commit();
                }
            }
        }

        #region Implementation
        /// <summary>
        /// Sends a clear of ChildPanels to the server inside a transaction. Unlike the setters
        /// there is no retry loop or liveness check, so a channel exception propagates straight to
        /// the caller. The handler always returns -1.
        /// </summary>
        private int OnChildPanelsClearing(object sender, DictionaryChangeArgs args)
        {
            // ic is never changed in this handler, so -1 is the fixed return value. The same holds
            // for every handler below.
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ChildPanelsClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// Before the channel call, the session of the added item is validated. The server receives
        /// the Barcode's OID, not its position, so the item must be a Barcode or the cast throws.
        /// </summary>
        private int OnBarcodesAdding(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                // Runs before the channel call, so the OID is sent only if this validation returns
                // normally.
                ValidateObjectSessionInstances(args.Item);
                GetChannel().BarcodesAdd(OID, ParentId, ServerObjectId, ((Barcode) args.Item).OID);
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// The server is told which position to remove, not which object. The index is read from
        /// the local Barcodes list when the handler runs, so the item must still be in that list at
        /// that moment for the server to get its real position.
        /// </summary>
        private int OnBarcodesRemoving(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BarcodesRemove(OID, ParentId, ServerObjectId, Barcodes.IndexOf((Barcode) args.Item));
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// Clears the server-side Barcodes list with one call. No index or item is needed.
        /// </summary>
        private int OnBarcodesClearing(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BarcodesClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// Value1 and Value2 are passed through unchanged as the two positions to swap. The server
        /// therefore has to share the local list's order for the swap to hit the same items.
        /// </summary>
        private int OnBarcodesSwapping(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BarcodesSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// Moves an item between positions using Value1 and Value2 as given, with the same reliance
        /// on matching order as the swap.
        /// </summary>
        private int OnBarcodesMoving(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BarcodesMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// Validates the added item's session, then sends its OID. The item must be a
        /// ProcessAttribute or the cast throws before anything reaches the server.
        /// </summary>
        private int OnProcessAttributesAdding(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel()
                    .ProcessAttributesAdd(OID, ParentId, ServerObjectId, ((ProcessAttribute) args.Item).OID);
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// Removal by position: the index comes from the local ProcessAttributes list, so the
        /// attribute must still be present when the handler runs.
        /// </summary>
        private int OnProcessAttributesRemoving(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel()
                    .ProcessAttributesRemove(OID, ParentId, ServerObjectId,
                                             ProcessAttributes.IndexOf((ProcessAttribute) args.Item));
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// One clear call for the whole ProcessAttributes list, committed in its own transaction.
        /// </summary>
        private int OnProcessAttributesClearing(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// Forwards the two positions from the change arguments unchanged to ProcessAttributesSwap.
        /// </summary>
        private int OnProcessAttributesSwapping(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// Forwards Value1 and Value2 as the move positions. There is no retry, so channel errors
        /// reach the caller.
        /// </summary>
        private int OnProcessAttributesMoving(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProcessAttributesMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                scope.Commit();
            }
            return ic;
        }

        /// <summary>
        /// Add mirrors the Barcodes pattern: validate the item's session, then send the
        /// VacuumToolSettings OID to the server.
        /// </summary>
        private int OnVacuumToolListAdding(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().VacuumToolListAdd(OID, ParentId, ServerObjectId, ((VacuumToolSettings)args.Item).OID);
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// The position is taken from VacuumToolList.IndexOf, so the handler has to run while the
        /// settings object is still in the local list.
        /// </summary>
        private int OnVacuumToolListRemoving(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().VacuumToolListRemove(OID, ParentId, ServerObjectId, VacuumToolList.IndexOf((VacuumToolSettings)args.Item));
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// Clears the server-side vacuum tool list in one transaction.
        /// </summary>
        private int OnVacuumToolListClearing(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().VacuumToolListClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// Swaps the server entries at the two positions given in the change arguments.
        /// </summary>
        private int OnVacuumToolListSwapping(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().VacuumToolListSwap(OID, ParentId, ServerObjectId,
                    args.Value1, args.Value2);
                scope.Commit();
            }
            return ic;
        }
        /// <summary>
        /// Moves a server entry using the positions from the change arguments. Like the other
        /// handlers it returns -1 and lets any channel exception propagate.
        /// </summary>
        private int OnVacuumToolListMoving(object sender, ListChangeArgs args)
        {
            int ic = -1;
            using (var scope = new TransactionScope(SessionInstance))
            {
                GetChannel().VacuumToolListMove(OID, ParentId, ServerObjectId,
                    args.Value1, args.Value2);
                scope.Commit();
            }
            return ic;
        }
        #endregion
    }
}
