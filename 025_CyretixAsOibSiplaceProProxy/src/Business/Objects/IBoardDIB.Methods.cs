/*
 * Searches and walks over this board's two links: the Blob it references through a coupler and the
 * XMLBoardDIBParams stream it owns. Each method tests this board, then the linked objects, and
 * finally hands over to an OnInternal hook with the same arguments. The methods differ in how they
 * treat the Blob. The deep search and the server-object lookup create it from its OID when needed,
 * and so does the child walk unless only loaded objects are wanted. The reference check uses only
 * an already resolved Blob, and the shallow search ignores it.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ProxyNotf = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using ProxyServices = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class BoardDIB
	{
		#region InternalFindObject
		public override IObject InternalFindObject(int nOid)
		{
            try
			{
				// A match on this board's own OID wins before any child is searched.
				if (OID == nOid)
				{
					return this;
				}

				IObject foundObject = null;

				if (_fieldXMLBoardDIBParams != null)
				{
					// The stream is searched first and its own OID is compared afterwards, so a
					// match inside the stream returns the inner object.
					foundObject = _fieldXMLBoardDIBParams.InternalFindObject(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}
					if (_fieldXMLBoardDIBParams.OID == nOid)
					{
						return _fieldXMLBoardDIBParams;
					}
				}

				// Null is returned when neither this board, the stream nor the hook matches.
				foundObject = OnInternalFindObject(nOid);

				return foundObject;
			}
			catch (Exception ex)
			{
				#region Logging

				Logger.DoLog("BoardDIB.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);

				#endregion

				throw;
			}
        }
		#endregion
		#region InternalFindObjectDeep
		public override IObject InternalFindObjectDeep(int nOid)
		{
            try
			{
				IObject foundObject = null;

				if (OID == nOid)
				{
					return this;
				}

				// Side effect: a Blob known only by its OID is created or fetched during the
				// search and cached in _fieldBlob.
				if (_fieldBlob == null && _fieldBlobId.IsLoaded)
				{
					_fieldBlob = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Blob>(SessionInstance, _fieldBlobId);
				}
				if (_fieldBlob != null)
				{
					foundObject = ((InternalIObject)_fieldBlob).InternalFindObjectDeep(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}
					// The Blob's own OID is compared only after its inner search found nothing.
					if (_fieldBlob.OID == nOid)
					{
						return _fieldBlob;
					}
				}

				if (_fieldXMLBoardDIBParams != null)
				{
					foundObject = _fieldXMLBoardDIBParams.InternalFindObjectDeep(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}
					if (_fieldXMLBoardDIBParams.OID == nOid)
					{
						return _fieldXMLBoardDIBParams;
					}
				}

				foundObject = OnInternalFindObjectDeep(nOid);

				return foundObject;
			}
			catch (Exception ex)
			{
				#region Logging

				Logger.DoLog("BoardDIB.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);

				#endregion

				throw;
			}
        }
		#endregion
		#region InternalFindServerObject
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
            try
			{
				IObject foundObject = null;

				// The Blob is matched by the coupler's OID alone and is resolved only when it is
				// the one requested. For example, with coupler OID 88 a request for 88 resolves
				// and returns the Blob, while any other id skips it without loading. The Blob's
				// own children are not searched here.
				if (_fieldBlobId.IsLoaded && _fieldBlobId.OID == nServerObjectId)
				{
					// This object is lazy loaded, so we need to check the coupler.
					if (_fieldBlob == null)
					{
						_fieldBlob = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Blob>(SessionInstance, _fieldBlobId);
					}

					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldBlob.ObjectType);

					return _fieldBlob;
				}

				if (_fieldXMLBoardDIBParams != null)
				{
					// The stream is searched after the Blob. Its result is returned only when
					// non-null; otherwise the hook runs.
					foundObject = _fieldXMLBoardDIBParams.InternalFindServerObject(nServerObjectId);
					if (foundObject != null)
					{
						return foundObject;
					}
				}

				foundObject = OnInternalFindServerObject(nServerObjectId);

				return foundObject;
			}
			catch (Exception ex)
			{
				#region Logging

				Logger.DoLog("BoardDIB.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);

				#endregion

				throw;
			}
        }
		#endregion
		#region InternalGetChildServerObjects
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
            try
			{
				// Increment the level.
				nHierarchyLevel++;

				// With bOnlyIncludeLoaded false, a Blob known only by OID is resolved so that it
				// can be listed. With true, it is skipped unless it is already resolved.
				if (!bOnlyIncludeLoaded)
				{
					if (_fieldBlob == null && _fieldBlobId.IsLoaded)
					{
						_fieldBlob = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Blob>(SessionInstance, _fieldBlobId);
					}
				}

				// The Blob is added at the level after the increment, so a call with level 2
				// records it as 3. An existing key keeps its first level, but its children are
				// still walked.
				if (_fieldBlob != null && _fieldBlob.IsServerObject)
				{
					if (!dictServerObjects.ContainsKey(_fieldBlob))
					{
						dictServerObjects.Add(_fieldBlob, nHierarchyLevel);
					}
					((InternalIObject)_fieldBlob).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (_fieldXMLBoardDIBParams != null && !_fieldXMLBoardDIBParams.IsResourceObject)
				{
					// The stream is not added to the dictionary itself; only server objects found
					// below it are collected, starting from the same level as the Blob. A resource
					// stream is not walked.
					_fieldXMLBoardDIBParams.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				#region Logging

				Logger.DoLog("BoardDIB.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);

				#endregion

				throw;
			}
        }
		#endregion
		#region InternalGetChildSubObjects
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
            try
			{
				// This board is always added first, even when no sub-objects follow.
				childObjects.Add(this);

				// Resource and named stream objects are not walked.
				if (_fieldXMLBoardDIBParams != null && !_fieldXMLBoardDIBParams.IsResourceObject && !_fieldXMLBoardDIBParams.IsNamedObject)
				{
					_fieldXMLBoardDIBParams.InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				#region Logging

				Logger.DoLog("BoardDIB.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);

				#endregion

				throw;
			}
        }
		#endregion
		#region InternalIsReferencedInHierarchy
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
            try
			{
				if (OID == nOid)
				{
					return true;
				}

				// Only an already resolved Blob is checked. A Blob known only through the coupler
				// is not loaded, so OIDs under it are not seen by this check.
				if (_fieldBlob != null)
				{
					if (_fieldBlob.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldBlob.OID == nOid)
					{
						return true;
					}
				}

				if (_fieldXMLBoardDIBParams != null)
				{
					if (_fieldXMLBoardDIBParams.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldXMLBoardDIBParams.OID == nOid)
					{
						return true;
					}
				}

				// When nothing above matched, the OnInternal hook decides, and its result is
				// returned unchanged.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				#region Logging

				Logger.DoLog("BoardDIB.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);

				#endregion

				throw;
			}
        }
		#endregion
	}
}
