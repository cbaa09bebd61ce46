/*
 * Mirrors a server-side NozzleType on the client: LoadData copies a data contract into local
 * fields and into child proxies, and Reload fetches a fresh contract with retries and feeds it to
 * LoadData. For objects that are not resources, the Comments dictionary and ExternalLinks list get
 * event handlers. These send each local add, remove, clear, swap or move to the server inside a
 * TransactionScope. The property setters follow a fixed order: reject resource objects, skip
 * unchanged values, write to the server, record the old value with RollbackManager, then update
 * the field. LockObject guards loading, and SessionInstance supplies the channel state, the OID
 * map and the object cache.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net.Sockets;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    public sealed partial class NozzleType
    {
        /// <summary>
        /// Applies a server snapshot to this proxy: scalar fields first, then base.LoadData, then
        /// each association (CrossSection, Comments, InterferingOutline, ExternalLinks,
        /// AdvancedSettings), and last the type and completion hook. data must not be null because
        /// data.OID is read before any check.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType data) {
            // Loads on this object are serialized on LockObject, so two reloads never interleave
            // their field writes.
            lock (LockObject) {
                Logger.DoLog("Loading NozzleType with OID: {0}", data.OID);

                // A resource object is loaded once and then kept as it is. Later snapshots are
                // ignored, and IsLoaded stays true.
                if (this.IsLoaded && this.IsResourceObject) {
                    return;
                }

                this.IsLoaded = false;

                // handle undoing some creation of this object
                if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID)) {
                    data.OID = SessionInstance.MapOids[data.OID];
                }

                this.SetOid(data.OID);
                // This runs after SetOid, so the cache key is the mapped OID and not the temporary
                // negative one.
                SessionInstance.ObjectCache.AddNamedObject(this.OID, this);
                // The *_Int wire values are cast straight to enums with no range check, so an
                // integer with no named member is kept as-is.
                this._fieldSort = (NozzleSort)data.Sort_Int;
                this._fieldTypeRingColor = data.TypeRingColor;
                this._fieldSortRingColor = data.SortRingColor;
                this._fieldMaterial = (NozzleMaterial)data.Material_Int;
                this._fieldConcave = data.Concave;
                this._fieldConcaveDiameter = data.ConcaveDiameter;
                this._fieldConcaveWidth = data.ConcaveWidth;
                this._fieldFlatDiameter = data.FlatDiameter;
                this._fieldVacuumCrossSection = data.VacuumCrossSection;
                this._fieldMCNumber = data.MCNumber;
                this._fieldMaxVacOpen = data.MaxVacOpen;
                this._fieldMinVacDiff = data.MinVacDiff;
                this._fieldCubicVac = data.CubicVac;
                this._fieldNonCubicVac = data.NonCubicVac;
                this._fieldVacTolLeaky = data.VacTolLeaky;
                this._fieldVacTolDirty = data.VacTolDirty;
                this._fieldSupports0201 = data.Supports0201;
                this._fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                this._fieldMaxDiameter = data.MaxDiameter;
                this._fieldRealHeight = data.RealHeight;
                this._fieldCanHandleSmallForces = data.CanHandleSmallForces;
                this._fieldIsLowForce = data.IsLowForce;
                this._fieldForceContactlessPickup = data.ForceContactlessPickup;
                this._fieldSupports01005 = data.Supports01005;
                this._fieldMass = data.Mass;
                this._fieldComponentAdhesionCoefficient = data.ComponentAdhesionCoefficient;
                this._fieldDpMomentOfInertia = data.DpMomentOfInertia;
                this._fieldRotationSymetryAxisAngle = (RotationSymetryAxisAngle)data.RotationSymetryAxisAngle_Int;
                this._fieldIdScan = data.IdScan;
                this._fieldScanId = data.ScanId;
                this._fieldSupports03015 = data.Supports03015;
                this._fieldHasAdvancedSettings = data.HasAdvancedSettings;
                this._fieldIsMechanicalGripper = data.IsMechanicalGripper;
                this._fieldNominalHeight = data.NominalHeight;
                this._fieldNozzleMeasureModeVacuum = (NozzleMeasureMode)data.NozzleMeasureModeVacuum_Int;
                this._fieldNozzleMeasureModeHeight = (NozzleMeasureMode)data.NozzleMeasureModeHeight_Int;
                this._fieldRejectPossible = data.RejectPossible;
                // The base class loads after this type's own scalar fields and before the child
                // objects are resolved.
                base.LoadData(data);

                if (data.CrossSection != null) {
                    // The existing child is reused and reloaded in place only if both its OID and
                    // its ObjectType match. Otherwise a proxy is fetched or created for the new
                    // data, so a changed child replaces the reference.
                    if (_fieldCrossSection != null && this._fieldCrossSection.OID == data.CrossSection.OID && _fieldCrossSection.ObjectType == (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType)data.CrossSection.ObjectType_Int) {
                        this._fieldCrossSection.LoadData(data.CrossSection);
                    }
                    else {
                        _fieldCrossSection = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleCrossSection, NozzleCrossSection>(SessionInstance, data.CrossSection, this, AssociationId.NozzleType_m_spCrossSection, false);
                    }
                }
                else {
                    // A null association in the snapshot drops the local reference.
                    _fieldCrossSection = null;
                }

                // The dictionary is built once. Later loads go through the else branch and
                // reconcile it in place, so existing handlers and references stay valid.
                if (_fieldComments == null) {
                    var dictFlags = new List<bool> { false };

                    if (this.IsResourceObject) {
                        // Resource objects get a proxy with no association id and no change
                        // handlers, so their comments are never sent to the server.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, dictFlags);
                    }
                    else {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.NozzleType_m_spComments, false, dictFlags);
                        _fieldComments.DictionaryAdding += new DictionaryChangeEvent(OnCommentsAdding);
                        _fieldComments.DictionaryRemoving += new DictionaryChangeEvent(OnCommentsRemoving);
                        _fieldComments.DictionaryClearing += new DictionaryChangeEvent(OnCommentsClearing);
                    }

                    if (data.Comments_CR != null) {
                        // Each Comments_CR entry carries the dictionary key, plus a pair holding a
                        // CoRe number and the comment text. All three go to AddInternal.
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR) {
                            string dictItem = entry.Value.Value;
                            int dictItemCoRe = entry.Value.Key;
                            string mapValue = dictItem;
                            int index = entry.Key;
                            int mapKey = index;
                            int mapKeyCoRe = dictItemCoRe;
                            this._fieldComments.AddInternal(mapKey, mapValue, mapKeyCoRe);
                        }
                    }
                }
                else {
                    if (data.Comments_CR == null) {
                        // A null Comments_CR on an already built dictionary empties it, whereas on
                        // first build a null just leaves it empty.
                        _fieldComments.ClearInternal();
                    }
                    else {
                        // This starts from the keys the helper reports for removal. Keys that are
                        // replaced below are taken off this list.
                        List<int> itemsToRemove = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);

                        foreach (KeyValuePair<int, KeyValuePair<int, string>> entry in data.Comments_CR) {
                            string dictItem = entry.Value.Value;
                            int dictItemCoRe = entry.Value.Key;
                            string mapValue = dictItem;
                            int index = entry.Key;
                            int mapKey = index;
                            int mapKeyCoRe = dictItemCoRe;

                            // A record is matched on both key and CoRe number. Example: local 3 →
                            // (7, "a") and incoming 3 → (8, "b") gives no match, so key 3 is
                            // removed and re-added with CoRe 8.
                            if (!_fieldComments.ContainsCollectionRecord(mapKey, mapKeyCoRe)) {
                                if (_fieldComments.ContainsKey(mapKey)) {
                                    _fieldComments.RemoveInternal(mapKey);
                                    itemsToRemove.Remove(mapKey);
                                }

                                _fieldComments.AddInternal(mapKey, mapValue, mapKeyCoRe);
                            }
                        }

                        foreach (int itemToRemove in itemsToRemove) {
                            _fieldComments.RemoveInternal(itemToRemove);
                        }
                    }
                }
                if (data.InterferingOutline != null) {
                    // Same reuse-or-replace rule as CrossSection: same OID and ObjectType reload
                    // in place, anything else swaps the proxy.
                    if (_fieldInterferingOutline != null && this._fieldInterferingOutline.OID == data.InterferingOutline.OID && _fieldInterferingOutline.ObjectType == (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType)data.InterferingOutline.ObjectType_Int) {
                        this._fieldInterferingOutline.LoadData(data.InterferingOutline);
                    }
                    else {
                        _fieldInterferingOutline = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline, RotationSymetricOutline>(SessionInstance, data.InterferingOutline, this, AssociationId.NozzleType_m_spInterferingOutline, false);
                    }
                }
                else {
                    _fieldInterferingOutline = null;
                }
                if (_fieldExternalLinks == null) {
                    if (this.IsResourceObject) {
                        // As with Comments, a resource object's list has no association id and no
                        // handlers.
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.NozzleType_m_spExternalLinks, false, false);
                        // Five handlers send each kind of list edit to the server. The load path
                        // below uses the *Internal methods.
                        _fieldExternalLinks.ListAdding += new ListChangeEvent(OnExternalLinksAdding);
                        _fieldExternalLinks.ListRemoving += new ListChangeEvent(OnExternalLinksRemoving);
                        _fieldExternalLinks.ListClearing += new ListChangeEvent(OnExternalLinksClearing);
                        _fieldExternalLinks.ListSwapping += new ListChangeEvent(OnExternalLinksSwapping);
                        _fieldExternalLinks.ListMoving += new ListChangeEvent(OnExternalLinksMoving);
                    }

                    if (data.ExternalLinks != null) {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink externalLinks in data.ExternalLinks) {
                            // Children are resolved with the list proxy as their owner, not this
                            // NozzleType.
                            var exsExternalLinks = ObjectInstanceHelper.GetOrCreateNonserver
                                                    <Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>
                                                    (SessionInstance, externalLinks, this._fieldExternalLinks, AssociationId.NozzleType_m_spExternalLinks, false);

                            _fieldExternalLinks.AddInternal(exsExternalLinks, -1);
                        }
                    }
                }
                else {
                    if (data.ExternalLinks == null) {
                        _fieldExternalLinks.ClearInternal();
                    }
                    else {
                        // The result is keyed by position in data.ExternalLinks and maps to
                        // existing proxies that can be reused.
                        var newIndexesAndObjects = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects
                                                    <Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>
                                                    (_fieldExternalLinks, data.ExternalLinks);

                        // The new list is built in the snapshot's order and then given whole to
                        // SyncInternal. Example: three incoming links with map keys {0, 2} reuse
                        // and reload entries 0 and 2, and fetch or create entry 1.
                        var newList = new List<ExternalLink>(data.ExternalLinks.Count);

                        int index = 0;

                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink externalLinks in data.ExternalLinks) {
                            ExternalLink businessExternalLinks = null;

                            if (newIndexesAndObjects.ContainsKey(index)) {
                                businessExternalLinks = newIndexesAndObjects[index];
                                businessExternalLinks.LoadData(externalLinks);
                            }
                            else {
                                businessExternalLinks = ObjectInstanceHelper.GetOrCreateNonserver
                                                        <Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>
                                                        (SessionInstance, externalLinks, this._fieldExternalLinks, AssociationId.NozzleType_m_spExternalLinks, false);
                            }

                            newList.Add(businessExternalLinks);
                            // index must advance for every element, reused or new, or it drifts
                            // out of line with the map keys.
                            index++;
                        }

                        _fieldExternalLinks.SyncInternal(newList);
                    }
                }
                if (data.AdvancedSettings != null) {
                    // Same reuse-or-replace rule as the other single associations.
                    if (_fieldAdvancedSettings != null && this._fieldAdvancedSettings.OID == data.AdvancedSettings.OID && _fieldAdvancedSettings.ObjectType == (Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType)data.AdvancedSettings.ObjectType_Int) {
                        this._fieldAdvancedSettings.LoadData(data.AdvancedSettings);
                    }
                    else {
                        _fieldAdvancedSettings = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdvancedNozzleSettings, AdvancedNozzleSettings>(SessionInstance, data.AdvancedSettings, this, AssociationId.NozzleType_m_spAdvancedSettings, false);
                    }
                }
                else {
                    _fieldAdvancedSettings = null;
                }

                // The type and completion hook run after all associations are resolved. IsLoaded
                // is set last, so it only turns true after a full load.
                this.UpdateObjectType(ObjectType.NozzleType);
                this.OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// <p>
        /// Forces a reload of this object from the server.
        /// </p>
        /// <p>
        /// This method tries to reconnect
        /// to the server in case of service termination.
        /// </p>
        /// </summary>
        public override void Reload() {
            // The counter does not move in the loop header. Only the helpers change it, through
            // ref. If it reaches MaxNumberOfRetryAttempts, the loop ends without reloading and
            // this method throws nothing itself.
            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; ) {
                try {
                    // When the service is marked down and the session is not initializing, a
                    // liveness check is done instead of a call. continue goes back to the loop
                    // test.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        continue;
                    }

                    // LoadNi fetches the contract by OID, and LoadData applies it under the lock.
                    // The service is marked alive only after both succeed.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleType data = this.GetChannel().LoadNi(this.OID);
                    this.LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ce) {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, SessionInstance);
                }
                catch (SocketException se) {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, se, SessionInstance);
                }
                catch (Exception exc) {
                    Logger.DoLog("NozzleType.Reload(): Got exception!", Logger.LogLevel.Exception, exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// DictionaryAdding handler: sends the new key and text to the server within a
        /// TransactionScope. Unlike the other handlers, it returns the server's result from
        /// CommentsAdd2 rather than -1.
        /// </summary>
        private Int32 OnCommentsAdding(Object sender, DictionaryChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                retVal = this.GetChannel().CommentsAdd2(this.OID, (Int32)args.Key, (String)args.Value);

                // Commit is reached only if the server call did not throw.
                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// DictionaryRemoving handler: the server removes by key alone. It always returns -1.
        /// </summary>
        private Int32 OnCommentsRemoving(Object sender, DictionaryChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                this.GetChannel().CommentsRemove(this.OID, (Int32)args.Key);

                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// DictionaryClearing handler: one server call clears every comment of this OID. It returns
        /// -1.
        /// </summary>
        private Int32 OnCommentsClearing(Object sender, DictionaryChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                this.GetChannel().CommentsClear(this.OID);

                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// ListAdding handler: ValidateObjectSessionInstances runs before the server is given the
        /// added link's OID, inside the same transaction.
        /// </summary>
        private Int32 OnExternalLinksAdding(Object sender, ListChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                ValidateObjectSessionInstances(args.Item);
                this.GetChannel().ExternalLinksAdd(this.OID, ((ExternalLink)args.Item).OID);

                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// ListRemoving handler: the server removes by position, taken from ExternalLinks at the
        /// moment the event fires. The lookup depends on the item still being in the list then.
        /// </summary>
        private Int32 OnExternalLinksRemoving(Object sender, ListChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                this.GetChannel().ExternalLinksRemove(OID, this.ExternalLinks.IndexOf((ExternalLink)args.Item));

                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// ListClearing handler: clears every external link of this OID on the server in one call.
        /// </summary>
        private Int32 OnExternalLinksClearing(Object sender, ListChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                this.GetChannel().ExternalLinksClear(this.OID);

                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// ListSwapping handler: passes the event's Value1 and Value2 to the server unchanged.
        /// </summary>
        private Int32 OnExternalLinksSwapping(Object sender, ListChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                this.GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);

                ts.Commit();
            }

            return retVal;
        }

        /// <summary>
        /// ListMoving handler: passes Value1 and Value2 to ExternalLinksMove unchanged, like the
        /// swap handler.
        /// </summary>
        private Int32 OnExternalLinksMoving(Object sender, ListChangeArgs args) {
            int retVal = -1;

            using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                this.GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);

                ts.Commit();
            }

            return retVal;
        }

        [DefaultValue(NozzleSort.Undefined)]
        [Documentation("Categorizes nozzles by series (e.g., 7xx [Revolver 12 and 6], 8xx[Revolver 6], 4xx [IC], and so on).  Useful for putting nozzles into nozzle changers. Default: NS_UNDEFINED")]
        [Model(true)]
        public NozzleSort Sort
        {
            // Get Accessor --> Returns the value of variable'Sort'
            get {
                return this._fieldSort;
            }
            // Set Accessor --> Sets the value of variable'Sort'
            set {
                // Setting values of resource objects is not allowed here
                if (IsResourceObject) {
                    // Resource objects only log a warning here and never reach the server or the
                    // rollback data.
                    Logger.DoLog("NozzleType.Sort: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }

                // An unchanged value returns early, so no server round trip is made and no
                // rollback entry is recorded.
                if (this._fieldSort.Equals(value)) {
                    return;
                }

                using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                    for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // The server write comes before the local change. If it throws,
                            // neither the rollback data nor _fieldSort is touched.
                            this.GetChannel().set_Sort_Int(this.OID, (Int32)value);

                            #region Save Rollback Data
                            RollbackManager.Set(_fieldSort, PropertyId.NozzleType_Sort, this);
                            #endregion

                            this._fieldSort = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, se, SessionInstance);
                        }
                        catch (Exception exc) {
                            Logger.DoLog("NozzleType:ProxyBizTypes.NozzleSort Sort: Got exception!", Logger.LogLevel.Exception, exc);
                            throw;
                        }

                    }

                    // Commit is reached after a successful write, and also when the retry loop
                    // runs out.
                    ts.Commit();
                }
            }
        }

        [Documentation("New nozzles (7xx, 9xx, and 8xx) have two color rings, which enable users to distinguish between different nozzles.  Use this property for depicting nozzle type color in SIPLACE Pro Desk. 1: Nozzle size color identifier2: Nozzle type color identifier(Each different Nozzle of a certain type (like 7xx or 8xx) has a unique color. So you can either distinguish a nozzle name by it's type color or it's measurements. The type color is the first ring near the upper end of a nozzle towards the head.)")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoTypeAttribute(PropertyType.Primitive)]
        public Color TypeRingColor
        {
            // Get Accessor --> Returns the value of variable'TypeRingColor'
            get {
                return this._fieldTypeRingColor;
            }
            // Set Accessor --> Sets the value of variable'TypeRingColor'
            set {
                // Setting values of resource objects is not allowed here
                if (IsResourceObject) {
                    Logger.DoLog("NozzleType.TypeRingColor: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }

                // System.Drawing.Color equality compares the name as well as ARGB. Color.Red and
                // Color.FromArgb(255, 0, 0) count as different, so such a change still reaches the
                // server.
                if (this._fieldTypeRingColor.Equals(value)) {
                    return;
                }

                using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                    for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // The Color is sent as-is, with no integer conversion, matching how
                            // LoadData copies it directly.
                            this.GetChannel().set_TypeRingColor(this.OID, value);

                            #region Save Rollback Data
                            // The previous colour is recorded before the field is replaced, so it
                            // can be rolled back.
                            RollbackManager.Set(_fieldTypeRingColor, PropertyId.NozzleType_TypeRingColor, this);
                            #endregion

                            this._fieldTypeRingColor = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, se, SessionInstance);
                        }
                        catch (Exception exc) {
                            Logger.DoLog("NozzleType:System.Drawing.Color TypeRingColor: Got exception!", Logger.LogLevel.Exception, exc);
                            throw;
                        }

                    }

                    ts.Commit();
                }
            }
        }

        [Documentation("New nozzles (7xx, 9xx, and 8xx) have two color rings, which enable users to distinguish between different nozzles.  Use this property for depicting nozzle size color in SIPLACE Pro Desk. Default: RGB(0,0,0) 1: Nozzle size color identifier2: Nozzle type color identifier(Each Nozzle family is of a certain type (like 7xx or 8xx) plus a certain material (72x, 73x). Both information together are assigned to a ring color. The ring color is the second ring near the point of a nozzle where the component will be taken. People from constructional department call it 'family color'.)")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoTypeAttribute(PropertyType.Primitive)]
        public Color SortRingColor
        {
            // Get Accessor --> Returns the value of variable'SortRingColor'
            get {
                return this._fieldSortRingColor;
            }
            // Set Accessor --> Sets the value of variable'SortRingColor'
            set {
                // Setting values of resource objects is not allowed here
                if (IsResourceObject) {
                    Logger.DoLog("NozzleType.SortRingColor: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Warning);
                    return;
                }

                // Same named-versus-ARGB equality rule as TypeRingColor.
                if (this._fieldSortRingColor.Equals(value)) {
                    return;
                }

                using (TransactionScope ts = new TransactionScope(SessionInstance)) {
                    for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // Server first, then rollback data, then the field. If the call
                            // throws, the local state stays unchanged.
                            this.GetChannel().set_SortRingColor(this.OID, value);

                            #region Save Rollback Data
                            RollbackManager.Set(_fieldSortRingColor, PropertyId.NozzleType_SortRingColor, this);
                            #endregion

                            this._fieldSortRingColor = value;

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ce) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, se, SessionInstance);
                        }
                        catch (Exception exc) {
                            Logger.DoLog("NozzleType:System.Drawing.Color SortRingColor: Got exception!", Logger.LogLevel.Exception, exc);
                            throw;
                        }

                    }

                    // As for Sort, the transaction commits whether the loop ended by success or by
                    // running out of attempts.
                    ts.Commit();
                }
            }
        }
    }
}
