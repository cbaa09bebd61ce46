/*
 * Client-side proxy for a table insert object held by a remote service. Each property read,
 * property write, reload, creation and association call goes through a typed channel fetched from
 * the session. Each of those calls sits in a retry loop that first checks service liveness and
 * passes communication and socket failures to ReliableChannelHelper. Data returned by the service
 * flows into LoadData, which resolves temporary negative ids, registers the object in the
 * session's object cache and marks it loaded. Writes run inside a TransactionScope that is
 * committed after the call, and two of them then reload related objects. Hierarchy searches,
 * notification handling and undo are thin logging wrappers over hook methods.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Net.Sockets;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyBaseClasses = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyIntf = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;

using ProxyRollback = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;



using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;

using Lib=Cyretix.As.Oib.Common.Proxy.Logging;

using DataArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataBaseClasses = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

using DataNotifications = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using DataBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DataServices = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Serializable, and it implements IDeserializationCallback so that a deserialized instance
    /// gets its session, cache entry and parent links back. IProxy exposes the underlying channel,
    /// and IUndo routes undo operations to a hook.
    /// </summary>
    [Serializable]
    public sealed class TableInsert : ProxyBaseClasses.NonServerObjectBase, IDeserializationCallback, ProxyIntf.IProxy, ProxyIntf.IUndo
    {
        #region Methods

        #region AssignTableBusinessRuleCheck
        /// <summary>
        /// Runs after AssignTable has committed. It reloads business-rule state through
        /// BusinessRuleReload, so values on this object that depend on the assigned table are
        /// refreshed from the service.
        /// </summary>
        private void OnAssignTableBusinessRuleCheck(Table newVal)
        {
            BusinessRuleReload();
        }
        #endregion AssignTableBusinessRuleCheck

        #region BusinessRuleCheckSetTableInsertType
        /// <summary>
        /// Changing the insert type affects the owning station location, so that parent is reloaded
        /// at once and also registered to be reloaded again if the session rolls back. If the
        /// parent is null or not a StationLocation, nothing happens.
        /// </summary>
        private void OnBusinessRuleCheckSetTableInsertType()
        {
            StationLocation parent = this.Parent as StationLocation;
            if (parent != null)
            {
                parent.Reload();
                // Without this registration, a rollback would leave the parent holding the state
                // it just reloaded, which reflects a change that no longer exists.
                this.SessionInstance.RequiresReloadOnRollback(parent);
            }    
        }
        #endregion BusinessRuleCheckSetTableInsertType

        #endregion Methods
        #region IDeserializationCallback implementation 
        /// <summary>
        /// Runs once the serializer has rebuilt the whole object graph, which is the point at which
        /// parent references can be resolved.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session is not serialized with the object, so a deserialized instance attaches
            // to the session the framework provides for deserialization. That session must be set
            // before the cache and parent steps below, which use it.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are registered in the static non-server cache. Ordinary
            // instances are reached through their parents instead.
            if (this._session != null && IsResourceObject)
            {
                this._session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // Parents are restored last, after the session and cache entry exist.
            SetParentsAfterDeserialization();
        }
        #endregion IDeserializationCallback implementation


        #region Public Constructors
        #region Constructor - old
        /// <summary>
        /// Default constructor. Creates a new TableInsert instance and adds it to the server.
        ///
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TableInsert(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public TableInsert() : base()
		{
            #region Log
            // The debug check avoids building the log message when debug logging is off.
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert()"); }
            #endregion Log
			// Attempt counter shared with ReliableChannelHelper. The helper receives it by ref and
			// decides how far it advances after a liveness check or a communication error. The
			// loop ends when the counter reaches SessionInstance.MaxNumberOfRetryAttempts or after
			// a successful call.
			int nNumberOfAttempts = 0; 

			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// When the service is marked dead, and the session is not in its initializing
					// phase, a liveness probe runs first. Control then returns to the top of the
					// loop so the probe's result is re-checked before any real call is made.
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					else
					{
						// Create asks the service to make a new table insert and returns its data.
						// LoadData then fills this proxy from that data, giving it an OID and a
						// cache entry.
						LoadData(GetChannel().Create());
                        // A successful round trip marks the service alive again, so later calls
                        // skip the probe.
                        SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ce)
				{
					// Communication and socket faults are treated as transient: the helper updates
					// the counter and the loop retries.
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 	
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 	
				}
                catch (Exception err)
                {
                    // Any other exception is logged and rethrown unchanged, without retrying.
                    Lib.Logger.DoLog("TableInsert(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                    throw;
                }

			} // while
		}
        #endregion Constructor - old
        
        
        #region Constructor
		/// <summary>
		/// Constructor that is given a session as parameter. Creates a new TableInsert instance and adds it to the server.
		/// </summary>
		/// <param name="session">A specific session to create this object on.</param>
		public TableInsert(ProxyArch.Session session) : base(session)
		{
            #region Log
            // Same create-and-load sequence as the parameterless constructor. The base class binds
            // the instance to the given session, so SessionInstance, and the channel derived from
            // it, refer to that session and not to the default one.
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert(ProxyArch.Session session)"); }
            #endregion Log
			int nNumberOfAttempts = 0; 

			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					else
					{
						// On success the new server object's data is loaded into this instance,
						// and the loop exits with the service marked alive.
						LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 	
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 	
				}
                catch (Exception err)
                {
                    Lib.Logger.DoLog("TableInsert(ProxyArch.Session session): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                    throw;
                }

			} // while
		}
        #endregion Constructor
        #endregion Public Constructors


        #region Constructors (Core usage)


        #region Constructor 
        /// <summary>
        /// Builds a proxy from data the service has already returned, for example as part of a
        /// parent's data. No channel call is made, so no retry loop is needed.
        /// </summary>
        internal TableInsert(DataBiz.TableInsert data, ProxyIntf.IObject parent, ProxyArch.Session session)
            : base(session)
		{
			// The parent is set before loading so the object knows its position in the hierarchy
			// when LoadData registers it.
			this.SetParent(parent, false);
			LoadData(data);

            // After loading, the object is added to the sub-object cache of the server object it
            // belongs to, found through parent. This lets later lookups by OID find it.
            AddToServerObjectSubObjectCache(parent);  
		}
        #endregion Constructor
        #region Constructor aid
        /// <summary>
        /// Same as the data constructor, but it also records the association id that ties this
        /// object to its parent.
        /// </summary>
        internal TableInsert(DataBiz.TableInsert data, ProxyIntf.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            LoadData(data);
            // _aid is stored after LoadData and is later sent to the service by
            // OnUpdatedAssociation.
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);

        }
        #endregion Constructor aid

        #region Constructor notify
        /// <summary>
        /// Builds the proxy from a create-subobject notification pushed by the service, not from a
        /// data object. The base constructor takes the notification for its identifying values.
        /// </summary>
        internal TableInsert(ProxyIntf.IObject parent,
							 DataNotifications.NotificationCreateSubObject notificationCreate,
							 ProxyArch.Session session) : base(session, notificationCreate)
		{

			this.SetParent(parent, false); 
			// No LoadData runs on this path, so the object type is set explicitly here.
			this.UpdateObjectType(ProxyTypes.ObjectType.TableInsert); 

			// A create notification may carry an update with initial property values. When
			// present, it is applied through the normal update path before the object is marked
			// loaded.
			if (notificationCreate.NotificationUpdate != null)
			{
				this.ProcessUpdateNotification(notificationCreate.NotificationUpdate); 
			}

            // Marked loaded even when there was no update to apply, so the object is treated as
            // fully constructed.
            this.IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);  
		}
        #endregion Constructor notify
        #region Constructor notify aid
        /// <summary>
        /// Notification-path constructor for an object reached through an association. It loads no
        /// data, sets the type and association id, and marks itself loaded right away.
        /// </summary>
        internal TableInsert(ProxyIntf.IObject parent,
                             ProxyTypes.AssociationId aid,
                             ProxyArch.Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            this.UpdateObjectType(ProxyTypes.ObjectType.TableInsert);
            this._aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructor notify aid

        #endregion Constructors (Core usage)

        #region Core methods

        #region LoadDataFromBase
        /// <summary>
        /// Entry point for base-class code that holds an untyped data object. Data of any other
        /// type is ignored, because the as-cast yields null.
        /// </summary>
        internal override void LoadDataFromBase(DataBaseClasses.ObjectBase data)
        {
            DataBiz.TableInsert dataconv = data as DataBiz.TableInsert;
            if (dataconv != null)
            {
                LoadData(dataconv);
            }
        }
        #endregion LoadDataFromBase

        #region LoadData
        /// <summary>
        /// Core loading routine shared by creation, reload and the data constructors. It holds
        /// LockObject for the whole load so that concurrent loads of the same proxy don't
        /// interleave.
        /// </summary>
        internal void LoadData(DataBiz.TableInsert data)
		{ 
			lock (LockObject)
			{

                #region Log
                // Logged unconditionally, not only at debug level.
                Lib.Logger.DoLog("Loading TableInsert with OID: {0}", data.OID); 
                #endregion Log

                // Resource objects are loaded only once. A second call, including one from Reload,
                // returns here and leaves the existing state untouched.
                if (IsLoaded && IsResourceObject)
                    return; 
                // IsLoaded stays false while fields are being filled, so a partly loaded object
                // never reports itself as loaded.
                IsLoaded = false; 

                // A negative OID is a temporary id. If the session has mapped it to a permanent
                // id, the data object is rewritten first. Example: data.OID = -5 with MapOids[-5]
                // = 1234 gives SetOid(1234). An unmapped negative id is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID]; 
                    }
                }

                SetOid(data.OID);  
                // The object is registered as newly created non-server object under its final OID
                // before the base class loads the rest. Objects reached during that load can
                // therefore already find it in the cache.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this); 

                base.LoadData(data); 

                if (IsResourceObject)
                {
                    // Resource objects also go into the static cache, which OnDeserialization
                    // repopulates the same way.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this); 
                }

			    this.UpdateObjectType(ProxyTypes.ObjectType.TableInsert); 
			    // Completion hook called with the same data, after the base fields and object type
			    // are set and before the object is marked loaded.
			    this.OnLoadDataComplete(data); 
			    IsLoaded = true;
            }
		}
        #endregion LoadData

        #region Reload
        /// <summary>
        /// Fetches fresh data from the service, identified by this object's OID, parent id and
        /// server object id, and loads it through LoadData. Because of the resource-object guard in
        /// LoadData, a loaded resource object keeps its state.
        /// </summary>
        public override void Reload() 
		{
            #region Log
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert.Reload()"); }
            #endregion Log
			int nNumberOfAttempts = 0; 
			
			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					else
					{
						// If the service call throws, LoadData is never reached, so the proxy
						// keeps its previous data until a retry succeeds.
						DataBiz.TableInsert data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
					    SessionInstance.IsServiceAlive = true;
					    // Exits the retry loop only after the data is loaded and the service is
					    // marked alive.
					    break;					
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 
				}
                catch (Exception err)
                {
                    Lib.Logger.DoLog("TableInsert.Reload(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                    throw;
                }

			} // while
		}
        #endregion Reload
        #endregion Core methods

        #region Property accessors

        #region TableInsertType
        /// <summary>
        /// Insert type of this location. Every get and set is a live service call; no value is
        /// cached on the proxy. The Lookup attribute names the source of allowed values, and the
        /// default is Undefined.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(ProxyBizTypes.TableInsertTypeId.Undefined)]
        [Documentation("Sets the type of the table insert. Specifies the current insert type of the location.")]
        [Lookup("AllowedTableInsertsForCurrentTable")]
        [Model(false)]
        public ProxyBizTypes.TableInsertTypeId TableInsertType
        {
            get
            {
                // Starts as Undefined and keeps that value unless a service call completes inside
                // the retry loop.
                ProxyBizTypes.TableInsertTypeId __result = ProxyBizTypes.TableInsertTypeId.Undefined; 
                int nNumberOfAttempts = 0; 
			
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
					    try
					    {
						    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						    {
							    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							    continue;
						    }
						    else
						    {
							    // The service transfers the type as an int, which is cast to the
							    // enum here. An int with no matching member still casts without an
							    // error.
							    __result = (ProxyBizTypes.TableInsertTypeId)GetChannel().get_TableInsertType_Int(OID, ParentId, ServerObjectId);
					            SessionInstance.IsServiceAlive = true;
					            break;					
						    }
					    }
					    catch (CommunicationException ce)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 
					    }
					    catch (SocketException se)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 
					    }
                        catch (Exception err)
                        {
                            Lib.Logger.DoLog("TableInsert:ProxyBizTypes.TableInsertTypeId TableInsertType: Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                            throw;
                        }
                    } // while
			
				    return __result;
            }
            set
            {
                #region Transaction
                // The write runs in a transaction scope for the session, and the scope is
                // committed after the loop. The rollback registration in
                // OnBusinessRuleCheckSetTableInsertType relies on that session transaction.
                using (ProxyArch.TransactionScope _proxy_TransactionScope = new ProxyArch.TransactionScope(this.SessionInstance))
                {
                    int nNumberOfAttempts = 0; 
			
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
					    try
					    {
						    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						    {
							    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							    continue;
						    }
						    else
						    {
							    // The enum is sent to the service as its underlying int, mirroring
							    // the getter.
							    GetChannel().set_TableInsertType_Int(OID, ParentId, ServerObjectId, (int)value);
					            SessionInstance.IsServiceAlive = true;
					            break;					
						    }
					    }
					    catch (CommunicationException ce)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 
					    }
					    catch (SocketException se)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 
					    }
                        catch (Exception err)
                        {
                            Lib.Logger.DoLog("TableInsert:ProxyBizTypes.TableInsertTypeId TableInsertType: Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                            throw;
                        }
                    } // while
			
				    _proxy_TransactionScope.Commit(); 
                } // using
                #endregion Transaction
                // Runs after the transaction scope is disposed, so the parent reload sees the
                // committed type.
                OnBusinessRuleCheckSetTableInsertType(); 
            }

		}
        #endregion TableInsertType

        #region Table
		/// <summary>
		/// Get/Set the table assigned to this station location. This method extends the Table property so it also includes a set method.
		/// </summary>
		[Documentation("Get/Set the table assigned to this station location. This method extends the Table property so it also includes a set method.")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [SPIEditor(@"Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", @"Siemens.SiplacePro.Framework")]
        [System.ComponentModel.DefaultValue(null)]
        [Model(false)]
		public Table Table
		{
			// Asks the service for the assigned table on each read. A null result from the service
			// becomes a null property value.
			get
			{
                Table __result = null;
                int nNumberOfAttempts = 0; 
			
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
					    try
					    {
						    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						    {
							    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							    continue;
						    }
						    else
						    {
							    DataBiz.Table __dataResult = GetChannel().get_TableNi(OID, ParentId, ServerObjectId);
                if (__dataResult != null)
                {
                    // Data is turned into a Table proxy through the session's instances.
                    // GetOrCreateServer returns the existing proxy for that table when the session
                    // already has one, otherwise a new one, so the same table does not get two
                    // proxies.
                    __result = ObjectInstanceHelper.GetOrCreateServer<DataBiz.Table, Table>(SessionInstance, __dataResult);
                }
					            SessionInstance.IsServiceAlive = true;
					            break;					
						    }
					    }
					    catch (CommunicationException ce)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 
					    }
					    catch (SocketException se)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 
					    }
                        catch (Exception err)
                        {
                            Lib.Logger.DoLog("TableInsert:ProxyBiz.Table Table: Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                            throw;
                        }
                    } // while
			
				    return __result;
            }
			set
			{
                // The current value is read first, which costs one service call.
                Table existingObject = Table;
                    // Assigning the table already in place, or null when none is set, returns
                    // without opening a transaction or calling the service. Equals on the existing
                    // table decides the match.
                    if ((existingObject != null && existingObject.Equals(value)) || (existingObject == null && value == null))
                        return;

                // Checked before the transaction starts, so a table from another session is
                // rejected before any server call.
                ValidateObjectSessionInstances(value); 

                #region Transaction
                using (ProxyArch.TransactionScope _proxy_TransactionScope = new ProxyArch.TransactionScope(this.SessionInstance))
                {
                    int nNumberOfAttempts = 0; 
			
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
					    try
					    {
						    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						    {
							    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							    continue;
						    }
						    else
						    {
                    // A non-null table is sent by reference, using its OID. Clearing the table
                    // uses a separate call with null.
                    if (value != null)
                    {
                        GetChannel().set_TableRef(OID, ParentId, ServerObjectId, value.OID);
                    }
                    else
                    {
                        GetChannel().set_Table(OID, ParentId, ServerObjectId, null);
                    }
					            SessionInstance.IsServiceAlive = true;
					            break;					
						    }
					    }
					    catch (CommunicationException ce)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance); 
					    }
					    catch (SocketException se)
					    {
						    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance); 
					    }
                        catch (Exception err)
                        {
                            Lib.Logger.DoLog("TableInsert:ProxyBiz.Table Table: Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                            throw;
                        }
                    } // while
			
				    // The commit comes after the loop, so either branch above is part of the same
				    // transaction.
				    _proxy_TransactionScope.Commit(); 
                } // using
                #endregion Transaction
            }
		}
        #endregion Table
        #endregion Property accessors

        #region Methods
        #region Methods via association


        #region GetStaticTable
        /// <summary>
        /// Returns the reference of the static table assigned to this location if there is one; null if no static table is assigned.
        /// </summary>
        /// <returns>A reference to a specific static table object.</returns>
        public StaticTable GetStaticTable()
        {
            // Unlike the property accessors, the retry loop here has no general catch. Any other
            // exception, and any failure in the proxy creation below, reaches the outer catch,
            // which logs it and rethrows.
            try
            {
                StaticTable __result = null;
                #region Transaction
                using (ProxyArch.TransactionScope _proxy_TransactionScope = new ProxyArch.TransactionScope(this.SessionInstance))
                {
                    DataBiz.StaticTable __dataResult = null;
                    int nNumberOfAttempts = 0;
                    while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
                                continue;
                            }
                            else
                            {
                                // The service returns the static table's data, or null when none
                                // is assigned to this location.
                                __dataResult = GetChannel().GetStaticTable(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance);
                        }
                    } // while
                    if (__dataResult != null)
                    {
                        // The static table is a non-server object, so it is fetched or created
                        // with this insert as its parent. A null result from the service leaves
                        // the method returning null.
                        __result = ObjectInstanceHelper.GetOrCreateNonserver<DataBiz.StaticTable, StaticTable>(SessionInstance, __dataResult, this, true);
                    }
                    _proxy_TransactionScope.Commit();
                } // using
                #endregion Transaction

                return __result;
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.GetStaticTable(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err);
                throw;
            }
        }
        #endregion GetStaticTable

        #region  AssignTable
        /// <summary>
        /// Polymorphic behavior: Assigns a table to the station location. If the table identifier passed is an integer, it will be considered an overloaded function and haven't any custom code by itself. If the passed table identifier is an object of table type, it will be considered an implementation of a virtual function and includes custom code.
        /// </summary>
        /// <param name="newVal">The table instance you want to assign.</param>
        public void AssignTable(Table newVal)
        {
            try
            {
                // A null table becomes an empty int?, so a single service call both assigns and
                // clears. Example: a table with OID 42 sends 42; null sends no value.
                int? idVal = (newVal != null) ? new int?(newVal.OID) : new int?();
                #region Transaction
                using (ProxyArch.TransactionScope _proxy_TransactionScope = new ProxyArch.TransactionScope(this.SessionInstance))
                {
                    int nNumberOfAttempts = 0;
                    while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
                                continue;
                            }
                            else
                            {
                                // The service receives only the id and resolves the table itself.
                                GetChannel().AssignTable(OID, ParentId, ServerObjectId, idVal);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance);
                        }
                        catch (SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance);
                        }
                    } // while
                    _proxy_TransactionScope.Commit();
                } // using
                #endregion Transaction
                // The business-rule reload runs only after a successful commit. If anything above
                // throws, it is skipped and the exception is logged and rethrown below.
                OnAssignTableBusinessRuleCheck(newVal);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.AssignTable(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err);
                throw;
            }
        }
        #endregion AssignTable

        #region OnUpdatedAssociation
        /// <summary>
        /// Called when the association linking this object to its parent has changed. It tells the
        /// service which association changed by sending the stored _aid as an int.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            #region Log
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert.OnUpdatedAssociation()"); }
            #endregion Log
            int nNumberOfAttempts = 0;
            while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
                        continue;
                    }
                    else
                    {
                        // _aid is set only by the two aid constructors. On other instances it
                        // holds whatever default the field has.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, ce, SessionInstance);
                }
                catch (SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, se, SessionInstance);
                }
                catch (Exception err)
                {
                    Lib.Logger.DoLog("TableInsert.OnUpdatedAssociation(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err);
                    throw;
                }
            } // while
        }
        #endregion OnUpdatedAssociation
        #endregion Methods via association

        #region Property accessors via association

        #endregion Property accessors via association
        #endregion Methods

		#region Misc

		#region GetChannel
        /// <summary>
        /// Looks up the typed service channel for this object's session each time it is needed,
        /// using the contract name "ITableInsert". Every remote call above goes through here, so a
        /// per-session channel change applies to the next call.
        /// </summary>
        private DataServices.ITableInsert GetChannel()
        {
            return ProxyArch.SessionManager.GetChannel<DataServices.ITableInsert>("ITableInsert", SessionInstance);
        }

		#endregion GetChannel

        #region IProxy implementation
        object ProxyIntf.IProxy.GetProxy()
        {
            // Gives framework code the raw channel, the same one this class uses internally.
            return GetChannel();
        }
        #endregion IProxy implementation
        #region ProcessCreateNotification
        internal override void ProcessCreateNotification(DataNotifications.NotificationCreateSubObject notificationCreate)
        {
            // The association id is read from the notification's int field, and handling is passed
            // to the custom create hook with the whole notification.
            ProxyTypes.AssociationId aid = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
                    OnCustomProcessCreateNotification(notificationCreate); 
    
        }
        #endregion ProcessCreateNotification

        #region ProcessDeleteSubObjectNotification
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Handling of a deleted sub-object is left to the custom hook, whose result is
            // returned unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);

        }
        #endregion ProcessDeleteSubObjectNotification


		#region ProcessUpdateNotification
		/// <summary>
		/// Applies each update packet in order. Every packet goes to the custom update hook.
		/// </summary>
		internal override void ProcessUpdateNotification(DataNotifications.NotificationUpdate notificationUpdate)
		{
            foreach (DataNotifications.NotificationUpdatePacket np in notificationUpdate.Packets)
            {
                int version = np.Version;
                // The property id arrives as an int and is cast to PropertyId. The switch has only
                // the default case, so every id takes the same path.
                ProxyTypes.PropertyId propertyId = (ProxyTypes.PropertyId)np.PropertyId_Int;
                switch (propertyId)
                {
                    default:
                        {
                            OnCustomProcessUpdateNotification(np); 
                            break;
                        }
                } // switch
            }
		}
		#endregion ProcessUpdateNotification

        #region FindObject
        /// <summary>
        /// Logging wrapper around InternalFindObject. The finally block logs the outcome on
        /// success, and also on an exception, in which case the result is still null.
        /// </summary>
        public override ProxyIntf.IObject FindObject(int nOid)
        {
            ProxyIntf.IObject __result = null;
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert[{1}]:FindObject({0})", nOid, this.OID); }
            try
            {
                __result = InternalFindObject(nOid);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.FindObject(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
            finally
            {
                if (__result != null)
                    Lib.Logger.DoLog("TableInsert[{2}].FindObject({0}) found object type: {1}", nOid, __result.GetType().Name, this.OID);
                else
                    Lib.Logger.DoLog("TableInsert[{1}].FindObject({0}) did not find Object", nOid, this.OID);
            }
            return __result;
        }
        #endregion FindObject

        #region FindObjectDeep
        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep, with the same found/not-found logging as
        /// FindObject.
        /// </summary>
        public override ProxyIntf.IObject FindObjectDeep(int nOid)
        {
            ProxyIntf.IObject __result = null;
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert[{1}]:FindObjectDeep({0})", nOid, this.OID); }
            try
            {
                __result = InternalFindObjectDeep(nOid);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.FindObjectDeep(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
            finally
            {
                if (__result != null)
                    Lib.Logger.DoLog("TableInsert[{2}].FindObjectDeep({0}) found object type: {1}", nOid, __result.GetType().Name, this.OID);
                else
                    Lib.Logger.DoLog("TableInsert[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
            }
            return __result;
        }
        #endregion FindObjectDeep


        #region GetChildServerObjects
        /// <summary>
        /// A null dictionary is rejected before any logging or traversal, because the finally block
        /// below reads its Count.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ProxyBaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
                throw new System.ArgumentNullException("dictServerObjects");
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID); }
            try
            {
                // Fills dictServerObjects in place. The counts logged afterwards include any
                // entries the caller put there before the call.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.GetChildServerObjects(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
            finally
            {
                Lib.Logger.DoLog("TableInsert[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }        
        }
        #endregion GetChildServerObjects
        #region GetChildSubObjects
        /// <summary>
        /// Collects this object and its sub-objects into the caller's list. A null list is rejected
        /// up front.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<ProxyIntf.IObject> childObjects)
        {
            if (childObjects == null)
                throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.GetChildSubObjects(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
        }
        #endregion GetChildSubObjects

        #region FindServerObject
        /// <summary>
        /// Logging wrapper around InternalFindServerObject, which searches by server object id, not
        /// by OID.
        /// </summary>
        public override ProxyIntf.IObject FindServerObject(int nServerObjectId)
        {
            ProxyIntf.IObject __result = null;
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert[{1}]:FindServerObject({0})", nServerObjectId, this.OID); }
            try
            {
                __result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.FindServerObject(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
            finally
            {
                if (__result != null)
                    Lib.Logger.DoLog("TableInsert[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, __result.GetType().Name, this.OID);
                else
                    Lib.Logger.DoLog("TableInsert[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
            }
            return __result;
        }
        #endregion FindServerObject

        #region IsReferencedInHierarchy
        /// <summary>
        /// Logging wrapper that reports whether nOid is this object or is referenced below it.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool __result = false;
            if (Lib.Logger.IsDebugEnabled) { Lib.Logger.DoLog("Starting TableInsert[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID); }
            try
            {
                __result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.IsReferencedInHierarchy(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
            finally
            {
                Lib.Logger.DoLog("TableInsert[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, __result, this.OID);
            }
            return __result;
        }
        #endregion IsReferencedInHierarchy

        #region IUndo implementation 
        /// <summary>
        /// Only the first property in the operation is processed. The value returned by
        /// OnCustomUndo replaces the stored value in that undo property.
        /// </summary>
        void ProxyIntf.IUndo.Undo(ProxyRollback.UndoOperation operation)
        {

            ProxyRollback.UndoProperty p = operation[0];
                    switch (p.Id)
            {
                default:
                    {
                        p.Value = OnCustomUndo(p.Id, p.Value); 
                        break;
                    }
            }
        }
        #endregion IUndo implementation 

        #region InternalFindObject
        /// <summary>
        /// Returns this object when the OID matches; otherwise the child search hook decides. Both
        /// outcomes of the hook return the same value.
        /// </summary>
        public override ProxyIntf.IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }
                ProxyIntf.IObject __result = null;


                // Check if argument nOid matches any child.
                __result = OnInternalFindObject(nOid);
                if (__result != null)
                    return __result;

                return __result;

            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.InternalFindObject(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
        }
        #endregion InternalFindObject
        #region InternalFindObjectDeep
        /// <summary>
        /// Same self-match first, then the deep hook. That hook searches further down the hierarchy
        /// than the direct children FindObject covers.
        /// </summary>
        public override ProxyIntf.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                ProxyIntf.IObject __result = null;
                if (this.OID == nOid)
                {
                    return this;
                }

                // Check if argument nOid matches any subobject. Doesn't check for direct subobjects which is checked in FindObject.
                __result = OnInternalFindObjectDeep(nOid);
                if (__result != null)
                    return __result;

                return __result;
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.InternalFindObjectDeep(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
        }
        #endregion InternalFindObjectDeep

        #region InternalFindServerObject
        /// <summary>
        /// This object has no server object id check of its own, so the result comes entirely from
        /// the hook.
        /// </summary>
        public override ProxyIntf.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                ProxyIntf.IObject __result = null;

                // Check if this object was the requested server object
                __result = OnInternalFindServerObject(nServerObjectId);

                return __result;
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.InternalFindServerObject(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
        }
        #endregion InternalFindServerObject

        #region InternalGetChildServerObjects
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyBaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised by one before delegating, so children are recorded one level
                // deeper. Example: a call with level 0 passes 1 to the hook.
                nHierarchyLevel++; 
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.InternalGetChildServerObjects(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
        }
        #endregion InternalGetChildServerObjects
        #region InternalGetChildSubObjects
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<ProxyIntf.IObject> childObjects)
        {
            try
            {
                // This object is added before its sub-objects, so the list always begins with the
                // object the search started from.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.InternalGetChildSubObjects(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }
        }
        #endregion InternalGetChildSubObjects

        #region InternalIsReferencedInHierarchy
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {

                // An object counts as referenced in its own hierarchy. The hook is asked only when
                // the OID is not this object's.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception err)
            {
                Lib.Logger.DoLog("TableInsert.InternalIsReferencedInHierarchy(): Got exception!", Lib.Logger.LogLevel.EXCEPTION, err); 
                throw;
            }


        }
        #endregion InternalIsReferencedInHierarchy

		#endregion Misc
	}
}
