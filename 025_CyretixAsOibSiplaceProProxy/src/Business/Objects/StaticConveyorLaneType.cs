using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region --- Class StaticConveyorLaneType ---
	/// <summary>
	/// This type describes a conveyor lane type. Per default they are represented by a
	/// colored vertical bar. 
	/// This type is in general not loaded from the database, it is used internaly.
	/// </summary>
	[Serializable]
	public sealed class StaticConveyorLaneType : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region ********* OnDeserialization() *********
		/// <summary>
		/// Deserialization callback.
		/// </summary>
		/// <param name="sender">Sender of the callback.</param>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// The session must be attached first; without it the cache entry below is skipped,
			// because _session stays null.
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Only resource objects are registered again after deserialization, matching LoadData,
			// which always marks this type as a resource object and caches it under its OID.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

			// Parent links are restored after the cache entry, so a lookup started while they are
			// being restored can already find this object by OID.
			SetParentsAfterDeserialization();
		}

		#endregion

		// Field definitions for properties and aggregations
		private Int32 _fieldConveyorLaneId = default(Int32);
		private Double _fieldMinimumPositionRightRail = default(Double);
		private Double _fieldMaximumPositionRightRail = default(Double);
		private Double _fieldMinimumPositionLeftRail = default(Double);
		private Double _fieldMaximumPositionLeftRail = default(Double);
		private Color _fieldColor = default(Color);
		private Color _fieldColorFixedRail = default(Color);
		private Color _fieldColorDisabledFixedRail = default(Color);
		/// <summary>
		/// The sub-lane count starts at 1, the lower end of the RangeValue on SubLaneCount, so an
		/// object built with the default constructor already describes one undivided lane.
		/// </summary>
		private Int32 _fieldSubLaneCount = 1;
		private Double _fieldSubLaneSeperationDistance = default(Double);

		#region ========= CONSTRUCTORS =========

		/// <summary>
		/// Default constructor, only used internally.
		/// </summary>
		internal StaticConveyorLaneType()
		{
		}

		/// <summary>
		/// Constructor for types of a stream (e.g. from the data service or a parent).
		/// </summary>
		/// <param name="data">Data contract</param>
		/// <param name="parent">Responsible parent</param>
		/// <param name="session">Session the object belongs to.</param>
		internal StaticConveyorLaneType(Contracts.Data.Business.Objects.StaticConveyorLaneType data, IObject parent, Session session)
			:
				base(session)
		{
			// The parent is set before LoadData, so it is already in place when the object is
			// added to the session cache.
			SetParent(parent, false);
			LoadData(data);

			// Registration in the parent's sub-object cache comes last, after OID and fields are
			// set, so the entry is made with the final OID.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Construct of a CreatedByServer object.
		/// </summary>
		/// <param name="parent">Parent the created object is aggregated to</param>
		/// <param name="aid">AID of the relationship</param>
		/// <param name="session">Session the object belongs to.</param>
		internal StaticConveyorLaneType(IObject parent, AssociationId aid, Session session)
			:
				base(session)
		{
			SetParent(parent, false);
			// This constructor loads no data contract: the fields keep their defaults
			// (SubLaneCount 1, everything else zero or empty colour), yet IsLoaded is set to true,
			// so a later LoadData on a resource object would return early.
			_aid = aid;
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Construct of a new object.
		/// </summary>
		/// <param name="data">Data contract</param>
		/// <param name="parent">The responsible parent.</param>
		/// <param name="aid">Assotiation ID for parent.</param>
		/// <param name="session">Session the object belongs to.</param>
		internal StaticConveyorLaneType(Contracts.Data.Business.Objects.StaticConveyorLaneType data, IObject parent, AssociationId aid, Session session)
			:
				base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// The association id is set after LoadData, so the load neither uses nor changes it.
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Loads the data from the base contract.
		/// All derived types must call this method.(defines the data contract structure)
		/// </summary>
		/// <param name="data">Data contract</param>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Contracts of any other type are ignored without an error, leaving the current field
			// values unchanged.
			Contracts.Data.Business.Objects.StaticConveyorLaneType pData = data as Contracts.Data.Business.Objects.StaticConveyorLaneType;
			if(pData != null)
			{
				LoadData(pData);
			}
		}

		/// <summary>
		/// Loads the data from the data contract.
		/// </summary>
		/// <param name="data">Data contract</param>
		internal void LoadData(Contracts.Data.Business.Objects.StaticConveyorLaneType data)
		{
			// The lock keeps a concurrent load from seeing IsLoaded false with fields only half
			// copied.
			lock(LockObject)
			{
				Logger.DoLog("Loading StaticConveyorLaneType with OID: {0}", data.OID);

				// A resource object that is already loaded keeps its first values; later loads of
				// the same instance are ignored, so reloading a changed contract has no effect
				// once both flags are set.
				if (IsLoaded && IsResourceObject)
					return;
				// IsLoaded stays false while the fields are being overwritten, so the object only
				// reports itself loaded after every field, the base data and the cache entry are
				// in place.
				IsLoaded = false;				
				
				// If the OID is smaller than 0 then it is a temp id.
				if (data.OID < 0)
				{
					// A negative OID that has already been mapped in the session is replaced by
					// its mapped id before SetOid, so the object is cached and found under the
					// same id as other objects; an unmapped negative OID is kept as it is.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
						data.OID = SessionInstance.MapOids[data.OID];
				}

				SetOid(data.OID);
	_fieldConveyorLaneId = data.ConveyorLaneId;
	_fieldMinimumPositionRightRail = data.MinimumPositionRightRail;
	_fieldMaximumPositionRightRail = data.MaximumPositionRightRail;
	_fieldMinimumPositionLeftRail = data.MinimumPositionLeftRail;
	_fieldMaximumPositionLeftRail = data.MaximumPositionLeftRail;
	_fieldColor = data.Color;
	_fieldColorFixedRail = data.ColorFixedRail;
	_fieldColorDisabledFixedRail = data.ColorDisabledFixedRail;
	_fieldSubLaneCount = data.SubLaneCount;
	_fieldSubLaneSeperationDistance = data.SubLaneSeperationDistance;

				
				// Runs after the own fields are copied and before SetAsResourceObject and the
				// cache entry, so the object is cached only with complete data.
				base.LoadData(data);

				// This type is always a resource object (it is in general not bound to any database archive)!!!
				SetAsResourceObject();
				// The cache entry is made on every completed load, not only on the first, because
				// the early return above only skips objects that are already loaded resource
				// objects.
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

				IsLoaded = true;			
			}
		}

		#endregion

		#region ========= INTERNAL GET METHODS =========

		/// <summary>
		/// Reloads a non server object. (If it was archived).
		/// </summary>
		public override void Reload()
		{	}

		#endregion

		#region ========= PUBLIC PROPERTY ACCESS METHODS =========

		/// <summary>
		/// Identifier of the lane. Per standard the lanes are numbered from right to left.
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Identifier of the lane. Per standard the lanes are numbered from right to left.")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		public Int32 ConveyorLaneId { get { return _fieldConveyorLaneId; }}
		
		/// <summary>
		/// Minimal position of the right rail
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Minimal position of the right rail")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		public Double MinimumPositionRightRail { get { return _fieldMinimumPositionRightRail; }}
		
		/// <summary>
		/// Maximal position of the right rail
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Maximal position of the right rail")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		public Double MaximumPositionRightRail { get { return _fieldMaximumPositionRightRail; }}
		
		/// <summary>
		/// Minimal position of the left rail
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Minimal position of the left rail")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		public Double MinimumPositionLeftRail { get { return _fieldMinimumPositionLeftRail; }}
		
		/// <summary>
		/// Maximal position of the left rail
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Maximal position of the left rail")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		public Double MaximumPositionLeftRail { get { return _fieldMaximumPositionLeftRail; }}
		
		/// <summary>
		/// Color of the lane (LTGRAY)
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Color of the lane (LTGRAY)")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(((String)(null)))]
		public Color Color { get { return _fieldColor; }}
		
		/// <summary>
		/// Coler of a fixed rail (LTGREEN)
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Coler of a fixed rail (LTGREEN)")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(((String)(null)))]
		public Color ColorFixedRail { get { return _fieldColorFixedRail; }}
		
		/// <summary>
		/// Coler of a fixed rail, when the lane is not activated (single mode) (GRAY)
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("Coler of a fixed rail, when the lane is not activated (single mode) (GRAY)")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(((String)(null)))]
		public Color ColorDisabledFixedRail { get { return _fieldColorDisabledFixedRail; }}
		
		/// <summary>
		/// In the case the conveyor lane can be divided into 2 (or more) sub lanes. 
		/// Sub lanes are not able to transport the PCBs independently from each other.
		/// </summary>
		[RangeValue(1, 10)]
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("In the case the conveyor lane can be divided into 2 (or more) sub lanes. Sub lanes are not able to transport the PCBs independently from each other.")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(1)]
		public Int32 SubLaneCount { get { return _fieldSubLaneCount; }}
		
		/// <summary>
		/// The distance between two sub lanes.
		/// </summary>
		
		[PropertyStereoType(PropertyType.Primitive)]
		[Documentation("The distance between two sub lanes.")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		public Double SubLaneSeperationDistance { get { return _fieldSubLaneSeperationDistance; }}
		#endregion

		#region ========= PROXY METHODS =========

		/// <summary>
		/// Gets the proxy for the service.
		/// </summary>
		/// <returns>Service channel for proxy</returns>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticConveyorLaneType GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticConveyorLaneType>("IStaticConveyorLaneType", SessionInstance);
		}
		#endregion

		#region ========= IProxy implementation =========


		#region --- GetProxy ---

		/// <summary>
		/// Calls the proxy method, returns null if no proxy exists.
		/// </summary>
		/// <returns>Channel of the web service </returns>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion

		#region --- FindObject ---

		///<summary>
		///This method recursively searches the object hierarchy for the object with the given OID.
		///It will return null if it does not find the correct object.
		///</summary>
		///<param name="nOid">OID of object to find</param>
		///<returns>Object that describes the given OID.</returns>
		public override IObject FindObject(int nOid)
		{
			IObject foundObject = null;

			// The start message is built only at debug level; the result messages in finally are
			// always logged.
			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting StaticConveyorLaneType[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The finally block logs the result even when the search throws; in that case
				// foundObject is still null and "did not find Object" is logged after the error.
				if (foundObject != null)
				{
					Logger.DoLog("StaticConveyorLaneType[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticConveyorLaneType[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return foundObject;
		}

		///<summary>
		///This method recursively searches the object hierarchy for the object with the given OID.
		///It will return null if it does not find the correct object.
		///</summary>
		///<param name="nOid">OID of object to find</param>
		///<returns>Object that describes the given OID.</returns>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting StaticConveyorLaneType[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("StaticConveyorLaneType[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticConveyorLaneType[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return foundObject;
		}

		#endregion

		#region --- GetChildServerObjects ---


		/// <summary>
		/// Returns all children of the this object that are server objects.
		/// This is needed for the save methods, to loop through all affected objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Flag indicating if only loadedobject should be included. If true, the system will not connect to the server.</param>
		/// <param name="nHierarchyLevel">Number of hierarchy levels to return, should be greater then 0</param>
		/// <param name="dictServerObjects">The dictionary contains the result, the server objects keys and a int value indicating the hierarchy level they where found.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			// The dictionary is checked before the try block, because the finally block reads
			// dictServerObjects.Count and would fail on null.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting StaticConveyorLaneType[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
			    // The count logged is the whole dictionary, including entries the caller added
			    // before this call, not only the ones added here.
			    Logger.DoLog("StaticConveyorLaneType[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		#endregion

		#region --- GetChildSubObjects ---

		/// <summary>
		/// Returns all objects of an object tree as flat list.
		/// </summary>
		/// <param name="childObjects">List where result is inserted.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		#endregion

		#region --- FindServerObject ---

		///<summary>
		///This method recursively searches for server objects. It does not search in aggregated objects that are not
		///server objects. This method is mainly used to bind parent objects in navigation scenarios.
		///If it does not find the correct object, null will be returned.
		///</summary>
		///<param name="nServerObjectId">Oid of server object to find</param>
		///<returns>Object that descibes the server oid</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting StaticConveyorLaneType[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("StaticConveyorLaneType[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticConveyorLaneType[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return foundObject;
		}

		#endregion

		#region --- IsReferencedInHierarchy ---

		///<summary>
		///Allows you find out if the object is referenced in this or in any of the given hierarchy. This includes
		///aggregations and associations. 
		///This method performs more or less the opposite as the FindObject method. THe Find method starts with a given hierarchy 
		///and tries to find an object with a given ID.
		///In this method an OID is given and the method will try to bind an object with this OID to the current hierarchy.
		///</summary>
		///<param name="nOid">OID of object to check.</param>
		///<returns>true if contained false if not.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bReturnValue = false;

			if (Logger.IsDebugEnabled)
			{
			    Logger.DoLog("Starting StaticConveyorLaneType[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				bReturnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
			    Logger.DoLog("StaticConveyorLaneType[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturnValue, OID);
			}

			return bReturnValue;
		}

		#endregion

		#region --- Undo ---

		void IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			// Only the first property of the operation is handled; every property id falls through
			// to OnCustomUndo, because this type has no settable properties of its own.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
			Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId bindToID = undoProperty.Id;
			object val = undoProperty.Value;

			switch (bindToID)
			{
			default:
				{
					val = OnCustomUndo(bindToID, val);
					break;
				}
			}
			// The value returned by OnCustomUndo is written back into the undo property, so the
			// operation holds the value that was replaced and can be redone.
			undoProperty.Value = val;
		}

		#endregion

		#region --- InternalFindObject ---

		/// <summary>
		/// Returns this object or an object in this hierarchy with the given ID, if exists.
		/// You should never have to call this method directly! It is called by the FindObject method
		/// of objects/collections that can contain your class. (This should be in general an
		/// aggregation)
		/// </summary>
		/// <param name="nOid">OID of child object.</param>
		/// <returns>Found object</returns>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// The own OID is checked first, so this object is returned even if a child would
				// match the same id.
				if (OID == nOid)
				{
					return this;
				}

				IObject foundObject = null;

				foundObject = OnInternalFindObject(nOid);
				return foundObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region --- InternalFindObjectDeep ---

		/// <summary>
		/// Returns this object or an object in this hierarchy with the given ID, if exists.
		/// Alos return non aggregated objects, such as server type objects. This method is internal 
		/// and called be other FindObjectDeep methods.
		/// </summary>
		/// <param name="nOid">OID of child object.</param>
		/// <returns>Found object</returns>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject foundObject = null;

				if (OID == nOid)
				{
					return this;
				}

				foundObject = OnInternalFindObjectDeep(nOid);
				return foundObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region --- InternalFindServerObject ---

		///<summary>
		///This method recursively searches for server objects. It does not search in aggregated objects that are not
		///server objects. This method is mainly used to bind parent objects in navigation scenarios.
		///If it does not find the correct object, null will be returned.
		///</summary>
		///<param name="nServerObjectId">Oid of server object to find</param>
		///<returns>Object that descibes the server oid</returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject foundObject = null;

				// Unlike the other searches, this object's own OID is not compared: it is not a
				// server object, so only OnInternalFindServerObject can give a result.
				foundObject = OnInternalFindServerObject(nServerObjectId);
				return foundObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		#endregion
		
		#region --- InternalGetChildServerObjects ---

		/// <summary>
		/// Returns all children of the this object that are server objects.
		/// This is needed for the save methods, to loop through all affected objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Flag indicating if only loadedobject should be included. If true, the system will not connect to the server.</param>
		/// <param name="nHierarchyLevel">Number of hierarchy levels to return, should be greater then 0</param>
		/// <param name="dictServerObjects">The dictionary contains the result, the server objects keys and a int value indicating the hierarchy level they where found.</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
		}
		
		#endregion

		#region --- InternalGetChildSubObjects ---

		/// <summary>
		/// Returns all objects of an object tree as flat list.
		/// </summary>
		/// <param name="childObjects">List where result is inserted.</param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}

		#endregion

		#region --- InternalIsReferencedInHierarchy ---

		///<summary>
		///Allows you find out if the object is referenced in this or in any of the given hierarchy. This includes
		///aggregations and associations. 
		///This method performs more or less the opposite as the FindObject method. THe Find method starts with a given hierarchy 
		///and tries to find an object with a given ID.
		///In this method an OID is given and the method will try to bind an object with this OID to the current hierarchy.
		///</summary>
		///<param name="nOid">OID of object to check.</param>
		///<returns>true if contained false if not.</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Matching the own OID counts as referenced, without asking
				// OnInternalIsReferencedInHierarchy.
				if (OID == nOid)
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorLaneType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
