using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Disabled rectangular area of a grid.
    /// </summary>
    [Serializable]
    public sealed class GroupGridMissing : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        private Int32 _fieldFirstRow = 0;
        private Int32 _fieldNumberOfRows = 0;
        private Int32 _fieldFirstColumn = 0;
        private Int32 _fieldNumberOfColumns = 0;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates the object on the service with initial values and loads the returned state. A
        /// null argument leaves that field out of the request, so the contract's default is sent
        /// instead.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupGridMissing(" +
            "ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupGridMissing(Int32? nFirstRow, Int32? nNumberOfRows, Int32? nFirstColumn, Int32? nNumberOfColumns)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGridMissing(nFirstRow,nNumberOfRows,nFirstColumn,nNumberOfColumns)");
            }

            // The create call and the commit share one transaction scope, so the creation is
            // committed only after the retry loop has ended.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Retry loop.
                Int32 nRetryCounter = 0;
                for (;
                    nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                    nRetryCounter++)
                {
                    try
                    {
                        // The service is called only while the session is alive or still
                        // initializing. Otherwise ForceCheckAlive gets a chance to restore the
                        // connection and may change the retry counter through the ref parameter.
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            // Construct data to be passed as a parameter.
                            Contracts.Data.Business.Objects.GroupGridMissing dataContracts = new Contracts.Data.Business.Objects.GroupGridMissing();
                            if (nFirstRow != null)
                            {
                                dataContracts.FirstRow = nFirstRow.Value;
                            }

                            if (nNumberOfRows != null)
                            {
                                dataContracts.NumberOfRows = nNumberOfRows.Value;
                            }

                            if (nFirstColumn != null)
                            {
                                dataContracts.FirstColumn = nFirstColumn.Value;
                            }

                            if (nNumberOfColumns != null)
                            {
                                dataContracts.NumberOfColumns = nNumberOfColumns.Value;
                            }


                            // Call the service.
                            LoadData(GetChannel().CreateWithInitialData(dataContracts));
                            // Marks the session alive again, because a successful call proves the
                            // connection is up even if an earlier attempt had cleared the flag.
                            SessionInstance.IsServiceAlive = true;

                            break; // The service call was successful, so exit the loop.
                        }
                        else
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication and socket errors are handed to the helper, which may
                        // adjust the retry counter, so the loop can try again. Any other exception
                        // is logged and rethrown at once, without retrying.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Errors that are not communication errors are not retried, because
                        // another attempt would not change the outcome.
                        Logger.DoLog("GroupGridMissing(int? nFirstRow,int? nNumberOfRows,int? nFirstColumn,int? nNumberOfColumns): " + "Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                transaction.Commit(); 
            }
        }
        /// <summary>
        /// Same steps as the parameterless-session constructor above, but bound to the given
        /// session, so it works when several adapters are connected. Null arguments are not copied
        /// into the data contract, so the contract's own defaults are sent for them.
        /// </summary>
        public GroupGridMissing(Int32? nFirstRow, Int32? nNumberOfRows, Int32? nFirstColumn, Int32? nNumberOfColumns, Session session)
          : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGridMissing(nFirstRow,nNumberOfRows,nFirstColumn,nNumberOfColumns)");
            }

            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Retry loop.
                Int32 nRetryCounter = 0;
                for (;
                    nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                    nRetryCounter++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            // Construct data to be passed as a parameter.
                            Contracts.Data.Business.Objects.GroupGridMissing dataContracts = new Contracts.Data.Business.Objects.GroupGridMissing();
                            if (nFirstRow != null)
                            {
                                dataContracts.FirstRow = nFirstRow.Value;
                            }

                            if (nNumberOfRows != null)
                            {
                                dataContracts.NumberOfRows = nNumberOfRows.Value;
                            }

                            if (nFirstColumn != null)
                            {
                                dataContracts.FirstColumn = nFirstColumn.Value;
                            }

                            if (nNumberOfColumns != null)
                            {
                                dataContracts.NumberOfColumns = nNumberOfColumns.Value;
                            }


                            // Call the service.
                            LoadData(GetChannel().CreateWithInitialData(dataContracts));
                            SessionInstance.IsServiceAlive = true;

                            break; // The service call was successful, so exit the loop.
                        }
                        else
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("GroupGridMissing(int? nFirstRow,int? nNumberOfRows,int? nFirstColumn,int? nNumberOfColumns, ProxyArch.Session session): " + "Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                transaction.Commit(); 
            }
        }

        #region Deserialization on the client

        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Attaches the object to the deserialization session first, because the cache
            // registration and SetParentsAfterDeserialization below both work through that
            // session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Non-server objects will not be handled by OnDeserialization() on the server (since they only are created locally there).
            // Therefore the following is needed (resource objects are handled in CustomOnDeserialization() on the server).
            // We here add resource objects to the ObjectCache after deserialization (see also Session.FindOrCreateResourceObject()). 
            if ((_session != null) && IsResourceObject)
            {
                // Resource objects must be registered again in the static cache, because
                // deserialization bypasses LoadData, which is where that registration normally
                // happens.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }
        #endregion

        /// <summary>
        /// Asks the service for a new object with default values. Unlike the constructors that take
        /// initial values, this one opens no transaction scope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use GroupGridMissing(" +
            "ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public GroupGridMissing()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGridMissing()");
            }

            // Retry loop.
            Int32 nRetryCounter = 0;
            for (;
                nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCounter++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // Call the service.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;

                        break; // The service call was successful, so exit the loop.
                    }
                    else
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGridMissing(): " + "Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            } // End retry loop.
        }
        /// <summary>
        /// Creates a default object on the service through the given session. It uses the same
        /// retry rules as the other service calls in this class.
        /// </summary>
        public GroupGridMissing(Session session)
          : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGridMissing()");
            }

            // Retry loop.
            Int32 nRetryCounter = 0;
            for (;
                nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCounter++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // Call the service.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;

                        break; // The service call was successful, so exit the loop.
                    }
                    else
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGridMissing(ProxyArch.Session session): " + "Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            } // End retry loop.
        }


        #region Constructors for server objects
        internal GroupGridMissing(Contracts.Data.Business.Objects.GroupGridMissing data, IObject parent, Session session)
          : base(session)
        {
            // The parent must be set before LoadData, because the parent identifier may be used
            // while loading. The second argument is true here and false in the other internal
            // constructors.
            SetParent(parent, true); // SetParent must be called before LoadData since the parent identifier may be used duing load.
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        internal GroupGridMissing(Contracts.Data.Business.Objects.GroupGridMissing data, IObject parent, AssociationId aid, Session session)
          : base(session)
        {
            SetParent(parent, false); // SetParent must be called before LoadData since the parent identifier may be used duing load.
            LoadData(data);
            // The association id is assigned after LoadData, so it holds the value passed in
            // rather than anything set while loading.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Builds the object from a create notification. No service call is made here: field values
        /// come only from the embedded update notification, if one is present.
        /// </summary>
        internal GroupGridMissing(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
          : base(session, notificationCreate)
        {
            SetParent(parent, false); // SetParent must be called before LoadData since the parent identifier may be used duing load.
            UpdateObjectType(ObjectType.GroupGridMissing);
            if (notificationCreate.NotificationUpdate != null)
            {
                // Without an embedded update, the four fields keep their initial value of 0.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Marks the object as loaded so that later access does not trigger a reload from the
            // service.
            IsLoaded = true; // Since created by notification data has already been "loaded" on the server.
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Builds an object with no data: the fields stay 0 until update notifications arrive. It
        /// is still marked loaded and cached under its parent.
        /// </summary>
        internal GroupGridMissing(IObject parent, AssociationId aid, Session session)
          : base(session)
        {
            SetParent(parent, false); // SetParent must be called before LoadData since the parent identifier may be used duing load.
            UpdateObjectType(ObjectType.GroupGridMissing);
            _aid = aid;
            IsLoaded = true; // Since created by notification data has already been "loaded" on the server.
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Dynamical loading of object

        /// <summary>
        /// Data of any other contract type is ignored without an error, so callers may pass any
        /// object data here.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.GroupGridMissing dataContracts = data as Contracts.Data.Business.Objects.GroupGridMissing;
            if (dataContracts != null)
            {
                LoadData(dataContracts);
            }
        }

        /// <summary>
        /// Copies contract data into this object under LockObject, so concurrent loads and
        /// notifications do not interleave.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.GroupGridMissing data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten, so reloading or
                // notification data cannot replace the shared cached instance.
                if (IsLoaded && IsResourceObject)
                    return;

                Logger.DoLog("Loading GroupGridMissing with OID: {0}", data.OID);
                // IsLoaded stays false for the whole load and becomes true only at the end. If an
                // exception is thrown partway, the object therefore remains marked as not loaded.
                IsLoaded = false;

                // Check if explicit construction from a server created object.
                // If object is a resource object and negative OID then use the real OID from the server.
                // Note that the check for the second if-statement ensures that resource objects loaded from the service has
                // the correct OID (this can not be guaranteed by the simple check if the incoming OID is negative).
                if (data.OID < 0)
                {
                    // A negative OID is replaced with the server OID only when the session has a
                    // mapping for it. Otherwise the negative value is kept. For example, if the
                    // mapping sends -5 to 1042, the object is cached under 1042.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be final before this call, because SetOid registers the object in
                // the ObjectCache under that key.
                SetOid(data.OID); // This will also add to the ObjectCache.

                
                _fieldFirstRow = data.FirstRow;
                _fieldNumberOfRows = data.NumberOfRows;
                _fieldFirstColumn = data.FirstColumn;
                _fieldNumberOfColumns = data.NumberOfColumns;

                // The object is cached as newly created before base.LoadData runs, so base loading
                // can already find it by OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // Check if resource object.
                if (IsResourceObject)
                {
                  // Resource objects are also placed in the static cache, and that placement is
                  // what the early return above relies on later.
                  SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                }
                UpdateObjectType(ObjectType.GroupGridMissing);
                
                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads this object from the database.
        /// </summary>
        public override void Reload()
        {
            // Fetches the current state from the service and reloads it through LoadData. For a
            // resource object that is already loaded, LoadData returns without changing anything.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGridMissing.Reload()");
            }

            // Retry loop.
            Int32 nRetryCounter = 0;
            for (;
                nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCounter++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // Call the service.
                        Contracts.Data.Business.Objects.GroupGridMissing data = GetChannel().Reload(OID, ParentId, ServerObjectId);

                        // Load the newly created object.
                        LoadData(data);
                        
                        SessionInstance.IsServiceAlive = true;

                        break; // The service call was successful, so exit the loop.
                    }
                    else
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGridMissing.Reload(): " + "Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            } // End retry loop.
        }

        #endregion


        #endregion Constructors

        #region Simple properties


        /// <summary>
        /// First row of the disabled grid (counting from 1).
        /// </summary>
        [DefaultValue(0)]
        [Documentation("First row of the disabled grid (counting from 1).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 FirstRow
        {
            get
            {
                // Always read from field directly and do not use a local property for this (possibly cached during processing and not up to date with database).
                return _fieldFirstRow;
            }
            set
            {
                // An equal value returns at once, so no service call, rollback entry or
                // transaction is created for it.
                if (_fieldFirstRow.Equals(value))
                    return;

                // Update database and cache.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // Retry loop.
                    Int32 nRetryCounter = 0;
                    for (;
                        nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCounter++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // Do not initialize any local private fields in this object since the service is not yet invoked!
                                // When the service is invoked that means the server part has the lock on the resources
                                // and can initialize the object without locking issues.
                                // Furthermore that also ensures that the object reference stored in e.g. the ObjectCache or any
                                // object references returned by the service are returned to the Proxy.

                                // Call the service.
                                GetChannel().set_FirstRow(OID, ParentId, ServerObjectId, value);

                                // The old value is recorded for undo only after the service
                                // accepted the new one, and before the field is overwritten,
                                // because the rollback entry needs the previous value.
                                RollbackManager.Set(_fieldFirstRow, PropertyId.GroupGridMissing_FirstRow, this);
								

                                _fieldFirstRow = value;

                                SessionInstance.IsServiceAlive = true;

                                break; // The service call was successful, so exit the loop.
                            }
                            else
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGridMissing:int FirstRow: " + "Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    } // End retry loop.


                    // The commit is reached only when the loop ends without an exception. Any
                    // non-communication exception leaves the scope without a commit.
                    transaction.Commit();
                }
            }
        }


        /// <summary>
        /// Number of rows in the disabled grid.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Number of rows in the disabled grid.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 NumberOfRows
        {
            get
            {
                // Always read from field directly and do not use a local property for this (possibly cached during processing and not up to date with database).
                return _fieldNumberOfRows;
            }
            set
            {
                // Unchanged values skip the service call and the rollback entry, just as in
                // FirstRow.
                if (_fieldNumberOfRows.Equals(value))
                    return;

                // Update database and cache.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // Retry loop.
                    Int32 nRetryCounter = 0;
                    for (;
                        nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCounter++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // Do not initialize any local private fields in this object since the service is not yet invoked!
                                // When the service is invoked that means the server part has the lock on the resources
                                // and can initialize the object without locking issues.
                                // Furthermore that also ensures that the object reference stored in e.g. the ObjectCache or any
                                // object references returned by the service are returned to the Proxy.

                                // Call the service.
                                GetChannel().set_NumberOfRows(OID, ParentId, ServerObjectId, value);

                                RollbackManager.Set(_fieldNumberOfRows, PropertyId.GroupGridMissing_NumberOfRows, this);
								

                                _fieldNumberOfRows = value;

                                SessionInstance.IsServiceAlive = true;

                                break; // The service call was successful, so exit the loop.
                            }
                            else
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGridMissing:int NumberOfRows: " + "Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    } // End retry loop.


                    transaction.Commit();
                }
            }
        }


        /// <summary>
        /// First column of the disabled grid (counting from 1).
        /// </summary>
        [DefaultValue(0)]
        [Documentation("First column of the disabled grid (counting from 1).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 FirstColumn
        {
            get
            {
                // Always read from field directly and do not use a local property for this (possibly cached during processing and not up to date with database).
                return _fieldFirstColumn;
            }
            set
            {
                // Unchanged values skip the service call and the rollback entry, just as in
                // FirstRow.
                if (_fieldFirstColumn.Equals(value))
                    return;

                // Update database and cache.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // Retry loop.
                    Int32 nRetryCounter = 0;
                    for (;
                        nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCounter++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // Do not initialize any local private fields in this object since the service is not yet invoked!
                                // When the service is invoked that means the server part has the lock on the resources
                                // and can initialize the object without locking issues.
                                // Furthermore that also ensures that the object reference stored in e.g. the ObjectCache or any
                                // object references returned by the service are returned to the Proxy.

                                // Call the service.
                                GetChannel().set_FirstColumn(OID, ParentId, ServerObjectId, value);

                                RollbackManager.Set(_fieldFirstColumn, PropertyId.GroupGridMissing_FirstColumn, this);
								

                                _fieldFirstColumn = value;

                                SessionInstance.IsServiceAlive = true;

                                break; // The service call was successful, so exit the loop.
                            }
                            else
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGridMissing:int FirstColumn: " + "Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    } // End retry loop.


                    transaction.Commit();
                }
            }
        }


        /// <summary>
        /// Number of columns in the disabled grid.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Number of columns in the disabled grid.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Int32 NumberOfColumns
        {
            get
            {
                // Always read from field directly and do not use a local property for this (possibly cached during processing and not up to date with database).
                return _fieldNumberOfColumns;
            }
            set
            {
                // Unchanged values skip the service call and the rollback entry, just as in
                // FirstRow.
                if (_fieldNumberOfColumns.Equals(value))
                    return;

                // Update database and cache.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    // Retry loop.
                    Int32 nRetryCounter = 0;
                    for (;
                        nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCounter++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // Do not initialize any local private fields in this object since the service is not yet invoked!
                                // When the service is invoked that means the server part has the lock on the resources
                                // and can initialize the object without locking issues.
                                // Furthermore that also ensures that the object reference stored in e.g. the ObjectCache or any
                                // object references returned by the service are returned to the Proxy.

                                // Call the service.
                                GetChannel().set_NumberOfColumns(OID, ParentId, ServerObjectId, value);

                                RollbackManager.Set(_fieldNumberOfColumns, PropertyId.GroupGridMissing_NumberOfColumns, this);
								

                                _fieldNumberOfColumns = value;

                                SessionInstance.IsServiceAlive = true;

                                break; // The service call was successful, so exit the loop.
                            }
                            else
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            }
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("GroupGridMissing:int NumberOfColumns: " + "Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    } // End retry loop.


                    transaction.Commit();
                }
            }
        }


        #endregion Simple properties

        #region Navigation help methods

        /// <summary>
        /// Update the service if this object was only associated locally with its containing object.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GroupGridMissing.OnUpdatedAssociation()");
            }

            // Retry loop.
            Int32 nRetryCounter = 0;
            for (;
                nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCounter++)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // Call the service.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
                        SessionInstance.IsServiceAlive = true;

                        break; // The service call was successful, so exit the loop.
                    }
                    else
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("GroupGridMissing.OnUpdatedAssociation(): " + "Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            } // End retry loop.
        }

        #endregion Navigation help methods

        #region Get channel, session and service access methods

        /// <summary>
        /// Gets the WCF proxy communication channel to the service hosting this type.
        /// </summary>        
        private Contracts.Service.Business.Objects.IGroupGridMissing GetChannel()
        {
            // Retrieve the WCF channel for this type from the SessionManager.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IGroupGridMissing>("IGroupGridMissing", SessionInstance);
        }

        /// <summary>
        /// Returns the (WCF) proxy object (the communication channel) that is used to communicate with the host application.
        /// </summary>
        /// <returns>The communication channel.</returns>
        object IProxy.GetProxy()
        {
            // Exposes the same per-session channel that the service calls in this class use.
            return GetChannel();
        }

        #endregion Get channel, session and service access methods

        #region Notification handler methods

        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;

            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override Boolean ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            // The default (base class) processing of the delete sub-object notification is sufficiently in this case.
            // Hence just invoke the customized code.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet in turn, so when a packet list holds several changes to one
        /// property, the last one wins. Unknown property ids go to the custom handler.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 version = packet.Version; // For attributes only
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.GroupGridMissing_FirstRow:
                        // NewValue must be a boxed Int32, because unboxing it as any other type
                        // throws InvalidCastException. The packet version is passed along with the
                        // value, so the update can be checked against it.
                        SetVersionAndUpdate<Int32>(PropertyId.GroupGridMissing_FirstRow, version, ref _fieldFirstRow, (Int32)packet.NewValue);
                        break;
                    case PropertyId.GroupGridMissing_NumberOfRows:
                        SetVersionAndUpdate<Int32>(PropertyId.GroupGridMissing_NumberOfRows, version, ref _fieldNumberOfRows, (Int32)packet.NewValue);
                        break;
                    case PropertyId.GroupGridMissing_FirstColumn:
                        SetVersionAndUpdate<Int32>(PropertyId.GroupGridMissing_FirstColumn, version, ref _fieldFirstColumn, (Int32)packet.NewValue);
                        break;
                    case PropertyId.GroupGridMissing_NumberOfColumns:
                        SetVersionAndUpdate<Int32>(PropertyId.GroupGridMissing_NumberOfColumns, version, ref _fieldNumberOfColumns, (Int32)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion Notification handler methods

        #region find, get and is method overriding

        /// <summary>
        /// Tries to find any type object (both objects and value types) with the given OID in the "object cache" (see ProxyArch.Session.ObjectCache or use the
        /// method Session.FindInAllObjectCache() instead, since this method hide that the real implementation is to invoke Session.FindInAllObjectCache()).
        /// The search does NOT traverse the whole ownership tree (i.e. all object from Session. The Session.ObjectCache which used for lookup only contains objects that
        /// have been created, loaded or navigated on the Proxy. That is drastically faster that traversing the whole object tree and ensures
        /// few network calls (these are only done if an object is not in cache in the Proxy AND is owned by the the current object, this will
        /// determined using ObjectCache information if that is loaded into the Proxy).
        /// </summary>
        /// <param name="nOid">The OID to look for.</param>
        /// <returns>The object if found, otherwise null.</returns>
        public override IObject FindObject(Int32 nOid)
        {
            IObject objFound = null;

            if (Logger.IsDebugEnabled)
            {
                // The debug guard only covers the start message. The result messages in the
                // finally block are written whether or not debug logging is enabled.
                Logger.DoLog(String.Format("Starting GroupGridMissing[{1}]:FindObject({0})", nOid, OID));
            }

            try
            {
                objFound = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.FindObject(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {

                // The finally block also runs when the search throws. In that case objFound is
                // still null, so "did not find" is logged before the exception propagates.
                if (objFound != null)
                {
                    Logger.DoLog(String.Format("GroupGridMissing[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, OID));
                }
                else
                {
                    Logger.DoLog(String.Format("GroupGridMissing[{1}].FindObject({0}) did not find Object", nOid, OID));
                }
            }

            return objFound;
        }

        /// <summary>
        /// Tries to find any type object (both objects and value types) with the given OID spanning the whole ownership tree.
        /// 
        /// The search is the most exact (but slowest) since the object model ownership tree is traversed (i.e. all server objects will be loaded since that is the
        /// only way to determine its content). It is by far the most costly (hierarchically spoken) find method of the four available in proxy code.
        /// If the object found is not loaded it and all its direct "children" will be loaded (down to the server object level).
        /// </summary>
        /// <param name="nOid">The OID to look for.</param>
        /// <returns>The object if found, otherwise null.</returns>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            IObject objFound = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(String.Format("Starting GroupGridMissing[{1}]:FindObjectDeep({0})", nOid, OID));
            }

            try
            {
                objFound = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.FindObjectDeep(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {

                if (objFound != null)
                {
                    Logger.DoLog(String.Format("GroupGridMissing[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, OID));
                }
                else
                {
                    Logger.DoLog(String.Format("GroupGridMissing[{1}].FindObjectDeep({0}) did not find Object", nOid, OID));
                }
            }

            return objFound;
        }

        /// <summary>
        /// Collects the server objects below this object in the ownership hierarchy.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Whether only loaded objects are included.</param>
        /// <param name="nHierarchyLevel">The hierarchy level of this object.</param>
        /// <param name="dictServerObjects">Receives the server objects with their hierarchy level.</param>
        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            // The null check runs before the try block, because the finally block reads
            // dictServerObjects.Count and would throw on null.
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(String.Format("Starting GroupGridMissing[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID));
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.GetChildServerObjects(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog(String.Format("GroupGridMissing[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count));
            }
        }

        /// <summary>
        /// Collects this object and its sub-objects.
        /// </summary>
        /// <param name="childObjects">Receives the objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // A null list is rejected before anything is added to it.
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.GetChildSubObjects(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Tries to find the ServerObject with the given ServerObject Id.
        /// The search does traverse the whole ownership tree (i.e. all server objects from the client "Root").
        /// Since the server objects are used for internal lookup only the search will be fast, but server object must be loaded before calling this method
        /// (by calling "GetChildServerObjects()" on e.g. a derived object like the GeneratedCode object).
        /// </summary>
        /// <param name="nServerObjectId">The server object id to look for.</param>
        /// <returns>The object if found, otherwise null.</returns>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject objFound = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(String.Format("Starting GroupGridMissing[{1}]:FindServerObject({0})", nServerObjectId, OID));
            }

            try
            {
                objFound = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.FindServerObject(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {

                if (objFound != null)
                {
                    Logger.DoLog(String.Format("GroupGridMissing[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, OID));
                }
                else
                {
                    Logger.DoLog(String.Format("GroupGridMissing[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID));
                }
            }

            return objFound;
        }

        /// <summary>
        /// Given the OID for an object return if this object is referenced
        /// in the ownership hierarchy from this object (i.e. can possibly be found with the "Find..."
        /// methods). 
        /// </summary>
        /// <param name="nOid">The OID to look for.</param>
        /// <returns>True if referenced, otherwise false.</returns>
        public override Boolean IsReferencedInHierarchy(Int32 nOid)
        {
            Boolean bFound = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(String.Format("Starting GroupGridMissing[{1}]:IsReferencedInHierarchy({0})", nOid, OID));
            }

            try
            {
                bFound = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.IsReferencedInHierarchy(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog(String.Format("GroupGridMissing[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bFound, OID));
            }

            return bFound;
        }
        #endregion find, get and is method overriding

        #region Undo functionality

        /// <summary>
        /// To undo property change on the client.
        /// </summary>
        /// <param name="operation">The undo operation.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is undone. Any further entries in the
            // operation are not processed here.
            UndoProperty property = operation[0];
            PropertyId id         = property.Id;
            Object     value      = property.Value;
            switch (id)
            {
              case PropertyId.GroupGridMissing_FirstRow:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFirstRow + "] Orig Value = [" + value + "].", "Undo");
                Object origFirstRow = _fieldFirstRow;
                // Value must be a boxed Int32, because it is unboxed directly and any other type
                // throws InvalidCastException.
                _fieldFirstRow = (Int32)value;
                value = origFirstRow;
                break;
              case PropertyId.GroupGridMissing_NumberOfRows:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldNumberOfRows + "] Orig Value = [" + value + "].", "Undo");
                Object origNumberOfRows = _fieldNumberOfRows;
                _fieldNumberOfRows = (Int32)value;
                value = origNumberOfRows;
                break;
              case PropertyId.GroupGridMissing_FirstColumn:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldFirstColumn + "] Orig Value = [" + value + "].", "Undo");
                Object origFirstColumn = _fieldFirstColumn;
                _fieldFirstColumn = (Int32)value;
                value = origFirstColumn;
                break;
              case PropertyId.GroupGridMissing_NumberOfColumns:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldNumberOfColumns + "] Orig Value = [" + value + "].", "Undo");
                Object origNumberOfColumns = _fieldNumberOfColumns;
                _fieldNumberOfColumns = (Int32)value;
                value = origNumberOfColumns;
                break;
              default:
                value = OnCustomUndo(id, value);
                break;
            }
            property.Value = value;
        }

        #endregion Undo functionality

        #region Internal find, get and is services

        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // This object matches its own OID before the sub-object search starts, so that
                // search never runs for it.
                if (OID == nOid)
                {
                    return this;
                }

                IObject objFound = null;
                objFound = OnInternalFindObject(nOid);

                return objFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.InternalFindObject(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject objFound = null;

                // This object:
                if (OID == nOid)
                {
                    return this;
                }

                objFound = OnInternalFindObjectDeep(nOid); // All other object/value types
                return objFound;
            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.InternalFindObjectDeep(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
           try
             {
                IObject objFound = null;

                objFound = OnInternalFindServerObject(nServerObjectId);

                return objFound;
            } 
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.InternalFindServerObject(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                // Increment the hierarchy level (we are doing DFS here).
                // This parameter is used by the caller to e.g. pass object to the GUI with information of its level in the hierarchy.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
            catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.InternalGetChildServerObjects(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its sub-objects, so the list is in pre-order with
                // this object first.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);

            } catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.InternalGetChildSubObjects(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override bool InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                // Standard search algorithm:
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);

            } catch (Exception e)
            {
                Logger.DoLog("GroupGridMissing.InternalIsReferencedInHierarchy(): " + "Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion internal find, get and is services

     }

}
