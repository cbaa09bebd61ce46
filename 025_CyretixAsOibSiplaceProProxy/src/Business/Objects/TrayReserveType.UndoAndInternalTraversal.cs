/*
 * Gives tray reserve type objects undo support and navigation through the objects they own. Undo
 * takes the first recorded property of an operation and swaps its stored value with the matching
 * backing field. It then writes the replaced value back into that property, so the same operation
 * can be applied again to redo. The navigation methods visit the same seven child fields in a
 * fixed order: Fiducials, ReceptacleMatrix, Comments, DefaultFeederType, AssignedTrayFeederTypes,
 * ExternalLinks and PickUpPlaceYRules. Each method then calls an On… hook so extra members can
 * join the search or collection. Every method logs any exception at error level and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
   public sealed partial class TrayReserveType: ServerObjectBase, IReserveType, IObject, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo {
    #region Undo
         /// <summary>
         /// Works as a swap, not a plain restore. Example: SizeX is now 12 and the operation holds
         /// 10. After the call the field is 10 and the operation holds 12, so calling again sets
         /// the field back to 12. Undo and redo therefore share this one method and this one
         /// record.
         /// </summary>
         void IUndo.Undo(UndoOperation operation) {
            // Only the entry at index 0 is read, so this method changes one property per call; any
            // further entries in the operation are not looked at here.
            UndoProperty undoProperty = operation[0];
            PropertyId propId = undoProperty.Id;
            // The value is boxed, and each case below unboxes it with a direct cast, which needs
            // the exact stored type. A double field needs a boxed double: a boxed int or float in
            // its place throws InvalidCastException before the field changes.
            object oOrigValue = undoProperty.Value;
 
            switch (propId) {
               case PropertyId.TrayReserveType_UsersFirstReceptacle:
                  {
                     // Logging runs before the swap, so the entry shows the field's current value
                     // next to the value that is about to replace it.
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldUsersFirstReceptacle + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     // Same three steps in every plain case: keep the current field value, assign
                     // the recorded value, then put the kept value in oOrigValue so it becomes the
                     // new record at the end.
                     UsersFirstReceptacle oTempValue_UsersFirstReceptacle = _fieldUsersFirstReceptacle;
                     _fieldUsersFirstReceptacle = (UsersFirstReceptacle)oOrigValue;
                     oOrigValue = oTempValue_UsersFirstReceptacle;
                  }
                  break;
               case PropertyId.TrayReserveType_FirstReceptacleLocationX:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldFirstReceptacleLocationX + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_FirstReceptacleLocationX = _fieldFirstReceptacleLocationX;
                     _fieldFirstReceptacleLocationX = (double)oOrigValue;
                     oOrigValue = oTempValue_FirstReceptacleLocationX;
                  }
                  break;
               case PropertyId.TrayReserveType_FirstReceptacleLocationY:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldFirstReceptacleLocationY + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_FirstReceptacleLocationY = _fieldFirstReceptacleLocationY;
                     _fieldFirstReceptacleLocationY = (double)oOrigValue;
                     oOrigValue = oTempValue_FirstReceptacleLocationY;
                  }
                  break;
               case PropertyId.TrayReserveType_AsymmetricDefaultMarginX:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldAsymmetricDefaultMarginX + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     MarginX oTempValue_AsymmetricDefaultMarginX = _fieldAsymmetricDefaultMarginX;
                     _fieldAsymmetricDefaultMarginX = (MarginX)oOrigValue;
                     oOrigValue = oTempValue_AsymmetricDefaultMarginX;
                  }
                  break;
               case PropertyId.TrayReserveType_AsymmetricDefaultMarginY:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldAsymmetricDefaultMarginY + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     MarginY oTempValue_AsymmetricDefaultMarginY = _fieldAsymmetricDefaultMarginY;
                     _fieldAsymmetricDefaultMarginY = (MarginY)oOrigValue;
                     oOrigValue = oTempValue_AsymmetricDefaultMarginY;
                  }
                  break;
               case PropertyId.TrayReserveType_AsymmetricMargins:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldAsymmetricMargins + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     bool oTempValue_AsymmetricMargins = _fieldAsymmetricMargins;
                     // Boolean fields unbox the same way; a null recorded value would throw here
                     // because bool cannot hold null.
                     _fieldAsymmetricMargins = (bool)oOrigValue;
                     oOrigValue = oTempValue_AsymmetricMargins;
                  }
                  break;
               case PropertyId.TrayReserveType_BaseTypeID:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     ResourceIDs oTempValue_BaseTypeID = _fieldBaseTypeID;
                     _fieldBaseTypeID = (ResourceIDs)oOrigValue;
                     oOrigValue = oTempValue_BaseTypeID;
                  }
                  break;
               case PropertyId.TrayReserveType_DefaultFeederType:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDefaultFeederType + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     // DefaultFeederType is the only case here that also keeps parent links and
                     // the sub-object cache in step. It uses the reference type IFeederType, so
                     // both the old and the new value may be null.
                     if (_fieldDefaultFeederType !=null)
                     {
                        // The outgoing object is removed from the cache and loses its parent only
                        // when a different instance replaces it. If the recorded value is the same
                        // instance, it is kept and simply attached again below.
                        if (!ReferenceEquals(_fieldDefaultFeederType,(IFeederType)oOrigValue))
                        {
                           ((ObjectBase)_fieldDefaultFeederType).RemoveFromSubObjectCacheAndSetParentNull();
                        }
                     }
                     IFeederType oTempValue_DefaultFeederType = _fieldDefaultFeederType;
                     // Casting a null recorded value to IFeederType gives null, so undoing back to
                     // "no default feeder type" clears the field and skips the attach step.
                     _fieldDefaultFeederType = (IFeederType)oOrigValue;
                     // The incoming object gets this tray reserve type as parent and is added to
                     // its sub-object cache, which matches the detach step above. Both changes are
                     // needed so later cache-based lookups and parent navigation see it.
                     if (_fieldDefaultFeederType != null)
                     {
                        ((ObjectBase)_fieldDefaultFeederType).SetParent(this,false);
                        ((ObjectBase)_fieldDefaultFeederType).AddToServerObjectSubObjectCache(this);
                     }
                     // The detached object is kept as the new record, so a redo gives back that
                     // same instance and attaches it again.
                     oOrigValue = oTempValue_DefaultFeederType;
                  }
                  break;
               case PropertyId.TrayReserveType_IncompleteTrayDescription:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldIncompleteTrayDescription + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     bool oTempValue_IncompleteTrayDescription = _fieldIncompleteTrayDescription;
                     _fieldIncompleteTrayDescription = (bool)oOrigValue;
                     oOrigValue = oTempValue_IncompleteTrayDescription;
                  }
                  break;
               case PropertyId.TrayReserveType_OverallHeight:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOverallHeight + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_OverallHeight = _fieldOverallHeight;
                     _fieldOverallHeight = (double)oOrigValue;
                     oOrigValue = oTempValue_OverallHeight;
                  }
                  break;
               case PropertyId.TrayReserveType_Species:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSpecies + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     ReserveSpecies oTempValue_Species = _fieldSpecies;
                     _fieldSpecies = (ReserveSpecies)oOrigValue;
                     oOrigValue = oTempValue_Species;
                  }
                  break;
               case PropertyId.TrayReserveType_PickUpPlaceY:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPickUpPlaceY + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     PickUpPlaceY oTempValue_PickUpPlaceY = _fieldPickUpPlaceY;
                     _fieldPickUpPlaceY = (PickUpPlaceY)oOrigValue;
                     oOrigValue = oTempValue_PickUpPlaceY;
                  }
                  break;
               case PropertyId.TrayReserveType_CycleTime:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldCycleTime + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     int oTempValue_CycleTime = _fieldCycleTime;
                     _fieldCycleTime = (int)oOrigValue;
                     oOrigValue = oTempValue_CycleTime;
                  }
                  break;
               case PropertyId.TrayReserveType_HeadWaitTime:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldHeadWaitTime + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     int oTempValue_HeadWaitTime = _fieldHeadWaitTime;
                     _fieldHeadWaitTime = (int)oOrigValue;
                     oOrigValue = oTempValue_HeadWaitTime;
                  }
                  break;
               case PropertyId.TrayReserveType_SizeX:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_SizeX = _fieldSizeX;
                     _fieldSizeX = (double)oOrigValue;
                     oOrigValue = oTempValue_SizeX;
                  }
                  break;
               case PropertyId.TrayReserveType_SizeY:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_SizeY = _fieldSizeY;
                     _fieldSizeY = (double)oOrigValue;
                     oOrigValue = oTempValue_SizeY;
                  }
                  break;
               case PropertyId.TrayReserveType_OffsetZeroPointX:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_OffsetZeroPointX = _fieldOffsetZeroPointX;
                     _fieldOffsetZeroPointX = (double)oOrigValue;
                     oOrigValue = oTempValue_OffsetZeroPointX;
                  }
                  break;
               case PropertyId.TrayReserveType_OffsetZeroPointY:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     double oTempValue_OffsetZeroPointY = _fieldOffsetZeroPointY;
                     _fieldOffsetZeroPointY = (double)oOrigValue;
                     oOrigValue = oTempValue_OffsetZeroPointY;
                  }
                  break;
               case PropertyId.TrayReserveType_Color:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldColor + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     Color oTempValue_Color = _fieldColor;
                     // Color is a struct and is unboxed in the same way; the record must hold a
                     // boxed Color.
                     _fieldColor = (Color)oOrigValue;
                     oOrigValue = oTempValue_Color;
                  }
                  break;
               case PropertyId.TrayReserveType_ConsiderComponentHeight:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldConsiderComponentHeight + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     bool oTempValue_ConsiderComponentHeight = _fieldConsiderComponentHeight;
                     _fieldConsiderComponentHeight = (bool)oOrigValue;
                     oOrigValue = oTempValue_ConsiderComponentHeight;
                  }
                  break;
               case PropertyId.TrayReserveType_DefaultFeederSpeedProfile:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDefaultFeederSpeedProfile + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     int oTempValue_DefaultFeederSpeedProfile = _fieldDefaultFeederSpeedProfile;
                     _fieldDefaultFeederSpeedProfile = (int)oOrigValue;
                     oOrigValue = oTempValue_DefaultFeederSpeedProfile;
                  }
                  break;
               case PropertyId.TrayReserveType_PickUpPlaceX:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPickUpPlaceX + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     PickUpPlaceX oTempValue_PickUpPlaceX = _fieldPickUpPlaceX;
                     _fieldPickUpPlaceX = (PickUpPlaceX)oOrigValue;
                     oOrigValue = oTempValue_PickUpPlaceX;
                  }
                  break;
               case PropertyId.TrayReserveType_NIndexFirstReceptacle:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldNIndexFirstReceptacle + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     int oTempValue_NIndexFirstReceptacle = _fieldNIndexFirstReceptacle;
                     _fieldNIndexFirstReceptacle = (int)oOrigValue;
                     oOrigValue = oTempValue_NIndexFirstReceptacle;
                  }
                  break;
               case PropertyId.TrayReserveType_MIndexFirstReceptacle:
                  {
                     Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldMIndexFirstReceptacle + "] Orig Value = [" + oOrigValue + "].", "Undo");
                     int oTempValue_MIndexFirstReceptacle = _fieldMIndexFirstReceptacle;
                     _fieldMIndexFirstReceptacle = (int)oOrigValue;
                     oOrigValue = oTempValue_MIndexFirstReceptacle;
                  }
                  break;
                default:
                     // Any property id without a case here goes to OnCustomUndo. Whatever that
                     // returns becomes the new record. For redo to work, the hook must return the
                     // value it replaced, following the swap pattern of the cases above.
                     oOrigValue = OnCustomUndo(propId,oOrigValue);
                     break;
            }
            // Writing the replaced value back into the operation's property is what makes the next
            // call reverse this one.
            undoProperty.Value = oOrigValue;
         }
      #endregion

      #region Memberfunctions
 

      #region Object Navigation

      /// <summary>
      /// Shallow lookup: it checks this object's own OID, then asks InternalFindSubObject. Unlike
      /// InternalFindObjectDeep, it does not walk the child fields one by one. It returns null when
      /// neither matches.
      /// </summary>
      public override IObject InternalFindObject(int nOid) {
         try {
            if (OID == nOid)
            {
               // A match on this object's own OID ends the search before any sub-object is looked
               // at.
               return this;
            }
            IObject foundObjectSubObject = InternalFindSubObject(nOid);
            if (foundObjectSubObject != null)
            {
               return foundObjectSubObject;
            }
            // No match gives null rather than an exception; callers must test for null.
            return null;
         } catch (Exception ex) {
            // The error is logged with the method name and then rethrown with a bare throw, which
            // keeps the original stack trace for the caller.
            Logger.DoLog("TrayReserveType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         } // catch
      } // InternalFindObject method definition


      /// <summary>
      /// Depth-first search over the child fields in a fixed order, ending with
      /// OnInternalFindObjectDeep. The first match wins. If two objects somehow had the same OID,
      /// the one reached through the earlier field would be returned, and this object itself comes
      /// before all of them.
      /// </summary>
      public override IObject InternalFindObjectDeep(int nOid) {
         try {
            // Holds each child's result in turn; it is reused for every field and is finally set
            // from the hook.
            IObject foundObject = null;
            if (OID == nOid)
            {
               return this;
            }
            // Null child fields are skipped, so an object with no Fiducials goes straight to
            // ReceptacleMatrix.
            if (_fieldFiducials !=null)
            {
               // Each child is cast to InternalIObject to reach the internal search. A child that
               // does not implement it throws InvalidCastException, which the catch block logs and
               // rethrows.
               foundObject = ((InternalIObject)_fieldFiducials).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               // After the recursive search fails, the child's own OID is also compared. This way
               // the child is still found even if its own deep search only looks below itself.
               if (((IObject)_fieldFiducials).OID == nOid)
               {
                  return _fieldFiducials;
               }
            }
            // ReceptacleMatrix is searched in the same way: recurse first, then compare its own
            // OID.
            if (_fieldReceptacleMatrix !=null)
            {
               foundObject = ((InternalIObject)_fieldReceptacleMatrix).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               if (((IObject)_fieldReceptacleMatrix).OID == nOid)
               {
                  return _fieldReceptacleMatrix;
               }
            }
            if (_fieldComments !=null)
            {
               foundObject = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               if (((IObject)_fieldComments).OID == nOid)
               {
                  return _fieldComments;
               }
            }
            // DefaultFeederType is the field that Undo attaches and detaches. After an undo the
            // search follows whatever instance the field holds at that moment.
            if (_fieldDefaultFeederType !=null)
            {
               foundObject = ((InternalIObject)_fieldDefaultFeederType).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               if (((IObject)_fieldDefaultFeederType).OID == nOid)
               {
                  return _fieldDefaultFeederType;
               }
            }
            if (_fieldAssignedTrayFeederTypes !=null)
            {
               foundObject = ((InternalIObject)_fieldAssignedTrayFeederTypes).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               if (((IObject)_fieldAssignedTrayFeederTypes).OID == nOid)
               {
                  return _fieldAssignedTrayFeederTypes;
               }
            }
            if (_fieldExternalLinks !=null)
            {
               foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               if (((IObject)_fieldExternalLinks).OID == nOid)
               {
                  return _fieldExternalLinks;
               }
            }
            if (_fieldPickUpPlaceYRules !=null)
            {
               foundObject = ((InternalIObject)_fieldPickUpPlaceYRules).InternalFindObjectDeep(nOid);
               if (foundObject != null)
               {
                  return foundObject;
               }
               if (((IObject)_fieldPickUpPlaceYRules).OID == nOid)
               {
                  return _fieldPickUpPlaceYRules;
               }
            }
            // When none of the seven fields match, the hook decides the result; if it returns
            // null, this method returns null.
            foundObject = OnInternalFindObjectDeep(nOid);
            return foundObject;
         } catch (Exception ex) {
            Logger.DoLog("TrayReserveType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         } // catch
      } // InternalFindObjectDeep method definition


      /// <summary>
      /// Searches by server object id, comparing it against OID. Unlike the deep object search, it
      /// does not compare each child's own id after recursing. It relies on each child's
      /// InternalFindServerObject to report a match on itself.
      /// </summary>
      public override IObject InternalFindServerObject(int nServerObjectId) {
         try {
            IObject foundObject = null;
            if (OID == nServerObjectId)
            {
               return this;
            }
            // The children are visited in the same order as the deep search, so with duplicate ids
            // the earlier field wins here too.
            if (_fieldFiducials !=null)
            {
               foundObject = ((InternalIObject)_fieldFiducials).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            if (_fieldReceptacleMatrix !=null)
            {
               foundObject = ((InternalIObject)_fieldReceptacleMatrix).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            if (_fieldComments !=null)
            {
               foundObject = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            // DefaultFeederType is cast to InternalIObject like the other children, even though
            // its declared type is the interface IFeederType.
            if (_fieldDefaultFeederType !=null)
            {
               foundObject = ((InternalIObject)_fieldDefaultFeederType).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            if (_fieldAssignedTrayFeederTypes !=null)
            {
               foundObject = ((InternalIObject)_fieldAssignedTrayFeederTypes).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            if (_fieldExternalLinks !=null)
            {
               foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            if (_fieldPickUpPlaceYRules !=null)
            {
               foundObject = ((InternalIObject)_fieldPickUpPlaceYRules).InternalFindServerObject(nServerObjectId);
               if (foundObject != null)
               {
                  return foundObject;
               }
            }
            // As in the deep search, the hook has the last word and may return null.
            foundObject = OnInternalFindServerObject(nServerObjectId);
            return foundObject;
         } catch (Exception ex) {
            Logger.DoLog("TrayReserveType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         } // catch
      } // InternalFindServerObject method definition


      /// <summary>
      /// Collects server objects below this one into dictServerObjects, with their hierarchy level
      /// as the value. Adding entries is left to the children's own implementations and the hook.
      /// bOnlyIncludeLoaded is passed down unchanged.
      /// </summary>
      public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects) {
         try {
            // The level goes up once, before any child is visited, so every direct child gets the
            // same depth. Example: called with 2, each child receives 3. The int is passed by
            // value, so the caller's own level stays as it was.
            nHierarchyLevel++;
            // Resource objects are left out, and so is everything beneath them; only null and
            // resource checks apply here, not the named-object check used for sub-objects.
            if (_fieldFiducials !=null && !((IObject)_fieldFiducials).IsResourceObject)
            {
               ((InternalIObject)_fieldFiducials).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            if (_fieldReceptacleMatrix !=null && !((IObject)_fieldReceptacleMatrix).IsResourceObject)
            {
               ((InternalIObject)_fieldReceptacleMatrix).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            if (_fieldComments !=null && !((IObject)_fieldComments).IsResourceObject)
            {
               ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            // DefaultFeederType reads IsResourceObject directly through its declared interface,
            // where the other fields are first cast to IObject.
            if (_fieldDefaultFeederType !=null && !_fieldDefaultFeederType.IsResourceObject)
            {
               ((InternalIObject)_fieldDefaultFeederType).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            if (_fieldAssignedTrayFeederTypes !=null && !((IObject)_fieldAssignedTrayFeederTypes).IsResourceObject)
            {
               ((InternalIObject)_fieldAssignedTrayFeederTypes).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            if (_fieldExternalLinks !=null && !((IObject)_fieldExternalLinks).IsResourceObject)
            {
               ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            if (_fieldPickUpPlaceYRules !=null && !((IObject)_fieldPickUpPlaceYRules).IsResourceObject)
            {
               ((InternalIObject)_fieldPickUpPlaceYRules).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            // The hook runs after all seven children and receives the level that has already been
            // increased, so anything it adds sits at the same depth as the children.
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
         } catch (Exception ex) {
            Logger.DoLog("TrayReserveType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         } // catch
      } // InternalGetChildServerObjects method definition


      /// <summary>
      /// Appends sub-objects found under this object to childObjects. This is stricter than the
      /// server-object walk: a child is skipped if it is a resource object or a named object. The
      /// list is shared by every call and only appended to, so entries come out in field order
      /// followed by the hook's additions.
      /// </summary>
      public override void InternalGetChildSubObjects(List<IObject> childObjects) {
         try {
            // Both flags have to be false before the call goes down into Fiducials; a null field
            // is skipped first, so the flag properties are never read on null.
            if (_fieldFiducials !=null && !((IObject)_fieldFiducials).IsResourceObject  &&  !((IObject)_fieldFiducials).IsNamedObject)
            {
               ((InternalIObject)_fieldFiducials).InternalGetChildSubObjects(childObjects);
            }
            if (_fieldReceptacleMatrix !=null && !((IObject)_fieldReceptacleMatrix).IsResourceObject  &&  !((IObject)_fieldReceptacleMatrix).IsNamedObject)
            {
               ((InternalIObject)_fieldReceptacleMatrix).InternalGetChildSubObjects(childObjects);
            }
            if (_fieldComments !=null && !((IObject)_fieldComments).IsResourceObject  &&  !((IObject)_fieldComments).IsNamedObject)
            {
               ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
            }
            // As in the server-object walk, DefaultFeederType's flags are read through its
            // interface without a cast; only the recursive call needs InternalIObject.
            if (_fieldDefaultFeederType !=null && !_fieldDefaultFeederType.IsResourceObject  &&  !_fieldDefaultFeederType.IsNamedObject)
            {
               ((InternalIObject)_fieldDefaultFeederType).InternalGetChildSubObjects(childObjects);
            }
            if (_fieldAssignedTrayFeederTypes !=null && !((IObject)_fieldAssignedTrayFeederTypes).IsResourceObject  &&  !((IObject)_fieldAssignedTrayFeederTypes).IsNamedObject)
            {
               ((InternalIObject)_fieldAssignedTrayFeederTypes).InternalGetChildSubObjects(childObjects);
            }
            if (_fieldExternalLinks !=null && !((IObject)_fieldExternalLinks).IsResourceObject  &&  !((IObject)_fieldExternalLinks).IsNamedObject)
            {
               ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
            }
            if (_fieldPickUpPlaceYRules !=null && !((IObject)_fieldPickUpPlaceYRules).IsResourceObject  &&  !((IObject)_fieldPickUpPlaceYRules).IsNamedObject)
            {
               ((InternalIObject)_fieldPickUpPlaceYRules).InternalGetChildSubObjects(childObjects);
            }
            // The hook runs last, so whatever it adds follows every child's entries in the list.
            OnInternalGetChildSubObjects(childObjects);
         } catch (Exception ex) {
            // The exception is logged with this method's name and rethrown unchanged, so callers
            // still see the original failure.
            Logger.DoLog("TrayReserveType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
         } // catch
      } // InternalGetChildSubObjects method definition
      #endregion
      #endregion
#region UserCode
#endregion
   }
}
