#region

using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Namespaces

	using RC = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper;
	using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types;
	#endregion

	/// <summary>BoardSide</summary>
	public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region NonServerObjectBase Members / ReliableSession

		/// <summary>
		/// Tells the server that an association has changed - sends the current aaoid
		/// This method is only intended to be called by the code generation and not to be used by the framework consuming party.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
            if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting BoardSide.OnUpdatedAssociation()");
			}

			int nAttemptCounter = 0;
			// The loop has no increment of its own. The counter moves only through the ref
			// parameter of the RC helpers, so those calls decide how many attempts are made. When
			// the counter reaches MaxNumberOfRetryAttempts, the method returns quietly without
			// sending and without throwing.
			while (nAttemptCounter < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Sending is also allowed while the session is still initializing, so
					// association changes made during setup are not held back by the liveness
					// flag.
					if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
					{							
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						// A successful call shows the service can be reached, so the flag is set
						// again before leaving. This lets later calls skip the liveness check.
						SessionInstance.IsServiceAlive = true;                        
						
                            break;
					}
					else
					{                  
						// The service is not known to be alive, so no call is made. The helper
						// checks liveness and may advance the attempt counter through the ref
						// parameter.
						RC.ForceCheckAlive(SessionInstance, ref nAttemptCounter);
					}
				}
				catch(CommunicationException commE)
				{
					// Communication and socket failures are treated as connection loss. They go to
					// the retry helper and are not rethrown here, so the loop may try again.
					RC.HandleCommunicationError(ref nAttemptCounter, commE, SessionInstance);
				}
				catch(SocketException sockE)
				{
					RC.HandleCommunicationError(ref nAttemptCounter, sockE, SessionInstance);
				}
				catch(Exception e)
				{
                    // Any other exception is logged and rethrown at once without a retry, because
                    // only connection errors count as transient.
                    Logger.DoLog("BoardSide.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

        #region Contracts.IBoardSide


        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoardSide GetChannel()
        {
            // The channel is looked up by the contract name "IBoardSide" in the session on every
            // call. No channel is cached in this object.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IBoardSide>("IBoardSide", SessionInstance);
        }
        #endregion
        #region IProxy Members

        object IProxy.GetProxy()
        {
            // Returns the raw service channel and not this object, so callers can reach the server
            // contract directly.
            return GetChannel();
        }

        #endregion

		/// <summary>
		/// Processes the create notification for BoardSide
		/// </summary>
		/// <param name="notificationCreate">The notification</param>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			// The association id picks which child slot the new sub object belongs to. Ids this
			// class does not handle go to the custom hook.
			switch(notificationCreate.AID_Int)
			{
				#region Create Notification Processing

							case (int)Types.AssociationId.BoardSide_m_spBoardDIB:
						{
					            // An existing object is replaced only if the slot is empty or
					            // still holds an object with OID 0. An object that already has a
					            // real OID is kept, so a repeated create notification does not
					            // swap the instance.
					            if (_fieldBoardDIB == null || _fieldBoardDIB.OID == 0)
					            {
						            _fieldBoardDIB = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<BoardDIB>(SessionInstance, notificationCreate, this);
					            } 
					
							break;
						}
									case (int)Types.AssociationId.BoardSide_m_spChildPanels:
						{
										
								// List-type associations pass the notification to the list, which
								// handles adding and any duplicates itself.
								_fieldChildPanels.ProcessCreateNotification(notificationCreate);
						
							break;
						}
									case (int)Types.AssociationId.BoardSide_m_spFiducialList:
						{
					            if (_fieldFiducialList == null || _fieldFiducialList.OID == 0)
					            {
						            _fieldFiducialList = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
					            } 
					
							break;
						}
									case (int)Types.AssociationId.BoardSide_m_spInkSpotList:
						{
					            if (_fieldInkSpotList == null || _fieldInkSpotList.OID == 0)
					            {
						            // The ink spot slot is filled with a FiducialList instance,
						            // the same type used for the fiducial slot.
						            _fieldInkSpotList = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
					            } 
					
							break;
						}
									case (int)Types.AssociationId.BoardSide_m_spBarcodes:
						{
										
								_fieldBarcodes.ProcessCreateNotification(notificationCreate);
						
							break;
						}
									case (int)Types.AssociationId.BoardSide_m_spGerberData:
						{
					            if (_fieldGerberData == null || _fieldGerberData.OID == 0)
					            {
						            _fieldGerberData = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<GerberData>(SessionInstance, notificationCreate, this);
					            } 
					
							break;
						}
						case (int)Types.AssociationId.BoardSide_m_spProcessAttributes:
					    {
						
						    _fieldProcessAttributes.ProcessCreateNotification(notificationCreate);
						
						    break;
					    }
									case (int)Types.AssociationId.BoardSide_m_spHeightMeasurementPoints:
						{
					            if (_fieldHeightMeasurementPoints == null || _fieldHeightMeasurementPoints.OID == 0)
					            {
						            // The height measurement point slot also holds a FiducialList.
						            _fieldHeightMeasurementPoints = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialList>(SessionInstance, notificationCreate, this);
					            } 
					
							break;
						}
									case (int)Types.AssociationId.BoardSide_m_spVacuumToolList:
						{
										
								_fieldVacuumToolList.ProcessCreateNotification(notificationCreate);
						
							break;
						}
				#endregion

				default:
				{
                    // The default branch keeps notifications for associations not named here from
                    // being dropped.
                    OnCustomProcessCreateNotification(notificationCreate);
				}
				break;
			}
		}

		/// <summary>
		/// Processes the deletion of a sub object for BoardSide.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">The OID of the sub object that should be deleted</param>
		/// <returns>true if the object is found and deleted</returns>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			#region ProcessDeleteSubObjectNotification

						// Each single-object slot is checked for null before its OID is compared.
						// A deleted slot is set to null below, so a later delete notification for
						// the same OID finds nothing here.
						if (_fieldBoardDIB != null)
					{
						if(_fieldBoardDIB.OID == nDeleteSubObjectOid)
						{
							// The object is unregistered from the named server parent, if there is
							// one, before the field is cleared, so the parent does not keep a
							// stale sub object.
							if (ServerParentNamed != null)
							{
				                ServerParentNamed.RemoveSubObject(_fieldBoardDIB);
							}

							_fieldBoardDIB = null;
			                    
							// The first match ends the search. OIDs are assumed to be unique
							// across all slots and lists of this board side.
							return true;
						}
					}
				
									// Delete processing for list associations is passed to the
									// list. A true result means the list found and removed the
									// object.
									if (_fieldChildPanels.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid) == true)
						{
					return true;
						}
				
						if (_fieldFiducialList != null)
					{
						if(_fieldFiducialList.OID == nDeleteSubObjectOid)
						{
							if (ServerParentNamed != null)
							{
				                ServerParentNamed.RemoveSubObject(_fieldFiducialList);
							}

							_fieldFiducialList = null;
			                    
							return true;
						}
					}
				
						if (_fieldInkSpotList != null)
					{
						if(_fieldInkSpotList.OID == nDeleteSubObjectOid)
						{
							if (ServerParentNamed != null)
							{
				                ServerParentNamed.RemoveSubObject(_fieldInkSpotList);
							}

							_fieldInkSpotList = null;
			                    
							return true;
						}
					}
				
									if (_fieldBarcodes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid) == true)
						{
					return true;
						}
				
						if (_fieldGerberData != null)
					{
						if(_fieldGerberData.OID == nDeleteSubObjectOid)
						{
							if (ServerParentNamed != null)
							{
				                ServerParentNamed.RemoveSubObject(_fieldGerberData);
							}

							_fieldGerberData = null;
			                    
							return true;
						}
					}
				            // The process attribute list is searched in the same order as the
				            // other slots. Order matters only if two slots could hold the same
				            // OID.
				            if (_fieldProcessAttributes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid) == true)
				            {
					            return true;
				            }
				
						if (_fieldHeightMeasurementPoints != null)
					{
						if(_fieldHeightMeasurementPoints.OID == nDeleteSubObjectOid)
						{
							if (ServerParentNamed != null)
							{
				                ServerParentNamed.RemoveSubObject(_fieldHeightMeasurementPoints);
							}

							_fieldHeightMeasurementPoints = null;
			                    
							return true;
						}
					}
				
									if (_fieldVacuumToolList.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid) == true)
						{
					return true;
						}
				
						#endregion

            // If no slot or list held the OID, the custom hook decides the result, so a false
            // result may still come from there.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Processes the update notification for BoardSide
		/// </summary>
		/// <param name="notificationUpdate">The notification</param>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// An update notification can carry several packets. Each one is applied in turn and
			// changes a single property.
			foreach(NotificationUpdatePacket notificationLocal in notificationUpdate.Packets)
			{
				#region ProcessUpdateNotification

				// The version from each packet is passed to the setter, which checks it against
				// the local state before the value is written.
				int nVersion = notificationLocal.Version;
				
				// The property id arrives as an int and is cast to the enum. Values without a case
				// go to the custom hook.
				switch ((Types.PropertyId)notificationLocal.PropertyId_Int)
				{
                    case Types.PropertyId.BoardSide_BoardDIB:
                           // NewValue is cast directly, so a packet whose value does not match the
                           // property type throws InvalidCastException and stops processing of the
                           // remaining packets.
                           SetVersionAndUpdate<BoardDIB>(Types.PropertyId.BoardSide_BoardDIB, nVersion, ref _fieldBoardDIB, (BoardDIB) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_FiducialList:
                           SetVersionAndUpdate<FiducialList>(Types.PropertyId.BoardSide_FiducialList, nVersion, ref _fieldFiducialList, (FiducialList) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_InkSpotList:
                           SetVersionAndUpdate<FiducialList>(Types.PropertyId.BoardSide_InkSpotList, nVersion, ref _fieldInkSpotList, (FiducialList) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_OffsetZeroPointX:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_OffsetZeroPointX, nVersion, ref _fieldOffsetZeroPointX, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_OffsetZeroPointY:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_OffsetZeroPointY, nVersion, ref _fieldOffsetZeroPointY, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_Omit:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_Omit, nVersion, ref _fieldOmit, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_Color:
                            // Color is taken from the separate ColorValue field and not from
                            // NewValue. It is written directly without passing a version.
                            _fieldColor =  notificationLocal.ColorValue;
                            break;
                    case Types.PropertyId.BoardSide_CoordSys:
                           SetVersionAndUpdate<Business.Types.CoordSys>(Types.PropertyId.BoardSide_CoordSys, nVersion, ref _fieldCoordSys, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_Standoff:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_Standoff, nVersion, ref _fieldStandoff, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_PrintFrontLimit:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_PrintFrontLimit, nVersion, ref _fieldPrintFrontLimit, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_PrintRearLimit:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_PrintRearLimit, nVersion, ref _fieldPrintRearLimit, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_GlobalInkSpotRef:
                           SetVersionAndUpdate<string>(Types.PropertyId.BoardSide_GlobalInkSpotRef, nVersion, ref _fieldGlobalInkSpotRef, (string) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_Transparent:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_Transparent, nVersion, ref _fieldTransparent, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_DefaultBoardOrientation:
                           SetVersionAndUpdate<Business.Types.BoardOrientation>(Types.PropertyId.BoardSide_DefaultBoardOrientation, nVersion, ref _fieldDefaultBoardOrientation, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardOrientation) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_GlobalDetectionInkSpotRef:
                           SetVersionAndUpdate<string>(Types.PropertyId.BoardSide_GlobalDetectionInkSpotRef, nVersion, ref _fieldGlobalDetectionInkSpotRef, (string) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_InterferingEdgeZ:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_InterferingEdgeZ, nVersion, ref _fieldInterferingEdgeZ, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_GerberData:
                           SetVersionAndUpdate<GerberData>(Types.PropertyId.BoardSide_GerberData, nVersion, ref _fieldGerberData, (GerberData) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_UseExtendedFiducialSet:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_UseExtendedFiducialSet, nVersion, ref _fieldUseExtendedFiducialSet, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_SupportPinListRef:
                           // Reference properties carry the id of the target as an int. The setter
                           // gets the current cached object and its id and resolves the reference
                           // from that id.
                           SetVersionAndUpdateReference<SupportPinList>(Types.PropertyId.BoardSide_SupportPinListRef, nVersion, ref _fieldSupportPinList, _fieldSupportPinListId, (int) notificationLocal.NewValue);
                            break;                
                    case Types.PropertyId.BoardSide_WarpageMode:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_WarpageMode, nVersion, ref _fieldWarpageMode, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_WarpageMaximum:
                           SetVersionAndUpdate<double>(Types.PropertyId.BoardSide_WarpageMaximum, nVersion, ref _fieldWarpageMaximum, (double) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_ComponentShortageTracking:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_ComponentShortageTracking, nVersion, ref _fieldComponentShortageTracking, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_BoardGrouping:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_BoardGrouping, nVersion, ref _fieldBoardGrouping, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_ProductGroupName:
                           SetVersionAndUpdate<string>(Types.PropertyId.BoardSide_ProductGroupName, nVersion, ref _fieldProductGroupName, (string) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_GroupGuid:
                           SetVersionAndUpdate<string>(Types.PropertyId.BoardSide_GroupGuid, nVersion, ref _fieldGroupGuid, (string) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_CorrectionMethod:
                           SetVersionAndUpdate<Business.Types.PositionCorrectionMethod>(Types.PropertyId.BoardSide_CorrectionMethod, nVersion, ref _fieldCorrectionMethod, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PositionCorrectionMethod) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_ProductionSequence:
                           SetVersionAndUpdate<Business.Types.BoardSideProductionSequence>(Types.PropertyId.BoardSide_ProductionSequence, nVersion, ref _fieldProductionSequence, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSideProductionSequence) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_CountAsAssembledPCB:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_CountAsAssembledPCB, nVersion, ref _fieldCountAsAssembledPCB, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_BoardWeightClass:
                           SetVersionAndUpdate<Business.Types.BoardWeightClass>(Types.PropertyId.BoardSide_BoardWeightClass, nVersion, ref _fieldBoardWeightClass, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardWeightClass) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_FiducialMeasurementExpirationTime:
                           SetVersionAndUpdate<int>(Types.PropertyId.BoardSide_FiducialMeasurementExpirationTime, nVersion, ref _fieldFiducialMeasurementExpirationTime, (int) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_BarcodeLocatedOnTheOtherSide:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_BarcodeLocatedOnTheOtherSide, nVersion, ref _fieldBarcodeLocatedOnTheOtherSide, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_HeightMeasurementPoints:
                           SetVersionAndUpdate<FiducialList>(Types.PropertyId.BoardSide_HeightMeasurementPoints, nVersion, ref _fieldHeightMeasurementPoints, (FiducialList) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_EnforceMeasureOfHeightMeasurementPoints:
                           SetVersionAndUpdate<bool>(Types.PropertyId.BoardSide_EnforceMeasureOfHeightMeasurementPoints, nVersion, ref _fieldEnforceMeasureOfHeightMeasurementPoints, (bool) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_Name:
                           SetVersionAndUpdate<string>(Types.PropertyId.BoardSide_Name, nVersion, ref _fieldName, (string) notificationLocal.NewValue);
                            break;
                    case Types.PropertyId.BoardSide_PlacementListRef:
                           // The placement list is also held by reference id, like the support pin
                           // list.
                           SetVersionAndUpdateReference<PlacementList>(Types.PropertyId.BoardSide_PlacementListRef, nVersion, ref _fieldPlacementList, _fieldPlacementListId, (int) notificationLocal.NewValue);
                            break;
					default:
						// Properties not listed here, including ones that may be added to the
						// contract, are handled by the custom hook and not ignored.
						OnCustomProcessUpdateNotification(notificationLocal);
						break;
				}
				#endregion
			}
		}

		/// <summary>
		/// Finds a child object with the specified OID, but *only* in this object
		/// </summary>
		/// <param name="nOid">id of required object</param>
		/// <returns>reference to the object or null if not found.</returns>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		public override IObject FindObject(int nOid)
		{
			IObject resultObject = null;
            if (Logger.IsDebugEnabled)
			{
                // The \x7B and \x7D escapes are the braces of format placeholders. {0} is the
                // searched OID and {1} is this object's OID, even though they appear in the text
                // in the other order.
                Logger.DoLog("Starting BoardSide[{1}]:FindObject(\x7B0\x7D)", nOid, OID);
			}
			try
			{
				// The search only looks in this object. FindObjectDeep is the recursive variant.
				resultObject = InternalFindObject(nOid);
			}
			catch(Exception e)
			{
                Logger.DoLog("BoardSide.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				// The exception is logged here and rethrown unchanged, so callers still see the
				// original failure.
				throw;
			}
			finally
			{
				// The finally block logs the outcome on every path. After an exception,
				// resultObject is still null, so a failed search is logged as "did not find" in
				// addition to the error entry.
				if (resultObject != null)
				{
                    // This result line is written whatever the debug setting, while the start line
                    // is written only in debug mode.
                    Logger.DoLog("BoardSide[{2}].FindObject(\x7B0\x7D) found object type: \x7B1\x7D", nOid, resultObject.GetType().Name, OID);
				}
				else
				{
                    Logger.DoLog("BoardSide[{1}].FindObject(\x7B0\x7D) did not find Object", nOid, OID);
				}
			}

			return resultObject;
		}

		/// <summary>
		/// Finds a child object with the specified OID, including sub objects recursively
		/// </summary>
		/// <param name="nOid">id of required object</param>
		/// <returns>reference to the object or null if not found.</returns>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject resultObject = null;
            if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting BoardSide[{1}]:FindObjectDeep(\x7B0\x7D)", nOid, OID);
			}
			try
			{
				// This searches sub objects recursively, so its cost grows with the size of the
				// hierarchy below this board side.
				resultObject = InternalFindObjectDeep(nOid);
			}
			catch(Exception e)
			{
                Logger.DoLog("BoardSide.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (resultObject != null)
				{
                    Logger.DoLog("BoardSide[{2}].FindObjectDeep(\x7B0\x7D) found object type: \x7B1\x7D", nOid, resultObject.GetType().Name, OID);
				}
				else
				{
                    Logger.DoLog("BoardSide[{1}].FindObjectDeep(\x7B0\x7D) did not find Object", nOid, OID);
				}
			}

			return resultObject;
		}

		/// <summary>
		/// Gets a flattened dictionary of contained server objects which are directly or indirectly reachable from this object. The method returns all object also count
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Signifies if just loaded objects should be included</param>
		/// <param name="nHierarchyLevel">The number of levels (of container objects) that should be searched for children. DEEP: any number below zero means infinite</param>
		/// <param name="dictServerObjects">The unique flattened list of server objects as key and the hierarchic level as value.</param>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary is rejected before any logging, so the finally block below can
			// read Count without another check.
			if (dictServerObjects == null)
			{
				throw new ArgumentNullException("dictServerObjects");
			}

            if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting BoardSide[{2}]:GetChildServerObjects(\x7B0\x7D,\x7B1\x7D)", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				// The dictionary is filled in place. Entries already present when the call starts
				// are kept, and the logged count includes them.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception e)
			{
                Logger.DoLog("BoardSide.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
                // The count is logged even after an exception, so it may reflect a partly filled
                // dictionary.
                Logger.DoLog("BoardSide[{2}]:GetChildServerObjects(\x7B0\x7D,\x7B1\x7D) returning \x7B3\x7D objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Gets all child NonserverObject that are all "owned" by this object/<br></br>
		/// The owned childs will automatically get deleted when the parent gets deleted - follows the container logic behavior<br></br>
		/// </summary>
		/// <param name="childObjects">Gets all child non server objects</param>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// A null list is rejected at once. The list is filled in place with the owned sub
			// objects.
			if (childObjects == null)
			{
				throw new ArgumentNullException("childObjects");
			}
			try
			{
				// There is no start or result logging here, only error logging. The caller's list
				// keeps whatever was added before a failure.
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception e)
			{
                Logger.DoLog("BoardSide.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Finds master data in this object or one of the child objects with the specified id. This method does not find childs DEEP, but only the ones directly referenced.
		/// </summary>
		/// <param name="nServerObjectId">id of required object</param>
		/// <returns>reference to the object or null if not found.</returns>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject resultObject = null;
            if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting BoardSide[{1}]:FindServerObject(\x7B0\x7D)", nServerObjectId, OID);
			}
			try
			{
				// Only directly referenced server objects are searched, not deeper children.
				resultObject = InternalFindServerObject(nServerObjectId);
			}
			catch(Exception e)
			{
                Logger.DoLog("BoardSide.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (resultObject != null)
				{
                    Logger.DoLog("BoardSide[{2}].FindServerObject(\x7B0\x7D) found object type: \x7B1\x7D", nServerObjectId, resultObject.GetType().Name, OID);
				}
				else
				{
                    Logger.DoLog("BoardSide[{1}].FindServerObject(\x7B0\x7D) did not find Object", nServerObjectId, OID);
				}
			}

			return resultObject;
		}

		/// <summary>
		/// Checks if the server object with the oid provided is contained somewhere in the hierarchy (therefore a child or sub child)
		/// </summary>
		/// <param name="nOid">The oid of the server object to test</param>
		/// <returns>True - the instance is referenced - False - the instance is not found and therefore some sort of orphan</returns>
		/// <remarks>This method is only intended to be called by the code generation and not to be used by the framework consuming party.</remarks>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// The result defaults to false, so after an exception the finally block logs false as
			// the returned value before the exception is rethrown.
			bool bResult = false;
            if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting BoardSide[{1}]:IsReferencedInHierarchy(\x7B0\x7D)", nOid, OID);
			}
			try
			{
				bResult = InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception e)
			{
                Logger.DoLog("BoardSide.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
                // The result is logged on every call, not only in debug mode.
                Logger.DoLog("BoardSide[{2}].IsReferencedInHierarchy(\x7B0\x7D) returning: \x7B1\x7D", nOid, bResult, OID);
			}

			return bResult;
		}

		#endregion
    }
}
