/*
 * Client-side proxy for a server-held object that carries an enumerated type and a link to one
 * group object, which is either a Group or a GroupGrid proxy. Server calls go through GetChannel
 * inside the same retry loop. When the session is flagged as neither alive nor initializing,
 * ReliableChannelHelper.ForceCheckAlive is called; otherwise the call is made, the session is
 * marked alive and the loop breaks. Communication and socket errors go to
 * HandleCommunicationError, and other errors are logged and rethrown. Server data flows through
 * LoadData, while create, update and delete notifications patch the same two fields. Group changes
 * are recorded with RollbackManager and reversed by IUndo, and the Find and GetChild methods walk
 * from this object into the linked group and then to On... hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
// ReSharper disable BaseObjectGetHashCodeCallInGetHashCode
// ReSharper disable ConditionIsAlwaysTrueOrFalse
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable EmptyNamespace
// ReSharper disable ImplicitlyCapturedClosure
// ReSharper disable InconsistentNaming
// ReSharper disable LocalVariableHidesMember
// ReSharper disable LoopCanBeConvertedToQuery
// ReSharper disable MemberCanBeMadeStatic.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable RedundantCast
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantNullableFlagUsage
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantThisQualifier
// ReSharper disable RedundantToStringCall
// ReSharper disable TooManyArguments
// ReSharper disable UnusedMethodReturnValue.Local
// ReSharper disable RedundantCatchClause

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Marked serializable so the formatter can rebuild instances; the IDeserializationCallback
    /// implementation then reattaches the session, the static cache entry and the parent links once
    /// the whole graph has been restored.
    /// </summary>
    [Serializable]

    public sealed class GroupType : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback,IProxy,IUndo
    {
        /// <summary>
        /// The linked group proxy, or null when none is linked. LoadData and
        /// ProcessCreateNotification fill it with a Group or GroupGrid proxy, while the Group
        /// setter and Undo store whatever ObjectBase they are given.
        /// </summary>
        private ObjectBase _fieldGroup;
        /// <summary>
        /// Starts as Group, matching the DefaultValue on Type, until LoadData or an update
        /// notification overwrites it from the integer value the server sends.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType _fieldType = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType.Group;

        

    #region Constructors


        /// <summary>
        /// Creates a new object on the server, seeded with objGroup's OID when one is given, and
        /// loads the returned data into this proxy. No session is passed, so SessionInstance is
        /// whatever the parameterless base constructor leaves in place.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupType(ObjectBase objGroup)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType(objGroup==null?0:objGroup.OID)");
            }

            // Commit is reached only when the loop ends without a rethrow; a rethrown exception
            // leaves the using block with the scope disposed but never committed.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // i counts attempts up to MaxNumberOfRetryAttempts, and ForceCheckAlive and
                // HandleCommunicationError receive it by ref, so they can move the counter. If
                // every attempt ends without a successful call, the loop just finishes and no data
                // is loaded.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            // Only objGroup's OID is copied, into a bare contract ObjectBase; a
                            // null objGroup leaves Group unset in the initial data.
                            var initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupType();
                            if (objGroup != null)
                            {
                                initialData.Group = new Contracts.Data.Architecture.BaseClasses.ObjectBase { OID = objGroup.OID};
                            }

                            LoadData(GetChannel().CreateWithInitialData(initialData));
                            // Setting the flag after a successful call lets later calls on this
                            // session skip ForceCheckAlive and go straight to the channel.
                            SessionInstance.IsServiceAlive = true;
                            break; 
                        }
                    }
                    catch (System.ServiceModel.CommunicationException error)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException error)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                    }
                    catch (Exception error)
                    {
                        Logger.DoLog("GroupType(ProxyArchBase.ObjectBase objGroup): Got exception!", Logger.LogLevel.Error, error);
                        // Errors other than communication and socket errors are not retried: they
                        // are logged and rethrown at once, which also skips the commit below.
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        

        /// <summary>
        /// Same flow as the obsolete overload, but the object is bound to the session passed in, so
        /// GetChannel and the caches all resolve against that session.
        /// </summary>
        public GroupType(ObjectBase objGroup, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType(objGroup==null?0:objGroup.OID)");
            }

            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            var initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GroupType();
                            if (objGroup != null)
                            {
                                initialData.Group = new Contracts.Data.Architecture.BaseClasses.ObjectBase { OID = objGroup.OID};
                            }

                            LoadData(GetChannel().CreateWithInitialData(initialData));
                            SessionInstance.IsServiceAlive = true;
                            break; 
                        }
                    }
                    catch (System.ServiceModel.CommunicationException error)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException error)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                    }
                    catch (Exception error)
                    {
                        Logger.DoLog("GroupType(ProxyArchBase.ObjectBase objGroup, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, error);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        

        /// <summary>
        /// Runs after NewGroupType has reloaded and committed. It stores newVal as the type and the
        /// proxy NewGroupType built as the group, overriding whatever Reload just loaded, so a null
        /// proxyReturn clears the group. RequiresReloadOnRollback then registers this object so the
        /// session reloads it on rollback.
        /// </summary>
        private ObjectBase OnNewGroupType_IntBusinessRuleCheck(ObjectBase proxyReturn, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType newVal)
        {
            _fieldType = newVal;
            _fieldGroup = proxyReturn;
            SessionInstance.RequiresReloadOnRollback(this);
            return proxyReturn;
        }

        /// <summary>
        /// Called after the Name setter commits. The grandparent is reloaded and registered for
        /// reload on rollback only when it is a DIPF; with no parent, no grandparent, or a
        /// grandparent of another type, nothing happens.
        /// </summary>
        private void OnBusinessRuleCheckSetName()
        {
            if (this.Parent != null && this.Parent.Parent != null)
            {
                DIPF parent = this.Parent.Parent as DIPF;
            
                if (parent != null)
                {
                    parent.Reload();
                    SessionInstance.RequiresReloadOnRollback(parent);
                }
            }
        }

        /// <summary>
        /// Called after the Group setter commits: the whole object is reloaded from the server, so
        /// the value just assigned locally is replaced by what the server reports, and the object
        /// is registered for reload on rollback.
        /// </summary>
        private void OnBusinessRuleCheckSetGroup()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }

        #endregion

        /// <summary>
        /// Deserialized objects have no live session, so the static initializing session is
        /// attached first. Resource objects are re-registered in that session's static cache by
        /// OID, and parent links are restored last, after the session is set.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && this.IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }


        /// <summary>
        /// Creates an empty object on the server and loads its data. Unlike the overloads that take
        /// objGroup, no transaction is opened.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupType()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType()");
            }

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break; 
                    }
                }
                catch (System.ServiceModel.CommunicationException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (Exception error)
                {
                    Logger.DoLog("GroupType(): Got exception!", Logger.LogLevel.Error, error);
                    throw;
                }
            }
        }

        

    #region User code

    #endregion


        /// <summary>
        /// Creates an empty object on the server in the given session, using the same retry loop
        /// and, like the parameterless overload, no transaction.
        /// </summary>
        public GroupType(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType()");
            }

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break; 
                    }
                }
                catch (System.ServiceModel.CommunicationException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (Exception error)
                {
                    Logger.DoLog("GroupType(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, error);
                    throw;
                }
            }
        }        

        /// <summary>
        /// Builds the proxy from contract data already in hand, with no server call. Compared with
        /// the overload that takes an AssociationId, it passes true to SetParent and stores no
        /// association id. The object is then cached as a sub-object of parent.
        /// </summary>
        internal GroupType(Contracts.Data.Business.Objects.GroupType data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, true);
            LoadData(data);

            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Like the previous overload, but passes false to SetParent and keeps aid, which
        /// OnUpdatedAssociation later sends to the server.
        /// </summary>
        internal GroupType(Contracts.Data.Business.Objects.GroupType data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);

            _aid = aid;

            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification. Only an embedded update notification, if
        /// present, supplies property values; without one, the fields keep their defaults, yet
        /// IsLoaded is still set to true.
        /// </summary>
        internal GroupType(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            
            UpdateObjectType(ObjectType.GroupType);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            IsLoaded = true;

            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds a proxy with no data at all: only parent, object type and association id are set,
        /// and the object counts as loaded immediately, so its fields hold their defaults until a
        /// reload or notification arrives.
        /// </summary>
        internal GroupType(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);

            UpdateObjectType(ObjectType.GroupType);

            _aid = aid;
            IsLoaded = true;

            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for callers holding only the base contract type. Data that is not a
        /// GroupType contract, including null, is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.GroupType e = data as Contracts.Data.Business.Objects.GroupType;
            if (e != null)
            {
                LoadData(e);
            }
        }

        /// <summary>
        /// Copies server data into this proxy under LockObject, so concurrent loads of the same
        /// instance do not interleave. The OID is fixed first, then the type, cache entries, base
        /// fields and the linked group, and IsLoaded is set to true last.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.GroupType data)
        {
            lock (LockObject)
            {
                // An already loaded resource object keeps its current state even when newer data
                // is passed in.
                if (IsLoaded && IsResourceObject)
                    return;     // Static resources only need to be loaded once
                
                Logger.DoLog("Loading GroupType with OID: {0}", data.OID);

                // IsLoaded stays false while the fields are rewritten; if an exception escapes
                // before the end, it remains false.
                IsLoaded = false;
                // A negative OID with an entry in MapOids is replaced by the mapped value before
                // it is used anywhere. For example, with data.OID = -5 and MapOids[-5] = 1234,
                // both data.OID and this object's OID become 1234. A negative OID without a
                // mapping is kept as is.
                if (data.OID < 0)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
                // Type_Int is cast straight to the enum, so an integer that matches no enum member
                // is stored unchanged.
                _fieldType = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType)data.Type_Int;
				// The object is registered in the newly created cache under the final OID before
				// base.LoadData and the group are processed.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                
                // ObjectType_Int decides which proxy class is used. An existing proxy with the
                // same OID is refreshed in place, so references to it held elsewhere keep seeing
                // current data. A different OID gets its proxy from GetOrCreateUnion, with this
                // object as parent. Any other object type leaves _fieldGroup unchanged.
                if(data.Group != null)
                {
                	if(data.Group.ObjectType_Int == (int)Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Group) 
                	{
                    	if (_fieldGroup != null && _fieldGroup.OID == data.Group.OID)
                    	{
                        	_fieldGroup.LoadDataFromBase((Contracts.Data.Business.Objects.Group)data.Group);
                    	}
                    	else
                    	{
                        	_fieldGroup = ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.Group, Business.Objects.Group>(SessionInstance, (Contracts.Data.Business.Objects.Group)data.Group, this);
                    	}
                	}
                	if(data.Group.ObjectType_Int == (int)Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GroupGrid) 
                	{
                    	if (_fieldGroup != null && _fieldGroup.OID == data.Group.OID)
                    	{
                        	_fieldGroup.LoadDataFromBase((Contracts.Data.Business.Objects.GroupGrid)data.Group);
                    	}
                    	else
                    	{
                        	_fieldGroup = ObjectInstanceHelper.GetOrCreateUnion<Contracts.Data.Business.Objects.GroupGrid, Business.Objects.GroupGrid>(SessionInstance, (Contracts.Data.Business.Objects.GroupGrid)data.Group, this);
                    	}
                	}
                }
                else
                {
                    // No group in the data clears the link, without detaching the previously held
                    // proxy from its parent or caches.
                    _fieldGroup = null;
                }

                // Resource objects are also put in the static cache; the deserialization callback
                // relies on the same cache.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                
                // The object type is set on every load, including loads through the data
                // constructors.
                UpdateObjectType(ObjectType.GroupType);
                
                // OnLoadDataComplete runs while the lock is still held and before IsLoaded becomes
                // true.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches current data by OID, ParentId and ServerObjectId and passes it to LoadData. No
        /// transaction is opened, and an already loaded resource object ignores the result because
        /// of LoadData's early return.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType.Reload()");
            }

             for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        Contracts.Data.Business.Objects.GroupType data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break; 
                    }
                }
                catch (System.ServiceModel.CommunicationException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (Exception error)
                {
                    Logger.DoLog("GroupType.Reload(): Got exception!", Logger.LogLevel.Error, error);
                    throw;
                }
            }
        }

        #region Properties
        /// <summary>
        /// Read-only on the proxy: it returns the cached value, which changes only through
        /// LoadData, update notifications and NewGroupType.
        /// </summary>
        [DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType.Group)]
        [Documentation("Read only. The enumerated constant of existing group type. Set this property via the NewGroupType method.")]
        [Model(true)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType Type
        {
            get
            {
                return _fieldType;
            }
        }

        /// <summary>
        /// Not cached: every read and every write is a round trip to the server.
        /// </summary>
        [Model(false)]
        public string Name
        {
            get
            {
                // Stays null if all attempts end without a successful call, so callers can receive
                // null here without an exception.
                string retVal = null;

                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                            retVal = GetChannel().get_Name(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break; 
                        }
                    }
                    catch (System.ServiceModel.CommunicationException error)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException error)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                    }
                    catch (Exception error)
                    {
                        Logger.DoLog("GroupType:string Name: Got exception!", Logger.LogLevel.Error, error);
                        throw;
                    }
                }
                return retVal;
            }
            // The write runs inside a transaction; the grandparent reload in
            // OnBusinessRuleCheckSetName happens only after the commit, outside the transaction.
            set
            {
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                GetChannel().set_Name(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break; 
                            }
                        }
                        catch (System.ServiceModel.CommunicationException error)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException error)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                        }
                        catch (Exception error)
                        {
                            Logger.DoLog("GroupType:string Name: Got exception!", Logger.LogLevel.Error, error);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
                // Reached only when the using block completed, so a rethrown error skips the
                // grandparent reload.
                this.OnBusinessRuleCheckSetName();
                
            }
        }

        /// <summary>
        /// Union property: the attribute lists Group and GroupGrid as the possible types, which
        /// matches the two branches in LoadData and ProcessCreateNotification.
        /// </summary>
        [Documentation("Reference to Group object interface")]
        [UnionType(new[] { typeof(Group), typeof(GroupGrid) })]
        [Model(true)]
        [PropertyStereoType(PropertyType.Union)]
        public ObjectBase Group
        {
            get
            {
                return _fieldGroup;
            }
            set
            {
                // Assigning the group already held returns at once, with no server call and no
                // business-rule reload. When no group is held, even assigning null goes through to
                // the server.
                if (_fieldGroup != null && _fieldGroup.Equals(value))
                {
                    return;
                }

                // This runs before the transaction is opened and before any server call.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // The old group is detached from its parent and sub-object cache
                                // before the server call, inside each attempt, because the field
                                // is about to point elsewhere.
                                if (_fieldGroup != null && _fieldGroup != value)
                                {
                                    _fieldGroup.RemoveFromSubObjectCacheAndSetParentNull();
                                }
                                if (value != null)
                                {
                                    // Order matters: the server is updated first, then
                                    // RollbackManager records the old group under GroupType_Group,
                                    // and only then is the field replaced. Undo later receives
                                    // that recorded value as the memento.
                                    GetChannel().set_Group(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldGroup, PropertyId.GroupType_Group, this);
                                    _fieldGroup = value;
                                    // The new group is attached with this object as parent and
                                    // added to the sub-object cache, mirroring what Undo does when
                                    // it restores a group.
                                    _fieldGroup.SetParent(this,false );
                                    _fieldGroup.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Clearing sends a null OID to the server and records the old
                                    // group for rollback in the same way.
                                    GetChannel().set_Group(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldGroup, PropertyId.GroupType_Group, this);
                                    _fieldGroup = null;

                                }
                                SessionInstance.IsServiceAlive = true;
                                break; 
                            }
                        }
                        catch (System.ServiceModel.CommunicationException error)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException error)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                        }
                        catch (Exception error)
                        {
                            Logger.DoLog("GroupType:ProxyArchBase.ObjectBase Group: Got exception!", Logger.LogLevel.Error, error);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
                // Runs only after a successful commit; it reloads this object, so the group ends
                // up as the server reports it.
                this.OnBusinessRuleCheckSetGroup();
            }
        }
        #endregion 


    #region Methods

        /// <summary>
        /// Asks the server to replace the group with a new one of type newVal. Reload and the
        /// wrapping of the returned contract object both happen inside the transaction; the local
        /// type and group are then set by OnNewGroupType_IntBusinessRuleCheck after commit.
        /// </summary>
        public ObjectBase NewGroupType(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType newVal)
        {
            try
            {
                // The enum is sent as its integer value, matching the _Int naming of the channel
                // call.
                int nVal = (int)newVal;
                ObjectBase retVal = null;
                Contracts.Data.Architecture.BaseClasses.ObjectBase channelReturnValue = null;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // This loop has no catch for other exceptions; those propagate to the outer
                    // catch, which logs and rethrows them.
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                channelReturnValue = GetChannel().NewGroupType_Int(OID, ParentId, ServerObjectId, nVal);
                                SessionInstance.IsServiceAlive = true;
                                break; 
                            }
                        }
                        catch (System.ServiceModel.CommunicationException error)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException error)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                        }
                    }
                    // Reload runs even if every attempt failed, before the returned value is
                    // checked.
                    Reload();

                    if (channelReturnValue != null)
                    {
                        // A null return from the channel leaves retVal null, which then clears the
                        // group in the business-rule check.
                        retVal = ObjectInstanceHelper.GetOrCreateUnionType(SessionInstance, channelReturnValue, this, true);
                    }
                    transaction.Commit();
                }
                retVal = OnNewGroupType_IntBusinessRuleCheck(retVal, newVal);
                return retVal;
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.NewGroupType_Int(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }

        

        

        /// <summary>
        /// Tells the server the association id stored by the constructors has changed. It uses the
        /// retry loop but no transaction.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType.OnUpdatedAssociation()");
            }

            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break; 
                    }
                }
                catch (System.ServiceModel.CommunicationException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException error)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, error, SessionInstance);
                }
                catch (Exception error)
                {
                    Logger.DoLog("GroupType.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, error);
                    throw;
                }
            }
        }

        /// <summary>
        /// Looked up through SessionManager on every call, keyed by the name IGroupType and this
        /// object's session, so each proxy talks through its own session's channel.
        /// </summary>
        private Contracts.Service.Business.Objects.IGroupType GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IGroupType>("IGroupType", SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel GetChannel returns.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
    #endregion 

        /// <summary>
        /// Creation notifications for the group association fill the link only when no group is
        /// held yet or the held one has OID 0; an existing group with a real OID is kept. Other
        /// association ids go to OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case AssociationId.GroupType_m_spGroup:
                    if (notificationCreate.ObjectType_Int == (int)Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Group)
                    {
                        if (_fieldGroup == null || _fieldGroup.OID == 0)
                        {
                            _fieldGroup = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Business.Objects.Group>(SessionInstance, notificationCreate, this);
                        }
                    }
                    if (notificationCreate.ObjectType_Int == (int)Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GroupGrid)
                    {
                        if (_fieldGroup == null || _fieldGroup.OID == 0)
                        {
                            _fieldGroup = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Business.Objects.GroupGrid>(SessionInstance, notificationCreate, this);
                        }
                    }
            
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        

        /// <summary>
        /// Returns true when the deleted OID is the linked group: it is removed from the named
        /// server parent, if there is one, and the link is cleared. Otherwise the custom hook
        /// decides.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldGroup != null)
            {
                if (_fieldGroup.OID == nDeleteSubObjectOid)
                {
                    if (ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldGroup);
                    }
                    _fieldGroup = null;
                    return true;
                }
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        

        /// <summary>
        /// Packets are applied in order. Only the Type property is handled here; every other
        /// property id goes to OnCustomProcessUpdateNotification.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket updatedData in notificationUpdate.Packets)
            {
                int nVersion = updatedData.Version;

                PropertyId propId = (PropertyId)updatedData.PropertyId_Int;
                switch (propId)
                {
                    case PropertyId.GroupType_Type:
                         // The packet's version and new value are handed to SetVersionAndUpdate,
                         // which writes _fieldType through the ref parameter.
                         SetVersionAndUpdate<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType>(PropertyId.GroupType_Type, nVersion, ref _fieldType, (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.GroupType)(updatedData.NewValue));
                        break;
                    default:
                        OnCustomProcessUpdateNotification(updatedData);
                        break;
                }
            }
        }

        /// <summary>
        /// Thin wrapper around InternalFindObject that adds logging. The result is logged in
        /// finally, outside the IsDebugEnabled check, and errors are logged and rethrown.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType[{1}]:FindObject({0})", nOid,OID);
            } 
            try
            {
                retVal = InternalFindObject(nOid);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.FindObject(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("GroupType[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("GroupType[{1}].FindObject({0}) did not find Object", nOid,OID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same wrapper pattern as FindObject, around InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType[{1}]:FindObjectDeep({0})", nOid, OID);
            } 
            try
            {
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("GroupType[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GroupType[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Fills dictServerObjects through InternalGetChildServerObjects. The null check comes
        /// first because the finally block reads dictServerObjects.Count.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType[{2}]:GetChildServerObjects({0},{1})",  bOnlyIncludeLoaded, nHierarchyLevel, OID);
            } 
            try
            {
                InternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            } 
            finally
            {
                Logger.DoLog("GroupType[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }   
        }

        /// <summary>
        /// Rejects a null list, then lets InternalGetChildSubObjects fill it; errors are logged and
        /// rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            } 
        }

        /// <summary>
        /// Same wrapper pattern, keyed by server object id instead of OID.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType[{1}]:FindServerObject({0})", nServerObjectId, OID);
            } 
            try
            {
                retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.FindServerObject(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("GroupType[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GroupType[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same wrapper pattern; the boolean result is logged in finally, where it stays false if
        /// an exception was thrown.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bRetVal = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupType[{1}]:IsReferencedInHierarchy({0})", nOid,OID);
            } 
            try
            {
                bRetVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
            finally
            {
                Logger.DoLog("GroupType[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRetVal, OID);
            }                    
            return bRetVal;
        }

        /// <summary>
        /// Reads only the first memento of the operation. The field and the memento swap values, so
        /// applying the same operation again redoes the change. For example, with group B held and
        /// memento A, Undo restores A and leaves B in the memento.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty memento = operation[0];
            PropertyId propId = memento.Id;
            object origValue = memento.Value;
            switch (propId)
            {
                case PropertyId.GroupType_Group:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId.ToString() + "] Value ] [" + _fieldGroup +"] Orig Value = [" + origValue + "].", "Undo");
                    // The current group is detached only when it differs from the value being
                    // restored, so undoing to the same group keeps its parent and cache entry.
                    if (_fieldGroup != null && _fieldGroup != (ObjectBase)origValue)
                    {
                        _fieldGroup.RemoveFromSubObjectCacheAndSetParentNull();
                    }
                    object currentValue = _fieldGroup;
                    _fieldGroup = (ObjectBase) origValue;
                    // The restored group, when not null, is attached with this object as parent
                    // and added to the sub-object cache, as in the Group setter.
                    if (_fieldGroup != null)
                    {
                        _fieldGroup.SetParent(this,false );
                        _fieldGroup.AddToServerObjectSubObjectCache(this);
                    }
                    origValue = currentValue;
                    break;
                default:
                    // Other property ids are handled by OnCustomUndo, whose returned value becomes
                    // the new memento value.
                    origValue = OnCustomUndo(propId, origValue);
                    break;

            }
            memento.Value = origValue;
        }

        /// <summary>
        /// Checks this object, then searches inside the linked group before comparing the group's
        /// own OID, and finally asks OnInternalFindObject. The first match wins, so the result is
        /// null only when all of these miss.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject retVal = null;

                if (_fieldGroup != null)
                {
                    retVal = _fieldGroup.InternalFindObject(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }

                    if (_fieldGroup.OID == nOid)
                    {
                        return _fieldGroup;
                    }
                }
                retVal = OnInternalFindObject(nOid);
                return retVal;
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }

        /// <summary>
        /// Same search order as InternalFindObject, but delegates to the group's deep search and to
        /// OnInternalFindObjectDeep.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;
                if (OID == nOid)
                {
                    return this;
                }
                
                if (_fieldGroup != null)
                {

                    retVal = _fieldGroup.InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }

                    if (_fieldGroup.OID == nOid)
                    {
                        return _fieldGroup;
                    }
                }

                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }


        /// <summary>
        /// Unlike the OID searches, this object's own id is not compared; only the linked group and
        /// the custom hook are searched.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;
                if (_fieldGroup != null)
                {

                    retVal = _fieldGroup.InternalFindServerObject(nServerObjectId);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }

                retVal = OnInternalFindServerObject(nServerObjectId);
                return retVal;
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }


        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before recursing, so a call made with level 0 passes level 1
                // to the group and to the hook.
                nHierarchyLevel++;

                

                // Resource groups are skipped, so their server objects are not collected through
                // this object.
                if (_fieldGroup != null && !_fieldGroup.IsResourceObject)
                {
                    _fieldGroup.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, giving a parent-first order in the
                // list.
                childObjects.Add(this);
                

                

                // Only groups that are neither resource nor named objects are walked.
                if (_fieldGroup != null && !_fieldGroup.IsResourceObject && !_fieldGroup.IsNamedObject)
                {
                    _fieldGroup.InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }

        /// <summary>
        /// True when the OID is this object, anywhere inside the linked group, the group itself, or
        /// when the custom hook reports it; otherwise false.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldGroup != null)
                {
                    if (_fieldGroup.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (_fieldGroup.OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception error)
            {
                Logger.DoLog("GroupType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, error);
                throw;
            }
        }
    }

}
