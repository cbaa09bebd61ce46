/*
 * Reverses single property edits on a station setup and walks its child objects to find them or to
 * collect them. Undo swaps the field's current value with the value stored in the undo property,
 * so running the same operation again swaps them back. Each traversal visits children in a fixed
 * order: StationLocations, VisionSystem, BarcodeSystem, PlacingAreas, StationConveyorSystemSetup.
 * The PCB camera reference is followed only by the deep and server-object searches, and is loaded
 * lazily from its coupler id. Every traversal ends by calling an On… hook so the other part of the
 * partial class can extend it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	/************************************************
	* Begin Object/Class Definition: StationSetup
	************************************************/
	public sealed partial class StationSetup : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
	{
		
		/// <summary>
		/// Public entry point for the server-object search. It delegates to
		/// InternalFindServerObject and adds logging around the call.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId) 
		{
			IObject objFound = null;
			
			// Only the start message is guarded by the debug check. The result messages in the
			// finally block are written on every call.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationSetup[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try {
				// The finally block runs even when this call throws. objFound is then still null,
				// so an exception is also followed by the "did not find Object" message.
				objFound = InternalFindServerObject(nServerObjectId);
			} catch(Exception e){
				Logger.DoLog("StationSetup.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				// A bare throw keeps the original stack trace after the error has been logged.
				throw;
			} finally{
				if(objFound != null){
					Logger.DoLog("StationSetup[{2}].FindServerObject({0}) found object type: {1}",  nServerObjectId, objFound.GetType().Name, OID);
				} else {
					Logger.DoLog("StationSetup[{1}].FindServerObject({0}) did not find Object",  nServerObjectId, OID);
				}
			}

			return objFound;
		}
		
		/// <summary>
		/// Delegates to InternalIsReferencedInHierarchy and always logs the outcome. If the call
		/// throws, the finally block logs false before the exception propagates.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid) 
		{
			bool bFound = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationSetup[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try {
				bFound = InternalIsReferencedInHierarchy(nOid);
			} catch(Exception e){
				Logger.DoLog("StationSetup.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			} finally { 
				Logger.DoLog("StationSetup[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bFound, OID);
			}
			
			return bFound;	
		}
		
		/// <summary>
		/// Applies only the first property of the operation, operation[0]. The value held in the
		/// undo property becomes the field value, and the field's previous value is written back
		/// into the property. For example, if _fieldEndOfCluster is true and the stored value is
		/// false, the field becomes false and the property now holds true, ready for a redo.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty prop = operation[0];
			
			PropertyId ulPropId = prop.Id;
			
			//Store the original value (as the object will be different) so we can store it as the new undo value later
			Object origValue = prop.Value;
			
			
			switch (ulPropId)
			{
			
			 
			case PropertyId.StationSetup_VisionSystem: 
				
				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldVisionSystem + "] Orig Value = [" + origValue + "].", "Undo");
				
				// VisionSystem is an owned sub-object. The outgoing instance is detached from the
				// sub-object cache and its parent only when the restored value is a different
				// instance. If it is the same object, it stays attached and is simply
				// re-registered below.
				if ( _fieldVisionSystem != null && (!ReferenceEquals(_fieldVisionSystem, (VisionSystem)origValue)) )
				{
					//A different value has been provided, so update the original value sub-object cache and parentage.
					_fieldVisionSystem.RemoveFromSubObjectCacheAndSetParentNull();
				}

				VisionSystem tmpVisionSystem = _fieldVisionSystem;
				_fieldVisionSystem = (VisionSystem)origValue;

				
				// The restored sub-object is re-parented to this setup and added to the server
				// object's sub-object cache. A null restored value leaves the field empty with
				// nothing to attach.
				if ( _fieldVisionSystem != null ) 
				{
					_fieldVisionSystem.SetParent(this, false);
					_fieldVisionSystem.AddToServerObjectSubObjectCache(this);
				}

				origValue = tmpVisionSystem;
				break;
			case PropertyId.StationSetup_PCBCameraRef: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldPCBCamera + "] Orig Value = [" + origValue + "].", "Undo");
				
 				// The PCB camera is a reference, not an owned child, so there is no parent or
 				// cache handling. Instead the coupler id is kept in step with the field: it gets
 				// the camera's OID, or 0 when the restored value is null.
 				CameraType tmpPCBCamera = _fieldPCBCamera;
 				_fieldPCBCamera = (CameraType)origValue;
 				if (_fieldPCBCamera != null)
 				{
 					this._fieldPCBCameraId.SetOID(_fieldPCBCamera.OID, SessionInstance);
 				}
 				else
 				{
 					this._fieldPCBCameraId.SetOID(0, SessionInstance);
 				}
 				
 				origValue = tmpPCBCamera;
 				break;
			case PropertyId.StationSetup_EndOfCluster: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldEndOfCluster + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpEndOfCluster = _fieldEndOfCluster;
				// This is an unboxing cast. It throws InvalidCastException if the stored value is
				// null or is not a boxed bool, and the same applies to the other value-type cases.
				_fieldEndOfCluster = (bool)origValue;
				
				origValue = tmpEndOfCluster;
				break;
			case PropertyId.StationSetup_BarcodeSystem: 
				
				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldBarcodeSystem + "] Orig Value = [" + origValue + "].", "Undo");
				
				// Same detach rule as VisionSystem. The current scanner is released only when a
				// different instance is being restored.
				if ( _fieldBarcodeSystem != null && (!ReferenceEquals(_fieldBarcodeSystem, (Scanner)origValue)) )
				{
					//A different value has been provided, so update the original value sub-object cache and parentage.
					_fieldBarcodeSystem.RemoveFromSubObjectCacheAndSetParentNull();
				}

				Scanner tmpBarcodeSystem = _fieldBarcodeSystem;
				_fieldBarcodeSystem = (Scanner)origValue;

				
				// Attaches the restored scanner to this setup and registers it in the sub-object
				// cache, mirroring the VisionSystem case.
				if ( _fieldBarcodeSystem != null ) 
				{
					_fieldBarcodeSystem.SetParent(this, false);
					_fieldBarcodeSystem.AddToServerObjectSubObjectCache(this);
				}

				origValue = tmpBarcodeSystem;
				break;
			case PropertyId.StationSetup_WhisperDownTheMachine: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldWhisperDownTheMachine + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpWhisperDownTheMachine = _fieldWhisperDownTheMachine;
				_fieldWhisperDownTheMachine = (bool)origValue;
				
				origValue = tmpWhisperDownTheMachine;
				break;
			case PropertyId.StationSetup_SlowConveyorMode: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldSlowConveyorMode + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpSlowConveyorMode = _fieldSlowConveyorMode;
				_fieldSlowConveyorMode = (bool)origValue;
				
				origValue = tmpSlowConveyorMode;
				break;
			case PropertyId.StationSetup_OmitStation: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldOmitStation + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpOmitStation = _fieldOmitStation;
				_fieldOmitStation = (bool)origValue;
				
				origValue = tmpOmitStation;
				break;
			case PropertyId.StationSetup_HeavyBoardConveyorMode: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldHeavyBoardConveyorMode + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpHeavyBoardConveyorMode = _fieldHeavyBoardConveyorMode;
				_fieldHeavyBoardConveyorMode = (bool)origValue;
				
				origValue = tmpHeavyBoardConveyorMode;
				break;
			case PropertyId.StationSetup_SoftwareVersion: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldSoftwareVersion + "] Orig Value = [" + origValue + "].", "Undo");

				String tmpSoftwareVersion = _fieldSoftwareVersion;
				// A string is a reference type, so a null stored value is accepted here. The field
				// simply becomes null.
				_fieldSoftwareVersion = (String)origValue;
				
				origValue = tmpSoftwareVersion;
				break;
			case PropertyId.StationSetup_ArbitrarySetupMode: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldArbitrarySetupMode + "] Orig Value = [" + origValue + "].", "Undo");

				 // Unboxing to an enum succeeds only if the boxed value is that enum or its
				 // underlying integral type.
				 ArbitrarySetupMode tmpArbitrarySetupMode = _fieldArbitrarySetupMode;
				_fieldArbitrarySetupMode = (ArbitrarySetupMode)origValue;
				
				origValue = tmpArbitrarySetupMode;
				break;
			case PropertyId.StationSetup_IsSupportPinModuleActive: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldIsSupportPinModuleActive + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpIsSupportPinModuleActive = _fieldIsSupportPinModuleActive;
				_fieldIsSupportPinModuleActive = (bool)origValue;
				
				origValue = tmpIsSupportPinModuleActive;
				break;
			case PropertyId.StationSetup_PlacementDistributionMode: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldPlacementDistributionMode + "] Orig Value = [" + origValue + "].", "Undo");

				 ComponentPlacementDistributionMode tmpPlacementDistributionMode = _fieldPlacementDistributionMode;
				_fieldPlacementDistributionMode = (ComponentPlacementDistributionMode)origValue;
				
				origValue = tmpPlacementDistributionMode;
				break;
			case PropertyId.StationSetup_PrePickMode: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldPrePickMode + "] Orig Value = [" + origValue + "].", "Undo");

				 StationPrePickMode tmpPrePickMode = _fieldPrePickMode;
				_fieldPrePickMode = (StationPrePickMode)origValue;
				
				origValue = tmpPrePickMode;
				break;
			case PropertyId.StationSetup_ActivatePeriodicFiducialMeasurement: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldActivatePeriodicFiducialMeasurement + "] Orig Value = [" + origValue + "].", "Undo");

				bool tmpActivatePeriodicFiducialMeasurement = _fieldActivatePeriodicFiducialMeasurement;
				_fieldActivatePeriodicFiducialMeasurement = (bool)origValue;
				
				origValue = tmpActivatePeriodicFiducialMeasurement;
				break;
			case PropertyId.StationSetup_StationTopologyConfiguration: 
				
 				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ulPropId + "] Value ] [" + _fieldStationTopologyConfiguration + "] Orig Value = [" + origValue + "].", "Undo");

				 StationTopologyConfiguration tmpStationTopologyConfiguration = _fieldStationTopologyConfiguration;
				_fieldStationTopologyConfiguration = (StationTopologyConfiguration)origValue;
				
				origValue = tmpStationTopologyConfiguration;
				break;

			default: 
				// Property ids not handled above go to OnCustomUndo. Its return value is written
				// back as the new undo value, so it must follow the same swap contract.
				origValue = OnCustomUndo(ulPropId, origValue);
			break;	
		      
		    }
			// Writing the previous value back is what lets the same UndoOperation act as the redo.
			prop.Value = origValue;
		      
		}
		
		/// <summary>
		/// This function searches for the object instance with id "nOid" below the current object.
		/// 
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject InternalFindObject(int nOid)
		{
			try {
				// The object matches itself before any child is searched.
				if ( OID == nOid )
				{
					return this;
				}

				IObject objFound = null;

				if (_fieldStationLocations != null)
				{
					// A child's subtree is searched first, and the child's own OID is checked only
					// when that search returns null. The first match in field order wins, so an
					// earlier child shadows a later one that holds the same OID. The PCB camera is
					// not searched here.
					objFound = _fieldStationLocations.InternalFindObject(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldStationLocations.OID == nOid) {
						return _fieldStationLocations;
					}
				}

				if (_fieldVisionSystem != null)
				{
					objFound = _fieldVisionSystem.InternalFindObject(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldVisionSystem.OID == nOid) {
						return _fieldVisionSystem;
					}
				}

				if (_fieldBarcodeSystem != null)
				{
					objFound = _fieldBarcodeSystem.InternalFindObject(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldBarcodeSystem.OID == nOid) {
						return _fieldBarcodeSystem;
					}
				}

				if (_fieldPlacingAreas != null)
				{
					objFound = _fieldPlacingAreas.InternalFindObject(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldPlacingAreas.OID == nOid) {
						return _fieldPlacingAreas;
					}
				}

				if (_fieldStationConveyorSystemSetup != null)
				{
					objFound = _fieldStationConveyorSystemSetup.InternalFindObject(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldStationConveyorSystemSetup.OID == nOid) {
						return _fieldStationConveyorSystemSetup;
					}
				}

				// The hook's result is returned as is, so null from the hook means not found.
				objFound = OnInternalFindObject(nOid);

				return objFound;
			} catch(Exception e){
				Logger.DoLog("StationSetup.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Same order and matching rules as InternalFindObject. In addition, this search follows
		/// the PCB camera reference between VisionSystem and BarcodeSystem.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try{
				IObject objFound = null;

				//Check if we are the object to be found 
				if (OID == nOid)
				{
					return this;
				}

				if (_fieldStationLocations != null)
				{
					objFound = _fieldStationLocations.InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldStationLocations.OID == nOid) {
						return _fieldStationLocations;
					}
				}

				if (_fieldVisionSystem != null)
				{
					objFound = _fieldVisionSystem.InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldVisionSystem.OID == nOid) {
						return _fieldVisionSystem;
					}
				}

				// -- Loaded object, so resolve it ------------------
				if (_fieldPCBCamera == null && this._fieldPCBCameraId.IsLoaded) 
				{
					_fieldPCBCamera = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CameraType>(SessionInstance, _fieldPCBCameraId);
				} 

				if (_fieldPCBCamera != null)
				{
					// The camera's subtree is searched before its own OID is compared, just like
					// the owned children.
					objFound = _fieldPCBCamera.InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldPCBCamera.OID == nOid) {
						return _fieldPCBCamera;
					}
				}

				if (_fieldBarcodeSystem != null)
				{
					objFound = _fieldBarcodeSystem.InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldBarcodeSystem.OID == nOid) {
						return _fieldBarcodeSystem;
					}
				}

				if (_fieldPlacingAreas != null)
				{
					objFound = _fieldPlacingAreas.InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldPlacingAreas.OID == nOid) {
						return _fieldPlacingAreas;
					}
				}

				if (_fieldStationConveyorSystemSetup != null)
				{
					objFound = _fieldStationConveyorSystemSetup.InternalFindObjectDeep(nOid);
					if (objFound != null) {
						return objFound;
					}

					if (_fieldStationConveyorSystemSetup.OID == nOid) {
						return _fieldStationConveyorSystemSetup;
					}
				}

				objFound = OnInternalFindObjectDeep(nOid);

				return objFound;
			} catch(Exception e){
				Logger.DoLog("StationSetup.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Unlike the OID searches, this one does not test the setup's own id. Only children and
		/// the hook can match.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try {
				IObject objFound = null;

				if (_fieldStationLocations != null)
				{
					objFound = _fieldStationLocations.InternalFindServerObject(nServerObjectId);
					if (objFound != null) {
						return objFound;
					}
				}

				if (_fieldVisionSystem != null)
				{
					objFound = _fieldVisionSystem.InternalFindServerObject(nServerObjectId);
					if (objFound != null) {
						return objFound;
					}
				}

				// The camera is matched by the coupler's OID alone, without recursing into the
				// camera. The instance is created on demand only when the id matches.
				if (_fieldPCBCameraId.IsLoaded && _fieldPCBCameraId.OID == nServerObjectId) {
					if (_fieldPCBCamera == null) {
						_fieldPCBCamera = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CameraType>(SessionInstance, _fieldPCBCameraId);
					}

					// The first placeholder receives the searched id and the second the resolved
					// camera's object type.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldPCBCamera.ObjectType);

					return _fieldPCBCamera;
				}

				if (_fieldBarcodeSystem != null)
				{
					objFound = _fieldBarcodeSystem.InternalFindServerObject(nServerObjectId);
					if (objFound != null) {
						return objFound;
					}
				}

				if (_fieldPlacingAreas != null)
				{
					objFound = _fieldPlacingAreas.InternalFindServerObject(nServerObjectId);
					if (objFound != null) {
						return objFound;
					}
				}

				if (_fieldStationConveyorSystemSetup != null)
				{
					objFound = _fieldStationConveyorSystemSetup.InternalFindServerObject(nServerObjectId);
					if (objFound != null) {
						return objFound;
					}
				}

				// The hook is consulted only after every built-in child has returned null.
				objFound = OnInternalFindServerObject(nServerObjectId);

				return objFound;
			} catch(Exception e){
				Logger.DoLog("StationSetup.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Used internally to add the current objects server objects to the server object list.
		/// 
		/// The actual depth of the object tree visited is controlled by the parameters.
		/// The hierarchyLevel increases by 1 as each child object is visited. So you can have complete
		/// control over the object tree to visit.
		/// 
		/// </summary>
		/// <param name="bOnlyIncludeLoaded"> Indicates if you only want proxies which have already been loaded. If false, all
		/// proxy objects in the object tree of the object are visited and added to the dictionary
		/// </param>
		/// <param name="nHierarchyLevel"> The current hierarchy depth level.</param>
		/// <param name="dictServerObjects"> The dictionary to add the server objects to.</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, 
				Dictionary<ServerObjectBase, int> dictServerObjects) 
		{
			try {
				// Children receive the parent's level plus one. For example, a call with level 0
				// passes level 1 to each child, and grandchildren get level 2 through the
				// children's own increment.
				nHierarchyLevel++; //increment to indicate 1 level lower

				// Resource objects are skipped together with their whole subtree. This method adds
				// nothing to the dictionary itself, so entries come from the children and the
				// hook. The PCB camera is not visited here.
				if (_fieldStationLocations != null && !_fieldStationLocations.IsResourceObject) {
					_fieldStationLocations.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldVisionSystem != null && !_fieldVisionSystem.IsResourceObject) {
					_fieldVisionSystem.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldBarcodeSystem != null && !_fieldBarcodeSystem.IsResourceObject) {
					_fieldBarcodeSystem.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldPlacingAreas != null && !_fieldPlacingAreas.IsResourceObject) {
					_fieldPlacingAreas.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldStationConveyorSystemSetup != null && !_fieldStationConveyorSystemSetup.IsResourceObject) {
					_fieldStationConveyorSystemSetup.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// The hook receives the already incremented level, the same level the children
				// got.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch(Exception e){
				Logger.DoLog("StationSetup.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Used internally to retrieve the current objects child objects that are not resource or named objects.
		/// </summary>
		/// <param name="childObjects">The list to populate with child sub-objects</param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try {
				// The list is filled in pre-order: this setup first, then each eligible child's
				// subtree in field order. For example, with only VisionSystem eligible, the list
				// holds this setup, then VisionSystem, then its own sub-objects.
				childObjects.Add(this);

				// A child is descended into only if it is neither a resource object nor a named
				// object. A skipped child contributes none of its descendants either.
				if (_fieldStationLocations != null && !_fieldStationLocations.IsResourceObject && !_fieldStationLocations.IsNamedObject) {
					_fieldStationLocations.InternalGetChildSubObjects(childObjects);
				}

				if (_fieldVisionSystem != null && !_fieldVisionSystem.IsResourceObject && !_fieldVisionSystem.IsNamedObject) {
					_fieldVisionSystem.InternalGetChildSubObjects(childObjects);
				}

				if (_fieldBarcodeSystem != null && !_fieldBarcodeSystem.IsResourceObject && !_fieldBarcodeSystem.IsNamedObject) {
					_fieldBarcodeSystem.InternalGetChildSubObjects(childObjects);
				}

				if (_fieldPlacingAreas != null && !_fieldPlacingAreas.IsResourceObject && !_fieldPlacingAreas.IsNamedObject) {
					_fieldPlacingAreas.InternalGetChildSubObjects(childObjects);
				}

				if (_fieldStationConveyorSystemSetup != null && !_fieldStationConveyorSystemSetup.IsResourceObject && !_fieldStationConveyorSystemSetup.IsNamedObject) {
					_fieldStationConveyorSystemSetup.InternalGetChildSubObjects(childObjects);
				}

				// The hook runs last, so anything it adds comes after all built-in children in the
				// list.
				OnInternalGetChildSubObjects(childObjects);
			} catch(Exception e){
				Logger.DoLog("StationSetup.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
	} /* End Class Definition - StationSetup*/
	
} /*End Namespace Definition*/
