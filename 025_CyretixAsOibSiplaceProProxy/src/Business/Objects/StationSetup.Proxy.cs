/*
 * Forwards station-geometry queries (stopper range, maximum board width, PCB stop edge, lane
 * validity, fixed rail position) to a remote service channel, and keeps this object's fields in
 * step with create, delete and update notifications from the server. Every remote query has the
 * same shape: open a TransactionScope on the session, try the channel call inside a retry loop,
 * copy the raw result into the caller's types after the loop, then commit. Inside the loop, when
 * the session reports the service down and is not initializing, a liveness check runs instead of
 * the call; communication and socket errors go to a shared handler that receives the attempt
 * counter by ref. A successful call marks the service alive and leaves the loop. The notification
 * handlers dispatch on association and property ids, and the find and child-collecting overrides
 * wrap internal helpers with logging.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;


using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.BaseClasses;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class StationSetup: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Methods
        /// <summary>Get the stopper range depending on the given number of placing areas.</summary>
        /// <param name="nbPa">Defines the number of placing areas of which the number of instantiated stoppers shall be returned.</param>
        /// <param name="dMin">Contains the minimum stopper distance.</param>
        /// <param name="dMax">Contains the maximum stopper distance.</param>
        public void GetNonLBOStopperRange(int nbPa, out double dMin, out double dMax)
        {

			// Any exception from the transaction, the retry helpers or the business-rule hook is
			// logged at error level and rethrown unchanged, so callers see the original exception
			// type.
			try
			{
			    // The channel's results land in these locals first and are copied to the out
			    // parameters only after the retry loop ends.
			    int lnbPa = nbPa;
			    double ldMin = 0.0;
			    double ldMax = 0.0;




                // Both outputs are set to 0.0 before any remote work so that C#'s
                // definite-assignment rule for out parameters holds on every path that returns
                // normally.
                dMin = 0.0;
                dMax = 0.0;

                // The scope is bound to the session. Commit is reached only after the retry loop,
                // so an exception leaving the using block disposes the scope without committing
                // it.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // The for header has no increment. retryAttempts moves only through the ref
                    // calls to ForceCheckAlive and HandleCommunicationError, and a successful call
                    // breaks out. The loop therefore ends only through those helpers, a break, or
                    // an exception.
                    for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // While the session marks the service as down, this attempt runs a
                            // liveness check instead of the remote call, and the loop comes round
                            // again. During initialization the call is tried even if the service
                            // is marked down.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {

                    				// The OID, ParentId and ServerObjectId triple is sent with
                    				// every call so the service can locate the matching
                    				// server-side object. The results are written into the locals.
                    				GetChannel().GetNonLBOStopperRange(this.OID, this.ParentId, this.ServerObjectId, lnbPa, out ldMin, out ldMax);
                    				
	                            // After one successful call the service is marked alive, so later
	                            // calls in this session go straight to the channel without the
	                            // liveness check.
	                            SessionInstance.IsServiceAlive = true;
    	                        break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            // A WCF communication failure does not leave the loop. The helper gets
                            // the counter by ref, and whether another attempt follows depends on
                            // how far it advances the counter.
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            // Socket-level errors get the same retry treatment as WCF
                            // communication failures.
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                        }
                    }
                    
 				
 				
 				// If the loop ended without a successful call and the helpers did not throw, the
 				// 0.0 defaults are what the caller receives.
 				dMin = ldMin;
 				dMax = ldMax;
 				
					transaction.Commit();
                }
                
                // The hook runs after the commit and outside the transaction. It receives the
                // caller's original nbPa and can change both results through ref before they reach
                // the caller.
                OnGetNonLBOStopperRangeBusinessRuleCheck(nbPa, ref dMin, ref dMax);

			}
			catch (Exception ex)
			{
				Logger.DoLog("StationSetup.GetNonLBOStopperRange(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
        /// <summary>Gets the maximum board width that the rails of the station (or secure lanes, respectively) can handle. This is
        /// not considering the inner width of the lanes. If you need this information please refer to the operation
        /// GetBoardSupportedWidth(...).</summary>
        /// <param name="nLaneId">Specifies the respective secure lane. If a right secure lane is specified and the board is not support
        /// from this side (e.g. if the board is wider than the station or the lanes located next to each other), this will
        /// be returned as zero width.</param>
        public double GetMaxBoardWidth(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nLaneId)
        {
			try
			{
			    // The enum is sent as its underlying integer because the channel operation takes
			    // an Int32 lane id.
			    int lnLaneId = (int)nLaneId;
			    
			    double ldWidth = 0.0;
			    // Holds the raw channel return until the loop finishes. If no attempt succeeds,
			    // 0.0 is returned.
			    double internalResult__ = 0.0;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {

                    				// The lane id and the object identity are the only inputs. The
                    				// width comes back as the operation's return value rather than
                    				// through an out parameter.
                    				internalResult__ = GetChannel().GetMaxBoardWidth_Int(this.OID, this.ParentId, this.ServerObjectId, lnLaneId);

                    				
	                            SessionInstance.IsServiceAlive = true;
    	                        break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                        }
                    }
                    
 				
 				
 				ldWidth = (double)internalResult__;
 				
					// The commit follows the copy into ldWidth, so the value returned below comes
					// from a committed transaction.
					transaction.Commit();
                }
                
                
                // The return sits outside the using block, so the scope has already been disposed
                // when the caller gets the width.
                return ldWidth;
			}
			catch (Exception ex)
			{
				// The logged text names the channel operation GetMaxBoardWidth_Int rather than the
				// public method name.
				Logger.DoLog("StationSetup.GetMaxBoardWidth_Int(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
        /// <summary>Gets the pcb stop edge of a station.</summary>
        /// <param name="lPlacingAreaId">Specifies the placing area (1..x). If there are no placing areas available, pass '-1'.</param>
        /// <param name="nLaneId">Specifies the conveyor lane id of the station.</param>
        public Point3d GetPCBStopEdge(int lPlacingAreaId, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nLaneId)
        {
			try
			{
			    int llPlacingAreaId = lPlacingAreaId;
			    // Converted to its integer value for the contract. The placing-area id is passed
			    // through as given, including -1 when there are no placing areas.
			    int lnLaneId = (int)nLaneId;
			    
			    // The proxy-side point starts as null. It stays null when no attempt succeeds or
			    // when the service returns no point.
			    Point3d ldPCBStopEdge = null;
			    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d internalResult__ = null;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {

                    				// The reply is the contract's data-transfer Point3d, not the
                    				// proxy type this method returns. It is converted after the
                    				// loop.
                    				internalResult__ = GetChannel().GetPCBStopEdge_Int(this.OID, this.ParentId, this.ServerObjectId, llPlacingAreaId, lnLaneId);

                    				
	                            SessionInstance.IsServiceAlive = true;
    	                        break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                        }
                    }
                    
 				// A null reply is not wrapped, so the method returns null instead of an empty
 				// point.
 				if (internalResult__ != null)
 				{
 				    // Maps the contract point to a proxy-side Point3d through the session's
 				    // object-instance helper, with this station setup as the owner passed to it.
 				    ldPCBStopEdge = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, internalResult__, this, true);
 				}
 				
					transaction.Commit();
                }
                
                
                // May be null: see the note on ldPCBStopEdge.
                return ldPCBStopEdge;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StationSetup.GetPCBStopEdge_Int(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
        /// <summary>Gets the pcb stop edge of a station.</summary>
        /// <param name="lPlacingAreaId">Specifies the placing area (1..x). If there are no placing areas available, pass '-1'.</param>
        /// <param name="nStopperIndex">Specifies the index of the stopper. In case of 'HybridStopper', '1' specifies the nonlbo stopper
        /// and '2' specifies the LBO stopper. If no stopper index is given (i.e. '0' specified), the result of the function
        /// with the same name but without the 3rd parameter (i.e. only two parameters) will be returned.</param>
        /// <param name="nLaneId">Specifies the conveyor lane id of the station.</param>
        public Point3d GetPCBStopEdge(int lPlacingAreaId, int nStopperIndex, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nLaneId)
        {
			try
			{
			    int llPlacingAreaId = lPlacingAreaId;
			    // The stopper index is sent unchanged. By the parameter's documentation, 0 means
			    // the service answers as the two-argument overload does, and for a hybrid stopper
			    // 1 selects the non-LBO stopper and 2 the LBO stopper.
			    int llStopperIndex = nStopperIndex;
			    int lnLaneId = (int)nLaneId;
			    
			    Point3d ldPCBStopEdge = null;
			    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d internalResult__ = null;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {

                    				// A separate contract operation carries the extra stopper
                    				// index. The identity triple and lane id are sent as in the
                    				// two-argument overload.
                    				internalResult__ = GetChannel().GetPCBStopEdge2_Int(this.OID, this.ParentId, this.ServerObjectId, llPlacingAreaId, llStopperIndex, lnLaneId);

                    				
	                            SessionInstance.IsServiceAlive = true;
    	                        break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                        }
                    }
                    
 				// Same null guard as the other overload: only a non-null contract point is mapped
 				// to a proxy object.
 				if (internalResult__ != null)
 				{
 				    ldPCBStopEdge = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, internalResult__, this, true);
 				}
 				
					transaction.Commit();
                }
                
                
                return ldPCBStopEdge;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StationSetup.GetPCBStopEdge2_Int(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
        /// <summary>Checks whether the setting of a specified conveyor lane is in the correct range.</summary>
        /// <param name="lLaneId">Specifies the conveyor lane id of the station.</param>
        public bool IsConveyorLaneSettingValid(int lLaneId)
        {
			try
			{
			    int llLaneId = lLaneId;
			    
			    // False is the result when no attempt reaches the service successfully.
			    bool lboRetVal = false;
			    bool internalResult__ = false;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {

                    				// The service decides validity. No range check happens on this
                    				// side, and the lane id is sent as a plain integer.
                    				internalResult__ = GetChannel().IsConveyorLaneSettingValid(this.OID, this.ParentId, this.ServerObjectId, llLaneId);

                    				
	                            SessionInstance.IsServiceAlive = true;
    	                        break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                        }
                    }
                    
 				
 				
 				lboRetVal = internalResult__;
 				
					transaction.Commit();
                }
                
                
                return lboRetVal;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StationSetup.IsConveyorLaneSettingValid(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
        /// <summary>Gets the fixed conveyor rail width. With this method it is also possible to query whether the rail has a fix
        /// width.</summary>
        /// <param name="lLaneId">Specifies the conveyor lane id of the station.</param>
        /// <param name="pdFixedRailPosition">Contains the rail width if the GetFixedConveyorRailPosition() returns True.</param>
        public bool GetFixedConveyorRailPosition(int lLaneId, out double pdFixedRailPosition)
        {
			try
			{
			    int llLaneId = lLaneId;
			    
			    // The local is named for a width but receives the value the channel returns for
			    // the rail position.
			    double ldFixedRailWidth = 0.0;
                // The out parameter is set before the remote call, so it reads 0.0 whenever no
                // attempt succeeds.
                pdFixedRailPosition = 0.0;
			    bool lboRetVal = false;
			    bool internalResult__ = false;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {

                    				// The boolean return says whether the rail is fixed. The out
                    				// value is meaningful only when that is true.
                    				internalResult__ = GetChannel().GetFixedConveyorRailPosition(this.OID, this.ParentId, this.ServerObjectId, llLaneId, out ldFixedRailWidth);

                    				
	                            SessionInstance.IsServiceAlive = true;
    	                        break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException cex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                        }
                    }
                    
 				
 				
 				// Both outputs are copied only after the loop, together, so the caller never gets
 				// a position from one attempt and a flag from another.
 				pdFixedRailPosition = ldFixedRailWidth;
 				lboRetVal = internalResult__;
 				
					transaction.Commit();
                }

                
 				
                
                return lboRetVal;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StationSetup.GetFixedConveyorRailPosition(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }

        /// <summary>
        /// Tells the service that an association of this object changed, sending _aid cast to
        /// Int32. Unlike the query methods, no TransactionScope is opened, and a success returns
        /// straight from inside the loop.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationSetup.OnUpdatedAssociation()");
            }

            for (Int32 retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        // The association id is the only payload besides the object identity.
                        GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (Int32)_aid);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Exception is caught after the communication and socket cases, so only those
                    // two kinds are retried. Any other error is logged and rethrown on its first
                    // occurrence.
                    Logger.DoLog("StationSetup.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// The typed channel is requested from SessionManager by its contract name on every call.
        /// Because the retry loops call this inside each attempt, every attempt gets its channel
        /// from the session manager again.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationSetup GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationSetup>("IStationSetup", SessionInstance);
        }

        /// <summary>
        /// Explicit IProxy implementation that exposes the same typed channel as an untyped object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id in the notification selects which child field the new sub-object
            // belongs to.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.StationSetup_m_spStationLocations:
                    // Multi-valued associations hand the notification to their collection field,
                    // which creates and holds the entry.
                    _fieldStationLocations.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.StationSetup_m_spVisionSystem:
                    // A single-valued child is created only when the field is empty or still holds
                    // an object with OID 0. A second create notification for an already populated
                    // field is ignored.
                    if (_fieldVisionSystem == null || _fieldVisionSystem.OID == 0)
                    {
                        _fieldVisionSystem = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<VisionSystem>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case AssociationId.StationSetup_m_spPlacingAreas:
                    _fieldPlacingAreas.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.StationSetup_m_spStationConveyorSystemSetup:
                    if (_fieldStationConveyorSystemSetup == null || _fieldStationConveyorSystemSetup.OID == 0)
                    {
                        _fieldStationConveyorSystemSetup = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StationConveyorSystemSetup>(SessionInstance, notificationCreate, this);
                    }
                    break;
                
                default:
                    // Association ids not handled here go to the custom hook, so new associations
                    // can be handled there without changing this switch.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        
        /// <summary>
        /// Checks the children in a fixed order: station locations, vision system, placing areas,
        /// conveyor system setup, then the custom hook. The first child that claims the OID ends
        /// the search with true.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            // The collection fields are used without a null check, so they must already exist
            // whenever a delete notification arrives.
            if (_fieldStationLocations.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
                
            if (_fieldVisionSystem != null)
            {
                // A single-valued child matches only by OID equality. If it matches, it is
                // detached from the named server parent when there is one, then the field is
                // cleared.
                if (_fieldVisionSystem.OID == nDeleteSubObjectOid)
                {
                    // Also delete object from parent.
                    if(ServerParentNamed != null)
                    {                                         
                     ServerParentNamed.RemoveSubObject(_fieldVisionSystem);
                    }
                    _fieldVisionSystem = null;
                    return true;
                }
            }
 
                
            if (_fieldPlacingAreas.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
                
            if (_fieldStationConveyorSystemSetup != null)
            {
                if (_fieldStationConveyorSystemSetup.OID == nDeleteSubObjectOid)
                {
                    // Also delete object from parent.
                    if(ServerParentNamed != null)
                    {                                         
                     ServerParentNamed.RemoveSubObject(_fieldStationConveyorSystemSetup);
                    }
                    _fieldStationConveyorSystemSetup = null;
                    return true;
                }
            }
            

            // The result is false unless the custom hook recognises the OID, which lets the caller
            // tell whether any child took the delete.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }       
        
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // One update notification can carry several packets, and each one changes a single
            // property. Packets are applied in their order.
            foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                // The packet's version is passed to every setter along with the new value.
                Int32 nVersion = updatePacket.Version;
                // NewValue arrives as object and is cast to the property's type in each case. A
                // value of the wrong type raises InvalidCastException and stops the remaining
                // packets.
                switch ((PropertyId)updatePacket.PropertyId_Int)
                {
                    case PropertyId.StationSetup_VisionSystem:
                        SetVersionAndUpdate<VisionSystem>(PropertyId.StationSetup_VisionSystem, nVersion, ref _fieldVisionSystem, (VisionSystem)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_PCBCameraRef:
                        // Reference properties carry only the referenced object's Int32 id. The
                        // setter gets the cached object, the stored id field and the new id,
                        // instead of a ready object.
                        SetVersionAndUpdateReference<CameraType>(PropertyId.StationSetup_PCBCameraRef, nVersion, ref _fieldPCBCamera, _fieldPCBCameraId, (Int32)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_EndOfCluster:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_EndOfCluster, nVersion, ref _fieldEndOfCluster, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_BarcodeSystem:
                        // The barcode system is handled as a reference in the same way as the PCB
                        // camera: only its id arrives in the packet.
                        SetVersionAndUpdateReference<Scanner>(PropertyId.StationSetup_BarcodeSystem, nVersion, ref _fieldBarcodeSystem, _fieldBarcodeSystemId, (Int32)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_WhisperDownTheMachine:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_WhisperDownTheMachine, nVersion, ref _fieldWhisperDownTheMachine, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_SlowConveyorMode:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_SlowConveyorMode, nVersion, ref _fieldSlowConveyorMode, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_StationConveyorSystemSetup:
                        // Unlike the create path, an update replaces the conveyor system setup
                        // field directly with the packet's object.
                        SetVersionAndUpdate<StationConveyorSystemSetup>(PropertyId.StationSetup_StationConveyorSystemSetup, nVersion, ref _fieldStationConveyorSystemSetup, (StationConveyorSystemSetup)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_OmitStation:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_OmitStation, nVersion, ref _fieldOmitStation, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_HeavyBoardConveyorMode:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_HeavyBoardConveyorMode, nVersion, ref _fieldHeavyBoardConveyorMode, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_SoftwareVersion:
                        // The string cast lets a null NewValue through, so the software-version
                        // field can be set to null.
                        SetVersionAndUpdate<string>(PropertyId.StationSetup_SoftwareVersion, nVersion, ref _fieldSoftwareVersion, (string)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_ArbitrarySetupMode:
                        SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ArbitrarySetupMode>(PropertyId.StationSetup_ArbitrarySetupMode, nVersion, ref _fieldArbitrarySetupMode, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ArbitrarySetupMode)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_IsSupportPinModuleActive:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_IsSupportPinModuleActive, nVersion, ref _fieldIsSupportPinModuleActive, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_PlacementDistributionMode:
                        SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentPlacementDistributionMode>(PropertyId.StationSetup_PlacementDistributionMode, nVersion, ref _fieldPlacementDistributionMode, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentPlacementDistributionMode)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_PrePickMode:
                        SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationPrePickMode>(PropertyId.StationSetup_PrePickMode, nVersion, ref _fieldPrePickMode, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationPrePickMode)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_ActivatePeriodicFiducialMeasurement:
                        SetVersionAndUpdate<bool>(PropertyId.StationSetup_ActivatePeriodicFiducialMeasurement, nVersion, ref _fieldActivatePeriodicFiducialMeasurement, (bool)updatePacket.NewValue);
                        break;
                    
                    case PropertyId.StationSetup_StationTopologyConfiguration:
                        SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationTopologyConfiguration>(PropertyId.StationSetup_StationTopologyConfiguration, nVersion, ref _fieldStationTopologyConfiguration, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationTopologyConfiguration)updatePacket.NewValue);
                        break;
                    
                    default:
                        // Property ids not listed here reach the custom hook packet by packet, so
                        // unknown properties are not silently dropped by this switch.
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }
            }
        }          
        
            //------------------------------------------------
            #region Overrides

        /// <summary>Finds an object by its object ID.</summary>
        /// <param name="nOid">The object ID.</param>
        /// <returns>The found object, otherwise null.</returns>
        public override IObject FindObject(Int32 nOid)
        {
            // Stays null if the search throws, so the finally block then logs "did not find"
            // before the exception propagates.
            IObject returnObject = null;

            if (Logger.IsDebugEnabled)
            {
                // The start message is guarded by the debug flag, while the outcome message in
                // finally is written on every call.
                Logger.DoLog("Starting StationSetup[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                // The search itself is delegated. This wrapper adds only logging and the rethrow.
                returnObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StationSetup.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnObject != null)
                {
                    Logger.DoLog("StationSetup[{2}].FindObject({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationSetup[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return returnObject;
        }

        /// <summary>Finds an object by its object ID.</summary>
        /// <param name="nOid">The object ID.</param>
        /// <returns>The found object, otherwise null.</returns>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            // Same pattern as FindObject: the finally block logs the outcome on every call,
            // including after an exception.
            IObject returnObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationSetup[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                // The deep variant delegates to a separate internal search, presumably covering
                // more than the direct children that InternalFindObject searches.
                returnObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StationSetup.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnObject != null)
                {
                    Logger.DoLog("StationSetup[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StationSetup[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return returnObject;
        }

        /// <summary>Gets the server-side child objects of the current <see cref="ServerObjectBase"/> and adds it to a dictionary of server-side objects.</summary>
        /// <param name="bOnlyIncludeLoaded">Specifies whether only the currently loaded (true) referenced server-side objects shall be returned or all (false).</param>
        /// <param name="nHierarchyLevel">A hierarchy level. Choose -1 for the complete hierarchy below, 0 for the current level only, &gt; 0 for the specified hierarchy level below.</param>
        /// <param name="dictServerObjects">A dictionary of server-side objects. Make sure the dictionary is empty on the first call unless you want to include this data in the return list.</param>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            // Checked before any logging, so a null dictionary fails with ArgumentNullException
            // and no start message is written.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StationSetup[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                // Entries are added to the caller's dictionary. Anything already in it stays and
                // is counted in the logged total.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StationSetup.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // Runs even when the collection throws, so the logged count can include entries
                // added before the failure.
                Logger.DoLog("StationSetup[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>Gets all owned sub objects.</summary>
        /// <param name="childObjects">A collection of all child objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Validated up front so a null list fails with ArgumentNullException before the
            // internal helper runs.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                // Sub-objects are appended to the caller's list, and the list's earlier contents
                // are kept.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("StationSetup.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
            #endregion
            //------------------------------------------------

        #endregion

    } // class

} // namespace
