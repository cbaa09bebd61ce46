/*
 * Keeps a panel's local property fields in step with server update notifications, finds objects by
 * OID or server object ID in the objects the panel holds, and reverses recorded property changes
 * for undo. ProcessUpdateNotification sends each packet, by its property id, to one typed field
 * and passes unknown ids to a custom hook. The public find, collect and reference methods each
 * wrap an Internal counterpart with a debug start message, error logging with rethrow, and a
 * result message written in a finally block. The Internal searches check the panel itself, then
 * child panels, fiducial list, polygon points and height measurement points in that fixed order.
 * The deep and server-ID searches also reach the placement list, which they can load from
 * _fieldPlacementListId, and Undo swaps field values so that the operation afterwards holds the
 * value it replaced.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

    /// <summary>
    /// Definition of Panel class.
    /// </summary>
    public sealed partial class Panel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Process UpdateNotification.
        /// </summary>
        /// <param name="notificationUpdate">The notification update</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are handled one at a time in the order they come. A packet that throws, for
            // example on a failed cast, stops the loop, so later packets in the same notification
            // are not applied.
            foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
            {
                // The packet's version is passed to SetVersionAndUpdate in every typed case except
                // Panel_Color, which ignores it.
                int nActualLocalVersion = notificationUpdatePacket.Version;

                // The integer id is cast to PropertyId without a range check. Any value that
                // matches no case below falls through to the default branch.
                switch ((PropertyId)notificationUpdatePacket.PropertyId_Int)
                {
                    case PropertyId.Panel_Color:
                        // Color is written straight to the field from ColorValue rather than
                        // NewValue, and it skips SetVersionAndUpdate, so no version goes with it.
                        _fieldColor = notificationUpdatePacket.ColorValue;
                        break;
                    case PropertyId.Panel_CoordSys:
                        // NewValue is an object that is cast to the field's type. An enum or
                        // reference cast needs a value of the matching runtime type, or it throws
                        // InvalidCastException.
                        this.SetVersionAndUpdate<CoordSys>(PropertyId.Panel_CoordSys, nActualLocalVersion, ref _fieldCoordSys, (CoordSys)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_OffsetZeroPointX:
                        // Unboxing needs the exact type: a boxed int in NewValue would make the
                        // cast to double throw InvalidCastException, not convert the value.
                        this.SetVersionAndUpdate<double>(PropertyId.Panel_OffsetZeroPointX, nActualLocalVersion, ref _fieldOffsetZeroPointX, (double)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_OffsetZeroPointY:
                        this.SetVersionAndUpdate<double>(PropertyId.Panel_OffsetZeroPointY, nActualLocalVersion, ref _fieldOffsetZeroPointY, (double)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_FiducialList:
                        // The fiducial list is replaced as a whole object taken from the packet,
                        // not merged element by element.
                        this.SetVersionAndUpdate<FiducialList>(PropertyId.Panel_FiducialList, nActualLocalVersion, ref _fieldFiducialList, (FiducialList)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_Height:
                        this.SetVersionAndUpdate<double>(PropertyId.Panel_Height, nActualLocalVersion, ref _fieldHeight, (double)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_Transparent:
                        this.SetVersionAndUpdate<bool>(PropertyId.Panel_Transparent, nActualLocalVersion, ref _fieldTransparent, (bool)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_TransparencyLevel:
                        this.SetVersionAndUpdate<int>(PropertyId.Panel_TransparencyLevel, nActualLocalVersion, ref _fieldTransparencyLevel, (int)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_CorrectionMethod:
                        this.SetVersionAndUpdate<PositionCorrectionMethod>(PropertyId.Panel_CorrectionMethod, nActualLocalVersion, ref _fieldCorrectionMethod, (PositionCorrectionMethod)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_CountAsAssembledPCB:
                        this.SetVersionAndUpdate<bool>(PropertyId.Panel_CountAsAssembledPCB, nActualLocalVersion, ref _fieldCountAsAssembledPCB, (bool)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_HeightMeasurementPoints:
                        // HeightMeasurementPoints is typed as FiducialList too, so the same cast
                        // rule applies as for Panel_FiducialList.
                        this.SetVersionAndUpdate<FiducialList>(PropertyId.Panel_HeightMeasurementPoints, nActualLocalVersion, ref _fieldHeightMeasurementPoints, (FiducialList)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_Angle:
                        this.SetVersionAndUpdate<double>(PropertyId.Panel_Angle, nActualLocalVersion, ref _fieldAngle, (double)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_OffsetX:
                        this.SetVersionAndUpdate<double>(PropertyId.Panel_OffsetX, nActualLocalVersion, ref _fieldOffsetX, (double)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_OffsetY:
                        this.SetVersionAndUpdate<double>(PropertyId.Panel_OffsetY, nActualLocalVersion, ref _fieldOffsetY, (double)notificationUpdatePacket.NewValue);
                        break;
                    case PropertyId.Panel_PlacementListRef:
                        // A placement list reference arrives as an int rather than an object. The
                        // int is passed with both the cached _fieldPlacementList and its id holder
                        // _fieldPlacementListId to SetVersionAndUpdateReference.
                        this.SetVersionAndUpdateReference<PlacementList>(PropertyId.Panel_PlacementListRef, nActualLocalVersion, ref _fieldPlacementList, _fieldPlacementListId, (int)notificationUpdatePacket.NewValue);
                        break;
                    default:
                        // This is the extension point for properties not handled above. Child
                        // panels and polygon points have no case in this switch, so packets for
                        // them also land here.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }

        /// <summary>
        /// Find object with specified OID starting from this object.
        /// </summary>
        /// <param name="nOid">OID of object to find.</param>
        /// <remarks>If object is found, it is returned.</remarks>
        /// <returns>The object with specified OID.</returns>
        public override IObject FindObject(int nOid)
        {
            // Starts at null so the finally block can tell a hit from a miss. If
            // InternalFindObject throws, iReturn stays null and the finally logs "did not find"
            // before the exception goes on.
            IObject iReturn = null;

            // Only the start message is guarded by IsDebugEnabled. The result messages in the
            // finally block are written on every call.
            if (Logger.IsDebugEnabled)
            {
                // Format indexes follow the array: {0} is the searched nOid and {1} is this
                // panel's OID. For example, nOid 12 on panel 5 gives "Starting
                // Panel[5]:FindObject(12)".
                Logger.DoLog("Starting Panel[{1}]:FindObject({0})", new object[] { nOid, OID });
            }
            try
            {
                // The shallow search covers the panel and the objects it holds, but never the
                // placement list.
                iReturn = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Panel.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                // A bare throw rethrows the same exception with its stack trace kept.
                // InternalFindObject has already logged it once, so the error shows up twice in
                // the log.
                throw;
            }
            finally
            {
                // The finally block also runs on the exception path, where iReturn is still null.
                if (iReturn != null)
                {
                    // Here {0} is nOid, {1} is the type name of the found object and {2} is this
                    // panel's OID.
                    Logger.DoLog("Panel[{2}].FindObject({0}) found object type: {1}", new object[] { nOid, iReturn.GetType().Name, OID });
                }
                else
                {
                    Logger.DoLog("Panel[{1}].FindObject({0}) did not find Object", new object[] { nOid, OID });
                }
            }
            return iReturn;
        }

        /// <summary>
        /// Find object with specified OID starting from this object. 
        /// Including searching object inside server objects. 
        /// </summary>
        /// <param name="nOid">OID of object to find.</param>
        /// <remarks>If object is found, it is returned.</remarks>
        /// <returns>The object with specified OID.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // As in FindObject, null marks "not found" and is also what the finally block sees
            // after an exception.
            IObject iReturn = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel[{1}]:FindObjectDeep({0})", new object[] { nOid, OID });
            }
            try
            {
                // Unlike FindObject, the deep search also descends into the placement list and may
                // load it into _fieldPlacementList as a side effect.
                iReturn = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Panel.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                // The error is already logged inside InternalFindObjectDeep, so it is logged twice
                // before it reaches the caller.
                throw;
            }
            finally
            {
                if (iReturn != null)
                {
                    Logger.DoLog("Panel[{2}].FindObjectDeep({0}) found object type: {1}", new object[] { nOid, iReturn.GetType().Name, OID });
                }
                else
                {
                    Logger.DoLog("Panel[{1}].FindObjectDeep({0}) did not find Object", new object[] { nOid, OID });
                }
            }
            return iReturn;
        }

        /// <summary>
        /// Get all child server objects.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The check is made before the try block so the finally block's
            // dictServerObjects.Count can never hit a null reference.
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel[{2}]:GetChildServerObjects({0},{1})", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID });
            }
            try
            {
                // Results are added to the caller's dictionary in place. The method returns
                // nothing.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Panel.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // Count is read after the call. It includes any entries the caller put in
                // beforehand, because the dictionary is not cleared here, and it is logged on the
                // exception path too.
                Logger.DoLog("Panel[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count });
            }
        }

        /// <summary>
        /// Get all child subobjects.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Same null guard as GetChildServerObjects. Unlike the other wrappers, this one logs
            // nothing on entry or success, only on error.
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                // Children are appended to the caller's list, and entries already in the list are
                // kept.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Panel.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Find Server object.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // This search matches a server object ID, not an OID. The panel itself is never a
            // candidate, so only held objects and the placement list can match.
            IObject iReturn = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel[{1}]:FindServerObject({0})", new object[] { nServerObjectId, OID });
            }
            try
            {
                // InternalFindServerObject may load the placement list into _fieldPlacementList
                // when its id matches.
                iReturn = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Panel.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // As in FindObject, a null result is logged as "did not find" on both a miss and
                // an exception.
                if (iReturn != null)
                {
                    Logger.DoLog("Panel[{2}].FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, iReturn.GetType().Name, OID });
                }
                else
                {
                    Logger.DoLog("Panel[{1}].FindServerObject({0}) did not find Object", new object[] { nServerObjectId, OID });
                }
            }

            return iReturn;
        }

        /// <summary>
        /// For server objects, true is returned if this or any of the child server objects of this are referenced by the specified OID.
        /// For other objects (not IServerObject) the OID in checked only.
        /// </summary>
        /// <param name="nOid">OID to check for.</param>
        /// <returns>True if in hierarchy.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Starts false, so when InternalIsReferencedInHierarchy throws, the finally block logs
            // "returning: False" before the rethrow.
            bool bReturn = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting Panel[{1}]:IsReferencedInHierarchy({0})", new object[] { nOid, OID });
            }
            try
            {
                bReturn = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("Panel.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The result is logged on every call, not only when debug logging is on. The
                // indexes are {0} nOid, {1} the result and {2} this panel's OID.
                Logger.DoLog("Panel[{2}].IsReferencedInHierarchy({0}) returning: {1}", new object[] { nOid, bReturn, OID });
            }
            return bReturn;
        }

        // Implementation of IUndo interface.
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is read. Any further UndoProperty entries in
            // it are not touched by this method.
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            // On entry oValue is the value to restore. After the switch it holds the value that
            // was current before the undo, and it is written back into undoProperty.
            object oValue = undoProperty.Value;

            switch (propertyId)
            {
                case PropertyId.Panel_Color:
                    // The log is written before the change, so it shows the current field value
                    // next to the value about to be restored.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    // The current value is saved as an object before the field is overwritten,
                    // which lets the old and new values swap places.
                    object oOldColorValue = _fieldColor;
                    // The unboxing cast needs a boxed Color. Any other runtime type in the undo
                    // record throws InvalidCastException, and the field keeps its old value.
                    _fieldColor = (Color)oValue;
                    oValue = oOldColorValue;
                    break;
                case PropertyId.Panel_CoordSys:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCoordSys + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldCoordSysValue = _fieldCoordSys;
                    _fieldCoordSys = (CoordSys)oValue;
                    oValue = oOldCoordSysValue;
                    break;
                case PropertyId.Panel_OffsetZeroPointX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldOffsetZeroPointXValue = _fieldOffsetZeroPointX;
                    _fieldOffsetZeroPointX = (double)oValue;
                    oValue = oOldOffsetZeroPointXValue;
                    break;
                case PropertyId.Panel_OffsetZeroPointY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldOffsetZeroPointYValue = _fieldOffsetZeroPointY;
                    _fieldOffsetZeroPointY = (double)oValue;
                    oValue = oOldOffsetZeroPointYValue;
                    break;
                // Fiducial list and height measurement points have no undo case, unlike in
                // ProcessUpdateNotification, so undoing them falls to OnCustomUndo.
                case PropertyId.Panel_Height:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldHeight + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldHeightValue = _fieldHeight;
                    _fieldHeight = (double)oValue;
                    oValue = oOldHeightValue;
                    break;
                case PropertyId.Panel_Transparent:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldTransparent + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldTransparentValue = _fieldTransparent;
                    _fieldTransparent = (bool)oValue;
                    oValue = oOldTransparentValue;
                    break;
                case PropertyId.Panel_TransparencyLevel:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldTransparencyLevel + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldTransparencyLevelValue = _fieldTransparencyLevel;
                    _fieldTransparencyLevel = (int)oValue;
                    oValue = oOldTransparencyLevelValue;
                    break;
                case PropertyId.Panel_CorrectionMethod:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCorrectionMethod + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldCorrectionMethodValue = _fieldCorrectionMethod;
                    _fieldCorrectionMethod = (PositionCorrectionMethod)oValue;
                    oValue = oOldCorrectionMethodValue;
                    break;
                case PropertyId.Panel_CountAsAssembledPCB:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCountAsAssembledPCB + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldCountAsAssembledPCBValue = _fieldCountAsAssembledPCB;
                    _fieldCountAsAssembledPCB = (bool)oValue;
                    oValue = oOldCountAsAssembledPCBValue;
                    break;
                case PropertyId.Panel_Angle:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldAngleValue = _fieldAngle;
                    _fieldAngle = (double)oValue;
                    oValue = oOldAngleValue;
                    break;
                case PropertyId.Panel_OffsetX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldOffsetXValue = _fieldOffsetX;
                    _fieldOffsetX = (double)oValue;
                    oValue = oOldOffsetXValue;
                    break;
                case PropertyId.Panel_OffsetY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldOffsetYValue = _fieldOffsetY;
                    _fieldOffsetY = (double)oValue;
                    oValue = oOldOffsetYValue;
                    break;
                // The placement list is the only case that keeps two fields in step: the cached
                // object and its id holder.
                case PropertyId.Panel_PlacementListRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPlacementList + "] Orig Value = [" + oValue + "].", new object[] { "Undo" });
                    object oOldPlacementListValue = _fieldPlacementList;
                    _fieldPlacementList = (PlacementList)oValue;
                    // The id holder takes the restored list's OID, or 0 when the restored value is
                    // null. For example, undoing back to null stores OID 0, so the cached object
                    // and its id stay in agreement.
                    if (_fieldPlacementList != null)
                    {
                        _fieldPlacementListId.SetOID(_fieldPlacementList.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldPlacementListId.SetOID(0, SessionInstance);
                    }
                    oValue = oOldPlacementListValue;
                    break;
                default:
                    // The custom hook's return value replaces oValue. To keep the swap behaviour,
                    // it has to return the value that was current before its own change.
                    oValue = OnCustomUndo(propertyId, oValue);
                    break;
            }

            // After the write, the operation holds the replaced value. For example, if OffsetX is
            // 3.0 and the stored value is 1.5, the field becomes 1.5 and undoProperty.Value
            // becomes 3.0, so applying the same operation again restores 3.0.
            undoProperty.Value = oValue;
        }

        /// <summary>
        /// Find object with specified OID starting from this object.
        /// </summary>
        /// <param name="nOid">OID of object to find.</param>
        /// <returns>The object with specified OID.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try 
            {
                // The panel's own OID is checked first, so a match on the panel wins over any
                // object it holds.
                if (OID == nOid)
                {
                    return this;
                }

                IObject iReturn = null;

                // For each held object, the search first looks inside it and only then compares
                // its own OID. The first match in the order child panels, fiducial list, polygon
                // points, height measurement points is returned.
                if (_fieldChildPanels != null)
                {
                    // The cast to InternalIObject reaches the child's internal search, so this
                    // recursion skips the child's public wrapper and its logging.
                    iReturn = ((InternalIObject)_fieldChildPanels).InternalFindObject(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldChildPanels).OID == nOid)
                    {
                        return _fieldChildPanels;
                    }
                }

                if (_fieldFiducialList != null)
                {
                    iReturn = ((InternalIObject)_fieldFiducialList).InternalFindObject(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldFiducialList).OID == nOid)
                    {
                        return _fieldFiducialList;
                    }
                }

                if (_fieldPolygonPoints != null)
                {
                    iReturn = ((InternalIObject)_fieldPolygonPoints).InternalFindObject(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldPolygonPoints).OID == nOid)
                    {
                        return _fieldPolygonPoints;
                    }
                }

                if (_fieldHeightMeasurementPoints != null)
                {
                    iReturn = ((InternalIObject)_fieldHeightMeasurementPoints).InternalFindObject(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldHeightMeasurementPoints).OID == nOid)
                    {
                        return _fieldHeightMeasurementPoints;
                    }
                }



                // Runs only when nothing above matched, so the hook can add extra places to
                // search. The placement list is deliberately not searched here.
                iReturn = OnInternalFindObject(nOid);

                return iReturn;

            }
            catch (Exception exception)
            {
                // Logged here and again by the public FindObject wrapper when called through it.
                Logger.DoLog("Panel.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Find object with specified OID starting from this object. 
        /// Including searching object inside server objects. 
        /// </summary>
        /// <param name="nOid">OID of object to find.</param>
        /// <returns>The object with specified OID.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try 
            {
                IObject iReturn = null;

                // Same order as InternalFindObject: self first, then each held object, searching
                // inside before comparing its own OID.
                if (OID == nOid)
                {
                    return this;
                }

                if (_fieldChildPanels != null)
                {
                    // The deep variant recurses with InternalFindObjectDeep, so nested objects
                    // also get the chance to search their own server references.
                    iReturn = ((InternalIObject)_fieldChildPanels).InternalFindObjectDeep(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldChildPanels).OID == nOid)
                    {
                        return _fieldChildPanels;
                    }
                }

                if (_fieldFiducialList != null)
                {
                    iReturn = ((InternalIObject)_fieldFiducialList).InternalFindObjectDeep(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldFiducialList).OID == nOid)
                    {
                        return _fieldFiducialList;
                    }
                }

                if (_fieldPolygonPoints != null)
                {
                    iReturn = ((InternalIObject)_fieldPolygonPoints).InternalFindObjectDeep(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldPolygonPoints).OID == nOid)
                    {
                        return _fieldPolygonPoints;
                    }
                }

                if (_fieldHeightMeasurementPoints != null)
                {
                    iReturn = ((InternalIObject)_fieldHeightMeasurementPoints).InternalFindObjectDeep(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldHeightMeasurementPoints).OID == nOid)
                    {
                        return _fieldHeightMeasurementPoints;
                    }
                }



                // Loads the placement list on demand when its id holder reports IsLoaded but no
                // object is cached yet. A deep search can therefore fill _fieldPlacementList as a
                // side effect.
                if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded)
                {
                    _fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>(SessionInstance, _fieldPlacementListId);
                }

                // The placement list is searched only after all four held objects, so a held
                // object with the same OID takes priority.
                if (_fieldPlacementList != null)
                {
                    iReturn = ((InternalIObject)_fieldPlacementList).InternalFindObjectDeep(nOid);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }

                    if(((IObject)_fieldPlacementList).OID == nOid)
                    {
                        return _fieldPlacementList;
                    }
                }


                // Runs only when the panel, its held objects and the placement list all miss.
                iReturn = OnInternalFindObjectDeep(nOid);

                return iReturn;

            }
            catch (Exception exception)
            {
                // As in InternalFindObject, the error is logged here and once more by the public
                // wrapper.
                Logger.DoLog("Panel.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Find Server object.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // There is no self check because the panel is matched by OID elsewhere, and only
                // server objects are looked for here.
                IObject iReturn = null;


                // Held objects are only searched inside. Their own OID is not compared with the
                // server object ID.
                if (_fieldChildPanels != null)
                {
                    iReturn = ((InternalIObject)_fieldChildPanels).InternalFindServerObject(nServerObjectId);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }
                }

                if (_fieldFiducialList != null)
                {
                    iReturn = ((InternalIObject)_fieldFiducialList).InternalFindServerObject(nServerObjectId);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }
                }

                if (_fieldPolygonPoints != null)
                {
                    iReturn = ((InternalIObject)_fieldPolygonPoints).InternalFindServerObject(nServerObjectId);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }
                }

                if (_fieldHeightMeasurementPoints != null)
                {
                    iReturn = ((InternalIObject)_fieldHeightMeasurementPoints).InternalFindServerObject(nServerObjectId);
                    if (iReturn != null)
                    {
                        return iReturn;
                    }
                }



                // The id holder's OID is compared before anything is loaded, so the placement list
                // is loaded only when it is the one being looked for. Unlike the deep search, it
                // is not searched inside.
                if (_fieldPlacementListId.IsLoaded && _fieldPlacementListId.OID == nServerObjectId)
                {
                    if (_fieldPlacementList == null)
                    {
                        // Reuses the cached instance when there is one. Otherwise the list is
                        // obtained from the id holder and kept in _fieldPlacementList for later
                        // calls.
                        _fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>(SessionInstance, _fieldPlacementListId);
                    }
                    // Logged on every hit, along with the found object's ObjectType.
                    Logger.DoLog("FindServerObject({0}) found {1}.", new object[] { nServerObjectId, _fieldPlacementList.ObjectType });
                    return _fieldPlacementList;
                }


                // The hook is reached only when no held object and no placement list match the
                // server object ID.
                iReturn = OnInternalFindServerObject(nServerObjectId);

                return iReturn;
            }
            catch (Exception exception)
            {
                // Logged here and again by FindServerObject when called through that wrapper.
                Logger.DoLog("Panel.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
    }
}
