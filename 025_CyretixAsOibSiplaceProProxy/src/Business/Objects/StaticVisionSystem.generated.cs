/*
 * Serializable proxy for a static vision-system record held under a parent object within a
 * session. It loads its state from a contract data object, registers itself in the session's
 * static non-server cache, and keeps a coupler to a VisionSystemType that is resolved only when
 * first needed. The public find and hierarchy methods wrap their Internal counterparts with
 * logging and rethrow. Each Internal method checks this object's own OID, then the linked type,
 * then falls back to an On hook from the base class. Deserialization rebinds the object to a
 * session, and undo sends every property to OnCustomUndo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ArgumentNullException=System.ArgumentNullException;
using Logger=Cyretix.As.Oib.Common.Proxy.Logging.Logger;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/*------------------------------------------------------------------------------*/
	[Serializable]
	public sealed class StaticVisionSystem : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo // class StaticVisionSystem
	{
		#region Fields .................................................................

		/// <summary>
		/// Cached resolved type object; null until the Type getter or a find method resolves it
		/// from the coupler, and set back to null by LoadData so the next access resolves it again.
		/// </summary>
		private VisionSystemType _fieldType;
		/// <summary>
		/// Holds the OID of the linked type; readonly, so LoadData updates this same instance
		/// through SetOID instead of replacing it.
		/// </summary>
		private readonly Coupler _fieldTypeId = new Coupler();
		/// <summary>
		/// Copied from data.SubID in LoadData and exposed unchanged through SubID.
		/// </summary>
		private int _fieldSubID = 0;

		#endregion

		#region IDeserializationCallback Members .......................................

		/// <summary>
		/// Called after the object graph has been deserialized; the session must be set before the
		/// cache is touched, because _session is read on the next line.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects go back into the static non-server cache; otherwise the object
			// is only rebound to the session and its parents.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		} // OnDeserialization

		#endregion

		#region Ctors ..................................................................
		#region StaticVisionSystem() ...................001 .0.0.0-0.....

		/// <summary>
		/// Sets no parent and loads no data, so OID, SubID and the type coupler keep their field
		/// defaults.
		/// </summary>
		internal StaticVisionSystem()
		{
		}

		#endregion

		#region StaticVisionSystem(data, parent) ........001 .0.0.0-0.....

		/// <summary>
		/// Sets the parent, loads the data, then registers with the parent's sub-object cache, in
		/// that order; data must not be null, because LoadData reads data.OID at once.
		/// </summary>
		internal StaticVisionSystem(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem data, IObject parent, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData( data);

		    AddToServerObjectSubObjectCache(parent);
		} // StaticVisionSystem

		#endregion

		#region StaticVisionSystem(parent, aid) .........001 .0.0.0-0.....

		/// <summary>
		/// Marks the object loaded without reading any data, so OID, SubID and the coupler stay at
		/// their defaults and Type returns null unless the coupler is loaded later.
		/// </summary>
		internal StaticVisionSystem(IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			_aid = aid;
			IsLoaded = true;

		AddToServerObjectSubObjectCache(parent);
		} // StaticVisionSystem

		#endregion

		#region StaticVisionSystem(data, parent, aid) ...001 .0.0.0-0.....

		/// <summary>
		/// Same steps as the data constructor, but it also stores the association id after loading
		/// and before registering with the parent.
		/// </summary>
		internal StaticVisionSystem(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem data, IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		} // StaticVisionSystem

		#endregion
		#endregion

		/*----------------------------------------------------------------------*/
		#region Loading ................................................................
		#region LoadDataFromBase(data) .................001 .0.0.0-0.....

		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Any data object of another type makes the cast yield null, and the call then does
			// nothing.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem d = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem;
			if (d != null)
			{
				LoadData(d);
			}
		} // LoadDataFromBase

		#endregion

		#region LoadData(data) .........................001 .0.0.0-0.....

		/// <summary>
		/// Runs entirely under LockObject, so concurrent loads on the same instance are serialized.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticVisionSystem data)
		{lock(LockObject) {
			// A null data argument throws a NullReferenceException here, before any state changes.
			Logger.DoLog("Loading StaticVisionSystem with OID: {0}", data.OID);


			//if already loaded, we are done!!!
			if (IsLoaded && IsResourceObject) return;

			// IsLoaded stays false for the rest of the load; if a step below throws, the object is
			// left marked not loaded.
			IsLoaded = false;

			//if we are given a no longer valid OID, translate it to the new OID
			if (data.OID < 0)
			{
				// A negative OID not found in MapOids is kept as is; a mapped one, e.g. -5 mapped
				// to 1200, overwrites data.OID, so the caller's data object is changed too.
				if (SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID];
				}
			}
			// The OID is set before the cache step, because the cache is keyed by this resolved
			// value.
			SetOid(data.OID);

			//set field _SubID when different
			if (_fieldSubID != data.SubID)
			{
				_fieldSubID = data.SubID;
			}

			// The base class loads its own part after SubID has been copied here.
			base.LoadData(data);

			SetAsResourceObject();
			// Keyed by OID, so a later load with the same OID re-adds this instance under that
			// key.
			SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
			// Only the type's OID is stored now; the object itself is fetched on demand, which is
			// why the cached instance is cleared right after.
			_fieldTypeId.SetOID(data.Type, SessionInstance);
			_fieldType = null;
			IsLoaded = true;
}
		} // LoadData

		#endregion

		#region Reload() ...............................001 .0.0.0-0.....

		/// <summary>
		/// Does nothing; state changes only through LoadData.
		/// </summary>
		public override void Reload()
		{
		} // Reload

		#endregion
		#endregion

		/*----------------------------------------------------------------------*/
		#region Properties .............................................................
		#region Type ...............................................001 .0.0.0-0.....

		/// <summary>
		/// Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).
		/// </summary>
		[Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoTypeAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Coupler)]
		public  VisionSystemType Type
		{
			get
			{
				// Returns the cached instance once it has been resolved.
				if (_fieldType != null)
				{
					return _fieldType;
				}

				// If the coupler holds no OID, null is returned and resolution is tried again on
				// every later access.
				if (_fieldTypeId.IsLoaded)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VisionSystemType>(SessionInstance, _fieldTypeId);
				}
				return _fieldType;

			}
		} // Type

		#endregion

		#region SubID ...............................................001 .0.0.0-0.....

		/// <summary>
		/// For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
		/// </summary>
		[DefaultValue(0)]
		[Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
		[Model(true)]
		[PropertyStereoTypeAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		public int SubID
		{get { return _fieldSubID; }
		}

		#endregion
		#endregion
		/*----------------------------------------------------------------------*/

		#region IProxy Members .........................................................
		#region GetChannel() ...........................................001 .0.0.0-0.....

		private IStaticVisionSystem /*Contracts*/ GetChannel()
		{
// A channel is requested on every call, looked up by the contract name and the current session;
// nothing is cached here.
return SessionManager.GetChannel<IStaticVisionSystem>("IStaticVisionSystem", SessionInstance);
		}

		#endregion

		#region GetProxy() .............................................001 .0.0.0-0.....

		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion
		#endregion

		/*----------------------------------------------------------------------*/
		#region Overridden Methods .....................................................
		#region FindObject(nOid) .......................................001 .0.0.0-0.....

		public override IObject FindObject(int nOid)
		{IObject returnValue = null; // reset return value

			// Only the start message depends on debug logging; the outcome messages in finally are
			// written on every call.
			if (Logger.IsDebugEnabled)
			{Logger.DoLog("Starting StaticVisionSystem[{1}]:FindObject({0})", nOid,OID);}

			try
			{returnValue = InternalFindObject(nOid);}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.FindObject(): Got exception!", Logger.LogLevel.Error, x);
				// A bare throw keeps the original stack trace; finally still runs and logs "did
				// not find", because returnValue is still null.
				throw;
			}
			finally
			{
				if (returnValue != null)
				{
					// GetType().Name logs the concrete runtime type that was found.
					Logger.DoLog("StaticVisionSystem[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticVisionSystem[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return returnValue;
		} // FindObject

		#endregion

		#region FindObjectDeep(nOid) ...................................001 .0.0.0-0.....

		public override IObject FindObjectDeep(int nOid)
		{IObject returnValue = null; // reset return value

			if (Logger.IsDebugEnabled)
			{Logger.DoLog("Starting StaticVisionSystem[{1}]:FindObjectDeep({0})", nOid,OID);}

			try
			{returnValue = InternalFindObjectDeep(nOid);}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				if (returnValue != null)
				{
					Logger.DoLog("StaticVisionSystem[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticVisionSystem[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return returnValue;
		} // FindObjectDeep

		#endregion

		#region GetChildServerObjects(...) .............................001 .0.0.0-0.....

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		// Checked before the try block, so a null argument is thrown without the error log entry.
		if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{Logger.DoLog("Starting StaticVisionSystem[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);}

			try
			{InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				// The count covers the whole dictionary, including entries the caller added
				// earlier; the Internal method adds none, so it equals the incoming count.
				Logger.DoLog("StaticVisionSystem[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		} // GetChildServerObjects

		#endregion

		#region GetChildSubObjects(...) .................................001 .0.0.0-0.....

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Checked outside the try, so this exception is not logged as an error.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
			// The Internal override is empty, so the list comes back unchanged.
			InternalGetChildSubObjects( childObjects);
			

			}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}} // GetChildSubObjects

		#endregion

		#region FindServerObject(nServerObjectId) ......................001 .0.0.0-0.....

		public override IObject FindServerObject(int nServerObjectId)
		{IObject returnValue = null; // reset return value

			if (Logger.IsDebugEnabled)
			{Logger.DoLog("Starting StaticVisionSystem[{1}]:FindServerObject({0})", nServerObjectId,OID);}

			try
			{returnValue = InternalFindServerObject(nServerObjectId);}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.FindServerObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				if (returnValue != null)
				{
					Logger.DoLog("StaticVisionSystem[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticVisionSystem[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return returnValue;
		} // FindServerObject

		#endregion

		#region IsReferencedInHierarchy(nOid) ..........................001 .0.0.0-0.....

		public override bool IsReferencedInHierarchy(int nOid)
		{bool returnValue = false; // reset return value

			if (Logger.IsDebugEnabled)
			{Logger.DoLog("Starting StaticVisionSystem[{1}]:IsReferencedInHierarchy({0})", nOid,OID);}

			try
			{returnValue = InternalIsReferencedInHierarchy(nOid);}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
			finally
			{
				// Logged in finally, so the reported value is false whenever the Internal call
				// threw.
				Logger.DoLog("StaticVisionSystem[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
			}
			return returnValue;
		} // IsReferencedInHierarchy

		#endregion
		#endregion

		/*----------------------------------------------------------------------*/
		#region UNDO Functionality .....................................................
		#region Undo(operation) ........................................001 .0.0.0-0.....

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property entry of the operation is read and written.
			var up = operation[0];
			PropertyId pid = up.Id;
			object objValue = up.Value;			
			// No property has its own case, so every id takes the default branch.
			switch (pid)
			{
				default:
					{
						// The value returned by the hook is written back into the entry, so the
						// operation then carries the value the hook produced.
						objValue = OnCustomUndo(pid, objValue);
						up.Value = objValue;
					}
					break;
			}
		} // Undo

		#endregion
		#endregion

		/*----------------------------------------------------------------------*/
		#region InternalMethods .........................................................
		#region InternalFindObject(nOid) ...............................001 .0.0.0-0.....

		public override IObject InternalFindObject(int nOid)
		{try
			{if (OID == nOid) {return this;}

		IObject returnObject = null;
				// Apart from its own OID, this object delegates the shallow search wholly to the
				// hook and does not look at the linked type.
				returnObject= OnInternalFindObject(nOid);
				return returnObject;}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.InternalFindObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
		} // InternalFindObject

		#endregion

		#region InternalFindObjectDeep(nOid) ...........................001 .0.0.0-0.....

		public override IObject InternalFindObjectDeep(int nOid)
		{try
			{IObject returnValue = null;
			if (OID == nOid) {return this;}

			// Resolves the type the same lazy way as the Type getter, so a deep search can load
			// the type object as a side effect.
			if (_fieldType == null && _fieldTypeId.IsLoaded)
			{
				_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VisionSystemType>(SessionInstance, _fieldTypeId);
			}
			if (_fieldType!= null)
			{
				// The type's subtree is searched first, then the type's own OID, then the hook;
				// e.g. with this OID 10 and type OID 20, nOid 20 returns the type unless its
				// subtree returns a match first.
				returnValue = _fieldType.InternalFindObjectDeep(nOid);
				if (returnValue != null)
				{
					return returnValue;
				}
				if (_fieldType.OID == nOid)
				{
					return _fieldType;
				}
			}

			returnValue = OnInternalFindObjectDeep(nOid);
			return returnValue;}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
		} // InternalFindObjectDeep

		#endregion

		#region InternalFindServerObject(nServerObjectId) ..............001 .0.0.0-0.....

		public override IObject InternalFindServerObject(int nServerObjectId)
		{try
			{IObject returnObject = null;
			// Compares against the coupler's stored OID, so the type object is only resolved when
			// the id matches.
			if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
			{
				if (_fieldType == null)
				{
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VisionSystemType>(SessionInstance, _fieldTypeId);
				}
				// ObjectType of the resolved type is written to the log before it is returned.
				Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
				return _fieldType;
			}

			returnObject= OnInternalFindServerObject(nServerObjectId);
			return returnObject;}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}
		} // InternalFindServerObject

		#endregion

		#region InternalGetChildServerObjects(...) .....................001 .0.0.0-0.....

		/// <summary>
		/// Contributes no server objects; the dictionary is left as received.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
		}

		#endregion

		#region InternalGetChildSubObjects(...) .........................001 .0.0.0-0.....

		/// <summary>
		/// Has no sub-objects to add.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}

		#endregion

		#region InternalIsReferencedInHierarchy(nOid) ..................001 .0.0.0-0.....

		public override bool InternalIsReferencedInHierarchy(int nOid)
		{try
			{if (OID == nOid) {return true;}

			// Unlike the deep find, only an already-resolved type is checked; an unresolved
			// coupler is not loaded here, so such a case falls through to the hook.
			if (_fieldType != null)
			{
				if (_fieldType.InternalIsReferencedInHierarchy(nOid))
				{
					return true;
				}
				if (_fieldType.OID == nOid)
				{
					return true;
				}
			}
			// Reached only when neither this object nor the cached type matched.
			return OnInternalIsReferencedInHierarchy(nOid);
}
			catch (Exception x)
			{
				Logger.DoLog("StaticVisionSystem.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, x);
				throw;
			}} // InternalIsReferencedInHierarchy

		#endregion
		#endregion
	} // class StaticVisionSystem
}
