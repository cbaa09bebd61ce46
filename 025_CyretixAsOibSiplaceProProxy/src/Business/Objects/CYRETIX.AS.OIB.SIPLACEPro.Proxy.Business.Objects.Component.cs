/*
 * Implements the undo handler and the object-lookup and collection handlers of the Component
 * proxy. Undo swaps one recorded property value with the current field and writes the displaced
 * value back into the same undo record, so that record can later reverse the swap. The deep
 * search, server-object search and the two collection methods walk the child references in one
 * shared order: barcodes, reserve types, default reserve type, comments, external links,
 * alternative shape definitions, component shape, effective default reserve and feeder types, then
 * default feeder type. The sub-object collector leaves out the shape. Each of these methods ends
 * with an On… hook for partial-class extensions. The component shape is held as an OID reference
 * and is materialized lazily from the session by the deep search and the server-object paths. Each
 * search and collection method logs any exception at Error level and rethrows it.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    ///  Class Component, inherits the following classes: ServerObjectBase, IRestrictionObjectBase, IObject, IDeserializationCallback
    /// </summary>
    public sealed partial class Component : global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IRestrictionObjectBase, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        #region Architecture handlers for IUndo

        /// <summary>
        ///  Handler to be called for an Undo operation.
        /// </summary>
        /// <param name="operation">Operation to get Undone.</param>
        void global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            // Only the first property of the operation is used. The same UndoProperty instance is
            // written back at the end, so the record is changed in place rather than replaced.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propId = undoProperty.Id;

			// This is the boxed value recorded before the change. Each case unboxes it to the
			// field's type, so the record must hold a compatible boxed value; a null or a
			// differently typed box makes the cast throw before the field is touched.
			object value = undoProperty.Value;
			
			// Every case follows the same swap. Log the current and restored values, keep the
			// current value in a temporary, assign the recorded value, then put the temporary into
			// value so it is written back. Example: MaxSetupCount is 5 and the record holds 3;
			// afterwards the field is 3 and the record holds 5, so a second call restores 5.
			switch (propId)
			{
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ActionProperties:
				// The log line is built before the assignment, so it shows the value being
				// replaced next to the value being restored.
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldActionProperties.ToString() + "] Orig Value = [" + value + "].", "Undo");
				// The current value is boxed into a temporary first, because value is overwritten
				// by the assignment's source before it can receive the old value.
				object tempActionProperties = _fieldActionProperties;
				_fieldActionProperties = (int)value;
				value = tempActionProperties;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_MaxSetupCount:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldMaxSetupCount.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempMaxSetupCount = _fieldMaxSetupCount;
				_fieldMaxSetupCount = (int)value;
				value = tempMaxSetupCount;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ComponentsPerReel:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldComponentsPerReel.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempComponentsPerReel = _fieldComponentsPerReel;
				_fieldComponentsPerReel = (int)value;
				value = tempComponentsPerReel;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ValidationMode:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldValidationMode.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempValidationMode = _fieldValidationMode;
				_fieldValidationMode = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ValidationMode)value;
				value = tempValidationMode;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_RejectFeeder:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldRejectFeeder.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempRejectFeeder = _fieldRejectFeeder;
				_fieldRejectFeeder = (bool)value;
				value = tempRejectFeeder;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_DippingActive:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDippingActive.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempDippingActive = _fieldDippingActive;
				_fieldDippingActive = (bool)value;
				value = tempDippingActive;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_NumberOfRepicks:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldNumberOfRepicks.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempNumberOfRepicks = _fieldNumberOfRepicks;
				_fieldNumberOfRepicks = (int)value;
				value = tempNumberOfRepicks;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_DefaultReserveTypeRef:
				// The reference is concatenated directly instead of through ToString, so the log
				// line does not throw when no default reserve type is currently set.
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDefaultReserveType + "] Orig Value = [" + value + "].", "Undo");
				// A reference property also carries ownership. The reserve type being replaced is
				// detached from this component: it is removed from the sub-object cache and given
				// a null parent. This is skipped when it is the very instance being restored,
				// compared by reference.
				if ((_fieldDefaultReserveType != null) && (_fieldDefaultReserveType != (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType)value))
				{
					((Architecture.BaseClasses.ObjectBase)_fieldDefaultReserveType).RemoveFromSubObjectCacheAndSetParentNull();
				}
				object tempDefaultReserveType = _fieldDefaultReserveType;
				// The recorded value is cast to IReserveType; a null record restores "no default
				// reserve type".
				_fieldDefaultReserveType = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType)value;
				// The restored reserve type, when not null, is parented to this component and
				// added to this component's sub-object cache, mirroring the detach step above. A
				// same-instance restore skips the detach but still runs this attach.
				if (_fieldDefaultReserveType != null)
				{
					((Architecture.BaseClasses.ObjectBase)_fieldDefaultReserveType).SetParent(this, false);
					((Architecture.BaseClasses.ObjectBase)_fieldDefaultReserveType).AddToServerObjectSubObjectCache(this);
				}
				// The displaced reference goes back into the record, so reversing again runs the
				// same detach and attach steps in the opposite direction.
				value = tempDefaultReserveType;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_Pitch:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPitch.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempPitch = _fieldPitch;
				_fieldPitch = (int)value;
				value = tempPitch;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ComponentType:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldComponentType.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempComponentType = _fieldComponentType;
				_fieldComponentType = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentType)value;
				value = tempComponentType;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ShortageTracking:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldShortageTracking.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempShortageTracking = _fieldShortageTracking;
				_fieldShortageTracking = (bool)value;
				value = tempShortageTracking;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_OrientationCheckByOperator:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOrientationCheckByOperator.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempOrientationCheckByOperator = _fieldOrientationCheckByOperator;
				_fieldOrientationCheckByOperator = (bool)value;
				value = tempOrientationCheckByOperator;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_MeasurePickupPositionPerPick:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldMeasurePickupPositionPerPick.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempMeasurePickupPositionPerPick = _fieldMeasurePickupPositionPerPick;
				_fieldMeasurePickupPositionPerPick = (bool)value;
				value = tempMeasurePickupPositionPerPick;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ScanIndividualBarcode:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldScanIndividualBarcode.ToString() + "] Orig Value = [" + value + "].", "Undo");
				object tempScanIndividualBarcode = _fieldScanIndividualBarcode;
				_fieldScanIndividualBarcode = (bool)value;
				value = tempScanIndividualBarcode;
				break;
			case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Component_ComponentShapeRef:
				Common.Proxy.Logging.Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propId + "] Value ] [" + _fieldComponentShape + "] Orig Value = [" + value + "].", "Undo");
				// The shape is held twice, as the object and as the OID in _fieldComponentShapeId.
				// Both are updated here so the reference keeps pointing at whichever shape is now
				// current.
				object tempComponentShape = _fieldComponentShape;
				_fieldComponentShape = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentShape)value;
				if (_fieldComponentShape != null)
				{
					// The shape's OID is copied into the reference together with the session it
					// belongs to.
					_fieldComponentShapeId.SetOID(_fieldComponentShape.OID, this.SessionInstance);
				}
				else
				{
					// A null shape is stored as OID 0 in the reference.
					_fieldComponentShapeId.SetOID(0, this.SessionInstance);
				}
				value = tempComponentShape;
				break;
			default:
				// Property ids without a case here go to the OnCustomUndo hook. Whatever it
				// returns is written back into the record, so returning the displaced value keeps
				// the record reversible like the built-in cases.
				value = OnCustomUndo(propId, value);
				break;
			}
            // Writing the displaced value back makes the record its own inverse; without this, a
            // second reversal would reapply the same old value.
            undoProperty.Value = value;
        }

        #endregion
        #region Architecture handlers for IObject interface methods

        /// <summary>Returns this object if it has the given OID, otherwise searches the sub objects.</summary>
        /// <param name="nOid">Objectidentifier of the SPI object to be located.</param>
        /// <returns>An IObject instance that represents the SPI object with the given OID.</returns>
        public override  global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(System.Int32 nOid)
        {
            try
            {
            	// The component first matches against its own OID; only on a miss is the search
            	// handed to InternalFindSubObject.
            	if (OID == nOid)
            	{
            		return this;
            	}
            	
            	return InternalFindSubObject(nOid);
            }
            catch (global::System.Exception exc)
            {
                // Failures are logged at Error level with the exception attached and rethrown with
                // a bare throw, which keeps the original stack trace for the caller.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>  This method additionally searches all child objects.</summary>
        /// <param name="nOid">OID of the SPI object to be located.</param>
        /// <returns>Returns the object which was found.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(System.Int32 nOid)
        {

            try
            {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retObject = null;
                // The component itself is checked first. Children are then tried in a fixed order
                // and the first hit is returned, so if two children yield the same OID, the
                // earlier one in this sequence wins.
                if (OID == nOid)
                {
                    return this;
                }
                

                if (_fieldBarcodes != null)
            	{
                    // For each child the search inside its subtree runs before the check of the
                    // child's own OID; any non-null result ends the whole search immediately.
                    retObject = _fieldBarcodes.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    // Checked only after the subtree search returned null, this returns the child
                    // itself when its own OID is the one sought.
                    if (_fieldBarcodes.OID == nOid)
                    {
                        return _fieldBarcodes;
                    }
                }

                if (_fieldReserveTypes != null)
            	{
                    retObject = _fieldReserveTypes.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldReserveTypes.OID == nOid)
                    {
                        return _fieldReserveTypes;
                    }
                }

                if (_fieldDefaultReserveType != null)
                {
                    retObject = _fieldDefaultReserveType.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldDefaultReserveType.OID == nOid)
                    {
                        return _fieldDefaultReserveType;
                    }
                }

                if (_fieldComments != null)
                {
                    retObject = _fieldComments.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return _fieldComments;
                    }
                }

                if (_fieldExternalLinks != null)
            	{
                    retObject = _fieldExternalLinks.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return _fieldExternalLinks;
                    }
                }

                if (_fieldAlternativeComponentShapeDefinitions != null)
            	{
                    retObject = _fieldAlternativeComponentShapeDefinitions.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldAlternativeComponentShapeDefinitions.OID == nOid)
                    {
                        return _fieldAlternativeComponentShapeDefinitions;
                    }
                }

                // The shape may exist only as an OID reference. When that reference reports
                // IsLoaded, the shape object is fetched or created from the session and cached in
                // the field, so a deep search can instantiate the shape as a side effect.
                if (_fieldComponentShape == null)
                {
                   if (_fieldComponentShapeId.IsLoaded)
                   {
                       _fieldComponentShape = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentShape>(SessionInstance, _fieldComponentShapeId);
                   }
                }
            	// Once materialized, the shape is searched like the other children; if the
            	// reference was not loaded, the shape is skipped and the search moves on.
            	if (_fieldComponentShape != null)
            	{
                    retObject = _fieldComponentShape.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldComponentShape.OID == nOid)
                    {
                        return _fieldComponentShape;
                    }
                }
            	
                if (_fieldEffectiveDefaultReserveType != null)
                {
                    retObject = _fieldEffectiveDefaultReserveType.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldEffectiveDefaultReserveType.OID == nOid)
                    {
                        return _fieldEffectiveDefaultReserveType;
                    }
                }

                if (_fieldEffectiveDefaultFeederType != null)
                {
                    retObject = _fieldEffectiveDefaultFeederType.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldEffectiveDefaultFeederType.OID == nOid)
                    {
                        return _fieldEffectiveDefaultFeederType;
                    }
                }

                if (_fieldDefaultFeederType != null)
                {
                    retObject = _fieldDefaultFeederType.InternalFindObjectDeep(nOid);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                    if (_fieldDefaultFeederType.OID == nOid)
                    {
                        return _fieldDefaultFeederType;
                    }
                }

                // No built-in child matched, so the partial-class hook gets the last try. Its
                // result, which may be null, becomes the search result.
                retObject = this.OnInternalFindObjectDeep(nOid);
                return retObject;

            }
            catch (global::System.Exception exc)
            {
                // Same log-and-rethrow handling as the shallow lookup; the exception still reaches
                // the caller.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>Finds with a iterative search the server objects in graph, where server objects are contained as sub objects, aggregations, containments and units.</summary>
        /// <param name="nServerObjectId">OID of the server object to be located.</param>
        /// <returns>Returns the server object which was found.</returns>
        public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retObject = null;
                // Unlike the deep search, each child is asked only through its own
                // InternalFindServerObject, and the child's OID is not compared separately here.
                if (OID == nServerObjectId)
                {
                    return this;
                }


                if (_fieldBarcodes != null)
            	{
                    retObject = _fieldBarcodes.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                if (_fieldReserveTypes != null)
            	{
                    retObject = _fieldReserveTypes.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                if (_fieldDefaultReserveType != null)
                {
                    retObject = _fieldDefaultReserveType.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                if (_fieldComments != null)
                {
                    retObject = _fieldComments.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                if (_fieldExternalLinks != null)
            	{
                    retObject = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                if (_fieldAlternativeComponentShapeDefinitions != null)
            	{
                    retObject = _fieldAlternativeComponentShapeDefinitions.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                // The shape is matched solely by the OID stored in its reference, and its contents
                // are not searched. The shape object is fetched from the session only when that
                // OID matches, so a miss does not load it.
                if ((_fieldComponentShapeId.IsLoaded) && (_fieldComponentShapeId.OID == nServerObjectId))
                {
                    if (_fieldComponentShape == null)
                    {
                        _fieldComponentShape = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentShape>(SessionInstance, _fieldComponentShapeId); 
                    }

                    // The hit is logged with the found object's type, using the
                    // format-string-and-arguments overload of DoLog.
                    Common.Proxy.Logging.Logger.DoLog("FindServerObject({0}) found {1}.",new object[] {nServerObjectId, _fieldComponentShape.ObjectType});
                    return _fieldComponentShape;
                }


                // The remaining children are searched only after the shape check, keeping the same
                // order as the deep search.
                if (_fieldEffectiveDefaultReserveType != null)
                {
                    retObject = _fieldEffectiveDefaultReserveType.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }
                if (_fieldEffectiveDefaultFeederType != null)
                {
                    retObject = _fieldEffectiveDefaultFeederType.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }
                if (_fieldDefaultFeederType != null)
                {
                    retObject = _fieldDefaultFeederType.InternalFindServerObject(nServerObjectId);
                    if (retObject != null)
                    {
                        return retObject;
                    }
                }

                // The hook is reached only when no child matched; its result, possibly null, is
                // returned as is.
                retObject = this.OnInternalFindServerObject(nServerObjectId);
                return retObject;

            }
            catch (global::System.Exception exc)
            {
                // Errors are logged with the method name and rethrown unchanged.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exc);
                throw;
            }
        }

        

        /// <summary>  This method iterates over all server objects and their child objects until the dictionary is complete.</summary>
        /// <param name="bOnlyIncludeLoaded">flag indicating if only loaded server objects should be included</param>
        /// <param name="nHierarchyLevel">Hierarchie level in which recursion should be done</param>
        /// <param name="dictServerObjects">dictionary where have all server objects are returned.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is a value parameter, so the increment places every direct child one
                // level below this component without changing the caller's count. Example: when
                // called with 0, the shape is recorded at level 1 and each child receives 1 for
                // its own recursion.
                nHierarchyLevel++;
                // Resource objects are skipped together with everything beneath them. The children
                // in this group are only recursed into; this method does not add them to the
                // dictionary itself.
                if (_fieldBarcodes != null && !_fieldBarcodes.IsResourceObject)
            	{
                    _fieldBarcodes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldReserveTypes != null && !_fieldReserveTypes.IsResourceObject)
            	{
                    _fieldReserveTypes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldDefaultReserveType != null && !_fieldDefaultReserveType.IsResourceObject)
                {
                    _fieldDefaultReserveType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldComments != null && !_fieldComments.IsResourceObject)
                {
                    _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
            	{
                    _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldAlternativeComponentShapeDefinitions != null && !_fieldAlternativeComponentShapeDefinitions.IsResourceObject)
            	{
                    _fieldAlternativeComponentShapeDefinitions.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The shape is loaded from its reference only when unloaded objects are wanted.
                // With bOnlyIncludeLoaded true, a shape not yet materialized stays out of the
                // result.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldComponentShape == null)
                    {
                        if (_fieldComponentShapeId.IsLoaded)
                        {
                            _fieldComponentShape = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ComponentShape>(SessionInstance, _fieldComponentShapeId);
                        }
                    }
                }
            	// Only a shape that reports itself as a server object is recorded and descended
            	// into; otherwise it is ignored here.
            	if (_fieldComponentShape != null && _fieldComponentShape.IsServerObject)
            	{
                    // ContainsKey keeps the first level recorded for a shape reached along several
                    // paths. It also avoids the ArgumentException that Dictionary.Add throws on a
                    // duplicate key.
                    if (!dictServerObjects.ContainsKey(_fieldComponentShape))
                    {
                        dictServerObjects.Add(_fieldComponentShape, nHierarchyLevel);
                    }
                    // The recursion into the shape runs even when it was already in the
                    // dictionary, so its subtree is traversed again on every path that reaches it.
                    _fieldComponentShape.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            	

                if (_fieldEffectiveDefaultReserveType != null && !_fieldEffectiveDefaultReserveType.IsResourceObject)
                {
                    _fieldEffectiveDefaultReserveType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldEffectiveDefaultFeederType != null && !_fieldEffectiveDefaultFeederType.IsResourceObject)
                {
                    _fieldEffectiveDefaultFeederType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                if (_fieldDefaultFeederType != null && !_fieldDefaultFeederType.IsResourceObject)
                {
                    _fieldDefaultFeederType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The hook receives the already incremented level, the same level the built-in
                // children were given.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
            catch (global::System.Exception exc)
            {
                // Errors are logged with the method name and rethrown unchanged.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exc);
                throw;
            }
        }

            /// <summary>Internal iterative searching for all subobjects.</summary>
            /// <param name="childObjects">List of objects to be filled with the SPI subobjects found</param>
        public override void InternalGetChildSubObjects(global::System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // Sub-objects are gathered by descending only into children that are neither
                // resource objects nor named objects. The component shape is not visited by this
                // method at all.
                if (_fieldBarcodes != null && !_fieldBarcodes.IsResourceObject && !_fieldBarcodes.IsNamedObject)
            	{
                    _fieldBarcodes.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldReserveTypes != null && !_fieldReserveTypes.IsResourceObject && !_fieldReserveTypes.IsNamedObject)
            	{
                    _fieldReserveTypes.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldDefaultReserveType != null && !_fieldDefaultReserveType.IsResourceObject && !_fieldDefaultReserveType.IsNamedObject)
                {
                    _fieldDefaultReserveType.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
                {
                    _fieldComments.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
            	{
                    _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldAlternativeComponentShapeDefinitions != null && !_fieldAlternativeComponentShapeDefinitions.IsResourceObject && !_fieldAlternativeComponentShapeDefinitions.IsNamedObject)
            	{
                    _fieldAlternativeComponentShapeDefinitions.InternalGetChildSubObjects(childObjects);
                }

                // The effective default types and the default feeder type follow the same filter,
                // in the same order as the other traversals.
                if (_fieldEffectiveDefaultReserveType != null && !_fieldEffectiveDefaultReserveType.IsResourceObject && !_fieldEffectiveDefaultReserveType.IsNamedObject)
                {
                    _fieldEffectiveDefaultReserveType.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldEffectiveDefaultFeederType != null && !_fieldEffectiveDefaultFeederType.IsResourceObject && !_fieldEffectiveDefaultFeederType.IsNamedObject)
                {
                    _fieldEffectiveDefaultFeederType.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldDefaultFeederType != null && !_fieldDefaultFeederType.IsResourceObject && !_fieldDefaultFeederType.IsNamedObject)
                {
                    _fieldDefaultFeederType.InternalGetChildSubObjects(childObjects);
                }
                // The hook runs after all built-in children and appends to the same list; nothing
                // in this method removes duplicate entries from childObjects.
                OnInternalGetChildSubObjects(childObjects);

            }
            catch (global::System.Exception exc)
            {
                // Errors are logged with the method name and rethrown unchanged, so a partly
                // filled list may remain with the caller.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exc);
                throw;
            }
        }

        #endregion
    }
}
