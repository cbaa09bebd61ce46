/*
 * Reverts one recorded property change on a component shape by swapping a field's current value
 * with the value stored in an undo record. The undo method reads the first property of the
 * operation and picks a branch by its id. Each branch logs the pending change, puts the stored
 * value into the matching backing field, and leaves the replaced value in the record. Because the
 * record ends up holding the value that was just overwritten, running the same operation again
 * reverses the undo. Two reference branches also maintain the parent and sub-object cache links or
 * the paired OID holder, and any id without a branch goes to OnCustomUndo.
 */
using System;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using PropertyId = Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class ComponentShape
    {
        #region IUndo explizit Interface-Implementierung

        /// <summary>
        /// Swaps one field with the value held by the operation's first undo property, then writes
        /// the displaced value back into that property. Example: if _fieldPitch is 5 and the record
        /// holds 3, afterwards _fieldPitch is 3 and the record holds 5. Calling Undo again with the
        /// same operation sets _fieldPitch back to 5 and the record back to 3.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only index 0 is read. Any further properties the operation may hold are not touched
            // by this method, so one operation reverts one field.
            UndoProperty undoProperty = operation[0];
            // The id chooses the branch below. The value is kept in a local object so each branch
            // can overwrite it with the old field value before it is stored back at the end.
            PropertyId undoPropertyId = undoProperty.Id;
            // For value-typed fields the value must be a boxed instance of the field's exact type.
            // Unboxing a boxed long into an int field, or a boxed int into a double field, throws
            // InvalidCastException, and a null value makes an unboxing cast throw as well.
            object o = undoProperty.Value;

            // Every branch follows the same order: log, save the current field as an object,
            // assign the cast value, then replace o with the saved value. If any step is
            // reordered, the wrong value goes back into the record and a later redo restores the
            // wrong state.
            switch (undoPropertyId)
            {
                // basic properties
                case PropertyId.ComponentShape_HandlingInfo:
                    // The log is written before the assignment, so "Value" shows the field's value
                    // that is about to be replaced and "Orig Value" shows the value being
                    // restored.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldHandlingInfo + "] Orig Value = [" + o + "].", "Undo");
                    // Saving the field into an object boxes its current value, so it can be handed
                    // back through the record after the field is overwritten.
                    object tmpHandlingInfo = _fieldHandlingInfo;
                    // This is an unboxing cast, so o must hold a boxed int. The field is assigned
                    // directly and no range check runs here, so the restored number is kept
                    // exactly as it was recorded.
                    _fieldHandlingInfo = (int) o;
                    // After this line o holds the pre-undo value. That value becomes the record's
                    // new value once the switch ends.
                    o = tmpHandlingInfo;
                    break;
                case PropertyId.ComponentShape_ComponentsPerReel:
                    // Same swap as above for another int field. The record must carry a boxed int.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldComponentsPerReel + "] Orig Value = [" + o + "].", "Undo");
                    object tmpComponentsPerReel = _fieldComponentsPerReel;
                    _fieldComponentsPerReel = (int) o;
                    o = tmpComponentsPerReel;
                    break;
                case PropertyId.ComponentShape_BlastAirPlacement:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldBlastAirPlacement + "] Orig Value = [" + o + "].", "Undo");
                    object tmpBlastAirPlacement = _fieldBlastAirPlacement;
                    _fieldBlastAirPlacement = (int) o;
                    o = tmpBlastAirPlacement;
                    break;
                // Same int swap for the pickup waiting time field. The old value goes back into
                // the record for redo.
                case PropertyId.ComponentShape_PickupWaitingTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPickupWaitingTime + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPickupWaitingTime = _fieldPickupWaitingTime;
                    _fieldPickupWaitingTime = (int) o;
                    o = tmpPickupWaitingTime;
                    break;
                case PropertyId.ComponentShape_BlastAirPutdown:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldBlastAirPutdown + "] Orig Value = [" + o + "].", "Undo");
                    object tmpBlastAirPutdown = _fieldBlastAirPutdown;
                    _fieldBlastAirPutdown = (int) o;
                    o = tmpBlastAirPutdown;
                    break;
                case PropertyId.ComponentShape_PlaceWaitingTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPlaceWaitingTime + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPlaceWaitingTime = _fieldPlaceWaitingTime;
                    _fieldPlaceWaitingTime = (int) o;
                    o = tmpPlaceWaitingTime;
                    break;
                // Enum-typed fields are swapped the same way. The cast expects a boxed value of
                // the field's enum type.
                case PropertyId.ComponentShape_PickupMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPickupMode + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPickupMode = _fieldPickupMode;
                    _fieldPickupMode = (PickupMode) o;
                    o = tmpPickupMode;
                    break;
                case PropertyId.ComponentShape_VACSwitchMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVACSwitchMode + "] Orig Value = [" + o + "].", "Undo");
                    object tmpVACSwitchMode = _fieldVACSwitchMode;
                    _fieldVACSwitchMode = (VacuumSwitchMode) o;
                    o = tmpVACSwitchMode;
                    break;
                // Double fields need a boxed double in the record. A boxed integer such as 0 would
                // fail to unbox here.
                case PropertyId.ComponentShape_Thickness:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldThickness + "] Orig Value = [" + o + "].", "Undo");
                    object tmpThickness = _fieldThickness;
                    _fieldThickness = (double) o;
                    o = tmpThickness;
                    break;
                case PropertyId.ComponentShape_ThicknessTolerance:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldThicknessTolerance + "] Orig Value = [" + o + "].", "Undo");
                    object tmpThicknessTolerance = _fieldThicknessTolerance;
                    _fieldThicknessTolerance = (double) o;
                    o = tmpThicknessTolerance;
                    break;
                // Bool fields need a boxed bool in the record.
                case PropertyId.ComponentShape_RejectFeeder:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldRejectFeeder + "] Orig Value = [" + o + "].", "Undo");
                    object tmpRejectFeeder = _fieldRejectFeeder;
                    _fieldRejectFeeder = (bool) o;
                    o = tmpRejectFeeder;
                    break;
                // Unlike the value fields, this reference has parent and cache links that are
                // moved along with the swap.
                case PropertyId.ComponentShape_DefaultReserveTypeRef:
                    //reference cleanup, while re-attaching to old objects
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDefaultReserveType + "] Orig Value = [" + o + "].", "Undo");

                    // The current reserve type is detached only when it is non-null and is not the
                    // same object as the one being restored. The comparison uses reference
                    // equality on the interface types. When both refer to the same object, that
                    // object is not detached here and is re-attached below.
                    if ((_fieldDefaultReserveType != null) && (_fieldDefaultReserveType != (IReserveType)o))
                        ((ObjectBase)(object)_fieldDefaultReserveType).RemoveFromSubObjectCacheAndSetParentNull();

                    // The old reference is saved before the field changes. It still exists after
                    // being detached and goes back into the record, so a redo can attach it again.
                    object tmpDefaultReserveType = _fieldDefaultReserveType;
                    // A null value is allowed here because casting null to an interface succeeds.
                    // It leaves the shape with no default reserve type.
                    _fieldDefaultReserveType = (IReserveType)o;

                    // Attaching runs only for a non-null restored object. It sets this shape as
                    // the parent and registers the object in the sub-object cache with this shape
                    // as owner, undoing the detach that accompanied the original change.
                    if (_fieldDefaultReserveType != null)
                    {
                        ((ObjectBase)(object)_fieldDefaultReserveType).SetParent(this, false);
                        ((ObjectBase)(object)_fieldDefaultReserveType).AddToServerObjectSubObjectCache(this);
                    }

                    // The record now holds the previously attached reserve type, which may be
                    // null, ready for a redo that runs this branch in reverse.
                    o = tmpDefaultReserveType;
                    break;
                // The remaining basic fields use the plain swap. Each enum or bool cast needs a
                // boxed value of that exact type.
                case PropertyId.ComponentShape_TestModeBeforePlacement:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldTestModeBeforePlacement + "] Orig Value = [" + o + "].", "Undo");
                    object tmpTestModeBeforePlacement = _fieldTestModeBeforePlacement;
                    // The record must hold a boxed ComponentPresenceCheckMode for this field.
                    _fieldTestModeBeforePlacement = (ComponentPresenceCheckMode) o;
                    o = tmpTestModeBeforePlacement;
                    break;
                case PropertyId.ComponentShape_TestModeAfterPickup:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldTestModeAfterPickup + "] Orig Value = [" + o + "].", "Undo");
                    object tmpTestModeAfterPickup = _fieldTestModeAfterPickup;
                    // This field uses a separate enum type from the one in the previous branch.
                    // The record value has to match the field's own type.
                    _fieldTestModeAfterPickup = (PickupComponentPresenceCheckMode) o;
                    o = tmpTestModeAfterPickup;
                    break;
                // The plain bool swap for the stop-after-pickup-error flag.
                case PropertyId.ComponentShape_StopAfterPickupError:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldStopAfterPickupError + "] Orig Value = [" + o + "].", "Undo");
                    object tmpStopAfterPickupError = _fieldStopAfterPickupError;
                    _fieldStopAfterPickupError = (bool) o;
                    o = tmpStopAfterPickupError;
                    break;
                case PropertyId.ComponentShape_DoInspection:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDoInspection + "] Orig Value = [" + o + "].", "Undo");
                    object tmpDoInspection = _fieldDoInspection;
                    _fieldDoInspection = (bool) o;
                    o = tmpDoInspection;
                    break;
                case PropertyId.ComponentShape_DoFaceDownRecognition:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDoFaceDownRecognition + "] Orig Value = [" + o + "].", "Undo");
                    object tmpDoFaceDownRecognition = _fieldDoFaceDownRecognition;
                    _fieldDoFaceDownRecognition = (bool) o;
                    o = tmpDoFaceDownRecognition;
                    break;

                // advanced properties
                case PropertyId.ComponentShape_Weight:
                    // Weight is a double field, so the record must hold a boxed double.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldWeight + "] Orig Value = [" + o + "].", "Undo");
                    object tmpWeight = _fieldWeight;
                    _fieldWeight = (double) o;
                    o = tmpWeight;
                    break;
                case PropertyId.ComponentShape_VacuumLeackage:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVacuumLeackage + "] Orig Value = [" + o + "].", "Undo");
                    object tmpVacuumLeackage = _fieldVacuumLeackage;
                    _fieldVacuumLeackage = (double) o;
                    o = tmpVacuumLeackage;
                    break;
                // Same bool swap for suppressing the limit check.
                case PropertyId.ComponentShape_SuppressLimitCheck:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSuppressLimitCheck + "] Orig Value = [" + o + "].", "Undo");
                    object tmpSuppressLimitCheck = _fieldSuppressLimitCheck;
                    _fieldSuppressLimitCheck = (bool) o;
                    o = tmpSuppressLimitCheck;
                    break;
                case PropertyId.ComponentShape_VisionCompatibility:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVisionCompatibility + "] Orig Value = [" + o + "].", "Undo");
                    object tmpVisionCompatibility = _fieldVisionCompatibility;
                    // The fully qualified name fixes the cast to the enum in Business.Types,
                    // whatever other namespaces are imported in this file.
                    _fieldVisionCompatibility = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType) o;
                    o = tmpVisionCompatibility;
                    break;
                case PropertyId.ComponentShape_SpecialPlacementProcess:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSpecialPlacementProcess + "] Orig Value = [" + o + "].", "Undo");
                    object tmpSpecialPlacementProcess = _fieldSpecialPlacementProcess;
                    // The record must carry a boxed SpecialPlacementProcess value.
                    _fieldSpecialPlacementProcess = (SpecialPlacementProcess) o;
                    o = tmpSpecialPlacementProcess;
                    break;
                case PropertyId.ComponentShape_CoplanarityTolerance:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCoplanarityTolerance + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCoplanarityTolerance = _fieldCoplanarityTolerance;
                    _fieldCoplanarityTolerance = (double) o;
                    o = tmpCoplanarityTolerance;
                    break;
                case PropertyId.ComponentShape_DoNotReject3DCoplanarity:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDoNotReject3DCoplanarity + "] Orig Value = [" + o + "].", "Undo");
                    object tmpDoNotReject3DCoplanarity = _fieldDoNotReject3DCoplanarity;
                    _fieldDoNotReject3DCoplanarity = (bool) o;
                    o = tmpDoNotReject3DCoplanarity;
                    break;
                // The custom mass value and the flag in the next branch are separate fields, each
                // with its own undo record. Undoing one does not change the other.
                case PropertyId.ComponentShape_CustomMass:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCustomMass + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCustomMass = _fieldCustomMass;
                    _fieldCustomMass = (double)o;
                    o = tmpCustomMass;
                    break;
                case PropertyId.ComponentShape_UseCustomMassDefinition:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldUseCustomMassDefinition + "] Orig Value = [" + o + "].", "Undo");
                    object tmpUseCustomMassDefinition = _fieldUseCustomMassDefinition;
                    _fieldUseCustomMassDefinition = (bool)o;
                    o = tmpUseCustomMassDefinition;
                    break;
                // The check flags each take their own boxed bool and are reverted independently of
                // one another.
                case PropertyId.ComponentShape_CheckColinearity:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCheckColinearity + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCheckColinearity = _fieldCheckColinearity;
                    _fieldCheckColinearity = (bool)o;
                    o = tmpCheckColinearity;
                    break;
                case PropertyId.ComponentShape_CheckLeadLength:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCheckLeadLength + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCheckLeadLength = _fieldCheckLeadLength;
                    _fieldCheckLeadLength = (bool)o;
                    o = tmpCheckLeadLength;
                    break;
                case PropertyId.ComponentShape_CheckLeadWidth:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCheckLeadWidth + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCheckLeadWidth = _fieldCheckLeadWidth;
                    _fieldCheckLeadWidth = (bool)o;
                    o = tmpCheckLeadWidth;
                    break;
                // Pitch is an int field, unlike most dimension fields in this section, which are
                // doubles. The record must carry a boxed int.
                case PropertyId.ComponentShape_Pitch:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPitch + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPitch = _fieldPitch;
                    _fieldPitch = (int)o;
                    o = tmpPitch;
                    break;
                // Same double swap for the creep distance.
                case PropertyId.ComponentShape_CreepDistanceZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCreepDistanceZ + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCreepDistanceZ = _fieldCreepDistanceZ;
                    _fieldCreepDistanceZ = (double)o;
                    o = tmpCreepDistanceZ;
                    break;
                case PropertyId.ComponentShape_CheckForUprightPickedComponents:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCheckForUprightPickedComponents + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCheckForUprightPickedComponents = _fieldCheckForUprightPickedComponents;
                    _fieldCheckForUprightPickedComponents = (bool)o;
                    o = tmpCheckForUprightPickedComponents;
                    break;
                case PropertyId.ComponentShape_PickupWithLowForce:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPickupWithLowForce + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPickupWithLowForce = _fieldPickupWithLowForce;
                    _fieldPickupWithLowForce = (bool)o;
                    o = tmpPickupWithLowForce;
                    break;
                // The record must carry a boxed PrecisionClass value for this field.
                case PropertyId.ComponentShape_RequiredPrecisionClass:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldRequiredPrecisionClass + "] Orig Value = [" + o + "].", "Undo");
                    object tmpRequiredPrecisionClass = _fieldRequiredPrecisionClass;
                    _fieldRequiredPrecisionClass = (PrecisionClass)o;
                    o = tmpRequiredPrecisionClass;
                    break;
                case PropertyId.ComponentShape_NozzleOrientation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldNozzleOrientation + "] Orig Value = [" + o + "].", "Undo");
                    object tmpNozzleOrientation = _fieldNozzleOrientation;
                    // The record must carry a boxed Orientation90Degrees value.
                    _fieldNozzleOrientation = (Orientation90Degrees)o;
                    o = tmpNozzleOrientation;
                    break;
                case PropertyId.ComponentShape_CompressionDistance:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCompressionDistance + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCompressionDistance = _fieldCompressionDistance;
                    _fieldCompressionDistance = (double)o;
                    o = tmpCompressionDistance;
                    break;
                // Same bool swap for the pin-one check flag.
                case PropertyId.ComponentShape_RequiresPin1Check:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldRequiresPin1Check + "] Orig Value = [" + o + "].", "Undo");
                    object tmpRequiresPin1Check = _fieldRequiresPin1Check;
                    _fieldRequiresPin1Check = (bool)o;
                    o = tmpRequiresPin1Check;
                    break;
                // The two barcode fiducial offsets are separate doubles and are reverted one at a
                // time.
                case PropertyId.ComponentShape_OffsetBarcodeFiducialX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetBarcodeFiducialX + "] Orig Value = [" + o + "].", "Undo");
                    object tmpOffsetBarcodeFiducialX = _fieldOffsetBarcodeFiducialX;
                    _fieldOffsetBarcodeFiducialX = (double)o;
                    o = tmpOffsetBarcodeFiducialX;
                    break;
                case PropertyId.ComponentShape_OffsetBarcodeFiducialY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetBarcodeFiducialY + "] Orig Value = [" + o + "].", "Undo");
                    object tmpOffsetBarcodeFiducialY = _fieldOffsetBarcodeFiducialY;
                    _fieldOffsetBarcodeFiducialY = (double)o;
                    o = tmpOffsetBarcodeFiducialY;
                    break;
                // This reference is paired with an OID holder, which is updated so it stays in
                // step with the restored object.
                case PropertyId.ComponentShape_BarcodeFiducialTypeRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldBarcodeFiducialType + "] Orig Value = [" + o + "].", "Undo");
                    object tmpBarcodeFiducialType = _fieldBarcodeFiducialType;
                    // A null record value is accepted and clears the fiducial type. No parent or
                    // cache links are changed in this branch, unlike the reserve type branch.
                    _fieldBarcodeFiducialType = (FiducialType)o;
                    // The id holder is refreshed after the assignment, so it always reflects the
                    // reference that was just restored.
                    if (_fieldBarcodeFiducialType != null)
                    {
                        // The restored fiducial type's OID is stored together with the current
                        // session.
                        _fieldBarcodeFiducialTypeId.SetOID(_fieldBarcodeFiducialType.OID, SessionInstance);
                    }
                    else
                    {
                        // When no fiducial type is restored, OID 0 is stored with the session, so
                        // the id holder does not keep the OID of the replaced object.
                        _fieldBarcodeFiducialTypeId.SetOID(0, SessionInstance);
                    }
                    // The record gets back the replaced FiducialType reference. A redo runs this
                    // branch again and sets the id holder to match.
                    o = tmpBarcodeFiducialType;
                    break;
                // The angle is a double and is independent of the fiducial type reference above.
                case PropertyId.ComponentShape_BarcodeFiducialAngle:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldBarcodeFiducialAngle + "] Orig Value = [" + o + "].", "Undo");
                    object tmpBarcodeFiducialAngle = _fieldBarcodeFiducialAngle;
                    _fieldBarcodeFiducialAngle = (double)o;
                    o = tmpBarcodeFiducialAngle;
                    break;
                case PropertyId.ComponentShape_PlacementAccuracyStandardDeviation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPlacementAccuracyStandardDeviation + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPlacementAccuracyStandardDeviation = _fieldPlacementAccuracyStandardDeviation;
                    // The record must carry a boxed StandardDeviationClass value for this field.
                    _fieldPlacementAccuracyStandardDeviation = (StandardDeviationClass)o;
                    o = tmpPlacementAccuracyStandardDeviation;
                    break;
                case PropertyId.ComponentShape_PlacementAccuracy:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPlacementAccuracy + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPlacementAccuracy = _fieldPlacementAccuracy;
                    // Placement accuracy is stored as an int. A boxed double in the record would
                    // fail to unbox.
                    _fieldPlacementAccuracy = (int)o;
                    o = tmpPlacementAccuracy;
                    break;
                case PropertyId.ComponentShape_EnableOddShapedHandling:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldEnableOddShapedHandling + "] Orig Value = [" + o + "].", "Undo");
                    object tmpEnableOddShapedHandling = _fieldEnableOddShapedHandling;
                    _fieldEnableOddShapedHandling = (bool)o;
                    o = tmpEnableOddShapedHandling;
                    break;
                case PropertyId.ComponentShape_CheckBoardLockSnapIn:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCheckBoardLockSnapIn + "] Orig Value = [" + o + "].", "Undo");
                    object tmpCheckBoardLockSnapIn = _fieldCheckBoardLockSnapIn;
                    _fieldCheckBoardLockSnapIn = (bool)o;
                    o = tmpCheckBoardLockSnapIn;
                    break;
                // Same double swap for the snap-in Z threshold.
                case PropertyId.ComponentShape_SnapInCheckZThreshold:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSnapInCheckZThreshold + "] Orig Value = [" + o + "].", "Undo");
                    object tmpSnapInCheckZThreshold = _fieldSnapInCheckZThreshold;
                    _fieldSnapInCheckZThreshold = (double)o;
                    o = tmpSnapInCheckZThreshold;
                    break;
                case PropertyId.ComponentShape_TouchlessPlacementZDistance:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldTouchlessPlacementZDistance + "] Orig Value = [" + o + "].", "Undo");
                    object tmpTouchlessPlacementZDistance = _fieldTouchlessPlacementZDistance;
                    _fieldTouchlessPlacementZDistance = (double)o;
                    o = tmpTouchlessPlacementZDistance;
                    break;
                case PropertyId.ComponentShape_PlacementForceSetting:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPlacementForceSetting + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPlacementForceSetting = _fieldPlacementForceSetting;
                    // The record must carry a boxed PlacementForceSetting value.
                    _fieldPlacementForceSetting = (PlacementForceSetting)o;
                    o = tmpPlacementForceSetting;
                    break;
                case PropertyId.ComponentShape_LRUNumber:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldLRUNumber + "] Orig Value = [" + o + "].", "Undo");
                    object tmpLRUNumber = _fieldLRUNumber;
                    // Same int swap for this field.
                    _fieldLRUNumber = (int)o;
                    o = tmpLRUNumber;
                    break;
                // Pickup force and force are separate double fields, each reverted on its own.
                case PropertyId.ComponentShape_PickupForce:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldPickupForce + "] Orig Value = [" + o + "].", "Undo");
                    object tmpPickupForce = _fieldPickupForce;
                    _fieldPickupForce = (double)o;
                    o = tmpPickupForce;
                    break;
                case PropertyId.ComponentShape_Force:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldForce + "] Orig Value = [" + o + "].", "Undo");
                    object tmpForce = _fieldForce;
                    _fieldForce = (double)o;
                    o = tmpForce;
                    break;
                // Any property id without a case here is passed to OnCustomUndo with the recorded
                // value.
                default:
                    // Whatever OnCustomUndo returns takes the place of the displaced value and is
                    // written back into the record, just as in the built-in branches.
                    o = OnCustomUndo(undoPropertyId, o);
                    break;
            }

            // Writing the displaced value into the record turns the operation into its own
            // inverse. The next call with this operation restores the state that existed before
            // this undo.
            undoProperty.Value = o;
        }

        #endregion
    }
}
