/*
 * Keeps a partial Recipe object in step with server notifications, and searches it and its
 * children by object id. Delete notifications go to the child collections in a fixed order, then
 * to the single additional-operation-information object, then to a custom hook. Update
 * notifications are applied packet by packet onto backing fields, along with the packet's version.
 * Undo swaps a stored value with the current field value and keeps the swapped-out value. The
 * public find methods wrap internal searches with logging, and the deep search may load setup and
 * printer setup references from their id holders before searching them.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.Collections.Generic;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    public sealed partial class Recipe : ServerObjectBase, IReferableNamedObject, IUndo {

        #region Hand-coded

        #region DeletingObjects

        /// <summary>
        /// Processes the delete for sub object with the given id.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The n delete sub object oid.</param>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {

            // The first child that claims the OID ends the search, so later children are not
            // asked. A true result means the delete was handled here or in a child. The collection
            // fields are used without a null check in this method.
            if(_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }
            else if(_fieldBoardElements.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }
            else if(_fieldBoard2Elements.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }

            // The additional operation information is a single object rather than a collection, so
            // it is matched directly on its OID.
            if(_fieldAdditionalOperationInformation != null) {
                if(((IObject)_fieldAdditionalOperationInformation).OID == nDeleteSubObjectOid) {
                    // The object is detached from the named server parent only when one is set.
                    // The field is cleared in either case, so later lookups no longer find it.
                    if(ServerParentNamed != null) {
                        ServerParentNamed.RemoveSubObject(_fieldAdditionalOperationInformation);
                    }
                    _fieldAdditionalOperationInformation = null;
                    return true;
                }
            }

            // These two collections are asked only after the single object above has failed to
            // match.
            if(_fieldWaferLevelPackageBoardElements.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }
            else if(_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }

            // When nothing here matched, the custom hook decides whether the delete counts as
            // handled.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        #endregion
        #region ProcessingNotifications

        /// <summary>
        /// Packets are applied one after another in the order they arrive. Each cast below unboxes
        /// NewValue, so a packet whose boxed value has a different type throws, and the packets
        /// after it are not processed.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
            foreach(var notificationPacket in notificationUpdate.Packets) {
                int packetVersion = notificationPacket.Version;
                // The raw integer property id is cast to PropertyId. Any id without a case here
                // falls through to the custom hook at the end.
                switch((PropertyId)(notificationPacket.PropertyId_Int)) {
                    case PropertyId.Recipe_ConveyorLane:
                    SetVersionAndUpdate(PropertyId.Recipe_ConveyorLane, packetVersion, ref _fieldConveyorLane, (ConveyorLaneType)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_SetupRef:
                    // For reference properties the packet carries the referenced object's OID as
                    // an int, not the object. The id holder field is passed along with the object
                    // field so that the update can involve the reference's id.
                    SetVersionAndUpdateReference(PropertyId.Recipe_SetupRef, packetVersion, ref _fieldSetup, _fieldSetupId, (int) notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_RecipeCycleTime:
                    SetVersionAndUpdate(PropertyId.Recipe_RecipeCycleTime, packetVersion, ref _fieldRecipeCycleTime, (int)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_GenerateTraceInformation:
                    SetVersionAndUpdate(PropertyId.Recipe_GenerateTraceInformation, packetVersion, ref _fieldGenerateTraceInformation, (bool)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_AverageUtilization:
                    SetVersionAndUpdate(PropertyId.Recipe_AverageUtilization, packetVersion, ref _fieldAverageUtilization, (double)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_AdditionalOperationInformation:
                    // Unlike the Ref properties, this value arrives as the object itself and is
                    // stored directly.
                    SetVersionAndUpdate(PropertyId.Recipe_AdditionalOperationInformation, packetVersion, ref _fieldAdditionalOperationInformation, (AdditionalOperationInformation)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_EnableProxyMode:
                    SetVersionAndUpdate(PropertyId.Recipe_EnableProxyMode, packetVersion, ref _fieldEnableProxyMode, (bool)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_SplitTableModeSetting:
                    SetVersionAndUpdate(PropertyId.Recipe_SplitTableModeSetting, packetVersion, ref _fieldSplitTableModeSetting, (SplitTableMode)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_LotSizeCountUnit:
                    SetVersionAndUpdate(PropertyId.Recipe_LotSizeCountUnit, packetVersion, ref _fieldLotSizeCountUnit, (LotSizeCountUnit)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_SpecialHandling:
                    SetVersionAndUpdate(PropertyId.Recipe_SpecialHandling, packetVersion, ref _fieldSpecialHandling, (RecipeHandling)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_FractionNumber:
                    SetVersionAndUpdate(PropertyId.Recipe_FractionNumber, packetVersion, ref _fieldFractionNumber, (int)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_FractionCount:
                    SetVersionAndUpdate(PropertyId.Recipe_FractionCount, packetVersion, ref _fieldFractionCount, (int)notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_PrinterSetupRef:
                    SetVersionAndUpdateReference(PropertyId.Recipe_PrinterSetupRef, packetVersion, ref _fieldPrinterSetup, _fieldPrinterSetupId, (int) notificationPacket.NewValue);
                    break;
                    
                    case PropertyId.Recipe_CheckIntegrityForAllConveyorLanes:
                    SetVersionAndUpdate(PropertyId.Recipe_CheckIntegrityForAllConveyorLanes, packetVersion, ref _fieldCheckIntegrityForAllConveyorLanes, (bool)notificationPacket.NewValue);
                    break;
                    
                    default:
                    // Ids not listed above, including Recipe properties handled elsewhere, are
                    // passed to the custom hook packet by packet.
                    OnCustomProcessUpdateNotification(notificationPacket);
                    break;
                }
            }
        }
        #endregion
        #region FindServerObjects

        public override IObject FindObject(int nOid) {

            IObject objFound = null;

            // The start message is written only at debug level. The result message in the finally
            // block is written without that check.
            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            }

            try {
                // This is a shallow search: it checks this object's own OID and then its
                // sub-objects, without following the setup references.
                objFound = InternalFindObject(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                // A bare throw keeps the original stack trace. The finally block still runs, so a
                // failure also logs a "did not find" line, because objFound is still null.
                throw;
            }
            finally {
                if(objFound != null)
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, this.ToString());
                else
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
            }

            return objFound;
        }

        public override IObject FindObjectDeep(int nOid) {

            IObject objFound = null;

            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            }

            try {
                // The deep variant can also descend into the setup and printer setup references
                // and load them on demand (see InternalFindObjectDeep).
                objFound = InternalFindObjectDeep(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if(objFound != null)
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, this.ToString());
                else
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
            }

            return objFound;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {

            // The null check runs before the try block, because the finally block reads
            // dictServerObjects.Count.
            if(null == dictServerObjects) {
                throw new ArgumentNullException("dictServerObjects");
            }

            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            }

            try {
                // Results are added into the caller's dictionary rather than returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                // Count is the dictionary's total size, so it includes any entries the caller
                // placed there before this call, not only the ones added now.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Unlike the other wrappers here, this one writes no debug start or result messages, only
        /// an error on exception.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects) {

            if(null == childObjects) {
                throw new ArgumentNullException("childObjects");
            }

            try {
                // Sub-objects are appended to the caller's list. Entries already in the list are
                // left in place.
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject FindServerObject(int nServerObjectId) {

            IObject objFound = null;

            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            }

            try {
                // This looks up by server object id. The search itself is done by
                // InternalFindServerObject, and this wrapper only adds logging.
                objFound = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if(objFound != null)
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, this.ToString());
                else
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
            }

            return objFound;
        }

        public override bool IsReferencedInHierarchy(int nOid) {
            bool bFound = false;

            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
            }

            try {
                // If the internal check throws, bFound stays false, and that false value is what
                // the finally block logs before the exception propagates.
                bFound = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bFound, this.ToString());
            }

            return bFound;
        }

        #endregion
        #region UndoingChanges
        /// <summary>
        /// Undo works as a swap. The field takes the stored value, and the value it replaced is
        /// written back into the undo record, so applying the same operation again reverses the
        /// undo. Example: cycle time is 120 and the record holds 100. Afterwards the field is 100
        /// and the record holds 120.
        /// </summary>
        void IUndo.Undo(UndoOperation operation) {
            // Only the first property in the operation is read. Any further entries are ignored by
            // this method.
            UndoProperty undoData = operation[0];

            var propertyId = undoData.Id;
            var oldVal = undoData.Value;
            switch(propertyId) {
                case PropertyId.Recipe_ConveyorLane:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldConveyorLane + "] Orig Value = [" + oldVal + "].", "Undo");
                // Enum and reference fields are copied into object locals, while primitive fields
                // use typed locals. Either way the copy ends up boxed in oldVal.
                object fieldOriginal_ConveyorLane = _fieldConveyorLane;
                _fieldConveyorLane = (ConveyorLaneType)oldVal;
                oldVal = fieldOriginal_ConveyorLane;
                break;
                
                case PropertyId.Recipe_SetupRef:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSetup + "] Orig Value = [" + oldVal + "].", "Undo");
                object fieldOriginal_Setup = _fieldSetup;
                // A null stored value is allowed here and clears the reference.
                _fieldSetup = (Setup)oldVal;
                if(_fieldSetup != null) {
                    // The id holder is kept in step with the restored object. Without this, the
                    // lazy load in InternalFindObjectDeep could bring back the replaced setup
                    // through the stale id.
                    _fieldSetupId.SetOID(_fieldSetup.OID, this.SessionInstance);
                }
                else {
                    // An OID of 0 marks the absence of a referenced setup.
                    _fieldSetupId.SetOID(0, this.SessionInstance);
                }
                oldVal = fieldOriginal_Setup;
                break;
                
                case PropertyId.Recipe_RecipeCycleTime:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldRecipeCycleTime + "] Orig Value = [" + oldVal + "].", "Undo");
                Int32 fieldOriginal_RecipeCycleTime = _fieldRecipeCycleTime;
                // The stored value must be a boxed int. Any other boxed type throws
                // InvalidCastException before the field is changed.
                _fieldRecipeCycleTime = (int)oldVal;
                oldVal = fieldOriginal_RecipeCycleTime;
                break;
                
                case PropertyId.Recipe_GenerateTraceInformation:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldGenerateTraceInformation + "] Orig Value = [" + oldVal + "].", "Undo");
                Boolean fieldOriginal_GenerateTraceInformation = _fieldGenerateTraceInformation;
                _fieldGenerateTraceInformation = (bool)oldVal;
                oldVal = fieldOriginal_GenerateTraceInformation;
                break;
                
                case PropertyId.Recipe_AverageUtilization:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAverageUtilization + "] Orig Value = [" + oldVal + "].", "Undo");
                Double fieldOriginal_AverageUtilization = _fieldAverageUtilization;
                _fieldAverageUtilization = (double)oldVal;
                oldVal = fieldOriginal_AverageUtilization;
                break;
                
                case PropertyId.Recipe_EnableProxyMode:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldEnableProxyMode + "] Orig Value = [" + oldVal + "].", "Undo");
                Boolean fieldOriginal_EnableProxyMode = _fieldEnableProxyMode;
                _fieldEnableProxyMode = (bool)oldVal;
                oldVal = fieldOriginal_EnableProxyMode;
                break;
                
                case PropertyId.Recipe_SplitTableModeSetting:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSplitTableModeSetting + "] Orig Value = [" + oldVal + "].", "Undo");
                object fieldOriginal_SplitTableModeSetting = _fieldSplitTableModeSetting;
                _fieldSplitTableModeSetting = (SplitTableMode)oldVal;
                oldVal = fieldOriginal_SplitTableModeSetting;
                break;
                
                case PropertyId.Recipe_SpecialHandling:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSpecialHandling + "] Orig Value = [" + oldVal + "].", "Undo");
                object fieldOriginal_SpecialHandling = _fieldSpecialHandling;
                _fieldSpecialHandling = (RecipeHandling)oldVal;
                oldVal = fieldOriginal_SpecialHandling;
                break;
                
                case PropertyId.Recipe_FractionNumber:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFractionNumber + "] Orig Value = [" + oldVal + "].", "Undo");
                Int32 fieldOriginal_FractionNumber = _fieldFractionNumber;
                _fieldFractionNumber = (int)oldVal;
                oldVal = fieldOriginal_FractionNumber;
                break;
                
                case PropertyId.Recipe_FractionCount:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFractionCount + "] Orig Value = [" + oldVal + "].", "Undo");
                Int32 fieldOriginal_FractionCount = _fieldFractionCount;
                _fieldFractionCount = (int)oldVal;
                oldVal = fieldOriginal_FractionCount;
                break;
                
                case PropertyId.Recipe_PrinterSetupRef:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPrinterSetup + "] Orig Value = [" + oldVal + "].", "Undo");
                object fieldOriginal_PrinterSetup = _fieldPrinterSetup;
                // A printer setup reference is restored in the same way as the setup reference
                // above.
                _fieldPrinterSetup = (PrinterSetup)oldVal;
                if(_fieldPrinterSetup != null) {
                    _fieldPrinterSetupId.SetOID(_fieldPrinterSetup.OID, this.SessionInstance);
                }
                else {
                    // As with the setup, 0 in the id holder means no printer setup is referenced.
                    _fieldPrinterSetupId.SetOID(0, this.SessionInstance);
                }
                oldVal = fieldOriginal_PrinterSetup;
                break;
                
                case PropertyId.Recipe_CheckIntegrityForAllConveyorLanes:
                Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCheckIntegrityForAllConveyorLanes + "] Orig Value = [" + oldVal + "].", "Undo");
                Boolean fieldOriginal_CheckIntegrityForAllConveyorLanes = _fieldCheckIntegrityForAllConveyorLanes;
                _fieldCheckIntegrityForAllConveyorLanes = (bool)oldVal;
                oldVal = fieldOriginal_CheckIntegrityForAllConveyorLanes;
                break;
                
                default:
                // Property ids with no case here are passed to OnCustomUndo, and whatever it
                // returns is stored as the record's new value. This includes ids such as
                // AdditionalOperationInformation and LotSizeCountUnit, which do have update cases
                // above.
                oldVal = OnCustomUndo(propertyId, oldVal);
                break;
            }
            // Writing the swapped-out value back is what lets the same undo record be applied
            // again in the opposite direction.
            undoData.Value = oldVal;
        }
        #endregion
        #region FindServerObjects

        /// <summary>
        /// The shallow search matches this object itself first, then delegates to
        /// InternalFindSubObject. Referenced setups are not followed here.
        /// </summary>
        public override IObject InternalFindObject(int nOid) {

            try {
                if(OID == nOid) {
                    return this;
                }

                return InternalFindSubObject(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Recipe.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Search order: this object, setup, comments, board elements, board 2 elements, additional
        /// operation information, wafer level package board elements, external links, printer
        /// setup, and finally the custom hook. The first hit is returned.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid) {

            try {
                IObject objFound = null;

                if(OID == nOid) {
                    return this;
                }

                // This loads the reference on demand. If the Setup object is not yet materialized
                // but its id holder is loaded, it is fetched or created from the coupler. The
                // field stays set after the search, so a lookup can change this object's state.
                if(_fieldSetup == null && _fieldSetupId.IsLoaded) {
                    _fieldSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Setup>(this.SessionInstance, _fieldSetupId);
                }
                if(_fieldSetup != null) {
                    // The child's own deep search runs before its OID is compared. The explicit
                    // OID check below covers a child whose deep search does not return the child
                    // itself.
                    objFound = ((InternalIObject)_fieldSetup).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldSetup).OID == nOid) {
                        return _fieldSetup;
                    }
                }

                // Each collection or child that is null is skipped rather than treated as an
                // error.
                if(_fieldComments != null) {
                    objFound = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldComments).OID == nOid) {
                        return _fieldComments;
                    }
                }

                if(_fieldBoardElements != null) {
                    objFound = ((InternalIObject)_fieldBoardElements).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldBoardElements).OID == nOid) {
                        return _fieldBoardElements;
                    }
                }

                if(_fieldBoard2Elements != null) {
                    objFound = ((InternalIObject)_fieldBoard2Elements).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldBoard2Elements).OID == nOid) {
                        return _fieldBoard2Elements;
                    }
                }

                // The additional operation information is searched like the collections, through
                // its own deep search and then its OID.
                if(_fieldAdditionalOperationInformation != null) {
                    objFound = ((InternalIObject)_fieldAdditionalOperationInformation).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldAdditionalOperationInformation).OID == nOid) {
                        return _fieldAdditionalOperationInformation;
                    }
                }

                if(_fieldWaferLevelPackageBoardElements != null) {
                    objFound = ((InternalIObject)_fieldWaferLevelPackageBoardElements).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldWaferLevelPackageBoardElements).OID == nOid) {
                        return _fieldWaferLevelPackageBoardElements;
                    }
                }

                if(_fieldExternalLinks != null) {
                    objFound = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldExternalLinks).OID == nOid) {
                        return _fieldExternalLinks;
                    }
                }

                // The printer setup uses the same on-demand load as the setup, and it is searched
                // last among the fields.
                if(_fieldPrinterSetup == null && _fieldPrinterSetupId.IsLoaded) {
                    _fieldPrinterSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PrinterSetup>(this.SessionInstance, _fieldPrinterSetupId);
                }
                if(_fieldPrinterSetup != null) {
                    objFound = ((InternalIObject)_fieldPrinterSetup).InternalFindObjectDeep(nOid);
                    if(objFound != null) {
                        return objFound;
                    }

                    if(((IObject)_fieldPrinterSetup).OID == nOid) {
                        return _fieldPrinterSetup;
                    }
                }

                // When no field matched, the hook's result is returned as it is, which may be
                // null.
                objFound = OnInternalFindObjectDeep(nOid);

                return objFound;
            }
            catch(Exception ex) {
                // Errors are logged with this method's name and rethrown unchanged. When called
                // from FindObjectDeep, the error is therefore logged once at each level.
                Logger.DoLog("Recipe.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
        #endregion
    }
}
