/*
 * Client-side proxy for a server-held set of alternative component shapes: it mirrors a selection
 * mode, a use-alternatives flag and a dictionary from component shapes to alternative shape
 * descriptions, and sends its changes to a service channel looked up per session. The
 * server-backed constructors, Reload and LoadDataFromBase all pass incoming data to LoadData,
 * while server notifications arrive through the Process...Notification methods and write fields
 * directly. Property setters and public operations share one pattern: a TransactionScope around a
 * bounded retry loop that checks liveness, calls the channel, marks the service alive and breaks.
 * Edits made through the dictionary raise events that three private handlers turn into add, remove
 * and clear calls. The Find and GetChild methods walk this object and its dictionary by OID.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Resources;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Cluster of alternative shape decription objects.
    /// </summary>
    [Serializable]
    public sealed class AlternativeComponentShapeDefinitions : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Contains all alternative component shapes.
        /// </summary>
        private DictionaryProxy<ComponentShape, AlternativeComponentShapeDescription> _fieldAlternativeComponentShapes;

        /// <summary>
        /// Reset the SessionAckquired flag and update the static cache.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session is rebound before anything else because the cache registration just
            // below reads _session, and the object has just come out of serialization rather than
            // from a constructor.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects go into the static non-server cache, keyed by OID; if _session
            // is null the registration is skipped, but parents are still restored below.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parents are restored last, after the session and cache entries are in place.
            SetParentsAfterDeserialization();
        }


        /// <summary>
        /// Defines how an alternative component shape is selected for this component shape.
        /// </summary>
        private AlternativeComponentShapeSelector _fieldAlternativeSelectionMode = AlternativeComponentShapeSelector.VisionSystem;

        /// <summary>
        /// Enables/Disables the usage of alternative component shapes for the component.
        /// </summary>
        private bool _fieldUseAlternatives = false;

        /// <summary>
        /// Constructor that retrieves a complete object graph from the server.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponentShapeDefinitions(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AlternativeComponentShapeDefinitions()
            : base()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions()");
            }

            // We need to retry if the SOAP service is unavailable.
            for (int i = 0;
                 i < SessionInstance.MaxNumberOfRetryAttempts;
                 ++i)
            {
                // Each pass either probes liveness or makes the Create call. The counter i is
                // passed by reference to both helper methods, so the number of remaining passes
                // depends on them as well as on MaxNumberOfRetryAttempts. If every pass ends in a
                // handled communication or socket error, the loop just ends and LoadData has not
                // run, leaving the dictionary null.
                try
                {
                    // The Create call is made only when the session reports the service alive or
                    // is still initializing; a session that is neither spends the pass on
                    // ForceCheckAlive instead.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Create returns the data of a newly created server object, and LoadData
                        // turns it into this proxy's OID, fields and dictionary; IsServiceAlive is
                        // set only after both succeed, and break ends the retries.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any other exception type is logged as critical and rethrown, ending the loop
                    // at once with no further attempts.
                    Logger.DoLog("AlternativeComponentShapeDefinitions(): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructor that retrieves a complete object graph from the server.
        /// </summary>
        public AlternativeComponentShapeDefinitions(Session session)
            : base(session)
        {
            // Same flow as the parameterless constructor, but base receives the given session, so
            // SessionInstance, the retry limit and every GetChannel call resolve against that
            // session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions()");
            }

            // We need to retry if the SOAP service is unavailable.
            for (int i = 0;
                 i < SessionInstance.MaxNumberOfRetryAttempts;
                 ++i)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // A successful Create plus LoadData marks the session alive and stops
                        // retrying; a failure inside LoadData that is not a communication or
                        // socket error is logged and rethrown below.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions(ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }



        /// <summary>
        /// Internal constructor that loads a complete object graph from the given data/hierarchy.
        /// </summary>
        internal AlternativeComponentShapeDefinitions(Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions data, IObject parent, Session session)
            : base(session)
        {
            // This overload passes true to SetParent where the other internal constructors pass
            // false, and it leaves _aid untouched.
            SetParent(parent, true);

            // No channel call is made: LoadData applies data the caller already holds, building
            // the dictionary from its entries.
            LoadData(data);
            // Registration with the parent's sub-object cache comes after LoadData, once SetOid
            // has given this object its OID.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Internal constructor that loads a complete object graph from the given data/hierarchy.
        /// </summary>
        internal AlternativeComponentShapeDefinitions(Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Unlike the overload above, SetParent gets false here, and the association id is kept
            // for later OnUpdatedAssociation calls.
            SetParent(parent, false);

            LoadData(data);
            // _aid is assigned after LoadData; it is the value OnUpdatedAssociation later sends to
            // the service as an int.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Contructor for a create notification
        /// </summary>
        internal AlternativeComponentShapeDefinitions(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);

            // The object type is set before any update notification is replayed, so it is in place
            // when packets are applied.
            UpdateObjectType(ObjectType.AlternativeComponentShapeDefinitions);

            // A create notification may carry no initial update; then both fields keep their
            // declared defaults, VisionSystem and false.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The dictionary is built empty; its entries arrive through later create notifications
            // that ProcessCreateNotification routes to it under the same association id.
            List<bool> list = new List<bool>();
            list.Add(false);
            _fieldAlternativeComponentShapes = new DictionaryProxy<ComponentShape, AlternativeComponentShapeDescription>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDefinitions_m_spAlternativeComponentShapes, false, list);
            // With the three handlers attached, later edits made through the dictionary are sent
            // to the channel as add, remove and clear calls.
            _fieldAlternativeComponentShapes.DictionaryAdding += new DictionaryChangeEvent(OnAlternativeComponentShapesAdding);
            _fieldAlternativeComponentShapes.DictionaryRemoving += new DictionaryChangeEvent(OnAlternativeComponentShapesRemoving);
            _fieldAlternativeComponentShapes.DictionaryClearing += new DictionaryChangeEvent(OnAlternativeComponentShapesClearing);
            // IsLoaded is set without LoadData having run; if this object is a resource object, a
            // later LoadData returns at its first check and applies nothing.
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Constructor for an object when instantiated by a type converter
        /// </summary>
        internal AlternativeComponentShapeDefinitions(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);

            // No channel call and no data here: the object starts with default field values and an
            // empty, event-wired dictionary and is marked loaded at once.
            UpdateObjectType(ObjectType.AlternativeComponentShapeDefinitions);
            List<bool> list = new List<bool>();
            list.Add(false);
            _fieldAlternativeComponentShapes = new DictionaryProxy<ComponentShape, AlternativeComponentShapeDescription>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDefinitions_m_spAlternativeComponentShapes, false, list);
            _fieldAlternativeComponentShapes.DictionaryAdding += new DictionaryChangeEvent(OnAlternativeComponentShapesAdding);
            _fieldAlternativeComponentShapes.DictionaryRemoving += new DictionaryChangeEvent(OnAlternativeComponentShapesRemoving);
            _fieldAlternativeComponentShapes.DictionaryClearing += new DictionaryChangeEvent(OnAlternativeComponentShapesClearing);
            // The association id is stored before the object is registered with the parent,
            // matching the data-based constructor that also takes an aid.
            _aid = aid;
            IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Callers pass the base data type; the as-cast yields null for null or for data of
            // another concrete type, and such data is silently ignored.
            Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions obj = data as Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions;
            if (obj != null)
            {
                LoadData(obj);
            }
        }

        /// <summary>
        /// Method to load data
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions data)
        {
            // The lock on LockObject keeps two LoadData calls on this object from interleaving
            // their writes to the OID, the fields and the dictionary.
            lock (LockObject)
            {
                // Resource objects load once: after a complete first load, further data is
                // dropped, including data fetched by Reload.
                if (IsLoaded && IsResourceObject) return;

                Logger.DoLog("Loading AlternativeComponentShapeDefinitions with OID: {0}", data.OID);
                // IsLoaded stays false for the whole load; if anything below throws, it is not set
                // back to true.
                IsLoaded = false;
                // Negative OIDs are mapped through SessionInstance.MapOids when an entry exists,
                // and the incoming data object itself is overwritten. Example: with MapOids
                // holding -3 mapped to 417, data.OID becomes 417 and SetOid receives 417; with no
                // entry for -3, the object keeps -3.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                // The selection mode arrives as an int and is cast to the enum; UseAlternatives is
                // copied as is. Both overwrite local values without going through the setters, so
                // no channel call or rollback record is made.
                _fieldAlternativeSelectionMode = (AlternativeComponentShapeSelector)data.AlternativeSelectionMode_Int;
                _fieldUseAlternatives = data.UseAlternatives;
                // The object is entered in the newly-created non-server cache under the OID just
                // set, before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // The first load builds the dictionary; later loads merge into the existing one,
                // so the same dictionary instance survives reloads.
                if (_fieldAlternativeComponentShapes == null)
                {
                    List<bool> list = new List<bool>();
                    list.Add(false);
                    // A resource object gets a dictionary with no association id and no change
                    // handlers, so edits through it are not forwarded by this class; other objects
                    // get the association id and all three handlers.
                    if (IsResourceObject)
                    {
                        _fieldAlternativeComponentShapes = new DictionaryProxy<ComponentShape, AlternativeComponentShapeDescription>(SessionInstance, this, false, list);
                    }
                    else
                    {
                        _fieldAlternativeComponentShapes = new DictionaryProxy<ComponentShape, AlternativeComponentShapeDescription>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDefinitions_m_spAlternativeComponentShapes, false, list);
                        _fieldAlternativeComponentShapes.DictionaryAdding += new DictionaryChangeEvent(OnAlternativeComponentShapesAdding);
                        _fieldAlternativeComponentShapes.DictionaryRemoving += new DictionaryChangeEvent(OnAlternativeComponentShapesRemoving);
                        _fieldAlternativeComponentShapes.DictionaryClearing += new DictionaryChangeEvent(OnAlternativeComponentShapesClearing);
                    }
                    // On a first load a null incoming dictionary leaves the new dictionary empty.
                    if (data.AlternativeComponentShapes != null)
                    {
                        foreach (KeyValuePair<Contracts.Data.Business.Objects.ComponentShape, Contracts.Data.Business.Objects.AlternativeComponentShapeDescription> keyValue in data.AlternativeComponentShapes)
                        {
                            // Each key is resolved through ObjectInstanceHelper as a server
                            // object; each value as a non-server object tied to this dictionary
                            // and the alternative-shapes association id.
                            ComponentShape localKey = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(SessionInstance, keyValue.Key);
                            AlternativeComponentShapeDescription localValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AlternativeComponentShapeDescription, AlternativeComponentShapeDescription>(SessionInstance, keyValue.Value, _fieldAlternativeComponentShapes, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDefinitions_m_spAlternativeComponentShapes);
                            _fieldAlternativeComponentShapes.AddInternal(localKey, localValue);
                        }
                    }
                }
                else
                {
                    // The merge only adds keys missing locally; an existing key keeps its current
                    // value even when the incoming value differs, though GetOrCreateNonserver
                    // still runs for it. Example: local {A→x}, incoming {A→y, B→z}: B→z is added,
                    // A→x stays, then the keys GetItemsToBeRemoved listed are removed.
                    if (data.AlternativeComponentShapes != null)
                    {
                        //
                        // Temp for item collection for delayed iterator modification exception
                        //
                        List<ComponentShape> deleteItemCollection = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.ComponentShape, Contracts.Data.Business.Objects.AlternativeComponentShapeDescription, ComponentShape, AlternativeComponentShapeDescription>(ref _fieldAlternativeComponentShapes, data.AlternativeComponentShapes);
                        foreach (KeyValuePair<Contracts.Data.Business.Objects.ComponentShape, Contracts.Data.Business.Objects.AlternativeComponentShapeDescription> keyValue in data.AlternativeComponentShapes)
                        {
                            Contracts.Data.Business.Objects.ComponentShape localKey = keyValue.Key;
                            ComponentShape localKey2 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(SessionInstance, localKey);
                            Contracts.Data.Business.Objects.AlternativeComponentShapeDescription localValue = keyValue.Value;
                            AlternativeComponentShapeDescription localValue2 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AlternativeComponentShapeDescription, AlternativeComponentShapeDescription>(SessionInstance, localValue, _fieldAlternativeComponentShapes, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDefinitions_m_spAlternativeComponentShapes);
                            // ContainsKey compares against resolved proxy keys, so an incoming key
                            // matches when ObjectInstanceHelper returns the same instance that is
                            // already in the dictionary.
                            if (!_fieldAlternativeComponentShapes.ContainsKey(localKey2))
                            {
                                _fieldAlternativeComponentShapes.AddInternal(localKey2, localValue2);
                            }
                        }
                        //
                        // Remove obsolete items from association dictionary
                        //
                        foreach (ComponentShape item in deleteItemCollection)
                        {
                            // Removals run only after the add loop has finished iterating the
                            // incoming dictionary; the removal list was computed before any
                            // additions.
                            _fieldAlternativeComponentShapes.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        // On a later load, a null incoming dictionary means the local dictionary
                        // is emptied.
                        _fieldAlternativeComponentShapes.ClearInternal();
                    }
                }
                // Resource objects also go into the static non-server cache, the same registration
                // made after deserialization.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }


                UpdateObjectType(ObjectType.AlternativeComponentShapeDefinitions);

                // OnLoadDataComplete receives the raw data once every field and dictionary entry
                // is in place; IsLoaded turns true only after it returns.
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Refreshes an object from the SOAP service by passing OID and type
        /// info and getting a DataObject back to populate the object with.
        /// </summary>
        public override void Reload()
        {
            // Reload shares the retry pattern but runs without a TransactionScope of its own;
            // callers such as AddSelectionRule call it from inside theirs.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions.Reload()");
            }
            // We need to retry if the underlying nettcpbinding reports
            // that the port has been shut down. This can happen if
            // the adapter is restarted. When this happens we need 
            // to create a new channel and use this instead.
            for (int i = 0;
                 i < SessionInstance.MaxNumberOfRetryAttempts;
                 ++i)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The channel returns fresh data for this object's OID, ParentId and
                        // ServerObjectId; LoadData then merges it into the existing dictionary
                        // rather than replacing it, and ignores it for a loaded resource object.
                        Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions.Reload(): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Add another ComponentShape to this collection
        /// by calling the proxy service
        /// </summary>
        private int OnAlternativeComponentShapesAdding(object sender, DictionaryChangeArgs args)
        {
            // updateVersion is never changed, so each of these handlers returns -1; none of them
            // has a retry loop.
            int updateVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Key and value are both checked against this object's session before the channel
                // call; the remove and clear handlers make no such check.
                ValidateObjectSessionInstances(args.Key);
                ValidateObjectSessionInstances(args.Value);
                // Only OIDs reach the service; the casts throw InvalidCastException if the event
                // carries other types.
                GetChannel().AlternativeComponentShapesAdd(OID, ParentId, ServerObjectId, ((ComponentShape)args.Key).OID, ((AlternativeComponentShapeDescription)args.Value).OID);


                // If the channel call throws, Commit is skipped, the scope is disposed uncommitted
                // and the exception propagates out of the handler.
                scope.Commit();
            }

            return updateVersion;
        }

        /// <summary>
        /// Remove ComponentShape from this collection
        /// by calling the proxy service
        /// </summary>
        private int OnAlternativeComponentShapesRemoving(object sender, DictionaryChangeArgs args)
        {
            int updateVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Removal sends only the key's OID; the value in args is neither validated nor
                // sent.
                GetChannel().AlternativeComponentShapesRemove(OID, ParentId, ServerObjectId, ((ComponentShape)args.Key).OID);

                scope.Commit();
            }

            return updateVersion;
        }

        /// <summary>
        /// Clear ComponentShape from this collection
        /// by calling the proxy service
        /// </summary>
        private int OnAlternativeComponentShapesClearing(object sender, DictionaryChangeArgs args)
        {
            int updateVersion = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Clear carries only this object's identifiers; no key or value is read from args.
                GetChannel().AlternativeComponentShapesClear(OID, ParentId, ServerObjectId);


                scope.Commit();
            }

            return updateVersion;
        }


        /// <summary>
        /// Defines how an alternative component shape is selected for this component shape.
        /// </summary>
        [System.ComponentModel.DefaultValue(AlternativeComponentShapeSelector.VisionSystem)]
        [Documentation("Defines how an alternative component shape is selected for this component shape.")]
        [Model(true)]
        public AlternativeComponentShapeSelector AlternativeSelectionMode
        {
            get
            {
                return _fieldAlternativeSelectionMode;
            }
            set
            {
                // Setting the current value returns before any scope or channel call is made.
                if (_fieldAlternativeSelectionMode.Equals(value)) return;
                // The scope wraps the whole retry loop and commits after it, including when the
                // loop ends without a successful call.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Order matters: the channel is called first, then the old value
                                // is recorded with RollbackManager, then the field changes. If the
                                // channel call throws, neither the rollback record nor the field
                                // is touched.
                                GetChannel().set_AlternativeSelectionMode_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldAlternativeSelectionMode, PropertyId.AlternativeComponentShapeDefinitions_AlternativeSelectionMode, this);
                                _fieldAlternativeSelectionMode = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // A non-communication failure is logged and rethrown, which leaves the
                            // scope without reaching Commit.
                            Logger.DoLog("AlternativeComponentShapeDefinitions:ProxyBizTypes.AlternativeComponentShapeSelector AlternativeSelectionMode: Got exception!", Logger.LogLevel.Critical, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Contains all alternative component shapes.
        /// </summary>
        [Documentation("Contains all alternative component shapes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("ComponentShape", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.ServerObject)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("AlternativeComponentShapeDescription", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public DictionaryProxy<ComponentShape, AlternativeComponentShapeDescription> AlternativeComponentShapes
        {
            get
            {
                // Returns the live dictionary itself; it is null only when no load or internal
                // constructor built it, which is why the search methods check for null.
                return _fieldAlternativeComponentShapes;
            }
        }

        /// <summary>
        /// Enables/Disables the usage of alternative component shapes for the component.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Documentation("Enables/Disables the usage of alternative component shapes for the component.")]
        [Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public bool UseAlternatives
        {
            get
            {
                return _fieldUseAlternatives;
            }
            set
            {
                // As with the selection mode, an unchanged value returns at once with no service
                // call.
                if (_fieldUseAlternatives.Equals(value)) return;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // Same ordering as the selection mode setter: service first, then
                                // the rollback record of the old value, then the local field.
                                GetChannel().set_UseAlternatives(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldUseAlternatives, PropertyId.AlternativeComponentShapeDefinitions_UseAlternatives, this);
                                _fieldUseAlternatives = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("AlternativeComponentShapeDefinitions:bool UseAlternatives: Got exception!", Logger.LogLevel.Critical, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// add an existing alternative shape to this description
        ///
        /// </summary>
        public bool AddAlternative(ComponentShape shapeToAdd)
        {
            try
            {
                // A null shape is sent as a null OID; nothing here rejects it.
                int? m_shapeToAdd = shapeToAdd != null ? shapeToAdd.OID : (int?)null;
                //
                // The method to call on the proxy object
                //
                bool __proxyReturnValue = false;
                // The result starts as false, and that is what the caller gets if the retry loop
                // ends without a successful call.
                bool ___returnValueLocal = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The boolean reply from the service is the method's result; the
                                // local dictionary is not edited here.
                                ___returnValueLocal = GetChannel().AddAlternative(OID, ParentId, ServerObjectId, m_shapeToAdd);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }
                    __proxyReturnValue = ___returnValueLocal;

                    scope.Commit();
                }

                // The business-rule check runs after the scope has committed, calls
                // BusinessRuleReload to refresh this object, and passes the service's result
                // through unchanged.
                __proxyReturnValue = OnAddAlternativeBusinessRuleCheck(__proxyReturnValue, shapeToAdd);

                return __proxyReturnValue;
            }
            catch (Exception ex)
            {
                // This outer catch also receives exceptions from the retry loop that are not
                // communication or socket errors, since the loop has no general catch; they skip
                // Commit, are logged and rethrown.
                Logger.DoLog("AlternativeComponentShapeDefinitions.AddAlternative(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Add another alternative description with the indicated selection key
        /// </summary>
        public bool AddAlternative(ComponentShape shapeToAdd, AlternativeSelectionKeyTag tag, string value)
        {
            try
            {
                int? m_shapeToAdd = shapeToAdd != null ? shapeToAdd.OID : (int?)null;
                // The tag is sent as its int value and the string exactly as given, null included.
                int m_tag = (int)tag;
                string m_value = value;
                //
                // The method to call on the proxy object
                //
                bool __proxyReturnValue = false;
                bool ___returnValueLocal = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The channel method differs from the one-argument overload,
                                // taking the shape OID, tag and value together.
                                ___returnValueLocal = GetChannel().AddAlternative2_Int(OID, ParentId, ServerObjectId, m_shapeToAdd, m_tag, m_value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }
                    __proxyReturnValue = ___returnValueLocal;

                    scope.Commit();
                }

                // The same BusinessRuleReload follows as for the one-argument overload, with all
                // arguments passed along but not read.
                __proxyReturnValue = OnAddAlternative2_IntBusinessRuleCheck(__proxyReturnValue, shapeToAdd, tag, value);

                return __proxyReturnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.AddAlternative2_Int(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// remove a given alternative shape from this description
        ///
        /// </summary>
        public bool RemoveAlternative(ComponentShape shapeToRemove)
        {
            try
            {
                // A null shape goes to the service as a null OID, as in AddAlternative.
                int? m_shapeToRemove = shapeToRemove != null ? shapeToRemove.OID : (int?)null;
                //
                // The method to call on the proxy object
                //
                bool __proxyReturnValue = false;
                bool ___returnValueLocal = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The service's boolean reply is the result; local state changes
                                // only through the reload that follows the commit.
                                ___returnValueLocal = GetChannel().RemoveAlternative(OID, ParentId, ServerObjectId, m_shapeToRemove);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }
                    __proxyReturnValue = ___returnValueLocal;

                    scope.Commit();
                }

                // Again the check reloads this object after the commit and returns the service's
                // result untouched.
                __proxyReturnValue = OnRemoveAlternativeBusinessRuleCheck(__proxyReturnValue, shapeToRemove);

                return __proxyReturnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.RemoveAlternative(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Add a new selection rule and returns a new selection rule 3 or null/NULL when the rule already exists
        /// </summary>
        public AlternativeComponentShapeSelectionRule AddSelectionRule(ComponentShape shapeTarget, AlternativeSelectionKeyTag tag, string value)
        {
            try
            {
                // The target shape is sent as a nullable OID and the tag as its int value.
                int? m_shapeTarget = shapeTarget != null ? shapeTarget.OID : (int?)null;
                int m_tag = (int)tag;
                string m_value = value;
                //
                // The method to call on the proxy object
                //
                AlternativeComponentShapeSelectionRule __returnValue = null;
                Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule ___returnValueLocal = null;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The service returns rule data, or null, instead of a boolean.
                                ___returnValueLocal = GetChannel().AddSelectionRule_Int(OID, ParentId, ServerObjectId, m_shapeTarget, m_tag, m_value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }
                    //
                    // Update data
                    //
                    this.Reload();
                    // 
                    // Create type AlternativeComponentShapeSelectionRule and 
                    // return object if return value is not null
                    //
                    if (___returnValueLocal != null) {
                        // Reload has already run inside this scope by this point, even when the
                        // loop made no successful call; then, only when the service returned rule
                        // data, it is wrapped as a non-server object with this as its parent. A
                        // null reply leaves __returnValue null.
                        __returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AlternativeComponentShapeSelectionRule, AlternativeComponentShapeSelectionRule>(SessionInstance, ___returnValueLocal, this, true);
                    }

                    scope.Commit();
                }

                // Unlike the other operations, this check does not call BusinessRuleReload; Reload
                // already ran inside the scope.
                __returnValue = OnAddSelectionRule_IntBusinessRuleCheck(__returnValue, shapeTarget, tag, value);

                return __returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.AddSelectionRule_Int(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Remove a selection rule
        /// </summary>
        public bool RemoveSelectionRule(ComponentShape shape, AlternativeSelectionKeyTag tag)
        {
            try
            {
                // The shape goes as a nullable OID and the tag as its int value; no string key is
                // sent for removal.
                int? m_shape = shape != null ? shape.OID : (int?)null;
                int m_tag = (int)tag;
                //
                // The method to call on the proxy object
                //
                bool __proxyReturnValue = false;
                bool ___returnValueLocal = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The boolean reply comes from the service alone; local state is
                                // refreshed by the check below.
                                ___returnValueLocal = GetChannel().RemoveSelectionRule_Int(OID, ParentId, ServerObjectId, m_shape, m_tag);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }
                    __proxyReturnValue = ___returnValueLocal;

                    scope.Commit();
                }

                // BusinessRuleReload runs after the commit, and the service's result is returned
                // as is.
                __proxyReturnValue = OnRemoveSelectionRule_IntBusinessRuleCheck(__proxyReturnValue, shape, tag);

                return __proxyReturnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.RemoveSelectionRule_Int(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Check if there already exists a selectionrule with the indicated key and selectionkey
        /// </summary>
        public bool CheckIfNewSelectionRuleIsUnique(AlternativeSelectionKeyTag tag, string value, out ComponentShape compShape)
        {
            try
            {
                int m_tag = (int)tag;
                string m_value = value;
                Contracts.Data.Business.Objects.ComponentShape m_compShape = null;
                // compShape is set to null up front so the out parameter is assigned on every
                // normal return, whatever the retry loop does.
                compShape = null;
                //
                // The method to call on the proxy object
                //
                bool __proxyReturnValue = false;
                bool ___returnValueLocal = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // We need to retry if the underlying nettcpbinding reports
                    // that the port has been shut down. This can happen if
                    // the adapter is restarted. When this happens we need 
                    // to create a new channel and use this instead.
                    for (int i = 0;
                         i < SessionInstance.MaxNumberOfRetryAttempts;
                         ++i)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The service fills m_compShape through its own out parameter
                                // alongside the boolean reply.
                                ___returnValueLocal = GetChannel().CheckIfNewSelectionRuleIsUnique_Int(OID, ParentId, ServerObjectId, m_tag, m_value, out m_compShape);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                    }
                    // The contract shape is converted into a server-object proxy after the loop
                    // whether or not a call succeeded; m_compShape is still null if none did.
                    compShape = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.ComponentShape, ComponentShape>(SessionInstance, m_compShape);
                    __proxyReturnValue = ___returnValueLocal;

                    scope.Commit();
                }

                // No business-rule check or reload follows here, so this object's local state is
                // not refreshed.
                return __proxyReturnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.CheckIfNewSelectionRuleIsUnique_Int(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// When the parent has been updated then some association ids
        /// must be pushed to the server again.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions.OnUpdatedAssociation()");
            }
            // We need to retry if the underlying nettcpbinding reports
            // that the port has been shut down. This can happen if
            // the adapter is restarted. When this happens we need 
            // to create a new channel and use this instead.
            for (int i = 0;
                 i < SessionInstance.MaxNumberOfRetryAttempts;
                 ++i)
            {
                try
                {
                    // Like the other calls, the association update waits for a live or
                    // initializing session before reaching the channel.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // _aid goes to the service as its int value; it holds whatever the
                        // aid-taking constructors or the base class assigned.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        private IAlternativeComponentShapeDefinitions GetChannel()
        {
            // The channel is looked up from SessionManager by interface name for the current
            // session on every call, and each retry pass calls this again, so each attempt uses
            // whatever channel the manager holds at that moment.
            return SessionManager.GetChannel<IAlternativeComponentShapeDefinitions>("IAlternativeComponentShapeDefinitions", SessionInstance);
        }

        /// <summary>
        /// Integration method to get proxy implementing same interface as implementation
        /// </summary>
        object IProxy.GetProxy()
        {
            // The IProxy result is the same per-session channel this class uses for its own calls.
            return GetChannel();
        }

        /// <summary>
        /// Process CreateNotification recursively
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id picks the target: the alternative-shapes association goes to the
            // dictionary, and any other id goes to the OnCustomProcessCreateNotification hook.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.AlternativeComponentShapeDefinitions_m_spAlternativeComponentShapes:
                    _fieldAlternativeComponentShapes.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Recusively find a Subblock OID from the various different sub object
        /// collections and sparse array and instruct that SubObject to remove
        /// the reference
        /// </summary>
        /// <returns>Indicates whether the Object was found and removed</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The dictionary is asked first; the custom hook is consulted only when the dictionary
            // did not find and remove the OID.
            if (_fieldAlternativeComponentShapes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Process an attribute update notification
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Each packet is applied on its own with its version; fields are written through
            // SetVersionAndUpdate rather than the property setters, so no channel call or
            // TransactionScope is involved. Unknown property ids go to
            // OnCustomProcessUpdateNotification.
            foreach (NotificationUpdatePacket objPacket in notificationUpdate.Packets)
            {
                int version = objPacket.Version;
                PropertyId aid = (PropertyId)objPacket.PropertyId_Int;
                switch (aid)
                {
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.AlternativeComponentShapeDefinitions_AlternativeSelectionMode:
                        // NewValue is cast straight to the property's type; a packet whose value
                        // does not cast throws and stops processing of the remaining packets.
                        SetVersionAndUpdate<AlternativeComponentShapeSelector>(PropertyId.AlternativeComponentShapeDefinitions_AlternativeSelectionMode, version, ref _fieldAlternativeSelectionMode, (AlternativeComponentShapeSelector)objPacket.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.AlternativeComponentShapeDefinitions_UseAlternatives:
                        SetVersionAndUpdate<bool>(PropertyId.AlternativeComponentShapeDefinitions_UseAlternatives, version, ref _fieldUseAlternatives, (bool)objPacket.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(objPacket);
                        break;
                }
            }
        }

        /// <summary>
        /// Finds a specific object within the object hierarchy with the given oid.
        /// Local method to check for local items only within the object, and not
        /// in any children objects
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                // The public method only adds logging around InternalFindObject; the search itself
                // happens there.
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.FindObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // The finally block logs without checking IsDebugEnabled, and when
                // InternalFindObject throws it reports that nothing was found because foundObject
                // is still null.
                if (foundObject != null)
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Finds a specific object within the object hierarchy with the given oid.
        /// Calls the the deep recursive version that also checks sub objects.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                // Only logging is added here; InternalFindObjectDeep does the search.
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.FindObjectDeep(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // As in FindObject, the result is logged unconditionally, and an exception is also
                // logged as not found.
                if (foundObject != null)
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Builds up the hierarchical list of server objects objects
        /// using recursion
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Null is rejected before any logging, so the finally block can always read
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                // Results are added to the caller's dictionary rather than returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.GetChildServerObjects(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // The count logged is the dictionary's total size, including entries the caller
                // added before this call.
                Logger.DoLog("AlternativeComponentShapeDefinitions[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Builds up the hierarchical list of sub objects
        /// using recursion
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Null is rejected first; the list is filled in place by InternalGetChildSubObjects.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.GetChildSubObjects(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Finds a server object within the object hierarchy with the given oid of themselves or their child objects recursively
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                // The search runs in InternalFindServerObject, which never matches this object's
                // own OID.
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.FindServerObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // Found or not, the outcome is logged at default level, and an exception is logged
                // as not found.
                if (foundObject != null)
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("AlternativeComponentShapeDefinitions[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Find out whether an oid is referenced more than once in a type hierarchy
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bIsReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                // The answer comes from InternalIsReferencedInHierarchy, which returns true on a
                // single match.
                bIsReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // The result is logged in the finally block, so it appears as false when the inner
                // call threw.
                Logger.DoLog("AlternativeComponentShapeDefinitions[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
            }
            return bIsReferenced;
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first UndoProperty of the operation is read; further entries are ignored
            // here.
            UndoProperty uProp = operation[0];
            PropertyId prop = uProp.Id;
            object orig = uProp.Value;
            switch (prop)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.AlternativeComponentShapeDefinitions_AlternativeSelectionMode:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldAlternativeSelectionMode + "] Orig Value = [" + orig + "].", "Undo");
                    // The field and the stored value are swapped: the original goes into the field
                    // and the replaced value goes back into the operation, so applying it again
                    // restores the state before the undo. Example: field true, stored false gives
                    // field false, stored true. No channel call is made.
                    AlternativeComponentShapeSelector _localAlternativeSelectionMode = (AlternativeComponentShapeSelector)_fieldAlternativeSelectionMode;
                    _fieldAlternativeSelectionMode = (AlternativeComponentShapeSelector)orig;
                    orig = _localAlternativeSelectionMode;
                    break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.AlternativeComponentShapeDefinitions_UseAlternatives:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prop + "] Value ] [" + _fieldUseAlternatives + "] Orig Value = [" + orig + "].", "Undo");
                    bool _localUseAlternatives = (bool)_fieldUseAlternatives;
                    _fieldUseAlternatives = (bool)orig;
                    orig = _localUseAlternatives;
                    break;
                default:
                    // Unknown ids go to OnCustomUndo, whose return becomes the new stored value.
                    orig = OnCustomUndo(prop, orig);
                    break;
            }
            // Writing back is what makes the swap reversible; without it the operation would still
            // hold the value now in the field.
            uProp.Value = orig;
        }

        /// <summary>
        /// Finds a specific object within the object hierarchy with the given oid.
        /// If not found in any child until the last object is reached and null is returned
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Search order: this object's OID, then entries inside the dictionary, then the
                // dictionary's own OID, then the OnInternalFindObject hook; the first match wins.
                if (OID == nOid)
                {
                    return this;
                }
                IObject foundObject = null;
                if (_fieldAlternativeComponentShapes != null)
                {
                    // The cast to InternalIObject reaches the dictionary's internal search; a null
                    // result falls through to the next check.
                    foundObject = ((InternalIObject)_fieldAlternativeComponentShapes).InternalFindObject(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldAlternativeComponentShapes.OID == nOid)
                    {
                        return _fieldAlternativeComponentShapes;
                    }
                }

                foundObject = OnInternalFindObject(nOid);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.InternalFindObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Finds a specific object within the object hierarchy with the given oid.
        /// If not found in the specified level an additional search is performed using the sub-object iteration mechanism.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldAlternativeComponentShapes != null)
                {
                    // Same order as InternalFindObject, but the dictionary is searched with its
                    // deep variant and the fallback hook is OnInternalFindObjectDeep.
                    foundObject = ((InternalIObject)_fieldAlternativeComponentShapes).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldAlternativeComponentShapes.OID == nOid)
                    {
                        return _fieldAlternativeComponentShapes;
                    }
                }

                foundObject = OnInternalFindObjectDeep(nOid);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Finds a server object within the object hierarchy with the given oid of themselves or their child objects recursively.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject = null;
                // This object's own OID is never compared here; only the dictionary and the hook
                // can produce a result.
                if (_fieldAlternativeComponentShapes != null)
                {
                    foundObject = ((InternalIObject)_fieldAlternativeComponentShapes).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }

                foundObject = OnInternalFindServerObject(nServerObjectId);

                return foundObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.InternalFindServerObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Recursively builds up the hierarchical list of server objects objects
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Children are recorded one level deeper; the increment stays local because the
                // int is passed by value. Example: called with 2, the dictionary and the hook both
                // receive 3.
                nHierarchyLevel++;
                // A resource dictionary is skipped, but the hook still runs with the incremented
                // level.
                if (_fieldAlternativeComponentShapes != null && !_fieldAlternativeComponentShapes.IsResourceObject)
                {
                    ((InternalIObject)_fieldAlternativeComponentShapes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Recursively builds up the hierarchical list of sub objects
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, giving parent-first order; resource or
                // named dictionaries are not descended into.
                childObjects.Add(this);
                if (_fieldAlternativeComponentShapes != null && !_fieldAlternativeComponentShapes.IsResourceObject && !_fieldAlternativeComponentShapes.IsNamedObject)
                {
                    ((InternalIObject)_fieldAlternativeComponentShapes).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Find out whether an oid is referenced more than once in a type hierarchy
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Any single match returns true: this object's OID, a hit inside the dictionary,
                // or the dictionary's own OID; otherwise the hook decides.
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldAlternativeComponentShapes != null)
                {
                    if (((InternalIObject)_fieldAlternativeComponentShapes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldAlternativeComponentShapes.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AlternativeComponentShapeDefinitions.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        #region Constructors

        /// <summary>
        /// Constructor that passes in all optional input parameters.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AlternativeComponentShapeDefinitions(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AlternativeComponentShapeDefinitions(AlternativeComponentShapeSelector? objAlternativeSelectionMode, bool? bUseAlternatives)
            : base()
        {
            // This constructor creates a new server object from optional starting values rather
            // than a blank one.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions((DataContractBizTypes.AlternativeComponentShapeSelector)(int)objAlternativeSelectionMode,bUseAlternatives)");
            }

            // We need to retry if the SOAP service is unavailable.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Unlike the plain constructors, the retries here run inside a TransactionScope
                // that commits after the loop, including when no attempt succeeded.
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     ++i)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // A fresh contract object is filled only with the values the caller
                            // supplied; a null argument leaves that member at the contract
                            // object's own default.
                            var initialData = new Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions();
                            if (objAlternativeSelectionMode.HasValue)
                            {
                                initialData.AlternativeSelectionMode_Int = (int)objAlternativeSelectionMode.Value;
                            }
                            if (bUseAlternatives.HasValue)
                            {
                                initialData.UseAlternatives = bUseAlternatives.Value;
                            }
                            // CreateWithInitialData returns the created object's data, which
                            // LoadData applies as on any first load.
                            LoadData(GetChannel().CreateWithInitialData(initialData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("AlternativeComponentShapeDefinitions(ProxyBizTypes.AlternativeComponentShapeSelector? objAlternativeSelectionMode,bool? bUseAlternatives): Got exception!", Logger.LogLevel.Critical, ex);
                        // Rethrowing leaves the scope before Commit, so the scope is disposed
                        // uncommitted.
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Constructor that passes in all optional input parameters.
        /// </summary>
        public AlternativeComponentShapeDefinitions(AlternativeComponentShapeSelector? objAlternativeSelectionMode, bool? bUseAlternatives, Session session)
            : base(session)
        {
            // Same flow as the obsolete overload, but every call resolves through the given
            // session.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting AlternativeComponentShapeDefinitions((DataContractBizTypes.AlternativeComponentShapeSelector)(int)objAlternativeSelectionMode,bUseAlternatives)");
            }

            // We need to retry if the SOAP service is unavailable.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int i = 0;
                     i < SessionInstance.MaxNumberOfRetryAttempts;
                     ++i)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Only the supplied values are copied into the contract object, so
                            // null arguments leave their members unset.
                            var initialData = new Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions();
                            if (objAlternativeSelectionMode.HasValue)
                            {
                                initialData.AlternativeSelectionMode_Int = (int)objAlternativeSelectionMode.Value;
                            }
                            if (bUseAlternatives.HasValue)
                            {
                                initialData.UseAlternatives = bUseAlternatives.Value;
                            }
                            LoadData(GetChannel().CreateWithInitialData(initialData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("AlternativeComponentShapeDefinitions(ProxyBizTypes.AlternativeComponentShapeSelector? objAlternativeSelectionMode,bool? bUseAlternatives, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        #endregion


        private bool OnAddAlternativeBusinessRuleCheck(bool proxyReturn, ComponentShape shapeToAdd)
        {
            // BusinessRuleReload runs after the calling operation has committed its scope; the
            // service's result is returned untouched and the shape argument is not read.
            BusinessRuleReload();
            return proxyReturn;
        }


        private bool OnAddAlternative2_IntBusinessRuleCheck(bool proxyReturn, ComponentShape shapeToAdd, AlternativeSelectionKeyTag tag, string value)
        {
            // Same reload as the one-argument overload; tag and value are passed in but not read.
            BusinessRuleReload();
            return proxyReturn;
        }


        private bool OnRemoveAlternativeBusinessRuleCheck(bool proxyReturn, ComponentShape shapeToRemove)
        {
            // The removed shape is not read; only the reload and the pass-through of the result
            // happen.
            BusinessRuleReload();
            return proxyReturn;
        }


        private AlternativeComponentShapeSelectionRule OnAddSelectionRule_IntBusinessRuleCheck(AlternativeComponentShapeSelectionRule proxyReturn, ComponentShape shapeTarget, AlternativeSelectionKeyTag tag, string value)
        {
            // Returns the rule unchanged and reloads nothing, since AddSelectionRule already
            // called Reload inside its scope.
            return proxyReturn;
        }


        private bool OnRemoveSelectionRule_IntBusinessRuleCheck(bool proxyReturn, ComponentShape shape, AlternativeSelectionKeyTag tag)
        {
            // Reloads this object and returns the service's boolean as is; shape and tag are not
            // read.
            BusinessRuleReload();
            return proxyReturn;
        }
    }
}
