/*
 * Wraps an active-segment data object in a session-bound proxy that can hold one optional Point3d
 * child. The constructors set the parent, then LoadData maps a negative OID, sets the OID,
 * registers the object in the session's object cache and builds Point3. After that the object goes
 * into the parent's sub-object cache. Each public lookup method logs, rethrows any exception and
 * delegates to an Internal counterpart. Those check this object's OID and, in most cases, Point3's
 * subtree. After deserialization the object is re-attached to the initializing session and
 * re-cached if it is a resource object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Implements IDeserializationCallback so the session link and cache entry are rebuilt once a
	/// serialized graph has been fully restored.
	/// </summary>
	[Serializable]
	public sealed class ActiveSegment : NonServerObjectBase, IDeserializationCallback
	{
		/// <summary>
		/// Stays null when the loaded data carried no point, which is why every search method
		/// checks it before descending.
		/// </summary>
		[Documentation("Point in 3-d space representing the position of the Active Segment.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Proxy.Business.Objects.Point3d Point3 { get; private set; }

		/// <summary>
		/// Input that is not a Data.ActiveSegment is ignored without an exception, so the object
		/// keeps its previous state.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			var convertedDataType = data as Data.ActiveSegment;
			if(convertedDataType != null)
                this.LoadData(convertedDataType); 
		}

		/// <summary>
		/// The whole load runs under LockObject. OID handling must come first because both cache
		/// registrations key on the final OID.
		/// </summary>
		private void LoadData(Data.ActiveSegment data)
		{
        	lock(LockObject)
            {
				Logger.DoLog("Loading ActiveSegment with OID: {0}", data.OID);

				//If Object has been loaded already as a Resource Object, then we skip the loading of data...
				if(this.IsLoaded)
				{
					// Once loaded as a resource object, every later LoadData returns here, so the
					// first load's data wins.
					if(this.IsResourceObject)
						return;
				}

				// IsLoaded stays false until the last step, so an exception partway through leaves
				// the object marked as not loaded.
				this.IsLoaded = false;

				// Negative OIDs are replaced from the session's MapOids when an entry exists. For
				// example, if -3 maps to 1045, data.OID becomes 1045 on the caller's data object
				// too. An unmapped negative OID is kept as it is.
				if (data.OID < 0)
				{
					if (this.SessionInstance.MapOids.ContainsKey(data.OID))
					{
						// get object OID from map
						data.OID = this.SessionInstance.MapOids[data.OID];
					}
				}

				//Make sure that OID is set first before anything else...
				SetOid(data.OID);

				this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

				base.LoadData(data);

				// SetAsResourceObject is what makes the early return above apply to any later
				// LoadData call.
				SetAsResourceObject();

				// Added to the static non-server cache as well as the newly-created one.
				// OnDeserialization repeats this registration for resource objects.
				this.SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

				//Load ActiveSegment
				if(data.Point3 != null)

					
					this.Point3 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d>(this.SessionInstance, data.Point3, this, false);

				// Set only after Point3 has been resolved, so IsLoaded true means the child is in
				// place.
				this.IsLoaded = true;
			}
		}

		public override void Reload()
		{
		}	   
				
		/// <summary>
		/// Start logging happens only when debug is enabled. The result line in finally is always
		/// written, and exceptions are logged at Error level and rethrown with their stack intact.
		/// </summary>
		public override IObject FindObject(Int32 nOid)
		{
			IObject result = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ActiveSegment[{1}]:FindObject({0})", nOid, this.OID);
			}

		   	try
		   	{
				result = this.InternalFindObject(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// On an exception, result is still null here, so the "did not find" line is also
				// written before the rethrow.
				if (result != null)
				{
					Logger.DoLog("ActiveSegment[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("ActiveSegment[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}
        	return result;
		}
           
		/// <summary>
		/// Returns a Child object from the transient Hierarachy, that has the given object Id. 
		/// Only used inernally (from Client Code). Does not Error when not found, simply returns null
		/// </summary>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			// Same structure as FindObject, but delegates to InternalFindObjectDeep.
			IObject result = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ActiveSegment[{1}]:FindObjectDeep({0})", nOid, this.OID);
			}

		   	try
		   	{
				result = this.InternalFindObjectDeep(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (result != null)
				{
					Logger.DoLog("ActiveSegment[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("ActiveSegment[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}
        	return result;
		}

		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
		   	// The null check runs before any logging, so a null dictionary produces no log
		   	// entries.
		   	if(null == dictServerObjects)
			                throw new ArgumentNullException("dictServerObjects");
							
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ActiveSegment[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}

		   	try
		   	{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// InternalGetChildServerObjects adds nothing for this type, so the logged count is
				// just the number of entries the caller passed in.
				Logger.DoLog("ActiveSegment[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Simply provides the child sub objects - This call can be executed against a hierarchy level 0. There is no refreshing of the hierarchy done.
		/// </summary>
		/// <returns> Only actual (Data)Container classes are returned. No reference classes. We return only the classes that can again have child objects.</returns>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (null == childObjects)
				throw new ArgumentNullException("childObjects");

           
			// Unlike the other public wrappers, this one writes no start or result log; only
			// failures are logged.
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

        // Internal method used for accessing the hierarchy from the client side
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			// InternalFindServerObject only compares this object's own OID and never looks into
			// Point3.
			IObject result = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ActiveSegment[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			}

		   	try
		   	{
				result = this.InternalFindServerObject(nServerObjectId);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (result != null)
				{
					Logger.DoLog("ActiveSegment[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("ActiveSegment[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}
        	return result;
        }
           
		public override Boolean IsReferencedInHierarchy(Int32 nOid)
		{
			Boolean result = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ActiveSegment[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}

		   	try
		   	{
				result = this.InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("ActiveSegment[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.OID);
			}
        	return result;
		}

		/// <summary>
		/// Checks in this order: this object, then Point3's subtree, then Point3 itself. The first
		/// match wins, and null means no match.
		/// </summary>
		public override IObject InternalFindObject(Int32 nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return this;
				} 

				if (this.Point3 != null)
				{
					IObject result = Point3.InternalFindObject(nOid);

					if (result != null)
						return result;		 
						
					if(Point3.OID == nOid)
						return Point3;		
				}	   					
					
				return null;
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Follows the same order as InternalFindObject, but calls the deep variant on Point3.
		/// </summary>
		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return this;
				} 

				if (this.Point3 != null)
				{
					IObject result = Point3.InternalFindObjectDeep(nOid);

					if (result != null)
						return result;		 
						
					if(Point3.OID == nOid)
						return Point3;		
				}	   					
					
				return null;
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
           
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				if (this.OID == nServerObjectId)
				{
					return this;
				} 

				return null;
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Adds no entries, because this object holds no server-object children.
		/// </summary>
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
        }

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{	
					
				// Point3 is descended only when it is neither a resource object nor a named
				// object. This object never adds itself or Point3 to the list directly.
				if(this.Point3 != null && !Point3.IsResourceObject && !Point3.IsNamedObject)
					Point3.InternalGetChildSubObjects(childObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}							   
           
		/// <summary>
		/// Uses the same search order as InternalFindObject, returning true instead of the object.
		/// </summary>
		public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return true;
				} 
				
				if (this.Point3 != null)
				{
					if(Point3.InternalIsReferencedInHierarchy(nOid))
						return true;
						
					if(Point3.OID == nOid)
						return true;					
				}		  


				return false;
			}
			catch(Exception ex)
			{
				Logger.DoLog("ActiveSegment:InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}



		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Uses the static session set up for deserialization. If that session is null, the
			// cache step is skipped but parents are still restored.
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			
			if(_session != null)
				if(this.IsResourceObject)
					_session.ObjectCache.AddStaticNonServer(this.OID, this);
					
			this.SetParentsAfterDeserialization();
		}						 
					
		/// <summary>
		/// Binds only the session; no data is loaded, so IsLoaded and OID keep their base-class
		/// defaults.
		/// </summary>
		internal ActiveSegment(Architecture.Objects.Session session) : base(session)
		{
			
		}

		internal	ActiveSegment(Data.ActiveSegment data, Architecture.Interfaces.IObject parent, Architecture.Objects.Session session) :
			 base(session)
		{
			// The parent is set before LoadData so it is already in place while Point3 is created
			// with this object as its parent.
			SetParent(parent, false);
			LoadData(data); 		
			
			// Runs after LoadData so the sub-object cache entry uses the final, possibly remapped,
			// OID.
			AddToServerObjectSubObjectCache(parent);
		}
		
		internal	ActiveSegment(Data.ActiveSegment data, Architecture.Interfaces.IObject parent, AssociationId aid, Architecture.Objects.Session session) :
			base(session)
		{	
			SetParent(parent, false);	
			LoadData(data);

			// The association id is stored only after loading has completed; it is otherwise
			// identical to the previous constructor.
			_aid = aid;
			
			AddToServerObjectSubObjectCache(parent);
		}
	}
}
