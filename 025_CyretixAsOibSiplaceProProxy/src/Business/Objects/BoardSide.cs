/*
 * Client-side proxy for a board side: its constructors fill a service data contract from optional
 * arguments, ask the remote service to create the object from that data, and load the reply into
 * the proxy through LoadData. A null argument is skipped, so the contract keeps its own initial
 * value for that member. Enum arguments are sent as integers, and list arguments are sent as their
 * OID. Creation runs inside a TransactionScope on the session and a retry loop. Communication and
 * socket failures go to ReliableChannelHelper, and any other exception is logged and rethrown.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using BoardOrientation = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardOrientation;
using BoardSideProductionSequence = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSideProductionSequence;
using BoardWeightClass = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardWeightClass;
using CoordSys = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys;
using Exception = System.Exception;
using Net = System.Net;
using PositionCorrectionMethod = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PositionCorrectionMethod;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Public interface of the BoardSide object.
    /// </summary>
    [Serializable]
    public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback
        , IProxy, IUndo
    {
        #region Fields

        /// <summary>
        /// Child lists and maps of the board side. None of these fields has an initializer, so each
        /// starts as null on a new instance.
        /// </summary>
        private FiducialList _fieldBarcodeFiducialList;
        private BoardDIB _fieldBoardDIB;
        /// <summary>
        /// Panel matrices keyed by string, held through the proxy dictionary type instead of a
        /// plain Dictionary.
        /// </summary>
        private DictionaryProxy<string, PanelMatrix> _fieldChildPanels;
        private FiducialList _fieldFiducialList;
        private FiducialList _fieldInkSpotList;
        private ListProxy<Barcode> _fieldBarcodes;
        /// <summary>
        /// Color is a struct, so with no initializer this field starts as Color.Empty rather than
        /// null.
        /// </summary>
        private Color _fieldColor;
        private GerberData _fieldGerberData;
        private SupportPinList _fieldSupportPinList;
        private ListProxy<ProcessAttribute> _fieldProcessAttributes;
        private FiducialList _fieldHeightMeasurementPoints;
        private ListProxy<VacuumToolSettings> _fieldVacuumToolList;
        private PlacementList _fieldPlacementList;

        #endregion Fields

        #region Properties

        #region Proxy OIDs

        /// <summary>
        /// The scalar defaults from here on are set by field initializers, which run before any
        /// constructor body, so they are in place before the service call.
        /// </summary>
        private string _fieldGlobalBarcodeFiducialRef = string.Empty;

        private double _fieldOffsetZeroPointX = 0;

        private double _fieldOffsetZeroPointY = 0;

        private bool _fieldOmit = false;

        /// <summary>
        /// Starts at Right0. The constructors send a coordinate system as its int value in
        /// CoordSys_Int, not as the enum itself.
        /// </summary>
        private CoordSys _fieldCoordSys = CoordSys.Right0;

        /// <summary>
        /// Starts at 0.25. Along with the warpage maximum of 1.5, it is one of only two non-zero
        /// numeric defaults in this block.
        /// </summary>
        private double _fieldStandoff = 0.25;

        private double _fieldPrintFrontLimit = 0;

        private double _fieldPrintRearLimit = 0;

        private string _fieldGlobalInkSpotRef = "";

        private bool _fieldTransparent = false;

        /// <summary>
        /// Starts at the enum member Value0. A caller's orientation is also sent as an int, in
        /// DefaultBoardOrientation_Int.
        /// </summary>
        private BoardOrientation _fieldDefaultBoardOrientation = BoardOrientation.Value0;

        private string _fieldGlobalDetectionInkSpotRef = "";

        private double _fieldInterferingEdgeZ = 0;

        private bool _fieldUseExtendedFiducialSet = false;

        /// <summary>
        /// Readonly Coupler: the reference is fixed when the object is built and can't be replaced,
        /// though the Coupler's own state may still change. The constructors pass the support pin
        /// list to the service by OID and don't touch this field.
        /// </summary>
        private readonly Coupler _fieldSupportPinListId = new Coupler();

        private bool _fieldWarpageMode = false;

        /// <summary>
        /// Starts at 1.5, the second non-zero numeric default here.
        /// </summary>
        private double _fieldWarpageMaximum = 1.5;

        private bool _fieldComponentShortageTracking = false;

        private bool _fieldBoardGrouping = false;

        private string _fieldProductGroupName = "";

        private string _fieldGroupGuid = "";

        /// <summary>
        /// Enum fields such as this one start at Undefined instead of a concrete member.
        /// </summary>
        private PositionCorrectionMethod _fieldCorrectionMethod = PositionCorrectionMethod.Undefined;

        private BoardSideProductionSequence _fieldProductionSequence = BoardSideProductionSequence.Undefined;

        private bool _fieldCountAsAssembledPCB = false;

        private BoardWeightClass _fieldBoardWeightClass = BoardWeightClass.Undefined;

        /// <summary>
        /// Plain int that starts at 0. A caller's value goes unchanged into
        /// FiducialMeasurementExpirationTime.
        /// </summary>
        private int _fieldFiducialMeasurementExpirationTime = 0;

        private bool _fieldBarcodeLocatedOnTheOtherSide = false;

        private bool _fieldEnforceMeasureOfHeightMeasurementPoints = false;

        #endregion Proxy OIDs

        /// <summary>
        /// The name sits outside the Proxy OIDs regions, unlike the other scalar fields.
        /// </summary>
        private string _fieldName = "";

        #region Proxy OIDs

        /// <summary>
        /// Second readonly Coupler, placed next to the placement list. The constructors send the
        /// placement list by OID and don't touch this Coupler.
        /// </summary>
        private readonly Coupler _fieldPlacementListId = new Coupler();

        #endregion Proxy OIDs

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructs the proxy. This constructor only works when connecting to one SPI adapter. Please use BoardSide(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BoardSide(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BoardSide(double? dOffsetZeroPointX, double? dOffsetZeroPointY, bool? bOmit, Color? objColor, CoordSys? objCoordSys, double? dStandoff, double? dPrintFrontLimit, double? dPrintRearLimit, string strGlobalInkSpotRef, bool? bTransparent, BoardOrientation? objDefaultBoardOrientation, string strGlobalDetectionInkSpotRef, double? dInterferingEdgeZ, bool? bUseExtendedFiducialSet, SupportPinList objSupportPinList, bool? bWarpageMode, double? dWarpageMaximum, bool? bComponentShortageTracking, bool? bBoardGrouping, string strProductGroupName, string strGroupGuid, PositionCorrectionMethod? objCorrectionMethod, BoardSideProductionSequence? objProductionSequence, bool? bCountAsAssembledPCB, BoardWeightClass? objBoardWeightClass, int? nFiducialMeasurementExpirationTime, bool? bBarcodeLocatedOnTheOtherSide, string strName, PlacementList objPlacementList)
        {
            // This constructor has no base(...) clause, so the parameterless base constructor runs
            // first. The debug message below is a single literal that names the parameters and
            // casts as text; no argument values are formatted into it.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardSide(dOffsetZeroPointX,dOffsetZeroPointY,bOmit,objColor,(DataContractBizTypes.CoordSys)(int)objCoordSys,dStandoff,dPrintFrontLimit,dPrintRearLimit,strGlobalInkSpotRef,bTransparent,(DataContractBizTypes.BoardOrientation)(int)objDefaultBoardOrientation,strGlobalDetectionInkSpotRef,dInterferingEdgeZ,bUseExtendedFiducialSet,objSupportPinList==null?0:objSupportPinList.OID,bWarpageMode,dWarpageMaximum,bComponentShortageTracking,bBoardGrouping,strProductGroupName,strGroupGuid,(DataContractBizTypes.PositionCorrectionMethod)(int)objCorrectionMethod,(DataContractBizTypes.BoardSideProductionSequence)(int)objProductionSequence,bCountAsAssembledPCB,(DataContractBizTypes.BoardWeightClass)(int)objBoardWeightClass,nFiducialMeasurementExpirationTime,bBarcodeLocatedOnTheOtherSide,strName,objPlacementList==null?0:objPlacementList.OID)");
            }
            // All creation work shares one TransactionScope on the session. The using block
            // disposes it on every exit path, but Commit is reached only when no exception escapes
            // the loop.
            using(var ts = new TransactionScope(SessionInstance))
            {
                // The loop header never advances i. Only ForceCheckAlive and
                // HandleCommunicationError receive i by reference, so they alone move it toward
                // MaxNumberOfRetryAttempts. A successful pass leaves through break instead.
                for (int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; ) 
                {
                    try
                    {
                        // If the session marks the service as down and is not initializing, no
                        // request is sent on this pass and the alive check runs instead. While
                        // IsInitializing is true, creation goes ahead even if IsServiceAlive is
                        // false.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // Service is probably not available. Check if it is alive and set up a reliable communication channel...
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            // Continue re-tests the loop bound with whatever value of i the alive
                            // check left. On the next pass IsServiceAlive is read again.
                            continue;
                        }
                        // A fresh contract object is built on every pass because it is declared
                        // inside the try. A retry therefore starts from the contract's initial
                        // values, not from a failed attempt.
                        var data = new Contracts.Data.Business.Objects.BoardSide();
                        // Each nullable argument is copied only when it has a value, so null means
                        // "not set". For example, dOffsetZeroPointX = 2.5 stores 2.5 in
                        // OffsetZeroPointX, while null leaves that member at whatever the new
                        // contract holds.
                        if (dOffsetZeroPointX.HasValue)
                        {
                            data.OffsetZeroPointX = dOffsetZeroPointX.Value;
                        }
                        if (dOffsetZeroPointY.HasValue)
                        {
                            data.OffsetZeroPointY = dOffsetZeroPointY.Value;
                        }
                        if (bOmit.HasValue)
                        {
                            data.Omit = bOmit.Value;
                        }
                        // Color? is a nullable struct here, so Color.Empty passed explicitly still
                        // counts as a value and is copied.
                        if (objColor.HasValue)
                        {
                            data.Color = objColor.Value;
                        }
                        if (objCoordSys.HasValue)
                        {
                            // The proxy-side CoordSys is cast to int and stored in CoordSys_Int.
                            // Both sides must therefore agree on the numeric values of the enum
                            // members.
                            data.CoordSys_Int = (int)objCoordSys.Value;
                        }
                        if (dStandoff.HasValue)
                        {
                            data.Standoff = dStandoff.Value;
                        }
                        if (dPrintFrontLimit.HasValue)
                        {
                            data.PrintFrontLimit = dPrintFrontLimit.Value;
                        }
                        if (dPrintRearLimit.HasValue)
                        {
                            data.PrintRearLimit = dPrintRearLimit.Value;
                        }
                        // Strings use a null check instead of HasValue. Null leaves the member
                        // unset, and any non-null string is copied as given.
                        if (strGlobalInkSpotRef != null)
                        {
                            data.GlobalInkSpotRef = strGlobalInkSpotRef;
                        }
                        if (bTransparent.HasValue)
                        {
                            data.Transparent = bTransparent.Value;
                        }
                        if (objDefaultBoardOrientation.HasValue)
                        {
                            data.DefaultBoardOrientation_Int = (int)objDefaultBoardOrientation.Value;
                        }
                        if (strGlobalDetectionInkSpotRef != null)
                        {
                            data.GlobalDetectionInkSpotRef = strGlobalDetectionInkSpotRef;
                        }
                        if (dInterferingEdgeZ.HasValue)
                        {
                            data.InterferingEdgeZ = dInterferingEdgeZ.Value;
                        }
                        if (bUseExtendedFiducialSet.HasValue)
                        {
                            data.UseExtendedFiducialSet = bUseExtendedFiducialSet.Value;
                        }
                        // Object references cross the service boundary only as their OID, never as
                        // the proxy object. A null list leaves SupportPinList in the contract as
                        // it was.
                        if (objSupportPinList != null)
                        {
                            data.SupportPinList = objSupportPinList.OID;
                        }
                        if (bWarpageMode.HasValue)
                        {
                            data.WarpageMode = bWarpageMode.Value;
                        }
                        if (dWarpageMaximum.HasValue)
                        {
                            data.WarpageMaximum = dWarpageMaximum.Value;
                        }
                        if (bComponentShortageTracking.HasValue)
                        {
                            data.ComponentShortageTracking = bComponentShortageTracking.Value;
                        }
                        if (bBoardGrouping.HasValue)
                        {
                            data.BoardGrouping = bBoardGrouping.Value;
                        }
                        if (strProductGroupName != null)
                        {
                            data.ProductGroupName = strProductGroupName;
                        }
                        if (strGroupGuid != null)
                        {
                            data.GroupGuid = strGroupGuid;
                        }
                        // The same int conversion as CoordSys applies to the correction method,
                        // production sequence and weight class below.
                        if (objCorrectionMethod.HasValue)
                        {
                            data.CorrectionMethod_Int = (int)objCorrectionMethod.Value;
                        }
                        if (objProductionSequence.HasValue)
                        {
                            data.ProductionSequence_Int = (int)objProductionSequence.Value;
                        }
                        if (bCountAsAssembledPCB.HasValue)
                        {
                            data.CountAsAssembledPCB = bCountAsAssembledPCB.Value;
                        }
                        if (objBoardWeightClass.HasValue)
                        {
                            data.BoardWeightClass_Int = (int)objBoardWeightClass.Value;
                        }
                        if (nFiducialMeasurementExpirationTime.HasValue)
                        {
                            data.FiducialMeasurementExpirationTime = nFiducialMeasurementExpirationTime.Value;
                        }
                        if (bBarcodeLocatedOnTheOtherSide.HasValue)
                        {
                            data.BarcodeLocatedOnTheOtherSide = bBarcodeLocatedOnTheOtherSide.Value;
                        }
                        // The name follows the string rule: it is copied only when non-null.
                        if (strName != null)
                        {
                            data.Name = strName;
                        }
                        // Like the support pin list, the placement list is sent by OID only when a
                        // list is given.
                        if (objPlacementList != null)
                        {
                            data.PlacementList = objPlacementList.OID;
                        }
                        // GetChannel supplies the service channel, and CreateWithInitialData
                        // creates the object from the contract. The reply is passed to LoadData.
                        // If either call throws, control goes to the catch blocks and
                        // IsServiceAlive is not changed.
                        LoadData(GetChannel().CreateWithInitialData(data));
                        // Reaching this line means the service answered, so the session flag is
                        // set. Later calls then skip the alive check at the top of their own
                        // loops.
                        SessionInstance.IsServiceAlive = true;
                        // Leaves the retry loop after the first successful creation, so Commit
                        // follows.
                        break;
                    }
                    catch (global::System.ServiceModel.CommunicationException e)
                    {
                        // WCF communication failures are handed to the helper with i by reference.
                        // The loop then runs another pass unless i has reached the retry limit.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (Net.Sockets.SocketException e)
                    {
                        // Socket errors take the same retry path as communication errors.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    } 
                    catch (Exception ex)
                    {
                        // Any other exception is logged at RUNTIME level with a fixed signature
                        // string, then rethrown. It is not retried.
                        Logger.DoLog("BoardSide(double? dOffsetZeroPointX,double? dOffsetZeroPointY,bool? bOmit,System.Drawing.Color? objColor,ProxyBizTypes.CoordSys? objCoordSys,double? dStandoff,double? dPrintFrontLimit,double? dPrintRearLimit,string strGlobalInkSpotRef,bool? bTransparent,ProxyBizTypes.BoardOrientation? objDefaultBoardOrientation,string strGlobalDetectionInkSpotRef,double? dInterferingEdgeZ,bool? bUseExtendedFiducialSet,ProxyBiz.SupportPinList objSupportPinList,bool? bWarpageMode,double? dWarpageMaximum,bool? bComponentShortageTracking,bool? bBoardGrouping,string strProductGroupName,string strGroupGuid,ProxyBizTypes.PositionCorrectionMethod? objCorrectionMethod,ProxyBizTypes.BoardSideProductionSequence? objProductionSequence,bool? bCountAsAssembledPCB,ProxyBizTypes.BoardWeightClass? objBoardWeightClass,int? nFiducialMeasurementExpirationTime,bool? bBarcodeLocatedOnTheOtherSide,string strName,ProxyBiz.PlacementList objPlacementList): Got exception!", Logger.LogLevel.RUNTIME, ex);
                        // The bare throw keeps the original exception and stack trace. Because it
                        // leaves the using block, ts.Commit is skipped.
                        throw;
                    }
                }
                // Runs once the loop has ended without an exception escaping it.
                ts.Commit();
            }
        }

        /// <summary>
        /// Constructs the proxy.
        /// </summary>
        public BoardSide(double? dOffsetZeroPointX, double? dOffsetZeroPointY, bool? bOmit, Color? objColor, CoordSys? objCoordSys, double? dStandoff, double? dPrintFrontLimit, double? dPrintRearLimit, string strGlobalInkSpotRef, bool? bTransparent, BoardOrientation? objDefaultBoardOrientation, string strGlobalDetectionInkSpotRef, double? dInterferingEdgeZ, bool? bUseExtendedFiducialSet, SupportPinList objSupportPinList, bool? bWarpageMode, double? dWarpageMaximum, bool? bComponentShortageTracking, bool? bBoardGrouping, string strProductGroupName, string strGroupGuid, PositionCorrectionMethod? objCorrectionMethod, BoardSideProductionSequence? objProductionSequence, bool? bCountAsAssembledPCB, BoardWeightClass? objBoardWeightClass, int? nFiducialMeasurementExpirationTime, bool? bBarcodeLocatedOnTheOtherSide, string strName, PlacementList objPlacementList, Session session)
            : base(session)
        {
            // This constructor passes session to base(session); its creation steps below match the
            // constructor above step for step. Its debug message likewise names the parameters as
            // plain text.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BoardSide(dOffsetZeroPointX,dOffsetZeroPointY,bOmit,objColor,(DataContractBizTypes.CoordSys)(int)objCoordSys,dStandoff,dPrintFrontLimit,dPrintRearLimit,strGlobalInkSpotRef,bTransparent,(DataContractBizTypes.BoardOrientation)(int)objDefaultBoardOrientation,strGlobalDetectionInkSpotRef,dInterferingEdgeZ,bUseExtendedFiducialSet,objSupportPinList==null?0:objSupportPinList.OID,bWarpageMode,dWarpageMaximum,bComponentShortageTracking,bBoardGrouping,strProductGroupName,strGroupGuid,(DataContractBizTypes.PositionCorrectionMethod)(int)objCorrectionMethod,(DataContractBizTypes.BoardSideProductionSequence)(int)objProductionSequence,bCountAsAssembledPCB,(DataContractBizTypes.BoardWeightClass)(int)objBoardWeightClass,nFiducialMeasurementExpirationTime,bBarcodeLocatedOnTheOtherSide,strName,objPlacementList==null?0:objPlacementList.OID)");
            }
            // Same scope rule as above: Commit only after the loop ends without an escaping
            // exception, and disposal on every path.
            using(var ts = new TransactionScope(SessionInstance))
            {
                // i is changed only through the ref calls to ReliableChannelHelper, never by the
                // loop header.
                for (int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; ) 
                {
                    try
                    {
                        // The send is skipped while the service is flagged as down, except while
                        // the session is initializing.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // Service is probably not available. Check if it is alive and set up a reliable communication channel...
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            // Goes back to the bound check with the value of i the alive check
                            // produced.
                            continue;
                        }
                        // A new contract is made on each attempt, so values from a failed pass are
                        // not reused.
                        var data = new Contracts.Data.Business.Objects.BoardSide();
                        // A null nullable argument leaves the contract member untouched; a value
                        // is copied as is.
                        if (dOffsetZeroPointX.HasValue)
                        {
                            data.OffsetZeroPointX = dOffsetZeroPointX.Value;
                        }
                        if (dOffsetZeroPointY.HasValue)
                        {
                            data.OffsetZeroPointY = dOffsetZeroPointY.Value;
                        }
                        if (bOmit.HasValue)
                        {
                            data.Omit = bOmit.Value;
                        }
                        if (objColor.HasValue)
                        {
                            data.Color = objColor.Value;
                        }
                        if (objCoordSys.HasValue)
                        {
                            // The enum is sent as its int value in CoordSys_Int.
                            data.CoordSys_Int = (int)objCoordSys.Value;
                        }
                        if (dStandoff.HasValue)
                        {
                            data.Standoff = dStandoff.Value;
                        }
                        if (dPrintFrontLimit.HasValue)
                        {
                            data.PrintFrontLimit = dPrintFrontLimit.Value;
                        }
                        if (dPrintRearLimit.HasValue)
                        {
                            data.PrintRearLimit = dPrintRearLimit.Value;
                        }
                        // Strings are copied only when non-null.
                        if (strGlobalInkSpotRef != null)
                        {
                            data.GlobalInkSpotRef = strGlobalInkSpotRef;
                        }
                        if (bTransparent.HasValue)
                        {
                            data.Transparent = bTransparent.Value;

                        }
                        if (objDefaultBoardOrientation.HasValue)
                        {
                            data.DefaultBoardOrientation_Int = (int)objDefaultBoardOrientation.Value;
                        }
                        if (strGlobalDetectionInkSpotRef != null)
                        {
                            data.GlobalDetectionInkSpotRef = strGlobalDetectionInkSpotRef;
                        }
                        if (dInterferingEdgeZ.HasValue)
                        {
                            data.InterferingEdgeZ = dInterferingEdgeZ.Value;
                        }
                        if (bUseExtendedFiducialSet.HasValue)
                        {
                            data.UseExtendedFiducialSet = bUseExtendedFiducialSet.Value;
                        }
                        if (objSupportPinList != null)
                        {
                            // The support pin list is sent by OID; null leaves the member unset.
                            data.SupportPinList = objSupportPinList.OID;
                        }
                        if (bWarpageMode.HasValue)
                        {
                            data.WarpageMode = bWarpageMode.Value;
                        }
                        if (dWarpageMaximum.HasValue)
                        {
                            data.WarpageMaximum = dWarpageMaximum.Value;
                        }
                        if (bComponentShortageTracking.HasValue)
                        {
                            data.ComponentShortageTracking = bComponentShortageTracking.Value;
                        }
                        if (bBoardGrouping.HasValue)
                        {
                            data.BoardGrouping = bBoardGrouping.Value;
                        }
                        if (strProductGroupName != null)
                        {
                            data.ProductGroupName = strProductGroupName;
                        }
                        if (strGroupGuid != null)
                        {
                            data.GroupGuid = strGroupGuid;
                        }
                        if (objCorrectionMethod.HasValue)
                        {
                            // Correction method, production sequence and weight class are each
                            // cast to int before sending.
                            data.CorrectionMethod_Int = (int)objCorrectionMethod.Value;
                        }
                        if (objProductionSequence.HasValue)
                        {
                            data.ProductionSequence_Int = (int)objProductionSequence.Value;
                        }
                        if (bCountAsAssembledPCB.HasValue)
                        {
                            data.CountAsAssembledPCB = bCountAsAssembledPCB.Value;
                        }
                        if (objBoardWeightClass.HasValue)
                        {
                            data.BoardWeightClass_Int = (int)objBoardWeightClass.Value;
                        }
                        if (nFiducialMeasurementExpirationTime.HasValue)
                        {
                            data.FiducialMeasurementExpirationTime = nFiducialMeasurementExpirationTime.Value;
                        }
                        if (bBarcodeLocatedOnTheOtherSide.HasValue)
                        {
                            data.BarcodeLocatedOnTheOtherSide = bBarcodeLocatedOnTheOtherSide.Value;
                        }
                        if (strName != null)
                        {
                            data.Name = strName;
                        }
                        if (objPlacementList != null)
                        {
                            // The placement list is sent by OID when one is given.
                            data.PlacementList = objPlacementList.OID;
                        }
                        // Creates the object on the service and loads the returned data into this
                        // proxy. Failures are routed to the catch blocks below.
                        LoadData(GetChannel().CreateWithInitialData(data));
                        // Marks the session's service as reachable after a successful reply.
                        SessionInstance.IsServiceAlive = true;
                        // Leaves the loop after success so that Commit runs.
                        break;
                    }
                    catch (global::System.ServiceModel.CommunicationException e)
                    {
                        // Communication errors adjust i through the helper, and the loop tries
                        // again while i is under the limit.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    }
                    catch (Net.Sockets.SocketException e)
                    {
                        // Socket errors are treated like communication errors.
                        ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                    } 
                    catch (Exception ex)
                    {
                        // Unexpected exceptions are logged at RUNTIME level with this overload's
                        // signature, including the session parameter.
                        Logger.DoLog("BoardSide(double? dOffsetZeroPointX,double? dOffsetZeroPointY,bool? bOmit,System.Drawing.Color? objColor,ProxyBizTypes.CoordSys? objCoordSys,double? dStandoff,double? dPrintFrontLimit,double? dPrintRearLimit,string strGlobalInkSpotRef,bool? bTransparent,ProxyBizTypes.BoardOrientation? objDefaultBoardOrientation,string strGlobalDetectionInkSpotRef,double? dInterferingEdgeZ,bool? bUseExtendedFiducialSet,ProxyBiz.SupportPinList objSupportPinList,bool? bWarpageMode,double? dWarpageMaximum,bool? bComponentShortageTracking,bool? bBoardGrouping,string strProductGroupName,string strGroupGuid,ProxyBizTypes.PositionCorrectionMethod? objCorrectionMethod,ProxyBizTypes.BoardSideProductionSequence? objProductionSequence,bool? bCountAsAssembledPCB,ProxyBizTypes.BoardWeightClass? objBoardWeightClass,int? nFiducialMeasurementExpirationTime,bool? bBarcodeLocatedOnTheOtherSide,string strName,ProxyBiz.PlacementList objPlacementList, ProxyArch.Session session): Got exception!", Logger.LogLevel.RUNTIME, ex);
                        // Rethrows unchanged and skips Commit, leaving the scope to be disposed by
                        // the using block.
                        throw;
                    }
                }
                // Commits the scope after the loop ends without an escaping exception.
                ts.Commit();
            }
        }

        /// <summary>
        /// DEPRECATED
        /// </summary>
        [Obsolete]
        public BoardSide(double? dOffsetZeroPointX, double? dOffsetZeroPointY, bool? bOmit, PlacementList objPlacementList, Color? objColor, CoordSys? objCoordSys, double? dStandoff, double? dPrintFrontLimit, double? dPrintRearLimit, string strGlobalInkSpotRef, bool? bTransparent, BoardOrientation? objDefaultBoardOrientation, string strGlobalDetectionInkSpotRef, double? dInterferingEdgeZ, string strGlobalBarcodeFiducialRef, bool? bUseExtendedFiducialSet, string strName)
            : this(dOffsetZeroPointX, dOffsetZeroPointY, bOmit, objColor, objCoordSys, dStandoff, dPrintFrontLimit, dPrintRearLimit, strGlobalInkSpotRef, bTransparent, objDefaultBoardOrientation, strGlobalDetectionInkSpotRef, dInterferingEdgeZ, bUseExtendedFiducialSet, null, null, null, null, null, null, null, null, null, null, null, null, null, strName, objPlacementList)
        {
        }

        #endregion
    }
}
