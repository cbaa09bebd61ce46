/*
 * Implements the tree-walking operations of a component shape: finding an object by OID at one
 * level or in depth, finding by server object id, collecting child server objects and child
 * sub-objects, and testing whether an OID occurs in the hierarchy. Every method visits the same
 * child fields in the same fixed order, skips null ones, and ends by calling a matching On...
 * hook. The barcode fiducial type is held both as an object field and as an id; some walks create
 * the object from that id through ObjectInstanceHelper and store it in the field, so later calls
 * reuse it. Each method logs any exception at error level and rethrows it.
 */
using System;


using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

//AUTO-USINGS-START
using System.Collections.Generic;
//AUTO-USINGS-END

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// ComponentShape
	/// </summary>
	public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase
	{
	#region IObject implementations

		/// <summary> 
		/// One-level search for a given OID
		/// </summary>
		/// <param name="nOid">OID to search for</param>
		/// <returns>Found interface or null</returns>
		#region InternalFindObject()
		public override IObject InternalFindObject(int nOid)
		{
			// Checks only this object itself and then leaves the rest of the one-level search to
			// InternalFindSubObject, so nothing deeper than the sub-objects is walked here.
			try
			{
				// The own OID is tested first, so a search for this object's OID returns it
				// without touching any child.
				if (this.OID == nOid)
				{
					return this;
				}

				return InternalFindSubObject(nOid);
			}
			catch (Exception exc)
			{
				// The plain throw rethrows the same exception with its stack trace, so callers
				// still see the original failure after it has been logged.
				Logger.DoLog(string.Format("ComponentShape.InternalFindObject(): Got exception!"), Logger.LogLevel.ERROR, exc);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Depth-first search for given OID in the object hierarchy of the parent
		/// </summary>
		/// <param name="nOid">OID to search for</param>
		/// <returns>Found interface or null</returns>
		#region InternalFindObjectDeep()
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				// Reused for each child field in turn; null means nothing has matched so far, and
				// the first non-null result ends the search.
				IObject objFound = null;

				if (this.OID == nOid)
				{
					return this;
				}

				// For every child field the child's subtree is searched first and the child's own
				// OID compared second. The order of the fields sets precedence: if two children
				// could both yield the same OID, the one tested earlier wins.
				if (null != _fieldDIPF)
				{
					objFound = _fieldDIPF.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					// Comparing the child's own OID after its subtree search returns a direct
					// match even where the child's own search does not test itself.
					if (_fieldDIPF.OID == nOid)
					{
						return _fieldDIPF;
					}
				}

				if (null != _fieldReserveTypes)
				{
					objFound = _fieldReserveTypes.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldReserveTypes.OID == nOid)
					{
						return _fieldReserveTypes;
					}
				}

				if (null != _fieldNozzleCameraRel)
				{
					objFound = _fieldNozzleCameraRel.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldNozzleCameraRel.OID == nOid)
					{
						return _fieldNozzleCameraRel;
					}
				}

				if (null != _fieldMTCAccel)
				{
					objFound = _fieldMTCAccel.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldMTCAccel.OID == nOid)
					{
						return _fieldMTCAccel;
					}
				}

				if (null != _fieldDipHandlingInfo)
				{
					objFound = _fieldDipHandlingInfo.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldDipHandlingInfo.OID == nOid)
					{
						return _fieldDipHandlingInfo;
					}
				}

				if (null != _fieldDefaultReserveType)
				{
					// The default reserve type is called through InternalIObject to reach its
					// internal search method; if the cast gives null, the call throws and the
					// catch block logs and rethrows.
					objFound = (_fieldDefaultReserveType as InternalIObject).InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldDefaultReserveType.OID == nOid)
					{
						return _fieldDefaultReserveType;
					}
				}

				if (null != _fieldComments)
				{
					objFound = _fieldComments.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldComments.OID == nOid)
					{
						return _fieldComments;
					}
				}

				if (null != _fieldGlueHandlingInfo)
				{
					objFound = _fieldGlueHandlingInfo.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldGlueHandlingInfo.OID == nOid)
					{
						return _fieldGlueHandlingInfo;
					}
				}

				if (null != _fieldExternalLinks)
				{
					objFound = _fieldExternalLinks.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldExternalLinks.OID == nOid)
					{
						return _fieldExternalLinks;
					}
				}

				// When only the id is loaded, the fiducial type object is fetched or created for
				// the session and kept in the field. A deep search can therefore change this
				// object's state, and the next call finds the field already set.
				if (null == _fieldBarcodeFiducialType && _fieldBarcodeFiducialTypeId.IsLoaded)
				{
					_fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(this.SessionInstance, _fieldBarcodeFiducialTypeId);
				}

				if (null != _fieldBarcodeFiducialType)
				{
					objFound = _fieldBarcodeFiducialType.InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldBarcodeFiducialType.OID == nOid)
					{
						return _fieldBarcodeFiducialType;
					}
				}

				if (null != _fieldDefaultFeederType)
				{
					// Like the default reserve type, the default feeder type is reached through
					// InternalIObject; its own OID is compared after its subtree, as for the other
					// fields.
					objFound = (_fieldDefaultFeederType as InternalIObject).InternalFindObjectDeep(nOid);
					if (null != objFound)
					{
						return objFound;
					}
					if (_fieldDefaultFeederType.OID == nOid)
					{
						return _fieldDefaultFeederType;
					}
				}

				// No child field matched; the hook gets the last chance, and its result, which may
				// be null, is returned unchanged.
				objFound = OnInternalFindObjectDeep(nOid);
				return objFound;
			}
			catch (Exception exc)
			{
				Logger.DoLog(string.Format("ComponentShape.InternalFindObjectDeep(): Got exception!"), Logger.LogLevel.ERROR, exc);
				throw;
			}
		}
		#endregion

		/// <summary> 
		/// Depth-first search for given server OID in the object hierarchy of the parent
		/// </summary>
		/// <param name="nServerObjectId">Server OID to search for</param>
		/// <returns>Found interface or null</returns>
		#region InternalFindServerObject()
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject objFound = null;

				// The server object id is compared with this object's OID, so OID and server
				// object id are treated as the same number here.
				if (this.OID == nServerObjectId)
				{
					return this;
				}

				// Unlike the deep search, a child's own OID is not compared after the call; a
				// match on a child itself has to come from that child's InternalFindServerObject.
				if (null != _fieldDIPF)
				{
					objFound = _fieldDIPF.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldReserveTypes)
				{
					objFound = _fieldReserveTypes.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldNozzleCameraRel)
				{
					objFound = _fieldNozzleCameraRel.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldMTCAccel)
				{
					objFound = _fieldMTCAccel.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldDipHandlingInfo)
				{
					objFound = _fieldDipHandlingInfo.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldDefaultReserveType)
				{
					objFound = (_fieldDefaultReserveType as InternalIObject).InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldComments)
				{
					objFound = _fieldComments.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldGlueHandlingInfo)
				{
					objFound = _fieldGlueHandlingInfo.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				if (null != _fieldExternalLinks)
				{
					objFound = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				// The barcode fiducial type is matched by the OID held in its id, without
				// searching its subtree. The object is created from the id only when that id
				// matches, and is then returned directly. If the id is not loaded, this field is
				// skipped even when the object is already set.
				if (_fieldBarcodeFiducialTypeId.IsLoaded && _fieldBarcodeFiducialTypeId.OID == nServerObjectId)
				{
					if (null == _fieldBarcodeFiducialType)
					{
						_fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(this.SessionInstance, _fieldBarcodeFiducialTypeId);
					}

					// Records which server id was searched and the type of the object found.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldBarcodeFiducialType.ObjectType);
					return _fieldBarcodeFiducialType;
				}

				if (null != _fieldDefaultFeederType)
				{
					objFound = (_fieldDefaultFeederType as InternalIObject).InternalFindServerObject(nServerObjectId);
					if (null != objFound)
					{
						return objFound;
					}
				}

				// Every child field has been tried; the hook's answer, possibly null, becomes the
				// result.
				objFound = OnInternalFindServerObject(nServerObjectId);
				return objFound;
			}
			catch (Exception exc)
			{
				Logger.DoLog(string.Format("ComponentShape.InternalFindServerObject(): Got exception!"), Logger.LogLevel.ERROR, exc);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Gather all server objects that are children of the given object
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">since xxx service side lazy-loading is not supported. But if this flag is set only objects will be fetched that are currently loaded into the system!</param>
		/// <param name="nHierarchyLevel">hierarchy level of the object object that was passed into this method first</param>
		/// <param name="dictServerObjects">dictionary of all children</param>
		#region InternalGetChildServerObjects()
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Raised once, so every child reached from here is recorded one level below the
				// caller; called with 0, the barcode fiducial type is added with level 1. The int
				// is passed by value, so the caller's own level does not change.
				nHierarchyLevel++;

				// A resource child is skipped together with its subtree. Other children are not
				// added to the dictionary here; they only get the chance to add their own children
				// at the raised level.
				if (null != _fieldDIPF && !_fieldDIPF.IsResourceObject)
				{
					_fieldDIPF.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldReserveTypes && !_fieldReserveTypes.IsResourceObject)
				{
					_fieldReserveTypes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldNozzleCameraRel && !_fieldNozzleCameraRel.IsResourceObject)
				{
					_fieldNozzleCameraRel.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldMTCAccel && !_fieldMTCAccel.IsResourceObject)
				{
					_fieldMTCAccel.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldDipHandlingInfo && !_fieldDipHandlingInfo.IsResourceObject)
				{
					_fieldDipHandlingInfo.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// The default reserve type is walked through InternalIObject, with the same
				// resource filter as the other children.
				if (null != _fieldDefaultReserveType && !_fieldDefaultReserveType.IsResourceObject)
				{
					(_fieldDefaultReserveType as InternalIObject).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldComments && !_fieldComments.IsResourceObject)
				{
					_fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldGlueHandlingInfo && !_fieldGlueHandlingInfo.IsResourceObject)
				{
					_fieldGlueHandlingInfo.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldExternalLinks && !_fieldExternalLinks.IsResourceObject)
				{
					_fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// The fiducial type is created from its id only when objects that are not yet
				// loaded may be included. With the flag set, it takes part only if an earlier call
				// has already created it.
				if (false == bOnlyIncludeLoaded)
				{
					if (null == _fieldBarcodeFiducialType && _fieldBarcodeFiducialTypeId.IsLoaded)
					{
						_fieldBarcodeFiducialType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<FiducialType>(this.SessionInstance, _fieldBarcodeFiducialTypeId);
					}
				}

				// This child is filtered by IsServerObject rather than IsResourceObject, and it is
				// the only child added to the dictionary in this method.
				if (null != _fieldBarcodeFiducialType && _fieldBarcodeFiducialType.IsServerObject)
				{
					// The ContainsKey guard keeps the level from the first path that reached the
					// object. It also prevents Dictionary.Add from throwing on a duplicate key
					// when the same object is reachable more than once.
					if (!dictServerObjects.ContainsKey(_fieldBarcodeFiducialType as ServerObjectBase))
					{
						dictServerObjects.Add(_fieldBarcodeFiducialType as ServerObjectBase, nHierarchyLevel);
					}
					// After being recorded, the fiducial type is walked with the same raised
					// level, so its own children end up one level below it.
					_fieldBarcodeFiducialType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (null != _fieldDefaultFeederType && !_fieldDefaultFeederType.IsResourceObject)
				{
					(_fieldDefaultFeederType as InternalIObject).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// The hook runs last with the raised level, so anything it adds sits at the same
				// depth as the children above.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exc)
			{
				Logger.DoLog(string.Format("ComponentShape.InternalGetChildServerObjects(): Got exception!"), Logger.LogLevel.ERROR, exc);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Gather all non-resource objects (oid>0) that are children (collection, sub-object, etc.) of the given object
		/// This method only returns Resource object types! For other server types the method InternalGetChildServerObjects must be used!
		/// </summary>
		/// <param name="childObjects">List of all child objects</param>
		#region InternalGetChildSubObjects()
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// Children that are resource objects or named objects are skipped along with their
				// subtrees. The others append their own children to the list but are not added
				// themselves here. The barcode fiducial type is not visited by this method.
				if (null != _fieldDIPF && !_fieldDIPF.IsResourceObject && !_fieldDIPF.IsNamedObject)
				{
					_fieldDIPF.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldReserveTypes && !_fieldReserveTypes.IsResourceObject && !_fieldReserveTypes.IsNamedObject)
				{
					_fieldReserveTypes.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldNozzleCameraRel && !_fieldNozzleCameraRel.IsResourceObject && !_fieldNozzleCameraRel.IsNamedObject)
				{
					_fieldNozzleCameraRel.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldMTCAccel && !_fieldMTCAccel.IsResourceObject && !_fieldMTCAccel.IsNamedObject)
				{
					_fieldMTCAccel.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldDipHandlingInfo && !_fieldDipHandlingInfo.IsResourceObject && !_fieldDipHandlingInfo.IsNamedObject)
				{
					_fieldDipHandlingInfo.InternalGetChildSubObjects(childObjects);
				}

				// Reached through InternalIObject, with the same resource and named-object filter
				// as the fields above.
				if (null != _fieldDefaultReserveType && !_fieldDefaultReserveType.IsResourceObject && !_fieldDefaultReserveType.IsNamedObject)
				{
					(_fieldDefaultReserveType as InternalIObject).InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldComments && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
				{
					_fieldComments.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldGlueHandlingInfo && !_fieldGlueHandlingInfo.IsResourceObject && !_fieldGlueHandlingInfo.IsNamedObject)
				{
					_fieldGlueHandlingInfo.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldExternalLinks && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
				{
					_fieldExternalLinks.InternalGetChildSubObjects(childObjects);
				}

				if (null != _fieldDefaultFeederType && !_fieldDefaultFeederType.IsResourceObject && !_fieldDefaultFeederType.IsNamedObject)
				{
					(_fieldDefaultFeederType as InternalIObject).InternalGetChildSubObjects(childObjects);
				}

				// The hook runs after all fields, so anything it appends follows their entries in
				// the list.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception exc)
			{
				Logger.DoLog(string.Format("ComponentShape.InternalGetChildSubObjects(): Got exception!"), Logger.LogLevel.ERROR, exc);
		 		throw;
			}
		}
		#endregion

		/// <summary>
		/// Searches for the given OID in the object hierarchy of the parent
		/// This method was introduced for performance reasons so the hierarchy isn't walked up as in the method ObjectIsReferenced
		/// </summary>
		/// <param name="nOid">OID of object to find</param>
		/// <returns>true or false</returns>
		#region InternalIsReferencedInHierarchy()
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// A match on this object's own OID answers true before any child is asked.
				if (this.OID == nOid)
				{
					return true;
				}

				// Follows the same order and the same subtree-then-own-OID pairing as the deep
				// search, but returns a boolean and creates no object.
				if (null != _fieldDIPF)
				{
					if (_fieldDIPF.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldDIPF.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldReserveTypes)
				{
					if (_fieldReserveTypes.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldReserveTypes.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldNozzleCameraRel)
				{
					if (_fieldNozzleCameraRel.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldNozzleCameraRel.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldMTCAccel)
				{
					if (_fieldMTCAccel.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldMTCAccel.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldDipHandlingInfo)
				{
					if (_fieldDipHandlingInfo.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldDipHandlingInfo.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldDefaultReserveType)
				{
					if ((_fieldDefaultReserveType as InternalIObject).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldDefaultReserveType.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldComments)
				{
					if (_fieldComments.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldComments.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldGlueHandlingInfo)
				{
					if (_fieldGlueHandlingInfo.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldGlueHandlingInfo.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldExternalLinks)
				{
					if (_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldExternalLinks.OID == nOid)
					{
						return true;
					}
				}

				// Only an already created fiducial type is checked here; nothing is created from
				// the id, so a fiducial type known only by its id does not count as referenced.
				if (null != _fieldBarcodeFiducialType)
				{
					if (_fieldBarcodeFiducialType.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldBarcodeFiducialType.OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldDefaultFeederType)
				{
					if ((_fieldDefaultFeederType as InternalIObject).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldDefaultFeederType.OID == nOid)
					{
						return true;
					}
				}

				// When no child field matched, the hook alone decides the answer.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exc)
			{
				// Logged with the method name so the failing walk can be told apart in the log,
				// then rethrown unchanged.
				Logger.DoLog(string.Format("ComponentShape.InternalIsReferencedInHierarchy(): Got exception!"), Logger.LogLevel.ERROR, exc);
				throw;
			}
		}
		#endregion



	#endregion
	}
}
