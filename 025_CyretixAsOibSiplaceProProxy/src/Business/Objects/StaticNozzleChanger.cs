using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System.ComponentModel;
    using System.Security.Permissions;
    using System.Collections.Generic;
    using Contracts = Cyretix.As.Oib.SiplacePro.Contracts;
    using DataContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts.Service;
    using Log = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
    using System.Runtime.Serialization;
    
    /// <summary>Class StaticNozzleChanger</summary> 
    [Serializable()]
    
    public sealed class StaticNozzleChanger : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        private NozzleChangerType _fieldType;
        private ListProxy<NozzleChangerPosition> _fieldNozzleChangerPositions;
    
        /// <summary>
        /// Angle and offsets are copied here rather than in LoadData; they have no public property
        /// in this class.
        /// </summary>
        internal override void OnLoadDataSpecialMappings(DataContracts.Architecture.BaseClasses.NonServerObjectBase data)
        {
            var theData = (DataContracts.Business.Objects.StaticNozzleChanger)data;
            _fieldAngle = theData.Angle;
            _fieldOffsetX = theData.OffsetX;
            _fieldOffsetY = theData.OffsetY;
            _fieldOffsetZ = theData.OffsetZ;
        }
    
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialization runs without a constructor, so the session must be attached first;
            // the cache registration and parent fix-up below both depend on it.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
    
            if (null != _session)
            {
                // Only resource objects go into the static cache, matching what LoadData does
                // after a normal load.
                if (IsResourceObject)
                {
                    _session.ObjectCache.AddStaticNonServer(OID, this);
                }
            }
    
            SetParentsAfterDeserialization();
        }
    
        private double _fieldAngle = 0;
        private double _fieldOffsetX = 0;
        private double _fieldOffsetY = 0;
        private double _fieldOffsetZ = 0;
        /// <summary>
        /// The coupler holds only the OID of the type; the NozzleChangerType instance is created
        /// lazily from it.
        /// </summary>
        private readonly Coupler _fieldTypeId = new Coupler();
        private int _fieldSubID = 0;
        /// <summary>
        /// Row numbers are 1-based; 1 is the default when no data has been loaded.
        /// </summary>
        private int _fieldRowNumber = 1;
    
        #region Constructors
        /// <summary>StaticNozzleChanger Constructor</summary>
        internal StaticNozzleChanger()
        {
        }
    
        /// <summary>StaticNozzleChanger Constructor for creation new object</summary>
        /// <param name="data">DataObject from Service</param>
        /// <param name="parent">ClassOid of parent</param>
        /// <param name="session">Session object to use for this object</param>
        internal StaticNozzleChanger(DataContracts.Business.Objects.StaticNozzleChanger data, IObject parent, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // Each constructor registers the new object with its parent's sub-object cache only
            // after parent, data and association ID are set.
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>StaticNozzleChanger Constructor for empty proxy objects</summary>
        internal StaticNozzleChanger(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            _aid = aid;
            // An empty proxy counts as loaded, so nothing later tries to fill it from the service.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
    
        /// <summary>StaticNozzleChanger Constructor only using a resource and parent</summary>
        internal StaticNozzleChanger(DataContracts.Business.Objects.StaticNozzleChanger data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association ID is set after LoadData here, but before the parent cache
            // registration, which may rely on it.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructors
    
        internal override void LoadDataFromBase(DataContracts.Architecture.BaseClasses.ObjectBase data)
        {
            var theData = data as DataContracts.Business.Objects.StaticNozzleChanger;
            
            // Data of any other type is ignored without error, leaving the object unchanged.
            if (null != theData)
            {
                LoadData(theData);
            }
        }
    
        internal void LoadData(DataContracts.Business.Objects.StaticNozzleChanger data)
        {
            lock (LockObject)
            {
                Log.DoLog("Loading StaticNozzleChanger with OID: {0}", data.OID);
    
                // A resource object that is already loaded is never reloaded, so later data for
                // the same OID is ignored and the cached instance stays as first loaded.
                if (IsLoaded && IsResourceObject)
                {
                    return;                
                }
    
                // IsLoaded is cleared for the whole reload and set again only at the very end, so
                // an exception part way through leaves the object marked as not loaded.
                IsLoaded = false;
    
                // A negative OID from the service is looked up in the session's OID map and
                // replaced when a mapping exists; with no entry the negative value is kept and
                // used as is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                // The OID must be final before base.LoadData and before the cache registration
                // below, because both use OID as the key.
                SetOid(data.OID);
    
                _fieldSubID = data.SubID;
                _fieldRowNumber = data.RowNumber;
    
                base.LoadData(data);
                
                // The object is marked as a resource before it is cached, so a later LoadData call
                // for it returns early at the check above.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
    
                _fieldTypeId.SetOID(data.Type, SessionInstance);
                // The cached Type is dropped so the next read of Type resolves it again from the
                // newly set coupler instead of returning the object from the old data.
                _fieldType = null;
                
                
                // The position list is always rebuilt, never merged, so positions from an earlier
                // load do not survive a reload; a null collection in the data leaves an empty
                // list, not null.
                _fieldNozzleChangerPositions = new ListProxy<NozzleChangerPosition>(SessionInstance, this, false, false);
                if (null != data.NozzleChangerPositions)
                {
                    foreach (var lc in data.NozzleChangerPositions)
                    {
                        // An entry that is not a NozzleChangerPosition becomes null here and is
                        // still passed on to the helper.
                        var theLc = lc as DataContracts.Business.Objects.NozzleChangerPosition;
                        // The helper either reuses an existing position from the session or
                        // creates one, so one position OID maps to one proxy instance.
                        var boo = ObjectInstanceHelper.GetOrCreateStaticNonserver<DataContracts.Business.Objects.NozzleChangerPosition, NozzleChangerPosition>(SessionInstance, theLc, _fieldNozzleChangerPositions);
                        // Passing -1 as the index appends, so positions keep the order the service
                        // sent them in.
                        _fieldNozzleChangerPositions.AddInternal(boo, -1);
                    }
                }
    
                IsLoaded = true;
            }
        }
    
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        [Documentation("Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue((string)null)]
        public NozzleChangerType Type
        {
            // Type is resolved lazily and cached; it stays null until the coupler has an OID
            // loaded.
            get
            {
                if (null != _fieldType)
                {
                    return _fieldType;
                }
                else if (_fieldTypeId.IsLoaded)
                {
                    _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleChangerType>(SessionInstance, _fieldTypeId);
                }
    
                return _fieldType;
            }
            
        }
    
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
        [DefaultValue(0)]
        public int SubID
        {
            get { return _fieldSubID; }
        }
    
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("The row number of the nozzle changer.. (X-Series has 1 and 2, SX has up to 4 rows)")]
        [DefaultValue(1)]
        public int RowNumber
        {
            get { return _fieldRowNumber; }
        }
    
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [CollectionType("NozzleChangerPosition", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
        [Documentation("Collection of possible positions of this static nozzle changer.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ListProxy<NozzleChangerPosition> NozzleChangerPositions
        {
            get { return _fieldNozzleChangerPositions; }
        }
    
        private ServiceContracts.Business.Objects.IStaticNozzleChanger GetChannel()
        {
            return SessionManager.GetChannel<ServiceContracts.Business.Objects.IStaticNozzleChanger>("IStaticNozzleChanger", SessionInstance);
        }
    
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
    
        #region Find Methods
        /// <summary>This method searches for the object for the given OID.</summary>
        /// <param name="nOid">The OID of the object to find</param>
        /// <returns>The IObject object with the specified OID, otherwise null</returns>
        public override IObject FindObject(int nOid)
        {
            IObject ret = null;
            
            if (Log.IsDebugEnabled)
            {
                Log.DoLog("Starting StaticNozzleChanger[{1}]:FindObject({0})", nOid, OID);
            }
            // Exceptions are logged and rethrown unchanged, so callers see the original exception
            // while the log keeps a record.
            try
            {
                ret = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The finally block logs the outcome even when an exception was thrown, in which
                // case ret is still null and "did not find" is logged.
                if (null != ret)
                {
                    Log.DoLog("StaticNozzleChanger[{2}].FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
                }
                else
                {
                    Log.DoLog("StaticNozzleChanger[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            
            return ret;
        }
        #endregion
    
        #region Find Objects
        /// <summary>This method searches for objects deep in the Order structure and stores the found objects in the cache.</summary>
        /// <param name="nOid">The OID of the object to find</param>
        /// <returns>The IObject object with the specified OID, otherwise null</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject ret = null;
    
            if (Log.IsDebugEnabled)
            {
                Log.DoLog("Starting StaticNozzleChanger[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                ret = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (null != ret)
                {
                    Log.DoLog("StaticNozzleChanger[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
                }
                else
                {
                    Log.DoLog("StaticNozzleChanger[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            
            return ret;
        }
        #endregion
      
        #region Get Hierarchy
        /// <summary>This method gets all child server objects using the specified depth (-1 for all levels).</summary>
        /// <param name="bOnlyIncludeLoaded">Specify true to include only the objects that are already loaded</param>
        /// <param name="nHierarchyLevel">The number of levels to return (1 returns just child objects)</param>
        /// <param name="dictServerObjects">The dictionary of server objects to add the child objects to</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try, so a missing dictionary is not logged as an
            // internal failure.
            if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");
    
            if (Log.IsDebugEnabled)
            {
                Log.DoLog("Starting StaticNozzleChanger[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
    
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The count logged is the size of the whole dictionary, including entries the
                // caller passed in.
                Log.DoLog("StaticNozzleChanger[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
    
        /// <summary>This method gets all child non-server objects and adds them to the list.</summary>
        /// <param name="childObjects">The list to add the child objects to</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
    
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    
        #region Find Server Objects / ServerObjectIdentity
        /// <summary>This method searches for the server object for the given server object ID.</summary>
        /// <param name="nServerObjectId">The server object ID to find</param>
        /// <returns>The IObject object with the specified server ID, otherwise null</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject ret = null;
    
            if (Log.IsDebugEnabled)
            {
                Log.DoLog("Starting StaticNozzleChanger[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                ret = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (null != ret)
                {
                    Log.DoLog("StaticNozzleChanger[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, OID);
                }
                else
                {
                    Log.DoLog("StaticNozzleChanger[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            
            return ret;
        }
        #endregion
    
        #region IsReferenced
        /// <summary>This method returns whether or not the given OID and calling object are referenced in the hierarchy of
        /// the calling object.</summary>
        /// <remarks>This was primarily created to allow a child object to determine if a parent or grandparent is referencing it.</remarks>
        /// <param name="nOid">The OID to lookup</param>
        /// <returns>True if referenced</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool ret = false;
    
            if (Log.IsDebugEnabled)
            {
                Log.DoLog("Starting StaticNozzleChanger[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                ret = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Log.DoLog("StaticNozzleChanger[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, OID);
            }
    
            return ret;
        }
        #endregion
    
        #region Reload
        /// <summary>This method forces the object to refresh itself from its source.</summary>
        public override void Reload()
        {
            //nothing to do with no identity and no children.
        }
        #endregion
    
        #region Search for selection rule API
        #endregion
    
        #region IUndo
        /// <summary>
        /// Only the first property of the operation is restored; with no explicit cases, every
        /// property goes through OnCustomUndo and its result is written back.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            var theProperty = operation[0];
            var propId = theProperty.Id;
            var value = theProperty.Value;
    
            switch (propId)
            {
    #region Undo
                default:
                    value = OnCustomUndo(propId, value);
                    break;
    #endregion
            }
    
            theProperty.Value = value;
        }
        #endregion
    
        #region Internal Find Methods
        /// <summary>This method searches for the object for the given OID so it can be added to the dirty collection.</summary>
        /// <param name="nOid">The OID of the object to find</param>
        /// 
        /// <returns>The IObject object with the specified OID, otherwise null</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // If the OID is the objects oid and the object is not a server object,
                // return the object.
                if (OID == nOid)
                {
                    return this;
                }
    
                IObject ret = null;
    
                ret = OnInternalFindObject(nOid);
                return ret;
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
        
        #region Internal Find Objects
        /// <summary>This method searches for objects deep in the Order structure and stores the found objects in the cache.</summary>
        /// <param name="nOid">The OID of the object to find</param>
        /// 
        /// <returns>The IObject object with the specified OID, otherwise null</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject ret = null;
                
                if (OID == nOid)
                {
                    return this;
                }
                
                // Searching deep resolves Type as a side effect, so afterwards the Type property
                // returns the same cached instance.
                if (null == _fieldType)
                {
                    if (_fieldTypeId.IsLoaded)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleChangerType>(SessionInstance, _fieldTypeId);
                    }
                }
                
                // Type's own hierarchy is searched before its OID is compared, so a match inside
                // the type is returned ahead of the type itself.
                if (null != _fieldType)
                {
                    ret = _fieldType.InternalFindObjectDeep(nOid);
                    if (null != ret)
                    {
                        return ret;
                    }
                    
                    if (_fieldType.OID == nOid)
                    {
                        return _fieldType;
                    }
                }
                // Positions are searched only after the type, so if the same OID appears in both,
                // the type's match is returned.
                if (null != _fieldNozzleChangerPositions)
                {
                    ret = _fieldNozzleChangerPositions.InternalFindObjectDeep(nOid);
                    if (null != ret)
                    {
                        return ret;
                    }
                    
                    if (_fieldNozzleChangerPositions.OID == nOid)
                    {
                        return _fieldNozzleChangerPositions;
                    }
                }
                
                // Only when neither the type nor the positions match does the search fall back to
                // the overridable hook.
                ret = OnInternalFindObjectDeep(nOid);
    
                return ret;
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
        
        #region Internal Find Server Objects / ServerObjectIdentity
        /// <summary>This method searches for the server object for the given server object ID so it can be added to the dirty collection.</summary>
        /// <param name="nServerObjectId">The server object ID to find</param>
        /// 
        /// <returns>The IObject object with the specified server ID, otherwise null</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject ret = null;
    
                // This compares against the coupler's OID without loading the type first, so a
                // non-matching search never creates the type object.
                if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
                {
                    if (null == _fieldType)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleChangerType>(SessionInstance, _fieldTypeId);
                    }
                    // This line assumes GetOrCreateServerFromCoupler returned an object; a null
                    // result would throw here and be logged as an error below.
                    Log.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
                    return _fieldType;
                }
                
                // The position list is searched for server IDs but its own OID is not compared,
                // unlike in the OID-based searches.
                if (null != _fieldNozzleChangerPositions)
                {
                    ret = _fieldNozzleChangerPositions.InternalFindServerObject(nServerObjectId);
                    if (null != ret)
                    {
                        return ret;
                    }
                }
                
    
                ret = OnInternalFindServerObject(nServerObjectId);
                return ret;
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
        
        #region Internal Get Hierarchy
        /// <summary>This method gets all child objects using the specified depth (-1 for all levels).</summary>
        /// <param name="bOnlyIncludeLoaded">Specify true to include only the objects that are already loaded</param>
        /// <param name="nHierarchyLevel">The number of levels to return (1 returns just child objects)</param>
        /// <param name="dictServerObjects">The dictionary of server objects to add the child objects to</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            #region Nothing to do
            #endregion
        }
    
        /// <summary>This method gets all child non-server objects and adds them to the list.</summary>
        /// <param name="childObjects">The list to add the child objects to</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            #region Nothing to do
            #endregion
    
        }
        #endregion
        
        #region IsReferenced
        /// <summary>This method returns whether or not the given OID and calling object are referenced in the hierarchy of
        /// the calling object.</summary>
        /// <remarks>This was primarily created to allow a child object to determine if a parent or grandparent is referencing it.</remarks>
        /// <param name="nOid">The OID to lookup</param>
        /// <returns>True if referenced</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                
                // Unlike InternalFindObjectDeep, this check does not resolve Type from the
                // coupler, so an unresolved type is never searched here.
                if (null != _fieldType)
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
                
                if (null != _fieldNozzleChangerPositions)
                {
                    if (_fieldNozzleChangerPositions.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldNozzleChangerPositions.OID == nOid)
                    {
                        return true;
                    }
                }
                
                // The overridable hook decides only when no part of this object matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Log.DoLog("StaticNozzleChanger.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }
}
