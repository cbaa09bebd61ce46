/*
 * Client-side proxy for a station setup whose constructors create the object on a remote service
 * and load the reply into this instance. Each constructor with a body copies only its non-null
 * arguments into a contract data object, sends it through GetChannel().CreateWithInitialData, and
 * hands the returned data to LoadData. That call runs inside a TransactionScope on SessionInstance
 * and a retry loop bounded by the session's MaxNumberOfRetryAttempts. Communication and socket
 * failures go to ReliableChannelHelper, and any other exception is logged and rethrown. Shorter
 * overloads forward to longer ones, passing null for the omitted pre-pick mode and periodic
 * fiducial measurement arguments so those values are never sent. Every overload without a Session
 * argument is marked obsolete.
 */
#region namespaces

using System;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

#endregion namespaces

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [Serializable()]
    public sealed partial class StationSetup : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {

                #region data members

        /// <summary>
        /// Readonly, so the same Coupler instance stays bound to this object for its whole
        /// lifetime, next to the _fieldPCBCamera reference below.
        /// </summary>
        private readonly Coupler _fieldPCBCameraId = new Coupler();
		/// <summary>
		/// Field initializers run before any constructor body, so these defaults, such as
		/// EndOfCluster starting as true while the other flags start as false, are in place before
		/// LoadData is called.
		/// </summary>
		private bool _fieldEndOfCluster = true;
        /// <summary>
        /// Readonly Coupler paired with the _fieldBarcodeSystem reference, kept as one instance for
        /// the object's lifetime.
        /// </summary>
        private readonly Coupler _fieldBarcodeSystemId = new Coupler();
		private bool _fieldWhisperDownTheMachine = false;
		private bool _fieldSlowConveyorMode = false;
		private bool _fieldOmitStation = false;
		private bool _fieldHeavyBoardConveyorMode = false;
		private string _fieldSoftwareVersion = "";
		/// <summary>
		/// Enum-typed fields start at explicit members instead of the enum's zero value, for
		/// example ExactPosition here and Undefined for the placement distribution mode.
		/// </summary>
		private ArbitrarySetupMode _fieldArbitrarySetupMode = ArbitrarySetupMode.ExactPosition;
		private bool _fieldIsSupportPinModuleActive = false;
		private ComponentPlacementDistributionMode _fieldPlacementDistributionMode = ComponentPlacementDistributionMode.Undefined;
		private StationPrePickMode _fieldPrePickMode = StationPrePickMode.Default;
		private bool _fieldActivatePeriodicFiducialMeasurement = false;
		private StationTopologyConfiguration _fieldStationTopologyConfiguration = StationTopologyConfiguration.Standard;
		/// <summary>
		/// Has no initializer, so it stays null until something assigns it; the constructors in
		/// this file never touch it directly.
		/// </summary>
		private DictionaryProxy<Business.Objects.Location, Business.Objects.StationLocation> _fieldStationLocations;
        private VisionSystem _fieldVisionSystem;
        private CameraType _fieldPCBCamera;
        private Scanner _fieldBarcodeSystem;
		/// <summary>
		/// Like the station locations dictionary, this has no initializer and is null until
		/// assigned elsewhere.
		/// </summary>
		private DictionaryProxy<PlacingArea, SPIPlacingArea> _fieldPlacingAreas;
		private StationConveyorSystemSetup _fieldStationConveyorSystemSetup;

                #endregion data members

                #region construction and destruction

		/// <summary>
		/// Creates the station setup through the session resolved by the base class's parameterless
		/// construction. A null argument means "not specified": the matching property of the
		/// contract object is simply left at its own default.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, ComponentPlacementDistributionMode? objPlacementDistributionMode, StationPrePickMode? objPrePickMode, bool? bActivatePeriodicFiducialMeasurement, StationTopologyConfiguration? objStationTopologyConfiguration)
        {
			// The entry message is a fixed string, and it is only written when debug logging is
			// enabled.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationSetup(objVisionSystem==null?0:objVisionSystem.OID,objPCBCamera==null?0:objPCBCamera.OID,bEndOfCluster,objBarcodeSystem==null?0:objBarcodeSystem.OID,bWhisperDownTheMachine,bSlowConveyorMode,bOmitStation,bHeavyBoardConveyorMode,strSoftwareVersion,(DataContractBizTypes.ArbitrarySetupMode)(int)objArbitrarySetupMode,bIsSupportPinModuleActive,(DataContractBizTypes.ComponentPlacementDistributionMode)(int)objPlacementDistributionMode,(DataContractBizTypes.StationPrePickMode)(int)objPrePickMode,bActivatePeriodicFiducialMeasurement,(DataContractBizTypes.StationTopologyConfiguration)(int)objStationTopologyConfiguration)");
			}
            // The transaction wraps the whole retry loop, so a successful create is only committed
            // once the loop has been left.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                // Counts attempts for this one create call. It starts at zero, so a
                // MaxNumberOfRetryAttempts of zero or less means the body never runs and no
                // request is sent.
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
						// When the service is marked down and the session is not still
						// initializing, no request is sent. ForceCheckAlive receives retryCount by
						// ref, so it can advance the count that bounds the loop. The continue then
						// skips the create call and re-tests the loop condition.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							continue;
						}
						// A fresh contract object is built on every attempt, so a retried request
						// carries only this call's arguments.
						var objInitialData = new Contracts.Data.Business.Objects.StationSetup();
						// The vision system is sent as a nested contract object carrying only its
						// OID. The camera and barcode system below are sent as bare OIDs instead.
						if (objVisionSystem != null) {
							objInitialData.VisionSystem = new SiplacePro.Contracts.Data.Business.Objects.VisionSystem()
							{
								OID = objVisionSystem.OID
							};
						}
						if (objPCBCamera != null) {
							objInitialData.PCBCamera = objPCBCamera.OID;
						}
                        // Nullable flags are copied through .Value only when present, so a null
                        // keeps the contract's own default instead of forcing false.
                        if (bEndOfCluster != null) {
							objInitialData.EndOfCluster = bEndOfCluster.Value;
						}
						if (objBarcodeSystem != null) {
							objInitialData.BarcodeSystem = objBarcodeSystem.OID;
						}
                        if (bWhisperDownTheMachine != null) {
							objInitialData.WhisperDownTheMachine = bWhisperDownTheMachine.Value;
						}
                        if (bSlowConveyorMode != null) {
							objInitialData.SlowConveyorMode = bSlowConveyorMode.Value;
						}
                        if (bOmitStation != null) {
							objInitialData.OmitStation = bOmitStation.Value;
						}
                        if (bHeavyBoardConveyorMode != null) {
							objInitialData.HeavyBoardConveyorMode = bHeavyBoardConveyorMode.Value;
						}
                        // A null string is skipped, but an empty string is sent as given.
                        if (strSoftwareVersion != null) {
							objInitialData.SoftwareVersion = strSoftwareVersion;
						}
                        if (objArbitrarySetupMode != null) {
							// Enum arguments are cast to int and stored in the _Int properties of
							// the contract object. For example, an ArbitrarySetupMode value goes
							// out as its integer value, not as the enum.
							objInitialData.ArbitrarySetupMode_Int = (int)objArbitrarySetupMode.Value;
						}
                        if (bIsSupportPinModuleActive != null) {
							objInitialData.IsSupportPinModuleActive = bIsSupportPinModuleActive.Value;
						}
                        if (objPlacementDistributionMode != null) {
							objInitialData.PlacementDistributionMode_Int = (int)objPlacementDistributionMode.Value;
						}
                        if (objPrePickMode != null) {
							objInitialData.PrePickMode_Int = (int)objPrePickMode.Value;
						}
                        if (bActivatePeriodicFiducialMeasurement != null) {
							objInitialData.ActivatePeriodicFiducialMeasurement = bActivatePeriodicFiducialMeasurement.Value;
						}
                        if (objStationTopologyConfiguration != null) {
							objInitialData.StationTopologyConfiguration_Int = (int)objStationTopologyConfiguration.Value;
						}
						// The create request and the load are in the same try block. If LoadData
						// throws a communication or socket error, it is handled like a failed
						// request and the loop may send another create.
						LoadData(GetChannel().CreateWithInitialData(objInitialData));
						// Marks the session as reachable after a successful round trip, so later
						// calls skip the ForceCheckAlive branch.
						SessionInstance.IsServiceAlive = true;
						// Leaves the retry loop so the transaction can be committed. Without this
						// break the object would be created again on the next iteration.
						break;
					}
                    catch (CommunicationException eCom)
                    {
						// HandleCommunicationError gets retryCount by ref and decides how the
						// count moves; the loop then tries again if the count is still below the
						// limit.
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, eCom, SessionInstance);
					}
                    catch (SocketException eCom)
                    {
						// Socket errors are routed to the same handler as communication errors and
						// so share one retry budget.
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, eCom, SessionInstance);
					}
					catch (Exception e)
					{
						// Any other exception is logged at Error level together with the signature
						// of this overload.
						Logger.DoLog("StationSetup(ProxyBiz.VisionSystem objVisionSystem,ProxyBiz.CameraType objPCBCamera,bool? bEndOfCluster,ProxyBiz.Scanner objBarcodeSystem,bool? bWhisperDownTheMachine,bool? bSlowConveyorMode,bool? bOmitStation,bool? bHeavyBoardConveyorMode,string strSoftwareVersion,ProxyBizTypes.ArbitrarySetupMode? objArbitrarySetupMode,bool? bIsSupportPinModuleActive,ProxyBizTypes.ComponentPlacementDistributionMode? objPlacementDistributionMode,ProxyBizTypes.StationPrePickMode? objPrePickMode,bool? bActivatePeriodicFiducialMeasurement,ProxyBizTypes.StationTopologyConfiguration? objStationTopologyConfiguration): Got exception!", Logger.LogLevel.Error, e);
						// The bare throw keeps the original stack trace. Leaving the using block
						// this way disposes the transaction without calling Commit.
						throw;
					}
				}
                // Reached whenever the loop ends, either through the break after a successful load
                // or because retryCount reached MaxNumberOfRetryAttempts.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Same create-and-load sequence as the obsolete overload above, but the caller's session
        /// is passed to the base constructor. SessionInstance, and with it the channel, retry limit
        /// and transaction, therefore belong to that session.
        /// </summary>
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, ComponentPlacementDistributionMode? objPlacementDistributionMode, StationPrePickMode? objPrePickMode, bool? bActivatePeriodicFiducialMeasurement, StationTopologyConfiguration? objStationTopologyConfiguration, Session session): base(session)
        {
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationSetup(objVisionSystem==null?0:objVisionSystem.OID,objPCBCamera==null?0:objPCBCamera.OID,bEndOfCluster,objBarcodeSystem==null?0:objBarcodeSystem.OID,bWhisperDownTheMachine,bSlowConveyorMode,bOmitStation,bHeavyBoardConveyorMode,strSoftwareVersion,(DataContractBizTypes.ArbitrarySetupMode)(int)objArbitrarySetupMode,bIsSupportPinModuleActive,(DataContractBizTypes.ComponentPlacementDistributionMode)(int)objPlacementDistributionMode,(DataContractBizTypes.StationPrePickMode)(int)objPrePickMode,bActivatePeriodicFiducialMeasurement,(DataContractBizTypes.StationTopologyConfiguration)(int)objStationTopologyConfiguration)");
			}
            // The transaction is opened on the session supplied through base(session), not on a
            // shared one.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
						// An initializing session is let through even while IsServiceAlive is
						// false, so the create request can be sent during session start-up.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							continue;
						}
						// Built anew for each attempt, as in the overload above; only non-null
						// arguments below are copied into it.
						var objInitialData = new Contracts.Data.Business.Objects.StationSetup();
						if (objVisionSystem != null) {
							objInitialData.VisionSystem = new SiplacePro.Contracts.Data.Business.Objects.VisionSystem()
							{
								OID = objVisionSystem.OID
							};
						}
						if (objPCBCamera != null) {
							objInitialData.PCBCamera = objPCBCamera.OID;
						}
                        if (bEndOfCluster != null) {
							objInitialData.EndOfCluster = bEndOfCluster.Value;
						}
						if (objBarcodeSystem != null) {
							objInitialData.BarcodeSystem = objBarcodeSystem.OID;
						}
                        if (bWhisperDownTheMachine != null) {
							objInitialData.WhisperDownTheMachine = bWhisperDownTheMachine.Value;
						}
                        if (bSlowConveyorMode != null) {
							objInitialData.SlowConveyorMode = bSlowConveyorMode.Value;
						}
                        if (bOmitStation != null) {
							objInitialData.OmitStation = bOmitStation.Value;
						}
                        if (bHeavyBoardConveyorMode != null) {
							objInitialData.HeavyBoardConveyorMode = bHeavyBoardConveyorMode.Value;
						}
                        if (strSoftwareVersion != null) {
							objInitialData.SoftwareVersion = strSoftwareVersion;
						}
                        if (objArbitrarySetupMode != null) {
							objInitialData.ArbitrarySetupMode_Int = (int)objArbitrarySetupMode.Value;
						}
                        if (bIsSupportPinModuleActive != null) {
							objInitialData.IsSupportPinModuleActive = bIsSupportPinModuleActive.Value;
						}
                        if (objPlacementDistributionMode != null) {
							objInitialData.PlacementDistributionMode_Int = (int)objPlacementDistributionMode.Value;
						}
                        if (objPrePickMode != null) {
							objInitialData.PrePickMode_Int = (int)objPrePickMode.Value;
						}
                        if (bActivatePeriodicFiducialMeasurement != null) {
							objInitialData.ActivatePeriodicFiducialMeasurement = bActivatePeriodicFiducialMeasurement.Value;
						}
                        if (objStationTopologyConfiguration != null) {
							objInitialData.StationTopologyConfiguration_Int = (int)objStationTopologyConfiguration.Value;
						}
						// The reply from the caller's session channel is loaded into this
						// instance. Both steps share the retry handling of the catches below.
						LoadData(GetChannel().CreateWithInitialData(objInitialData));
						SessionInstance.IsServiceAlive = true;
						// Stops further create attempts once one has loaded; the commit below
						// follows.
						break;
					}
                    catch (CommunicationException eCom)
                    {
						// The by-ref count lets the helper stop or extend retries for this
						// session.
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, eCom, SessionInstance);
					}
                    catch (SocketException eCom)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, eCom, SessionInstance);
					}
					catch (Exception e)
					{
						// This message also names the Session parameter, which tells the log entry
						// apart from the obsolete overload's.
						Logger.DoLog("StationSetup(ProxyBiz.VisionSystem objVisionSystem,ProxyBiz.CameraType objPCBCamera,bool? bEndOfCluster,ProxyBiz.Scanner objBarcodeSystem,bool? bWhisperDownTheMachine,bool? bSlowConveyorMode,bool? bOmitStation,bool? bHeavyBoardConveyorMode,string strSoftwareVersion,ProxyBizTypes.ArbitrarySetupMode? objArbitrarySetupMode,bool? bIsSupportPinModuleActive,ProxyBizTypes.ComponentPlacementDistributionMode? objPlacementDistributionMode,ProxyBizTypes.StationPrePickMode? objPrePickMode,bool? bActivatePeriodicFiducialMeasurement,ProxyBizTypes.StationTopologyConfiguration? objStationTopologyConfiguration, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
                // Commits on the caller's session after the loop ends, by success or by exhausted
                // retries.
                transaction.Commit();
            }
        }

		/// <summary>
		/// Forwards to the full obsolete overload with null for the pre-pick mode and the periodic
		/// fiducial measurement flag. Both are therefore left out of the request.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, ComponentPlacementDistributionMode? objPlacementDistributionMode, StationTopologyConfiguration? objStationTopologyConfiguration): this(objVisionSystem, objPCBCamera, bEndOfCluster, objBarcodeSystem, bWhisperDownTheMachine, bSlowConveyorMode, bOmitStation, bHeavyBoardConveyorMode, strSoftwareVersion, objArbitrarySetupMode, bIsSupportPinModuleActive, objPlacementDistributionMode, default(StationPrePickMode?), default(bool?), objStationTopologyConfiguration)
        {
		}

        /// <summary>
        /// Session-based variant of the overload above. It forwards the session along with the same
        /// two nulls, so the create runs through the caller's session.
        /// </summary>
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, ComponentPlacementDistributionMode? objPlacementDistributionMode, StationTopologyConfiguration? objStationTopologyConfiguration, Session session): this(objVisionSystem, objPCBCamera, bEndOfCluster, objBarcodeSystem, bWhisperDownTheMachine, bSlowConveyorMode, bOmitStation, bHeavyBoardConveyorMode, strSoftwareVersion, objArbitrarySetupMode, bIsSupportPinModuleActive, objPlacementDistributionMode, default(StationPrePickMode?), default(bool?), objStationTopologyConfiguration, session)
        {
		}

		/// <summary>
		/// Takes a pre-pick mode but no fiducial measurement flag. It forwards null for that flag
		/// only.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, ComponentPlacementDistributionMode? objPlacementDistributionMode, StationPrePickMode? objPrePickMode, StationTopologyConfiguration? objStationTopologyConfiguration): this(objVisionSystem, objPCBCamera, bEndOfCluster, objBarcodeSystem, bWhisperDownTheMachine, bSlowConveyorMode, bOmitStation, bHeavyBoardConveyorMode, strSoftwareVersion, objArbitrarySetupMode, bIsSupportPinModuleActive, objPlacementDistributionMode, objPrePickMode, default(bool?), objStationTopologyConfiguration)
        {
		}

        /// <summary>
        /// Session-based counterpart of the overload above, passing the session and a null fiducial
        /// measurement flag to the full session constructor.
        /// </summary>
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, ComponentPlacementDistributionMode? objPlacementDistributionMode, StationPrePickMode? objPrePickMode, StationTopologyConfiguration? objStationTopologyConfiguration, Session session): this(objVisionSystem, objPCBCamera, bEndOfCluster, objBarcodeSystem, bWhisperDownTheMachine, bSlowConveyorMode, bOmitStation, bHeavyBoardConveyorMode, strSoftwareVersion, objArbitrarySetupMode, bIsSupportPinModuleActive, objPlacementDistributionMode, objPrePickMode, default(bool?), objStationTopologyConfiguration, session)
        {
		}

		/// <summary>
		/// Has its own body instead of forwarding. Pre-pick mode, placement distribution mode and
		/// periodic fiducial measurement are not parameters here, so they are never set on the
		/// contract object.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationSetup(VisionSystem objVisionSystem, CameraType objPCBCamera, bool? bEndOfCluster, Scanner objBarcodeSystem, bool? bWhisperDownTheMachine, bool? bSlowConveyorMode, bool? bOmitStation, bool? bHeavyBoardConveyorMode, string strSoftwareVersion, ArbitrarySetupMode? objArbitrarySetupMode, bool? bIsSupportPinModuleActive, StationTopologyConfiguration? objStationTopologyConfiguration)
        {
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationSetup(objVisionSystem==null?0:objVisionSystem.OID,objPCBCamera==null?0:objPCBCamera.OID,bEndOfCluster,objBarcodeSystem==null?0:objBarcodeSystem.OID,bWhisperDownTheMachine,bSlowConveyorMode,bOmitStation,bHeavyBoardConveyorMode,strSoftwareVersion,(DataContractBizTypes.ArbitrarySetupMode)(int)objArbitrarySetupMode,bIsSupportPinModuleActive,(DataContractBizTypes.StationTopologyConfiguration)(int)objStationTopologyConfiguration)");
			}
            using (var transaction = new TransactionScope(SessionInstance))
            {
                var retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
						// Unlike the other bodies, this tests IsServiceAlive alone, so a session
						// that is still initializing also goes through ForceCheckAlive first.
						if (!SessionInstance.IsServiceAlive)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
							continue;
						}
						// Only the twelve values this overload accepts can reach the contract
						// object; the other properties keep their contract defaults.
						var objInitialData = new Contracts.Data.Business.Objects.StationSetup();
						if (objVisionSystem != null) {
							objInitialData.VisionSystem = new SiplacePro.Contracts.Data.Business.Objects.VisionSystem()
							{
								OID = objVisionSystem.OID
							};
						}
						if (objPCBCamera != null) {
							objInitialData.PCBCamera = objPCBCamera.OID;
						}
                        if (bEndOfCluster != null) {
							objInitialData.EndOfCluster = bEndOfCluster.Value;
						}
						if (objBarcodeSystem != null) {
							objInitialData.BarcodeSystem = objBarcodeSystem.OID;
						}
                        if (bWhisperDownTheMachine != null) {
							objInitialData.WhisperDownTheMachine = bWhisperDownTheMachine.Value;
						}
                        if (bSlowConveyorMode != null) {
							objInitialData.SlowConveyorMode = bSlowConveyorMode.Value;
						}
                        if (bOmitStation != null) {
							objInitialData.OmitStation = bOmitStation.Value;
						}
                        if (bHeavyBoardConveyorMode != null) {
							objInitialData.HeavyBoardConveyorMode = bHeavyBoardConveyorMode.Value;
						}
                        if (strSoftwareVersion != null) {
							objInitialData.SoftwareVersion = strSoftwareVersion;
						}
                        if (objArbitrarySetupMode != null) {
							// Here the enum is assigned to the contract's ArbitrarySetupMode
							// property directly, not cast to int for the _Int property as in the
							// overloads above.
							objInitialData.ArbitrarySetupMode = objArbitrarySetupMode.Value;
						}
                        if (bIsSupportPinModuleActive != null) {
							objInitialData.IsSupportPinModuleActive = bIsSupportPinModuleActive.Value;
						}
                        if (objStationTopologyConfiguration != null) {
							// Topology is assigned to the enum property directly as well, not to
							// StationTopologyConfiguration_Int.
							objInitialData.StationTopologyConfiguration = objStationTopologyConfiguration.Value;
						}
						// After a successful load this body does not set IsServiceAlive, so the
						// session's alive flag keeps whatever value it had before.
						LoadData(GetChannel().CreateWithInitialData(objInitialData));
						// Ends the loop after the first successful load so the object is not
						// created twice.
						break;
					}
                    catch (CommunicationException eCom)
                    {
						// Same by-ref retry handling as in the other constructors.
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, eCom, SessionInstance);
					}
                    catch (SocketException eCom)
                    {
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, eCom, SessionInstance);
					}
					catch (Exception e)
					{
						// Logs the twelve-parameter signature before rethrowing, which ends the
						// loop and skips the commit.
						Logger.DoLog("StationSetup(ProxyBiz.VisionSystem objVisionSystem,ProxyBiz.CameraType objPCBCamera,bool? bEndOfCluster,ProxyBiz.Scanner objBarcodeSystem,bool? bWhisperDownTheMachine,bool? bSlowConveyorMode,bool? bOmitStation,bool? bHeavyBoardConveyorMode,string strSoftwareVersion,ProxyBizTypes.ArbitrarySetupMode? objArbitrarySetupMode,bool? bIsSupportPinModuleActive,ProxyBizTypes.StationTopologyConfiguration? objStationTopologyConfiguration): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
                // Runs after the loop, whether it ended through the break or because the retry
                // count reached the session's limit.
                transaction.Commit();
            }
        }

		#endregion construction and destruction
	}
}
