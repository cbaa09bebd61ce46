/*
 * Wraps one feeder setup rule as a read-only proxy object whose values are copied from a
 * FeederSetupRuleData contract. Values enter through LoadData, which every data-taking constructor
 * and LoadDataFromBase call. LoadData remaps a negative OID through the session's MapOids, copies
 * the fields, runs the base load, marks the object as a resource object and registers it in the
 * session's static non-server cache. Each public lookup method logs around an Internal counterpart
 * and rethrows failures; the Internal methods match the object's own OID first and otherwise defer
 * to On* hooks. Deserialization reattaches the session and parents, and Undo passes the value
 * through OnCustomUndo.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using FeederSetupRuleData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRule;
    using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
    
    /// <summary>
    /// Serializable together with IDeserializationCallback, so that after the object graph is
    /// rebuilt the object can reattach to a session and restore its parent links.
    /// </summary>
    [Serializable()]
    public sealed class FeederSetupRule : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
        #region Callbacks
        /// <summary>
        /// The session is set first because the cache registration below reads _session. Parents
        /// are restored last, once the object is back in its session.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender) {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Objects that are not resource objects are not put back into the static non-server
            // cache here, even when a session exists.
            if (this._session != null && this.IsResourceObject) {
                // Only perform recache if the session isn't null
                this._session.ObjectCache.AddStaticNonServer(this.OID, this);
            }
            // Because the serializer called the empty constructor, the parents aren't set 
            // We need to reset them with OnDeserialization:
            // http://msdn.microsoft.com/en-us/library/ms229752.aspx
            this.SetParentsAfterDeserialization();
        }
        #endregion
        #region Fields
        /// <summary>
        /// Each value field is assigned only in LoadData and read only through a get-only property.
        /// Until LoadData runs, a field holds the default declared here, which matches its
        /// DefaultValue attribute.
        /// </summary>
        private FeederSetupRuleType _fieldRuleType = FeederSetupRuleType.Undefined;
        private string _fieldStationSoftwareVersion = string.Empty;
        private Int32 _fieldStartTrack = 0;
        private Int32 _fieldEndTrack = 0;
        private Double _fieldMountOffsetX = 0.0;
        private Double _fieldMountOffsetY = 0.0;
        #endregion
        #region Constructors        
        /// <summary>
        /// Leaves the session, parent, OID and fields at their defaults; OnDeserialization later
        /// fills in the session and the parents.
        /// </summary>
        internal FeederSetupRule() { }
        /// <summary>
        /// The parent is set before LoadData and the cache registration comes after it, so the
        /// object is added to the parent's sub-object cache with its OID and values already in
        /// place.
        /// </summary>
        internal FeederSetupRule(FeederSetupRuleData data, IObject parent, Session session) : base(session) {
            this.SetParent(parent, false);
            LoadData(data);
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Creates an object without data: every field keeps its default, yet IsLoaded is set to
        /// true directly, without the SetAsResourceObject call and static cache registration that
        /// LoadData performs.
        /// </summary>
        internal FeederSetupRule(IObject parent, AssociationId aid, Session session) : base(session) {
            this.SetParent(parent, false);
            this._aid = aid;
            this.IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Same order as the first data constructor; _aid is assigned after LoadData, and LoadData
        /// does not touch _aid.
        /// </summary>
        internal FeederSetupRule(FeederSetupRuleData data, IObject parent, AssociationId aid, Session session) : base(session) {
            this.SetParent(parent, false);
            LoadData(data);
            this._aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }
        #endregion
        #region Methods
        /// <summary>
        /// The as-cast yields null for any other data type, so data of a different type is ignored
        /// silently and the object stays unchanged.
        /// </summary>
        internal override void LoadDataFromBase(ObjectBaseData data) {
            var f = data as FeederSetupRuleData;         if(f != null) LoadData(f);
        }
        /// <summary>
        /// Holds LockObject for the whole load so concurrent loads of the same instance cannot
        /// interleave their field copies.
        /// </summary>
        internal void LoadData(FeederSetupRuleData data) {          
            lock(this.LockObject) {
                Logger.DoLog("Loading FeederSetupRule with OID: {0}", data.OID);
                if (this.IsLoaded && this.IsResourceObject) {
                    // Do not allow loading multiple times as we are a resource object
                    return;
                }
                // IsLoaded stays false while values are copied and becomes true only at the end;
                // if any step throws, the object is left with IsLoaded false.
                this.IsLoaded = false;
                // A negative OID that has an entry in MapOids is replaced, and the replacement is
                // written back into the data object too. For example, with -5 mapped to 1200, both
                // data.OID and this object's OID become 1200; an unmapped -5 is kept as it is.
                if (data.OID < 0) {
                    if (SessionInstance.MapOids.ContainsKey(data.OID)) {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                this.SetOid(data.OID);
                // The integer is cast straight to the enum, so a number with no named member is
                // stored as a raw value.
                this._fieldRuleType = (FeederSetupRuleType)data.RuleType_Int;
                this._fieldStationSoftwareVersion = data.StationSoftwareVersion;
                this._fieldStartTrack = data.StartTrack;
                this._fieldEndTrack = data.EndTrack;
                this._fieldMountOffsetX = data.MountOffsetX;
                this._fieldMountOffsetY = data.MountOffsetY;
                
                // Load any base stuff:
                base.LoadData(data);
                // Registration uses this.OID, which is the remapped OID when a mapping applied
                // above.
                this.SetAsResourceObject();
                this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                this.IsLoaded = true;
            }
        }
        /// <summary>
        /// Reload does nothing; values change only through LoadData.
        /// </summary>
        public override void Reload()  {}
        #endregion
        #region Properties
        /// <summary>
        /// The RangeValue and DefaultValue attributes on these properties are metadata only; the
        /// getters return whatever LoadData copied. A StartTrack of 12000 from the data is returned
        /// unchanged.
        /// </summary>
        [DefaultValue(FeederSetupRuleType.Undefined)]
        [Documentation("Specifies the type of the rule")]
        [Model(true)]
        public FeederSetupRuleType RuleType {
            get { return this._fieldRuleType; }
        }
        
       
        [RangeValue(50)]
        [DefaultValue("")]
        [Documentation("Specifies a station software version in case the rule depends on this, otherwise, an empty string.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string StationSoftwareVersion {
            get { return this._fieldStationSoftwareVersion; }
        }
        
        
        [RangeValue(0, 9999)]
        [DefaultValue(0)]
        [Documentation("Specifies the track of the table at which the rule starts.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 StartTrack {
            get { return this._fieldStartTrack; }
        }
        
        
        [RangeValue(0, 9999)]
        [DefaultValue(0)]
        [Documentation("Specifies the track of the table at which the rule ends.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 EndTrack {
            get { return this._fieldEndTrack; }
        }
        
        
        [DefaultValue(0)]
        [Documentation("Offset in X direction")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double MountOffsetX {
            get { return this._fieldMountOffsetX; }
        }
        
        
        [DefaultValue(0)]
        [Documentation("Offset in Y direction")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Double MountOffsetY {
            get { return this._fieldMountOffsetY; }
        }
        #endregion
        #region Proxy methods
        /// <summary>
        /// Asks SessionManager for a service channel typed as IFeederSetupRule and bound to this
        /// object's session. IProxy.GetProxy hands back that same channel as a plain object.
        /// </summary>
        private IFeederSetupRule GetChannel() {
            return SessionManager.GetChannel<IFeederSetupRule>("IFeederSetupRule", SessionInstance);
        }
        
        object IProxy.GetProxy() {
            return this.GetChannel();
        }
        /// <summary>
        /// The start message is logged only with debug enabled, while the result is logged in the
        /// finally block every time. When InternalFindObject throws, Tobject is still null, so "did
        /// not find Object" is logged before the exception is rethrown.
        /// </summary>
        public override IObject FindObject(Int32 nOid) {            
            IObject Tobject = null;
            
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting FeederSetupRule[{1}]:FindObject({0})", nOid, this.OID);
            }
            try {
                Tobject = this.InternalFindObject(nOid);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.FindObject(): Got exception!", Logger.LogLevel.Error, exc);
                // The bare throw rethrows the original exception with its stack trace intact.
                throw ;
            } finally { 
                if (Tobject != null) {
                    Logger.DoLog("FeederSetupRule[{2}].FindObject({0}) found object type: {1}", nOid, Tobject.GetType().Name, this.OID);
                }
                else {
                    Logger.DoLog("FeederSetupRule[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            
            return Tobject;
        }
        /// <summary>
        /// Same logging and rethrow pattern as FindObject, around the deep search.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid) {            
            IObject Tobject = null;
            
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting FeederSetupRule[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }
            try {
                Tobject = this.InternalFindObjectDeep(nOid);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            } finally { 
                if (Tobject != null) {
                    Logger.DoLog("FeederSetupRule[{2}].FindObjectDeep({0}) found object type: {1}", nOid, Tobject.GetType().Name, this.OID);
                }
                else {
                    Logger.DoLog("FeederSetupRule[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            
            return Tobject;
        }
        /// <summary>
        /// The null check sits outside the try so that the finally block can read
        /// dictServerObjects.Count safely. Because InternalGetChildServerObjects adds nothing here,
        /// the logged count equals the number of entries the caller passed in.
        /// </summary>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects) {
            if (dictServerObjects == null) {
                throw new System.ArgumentNullException("dictServerObjects");
            }
            
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting FeederSetupRule[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }
            try {
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            } finally {
                Logger.DoLog("FeederSetupRule[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }
        /// <summary>
        /// Unlike the other wrappers, this one logs nothing on success; only exceptions are logged
        /// before they are rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects) {
            if (childObjects == null) {
                throw new System.ArgumentNullException("childObjects");
            }
            try {
                this.InternalGetChildSubObjects(childObjects);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            }
        }
        /// <summary>
        /// Unlike FindObject, there is no match on the object's own OID here: the result comes
        /// entirely from OnInternalFindServerObject through InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId) {            
            IObject Tobject = null;
            
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting FeederSetupRule[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }
            try {
                Tobject = this.InternalFindServerObject(nServerObjectId);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            } finally { 
                if (Tobject != null) {
                    Logger.DoLog("FeederSetupRule[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, Tobject.GetType().Name, this.OID);
                }
                else {
                    Logger.DoLog("FeederSetupRule[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            
            return Tobject;
        }
        /// <summary>
        /// In the finally block the logged value is false when the inner call threw, because
        /// bReturn keeps its initial value.
        /// </summary>
        public override bool IsReferencedInHierarchy(Int32 nOid) {            
            Boolean bReturn = false;
            
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting FeederSetupRule[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }
            try {
                bReturn = this.InternalIsReferencedInHierarchy(nOid);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            } finally {
                Logger.DoLog("FeederSetupRule[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturn, this.OID);
            }
            
            return bReturn;
        }
        #endregion
        #region IUndo Interface
        /// <summary>
        /// Handles only the first UndoProperty of the operation. Its value is passed through
        /// OnCustomUndo and written back into that UndoProperty, not into any field of this object.
        /// </summary>
        void IUndo.Undo(UndoOperation operation) {
            UndoProperty p = operation[0];
            PropertyId pid = p.Id;
            Object val = p.Value;
            
            val = this.OnCustomUndo(pid, val);
            p.Value = val;
        }
        #endregion
        #region Find Methods
        /// <summary>
        /// A match on the object's own OID returns this without calling the hook; otherwise the
        /// hook's result, which may be null, is returned as is.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid) {
            try {
                if (this.OID == nOid) {
                    return this;
                }
                
                IObject Tobject = null;
                
                // Start calling out to custom code
                Tobject = this.OnInternalFindObject(nOid);
                
                return Tobject;
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            }
        }
        /// <summary>
        /// Same as InternalFindObject: a match on the object's own OID short-circuits, and any
        /// other OID goes to OnInternalFindObjectDeep.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid) {            
            try {
                
                IObject Tobject = null;
                if (this.OID == nOid) {
                    return this;
                }
                
                // Start calling out to custom code
                Tobject = this.OnInternalFindObjectDeep(nOid);
                
                return Tobject;
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            }
        }
        /// <summary>
        /// Delegates entirely to OnInternalFindServerObject, with no check against the object's own
        /// OID.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId) {            
            try {
                
                IObject Tobject = null;
                
                // Start calling out to custom code
                Tobject = this.OnInternalFindServerObject(nServerObjectId);
                
                return Tobject;
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            }
        }
        #endregion
        #region Get Child Objects
        /// <summary>
        /// The rule has no child server objects, so the dictionary is left unchanged.
        /// </summary>
        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects) {
        }
        /// <summary>
        /// The rule has no sub-objects, so the list is left unchanged.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects) {
        }
        #endregion
        #region IsReferencedInHierarchy
        /// <summary>
        /// The object's own OID counts as referenced; any other OID is answered by
        /// OnInternalIsReferencedInHierarchy.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(Int32 nOid) {            
            try {
                if (this.OID == nOid) {
                    return true;
                }
                return this.OnInternalIsReferencedInHierarchy(nOid);
            } catch(Exception exc) {
                Logger.DoLog("FeederSetupRule.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc);
                throw ;
            }
        }
        #endregion
    }
}
