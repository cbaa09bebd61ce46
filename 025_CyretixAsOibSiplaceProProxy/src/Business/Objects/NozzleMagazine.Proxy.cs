using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	/// <summary>
	/// Proxy for a nozzle magazine that is not a server object itself. It holds its magazine number
	/// and a coupler link to its NozzleMagazineType, and it resolves that type lazily through the
	/// session.
	/// </summary>
	[Serializable]
	public sealed class NozzleMagazine : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {

		#region Fields
		private NozzleMagazineType _fieldType;
		private readonly Coupler _fieldTypeId = new Coupler();
		private Int32 _fieldMagazineNumberOnStation = 0;
		#endregion Fields

		#region IDeserializationCallback Members
		void IDeserializationCallback.OnDeserialization(object sender) {
			// After deserialization the session is not a field restored by the serializer, so the
			// object attaches itself to the session that is being used for deserialization. It is
			// cached again only when that session exists and this is a resource object; parents
			// are linked last.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject) {
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}
		#endregion

		#region Constructor
		internal NozzleMagazine() { }

		#region From data
		/// <summary>
		/// Proxy constructor when data available from create or find function of Server role.
		/// </summary>
		/// <param name="data">Contract Data with source information to build the proxy from.</param>
		/// <param name="parent">Direct Parent proxy (Server Object)</param>
		/// <param name="session">Session proxy</param>
		internal NozzleMagazine(Contracts.Data.Business.Objects.NozzleMagazine data, IObject parent, Session session) : base(session) {
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Proxy constructor when no data available from create or find function of Server role.
		/// </summary>
		/// <param name="parent">Direct Parent proxy (Server Object)</param>
		/// <param name="aid">simulated OID for caching</param>
		/// <param name="session">session proxy</param>
		internal NozzleMagazine(IObject parent, AssociationId aid, Session session) : base(session) {
			SetParent(parent, false);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Proxy constructor when data available from another contract data structure 'move' Function (with parameter aid).
		/// </summary>
		/// <param name="data">Contract Data with source information to build the proxy from.</param>
		/// <param name="parent">Direct Parent proxy (Server Object)</param>
		/// <param name="aid">simulated OID for caching</param>
		/// <param name="session">session proxy</param>
		internal NozzleMagazine(Contracts.Data.Business.Objects.NozzleMagazine data, IObject parent, AssociationId aid, Session session) : base(session) {
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Data of any other contract type is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
			Contracts.Data.Business.Objects.NozzleMagazine d = data as Contracts.Data.Business.Objects.NozzleMagazine;
			if (d != null) LoadData(d);
		}

		#endregion From Data

		/// <summary>
		/// Loads (or reloads) the proxy with data contract information.
		/// </summary>
		/// <param name="data"></param>
		internal void LoadData(Contracts.Data.Business.Objects.NozzleMagazine data) {
			lock (LockObject) {
				Logger.DoLog("Loading NozzleMagazine with OID: {0}", data.OID);
				// A resource object that is already loaded is never reloaded, so later data for it
				// is ignored and the cached instance keeps its values.
				if (IsLoaded && IsResourceObject) {
					//Nothing to do.
					return;
				}
				// IsLoaded stays false while the fields are being replaced and is set back to true
				// only at the end of the lock, so an exception part way through leaves the proxy
				// marked as not loaded.
				IsLoaded = false;
				// A negative OID marks an object created on the client; if the session has since
				// mapped it to a server OID, the mapped value is used so the cache key matches the
				// server object. An unmapped negative OID is kept as it is.
				if (data.OID < 0) {
					if (SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldMagazineNumberOnStation = data.MagazineNumberOnStation;
				// The base load needs the OID already set by SetOid above, so this call must stay
				// after it.
				base.LoadData(data);	// Resource. Session. It must be called after SetOid
				#region Links management
				SetAsResourceObject();
				// AddStaticNonServer replaces any cached entry with the same OID, so the newest
				// proxy for an OID is the one that later lookups find.
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);	// Caching (replace if exists)
			    _fieldTypeId.SetOID(data.Type, SessionInstance);
				// The cached Type object is cleared so the Type getter resolves it again from the
				// coupler that was just reloaded; without this, a reload would keep returning the
				// old type object.
				_fieldType = null;

				#endregion Links management
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reload does nothing for this object; fresh values arrive only through LoadData.
		/// </summary>
		public override void Reload() {
		}
		#endregion Constructor

		#region partially available properties from fields
		/// <summary>
		/// Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).
		/// </summary>
		[Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public NozzleMagazineType Type {
			// The type is resolved on first access, and only once the coupler holds an OID; until
			// then the getter returns null and tries again on the next call.
			get {
				if (_fieldType == null) {
					if (_fieldTypeId.IsLoaded) {
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleMagazineType>(SessionInstance, _fieldTypeId);
					}
				}
				return _fieldType;
			}
		}
		/// <summary>
		/// Number of the nozzle magazine which is shown on the station computer.
		/// </summary>
		[Documentation("Number of the nozzle magazine which is shown on the station computer.")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Int32 MagazineNumberOnStation { get { return _fieldMagazineNumberOnStation; } }
		#endregion Properties


		#region IProxy Members
		private INozzleMagazine GetChannel() {
			return SessionManager.GetChannel<INozzleMagazine>("INozzleMagazine", SessionInstance);
		}
		object IProxy.GetProxy() {
			return GetChannel();
		}
		/// <summary>
		/// Find an object by its OID.
		/// </summary>
		/// <param name="nOid">Object ID OID</param>
		/// <returns></returns>
		public override IObject FindObject(Int32 nOid) {
			IObject found = null;
			// The start message is written only at debug level, but the result in the finally
			// block is logged on every call, including when an exception is rethrown.
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NozzleMagazine[{1}]:FindObject({0})", nOid, OID);
			try {
				found = InternalFindObject(nOid);
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.FindObject(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			} finally {
				if (found != null) {
					Logger.DoLog("NozzleMagazine[{2}].FindObject({0}) found object type: {1}", nOid, found.GetType().Name, OID);
				} else {
					Logger.DoLog("NozzleMagazine[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return found;
		}
		/// <summary>
		/// Find an object by its OID deep.
		/// </summary>
		/// <param name="nOid">Object ID OID</param>
		/// <returns></returns>
		public override IObject FindObjectDeep(Int32 nOid) {
			IObject found = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NozzleMagazine[{1}]:FindObjectDeep({0})", nOid, OID);
			try {
				found = InternalFindObjectDeep(nOid);
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.FindObjectDeep(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			} finally {
				if (found != null) {
					Logger.DoLog("NozzleMagazine[{2}].FindObjectDeep({0}) found object type: {1}", nOid, found.GetType().Name, OID);
				} else {
					Logger.DoLog("NozzleMagazine[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return found;
		}
		/// <summary>
		/// Get child hierarchy in flat format: all direct and indirect association and containment children of this object.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">true: only return children already cached.</param>
		/// <param name="nHierarchyLevel">remains the same for all children</param>
		/// <param name="dictServerObjects">has 'server objects' as keys and HierarchyLevel as Values. </param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects) {
			// The null check runs before the try block, because the finally block reads
			// dictServerObjects.Count and would fail on a null dictionary.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NozzleMagazine[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.GetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			} finally {
				Logger.DoLog("NozzleMagazine[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		/// <summary>
		/// Get child hierarchy in flat format: all contained child objects of this object.
		/// </summary>
		/// <param name="childObjects">has 'sub objects' as keys.</param>
		public override void GetChildSubObjects(List<IObject> childObjects) {
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try {
				InternalGetChildSubObjects(childObjects);
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.GetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			}
		}
		/// <summary>
		/// Find server object by its OID recursively in the hierarchy tree.
		/// </summary>
		/// <param name="nServerObjectId">ServerObjectId OID</param>
		/// <returns></returns>
		public override IObject FindServerObject(Int32 nServerObjectId) {
			IObject found = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NozzleMagazine[{1}]:FindServerObject({0})", nServerObjectId, OID);
			try {
				found = InternalFindServerObject(nServerObjectId);
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.FindServerObject(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			} finally {
				if (found != null) {
					Logger.DoLog("NozzleMagazine[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, found.GetType().Name, OID);
				} else {
					Logger.DoLog("NozzleMagazine[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return found;
		}
		public override bool IsReferencedInHierarchy(Int32 nOid) {
			Boolean bResult = false;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NozzleMagazine[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			try {
				bResult = InternalIsReferencedInHierarchy(nOid);
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			} finally {
				Logger.DoLog("NozzleMagazine[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
			}
			return bResult;
		}
		#endregion


		/// <summary>
		/// Undoes an operation for properties with a custom undo function.
		/// </summary>
		void IUndo.Undo(UndoOperation operation) {
			// Only the first property in the operation is handled. Every property id goes to
			// OnCustomUndo, and the value it returns is written back into the operation.
			UndoProperty property = operation[0];
			PropertyId propertyId = property.Id;
			object value = property.Value;
			PropertyId currentPropId = propertyId;
			switch (currentPropId) {
				default: value = OnCustomUndo(propertyId, value); break;
			}
			property.Value = value;
		}

		#region Find and GetChildren internal support functions
		public override IObject InternalFindObject(Int32 nOid) {
			try {
				if (OID == nOid) return this;
				IObject found = null;
				found = OnInternalFindObject(nOid);
				return found;
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.InternalFindObject(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			}
		}
		public override IObject InternalFindObjectDeep(Int32 nOid) {
			try {
				IObject found = null;
				if (OID == nOid) return this;
				// A deep search resolves the type object first so that its subtree can be
				// searched, even if Type has never been read before.
				if (_fieldType == null) {
					if (_fieldTypeId.IsLoaded) {
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleMagazineType>(SessionInstance, _fieldTypeId);
					}
				}
				// The type's own subtree is searched before the type itself is compared, so a
				// match inside the type wins.
				if (_fieldType != null) {
					found = _fieldType.InternalFindObjectDeep(nOid);
					if (found != null) {
						return found;
					} else if (_fieldType.OID == nOid) {
						return _fieldType;
					}
				}
				found = OnInternalFindObjectDeep(nOid);
				return found;
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			}
		}
		public override IObject InternalFindServerObject(Int32 nServerObjectId) {
			try {
				IObject found = null;
				// This matches on the coupler OID without requiring the type object to be in
				// memory, and it creates that object only when the OID matches.
				if (_fieldTypeId.IsLoaded && (_fieldTypeId.OID == nServerObjectId)) {
					// To do delayed loading of the object and trigger the notification
					if (_fieldType == null) {
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleMagazineType>(SessionInstance, _fieldTypeId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}
				found = OnInternalFindServerObject(nServerObjectId);
				return found;
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			}
		}
		/// <summary>
		/// There is no child server object to add, so the dictionary is left unchanged.
		/// </summary>
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects) {
		}
		public override void InternalGetChildSubObjects(List<IObject> childObjects) {
		}

		public override bool InternalIsReferencedInHierarchy(Int32 nOid) {
			try {
				if (OID == nOid) return true;
				// Unlike the deep find, this check does not resolve the type, so a type that has
				// not yet been loaded is not searched here.
				if (_fieldType != null) {
					if (_fieldType.InternalIsReferencedInHierarchy(nOid)) {
						return true;
					} else if (_fieldType.OID == nOid) {
						return true;
					}
				}
				if (OnInternalIsReferencedInHierarchy(nOid)) return true;
				return false;
			} catch (Exception ex) {
				Logger.DoLog("NozzleMagazine.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, ex);
				throw;
			}
		}
		#endregion

	}
}
