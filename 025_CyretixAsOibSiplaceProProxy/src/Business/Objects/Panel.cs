/*
 * Panel is a client-side proxy for a panel object held by a remote service. Its constructors fill
 * a DataClients.Panel from whichever arguments were supplied, send it through
 * GetChannel().CreateWithInitialData and pass the result to LoadData for this instance. Each
 * remote call runs in a retry loop bounded by SessionInstance.MaxNumberOfRetryAttempts:
 * communication and socket failures go to ReliableChannelHelper, and any other exception is logged
 * and rethrown. Writes, meaning construction and the MatrixRow setter, run inside a
 * TransactionScope on the session that commits only when the loop ends without an escaping
 * exception. The hierarchy accessors follow Parent links, where a Panel sits inside a PanelMatrix,
 * to find an owning BoardSide or Panel and to build a backslash-separated name path.
 */
using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using  Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using DataClients = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using System.ComponentModel;
using System.Text;
using System.Net.Sockets;
using System.ServiceModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    // Imports namespaces
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using System.Drawing;

    /// <summary>
    /// Panel holds the information of an entire panel
    /// </summary>
    /// <remarks>
    /// Panel is an element of PanelMatrix objects.
    /// Panel is a Primary Business object, sometimes called Discrete or Root.
    /// </remarks>
    [Serializable()]
    public sealed partial class Panel : NonServerObjectBase, IProxy, IUndo, IDeserializationCallback 
    {

        #region Fields and Properties

        // Field members
        private bool _bIsHidden = false;
        /// <summary>
        /// Child matrices keyed by String; the field starts as null, so any reader must handle the
        /// unassigned case before the collection is filled.
        /// </summary>
        private DictionaryProxy<String, PanelMatrix> _fieldChildPanels = null;   // Collection of PanelMatrix
        private Color _fieldColor;                                 // Color of this item
        /// <summary>
        /// Starts at CoordSys.Right0 until another coordinate system is assigned.
        /// </summary>
        private CoordSys _fieldCoordSys = CoordSys.Right0;
        private FiducialList _fieldFiducialList = null;         // Fiducials for panel   
        /// <summary>
        /// Both zero-point offsets start at 0, so a new object carries no shift until values
        /// arrive.
        /// </summary>
        double _fieldOffsetZeroPointX = 0;                      // Offset between working coord and machine home
        double _fieldOffsetZeroPointY = 0;                      // Offset between working coord and machine home
        private ListProxy<PolygonPoint> _fieldPolygonPoints = null;  // Outline defining the area where parts can be placed for panel
        /// <summary>
        /// Height measurement points reuse the FiducialList type that fiducials use, and like them
        /// start as null.
        /// </summary>
        private FiducialList _fieldHeightMeasurementPoints = null;
        private PlacementList _fieldPlacementList = null;

        /// <summary>
        /// Starts at 1.5 until another height is assigned.
        /// </summary>
        double _fieldHeight = 1.5D;
        
        /// <summary>
        /// Transparency starts on, together with a level of 50 on the next field.
        /// </summary>
        bool _fieldTransparent = true;

        int _fieldTransparencyLevel = 50;

        /// <summary>
        /// Starts as Undefined, so no correction method is selected until one is set.
        /// </summary>
        PositionCorrectionMethod _fieldCorrectionMethod = PositionCorrectionMethod.Undefined;

        bool _fieldCountAsAssembledPCB = false;

        /// <summary>
        /// Angle and both plain offsets start at 0.
        /// </summary>
        double _fieldAngle = 0D;

        double _fieldOffsetX = 0D;

        double _fieldOffsetY = 0D;
        
        /// <summary>
        /// Created once at field initialisation and marked readonly, so each Panel gets its own
        /// instance and the reference cannot be replaced afterwards.
        /// </summary>
        private readonly Coupler _fieldPlacementListId = new Coupler();        

        /// <summary>
        /// Degree view of Angle: the setter stores the value multiplied by Globals.DEGTORAD and the
        /// getter multiplies Angle by Globals.RADTODEG, so both constants must be reciprocals for a
        /// value to round-trip.
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
		[DefaultValue(0d)]
		public double AngleDegrees
		{
			get
			{
				// For example, setting 90 stores 90 * DEGTORAD in Angle, and reading returns
				// RADTODEG * 90 * DEGTORAD, which is 90 again apart from floating-point rounding.
				return Globals.RADTODEG * Angle;
			}
			set
			{
				Angle = value * Globals.DEGTORAD;
			}
		}

        #endregion

        #region Constructors and Initialization

        /// <summary>
        /// Constructor to create new Panel. Additionally you can assign the most parameters but the following ones will raise an error: 
        /// Children, Parent, SerialNumber, ProgramStatus, Fiducials, PolygonPoints
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Panel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Panel(
            Color? objColor
            , CoordSys? objCoordSys
            , Double? dOffsetZeroPointX
            , Double? dOffsetZeroPointY
            , Double? dHeight
            , Boolean? bTransparent
            , Int32? nTransparencyLevel
            , PositionCorrectionMethod? objCorrectionMethod
            , Boolean? bCountAsAssembledPCB
            , Double? dAngle
            , Double? dOffsetX
            , Double? dOffsetY
            , PlacementList objPlacementList
            )
        {
            // Guarded by IsDebugEnabled so the concatenation is skipped when debug logging is off;
            // the message is fixed text naming the parameters, and no argument values are
            // formatted into it.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel(" +
                    "objColor," +
                    "(DataContractBizTypes.CoordSys)(int)objCoordSys," +
                    "dOffsetZeroPointX," +
                    "dOffsetZeroPointY," +
                    "dHeight," +
                    "bTransparent," +
                    "nTransparencyLevel," +
                    "(DataContractBizTypes.PositionCorrectionMethod)(int)objCorrectionMethod," +
                    "bCountAsAssembledPCB," +
                    "dAngle," +
                    "dOffsetX," +
                    "dOffsetY," +
                    "objPlacementList==null?0:objPlacementList.OID" +
                    ")"
                    );
            }

            // The create runs under one TransactionScope on the session; Commit at the end is
            // reached only if no exception escapes the retry loop, and disposal without Commit
            // happens when one does.
            using (TransactionScope objTransactionScope = new TransactionScope(this.SessionInstance))
            {
                // The header has no increment, so the counter changes only where it is passed by
                // ref to ForceCheckAlive or HandleCommunicationError; a successful create leaves
                // through break, and failures repeat until the counter, as updated by those calls,
                // reaches the limit.
                for (int unReconnectCounterProxyBiz = 0; unReconnectCounterProxyBiz < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // When the service is flagged down and the session is not initializing,
                        // this pass only runs the liveness check and makes no create call; during
                        // initialization the create is tried even if the flag is false.
                        if ((SessionInstance.IsServiceAlive == false)
                                    && (this.SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref unReconnectCounterProxyBiz);
                        }
                        else
                        {
                            // A fresh data-contract object is filled below; each nullable argument
                            // is copied only when it has a value, so passing dHeight = null sends
                            // no height while dHeight = 2.0 sets Height to 2.0.
                            DataClients.Panel objInitialData = new DataClients.Panel();

                            if (objColor != null)
                            {
                                objInitialData.Color = objColor.Value;
                            }
                            if (objCoordSys != null)
                            {
                                // The coordinate system goes over as its integer through
                                // CoordSys_Int, cast from the proxy enum.
                                objInitialData.CoordSys_Int = (int)objCoordSys;
                            }
                            if (dOffsetZeroPointX != null)
                            {
                                objInitialData.OffsetZeroPointX = dOffsetZeroPointX.Value;
                            }
                            if (dOffsetZeroPointY != null)
                            {
                                objInitialData.OffsetZeroPointY = dOffsetZeroPointY.Value;
                            }
                            if (dHeight != null)
                            {
                                objInitialData.Height = dHeight.Value;
                            }
                            if (bTransparent != null)
                            {
                                objInitialData.Transparent = bTransparent.Value;
                            }
                            if (nTransparencyLevel != null)
                            {
                                objInitialData.TransparencyLevel = nTransparencyLevel.Value;
                            }
                            if (objCorrectionMethod != null)
                            {
                                // The correction method is sent the same way, as an integer
                                // through CoordSys-style CorrectionMethod_Int.
                                objInitialData.CorrectionMethod_Int = (int)objCorrectionMethod.Value;
                            }
                            if (bCountAsAssembledPCB != null)
                            {
                                objInitialData.CountAsAssembledPCB = bCountAsAssembledPCB.Value;
                            }
                            if (dAngle != null)
                            {
                                objInitialData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                objInitialData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                objInitialData.OffsetY = dOffsetY.Value;
                            }
                            if (objPlacementList != null)
                            {
                                // Only the placement list's OID goes into the initial data, not
                                // the object itself; a null list leaves the reference unset.
                                objInitialData.PlacementList = objPlacementList.OID;
                            }

                            // The object returned by CreateWithInitialData goes to LoadData for
                            // this instance; the arguments themselves are not stored in this
                            // instance's fields.
                            LoadData(GetChannel().CreateWithInitialData(objInitialData));

                            // After a successful round trip the flag is set, so the next call on
                            // this session passes the check at the top of its loop and goes
                            // straight to the service.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ceException)
                    {
                        // A communication failure does not leave the loop; the helper receives the
                        // counter by ref and the loop tries again while the counter stays below
                        // MaxNumberOfRetryAttempts.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, ceException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        // Socket errors take the same retry path as communication errors.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged at ERROR with a fixed signature text and
                        // rethrown by the bare throw, which keeps its stack trace and leaves the
                        // using block without Commit.
                        Logger.DoLog("Panel(" +
                            "System.Drawing.Color? objColor," +
                            "ProxyBizTypes.CoordSys? objCoordSys," +
                            "double? dOffsetZeroPointX," +
                            "double? dOffsetZeroPointY," +
                            "double? dHeight," +
                            "bool? bTransparent," +
                            "int? nTransparencyLevel," +
                            "ProxyBizTypes.PositionCorrectionMethod? objCorrectionMethod," +
                            "bool? bCountAsAssembledPCB," +
                            "double? dAngle," +
                            "double? dOffsetX," +
                            "double? dOffsetY," +
                            "ProxyBiz.PlacementList objPlacementList" +
                            ")" +
                            ": Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Reached after a successful break and also when the counter reaches the limit
                // without success, because exhausting the attempts ends the loop without an
                // exception.
                objTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor to create new Panel. Additionally you can assign the most parameters but the following ones will raise an error: 
        /// Children, Parent, SerialNumber, ProgramStatus, Fiducials, PolygonPoints
        /// </summary>
        public Panel(
            Color? objColor
            , CoordSys? objCoordSys
            , Double? dOffsetZeroPointX
            , Double? dOffsetZeroPointY
            , Double? dHeight
            , Boolean? bTransparent
            , Int32? nTransparencyLevel
            , PositionCorrectionMethod? objCorrectionMethod
            , Boolean? bCountAsAssembledPCB
            , Double? dAngle
            , Double? dOffsetX
            , Double? dOffsetY
            , PlacementList objPlacementList
            , Session session
            ) : base(session)
        {
            // The debug message uses the same fixed text as the session-less overload; it does not
            // mention the session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel(" +
                    "objColor," +
                    "(DataContractBizTypes.CoordSys)(int)objCoordSys," +
                    "dOffsetZeroPointX," +
                    "dOffsetZeroPointY," +
                    "dHeight," +
                    "bTransparent," +
                    "nTransparencyLevel," +
                    "(DataContractBizTypes.PositionCorrectionMethod)(int)objCorrectionMethod," +
                    "bCountAsAssembledPCB," +
                    "dAngle," +
                    "dOffsetX," +
                    "dOffsetY," +
                    "objPlacementList==null?0:objPlacementList.OID" +
                    ")"
                    );
            }

            // Same create sequence as the session-less overload, but SessionInstance here comes
            // from the session given to base(session), so the transaction, retry limit, alive flag
            // and channel all belong to that session.
            using (TransactionScope objTransactionScope = new TransactionScope(this.SessionInstance))
            {
                // The counter advances only through the by-ref helper calls, as in the first
                // constructor.
                for (int unReconnectCounterProxyBiz = 0; unReconnectCounterProxyBiz < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Liveness is checked only when the flag is false outside initialization;
                        // otherwise the create below goes ahead.
                        if ((SessionInstance.IsServiceAlive == false)
                                    && (this.SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref unReconnectCounterProxyBiz);
                        }
                        else
                        {
                            // Unset nullable arguments are skipped, so only supplied values reach
                            // the service; e.g. passing only objColor and dAngle sets just Color
                            // and Angle.
                            DataClients.Panel objInitialData = new DataClients.Panel();

                            if (objColor != null)
                            {
                                objInitialData.Color = objColor.Value;
                            }
                            if (objCoordSys != null)
                            {
                                // Sent as an integer through CoordSys_Int.
                                objInitialData.CoordSys_Int = (int)objCoordSys;
                            }
                            if (dOffsetZeroPointX != null)
                            {
                                objInitialData.OffsetZeroPointX = dOffsetZeroPointX.Value;
                            }
                            if (dOffsetZeroPointY != null)
                            {
                                objInitialData.OffsetZeroPointY = dOffsetZeroPointY.Value;
                            }
                            if (dHeight != null)
                            {
                                objInitialData.Height = dHeight.Value;
                            }
                            if (bTransparent != null)
                            {
                                objInitialData.Transparent = bTransparent.Value;
                            }
                            if (nTransparencyLevel != null)
                            {
                                objInitialData.TransparencyLevel = nTransparencyLevel.Value;
                            }
                            if (objCorrectionMethod != null)
                            {
                                // Correction method sent as its integer value.
                                objInitialData.CorrectionMethod_Int = (int)objCorrectionMethod.Value;
                            }
                            if (bCountAsAssembledPCB != null)
                            {
                                objInitialData.CountAsAssembledPCB = bCountAsAssembledPCB.Value;
                            }
                            if (dAngle != null)
                            {
                                objInitialData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                objInitialData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                objInitialData.OffsetY = dOffsetY.Value;
                            }
                            if (objPlacementList != null)
                            {
                                // Only the OID of the placement list is sent.
                                objInitialData.PlacementList = objPlacementList.OID;
                            }

                            // The created data returned by the session's channel is loaded into
                            // this proxy.
                            LoadData(GetChannel().CreateWithInitialData(objInitialData));

                            // Marks this session's service alive after the successful call, then
                            // break ends the retries.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ceException)
                    {
                        // Communication failures go to the helper with the counter by ref and the
                        // loop repeats while attempts remain.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, ceException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        // Socket failures are treated the same as communication failures.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are logged with the signature text, which here includes
                        // the session parameter, then rethrown, so Commit is skipped.
                        Logger.DoLog("Panel(" +
                            "System.Drawing.Color? objColor," +
                            "ProxyBizTypes.CoordSys? objCoordSys," +
                            "double? dOffsetZeroPointX," +
                            "double? dOffsetZeroPointY," +
                            "double? dHeight," +
                            "bool? bTransparent," +
                            "int? nTransparencyLevel," +
                            "ProxyBizTypes.PositionCorrectionMethod? objCorrectionMethod," +
                            "bool? bCountAsAssembledPCB," +
                            "double? dAngle," +
                            "double? dOffsetX," +
                            "double? dOffsetY," +
                            "ProxyBiz.PlacementList objPlacementList" +
                            ", ProxyArch.Session session" +
                            ")" +
                            ": Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Commits once the loop has ended without an escaping exception, whether it
                // succeeded or ran out of attempts.
                objTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor to create new Panel
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Panel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Panel(
            Color? objColor
            , CoordSys? objCoordSys
            , Double? dOffsetZeroPointX
            , Double? dOffsetZeroPointY
            , Double? dHeight
            , Boolean? bTransparent
            , Int32? nTransparencyLevel
            , PositionCorrectionMethod? objCorrectionMethod
            , Boolean? bCountAsAssembledPCB
            , Double? dAngle
            , Double? dOffsetX
            , Double? dOffsetY
            )
            : this(
            objColor
            , objCoordSys
            , dOffsetZeroPointX
            , dOffsetZeroPointY
            , dHeight
            , bTransparent
            , nTransparencyLevel
            , objCorrectionMethod
            , bCountAsAssembledPCB
            , dAngle
            , dOffsetX
            , dOffsetY
            , (PlacementList)null
            )
        { }

        /// <summary>
        /// Constructor to create new Panel
        /// </summary>
        public Panel(
            Color? objColor
            , CoordSys? objCoordSys
            , Double? dOffsetZeroPointX
            , Double? dOffsetZeroPointY
            , Double? dHeight
            , Boolean? bTransparent
            , Int32? nTransparencyLevel
            , PositionCorrectionMethod? objCorrectionMethod
            , Boolean? bCountAsAssembledPCB
            , Double? dAngle
            , Double? dOffsetX
            , Double? dOffsetY
            , Session session
            )
            : this(
            objColor
            , objCoordSys
            , dOffsetZeroPointX
            , dOffsetZeroPointY
            , dHeight
            , bTransparent
            , nTransparencyLevel
            , objCorrectionMethod
            , bCountAsAssembledPCB
            , dAngle
            , dOffsetX
            , dOffsetY
			, (PlacementList)null
            , session
            )
        { }

        /// <summary>
        /// Constructor to create new Panel with predefined placement list 
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Panel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Panel(
            PlacementList objPlacementList
            , Color? objColor
            , CoordSys? objCoordSys
            , Double? dOffsetZeroPointX
            , Double? dOffsetZeroPointY
            , Double? dHeight
            , Boolean? bTransparent
            , Boolean? bTrace
            , Int32? nTransparencyLevel
            , Double? dAngle
            , Double? dOffsetX
            , Double? dOffsetY
            )
        {
            // Parameter order here starts with the placement list and includes bTrace, while the
            // correction method and count-as-assembled arguments are not taken; the log text
            // follows that order.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel(" +
                    "objPlacementList==null?0:objPlacementList.OID," +
                    "objColor," +
                    "(DataContractBizTypes.CoordSys)(int)objCoordSys," +
                    "dOffsetZeroPointX," +
                    "dOffsetZeroPointY," +
                    "dHeight," +
                    "bTransparent," +
                    "bTrace," +
                    "nTransparencyLevel," +
                    "dAngle," +
                    "dOffsetX," +
                    "dOffsetY" +
                    ")"
                    );
            }

            // One TransactionScope covers the create; it is committed only if the loop ends
            // without an exception escaping.
            using (TransactionScope objTransactionScope = new TransactionScope(this.SessionInstance))
            {

                // As in the other constructors, the header does not increment the counter; it
                // changes only through the by-ref helper calls.
                for (int unReconnectCounterProxyBiz = 0; unReconnectCounterProxyBiz < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // This check does not consult IsInitializing, so while the service is
                        // flagged down the liveness check runs instead of the create even during
                        // initialization.
                        if (SessionInstance.IsServiceAlive == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref unReconnectCounterProxyBiz);
                        }
                        else
                        {
                            // Fields are copied only for arguments that have a value, starting
                            // with the placement list reference.
                            DataClients.Panel objInitialData = new DataClients.Panel();

                            if (objPlacementList != null)
                            {
                                // The placement list is referenced by its OID.
                                objInitialData.PlacementList = objPlacementList.OID;
                            }
                            if (objColor != null)
                            {
                                objInitialData.Color = objColor.Value;
                            }
                            if (objCoordSys != null)
                            {
                                // Here the value is assigned to the CoordSys property directly,
                                // whereas the other overloads set CoordSys_Int from an int cast.
                                objInitialData.CoordSys = objCoordSys.Value;
                            }
                            if (dOffsetZeroPointX != null)
                            {
                                objInitialData.OffsetZeroPointX = dOffsetZeroPointX.Value;
                            }
                            if (dOffsetZeroPointY != null)
                            {
                                objInitialData.OffsetZeroPointY = dOffsetZeroPointY.Value;
                            }
                            if (dHeight != null)
                            {
                                objInitialData.Height = dHeight.Value;
                            }
                            if (bTransparent != null)
                            {
                                objInitialData.Transparent = bTransparent.Value;
                            }
                            if (bTrace != null)
                            {
                                // bTrace fills the Trace property, which only these
                                // predefined-placement-list overloads accept.
                                objInitialData.Trace = bTrace.Value;
                            }
                            if (nTransparencyLevel != null)
                            {
                                objInitialData.TransparencyLevel = nTransparencyLevel.Value;
                            }
                            if (dAngle != null)
                            {
                                objInitialData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                objInitialData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                objInitialData.OffsetY = dOffsetY.Value;
                            }

                            // The returned object is handed to LoadData for this instance.
                            LoadData(GetChannel().CreateWithInitialData(objInitialData));

                            // Leaves the loop after a successful create; this overload does not
                            // set IsServiceAlive afterwards, unlike the first two constructors.
                            break;
                        }
                    }
                    catch (CommunicationException ceException)
                    {
                        // Communication errors are handed to the helper with the counter by ref,
                        // and the loop retries while attempts remain.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, ceException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        // Socket errors follow the same retry path.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged with this overload's signature text,
                        // including bTrace, and rethrown so the scope is disposed without Commit.
                        Logger.DoLog("Panel(" +
                            "ProxyBiz.PlacementList objPlacementList," +
                            "System.Drawing.Color? objColor," +
                            "ProxyBizTypes.CoordSys? objCoordSys," +
                            "double? dOffsetZeroPointX," +
                            "double? dOffsetZeroPointY," +
                            "double? dHeight," +
                            "bool? bTransparent," +
                            "bool? bTrace," +
                            "int? nTransparencyLevel," +
                            "double? dAngle," +
                            "double? dOffsetX," +
                            "double? dOffsetY" +
                            ")" +
                            ": Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Reached after success or after the attempts run out, since neither path throws.
                objTransactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor to create new Panel with predefined placement list 
        /// </summary>
        public Panel(
            PlacementList objPlacementList
            , Color? objColor
            , CoordSys? objCoordSys
            , Double? dOffsetZeroPointX
            , Double? dOffsetZeroPointY
            , Double? dHeight
            , Boolean? bTransparent
            , Boolean? bTrace
            , Int32? nTransparencyLevel
            , Double? dAngle
            , Double? dOffsetX
            , Double? dOffsetY
            , Session session) : base(session)
        {
            // The debug message lists the parameter names in this overload's order; argument
            // values are not included.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel(" +
                    "objPlacementList==null?0:objPlacementList.OID," +
                    "objColor," +
                    "(DataContractBizTypes.CoordSys)(int)objCoordSys," +
                    "dOffsetZeroPointX," +
                    "dOffsetZeroPointY," +
                    "dHeight," +
                    "bTransparent," +
                    "bTrace," +
                    "nTransparencyLevel," +
                    "dAngle," +
                    "dOffsetX," +
                    "dOffsetY" +
                    ")"
                    );
            }

            // The transaction belongs to the session passed to base(session), as do the retry
            // limit and channel used below.
            using (TransactionScope objTransactionScope = new TransactionScope(this.SessionInstance))
            {

                // The counter moves only through the by-ref helper calls; success leaves through
                // break.
                for (int unReconnectCounterProxyBiz = 0; unReconnectCounterProxyBiz < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Like the other predefined-placement-list overload, this check ignores
                        // IsInitializing.
                        if (SessionInstance.IsServiceAlive == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref unReconnectCounterProxyBiz);
                        }
                        else
                        {
                            // Each nullable argument is copied only if it has a value, so null
                            // means the service receives no value for that property.
                            DataClients.Panel objInitialData = new DataClients.Panel();

                            if (objPlacementList != null)
                            {
                                objInitialData.PlacementList = objPlacementList.OID;
                            }
                            if (objColor != null)
                            {
                                objInitialData.Color = objColor.Value;
                            }
                            if (objCoordSys != null)
                            {
                                // This overload sends the coordinate system through CoordSys_Int
                                // with an int cast, unlike the session-less overload with the same
                                // parameters.
                                objInitialData.CoordSys_Int = (int)objCoordSys.Value;
                            }
                            if (dOffsetZeroPointX != null)
                            {
                                objInitialData.OffsetZeroPointX = dOffsetZeroPointX.Value;
                            }
                            if (dOffsetZeroPointY != null)
                            {
                                objInitialData.OffsetZeroPointY = dOffsetZeroPointY.Value;
                            }
                            if (dHeight != null)
                            {
                                objInitialData.Height = dHeight.Value;
                            }
                            if (bTransparent != null)
                            {
                                objInitialData.Transparent = bTransparent.Value;
                            }
                            if (bTrace != null)
                            {
                                // Trace is set only when bTrace has a value.
                                objInitialData.Trace = bTrace.Value;
                            }
                            if (nTransparencyLevel != null)
                            {
                                objInitialData.TransparencyLevel = nTransparencyLevel.Value;
                            }
                            if (dAngle != null)
                            {
                                objInitialData.Angle = dAngle.Value;
                            }
                            if (dOffsetX != null)
                            {
                                objInitialData.OffsetX = dOffsetX.Value;
                            }
                            if (dOffsetY != null)
                            {
                                objInitialData.OffsetY = dOffsetY.Value;
                            }

                            // The created data comes back from the session's channel and is handed
                            // to LoadData.
                            LoadData(GetChannel().CreateWithInitialData(objInitialData));

                            // Ends the retries after success; IsServiceAlive is not set here.
                            break;
                        }
                    }
                    catch (CommunicationException ceException)
                    {
                        // Communication failures are retried through the helper, which receives
                        // the counter by ref.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, ceException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        // Socket failures are retried the same way.
                        ReliableChannelHelper.HandleCommunicationError(ref unReconnectCounterProxyBiz, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are logged with a signature text that includes the
                        // session, then rethrown, skipping Commit.
                        Logger.DoLog("Panel(" +
                            "ProxyBiz.PlacementList objPlacementList," +
                            "System.Drawing.Color? objColor," +
                            "ProxyBizTypes.CoordSys? objCoordSys," +
                            "double? dOffsetZeroPointX," +
                            "double? dOffsetZeroPointY," +
                            "double? dHeight," +
                            "bool? bTransparent," +
                            "bool? bTrace," +
                            "int? nTransparencyLevel," +
                            "double? dAngle," +
                            "double? dOffsetX," +
                            "double? dOffsetY, " +
                            "ProxyArch.Session session" +
                            ")" +
                            ": Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Runs when the loop ends without an exception, after success or after the
                // attempts are used up.
                objTransactionScope.Commit();
            }
        }

        #endregion

        #region Hierarchy Accessors

        /// <summary>
        /// Return BoardSide owner of the Panel.  Panel can only
        /// be owned by a BoardSide object or nothing.  BoardSide
        /// objects own a Panel in their PanelMatrix.
        /// </summary>
        public BoardSide BoardSideOwner
        {
            get
            {
                // Only a panel whose direct Parent is a PanelMatrix can have a BoardSide owner;
                // any other parent, including null, yields null.
                if (Parent is PanelMatrix)
                {
                    IObject objRecord = (IObject)Parent;
                    // The walk continues past nested panels and matrices until a BoardSide is
                    // found or a null Parent ends the chain; e.g. for this panel in a matrix under
                    // another panel whose matrix sits under a BoardSide, the outer panel is passed
                    // and the BoardSide is returned.
                    while (objRecord != null)
                    {
                        // Moves up before testing, so the matrix itself is never tested and the
                        // first candidate is the matrix's parent.
                        objRecord = objRecord.Parent;
                        if (objRecord is BoardSide)
                        {
                            return (BoardSide)objRecord;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Used to determine if Panel is hidden.
        /// </summary>
        public bool IsHidden
        {
            // The hidden flag lives only in the local field; neither accessor calls the service,
            // so it is not sent over the channel by this property.
            get 
            {
                return _bIsHidden;
            }
            set
            {
                _bIsHidden = value;
            }
        }

        /// <summary>
        /// Return Panel owner of the Panel.  Panel can only
        /// be owned by a Panel or nothing.  Panel
        /// objects own a Panel in their PanelMatrix.
        /// </summary>
        public Panel PanelOwner
        {
            get
            {
                // As with BoardSideOwner, a panel not directly inside a PanelMatrix has no Panel
                // owner and gets null.
                if (Parent is PanelMatrix)
                {
                    IObject objRecord = (IObject)Parent;
                    // Stops at the first Panel above the matrix, so the nearest enclosing panel is
                    // returned; a top-level panel gets null only after the whole Parent chain has
                    // been walked.
                    while (objRecord != null)
                    {
                        // Steps up before testing, so the walk starts from the matrix's parent
                        // rather than the matrix.
                        objRecord = objRecord.Parent;
                        if (objRecord is Panel)
                        {
                            return (Panel)objRecord;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// This property returns a fullname with order of hierarchy, starting at Part:
        /// 'PanelMatrix\Panel' will be returned.
        /// </summary>
        [Obsolete("This property is an editor only property and only works correctly in the SIPLACE Pro Desk")]
        public String FullHeirarchyName
        {
            get
            {
                // The path starts from this panel's name and ancestors are prepended; for panel P2
                // in matrix M2 owned by panel P1 in matrix M1 owned by BoardSide B, the text grows
                // P2, M2\P2, P1\M2\P2, M1\P1\M2\P2, B\M1\P1\M2\P2.
                StringBuilder sbFullHeirarchyName = new StringBuilder(this.Name);
                // If the direct parent is not a PanelMatrix, the loop is skipped and only this
                // panel's name is returned.
                PanelMatrix matRecord = Parent as PanelMatrix;
                while (matRecord != null)
                {
                    sbFullHeirarchyName.Insert(0, matRecord.Name + @"\");
                    // A matrix without a parent ends the path at the matrix name, which also
                    // avoids dereferencing a null Parent below.
                    if (matRecord.Parent == null) break;
                    // The owner is looked up two levels above the matrix, skipping the object
                    // directly between the matrix and its owning panel or board side.
                    Panel pnlRecord = matRecord.Parent.Parent as Panel;
                    if (pnlRecord != null)
                    {
                        sbFullHeirarchyName.Insert(0, pnlRecord.Name + @"\");
                        // Continues upward with the outer panel's own matrix; if that panel's
                        // parent is not a PanelMatrix, the loop ends after adding the panel's
                        // name.
                        matRecord = pnlRecord.Parent as PanelMatrix;
                    }
                    else if (matRecord.Parent.Parent is BoardSide)
                    {
                        // A BoardSide is the top of the path, so its name is added and the walk
                        // stops.
                        sbFullHeirarchyName.Insert(0, ((BoardSide)matRecord.Parent.Parent).Name + @"\");
                        break;
                    }
                    else
                    {
                        // Any other owner, or none two levels up, ends the path without adding a
                        // name.
                        break;
                    }
                }
                return sbFullHeirarchyName.ToString();
            }
        }

        /// <summary>
        /// Assign the row of matrix where the panel is positioned
        /// </summary>
        [Model(false)]
        [Obsolete("This property is a SIPLACE Pro Desk only property")]
        public int MatrixRow
        {
            get
            {
                // Stays 0 when every attempt fails with a communication or socket error, so a 0
                // result does not by itself show that the row is 0.
                int result = 0;
                // Here the header increments rc as well, and rc is also passed by ref to the
                // helpers, so each failed pass consumes the header's step plus any change the
                // helpers make.
                for (int rc = 0; rc < SessionInstance.MaxNumberOfRetryAttempts; rc++)
                {
                    try
                    {
                        // When the service is flagged down outside initialization, this pass
                        // checks liveness instead of reading the row.
                        if ((SessionInstance.IsServiceAlive == false)
                                    && (this.SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rc);
                        }
                        else
                        {
                            // The row is read from the service on every access, identified by OID,
                            // ParentId and ServerObjectId; no value is cached here.
                            result = GetChannel().get_MatrixRow(OID, ParentId, ServerObjectId);
                            // A successful read marks the service alive, then break returns the
                            // fetched row.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException cex)
                    {
                        // Communication errors are handed to the helper with rc by ref and the
                        // read is retried while attempts remain.
                        ReliableChannelHelper.HandleCommunicationError(ref rc, (Exception)cex, SessionInstance);
                    }
                    catch (SocketException sockEx)
                    {
                        // Socket errors are retried the same way.
                        ReliableChannelHelper.HandleCommunicationError(ref rc, (Exception)sockEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown, so the getter returns no
                        // value in that case.
                        Logger.DoLog("Panel:int MatrixRow: Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return result;
            }
            set
            {
                // Unlike the getter, the write runs inside a TransactionScope, which is committed
                // after the loop ends without an escaping exception.
                using (TransactionScope objTransactionScope = new TransactionScope(this.SessionInstance))
                {
                    // rc advances in the header and can also change through the by-ref helper
                    // calls.
                    for (int rc = 0; rc < SessionInstance.MaxNumberOfRetryAttempts; rc++)
                    {
                        try
                        {
                            // A down flag outside initialization sends this pass to the liveness
                            // check instead of the write.
                            if ((SessionInstance.IsServiceAlive == false)
                                    && (this.SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rc);
                            }
                            else
                            {
                                // The new row is written to the service with the same OID,
                                // ParentId and ServerObjectId triple the getter uses.
                                GetChannel().set_MatrixRow(this.OID, this.ParentId, this.ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                // Marks the service alive after the write succeeds and ends the
                                // retries.
                                break;
                            }
                        }
                        catch (CommunicationException cex)
                        {
                            // Communication errors go to the helper and the write is retried while
                            // attempts remain.
                            ReliableChannelHelper.HandleCommunicationError(ref rc, (Exception)cex, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            // Socket errors take the same retry path.
                            ReliableChannelHelper.HandleCommunicationError(ref rc, (Exception)sockEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown, leaving the scope without
                            // Commit.
                            Logger.DoLog("Panel:int MatrixRow: Got exception!", Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    // Commits after a successful write and also after the attempts run out without
                    // an exception.
                    objTransactionScope.Commit();
                }
            }
        }
        #endregion

    }
}
