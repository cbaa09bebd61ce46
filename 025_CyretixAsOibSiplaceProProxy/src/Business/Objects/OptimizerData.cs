/*
 * Client-side proxy for a server-held optimizer data object whose own state here is one dictionary
 * from identity proxies to double values. Data arrives as a data contract, either from the channel
 * (Create, Reload) or through the internal constructors. LoadData merges it into the local
 * dictionary under the object's lock, remaps temporary negative OIDs and registers the object in
 * the session's object cache. Local edits to the dictionary raise Adding, Removing and Clearing
 * events, and their handlers forward each change to the server channel inside a transaction scope.
 * The lookup and hierarchy methods check this object's OID first and then delegate into the
 * dictionary proxy, and server calls retry up to the session's MaxNumberOfRetryAttempts.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    
    
    /// <summary>
    /// Serializable, and implements IDeserializationCallback so that after deserialization the
    /// object can reattach to a session and restore its cache entry and parent links.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class OptimizerData : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo {
        
        /// <summary>
        /// Created only by LoadData or by the parent-taking constructors, and the three change
        /// handlers are subscribed wherever it is created. Each entry also carries a collection id
        /// next to its double value, and LoadData compares that id against incoming data.
        /// </summary>
        private
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, double>
                        _fieldRecipesLastOptimized;
        
        /// <summary>
        /// The attributes describe the property to reflection-based tooling as a collection keyed
        /// by Identity with double values. ExpandableObjectConverter lets a property grid expand it
        /// in place.
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Collection")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("Identity", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Identity)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("double", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Double)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, double> RecipesLastOptimized {
            // There is no setter, so the dictionary instance is replaced only internally. Callers
            // change entries through the dictionary itself, which raises the events that reach the
            // server.
            get {
                return _fieldRecipesLastOptimized;
            }
        }
        
        #region Private Methods
        
        /// <summary>
        /// Any contract that is not an OptimizerData contract fails the cast and is ignored without
        /// an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.OptimizerData dataContract = data as Contracts.Data.Business.Objects.OptimizerData;
            if (dataContract != null)
            {
                LoadData(dataContract);
            }
        }
        
        #endregion
        
        #region Internal Methods
        
        
        /// <summary>
        /// Brings the proxy in line with a server data contract, both on first load and on every
        /// reload. The whole merge runs under LockObject so that concurrent loads cannot interleave
        /// their dictionary edits.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.OptimizerData data)
        {
            lock (LockObject)
            {
                Common.Proxy.Logging.Logger.DoLog("Loading OptimizerData with OID: {0}", data.OID);
                
                // A resource object that has already been loaded is never refreshed. The early
                // return comes before the IsLoaded reset, so such an object stays marked as
                // loaded.
                if (IsLoaded && IsResourceObject)
                    return;
                
                // Stays false for the whole merge, and if any step below throws, the object is
                // left marked as not loaded.
                IsLoaded = false;
                
                // Negative OIDs are looked up in the session's MapOids, and the contract's OID is
                // overwritten in place when a mapping exists. For example, if MapOids holds -5 →
                // 812, the object is stored and cached under 812. A negative OID with no mapping
                // is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                // Set the oid and add the object to the cache
                SetOid(data.OID);
                // Registration uses the OID after any remapping above, so the cache key matches
                // the OID the object itself reports.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                
                // The base part of the contract is loaded before the dictionary is built, so
                // properties set by the base are already in place when the dictionary proxy is
                // created.
                base.LoadData(data);
                
                // Create the dictionary and reset the flags
                if (_fieldRecipesLastOptimized == null)
                {
                    List<bool> isAdded = new List<bool> { false };
                    // The dictionary takes its remodeled flag from this object's Remodeled value
                    // at creation time.
                    _fieldRecipesLastOptimized = new Architecture.Collections.DictionaryProxy<Architecture.Objects.Identity, double>(SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.OptimizerData_m_spRecipesLastOptimized, false, isAdded) { IsRemodeled = Remodeled };
                    // Subscribing only inside the null check means repeated LoadData calls, such
                    // as from Reload, never attach a second copy of any handler.
                    _fieldRecipesLastOptimized.DictionaryAdding += OnRecipesLastOptimizedAdding;
                    _fieldRecipesLastOptimized.DictionaryRemoving += OnRecipesLastOptimizedRemoving;
                    _fieldRecipesLastOptimized.DictionaryClearing += OnRecipesLastOptimizedClearing;
                    
                    // Each contract entry maps an identity contract to a pair whose Key is the
                    // collection id and whose Value is the double. A null collection leaves the
                    // new dictionary empty.
                    if (data.RecipesLastOptimized_CR != null)
                    {
                        foreach (KeyValuePair<Contracts.Data.Architecture.Objects.Identity, KeyValuePair<int, double>> kvp in data.RecipesLastOptimized_CR)
                        {
                            Contracts.Data.Architecture.Objects.Identity key = kvp.Key;
                            // Every key is resolved through the session's identity cache, so the
                            // dictionary holds identity proxies rather than contracts.
                            Proxy.Architecture.Objects.Identity identityKey = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);
                          
                            double value = kvp.Value.Value;
                            int collectionId = kvp.Value.Key;

                            // Add the element without notification
                            _fieldRecipesLastOptimized.AddInternal(identityKey, (double) value, collectionId);
                        }
                    }
                }
                else
                {       
                    // On a reload, a null contract collection means there are no entries. The
                    // local dictionary is emptied with ClearInternal, which does not raise the
                    // Clearing event, so nothing is sent back to the server.
                    if (data.RecipesLastOptimized_CR == null)
                    {
                        _fieldRecipesLastOptimized.ClearInternal();
                    }
                    else
                    {       
                        // Verify which items were removed
                        List<Architecture.Objects.Identity> listOfItemsToBeRemoved = Architecture.Collections.CollectionHelper.GetItemsToBeRemovedSimple<double, Architecture.Objects.Identity, double, Contracts.Data.Architecture.Objects.Identity>(ref _fieldRecipesLastOptimized, data.RecipesLastOptimized_CR);
                        
                        // Now validate what needs to be updated
                        foreach (KeyValuePair<Contracts.Data.Architecture.Objects.Identity, KeyValuePair<int, double>> kvp in data.RecipesLastOptimized_CR)
                        {
                            // The merge below only adds or replaces entries. Deletions are taken
                            // from the list built just above and applied after the loop.
                            Contracts.Data.Architecture.Objects.Identity key = kvp.Key;
                            // Resolving the identity again through the cache gives keys that can
                            // be compared with those already in the dictionary.
                            Proxy.Architecture.Objects.Identity identityKey = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);
                          
                            double value = kvp.Value.Value;
                            int collectionId = kvp.Value.Key;

                            // An entry whose key and collection id both match is left untouched.
                            // Anything else is either a new key or a key whose collection id has
                            // changed.
                            if (_fieldRecipesLastOptimized.ContainsCollectionRecord(identityKey, collectionId) == false)
                            {
                                // Example: the local dictionary has key A with collection id 3 and
                                // the contract has A with id 4. The record check fails,
                                // ContainsKey succeeds, and A is removed and then re-added with id
                                // 4.
                                if (_fieldRecipesLastOptimized.ContainsKey(identityKey))
                                {
                                    // We have a collectionId update, we need to change the value
                                    _fieldRecipesLastOptimized.RemoveInternal(identityKey);
                                    // Takes the key off the removal list in case it is there, so
                                    // the final loop does not delete the entry that is about to be
                                    // re-added.
                                    listOfItemsToBeRemoved.Remove(identityKey);
                                }

                                // Add the element without notification
                                _fieldRecipesLastOptimized.AddInternal(identityKey, (double) value, collectionId);
                            }
                        }

                        // Remove the items that no longer exist
                        foreach (Architecture.Objects.Identity identityKey in listOfItemsToBeRemoved)
                        {
                            // Remove the element without notification
                            _fieldRecipesLastOptimized.RemoveInternal(identityKey);
                        }
                    }
                }

                // Add static servers to the cache
                if (IsResourceObject)
                {
                    // Resource objects are also recorded as static non-server entries. The
                    // deserialization callback repeats this registration for the same case.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                
                // Set after the data is loaded so the object's type is OptimizerData whatever the
                // base load left.
                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.OptimizerData);
                
                // The completion hook runs while the lock is still held and before IsLoaded
                // becomes true.
                OnLoadDataComplete(data);
            
                // Marked loaded only after every step has succeeded.
                IsLoaded = true;
            }
        }

        #endregion
        
        #region Public Methods
        
        /// <summary>
        /// Fetches fresh state from the server and merges it through LoadData. tries only advances
        /// inside ForceCheckAlive and HandleCommunicationError through ref. If they leave it at or
        /// above the limit, the loop ends and the method returns without having reloaded.
        /// </summary>
        public override void Reload() 
        {
            // Only the start message depends on the debug level. The error log below is written
            // regardless.
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData:Reload()");

            int tries = 0;
            while (tries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Only check alive if the service is already dead
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                        // While the service is known to be down and the session is not
                        // initializing, each pass probes the service instead of calling Reload.
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tries);
                    } else {
                        // The server call identifies the object by OID, ParentId and
                        // ServerObjectId. The result goes through the reload branch of LoadData,
                        // which merges into the existing dictionary.
                        Contracts.Data.Business.Objects.OptimizerData dcOptimizerData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(dcOptimizerData);
                        // A successful call also marks the whole session's service as alive, which
                        // affects the retry loops of other objects sharing the session.
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                } catch( System.ServiceModel.CommunicationException ce ) {
                    // Communication and socket failures are retried through the helper. Any other
                    // exception is logged and rethrown at once without a retry.
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, ce,SessionInstance);
                } catch( System.Net.Sockets.SocketException se ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                } catch(Exception ex) {
                    Common.Proxy.Logging.Logger.DoLog("OptimizerData:Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        
        #region Private Methods
        
        
        /// <summary>
        /// Handles the dictionary's Adding event. It checks that the key identity belongs to this
        /// object's session, then sends the key's OID and the value to the server, and returns the
        /// server's integer result to the dictionary.
        /// </summary>
        private int OnRecipesLastOptimizedAdding(object sender, Architecture.Collections.DictionaryChangeArgs args)
        {
            int result = -1;

            // Scoping the transaction
            using (var transaction = new Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                // Validate if the objects belong to the same session, before adding them
                ValidateObjectSessionInstances((Proxy.Architecture.Objects.Identity) args.Key);
                
                // If this call throws, Commit is skipped and disposing the scope deals with the
                // uncommitted transaction. The exception propagates to whoever changed the
                // dictionary.
                result = GetChannel().RecipesLastOptimizedAdd2(OID, ParentId, ServerObjectId, ((Proxy.Architecture.Objects.Identity) args.Key).OID, (double) args.Value);
                
                // Commit comes after the channel call so the transaction is committed only when
                // the server accepted the add.
                transaction.Commit();
            }

            return result;
        }

        /// <summary>
        /// Handles the Removing event by sending only the key's OID. The returned value is always
        /// -1, since the server call's result is not used.
        /// </summary>
        private int OnRecipesLastOptimizedRemoving(object sender, Architecture.Collections.DictionaryChangeArgs args)
        {
            int result = -1;

            // Scoping the transaction
            using (var transaction = new Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().RecipesLastOptimizedRemove(OID, ParentId, ServerObjectId,((Proxy.Architecture.Objects.Identity) args.Key).OID);
                
                transaction.Commit();
            }
            
            return result;
        }

        /// <summary>
        /// Handles the Clearing event with one server call for the whole dictionary. It always
        /// returns -1.
        /// </summary>
        private int OnRecipesLastOptimizedClearing(object sender, Architecture.Collections.DictionaryChangeArgs args)
        {
            int result = -1;
            
            // Scoping the transaction
            using (var transaction = new Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().RecipesLastOptimizedClear(OID, ParentId, ServerObjectId);
                
                transaction.Commit();
            }
            
            return result;
        }
        
        
        #endregion
        
        /// <summary>
        /// Tells the server this object's association id, cast to int, using the same retry and
        /// alive-check loop as Reload.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData:OnUpdatedAssociation()");

            int tries = 0;
            while (tries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Only check alive if the service is already dead
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tries);
                    } else {
                        // The value sent is whatever _aid holds now, as set by one of the
                        // constructors that takes an association id or a create notification.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) this._aid);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                } catch( System.ServiceModel.CommunicationException ce ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, ce,SessionInstance);
                } catch( System.Net.Sockets.SocketException se ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                } catch(Exception ex) {
                    Common.Proxy.Logging.Logger.DoLog("OptimizerData:OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the IOptimizerData service channel by name for this object's session on every
        /// call, so calls follow the session's current channel.
        /// </summary>
        private Contracts.Service.Business.Objects.IOptimizerData GetChannel() {
            return Architecture.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.IOptimizerData>("IOptimizerData", SessionInstance);
        }
        
        /// <summary>
        /// Public wrapper over InternalFindObject that logs the outcome. Because the logging is in
        /// finally, a lookup that throws is still logged as not found before the exception
        /// propagates.
        /// </summary>
        public override Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Architecture.Interfaces.IObject theObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData[{1}]:FindObject({0})", nOid, OID);
            try
            {
                theObject = InternalFindObject (nOid);
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (theObject != null)
                {
                    Logger.DoLog("OptimizerData[{2}].FindObject({0}) found object type: {1}", nOid,theObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("OptimizerData[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
 
            return theObject;
        }   
        
        /// <summary>
        /// Same wrapper pattern as FindObject, around the deep search.
        /// </summary>
        public override Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Architecture.Interfaces.IObject theObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                theObject = InternalFindObjectDeep (nOid);
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (theObject != null)
                {
                    Logger.DoLog("OptimizerData[{2}].FindObjectDeep({0}) found object type: {1}", nOid,theObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("OptimizerData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
 
            return theObject;
        }        
        
        /// <summary>
        /// Rejects a null dictionary up front, then fills it through InternalGetChildServerObjects.
        /// The finally block logs the dictionary's count even when the fill throws part-way.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            #region Parameter Validation
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
            #endregion
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("OptimizerData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }   

        
        /// <summary>
        /// Rejects a null list, then delegates. This wrapper writes no start or result log.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects)
        {
            #region Parameter Validation
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            #endregion
            
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        
        /// <summary>
        /// Public wrapper over InternalFindServerObject. It logs found or not found from finally,
        /// as FindObject does.
        /// </summary>
        public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Architecture.Interfaces.IObject theObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                theObject = InternalFindServerObject (nServerObjectId);
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (theObject != null)
                {
                    Logger.DoLog("OptimizerData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId,theObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("OptimizerData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
 
            return theObject;
        }   


        /// <summary>
        /// Logs the result from finally. If the internal check throws, the logged result is the
        /// initial false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool blnResult = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            try
            {
                blnResult = InternalIsReferencedInHierarchy (nOid);
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("OptimizerData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blnResult, OID);
            }
            
            return blnResult;
        }   


        /// <summary>
        /// Searches in a fixed order: this object's OID, then the objects inside the dictionary,
        /// then the dictionary proxy's own OID. It returns null when none match or the dictionary
        /// does not exist.
        /// </summary>
        public
            override Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
   
                if (_fieldRecipesLastOptimized != null)
                {
                    Architecture.Interfaces.IObject foundObject = ((Architecture.Interfaces.InternalIObject)_fieldRecipesLastOptimized).InternalFindObject(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }

                    if (((Architecture.Interfaces.IObject)_fieldRecipesLastOptimized).OID == nOid)
                    {
                        return _fieldRecipesLastOptimized;
                    }
                }
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }

            return null;
        }
        
        /// <summary>
        /// Same order as InternalFindObject but calls the dictionary's deep search.
        /// </summary>
        public
            override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
   
                if (_fieldRecipesLastOptimized != null)
                {
                    Architecture.Interfaces.IObject foundObject = ((Architecture.Interfaces.InternalIObject)_fieldRecipesLastOptimized).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }

                    if (((Architecture.Interfaces.IObject)_fieldRecipesLastOptimized).OID == nOid)
                    {
                        return _fieldRecipesLastOptimized;
                    }
                }
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }

            return null;
        }

        
        /// <summary>
        /// Does not compare against this object, so only the dictionary's contents can match. The
        /// null-conditional gives null when the dictionary has not been created.
        /// </summary>
        public
            override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Architecture.Interfaces.IObject foundObject = ((Architecture.Interfaces.InternalIObject)_fieldRecipesLastOptimized)?.InternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// nHierarchyLevel is a by-value parameter, so the increment only affects what is passed
        /// down. Called with 2, the dictionary receives 3.
        /// </summary>
        public
            override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // increment current hierarchy level
                nHierarchyLevel = nHierarchyLevel + 1;
                
                // A dictionary that is itself a resource object is not searched for child server
                // objects.
                if (_fieldRecipesLastOptimized != null && ((Architecture.Interfaces.IObject)_fieldRecipesLastOptimized).IsResourceObject == false)
                {
                    ((Architecture.Interfaces.InternalIObject)_fieldRecipesLastOptimized).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }


        public
            override void InternalGetChildSubObjects(System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added before its descendants, so the list is built parent-first.
                childObjects.Add(this);
                
                // A resource dictionary is skipped here just as in InternalGetChildServerObjects.
                if (_fieldRecipesLastOptimized != null && ((Architecture.Interfaces.IObject)_fieldRecipesLastOptimized).IsResourceObject == false)
                {
                    ((Architecture.Interfaces.InternalIObject)_fieldRecipesLastOptimized).InternalGetChildSubObjects(childObjects);
                }
            }                
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }


        /// <summary>
        /// Returns true if nOid is this object, anything referenced inside the dictionary, or the
        /// dictionary proxy itself. Otherwise it returns false.
        /// </summary>
        public
            override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }
   
                if (_fieldRecipesLastOptimized != null)
                {
                    if (((Architecture.Interfaces.InternalIObject)_fieldRecipesLastOptimized).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((Architecture.Interfaces.IObject)_fieldRecipesLastOptimized).OID == nOid)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch( Exception ex )
            {
                Common.Proxy.Logging.Logger.DoLog("OptimizerData:InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session is taken from the static session used during deserialization, so that
            // value must be set before deserialization runs.
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Add static servers to the cache
            if (_session != null && IsResourceObject)
            {
                // Registers the object as a static non-server entry in the cache when it is a
                // resource object, as LoadData does.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Restores parent links after the session is set.
            this.SetParentsAfterDeserialization();            
        }
        
        #region IProxy Members
        /// <summary>
        /// Exposes the underlying service channel, resolved fresh through GetChannel.
        /// </summary>
        object Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion
        #region IUndo Members
        /// <summary>
        /// Only the first UndoProperty of the operation is read. OnCustomUndo receives its id and
        /// value, and its result is written back into that same UndoProperty.
        /// </summary>
        void Architecture.Interfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation)
        {
            // Always a Custom Undo
            Architecture.Rollback.UndoProperty propUndoOp = operation[0];
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propId = propUndoOp.Id;
            object value = propUndoOp.Value;
                    
            value = OnCustomUndo(propId, value);
            propUndoOp.Value = value;
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Creates a new object on the server through the channel's Create and loads the returned
        /// contract. The session comes from whatever SessionInstance the parameterless base
        /// constructor provides.
        /// </summary>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptimizerData(ProxyArch.Session session) if you are connecting to more than one adapter.", error: false)]
        public OptimizerData() {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData()");

            int tries = 0;
            while (tries < SessionInstance.MaxNumberOfRetryAttempts )
            {
                try
                {
                    // Only check alive if the service is already dead
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tries);
                    } else {
                        // LoadData runs inside the constructor, so the dictionary and the handlers
                        // exist once construction succeeds.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                } catch( System.ServiceModel.CommunicationException ce ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, ce,SessionInstance);
                } catch( System.Net.Sockets.SocketException se ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                } catch(Exception ex) {
                    Common.Proxy.Logging.Logger.DoLog("OptimizerData(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        

        /// <summary>
        /// Same create-and-load retry loop as the parameterless constructor, but bound to the given
        /// session.
        /// </summary>
        public OptimizerData(Architecture.Objects.Session session) : base(session) {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting OptimizerData(ProxyArch.Session session)");

            int tries = 0;
            while (tries < SessionInstance.MaxNumberOfRetryAttempts )
            {
                try
                {
                    // Only check alive if the service is already dead
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tries);
                    } else {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                } catch( System.ServiceModel.CommunicationException ce ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, ce,SessionInstance);
                } catch( System.Net.Sockets.SocketException se ) {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                } catch(Exception ex) {
                    Common.Proxy.Logging.Logger.DoLog("OptimizerData(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds the proxy from a contract the caller already holds, with no server call. The
        /// parent is set before loading, and the object is registered in the parent's server-object
        /// sub-object cache only after LoadData finishes.
        /// </summary>
        internal OptimizerData(Contracts.Data.Business.Objects.OptimizerData data, Architecture.Interfaces.IObject parent, Architecture.Objects.Session session) : base(session)
        {
            SetParent( parent, false );
            LoadData( data );

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, but also records the association id. That id is later
        /// sent by OnUpdatedAssociation.
        /// </summary>
        internal OptimizerData(Contracts.Data.Business.Objects.OptimizerData data, Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Architecture.Objects.Session session) : base(session)
        {
            SetParent( parent, false );
            LoadData( data );
            _aid = aid;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a server create notification without calling the server. The OID,
        /// type and association id come from the notification, and any attached update is applied
        /// before the empty dictionary is created.
        /// </summary>
        internal OptimizerData(Architecture.Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session) : base(session)
        {
            SetParent( parent, false );
            SetOid(notificationCreate.OID);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.OptimizerData);

            _aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            

            List<bool> isAdded = new List<bool>() {false};
            _fieldRecipesLastOptimized = new Architecture.Collections.DictionaryProxy<Architecture.Objects.Identity, double>(SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.OptimizerData_m_spRecipesLastOptimized, false, isAdded);
            _fieldRecipesLastOptimized.DictionaryAdding += OnRecipesLastOptimizedAdding;
            _fieldRecipesLastOptimized.DictionaryRemoving += OnRecipesLastOptimizedRemoving;
            _fieldRecipesLastOptimized.DictionaryClearing += OnRecipesLastOptimizedClearing;            
            
          // Marked loaded even though no data contract was loaded, so later code treats the object
          // as populated.
          IsLoaded = true;
          
          AddToServerObjectSubObjectCache(parent);
          
        }
        /// <summary>
        /// Builds an empty, already-loaded proxy under a parent without any server call. The
        /// dictionary takes the parent's remodeled flag, and no OID is set here.
        /// </summary>
        internal OptimizerData(Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Architecture.Objects.Session session) : base(session)
        {
            
            SetParent( parent, false );
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.OptimizerData);
        
            List<bool> isAdded = new List<bool>() {false};
            // Create all the null collections
            _fieldRecipesLastOptimized = new Architecture.Collections.DictionaryProxy<Architecture.Objects.Identity, double>(SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.OptimizerData_m_spRecipesLastOptimized, false, isAdded);
            _fieldRecipesLastOptimized.IsRemodeled = parent.Remodeled;
            _fieldRecipesLastOptimized.DictionaryAdding += OnRecipesLastOptimizedAdding;
            _fieldRecipesLastOptimized.DictionaryRemoving += OnRecipesLastOptimizedRemoving;
            _fieldRecipesLastOptimized.DictionaryClearing += OnRecipesLastOptimizedClearing;
                
            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }
        #endregion
        
        /// <summary>
        /// Routes a create notification by its association id. Only the dictionary's id is handled,
        /// and notifications for any other id are ignored.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId) notificationCreate.AID_Int;

            
            switch(aid)
            {
                
                
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.OptimizerData_m_spRecipesLastOptimized:
                    _fieldRecipesLastOptimized.ProcessCreateNotification(notificationCreate);
                    return;
            }
        }

        /// <summary>
        /// Returns whether the dictionary recognized and processed the deletion of the given
        /// sub-object OID.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldRecipesLastOptimized.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Every packet, whatever its property id, falls through to the default case, so all
        /// updates are handled by OnCustomProcessUpdateNotification in packet order.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int apiVersion = packet.Version;
                global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propId = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId) packet.PropertyId_Int;
                
                switch (propId)
                {
                    
                    default:
                        // No base class so... call OnCustomProcessUpdateNotification
                        OnCustomProcessUpdateNotification(packet);
                        break;

                }

            }
        }
    }
}
