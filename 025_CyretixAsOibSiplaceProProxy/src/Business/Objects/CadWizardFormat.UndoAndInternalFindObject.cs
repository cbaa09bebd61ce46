/*
 * Provides undo and lookup by identifier for the CAD import format object. Undo reads the first
 * property entry of an UndoOperation and matches its property id against the object's backing
 * fields. It swaps the saved value with the field's current value, so afterwards the entry holds
 * what was just replaced, and applying the same operation again flips the field back. Ids not
 * matched here go to OnCustomUndo, and its result is stored back in the same way.
 * InternalFindObject returns this object when the OID matches and otherwise hands the search to
 * InternalFindSubObject, logging and rethrowing any exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Data exchange format for CAD import.
	/// </summary>
	public sealed partial class CadWizardFormat : ServerObjectBase, IProxy, IUndo, System.Runtime.Serialization.IDeserializationCallback
	{
	#region Operations
		#region Undo

        #region Method: IUndo.Undo
    /// <summary>
    /// Callback function for the undo mechanism. Restores the previous property value the object.
    /// </summary>
    /// <param name="operation">Operation to restore the value.</param>
    void IUndo.Undo(UndoOperation operation)
    {
      // Only the first entry of the operation is read, and any further entries are left untouched
      // by this method. The same UndoProperty instance is written back at the end, so whoever
      // holds the operation sees the swapped value.
      UndoProperty property = operation[0];
      // The id selects which backing field is swapped. It also appears in each log line, so every
      // undo step can be traced per property.
      PropertyId id = property.Id;
      // The saved value arrives boxed as object, and each case below unboxes it to the exact field
      // type. A boxed value of another type, such as an int saved for a double field, throws
      // InvalidCastException. A null saved for a value-type field throws NullReferenceException.
      object value = property.Value;

      // Every case follows the same four steps: log the current and saved values, box the current
      // field into a temporary, assign the unboxed saved value to the field, then put the
      // temporary into value so it is written back to the entry.
      switch(id)
      {
        // Worked example: if _fieldBottomOffsetX is 2.5 and the entry holds 0.0, the field becomes
        // 0.0 and the entry ends up holding 2.5. Running Undo on the same operation again restores
        // 2.5 and leaves 0.0 in the entry.
        case PropertyId.CadWizardFormat_BottomOffsetX:
          // The log line is written before the swap, so under the Undo category it shows both the
          // value being replaced and the value being restored.
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBottomOffsetX + "] Orig Value = [" + value + "].", "Undo");
          // The current value must be captured before the assignment on the next line. Otherwise
          // it would be lost and the swap could not hand it back.
          object tBottomOffsetX = _fieldBottomOffsetX;
          _fieldBottomOffsetX = (double)value;
          // value now carries the replaced number, but it is not stored in the entry until the
          // assignment after the switch.
          value = tBottomOffsetX;
          break;
        case PropertyId.CadWizardFormat_BottomOffsetY:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBottomOffsetY + "] Orig Value = [" + value + "].", "Undo");
          object tBottomOffsetY = _fieldBottomOffsetY;
          _fieldBottomOffsetY = (double)value;
          value = tBottomOffsetY;
          break;
        // Integer-typed settings such as this one need the saved value boxed exactly as int. A
        // boxed long or short fails the unbox even when the number would fit.
        case PropertyId.CadWizardFormat_UnitType:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldUnitType + "] Orig Value = [" + value + "].", "Undo");
          object tUnitType = _fieldUnitType;
          _fieldUnitType = (int)value;
          value = tUnitType;
          break;
        // Worked example: with _fieldUnitMultiplier at 25.4 and 1.0 saved, the field becomes 1.0
        // and 25.4 is kept in the entry for a later reapply.
        case PropertyId.CadWizardFormat_UnitMultiplier:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldUnitMultiplier + "] Orig Value = [" + value + "].", "Undo");
          object tUnitMultiplier = _fieldUnitMultiplier;
          _fieldUnitMultiplier = (double)value;
          value = tUnitMultiplier;
          break;
        // Boolean flags swap like the numeric fields. A null saved value here fails in the unbox
        // rather than being read as false.
        case PropertyId.CadWizardFormat_CreateComponent:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCreateComponent + "] Orig Value = [" + value + "].", "Undo");
          object tCreateComponent = _fieldCreateComponent;
          _fieldCreateComponent = (bool)value;
          value = tCreateComponent;
          break;
        case PropertyId.CadWizardFormat_CreatePackageForm:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCreatePackageForm + "] Orig Value = [" + value + "].", "Undo");
          object tCreatePackageForm = _fieldCreatePackageForm;
          _fieldCreatePackageForm = (bool)value;
          value = tCreatePackageForm;
          break;
        // String fields accept null through the cast. A null saved value therefore clears the
        // field, and the replaced string, which may itself be null, goes back into the entry.
        case PropertyId.CadWizardFormat_LegalChars:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLegalChars + "] Orig Value = [" + value + "].", "Undo");
          object tLegalChars = _fieldLegalChars;
          _fieldLegalChars = (string)value;
          value = tLegalChars;
          break;
        case PropertyId.CadWizardFormat_CommentLine:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCommentLine + "] Orig Value = [" + value + "].", "Undo");
          object tCommentLine = _fieldCommentLine;
          _fieldCommentLine = (string)value;
          value = tCommentLine;
          break;
        // The unbox checks only the type and not the range, so any int is restored here as it was
        // saved.
        case PropertyId.CadWizardFormat_Radix:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRadix + "] Orig Value = [" + value + "].", "Undo");
          object tRadix = _fieldRadix;
          _fieldRadix = (int)value;
          value = tRadix;
          break;
        case PropertyId.CadWizardFormat_RefDesPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRefDesPos + "] Orig Value = [" + value + "].", "Undo");
          object tRefDesPos = _fieldRefDesPos;
          _fieldRefDesPos = (int)value;
          value = tRefDesPos;
          break;
        // Position fields like this one are plain ints restored without any comparison against the
        // other position fields.
        case PropertyId.CadWizardFormat_ComponentPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentPos + "] Orig Value = [" + value + "].", "Undo");
          object tComponentPos = _fieldComponentPos;
          _fieldComponentPos = (int)value;
          value = tComponentPos;
          break;
        case PropertyId.CadWizardFormat_PackageFormPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPackageFormPos + "] Orig Value = [" + value + "].", "Undo");
          object tPackageFormPos = _fieldPackageFormPos;
          _fieldPackageFormPos = (int)value;
          value = tPackageFormPos;
          break;
        case PropertyId.CadWizardFormat_XPosition:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldXPosition + "] Orig Value = [" + value + "].", "Undo");
          object tXPosition = _fieldXPosition;
          _fieldXPosition = (int)value;
          value = tXPosition;
          break;
        case PropertyId.CadWizardFormat_YPosition:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldYPosition + "] Orig Value = [" + value + "].", "Undo");
          object tYPosition = _fieldYPosition;
          _fieldYPosition = (int)value;
          value = tYPosition;
          break;
        // Worked example: with _fieldAnglePosition at 4 and 2 saved, the field becomes 2 and the
        // entry keeps 4. Repeating the same operation sets the field back to 4.
        case PropertyId.CadWizardFormat_AnglePosition:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldAnglePosition + "] Orig Value = [" + value + "].", "Undo");
          object tAnglePosition = _fieldAnglePosition;
          _fieldAnglePosition = (int)value;
          value = tAnglePosition;
          break;
        case PropertyId.CadWizardFormat_SidePos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSidePos + "] Orig Value = [" + value + "].", "Undo");
          object tSidePos = _fieldSidePos;
          _fieldSidePos = (int)value;
          value = tSidePos;
          break;
        case PropertyId.CadWizardFormat_CommentPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCommentPos + "] Orig Value = [" + value + "].", "Undo");
          object tCommentPos = _fieldCommentPos;
          _fieldCommentPos = (int)value;
          value = tCommentPos;
          break;
        case PropertyId.CadWizardFormat_TopName:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTopName + "] Orig Value = [" + value + "].", "Undo");
          object tTopName = _fieldTopName;
          _fieldTopName = (string)value;
          value = tTopName;
          break;
        case PropertyId.CadWizardFormat_BottomName:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBottomName + "] Orig Value = [" + value + "].", "Undo");
          object tBottomName = _fieldBottomName;
          _fieldBottomName = (string)value;
          value = tBottomName;
          break;
        // Enum fields unbox to RotationDirection, so the saved value must be boxed as that enum or
        // as its underlying type. Any numeric value of the right type is accepted without checking
        // that it names a defined member.
        case PropertyId.CadWizardFormat_TopRotateDirection:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTopRotateDirection + "] Orig Value = [" + value + "].", "Undo");
          object tTopRotateDirection = _fieldTopRotateDirection;
          _fieldTopRotateDirection = (RotationDirection)value;
          value = tTopRotateDirection;
          break;
        case PropertyId.CadWizardFormat_BottomRotateDirection:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBottomRotateDirection + "] Orig Value = [" + value + "].", "Undo");
          object tBottomRotateDirection = _fieldBottomRotateDirection;
          _fieldBottomRotateDirection = (RotationDirection)value;
          value = tBottomRotateDirection;
          break;
        // Angle offsets are doubles, and a value such as 90.0 restores exactly because unboxing
        // copies the stored double without conversion.
        case PropertyId.CadWizardFormat_TopAngleOffset:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTopAngleOffset + "] Orig Value = [" + value + "].", "Undo");
          object tTopAngleOffset = _fieldTopAngleOffset;
          _fieldTopAngleOffset = (double)value;
          value = tTopAngleOffset;
          break;
        case PropertyId.CadWizardFormat_BottomAngleOffset:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBottomAngleOffset + "] Orig Value = [" + value + "].", "Undo");
          object tBottomAngleOffset = _fieldBottomAngleOffset;
          _fieldBottomAngleOffset = (double)value;
          value = tBottomAngleOffset;
          break;
        case PropertyId.CadWizardFormat_TopSideOrient:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTopSideOrient + "] Orig Value = [" + value + "].", "Undo");
          object tTopSideOrient = _fieldTopSideOrient;
          _fieldTopSideOrient = (int)value;
          value = tTopSideOrient;
          break;
        case PropertyId.CadWizardFormat_BottomSideOrient:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBottomSideOrient + "] Orig Value = [" + value + "].", "Undo");
          object tBottomSideOrient = _fieldBottomSideOrient;
          _fieldBottomSideOrient = (int)value;
          value = tBottomSideOrient;
          break;
        case PropertyId.CadWizardFormat_TCDAO:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTCDAO + "] Orig Value = [" + value + "].", "Undo");
          object tTCDAO = _fieldTCDAO;
          _fieldTCDAO = (bool)value;
          value = tTCDAO;
          break;
        // The delimiter string is restored as saved, with no check that it is non-empty or a
        // single character.
        case PropertyId.CadWizardFormat_FieldDelimiter:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFieldDelimiter + "] Orig Value = [" + value + "].", "Undo");
          object tFieldDelimiter = _fieldFieldDelimiter;
          _fieldFieldDelimiter = (string)value;
          value = tFieldDelimiter;
          break;
        // Folder strings are restored verbatim; nothing here checks that the path exists or
        // normalises it.
        case PropertyId.CadWizardFormat_ComponentFolder:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentFolder + "] Orig Value = [" + value + "].", "Undo");
          object tComponentFolder = _fieldComponentFolder;
          _fieldComponentFolder = (string)value;
          value = tComponentFolder;
          break;
        case PropertyId.CadWizardFormat_PackageFormFolder:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldPackageFormFolder + "] Orig Value = [" + value + "].", "Undo");
          object tPackageFormFolder = _fieldPackageFormFolder;
          _fieldPackageFormFolder = (string)value;
          value = tPackageFormFolder;
          break;
        case PropertyId.CadWizardFormat_ComponentReadFolder:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentReadFolder + "] Orig Value = [" + value + "].", "Undo");
          object tComponentReadFolder = _fieldComponentReadFolder;
          _fieldComponentReadFolder = (string)value;
          value = tComponentReadFolder;
          break;
        case PropertyId.CadWizardFormat_ComponentShapeReadFolder:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentShapeReadFolder + "] Orig Value = [" + value + "].", "Undo");
          object tComponentShapeReadFolder = _fieldComponentShapeReadFolder;
          _fieldComponentShapeReadFolder = (string)value;
          value = tComponentShapeReadFolder;
          break;
        case PropertyId.CadWizardFormat_CADShape:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCADShape + "] Orig Value = [" + value + "].", "Undo");
          object tCADShape = _fieldCADShape;
          _fieldCADShape = (string)value;
          value = tCADShape;
          break;
        case PropertyId.CadWizardFormat_CADDescription:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCADDescription + "] Orig Value = [" + value + "].", "Undo");
          object tCADDescription = _fieldCADDescription;
          _fieldCADDescription = (string)value;
          value = tCADDescription;
          break;
        case PropertyId.CadWizardFormat_ComponentDescription:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentDescription + "] Orig Value = [" + value + "].", "Undo");
          object tComponentDescription = _fieldComponentDescription;
          _fieldComponentDescription = (string)value;
          value = tComponentDescription;
          break;
        case PropertyId.CadWizardFormat_CADShapePos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCADShapePos + "] Orig Value = [" + value + "].", "Undo");
          object tCADShapePos = _fieldCADShapePos;
          _fieldCADShapePos = (int)value;
          value = tCADShapePos;
          break;
        case PropertyId.CadWizardFormat_CADDescriptionPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldCADDescriptionPos + "] Orig Value = [" + value + "].", "Undo");
          object tCADDescriptionPos = _fieldCADDescriptionPos;
          _fieldCADDescriptionPos = (int)value;
          value = tCADDescriptionPos;
          break;
        case PropertyId.CadWizardFormat_ComponentDescriptionPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentDescriptionPos + "] Orig Value = [" + value + "].", "Undo");
          object tComponentDescriptionPos = _fieldComponentDescriptionPos;
          _fieldComponentDescriptionPos = (int)value;
          value = tComponentDescriptionPos;
          break;
        case PropertyId.CadWizardFormat_LevelPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLevelPos + "] Orig Value = [" + value + "].", "Undo");
          object tLevelPos = _fieldLevelPos;
          _fieldLevelPos = (int)value;
          value = tLevelPos;
          break;
        case PropertyId.CadWizardFormat_OmitPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOmitPos + "] Orig Value = [" + value + "].", "Undo");
          object tOmitPos = _fieldOmitPos;
          _fieldOmitPos = (int)value;
          value = tOmitPos;
          break;
        case PropertyId.CadWizardFormat_ExlusivePos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldExlusivePos + "] Orig Value = [" + value + "].", "Undo");
          object tExlusivePos = _fieldExlusivePos;
          _fieldExlusivePos = (int)value;
          value = tExlusivePos;
          break;
        // The six barcode position cases are identical apart from the field they touch.
        case PropertyId.CadWizardFormat_Barcode1Pos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcode1Pos + "] Orig Value = [" + value + "].", "Undo");
          object tBarcode1Pos = _fieldBarcode1Pos;
          _fieldBarcode1Pos = (int)value;
          value = tBarcode1Pos;
          break;
        case PropertyId.CadWizardFormat_Barcode2Pos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcode2Pos + "] Orig Value = [" + value + "].", "Undo");
          object tBarcode2Pos = _fieldBarcode2Pos;
          _fieldBarcode2Pos = (int)value;
          value = tBarcode2Pos;
          break;
        case PropertyId.CadWizardFormat_Barcode3Pos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcode3Pos + "] Orig Value = [" + value + "].", "Undo");
          object tBarcode3Pos = _fieldBarcode3Pos;
          _fieldBarcode3Pos = (int)value;
          value = tBarcode3Pos;
          break;
        case PropertyId.CadWizardFormat_Barcode4Pos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcode4Pos + "] Orig Value = [" + value + "].", "Undo");
          object tBarcode4Pos = _fieldBarcode4Pos;
          _fieldBarcode4Pos = (int)value;
          value = tBarcode4Pos;
          break;
        case PropertyId.CadWizardFormat_Barcode5Pos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcode5Pos + "] Orig Value = [" + value + "].", "Undo");
          object tBarcode5Pos = _fieldBarcode5Pos;
          _fieldBarcode5Pos = (int)value;
          value = tBarcode5Pos;
          break;
        case PropertyId.CadWizardFormat_Barcode6Pos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldBarcode6Pos + "] Orig Value = [" + value + "].", "Undo");
          object tBarcode6Pos = _fieldBarcode6Pos;
          _fieldBarcode6Pos = (int)value;
          value = tBarcode6Pos;
          break;
        case PropertyId.CadWizardFormat_TransparentPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTransparentPos + "] Orig Value = [" + value + "].", "Undo");
          object tTransparentPos = _fieldTransparentPos;
          _fieldTransparentPos = (int)value;
          value = tTransparentPos;
          break;
        case PropertyId.CadWizardFormat_MappingDataPos:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldMappingDataPos + "] Orig Value = [" + value + "].", "Undo");
          object tMappingDataPos = _fieldMappingDataPos;
          _fieldMappingDataPos = (int)value;
          value = tMappingDataPos;
          break;
        // This is the only case that keeps two fields in step: the rule reference itself, and the
        // separate id holder _fieldMappingRulesId, whose OID is taken from the restored rule.
        case PropertyId.CadWizardFormat_MappingRulesRef:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldMappingRules + "] Orig Value = [" + value + "].", "Undo");
          object tMappingRules = _fieldMappingRules;
          // The saved value is a CadImportMappingRule reference or null, not an id. Because this
          // is a reference cast, null passes, while an object of another type throws
          // InvalidCastException.
          _fieldMappingRules = (CadImportMappingRule)value;
          // The id holder is refreshed after the reference is set, so both describe the restored
          // rule. Without this step the id would still point at the rule being undone.
          if (_fieldMappingRules != null)
          {     
		  _fieldMappingRulesId.SetOID(_fieldMappingRules.OID, this.SessionInstance);
          }
          else
          {
          // A null rule is recorded as OID 0 in the id holder, passing the same session instance
          // as the non-null branch.
          _fieldMappingRulesId.SetOID(0, this.SessionInstance); 
          }
          // The previous rule reference, not its id, is handed back. A second Undo therefore
          // restores the same object and recomputes the id from it.
          value = tMappingRules;
          break;
        // The top offsets follow the same double swap as the bottom offsets near the start of the
        // switch.
        case PropertyId.CadWizardFormat_TopOffsetX:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTopOffsetX + "] Orig Value = [" + value + "].", "Undo");
          object tTopOffsetX = _fieldTopOffsetX;
          _fieldTopOffsetX = (double)value;
          value = tTopOffsetX;
          break;
        case PropertyId.CadWizardFormat_TopOffsetY:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldTopOffsetY + "] Orig Value = [" + value + "].", "Undo");
          object tTopOffsetY = _fieldTopOffsetY;
          _fieldTopOffsetY = (double)value;
          value = tTopOffsetY;
          break;
        case PropertyId.CadWizardFormat_MatchComponentsRecursively:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldMatchComponentsRecursively + "] Orig Value = [" + value + "].", "Undo");
          object tMatchComponentsRecursively = _fieldMatchComponentsRecursively;
          _fieldMatchComponentsRecursively = (bool)value;
          value = tMatchComponentsRecursively;
          break;
        // This is the last property listed by name; any other id falls through to the custom
        // handler below.
        case PropertyId.CadWizardFormat_MatchComponentShapesRecursively:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldMatchComponentShapesRecursively + "] Orig Value = [" + value + "].", "Undo");
          object tMatchComponentShapesRecursively = _fieldMatchComponentShapesRecursively;
          _fieldMatchComponentShapesRecursively = (bool)value;
          value = tMatchComponentShapesRecursively;
          break;
        // Any id not matched above reaches this branch, so an unknown id is not an error at this
        // level; the outcome depends on OnCustomUndo.
        default:
          // Whatever OnCustomUndo returns is stored back into the entry, in the same slot the
          // cases above use for the replaced value.
          value = OnCustomUndo(id, value);
          break;
      }
      // Writing the replaced value back makes the operation reversible. The entry now holds the
      // state from before this Undo, so applying the operation again undoes the undo.
      property.Value = value;
    }
        #endregion Method: IUndo.Undo
        #endregion Undo

        #region Internal methods

        #region Method: InternalFindObject
    /// <summary>
    /// Searches an object with the specified identifier.
    /// </summary>
    /// <param name="nOid">Identifier of the object.</param>
    /// <returns>Found object or <see langword="null" />.</returns>
    public override IObject InternalFindObject(int nOid)
    {
      // The try block only adds logging; errors are not swallowed.
      try
      {
        // A match on this object's own OID ends the search at once. Otherwise the search continues
        // into sub-objects through InternalFindSubObject, and its result, possibly null, is
        // returned unchanged.
        return OID == nOid ? this : InternalFindSubObject(nOid);
      }
      catch(Exception ex)
      {
        // The failure is logged at Error level with the exception attached before it propagates.
        Logger.DoLog("CadWizardFormat.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
        // A bare throw rethrows the same exception with its original stack trace, so callers see
        // where inside the lookup it failed.
        throw;
      }
    }
        #endregion

        #endregion Internal methods

	#endregion Operations
	}
}
