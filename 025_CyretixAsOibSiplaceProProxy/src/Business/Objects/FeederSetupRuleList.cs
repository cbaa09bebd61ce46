/*
 * Holds a session-bound proxy for a list of FeederSetupRule objects and builds it from a contract
 * data object. Each data-taking constructor sets the parent without attaching, then runs LoadData,
 * then registers the list in the parent's subobject cache. Under the object lock, LoadData remaps
 * a temporary negative OID, caches the list as a static non-server object and fills the rule
 * collection through a get-or-create helper. The public find and reference methods log, delegate
 * to their Internal counterparts and rethrow on failure. The Internal methods check this list's
 * own OID, then the rule collection, then the On* hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using CI = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ObjectProxy = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using CD = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using CS = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Collection of FeederSetupRule
    /// </summary>
    [Serializable]
    public sealed class FeederSetupRuleList : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Restores runtime state that serialization drops. The session must be bound first,
        /// because the cache registration below reads _session, and parents are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // setup non-serializable reference to sessionbject
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go back into the session cache, matching what LoadData
            // registers through SetAsResourceObject.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates an instance with no session, parent, OID or rule collection; FeederSetupRules
        /// stays null until LoadData runs.
        /// </summary>
        internal FeederSetupRuleList()
        {
        }

        internal FeederSetupRuleList(CD.FeederSetupRuleList data, IObject parent, Session session) : base(session)
        {
            // The parent link is set with attach false before loading, so the parent is known when
            // rules are created with the list as their owner.
            SetParent(parent, /*attach*/false);

            LoadData(data);

            // Registration in the parent's cache comes after LoadData, so the cached entry already
            // carries its final OID.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds an empty list that counts as loaded without any data. No rule collection is
        /// created here, so FeederSetupRules returns null; the find and reference methods check for
        /// that.
        /// </summary>
        internal FeederSetupRuleList(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, /*attach*/false);

            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Same sequence as the data-only constructor, but _aid is assigned after LoadData, so the
        /// association id supplied here is the one the list keeps.
        /// </summary>
        internal FeederSetupRuleList(CD.FeederSetupRuleList data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, /*attach*/false);

            LoadData(data);
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Loads FeederSetupRuleList from a data contract object.
        /// </summary>
        /// <param name="data">Data which should be loaded into the proxy cache.</param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Input that is null or not a FeederSetupRuleList contract is ignored without error.
            var data1 = data as CD.FeederSetupRuleList;
            if (data1 != null)
            {
                LoadData(data1);
            }
        }

        /// <summary>
        /// Loads FeederSetupRuleList from a contracts data object.
        /// </summary>
        /// <param name="data">Data which should be loaded into the proxy cache.</param>
        internal void LoadData(CD.FeederSetupRuleList data)
        {
            // The lock keeps a concurrent load from seeing IsLoaded, the OID or the rule
            // collection half updated.
            lock (LockObject)
            {
                // data is dereferenced here before any check, so a null argument throws at this
                // point.
                Logger.DoLog("Loading FeederSetupRuleList with OID: {0}", data.OID);

                // Once a resource object has been loaded, later loads return at once and the
                // cached state is kept as it was.
                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded stays false while the fields are rebuilt and becomes true only at the
                // end; if a step throws, the object stays marked as not loaded.
                IsLoaded = false;

                // Negative OIDs are temporary ids; if the session has mapped one, the mapped id
                // replaces it. For example, data.OID of -5 with MapOids[-5] = 1234 gives OID 1234.
                // The contract object itself is changed as well.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID has to be set before the cache registration below, which uses it as the
                // key.
                SetOid(data.OID);
                // call method of Base
                base.LoadData(data);

                // Marking the list as a resource object is what the early return in this method
                // and the deserialization callback check.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                
                // A new collection replaces any earlier one on each full load, so old entries are
                // not merged with new ones.
                _fieldFeederSetupRules = new ListProxy<FeederSetupRule>(SessionInstance, this, /*notifyParentOnChange*/false, /*useUndo*/false);

                if (data.FeederSetupRules != null)
                {
                    foreach (var item in data.FeederSetupRules)
                    {
                        // Reuses an existing rule object for the same data where the helper finds
                        // one, otherwise creates it with this collection as its owner.
                        var val = ObjectInstanceHelper.GetOrCreateStaticNonserver<CD.FeederSetupRule, FeederSetupRule>(SessionInstance, item, _fieldFeederSetupRules);
                        _fieldFeederSetupRules.AddInternal(val, /*no new associationId, -1*/-1);
                        
                    }
                }
               
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads an object from the server: Currently NOT SUPPORTED
        /// </summary>
        public override void Reload()
        {

        }

        private ListProxy<FeederSetupRule> _fieldFeederSetupRules;
        /// <summary>
        /// Collection of FeederSetupRules
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]

        [Documentation(
            "Collection of FeederSetupRules"
        )]
        [Model(true)]
        [CollectionType("FeederSetupRule", CollectionTypeAttribute.PartType.Value, /*MaxCount=*/1, ObjectStereotype.StaticObject)]
        [PropertyStereoType(Architecture.Types.PropertyType.Collection)]
        public ListProxy<Proxy.Business.Objects.FeederSetupRule> FeederSetupRules { get { return _fieldFeederSetupRules; } }
        



        #region Additional
        /// <summary>
        /// Gets the service channel for the IFeederSetupRuleList contract that belongs to this
        /// list's session.
        /// </summary>
        private CS.IFeederSetupRuleList GetChannel()
        {
            return SessionManager.GetChannel<CS.IFeederSetupRuleList>("IFeederSetupRuleList", SessionInstance);
        }

                /// <summary>
                /// IProxy exposes the service channel rather than this object.
                /// </summary>
                object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion
        #region Find, Get



        /// <summary>
        /// If InternalFindObject throws, ret is still null when the finally block runs, so "did not
        /// find Object" is logged after the exception entry and before the rethrow.
        /// </summary>
        public override IObject FindObject(int nOid)
        {

            IObject ret = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FeederSetupRuleList[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                {
                    ret = InternalFindObject(nOid);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.FindObject(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("FeederSetupRuleList[{2}].FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FeederSetupRuleList[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return ret;
        }


        /// <summary>
        /// Compare all childobjects om there OID
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject ret = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FeederSetupRuleList[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                {
                    ret = InternalFindObjectDeep(nOid);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.FindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("FeederSetupRuleList[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FeederSetupRuleList[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return ret;
        }


        /// <summary>
        /// The null check comes before the try block because the finally block reads
        /// dictServerObjects.Count and would otherwise throw there.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FeederSetupRuleList[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                {
                    // InternalGetChildServerObjects adds nothing, so the count logged below is the
                    // number of entries the caller's dictionary already held.
                    InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.GetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                Logger.DoLog("FeederSetupRuleList[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Gets all subobkects from this object and its child nonserver objects to rpvode a listof all
        /// contained server objects
        /// </summary>
        /// <param name="childObjects"></param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Rejects a null list before anything is delegated.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                {
                    InternalGetChildSubObjects(childObjects);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.GetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Wraps InternalFindServerObject with logging; a null result is logged as not found and
        /// returned as null.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {

            IObject ret = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FeederSetupRuleList[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                {
                    ret = InternalFindServerObject(nServerObjectId);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.FindServerObject(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("FeederSetupRuleList[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FeederSetupRuleList[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return ret;
        }
        /// <summary>
        /// The finally block logs the returned value; when an exception occurs, ret is still false
        /// and that value is logged before the rethrow.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {

            bool ret = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FeederSetupRuleList[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                {


                    ret = InternalIsReferencedInHierarchy(nOid);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                Logger.DoLog("FeederSetupRuleList[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, OID);
            }

            return ret;
        }
        #endregion
        #region Undoable

        /// <summary>
        /// Every property id falls to the default branch, so all undo values come from
        /// OnCustomUndo. The operation must contain at least one property, because index 0 is read
        /// without a check.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {

            // first property
            UndoProperty p1 = operation[0];
            PropertyId id = p1.Id;
            Object val = p1.Value;
            switch (id)
            {
                default:
                    val = OnCustomUndo(id, val);
                    break;
            }
            p1.Value = val;


        }
        #endregion
        #region Internal FindObject, Findserverobject...

        /// <summary>
        /// The shallow search matches only this list's own OID and then asks the hook; the rule
        /// entries are not searched here.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }




                IObject ret = null;
                ret = OnInternalFindObject(nOid);
                return ret;

            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.InternalFindObject(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }


        /// <summary>
        /// Compare all childobjects om there OID
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            // The search order is this list, then the rules inside the collection, then the
            // collection's own OID, then the hook. For example, an nOid equal to the collection's
            // OID returns the collection itself when no rule inside it matches.
            try
            {
                IObject ret = null;

                if (OID == nOid)
                {
                    return this;
                }


                if (_fieldFeederSetupRules != null)
                {

                    ret = _fieldFeederSetupRules.InternalFindObjectDeep(nOid);
                    if (ret != null)
                    {
                        return ret;
                    }

                    if (_fieldFeederSetupRules.OID == nOid)
                    {
                        // choose this, done for performance...
                        return _fieldFeederSetupRules;
                    }


                }

                ret = OnInternalFindObjectDeep(nOid);
                return ret;

            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }



        /// <summary>
        /// A list is not a server object, so its own OID is never compared; the search goes to the
        /// rule collection first and then to the hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject ret = null;



                if (_fieldFeederSetupRules != null)
                {
                    ret = _fieldFeederSetupRules.InternalFindServerObject(nServerObjectId);
                    if (ret != null)
                    {
                        return ret;
                    }
                }


                ret = OnInternalFindServerObject(nServerObjectId);
                return ret;
            }
            catch (Exception exception)
            {
                Logger.DoLog("FeederSetupRuleList.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, exception);
                throw;
            }
        }

        /// <summary>
        /// Adds no entries, so the caller's dictionary is left unchanged.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {


        }

        /// <summary>
        /// Adds no child subobjects, so the caller's list is left unchanged.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {


        }
        #endregion

        #region InternalIsReferenced

        /// <summary>
        /// Returns true for this list's OID, for anything found in the rule collection's hierarchy,
        /// or for the collection's own OID; otherwise the hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {

            try
            {
                if (OID == nOid)
                {
                    return true;
                }




                if (_fieldFeederSetupRules != null)
                {
                    // The call goes through the InternalIObject interface rather than the public
                    // IsReferencedInHierarchy wrapper, so no logging happens for the nested call.
                    if (((InternalIObject)_fieldFeederSetupRules).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (_fieldFeederSetupRules.OID == nOid)
                    {
                        // choose this, done for performance...
                        return true;
                    }

                }

                return OnInternalIsReferencedInHierarchy(nOid);


            }
            catch (Exception e)
            {
                Logger.DoLog("FeederSetupRuleList.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }

        #endregion
    }
}
