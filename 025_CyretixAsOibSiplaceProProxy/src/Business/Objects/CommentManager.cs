/*
 * Proxy for a remote comment manager: it mirrors the server's comment type table, a dictionary
 * from int pairs to strings, and forwards local edits to the service. LoadData builds the
 * dictionary on the first load and afterwards syncs it in place. Reload fetches fresh data over
 * the channel, with retries, and feeds it to LoadData. On non-resource objects, the dictionary's
 * adding, removing and clearing events become service calls inside a session transaction.
 * Notifications, OID lookups, child enumeration and undo consult this object and its dictionary
 * first, then hand off to the base class hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    using Cyretix.As.Oib.Common.Proxy.Logging;

    using Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
    
    /// <summary>
    /// Proxy code for class CommentManager
    /// </summary>
    [Serializable()]
    public sealed class CommentManager : NamedObjectBase, IProxy, IUndo
    {
        /// <summary>
        /// Comment type table keyed by an int pair; each entry holds a string and, through
        /// AddInternal, a separate int record id. It is null until the first LoadData creates it.
        /// Every later load syncs this same instance, so its identity and event subscriptions
        /// survive reloads.
        /// </summary>
        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<KeyValuePair<int, int>, System.String> _fieldCommentTypes = null;

        /// <summary>
        /// The base takes the session first, because LoadData uses it for OID mapping and for
        /// building the dictionary. The object is then populated from the supplied data straight
        /// away.
        /// </summary>
        internal CommentManager(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            this.LoadData(data);
        }

        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other type makes this cast yield null, and the call then does nothing at
            // all.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager realData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager;
            if (realData != null)
            {
                this.LoadData(realData);
            }
        }

        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CommentManager data)
        {
            // All loading runs under the object's lock, so two concurrent loads cannot interleave
            // their changes to the OID, the base data and the dictionary.
            lock (this.LockObject)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading CommentManager with OID: {0}", data.OID);
                if (this.IsLoaded)
                {
                    // An already loaded resource object keeps its current state. A resource object
                    // that is not yet loaded still goes through the full load.
                    if (this.IsResourceObject)
                    {
                        // Resource objects can not be reloaded!
                        return;
                    }
                }
                // IsLoaded is cleared for the whole load and set again only at the very end. If
                // any step in between throws, the object stays marked as not loaded.
                this.IsLoaded = false;
                // A negative OID is replaced by the OID the session has mapped for it; a negative
                // OID with no mapping is kept as is. For example, with MapOids holding -3 to 120,
                // data with OID -3 is rewritten to 120 before SetOid. The incoming data object
                // itself is changed too.
                if (data.OID < 0)
                {
                    // We need a valid id for a new object
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }

                this.SetOid(data.OID);

                // Base data is loaded after the OID is resolved, so the base receives data that
                // already carries the mapped id.
                base.LoadData(data);
                if (this._fieldCommentTypes == null)
                {
                    // Two false flags go to the dictionary constructor, and they are the same for
                    // resource and non-resource objects.
                    List<bool> args = new List<bool>();
                    args.Add(false);
                    args.Add(false);
                    // A resource object's dictionary is created without an association id and
                    // without event handlers, so this class forwards none of its changes to the
                    // service. The non-resource dictionary is tied to the comment type
                    // association, which ProcessCreateNotification also matches on.
                    if (this.IsResourceObject)
                    {
                        this._fieldCommentTypes = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<KeyValuePair<int, int>, System.String>(this.SessionInstance, this, false, args);
                    }
                    else
                    {
                        this._fieldCommentTypes = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<KeyValuePair<int, int>, System.String>(this.SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.CommentManager_m_spCommentTypes, false, args);
                        // These subscriptions are made only when the dictionary is created. Later
                        // loads reuse the same dictionary and do not subscribe again, so each
                        // handler is attached a single time.
                        this._fieldCommentTypes.DictionaryAdding += new DictionaryChangeEvent(OnCommentTypesAdding);
                        this._fieldCommentTypes.DictionaryRemoving += new DictionaryChangeEvent(OnCommentTypesRemoving);
                        this._fieldCommentTypes.DictionaryClearing += new DictionaryChangeEvent(OnCommentTypesClearing);
                    }
                    // Each incoming entry maps a key pair to a pair of record id and text. The
                    // text becomes the dictionary value, and the record id is passed to
                    // AddInternal as its own argument. For example, ((1,2), (7,"note")) is added
                    // under key (1,2) with value "note" and record id 7. A null collection leaves
                    // the new dictionary empty.
                    if (data.CommentTypes_CR != null)
                    {
                        foreach (KeyValuePair<KeyValuePair<int, int>, KeyValuePair<int, System.String>> item in data.CommentTypes_CR)
                        {
                            System.Int32 item_Key_Entry_Key = item.Key.Key;
                            System.Int32 item_Key_Entry_Key__tmp = item_Key_Entry_Key;
                            System.Int32 item_Key_Entry_Value = item.Key.Value;
                            System.Int32 item_Key_Entry_Value__tmp = item_Key_Entry_Value;
                            System.String item_Value_Entry_Value = item.Value.Value;
                            System.Int32 item_Value_Entry_Key = item.Value.Key;
                            System.String item_Value_Entry_Value__tmp = item_Value_Entry_Value;
                            this._fieldCommentTypes.AddInternal(new KeyValuePair<System.Int32, System.Int32>(item_Key_Entry_Key__tmp, item_Key_Entry_Value__tmp), item_Value_Entry_Value__tmp, item_Value_Entry_Key);
                        }
                    }
                }
                else
                {
                    // Later loads sync the existing dictionary instead of replacing it. A null
                    // incoming collection clears it entirely.
                    if (data.CommentTypes_CR != null)
                    {
                        // The helper compares the current dictionary with the incoming collection
                        // and returns the keys it selects for removal. Those keys are removed only
                        // after all incoming entries have been applied.
                        List<KeyValuePair<System.Int32, System.Int32>> toBeDeleted = CollectionHelper.GetItemsToBeRemovedSimple<System.String, KeyValuePair<System.Int32, System.Int32>, System.String, KeyValuePair<System.Int32, System.Int32>>(ref this._fieldCommentTypes, data.CommentTypes_CR);

                        foreach (KeyValuePair<KeyValuePair<int, int>, KeyValuePair<int, System.String>> item in data.CommentTypes_CR)
                        {
                            System.Int32 item_Key_Entry_Key = item.Key.Key;
                            System.Int32 item_Key_Entry_Key__tmp = item_Key_Entry_Key;
                            System.Int32 item_Key_Entry_Value = item.Key.Value;
                            System.Int32 item_Key_Entry_Value__tmp = item_Key_Entry_Value;
                            System.String item_Value_Entry_Value = item.Value.Value;
                            System.Int32 item_Value_Entry_Key = item.Value.Key;
                            System.String item_Value_Entry_Value__tmp = item_Value_Entry_Value;

                            // An entry changes only when ContainsCollectionRecord finds no match
                            // for this key and record id, so unchanged entries stay as they are.
                            // If the key exists with another record, the old entry is removed
                            // first and the key is dropped from the removal list; otherwise the
                            // final loop would delete the entry just added. Example: local (1,2)
                            // with record 5 and incoming (1,2) with record 7 leave (1,2) holding
                            // record 7 and the incoming text.
                            KeyValuePair<System.Int32, System.Int32> newKey = new KeyValuePair<int, int>(item_Key_Entry_Key__tmp, item_Key_Entry_Value__tmp);
                            // Add or update a specific item
                            if (!this._fieldCommentTypes.ContainsCollectionRecord(newKey, item_Value_Entry_Key))
                            {
                                if (this._fieldCommentTypes.ContainsKey(newKey))
                                {
                                    this._fieldCommentTypes.RemoveInternal(newKey);
                                    toBeDeleted.Remove(newKey);
                                }
                                this._fieldCommentTypes.AddInternal(newKey, item_Value_Entry_Value__tmp, item_Value_Entry_Key);
                            }
                        }
                        // Keys still in the list are removed last, after all additions and
                        // replacements.
                        foreach (KeyValuePair<System.Int32, System.Int32> item in toBeDeleted)
                        {
                            this._fieldCommentTypes.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        this._fieldCommentTypes.ClearInternal();
                    }
                }
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.CommentManager);

                // The completion hook runs while IsLoaded is still false and the lock is still
                // held. The flag is set only after the hook returns.
                this.OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads all data of this object.
        /// </summary>
        public override void Reload()
        {
            // Attempts are bounded by the session's MaxNumberOfRetryAttempts. The counter is
            // passed by reference to the helper methods, which manage it. If the loop ends by
            // reaching the limit, the method returns without having loaded anything and without
            // throwing on its own.
            int nRetryAttempts = 0;

            while (nRetryAttempts < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // When the service is marked as down and the session is not initializing, no
                    // load is tried. The helper checks the connection, and the loop starts over
                    // with the counter the helper leaves behind.
                    if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref nRetryAttempts);
                        continue;
                    }
                    // Fresh data is fetched by this object's OID and applied through LoadData.
                    // Only a successful load marks the service as alive again.
                    this.LoadData(GetChannel().LoadNi(this.OID));
                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException e)
                {
                    // Communication and socket failures are handed to the helper together with the
                    // counter, and the loop goes on while attempts remain. Any other exception is
                    // logged and rethrown at once, ending the reload.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, e, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, e, this.SessionInstance);
                }
                catch (Exception ex)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Called by the dictionary when an entry is added. The key is cast to an int pair, which
        /// throws if another key type arrives. Both ints and the string value go to the service
        /// inside a session transaction, and the service's int result is returned to the
        /// dictionary. If the call throws, Commit is not reached and the exception propagates.
        /// </summary>
        private int OnCommentTypesAdding(object sender, DictionaryChangeArgs args)
        {
            int result = -1;
            using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<System.Int32, System.Int32> keyAsPair = (KeyValuePair<System.Int32, System.Int32>)args.Key;
                result = GetChannel().CommentTypesAdd2(keyAsPair.Key, keyAsPair.Value, (System.String)args.Value);
                scope.Commit();
            }
            return result;
        }

        /// <summary>
        /// Called when an entry is removed: the key pair is sent to the service inside a
        /// transaction. No result is read from the service, so this always returns -1.
        /// </summary>
        private int OnCommentTypesRemoving(object sender, DictionaryChangeArgs args)
        {
            int result = -1;
            using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<System.Int32, System.Int32> keyAsPair = (KeyValuePair<System.Int32, System.Int32>)args.Key;
                GetChannel().CommentTypesRemove(keyAsPair.Key, keyAsPair.Value);
                scope.Commit();
            }
            return result;
        }

        /// <summary>
        /// Called when the dictionary is cleared: the service is asked to clear all comment types
        /// in one transaction. This always returns -1.
        /// </summary>
        private int OnCommentTypesClearing(object sender, DictionaryChangeArgs args)
        {
            int result = -1;
            using (TransactionScope scope = new TransactionScope(this.SessionInstance))
            {
                GetChannel().CommentTypesClear();
                scope.Commit();
            }
            return result;
        }


        /// <summary>
        /// Holds the CommentTypeCollection
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation(@"Holds the CommentTypeCollection")]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 2, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<KeyValuePair<int, int>, string> CommentTypes
        {
            // Returns the shared dictionary instance, the same one that later loads sync in place.
            get { return this._fieldCommentTypes; }
        }

        /// <summary>
        /// Each call asks the SessionManager for the ICommentManager channel of this object's
        /// session, looked up by interface name. Nothing is cached here.
        /// </summary>
        ICommentManager GetChannel()
        {
            return SessionManager.GetChannel<ICommentManager>("ICommentManager", this.SessionInstance);
        }

        #region IProxy Members

        /// <summary>
        /// The IProxy view of this object is its service channel, not the object itself.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region Notifications

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id decides ownership. A notification for the comment type
            // association is given to the dictionary alone and the method returns; every other
            // association falls through to the custom hook. Where the default label sits does not
            // change which case matches.
            Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                default:
                    {
                        // does not belong to me, give to base class!
                        break;
                    }
                    		case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.CommentManager_m_spCommentTypes:
					{
						this._fieldCommentTypes.ProcessCreateNotification(notificationCreate);
						return;
					}
            }
            this.OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
                    // The dictionary gets the first chance to handle the deleted sub-object. Only
                    // when it reports false is the custom hook asked, and the hook's answer is
                    // returned.
                    if (this._fieldCommentTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                    {
                        return true;
                    }

            return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket data in notificationUpdate.Packets)
            {
                // No property is handled by this class, so every packet, whatever its property id,
                // is passed to the custom hook in order.
                int nextVersion = data.Version;
                Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId attribute = (Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)data.PropertyId_Int;
                switch (attribute)
                {
                    default:
                    {
                        // does not belong to me, give to base class!
                        break;
                    }
                }
                this.OnCustomProcessUpdateNotification(data); 
            }
        }

        #endregion

        /// <summary>
        /// The start message is written only when debug logging is on, but the outcome in finally
        /// is logged on every call. If the search throws, result is still null, so a not-found
        /// message is logged after the error entry and before the exception leaves.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject result = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            }
            try
            {
				result = this.InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                    if (result != null)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, result.GetType().Name, this.ToString());
                    }
                    else
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
                    }
            }
            return result;
        }

        /// <summary>
        /// Same logging pattern as FindObject, wrapped around the deep search that also looks
        /// inside the dictionary.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject result = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            }
            try
            {
				result = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                    if (result != null)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, this.ToString());
                    }
                    else
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
                    }
            }
            return result;
        }

        /// <summary>
        /// A null dictionary argument throws ArgumentNullException before anything is logged.
        /// Otherwise, the count logged in finally is the size of the caller's dictionary after the
        /// search, including any entries it already held.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            }
            try
            {
				this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// There is no start or end message here; only an exception is logged, and then it is
        /// rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
				this.InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same logging pattern, wrapped around the search by server object id.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            }
            try
            {
				result = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// The result is logged in finally. If the check throws, false is logged as the result.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
            }
            try
            {
				result = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.ToString());
            }
            return result;
        }

        /// <summary>
        /// Only the first property of the operation is handled. No property id is undone by this
        /// class, so the value passes through OnCustomUndo, and whatever the hook returns is
        /// written back into that property.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty up = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId attribute = up.Id;
            object value = up.Value;
            switch (attribute)
            {
                default:
                    // does not belong to me, give to base class!
                    break;
            }
            value = this.OnCustomUndo(attribute, value);
            up.Value = value;
        }

        /// <summary>
        /// Returns this object on an OID match; otherwise the search is left to the base sub-object
        /// lookup, and the dictionary is not searched here.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }

                return this.InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// The search order is this object, then anything inside the dictionary, then the
        /// dictionary itself by its own OID, then the custom hook. The first match wins, and a null
        /// dictionary skips straight to the hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject result = null;
                if (this.OID == nOid)
                {
                    return this;
                }
                        if (this._fieldCommentTypes != null)
                        {
						    result = ( (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldCommentTypes ).InternalFindObjectDeep(nOid);
                            if (result != null)
                            {
                                return result;
                            }
						    if (((IObject)this._fieldCommentTypes).OID == nOid)
						    {
							    return this._fieldCommentTypes;
						    }
                        }

                result = this.OnInternalFindObjectDeep(nOid);
                return result;
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Server object ids are compared against OIDs: first this object, then whatever the
        /// dictionary finds, then the hook. Unlike the deep search, the dictionary's own OID is not
        /// compared here.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject result = null;
                if (this.OID == nServerObjectId)
                {
                    return this;
                }
                    if (this._fieldCommentTypes != null)
                    {
						result = ( (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)	this._fieldCommentTypes ).InternalFindServerObject(nServerObjectId);
						if (result != null)
						{
							return result;
						}
                    }

                result = this.OnInternalFindServerObject(nServerObjectId);
                return result;
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// The level is raised by one before descending, so the dictionary and the hook both see
        /// the child level: called with 0, they receive 1. A resource dictionary contributes
        /// nothing.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
				nHierarchyLevel++;
				if (this._fieldCommentTypes != null && this._fieldCommentTypes.IsResourceObject == false)
					{
						((InternalIObject)this._fieldCommentTypes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
					}

                this.OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// The dictionary adds its sub-objects only when it is neither a resource object nor a
        /// named object. The hook is called in every case.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
				if (this._fieldCommentTypes != null && (this._fieldCommentTypes.IsResourceObject == false && ((IObject) this._fieldCommentTypes).IsNamedObject == false))
				{
                     ( (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)	this._fieldCommentTypes ).InternalGetChildSubObjects(childObjects);
				}
                this.OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns true when the OID is this object, is referenced inside the dictionary, or is the
        /// dictionary itself. Otherwise the custom hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }
                    if ( this._fieldCommentTypes != null)
                    {
						if (((InternalIObject)this._fieldCommentTypes).InternalIsReferencedInHierarchy(nOid))
						{
							return true;
						}
						if (((IObject)this._fieldCommentTypes).OID == nOid)
						{
							return true;
						}
                    }
                return this.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("CommentManager.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }
}
