/*
 * Station keeps a local proxy of a remote station. LoadData copies a contract snapshot into its
 * fields, its comments dictionary and its external-links list, and Reload fetches that snapshot
 * from the service with retries. After the first load, edits to the two collections raise events
 * whose handlers forward each change to the service inside a TransactionScope. Property setters
 * send a changed value to the service first and only then record the old value with
 * RollbackManager and update the field. Reload and the setters share the session's IsServiceAlive
 * flag and the same retry loop around GetChannel() calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ServiceModel;
using System.Net.Sockets;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class Station : ServerObjectBase, IDownloadableDevice
    {
        #region client code

        /// <summary>
        /// Copies one contract snapshot into this proxy under LockObject. Scalar fields are
        /// overwritten. The collection proxies are built on the first call and merged on later
        /// calls, so calling it again, as Reload does, keeps existing proxy objects and their event
        /// subscriptions.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Station data)
        {
            // Serializes loads of the same object, so a concurrent Reload and LoadData cannot
            // interleave field and collection updates.
            lock (LockObject)
            {
                Logger.DoLog("Loading Station with OID: {0}", data.OID);

                // Resource objects are loaded once. A second call returns before IsLoaded is
                // touched, so it stays true.
                if (IsLoaded && IsResourceObject) return;
		
                // IsLoaded stays false until every step below has finished. If any step throws,
                // the object is left marked as not loaded.
                IsLoaded = false;

                // Let's check if this is a temporary nonserver object
                if (data.OID < 0)
                {
                  // A negative OID marks a temporary object. If the session has mapped it, for
                  // example -3 to 1042, the contract's own OID is rewritten to 1042 before use. An
                  // unmapped negative OID is kept as is.
                  if (SessionInstance.MapOids.ContainsKey(data.OID))
                  {
                    // This is a non-server object
                    data.OID = SessionInstance.MapOids[data.OID];
                  }
                }
                
                // The OID must be final before the next line, because the object cache is keyed by
                // it.
                SetOid(data.OID);

                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                // load fields
                _fieldCanScanComponentBarcodes = data.CanScanComponentBarcodes;
                _fieldHasPCBBarcodeReadingSystem = data.HasPCBBarcodeReadingSystem;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldOffsetZ = data.OffsetZ;
                // The integer is cast without a range check, so a value outside
                // SkipBoardWithUnknownBarcode is stored as an unnamed enum value.
                _fieldSkipPCB = (SkipBoardWithUnknownBarcode)data.SkipPCB_Int;
                _fieldIPName = data.IPName;
                _fieldIPAddress = data.IPAddress;
                _fieldFixedConveyorRailDefaultDistanceOffset = data.FixedConveyorRailDefaultDistanceOffset;
                _fieldAllow407TraceSOKO = data.Allow407TraceSOKO;
                _fieldMaxNumberOfPlacementsPerGantry = data.MaxNumberOfPlacementsPerGantry;
                _fieldTraceabilitySystem = data.TraceabilitySystem;
                _fieldEnableAlternativeComponents = data.EnableAlternativeComponents;
                _fieldOddShapedComponentOption = data.OddShapedComponentOption;
                _fieldSoftwareVersion = data.SoftwareVersion;
                // Same unchecked int-to-enum cast as SkipPCB, here into
                // StationTopologyConfiguration.
                _fieldDefaultStationTopologyConfiguration = (StationTopologyConfiguration)data.DefaultStationTopologyConfiguration_Int;
                _fieldWhisperDownTheLine = data.WhisperDownTheLine;
          
                // load association
                base.LoadData(data);

                // A null proxy means this is the first load: build it and fill it. Otherwise the
                // existing proxy is merged with the incoming records.
                if (_fieldComments == null)
                {
                    var parameters = new List<bool>();
                    parameters.Add(false);

                    // Resource objects get a proxy with no association id and no change handlers,
                    // so edits to their comments are never sent to the service.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, parameters);
                    }
                    else
                    {
                        // Handlers are attached only here, inside the null check, so each proxy is
                        // subscribed once no matter how often LoadData runs.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.Station_m_spComments, false, parameters);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    // Each Comments_CR entry maps a comment key to a pair whose Key is the version
                    // and whose Value is the text.
                    if (data.Comments_CR != null)
                    {
                        foreach (var item in data.Comments_CR)
                        {
                            var key = item.Key;
                            int keyItem = key;
                            string valueItem = item.Value.Value;
                            int versionItem = item.Value.Key;

                            string value = valueItem;
                            // The version is stored with the record, which is what
                            // ContainsCollectionRecord compares on later loads.
                            _fieldComments.AddInternal(keyItem, value, versionItem);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // The helper works on the current proxy and the incoming records. Keys it
                        // returns are deleted after the loop unless the loop re-adds them.
                        List<int> toBeRemovedKeys = CollectionHelper.GetItemsToBeRemovedSimple<string,int,string,int>(ref _fieldComments, data.Comments_CR);

                        foreach (var item in data.Comments_CR)
                        {
                            var key = item.Key;
                            int keyItem = key;
                            string valueItem = item.Value.Value;
                            int versionItem = item.Value.Key;

                            string value = valueItem;
                            // Records already held with the same key and version are skipped.
                            // Example: the proxy holds key 5 at version 2. An incoming key 5 at
                            // version 2 is left alone, while key 5 at version 3 replaces the old
                            // entry.
                            if (!_fieldComments.ContainsCollectionRecord(keyItem, versionItem))
                            {
                                if (_fieldComments.ContainsKey(keyItem))
                                {
                                    _fieldComments.RemoveInternal(keyItem);
                                    // Dropping the key here stops the trailing removal loop from
                                    // deleting the entry that is re-added on the next line.
                                    toBeRemovedKeys.Remove(keyItem);
                                }

                                _fieldComments.AddInternal(keyItem, value, versionItem);
                            }
                        }

                        // Whatever remains in the list was not refreshed by this snapshot and is
                        // removed from the proxy.
                        foreach (var key in toBeRemovedKeys)
                        {
                            _fieldComments.RemoveInternal(key);
                        }
                    }
                    else
                    {
                        // A null comment set on a later load empties the proxy. On the first load,
                        // a null set just leaves the new proxy empty.
                        _fieldComments.ClearInternal();
                    }
                }
                // Only the id of the hardware configuration is taken from the snapshot. The cached
                // object reference is nulled on the next step, so no reference from a previous
                // load survives.
                _fieldHardwareConfigurationId.SetOID(data.HardwareConfiguration, SessionInstance);

                // fetch primitive value type or enum of single association object from cache
                _fieldHardwareConfiguration = null;
                // Same first-load-versus-merge split as for comments, applied to the ordered list
                // of external links.
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        // Resource objects again get a list proxy with no association id and no
                        // handlers.
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(
                        SessionInstance,
                        this,
                        AssociationId.Station_m_spExternalLinks,
                        false,
                        false);
                        // Five list events are wired, one per kind of list edit. Each handler
                        // below forwards that edit to the service.
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    if (data.ExternalLinks != null)
                    {
                        foreach (var item in data.ExternalLinks)
                        {
                            // Each contract item is turned into an ExternalLink through
                            // GetOrCreateNonserver, tied to this list and association, then
                            // appended in snapshot order.
                            ExternalLink addObject = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.Station_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(addObject, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // The helper returns existing proxy objects keyed by their position in the
                        // incoming list. Those positions reuse the object and refresh it, and all
                        // other positions get an object from GetOrCreateNonserver.
                        Dictionary<int, ExternalLink> newObjects = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> toBeAdded = new List<ExternalLink>(data.ExternalLinks.Count);

                        // index must advance exactly once per item, in step with the foreach, so
                        // it matches the position keys in newObjects.
                        int index = 0;
                        foreach (var item in data.ExternalLinks)
                        {
                            ExternalLink addObject = null;
                            if (newObjects.ContainsKey(index))
                            {
                                addObject = newObjects[index];
                                // A reused link is reloaded from its contract item, so its own
                                // fields match the snapshot before it is placed in the list.
                                addObject.LoadData(item);                                
                            }
                            else
                            {
                                addObject = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.Station_m_spExternalLinks, false);
                            }
                            toBeAdded.Add(addObject);
                            index++;
                        }
                        // SyncInternal gets the complete ordered list built from the snapshot, not
                        // a set of differences.
                        _fieldExternalLinks.SyncInternal(toBeAdded);
                    }
                    else
                    {
                        // A null link list on a later load clears the proxy list.
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                // As with the hardware configuration, only the id is taken from the snapshot, and
                // the cached object is nulled next.
                _fieldStaticVisionSystemId.SetOID(data.StaticVisionSystem, SessionInstance);

                _fieldStaticVisionSystem = null;

                // finally update object type - persistent expects is but abstract can not be send
                UpdateObjectType(ObjectType.Station);

                // Runs only after all fields, ids and collections are in place, so the hook sees
                // the fully loaded state.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        #endregion

        #region service code

        /// <summary>
        /// Fetches the station by OID through LoadNi and feeds it to LoadData.
        /// CommunicationException and SocketException go to HandleCommunicationError. Any other
        /// exception is logged and rethrown. Both helpers receive retryCount by reference, so how
        /// fast the loop ends depends on how they advance it. If the limit is reached, the loop
        /// itself exits without loading and without throwing.
        /// </summary>
        public override void Reload()
        {
            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Only proceed if the current Siplace Session is alive
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // With the session neither alive nor initializing, no service call is
                        // made. The helper checks liveness and the loop tries again.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                      Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Station data = GetChannel().LoadNi(this.OID);
                      LoadData(data);
                      // A completed round trip marks the session alive again for later callers.
                      SessionInstance.IsServiceAlive = true; //If we came here, the service is considered alive!
                      break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Station.Reload(): Got exception!", Logger.LogLevel.Exception, ex);
                    throw;
                }
            }
        }
        #endregion

        // event handling
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            // Unlike the other handlers, adding returns the version from CommentsAdd2. The
            // removing and clearing handlers return -1.
            int newVersion = -1;

            // Commit only runs after the service call returns. If the call throws, the scope is
            // disposed uncommitted and the exception reaches the proxy that raised the event. None
            // of these handlers retry.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
              newVersion = GetChannel().CommentsAdd2(this.OID, (int)args.Key, (string)args.Value);
              scope.Commit();
            }
            return newVersion;
        }
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
              // Removal is sent by comment key, the same key the proxy uses.
              GetChannel().CommentsRemove(this.OID, (int)args.Key);
              scope.Commit();
            }
            return newVersion;
        }
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
              // One call clears every comment of this station on the service side, identified only
              // by OID.
              GetChannel().CommentsClear(this.OID);
              scope.Commit();
            }
            return newVersion;
        }

        // event handling
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            // The added item is first checked against this session by
            // ValidateObjectSessionInstances. Its OID is then sent to the service, so the link
            // must already have a usable OID.
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // check if the object to add is from the same session instance
                ValidateObjectSessionInstances(args.Item);

                GetChannel().ExternalLinksAdd(this.OID, ((ExternalLink)args.Item).OID);
                scope.Commit();
            }
            return newVersion;
        }

        // event handling
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The service is told a position, not an OID. The position is looked up in the
                // current ExternalLinks, so this relies on the event firing while the item is
                // still in the list.
                GetChannel().ExternalLinksRemove(this.OID, this.ExternalLinks.IndexOf((ExternalLink)args.Item));
                scope.Commit();
            }
            return newVersion;
        }

        // event handling
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(this.OID);
                scope.Commit();
            }
            return newVersion;
        }

        // event handling
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Both positions are passed through unchanged from the event arguments.
                GetChannel().ExternalLinksSwap(this.OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return newVersion;
        }

        // event handling
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int newVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Source and target positions are forwarded as given. Any adjustment for the
                // shifted list is left to the service.
                GetChannel().ExternalLinksMove(this.OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return newVersion;
        }

        #region properties

        /// <summary>
        /// The setter pattern here is shared by every property below. Skip equal values, open a
        /// TransactionScope, retry the service call while the session is alive, then record the old
        /// value for rollback and store the new one.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("If true, this property indicates the referenced station can scan component barcodes.  Default: False.")]
        [PropertyStereoType(PropertyType.Primitive)]      
        [Model(true)]
        public bool CanScanComponentBarcodes
        {
            get
            {
                return _fieldCanScanComponentBarcodes;
            }
            set
            {
              // An equal value returns at once, so no service call, no transaction and no rollback
              // entry happen.
              if (this._fieldCanScanComponentBarcodes.Equals(value)) return;
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                // Check if the service is alive
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                  try
                  {
                    // Only proceed if the current Siplace Session is alive
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                      // The service call comes first. If it throws, neither the rollback record
                      // nor the field has changed yet.
                      GetChannel().set_CanScanComponentBarcodes(this.OID, value);
                      // Rollback receives the old field value, which is why this line must run
                      // before the assignment below.
                      RollbackManager.Set(this._fieldCanScanComponentBarcodes, PropertyId.Station_CanScanComponentBarcodes, this);
                      this._fieldCanScanComponentBarcodes = value;
                      SessionInstance.IsServiceAlive = true; //If we came here, the service is considered alive!
                      break;
                    }
                  }
                  catch (CommunicationException ex)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                  }
                  catch (SocketException socketEx)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, socketEx, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                    Logger.DoLog("Station:bool CanScanComponentBarcodes: Got exception!", Logger.LogLevel.Exception, ex);
                    throw;
                  }
                }
                // Commit runs whether the loop ended by break or by reaching
                // MaxNumberOfRetryAttempts. In the second case the field still holds its old
                // value.
                scope.Commit();
              }
            }
        }

        /// <summary>
        /// Same pattern as CanScanComponentBarcodes, with its own service setter and PropertyId.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("True indicates the placement machine can read PCB barcodes.")]
        [PropertyStereoType(PropertyType.Primitive)]      
        [Model(true)]
        public bool HasPCBBarcodeReadingSystem
        {
            get
            {
                return _fieldHasPCBBarcodeReadingSystem;
            }
            set
            {
              // The equality check uses bool.Equals, so a repeated true or false is a no-op.
              if (this._fieldHasPCBBarcodeReadingSystem.Equals(value)) return;
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                // Check if the service is alive
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                  try
                  {
                    // Only proceed if the current Siplace Session is alive
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                      GetChannel().set_HasPCBBarcodeReadingSystem(this.OID, value);
                      RollbackManager.Set(this._fieldHasPCBBarcodeReadingSystem, PropertyId.Station_HasPCBBarcodeReadingSystem, this);
                      this._fieldHasPCBBarcodeReadingSystem = value;
                      SessionInstance.IsServiceAlive = true; //If we came here, the service is considered alive!
                      break;
                    }
                  }
                  catch (CommunicationException ex)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                  }
                  catch (SocketException socketEx)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, socketEx, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                    Logger.DoLog("Station:bool HasPCBBarcodeReadingSystem: Got exception!", Logger.LogLevel.Exception, ex);
                    throw;
                  }
                }
                scope.Commit();
              }
            }
        }

        /// <summary>
        /// Same setter pattern for a double offset. The range limits in the documentation attribute
        /// are not checked here.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [PropertyStereoType(PropertyType.Primitive)]      
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public double OffsetX
        {
            get
            {
                return _fieldOffsetX;
            }
            set
            {
              // double.Equals treats 0.0 and -0.0 as equal and NaN as equal to NaN, so either case
              // returns without a service call.
              if (this._fieldOffsetX.Equals(value)) return;
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                // Check if the service is alive
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                  try
                  {
                    // Only proceed if the current Siplace Session is alive
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                      GetChannel().set_OffsetX(this.OID, (double)value);
                      // As in every setter here, the old offset is recorded only after the service
                      // accepted the new one.
                      RollbackManager.Set(this._fieldOffsetX, PropertyId.Station_OffsetX, this);
                      this._fieldOffsetX = value;
                      SessionInstance.IsServiceAlive = true; //If we came here, the service is considered alive!
                      break;
                    }
                  }
                  catch (CommunicationException ex)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                  }
                  catch (SocketException socketEx)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, socketEx, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                    Logger.DoLog("Station:double OffsetX: Got exception!", Logger.LogLevel.Exception, ex);
                    throw;
                  }
                }
                scope.Commit();
              }
            }
        }

        /// <summary>
        /// Same pattern as OffsetX, for the Y offset.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
        [PropertyStereoType(PropertyType.Primitive)]      
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public double OffsetY
        {
            get
            {
                return _fieldOffsetY;
            }
            set
            {
              // Same double.Equals short-circuit as OffsetX.
              if (this._fieldOffsetY.Equals(value)) return;
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                // Check if the service is alive
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                  try
                  {
                    // Only proceed if the current Siplace Session is alive
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                      GetChannel().set_OffsetY(this.OID, (double)value);
                      // The rollback entry uses PropertyId.Station_OffsetY, so it is kept apart
                      // from the X and Z entries.
                      RollbackManager.Set(this._fieldOffsetY, PropertyId.Station_OffsetY, this);
                      this._fieldOffsetY = value;
                      SessionInstance.IsServiceAlive = true; //If we came here, the service is considered alive!
                      break;
                    }
                  }
                  catch (CommunicationException ex)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                  }
                  catch (SocketException socketEx)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, socketEx, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                    Logger.DoLog("Station:double OffsetY: Got exception!", Logger.LogLevel.Exception, ex);
                    throw;
                  }
                }
                scope.Commit();
              }
            }
        }

        /// <summary>
        /// Same pattern as OffsetX, for the Z offset. Its documentation gives no range.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Offset Z vector relative to the parent object.  Default: 0.0 mm")]
        [PropertyStereoType(PropertyType.Primitive)]      
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public double OffsetZ
        {
            get
            {
                return _fieldOffsetZ;
            }
            set
            {
              // Same double.Equals short-circuit as the other offsets.
              if (this._fieldOffsetZ.Equals(value)) return;
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                // Check if the service is alive
                int retryCount = 0;
                while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                  try
                  {
                    // Only proceed if the current Siplace Session is alive
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                      GetChannel().set_OffsetZ(this.OID, (double)value);
                      RollbackManager.Set(this._fieldOffsetZ, PropertyId.Station_OffsetZ, this);
                      this._fieldOffsetZ = value;
                      SessionInstance.IsServiceAlive = true; //If we came here, the service is considered alive!
                      break;
                    }
                  }
                  catch (CommunicationException ex)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                  }
                  catch (SocketException socketEx)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, socketEx, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                    Logger.DoLog("Station:double OffsetZ: Got exception!", Logger.LogLevel.Exception, ex);
                    throw;
                  }
                }
                // As in the other setters, this commit runs even when every retry was used up.
                scope.Commit();
              }
            }
        }
        #endregion
    }
}
