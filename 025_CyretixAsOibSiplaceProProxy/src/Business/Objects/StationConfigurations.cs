/*
 * Proxy-side object for a station configuration, filled from a service data contract, registered
 * in its session's object cache and searched by OID. The constructors link the parent, then either
 * load a data contract or keep an association id, and finally register with the parent's
 * sub-object cache. LoadData runs under LockObject: it replaces a temporary negative OID through
 * the session's MapOids when a mapping exists, loads the base data, marks the object as a resource
 * object and caches it under the final OID. Each public Find/IsReferenced method wraps an Internal
 * counterpart with logging and rethrows any exception. The Internal methods check this object's
 * own OID first and otherwise defer to the base On hooks. Both child-enumeration methods are
 * empty, so this object contributes no children.
 */
using StationConfigurationsData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConfigurations;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	[Serializable]
	public sealed class StationConfigurations : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
	    #region Deserialization

		/// <summary>
		/// Runs after the whole graph has been deserialized. It binds the object to the session
		/// used for deserialization, re-adds it to that session's cache only if it is a resource
		/// object, and then restores parent links.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
            SetSessionInstance(Session.InitializingSessionForDeserialization);
	        // With no initializing session there is no cache to join, so caching is skipped.
	        if (_session != null && IsResourceObject)
	        {
                _session.ObjectCache.AddStaticNonServer(OID, this);
	        }
			SetParentsAfterDeserialization();
		}

		#endregion

		#region Initialization

        /// <summary>
		/// NO DATA CONSTRUCTOR called from non-persistent collections only
		/// </summary>
		internal StationConfigurations()
		{
		}

        /// <summary>
		/// Constructor that takes a service data contract: coming from LOADED server children collections.
		/// </summary>
		internal StationConfigurations(StationConfigurationsData data, IObject parent, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Constructor that takes an association id: coming from UNLOADED server children collections.
		/// </summary>
		internal StationConfigurations(IObject parent, AssociationId aid, Session session)
			:base(session)
		{
			// This constructor sets IsLoaded to true although no contract data is loaded here, and
			// Reload in this class never fetches any.
			SetParent(parent, false);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
		/// Constructor that takes a service data contract and association id: coming from UNLOADED server children collections.
		/// </summary>
        internal StationConfigurations(StationConfigurationsData data, IObject parent, AssociationId aid, Session session)
			: base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is assigned after LoadData, so LoadData's cache registration
            // happens before _aid is set.
            _aid = aid;
			AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Contracts of any other type make the as-cast return null and are ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(ObjectBaseData data)
		{
			var dataValue = data as StationConfigurationsData;
			if (dataValue != null)
			{
				LoadData(dataValue);
			}
		}

        /// <summary>
        /// data must not be null, because its OID is read for logging before anything else.
        /// </summary>
        internal void LoadData(StationConfigurationsData data)
        {
			lock(LockObject)
			{
                Logger.DoLog("Loading StationConfigurations with OID: {0}", data.OID);
                // An object that is already loaded and marked as a resource is never overwritten,
                // so a repeated load keeps the first data.
                if (IsLoaded && IsResourceObject)
                    return;
	            // IsLoaded stays false until the final step, so an exception part-way through
	            // leaves the object marked as not loaded.
	            IsLoaded = false;
				// check for new oid mapping
				if(data.OID < 0)
				{
					if(SessionInstance.MapOids.ContainsKey(data.OID))
					{
						// Example: if data.OID is -5 and MapOids maps -5 to 1200, the contract
						// itself is rewritten to 1200 before SetOid. A negative OID with no
						// mapping is kept as it is.
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				base.LoadData(data);
                SetAsResourceObject();
                // The object is cached under the OID that was just set, including any remapped
                // value.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				IsLoaded = true;
        	}
        }

		#endregion

		#region Methods

		/// <summary>
		/// This override is intentionally a no-op, so this object never refreshes itself from the
		/// server.
		/// </summary>
		public override void Reload()
		{
		}

		private IStationConfigurations GetChannel()
		{
			// The channel is looked up by the contract interface name for this session.
			// IProxy.GetProxy hands that channel out.
			return SessionManager.GetChannel<IStationConfigurations>("IStationConfigurations", SessionInstance);
		}
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion

		#region FindObject and FindObjectDeep methods

		/// <summary>
		/// The start line is logged only at debug level, but the result is always logged in
		/// finally. When the inner call throws, lReturnObject is still null, so "did not find" is
		/// logged before the exception propagates.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject lReturnObject = null;
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationConfigurations[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				lReturnObject = InternalFindObject(nOid);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.FindObject(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
			finally
			{
				if (lReturnObject != null)
				{
					Logger.DoLog("StationConfigurations[{2}].FindObject({0}) found object type: {1}", nOid, lReturnObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StationConfigurations[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return lReturnObject;
		}

		/// <summary>
		/// Same wrapper pattern as FindObject, delegating to InternalFindObjectDeep.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject lReturnObject = null;
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationConfigurations[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				lReturnObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
			finally
			{
				if (lReturnObject != null)
				{
					Logger.DoLog("StationConfigurations[{2}].FindObjectDeep({0}) found object type: {1}", nOid, lReturnObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StationConfigurations[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return lReturnObject;
		}

		#endregion

		#region GetChildServerObjects method
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block, so no exception is logged for a missing
			// dictionary.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationConfigurations[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
			finally
			{
				// Because InternalGetChildServerObjects adds nothing, the logged count is the size
				// of the dictionary the caller passed in.
				Logger.DoLog("StationConfigurations[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		#endregion

		#region GetChildSubObject method

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
		}

		#endregion

		#region FindServerObject method

		/// <summary>
		/// Unlike FindObject, the internal path makes no own-OID comparison; the hook alone decides
		/// the result.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject lReturnObject = null;
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationConfigurations[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				lReturnObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.FindServerObject(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
			finally
			{
				if (lReturnObject != null)
				{
					Logger.DoLog("StationConfigurations[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, lReturnObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StationConfigurations[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return lReturnObject;
		}

		#endregion

		#region IsReferencedInHierarchy method

		public override bool IsReferencedInHierarchy(int nOid)
		{
			var lReturnValue = false;
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StationConfigurations[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				lReturnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
			finally
			{
				// Logged in finally, so an exception is reported as returning false.
				Logger.DoLog("StationConfigurations[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, lReturnValue, OID);
			}
			return lReturnValue;
		}

		#endregion

		#region Undo

		/// <summary>
		/// Only the first property of the operation is handled. Its value goes through OnCustomUndo
		/// and the hook's result is written back into the operation.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			var lUndoProperty = operation[0];
			var lPropertyId = lUndoProperty.Id;
			var lLastValue = lUndoProperty.Value;
			lLastValue = OnCustomUndo(lPropertyId, lLastValue);
			lUndoProperty.Value = lLastValue;
		}

		#endregion

		#region Internal methods

		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// Example: with OID 42, FindObject(42) returns this without calling
				// OnInternalFindObject.
				if (OID == nOid )
				{
					return this;
				}
	
				IObject lReturnObject = null;
				lReturnObject = OnInternalFindObject(nOid);
				return lReturnObject;
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.InternalFindObject(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject lReturnObject = null;
				// The own-OID match is checked before any deep search through the hook.
				if (OID == nOid )
				{
					return this;
				}
	
				lReturnObject = OnInternalFindObjectDeep(nOid);
				return lReturnObject;
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
		}

		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject lReturnObject = null;
				lReturnObject = OnInternalFindServerObject(nServerObjectId);
				return lReturnObject;
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
		}

		/// <summary>
		/// Empty, so no server objects are added at any hierarchy level or loaded filter.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		}

		/// <summary>
		/// Empty, so the caller's list is left unchanged.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// An OID matching this object counts as referenced; otherwise the base hook
				// decides.
				if (OID == nOid )
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception lException)
			{
				Logger.DoLog("StationConfigurations.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, lException);
				throw;
			}
		}

		#endregion
    }
}
