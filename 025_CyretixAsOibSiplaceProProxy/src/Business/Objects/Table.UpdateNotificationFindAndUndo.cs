using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class Table: ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
			foreach(NotificationUpdatePacket packetUpdate in notificationUpdate.Packets)
            {
                int version = packetUpdate.Version;
                // Each packet is matched by its property id. The version goes with the value so
                // the base class can decide whether the update applies.
                switch ((PropertyId) packetUpdate.PropertyId_Int)
                {
					case PropertyId.Table_OffsetX:
						// NewValue is unboxed to the exact field type. A packet carrying, say, a
						// boxed int for an offset would throw InvalidCastException here and stop
						// the remaining packets.
						SetVersionAndUpdate(PropertyId.Table_OffsetX, version, ref _fieldOffsetX, (double) packetUpdate.NewValue);
						break;
					case PropertyId.Table_OffsetY:
						SetVersionAndUpdate(PropertyId.Table_OffsetY, version, ref _fieldOffsetY, (double) packetUpdate.NewValue);
						break;
					case PropertyId.Table_OffsetZ:
						SetVersionAndUpdate(PropertyId.Table_OffsetZ, version, ref _fieldOffsetZ, (double) packetUpdate.NewValue);
						break;
					case PropertyId.Table_Frozen:
						SetVersionAndUpdate(PropertyId.Table_Frozen, version, ref _fieldFrozen, (bool) packetUpdate.NewValue);
						break;
					case PropertyId.Table_SplitLevel:
						SetVersionAndUpdate(PropertyId.Table_SplitLevel, version, ref _fieldSplitLevel, (int) packetUpdate.NewValue);
						break;
					case PropertyId.Table_TypeRef:
						// The type reference arrives as an OID, not as an object. Both the object
						// field and the id coupler are passed so they can be updated together.
						SetVersionAndUpdateReference(PropertyId.Table_TypeRef, version, ref _fieldType, _fieldTypeId, (int) packetUpdate.NewValue);
						break;
					default:
						// Property ids this class does not know are handed to the partial hook
						// rather than dropped.
						OnCustomProcessUpdateNotification(packetUpdate);
                        break;
                }
            }
        }

        /// <summary>
        /// Get the proxy object based on the specified OID.
        /// </summary>
        /// <param name="nOid">The OID to use to perform the search.</param>
        /// <returns>The proxy object with the corresonding OID if found.</returns>
        public override IObject FindObject(int nOid)
        {
            IObject oFoundObject = null;

            // Only the start message depends on debug logging. The result message in the finally
            // block is always written.
            if ( Logger.IsDebugEnabled )
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid,ToString());
            }
            try
            {
                oFoundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                // The exception is logged here and rethrown unchanged. The internal method has
                // already logged it once, so a failure produces two error entries.
                Logger.DoLog("Table.FindObject(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                // The finally block also runs after an exception. The result is still null then,
                // so a "did not find" line follows the error entry.
                if ( oFoundObject != null )
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}",nOid, oFoundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object" ,nOid, ToString());
                }
            }
            
            return oFoundObject;
        }

        /// <summary>
        /// Recursively search for the object with the specified OID
        /// </summary>
        /// <param name="nOid">The OID to look for.</param>
        /// <returns>The object found or <code>null</code> if no such object.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject oFoundObject = null;

            if ( Logger.IsDebugEnabled )
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString() );
            }
            try
            {
                oFoundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Table.FindObjectDeep(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                if ( oFoundObject != null )
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, oFoundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }

            return oFoundObject;
        }
    
        /// <summary>
        /// Recursively gets all child object that have outgoing references to other objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only objects already loaded will be included, otherwise objects will actually be loaded.</param>
        /// <param name="nHierarchyLevel">The hierarchical level that that this object resides at, set to zero to start with this object.</param>
        /// <param name="dictServerObjects">The collection child objects found.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging, because the finally block reads
            // its Count.
            if ( dictServerObjects == null )
            {
                throw new ArgumentNullException("dictServerObjects");
            }
            if ( Logger.IsDebugEnabled )
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString() );
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Table.GetChildServerObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                // The count covers the whole dictionary, including any entries it held before this
                // call, not only the objects added here.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }
    
        /// <summary>
        /// Recursively gets all child object that are not available via the API, 
        /// such as 'value-type' objects like BoardOffsetType, etc.  
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected up front so the recursive walk can add to it without checks.
            if ( childObjects == null )
            {
                throw new ArgumentNullException("childObjects");
            }

            // Unlike the other public wrappers, this one writes no start or result log, only an
            // error entry.
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Table.GetChildSubObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
        }
        
        /// <summary>
        /// Lookup the specified OID within the cache.  If an object with the specified OID is not found, 
        /// this method will return null without attempting to load the object from the the server.
        /// Use the 'optional' GetXXX methods to attempt an OID lookup in the cache first and then on the 
        /// server if not found.  Then use this method when you're sure the object is already loaded into the cache.
        /// </summary>
        /// <param name="nServerObjectId">The OID to lookup within the cache.</param>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject oFoundObject = null;

            if ( Logger.IsDebugEnabled )
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})",nServerObjectId,ToString());
            }
            try
            {
                // This only searches objects already in the cache, apart from the type, which may
                // be created from its coupler.
                oFoundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("Table.FindServerObject(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                if ( oFoundObject != null )
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}",nServerObjectId, oFoundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object",nServerObjectId,ToString());
                }
            }
            return oFoundObject;
        }

        /// <summary>
        /// Recursively iterate through this item's hierarchy of OIDs to determine of the 
        /// specified OID is used within this hierarchy.
        /// </summary>
        /// <param name="nOid">The OID to look for within its hierarchy.</param>
        /// <returns><code>true</code> if the OID is referenced, <code>false</code> otherwise.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // The flag stays false if the search throws, so the finally log shows false after the
            // error entry.
            bool bIsReferenced = false;
            if ( Logger.IsDebugEnabled )
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})",nOid,ToString());
            }
            try
            {
                // The search stops at the first match, so children later in the order are not
                // visited once one matches.
                bIsReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("Table.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}",nOid,bIsReferenced,ToString());
            }
            return bIsReferenced;
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read. The switch then decides how its
            // value is put back.
            UndoProperty property = operation[0];
            PropertyId propertyId = property.Id;
            object valueOriginal = property.Value;
            switch (propertyId)
            {
					case PropertyId.Table_OffsetX:
                            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + valueOriginal + "].", "Undo");
                            // Boxing the current value before overwriting it lets every case end
                            // the same way: the field takes the stored value and the stored value
                            // becomes the old field value.
                            object offsetXTemp = _fieldOffsetX;
                            // The stored value must be a boxed double. An unbox to double fails on
                            // null or on any other boxed numeric type.
                            _fieldOffsetX = (double) valueOriginal;
                            valueOriginal = offsetXTemp;
						break;
					case PropertyId.Table_OffsetY:
                            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + valueOriginal + "].", "Undo");
                            object offsetYTemp = _fieldOffsetY;
                            _fieldOffsetY = (double) valueOriginal;
                            valueOriginal = offsetYTemp;
						break;
					case PropertyId.Table_OffsetZ:
                            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + valueOriginal + "].", "Undo");
                            object offsetZTemp = _fieldOffsetZ;
                            _fieldOffsetZ = (double) valueOriginal;
                            valueOriginal = offsetZTemp;
						break;
					case PropertyId.Table_Frozen:
                            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFrozen + "] Orig Value = [" + valueOriginal + "].", "Undo");
                            object frozenTemp = _fieldFrozen;
                            _fieldFrozen = (bool) valueOriginal;
                            valueOriginal = frozenTemp;
						break;
					case PropertyId.Table_SplitLevel:
                            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSplitLevel + "] Orig Value = [" + valueOriginal + "].", "Undo");
                            object splitLevelTemp = _fieldSplitLevel;
                            _fieldSplitLevel = (int) valueOriginal;
                            valueOriginal = splitLevelTemp;
						break;
					case PropertyId.Table_TypeRef:
							Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldType + "] Orig Value = [" + valueOriginal + "].", "Undo");
							// For the type reference the object and its id coupler must change
							// together. Otherwise a later lookup by id would resolve the reference
							// to the old type.
							object typeTemp = _fieldType;
							_fieldType = (TableType) valueOriginal;
							if(_fieldType != null)
							{
                                _fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
                            }
							else
                            {
                                // A null type is stored as id 0 in the coupler, so a cleared
                                // reference stays cleared after undo.
                                _fieldTypeId.SetOID(0, SessionInstance);
                            }
							valueOriginal = typeTemp;
						break;
				default:
                        // Properties not handled here go to the partial hook, which returns the
                        // value to keep for the next swap.
                        valueOriginal = OnCustomUndo(propertyId, valueOriginal);
                    break;
            }

            // The swapped-out current value is written back into the undo entry, so applying the
            // same operation again restores the state undo just replaced and acts as redo.
            property.Value = valueOriginal;
        }

		/// <summary>
        /// Recursively search for the object with the specified OID
        /// </summary>
        /// <param name="nOid">The OID to look for.</param>
        /// <returns>The object found or <code>null</code> if no such object.</returns>
        public override IObject InternalFindObject(int nOid)
        {
			try
			{
				// Unlike the deep search, this checks only the table itself and its sub-objects.
				// It does not walk the reference members such as the type.
				if(OID == nOid)
				{
					return this;

				}				return InternalFindSubObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("Table.InternalFindObject(): Got exception!",Logger.LogLevel.Error,e);
				throw;
			}
		}

		/// <summary>
        /// Recursively search for the object with the specified OID
        /// </summary>
        /// <param name="nOid">The OID to look for.</param>
        /// <returns>The object found or <code>null</code> if no such object.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
			try
			{
				IObject oFoundObject = null;

				// The table's own OID is checked first, so searching for this table never walks
				// its children.
				if(OID == nOid)
				{
					return this;
				}

				// A member that is null is skipped entirely. Neither its subtree nor its OID is
				// checked.
				if(_fieldTrackAreas != null)
				{
					// Each child is searched through before its own OID is compared. A match
					// inside the child's subtree is therefore returned ahead of the child itself.
					oFoundObject = ((InternalIObject) _fieldTrackAreas).InternalFindObjectDeep(nOid);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}

					// The child's own OID is compared only after its subtree search returns null.
					if(((IObject) _fieldTrackAreas).OID == nOid)
					{
						return _fieldTrackAreas;
					}
				}

				if(_fieldComments != null)
				{
					oFoundObject = ((InternalIObject) _fieldComments).InternalFindObjectDeep(nOid);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}

					if(((IObject) _fieldComments).OID == nOid)
					{
						return _fieldComments;
					}
				}

				if(_fieldTrackInformations != null)
				{
					oFoundObject = ((InternalIObject) _fieldTrackInformations).InternalFindObjectDeep(nOid);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}

					if(((IObject) _fieldTrackInformations).OID == nOid)
					{
						return _fieldTrackInformations;
					}
				}

				if(_fieldExternalLinks != null)
				{
					oFoundObject = ((InternalIObject) _fieldExternalLinks).InternalFindObjectDeep(nOid);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}

					if(((IObject) _fieldExternalLinks).OID == nOid)
					{
						return _fieldExternalLinks;
					}
				}

				// The type is materialized from its coupler only when an id is loaded but no
				// object exists yet, so a deep search can create the type object as a side effect.
				if(_fieldType == null && _fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TableType>(SessionInstance, _fieldTypeId); 
				}

				if(_fieldType != null)
				{
					oFoundObject = ((InternalIObject) _fieldType).InternalFindObjectDeep(nOid);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}

					if(((IObject) _fieldType).OID == nOid)
					{
						return _fieldType;
					}
				}

				// When no member matches, the partial hook gets the last chance and its result,
				// possibly null, is returned.
				oFoundObject = OnInternalFindObjectDeep(nOid);
				return oFoundObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("Table.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.Error,e);
				throw;
			}
		}
	
        /// <summary>
        /// Lookup the specified OID within the cache.  If an object with the specified OID is not found, 
        /// this method will return null without attempting to load the object from the the server.
        /// Use the 'optional' GetXXX methods to attempt an OID lookup in the cache first and then on the 
        /// server if not found.  Then use this method when you're sure the object is already loaded into the cache.
        /// </summary>
        /// <param name="nServerObjectId">The OID to lookup within the cache.</param>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
			try
			{
				IObject oFoundObject = null;

				// Members are searched in a fixed order: track areas, comments, track
				// informations, external links, then the type.
				if(OID == nServerObjectId)
				{
					return this;

				}				if(_fieldTrackAreas != null)
				{
					oFoundObject = ((InternalIObject) _fieldTrackAreas).InternalFindServerObject(nServerObjectId);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}
				}
				if(_fieldComments != null)
				{
					oFoundObject = ((InternalIObject) _fieldComments).InternalFindServerObject(nServerObjectId);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}
				}
				if(_fieldTrackInformations != null)
				{
					oFoundObject = ((InternalIObject) _fieldTrackInformations).InternalFindServerObject(nServerObjectId);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}
				}
				if(_fieldExternalLinks != null)
				{
					oFoundObject = ((InternalIObject) _fieldExternalLinks).InternalFindServerObject(nServerObjectId);
					if(oFoundObject != null)
					{
						return oFoundObject;
					}
				}
				// The type is matched by the coupler's OID without descending into it. It is
				// created from the coupler on a match, so the returned object is never null here.
				if(_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					if(_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TableType>(SessionInstance, _fieldTypeId); 
					}
					// This log is written on every hit, not only when debug logging is enabled.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}

				oFoundObject = OnInternalFindServerObject(nServerObjectId);
				return oFoundObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("Table.InternalFindServerObject(): Got exception!",Logger.LogLevel.Error,e);
				throw;
			}
		}

		/// <summary>
        /// Recursively gets all child object that have outgoing references to other objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only objects already loaded will be included, otherwise objects will actually be loaded.</param>
        /// <param name="nHierarchyLevel">The hierarchical level that that this object resides at, set to zero to start with this object.</param>
        /// <param name="dictServerObjects">The collection child objects found.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
			try
			{
				// The level is raised before the children are visited, so a call made with 0 for
				// this table passes 1 to each of its children.
				nHierarchyLevel++;
				// Resource objects are skipped and their subtrees are not collected.
				if(_fieldTrackAreas != null && !((IObject) _fieldTrackAreas).IsResourceObject )
				{
					((InternalIObject) _fieldTrackAreas).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if(_fieldComments != null && !((IObject) _fieldComments).IsResourceObject )
				{
					((InternalIObject) _fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if(_fieldTrackInformations != null && !((IObject) _fieldTrackInformations).IsResourceObject )
				{
					((InternalIObject) _fieldTrackInformations).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if(_fieldExternalLinks != null && !((IObject) _fieldExternalLinks).IsResourceObject )
				{
					((InternalIObject) _fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// Only an already materialized type is walked. A type known only by id in the
				// coupler is not loaded here.
				if(_fieldType != null && !((IObject) _fieldType).IsResourceObject )
				{
					((InternalIObject) _fieldType).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("Table.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.Error,e);
				throw;
			}
		}
    
        /// <summary>
        /// Recursively gets all child object that are not available via the API, 
        /// such as 'value-type' objects like BoardOffsetType, etc.  
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
				// Sub-object collection skips both resource objects and named objects. Only
				// unnamed value-like children are gathered.
				if(_fieldTrackAreas != null && !((IObject) _fieldTrackAreas).IsResourceObject && !((IObject) _fieldTrackAreas).IsNamedObject )
				{
					((InternalIObject) _fieldTrackAreas).InternalGetChildSubObjects(childObjects);
				}

				if(_fieldComments != null && !((IObject) _fieldComments).IsResourceObject && !((IObject) _fieldComments).IsNamedObject )
				{
					((InternalIObject) _fieldComments).InternalGetChildSubObjects(childObjects);
				}

				if(_fieldTrackInformations != null && !((IObject) _fieldTrackInformations).IsResourceObject && !((IObject) _fieldTrackInformations).IsNamedObject )
				{
					((InternalIObject) _fieldTrackInformations).InternalGetChildSubObjects(childObjects);
				}

				if(_fieldExternalLinks != null && !((IObject) _fieldExternalLinks).IsResourceObject && !((IObject) _fieldExternalLinks).IsNamedObject )
				{
					((InternalIObject) _fieldExternalLinks).InternalGetChildSubObjects(childObjects);
				}

                if(_fieldType != null && !((IObject) _fieldType).IsResourceObject && !((IObject) _fieldType).IsNamedObject )
				{
					((InternalIObject) _fieldType).InternalGetChildSubObjects(childObjects);
				}

				// The hook runs after the built-in members, so anything it adds follows them in
				// the list.
				OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("Table.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.Error,e);
                throw;
            }
        }

		/// <summary>
        /// Recursively iterate through this item's hierarchy of OIDs to determine of the 
        /// specified OID is used within this hierarchy.
        /// </summary>
        /// <param name="nOid">The OID to look for within its hierarchy.</param>
        /// <returns><code>true</code> if the OID is referenced, <code>false</code> otherwise.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
			try
			{
                if(OID == nOid)
                {
                    return true;
                }

				// A member counts if its subtree or its own OID matches. The subtree is asked
				// first.
				if(_fieldTrackAreas != null )
                {
	                if(((InternalIObject) _fieldTrackAreas).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if(((IObject) _fieldTrackAreas).OID == nOid)
                    {
                        return true;
                    }
                }

				if(_fieldComments != null )
                {
	                if(((InternalIObject) _fieldComments).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if(((IObject) _fieldComments).OID == nOid)
                    {
                        return true;
                    }
                }

				if(_fieldTrackInformations != null )
                {
	                if(((InternalIObject) _fieldTrackInformations).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if(((IObject) _fieldTrackInformations).OID == nOid)
                    {
                        return true;
                    }
                }

				if(_fieldExternalLinks != null )
                {
	                if(((InternalIObject) _fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if(((IObject) _fieldExternalLinks).OID == nOid)
                    {
                        return true;
                    }
                }

                // The type is only considered when its object is already present. A reference held
                // only as an id in the coupler is not found here.
                if(_fieldType != null)
                {
                    if(((InternalIObject) _fieldType).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if(((IObject) _fieldType).OID == nOid)
                    {
                        return true;
                    }
                }

                // With no match in the members, the answer comes from the partial hook.
                return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("Table.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error,e);
				throw;
			}
		}
    }
}
