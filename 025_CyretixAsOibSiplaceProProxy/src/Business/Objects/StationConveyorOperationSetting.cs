/*
 * Client-side proxy for a station's conveyor operation settings: placement mode, sub id, fixed
 * rail orientation, conveyor wideness and conveyor mode, all read-only to callers. Values arrive
 * from a data-contract object through the constructors or LoadDataFromBase into LoadData, which
 * maps temporary negative OIDs through the session, copies the fields under a lock, marks the
 * object as a resource and registers it in the session's object cache. The public lookup methods
 * wrap their Internal counterparts with logging and rethrow; the Internal versions match this
 * object's own OID and otherwise defer to the On hooks. On deserialization the object reattaches
 * to the session that is currently initializing and re-registers itself in the cache.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Class StationConveyorOperationSetting. This class cannot be inherited.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class is generated.")]
	[System.Serializable]
	public sealed class StationConveyorOperationSetting : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{
		/// <summary>
		/// Uses a direct cast, so a data object of another type throws InvalidCastException, unlike
		/// LoadDataFromBase, which ignores it.
		/// </summary>
		protected override void OnLoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting dataObject = (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting)dataObjectBase;
			// The integer is cast without range checking, so a value with no matching
			// StationPlacementMode member is stored as an undefined enum value.
			PlacementMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationPlacementMode)dataObject.PlacementMode_Int;
		}

		/// <summary>
		/// Kontakt für die Implementierung der <see
		///  cref="T:System.Runtime.Serialization.IDeserializationCallback" />-Schnittstelle.
		/// </summary>
		/// <param name="sender">Objekt, das das Ereignis ausgelöst hat.</param>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session is taken from Session.InitializingSessionForDeserialization, so that
			// property has to be set before deserialization runs; if it is null, the cache
			// registration below is skipped.
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects are re-registered, which matches LoadData, where every loaded
			// object is marked as a resource and cached under its OID.
			if (_session != null && IsResourceObject)
				_session.ObjectCache.AddStaticNonServer(OID, this);
			// Parent links are restored after the session and cache are in place.
			SetParentsAfterDeserialization();
		}

		/// <summary>Placementmode-Einstellung. Standard: Alternating.</summary>
		[System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationPlacementMode.Alternating)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Selected placementmode setting")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationPlacementMode PlacementMode { get; private set; } = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StationPlacementMode.Alternating;
		/// <summary>
		/// Stays 0 until LoadData copies SubId from the data object.
		/// </summary>
		private int _fieldSubId = 0;
		/// <summary>
		/// These defaults match the DefaultValue attributes on the properties and remain in effect
		/// for any instance that has not passed through LoadData.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation _fieldFixedRailOrientation = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation.Right;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness _fieldConveyorWideness = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness.Position_230_0;
		private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode _fieldConveyorMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode.Single;
		/// <summary>
		/// Leaves every field at its declared default and passes no session to the base class.
		/// </summary>
		internal StationConveyorOperationSetting()
		{
		}

		/// <summary>
		/// The base constructor stores the session first, because LoadData reads SessionInstance
		/// for the OID map and the object cache; the parent is set before loading, and the
		/// sub-object cache entry is added only after the data is in place.
		/// </summary>
		internal StationConveyorOperationSetting(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			:base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Marks the object as loaded without copying any data, so all settings keep their
		/// defaults; a later LoadData still proceeds unless the object is also a resource object.
		/// </summary>
		internal StationConveyorOperationSetting(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			:base(session)
		{
			SetParent(parent, false);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same sequence as the data-only constructor, except that the association id is assigned
		/// after LoadData has run.
		/// </summary>
		internal StationConveyorOperationSetting(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			:base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// The as cast yields null for a null argument or a data object of another type, and in
		/// that case nothing is loaded and no error is raised.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting stationConveyorOperationSettingData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting;
			if (stationConveyorOperationSettingData != null)
			{
				LoadData(stationConveyorOperationSettingData);
				return;
			}
		}

		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationConveyorOperationSetting data)
		{
			// The whole load runs under LockObject, so concurrent loads of the same instance are
			// serialized.
			lock (LockObject)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading StationConveyorOperationSetting with OID: {0}", data.OID);
				// Once an object has been loaded as a resource, later loads are ignored, so its
				// values are fixed after the first successful load.
				if (IsLoaded && IsResourceObject)
					return;
				// Cleared during the load so that, if any step below throws, the object is left
				// marked as not loaded.
				IsLoaded = false;
				// Negative OIDs are looked up in the session's MapOids; when an entry exists, the
				// caller's data object is overwritten too, so for example a mapping from -5 to
				// 1200 leaves both the data and this object with OID 1200. Negative OIDs with no
				// entry are kept unchanged.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);
				_fieldSubId = data.SubId;
				// Like PlacementMode, these three integer-to-enum casts do not validate the range.
				_fieldFixedRailOrientation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation)data.FixedRailOrientation_Int;
				_fieldConveyorWideness = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness)data.ConveyorWideness_Int;
				_fieldConveyorMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode)data.ConveyorMode_Int;
				// The base class load runs after this type's own fields are copied.
				base.LoadData(data);
				SetAsResourceObject();
				// Registered under the possibly remapped OID, the same cache that
				// OnDeserialization fills.
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				// Set only after all preceding steps have succeeded.
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Does nothing; the values change only through LoadData.
		/// </summary>
		public override void Reload()
		{
		}
		/// <summary>
		    /// Contains a restriction element, that is used whithin the restriction table  of the station type, in order to express the station software version dependent behavior.
		    /// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Contains a restriction element, that is used whithin the restriction table  of the station type, in order to express the station software version dependent behavior.")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int SubId
		{
			get
			{
				// Returns the value from the last LoadData, or 0 if none ran.
				return _fieldSubId;
			}
		}
		/// <summary>Selected orientation of the fixed rail. Default: Right.</summary>
		[System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation.Right)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Selected orientation of the fixed rail")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FixedConveyorRailOrientation FixedRailOrientation
		{
			get
			{
				return _fieldFixedRailOrientation;
			}
		}
		/// <summary>Selected wideness setting. Default: Position_230_0.</summary>
		[System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness.Position_230_0)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Selected wideness setting")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorWideness ConveyorWideness
		{
			get
			{
				return _fieldConveyorWideness;
			}
		}
		/// <summary>Selected ConveyorMode setting. Default: Single.</summary>
		[System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode.Single)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Selected ConveyorMode setting")]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode ConveyorMode
		{
			get
			{
				return _fieldConveyorMode;
			}
		}
		/// <summary>
		/// The channel is resolved from the interface name string together with this object's
		/// session, so the string has to match the service contract name.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationConveyorOperationSetting GetChannel()
		{
			return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStationConveyorOperationSetting>("IStationConveyorOperationSetting", SessionInstance);
		}

		/// <summary>
		///  Gibt die Proxy-Schnittstelle für den Server zurück.
		/// </summary>
		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			// Exposes the service channel, not this proxy, through IProxy.
			return GetChannel();
		}

		/// <summary>
		/// Sucht das Objekt mit der Id in der Objekt-Hierarchie.
		/// </summary>
		/// <param name="nOid">Die Objektklassen-Id des zu suchenden Objekts.</param>
		/// <returns>Objekt, das die Id hat oder null.</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{
			// The start message is logged only when debug logging is enabled, but the result
			// message in the finally block is issued without that check.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectInstance = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting StationConveyorOperationSetting[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				objectInstance = InternalFindObject(nOid);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				// The rethrow keeps the original stack trace; the exception is logged both here
				// and in InternalFindObject.
				throw;
			}
			finally
			{
				// Runs on the failure path as well; objectInstance is still null then, so a "did
				// not find" message follows the error log.
				if (objectInstance != null) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{2}].FindObject({0}) found object type: {1}", nOid, objectInstance.GetType().Name, OID); } else { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{1}].FindObject({0}) did not find Object", nOid, OID); }
			}
			return objectInstance;
		}

		/// <summary>
		/// Sucht das Objekt mit der Id in der Objekt-Hierarchie.
		/// </summary>
		/// <param name="nOid">Die Objektklassen-Id des zu suchenden Objekts.</param>
		/// <returns>Objekt, das die Id hat oder null.</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			// Same wrapper as FindObject, but it delegates to the deep search.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectInstance = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting StationConveyorOperationSetting[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				objectInstance = InternalFindObjectDeep(nOid);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (objectInstance != null) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectInstance.GetType().Name, OID); } else { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{1}].FindObjectDeep({0}) did not find Object", nOid, OID); }
			}
			return objectInstance;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// Checked before the try because the finally block reads dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new System.ArgumentNullException("dictServerObjects");
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting StationConveyorOperationSetting[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				// The internal version adds nothing, so this object never changes the dictionary.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				// The count is the dictionary's total size, including entries the caller put in
				// before this call.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			if (childObjects == null)
				throw new System.ArgumentNullException("childObjects");
			try
			{
				// Adds nothing, because InternalGetChildSubObjects returns immediately.
				InternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Liefert ein serverobjekt mit der angebenen Server OID.
		/// </summary>
		/// <param name="nServerObjectId">Die OID des gesuchten Serverobjekts.</param>
		/// <returns>Das Serverobjekt oder null.</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			// Unlike FindObject, this lookup never matches this object's own OID; the result comes
			// only from the hook.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectInstance = null;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting StationConveyorOperationSetting[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				objectInstance = InternalFindServerObject(nServerObjectId);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (objectInstance != null) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectInstance.GetType().Name, OID); } else { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID); }
			}
			return objectInstance;
		}

		/// <summary>
		/// Prüft, ob dieses Anwendungsobjekt im Baum des serverobjekts mit der angegebenen OID vorhanden ist.
		/// </summary>
		/// <param name="nOid">Die OID des Serverobjekts.</param>
		/// <returns>Wahr, wenn dieses Anwendungsobjekt im Baum des serverobjekts mit der angegebenen OID vorhanden ist.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// The finally block logs the result unconditionally, and on an exception the logged
			// value is still false.
			bool returnValue = false;
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting StationConveyorOperationSetting[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				returnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
			}
			return returnValue;
		}

		void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
		{
			// Only the first entry of the operation is read, so the operation must hold at least
			// one property.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty uProperty = operation[0];
			Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId usedPropertyId = uProperty.Id;
			System.Object value = uProperty.Value;
			// The value is passed through OnCustomUndo and written back into the undo record; no
			// field of this object is changed here directly.
			value = OnCustomUndo(usedPropertyId, value);
			uProperty.Value = value;
		}
		/// <summary>
		/// Sucht das Objekt mit der Id in der Objekt-Hierarchie.
		/// </summary>
		/// <param name="nOid">Die Objektklassen-Id des zu suchenden Objekts.</param>
		/// <returns>Objekt, das die Id hat oder null.</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// A match on the own OID returns this object without consulting the hook.
				if (OID == nOid)
				{
					return this;
				}
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
				// Otherwise the result is whatever the hook returns, possibly null.
				foundObject = OnInternalFindObject(nOid);
				return foundObject;
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Sucht das Objekt mit der Id in der Objekt-Hierarchie.
		/// </summary>
		/// <param name="nOid">Die Objektklassen-Id des zu suchenden Objekts.</param>
		/// <returns>Objekt, das die Id hat oder null.</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
				// The deep search also checks the own OID first, before deferring to the deep
				// hook.
				if (OID == nOid)
				{
					return this;
				}
				foundObject = OnInternalFindObjectDeep(nOid);
				return foundObject;
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Liefert ein serverobjekt mit der angebenen Server OID.
		/// </summary>
		/// <param name="nServerObjectId">Die OID des gesuchten Serverobjekts.</param>
		/// <returns>Das Serverobjekt oder null.</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				// The hook alone decides the result.
				returnValue = OnInternalFindServerObject(nServerObjectId);
				return returnValue;
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// This object contributes no child server objects.
			return;
		}

		public override void InternalGetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			// This object contributes no child sub-objects.
			return;
		}

		/// <summary>
		/// Prüft, ob dieses Anwendungsobjekt im Baum des serverobjekts mit der angegebenen OID vorhanden ist.
		/// </summary>
		/// <param name="nOid">Die OID des Serverobjekts.</param>
		/// <returns>  Wahr, wenn dieses Anwendungsobjekt im Baum des serverobjekts mit der angegebenen OID vorhanden ist.</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Returns true when the searched OID equals this object's own OID, for example
				// when both are 1200; otherwise the hook decides.
				if (OID == nOid)
				{
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception exception)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("StationConveyorOperationSetting.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
				throw;
			}
		}

	}
}
