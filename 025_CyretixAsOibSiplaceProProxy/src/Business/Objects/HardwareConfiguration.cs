using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ComponentModel = System.ComponentModel;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// <br>This class was auto-generated during the Code Investment process</br>
	/// <br>Group: Business Objects</br>
	/// </summary>
	[Serializable]
	sealed public class HardwareConfiguration
		: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region IDeserializationCallback Members

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session must be attached before the cache check, because IsResourceObject
			// objects are registered in that session's cache. Parents are restored last, after the
			// object has rejoined the session.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// If no session is being initialized for deserialization, the object is not cached,
			// but its parents are still restored.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}

		#endregion

		#region Private member variables

		private Int32 _fieldSubID = 0;
		private StationHardwareConfigurationType _fieldStationHardwareConfigurationType = StationHardwareConfigurationType.Undefined;
		#endregion

		#region Constructors

		internal HardwareConfiguration()
		{
		}
		
		internal HardwareConfiguration(Contracts.Data.Business.Objects.HardwareConfiguration data, IObject parent, Session session)
			: base(session)
		{
			// The parent is set before loading and before caching, since the sub-object cache
			// entry is made under that parent.
			SetParent(parent, false);
			// Call the LoadData so the properties of this message are copied to the class.
			LoadData(data);
			// The object is added to the parent's sub-object cache after its OID has been set by
			// LoadData.
			AddToServerObjectSubObjectCache(parent);
		}

		internal HardwareConfiguration(IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			// This overload loads no data, so SubID and the configuration type keep their defaults
			// of 0 and Undefined, yet the object is marked as loaded.
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		
		internal HardwareConfiguration(Contracts.Data.Business.Objects.HardwareConfiguration data, IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			// Call the LoadData so the properties of this message are copied to the class.
			LoadData(data);
			// The association id is assigned after LoadData, so base.LoadData cannot overwrite it.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		
		#endregion

		#region Data Method

		/// <summary>Called by the session to load data to the proxy</summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Data of any other contract type is ignored and leaves this instance unchanged.
			Contracts.Data.Business.Objects.HardwareConfiguration tmp = data as Contracts.Data.Business.Objects.HardwareConfiguration;
			if (tmp != null)
			{
				LoadData(tmp);
			}
		}

		/// <summary>Loads the data.</summary>
		/// <param name="data">The data.</param>
		internal void LoadData(Contracts.Data.Business.Objects.HardwareConfiguration data)
		{
			lock (LockObject)
			{
				Logger.DoLog("Loading HardwareConfiguration with OID: {0}", data.OID);
				// Once loaded as a resource object the instance is never reloaded: later data for
				// it is ignored. IsLoaded is then cleared so that lookups see the object as not
				// loaded until the new values are in place.
				if (IsLoaded && this.IsResourceObject) return;
				IsLoaded = false;
			
				// A negative OID is looked up in the session's MapOids table and replaced by the
				// mapped OID when one is present, so the cached object and SetOid use the mapped
				// value. A negative OID with no entry in the table stays negative.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
			
				SetOid(data.OID);
				_fieldSubID = data.SubID;
				// The integer from the data contract is cast to the enum without a range check, so
				// a value with no matching member is kept as is.
				_fieldStationHardwareConfigurationType = (StationHardwareConfigurationType)data.StationHardwareConfigurationType_Int;
				
			
				base.LoadData(data);
				
				// The object is marked as a resource object and put in the session's static
				// non-server cache under its final OID, which must be set first. Because of this
				// mark, the guard above skips any later LoadData call.
				this.SetAsResourceObject();
				SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				// IsLoaded is set only after all fields and the cache entry are in place. If an
				// earlier step throws, the flag stays false and a later LoadData call runs again.
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reloads this instance.
		/// </summary>
		public override void Reload()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
		/// </summary>
		[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
		[ComponentModel.DefaultValue(0)]
		public Int32 SubID
		{
			get { return _fieldSubID; }
		}
		
		/// <summary>
		/// The hardware configuration type, which is send to the station.
		/// </summary>
		[Model(true)]
		[Documentation("The hardware configuration type, which is send to the station.")]
		[ComponentModel.DefaultValue(StationHardwareConfigurationType.Undefined)]
		public StationHardwareConfigurationType StationHardwareConfigurationType
		{
			get { return _fieldStationHardwareConfigurationType; }
		}
		
		#endregion

		#region Internal Properties
		
		
		#endregion

		#region IProxy Members

		private Contracts.Service.Business.Objects.IHardwareConfiguration GetChannel()
		{
			// The channel is requested by the contract name "IHardwareConfiguration" for this
			// instance's session.
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IHardwareConfiguration>("IHardwareConfiguration", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion
		
		#region Public Methods

		/// <summary>Find Object.</summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>IObject.</returns>
		public override IObject FindObject(Int32 nOid)
		{
			IObject io = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting HardwareConfiguration[{1}]:FindObject({0})", nOid, this.OID);
			}
			try
			{
				io = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The result is logged even when an exception is rethrown. In that case io is
				// still null and the entry says the object was not found.
				if (io != null)
				{
					Logger.DoLog("HardwareConfiguration[{2}].FindObject({0}) found object type: {1}", nOid, io.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("HardwareConfiguration[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}
			return io;
		}

		/// <summary>Find Object.</summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>IObject.</returns>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			IObject io = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting HardwareConfiguration[{1}]:FindObjectDeep({0})", nOid, this.OID);
			}
			try
			{
				io = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (io != null)
				{
					Logger.DoLog("HardwareConfiguration[{2}].FindObjectDeep({0}) found object type: {1}", nOid, io.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("HardwareConfiguration[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}
			return io;
		}

		/// <summary>
		/// Gets the all server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> [b only include loaded].</param>
		/// <param name="nHierarchyLevel">The hierarchy level. -1 Means all levels. 1 Only this level. 2 Any this level and one below, etc.</param>
		/// <param name="dictServerObjects">The dict server objects. These will be keyed by OID.</param>
		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			// The argument is checked before the try block, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting HardwareConfiguration[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// This entry is logged whether the call succeeds or throws, and it is not limited
				// by IsDebugEnabled.
				Logger.DoLog("HardwareConfiguration[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Gets the child sub objects.
		/// </summary>
		/// <param name="childObjects">The child objects.</param>
		public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		
		/// <summary>Find Server Object.</summary>
		/// <param name="nServerObjectId">The server object id.</param>
		/// <returns>IObject.</returns>
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			IObject io = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting HardwareConfiguration[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			}
			try
			{
				io = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (io != null)
				{
					Logger.DoLog("HardwareConfiguration[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, io.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("HardwareConfiguration[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}
			return io;
		}

		/// <summary>
		/// Returns true if the passed object ID is found again in the hierarchy.  Checks myself
		/// as well as my parent and all their parents.
		/// </summary>
		/// <param name="nOid">The optional object ID to check for in this objects hierarchy.</param>
		/// <returns></returns>
		public override bool IsReferencedInHierarchy(Int32 nOid)
		{
			bool bIsIn = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting HardwareConfiguration[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}
			try
			{
				bIsIn = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// This entry is logged even when an exception is being rethrown, and then it
				// reports false.
				Logger.DoLog("HardwareConfiguration[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsIn, this.OID);
			}
			return bIsIn;
		}

		/// <summary>Finds the object.</summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>IObject.</returns>
		public override IObject InternalFindObject(Int32 nOid)
		{
			try
			{
				// The object's own OID is checked first, and the search goes on to
				// OnInternalFindObject only when it does not match.
				if (this.OID == nOid)
				{
					return this;
				}

				IObject io = null;
				io = OnInternalFindObject(nOid);
				
				return io;
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>Finds the object deep.</summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>IObject.</returns>
		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				IObject io = null;
				if (this.OID == nOid)
				{
					return this;
				}
				
				io = OnInternalFindObjectDeep(nOid);
				
				return io;
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>Finds the server object.</summary>
		/// <param name="nServerObjectId">The server object id.</param>
		/// <returns>IObject.</returns>
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				IObject io = null;
				// There is no OID check here: the search is left entirely to
				// OnInternalFindServerObject.
				io = OnInternalFindServerObject(nServerObjectId);
				return io;
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Gets the optional server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> [b only include loaded].</param>
		/// <param name="dictServerObjects">The dict server objects. These will be keyed by OID.</param>
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			#region No child objects....
			#endregion
		}

		/// <summary>
		/// Gets the child sub objects.
		/// </summary>
		/// <param name="childObjects">The child objects.</param>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
		{
			#region No child objects....
			#endregion
		}

		/// <summary>
		/// Returns true if the passed object ID is found again in the hierarchy.  Checks myself
		/// as well as my parent and all their parents.
		/// </summary>
		/// <param name="nOid">The optional object ID to check for in this objects hierarchy.</param>
		/// <returns></returns>
		public override bool InternalIsReferencedInHierarchy(Int32 nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("HardwareConfiguration.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		#endregion
		
		#region IUndo

		/// <summary>
		/// Only the first undo property is applied. Its value is passed through OnCustomUndo and
		/// written back, and this class applies no other change itself.
		/// </summary>
		void IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			Architecture.Rollback.UndoProperty prop1 = operation[0];
			Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId p1Id = prop1.Id;
			Object p1Value = prop1.Value;
			p1Value = OnCustomUndo(p1Id, p1Value);
			prop1.Value = p1Value;
		}
		#endregion
		
		#region Private Properties


		#endregion
	}
}
