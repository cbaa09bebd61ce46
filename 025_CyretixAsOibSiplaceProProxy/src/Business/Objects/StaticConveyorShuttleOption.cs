/*
 * Holds a read-only set of conveyor shuttle values (sub ID, X and Y size, maximum board length) on
 * the proxy side, copied from a data contract and cached in the session. The constructors attach
 * the parent, optionally load contract data or an association id, and then register the object in
 * the parent's sub-object cache. LoadData copies the fields under a lock, maps a negative OID to
 * the OID that is recorded in the session, and adds the object to the session's static non-server
 * cache. After deserialization, a resource object that has a session is registered again, and its
 * parents are restored. The finder methods wrap the Internal helpers with logging and rethrow;
 * they match only this object's own OID and otherwise defer to the On hooks, because the object
 * has no child objects.
 */
using System;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Drawing;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
		/// Conveyor shuttle parameters.
		/// </summary>
	[System.Serializable()]
	public sealed class StaticConveyorShuttleOption : NonServerObjectBase, IDeserializationCallback,  Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{


		#region De-serialization
		/// <summary>
		/// Runs after the runtime has rebuilt the object graph. The session that is being
		/// initialized for deserialization is bound first, so the cache registration and parent
		/// restoration that follow work against that session.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Set the thread-local sessionInstance. 
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects are put back in the cache. When there is no session, the
			// registration is skipped, but parents are still restored.
			if (_session != null && this.IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(this.OID, this);
			}
			SetParentsAfterDeserialization();
		}
		#endregion

		#region PROPERTYSTORAGE


		/// <summary>
		/// The fields start at zero, which matches the DefaultValue(0) of their properties. They
		/// change only in LoadData.
		/// </summary>
		private int _fieldSubID = 0;
		private double _fieldSizeX = 0;
		private double _fieldSizeY = 0;
		private double _fieldMaxBoardLength = 0;


		#endregion PROPERTYSTORAGE

		#region CONSTRUCTORS

		/// <summary>
		/// Sets no parent and loads no data, so every value stays at zero until LoadData runs.
		/// </summary>
		internal StaticConveyorShuttleOption() : base()
		{
		}

		/// <summary>
		/// The parent is set before LoadData. The registration in the parent's sub-object cache
		/// happens only after LoadData has assigned the OID.
		/// </summary>
		internal StaticConveyorShuttleOption(
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption data,
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent,
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Marks the object as loaded without copying any contract data, so SubID, SizeX, SizeY and
		/// MaxBoardLength stay at zero.
		/// </summary>
		internal StaticConveyorShuttleOption(
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, 
			Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid,
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			_aid = aid;
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Same order as the data-only constructor, but the association id is stored after the data
		/// is loaded and before the object is registered with the parent.
		/// </summary>
		internal StaticConveyorShuttleOption(
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption data, 
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, 
			Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid,
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		
		#endregion CONSTRUCTORS

		/// <summary>
		/// Binding of an association object data object to the proxy.
		/// </summary>
		/// <param name="data">The data contract to be bound.</param>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// A contract of any other type fails the as-cast, and the call then does nothing
			// without raising an error.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption dataCasted =
				data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption;
			if (dataCasted != null)
			{
				LoadData(dataCasted);
			}
		}

		#region GETTER

		/// <summary>
		/// Binding of a data object to the proxy.
		/// </summary>
		/// <param name="data">The data contract to be bound.</param>
	    internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticConveyorShuttleOption data)
	    {
            // Loads that lock the same LockObject run one at a time, so values from two contracts
            // are never mixed in one object.
            lock (this.LockObject)
            {
                Logger.DoLog("Loading StaticConveyorShuttleOption with OID: {0}", data.OID);
                //Don't load a resource object that already exist.
                if (this.IsLoaded && this.IsResourceObject) return;
                // IsLoaded stays false while the copy runs and is set again only at the end. An
                // exception between these points leaves the object marked as not loaded.
                this.IsLoaded = false;
                
                //If we have a new created object we receive a negative OID
                if (data.OID < 0)
                {
                    //The OID will be replaced with the OID of the created object in the service.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // For example, a contract with OID -5 whose MapOids entry is 1234 is
                        // loaded as 1234, and the contract's own OID is overwritten too. A
                        // negative OID with no entry in the map is kept unchanged.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                    
                this.SetOid(data.OID);

    			_fieldSubID = data.SubID;
    			_fieldSizeX = data.SizeX;
    			_fieldSizeY = data.SizeY;
    			_fieldMaxBoardLength = data.MaxBoardLength;
    			
                // Base data follows the object's own fields. The object is then marked as a
                // resource and cached under its final OID. Once IsResourceObject holds, later
                // LoadData calls return at the early check.
                base.LoadData(data);
                this.SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                this.IsLoaded = true;
            }
	    }
	#endregion GETTER

		/// <summary>
		/// Does nothing, so values change only through LoadData.
		/// </summary>
		public override void Reload()
	    {
	    }

		#region PROPERTIES

		[Documentation("StationRestrictionElement, used when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType).")]
		[global::System.ComponentModel.DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int SubID
		{
			get { return _fieldSubID; }
		}
		
		[Documentation("Size in X (length) of the shuttle extension in [mm].")]
		[global::System.ComponentModel.DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeX
		{
			get { return _fieldSizeX; }
		}
		
		[Documentation("Size in Y (width) of the shuttle extension in [mm].")]
		[global::System.ComponentModel.DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeY
		{
			get { return _fieldSizeY; }
		}
		
		[Documentation("Maximum length of a board, which can be processed by the shuttle in [mm]. 0.0 means no resrtiction set.")]
		[global::System.ComponentModel.DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double MaxBoardLength
		{
			get { return _fieldMaxBoardLength; }
		}
		#endregion PROPERTIES

		#region CHANNEL

		/// <summary>
		/// Requests from SessionManager a service channel of the IStaticConveyorShuttleOption
		/// contract, keyed by that name, for this object's session. IProxy.GetProxy hands this
		/// channel out.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticConveyorShuttleOption GetChannel()
		{
			return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticConveyorShuttleOption>("IStaticConveyorShuttleOption", SessionInstance);
		}
	
		#endregion



		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}


	#region FINDER
	
		/// <summary>
		/// Returns an IObject with the specified Oid.
		/// Only children of this object will be searched, no children of sub objects.
		/// </summary>
		/// <param name="nOid">Oid of the IObject</param>
		/// <returns>Found object or null</returns>
		public override IObject FindObject(int nOid)
		{
			// Only the start message depends on the debug level. The finally block logs on every
			// call. If the search throws, obj is still null, so "did not find Object" is logged
			// after the error entry and the exception then propagates.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticConveyorShuttleOption[{1}]:FindObject({0})", nOid, OID);
			}
			
			IObject obj = null;

			try
    	    {
                obj = this.InternalFindObject(nOid);
            }
            catch (Exception ex)
			{
                Logger.DoLog("StaticConveyorShuttleOption.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("StaticConveyorShuttleOption[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticConveyorShuttleOption[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			
			return obj;
		}

		/// <summary>
		/// Returns an IObject with the specified Oid.
		/// In contrast to FindObject(int) a deep search in all children including sub objects will performed.
		/// </summary>
		/// <param name="nOid">Oid of the IObject</param>
		/// <returns>Object or null</returns>
		public override IObject FindObjectDeep(int nOid)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticConveyorShuttleOption[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			
			IObject obj = null;
 
			try
    	    {
                obj = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
			{
                Logger.DoLog("StaticConveyorShuttleOption.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("StaticConveyorShuttleOption[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticConveyorShuttleOption[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			
			return obj;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Checked before the try block, so the Count read in the finally block cannot hit a
			// null dictionary.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticConveyorShuttleOption[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			
			try
    	    {
                // The internal method is empty for this type. The count that is logged is
                // therefore just the number of entries the caller passed in.
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
			{
                Logger.DoLog("StaticConveyorShuttleOption.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("StaticConveyorShuttleOption[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// The internal method adds nothing, so the caller's list comes back unchanged.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
    		{
				this.InternalGetChildSubObjects(childObjects);
      		}
      		catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorShuttleOption.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Unlike FindObject, there is no comparison with this object's own OID. Every id goes to
		/// OnInternalFindServerObject through the internal helper.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticConveyorShuttleOption[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			
			IObject obj = null;
 
			try
    	    {
                obj = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
			{
                Logger.DoLog("StaticConveyorShuttleOption.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("StaticConveyorShuttleOption[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticConveyorShuttleOption[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			
			return obj;
		}

		public override bool IsReferencedInHierarchy(int nOid)
		{
			// Stays false if the internal check throws, so the finally block logs "returning:
			// False" before the exception is rethrown.
			bool bIsReferenced = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticConveyorShuttleOption[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			
			try
    	    {
                bIsReferenced = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
			{
                Logger.DoLog("StaticConveyorShuttleOption.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("StaticConveyorShuttleOption[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
			}
			return bIsReferenced;
		}
	#endregion FINDER

		#region UNDO
		/// <summary>
		/// Reads only the first UndoProperty of the operation. The switch has no property cases, so
		/// every id goes to OnCustomUndo, and its return value is written back into that same
		/// UndoProperty.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty property = operation[0];//Get the UndoProperty stored at position 0
			
			PropertyId UndoId = property.Id;
			Object UndoValue = property.Value;
			switch (UndoId)
			{
				default:
					UndoValue = OnCustomUndo(UndoId, UndoValue);
					break;
			}
			property.Value = UndoValue;
		}
		#endregion UNDO

	#region FINDERHELPER	
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
      		{
				// A match on the object's own OID returns the object itself without calling the
				// hook. For example, if OID is 7, InternalFindObject(7) returns this and
				// InternalFindObject(8) asks OnInternalFindObject.
				if (this.OID == nOid)
					return this;
				
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retObj = null;
				
				retObj = OnInternalFindObject(nOid);
				
				return retObj;
      		}
      		catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorShuttleOption.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		

		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
      		{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retObj = null;

				// Same order as InternalFindObject: the own OID is checked first, and only other
				// OIDs reach the deep hook.
				if (this.OID == nOid)
					return this;
				
				retObj = OnInternalFindObjectDeep(nOid);
				
				return retObj;
      		}
      		catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorShuttleOption.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject retObj = null;
				// Defers entirely to the hook, because this object never matches a server object
				// id itself.
				retObj = OnInternalFindServerObject(nServerObjectId);
				return retObj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorShuttleOption.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Contributes no child server objects, so the dictionary is left untouched.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		}

		/// <summary>
		/// Has no sub-objects to add to the list.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}

		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
      		{
				// The object counts as referenced when the OID is its own. Any other OID is
				// decided by OnInternalIsReferencedInHierarchy.
				if (this.OID == nOid)
					return true;

      			return OnInternalIsReferencedInHierarchy(nOid);
      		}
      		catch (Exception ex)
			{
				Logger.DoLog("StaticConveyorShuttleOption.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
	#endregion FINDERHELPER
	}
}
