/*
 * Loads a Recipe proxy from server data contracts, either by numeric OID or by path, and refreshes
 * it on Reload. The load methods call the server channel inside a shared retry loop, then hand the
 * contract to LoadData. LoadData copies the scalar fields, stores referenced ids, and synchronizes
 * the comments dictionary and four element lists in place, so that element proxies already held
 * are reused where the collection helpers match them. The handlers at the end forward edits to
 * comments and board elements from the client to the server channel inside a TransactionScope.
 * LoadData holds LockObject for its whole run and sets IsLoaded to true only as its last step.
 */
using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Resources;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Recipe object
    /// </summary>
    public sealed partial class Recipe : ServerObjectBase, IReferableNamedObject
    {
        /// <summary>
        /// Retries the load by OID until it succeeds or the shared counter reaches
        /// SessionInstance.MaxNumberOfRetryAttempts. Both helper calls get the counter by ref, so
        /// they are what move it toward that limit. If the limit is reached, the loop ends without
        /// loading and without throwing.
        /// </summary>
        private void Load(int nOid)
        {
            int currentRetryAttempt = 0;
            while (currentRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the service is marked dead and the session is not initializing, this
                    // pass only checks liveness instead of calling the channel. During
                    // initialization the call is attempted even if the service is marked dead.
                    if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentRetryAttempt);
                    }
                    else
                    {
                        // LoadNi's result is cast directly to the Recipe contract, so a contract
                        // of another type throws InvalidCastException. That exception goes to the
                        // general catch below and is rethrown, not retried. On success the service
                        // is marked alive again and the loop is left.
                        LoadData((Contracts.Data.Business.Objects.Recipe)GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    // Communication and socket failures are counted through the helper and retried
                    // on the next pass.
                    ReliableChannelHelper.HandleCommunicationError(ref currentRetryAttempt, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentRetryAttempt, sex, SessionInstance);
                }
                catch (Exception genEx)
                {
                    // Any other exception is logged and rethrown unchanged, which ends the retry
                    // loop on the first such failure.
                    Logger.DoLog("Recipe.Load(int nOid): Got exception!", Logger.LogLevel.Error, genEx);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same retry loop as the OID overload, but the recipe is located on the server by path
        /// string.
        /// </summary>
        private void Load(string strPath)
        {
            int currentRetryAttempt = 0;
            while (currentRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentRetryAttempt);
                    }
                    else
                    {
                        LoadData((Contracts.Data.Business.Objects.Recipe)GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentRetryAttempt, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentRetryAttempt, sex, SessionInstance);
                }
                catch (Exception genEx)
                {
                    Logger.DoLog("Recipe.Load(string strPath): Got exception!", Logger.LogLevel.Error, genEx);
                    throw;
                }
            }
        }

        /// <summary>
        /// Entry point used by base-class code. Data that is not a Recipe contract is ignored
        /// silently, because the `as` cast yields null and nothing is loaded.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.Recipe castedData = data as Contracts.Data.Business.Objects.Recipe;
            if (castedData != null)
            {
                LoadData(castedData);
            }
        }

        /// <summary>
        /// Copies a Recipe contract into this proxy under LockObject, so concurrent loads of the
        /// same object are serialized. Collections are built on the first load and reconciled on
        /// later ones, which keeps the existing proxy instances.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.Recipe data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading Recipe with OID: {0}", data.OID);

                // A resource object is loaded only once. Later loads return here before the OID,
                // cache entry or collections are touched.
                if (IsLoaded && this.IsResourceObject)
                {
                    return;
                }

                // IsLoaded stays false until the final line. If any step below throws, the object
                // is left marked as not loaded.
                IsLoaded = false;

                // A negative OID is translated through the session's MapOids table. For example,
                // with MapOids[-5] = 1200, a contract OID of -5 becomes 1200. Without an entry the
                // negative OID is kept as is, and the contract object itself is modified.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];

                }

                SetOid(data.OID);

                // Registers this instance in the session cache under the resolved OID before the
                // collections and nested objects are built.
                SessionInstance.ObjectCache.AddNamedObject(this.OID, this);

                // These integer-to-enum casts are unchecked. A server value that the enum does not
                // define is stored as that raw number.
                _fieldConveyorLane = (ConveyorLaneType)(data.ConveyorLane_Int);

                _fieldRecipeCycleTime = data.RecipeCycleTime;

                _fieldGenerateTraceInformation = data.GenerateTraceInformation;

                _fieldAverageUtilization = data.AverageUtilization;

                _fieldEnableProxyMode = data.EnableProxyMode;

                _fieldSplitTableModeSetting = (SplitTableMode)(data.SplitTableModeSetting_Int);

                _fieldLotSizeCountUnit = (LotSizeCountUnit)(data.LotSizeCountUnit_Int);

                _fieldSpecialHandling = (RecipeHandling)(data.SpecialHandling_Int);

                _fieldFractionNumber = data.FractionNumber;

                _fieldFractionCount = data.FractionCount;

                _fieldCheckIntegrityForAllConveyorLanes = data.CheckIntegrityForAllConveyorLanes;

                // The base class loads its own fields after the Recipe-specific ones and before
                // the associations below.
                base.LoadData(data);

                // Only the Setup id is stored. The resolved Setup reference is cleared so that it
                // cannot keep pointing at the object for the previous id.
                _fieldSetupId.SetOID(data.Setup, SessionInstance);
                _fieldSetup = null;

                // First load: the comments proxy is created once and reused on every later reload.
                if (_fieldComments == null)
                {
                    List<bool> arguments = new List<bool>();
                    arguments.Add(false);
                    // A resource object gets a proxy with no association id and no change
                    // handlers, so its comment edits are not forwarded to the server. Otherwise
                    // the adding, removing and clearing handlers at the bottom of this class are
                    // wired up.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, arguments);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.Recipe_m_spComments, false, arguments);
                        _fieldComments.DictionaryAdding += new DictionaryChangeEvent(this.OnCommentsAdding);
                        _fieldComments.DictionaryRemoving += new DictionaryChangeEvent(this.OnCommentsRemoving);
                        _fieldComments.DictionaryClearing += new DictionaryChangeEvent(OnCommentsClearing);
                    }

                    // If the contract has no comments on first load, the new dictionary just stays
                    // empty.
                    if (data.Comments_CR != null)
                    {
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> l in data.Comments_CR)
                        {
                            int Key = l.Key;
                            int cyretixLAAKey = Key;

                            string Value = l.Value.Value;
                            // In Comments_CR the outer key is the comment key, and the inner pair
                            // holds the collection-record index (Key) and the text (Value). The
                            // index is stored with each entry.
                            int cyretixLAAIndexKey = l.Value.Key;
                            string cyretixLAAValue = Value;
                            _fieldComments.AddInternal(cyretixLAAKey, cyretixLAAValue, cyretixLAAIndexKey);
                        }
                    }
                }
                else
                {
                    // Reload path: the existing dictionary is reconciled with the contract instead
                    // of being rebuilt.
                    if (data.Comments_CR != null)
                    {
                        // The helper returns the keys that are candidates for removal after
                        // comparing the local dictionary with Comments_CR. The loop below takes
                        // keys out of that list when it replaces them.
                        List<int> itemsToRemove = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kv2 in data.Comments_CR)
                        {
                            int key = kv2.Key;
                            int realKey = key;
                            string Value = kv2.Value.Value;
                            int CR_Index = kv2.Value.Key;
                            string realValue = Value;
                            // An entry is left alone when the same key already carries the same
                            // record index. Otherwise it is rewritten.
                            if (!_fieldComments.ContainsCollectionRecord(realKey, CR_Index))
                            {
                                // When a key exists with a different record index, the old entry
                                // is removed and its key is dropped from itemsToRemove, so the
                                // final pass does not delete the entry just added. For example,
                                // local {3 → index 10} and incoming {3 → (11, "b")} gives remove
                                // 3, then add 3 with "b" at index 11.
                                if (_fieldComments.ContainsKey(realKey))
                                {
                                    _fieldComments.RemoveInternal(realKey);
                                    itemsToRemove.Remove(realKey);
                                }

                                _fieldComments.AddInternal(realKey, realValue, CR_Index);
                            }
                        }
                        // Removes the remaining keys that the helper reported and that were not
                        // re-added above.
                        foreach (int item in itemsToRemove)
                        {
                            _fieldComments.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        // On reload, a contract with no comments empties the local dictionary.
                        _fieldComments.ClearInternal();
                    }
                }

                // Board elements follow the same pattern: create the list on first load, reconcile
                // it on later loads. Resource objects again get no association id and no handlers.
                if (_fieldBoardElements == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldBoardElements = new ListProxy<BoardElement>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldBoardElements = new ListProxy<BoardElement>(SessionInstance, this, AssociationId.Recipe_m_spBoardElements, false, false);
                        _fieldBoardElements.ListAdding += new ListChangeEvent(this.OnBoardElementsAdding);
                        _fieldBoardElements.ListRemoving += new ListChangeEvent(this.OnBoardElementsRemoving);
                        _fieldBoardElements.ListClearing += new ListChangeEvent(this.OnBoardElementsClearing);
                        _fieldBoardElements.ListSwapping += new ListChangeEvent(this.OnBoardElementsSwapping);
                        _fieldBoardElements.ListMoving += new ListChangeEvent(this.OnBoardElementsMoving);
                    }

                    // On first load each contract element is turned into a proxy via
                    // GetOrCreateNonserver, with the list as owner, and is appended in contract
                    // order.
                    if (data.BoardElements != null)
                    {
                        foreach (Contracts.Data.Business.Objects.BoardElement el in data.BoardElements)
                        {
                            BoardElement nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.BoardElement, BoardElement>(SessionInstance, el, _fieldBoardElements, AssociationId.Recipe_m_spBoardElements, false);
                            _fieldBoardElements.AddInternal(nl);
                        }
                    }
                }
                else
                {

                    if (data.BoardElements != null)
                    {
                        // The helper maps contract positions to local BoardElement instances that
                        // can be reused. Each matched instance is reloaded in place rather than
                        // replaced.
                        Dictionary<int, BoardElement> indexAndItemsToUpdate = CollectionHelper.GetNewIndexesAndObjects(_fieldBoardElements, data.BoardElements);
                        List<BoardElement> syncList = new List<BoardElement>(data.BoardElements.Count);
                        int index = 0;
                        foreach (Contracts.Data.Business.Objects.BoardElement el in data.BoardElements)
                        {
                            BoardElement nl = null;
                            // For example, with three incoming elements and a map of {0: A, 2: C},
                            // the result is [A reloaded, proxy for element 1, C reloaded].
                            // Positions without a match go through GetOrCreateNonserver.
                            if (indexAndItemsToUpdate.ContainsKey(index))
                            {
                                nl = indexAndItemsToUpdate[index];
                                nl.LoadData(el);
                            }
                            else
                            {
                                nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.BoardElement, BoardElement>(SessionInstance, el, _fieldBoardElements, AssociationId.Recipe_m_spBoardElements, false);
                            }
                            syncList.Add(nl);
                            index++;
                        }
                        // The list is synchronized to exactly the order of the contract, using the
                        // reused and newly obtained proxies collected above.
                        _fieldBoardElements.SyncInternal(syncList);
                    }
                    else
                    {
                        // On reload, a missing BoardElements list in the contract empties the
                        // local list.
                        _fieldBoardElements.ClearInternal();
                    }
                }

                // Same create-or-reconcile handling as the board elements above, applied to
                // Board2Elements with its own association id and handlers.
                if (_fieldBoard2Elements == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldBoard2Elements = new ListProxy<BoardElement>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldBoard2Elements = new ListProxy<BoardElement>(SessionInstance, this, AssociationId.Recipe_m_spBoard2Elements, false, false);
                        _fieldBoard2Elements.ListAdding += new ListChangeEvent(this.OnBoard2ElementsAdding);
                        _fieldBoard2Elements.ListRemoving += new ListChangeEvent(this.OnBoard2ElementsRemoving);
                        _fieldBoard2Elements.ListClearing += new ListChangeEvent(this.OnBoard2ElementsClearing);
                        _fieldBoard2Elements.ListSwapping += new ListChangeEvent(this.OnBoard2ElementsSwapping);
                        _fieldBoard2Elements.ListMoving += new ListChangeEvent(this.OnBoard2ElementsMoving);
                    }

                    if (data.Board2Elements != null)
                    {
                        foreach (Contracts.Data.Business.Objects.BoardElement el in data.Board2Elements)
                        {
                            BoardElement nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.BoardElement, BoardElement>(SessionInstance, el, _fieldBoard2Elements, AssociationId.Recipe_m_spBoard2Elements, false);
                            _fieldBoard2Elements.AddInternal(nl);
                        }
                    }
                }
                else
                {

                    if (data.Board2Elements != null)
                    {
                        // Reuses local Board2Elements proxies by contract position and reloads
                        // them in place. Unmatched positions are created.
                        Dictionary<int, BoardElement> indexAndItemsToUpdate = CollectionHelper.GetNewIndexesAndObjects(_fieldBoard2Elements, data.Board2Elements);
                        List<BoardElement> syncList = new List<BoardElement>(data.Board2Elements.Count);
                        int index = 0;
                        foreach (Contracts.Data.Business.Objects.BoardElement el in data.Board2Elements)
                        {
                            BoardElement nl = null;
                            if (indexAndItemsToUpdate.ContainsKey(index))
                            {
                                nl = indexAndItemsToUpdate[index];
                                nl.LoadData(el);
                            }
                            else
                            {
                                nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.BoardElement, BoardElement>(SessionInstance, el, _fieldBoard2Elements, AssociationId.Recipe_m_spBoard2Elements, false);
                            }
                            syncList.Add(nl);
                            index++;
                        }
                        _fieldBoard2Elements.SyncInternal(syncList);
                    }
                    else
                    {
                        _fieldBoard2Elements.ClearInternal();
                    }
                }

                // The single AdditionalOperationInformation child is replaced, reloaded or cleared
                // to match the contract.
                if (data.AdditionalOperationInformation != null)
                {
                    // The existing child is reloaded in place only when both its OID and its
                    // object type match the contract's.
                    if (_fieldAdditionalOperationInformation != null && _fieldAdditionalOperationInformation.OID == data.AdditionalOperationInformation.OID && (int)_fieldAdditionalOperationInformation.ObjectType == data.AdditionalOperationInformation.ObjectType_Int)
                    {
                        _fieldAdditionalOperationInformation.LoadData(data.AdditionalOperationInformation);
                    }
                    else
                    {
                        // On any mismatch, or when no child exists yet, the child is obtained via
                        // GetOrCreateNonserver with this recipe as owner.
                        _fieldAdditionalOperationInformation = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AdditionalOperationInformation, AdditionalOperationInformation>(SessionInstance, data.AdditionalOperationInformation, this, AssociationId.Recipe_m_spAdditionalOperationInformation, false);
                    }
                }
                else
                {
                    // A contract with no AdditionalOperationInformation clears the local child.
                    _fieldAdditionalOperationInformation = null;
                }

                // Same create-or-reconcile handling for wafer-level package board elements, with
                // their own element type, association id and handlers.
                if (_fieldWaferLevelPackageBoardElements == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldWaferLevelPackageBoardElements = new ListProxy<WaferLevelPackageBoardElement>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldWaferLevelPackageBoardElements = new ListProxy<WaferLevelPackageBoardElement>(SessionInstance, this, AssociationId.Recipe_m_spWaferLevelPackageBoardElements, false, false);
                        _fieldWaferLevelPackageBoardElements.ListAdding += new ListChangeEvent(this.OnWaferLevelPackageBoardElementsAdding);
                        _fieldWaferLevelPackageBoardElements.ListRemoving += new ListChangeEvent(this.OnWaferLevelPackageBoardElementsRemoving);
                        _fieldWaferLevelPackageBoardElements.ListClearing += new ListChangeEvent(this.OnWaferLevelPackageBoardElementsClearing);
                        _fieldWaferLevelPackageBoardElements.ListSwapping += new ListChangeEvent(this.OnWaferLevelPackageBoardElementsSwapping);
                        _fieldWaferLevelPackageBoardElements.ListMoving += new ListChangeEvent(this.OnWaferLevelPackageBoardElementsMoving);
                    }

                    if (data.WaferLevelPackageBoardElements != null)
                    {
                        foreach (Contracts.Data.Business.Objects.WaferLevelPackageBoardElement el in data.WaferLevelPackageBoardElements)
                        {
                            WaferLevelPackageBoardElement nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.WaferLevelPackageBoardElement, WaferLevelPackageBoardElement>(SessionInstance, el, _fieldWaferLevelPackageBoardElements, AssociationId.Recipe_m_spWaferLevelPackageBoardElements, false);
                            _fieldWaferLevelPackageBoardElements.AddInternal(nl);
                        }
                    }
                }
                else
                {

                    if (data.WaferLevelPackageBoardElements != null)
                    {
                        Dictionary<int, WaferLevelPackageBoardElement> indexAndItemsToUpdate = CollectionHelper.GetNewIndexesAndObjects(_fieldWaferLevelPackageBoardElements, data.WaferLevelPackageBoardElements);
                        List<WaferLevelPackageBoardElement> syncList = new List<WaferLevelPackageBoardElement>(data.WaferLevelPackageBoardElements.Count);
                        int index = 0;
                        foreach (Contracts.Data.Business.Objects.WaferLevelPackageBoardElement el in data.WaferLevelPackageBoardElements)
                        {
                            WaferLevelPackageBoardElement nl = null;
                            if (indexAndItemsToUpdate.ContainsKey(index))
                            {
                                nl = indexAndItemsToUpdate[index];
                                nl.LoadData(el);
                            }
                            else
                            {
                                nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.WaferLevelPackageBoardElement, WaferLevelPackageBoardElement>(SessionInstance, el, _fieldWaferLevelPackageBoardElements, AssociationId.Recipe_m_spWaferLevelPackageBoardElements, false);
                            }
                            syncList.Add(nl);
                            index++;
                        }
                        _fieldWaferLevelPackageBoardElements.SyncInternal(syncList);
                    }
                    else
                    {
                        _fieldWaferLevelPackageBoardElements.ClearInternal();
                    }
                }

                // Same create-or-reconcile handling for external links.
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.Recipe_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += new ListChangeEvent(this.OnExternalLinksAdding);
                        _fieldExternalLinks.ListRemoving += new ListChangeEvent(this.OnExternalLinksRemoving);
                        _fieldExternalLinks.ListClearing += new ListChangeEvent(this.OnExternalLinksClearing);
                        _fieldExternalLinks.ListSwapping += new ListChangeEvent(this.OnExternalLinksSwapping);
                        _fieldExternalLinks.ListMoving += new ListChangeEvent(this.OnExternalLinksMoving);
                    }

                    if (data.ExternalLinks != null)
                    {
                        foreach (Contracts.Data.Business.Objects.ExternalLink el in data.ExternalLinks)
                        {
                            ExternalLink nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, el, _fieldExternalLinks, AssociationId.Recipe_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(nl);
                        }
                    }
                }
                else
                {

                    if (data.ExternalLinks != null)
                    {
                        Dictionary<int, ExternalLink> indexAndItemsToUpdate = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> syncList = new List<ExternalLink>(data.ExternalLinks.Count);
                        int index = 0;
                        foreach (Contracts.Data.Business.Objects.ExternalLink el in data.ExternalLinks)
                        {
                            ExternalLink nl = null;
                            if (indexAndItemsToUpdate.ContainsKey(index))
                            {
                                nl = indexAndItemsToUpdate[index];
                                nl.LoadData(el);
                            }
                            else
                            {
                                nl = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, el, _fieldExternalLinks, AssociationId.Recipe_m_spExternalLinks, false);
                            }
                            syncList.Add(nl);
                            index++;
                        }
                        _fieldExternalLinks.SyncInternal(syncList);
                    }
                    else
                    {
                        _fieldExternalLinks.ClearInternal();
                    }
                }

                // Like Setup, only the PrinterSetup id is stored, and the resolved reference is
                // cleared so that it does not go stale.
                _fieldPrinterSetupId.SetOID(data.PrinterSetup, SessionInstance);
                _fieldPrinterSetup = null;

                // Sets the object type to Recipe after the base load, so that this value holds
                // over whatever the base class set.
                UpdateObjectType(ObjectType.Recipe);

                // The completion hook runs before IsLoaded becomes true, so it still sees the
                // object marked as not loaded.
                this.OnLoadDataComplete(data);

                // Set only after every field and collection has been applied without an exception.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Update this object, data is reloaded from Siplace server
        /// </summary>
        public override void Reload()
        {
            // Refreshes this object from the server by its current OID, using the same retry rules
            // as the load methods. Existing collection proxies are reconciled by LoadData, not
            // recreated.
            int currentRetryAttempt = 0;
            while (currentRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref currentRetryAttempt);
                    }
                    else
                    {
                        // A resource object that is already loaded is not refreshed here, because
                        // LoadData returns early for it.
                        Contracts.Data.Business.Objects.Recipe data = GetChannel().LoadNi(this.OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentRetryAttempt, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref currentRetryAttempt, sex, SessionInstance);
                }
                catch (Exception genEx)
                {
                    Logger.DoLog("Recipe.Reload(): Got exception!", Logger.LogLevel.Error, genEx);
                    throw;
                }
            }
        }

        /// <summary>
        /// Change handler for a comment being added locally. It sends the key and text to the
        /// server inside a transaction scope and returns the OID that CommentsAdd2 reports.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int nChangedOid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The key and value are cast directly, so a key that is not an int or a value that
                // is not a string throws InvalidCastException before any server call.
                nChangedOid = GetChannel().CommentsAdd2(this.OID, (int)args.Key, (string)args.Value);
                // Commit is reached only if the channel call returns without throwing.
                scope.Commit();
            }
            return nChangedOid;
        }

        /// <summary>
        /// Removes the comment with the given key on the server inside a transaction scope.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nChangedOid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(this.OID, (int)args.Key);
                scope.Commit();
            }
            // The channel call's result is not used, so this handler always returns -1.
            return nChangedOid;
        }

        /// <summary>
        /// Clears every comment of this recipe on the server inside a transaction scope, and also
        /// always returns -1.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int nChangedOid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(this.OID);
                scope.Commit();
            }
            return nChangedOid;
        }

        /// <summary>
        /// Change handler for a board element added locally. The item is checked against this
        /// session before its OID is sent to the server.
        /// </summary>
        private int OnBoardElementsAdding(object sender, ListChangeArgs args)
        {
            int nChangedOid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Validation runs inside the scope, so a failure here leaves the scope without
                // reaching Commit.
                ValidateObjectSessionInstances(args.Item);
                // The item must be a BoardElement, or the cast throws InvalidCastException. As
                // with the removal handlers, -1 is returned rather than a server OID.
                GetChannel().BoardElementsAdd(OID, ((BoardElement)(args.Item)).OID);
                scope.Commit();
            }
            return nChangedOid;
        }

    }
}
