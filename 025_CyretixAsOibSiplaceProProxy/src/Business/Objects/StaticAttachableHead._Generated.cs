using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.Linq;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
	using System.Collections.ObjectModel;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Microsoft.Win32;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	
	using System.ServiceModel.Channels;
	using System.Net.Sockets;
	using System.Runtime.Serialization;


	/// <summary>
	/// Represents the static attachable head of a machine.  This is the static definition of what the attachable head represents (e.g., type).
    /// </summary>
	[Serializable]
	public sealed class StaticAttachableHead : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, IUndo, IDeserializationCallback
	{

		#region Fields

			private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldTypeId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();
			private AttachableHeadType _fieldType;
			private double _fieldOffsetX = 0.0;
			private double _fieldOffsetY = 0.0;
			private double _fieldOffsetZ = 0.0;
			private int _fieldSubID = 0;
			private double _fieldPCBCameraOffsetY = 0.0;
			private NozzleAcceleration _fieldMinNozzleAcceleration;
			private NozzleAcceleration _fieldMaxNozzleAcceleration;
			private ListProxy<HeadPosition> _fieldHeadPositions;
			private int _fieldStationPositionId = 0;
			private double _fieldAngle = 0.0;
			private double _fieldPCBCameraOffsetX = 0.0;
		
		#endregion
		#region Constructors

		/// <summary>
		/// This is needed for serialization/deserialization to work.
		/// </summary>
		internal StaticAttachableHead()
		{
		}
		/// <summary>
		/// This constructor is used when we are loading an object from a server.
		/// </summary>
		internal StaticAttachableHead(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Session session) : base(session)
		{
			// The parent is set before LoadData, so child objects created during the load can
			// already reach this object's parent. The object is added to the parent's sub-object
			// cache only after it is fully loaded.
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}
		internal StaticAttachableHead(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			// This constructor loads no data. It stores only the association id and marks the
			// object as loaded, so all offsets stay 0.0 and the sub-objects stay null until a
			// later LoadData call.
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// This constructor is used when we want to create a new client-side object that only loads the data that we pass in.  The data
		/// that we pass in is either empty for a new object or full-loaded for updating an existing object.
		/// </summary>
		internal StaticAttachableHead(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// _aid is assigned after LoadData, so any association id set during loading is
			// replaced by the one passed in.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
 
#endregion
		#region Methods

		/// <summary>
		/// Used by the abstract handler to call LoadData by an instance.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Data of any other contract type is ignored without an error, and the object keeps
			// its current state.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead typedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead;
			if (typedData != null)
			{
				LoadData(typedData);
			}
		}
		
		/// <summary>
		/// Handles the creation of objects from IObjectData.  If the object already exists, it is refreshed with new data.
		/// This method is also used for IObjectData objects that are not serializable.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead data)
		{
			// The whole refresh runs under LockObject, so a reader on another thread never sees
			// offsets from one load mixed with sub-objects from the previous one.
			lock(LockObject)
			{
				Logger.DoLog("Loading StaticAttachableHead with OID: {0}", data.OID);

				// A resource object that has finished loading is never overwritten; later loads
				// for it return here with no change, so the first loaded data stays in place.
				if (IsLoaded && IsResourceObject)
					return;

				// IsLoaded stays false for the rest of the refresh and is set back to true only at
				// the end, so an exception part way through leaves the object marked as not
				// loaded.
				IsLoaded = false;

				// A negative OID is replaced by the entry in SessionInstance.MapOids when one
				// exists. This writes into the caller's data object, so the caller also sees the
				// mapped OID. A negative OID with no entry is kept as it is.
				if(data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// SetOid must run before AddStaticNonServer below, because the cache entry is
				// keyed by OID.
				SetOid(data.OID);
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldOffsetZ = data.OffsetZ;
				_fieldSubID = data.SubID;
				_fieldPCBCameraOffsetY = data.PCBCameraOffsetY;
				_fieldStationPositionId = data.StationPositionId;
				_fieldAngle = data.Angle;
				_fieldPCBCameraOffsetX = data.PCBCameraOffsetX;
				base.LoadData(data);
				SetAsResourceObject();	
				// The object is marked as a resource object and then registered as a static
				// non-server object, which is what makes the early return above apply to every
				// later load.
				SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

				// Only the coupler id is stored here. Clearing _fieldType makes the Type getter
				// and the find methods resolve the new id lazily, instead of returning a head type
				// resolved from old data.
				_fieldTypeId.SetOID(data.Type, SessionInstance);
				_fieldType = null;
    

				// When the incoming value has the same OID and object type as the current one, the
				// existing instance is refreshed in place, so references other code holds to it
				// stay valid. Otherwise another instance is taken from ObjectInstanceHelper. A
				// null in the data clears the field.
				if (data.MinNozzleAcceleration != null)
				{
					if (_fieldMinNozzleAcceleration != null && _fieldMinNozzleAcceleration.OID == data.MinNozzleAcceleration.OID && ((int)_fieldMinNozzleAcceleration.ObjectType) == data.MinNozzleAcceleration.ObjectType_Int)
					{
						_fieldMinNozzleAcceleration.LoadData(data.MinNozzleAcceleration);
					}
					else
					{
						_fieldMinNozzleAcceleration = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration, NozzleAcceleration>(SessionInstance, data.MinNozzleAcceleration, this, false);
					}
				}
				else
				{
					_fieldMinNozzleAcceleration = null;
				}

				// Same reuse rule as for MinNozzleAcceleration above.
				if (data.MaxNozzleAcceleration != null)
				{
					if (_fieldMaxNozzleAcceleration != null && _fieldMaxNozzleAcceleration.OID == data.MaxNozzleAcceleration.OID && ((int)_fieldMaxNozzleAcceleration.ObjectType) == data.MaxNozzleAcceleration.ObjectType_Int)
					{
						_fieldMaxNozzleAcceleration.LoadData(data.MaxNozzleAcceleration);
					}
					else
					{
						_fieldMaxNozzleAcceleration = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration, NozzleAcceleration>(SessionInstance, data.MaxNozzleAcceleration, this, false);
					}
				}
				else
				{
					_fieldMaxNozzleAcceleration = null;
				}

				// The head position list is always rebuilt from scratch. A null HeadPositions in
				// the data gives an empty list, not null, and positions from a previous load are
				// dropped.
				_fieldHeadPositions = new ListProxy<HeadPosition>(SessionInstance, this, false, false);
				if (data.HeadPositions != null)
				{
					foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.HeadPosition item in data.HeadPositions)
					{
						HeadPosition newItem = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.HeadPosition, HeadPosition>(SessionInstance, item, _fieldHeadPositions);
						// Passing -1 to AddInternal adds each item, so the list keeps the order of
						// data.HeadPositions.
						_fieldHeadPositions.AddInternal(newItem, -1);
					}
				}
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Empty on purpose: the object is loaded only through LoadData, and this override never
		/// contacts the service.
		/// </summary>
		public override void Reload()
		{
		}

		/// <summary>
		/// Gets the offset: x, y, and z.
		/// </summary>
		/// <param name="pdX"></param>
		/// <param name="pdY"></param>
		/// <param name="pdZ"></param>
		public void GetOffset(out double pdX, out double pdY, out double pdZ)
		{
			try
			{
				double dX = 0.0;
				double dY = 0.0;
				double dZ = 0.0;
				pdX = 0.0;
				pdY = 0.0;
				pdZ = 0.0;
				// The outputs are set to 0.0 before the loop. If every attempt ends in a handled
				// communication error, the method returns 0.0 for all three values, and the
				// transaction scope is still committed.
				using(var st = new TransactionScope(SessionInstance))
				{
					// ForceCheckAlive and HandleCommunicationError receive the counter by ref, so
					// they can change how many attempts remain. Success breaks out at once, and
					// the loop never runs more than MaxNumberOfRetryAttempts times.
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							// While the service is known to be down and the session is not
							// initializing, an attempt only checks whether the service is alive
							// and makes no call. The GetOffset call is made on a later attempt.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
							}
							else
							{
								GetChannel().GetOffset(OID, ParentId, ServerObjectId, out dX, out dY, out dZ);
								// A successful call marks the service as alive again, so later
								// calls skip the alive check.
								SessionInstance.IsServiceAlive = true;
								break;
							}
}					catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
						}
					}
					// The values are copied to the outputs only after the loop, so the caller
					// never receives values from a call that failed part way.
					pdX = dX;
					pdY = dY;
					pdZ = dZ;
					st.Commit();
				}
			}
			catch (Exception ex)
			{
				// Every failure, including one from the transaction scope, is logged and then
				// rethrown unchanged.
				Logger.DoLog("StaticAttachableHead.GetOffset(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticAttachableHead GetChannel()
		{
			// A new channel is requested from SessionManager on every call. Nothing is cached in
			// this object.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticAttachableHead>("IStaticAttachableHead", SessionInstance);
		}
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		/// <summary>
		/// This method finds an object from this hierarchy.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{
			IObject oRetval = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticAttachableHead[{1}]:FindObject({0})", nOid, this.OID);
			} 
			try
			{
				oRetval = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (oRetval != null)
				{
					 Logger.DoLog("StaticAttachableHead[{2}].FindObject({0}) found object type: {1}", nOid, oRetval.GetType().Name, OID);
				} 
				else
				{
					 Logger.DoLog("StaticAttachableHead[{1}].FindObject({0}) did not find Object", nOid, OID);
				} 
			}
			return oRetval;
		}

		/// <summary>
		/// This method finds an object from a subobject of this hierarchy.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			IObject oRetval = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticAttachableHead[{1}]:FindObjectDeep({0})", nOid, this.OID);
			} 
			try
			{
				oRetval = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (oRetval != null)
				{
					 Logger.DoLog("StaticAttachableHead[{2}].FindObjectDeep({0}) found object type: {1}", nOid, oRetval.GetType().Name, OID);
				} 
				else
				{
					 Logger.DoLog("StaticAttachableHead[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				} 
			}
			return oRetval;
		}

		/// <summary>
		/// This method gets all the ServerObject children.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The check comes before the try block, so a null dictionary is not logged as an error
			// and never reaches the finally block, which reads its Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticAttachableHead[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			} 
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("StaticAttachableHead[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			} 
		}

		/// <summary>
		/// This method gets the server object children.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			IObject oRetval = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticAttachableHead[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			} 
			try
			{
				oRetval = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (oRetval != null)
				{
					 Logger.DoLog("StaticAttachableHead[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, oRetval.GetType().Name, OID);
				} 
				else
				{
					 Logger.DoLog("StaticAttachableHead[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				} 
			}
			return oRetval;
		}
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bRetval = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticAttachableHead[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			} 
			try
			{
				bRetval = InternalIsReferencedInHierarchy(nOid);			
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("StaticAttachableHead[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRetval, OID);
			}
			return bRetval;
		}
	

		/// <summary>
		/// Only the first property of the operation is used. Every property id goes to
		/// OnCustomUndo, because this class has no editable properties of its own.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty property = operation[0];
			PropertyId id = property.Id;
			object value = property.Value;
			switch (id)
			{
			default:
				value = OnCustomUndo(id, value);
				break;
			}		

			property.Value = value;
		}

		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if(OID == nOid)
				{
					return this;
				}
				IObject oTmp = null;
			
				//Call overridable methods
				oTmp = OnInternalFindObject(nOid);

				return oTmp;
			}
			catch(Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject oTmp = null;
				if(OID == nOid)
				{
					return this;
				}
				// The head type is resolved only when its coupler holds a loaded id. Because of
				// this, searching the hierarchy can create or fetch the AttachableHeadType
				// instance.
				if (_fieldType == null && _fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<AttachableHeadType>(SessionInstance, _fieldTypeId);
				}
				if(_fieldType != null)
				{
					// A match below the head type is checked before the head type itself, so a
					// descendant whose OID equals nOid is returned first. The same order applies
					// to each child below.
					oTmp = ((InternalIObject)_fieldType).InternalFindObjectDeep(nOid);
					if(oTmp != null)
					{
						return oTmp;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldType).OID == nOid)
					{
						return _fieldType;
					}

				}
				// Children are searched in this order: type, min acceleration, max acceleration,
				// head positions. The first match wins.
				if(_fieldMinNozzleAcceleration != null)
				{
					oTmp = ((InternalIObject)_fieldMinNozzleAcceleration).InternalFindObjectDeep(nOid);
					if (oTmp != null)
					{
						return oTmp;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldMinNozzleAcceleration).OID == nOid)
					{
						return _fieldMinNozzleAcceleration;
					}
				}
				if(_fieldMaxNozzleAcceleration != null)
				{
					oTmp = ((InternalIObject)_fieldMaxNozzleAcceleration).InternalFindObjectDeep(nOid);
					if (oTmp != null)
					{
						return oTmp;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldMaxNozzleAcceleration).OID == nOid)
					{
						return _fieldMaxNozzleAcceleration;
					}
				}
				if(_fieldHeadPositions != null)
				{
					oTmp = ((InternalIObject)_fieldHeadPositions).InternalFindObjectDeep(nOid);
					if (oTmp != null)
					{
						return oTmp;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldHeadPositions).OID == nOid)
					{
						return _fieldHeadPositions;
					}
				}

				//Call overridable methods
				oTmp = OnInternalFindObjectDeep(nOid);
				return oTmp;
			}
			catch(Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject oRetval = null;
				// Here the head type is found by its server object id through the coupler, without
				// searching inside it. It is resolved on demand, so it is returned even if it has
				// not been accessed before.
				if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					if (_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<AttachableHeadType>(SessionInstance, _fieldTypeId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}
				if (_fieldMinNozzleAcceleration != null)
				{
					oRetval = ((InternalIObject)_fieldMinNozzleAcceleration).InternalFindServerObject(nServerObjectId);
					if (oRetval != null)
					{
						return oRetval;
					}
				}
				if (_fieldMaxNozzleAcceleration != null)
				{
					oRetval = ((InternalIObject)_fieldMaxNozzleAcceleration).InternalFindServerObject(nServerObjectId);
					if (oRetval != null)
					{
						return oRetval;
					}
				}
				if (_fieldHeadPositions != null)
				{
					oRetval = ((InternalIObject)_fieldHeadPositions).InternalFindServerObject(nServerObjectId);
					if (oRetval != null)
					{
						return oRetval;
					}
				}
				oRetval = OnInternalFindServerObject(nServerObjectId);
				return oRetval;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		/// <summary>
		/// Empty: this object adds no server-object children, so the dictionary passed in is left
		/// unchanged.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		}

	     /// <summary>
	     /// Empty: no sub-objects are added to the list.
	     /// </summary>
	     public override void InternalGetChildSubObjects(List<IObject> childObjects)
	     {
	     }
          public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if(OID == nOid)
				{
					return true;
				}
				// Unlike InternalFindObjectDeep, this check never resolves the head type. A type
				// that has not been accessed yet is not searched, even if its coupler id matches
				// nOid.
				if(_fieldType != null)
				{
					if(((InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldType).OID == nOid)
					{
						return true;
					}
				}
				if(_fieldMinNozzleAcceleration != null)
				{
					if(((InternalIObject)_fieldMinNozzleAcceleration).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldMinNozzleAcceleration).OID == nOid)
					{
						return true;
					}
				}
				if(_fieldMaxNozzleAcceleration != null)
				{
					if(((InternalIObject)_fieldMaxNozzleAcceleration).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldMaxNozzleAcceleration).OID == nOid)
					{
						return true;
					}
				}
				if(_fieldHeadPositions != null)
				{
					if(((InternalIObject)_fieldHeadPositions).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldHeadPositions).OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("StaticAttachableHead.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

          #region IDeserializationCallback Members

          void IDeserializationCallback.OnDeserialization(object sender)
          {
               // The session comes from the static deserialization session, so it must be set
               // before that session changes. A resource object is put back into the session's
               // static cache, so later loads find it again.
               SetSessionInstance(Session.InitializingSessionForDeserialization);

               if (_session != null)
               {
                    if (IsResourceObject)
                    {
                         _session.ObjectCache.AddStaticNonServer(OID, this);
                    }
               }

               // Parents are restored last, after the session and the cache registration.
               SetParentsAfterDeserialization();
          }

          #endregion

		#endregion

		#region Properties
		/// <summary>
		/// Gets the 'Type' property of this 'StaticAttachableHead'. Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).
		/// </summary>
		[Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]

		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public AttachableHeadType Type
		{
			// Lazy: the head type is resolved on first access and kept until the next LoadData
			// clears it. This returns null while the coupler has no loaded id.
			get
			{
				if (_fieldType != null)
				{
					return _fieldType;
				} 
				if (_fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<AttachableHeadType>(SessionInstance, _fieldTypeId);
				}
				return _fieldType;
			}
		}

		/// <summary>
		/// Gets the 'OffsetX' property of this 'StaticAttachableHead'. Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)
		/// </summary>
		[Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetX
		{
			get
			{
				return _fieldOffsetX;
			}
		}

		/// <summary>
		/// Gets the 'OffsetY' property of this 'StaticAttachableHead'. Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)
		/// </summary>
		[Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetY
		{
			get
			{
				return _fieldOffsetY;
			}
		}

		/// <summary>
		/// Gets the 'OffsetZ' property of this 'StaticAttachableHead'. Offset Z vector relative to the parent object.  Default: 0.0 mm
		/// </summary>
		[Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetZ
		{
			get
			{
				return _fieldOffsetZ;
			}
		}

		/// <summary>
		/// Gets the 'SubID' property of this 'StaticAttachableHead'. For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
		/// </summary>
		[Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int SubID
		{
			get
			{
				return _fieldSubID;
			}
		}

		/// <summary>
		/// Gets the 'PCBCameraOffsetY' property of this 'StaticAttachableHead'. Y offset of the PCB camera to the origin of the head. Built-in position of the PCB Camera.The station S25HM2 has a modified travel range in order to support 0201 placement phase 2. The extended travel range allows for the camera to use the tape pocket for feeder position recognition. This achieves an improved pickup rate.A new implementation (also for HS50/55) will check, if feeder pockets can be send to the station instead of feeder drillings. LineControl does this by checking: Stationtravelrange - PCBCameraOffsetY )= Pocket position.
		/// </summary>
		[Documentation("Y offset of the PCB camera to the origin of the head. Built-in position of the PCB Camera.The station S25HM2 has a modified travel range in order to support 0201 placement phase 2. The extended travel range allows for the camera to use the tape pocket for feeder position recognition. This achieves an improved pickup rate.A new implementation (also for HS50/55) will check, if feeder pockets can be send to the station instead of feeder drillings. LineControl does this by checking: Stationtravelrange - PCBCameraOffsetY )= Pocket position.")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double PCBCameraOffsetY
		{
			get
			{
				return _fieldPCBCameraOffsetY;
			}
		}

		/// <summary>
		/// Gets the 'MinNozzleAcceleration' property of this 'StaticAttachableHead'. MinNozzleAcceleration
		/// </summary>
		[Documentation("MinNozzleAcceleration")]
		[TypeConverter(typeof(ExpandableObjectConverter))]

		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public NozzleAcceleration MinNozzleAcceleration
		{
			get
			{
				return _fieldMinNozzleAcceleration;
 
			}
		}

		/// <summary>
		/// Gets the 'MaxNozzleAcceleration' property of this 'StaticAttachableHead'. MaxNozzleAcceleration
		/// </summary>
		[Documentation("MaxNozzleAcceleration")]
		[TypeConverter(typeof(ExpandableObjectConverter))]

		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public NozzleAcceleration MaxNozzleAcceleration
		{
			get
			{
				return _fieldMaxNozzleAcceleration;
 
			}
		}

		/// <summary>
		/// Gets the 'HeadPositions' collection property of this 'StaticAttachableHead'. All available head positions for this static attachable head.
		/// </summary>
		[Documentation("All available head positions for this static attachable head.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]

		[Model(true)]
		[CollectionType("HeadPosition", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<HeadPosition> HeadPositions
		{
			get
			{
				return _fieldHeadPositions;
 
			}
		}

		/// <summary>
		/// Gets the 'StationPositionId' property of this 'StaticAttachableHead'. The position id of the head on the gatry, that is used on the station software. This is usually 1 for gantries with one head. For gantries with moder than one head (e.g. F stations or D1) this is 1 and 2.
		/// </summary>
		[Documentation("The position id of the head on the gatry, that is used on the station software. This is usually 1 for gantries with one head. For gantries with moder than one head (e.g. F stations or D1) this is 1 and 2.")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int StationPositionId
		{
			get
			{
				return _fieldStationPositionId;
			}
		}

		/// <summary>
		/// Gets the 'Angle' property of this 'StaticAttachableHead'. Angle as expressed in radians for offset purposes. Default: 0.0
		/// </summary>
		[Documentation("Angle as expressed in radians for offset purposes. Default: 0.0")]
		[DefaultValue(0)]
		[RangeValue(-3.14159265358979, 3.14159265358979)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Angle
		{
			// The value is given in radians. The RangeValue attribute limits it to about plus or
			// minus pi (roughly ±3.14159). The getter itself does not enforce the range.
			get
			{
				return _fieldAngle;
			}
		}

		/// <summary>
		/// Gets the 'PCBCameraOffsetX' property of this 'StaticAttachableHead'. X offset of the PCB camera to the origin of the head (reference segment). Built-in position of the PCB Camera. This attribute is used for the Twin head and the OSC Head.
		/// </summary>
		[Documentation("X offset of the PCB camera to the origin of the head (reference segment). Built-in position of the PCB Camera. This attribute is used for the Twin head and the OSC Head.")]
		[DefaultValue(0)]

		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double PCBCameraOffsetX
		{
			get
			{
				return _fieldPCBCameraOffsetX;
			}
		}

		#endregion
	}
}
