/*
 * Holds a machine track area's start and end track numbers as a client-side non-server object that
 * reads its values from a contract data object and has no setters. LoadData copies the values
 * under LockObject and maps a negative OID through the session's MapOids. It then registers the
 * instance in the session's static non-server cache, and deserialization registers it there again.
 * IUndo.Undo swaps a recorded value with the current one. The lookup methods check this object's
 * own OID and otherwise defer to the base class's On… hooks, logging and rethrowing any exception.
 */
using Session = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;


using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

#endregion

// ReSharper disable InconsistentNaming
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Represents the a machine's track area
	/// </summary>
	[Serializable]
    public sealed class StartEndTrackArea : NonServerObjectBase,
		IDeserializationCallback,
		IProxy,
		IUndo
    {
        /// <summary>
        /// Runs once the object graph is deserialized, because the serialized fields carry no
        /// session. It attaches the deserialization session, re-registers a resource object in that
        /// session's cache when a session is present, and restores parent links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(OID, this);
            SetParentsAfterDeserialization();
        }

		#region Data

		// INSERT NEW DATA

        private Int32 _fieldStartTrack;
        /// <summary>
        /// Both fields are written only by LoadData and IUndo.Undo; the public properties expose
        /// them read-only.
        /// </summary>
        private Int32 _fieldEndTrack;

		#endregion Data

		/// <summary>
		/// Leaves session, parent and OID unset, so StartTrack and EndTrack read 0.
		/// </summary>
		internal StartEndTrackArea()
		{
		}

		/// <summary>
		/// LoadData assigns the OID before the object is added to the parent's sub-object cache.
		/// </summary>
		internal StartEndTrackArea(
            Contracts.Data.Business.Objects.StartEndTrackArea data,
			IObject parent,
			Session session) : base(session)
		{
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Marks the object loaded without any data, so both track numbers stay 0 unless LoadData
		/// later runs and is not skipped by its resource check.
		/// </summary>
		internal StartEndTrackArea(
			IObject parent,
            AssociationId aid,
			Session session) : base(session)
		{
			SetParent(parent, false);
			_aid = aid;
			IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// The association id is stored after LoadData, so it is in place when the parent's cache
		/// registration runs.
		/// </summary>
		internal StartEndTrackArea(
            Contracts.Data.Business.Objects.StartEndTrackArea data,
			IObject parent,
            AssociationId aid,
			Session session) : base(session)
		{
			SetParent(parent, false);
            LoadData(data);
			_aid = aid;
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Data of any other contract type is ignored, and so is null, because the `is` test fails
		/// on null.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            if (data is Contracts.Data.Business.Objects.StartEndTrackArea)
			{
                LoadData(data as Contracts.Data.Business.Objects.StartEndTrackArea);
			}
		}

        /// <summary>
        /// Null data throws at the first log call. Once the object is loaded and marked as a
        /// resource, later calls return without change, so a resource keeps its first values.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.StartEndTrackArea data)
		{
			lock (LockObject)
			{
                Logger.DoLog("Loading StartEndTrackArea with OID: {0}", data.OID);

				// We should check and not reload data once 
				// we have loaded the data from the server:
                if (IsLoaded && IsResourceObject) return;
                
				// While loading, IsLoaded is false, and it stays false if any later step throws.
				IsLoaded = false;

                // ModelCreator never informs us about SHADOW OIDs now (which are always less than zero),
                // but the PSCommSession-object does.
                // We will here correct the data.OID to an otherwise ModelCreator informed OID.

                if (data.OID < 0)
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];

                // The OID may be the mapped one. For example, data.OID -7 with MapOids[-7] = 120
                // gives OID 120, while an unmapped -7 stays -7. The mapping also rewrites data.OID
                // in the caller's object.
                SetOid(data.OID);

				// INSERT NEW DATA

                _fieldStartTrack = data.StartTrack;
                // These fields are copied before base.LoadData, which the existing note requires
                // to run last.
                _fieldEndTrack = data.EndTrack;

				// Load base data last because base object is the final data
				// and is neccessary during cleanup or first setting of data:
                base.LoadData(data);
				// After loading data, indicate that our the instance
				// of this object in the client is a resource:
				SetAsResourceObject();
                // The cache key is the final, possibly remapped OID.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Intentionally empty: nothing is fetched again, so values change only through LoadData or
		/// Undo.
		/// </summary>
		public override void Reload()
		{
		}

		#region Data Properties

		/// <summary>
        /// property StartTrack
		///  <Url>?ObjectType=StartEndTrackArea&amp;Property=StartTrack</Url>
		/// </summary>
        [DefaultValue(0)]
        [Documentation("The start track number, returns where first track feeder will begin (0 for empty).")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Int32 StartTrack
		{
			// Reads 0 until data is loaded.
			get { return _fieldStartTrack; }
		}

		/// <summary>
        /// property EndTrack
		///  <Url>?ObjectType=StartEndTrackArea&amp;Property=EndTrack</Url>
		/// </summary>
        [DefaultValue(0)]
        [Documentation("The end track number")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Int32 EndTrack
		{
			get { return _fieldEndTrack; }
		}

		#endregion Data Properties

		private IStartEndTrackArea GetChannel()
		{
            // Asks SessionManager on every call for the IStartEndTrackArea service channel bound
            // to this object's session.
            return SessionManager.GetChannel<IStartEndTrackArea>("IStartEndTrackArea", SessionInstance);
		}

		#region IProxy Members

		object IProxy.GetProxy()
		{
			// Returns the service channel as an untyped object.
			return GetChannel();
		}

		#endregion IProxy Members

		#region Association Methods

		/// <summary>
		/// Wraps InternalFindObject with logging. When the search throws, the exception is logged
		/// and rethrown with its stack kept, and the finally block also logs "did not find" because
		/// ob is still null.
		/// </summary>
		public override IObject FindObject(Int32 nOid)
		{
			IObject ob = null;
            if(Logger.IsDebugEnabled)
                Logger.DoLog("Starting StartEndTrackArea[{1}]:FindObject({0})",nOid,OID);

			try
			{
				ob = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.FindObject(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex );
				throw;
			}
			finally
			{
				if (ob != null)
				{
                    Logger.DoLog("StartEndTrackArea[{2}].FindObject({0}) found object type: {1}", nOid, ob.GetType().Name, OID);
				}
				else
				{
                    Logger.DoLog("StartEndTrackArea[{1}].FindObject({0}) did not find Object", nOid,OID);
				}
			}

			return ob;
		}

		/// <summary>
		/// Same pattern as FindObject, but for the deep search.
		/// </summary>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			IObject ob = null;
			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StartEndTrackArea[{1}]:FindObjectDeep({0})", nOid, OID);

			try
			{
				ob = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.FindObjectDeep(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
			finally
			{
				if (ob != null)
				{
                    Logger.DoLog("StartEndTrackArea[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ob.GetType().Name, OID);
				}
				else
				{
                    Logger.DoLog("StartEndTrackArea[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return ob;
		}

		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			// The null check comes before logging, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StartEndTrackArea[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.GetChildServerObjects(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
			finally
			{
                // InternalGetChildServerObjects adds nothing here, so the count logged is whatever
                // the caller passed in.
                Logger.DoLog("StartEndTrackArea[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Unlike the other wrappers, no start message is logged. The list comes back unchanged,
		/// because the internal method is empty.
		/// </summary>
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
                Logger.DoLog("StartEndTrackArea.GetChildSubObjects(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
		}

		/// <summary>
		/// There is no self-match on OID here, unlike FindObject; the server-object lookup goes
		/// straight to the base hook.
		/// </summary>
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			IObject ob = null;
			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StartEndTrackArea[{1}]:FindServerObject({0})", nServerObjectId, OID);

			try
			{
				ob = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.FindServerObject(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
			finally
			{
				if (ob != null)
				{
                    Logger.DoLog("StartEndTrackArea[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ob.GetType().Name, OID);
				}
				else
				{
                    Logger.DoLog("StartEndTrackArea[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return ob;
		}

		/// <summary>
		/// On an exception, the finally block logs false before the exception propagates.
		/// </summary>
		public override Boolean IsReferencedInHierarchy(Int32 nOid)
		{
			Boolean bResult = false;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting StartEndTrackArea[{1}]:IsReferencedInHierarchy({0})", nOid, OID);

			try
			{
				bResult = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StartEndTrackArea.IsReferencedInHierarchy(): Got exception!",
					Logger.LogLevel.ERROR,
					ex);
				throw;
			}
			finally
			{
                Logger.DoLog("StartEndTrackArea[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
			}

			return bResult;
		}		

		#endregion Association Methods

		#region IUndo Members

        /// <summary>
        /// Swaps the stored value with the current field and writes the old field value back into
        /// the undo entry, so the same operation applied again reverses the undo. For example,
        /// StartTrack 5 with recorded value 3 leaves the field at 3 and the entry at 5.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
		{
			// This list will ALWAYS only have one value.
			// It is only used to record how to undo a property set.
			UndoProperty undo = operation[0];
			PropertyId id = undo.Id;
			Object val = undo.Value;

			switch (id)
			{
				// INSERT NEW DATA

				case PropertyId.StartEndTrackArea_StartTrack:
					Logger.DoLog (
						"Object [" + ObjectTypeName + 
						"] OID [" + OID + 
						"] PropertyId [" + id + 
						"] Value ] [" + _fieldStartTrack + 
						"] Orig Value = [" + val + "].", "Undo");

					Int32 nStartTrack_tmp = _fieldStartTrack;
					// The unboxing cast throws InvalidCastException unless the recorded value is a
					// boxed Int32.
					_fieldStartTrack = (Int32) val;
					val = nStartTrack_tmp;

					break;

				case PropertyId.StartEndTrackArea_EndTrack:
					Logger.DoLog (
						"Object [" + ObjectTypeName + 
						"] OID [" + OID + 
						"] PropertyId [" + id + 
						"] Value ] [" + _fieldEndTrack + 
						"] Orig Value = [" + val + "].", "Undo");

					Int32 nEndTrack_tmp = _fieldEndTrack;
					_fieldEndTrack = (Int32) val;
					val = nEndTrack_tmp;

					break;

				default:
					// Unknown property ids are handed to OnCustomUndo, and its return value
					// becomes the entry's new value.
					val = OnCustomUndo(id, val) ;
					break;
			}

			// This writes the value back into the entry in every branch; the swap depends on it.
			undo.Value = val;
		}

		#endregion IUndo Members

		#region IObjectBase Members

		/// <summary>
		/// The object matches its own OID first; any other id is resolved by OnInternalFindObject.
		/// </summary>
		public override IObject InternalFindObject(Int32 nOid)
		{
			try
			{
				// Simple Case:
				if (OID == nOid)
				{
					return this;
				}

				IObject ob = null;

                ob = OnInternalFindObject(nOid);

				return ob;
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.InternalFindObject(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
		}

		/// <summary>
		/// Same self-match as InternalFindObject, with OnInternalFindObjectDeep deciding any other
		/// id.
		/// </summary>
		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				IObject ob = null;

				// Simple Case: 
				if (OID == nOid)
				{
                    return this;
				}

                ob = OnInternalFindObjectDeep(nOid);

				return ob;
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.InternalFindObjectDeep(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
		}

		/// <summary>
		/// OnInternalFindServerObject decides the result alone, because this object is not a server
		/// object.
		/// </summary>
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				IObject ob = null;

                ob = OnInternalFindServerObject(nServerObjectId);

				return ob;
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.InternalFindServerObject(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
		}

		/// <summary>
		/// Empty: a track area adds no child server objects.
		/// </summary>
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
		}

		/// <summary>
		/// Empty: a track area contributes no sub-objects.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
		}

		/// <summary>
		/// Returns true at once for its own OID; otherwise OnInternalIsReferencedInHierarchy
		/// decides.
		/// </summary>
		public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
		{
			try
			{
				// Check this class and all child instances of 
				// this class for the specified object:

				if (OID == nOid)
				{
					return true;
				}

                return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
                Logger.DoLog("StartEndTrackArea.InternalIsReferencedInHierarchy(): Got exception!",
                    Logger.LogLevel.ERROR,
                    ex);
				throw;
			}
		}
		#endregion IObjectBase Members
	}
}
// ReSharper restore InconsistentNaming
