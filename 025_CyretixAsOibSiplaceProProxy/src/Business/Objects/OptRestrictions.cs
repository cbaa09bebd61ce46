/*
 * Mirrors one optimization-restrictions object that lives on a remote server as three local
 * collections: a rule list, an int-keyed comment dictionary and an external-link list.
 * Constructors, Load and Reload fetch a contract snapshot through a per-session channel inside
 * ExecuteWithRetry, and LoadData merges that snapshot into the collection proxies under
 * LockObject. For objects that are not resource objects, the proxies raise change events, and the
 * handlers forward each local edit to the server inside its own transaction. Create and delete
 * notifications, searches and hierarchy walks visit the three collections in one fixed order
 * (rules, comments, links) and then fall through to the custom partial-class hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using ContractBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using ContractObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    ///   Optimization restriction rules with their comments and external links
    /// </summary>
    [Serializable, SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
        "Siemens.SiplacePro.Framework"), ]   
    public sealed partial class OptRestrictions : ServerObjectBase, IReferableNamedObject, IObject, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// Rule list proxy, null until the first LoadData builds it; later loads only merge into
        /// it.
        /// </summary>
        private ListProxy<OptRestrictionRule> _fieldOptRestrictionRules;
        /// <summary>
        /// Comment proxy keyed by int; each entry also stores the record id sent by the server,
        /// which LoadComments compares to detect changed entries.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// External-link list proxy, built and merged in the same way as the rule list.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;
        /// <summary>
        /// Returns this same instance under its NamedObjectBase type; nothing is copied.
        /// </summary>
        [Model(false)]
        public NamedObjectBase AsNamedObjectBase {get { return this; }}

        #endregion


        /// <summary>
        /// Deserialized objects do not run any constructor, so the session binding, cache
        /// registration and parent links are restored here instead.
        /// </summary>
        void IDeserializationCallback.OnDeserialization( Object sender )
        {
            // Binds to the session that is flagged for deserialization; the channel and cache
            // calls below depend on it.
            SetSessionInstance( Session.InitializingSessionForDeserialization );
            // Only resource objects are put into the session cache, as static entries under their
            // OID, and only when a session is bound.
            if( ( _session != null ) && IsResourceObject ) _session.ObjectCache.AddStaticObject( OID, this );
            // Rebuilds the parent references of the child objects after their fields have been
            // restored.
            SetParentsAfterDeserialization();
        }

        #region Constructors

        /// <summary>
        /// Creates a new server object in the session's temporary folder for this type and loads
        /// the data the server returns.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictions(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public OptRestrictions()
        {
            // The whole create runs in one transaction. Commit is reached only when
            // ExecuteWithRetry returns without throwing.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // The folder lookup is inside the retried lambda, so it runs again on every
                // attempt, together with the create call.
                ExecuteWithRetry("OptRestrictions()", () =>
                {
                    // Gets the temporary folder for OptRestrictions from the session; its OID
                    // tells the server where to create the object.
                    int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.OptRestrictions).OID;
                    LoadData(GetChannel().CreateFromFolder(nFolderOid));
                });
                // Reached after a successful load, or after the attempt counter hits the session
                // maximum without any attempt succeeding.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Same as the parameterless form, but the object is created in the folder the caller
        /// supplies.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictionsProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public OptRestrictions(Folder folder)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // folder.OID is read when the lambda runs, so a null folder throws inside
                // ExecuteWithRetry; that exception is logged and rethrown, not retried.
                ExecuteWithRetry("OptRestrictions(ProxyBiz.Folder folder)",
                    () => LoadData(GetChannel().CreateFromFolder(folder.OID)));
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the temporary folder with a given name and user text.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictions(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public OptRestrictions(string strName, string strUserText)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(string strName,string strUserText)", () =>
                {
                    int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.OptRestrictions).OID;
                    LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                });
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object with a name and user text in the folder the caller supplies.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictions(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public OptRestrictions(Folder folder, string strName, string strUserText)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(ProxyBiz.Folder folder,string strName,string strUserText)",
                    () => LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText)));
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object with a name only, in the folder the caller supplies.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use OptRestrictions(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public OptRestrictions(Folder folder, string strName)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(ProxyBiz.Folder folder,string strName)",
                    () => LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName)));
                transaction.Commit();
            }
        }

        /// <summary>
        /// The session-aware overloads hand the session to the base constructor before
        /// SessionInstance is used. Apart from that they follow the same create-and-load pattern as
        /// the overloads above.
        /// </summary>
        public OptRestrictions(Session session) : base(session)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(ProxyArch.Session session)", () =>
                {
                    int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.OptRestrictions).OID;
                    LoadData(GetChannel().CreateFromFolder(nFolderOid));
                });
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object in the given folder, on the given session.
        /// </summary>
        public OptRestrictions(Folder folder, Session session) : base(session)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(ProxyBiz.Folder folder, ProxyArch.Session session)",
                    () => LoadData(GetChannel().CreateFromFolder(folder.OID)));
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object with name and user text in the temporary folder, on the given
        /// session.
        /// </summary>
        public OptRestrictions(string strName, string strUserText, Session session) : base(session)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(string strName,string strUserText, ProxyArch.Session session)", () =>
                {
                    int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.OptRestrictions).OID;
                    LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                });
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object with name and user text in the given folder, on the given session.
        /// </summary>
        public OptRestrictions(Folder folder, string strName, string strUserText, Session session) : base(session)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session)",
                    () => LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText)));
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the object with a name in the given folder, on the given session.
        /// </summary>
        public OptRestrictions(Folder folder, string strName, Session session) : base(session)
        {
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ExecuteWithRetry("OptRestrictions(ProxyBiz.Folder folder,string strName, ProxyArch.Session session)",
                    () => LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName)));
                transaction.Commit();
            }
        }

        /// <summary>
        /// Loads an existing object by OID. No transaction is opened here, unlike the creating
        /// constructors.
        /// </summary>
        internal OptRestrictions(int nOid, Session session) : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Loads an existing object by path; otherwise the same as loading by OID.
        /// </summary>
        internal OptRestrictions(string strPath, Session session) : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Wraps data that was already fetched, so no server call is made.
        /// </summary>
        internal OptRestrictions(ContractObjects.OptRestrictions data, Session session) : base(session)
        {
            LoadData(data);
        }

        internal OptRestrictions(ContractBase.NamedObjectBase data, Session session) : base(session)
        {
            // The cast throws InvalidCastException when data is some other contract type.
            // LoadDataFromBase instead ignores such data.
            LoadData((ContractObjects.OptRestrictions)data);
        }

        #endregion

        #region Loading

        /// <summary>
        /// Runs action until it succeeds or the attempt counter reaches
        /// SessionInstance.MaxNumberOfRetryAttempts. If that maximum is 0 or less, the loop never
        /// runs and action is never called.
        /// </summary>
        private void ExecuteWithRetry(string strOperation, Action action)
        {
            // Nothing in this method increments the counter. Only the ReliableChannelHelper calls
            // advance it, through ref, so the loop ends only when they do.
            int nAttempt = 0;
            while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // If the service is known to be down and the session is not initializing,
                    // action is not tried. The helper probes the connection and may advance the
                    // counter.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
                    }
                    else
                    {
                        // On success the service is marked alive again, so later calls skip the
                        // probe branch.
                        action();
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    // Communication and socket failures are handed to the helper, which receives
                    // the counter by ref; the loop then tries again.
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged with the operation name and rethrown at once,
                    // with no retry.
                    Logger.DoLog(strOperation + ": Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                    throw;
                }
            }
        }

        /// <summary>
        /// Fetches the object by OID through LoadNi and merges it with LoadData, with retry.
        /// </summary>
        private void Load(int nOid)
        {
            ExecuteWithRetry("OptRestrictions.Load(int nOid)", () => LoadData(GetChannel().LoadNi(nOid)));
        }

        /// <summary>
        /// Same as loading by OID, but looks the object up by path.
        /// </summary>
        private void Load(string strPath)
        {
            ExecuteWithRetry("OptRestrictions.Load(string strPath)", () => LoadData(GetChannel().LoadNi(strPath)));
        }

        /// <summary>
        /// Base-class entry point. Data that is null or of another contract type is ignored without
        /// error, because the as-cast yields null.
        /// </summary>
        internal override void LoadDataFromBase(ContractBase.ObjectBase data)
        {
            ContractObjects.OptRestrictions dataOptRestrictions = data as ContractObjects.OptRestrictions;
            if (dataOptRestrictions != null)
            {
                LoadData(dataOptRestrictions);
            }
        }

        /// <summary>
        /// Merges a server snapshot into this proxy. It is shared by the constructors, Load, Reload
        /// and LoadDataFromBase.
        /// </summary>
        internal void LoadData(ContractObjects.OptRestrictions data)
        {
            // The lock keeps loads on different threads from interleaving, so the OID, cache entry
            // and all three collections are updated together.
            lock (LockObject)
            {
                // data.OID is read here, so a null data throws NullReferenceException before
                // anything is changed.
                Logger.DoLog("Loading OptRestrictions with OID: {0}", new object[] { data.OID });
                // A resource object is loaded only once; later snapshots, Reload included, return
                // here without change.
                if (IsLoaded && IsResourceObject) return;
                // IsLoaded stays false while the merge runs and becomes true only after every step
                // below has finished.
                IsLoaded = false;
                // A negative OID found in the session's MapOids is replaced by the mapped value.
                // For example, if -5 maps to 1200, the object becomes 1200. The caller's data
                // object is changed as well.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the cache call so that the object is registered under its
                // final id.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // The base class loads the common named-object fields before this type's own
                // collections.
                base.LoadData(data);

                // The three collections are merged in the same order that the notification and
                // search methods use.
                LoadOptRestrictionRules(data);
                LoadComments(data);
                LoadExternalLinks(data);

                // Records the concrete object type, then lets the partial-class hook see the raw
                // data before the load is marked complete.
                UpdateObjectType(ObjectType.OptRestrictions);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Handles three cases: on the first load, the proxy is built and filled. On later loads
        /// with data, existing rules are reused by position. On later loads with null data, the
        /// list is cleared.
        /// </summary>
        private void LoadOptRestrictionRules(ContractObjects.OptRestrictions data)
        {
            if (_fieldOptRestrictionRules == null)
            {
                // Resource objects get a proxy with no association id and no handlers, so local
                // edits are never sent to the server.
                if (IsResourceObject)
                {
                    _fieldOptRestrictionRules = new ListProxy<OptRestrictionRule>(SessionInstance, this, false, false);
                }
                else
                {
                    // Non-resource objects subscribe every list change (add, remove, clear, swap,
                    // move) to handlers that forward it to the server.
                    _fieldOptRestrictionRules = new ListProxy<OptRestrictionRule>(SessionInstance, this, AssociationId.OptRestrictions_m_spOptRestrictionRules, false, false);
                    _fieldOptRestrictionRules.ListAdding += OnOptRestrictionRulesAdding;
                    _fieldOptRestrictionRules.ListRemoving += OnOptRestrictionRulesRemoving;
                    _fieldOptRestrictionRules.ListClearing += OnOptRestrictionRulesClearing;
                    _fieldOptRestrictionRules.ListSwapping += OnOptRestrictionRulesSwapping;
                    _fieldOptRestrictionRules.ListMoving += OnOptRestrictionRulesMoving;
                }
                // A null rule list on the first load leaves the new proxy empty.
                if (data.OptRestrictionRules != null)
                {
                    foreach (ContractObjects.OptRestrictionRule ruleData in data.OptRestrictionRules)
                    {
                        // Either returns the instance that already exists for this rule data or
                        // creates one, bound to this list and association.
                        OptRestrictionRule rule = ObjectInstanceHelper.GetOrCreateNonserver<ContractObjects.OptRestrictionRule, OptRestrictionRule>(
                            SessionInstance, ruleData, _fieldOptRestrictionRules, AssociationId.OptRestrictions_m_spOptRestrictionRules, false);
                        _fieldOptRestrictionRules.AddInternal(rule, -1);
                    }
                }
            }
            else if (data.OptRestrictionRules != null)
            {
                // Maps positions in the incoming list to the rule proxies that can be reused at
                // those positions.
                Dictionary<int, OptRestrictionRule> existingRules = CollectionHelper.GetNewIndexesAndObjects<ContractObjects.OptRestrictionRule, OptRestrictionRule>(_fieldOptRestrictionRules, data.OptRestrictionRules);
                List<OptRestrictionRule> rules = new List<OptRestrictionRule>(data.OptRestrictionRules.Count);
                int nIndex = 0;
                foreach (ContractObjects.OptRestrictionRule ruleData in data.OptRestrictionRules)
                {
                    OptRestrictionRule rule;
                    // A reused rule is reloaded in place, so references that callers already hold
                    // stay valid and show the new values.
                    if (existingRules.ContainsKey(nIndex))
                    {
                        rule = existingRules[nIndex];
                        rule.LoadData(ruleData);
                    }
                    else
                    {
                        // Positions with no reusable rule get an instance from the helper, just as
                        // on the first load.
                        rule = ObjectInstanceHelper.GetOrCreateNonserver<ContractObjects.OptRestrictionRule, OptRestrictionRule>(
                            SessionInstance, ruleData, _fieldOptRestrictionRules, AssociationId.OptRestrictions_m_spOptRestrictionRules, false);
                    }
                    rules.Add(rule);
                    nIndex++;
                }
                // The list is replaced in one step with the rules in server order, instead of
                // through per-item adds.
                _fieldOptRestrictionRules.SyncInternal(rules);
            }
            else
            {
                // A null list in a later snapshot empties the local list.
                _fieldOptRestrictionRules.ClearInternal();
            }
        }

        /// <summary>
        /// Comments_CR maps each comment key to a pair of (record id, text). The merge is keyed by
        /// comment key and detects changes through the record id.
        /// </summary>
        private void LoadComments(ContractObjects.OptRestrictions data)
        {
            if (_fieldComments == null)
            {
                List<bool> valueFlags = new List<bool> { false };
                if (IsResourceObject)
                {
                    _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, valueFlags);
                }
                else
                {
                    _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.OptRestrictions_m_spComments, false, valueFlags);
                    _fieldComments.DictionaryAdding += OnCommentsAdding;
                    _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                    _fieldComments.DictionaryClearing += OnCommentsClearing;
                }
                if (data.Comments_CR != null)
                {
                    foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR)
                    {
                        // On the first load, each key is added with its text and its record id.
                        _fieldComments.AddInternal(entry.Key, entry.Value.Value, entry.Value.Key);
                    }
                }
            }
            else if (data.Comments_CR != null)
            {
                // Starts with the local keys that the helper selects for removal against the
                // incoming data. The proxy is passed by ref.
                List<int> keysToRemove = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR)
                {
                    int nKey = entry.Key;
                    string strComment = entry.Value.Value;
                    int nRecordId = entry.Value.Key;
                    // An entry whose key and record id are both already present is unchanged and
                    // is skipped. For example, local 1:(10,"a") with incoming 1:(10,"a") does
                    // nothing.
                    if (!_fieldComments.ContainsCollectionRecord(nKey, nRecordId))
                    {
                        // If the key exists with a different record id, the old entry is removed
                        // and then re-added. For example, local 2:(11,"b") and incoming 2:(12,"c")
                        // ends as 2:(12,"c").
                        if (_fieldComments.ContainsKey(nKey))
                        {
                            _fieldComments.RemoveInternal(nKey);
                            // The key is dropped from the removal list; otherwise the loop below
                            // would delete the entry that was just re-added.
                            keysToRemove.Remove(nKey);
                        }
                        _fieldComments.AddInternal(nKey, strComment, nRecordId);
                    }
                }
                // Deletes the remaining keys, which are the ones the server no longer reports.
                foreach (int nKey in keysToRemove)
                {
                    _fieldComments.RemoveInternal(nKey);
                }
            }
            else
            {
                // A null comment map in a later snapshot empties the dictionary.
                _fieldComments.ClearInternal();
            }
        }

        /// <summary>
        /// Follows the same three-case merge as LoadOptRestrictionRules, applied to the external
        /// links.
        /// </summary>
        private void LoadExternalLinks(ContractObjects.OptRestrictions data)
        {
            if (_fieldExternalLinks == null)
            {
                // A resource object's link list gets no association id and no change handlers.
                if (IsResourceObject)
                {
                    _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                }
                else
                {
                    // Non-resource objects forward every link-list change to the server through
                    // the handlers below.
                    _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.OptRestrictions_m_spExternalLinks, false, false);
                    _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                    _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                    _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                    _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                    _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                }
                if (data.ExternalLinks != null)
                {
                    foreach (ContractObjects.ExternalLink linkData in data.ExternalLinks)
                    {
                        ExternalLink link = ObjectInstanceHelper.GetOrCreateNonserver<ContractObjects.ExternalLink, ExternalLink>(
                            SessionInstance, linkData, _fieldExternalLinks, AssociationId.OptRestrictions_m_spExternalLinks, false);
                        _fieldExternalLinks.AddInternal(link, -1);
                    }
                }
            }
            else if (data.ExternalLinks != null)
            {
                // Maps incoming positions to link proxies that can be reused there, which keeps
                // existing references valid.
                Dictionary<int, ExternalLink> existingLinks = CollectionHelper.GetNewIndexesAndObjects<ContractObjects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                List<ExternalLink> links = new List<ExternalLink>(data.ExternalLinks.Count);
                int nIndex = 0;
                foreach (ContractObjects.ExternalLink linkData in data.ExternalLinks)
                {
                    ExternalLink link;
                    if (existingLinks.ContainsKey(nIndex))
                    {
                        link = existingLinks[nIndex];
                        // A reused link is reloaded with the new data in place.
                        link.LoadData(linkData);
                    }
                    else
                    {
                        link = ObjectInstanceHelper.GetOrCreateNonserver<ContractObjects.ExternalLink, ExternalLink>(
                            SessionInstance, linkData, _fieldExternalLinks, AssociationId.OptRestrictions_m_spExternalLinks, false);
                    }
                    links.Add(link);
                    nIndex++;
                }
                // Replaces the local list with the merged links in server order.
                _fieldExternalLinks.SyncInternal(links);
            }
            else
            {
                // A null link list in a later snapshot clears the local list.
                _fieldExternalLinks.ClearInternal();
            }
        }

        /// <summary>
        /// Fetches the current snapshot by this object's OID and merges it. Because of the early
        /// return in LoadData, a resource object that is already loaded is not changed.
        /// </summary>
        public override void Reload()
        {
            ExecuteWithRetry("OptRestrictions.Reload()", () =>
            {
                ContractObjects.OptRestrictions data = GetChannel().LoadNi(OID);
                LoadData(data);
            });
        }

        #endregion

        #region Collection change handlers

        /// <summary>
        /// Forwards a local rule addition to the server in its own transaction. It returns -1
        /// whatever the server does.
        /// </summary>
        private int OnOptRestrictionRulesAdding(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // The added item is checked with ValidateObjectSessionInstances before anything is
                // sent.
                ValidateObjectSessionInstances(args.Item);
                // The server receives the OID of the added rule, wrapped as a nullable int.
                GetChannel().OptRestrictionRulesAdd(OID, new int?(((OptRestrictionRule)args.Item).OID));
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Forwards a rule removal. The server takes a position, found with IndexOf on the local
        /// list when the event fires.
        /// </summary>
        private int OnOptRestrictionRulesRemoving(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().OptRestrictionRulesRemove(OID, OptRestrictionRules.IndexOf((OptRestrictionRule)args.Item));
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Forwards a full clear of the rule list for this OID.
        /// </summary>
        private int OnOptRestrictionRulesClearing(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().OptRestrictionRulesClear(OID);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Passes Value1 and Value2 from the event straight to the server's swap call.
        /// </summary>
        private int OnOptRestrictionRulesSwapping(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().OptRestrictionRulesSwap(OID, args.Value1, args.Value2);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Passes Value1 and Value2 from the event straight to the server's move call.
        /// </summary>
        private int OnOptRestrictionRulesMoving(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().OptRestrictionRulesMove(OID, args.Value1, args.Value2);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Forwards a comment addition with its key and text. This is the only handler that returns
        /// the value the server call gives back.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                nResult = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Comments are removed on the server by key, not by position.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Forwards a clear of all comments for this OID.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Forwards a link addition after the same session check that rule additions get.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, new int?(((ExternalLink)args.Item).OID));
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Link removal sends the position that IndexOf finds on the local ExternalLinks list.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Forwards a full clear of the link list.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Passes the two event values to the server's link swap call.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                transaction.Commit();
            }
            return nResult;
        }

        /// <summary>
        /// Passes the two event values to the server's link move call.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int nResult = -1;
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                transaction.Commit();
            }
            return nResult;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the rule list set up by LoadData; it is null until a load has completed.
        /// </summary>
        [Documentation("OptRestrictionRules")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("OptRestrictionRule", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<OptRestrictionRule> OptRestrictionRules
        {
            get { return _fieldOptRestrictionRules; }
        }

        /// <summary>
        /// Returns the comment dictionary; it is null until a load has completed.
        /// </summary>
        [Documentation("Comments")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments
        {
            get { return _fieldComments; }
        }

        /// <summary>
        /// Returns the link list; it is null until a load has completed.
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            get { return _fieldExternalLinks; }
        }

        /// <summary>
        /// Every read is a server call with retry. If no attempt succeeds before the counter
        /// reaches the maximum, the result is false.
        /// </summary>
        [Model(false)]
        public bool HasConflicts
        {
            get
            {
                bool bHasConflicts = false;
                ExecuteWithRetry("OptRestrictions:bool HasConflicts",
                    () => bHasConflicts = GetChannel().get_HasConflicts(OID));
                return bHasConflicts;
            }
        }

        #endregion

        #region Channel

        /// <summary>
        /// The channel is looked up on each call from SessionManager by interface name and session;
        /// it is not kept in a field.
        /// </summary>
        private IOptRestrictions GetChannel()
        {
            return SessionManager.GetChannel<IOptRestrictions>("IOptRestrictions", SessionInstance);
        }

        /// <summary>
        /// Gives IProxy callers the same channel that this class uses.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Sends a create notification to the collection whose association id it carries. Unknown
        /// ids go to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.OptRestrictions_m_spOptRestrictionRules:
                    _fieldOptRestrictionRules.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.OptRestrictions_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.OptRestrictions_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Each collection is asked in turn, and the first one that handles the deleted sub-object
        /// stops the chain. If none does, the custom hook decides.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldOptRestrictionRules.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Every update packet goes to the custom hook; this type has no scalar fields of its own
        /// to update here.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                OnCustomProcessUpdateNotification(packet);
            }
        }

        #endregion

        #region Object search

        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block runs even when an exception is
        /// thrown, and then logs "did not find", because foundObject is still null.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", new object[] { nOid, ToString() });
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.FindObject(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", new object[] { nOid, foundObject.GetType().Name, ToString() });
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", new object[] { nOid, ToString() });
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Same logging wrapper around the deep search through all collections.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", new object[] { nOid, ToString() });
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", new object[] { nOid, foundObject.GetType().Name, ToString() });
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", new object[] { nOid, ToString() });
                }
            }
            return foundObject;
        }

        /// <summary>
        /// The null check comes before logging, so the final log line can safely read
        /// dictServerObjects.Count.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, ToString() });
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count });
            }
        }

        /// <summary>
        /// Collects the non-server child objects into the caller's list; errors are logged and
        /// rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around the search by server object id.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", new object[] { nServerObjectId, ToString() });
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, foundObject.GetType().Name, ToString() });
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", new object[] { nServerObjectId, ToString() });
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Logging wrapper that reports whether nOid is this object, a collection, or something
        /// inside one.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", new object[] { nOid, ToString() });
            }
            try
            {
                bReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", new object[] { nOid, bReferenced, ToString() });
            }
            return bReferenced;
        }

        /// <summary>
        /// Only the first property in the operation is used. Its value is replaced with whatever
        /// OnCustomUndo returns for that property id.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty property = operation[0];
            property.Value = OnCustomUndo(property.Id, property.Value);
        }

        /// <summary>
        /// Checks this object's own OID, then defers to InternalFindSubObject in the base class.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        /// <summary>
        /// Search order: this object, then for each collection first its contents and then the
        /// collection itself, because collection proxies have OIDs of their own. The hook comes
        /// last.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject;
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldOptRestrictionRules != null)
                {
                    foundObject = ((InternalIObject)_fieldOptRestrictionRules).InternalFindObjectDeep(nOid);
                    if (foundObject != null) return foundObject;
                    if (((IObject)_fieldOptRestrictionRules).OID == nOid) return _fieldOptRestrictionRules;
                }
                if (_fieldComments != null)
                {
                    foundObject = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (foundObject != null) return foundObject;
                    if (((IObject)_fieldComments).OID == nOid) return _fieldComments;
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (foundObject != null) return foundObject;
                    if (((IObject)_fieldExternalLinks).OID == nOid) return _fieldExternalLinks;
                }
                return OnInternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        /// <summary>
        /// Unlike the deep search, this does not compare nOid with the collections' own OIDs; it
        /// only searches inside them.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject;
                if (OID == nServerObjectId)
                {
                    return this;
                }
                if (_fieldOptRestrictionRules != null)
                {
                    foundObject = ((InternalIObject)_fieldOptRestrictionRules).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null) return foundObject;
                }
                if (_fieldComments != null)
                {
                    foundObject = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null) return foundObject;
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null) return foundObject;
                }
                return OnInternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        /// <summary>
        /// The level is raised once before the loop, so all three collections receive the same
        /// value. A call with 0 passes 1 to each collection and to the hook.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                // Resource collections are skipped, so their contents are never reported as child
                // server objects.
                if (_fieldOptRestrictionRules != null && !((IObject)_fieldOptRestrictionRules).IsResourceObject)
                {
                    ((InternalIObject)_fieldOptRestrictionRules).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject)
                {
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject)
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        /// <summary>
        /// Only collections that are neither resource objects nor named objects add their
        /// sub-objects to the list.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                if (_fieldOptRestrictionRules != null && !((IObject)_fieldOptRestrictionRules).IsResourceObject && !((IObject)_fieldOptRestrictionRules).IsNamedObject)
                {
                    ((InternalIObject)_fieldOptRestrictionRules).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject && !((IObject)_fieldComments).IsNamedObject)
                {
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject && !((IObject)_fieldExternalLinks).IsNamedObject)
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        /// <summary>
        /// Visits this object and the collections in the same order as InternalFindObjectDeep, and
        /// returns true at the first match.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldOptRestrictionRules != null)
                {
                    if (((InternalIObject)_fieldOptRestrictionRules).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((IObject)_fieldOptRestrictionRules).OID == nOid) return true;
                }
                if (_fieldComments != null)
                {
                    if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((IObject)_fieldComments).OID == nOid) return true;
                }
                if (_fieldExternalLinks != null)
                {
                    if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((IObject)_fieldExternalLinks).OID == nOid) return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("OptRestrictions.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                throw;
            }
        }

        #endregion
    }
}
