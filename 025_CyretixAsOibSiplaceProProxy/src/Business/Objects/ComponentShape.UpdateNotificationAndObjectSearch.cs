/*
 * Keeps a ComponentShape's local property values in step with change packets from the server, and
 * wraps its object-lookup and hierarchy queries with logging. ProcessUpdateNotification walks
 * every packet in a notification, maps its numeric property id onto a PropertyId value and hands
 * the packet's version and converted value to a shared helper together with the matching backing
 * field. Ids this class does not list go to a custom hook instead. The lookup methods pass
 * straight through to Internal* counterparts, adding start, result and error log lines, and
 * rethrow any exception unchanged.
 */
using System;
using System.Collections.Generic;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    /// <summary>
    /// Data holder for the different properties of a corresponding ComponentShape server object.
    /// </summary>
    public sealed partial class ComponentShape : ServerObjectBase
    {
        #region ProcessUpdateNotification
        /// <summary>
        /// Retrieves ONLY the changed notification values from the notification object and 
        /// firing of the PropertyChanged event with the corresponding property name. 
        /// </summary>
        /// <param name="notificationUpdate">The notification object, retrieved from the AMI containing the needed
		/// values corresponding to the parameter name.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Loop all notified values in the case a bunch of values are send
            foreach (var packet in notificationUpdate.Packets)
            {
                // The version is read once per packet and passed to whichever setter the switch
                // picks, so each property change is applied together with the version of its own
                // packet.
                int version = packet.Version;

                // PropertyId_Int is cast, not parsed, so an integer with no matching enum member
                // does not throw here; it simply matches no case and reaches the default branch.
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    // Copy the new values in the appropriate values
                    case PropertyId.ComponentShape_HandlingInfo:
                            // Each case casts NewValue to the backing field's type. If a cast
                            // throws, the exception leaves the foreach, so any packets after it in
                            // the same notification are not applied.
                            SetVersionAndUpdate(PropertyId.ComponentShape_HandlingInfo, version, ref _fieldHandlingInfo, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_DIPF:
							// Enum-typed properties use the same helper as the scalar ones; only
							// the cast differs, and it must name the field's enum type for the ref
							// argument to compile.
							SetVersionAndUpdate(PropertyId.ComponentShape_DIPF, version, ref _fieldDIPF, (DIPF)packet.NewValue);
							break;
							
					case PropertyId.ComponentShape_NozzleCameraRel:
							SetVersionAndUpdate(PropertyId.ComponentShape_NozzleCameraRel, version, ref _fieldNozzleCameraRel, (NozzleCameraRel)packet.NewValue);
							break;
							
					case PropertyId.ComponentShape_ComponentsPerReel:
                            // Plain int properties such as this reel count are cast straight to
                            // int with no range check here; any validation would have to happen in
                            // the helper or on the server.
                            SetVersionAndUpdate(PropertyId.ComponentShape_ComponentsPerReel, version, ref _fieldComponentsPerReel, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_MTCAccel:
                            SetVersionAndUpdate(PropertyId.ComponentShape_MTCAccel, version, ref _fieldMTCAccel, (MTCAcceleration)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_BlastAirPlacement:
                            SetVersionAndUpdate(PropertyId.ComponentShape_BlastAirPlacement, version, ref _fieldBlastAirPlacement, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PickupWaitingTime:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PickupWaitingTime, version, ref _fieldPickupWaitingTime, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_BlastAirPutdown:
                            SetVersionAndUpdate(PropertyId.ComponentShape_BlastAirPutdown, version, ref _fieldBlastAirPutdown, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PlaceWaitingTime:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PlaceWaitingTime, version, ref _fieldPlaceWaitingTime, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PickupMode:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PickupMode, version, ref _fieldPickupMode, (PickupMode)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_VACSwitchMode:
                            SetVersionAndUpdate(PropertyId.ComponentShape_VACSwitchMode, version, ref _fieldVACSwitchMode, (VacuumSwitchMode)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_Thickness:
                            // Double-valued properties are cast to double, so the packet must
                            // carry a value that converts to double for this id; no rounding or
                            // unit conversion is done on this side.
                            SetVersionAndUpdate(PropertyId.ComponentShape_Thickness, version, ref _fieldThickness, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_ThicknessTolerance:
                            SetVersionAndUpdate(PropertyId.ComponentShape_ThicknessTolerance, version, ref _fieldThicknessTolerance, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_RejectFeeder:
                            // Boolean flags are cast directly to bool with no default, so a packet
                            // for this id must carry a value that converts to bool.
                            SetVersionAndUpdate(PropertyId.ComponentShape_RejectFeeder, version, ref _fieldRejectFeeder, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_DipHandlingInfo:
                            SetVersionAndUpdate(PropertyId.ComponentShape_DipHandlingInfo, version, ref _fieldDipHandlingInfo, (DipHandlingInfo)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_DefaultReserveTypeRef:
                        	// This reference property arrives as an int rather than an object. It
                        	// goes to SetVersionAndUpdateInterface with the interface type as the
                        	// generic argument, not to SetVersionAndUpdate.
                        	SetVersionAndUpdateInterface<IReserveType>(PropertyId.ComponentShape_DefaultReserveTypeRef, version, ref _fieldDefaultReserveType, (int)packet.NewValue);
                        	break;
					
					case PropertyId.ComponentShape_TestModeBeforePlacement:
                            SetVersionAndUpdate(PropertyId.ComponentShape_TestModeBeforePlacement, version, ref _fieldTestModeBeforePlacement, (ComponentPresenceCheckMode)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_TestModeAfterPickup:
                            SetVersionAndUpdate(PropertyId.ComponentShape_TestModeAfterPickup, version, ref _fieldTestModeAfterPickup, (PickupComponentPresenceCheckMode)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_StopAfterPickupError:
                            SetVersionAndUpdate(PropertyId.ComponentShape_StopAfterPickupError, version, ref _fieldStopAfterPickupError, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_DoInspection:
                            SetVersionAndUpdate(PropertyId.ComponentShape_DoInspection, version, ref _fieldDoInspection, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_DoFaceDownRecognition:
                            SetVersionAndUpdate(PropertyId.ComponentShape_DoFaceDownRecognition, version, ref _fieldDoFaceDownRecognition, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_Weight:
                            SetVersionAndUpdate(PropertyId.ComponentShape_Weight, version, ref _fieldWeight, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_VacuumLeackage:
                            SetVersionAndUpdate(PropertyId.ComponentShape_VacuumLeackage, version, ref _fieldVacuumLeackage, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_SuppressLimitCheck:
                            SetVersionAndUpdate(PropertyId.ComponentShape_SuppressLimitCheck, version, ref _fieldSuppressLimitCheck, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_VisionCompatibility:
                            // The global:: prefix fixes VisionSystemType to the Business.Types
                            // namespace, so another imported namespace with a type of the same
                            // name cannot make the cast ambiguous.
                            SetVersionAndUpdate(PropertyId.ComponentShape_VisionCompatibility, version, ref _fieldVisionCompatibility, (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_SpecialPlacementProcess:
                            SetVersionAndUpdate(PropertyId.ComponentShape_SpecialPlacementProcess, version, ref _fieldSpecialPlacementProcess, (SpecialPlacementProcess)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CoplanarityTolerance:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CoplanarityTolerance, version, ref _fieldCoplanarityTolerance, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_DoNotReject3DCoplanarity:
                            SetVersionAndUpdate(PropertyId.ComponentShape_DoNotReject3DCoplanarity, version, ref _fieldDoNotReject3DCoplanarity, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CustomMass:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CustomMass, version, ref _fieldCustomMass, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_UseCustomMassDefinition:
                            SetVersionAndUpdate(PropertyId.ComponentShape_UseCustomMassDefinition, version, ref _fieldUseCustomMassDefinition, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CheckColinearity:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CheckColinearity, version, ref _fieldCheckColinearity, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CheckLeadLength:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CheckLeadLength, version, ref _fieldCheckLeadLength, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CheckLeadWidth:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CheckLeadWidth, version, ref _fieldCheckLeadWidth, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_Pitch:
                            SetVersionAndUpdate(PropertyId.ComponentShape_Pitch, version, ref _fieldPitch, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_GlueHandlingInfo:
                            SetVersionAndUpdate(PropertyId.ComponentShape_GlueHandlingInfo, version, ref _fieldGlueHandlingInfo, (GlueHandlingInfo)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CreepDistanceZ:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CreepDistanceZ, version, ref _fieldCreepDistanceZ, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CheckForUprightPickedComponents:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CheckForUprightPickedComponents, version, ref _fieldCheckForUprightPickedComponents, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PickupWithLowForce:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PickupWithLowForce, version, ref _fieldPickupWithLowForce, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_RequiredPrecisionClass:
                            SetVersionAndUpdate(PropertyId.ComponentShape_RequiredPrecisionClass, version, ref _fieldRequiredPrecisionClass, (PrecisionClass)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_NozzleOrientation:
                            SetVersionAndUpdate(PropertyId.ComponentShape_NozzleOrientation, version, ref _fieldNozzleOrientation, (Orientation90Degrees)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CompressionDistance:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CompressionDistance, version, ref _fieldCompressionDistance, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_RequiresPin1Check:
                            SetVersionAndUpdate(PropertyId.ComponentShape_RequiresPin1Check, version, ref _fieldRequiresPin1Check, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_OffsetBarcodeFiducialX:
                            SetVersionAndUpdate(PropertyId.ComponentShape_OffsetBarcodeFiducialX, version, ref _fieldOffsetBarcodeFiducialX, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_OffsetBarcodeFiducialY:
                            SetVersionAndUpdate(PropertyId.ComponentShape_OffsetBarcodeFiducialY, version, ref _fieldOffsetBarcodeFiducialY, (double)packet.NewValue);
                            break;	
                    
					case PropertyId.ComponentShape_BarcodeFiducialTypeRef:
						// Unlike the interface-typed reference, this call takes the current id
						// field by value next to the ref object field. The helper can read the
						// stored id but cannot reassign that field through this argument.
						SetVersionAndUpdateReference<FiducialType>(PropertyId.ComponentShape_BarcodeFiducialTypeRef, version, ref _fieldBarcodeFiducialType, _fieldBarcodeFiducialTypeId, (int)packet.NewValue);
						break;
                        
					case PropertyId.ComponentShape_BarcodeFiducialAngle:
                            SetVersionAndUpdate(PropertyId.ComponentShape_BarcodeFiducialAngle, version, ref _fieldBarcodeFiducialAngle, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PlacementAccuracyStandardDeviation:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PlacementAccuracyStandardDeviation, version, ref _fieldPlacementAccuracyStandardDeviation, (StandardDeviationClass)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PlacementAccuracy:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PlacementAccuracy, version, ref _fieldPlacementAccuracy, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_EnableOddShapedHandling:
                            SetVersionAndUpdate(PropertyId.ComponentShape_EnableOddShapedHandling, version, ref _fieldEnableOddShapedHandling, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_CheckBoardLockSnapIn:
                            SetVersionAndUpdate(PropertyId.ComponentShape_CheckBoardLockSnapIn, version, ref _fieldCheckBoardLockSnapIn, (bool)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_SnapInCheckZThreshold:
                            SetVersionAndUpdate(PropertyId.ComponentShape_SnapInCheckZThreshold, version, ref _fieldSnapInCheckZThreshold, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_TouchlessPlacementZDistance:
                            SetVersionAndUpdate(PropertyId.ComponentShape_TouchlessPlacementZDistance, version, ref _fieldTouchlessPlacementZDistance, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PlacementForceSetting:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PlacementForceSetting, version, ref _fieldPlacementForceSetting, (PlacementForceSetting)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_LRUNumber:
                            SetVersionAndUpdate(PropertyId.ComponentShape_LRUNumber, version, ref _fieldLRUNumber, (int)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_PickupForce:
                            SetVersionAndUpdate(PropertyId.ComponentShape_PickupForce, version, ref _fieldPickupForce, (double)packet.NewValue);
                            break;
                        
					case PropertyId.ComponentShape_Force:
                            SetVersionAndUpdate(PropertyId.ComponentShape_Force, version, ref _fieldForce, (double)packet.NewValue);
                            break;
                        
                    // Packets for any id not listed above, including undefined ones, are passed
                    // whole to the custom hook. The version is not forwarded separately, so the
                    // hook reads it from the packet itself.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

		#endregion

        /// <summary>
        /// See <see cref="IObject.FindObject"/>.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            // Starting at null lets the finally block tell success from failure. If
            // InternalFindObject throws, this stays null, so the "did not find" line is logged
            // after the error line and before the rethrow.
            IObject foundObject = null;

            // Only the start message depends on IsDebugEnabled; the result messages in the finally
            // block are written on every call. In the format string {1} is this object's text and
            // {0} is the searched id.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }

            try
            {
                // The search itself is delegated; this wrapper adds no matching rules of its own,
                // so a null result comes straight from InternalFindObject.
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentShape.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                // A bare throw keeps the original stack trace. The caller sees the same exception
                // after it has been logged here at Error level.
                throw;
            }
            finally
            {
                // The finally block runs on both the normal and the exception path. For example, a
                // lookup of id 42 that finds an object logs its runtime type name, such as
                // "...FindObject(42) found object type: X".
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }
            // This returns either the object found by the delegate or null; no lookup exception
            // reaches this point, because the catch rethrows.
            return foundObject;
        }


        /// <summary>
        /// See <see cref="IObject.FindObjectDeep"/>.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper pattern as FindObject, but it delegates to InternalFindObjectDeep; how
            // deep the search goes is decided there, not here.
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }

            try
            {
                // Any exception from the deep search is logged under this method's name and
                // rethrown; foundObject is then still null, so finally logs a miss as well.
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentShape.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The result is logged whether or not debug logging is on, so every deep lookup
                // leaves a found or not-found entry.
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }
            return foundObject;
        }


        /// <summary>
        /// See <see cref="ServerObjectBase.GetChildServerObjects"/>.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded,
                                                   int nHierarchyLevel,
                                                   Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try, so this ArgumentNullException is neither logged
            // by the catch nor followed by the finally block, which reads dictServerObjects.Count
            // and would fail on null.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            // The debug-only start line records both arguments; {2} in the format string is this
            // object's text, although it is the third argument.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})",
                             bOnlyIncludeLoaded,
                             nHierarchyLevel,
                             ToString());
            }

            try
            {
                // The delegate adds entries to the caller's dictionary rather than returning a new
                // one, and each server object is paired with an int.
                InternalGetChildServerObjects(bOnlyIncludeLoaded,
                                              nHierarchyLevel,
                                              dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentShape.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // Count covers every entry in the dictionary, including any the caller added
                // beforehand. If it held 3 entries and the call added 2, the log reports 5. This
                // line is also written when the delegate threw.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
                             bOnlyIncludeLoaded,
                             nHierarchyLevel,
                             ToString(),
                             dictServerObjects.Count);
            }
        }


        /// <summary>
        /// See <see cref="ServerObjectBase.GetChildSubObjects"/>.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // This wrapper checks for null and logs errors only. It has no start or result logging
            // and no finally block, so a successful call writes nothing to the log.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                // The delegate appends to the caller's list, so the list may hold objects from
                // earlier calls as well. This method neither clears nor counts it.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                // Failures are logged under this method's name at Error level and then rethrown
                // unchanged with their original stack trace.
                Logger.DoLog("ComponentShape.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// See <see cref="IObject.FindServerObject"/>.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // The parameter is a server object id, which is not the nOid taken by FindObject. The
            // wrapping is the same: null start value, delegate call, log, rethrow.
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }

            try
            {
                // The delegate decides how server object ids are matched; a null result is logged
                // below as a miss.
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentShape.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // As in the other finders, an exception from the delegate also ends up in the "did
                // not find" branch before it is rethrown.
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }
            }
            return foundObject;
        }


        /// <summary>
        /// See <see cref="IObject.IsReferencedInHierarchy"/>.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Starting at false means that, if the delegate throws, the finally block logs
            // "returning: False" even though no value is returned and the exception propagates.
            bool bRes = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }

            try
            {
                // Whether nOid is referenced anywhere in the hierarchy is decided entirely by
                // InternalIsReferencedInHierarchy; this wrapper passes its answer through.
                bRes = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ComponentShape.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // Written on every call, not only when debug logging is on; {1} is the boolean
                // result and {2} this object's text.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bRes, ToString());
            }
            // The boolean from the delegate is returned as is; false means either not referenced
            // or, on the exception path, never reached.
            return bRes;
        }
    }
}
