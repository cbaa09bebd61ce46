/*
 * Keeps a CadWizardFormat proxy object in step with values pushed from the server, and gives
 * logged entry points for searching and listing the objects below it. ProcessUpdateNotification
 * walks the packets of one notification in order. It picks the backing field by property ID,
 * unboxes the new value to that field's type and hands field, ID and packet version to a shared
 * setter. Packets whose ID no case here matches go to a custom hook. The find and child-listing
 * methods each call an Internal counterpart inside try/catch/finally: they log a debug start
 * message, log and rethrow any error, and log the outcome in finally whether or not the call
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    /// <summary>Defines the cadwizard format type</summary>
    public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IProxy, IUndo {

        /// <summary>
        /// Applies every packet of the notification one after another, so if one packet carries the
        /// same property ID as an earlier one, the later packet is the last to reach the setter. An
        /// exception from a cast or a setter stops the loop, and any packets after the failing one
        /// are not applied.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
            foreach (var updatePacket in notificationUpdate.Packets) {
                // The version belongs to this packet alone and is read again for each packet. It
                // goes to the setter together with the property ID, so each field is updated with
                // the version of the packet that carried its value.
                var version = updatePacket.Version;

                // The raw integer is cast straight to PropertyId. An integer that matches no
                // listed case, including one with no named enum member at all, does not fail here
                // and falls to the default branch.
                switch ((PropertyId)updatePacket.PropertyId_Int) {
                    case PropertyId.CadWizardFormat_BottomOffsetX:
                        // The (double) cast unboxes NewValue, so the boxed value must be exactly a
                        // double. For example, a boxed int 5 sent for this property throws
                        // InvalidCastException instead of becoming 5.0, and a null value throws
                        // NullReferenceException.
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_BottomOffsetX, version, ref _fieldBottomOffsetX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_BottomOffsetY:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_BottomOffsetY, version, ref _fieldBottomOffsetY, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_UnitType:
                        // Unboxing to int needs a boxed Int32; a boxed long or double of the same
                        // numeric value throws rather than converting.
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_UnitType, version, ref _fieldUnitType, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_UnitMultiplier:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_UnitMultiplier, version, ref _fieldUnitMultiplier, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CreateComponent:
                        // Boolean fields need a boxed bool; a null NewValue cannot be unboxed and
                        // throws before the setter runs.
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CreateComponent, version, ref _fieldCreateComponent, (bool)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CreatePackageForm:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CreatePackageForm, version, ref _fieldCreatePackageForm, (bool)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_LegalChars:
                        // String casts are reference conversions, so a null NewValue passes
                        // through and the setter receives null for the field.
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_LegalChars, version, ref _fieldLegalChars, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CommentLine:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CommentLine, version, ref _fieldCommentLine, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Radix:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Radix, version, ref _fieldRadix, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_RefDesPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_RefDesPos, version, ref _fieldRefDesPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ComponentPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ComponentPos, version, ref _fieldComponentPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_PackageFormPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_PackageFormPos, version, ref _fieldPackageFormPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_XPosition:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_XPosition, version, ref _fieldXPosition, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_YPosition:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_YPosition, version, ref _fieldYPosition, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_AnglePosition:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_AnglePosition, version, ref _fieldAnglePosition, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_SidePos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_SidePos, version, ref _fieldSidePos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CommentPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CommentPos, version, ref _fieldCommentPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TopName:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TopName, version, ref _fieldTopName, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_BottomName:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_BottomName, version, ref _fieldBottomName, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TopRotateDirection:
                        // The direction arrives as a boxed value and is unboxed to
                        // RotationDirection for the field; the same unboxing rules as for the
                        // numeric cases apply.
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TopRotateDirection, version, ref _fieldTopRotateDirection, (RotationDirection)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_BottomRotateDirection:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_BottomRotateDirection, version, ref _fieldBottomRotateDirection, (RotationDirection)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TopAngleOffset:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TopAngleOffset, version, ref _fieldTopAngleOffset, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_BottomAngleOffset:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_BottomAngleOffset, version, ref _fieldBottomAngleOffset, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TopSideOrient:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TopSideOrient, version, ref _fieldTopSideOrient, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_BottomSideOrient:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_BottomSideOrient, version, ref _fieldBottomSideOrient, (int)updatePacket.NewValue);
                        break;
                    // Handled like the other Boolean flags: a boxed bool is unboxed into its field
                    // and passed to the setter with the packet version.
                    case PropertyId.CadWizardFormat_TCDAO:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TCDAO, version, ref _fieldTCDAO, (bool)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_FieldDelimiter:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_FieldDelimiter, version, ref _fieldFieldDelimiter, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ComponentFolder:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ComponentFolder, version, ref _fieldComponentFolder, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_PackageFormFolder:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_PackageFormFolder, version, ref _fieldPackageFormFolder, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ComponentReadFolder:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ComponentReadFolder, version, ref _fieldComponentReadFolder, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ComponentShapeReadFolder:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ComponentShapeReadFolder, version, ref _fieldComponentShapeReadFolder, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CADShape:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CADShape, version, ref _fieldCADShape, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CADDescription:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CADDescription, version, ref _fieldCADDescription, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ComponentDescription:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ComponentDescription, version, ref _fieldComponentDescription, (string)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CADShapePos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CADShapePos, version, ref _fieldCADShapePos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_CADDescriptionPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_CADDescriptionPos, version, ref _fieldCADDescriptionPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ComponentDescriptionPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ComponentDescriptionPos, version, ref _fieldComponentDescriptionPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_LevelPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_LevelPos, version, ref _fieldLevelPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_OmitPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_OmitPos, version, ref _fieldOmitPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_ExlusivePos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_ExlusivePos, version, ref _fieldExlusivePos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Barcode1Pos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Barcode1Pos, version, ref _fieldBarcode1Pos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Barcode2Pos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Barcode2Pos, version, ref _fieldBarcode2Pos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Barcode3Pos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Barcode3Pos, version, ref _fieldBarcode3Pos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Barcode4Pos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Barcode4Pos, version, ref _fieldBarcode4Pos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Barcode5Pos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Barcode5Pos, version, ref _fieldBarcode5Pos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_Barcode6Pos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_Barcode6Pos, version, ref _fieldBarcode6Pos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TransparentPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TransparentPos, version, ref _fieldTransparentPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_MappingDataPos:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_MappingDataPos, version, ref _fieldMappingDataPos, (int)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_MappingRulesRef:
                        // The only reference property in this switch uses a different setter. That
                        // setter takes the object field by ref and the current ID field by value,
                        // and the packet's new value is an Int32 ID, not the referenced object.
                        // Because _fieldMappingRulesId is passed by value, the setter cannot
                        // assign it through this argument.
                        SetVersionAndUpdateReference(PropertyId.CadWizardFormat_MappingRulesRef, version, ref _fieldMappingRules, _fieldMappingRulesId, (Int32)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TopOffsetX:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TopOffsetX, version, ref _fieldTopOffsetX, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_TopOffsetY:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_TopOffsetY, version, ref _fieldTopOffsetY, (double)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_MatchComponentsRecursively:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_MatchComponentsRecursively, version, ref _fieldMatchComponentsRecursively, (bool)updatePacket.NewValue);
                        break;
                    case PropertyId.CadWizardFormat_MatchComponentShapesRecursively:
                        SetVersionAndUpdate(PropertyId.CadWizardFormat_MatchComponentShapesRecursively, version, ref _fieldMatchComponentShapesRecursively, (bool)updatePacket.NewValue);
                        break;
                    default:
                        // Any packet not matched above, whether for a property handled elsewhere
                        // or an unknown ID, is passed whole to the custom hook. This branch is the
                        // route for properties this switch does not list.
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }
            }
        }

        /// <summary>Locates a child object within a containing class (maybe itself) that has the given ID. This handles only the SiplacePro objects that are themselves containers or identifiable and not directly accessible as a child.</summary>
        /// <returns>The located object or null if the object could not be identified.</returns>
        /// <remarks>If the object is a collection, FindObject will find collection items but not sub children of those items, use FindObjectDeep if you want to drill down to sub children.</remarks>
        /// <param name="nOid">The ID of the proxy object</param>
        public override IObject FindObject(int nOid) {
            // Starts as null so the finally block can report "did not find" both when the search
            // returns null and when it throws. In the throwing case the error log is written
            // first, then the not-found line, and then the exception propagates.
            IObject foundObject = null;
            // Only the start message is behind the debug check. The outcome messages in finally go
            // to DoLog on every call, with no level check here.
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }
            try {
                // The actual lookup lives in InternalFindObject. Per the remarks above, this level
                // finds collection items but not their sub-children.
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception ex) {
                Logger.DoLog("CadWizardFormat.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                // A bare throw rethrows the same exception with its original stack trace after it
                // has been logged.
                throw;
            }
            finally {
                if (foundObject != null) {
                    // The found object's runtime type name goes into the message, and that is the
                    // only detail of the result that is logged.
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                }
                else {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }
            return foundObject;
        }

        /// <summary>Locates a child object within a containing class (Recursively goes down through children) that has the given ID. This handles only the SiplacePro objects that are identifiable via a direct finder expression.</summary>
        /// <returns>The located object or null if the object could not be identified.</returns>
        /// <remarks>If the object is a collection FindObjectDeep will find collection items and continue to drill down through sub children of those items.</remarks>
        /// <param name="nOid">The ID of the proxy object</param>
        public override IObject FindObjectDeep(int nOid) {
            // Same shape as FindObject, but it delegates to InternalFindObjectDeep, which per the
            // remarks also searches the sub-children of collection items.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }
            try {
                // If the deep search throws, foundObject is still null when finally runs, so the
                // not-found message is logged after the error entry.
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex) {
                Logger.DoLog("CadWizardFormat.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if (foundObject != null) {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                }
                else {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }
            return foundObject;
        }

        /// <summary>Adds all of this objects sub-objects and then goes to all the sublevels of that objects sub-objects(those are sub-sub-objects of this object)</summary>
        /// <param name="dictServerObjects">The output dictionary with found server objects</param>
        /// <param name="bOnlyIncludeLoaded">Only add loaded objects</param>
        /// <param name="nHierarchyLevel">The user specifies a level for the recursive algorithm so that on higher levels the algorithm stops and the search is not very time consuming. If a client sends over a level of 3 this means that it retreives from this object(which is level 0(zero)) and goes to level 2 of this objects sub-objects</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            // Checked before the try block, so a null dictionary fails with ArgumentNullException
            // and no log output. This also keeps the finally block, which reads
            // dictServerObjects.Count, from hitting a null reference.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }
            
            try {
                // The dictionary is filled in place by the internal routine, and nHierarchyLevel
                // limits how deep it goes. The caller owns the dictionary and may pass one that
                // already holds entries.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex) {
                Logger.DoLog("CadWizardFormat.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                // The logged count is the dictionary's total size, not the number added by this
                // call. For example, a dictionary passed in with 2 entries that gains 3 here is
                // logged as returning 5 objects. On an exception, whatever was added before the
                // failure is counted too.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>Adds all of this objects sub-objects</summary>
        /// <param name="childObjects">The output list with found sub objects</param>
        public override void GetChildSubObjects(List<IObject> childObjects) {
            // As with the dictionary variant, a null list fails before any work starts. This
            // method writes no start or outcome messages, only the error entry when the internal
            // call throws.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try {
                // The supplied list is appended to rather than replaced, so entries already in it
                // stay ahead of the sub-objects added here.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex) {
                Logger.DoLog("CadWizardFormat.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>Locates a child object within a containing class (maybe itself) that has the given ID. This handles only the SiplacePro objects that are themselves containers or identifiable and not directly accessible as a child.</summary>
        /// <returns>The located object or null if the object could not be identified.</returns>
        /// <remarks>If the object is a collection, FindServerObject will find collection items but not sub children of those items, use FindObjectDeep if you want to drill down to sub children.</remarks>
        /// <param name="nServerObjectId">The ID of the server object</param>
        public override IObject FindServerObject(int nServerObjectId) {
            // The parameter is a server object ID rather than a proxy OID, and the lookup is done
            // by InternalFindServerObject. Logging follows the FindObject pattern: a debug start
            // message, an error log plus rethrow, then the found or not-found line.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try {
                // A null result is returned to the caller as is; the only trace of the miss is the
                // not-found message in finally.
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex) {
                Logger.DoLog("CadWizardFormat.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if (foundObject != null) {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, ToString());
                }
                else {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }
            }
            return foundObject;
        }

        /// <summary>Finds out whether any of the objects references the given Part with the given OID.</summary>
        /// <return> true if the given object is referenced by any of the object's references </return>
        /// <param name="nOid">Detects if server again is referencing the given object</param>
        public override bool IsReferencedInHierarchy(int nOid) {
            // Defaults to false, so if the internal check throws, the finally block logs
            // "returning: False" even though the exception propagates and nothing is returned.
            var retBool = false;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try {
                // The whole reference check is done by InternalIsReferencedInHierarchy; this
                // wrapper adds only logging and the rethrow.
                retBool = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex) {
                Logger.DoLog("CadWizardFormat.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                // Written on every call, success or failure, with the Boolean result as the second
                // format argument.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, retBool, ToString());
            }
            return retBool;
        }
    }
}
