/*
 * Keeps a panel's colour, coordinate system, zero-point and parent offsets, height, angle,
 * transparency, correction method and trace-count flag as local cached values, and pushes each
 * change to the server when it is set. The getters only return their backing fields and make no
 * server call, so a read shows the last value this proxy accepted. All eight setters follow one
 * sequence. A value equal to the cached one is skipped. Otherwise a TransactionScope is opened on
 * SessionInstance and the channel call is retried while the session reports communication
 * failures. The old value is then recorded in RollbackManager, the new value is stored, and the
 * scope is committed. Three members expose collection objects without a setter, and OffsetX also
 * runs a business-rule check once its transaction is over.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects 
{ 
    using System; 
    using System.ComponentModel; 
    using System.Drawing; 
    using System.Net.Sockets; 
    using System.Runtime.Serialization; 
    using System.ServiceModel; 
    
    using Cyretix.As.Oib.Common.Proxy.Logging; 
    using Architecture.Attributes; 
    using Architecture.BaseClasses; 
    using Architecture.Collections; 
    using Architecture.Interfaces; 
    using Architecture.Objects; 
    using Architecture.Types; 

    using Proxy.Types; 
    using Types; 

    /// <summary>
    /// Board sides (1 or 2 sides), placement area or 'silkscreening space' on a panel.  Panel is a 
    /// root object for a board. Panel can also be a child object to an underlying panel. Used to define capabilities, of the machine.
    /// </summary>
    public sealed partial class Panel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo 
    {
         /// <summary>
         /// The attributes here are metadata for the proxy architecture and property grids. None of
         /// them is evaluated by the accessor code below.
         /// </summary>
         [DefaultValue(null)]
         [Architecture.Attributes.Documentation("Changes an object's color in SIPLACE Pro Desk. (RGB)")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Color Color 
         {
             // Reads come straight from the cached field, with no channel call and no session
             // check. They do not depend on the connection and return whatever the last successful
             // setter or the object's initialisation stored.
             get { 
                 return this._fieldColor; 
             }
             set 
             {
                 // System.Drawing.Color equality compares the ARGB value and also whether the
                 // colour is a known or named colour. So Color.Red and Color.FromArgb(255, 0, 0)
                 // count as different here, and assigning the second after the first still goes to
                 // the server.
                 if (_fieldColor.Equals(value)) {
                     // Returning here skips the transaction, the server call and the rollback
                     // entry. Assigning the current colour therefore leaves no record in
                     // RollbackManager.
                     return;
                 }
                // The scope wraps every retry of the server write. It is committed only when the
                // loop ends without an exception escaping. If an exception is thrown out of the
                // loop, the using block is left without Commit and the scope is only disposed.
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     // The header has no increment. _loopCounter moves only through the ref
                     // parameter of ReliableChannelHelper.ForceCheckAlive or
                     // HandleCommunicationError. A successful first attempt breaks out with the
                     // counter still at 0, and MaxNumberOfRetryAttempts limits how many failures
                     // those helpers may count.
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             // While the session is marked not alive, and is not initialising, the
                             // write is not attempted. ForceCheckAlive gets the counter by ref,
                             // and continue starts the next pass, where the flag is tested again.
                             // During initialisation the call goes ahead even if the flag is
                             // false.
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // The server is told first, with OID, ParentId and ServerObjectId
                             // identifying the object. If this call throws, none of the following
                             // lines run, so the cached field and the rollback record stay as they
                             // were.
                             GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                             // RollbackManager.Set receives the old value before the field is
                             // overwritten, keyed by PropertyId.Panel_Color and this object.
                             // Swapping this line with the next would record the new value as the
                             // one to restore.
                             RollbackManager.Set(_fieldColor, PropertyId.Panel_Color, this);
                             _fieldColor = value;
                             // A completed call shows the channel works, so the flag is set back
                             // to true. Later setters then skip the ForceCheckAlive branch until a
                             // failure clears it again.
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             // Communication and socket failures go to the shared helper with the
                             // counter by ref. The loop tries again unless the helper has raised
                             // the counter to MaxNumberOfRetryAttempts or has thrown.
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             // Any other exception is logged at Prolix level and rethrown with
                             // throw;, which keeps the original stack trace. No retry happens, and
                             // the scope is disposed without Commit.
                             Logger.DoLog("Panel:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         // Commit is called once per changed value, after the loop
                                         // ends without an exception escaping it.
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the bottomside of a Board is mirrored). 
         /// </summary>
         [DefaultValue(Business.Types.CoordSys.Right0)]
         [Architecture.Attributes.Documentation("Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the bottomside of a Board is mirrored).")]
         [Model(true)]
         public Business.Types.CoordSys CoordSys 
         {
             // No conversion happens on read. The coordinate system is kept locally in its enum
             // type even though it travels to the server as an integer.
             get { 
                 return this._fieldCoordSys; 
             }
             set 
             {
                 // Enum equality compares the underlying numbers. Two CoordSys names that share a
                 // numeric value therefore count as unchanged, and no call is made.
                 if (_fieldCoordSys.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             // The alive check sits inside the try block. An exception thrown by
                             // ForceCheckAlive itself is therefore caught by the handlers below,
                             // just like one from the channel call.
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // The channel takes the coordinate system as an Int32 through
                             // set_CoordSys_Int, so the enum is cast explicitly. The numeric
                             // values of CoordSys are what the server receives, not the names.
                             GetChannel().set_CoordSys_Int(OID, ParentId, ServerObjectId, (Int32) value);
                             // The old value is handed to RollbackManager in its enum form, not
                             // the Int32 that was sent to the server.
                             RollbackManager.Set(_fieldCoordSys, PropertyId.Panel_CoordSys, this);
                             _fieldCoordSys = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:ProxyBizTypes.CoordSys CoordSys: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Offset X (mm) vector from object's origin to zero point of its current position. For example, 
         /// SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The 
         /// ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the 
         /// actual waffle pack tray (or tray reserve). 
         /// </summary>
         [DefaultValue(0)]
         [Architecture.Attributes.Documentation("Offset X (mm) vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Double OffsetZeroPointX 
         {
             get { 
                 return this._fieldOffsetZeroPointX; 
             }
             set 
             {
                 // Double.Equals differs from == in two cases. NaN.Equals(NaN) is true, so
                 // assigning NaN a second time makes no server call. 0.0 and -0.0 compare equal,
                 // so switching between them is skipped as well.
                 if (_fieldOffsetZeroPointX.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // The offset goes to the server exactly as given, in millimetres.
                             // This setter does no range check and no rounding.
                             GetChannel().set_OffsetZeroPointX(OID, ParentId, ServerObjectId, value);
                             // Each setter passes its own PropertyId. That id is what separates
                             // this entry from the other panel properties recorded against the
                             // same object.
                             RollbackManager.Set(_fieldOffsetZeroPointX, PropertyId.Panel_OffsetZeroPointX, this);
                             _fieldOffsetZeroPointX = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:double OffsetZeroPointX: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Offset Y (mm) vector from object's origin to 0 point of current position. For example, 
         /// SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The 
         /// ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the 
         /// actual waffle pack tray (or tray reserve). 
         /// </summary>
         [DefaultValue(0)]
         [Architecture.Attributes.Documentation("Offset Y (mm) vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Double OffsetZeroPointY 
         {
             get { 
                 return this._fieldOffsetZeroPointY; 
             }
             set 
             {
                 // As with the X offset, a value equal to the cached one returns before any
                 // transaction is opened. Repeating an assignment with the same number costs no
                 // round trip.
                 if (_fieldOffsetZeroPointY.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // X and Y are separate calls, each in its own transaction scope.
                             // Moving the zero point along both axes takes two round trips, and if
                             // the second one fails, the first value is already stored.
                             GetChannel().set_OffsetZeroPointY(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldOffsetZeroPointY, PropertyId.Panel_OffsetZeroPointY, this);
                             // The field changes only after both the server call and the rollback
                             // record have succeeded. If RollbackManager.Set throws, the general
                             // catch logs and rethrows it, and the cached value keeps its old
                             // content.
                             _fieldOffsetZeroPointY = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:double OffsetZeroPointY: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Each BoardSide/Panel can have a fiducial list. Use the FiducialList property to link to
         ///the FiducialPlacement Collection, which works with existing local/panel/board/inkspot fiducials.
         ///PCB fiducials on the parent panel are valid only for those placements on a child
         ///panel for which no local PCB fiducial is defined.
         /// </summary>
         [Architecture.Attributes.Documentation("Each BoardSide/Panel can have a fiducial list. Use the FiducialList property to link to " +
                 "the FiducialPlacement Collection, which works with existing local/panel/board/inkspot fiducials." +
                 "PCB fiducials on the parent panel are valid only for those placements on a child " +
                 "panel for which no local PCB fiducial is defined.")]
         [TypeConverter(typeof(ExpandableObjectConverter))]
         [Model(true)]
         [PropertyStereoType(PropertyType.Composite)]
         public FiducialList FiducialList 
         {
             // There is only a getter, so the FiducialList instance in the field cannot be
             // replaced through this property. Changes are made on the returned object, and every
             // read returns the object the field currently holds.
             get { 
                 return this._fieldFiducialList; 
             }
         }
         /// <summary>
         /// A Polygon Point object holds three-dimensional information relating to a point in the 
         /// representation of a package form (ComponentShape) in the Package Form editor of the Desk.  
         /// Only X and Y information is currently used.  Use the PolygonPoints object property 
         /// to work with the PolygonPointCollection.Note: PolygonPoints also 
         /// store coordinates that dictate width and length dimensions of a Panel 
         /// object (Max: 1000 mm, Min: 50 mm). 
         /// </summary>
         [Architecture.Attributes.Documentation("A Polygon Point object holds three-dimensional information relating to a point in the " +
                 "representation of a package form (ComponentShape) in the Package Form editor of the Desk." +
                 "  Only X and Y information is currently used.  Use the PolygonPoints object property " +
                 "to work with the PolygonPointCollection." +
                 "Note: PolygonPoints also" +
                 " store coordinates that dictate width and length dimensions of a Panel " +
                 "object (Max: 1000 mm, Min: 50 mm).")]
         [TypeConverter(typeof(ExpandableObjectConverter))]
         [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("PolygonPoint", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
         [Model(true)]
         [PropertyStereoType(PropertyType.Collection)]
         public ListProxy<PolygonPoint> PolygonPoints 
         {
             // The collection object cannot be swapped through this property. The attribute above
             // declares its parts as PolygonPoint values. The size limits in the documentation
             // text are not checked by anything shown here.
             get { 
                 return this._fieldPolygonPoints; 
             }
         }
         /// <summary>
         /// Height of specified object in mm's.  Ranges for Board/Panel are 
         /// Default: 1.5 Min: 0.0  Max: 5.0
         /// </summary>
         [DefaultValue(1.5)]
         [Architecture.Attributes.Documentation("Height of specified object in mm's.  Ranges for Board/Panel are Default: 1.5 Min: 0.0  Max: 5.0")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Double Height 
         {
             get { 
                 return this._fieldHeight; 
             }
             set 
             {
                 // Only a real change in height opens a transaction. An equal double returns at
                 // once, under the same Double.Equals rules as the offsets.
                 if (_fieldHeight.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // Height is sent as given. The documented 0.0 to 5.0 mm range is not
                             // enforced in this setter, so a value such as 7.0 is passed to
                             // set_Height as is.
                             GetChannel().set_Height(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldHeight, PropertyId.Panel_Height, this);
                             _fieldHeight = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             // If the helper lets the loop go on, the next pass repeats the whole
                             // try body, including the alive check, before set_Height is called
                             // again.
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:double Height: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// If a user overlays a bitmap on a board in order to position components on the board, 
         /// the board side needs to be transparent; otherwise, the bitmap would be obscured.  
         /// True if the board side is Transparent.
         /// Default = true.
         /// </summary>
         [DefaultValue(true)]
         [Architecture.Attributes.Documentation("If a user overlays a bitmap on a board in order to position components on the board, the board side needs to be transparent; otherwise, the bitmap would be obscured.  True if the board side is Transparent. Default = true.")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Boolean Transparent 
         {
             get { 
                 return this._fieldTransparent; 
             }
             set 
             {
                 // For a Boolean this test means the setter only does work when the flag actually
                 // flips from true to false or back.
                 if (_fieldTransparent.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // Only the flag is sent. TransparencyLevel is a separate property
                             // with its own channel call, and setting one does not touch the
                             // other's cached field.
                             GetChannel().set_Transparent(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldTransparent, PropertyId.Panel_Transparent, this);
                             _fieldTransparent = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:bool Transparent: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// The level of transparency.
         /// Is evaluated if Transparent property is set to true.
         /// </summary>
         [RangeValue(0, 100)]
         [DefaultValue(50)]
         [Architecture.Attributes.Documentation("The level of transparency. Is evaluated if Transparent property is set to true.")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Int32 TransparencyLevel 
         {
             // The level is returned without regard to Transparent. It is stored and read even
             // while the transparency flag is false.
             get { 
                 return this._fieldTransparencyLevel; 
             }
             set 
             {
                 if (_fieldTransparencyLevel.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // RangeValue(0, 100) above is not checked here. A value such as 150
                             // or -1 passes the equality test and goes to set_TransparencyLevel
                             // unchanged.
                             GetChannel().set_TransparencyLevel(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldTransparencyLevel, PropertyId.Panel_TransparencyLevel, this);
                             _fieldTransparencyLevel = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:int TransparencyLevel: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Determines the position correction method the station will use to
         ///correct the component positions while placing.
         /// </summary>
         [DefaultValue(Business.Types.PositionCorrectionMethod.Undefined)]
         [Architecture.Attributes.Documentation("Determines the position correction method the station will use to correct the component positions while placing.")]
         [Model(true)]
         public Business.Types.PositionCorrectionMethod CorrectionMethod 
         {
             get { 
                 return this._fieldCorrectionMethod; 
             }
             set 
             {
                 // Like CoordSys, the correction method is compared by its underlying number
                 // before any transaction starts.
                 if (_fieldCorrectionMethod.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // The correction method is sent through set_CorrectionMethod_Int as
                             // its Int32 value, the same way CoordSys is. A number cast into
                             // PositionCorrectionMethod that matches no declared member is sent as
                             // that raw number too.
                             GetChannel().set_CorrectionMethod_Int(OID, ParentId, ServerObjectId, (Int32) value);
                             RollbackManager.Set(_fieldCorrectionMethod, PropertyId.Panel_CorrectionMethod, this);
                             _fieldCorrectionMethod = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:ProxyBizTypes.PositionCorrectionMethod CorrectionMethod: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Determines if the panel itself represents a PCB. 
         /// It indicates, which panels are counted in the trace data.
         /// </summary>
         [DefaultValue(false)]
         [Architecture.Attributes.Documentation("Determines if the panel itself represents a PCB. It indicates, which panels are counted in the trace data.")]
         [Model(true)]
         [PropertyStereoType(PropertyType.Primitive)]
         public Boolean CountAsAssembledPCB 
         {
             get { 
                 return this._fieldCountAsAssembledPCB; 
             }
             set 
             {
                 if (_fieldCountAsAssembledPCB.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             GetChannel().set_CountAsAssembledPCB(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldCountAsAssembledPCB, PropertyId.Panel_CountAsAssembledPCB, this);
                             _fieldCountAsAssembledPCB = value;
                             SessionInstance.IsServiceAlive = true;
                             // break is the only way out of the loop after a success. Without it
                             // the server would be called again, because the counter did not
                             // advance on this pass.
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:bool CountAsAssembledPCB: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// List of fiducial placements which are used for height measurement
         ///and not for vision system.
         /// </summary>
         [Architecture.Attributes.Documentation("List of fiducial placements which are used for height measurement " +
                 "and not for vision system.")]
         [TypeConverter(typeof(ExpandableObjectConverter))]
         [Model(true)]
         [PropertyStereoType(PropertyType.Composite)]
         public FiducialList HeightMeasurementPoints 
         {
             // Read from its own field, _fieldHeightMeasurementPoints, not from
             // _fieldFiducialList, although both are of type FiducialList. There is no setter here
             // either.
             get { 
                 return this._fieldHeightMeasurementPoints; 
             }
         }
         /// <summary>
         /// Panel angle (internally saved in radians), as expressed in radians for offset purposes.
         /// Default:  0.0
         /// </summary>
         [DefaultValue(0)]
         [Architecture.Attributes.Documentation("Panel angle (internally saved in radians), as expressed in radians for offset purposes." +
                 " Default: 0.0")]
         [Model(true)]
         public Double Angle 
         {
             get { 
                 return this._fieldAngle; 
             }
             set 
             {
                 if (_fieldAngle.Equals(value)) {
                     return;
                 }
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // The angle is passed through as a raw Double. The documentation
                             // states radians and the proxy does no degree conversion, so a caller
                             // assigning 90 sends 90 radians, not a right angle.
                             GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldAngle, PropertyId.Panel_Angle, this);
                             _fieldAngle = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:double Angle: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
             }
         }
         /// <summary>
         /// Offset X vector relative to the parent object in mm's.  
         /// The x direction is parallel to the direction the board moves through the printer/placement machine.
         /// Default: 0.0 mm.
         /// </summary>
         [RangeValue(-1.7976931348623157E+308, 1.7976931348623157E+308)]
         [DefaultValue(0)]
         [Architecture.Attributes.Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.")]
         [Model(true)]
         public Double OffsetX 
         {
             // The RangeValue attribute covers the whole finite Double range, so every finite
             // offset lies inside it. NaN and the infinities fall outside it, but this property
             // does not check the attribute either way.
             get { 
                 return this._fieldOffsetX; 
             }
             set 
             {
                 if (_fieldOffsetX.Equals(value)) {
                     return;
                 }
                // In this setter only, the transaction ends before the rule check that follows the
                // using block. Anything that check does happens outside this scope.
                using (TransactionScope _ = new TransactionScope(SessionInstance))
                 {
                     
                     for (int _loopCounter = 0; _loopCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                     {
                         try
                         {
                             if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                 Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _loopCounter);
                                 continue;
                             }
                             // The offset is relative to the parent object and is sent in
                             // millimetres, with no range check or rounding in this setter.
                             GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                             RollbackManager.Set(_fieldOffsetX, PropertyId.Panel_OffsetX, this);
                             _fieldOffsetX = value;
                             SessionInstance.IsServiceAlive = true;
                             break;
                         }
                         catch (CommunicationException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (SocketException ex)
                         {
                             Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref _loopCounter, ex, SessionInstance);
                         }
                         catch (Exception ex)
                         {
                             Logger.DoLog("Panel:double OffsetX: Got exception!", Logger.LogLevel.Prolix, ex);
                             throw;
                         }
                     }
                                         _.Commit();
                 }
                 // The business-rule check runs after the scope has been committed and disposed.
                 // It is skipped when the early return fires because the value did not change, and
                 // when an exception escaped the loop. Of the properties here, only OffsetX calls
                 // such a hook.
                 OnBusinessRuleCheckSetOffsetX();
             }
         }
    }
}
