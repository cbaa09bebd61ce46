namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	using System;
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using Cyretix.As.Oib.Common.Proxy;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;


	#region VelocityProfile
	// GENERATED Proxy Object: VelocityProfile
	// ECO Object:             VelocityProfile

	[Serializable]
	public sealed class VelocityProfile : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
		#region Initialization and de-initialization

		void IDeserializationCallback.OnDeserialization(Object sender) {
			// The session is taken from the one being deserialized, because a serialized proxy
			// carries no live session reference.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Without a session there is no cache to register in; parents are still restored
			// below.
			if(_session != null) {
				if(IsResourceObject) {
					_session.ObjectCache.AddStaticNonServer(OID, this);
				}
			}
			// Parent links are restored last, after the object has its session and cache entry.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// std ctor
		/// </summary>
		internal VelocityProfile() : base() {
		}

		/// <summary>
		/// Init ctor
		/// </summary>
		internal VelocityProfile(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile data, IObject parent, Session session) : base(session) {
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Init minimalistic ctor for primary association
		/// </summary>
		/// <param name="parent">Parent object</param>
		/// <param name="aid">Object identifier</param>
		/// <param name="session">Current session</param>
		internal VelocityProfile(IObject parent, AssociationId aid, Session session) : base(session) {
			// This path loads no data contract: the fields keep their defaults (0, 0 and an empty
			// description) and the object is marked loaded with only the association identifier.
			this.SetParent(parent, false);
			this._aid = aid;
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		} // ctor

		/// <summary>
		/// Init minimalistic ctor for secondary association
		/// </summary>
		/// <param name="data">associated object data</param>
		/// <param name="parent">Parent object</param>
		/// <param name="aid">Object identifier</param>
		/// <param name="session">Current session</param>
		internal VelocityProfile(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile data, IObject parent, AssociationId aid, Session session) : base(session) {
			SetParent(parent, false);
			LoadData(data);
			this._aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Data contracts of any other type are ignored silently and leave the object unchanged.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile derData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile;
			if(derData != null) {
				LoadData(derData);
			}
		}

		/// <summary>
		/// Loads data into a proxy object
		/// </summary>
		/// <param name="data">Data contract</param>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VelocityProfile data) {
			 // Loading runs under the object's lock so concurrent loads cannot interleave the OID
			 // mapping, field copy and cache registration.
			 lock (this.LockObject) {
				Logger.DoLog("Loading VelocityProfile with OID: {0}", data.OID);
				// A profile already loaded as a resource object is never reloaded, so later data
				// contracts for the same object are ignored and the cached values stay as first
				// loaded.
				if(this.IsLoaded && this.IsResourceObject) { return; }
				// IsLoaded stays false while fields are copied, and is set true only at the end,
				// so a failure partway through leaves the object marked as not loaded.
				this.IsLoaded = false;
				// Negative OIDs are temporary identifiers; when the session has mapped one to a
				// permanent OID, the permanent value is written back into the data contract before
				// it is used.
				if(data.OID < 0) {
					if(this.SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = this.SessionInstance.MapOids[data.OID];
					}
				}
				// The OID must be set before the cache registration below, since the object is
				// stored in the cache under this value.
				this.SetOid(data.OID);
				// data
				_fieldIndexNumber = data.IndexNumber;
				_fieldAdditionalTime = data.AdditionalTime;
				_fieldDescription = data.Description;
				// base init
				base.LoadData(data);
				// Marks the object as a resource object, which makes the early return above apply
				// to every later LoadData call.
				SetAsResourceObject();
				// Registers this instance in the session's static non-server cache under its final
				// OID; deserialization does the same for resource objects so both paths reach one
				// cache entry.
				this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				this.IsLoaded = true;
			} // lock
		}

		#endregion // Initialization and de-initialization


		/// <summary>
		/// Reloads the objects' data from the server.
		/// </summary>
		public override void Reload() {
		} // Reload

		/// <summary>
		/// Fields start at the values named in DefaultValue so an object created without data
		/// matches its declared defaults.
		/// </summary>
		private int _fieldIndexNumber = 0;
		/// <summary>
		/// Index of the velocity profile
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Index of the velocity profile")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int IndexNumber { get { return _fieldIndexNumber; } }
		private double _fieldAdditionalTime = 0;
		/// <summary>
		/// Additional travel time when used.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("Additional travel time when used.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double AdditionalTime { get { return _fieldAdditionalTime; } }
		/// <summary>
		/// RangeValue(50) declares the description's range; the setter-free property never enforces
		/// it here.
		/// </summary>
		private string _fieldDescription = "";
		/// <summary>
		/// textual description of the profile
		/// </summary>
		[RangeValue(50)]
		[DefaultValue("")]
		[Documentation("textual description of the profile")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public string Description { get { return _fieldDescription; } }

		/// <summary>
		/// Every call fetches the service channel from the session manager by contract name; no
		/// channel is kept in the object.
		/// </summary>
		Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IVelocityProfile GetChannel() {
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IVelocityProfile>("IVelocityProfile", this.SessionInstance); 
		} // GetChannel

		object IProxy.GetProxy() {
			return this.GetChannel();
		}

		/// <summary>
		/// Checks if an Object with the given identifier is present in the current articulation range.
		/// </summary>
		/// <param name="nOid">Object OID</param>
		/// <returns>a reference to the found object, null if not found</returns>
		public override IObject FindObject(int nOid) {
			IObject found = null;
			if(Logger.IsDebugEnabled) 
				Logger.DoLog("Starting VelocityProfile[{1}]:FindObject({0})", nOid, this.OID);
			try {
				found = InternalFindObject(nOid);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.FindObject(): Got exception!", Logger.LogLevel.Error, exc);
				// The exception is logged and rethrown unchanged so callers see the original stack
				// trace.
				throw;
			} finally {
				// The result is logged in the finally block, so a thrown exception also produces a
				// "did not find" entry because found is still null.
				if(found != null)
					Logger.DoLog("VelocityProfile[{2}].FindObject({0}) found object type: {1}", nOid, found.GetType().Name, this.OID);
				else
					Logger.DoLog("VelocityProfile[{1}].FindObject({0}) did not find Object", nOid, this.OID);
			}
			return found;
		} // FindObject

		/// <summary>
		/// Searches recursively for the given object reference.
		/// </summary>
		/// <param name="nOid">Identifier of the object.</param>
		/// <returns>A reference to the found object, null otherwise.</returns>
		public override IObject FindObjectDeep(int nOid) {
			IObject found = null;
			if(Logger.IsDebugEnabled) 
				Logger.DoLog("Starting VelocityProfile[{1}]:FindObjectDeep({0})", nOid, this.OID);
			try {
				found = InternalFindObjectDeep(nOid);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			} finally {
				if(found != null)
					Logger.DoLog("VelocityProfile[{2}].FindObjectDeep({0}) found object type: {1}", nOid, found.GetType().Name, this.OID);
				else
					Logger.DoLog("VelocityProfile[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
			}
			return found;
		} // FindObjectDeep

		/// <summary>
		/// Gets all child objects from the object structure recursively.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if true, only include already loaded objects not yet loaded object</param>
		/// <param name="nHierarchyLevel">hierarchy level</param>
		/// <param name="dictServerObjects">Dictionary of server objects</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
			// The dictionary is checked up front because the finally block reads its Count and
			// would otherwise fail with a different exception.
			if(dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if(Logger.IsDebugEnabled) 
				Logger.DoLog("Starting VelocityProfile[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			} finally {
				// Logs the dictionary size after the call, which includes entries added by earlier
				// callers, not only those added here.
				Logger.DoLog("VelocityProfile[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		} // GetChildServerObjects

		/// <summary>
		/// GetChildSubObjects
		/// </summary>
		/// <param name="childObjects">List of children</param>
		public override void GetChildSubObjects(List<IObject> childObjects) {
			if(childObjects == null) throw new ArgumentNullException("childObjects");
			try {
				InternalGetChildSubObjects(childObjects);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			}
		} // GetChildSubObjects

		/// <summary>
		/// Tries to find the given Server Object by identifier.
		/// </summary>
		/// <param name="nServerObjectId">Find Server Object ID</param>
		/// <returns>Server Object or null if not found</returns>
		public override IObject FindServerObject(int nServerObjectId) {
			IObject found = null;
			if(Logger.IsDebugEnabled) 
				Logger.DoLog("Starting VelocityProfile[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			try {
				found = InternalFindServerObject(nServerObjectId);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			} finally {
				if(found != null)
					Logger.DoLog("VelocityProfile[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, found.GetType().Name, this.OID);
				else
					Logger.DoLog("VelocityProfile[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
			}
			return found;
		} // FindServerObject

		/// <summary>
		/// Returns true, if the Server Object with <paramref name="nOid"/> is somewhere referenced in
		/// the hierarchy or sub-hierarchy of this object
		/// </summary>
		/// <param name="nOid">ServerObject id.</param>
		/// <returns>True, if referenced, false otherwise.</returns>
		public override bool IsReferencedInHierarchy(int nOid) {
			bool bIsReferenced = false;
			if(Logger.IsDebugEnabled) 
				Logger.DoLog("Starting VelocityProfile[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			try {
				bIsReferenced = InternalIsReferencedInHierarchy(nOid);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			} finally {
				Logger.DoLog("VelocityProfile[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, this.OID);
			}
			return bIsReferenced;
		} // IsReferencedInHierarchy

		/// <summary>
		/// Rolls back the operation recorded by the given undo operation object.
		/// </summary>
		/// <param name="operation">Undo operation object</param>
		void IUndo.Undo(UndoOperation operation) {
			// Only the first recorded property is rolled back; the value may be replaced by
			// OnCustomUndo before it is written back to the undo record.
			UndoProperty prop = operation[0];
			PropertyId key = prop.Id;
			object value = prop.Value;
			value = OnCustomUndo(key, value);
			prop.Value = value;
		} // Undo

		/// <summary>
		/// Checks if an Object with the given identifier is present in the current articulation range.
		/// </summary>
		/// <param name="nOid">Identifier.</param>
		/// <returns>found object or null</returns>
		public override IObject InternalFindObject(int nOid) {
			try {
			// The object matches itself before any further lookup is delegated.
			if(OID == nOid) {
				return this;
			}

			IObject obj = null;
			obj = OnInternalFindObject(nOid);
			return obj;

			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			}
		} // InternalFindObject

		/// <summary>
		/// Searches recursively for the given object reference.
		/// </summary>
		/// <param name="nOid">Identifier</param>
		/// <returns>object or null</returns>
		public override IObject InternalFindObjectDeep(int nOid) {
			try {
			IObject obj = null;
			if(OID == nOid) {
				return this;
			}

			obj = OnInternalFindObjectDeep(nOid);
			return obj;

			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			}
		} // InternalFindObjectDeep

		/// <summary>
		/// Tries to find the given Server Object by identifier.
		/// </summary>
		/// <param name="nServerObjectId">Server Object ID</param>
		/// <returns>Server Object or null if not found</returns>
		public override IObject InternalFindServerObject(int nServerObjectId) {
			try {
				IObject obj = null;
			obj = OnInternalFindServerObject(nServerObjectId);
			return obj;
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			}
		} // InternalFindServerObject

		/// <summary>
		/// Gets all child objects from the object structure recursively.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded"></param>
		/// <param name="nHierarchyLevel"></param>
		/// <param name="dictServerObjects"></param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
		} // InternalGetChildServerObjects

		/// <summary>
		/// GetChildSubObjects
		/// </summary>
		/// <param name="childObjects">List of children</param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects) {
		} // InternalGetChildSubObjects

		/// <summary>
		/// Returns true, if the Server Object with <paramref name="nOid"/> is somewhere referenced in
		/// the hierarchy or sub-hierarchy of this object
		/// </summary>
		/// <param name="nOid">ServerObject id.</param>
		/// <returns>True, if referenced, false otherwise.</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid) {
			try {
				// An object counts as referenced in its own hierarchy when the OID is its own.
				if(OID == nOid) {
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			} catch(Exception exc) {
				Logger.DoLog("VelocityProfile.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
				throw;
			}
		} // InternalIsReferencedInHierarchy
	} // VelocityProfile
	#endregion // VelocityProfile
} // Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
