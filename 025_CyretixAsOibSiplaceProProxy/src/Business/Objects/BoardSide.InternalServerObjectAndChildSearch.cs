/*
 * Walks the child objects owned by a BoardSide for four hierarchy operations: finding a server
 * object by id, collecting server objects with their depth into a dictionary, flattening
 * sub-objects into a list, and testing whether an id occurs anywhere below this object. The
 * children are visited in a fixed order: BoardDIB, ChildPanels, FiducialList, InkSpotList,
 * Barcodes, GerberData, SupportPinList, ProcessAttributes, HeightMeasurementPoints,
 * VacuumToolList, PlacementList. The sub-object listing skips SupportPinList and PlacementList.
 * Those two are held through an id field and may be created from the session by
 * ObjectInstanceHelper.GetOrCreateServerFromCoupler, so searching and collecting can fill their
 * fields as a side effect. Each method ends with an On… hook and logs and rethrows any exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class BoardSide : NonServerObjectBase, IProxy, IUndo, IDeserializationCallback
    {
		/// <summary>
		/// Searches the children depth-first and returns the first non-null result. The visiting
		/// order therefore decides precedence: if two children could answer the same id, the
		/// earlier one wins.
		/// </summary>
		public override IObject InternalFindServerObject( int nServerObjectId )
    	{
			try
        	{
            	// Stays null only until a child answers. If nothing matches, the hook's result is
            	// returned instead.
            	IObject returnValue = null;
            	if (_fieldBoardDIB != null)
        		{
            		returnValue = _fieldBoardDIB.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldChildPanels != null)
        		{
            		returnValue = _fieldChildPanels.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldFiducialList != null)
        		{
            		returnValue = _fieldFiducialList.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldInkSpotList != null)
        		{
            		returnValue = _fieldInkSpotList.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldBarcodes != null)
        		{
            		returnValue = _fieldBarcodes.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldGerberData != null)
        		{
            		returnValue = _fieldGerberData.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	// SupportPinList is not searched recursively; only its own id is compared, and
            	// only once that id is loaded. For example, with a loaded id whose OID is 42 and a
            	// null field, a search for 42 creates the list from the coupler, caches it, logs,
            	// and returns it. Objects inside the list are not found by this branch.
            	if (_fieldSupportPinListId.IsLoaded && _fieldSupportPinListId.OID == nServerObjectId)
        		{
					if (_fieldSupportPinList == null)
					{
						// Caching the created instance in the field lets later searches,
						// collections and reference checks reuse it instead of resolving it again.
						_fieldSupportPinList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinList>( SessionInstance, _fieldSupportPinListId );
					}
            		Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldSupportPinList.ObjectType);
            		return _fieldSupportPinList;
        		}
            	if (_fieldProcessAttributes != null)
        		{
            		returnValue = _fieldProcessAttributes.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldHeightMeasurementPoints != null)
        		{
            		returnValue = _fieldHeightMeasurementPoints.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	if (_fieldVacuumToolList != null)
        		{
            		returnValue = _fieldVacuumToolList.InternalFindServerObject(nServerObjectId);
            		if (returnValue != null)
            		{
            			return returnValue;
            		}
        		}
            	// Same id-only match and lazy creation as for SupportPinList. Because this check
            	// comes last among the children, any earlier child that answers the same id takes
            	// precedence.
            	if (_fieldPlacementListId.IsLoaded && _fieldPlacementListId.OID == nServerObjectId)
        		{
					if (_fieldPlacementList == null)
					{
						_fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>( SessionInstance, _fieldPlacementListId );
					}
            		Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldPlacementList.ObjectType);
            		return _fieldPlacementList;
        		}
            	// The hook covers anything the fixed child list does not, and its result is
            	// returned unchanged, including null.
            	returnValue = OnInternalFindServerObject(nServerObjectId);
            	return returnValue;
			}
			catch (Exception ex)
    		{
            	// The bare throw rethrows the same exception with its stack trace intact, so
            	// callers still see the original failure after it has been logged.
            	Logger.DoLog("BoardSide.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
        	}
		}	
		
        /// <summary>
        /// Fills dictServerObjects with server objects below this board side, each mapped to its
        /// hierarchy depth. The same dictionary is passed down so every level writes into one
        /// shared map.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
			try
        	{
				// The level is a by-value int, so this increment applies only to this call's
				// children. For example, a caller passing 0 records SupportPinList at level 1.
				nHierarchyLevel++;
				// Resource objects are skipped, so nothing under them is collected through this
				// board side. The ordinary children are only recursed into here; of the children,
				// only SupportPinList and PlacementList are added to the dictionary directly.
				if (_fieldBoardDIB != null && !_fieldBoardDIB.IsResourceObject)
            	{
            		_fieldBoardDIB.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldChildPanels != null && !_fieldChildPanels.IsResourceObject)
            	{
            		_fieldChildPanels.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldFiducialList != null && !_fieldFiducialList.IsResourceObject)
            	{
            		_fieldFiducialList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldInkSpotList != null && !_fieldInkSpotList.IsResourceObject)
            	{
            		_fieldInkSpotList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldBarcodes != null && !_fieldBarcodes.IsResourceObject)
            	{
            		_fieldBarcodes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldGerberData != null && !_fieldGerberData.IsResourceObject)
            	{
            		_fieldGerberData.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// When bOnlyIncludeLoaded is false, a SupportPinList whose id is loaded is created
				// from the coupler so it can be collected. When it is true, only an instance that
				// already exists is considered.
				if (!bOnlyIncludeLoaded)
            	{
					if (_fieldSupportPinList == null && _fieldSupportPinListId.IsLoaded)
					{
						_fieldSupportPinList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<SupportPinList>( SessionInstance, _fieldSupportPinListId );
					}
        		}
            	// IsServerObject is checked here instead of IsResourceObject, so a list that is
            	// not a server object is neither added nor recursed into.
            	if (_fieldSupportPinList != null && _fieldSupportPinList.IsServerObject)
            	{
            		// Dictionary.Add throws on a duplicate key, so an object reached twice keeps
            		// the level recorded first. Recursion still runs even when the entry already
            		// exists.
            		if (!dictServerObjects.ContainsKey(_fieldSupportPinList))
            		{
						dictServerObjects.Add(_fieldSupportPinList, nHierarchyLevel);
            		}
            		_fieldSupportPinList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
				if (_fieldProcessAttributes != null && !_fieldProcessAttributes.IsResourceObject)
            	{
            		_fieldProcessAttributes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldHeightMeasurementPoints != null && !_fieldHeightMeasurementPoints.IsResourceObject)
            	{
            		_fieldHeightMeasurementPoints.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldVacuumToolList != null && !_fieldVacuumToolList.IsResourceObject)
            	{
            		_fieldVacuumToolList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// Same lazy creation rule as for SupportPinList, applied to PlacementList after
				// the other children have been collected.
				if (!bOnlyIncludeLoaded)
            	{
					if (_fieldPlacementList == null && _fieldPlacementListId.IsLoaded)
					{
						_fieldPlacementList = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PlacementList>( SessionInstance, _fieldPlacementListId );
					}
        		}
            	if (_fieldPlacementList != null && _fieldPlacementList.IsServerObject)
            	{
            		if (!dictServerObjects.ContainsKey(_fieldPlacementList))
            		{
						dictServerObjects.Add(_fieldPlacementList, nHierarchyLevel);
            		}
            		_fieldPlacementList.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            	}
            	// The hook runs last, with the already incremented level, so anything it adds sits
            	// at the same depth as the children above.
            	OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
    		{
            	Logger.DoLog("BoardSide.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
        	}
		}
		
		/// <summary>
		/// Appends this object and its non-resource, non-named children to childObjects,
		/// recursively. SupportPinList and PlacementList are not visited here, and nothing is
		/// created lazily.
		/// </summary>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
			try
        	{
            	// This object is added before its children, giving a parent-first order. No
            	// duplicate check is made, so an object reached twice would appear twice in the
            	// list.
            	childObjects.Add(this);
				// Named objects are excluded along with resource objects, so their own sub-objects
				// are not added through this board side.
				if (_fieldBoardDIB != null && !_fieldBoardDIB.IsResourceObject && !_fieldBoardDIB.IsNamedObject)
            	{
            		_fieldBoardDIB.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldChildPanels != null && !_fieldChildPanels.IsResourceObject && !_fieldChildPanels.IsNamedObject)
            	{
            		_fieldChildPanels.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldFiducialList != null && !_fieldFiducialList.IsResourceObject && !_fieldFiducialList.IsNamedObject)
            	{
            		_fieldFiducialList.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldInkSpotList != null && !_fieldInkSpotList.IsResourceObject && !_fieldInkSpotList.IsNamedObject)
            	{
            		_fieldInkSpotList.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldBarcodes != null && !_fieldBarcodes.IsResourceObject && !_fieldBarcodes.IsNamedObject)
            	{
            		_fieldBarcodes.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldGerberData != null && !_fieldGerberData.IsResourceObject && !_fieldGerberData.IsNamedObject)
            	{
            		_fieldGerberData.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldProcessAttributes != null && !_fieldProcessAttributes.IsResourceObject && !_fieldProcessAttributes.IsNamedObject)
            	{
            		_fieldProcessAttributes.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldHeightMeasurementPoints != null && !_fieldHeightMeasurementPoints.IsResourceObject && !_fieldHeightMeasurementPoints.IsNamedObject)
            	{
            		_fieldHeightMeasurementPoints.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldVacuumToolList != null && !_fieldVacuumToolList.IsResourceObject && !_fieldVacuumToolList.IsNamedObject)
            	{
            		_fieldVacuumToolList.InternalGetChildSubObjects(childObjects);
				}
            	// The hook can append further objects after all children have been handled.
            	OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
    		{
            	Logger.DoLog("BoardSide.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
        	}
		}
    	
		/// <summary>
		/// Returns true if nOid is this object's OID, is reported by any child's own hierarchy
		/// check, or equals a child's OID. Unlike the search, this only inspects instances that
		/// already exist and never creates SupportPinList or PlacementList, so an id known only
		/// through an unresolved id field does not match.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
    	{
			try
        	{
            	// Comparing this object's own OID first ends the walk immediately, without
            	// touching any child.
            	if (OID == nOid)
            	{
            		return true;
            	}
				if (_fieldBoardDIB != null)
            	{
            		// The child's subtree is asked before its own OID is compared. Either result
            		// returns true, so the order only changes how far the walk goes.
            		if (_fieldBoardDIB.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldBoardDIB.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldChildPanels != null)
            	{
            		if (_fieldChildPanels.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldChildPanels.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldFiducialList != null)
            	{
            		if (_fieldFiducialList.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldFiducialList.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldInkSpotList != null)
            	{
            		if (_fieldInkSpotList.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldInkSpotList.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldBarcodes != null)
            	{
            		if (_fieldBarcodes.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldBarcodes.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldGerberData != null)
            	{
            		if (_fieldGerberData.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldGerberData.OID == nOid)
            		{
            			return true;
            		}
        		}
				// Only the instance field is consulted here, not _fieldSupportPinListId, so a list
				// that was never created is treated as absent.
				if (_fieldSupportPinList != null)
            	{
            		if (_fieldSupportPinList.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldSupportPinList.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldProcessAttributes != null)
            	{
            		if (_fieldProcessAttributes.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldProcessAttributes.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldHeightMeasurementPoints != null)
            	{
            		if (_fieldHeightMeasurementPoints.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldHeightMeasurementPoints.OID == nOid)
            		{
            			return true;
            		}
        		}
				if (_fieldVacuumToolList != null)
            	{
            		if (_fieldVacuumToolList.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldVacuumToolList.OID == nOid)
            		{
            			return true;
            		}
        		}
				// PlacementList is checked last among the children under the same rule: only an
				// existing instance counts.
				if (_fieldPlacementList != null)
            	{
            		if (_fieldPlacementList.InternalIsReferencedInHierarchy(nOid))
            		{
            			return true;
            		}
            		if (_fieldPlacementList.OID == nOid)
            		{
            			return true;
            		}
        		}
            	// When no child matches, the hook's answer decides the result.
            	return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
    		{
            	// Logged at Error level and rethrown, matching the other three methods, so a
            	// failure deep in a child surfaces once per level it passes through.
            	Logger.DoLog("BoardSide.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
        	}
		}
    }
}
