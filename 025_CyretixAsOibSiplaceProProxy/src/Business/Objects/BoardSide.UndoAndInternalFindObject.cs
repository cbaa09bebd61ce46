/*
 * Reverses one recorded property change on a BoardSide and finds objects by OID within the objects
 * a BoardSide holds. Undo reads the first UndoProperty of an operation and swaps its value with
 * the matching backing field. It then writes the value it replaced back into that same entry, so
 * for the properties handled here, running the same operation again redoes the change. Property
 * ids not listed go to OnCustomUndo. InternalFindObject checks this object, then each non-null
 * child in a fixed order, then the OnInternalFindObject hook. InternalFindObjectDeep uses each
 * child's deep search, also visits the support pin list and the placement list, and both searches
 * log and rethrow any exception.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
   public sealed partial class BoardSide : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
   {
      #region "Undo"
      /// <summary>
      /// Swaps the value held in the undo entry with the current field value, so the entry
      /// afterwards describes the opposite change and can be fed back in to redo it.
      /// </summary>
      void IUndo.Undo(UndoOperation operation)
      {
         // Only the first entry of the operation is read; any further entries in the operation are
         // left untouched by this method.
         UndoProperty child = operation[0];
         PropertyId nPropertyID = child.Id;
         // oldValue starts as the value to restore and, by the end of every case, holds the value
         // that was replaced, which is what gets written back into the entry.
         object oldValue = child.Value;

         // Each case casts the stored object straight to the field's type, so it must be exactly
         // that type: a boxed int handed to a double field throws InvalidCastException, and null
         // handed to a value-type field such as double, bool or Color fails as well.
         switch (nPropertyID)
         {
            // Example: the field holds 5.0 and the entry holds 2.5; after this case the field is
            // 2.5 and the entry is 5.0, and a second call with the same entry puts 5.0 back.
            case PropertyId.BoardSide_OffsetZeroPointX:
               // The log is written before the swap, so "Value" shows the field as it is now and
               // "Orig Value" shows the value about to be restored.
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldOffsetZeroPointX}] Orig Value = [{oldValue}].", "Undo");
               // The current value is kept in a temporary because the field is overwritten on the
               // next line, and that earlier value is what must go back into the undo entry.
               var tempOffsetZeroPointX = _fieldOffsetZeroPointX;
               _fieldOffsetZeroPointX = (double)oldValue;
               oldValue = tempOffsetZeroPointX;
               break;
            case PropertyId.BoardSide_OffsetZeroPointY:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldOffsetZeroPointY}] Orig Value = [{oldValue}].", "Undo");
               var tempOffsetZeroPointY = _fieldOffsetZeroPointY;
               _fieldOffsetZeroPointY = (double)oldValue;
               oldValue = tempOffsetZeroPointY;
               break;
            case PropertyId.BoardSide_Omit:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldOmit}] Orig Value = [{oldValue}].", "Undo");
               var tempOmit = _fieldOmit;
               _fieldOmit = (bool)oldValue;
               oldValue = tempOmit;
               break;
            case PropertyId.BoardSide_Color:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldColor}] Orig Value = [{oldValue}].", "Undo");
               var tempColor = _fieldColor;
               // Color is a struct, so a null stored value cannot be restored here and the cast
               // fails.
               _fieldColor = (Color)oldValue;
               oldValue = tempColor;
               break;
            case PropertyId.BoardSide_CoordSys:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldCoordSys}] Orig Value = [{oldValue}].", "Undo");
               var tempCoordSys = _fieldCoordSys;
               _fieldCoordSys = (CoordSys)oldValue;
               oldValue = tempCoordSys;
               break;
            case PropertyId.BoardSide_Standoff:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldStandoff}] Orig Value = [{oldValue}].", "Undo");
               var tempStandoff = _fieldStandoff;
               _fieldStandoff = (double)oldValue;
               oldValue = tempStandoff;
               break;
            case PropertyId.BoardSide_PrintFrontLimit:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldPrintFrontLimit}] Orig Value = [{oldValue}].", "Undo");
               var tempPrintFrontLimit = _fieldPrintFrontLimit;
               _fieldPrintFrontLimit = (double)oldValue;
               oldValue = tempPrintFrontLimit;
               break;
            case PropertyId.BoardSide_PrintRearLimit:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldPrintRearLimit}] Orig Value = [{oldValue}].", "Undo");
               var tempPrintRearLimit = _fieldPrintRearLimit;
               _fieldPrintRearLimit = (double)oldValue;
               oldValue = tempPrintRearLimit;
               break;
            case PropertyId.BoardSide_GlobalInkSpotRef:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldGlobalInkSpotRef}] Orig Value = [{oldValue}].", "Undo");
               var tempGlobalInkSpotRef = _fieldGlobalInkSpotRef;
               // A string cast accepts null, so a null reference recorded earlier is restored as
               // null.
               _fieldGlobalInkSpotRef = (string)oldValue;
               oldValue = tempGlobalInkSpotRef;
               break;
            case PropertyId.BoardSide_Transparent:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldTransparent}] Orig Value = [{oldValue}].", "Undo");
               var tempTransparent = _fieldTransparent;
               _fieldTransparent = (bool)oldValue;
               oldValue = tempTransparent;
               break;
            case PropertyId.BoardSide_DefaultBoardOrientation:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldDefaultBoardOrientation}] Orig Value = [{oldValue}].", "Undo");
               var tempDefaultBoardOrientation = _fieldDefaultBoardOrientation;
               _fieldDefaultBoardOrientation = (BoardOrientation)oldValue;
               oldValue = tempDefaultBoardOrientation;
               break;
            case PropertyId.BoardSide_GlobalDetectionInkSpotRef:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldGlobalDetectionInkSpotRef}] Orig Value = [{oldValue}].", "Undo");
               var tempGlobalDetectionInkSpotRef = _fieldGlobalDetectionInkSpotRef;
               _fieldGlobalDetectionInkSpotRef = (string)oldValue;
               oldValue = tempGlobalDetectionInkSpotRef;
               break;
            case PropertyId.BoardSide_InterferingEdgeZ:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldInterferingEdgeZ}] Orig Value = [{oldValue}].", "Undo");
               var tempInterferingEdgeZ = _fieldInterferingEdgeZ;
               _fieldInterferingEdgeZ = (double)oldValue;
               oldValue = tempInterferingEdgeZ;
               break;
            case PropertyId.BoardSide_UseExtendedFiducialSet:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldUseExtendedFiducialSet}] Orig Value = [{oldValue}].", "Undo");
               var tempUseExtendedFiducialSet = _fieldUseExtendedFiducialSet;
               _fieldUseExtendedFiducialSet = (bool)oldValue;
               oldValue = tempUseExtendedFiducialSet;
               break;
            // Reference properties keep two things in step: the object field and its id coupler,
            // so after undo the coupler's OID matches whichever object is now held.
            case PropertyId.BoardSide_SupportPinListRef:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldSupportPinList}] Orig Value = [{oldValue}].", "Undo");
               var tempSupportPinList = _fieldSupportPinList;
               _fieldSupportPinList = (SupportPinList)oldValue;
               // With a restored object, the coupler takes that object's OID within this session.
               if (_fieldSupportPinList != null)
               {
                  _fieldSupportPinListId.SetOID(_fieldSupportPinList.OID, this.SessionInstance);
               }
               else
               {
                  // With no object restored, the coupler is set to OID 0 so it no longer points at
                  // the list that was just removed.
                  _fieldSupportPinListId.SetOID(0, this.SessionInstance);
               }
               // The undo entry stores the object reference that was replaced, not its OID, so
               // redo restores the same instance.
               oldValue = tempSupportPinList;
               break;
            case PropertyId.BoardSide_WarpageMode:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldWarpageMode}] Orig Value = [{oldValue}].", "Undo");
               var tempWarpageMode = _fieldWarpageMode;
               _fieldWarpageMode = (bool)oldValue;
               oldValue = tempWarpageMode;
               break;
            case PropertyId.BoardSide_WarpageMaximum:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldWarpageMaximum}] Orig Value = [{oldValue}].", "Undo");
               var tempWarpageMaximum = _fieldWarpageMaximum;
               _fieldWarpageMaximum = (double)oldValue;
               oldValue = tempWarpageMaximum;
               break;
            case PropertyId.BoardSide_ComponentShortageTracking:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldComponentShortageTracking}] Orig Value = [{oldValue}].", "Undo");
               var tempComponentShortageTracking = _fieldComponentShortageTracking;
               _fieldComponentShortageTracking = (bool)oldValue;
               oldValue = tempComponentShortageTracking;
               break;
            case PropertyId.BoardSide_BoardGrouping:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldBoardGrouping}] Orig Value = [{oldValue}].", "Undo");
               var tempBoardGrouping = _fieldBoardGrouping;
               _fieldBoardGrouping = (bool)oldValue;
               oldValue = tempBoardGrouping;
               break;
            case PropertyId.BoardSide_ProductGroupName:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldProductGroupName}] Orig Value = [{oldValue}].", "Undo");
               var tempProductGroupName = _fieldProductGroupName;
               _fieldProductGroupName = (string)oldValue;
               oldValue = tempProductGroupName;
               break;
            case PropertyId.BoardSide_GroupGuid:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldGroupGuid}] Orig Value = [{oldValue}].", "Undo");
               var tempGroupGuid = _fieldGroupGuid;
               _fieldGroupGuid = (string)oldValue;
               oldValue = tempGroupGuid;
               break;
            case PropertyId.BoardSide_CorrectionMethod:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldCorrectionMethod}] Orig Value = [{oldValue}].", "Undo");
               var tempCorrectionMethod = _fieldCorrectionMethod;
               _fieldCorrectionMethod = (PositionCorrectionMethod)oldValue;
               oldValue = tempCorrectionMethod;
               break;
            case PropertyId.BoardSide_ProductionSequence:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldProductionSequence}] Orig Value = [{oldValue}].", "Undo");
               var tempProductionSequence = _fieldProductionSequence;
               _fieldProductionSequence = (BoardSideProductionSequence)oldValue;
               oldValue = tempProductionSequence;
               break;
            case PropertyId.BoardSide_CountAsAssembledPCB:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldCountAsAssembledPCB}] Orig Value = [{oldValue}].", "Undo");
               var tempCountAsAssembledPCB = _fieldCountAsAssembledPCB;
               _fieldCountAsAssembledPCB = (bool)oldValue;
               oldValue = tempCountAsAssembledPCB;
               break;
            case PropertyId.BoardSide_BoardWeightClass:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldBoardWeightClass}] Orig Value = [{oldValue}].", "Undo");
               var tempBoardWeightClass = _fieldBoardWeightClass;
               _fieldBoardWeightClass = (BoardWeightClass)oldValue;
               oldValue = tempBoardWeightClass;
               break;
            case PropertyId.BoardSide_FiducialMeasurementExpirationTime:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldFiducialMeasurementExpirationTime}] Orig Value = [{oldValue}].", "Undo");
               var tempFiducialMeasurementExpirationTime = _fieldFiducialMeasurementExpirationTime;
               // The stored value must be a boxed int; a boxed long or double of the same number
               // throws here.
               _fieldFiducialMeasurementExpirationTime = (int)oldValue;
               oldValue = tempFiducialMeasurementExpirationTime;
               break;
            case PropertyId.BoardSide_BarcodeLocatedOnTheOtherSide:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldBarcodeLocatedOnTheOtherSide}] Orig Value = [{oldValue}].", "Undo");
               var tempBarcodeLocatedOnTheOtherSide = _fieldBarcodeLocatedOnTheOtherSide;
               _fieldBarcodeLocatedOnTheOtherSide = (bool)oldValue;
               oldValue = tempBarcodeLocatedOnTheOtherSide;
               break;
            case PropertyId.BoardSide_EnforceMeasureOfHeightMeasurementPoints:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldEnforceMeasureOfHeightMeasurementPoints}] Orig Value = [{oldValue}].", "Undo");
               var tempEnforceMeasureOfHeightMeasurementPoints = _fieldEnforceMeasureOfHeightMeasurementPoints;
               _fieldEnforceMeasureOfHeightMeasurementPoints = (bool)oldValue;
               oldValue = tempEnforceMeasureOfHeightMeasurementPoints;
               break;
            case PropertyId.BoardSide_Name:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldName}] Orig Value = [{oldValue}].", "Undo");
               var tempName = _fieldName;
               _fieldName = (string)oldValue;
               oldValue = tempName;
               break;
            // Same pattern as the support pin list: the object field and its id coupler are
            // updated together, with 0 when the restored list is null.
            case PropertyId.BoardSide_PlacementListRef:
               Logger.DoLog($"Object [{ObjectTypeName}] OID [{OID}] PropertyId [{nPropertyID}] Value ] [{_fieldPlacementList}] Orig Value = [{oldValue}].", "Undo");
               var tempPlacementList = _fieldPlacementList;
               _fieldPlacementList = (PlacementList)oldValue;
               if (_fieldPlacementList != null)
               {
                  _fieldPlacementListId.SetOID(_fieldPlacementList.OID, this.SessionInstance);
               }
               else
               {
                  _fieldPlacementListId.SetOID(0, this.SessionInstance);
               }
               oldValue = tempPlacementList;
               break;
            default:
               // Any property id not matched above is passed to OnCustomUndo, whose return value
               // becomes the value written back into the entry.
               oldValue = this.OnCustomUndo(nPropertyID, oldValue);
               break;
         }
         // Writing the replaced value back into the entry is what makes the operation reversible;
         // without it a second call would apply the same old value again.
         child.Value = oldValue;
      }

      #endregion "Undo"

      /// <summary>
      /// Looks for nOid in this object and its held children, returning the first match found in
      /// the fixed order below, or else whatever OnInternalFindObject returns.
      /// </summary>
      public override IObject InternalFindObject(int nOid)
      {
         try
         {
            // This object's own OID is checked first, so it wins over any child carrying the same
            // OID.
            if (OID.Equals(nOid))
            {
               return this;
            }

            IObject oObject = null;
            // For each child, its own search runs first, and only if that finds nothing is the
            // child's own OID compared, so the child itself is still found even when its search
            // does not check its own OID.
            if (_fieldBoardDIB != null)
            {
               oObject = _fieldBoardDIB.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldBoardDIB.OID == nOid)
               {
                  return _fieldBoardDIB;
               }
            }
            // Children are tried in a fixed order and the first hit is returned, so if two
            // children share an OID, the earlier one in this sequence is the one returned.
            if (_fieldChildPanels != null)
            {
               oObject = _fieldChildPanels.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldChildPanels.OID == nOid)
               {
                  return _fieldChildPanels;
               }
            }
            if (_fieldFiducialList != null)
            {
               oObject = _fieldFiducialList.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldFiducialList.OID == nOid)
               {
                  return _fieldFiducialList;
               }
            }
            if (_fieldInkSpotList != null)
            {
               oObject = _fieldInkSpotList.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldInkSpotList.OID == nOid)
               {
                  return _fieldInkSpotList;
               }
            }
            if (_fieldBarcodes != null)
            {
               oObject = _fieldBarcodes.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldBarcodes.OID == nOid)
               {
                  return _fieldBarcodes;
               }
            }
            if (_fieldGerberData != null)
            {
               oObject = _fieldGerberData.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldGerberData.OID == nOid)
               {
                  return _fieldGerberData;
               }
            }
            if (_fieldProcessAttributes != null)
            {
               oObject = _fieldProcessAttributes.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldProcessAttributes.OID == nOid)
               {
                  return _fieldProcessAttributes;
               }
            }
            if (_fieldHeightMeasurementPoints != null)
            {
               oObject = _fieldHeightMeasurementPoints.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldHeightMeasurementPoints.OID == nOid)
               {
                  return _fieldHeightMeasurementPoints;
               }
            }
            if (_fieldVacuumToolList != null)
            {
               oObject = _fieldVacuumToolList.InternalFindObject(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldVacuumToolList.OID == nOid)
               {
                  return _fieldVacuumToolList;
               }
            }

            // When nothing held here matches, the search falls back to the OnInternalFindObject
            // hook, and its result, possibly null, is returned unchanged.
            oObject = OnInternalFindObject(nOid);
            return oObject;
         }
         catch (Exception ex)
         {
            // The error is logged with the exception and then rethrown with a bare throw, which
            // keeps the original stack trace for the caller.
            Logger.DoLog("BoardSide.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         }
      }

      /// <summary>
      /// Deep search: like InternalFindObject but each child is asked for its deep search, and the
      /// support pin list and placement list, skipped by the shallow search, are included.
      /// </summary>
      public override IObject InternalFindObjectDeep(int nOid)
      {
         try
         {
            IObject oObject = null;

            // The own-OID check comes after the local is declared but still runs before any child
            // is visited.
            if (OID.Equals(nOid))
            {
               return this;
            }

            // Children that InternalFindObject also visits are searched in the same relative order
            // here, with the support pin list inserted after the Gerber data.
            if (_fieldBoardDIB != null)
            {
               oObject = _fieldBoardDIB.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldBoardDIB.OID == nOid)
               {
                  return _fieldBoardDIB;
               }
            }
            if (_fieldChildPanels != null)
            {
               oObject = _fieldChildPanels.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldChildPanels.OID == nOid)
               {
                  return _fieldChildPanels;
               }
            }
            if (_fieldFiducialList != null)
            {
               oObject = _fieldFiducialList.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldFiducialList.OID == nOid)
               {
                  return _fieldFiducialList;
               }
            }
            if (_fieldInkSpotList != null)
            {
               oObject = _fieldInkSpotList.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldInkSpotList.OID == nOid)
               {
                  return _fieldInkSpotList;
               }
            }
            if (_fieldBarcodes != null)
            {
               oObject = _fieldBarcodes.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldBarcodes.OID == nOid)
               {
                  return _fieldBarcodes;
               }
            }
            if (_fieldGerberData != null)
            {
               oObject = _fieldGerberData.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldGerberData.OID == nOid)
               {
                  return _fieldGerberData;
               }
            }

            // When the support pin list reference is empty but its coupler reports IsLoaded, the
            // object is obtained through ObjectInstanceHelper and kept in the field, so a search
            // can populate this field as a side effect.
            if (_fieldSupportPinList == null && _fieldSupportPinListId.IsLoaded)
            {
               _fieldSupportPinList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinList>(this.SessionInstance, _fieldSupportPinListId);
            }
            // The support pin list is searched only here, not in InternalFindObject, and it is
            // still skipped if it stays null after the load attempt.
            if (_fieldSupportPinList != null)
            {
               oObject = _fieldSupportPinList.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldSupportPinList.OID == nOid)
               {
                  return _fieldSupportPinList;
               }
            }
            if (_fieldProcessAttributes != null)
            {
               oObject = _fieldProcessAttributes.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldProcessAttributes.OID == nOid)
               {
                  return _fieldProcessAttributes;
               }
            }
            if (_fieldHeightMeasurementPoints != null)
            {
               oObject = _fieldHeightMeasurementPoints.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldHeightMeasurementPoints.OID == nOid)
               {
                  return _fieldHeightMeasurementPoints;
               }
            }
            if (_fieldVacuumToolList != null)
            {
               oObject = _fieldVacuumToolList.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldVacuumToolList.OID == nOid)
               {
                  return _fieldVacuumToolList;
               }
            }

            // Same lazy step for the placement list: obtained from its coupler when loaded but not
            // yet held, and kept in the field for later calls.
            if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded)
            {
               _fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>(this.SessionInstance, _fieldPlacementListId);
            }
            // The placement list is the last child tried, so any earlier child with a matching OID
            // is returned before it is even loaded or searched.
            if (_fieldPlacementList != null)
            {
               oObject = _fieldPlacementList.InternalFindObjectDeep(nOid);
               if (oObject != null)
               {
                  return oObject;
               }
               else if (_fieldPlacementList.OID == nOid)
               {
                  return _fieldPlacementList;
               }
            }

            // With no match among this object and its children, the OnInternalFindObjectDeep hook
            // decides the result, which may be null.
            oObject = OnInternalFindObjectDeep(nOid);
            return oObject;
         }
         catch (Exception ex)
         {
            // Errors from any child search or from loading a list are logged and rethrown with
            // their original stack trace.
            Logger.DoLog("BoardSide.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         }
      }
   }
}
