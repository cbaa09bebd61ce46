/*
 * Client-side proxy for one station's place in a line. It keeps local copies of the line-specific
 * settings, fills them from a data contract, and sends every change to a remote service channel
 * looked up through the session. Model properties are written in a fixed order inside a
 * TransactionScope: first the remote call, then the old value is recorded with RollbackManager,
 * then the local field is updated, so the IUndo implementation can swap values back later.
 * Non-model properties hold no local copy and ask the server on every access. The object owns
 * three sub-objects (input shuttle, output shuttle, conveyor system) and refers to a Station
 * through a Coupler that holds only its OID until the Station is needed. Server notifications
 * (create, update, delete) keep these in step, and the find and enumeration methods walk them
 * using the same retry loop as every other remote call.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyArchInt = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyArchObj = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyArchBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyArchRollback = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using ProxyArchAttr = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using DataContractArchObj = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyPosterTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using DataContractBizObj = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ServiceModel = System.ServiceModel;
using Logging = Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// StationInLine Proxy Object
    /// </summary>
    [Serializable()]
    public sealed class StationInLine : ProxyArchBase.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, ProxyArchInt.IProxy, ProxyArchInt.IUndo
    {
        #region Fields
        /// <summary>
        /// Input-side shuttle sub-object. LoadData reuses or replaces it, the InputShuttle setter
        /// and Undo swap it, create notifications fill it when empty, and delete notifications
        /// clear it. Whenever it changes, the old instance is detached from its parent and
        /// sub-object cache and the new one is attached to this object, so the field and those
        /// links must be updated together.
        /// </summary>
        private ConveyorShuttleOption _fieldInputShuttle;
        /// <summary>
        /// Output-side shuttle sub-object, handled exactly like the input shuttle: loaded or reused
        /// in LoadData, swapped by the OutputShuttle setter and Undo, created and deleted by
        /// notifications, with its parent and sub-object cache links kept in step with this field.
        /// </summary>
        private ConveyorShuttleOption _fieldOutputShuttle;
        /// <summary>
        /// Conveyor-system sub-object. The public StationConveyorSystem property is read-only, so
        /// only LoadData, create, update and delete notifications change this field.
        /// </summary>
        private StationConveyorSystem _fieldStationConveyorSystem;
        /// <summary>
        /// Cached Station object for the station reference. Null means only that it has not been
        /// resolved yet. The Station getter, deep search, server-object search and child-server
        /// enumeration resolve it on demand from the OID held in _fieldStationId.
        /// </summary>
        private Station _fieldStation;
        /// <summary>
        /// Starts at the same value the Options property declares in its DefaultValue attribute.
        /// LoadData, update notifications and Undo overwrite it.
        /// </summary>
        private int _fieldOptions = 4;
        private bool _fieldIsConveyorMode = false;
        /// <summary>
        /// Both barcode reader positions start at DefinedAtStation, matching their DefaultValue
        /// attributes. LoadData replaces them by casting the integer values carried in the data
        /// contract.
        /// </summary>
        private ProxyBizTypes.BarcodeReaderPosition _fieldLeftBarcodeReaderPosition = ProxyBizTypes.BarcodeReaderPosition.DefinedAtStation;
        private ProxyBizTypes.BarcodeReaderPosition _fieldRightBarcodeReaderPosition = ProxyBizTypes.BarcodeReaderPosition.DefinedAtStation;
        private bool _fieldDisableManualPCBBarcodeInput = false;
        private bool _fieldEndOfSMEMASynchronization = false;
        private bool _fieldInvertedOrientationInLine = false;
        /// <summary>
        /// Holds the OID of the referenced Station, so the object itself is only created when asked
        /// for. The field is readonly, so the Coupler instance stays the same and only its OID
        /// changes through SetOID. LoadData, the Station setter and Undo set it, and 0 is written
        /// when there is no station.
        /// </summary>
        private readonly ProxyArchObj.Coupler _fieldStationId = new ProxyArchObj.Coupler();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// This constructor only works when connecting to one SPI adapter.
        /// Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="nOptions"></param>
        /// <param name="bIsConveyorMode"></param>
        /// <param name="objLeftBarcodeReaderPosition"></param>
        /// <param name="objInputShuttle"></param>
        /// <param name="objOutputShuttle"></param>
        /// <param name="objRightBarcodeReaderPosition"></param>
        /// <param name="bDisableManualPCBBarcodeInput"></param>
        /// <param name="bEndOfSMEMASynchronization"></param>
        /// <param name="bInvertedOrientationInLine"></param>
        /// <param name="objStation"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public 		StationInLine(System.Nullable<int> nOptions, System.Nullable<bool> bIsConveyorMode, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objLeftBarcodeReaderPosition, ConveyorShuttleOption objInputShuttle, ConveyorShuttleOption objOutputShuttle, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objRightBarcodeReaderPosition, System.Nullable<bool> bDisableManualPCBBarcodeInput, System.Nullable<bool> bEndOfSMEMASynchronization, System.Nullable<bool> bInvertedOrientationInLine, Station objStation)
        {
            // Creates the object on the server with initial values in one call. Only the arguments
            // that are not null are copied into the request, and the server's reply is loaded into
            // this proxy. The logged text is a fixed string, not the argument values.
            if (Logging.Logger.IsDebugEnabled)
            {
                Logging.Logger.DoLog("Starting StationInLine(nOptions,bIsConveyorMode,(DataContractBizTypes.BarcodeReaderPosition)(int)objLeftBarcodeReaderPosition,objInputShuttle==null?0:objInputShuttle.OID,objOutputShuttle==null?0:objOutputShuttle.OID,(DataContractBizTypes.BarcodeReaderPosition)(int)objRightBarcodeReaderPosition,bDisableManualPCBBarcodeInput,bEndOfSMEMASynchronization,bInvertedOrientationInLine,objStation==null?0:objStation.OID)");
            }
            // The transaction scope spans the whole retry loop. An exception rethrown from the
            // loop leaves the using block before Commit is reached, so Commit runs only after the
            // loop has ended.
            using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
            {

                // The header has no increment. The counter moves only through ForceCheckAlive and
                // HandleCommunicationError, which receive it by reference, and a successful call
                // leaves through break. If MaxNumberOfRetryAttempts were 0, no request would be
                // sent at all.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // When the session has marked the service as dead and is not initializing,
                        // the service is checked first and the loop restarts without building a
                        // request. During initialization the call is attempted even if the service
                        // is marked dead.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // A new contract is built on each attempt, and only the arguments that
                        // were supplied are copied into it. Example: nOptions null and
                        // bIsConveyorMode true sets only IsConveyorMode, so Options keeps whatever
                        // default the contract type has.
                        DataContractBizObj.StationInLine myData = new DataContractBizObj.StationInLine();
                        if (nOptions != null)
                        {
                            myData.Options = nOptions.Value;
                        }
                        if (bIsConveyorMode != null)
                        {
                            myData.IsConveyorMode = bIsConveyorMode.Value;
                        }
                        if (objLeftBarcodeReaderPosition != null)
                        {
                            // The contract carries enumerations in their integer form, so the
                            // nullable enum is cast to int. The same applies to the right reader
                            // position below.
                            myData.LeftBarcodeReaderPosition_Int = (int)objLeftBarcodeReaderPosition;
                        }
                        if (objInputShuttle != null)
                        {
                            // The shuttle is sent as a new stub contract carrying only the OID of
                            // the given proxy. None of the shuttle's other settings travel with
                            // the request, so the server must look it up by OID.
                            myData.InputShuttle = new DataContractBizObj.ConveyorShuttleOption() { OID = objInputShuttle.OID };
                        }
                        if (objOutputShuttle != null)
                        {
                            myData.OutputShuttle = new DataContractBizObj.ConveyorShuttleOption() { OID = objOutputShuttle.OID };
                        }
                        if (objRightBarcodeReaderPosition != null)
                        {
                            myData.RightBarcodeReaderPosition_Int = (int)objRightBarcodeReaderPosition;
                        }
                        if (bDisableManualPCBBarcodeInput != null)
                        {
                            myData.DisableManualPCBBarcodeInput = bDisableManualPCBBarcodeInput.Value;
                        }
                        if (bEndOfSMEMASynchronization != null)
                        {
                            myData.EndOfSMEMASynchronization = bEndOfSMEMASynchronization.Value;
                        }
                        if (bInvertedOrientationInLine != null)
                        {
                            myData.InvertedOrientationInLine = bInvertedOrientationInLine.Value;
                        }
                        if (objStation != null)
                        {
                            // The station is passed by OID alone. A null objStation leaves the
                            // contract's Station field at its default.
                            myData.Station = objStation.OID;
                        }

                        // The server returns the created object's data, and LoadData sets the OID,
                        // copies the fields, builds the sub-objects and registers the proxy in the
                        // session caches.
                        LoadData(GetChannel().CreateWithInitialData(myData));

                        // Marks the service as reachable after a successful round trip, so the
                        // next calls in this session skip the liveness check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        // WCF communication failures and raw socket failures take the same path:
                        // the helper handles the error and may advance the counter, and then the
                        // loop tries again.
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged with the constructor's signature and
                        // rethrown unchanged, ending both the loop and the transaction scope
                        // without a retry.
                        Logging.Logger.DoLog("StationInLine(int? nOptions,bool? bIsConveyorMode,ProxyBizTypes.BarcodeReaderPosition? objLeftBarcodeReaderPosition,ProxyBiz.ConveyorShuttleOption objInputShuttle,ProxyBiz.ConveyorShuttleOption objOutputShuttle,ProxyBizTypes.BarcodeReaderPosition? objRightBarcodeReaderPosition,bool? bDisableManualPCBBarcodeInput,bool? bEndOfSMEMASynchronization,bool? bInvertedOrientationInLine,ProxyBiz.Station objStation): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }

                // Commit is reached only after the loop has ended, whether by a successful break
                // or because the counter reached MaxNumberOfRetryAttempts.
                myTrans.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// </summary>
        /// <param name="nOptions"></param>
        /// <param name="bIsConveyorMode"></param>
        /// <param name="objLeftBarcodeReaderPosition"></param>
        /// <param name="objInputShuttle"></param>
        /// <param name="objOutputShuttle"></param>
        /// <param name="objRightBarcodeReaderPosition"></param>
        /// <param name="bDisableManualPCBBarcodeInput"></param>
        /// <param name="bEndOfSMEMASynchronization"></param>
        /// <param name="bInvertedOrientationInLine"></param>
        /// <param name="objStation"></param>
        /// <param name="session"></param>
        public StationInLine(System.Nullable<int> nOptions, System.Nullable<bool> bIsConveyorMode, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objLeftBarcodeReaderPosition, ConveyorShuttleOption objInputShuttle, ConveyorShuttleOption objOutputShuttle, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objRightBarcodeReaderPosition, System.Nullable<bool> bDisableManualPCBBarcodeInput, System.Nullable<bool> bEndOfSMEMASynchronization, System.Nullable<bool> bInvertedOrientationInLine, Station objStation, ProxyArchObj.Session session)
            : base(session)
        {
            // Same create sequence as the obsolete overload, but the session comes from the
            // argument given to the base constructor. SessionInstance therefore refers to that
            // session for the liveness checks, channel lookup and transaction scope.
            if (Logging.Logger.IsDebugEnabled)
            {
                Logging.Logger.DoLog("Starting StationInLine(nOptions,bIsConveyorMode,(DataContractBizTypes.BarcodeReaderPosition)(int)objLeftBarcodeReaderPosition,objInputShuttle==null?0:objInputShuttle.OID,objOutputShuttle==null?0:objOutputShuttle.OID,(DataContractBizTypes.BarcodeReaderPosition)(int)objRightBarcodeReaderPosition,bDisableManualPCBBarcodeInput,bEndOfSMEMASynchronization,bInvertedOrientationInLine,objStation==null?0:objStation.OID)");
            }
            using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
            {

                // The retry counter is shared with the reliability helpers by reference. Only they
                // decide when an attempt counts, and a successful create leaves through break.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // A fresh request contract is built for each attempt, so a retry sends the
                        // same supplied values again. Arguments left null are not written into it.
                        DataContractBizObj.StationInLine myData = new DataContractBizObj.StationInLine();
                        if (nOptions != null)
                        {
                            myData.Options = nOptions.Value;
                        }
                        if (bIsConveyorMode != null)
                        {
                            myData.IsConveyorMode = bIsConveyorMode.Value;
                        }
                        if (objLeftBarcodeReaderPosition != null)
                        {
                            myData.LeftBarcodeReaderPosition_Int = (int)objLeftBarcodeReaderPosition;
                        }
                        if (objInputShuttle != null)
                        {
                            // The shuttle is sent as an OID-only stub, so a shuttle proxy that has
                            // not been created on the server yet is sent with whatever OID it
                            // currently holds.
                            myData.InputShuttle = new DataContractBizObj.ConveyorShuttleOption() { OID = objInputShuttle.OID };
                        }
                        if (objOutputShuttle != null)
                        {
                            myData.OutputShuttle = new DataContractBizObj.ConveyorShuttleOption() { OID = objOutputShuttle.OID };
                        }
                        if (objRightBarcodeReaderPosition != null)
                        {
                            myData.RightBarcodeReaderPosition_Int = (int)objRightBarcodeReaderPosition;
                        }
                        if (bDisableManualPCBBarcodeInput != null)
                        {
                            myData.DisableManualPCBBarcodeInput = bDisableManualPCBBarcodeInput.Value;
                        }
                        if (bEndOfSMEMASynchronization != null)
                        {
                            myData.EndOfSMEMASynchronization = bEndOfSMEMASynchronization.Value;
                        }
                        if (bInvertedOrientationInLine != null)
                        {
                            myData.InvertedOrientationInLine = bInvertedOrientationInLine.Value;
                        }
                        if (objStation != null)
                        {
                            myData.Station = objStation.OID;
                        }

                        // The reply goes through the same LoadData used by Reload and the internal
                        // data constructors, so the field mapping and cache registration are
                        // identical everywhere.
                        LoadData(GetChannel().CreateWithInitialData(myData));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine(int? nOptions,bool? bIsConveyorMode,ProxyBizTypes.BarcodeReaderPosition? objLeftBarcodeReaderPosition,ProxyBiz.ConveyorShuttleOption objInputShuttle,ProxyBiz.ConveyorShuttleOption objOutputShuttle,ProxyBizTypes.BarcodeReaderPosition? objRightBarcodeReaderPosition,bool? bDisableManualPCBBarcodeInput,bool? bEndOfSMEMASynchronization,bool? bInvertedOrientationInLine,ProxyBiz.Station objStation, ProxyArch.Session session): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }

                // Commits the creation inside the session's transaction once the retry loop is
                // finished.
                myTrans.Commit();
            }
        }

        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// This constructor only works when connecting to one SPI adapter.
        /// Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="nOptions"></param>
        /// <param name="bIsConveyorMode"></param>
        /// <param name="objLeftBarcodeReaderPosition"></param>
        /// <param name="objRightBarcodeReaderPosition"></param>
        /// <param name="bDisableManualPCBBarcodeInput"></param>
        /// <param name="bEndOfSMEMASynchronization"></param>
        /// <param name="objStation"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationInLine(System.Nullable<int> nOptions, System.Nullable<bool> bIsConveyorMode, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objLeftBarcodeReaderPosition, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objRightBarcodeReaderPosition, System.Nullable<bool> bDisableManualPCBBarcodeInput, System.Nullable<bool> bEndOfSMEMASynchronization, Station objStation):this(nOptions,bIsConveyorMode,objLeftBarcodeReaderPosition,objRightBarcodeReaderPosition,bDisableManualPCBBarcodeInput,bEndOfSMEMASynchronization,null,objStation)
        {
        }
		
        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// </summary>
        /// <param name="nOptions"></param>
        /// <param name="bIsConveyorMode"></param>
        /// <param name="objLeftBarcodeReaderPosition"></param>
        /// <param name="objRightBarcodeReaderPosition"></param>
        /// <param name="bDisableManualPCBBarcodeInput"></param>
        /// <param name="bEndOfSMEMASynchronization"></param>
        /// <param name="objStation"></param>
        /// <param name="session"></param>
        public StationInLine(System.Nullable<int> nOptions, System.Nullable<bool> bIsConveyorMode, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objLeftBarcodeReaderPosition, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objRightBarcodeReaderPosition, System.Nullable<bool> bDisableManualPCBBarcodeInput, System.Nullable<bool> bEndOfSMEMASynchronization, Station objStation, ProxyArchObj.Session session):this(nOptions,bIsConveyorMode,objLeftBarcodeReaderPosition,objRightBarcodeReaderPosition,bDisableManualPCBBarcodeInput,bEndOfSMEMASynchronization,null,objStation,session)
        {
        }
		
        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// This constructor only works when connecting to one SPI adapter.
        /// Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="nOptions"></param>
        /// <param name="bIsConveyorMode"></param>
        /// <param name="objLeftBarcodeReaderPosition"></param>
        /// <param name="objRightBarcodeReaderPosition"></param>
        /// <param name="bDisableManualPCBBarcodeInput"></param>
        /// <param name="bEndOfSMEMASynchronization"></param>
        /// <param name="bInvertedOrientationInLine"></param>
        /// <param name="objStation"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationInLine(System.Nullable<int> nOptions, System.Nullable<bool> bIsConveyorMode, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objLeftBarcodeReaderPosition, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objRightBarcodeReaderPosition, System.Nullable<bool> bDisableManualPCBBarcodeInput, System.Nullable<bool> bEndOfSMEMASynchronization, System.Nullable<bool> bInvertedOrientationInLine, Station objStation):this(nOptions,bIsConveyorMode,objLeftBarcodeReaderPosition,(ConveyorShuttleOption)null,(ConveyorShuttleOption)null,objRightBarcodeReaderPosition,bDisableManualPCBBarcodeInput,bEndOfSMEMASynchronization,bInvertedOrientationInLine,objStation)
        {
        }
		
        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// </summary>
        /// <param name="nOptions"></param>
        /// <param name="bIsConveyorMode"></param>
        /// <param name="objLeftBarcodeReaderPosition"></param>
        /// <param name="objRightBarcodeReaderPosition"></param>
        /// <param name="bDisableManualPCBBarcodeInput"></param>
        /// <param name="bEndOfSMEMASynchronization"></param>
        /// <param name="bInvertedOrientationInLine"></param>
        /// <param name="objStation"></param>
        /// <param name="session"></param>
        public StationInLine(System.Nullable<int> nOptions, System.Nullable<bool> bIsConveyorMode, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objLeftBarcodeReaderPosition, System.Nullable<ProxyBizTypes.BarcodeReaderPosition> objRightBarcodeReaderPosition, System.Nullable<bool> bDisableManualPCBBarcodeInput, System.Nullable<bool> bEndOfSMEMASynchronization, System.Nullable<bool> bInvertedOrientationInLine, Station objStation, ProxyArchObj.Session session):this(nOptions,bIsConveyorMode,objLeftBarcodeReaderPosition,(ConveyorShuttleOption)null,(ConveyorShuttleOption)null,objRightBarcodeReaderPosition,bDisableManualPCBBarcodeInput,bEndOfSMEMASynchronization,bInvertedOrientationInLine,objStation,session)
        {
        }
		#endregion
			
        #region Properties

        /// <summary>
        /// Station connected to this StationInLine
        /// </summary>
        [ProxyArchAttr.Model(true)]
        public Station Station
        {
            get
            {
                try
                {
                    // Resolves the station lazily. Only when nothing is cached and the coupler has
                    // a loaded OID is the Station object fetched. Otherwise the cached value, or
                    // null when there is no reference, is returned.
                    if (_fieldStation == null && _fieldStationId.IsLoaded)
                    {
                        // Looks up or creates the Station for the coupler's OID in this session
                        // and caches it, so later reads return the same instance until LoadData or
                        // the setter clears or replaces it.
                        _fieldStation = ProxyArchObj.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Station>(SessionInstance, _fieldStationId);
                    }
                    return _fieldStation;
                }
                catch (Exception ex)
                {
                    // Failures while resolving the reference are logged and rethrown. There is no
                    // retry loop here.
                    Logging.Logger.DoLog("StationInLine:ProxyBiz.Station Station: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
            set
            {
                if ((_fieldStationId != null
                     && _fieldStationId.Equals(value))
                    || (_fieldStationId == null && value == null))
                {
                    return;
                }
                // Becomes true only after the server call and the rollback record both succeed.
                // After Commit, it decides whether the object is reloaded from the server.
                bool bRollbackPerformed = false;
                //Security check that the session encapsulated by the TransactionScope
                //is same instance as the session of "this".
                ValidateObjectSessionInstances(value);

                // The server call, the coupler update and the rollback record all happen inside
                // one transaction scope committed after the loop.
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
                            // A non-null station is sent by OID through set_StationRef. The null
                            // case goes through set_Station with null.
                            if (value != null)
                            {
                                GetChannel().set_StationRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                // Reading the Station property here resolves the previous station
                                // through the coupler before SetOID replaces its OID. This lets
                                // RollbackManager record the old object; after SetOID the getter
                                // would resolve the new one instead.
                                _fieldStation = Station;
                                // The coupler now holds the new station's OID, so lookups by OID
                                // (server-object search, reloads of the reference) see the new
                                // target.
                                _fieldStationId.SetOID(value.OID, SessionInstance);
                                // Records the previous station under the StationRef property id.
                                // The StationRef case in Undo restores it and resets the coupler
                                // OID to match.
                                RollbackManager.Set(_fieldStation, ProxyPosterTypes.PropertyId.StationInLine_StationRef, this);
                                // The cache is switched to the new station only after the old one
                                // has been recorded for rollback.
                                _fieldStation = value;
                            }
                            else
                            {
                                GetChannel().set_Station(this.OID, this.ParentId, this.ServerObjectId, null);
                                // Resolves the current station before the coupler is cleared, so
                                // the rollback record holds the object that is being unset.
                                _fieldStation = Station;
                                // OID 0 in the coupler stands for no station. Undo writes the same
                                // value when it restores a null reference.
                                _fieldStationId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldStation, ProxyPosterTypes.PropertyId.StationInLine_StationRef, this);
                                _fieldStation = null;
                            }
                            // Set only on the successful path; exceptions that leave the loop
                            // never reach this line.
                            bRollbackPerformed = true;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:ProxyBiz.Station Station: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                    if (bRollbackPerformed)
                    {
                        // After committing, the whole object is reloaded from the server. LoadData
                        // then clears _fieldStation and refreshes the coupler from the server's
                        // Station OID, so the reference reflects what the server stored.
                        Reload();
                    }
                }
            }
        }
        /// <summary>
        /// Returns true if the input conveyor of the station is configured.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsInputConveyorConfigued
        {
            // Live query with no local copy: every read is a round trip to the server. If all
            // attempts fail on communication errors, the initial false is returned.
            get
            {
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsInputConveyorConfigued(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsInputConveyorConfigued: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
			// Sends the flag straight to the server inside a transaction scope. There is no
			// equality check and no RollbackManager entry, so repeated writes of the same value
			// each reach the server.
			set
            {
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_IsInputConveyorConfigued(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool IsInputConveyorConfigued: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns true if the output conveyor of the station is configured.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsOutputConveyorConfigued
        {
            // Reads the output-conveyor flag from the server on every access. The default false is
            // what callers get when the retries run out.
            get
            {
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsOutputConveyorConfigued(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsOutputConveyorConfigued: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
			// Writes the output-conveyor flag through the channel in a transaction scope. No local
			// field or rollback record is involved.
			set
            {
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_IsOutputConveyorConfigued(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool IsOutputConveyorConfigued: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
		
        /// <summary>
        /// Function calculates the maximum width a board can have for the defined conveyor and placement mode
        /// </summary>
        public bool GetMaxBoardWidthForDefaultFixedRailPositions(int iConveyorLaneId, ProxyBizTypes.StationPlacementMode nPlacementMode, out double dMaxBoardWidth)
        {
            // The method returns false unless the server call completes and reports success.
            bool bResult = false;
            int iConveyorLaneId2;
            int nPlacementMode2;
            // The channel takes the width by reference, and an out parameter cannot be passed on
            // that way before it is assigned here. A local receives the value and is then copied
            // out.
            double dMaxBoardWidth2 = 0d;
            
            try
            {
                iConveyorLaneId2 = iConveyorLaneId;
                nPlacementMode2 = (int)nPlacementMode;
                // The out parameter is set to 0 before any call, so a caller sees width 0 and
                // result false when every attempt fails on communication errors.
                dMaxBoardWidth = 0d;

                // The loop calls the channel directly, with no liveness check and without updating
                // IsServiceAlive. Communication and socket errors go to the helper; any other
                // exception reaches the outer catch.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        // The placement mode travels as its integer value, together with the lane
                        // id and this object's three identifiers.
                        bResult = GetChannel().GetMaxBoardWidthForDefaultFixedRailPositions_Int(this.OID, this.ParentId, this.ServerObjectId, iConveyorLaneId2, nPlacementMode2, ref dMaxBoardWidth2);
                        dMaxBoardWidth = dMaxBoardWidth2;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                }
                return bResult;
            }
            catch (Exception ex)
            {
                // Any exception not handled inside the loop, including errors from the channel
                // lookup, is logged here and rethrown.
                Logging.Logger.DoLog("StationInLine:GetMaxBoardWidthForDefaultFixedRailPositions(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region Deserialization
        /// <summary>
        /// He Marshal serialization objects of type ProxyArch.SourceObjects require special handling because
        /// the wrapped deserialized data contracts have their own object local instances of the SourceObjects but
        /// should actually be references to the same underlying COM instance.  OnDeserialization fixes up
        /// the different but identical instances to be the same.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // The deserialized object is attached to the session reserved for deserialization
            // first, because the cache registration below goes through _session.
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Only resource objects are put into the session's static non-server cache, keyed by
            // OID. Other objects are not cached here.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, once the session is set and the object is cached.
            SetParentsAfterDeserialization();
        }
		#endregion

        #region Constructors
        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// This constructor only works when connecting to one SPI adapter.
        /// Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationInLine(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public StationInLine()
        {
			// Creates a default object on the server with no initial values. Unlike the
			// constructors with initial data, this one does not open a transaction scope.
			if (Logging.Logger.IsDebugEnabled)
            {
                Logging.Logger.DoLog("Starting StationInLine()");
            }				

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                         continue;
                    }
					
                    // The server's reply is loaded the same way as in every other creation path.
                    // The liveness flag is set only after LoadData returns.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (ServiceModel.CommunicationException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Non-communication failures during creation are logged and rethrown, so the
                    // constructor throws and no instance is returned.
                    Logging.Logger.DoLog("StationInLine(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
		
        /// <summary>
        /// Constructor that creates the StationInLine object
        /// by calling the overloaded Create() method.
        /// </summary>
        /// <param name="session"></param>
        public StationInLine(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
			// Same default creation as the parameterless constructor, but against the given
			// session, which the base constructor stores before SessionInstance is first used.
			if (Logging.Logger.IsDebugEnabled)
            {
                Logging.Logger.DoLog("Starting StationInLine()");
            }				

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                         continue;
                    }
					
                    // The channel is resolved for the session passed in, so with several sessions
                    // each object talks to its own endpoint.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (ServiceModel.CommunicationException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logging.Logger.DoLog("StationInLine(ProxyArch.Session session): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
		#endregion

        #region Constructors
        /// <summary>
        /// Builds a proxy from data already received, for example when a parent loads its contents.
        /// The parent is set with true as the second argument, which the other internal
        /// constructors do not do.
        /// </summary>
        internal StationInLine(DataContractBizObj.StationInLine data, ProxyArchInt.IObject parent, ProxyArchObj.Session session)
            : base(session)
        {
            SetParent(parent, true);
            // LoadData runs before the registration below, so the OID and sub-objects are already
            // set when the object is added to the parent's sub-object cache.
            LoadData(data);
			AddToServerObjectSubObjectCache(parent);			
        }
		
        /// <summary>
        /// Same as the constructor above, but it also stores the association id that
        /// OnUpdatedAssociation later sends back to the server.
        /// </summary>
        internal StationInLine(DataContractBizObj.StationInLine data, ProxyArchInt.IObject parent, ProxyPosterTypes.AssociationId aid, ProxyArchObj.Session session) : base(session)
        {
			SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);			
        }
		
        /// <summary>
        /// Builds the proxy from a server create notification. Field values come only from a nested
        /// update notification. Without one, the fields keep their initializer defaults and the
        /// sub-objects stay null.
        /// </summary>
        internal StationInLine(ProxyArchInt.IObject parent, DataContractArchObj.Notifications.NotificationCreateSubObject notificationCreate, ProxyArchObj.Session session)
            : base(session, notificationCreate)
        {
			SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StationInLine);

            if (notificationCreate.NotificationUpdate != null)
            {
                // Applies the property values carried with the creation through the normal update
                // path, so per-property versions are set as for later updates.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }			

			//signal proxy object creation complete
            IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);			
        }
		
        /// <summary>
        /// Creates an empty placeholder for an association. No data is loaded, every field keeps
        /// its default, and the object counts as loaded at once.
        /// </summary>
        internal StationInLine(ProxyArchInt.IObject parent, ProxyPosterTypes.AssociationId aid, ProxyArchObj.Session session) : base(session)
        {
			SetParent(parent, false);
			UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StationInLine);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);			
        }
        #endregion
        #region Methods
        internal override void LoadDataFromBase(DataContractArchObj.BaseClasses.ObjectBase data)
        {
            // Accepts only a StationInLine contract. Data of any other type is ignored without
            // error, and the proxy stays unchanged.
            DataContractBizObj.StationInLine dataDerived = data as DataContractBizObj.StationInLine;
            if (dataDerived != null)
                LoadData(dataDerived);
        }
		
        /// <summary>
        /// Copies a data contract into this proxy. It remaps temporary OIDs, copies the fields,
        /// reuses or recreates the sub-objects, points the coupler at the station and registers the
        /// object in the session caches. Constructors, Reload and LoadDataFromBase all end up here.
        /// </summary>
        internal void LoadData(DataContractBizObj.StationInLine data)
        {
            // The lock on LockObject keeps concurrent loads of the same proxy from interleaving
            // field writes and the IsLoaded flag.
            lock (LockObject)
            {
                // A resource object is loaded only once. Later calls, including Reload, return
                // here without touching any field.
                if (IsLoaded && IsResourceObject)
                    return;
                Logging.Logger.DoLog("Loading StationInLine with OID: {0}", data.OID);

                // IsLoaded stays false while the fields are partly updated and becomes true again
                // only at the very end of a successful load.
                IsLoaded = false;

                //Check if the system has swapped out any OIDs
                //For instance it can be that the system created setup or layout temporary objects
                //in a previous connect and now those OID's have been swapped out
                //due to copying setup to production database.
                //Then the OID's may be "old" OIDs.
                if (data.OID < 0)
                {
                    // Negative OIDs that the session has mapped are replaced before use. Example:
                    // data.OID -7 with MapOids[-7] = 1503 makes the proxy, its cache entries and
                    // the contract itself use 1503. An unmapped negative OID is kept as it is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                // Primitive values are copied directly. The two reader positions arrive as
                // integers and are cast to the enumeration without a range check.
                _fieldOptions = data.Options;
                _fieldIsConveyorMode = data.IsConveyorMode;
                _fieldLeftBarcodeReaderPosition = (ProxyBizTypes.BarcodeReaderPosition)data.LeftBarcodeReaderPosition_Int;
                _fieldRightBarcodeReaderPosition = (ProxyBizTypes.BarcodeReaderPosition)data.RightBarcodeReaderPosition_Int;
                _fieldDisableManualPCBBarcodeInput = data.DisableManualPCBBarcodeInput;
                _fieldEndOfSMEMASynchronization = data.EndOfSMEMASynchronization;
                _fieldInvertedOrientationInLine = data.InvertedOrientationInLine;


                // The proxy is registered under its final OID as a reference and as newly created
                // before base.LoadData and the sub-object handling run.
                SessionInstance.ObjectCache.AddNonServerReference(OID, this);
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // Base-class data is loaded before the sub-objects, which are then created or
                // reused with this object as their parent.
                base.LoadData(data);
                // A sub-object is reused only when the current instance has the same OID and the
                // same object type as the incoming data. Otherwise a new or cached instance is
                // fetched for the input-shuttle association.
                if (data.InputShuttle != null)
                {
                    //object has not been loaded or type in Contract has changed, create new instance
                    if (_fieldInputShuttle != null && _fieldInputShuttle.OID == data.InputShuttle.OID &&
                        (int)_fieldInputShuttle.ObjectType == data.InputShuttle.ObjectType_Int)
                    {
                        // Same OID and type: the existing shuttle is refreshed in place, so code
                        // already holding this instance sees the new data.
                        _fieldInputShuttle.LoadData(data.InputShuttle);
                    }
                    else
                    {
                        //type may have been changed, get the correct one
                        _fieldInputShuttle =
                            ProxyArchObj.ObjectInstanceHelper.GetOrCreateNonserver
                            <DataContractBizObj.ConveyorShuttleOption, ConveyorShuttleOption>(
                                SessionInstance, data.InputShuttle, this, ProxyPosterTypes.AssociationId.StationInLine_m_spInputShuttle, false);
                    }
                }
                else
                {
                    // A missing shuttle in the contract clears the local reference. It is not
                    // detached from caches here.
                    _fieldInputShuttle = null;
                }
                // The output shuttle follows the same reuse-or-replace rule, keyed on the
                // output-shuttle association id.
                if (data.OutputShuttle != null)
                {
                    //object has not been loaded or type in Contract has changed, create new instance
                    if (_fieldOutputShuttle != null && _fieldOutputShuttle.OID == data.OutputShuttle.OID &&
                        (int)_fieldOutputShuttle.ObjectType == data.OutputShuttle.ObjectType_Int)
                    {
                        _fieldOutputShuttle.LoadData(data.OutputShuttle);
                    }
                    else
                    {
                        //type may have been changed, get the correct one
                        _fieldOutputShuttle =
                            ProxyArchObj.ObjectInstanceHelper.GetOrCreateNonserver
                            <DataContractBizObj.ConveyorShuttleOption, ConveyorShuttleOption>(
                                SessionInstance, data.OutputShuttle, this, ProxyPosterTypes.AssociationId.StationInLine_m_spOutputShuttle, false);
                    }
                }
                else
                {
                    _fieldOutputShuttle = null;
                }
                // The conveyor system is matched by OID and object type in the same way. A
                // mismatch fetches an instance for the conveyor-system association.
                if (data.StationConveyorSystem != null)
                {
                    //object has not been loaded or type in Contract has changed, create new instance
                    if (_fieldStationConveyorSystem != null && _fieldStationConveyorSystem.OID == data.StationConveyorSystem.OID &&
                        (int)_fieldStationConveyorSystem.ObjectType == data.StationConveyorSystem.ObjectType_Int)
                    {
                        _fieldStationConveyorSystem.LoadData(data.StationConveyorSystem);
                    }
                    else
                    {
                        //type may have been changed, get the correct one
                        _fieldStationConveyorSystem =
                            ProxyArchObj.ObjectInstanceHelper.GetOrCreateNonserver
                            <DataContractBizObj.StationConveyorSystem, StationConveyorSystem>(
                                SessionInstance, data.StationConveyorSystem, this, ProxyPosterTypes.AssociationId.StationInLine_m_spStationConveyorSystem, false);
                    }
                }
                else
                {
                    _fieldStationConveyorSystem = null;
                }
                // The station is stored only as an OID, and the cached object is dropped. Example:
                // data.Station 42 sets the coupler to 42, and the next Station read resolves OID
                // 42 afresh.
                _fieldStationId.SetOID(data.Station, SessionInstance);
                _fieldStation = null;
                // Resource objects are also added to the session's static non-server cache under
                // their OID.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StationInLine);
                // Lets the derived hook see the same contract after all generated fields are set
                // and before the object is flagged as loaded.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reload method which will update all the attributes of this object from the server.
        /// </summary>
        public override void Reload()
        {
            // Fetches this object's current data from the server by OID, ParentId and
            // ServerObjectId and runs it through LoadData. For an already loaded resource object,
            // LoadData returns early, so nothing changes locally.
            if (Logging.Logger.IsDebugEnabled)
            {
                Logging.Logger.DoLog("Starting StationInLine.Reload()");
            }				

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                         continue;
                    }
					
                    // The reload goes inside the retry loop, so a dropped connection retries the
                    // fetch instead of failing at once.
                    DataContractBizObj.StationInLine data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (ServiceModel.CommunicationException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logging.Logger.DoLog("StationInLine.Reload(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Station connection options for stations in a line. (default is RightFixed)
        /// </summary>
        [System.ComponentModel.DefaultValue(4)]
        [ProxyArchAttr.Documentation(@"Station connection options for stations in a line. (default is RightFixed)")]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public int Options
        {
            get
            {
                return _fieldOptions;
            }
            set
            {
				// Writing the current value does nothing: no server call, no transaction and no
				// rollback record.
				if(_fieldOptions.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // The server is updated first. If this call throws, neither the
                            // rollback record nor the local field has changed.
                            GetChannel().set_Options(this.OID, this.ParentId, this.ServerObjectId, value);
                            // Records the value being replaced so Undo for StationInLine_Options
                            // can swap it back.
                            RollbackManager.Set(_fieldOptions, ProxyPosterTypes.PropertyId.StationInLine_Options, this);
                            // The local copy changes only after the server accepted the new value,
                            // so the getter, which never calls the server, stays in step with what
                            // was sent.
                            _fieldOptions = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:int Options: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns 'True' if station will not place any components but PCB's will be conveyed through the station. Default: False.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [ProxyArchAttr.Documentation(@"Returns 'True' if station will not place any components but PCB's will be conveyed through the station. Default: False.")]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public bool IsConveyorMode
        {
            get
            {
                return _fieldIsConveyorMode;
            }
            set
            {
				// Same write pattern as Options: an unchanged value returns early, otherwise the
				// order is server call, rollback record, local field.
				if(_fieldIsConveyorMode.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // If the server rejects the flag with a non-communication exception,
                            // the local value stays as it was.
                            GetChannel().set_IsConveyorMode(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldIsConveyorMode, ProxyPosterTypes.PropertyId.StationInLine_IsConveyorMode, this);
                            _fieldIsConveyorMode = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool IsConveyorMode: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Left user/system-defined barcode reader position together with the PCB.
        /// </summary>
        [System.ComponentModel.DefaultValue(ProxyBizTypes.BarcodeReaderPosition.DefinedAtStation)]
        [ProxyArchAttr.Documentation(@"Left user/system-defined barcode reader position together with the PCB.")]
        [ProxyArchAttr.Model(true)]
        public ProxyBizTypes.BarcodeReaderPosition LeftBarcodeReaderPosition
        {
            get
            {
                return _fieldLeftBarcodeReaderPosition;
            }
            set
            {
				// Equal enumeration values skip the whole transaction.
				if(_fieldLeftBarcodeReaderPosition.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // The channel takes the integer form of the enumeration, mirroring how
                            // LoadData reads it back.
                            GetChannel().set_LeftBarcodeReaderPosition_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                            // Recorded under the LeftBarcodeReaderPosition property id, which Undo
                            // restores with a cast back to the enumeration.
                            RollbackManager.Set(_fieldLeftBarcodeReaderPosition, ProxyPosterTypes.PropertyId.StationInLine_LeftBarcodeReaderPosition, this);
                            _fieldLeftBarcodeReaderPosition = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:ProxyBizTypes.BarcodeReaderPosition LeftBarcodeReaderPosition: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Configuration of a shuttle at the input conveyor of the station.
        /// </summary>
        [ProxyArchAttr.Documentation(@"Configuration of a shuttle at the input conveyor of the station.")]        
        [System.ComponentModel.TypeConverterAttribute(typeof (System.ComponentModel.ExpandableObjectConverter))]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Aggregate)]
        public ConveyorShuttleOption InputShuttle
        {
            get
            {
                // Returns the locally held sub-object without contacting the server.
                return _fieldInputShuttle;
            }
            set
            {
				// The early return needs a non-null current shuttle equal to the value. When both
				// are null, the code goes on and sends null to the server.
				if((_fieldInputShuttle != null)
                   && (_fieldInputShuttle.Equals(value)))
                {
                    return;
                }
                //Security check that the session encapsulated by the TransactionScope
                //is same instance as the session of "this".
                ValidateObjectSessionInstances(value);

                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // A shuttle being replaced is first removed from the sub-object cache
                            // and loses its parent, so no two shuttles stay attached to this
                            // object.
                            if((_fieldInputShuttle != null)
                               && (_fieldInputShuttle != value))
                            {
                                _fieldInputShuttle.RemoveFromSubObjectCacheAndSetParentNull();
                            }
                            if (value != null)
                            {
                                // The server is told the new shuttle's OID. The shuttle must
                                // therefore already carry the OID the server knows.
                                GetChannel().set_InputShuttle(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                // The old shuttle, or null, is recorded before the field changes.
                                // The InputShuttle case in Undo then swaps it back and re-attaches
                                // it.
                                RollbackManager.Set(_fieldInputShuttle, ProxyPosterTypes.PropertyId.StationInLine_InputShuttle, this);
                                _fieldInputShuttle = value;
                                // The new shuttle takes this object as parent and joins its
                                // sub-object cache, mirroring what Undo does when it restores a
                                // shuttle.
                                _fieldInputShuttle.SetParent(this, false);
                                _fieldInputShuttle.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // Clearing sends null to the server and records the previous
                                // shuttle, which was detached above, for rollback.
                                GetChannel().set_InputShuttle(this.OID, this.ParentId, this.ServerObjectId, null);
                                RollbackManager.Set(_fieldInputShuttle, ProxyPosterTypes.PropertyId.StationInLine_InputShuttle, this);
                                _fieldInputShuttle = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:ProxyBiz.ConveyorShuttleOption InputShuttle: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Configuration of a shuttle at the output conveyor of the station.
        /// </summary>
        [ProxyArchAttr.Documentation(@"Configuration of a shuttle at the output conveyor of the station.")]        
        [System.ComponentModel.TypeConverterAttribute(typeof (System.ComponentModel.ExpandableObjectConverter))]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Aggregate)]
        public ConveyorShuttleOption OutputShuttle
        {
            get
            {
                return _fieldOutputShuttle;
            }
            set
            {
				// Same rules as InputShuttle: the early return requires a non-null current shuttle
				// equal to the new value.
				if((_fieldOutputShuttle != null)
                   && (_fieldOutputShuttle.Equals(value)))
                {
                    return;
                }
                //Security check that the session encapsulated by the TransactionScope
                //is same instance as the session of "this".
                ValidateObjectSessionInstances(value);

                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The shuttle being replaced is detached before the new one is
                            // attached, keeping one output shuttle linked to this parent.
                            if((_fieldOutputShuttle != null)
                               && (_fieldOutputShuttle != value))
                            {
                                _fieldOutputShuttle.RemoveFromSubObjectCacheAndSetParentNull();
                            }
                            if (value != null)
                            {
                                // The new shuttle is sent by OID, recorded for rollback together
                                // with the one it replaces, and then attached to this object.
                                GetChannel().set_OutputShuttle(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                RollbackManager.Set(_fieldOutputShuttle, ProxyPosterTypes.PropertyId.StationInLine_OutputShuttle, this);
                                _fieldOutputShuttle = value;
                                _fieldOutputShuttle.SetParent(this, false);
                                _fieldOutputShuttle.AddToServerObjectSubObjectCache(this);
                            }
                            else
                            {
                                // Clearing the output shuttle sends null and keeps the previous
                                // instance in the rollback record.
                                GetChannel().set_OutputShuttle(this.OID, this.ParentId, this.ServerObjectId, null);
                                RollbackManager.Set(_fieldOutputShuttle, ProxyPosterTypes.PropertyId.StationInLine_OutputShuttle, this);
                                _fieldOutputShuttle = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:ProxyBiz.ConveyorShuttleOption OutputShuttle: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Right user/system-defined barcode reader position together with the PCB.
        /// </summary>
        [System.ComponentModel.DefaultValue(ProxyBizTypes.BarcodeReaderPosition.DefinedAtStation)]
        [ProxyArchAttr.Documentation(@"Right user/system-defined barcode reader position together with the PCB.")]
        [ProxyArchAttr.Model(true)]
        public ProxyBizTypes.BarcodeReaderPosition RightBarcodeReaderPosition
        {
            get
            {
                return _fieldRightBarcodeReaderPosition;
            }
            set
            {
				// Unchanged values return early. Otherwise the right reader position follows the
				// same server-first write order as the left one.
				if(_fieldRightBarcodeReaderPosition.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // Sent as an integer for the same reason as the left position.
                            GetChannel().set_RightBarcodeReaderPosition_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                            RollbackManager.Set(_fieldRightBarcodeReaderPosition, ProxyPosterTypes.PropertyId.StationInLine_RightBarcodeReaderPosition, this);
                            _fieldRightBarcodeReaderPosition = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:ProxyBizTypes.BarcodeReaderPosition RightBarcodeReaderPosition: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Attribute enables or disables the possibility to enter PCB barcodes manually on the station. 
        /// This feature is supported with station software version 603 and later.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [ProxyArchAttr.Documentation(@"Attribute enables or disables the possibility to enter PCB barcodes manually on the station. This feature is supported with station software version 603 and later.")]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public bool DisableManualPCBBarcodeInput
        {
            get
            {
                return _fieldDisableManualPCBBarcodeInput;
            }
            set
            {
				// An unchanged value skips the server. A change is recorded for rollback under
				// DisableManualPCBBarcodeInput.
				if(_fieldDisableManualPCBBarcodeInput.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // The server call comes before the rollback record, so a rejected
                            // write leaves both the undo history and the local field untouched.
                            GetChannel().set_DisableManualPCBBarcodeInput(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldDisableManualPCBBarcodeInput, ProxyPosterTypes.PropertyId.StationInLine_DisableManualPCBBarcodeInput, this);
                            _fieldDisableManualPCBBarcodeInput = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool DisableManualPCBBarcodeInput: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Settings of the conveyor system
        /// </summary>        
        [ProxyArchAttr.Documentation(@"Settings of the conveyor system")]
                [System.ComponentModel.TypeConverterAttribute(typeof (System.ComponentModel.ExpandableObjectConverter))]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Composite)]
        public StationConveyorSystem StationConveyorSystem
        {
            get
            {
                // No setter: the conveyor system changes only through LoadData and server
                // notifications, never by assignment from callers.
                return _fieldStationConveyorSystem;
            }
        }
        /// <summary>
        /// Attribute enables or disables the possibility to enter PCB barcodes manually on the station. This feature is supported with station software version 603 and later.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [ProxyArchAttr.Documentation(@"Attribute enables or disables the possibility to enter PCB barcodes manually on the station. This feature is supported with station software version 603 and later.")]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public bool EndOfSMEMASynchronization
        {
            get
            {
                return _fieldEndOfSMEMASynchronization;
            }
            set
            {
				// Writing the same value is ignored. A real change is sent to the server, recorded
				// for rollback and then stored.
				if(_fieldEndOfSMEMASynchronization.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // Sent to the server before the local flag changes, so a failure keeps
                            // the old local value.
                            GetChannel().set_EndOfSMEMASynchronization(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldEndOfSMEMASynchronization, ProxyPosterTypes.PropertyId.StationInLine_EndOfSMEMASynchronization, this);
                            _fieldEndOfSMEMASynchronization = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool EndOfSMEMASynchronization: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// In case the type supports the inverted line orientation, this can be switched on here
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [ProxyArchAttr.Documentation(@"In case the type supports the inverted line orientation, this can be switched on here")]
        [ProxyArchAttr.Model(true)]
        [ProxyArchAttr.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
        public bool InvertedOrientationInLine
        {
            get
            {
                return _fieldInvertedOrientationInLine;
            }
            set
            {
				// An unchanged value returns early, which also avoids adding a useless rollback
				// entry.
				if(_fieldInvertedOrientationInLine.Equals(value))
                {
                    return;
                }
				using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
						
                            // On success, the previous value goes to RollbackManager under
                            // InvertedOrientationInLine and the field takes the new one.
                            GetChannel().set_InvertedOrientationInLine(this.OID, this.ParentId, this.ServerObjectId, value);
                            RollbackManager.Set(_fieldInvertedOrientationInLine, ProxyPosterTypes.PropertyId.StationInLine_InvertedOrientationInLine, this);
                            _fieldInvertedOrientationInLine = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool InvertedOrientationInLine: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns the DeviceInLineSpecies as defined in the src file of the Barcode.
        /// Possible values found at SRF File: DeviceInLineSpecies = 'APPI,16'
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies
        {
            get
            {
                // If every attempt fails on communication errors, Undefined is returned. A
                // successful read casts the server's integer to the enumeration without checking
                // the range.
                ProxyBizTypes.DeviceInLineSpecies nResult = ProxyBizTypes.DeviceInLineSpecies.Undefined;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        nResult = (ProxyBizTypes.DeviceInLineSpecies)GetChannel().get_DeviceInLineSpecies_Int(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return nResult;
            }
        }
        /// <summary>
        /// Returns true in case the station supports boards higher than seven inches
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool SupportLongBoards
        {
            get
            {
                // Server-side value read on each access, with no local cache. False is returned if
                // the retries run out.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_SupportLongBoards(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool SupportLongBoards: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
            // Writes go straight to the server in a transaction scope, with no equality check and
            // no rollback entry.
            set
            {
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_SupportLongBoards(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool SupportLongBoards: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns true if the placement line is currently in barcode mode
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool BarcodeMode
        {
            get
            {
                // Queried live. A failed read after all retries shows up as false, the same as a
                // real false.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_BarcodeMode(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool BarcodeMode: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
            // Sent to the server on every assignment, even if the value is unchanged. Nothing is
            // stored locally.
            set
            {
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_BarcodeMode(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool BarcodeMode: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns the full qualified name of the station type. Normally the TypeName is equal to the name of the board directory. Exception: UNITTYPE_312, UNITTYPE_327/16 and UNITTYPE_427
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string StationTypeName
        {
            get
            {
                // Null is returned both when the server returns null and when every attempt fails
                // on communication errors.
                string strResult = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        strResult = GetChannel().get_StationTypeName(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string StationTypeName: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return strResult;
            }
        }
        /// <summary>
        /// List of possible values for the property 'LeftBarcodeReaderPosition'. The values are the enumeration values of the enumeration 'ProxyBizTypes.StationBarcodeReaderPosition'.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string[] LeftBarcodeReaderPositionList
        {
            get
            {
                // The result stays null if the server returns null or no attempt succeeds.
                string[] arrResult = null;
                string[] arrData = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        arrData = GetChannel().get_LeftBarcodeReaderPositionList(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string [] LeftBarcodeReaderPositionList: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // The returned array is a new copy, so changing it does not affect the array
                // received from the channel.
                if (arrData != null)
                {
                    List<string> listResult = new List<string>();
                    foreach (string strValue in arrData)
                    {
                        listResult.Add(strValue);
                    }
                    arrResult = listResult.ToArray();
                }
                return arrResult;
            }
        }
        /// <summary>
        /// List of possible values for the property 'RightBarcodeReaderPosition'. The values are the enumeration values of the enumeration 'ProxyBizTypes.StationBarcodeReaderPosition'.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string[] RightBarcodeReaderPositionList
        {
            get
            {
                // Same read pattern as the left list. Null means no data or failed attempts;
                // otherwise a copied array is returned.
                string[] arrResult = null;
                string[] arrData = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        arrData = GetChannel().get_RightBarcodeReaderPositionList(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string [] RightBarcodeReaderPositionList: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                // Copies the values into a new array, one element at a time and in the same order.
                if (arrData != null)
                {
                    List<string> listResult = new List<string>();
                    foreach (string strValue in arrData)
                    {
                        listResult.Add(strValue);
                    }
                    arrResult = listResult.ToArray();
                }
                return arrResult;
            }
        }
        /// <summary>
        /// Returns the host name of the station.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string StationHostName
        {
            get
            {
                // The host name is fetched from the server on every read. Null is returned if no
                // attempt succeeds.
                string strResult = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        strResult = GetChannel().get_StationHostName(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string StationHostName: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return strResult;
            }
        }
        /// <summary>
        /// Returns the TCP-IP address of the station.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string StationIPAddress
        {
            get
            {
                // The address is fetched on every read and not cached. Null is the result when the
                // retries are used up.
                string strResult = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        strResult = GetChannel().get_StationIPAddress(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string StationIPAddress: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return strResult;
            }
        }
        /// <summary>
        /// Read-only path of the station.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string StationPathNameReadOnly
        {
            get
            {
                // Read-only on this proxy: the server is queried on each access, and null is
                // returned after failed attempts.
                string strResult = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        strResult = GetChannel().get_StationPathNameReadOnly(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string StationPathNameReadOnly: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return strResult;
            }
        }
        /// <summary>
        /// Returns the PCB barcode mode setting for the station.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool PCBBarcodeEnabledAtStation
        {
            get
            {
                // The server's value is returned as it is. False is also what callers get when
                // every attempt failed.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_PCBBarcodeEnabledAtStation(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool PCBBarcodeEnabledAtStation: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns the software version of the station.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public string StationSoftwareVersion
        {
            get
            {
                // Fetched live on each access. Null means either that the server returned null or
                // that every attempt failed on communication errors.
                string strResult = null;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        strResult = GetChannel().get_StationSoftwareVersion(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:string StationSoftwareVersion: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return strResult;
            }
        }
        /// <summary>
        /// Value of the conveyor wideness
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public ProxyBizTypes.ConveyorWideness ConveyorWidenessValue
        {
            get
            {
                // Undefined is returned when no attempt succeeds. The server's integer is cast to
                // the enumeration otherwise.
                ProxyBizTypes.ConveyorWideness nResult = ProxyBizTypes.ConveyorWideness.Undefined;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        nResult = (ProxyBizTypes.ConveyorWideness)GetChannel().get_ConveyorWidenessValue_Int(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:ProxyBizTypes.ConveyorWideness ConveyorWidenessValue: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return nResult;
            }
            // The enumeration is sent as an integer in a transaction scope. No local copy or
            // rollback entry is kept.
            set
            {
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_ConveyorWidenessValue_Int(this.OID, this.ParentId, this.ServerObjectId, (int)value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:ProxyBizTypes.ConveyorWideness ConveyorWidenessValue: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns true if the conveyor wideness value is user defined
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsUserDefinedConveyorWideness
        {
            get
            {
                // A live server query. False is returned both for a real false and after failed
                // attempts.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsUserDefinedConveyorWideness(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsUserDefinedConveyorWideness: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the station supports SMEMA synchronisation for its conveyor system
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool SupportsSMEMASynchronization
        {
            get
            {
                // Answered by the server each time. The result is not stored, so repeated reads
                // cost a round trip each.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_SupportsSMEMASynchronization(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool SupportsSMEMASynchronization: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the input conveyor support the input conveyor extension
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool SupportsInputConveyorExtension
        {
            get
            {
                // Read from the server on every access. The initial false is returned when the
                // retries run out.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_SupportsInputConveyorExtension(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool SupportsInputConveyorExtension: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the output conveyor support the input conveyor extension
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool SupportsOutputConveyorExtension
        {
            get
            {
                // Same live-query pattern as the input-side extension check, against the
                // output-side channel member.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_SupportsOutputConveyorExtension(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool SupportsOutputConveyorExtension: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the input conveyor of the station is configured.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsOutputConveyorConfigured
        {
            get
            {
                // A separate server member from IsOutputConveyorConfigued above. Both are live
                // queries with no local state.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsOutputConveyorConfigured(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsOutputConveyorConfigured: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
			set
            {
                // Writes through set_IsOutputConveyorConfigured in a transaction scope, with no
                // equality check or rollback entry.
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_IsOutputConveyorConfigured(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool IsOutputConveyorConfigured: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns true if the input conveyor support a shuttle
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool SupportsInputConveyorShuttle
        {
            get
            {
                // Asks the server whether the input conveyor supports a shuttle. False is returned
                // on exhausted retries.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_SupportsInputConveyorShuttle(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool SupportsInputConveyorShuttle: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the output conveyor support a shuttle
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool SupportsOutputConveyorShuttle
        {
            get
            {
                // Server-side answer read fresh each time. False is the fallback after failed
                // attempts.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_SupportsOutputConveyorShuttle(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool SupportsOutputConveyorShuttle: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the input conveyor of the station is configured.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsInputConveyorShuttleConfigured
        {
            get
            {
                // Reads the input shuttle flag from the server. There is no relation in this code
                // to the locally held InputShuttle object.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsInputConveyorShuttleConfigured(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsInputConveyorShuttleConfigured: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
			set
            {
                // Written straight to the server inside a transaction scope. Nothing local
                // changes.
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_IsInputConveyorShuttleConfigured(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool IsInputConveyorShuttleConfigured: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns true if the output conveyor of the station is configured.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsOutputConveyorShuttleConfigured
        {
            get
            {
                // Live read of the output shuttle flag, with false as the default.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsOutputConveyorShuttleConfigured(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsOutputConveyorShuttleConfigured: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
			set
            {
                // Sent to the server unconditionally and committed with the transaction scope. No
                // rollback entry is kept.
                using (ProxyArchObj.TransactionScope myTrans = new ProxyArchObj.TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            GetChannel().set_IsOutputConveyorShuttleConfigured(this.OID, this.ParentId, this.ServerObjectId, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (ServiceModel.CommunicationException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.DoLog("StationInLine:bool IsOutputConveyorShuttleConfigured: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                            throw;
                        }
                    }
                    myTrans.Commit();
                }
            }
        }
        /// <summary>
        /// Returns true if the predecessor of the station ia a SIPLACE placement machine.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsPredecessorSiplaceStation
        {
            get
            {
                // Server-computed for the current line layout. The default false is returned if no
                // attempt succeeds.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsPredecessorSiplaceStation(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsPredecessorSiplaceStation: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        /// <summary>
        /// Returns true if the successor of the station ia a SIPLACE placement machine.
        /// </summary>
        [ProxyArchAttr.Model(false)]
        public bool IsSuccessorSiplaceStation
        {
            get
            {
                // Asked of the server on each access, with false on exhausted retries.
                bool bResult = false;
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        bResult = GetChannel().get_IsSuccessorSiplaceStation(this.OID, this.ParentId, this.ServerObjectId);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (ServiceModel.CommunicationException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.DoLog("StationInLine:bool IsSuccessorSiplaceStation: Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }
                return bResult;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// OnUpdatedAssociation is called when a property was updated and the updated property was an association.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Tells the server that the association this object belongs to has changed, using the
            // stored association id. Objects built without an association id send whatever default
            // _aid holds.
            if (Logging.Logger.IsDebugEnabled)
            {
                Logging.Logger.DoLog("Starting StationInLine.OnUpdatedAssociation()");
            }				

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ProxyArchObj.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                         continue;
                    }
					
                    // The association id travels as an integer, together with this object's three
                    // identifiers.
                    GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (ServiceModel.CommunicationException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ProxyArchObj.ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logging.Logger.DoLog("StationInLine.OnUpdatedAssociation(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }
        #endregion
        #region ChannelQuerying
        private Contracts.Service.Business.Objects.IStationInLine GetChannel()
        {
            // The channel is looked up by the fixed contract name for the current session, so
            // every call goes to the endpoint of the session this object belongs to.
            return ProxyArchObj.SessionManager.GetChannel<Contracts.Service.Business.Objects.IStationInLine>("IStationInLine", SessionInstance);
        }
        #endregion

        object ProxyArchInt.IProxy.GetProxy()
        {
			// Exposes the raw service channel through the IProxy interface. It is the same channel
			// every member of this class uses.
			return GetChannel();
        }

        internal override void ProcessCreateNotification(DataContractArchObj.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Dispatches on the association id of the new sub-object. Ids this class does not know
            // are passed to the custom hook.
            switch (notificationCreate.AID_Int)
            {
                case (int)ProxyPosterTypes.AssociationId.StationInLine_m_spInputShuttle:
                    // A shuttle is created only when the slot is empty or holds an object with OID
                    // 0. An existing shuttle with a real OID is kept, and the notification is
                    // ignored.
                    if (_fieldInputShuttle == null || _fieldInputShuttle.OID == 0)
                    {
                        _fieldInputShuttle = ProxyArchObj.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<ConveyorShuttleOption>(SessionInstance, notificationCreate, this);
                    }
					break;
                case (int)ProxyPosterTypes.AssociationId.StationInLine_m_spOutputShuttle:
                    // Same slot rule for the output shuttle: fill only if empty or still without
                    // an OID.
                    if (_fieldOutputShuttle == null || _fieldOutputShuttle.OID == 0)
                    {
                        _fieldOutputShuttle = ProxyArchObj.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<ConveyorShuttleOption>(SessionInstance, notificationCreate, this);
                    }
					break;
                case (int)ProxyPosterTypes.AssociationId.StationInLine_m_spStationConveyorSystem:
                    // The conveyor system is created from the notification under the same
                    // empty-or-OID-0 rule.
                    if (_fieldStationConveyorSystem == null || _fieldStationConveyorSystem.OID == 0)
                    {
                        _fieldStationConveyorSystem = ProxyArchObj.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StationConveyorSystem>(SessionInstance, notificationCreate, this);
                    }
					break;
					default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Checks the three sub-object slots in a fixed order (input shuttle, output shuttle,
            // conveyor system). The first slot whose OID matches is removed, and true is returned
            // at once.
            if (_fieldInputShuttle != null)
            {
                if (_fieldInputShuttle.OID == nDeleteSubObjectOid)
                {
                    // If this object has a named server parent, the sub-object is also removed
                    // from that parent before the field is cleared.
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldInputShuttle);
                    }
                    _fieldInputShuttle = null;
                    return true;
                }
            }
            if (_fieldOutputShuttle != null)
            {
                if (_fieldOutputShuttle.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldOutputShuttle);
                    }
                    _fieldOutputShuttle = null;
                    return true;
                }
            }
            if (_fieldStationConveyorSystem != null)
            {
                if (_fieldStationConveyorSystem.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldStationConveyorSystem);
                    }
                    _fieldStationConveyorSystem = null;
                    return true;
                }
            }
            // No slot matched, so the custom hook decides whether the deletion applied to this
            // object.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(DataContractArchObj.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet changes one property. Packets are applied in the order they arrive, and
            // every one passes its own version to the update helper.
            foreach (var notificationUpdatePacket in notificationUpdate.Packets)
            {
                // temporary store the version...
                var myVersion = notificationUpdatePacket.Version;

                // The property id picks the field. Unknown ids go to the custom hook instead of
                // being dropped.
                switch (notificationUpdatePacket.PropertyId_Int)
                {
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_Options:
                        // NewValue is unboxed to the field's type. A packet whose value has a
                        // different runtime type throws an InvalidCastException here.
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_Options, myVersion, ref _fieldOptions, (int)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_IsConveyorMode:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_IsConveyorMode, myVersion, ref _fieldIsConveyorMode, (bool)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_LeftBarcodeReaderPosition:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_LeftBarcodeReaderPosition, myVersion, ref _fieldLeftBarcodeReaderPosition, (ProxyBizTypes.BarcodeReaderPosition)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_InputShuttle:
                        // Sub-object updates replace the field through the same versioned helper.
                        // Unlike the InputShuttle setter, this path does not touch parent links or
                        // caches here.
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_InputShuttle, myVersion, ref _fieldInputShuttle, (ConveyorShuttleOption)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_OutputShuttle:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_OutputShuttle, myVersion, ref _fieldOutputShuttle, (ConveyorShuttleOption)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_RightBarcodeReaderPosition:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_RightBarcodeReaderPosition, myVersion, ref _fieldRightBarcodeReaderPosition, (ProxyBizTypes.BarcodeReaderPosition)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_DisableManualPCBBarcodeInput:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_DisableManualPCBBarcodeInput, myVersion, ref _fieldDisableManualPCBBarcodeInput, (bool)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_StationConveyorSystem:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_StationConveyorSystem, myVersion, ref _fieldStationConveyorSystem, (StationConveyorSystem)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_EndOfSMEMASynchronization:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_EndOfSMEMASynchronization, myVersion, ref _fieldEndOfSMEMASynchronization, (bool)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_InvertedOrientationInLine:
                        SetVersionAndUpdate(ProxyPosterTypes.PropertyId.StationInLine_InvertedOrientationInLine, myVersion, ref _fieldInvertedOrientationInLine, (bool)notificationUpdatePacket.NewValue);
						break;
                    case (int)ProxyPosterTypes.PropertyId.StationInLine_StationRef:
                        // The station reference is updated through both the cached object and the
                        // coupler, using the integer OID carried in the packet.
                        SetVersionAndUpdateReference(ProxyPosterTypes.PropertyId.StationInLine_StationRef, myVersion, ref _fieldStation, _fieldStationId, (int)notificationUpdatePacket.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }

    // iterates over all objects (including contained objects) to find an object based on the specified OID
    public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(Int32 nOid)
    {
        // Public entry point for an OID search. The real search happens in InternalFindObject, and
        // this wrapper only adds logging.
        ProxyArchInt.IObject myObject = null;
        if (Logging.Logger.IsDebugEnabled)
        {
            Logging.Logger.DoLog("Starting StationInLine[{1}]:FindObject({0})", nOid, OID);
        }
        try
        {
            myObject = InternalFindObject(nOid);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.FindObject(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
        finally
        {
            // The outcome is logged in the finally block on every call, without the debug check. A
            // thrown search logs "did not find" before the exception continues.
            if (myObject != null)
            {
                Logging.Logger.DoLog("StationInLine[{2}].FindObject({0}) found object type: {1}", nOid, myObject.GetType().Name, OID);
            }
            else
            {
                Logging.Logger.DoLog("StationInLine[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
        }
        return myObject;
    }

    // iterates over all loaded objects (including contained objects) to find an object based on the specified OID
    public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(Int32 nOid)
    {
        // Wraps InternalFindObjectDeep, which may load the referenced Station to search inside it.
        ProxyArchInt.IObject myObject = null;
        if (Logging.Logger.IsDebugEnabled)
        {
            Logging.Logger.DoLog("Starting StationInLine[{1}]:FindObjectDeep({0})", nOid, OID);
        }
        try
        {
            myObject = InternalFindObjectDeep(nOid);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.FindObjectDeep(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
        finally
        {
            if (myObject != null)
            {
                Logging.Logger.DoLog("StationInLine[{2}].FindObjectDeep({0}) found object type: {1}", nOid, myObject.GetType().Name, OID);
            }
            else
            {
                Logging.Logger.DoLog("StationInLine[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
        }
        return myObject;
    }

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArchBase.ServerObjectBase, Int32> dictServerObjects)
    {
    // A null dictionary is rejected before any logging or traversal.
    if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            
    // Get contained server objects
    if (Logging.Logger.IsDebugEnabled)
    {
        Logging.Logger.DoLog("Starting StationInLine[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
    }
    try
    {
        // The dictionary is filled in place. The finally block logs its size even when the
        // traversal throws.
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
    }
    catch (Exception ex)
    {
        Logging.Logger.DoLog("StationInLine.GetChildServerObjects(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
        throw;
    }
    finally
    {
        Logging.Logger.DoLog("StationInLine[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
    }
    }

    public override void GetChildSubObjects(List<ProxyArchInt.IObject> childObjects)
    {
        // A null list is rejected. Otherwise InternalGetChildSubObjects adds this object and its
        // eligible sub-objects to it.
        if (childObjects == null) throw new System.ArgumentNullException("childObjects");

        // Get contained server objects
        try
        {
            InternalGetChildSubObjects(childObjects);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.GetChildSubObjects(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
    }

    public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(Int32 nServerObjectId)
    {
        ProxyArchInt.IObject myObject = null;
        if (Logging.Logger.IsDebugEnabled)
        {
            Logging.Logger.DoLog("Starting StationInLine[{1}]:FindServerObject({0})", nServerObjectId, OID);
        }
        try
        {
            // Searches by server object id rather than OID and logs the outcome, including when
            // the search throws.
            myObject = InternalFindServerObject(nServerObjectId);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.FindServerObject(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
        finally
        {
            if (myObject != null)
            {
                Logging.Logger.DoLog("StationInLine[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, myObject.GetType().Name, OID);
            }
            else
            {
                Logging.Logger.DoLog("StationInLine[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
        }
        return myObject;
    }

    // iterates over all objects (including contained objects) to find out if an object is referenced based on the specified OID
    public override Boolean IsReferencedInHierarchy(Int32 nOid)
    {
        Boolean myFoundObject = false;
        if (Logging.Logger.IsDebugEnabled)
        {
            Logging.Logger.DoLog("Starting StationInLine[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
        }
        try
        {
            // Reports whether the OID is this object, any sub-object or the already resolved
            // Station. The result is logged in finally on every call.
            myFoundObject = InternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.IsReferencedInHierarchy(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
        finally
        {
            Logging.Logger.DoLog("StationInLine[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, myFoundObject, OID);
        }
        return myFoundObject;
    }

        void ProxyArchInt.IUndo.Undo(ProxyArchRollback.UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is used. Its Id picks the field, and
            // its Value holds the value to restore.
            ProxyArchRollback.UndoProperty currentState = operation[0];
            ProxyPosterTypes.PropertyId propertyId = currentState.Id;
            object originalValue = currentState.Value;
            object tempValue;

            switch (propertyId)
            {
                case ProxyPosterTypes.PropertyId.StationInLine_Options:
                    //
                    // Undo to an int
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOptions + "] Orig Value = [" + originalValue + "].", "Undo");
                    // Swap pattern: the current value is kept, the stored value is restored, and
                    // the current value is written back into the undo state. Example: field 5 and
                    // stored 4 gives field 4 and stored 5, so applying the same operation again
                    // redoes the change.
                    tempValue = _fieldOptions;
                    _fieldOptions = (System.Int32)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_IsConveyorMode:
                    //
                    // Undo to an enumeration bool - bool
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldIsConveyorMode.ToString() + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldIsConveyorMode;
                    _fieldIsConveyorMode = (System.Boolean)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_LeftBarcodeReaderPosition:
                    //
                    // Undo to an enumeration
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLeftBarcodeReaderPosition + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldLeftBarcodeReaderPosition;
                    _fieldLeftBarcodeReaderPosition = (ProxyBizTypes.BarcodeReaderPosition)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_InputShuttle:
                    //
                    // Undo to ConveyorShuttleOption
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldInputShuttle + "] Orig Value = [" + originalValue + "].", "Undo");
                    // A shuttle being undone away is detached from the cache and loses its parent,
                    // unless it is the same instance being restored.
                    if (_fieldInputShuttle != null && _fieldInputShuttle != (ConveyorShuttleOption) originalValue)
                    {
                        _fieldInputShuttle.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    tempValue = _fieldInputShuttle;
                    _fieldInputShuttle = (ConveyorShuttleOption) originalValue;
                    // A restored shuttle is attached to this object again, just as the setter
                    // attaches a newly assigned one.
                    if(_fieldInputShuttle != null)
                    {
                        _fieldInputShuttle.SetParent(this, false);
                        _fieldInputShuttle.AddToServerObjectSubObjectCache(this);
                    }
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_OutputShuttle:
                    //
                    // Undo to ConveyorShuttleOption
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOutputShuttle + "] Orig Value = [" + originalValue + "].", "Undo");
                    // The output shuttle is swapped with the same detach and re-attach steps as
                    // the input shuttle.
                    if (_fieldOutputShuttle != null && _fieldOutputShuttle != (ConveyorShuttleOption) originalValue)
                    {
                        _fieldOutputShuttle.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    tempValue = _fieldOutputShuttle;
                    _fieldOutputShuttle = (ConveyorShuttleOption) originalValue;
                    if(_fieldOutputShuttle != null)
                    {
                        _fieldOutputShuttle.SetParent(this, false);
                        _fieldOutputShuttle.AddToServerObjectSubObjectCache(this);
                    }
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_RightBarcodeReaderPosition:
                    //
                    // Undo to an enumeration
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldRightBarcodeReaderPosition + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldRightBarcodeReaderPosition;
                    _fieldRightBarcodeReaderPosition = (ProxyBizTypes.BarcodeReaderPosition)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_DisableManualPCBBarcodeInput:
                    //
                    // Undo to an enumeration bool - bool
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDisableManualPCBBarcodeInput.ToString() + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldDisableManualPCBBarcodeInput;
                    _fieldDisableManualPCBBarcodeInput = (System.Boolean)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_EndOfSMEMASynchronization:
                    //
                    // Undo to an enumeration bool - bool
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldEndOfSMEMASynchronization.ToString() + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldEndOfSMEMASynchronization;
                    _fieldEndOfSMEMASynchronization = (System.Boolean)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_InvertedOrientationInLine:
                    //
                    // Undo to an enumeration bool - bool
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldInvertedOrientationInLine.ToString() + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldInvertedOrientationInLine;
                    _fieldInvertedOrientationInLine = (System.Boolean)originalValue;
                    originalValue = tempValue;
                    break;
                case ProxyPosterTypes.PropertyId.StationInLine_StationRef:
                    //
                    // Undo to Object
                    //
                    Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStation + "] Orig Value = [" + originalValue + "].", "Undo");
                    tempValue = _fieldStation;
                    // Restoring the station reference also resets the coupler OID, to the restored
                    // station's OID or to 0 for null, so later lookups by OID stay consistent with
                    // the cached object.
                    _fieldStation = (Station)originalValue;
                    if (_fieldStation != null)
                    {
                        _fieldStationId.SetOID(_fieldStation.OID, SessionInstance);
                    } 
                    else
                    {
                        _fieldStationId.SetOID(0, SessionInstance);
                    }
                    originalValue = tempValue;
                    break;
            	default:
                    // Property ids not handled here go to the custom hook, which returns the value
                    // to store back in the undo state.
                    originalValue = OnCustomUndo(propertyId, originalValue);
            	    break;
            }
            // Writes back the value that was current before the swap, so the operation can be
            // applied again in the other direction.
            currentState.Value = originalValue;
        } 
    
        // iterates over all objects (including contained objects) to find an object based on the specified OID
        public override ProxyArchInt.IObject InternalFindObject(int nOid)
        {
            try
            {
            	//first check if this is a call to myself
                if (OID == nOid)
            	{
            		return this;
            	}
                // Checks this object first, then each sub-object in the order input shuttle,
                // output shuttle, conveyor system. The first hit is returned. The Station
                // reference is not searched here.
                ProxyArchInt.IObject myObj = null;
                // Call search down the containment hierarchy...
                if ((object)_fieldInputShuttle != null)
                {
                    // The sub-object is searched before its own OID is compared, so a match deeper
                    // in its tree is found first.
                    myObj = _fieldInputShuttle.InternalFindObject(nOid);
                    if(myObj != null)
                    {
                        return myObj;
                    }
                    if(_fieldInputShuttle.OID == nOid)
                    {
                        return _fieldInputShuttle;
                    }
                }
                if ((object)_fieldOutputShuttle != null)
                {
                    myObj = _fieldOutputShuttle.InternalFindObject(nOid);
                    if(myObj != null)
                    {
                        return myObj;
                    }
                    if(_fieldOutputShuttle.OID == nOid)
                    {
                        return _fieldOutputShuttle;
                    }
                }
                if ((object)_fieldStationConveyorSystem != null)
                {
                    myObj = _fieldStationConveyorSystem.InternalFindObject(nOid);
                    if(myObj != null)
                    {
                        return myObj;
                    }
                    if(_fieldStationConveyorSystem.OID == nOid)
                    {
                        return _fieldStationConveyorSystem;
                    }
                }
                // The custom hook gets the last chance and can return null when nothing matched.
                myObj = OnInternalFindObject(nOid);
                return myObj;
            }
            catch (Exception ex)
            {
                Logging.Logger.DoLog("StationInLine.InternalFindObject(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

    // iterates over the entire containment tree to find an object based on the specified OID. Server objects are in the hierarchy causes full loading of the objects.
    public override ProxyArchInt.IObject InternalFindObjectDeep(int nOid)
    {
        try
        {
            // Like InternalFindObject, but it also searches the referenced Station and its tree,
            // resolving it from the coupler if needed. A deep search can therefore load server
            // objects.
            ProxyArchInt.IObject myObj = null;
            //first check if this is a call to myself
            if (OID == nOid)
            {
                return this;
            }
            // Call search down the containment hierarchy...
            if ((object)_fieldInputShuttle != null)
            {
                myObj = _fieldInputShuttle.InternalFindObjectDeep(nOid);
                if(myObj != null)
                {
                    return myObj;
                }
                if(_fieldInputShuttle.OID == nOid)
                {
                    return _fieldInputShuttle;
                }
            }
            if ((object)_fieldOutputShuttle != null)
            {
                myObj = _fieldOutputShuttle.InternalFindObjectDeep(nOid);
                if(myObj != null)
                {
                    return myObj;
                }
                if(_fieldOutputShuttle.OID == nOid)
                {
                    return _fieldOutputShuttle;
                }
            }
            if ((object)_fieldStationConveyorSystem != null)
            {
                myObj = _fieldStationConveyorSystem.InternalFindObjectDeep(nOid);
                if(myObj != null)
                {
                    return myObj;
                }
                if(_fieldStationConveyorSystem.OID == nOid)
                {
                    return _fieldStationConveyorSystem;
                }
            }
            // Get the referenced server value
            if ((object)_fieldStation == null
                && _fieldStationId.IsLoaded)
            {
				// Loads the Station from the coupler OID so its containment can be searched, and
				// caches it in the field.
				_fieldStation = ProxyArchObj.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Station>(SessionInstance, _fieldStationId);
            }
            if ((object)_fieldStation != null)
            {
                // The Station's tree is searched before its own OID is compared, matching the
                // order used for the sub-objects.
                myObj = _fieldStation.InternalFindObjectDeep(nOid);
                if(myObj != null)
                {
                    return myObj;
                }
                if(_fieldStation.OID == nOid)
                {
                    return _fieldStation;
                }
            }
            myObj = OnInternalFindObjectDeep(nOid);
            return myObj;
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.InternalFindObjectDeep(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
    }

    public override ProxyArchInt.IObject InternalFindServerObject(Int32 nServerObjectId)
    {
        try
        {
            // Searches the sub-objects first, then compares the id with the coupler's station OID.
            // This object's own OID is not checked.
            ProxyArchInt.IObject myObj = null;
            // Call search down the containment hierarchy...
            if (_fieldInputShuttle != null)
            {
                myObj = _fieldInputShuttle.InternalFindServerObject(nServerObjectId);
                if(myObj != null)
                    return myObj;
            }
            if (_fieldOutputShuttle != null)
            {
                myObj = _fieldOutputShuttle.InternalFindServerObject(nServerObjectId);
                if(myObj != null)
                    return myObj;
            }
            if (_fieldStationConveyorSystem != null)
            {
                myObj = _fieldStationConveyorSystem.InternalFindServerObject(nServerObjectId);
                if(myObj != null)
                    return myObj;
            }
            // The Station is matched by the OID in the coupler, so the reference can match before
            // the Station object has been loaded.
            if (_fieldStationId.IsLoaded
                && _fieldStationId.OID == nServerObjectId)
            {
                if (_fieldStation == null)
                {
                    // The Station is loaded only once the id has matched, and the object is cached
                    // for later calls.
                    _fieldStation = ProxyArchObj.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Station>(SessionInstance, _fieldStationId);
                }

                Logging.Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldStation.ObjectType);
                return _fieldStation;
            }
            myObj = OnInternalFindServerObject(nServerObjectId);
            return myObj;
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.InternalFindServerObject(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArchBase.ServerObjectBase, Int32> dictServerObjects)
    {
        try
        {
            // Children are recorded one level below the level passed in. Example: a call with
            // level 0 adds the Station, and passes down to sub-objects, level 1.
            nHierarchyLevel++;
            
            // Resource sub-objects are skipped. The others are traversed at the new level and may
            // add their own server objects.
            if ((object)_fieldInputShuttle != null && !_fieldInputShuttle.IsResourceObject)
            {
                _fieldInputShuttle.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            if ((object)_fieldOutputShuttle != null && !_fieldOutputShuttle.IsResourceObject)
            {
                _fieldOutputShuttle.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            if ((object)_fieldStationConveyorSystem != null && !_fieldStationConveyorSystem.IsResourceObject)
            {
                _fieldStationConveyorSystem.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }

            // Get the referenced server value
            if (_fieldStation == null
                && !bOnlyIncludeLoaded
                && _fieldStationId.IsLoaded)
            {
				// With bOnlyIncludeLoaded false, a not yet resolved Station is loaded from the
				// coupler so it can be listed. With true, only an already cached Station is
				// considered.
				_fieldStation = ProxyArchObj.ObjectInstanceHelper.GetOrCreateServerFromCoupler<Station>(SessionInstance, _fieldStationId);
            }
            if ((_fieldStation != null)
                && _fieldStation.IsServerObject)
            {

                // A server object already in the dictionary keeps its first recorded level, so it
                // is not added twice when reached by two paths.
                if (dictServerObjects.ContainsKey(_fieldStation) == false)
                {
                    dictServerObjects.Add(_fieldStation, nHierarchyLevel);
                }
            }
            if ((_fieldStation != null)
                && _fieldStation.IsServerObject)
            {
                // The Station's own child server objects are then collected at the same level
                // value.
                _fieldStation.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            // The custom hook runs last and sees the dictionary with everything gathered so far.
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.InternalGetChildServerObjects(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
    }

    public override void InternalGetChildSubObjects(System.Collections.Generic.List<ProxyArchInt.IObject> childObjects)
    {
        try
        {
            // This object is added before its sub-objects, so the list runs parent first in
            // depth-first order.
            childObjects.Add(this);

            if ((object)_fieldInputShuttle != null)
            {
                //call all contained objects (including contained server objects) and add object to list
                if (!_fieldInputShuttle.IsResourceObject && !_fieldInputShuttle.IsNamedObject)
                {
                    // Only sub-objects that are neither resource nor named objects are traversed
                    // and so added to the list.
                    _fieldInputShuttle.InternalGetChildSubObjects(childObjects);
                }
            }
            if ((object)_fieldOutputShuttle != null)
            {
                //call all contained objects (including contained server objects) and add object to list
                if (!_fieldOutputShuttle.IsResourceObject && !_fieldOutputShuttle.IsNamedObject)
                {
                    _fieldOutputShuttle.InternalGetChildSubObjects(childObjects);
                }
            }
            if ((object)_fieldStationConveyorSystem != null)
            {
                //call all contained objects (including contained server objects) and add object to list
                if (!_fieldStationConveyorSystem.IsResourceObject && !_fieldStationConveyorSystem.IsNamedObject)
                {
                    _fieldStationConveyorSystem.InternalGetChildSubObjects(childObjects);
                }
            }
            // The custom hook may add further children after the generated ones. The Station
            // reference is not added.
            OnInternalGetChildSubObjects(childObjects);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.InternalGetChildSubObjects(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
    }

    // iterates over the entire containment tree to find out if an object is referenced based on the specified OID. Server objects are in the hierarchy causes full loading of the objects.
    public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
    {
        try
        {
        	//first check if this is a call to myself
            if (OID == nOid)
            {
                // Matches this object, then each sub-object's tree and OID, then the Station only
                // if it is already cached. Unlike the deep find, this method does not load the
                // Station.
                return true;
            }
            // Call search down the containment hierarchy...
            if ((object)_fieldInputShuttle != null)
            {
                if (_fieldInputShuttle.InternalIsReferencedInHierarchy(nOid)) return true;
                if (_fieldInputShuttle.OID == nOid) return true;
            }
            if ((object)_fieldOutputShuttle != null)
            {
                if (_fieldOutputShuttle.InternalIsReferencedInHierarchy(nOid)) return true;
                if (_fieldOutputShuttle.OID == nOid) return true;
            }
            if ((object)_fieldStationConveyorSystem != null)
            {
                if (_fieldStationConveyorSystem.InternalIsReferencedInHierarchy(nOid)) return true;
                if (_fieldStationConveyorSystem.OID == nOid) return true;
            }
            // Get the referenced server value
            if ((object)_fieldStation != null)
            {
                // A cached Station is searched through its hierarchy first and then by its own
                // OID.
                if (_fieldStation.InternalIsReferencedInHierarchy(nOid)) return true;
                if (_fieldStation.OID == nOid) return true;
            }
            // Falls through to the custom hook when nothing here references the OID.
            return OnInternalIsReferencedInHierarchy(nOid);
        }
        catch (Exception ex)
        {
            Logging.Logger.DoLog("StationInLine.InternalIsReferencedInHierarchy(): Got exception!", Logging.Logger.LogLevel.ERROR, ex);
            throw;
        }
    }
}
}
