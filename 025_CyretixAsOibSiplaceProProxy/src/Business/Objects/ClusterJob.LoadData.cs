/*
 * Fills or refreshes a ClusterJob from a server data record while holding the object's lock. The
 * first load creates every collection proxy, and a later load reconciles the existing proxies in
 * place. The OID is settled first: a negative temporary id is replaced by its session mapping when
 * one exists. The object is then registered in the session's named-object cache before any
 * association is touched. Scalars come first, then base.LoadData, then each association in turn:
 * single references are reset to an id with a null cached object, and lists and dictionaries are
 * built with change handlers or synced against the record. The load ends by fixing the object
 * type, calling OnLoadDataComplete and setting IsLoaded, which stops later loads of resource
 * objects.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;

    using Cyretix.As.Oib.Common.Proxy.Logging;

    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using AssociationId = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;
    using ObjectType = Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType;

    public sealed partial class ClusterJob : ServerObjectBase, IReferableNamedObject
    {
        #region loadData

        /// <summary>
        /// The same method serves the first load and every reload. For each collection it chooses
        /// between building and reconciling by whether the proxy field is still null. The passed
        /// record can be changed in place: a mapped temporary OID is written back into data.OID, so
        /// the caller's record carries the mapped id afterwards.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.ClusterJob data)
        {
            // Every step runs under LockObject, so IsLoaded, the OID, the cache registration and
            // all collection fields change together. Another caller taking the same lock cannot
            // see the object halfway through a reload.
            lock (LockObject)
            {
                // The logged OID is the raw one from the record, before any temporary-id mapping
                // below, so a new object shows up in the log with its negative id.
                Logger.DoLog("Loading ClusterJob with OID: {0}", data.OID);

                // An already loaded resource object is left untouched: the call returns before any
                // field, collection or cache entry changes. A non-resource object is reloaded on
                // every call.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }
                // IsLoaded stays false for the whole reload and is set back to true only on the
                // last line. If any step throws, the object is left marked as not loaded.
                IsLoaded = false;

                #region temporary ids for new objects
                // A negative OID is a temporary id. If the session maps it, for example -5 mapped
                // to 1234, the record is rewritten to 1234 before SetOid, so the object and its
                // cache entry use 1234. A negative id with no mapping is kept unchanged.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }
                #endregion

                // SetOid must run before the cache call, because the cache entry is keyed by
                // this.OID. Registration comes before any association below is processed.
                this.SetOid(data.OID);
                this.SessionInstance.ObjectCache.AddNamedObject(this.OID, this);
                #region assign primitive fields or properties and associations

                _fieldOptimizerId = data.OptimizerId;
                // The integer is cast straight to SplitTableMode. A C# enum cast does no range
                // check, so a value with no matching member is stored unchanged rather than
                // rejected.
                _fieldSplitTableModeSetting = (SplitTableMode)data.SplitTableModeSetting_Int;

                // base.LoadData runs after this class's scalars and before every association, so
                // the base state is already in place when the collections below are built or
                // synced.
                base.LoadData(data);

                //force reload
                _fieldSetupRefId.SetOID(data.SetupRef, this.SessionInstance);
                // Only the id is taken from the record. Dropping the cached SetupRef object means
                // a reference that changed on the server cannot leave the earlier object sitting
                // in _fieldSetupRef.
                _fieldSetupRef = null;

                // First load: the Jobs list proxy is created with its association id and five
                // handlers (adding, removing, clearing, swapping, moving) before any item is
                // added. Unlike the dictionaries below, this list gets the same construction
                // whether or not the object is a resource object.
                if (_fieldJobs == null)
                {
                    _fieldJobs = new ListProxy<Job>(this.SessionInstance, this, AssociationId.ClusterJob_m_spJobs, false, false);
                    _fieldJobs.ListAdding += (new ListChangeEvent(OnJobsAdding));
                    _fieldJobs.ListRemoving += (new ListChangeEvent(OnJobsRemoving));
                    _fieldJobs.ListClearing += (new ListChangeEvent(OnJobsClearing));
                    _fieldJobs.ListSwapping += (new ListChangeEvent(OnJobsSwapping));
                    _fieldJobs.ListMoving += (new ListChangeEvent(OnJobsMoving));

                    // Jobs_CR is keyed by collection record number. Each value is resolved to a
                    // Job through GetOrCreateServer and added together with its record number, so
                    // the list keeps the server's record ids. A null Jobs_CR leaves the new list
                    // empty.
                    if (data.Jobs_CR != null)
                    {
                        foreach (KeyValuePair<int, Contracts.Data.Business.Objects.Job> refRecordPair in data.Jobs_CR)
                        {
                            int collectionRecord1 = refRecordPair.Key;
                            var refObject = ObjectInstanceHelper.GetOrCreateServer<
                                Contracts.Data.Business.Objects.Job,
                                Job>(this.SessionInstance, refRecordPair.Value);
                            _fieldJobs.AddInternal(refObject, collectionRecord1);
                        }
                    }
                }
                else
                {
                    // Reload: the list is not rebuilt. The helper's result is read by position in
                    // Jobs_CR, and a Job found at a position is refreshed in place with LoadData.
                    // Other positions are resolved through GetOrCreateServer. newDictionary then
                    // maps each position to a (job, record number) pair, and SyncInternalSimple
                    // receives that full mapping.
                    if (data.Jobs_CR != null)
                    {
                        Dictionary<int, Job> newRefsAndIndexes = CollectionHelper.GetNewIndexesAndObjectsSimple<Contracts.Data.Business.Objects.Job, Job>(_fieldJobs, data.Jobs_CR);
                        // tempCounter counts positions in the enumeration of Jobs_CR, not its
                        // keys. For example, with records 7 and 9, record 7 is position 0 and
                        // record 9 is position 1, and newRefsAndIndexes is looked up by those
                        // positions.
                        var newDictionary = new Dictionary<int, KeyValuePair<Job, int>>(data.Jobs_CR.Count);int tempCounter = 0;
                        foreach (KeyValuePair<int, Contracts.Data.Business.Objects.Job> refRecordPair in data.Jobs_CR)
                        {
                            int collectionRecord1 = refRecordPair.Key;Job tempRefObject = null;
                            if (newRefsAndIndexes.ContainsKey(tempCounter))
                            {
                                tempRefObject = newRefsAndIndexes[tempCounter];
                                tempRefObject.LoadData(refRecordPair.Value);
                            }
                            else
                            {
                                tempRefObject = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.Job, Job>(SessionInstance, refRecordPair.Value);
                            }
                            newDictionary.Add(tempCounter, new KeyValuePair<Job, int>(tempRefObject, collectionRecord1));
                            tempCounter++;
                        }

                        _fieldJobs.SyncInternalSimple(newDictionary);
                    }
                    else
                    {
                        // On reload a null Jobs_CR empties the existing list. On the first load,
                        // the same null only leaves the new list empty.
                        _fieldJobs.ClearInternal();
                    }
                }

                // Each dictionary proxy is seeded with a one-entry isNew list holding false. A
                // resource object gets a proxy with no association id and no change handlers. Any
                // other object gets the association id and the adding, removing and clearing
                // handlers.
                if (_fieldCompMaxSetupCounts == null)
                {
                    var isNewList_initial = new List<Boolean>();
                    isNewList_initial.Add(false);

                    if (IsResourceObject)
                        _fieldCompMaxSetupCounts = new DictionaryProxy<Component, ComponentMaxSetupCount>(this.SessionInstance, this, false, isNewList_initial);
                    else
                    {
                        _fieldCompMaxSetupCounts = new DictionaryProxy<Component, ComponentMaxSetupCount>(this.SessionInstance, this, AssociationId.ClusterJob_m_spCompMaxSetupCounts, false, isNewList_initial);
                        _fieldCompMaxSetupCounts.DictionaryAdding += (new DictionaryChangeEvent(OnCompMaxSetupCountsAdding));
                        _fieldCompMaxSetupCounts.DictionaryRemoving += (new DictionaryChangeEvent(OnCompMaxSetupCountsRemoving));
                        _fieldCompMaxSetupCounts.DictionaryClearing += (new DictionaryChangeEvent(OnCompMaxSetupCountsClearing));
                    }

                    // Each key is resolved as a server Component and each value as a nonserver
                    // ComponentMaxSetupCount owned by this dictionary proxy. The value is added
                    // with -1, where the Comments dictionary passes a real collection record
                    // number.
                    if (data.CompMaxSetupCounts != null)
                    {
                        foreach (KeyValuePair<
                            Contracts.Data.Business.Objects.Component
                            , Contracts.Data.Business.Objects.ComponentMaxSetupCount> dictionaryPair in data.CompMaxSetupCounts)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = ObjectInstanceHelper.GetOrCreateServer<
                            Contracts.Data.Business.Objects.Component,
                            Component>(this.SessionInstance, key
                            );var value = dictionaryPair.Value;ComponentMaxSetupCount mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ComponentMaxSetupCount,
                            ComponentMaxSetupCount>(this.SessionInstance, value, _fieldCompMaxSetupCounts, AssociationId.ClusterJob_m_spCompMaxSetupCounts, false);
                            _fieldCompMaxSetupCounts.AddInternal(mapObject, mapObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.CompMaxSetupCounts != null)
                    {
                        // The removal list is computed from the proxy's contents before anything
                        // is added, and it is applied only after the loop. New keys are therefore
                        // added before old ones are dropped.
                        List<Component> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.Component, Contracts.Data.Business.Objects.ComponentMaxSetupCount, Component, ComponentMaxSetupCount>(ref _fieldCompMaxSetupCounts, data.CompMaxSetupCounts);
                        foreach (KeyValuePair<
                            Contracts.Data.Business.Objects.Component
                            , Contracts.Data.Business.Objects.ComponentMaxSetupCount> dictionaryPair in data.CompMaxSetupCounts)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = ObjectInstanceHelper.GetOrCreateServer<
                            Contracts.Data.Business.Objects.Component,
                            Component>(this.SessionInstance, key
                            );var value = dictionaryPair.Value;ComponentMaxSetupCount mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ComponentMaxSetupCount,
                            ComponentMaxSetupCount>(this.SessionInstance, value, _fieldCompMaxSetupCounts, AssociationId.ClusterJob_m_spCompMaxSetupCounts, false);
                            // A key that is already present keeps the value object stored from the
                            // earlier load. The freshly resolved mapObject2 is stored only for
                            // keys that were missing, so there is no replace step here, unlike the
                            // string-keyed dictionaries.
                            if (!_fieldCompMaxSetupCounts.ContainsKey(mapObject))
                            {
                                _fieldCompMaxSetupCounts.AddInternal(mapObject, mapObject2, -1);
                            }
                            else
                            {
                                // The item should not be removed from the dictionary and we should not replace it.
                            }
                        }
                        // Keys returned by the helper are removed only after all incoming pairs
                        // have been handled.
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldCompMaxSetupCounts.RemoveInternal(refToRemove);
                        }
                    }
                    else
                    {
                        // A null CompMaxSetupCounts on reload empties the dictionary.
                        _fieldCompMaxSetupCounts.ClearInternal();
                    }
                }

                // XMLClusterParams has string keys, so each key is used as it is. Only the value
                // is resolved, as a nonserver StreamWrapper parented to this dictionary proxy.
                if (_fieldXMLClusterParams == null)
                {
                    var isNewList_initial = new List<Boolean>();
                    isNewList_initial.Add(false);

                    if (IsResourceObject)
                        _fieldXMLClusterParams = new DictionaryProxy<string, StreamWrapper>(this.SessionInstance, this, false, isNewList_initial);
                    else
                    {
                        _fieldXMLClusterParams = new DictionaryProxy<string, StreamWrapper>(this.SessionInstance, this, AssociationId.ClusterJob_m_spXMLClusterParams, false, isNewList_initial);
                        _fieldXMLClusterParams.DictionaryAdding += (new DictionaryChangeEvent(OnXMLClusterParamsAdding));
                        _fieldXMLClusterParams.DictionaryRemoving += (new DictionaryChangeEvent(OnXMLClusterParamsRemoving));
                        _fieldXMLClusterParams.DictionaryClearing += (new DictionaryChangeEvent(OnXMLClusterParamsClearing));
                    }

                    if (data.XMLClusterParams != null)
                    {
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.StreamWrapper> dictionaryPair in data.XMLClusterParams)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;StreamWrapper mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.StreamWrapper,
                            StreamWrapper>(this.SessionInstance, value, _fieldXMLClusterParams, AssociationId.ClusterJob_m_spXMLClusterParams, false);
                            _fieldXMLClusterParams.AddInternal(mapObject, mapObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.XMLClusterParams != null)
                    {
                        Dictionary<string, Contracts.Data.Business.Objects.StreamWrapper> itemsToBeLoaded;
                        // For primitive keys the helper also returns itemsToBeLoaded through the
                        // out parameter. The loop below uses it to decide which existing keys get
                        // their value replaced.
                        Dictionary<string, StreamWrapper> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<string, StreamWrapper, Contracts.Data.Business.Objects.StreamWrapper>(_fieldXMLClusterParams, data.XMLClusterParams, out itemsToBeLoaded);
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.StreamWrapper> dictionaryPair in data.XMLClusterParams)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;StreamWrapper mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.StreamWrapper,
                            StreamWrapper>(this.SessionInstance, value, _fieldXMLClusterParams, AssociationId.ClusterJob_m_spXMLClusterParams, false);
                            // There are three cases. A new key is added. An existing key listed in
                            // itemsToBeLoaded is removed and added again with the newly resolved
                            // StreamWrapper. Any other existing key keeps its current value.
                            if (!_fieldXMLClusterParams.ContainsKey(mapObject))
                            {
                                _fieldXMLClusterParams.AddInternal(mapObject, mapObject2, -1);
                            }
                            else
                            {
                                if (itemsToBeLoaded.ContainsKey(mapObject))
                                {
                                    // The key is already present, so the value is swapped by
                                    // removing the entry first and then adding it again under the
                                    // same key.
                                    _fieldXMLClusterParams.RemoveInternal(mapObject);
                                    _fieldXMLClusterParams.AddInternal(mapObject, mapObject2, -1);
                                }
                                else if (_fieldXMLClusterParams.ContainsKey(mapObject))
                                {
                                    // The item should be updated in the dictionary too, because the dictionary is not sorted, so it can happen that collisions appear in this state.
                                }
                            }
                        }
                        // Keys in itemsToBeRemoved are dropped only after the add-or-replace loop
                        // has finished.
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldXMLClusterParams.RemoveInternal(refToRemove.Key);
                        }
                        // After removal, each removed value that is not null is re-parented to
                        // this dictionary proxy and added back to its server-object sub-object
                        // cache, even though its key has left the dictionary.
                        foreach (KeyValuePair<string, StreamWrapper> removedItem in itemsToBeRemoved)
                        {
                            if (removedItem.Value != null)
                            {
                                removedItem.Value.SetParent(_fieldXMLClusterParams, false);
                                removedItem.Value.AddToServerObjectSubObjectCache(_fieldXMLClusterParams);
                            }
                        }
                    }
                    else
                    {
                        _fieldXMLClusterParams.ClearInternal();
                    }
                }

                // Both sides are cast to the contract ObjectBase, so the null test uses whatever
                // != that base type defines, since C# chooses operators by static type.
                if ((Contracts.Data.Architecture.BaseClasses.ObjectBase)data.XMLClusterKeyData != (Contracts.Data.Architecture.BaseClasses.ObjectBase)null)
                {
                    // The existing StreamWrapper is reloaded in place only when both its OID and
                    // its object type match the record. For example, the same OID with a different
                    // ObjectType_Int produces a new object through GetOrCreateNonserver instead.
                    if (_fieldXMLClusterKeyData != null && _fieldXMLClusterKeyData.OID == ((Contracts.Data.Architecture.BaseClasses.ObjectBase)data.XMLClusterKeyData).OID && (int)_fieldXMLClusterKeyData.ObjectType == ((Contracts.Data.Architecture.BaseClasses.ObjectBase)data.XMLClusterKeyData).ObjectType_Int)
                    {
                        _fieldXMLClusterKeyData.LoadData(data.XMLClusterKeyData);
                    }
                    else
                    {
                        _fieldXMLClusterKeyData = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.StreamWrapper, StreamWrapper>(this.SessionInstance, data.XMLClusterKeyData, this, AssociationId.ClusterJob_m_spXMLClusterKeyData, false);
                    }
                }
                else
                {
                    // A record with no key data drops the reference completely.
                    _fieldXMLClusterKeyData = (StreamWrapper)null;
                }

                // ClusterRecipes uses the same build, add, replace-by-remove-and-add and
                // remove-then-reattach steps as XMLClusterParams, with ClusterRecipe values
                // parented to this dictionary proxy.
                if (_fieldClusterRecipes == null)
                {
                    var isNewList_initial = new List<Boolean>();
                    isNewList_initial.Add(false);

                    if (IsResourceObject)
                        _fieldClusterRecipes = new DictionaryProxy<string, ClusterRecipe>(this.SessionInstance, this, false, isNewList_initial);
                    else
                    {
                        _fieldClusterRecipes = new DictionaryProxy<string, ClusterRecipe>(this.SessionInstance, this, AssociationId.ClusterJob_m_spClusterRecipes, false, isNewList_initial);
                        _fieldClusterRecipes.DictionaryAdding += (new DictionaryChangeEvent(OnClusterRecipesAdding));
                        _fieldClusterRecipes.DictionaryRemoving += (new DictionaryChangeEvent(OnClusterRecipesRemoving));
                        _fieldClusterRecipes.DictionaryClearing += (new DictionaryChangeEvent(OnClusterRecipesClearing));
                    }

                    if (data.ClusterRecipes != null)
                    {
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.ClusterRecipe> dictionaryPair in data.ClusterRecipes)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;ClusterRecipe mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ClusterRecipe,
                            ClusterRecipe>(this.SessionInstance, value, _fieldClusterRecipes, AssociationId.ClusterJob_m_spClusterRecipes, false);
                            _fieldClusterRecipes.AddInternal(mapObject, mapObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.ClusterRecipes != null)
                    {
                        Dictionary<string, Contracts.Data.Business.Objects.ClusterRecipe> itemsToBeLoaded;
                        // itemsToBeLoaded again marks the existing keys whose ClusterRecipe is
                        // replaced in the loop below.
                        Dictionary<string, ClusterRecipe> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<string, ClusterRecipe, Contracts.Data.Business.Objects.ClusterRecipe>(_fieldClusterRecipes, data.ClusterRecipes, out itemsToBeLoaded);
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.ClusterRecipe> dictionaryPair in data.ClusterRecipes)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;ClusterRecipe mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ClusterRecipe,
                            ClusterRecipe>(this.SessionInstance, value, _fieldClusterRecipes, AssociationId.ClusterJob_m_spClusterRecipes, false);
                            if (!_fieldClusterRecipes.ContainsKey(mapObject))
                            {
                                _fieldClusterRecipes.AddInternal(mapObject, mapObject2, -1);
                            }
                            else
                            {
                                // An existing key is re-added with the new ClusterRecipe only if
                                // itemsToBeLoaded lists it. Otherwise the value from the earlier
                                // load stays.
                                if (itemsToBeLoaded.ContainsKey(mapObject))
                                {
                                    _fieldClusterRecipes.RemoveInternal(mapObject);
                                    _fieldClusterRecipes.AddInternal(mapObject, mapObject2, -1);
                                }
                                else if (_fieldClusterRecipes.ContainsKey(mapObject))
                                {
                                    // The item should be updated in the dictionary too, because the dictionary is not sorted, so it can happen that collisions appear in this state.
                                }
                            }
                        }
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldClusterRecipes.RemoveInternal(refToRemove.Key);
                        }
                        // As with XMLClusterParams, each removed ClusterRecipe that is not null is
                        // re-parented to the proxy and added back to its sub-object cache.
                        foreach (KeyValuePair<string, ClusterRecipe> removedItem in itemsToBeRemoved)
                        {
                            if (removedItem.Value != null)
                            {
                                removedItem.Value.SetParent(_fieldClusterRecipes, false);
                                removedItem.Value.AddToServerObjectSubObjectCache(_fieldClusterRecipes);
                            }
                        }
                    }
                    else
                    {
                        _fieldClusterRecipes.ClearInternal();
                    }
                }

                // This list is built with the flags true, true, while the other lists use false,
                // false. It is built the same way for resource and non-resource objects and has no
                // swapping or moving handlers. Its items come from GetOrCreateNonserverReference,
                // which receives both the list proxy and this object.
                if (_fieldRecipesInAllClusters == null)
                {
                    _fieldRecipesInAllClusters = new ListProxy<ClusterRecipe>(this.SessionInstance, this, AssociationId.ClusterJob_m_spRecipesInAllClusters, true, true);
                    _fieldRecipesInAllClusters.ListAdding += (new ListChangeEvent(OnRecipesInAllClustersAdding));
                    _fieldRecipesInAllClusters.ListRemoving += (new ListChangeEvent(OnRecipesInAllClustersRemoving));
                    _fieldRecipesInAllClusters.ListClearing += (new ListChangeEvent(OnRecipesInAllClustersClearing));

                    if (data.RecipesInAllClusters != null)
                    {
                        foreach (var refObject in data.RecipesInAllClusters)
                        {
                            // Each incoming recipe is resolved as a reference and added with -1. A
                            // null RecipesInAllClusters leaves the new list empty.
                            ClusterRecipe refObject2 = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.ClusterRecipe, ClusterRecipe>(this.SessionInstance, refObject, _fieldRecipesInAllClusters, this);
                            _fieldRecipesInAllClusters.AddInternal(refObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.RecipesInAllClusters != null)
                    {
                        // Reload works by membership, not by position. A reference already
                        // contained is left where it is, a missing one is added with -1, and the
                        // helper's removal list is applied after the loop.
                        List<ClusterRecipe> itemsToBeRemoved = CollectionHelper.GetListItemsToBeRemoved<Contracts.Data.Business.Objects.ClusterRecipe, ClusterRecipe>(ref _fieldRecipesInAllClusters, data.RecipesInAllClusters);
                        foreach (var refObject in data.RecipesInAllClusters)
                        {
                            ClusterRecipe refObject2 = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.ClusterRecipe, ClusterRecipe>(this.SessionInstance, refObject, _fieldRecipesInAllClusters, this);
                            if (!_fieldRecipesInAllClusters.Contains(refObject2))
                            {
                                _fieldRecipesInAllClusters.AddInternal(refObject2, -1);
                            }
                            else
                            {
                                // The item exists in the collection already.
                            }
                        }
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldRecipesInAllClusters.RemoveInternal(refToRemove);
                        }
                    }
                    else
                    {
                        // A null RecipesInAllClusters on reload clears the list.
                        _fieldRecipesInAllClusters.ClearInternal();
                    }
                }

                // RecipesInclusive is a string-keyed dictionary of nonserver ClusterRecipeList
                // values and follows the same build and reconcile steps as ClusterRecipes.
                if (_fieldRecipesInclusive == null)
                {
                    var isNewList_initial = new List<Boolean>();
                    isNewList_initial.Add(false);

                    if (IsResourceObject)
                        _fieldRecipesInclusive = new DictionaryProxy<string, ClusterRecipeList>(this.SessionInstance, this, false, isNewList_initial);
                    else
                    {
                        _fieldRecipesInclusive = new DictionaryProxy<string, ClusterRecipeList>(this.SessionInstance, this, AssociationId.ClusterJob_m_spRecipesInclusive, false, isNewList_initial);
                        _fieldRecipesInclusive.DictionaryAdding += (new DictionaryChangeEvent(OnRecipesInclusiveAdding));
                        _fieldRecipesInclusive.DictionaryRemoving += (new DictionaryChangeEvent(OnRecipesInclusiveRemoving));
                        _fieldRecipesInclusive.DictionaryClearing += (new DictionaryChangeEvent(OnRecipesInclusiveClearing));
                    }

                    if (data.RecipesInclusive != null)
                    {
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.ClusterRecipeList> dictionaryPair in data.RecipesInclusive)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;ClusterRecipeList mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ClusterRecipeList,
                            ClusterRecipeList>(this.SessionInstance, value, _fieldRecipesInclusive, AssociationId.ClusterJob_m_spRecipesInclusive, false);
                            _fieldRecipesInclusive.AddInternal(mapObject, mapObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.RecipesInclusive != null)
                    {
                        Dictionary<string, Contracts.Data.Business.Objects.ClusterRecipeList> itemsToBeLoaded;
                        // itemsToBeLoaded decides which existing keys have their ClusterRecipeList
                        // replaced by remove-and-add in the loop below.
                        Dictionary<string, ClusterRecipeList> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<string, ClusterRecipeList, Contracts.Data.Business.Objects.ClusterRecipeList>(_fieldRecipesInclusive, data.RecipesInclusive, out itemsToBeLoaded);
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.ClusterRecipeList> dictionaryPair in data.RecipesInclusive)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;ClusterRecipeList mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ClusterRecipeList,
                            ClusterRecipeList>(this.SessionInstance, value, _fieldRecipesInclusive, AssociationId.ClusterJob_m_spRecipesInclusive, false);
                            if (!_fieldRecipesInclusive.ContainsKey(mapObject))
                            {
                                _fieldRecipesInclusive.AddInternal(mapObject, mapObject2, -1);
                            }
                            else
                            {
                                if (itemsToBeLoaded.ContainsKey(mapObject))
                                {
                                    _fieldRecipesInclusive.RemoveInternal(mapObject);
                                    _fieldRecipesInclusive.AddInternal(mapObject, mapObject2, -1);
                                }
                                else if (_fieldRecipesInclusive.ContainsKey(mapObject))
                                {
                                    // The item should be updated in the dictionary too, because the dictionary is not sorted, so it can happen that collisions appear in this state.
                                }
                            }
                        }
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldRecipesInclusive.RemoveInternal(refToRemove.Key);
                        }
                        // Each removed list that is not null is re-parented to the proxy and added
                        // back to its sub-object cache after its key has been removed.
                        foreach (KeyValuePair<string, ClusterRecipeList> removedItem in itemsToBeRemoved)
                        {
                            if (removedItem.Value != null)
                            {
                                removedItem.Value.SetParent(_fieldRecipesInclusive, false);
                                removedItem.Value.AddToServerObjectSubObjectCache(_fieldRecipesInclusive);
                            }
                        }
                    }
                    else
                    {
                        _fieldRecipesInclusive.ClearInternal();
                    }
                }

                // RecipesExclusive repeats the RecipesInclusive steps exactly, using its own
                // association id and handlers.
                if (_fieldRecipesExclusive == null)
                {
                    var isNewList_initial = new List<Boolean>();
                    isNewList_initial.Add(false);

                    if (IsResourceObject)
                        _fieldRecipesExclusive = new DictionaryProxy<string, ClusterRecipeList>(this.SessionInstance, this, false, isNewList_initial);
                    else
                    {
                        _fieldRecipesExclusive = new DictionaryProxy<string, ClusterRecipeList>(this.SessionInstance, this, AssociationId.ClusterJob_m_spRecipesExclusive, false, isNewList_initial);
                        _fieldRecipesExclusive.DictionaryAdding += (new DictionaryChangeEvent(OnRecipesExclusiveAdding));
                        _fieldRecipesExclusive.DictionaryRemoving += (new DictionaryChangeEvent(OnRecipesExclusiveRemoving));
                        _fieldRecipesExclusive.DictionaryClearing += (new DictionaryChangeEvent(OnRecipesExclusiveClearing));
                    }

                    if (data.RecipesExclusive != null)
                    {
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.ClusterRecipeList> dictionaryPair in data.RecipesExclusive)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;ClusterRecipeList mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ClusterRecipeList,
                            ClusterRecipeList>(this.SessionInstance, value, _fieldRecipesExclusive, AssociationId.ClusterJob_m_spRecipesExclusive, false);
                            _fieldRecipesExclusive.AddInternal(mapObject, mapObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.RecipesExclusive != null)
                    {
                        Dictionary<string, Contracts.Data.Business.Objects.ClusterRecipeList> itemsToBeLoaded;
                        Dictionary<string, ClusterRecipeList> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType<string, ClusterRecipeList, Contracts.Data.Business.Objects.ClusterRecipeList>(_fieldRecipesExclusive, data.RecipesExclusive, out itemsToBeLoaded);
                        foreach (KeyValuePair<
                            string
                            , Contracts.Data.Business.Objects.ClusterRecipeList> dictionaryPair in data.RecipesExclusive)
                        {
                            var key = dictionaryPair.Key;
                            var mapObject = key;
                            var value = dictionaryPair.Value;ClusterRecipeList mapObject2 = ObjectInstanceHelper.GetOrCreateNonserver<
                            Contracts.Data.Business.Objects.ClusterRecipeList,
                            ClusterRecipeList>(this.SessionInstance, value, _fieldRecipesExclusive, AssociationId.ClusterJob_m_spRecipesExclusive, false);
                            if (!_fieldRecipesExclusive.ContainsKey(mapObject))
                            {
                                _fieldRecipesExclusive.AddInternal(mapObject, mapObject2, -1);
                            }
                            else
                            {
                                // Replacement happens only for keys that itemsToBeLoaded lists.
                                // Other existing keys keep the ClusterRecipeList from the earlier
                                // load.
                                if (itemsToBeLoaded.ContainsKey(mapObject))
                                {
                                    _fieldRecipesExclusive.RemoveInternal(mapObject);
                                    _fieldRecipesExclusive.AddInternal(mapObject, mapObject2, -1);
                                }
                                else if (_fieldRecipesExclusive.ContainsKey(mapObject))
                                {
                                    // The item should be updated in the dictionary too, because the dictionary is not sorted, so it can happen that collisions appear in this state.
                                }
                            }
                        }
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldRecipesExclusive.RemoveInternal(refToRemove.Key);
                        }
                        foreach (KeyValuePair<string, ClusterRecipeList> removedItem in itemsToBeRemoved)
                        {
                            if (removedItem.Value != null)
                            {
                                removedItem.Value.SetParent(_fieldRecipesExclusive, false);
                                removedItem.Value.AddToServerObjectSubObjectCache(_fieldRecipesExclusive);
                            }
                        }
                    }
                    else
                    {
                        _fieldRecipesExclusive.ClearInternal();
                    }
                }

                //force reload
                _fieldJobFolderId.SetOID(data.JobFolder, this.SessionInstance);
                // Each folder reference is reset the same way as SetupRef: the id comes from the
                // record and the cached Folder is cleared, so a record naming another folder
                // cannot return the previous object.
                _fieldJobFolder = (Folder)null;
                //force reload
                _fieldRecipeFolderId.SetOID(data.RecipeFolder, this.SessionInstance);
                _fieldRecipeFolder = (Folder)null;
                //force reload
                _fieldSetupFolderId.SetOID(data.SetupFolder, this.SessionInstance);
                _fieldSetupFolder = (Folder)null;
                //force reload
                _fieldTableFolderId.SetOID(data.TableFolder, this.SessionInstance);
                _fieldTableFolder = (Folder)null;
                //force reload
                _fieldInventoryId.SetOID(data.Inventory, this.SessionInstance);
                // Inventory follows the same id-plus-null reset.
                _fieldInventory = (Inventory)null;
                //force reload
                _fieldRestrictionId.SetOID(data.Restriction, this.SessionInstance);
                // Restriction is reset the same way. Its cached type is OptRestrictions.
                _fieldRestriction = (OptRestrictions)null;

                // Comments maps an int key to text. Each Comments_CR value pairs a collection
                // record number (Value.Key) with the text (Value.Value). Unlike every other
                // dictionary in this load, that record number is passed to AddInternal instead of
                // -1.
                if (_fieldComments == null)
                {
                    var isNewList_initial = new List<Boolean>();
                    isNewList_initial.Add(false);

                    if (IsResourceObject)
                        _fieldComments = new DictionaryProxy<int, string>(this.SessionInstance, this, false, isNewList_initial);
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(this.SessionInstance, this, AssociationId.ClusterJob_m_spComments, false, isNewList_initial);
                        _fieldComments.DictionaryAdding += (new DictionaryChangeEvent(OnCommentsAdding));
                        _fieldComments.DictionaryRemoving += (new DictionaryChangeEvent(OnCommentsRemoving));
                        _fieldComments.DictionaryClearing += (new DictionaryChangeEvent(OnCommentsClearing));
                    }

                    if (data.Comments_CR != null)
                    {
                        foreach (KeyValuePair<
                            int
                            , KeyValuePair<int, string>
                            > refRecordPair in data.Comments_CR)
                        {
                            var refKey = refRecordPair.Key;
                            // CollectionRecord LanguageId
                            var mapObject = refKey;
                            var refValue = refRecordPair.Value.Value;
                            // CollectionRecord TextId
                            var collectionRecord2 = refRecordPair.Value.Key;
                            // Data Lanugage
                            var mapObject2 = refValue;
                            // For example, the entry 3 -> (42, "text") adds key 3 with the value
                            // "text" and collection record 42.
                            _fieldComments.AddInternal(mapObject, mapObject2, collectionRecord2);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // The removal keys are computed before the loop. The loop drops a key from
                        // this list when it replaces that key's entry, so a replaced key is not
                        // deleted again at the end.
                        List<int> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);

                        foreach (KeyValuePair<
                            int
                            , KeyValuePair<int, string>
                            > refRecordPair in data.Comments_CR)
                        {
                            var refKey = refRecordPair.Key;
                            // CollectionRecord LanguageId
                            var mapObject = refKey;
                            var refValue = refRecordPair.Value.Value;
                            // CollectionRecord TextId
                            var collectionRecord2 = refRecordPair.Value.Key;
                            // Data Lanugage
                            var mapObject2 = refValue;
                            // An entry counts as unchanged only if the same key already carries
                            // the same collection record. For example, if key 3 held record 42 and
                            // now arrives with record 57, the old entry is removed, the key is
                            // taken off the removal list, and the entry is added again with record
                            // 57. The check receives only the key and the record number, not the
                            // text.
                            if (!_fieldComments.ContainsCollectionRecord(mapObject, collectionRecord2))
                            {
                                if (_fieldComments.ContainsKey(mapObject))
                                {
                                    _fieldComments.RemoveInternal(mapObject);
                                    // Without this, the final removal loop would delete the entry
                                    // just added for the same key.
                                    itemsToBeRemoved.Remove(mapObject);
                                }
                                _fieldComments.AddInternal(mapObject, mapObject2, collectionRecord2);
                            }
                            else
                            {
                                // The item exists in the collection already.
                            }
                        }
                        foreach (var refToRemove in itemsToBeRemoved)
                        {
                            _fieldComments.RemoveInternal(refToRemove);
                        }
                    }
                    else
                    {
                        // A null Comments_CR on reload clears all comments.
                        _fieldComments.ClearInternal();
                    }
                }

                // A non-resource object gets ExternalLinks built like Jobs, with five handlers
                // including swapping and moving. A resource object gets a list with no association
                // id and no handlers. Each item is a nonserver ExternalLink parented to the list
                // and added with -1.
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                        _fieldExternalLinks = new ListProxy<ExternalLink>(this.SessionInstance, this, false, false);
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(this.SessionInstance, this, AssociationId.ClusterJob_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += (new ListChangeEvent(OnExternalLinksAdding));
                        _fieldExternalLinks.ListRemoving += (new ListChangeEvent(OnExternalLinksRemoving));
                        _fieldExternalLinks.ListClearing += (new ListChangeEvent(OnExternalLinksClearing));
                        _fieldExternalLinks.ListSwapping += (new ListChangeEvent(OnExternalLinksSwapping));
                        _fieldExternalLinks.ListMoving += (new ListChangeEvent(OnExternalLinksMoving));
                    }

                    if (data.ExternalLinks != null)
                    {
                        foreach (var refObject in data.ExternalLinks)
                        {
                            ExternalLink refObject2 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(
                                this.SessionInstance, refObject, _fieldExternalLinks, AssociationId.ClusterJob_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(refObject2, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Reload is position-based, like Jobs. The helper's result is read by
                        // index in data.ExternalLinks, an object found at an index is refreshed
                        // with LoadData, and any other index is resolved through
                        // GetOrCreateNonserver.
                        Dictionary<int, ExternalLink> newRefsAndIndexes = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> newList = new List<ExternalLink>(data.ExternalLinks.Count);
                        var counter = 0;
                        foreach (var dataObject in data.ExternalLinks)
                        {ExternalLink refObject2;
                            if (newRefsAndIndexes.ContainsKey(counter))
                            {
                                refObject2 = newRefsAndIndexes[counter];
                                refObject2.LoadData(dataObject);
                            }
                            else
                            {
                                refObject2 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(this.SessionInstance, dataObject, _fieldExternalLinks, AssociationId.ClusterJob_m_spExternalLinks, false);
                            }
                            newList.Add(refObject2);
                            counter++;
                        }

                        // SyncInternal receives the full list in incoming order, as plain objects
                        // without record numbers, unlike the SyncInternalSimple call for Jobs.
                        _fieldExternalLinks.SyncInternal(newList);
                    }
                    else
                    {
                        _fieldExternalLinks.ClearInternal();
                    }
                }

                // The object type is fixed only after all data is in place. OnLoadDataComplete
                // then receives the same record, whose OID may already have been rewritten from a
                // temporary id.
                UpdateObjectType(ObjectType.ClusterJob);

                OnLoadDataComplete(data);

                // The flag is set only once every step above has run. The early return for
                // resource objects at the top of the method depends on it.
                IsLoaded = true;
                #endregion
            }
        }
        #endregion
    }
}
