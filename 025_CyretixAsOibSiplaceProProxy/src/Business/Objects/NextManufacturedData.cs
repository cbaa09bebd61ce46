/*
 * Keeps a client-side copy of an object that has three sub-object links: two production-schedule
 * entries and one job entry. It mirrors changes to those links to a remote service through a typed
 * channel that it gets from the session. Constructors, Reload, OnUpdatedAssociation and the three
 * property setters call the service inside a retry loop. That loop is bounded by the session's
 * MaxNumberOfRetryAttempts. Service results go through LoadData, which maps negative OIDs,
 * registers the object in the session's object cache and rebuilds or reuses the child proxies.
 * Setters record the previous link with RollbackManager so IUndo.Undo can swap it back, and
 * create, update and delete notifications patch the same three fields directly. Traversal methods
 * look at this object, then the first schedule link, the second, the job link, and finally a
 * custom hook.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Serializable and an IDeserializationCallback, so a deserialized instance is bound to a
    /// session and its parents again before use. IProxy exposes the service channel, and IUndo lets
    /// rollback restore the three link properties.
    /// </summary>
    [Serializable]
    public sealed class  NextManufacturedData : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Constructor & Initialization.
        /// <summary>
        /// Asks the service to create a new object that already holds the three links, in a single
        /// call. This constructor takes no session, so SessionInstance is whatever the base class's
        /// parameterless construction sets up. The Obsolete message limits that to a single adapter
        /// connection. The whole create runs inside a TransactionScope on that session.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedData(NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData,NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData2,NextManufacturedJobData objNextManufacturedJobData)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting NextManufacturedData(objNextManufacturedProdScheduleData==null?0:objNextManufacturedProdScheduleData.OID,objNextManufacturedProdScheduleData2==null?0:objNextManufacturedProdScheduleData2.OID,objNextManufacturedJobData==null?0:objNextManufacturedJobData.OID)");
            // The scope wraps the entire retry loop, so Commit runs once, after the loop has been
            // left, and never once per attempt.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // nAttempt counts tries and is passed by ref to both helper methods, so they can
                // change the count that bounds this loop. The loop ends early only through break
                // after a successful create, or through a rethrown exception that is neither a
                // communication nor a socket exception.
                int nAttempt = 0;
                while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the session reports the service as not alive and is not
                        // initializing, no create is sent on this pass. ForceCheckAlive runs
                        // instead and the loop tries again. The create call happens only once the
                        // session is alive or initializing.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
                        else
                        {
                            // Only the OIDs of the passed proxies are copied into fresh contract
                            // objects, and a null argument leaves that link unset. For example,
                            // passing null, null and a job proxy with OID 42 sends data whose two
                            // schedule links are null and whose job link carries only OID 42.
                            var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData();
							if (objNextManufacturedProdScheduleData != null) data.NextManufacturedProdScheduleData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData() {OID = objNextManufacturedProdScheduleData.OID};
							if (objNextManufacturedProdScheduleData2 != null) data.NextManufacturedProdScheduleData2 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData() {OID = objNextManufacturedProdScheduleData2.OID};
							if (objNextManufacturedJobData != null) data.NextManufacturedJobData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData() {OID = objNextManufacturedJobData.OID};
                            // The service returns the created object's data, and LoadData applies
                            // it here, giving this proxy its OID and child proxies. IsServiceAlive
                            // is set only after this succeeds.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                    catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
					catch (Exception ex)
					{
						// Log Exception
						Logger.DoLog("NextManufacturedData(ProxyBiz.NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData,ProxyBiz.NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData2,ProxyBiz.NextManufacturedJobData objNextManufacturedJobData): Got exception!", Logger.LogLevel.Error, ex);
						// Any other exception is logged and rethrown at once, with no further
						// attempts. In this constructor that also jumps past scope.Commit.
						throw;
					}
				}
                // Reached either through break after a successful create or because nAttempt
                // reached the limit without one; the scope is committed in both cases.
                scope.Commit();
            }
            
        }

		/// <summary>
		/// Handles the Deserialization OnDeserialization event.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Binds the deserialized instance to the session marked for deserialization. Resource
			// objects then go back into the static non-server cache under their OID, and parent
			// links are restored last, once the session is in place.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject) _session.ObjectCache.AddStaticNonServer(OID,this);
			SetParentsAfterDeserialization();
		}
		/// <summary>
		/// Creates a blank object on the service, with no links, and loads the result. Unlike the
		/// seeded constructors it opens no TransactionScope, and it returns from inside the loop on
		/// success.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedData()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting NextManufacturedData()");
           
			int nAttempt = 0;
            while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nAttempt);
                    else
                    {
                        // Create takes no arguments, so all three links come back as whatever the
                        // service puts in a new object. LoadData then builds child proxies only
                        // for links that are not null.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
				catch (Exception ex)
				{
					// Log Exception
					Logger.DoLog("NextManufacturedData(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
        }

        /// <summary>
        /// Session-aware version of the parameterless constructor. base(session) fixes
        /// SessionInstance before the loop reads MaxNumberOfRetryAttempts from it, so every attempt
        /// goes through that session's channel.
        /// </summary>
        public NextManufacturedData(Session session) : base(session)
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting NextManufacturedData()");
           
			int nAttempt = 0;
            while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nAttempt);
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
				catch (Exception ex)
				{
					// Log Exception
					Logger.DoLog("NextManufacturedData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
        }
		/// <summary>
		/// Session-aware version of the seeded constructor. It copies the OIDs of the non-null
		/// arguments into a contract object, calls CreateWithInitialData with retries, loads the
		/// result and commits the scope. Because base(session) runs first, the TransactionScope and
		/// retry limit belong to the given session.
		/// </summary>
		public NextManufacturedData(NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData, NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData2, NextManufacturedJobData objNextManufacturedJobData, Session session) : base(session)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NextManufacturedData(objNextManufacturedProdScheduleData==null?0:objNextManufacturedProdScheduleData.OID,objNextManufacturedProdScheduleData2==null?0:objNextManufacturedProdScheduleData2.OID,objNextManufacturedJobData==null?0:objNextManufacturedJobData.OID)");
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				int nAttempt = 0;
				while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						else
						{
							var data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData();
if (objNextManufacturedProdScheduleData != null) data.NextManufacturedProdScheduleData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData() {OID = objNextManufacturedProdScheduleData.OID};
if (objNextManufacturedProdScheduleData2 != null) data.NextManufacturedProdScheduleData2 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData() {OID = objNextManufacturedProdScheduleData2.OID};
if (objNextManufacturedJobData != null) data.NextManufacturedJobData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData() {OID = objNextManufacturedJobData.OID};
							// As in the obsolete seeded constructor, the returned data rather than
							// the arguments decides which child proxies end up in the three
							// fields.
							LoadData(GetChannel().CreateWithInitialData(data));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
					catch (System.Net.Sockets.SocketException sex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance); }
					catch (Exception ex)
					{
						// Log Exception
						Logger.DoLog("NextManufacturedData(ProxyBiz.NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData,ProxyBiz.NextManufacturedProductionScheduleData objNextManufacturedProdScheduleData2,ProxyBiz.NextManufacturedJobData objNextManufacturedJobData, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				scope.Commit();
			}
		
		}
        /// <summary>
        /// Wraps contract data that has already been received, such as data nested inside a
        /// parent's data, without calling the service. The parent is set first, passing true as
        /// SetParent's second argument where the other internal constructors pass false. Then the
        /// data is loaded, and only after that, with the OID final, is the object added to the
        /// parent's sub-object cache.
        /// </summary>
        internal NextManufacturedData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData data, IObject parent, Session session) : base(session)
        {
            SetParent(parent,true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Same order as the constructor above, but it also stores the association id in _aid.
        /// OnUpdatedAssociation later sends that id to the service as an int.
        /// </summary>
        internal NextManufacturedData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent,false);
            LoadData(data);
			_aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds a proxy from a create notification. When the notification carries an update,
        /// ProcessUpdateNotification fills the link fields from its packets. IsLoaded is set to
        /// true even when no update came with it, in which case all three links stay null.
        /// </summary>
        internal NextManufacturedData(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session,notificationCreate)
        {
            SetParent(parent,false);
            UpdateObjectType(ObjectType.NextManufacturedData);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds an empty proxy tied to a parent under the given association id. No data is
        /// loaded, yet IsLoaded becomes true, so the links stay null until notifications, setters
        /// or Reload fill them.
        /// </summary>
        internal NextManufacturedData(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent,false);
            UpdateObjectType(ObjectType.NextManufacturedData);
			_aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

		#region Internal members & methods.
        
        /// <summary>
        /// Used when only base-typed contract data is at hand. If the data is not a
        /// NextManufacturedData contract object, the as-cast yields null and the call does nothing,
        /// raising no error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var specializedObjectBase = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData;
            if (specializedObjectBase != null)
            {
                LoadData(specializedObjectBase);
            }
        }

        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData data)
        {
            // All loading of this proxy is serialized on LockObject, so two loads can't interleave
            // their updates to the OID, the caches and the three link fields.
            lock (LockObject)
            {
                // An already loaded resource object ignores new data completely, including changed
                // links. Other objects are rebuilt on every call.
                if (IsLoaded && IsResourceObject) return;
                Logger.DoLog(@"Loading NextManufacturedData with OID: {0}",data.OID);
                // IsLoaded stays false during the rebuild and turns true only at the very end. If
                // a step below throws, the object stays marked as not loaded.
                IsLoaded = false;
                // A negative OID is replaced by its entry in the session's MapOids when one
                // exists, and the data object itself is changed too. For example, data.OID = -3
                // with MapOids[-3] = 1500 gives SetOid(1500). A negative OID with no mapping is
                // kept unchanged.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
				SetOid(data.OID);
                // Registration uses the OID after the mapping above and happens before
                // base.LoadData and before any child proxy is built.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID,this);
                base.LoadData(data);
                
#region NextManufacturedProdScheduleData
                
                // An existing child proxy is reused and reloaded in place only when both its OID
                // and its object type match the incoming data. Otherwise ObjectInstanceHelper
                // fetches or creates one with this object as parent under the first-lane
                // association id. Reusing it keeps outside references pointing at the live
                // instance.
                if (data.NextManufacturedProdScheduleData != null)
                {
                    if (_fieldNextManufacturedProdScheduleData != null && _fieldNextManufacturedProdScheduleData.OID == data.NextManufacturedProdScheduleData.OID && (int)_fieldNextManufacturedProdScheduleData.ObjectType == data.NextManufacturedProdScheduleData.ObjectType_Int)
                    {
                        _fieldNextManufacturedProdScheduleData.LoadData(data.NextManufacturedProdScheduleData);
                    }
                    else
                    {
                        _fieldNextManufacturedProdScheduleData = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData,NextManufacturedProductionScheduleData>(SessionInstance,data.NextManufacturedProdScheduleData,this,AssociationId.NextManufacturedData_m_spNextManufacturedProdScheduleData,false);
                    }
                }
                else
                {
                    // A null link in the data just clears the field. Unlike the setter, it does
                    // not first detach the old child from its parent and cache.
                    _fieldNextManufacturedProdScheduleData = null;
                }
#endregion                
                
#region NextManufacturedProdScheduleData2
                
                // Same reuse-or-create rule as the first link, but under the second-lane
                // association id.
                if (data.NextManufacturedProdScheduleData2 != null)
                {
                    if (_fieldNextManufacturedProdScheduleData2 != null && _fieldNextManufacturedProdScheduleData2.OID == data.NextManufacturedProdScheduleData2.OID && (int)_fieldNextManufacturedProdScheduleData2.ObjectType == data.NextManufacturedProdScheduleData2.ObjectType_Int)
                    {
                        _fieldNextManufacturedProdScheduleData2.LoadData(data.NextManufacturedProdScheduleData2);
                    }
                    else
                    {
                        _fieldNextManufacturedProdScheduleData2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData,NextManufacturedProductionScheduleData>(SessionInstance,data.NextManufacturedProdScheduleData2,this,AssociationId.NextManufacturedData_m_spNextManufacturedProdScheduleData2,false);
                    }
                }
                else
                {
                    _fieldNextManufacturedProdScheduleData2 = null;
                }
#endregion                
                
#region NextManufacturedJobData
                
                // Same reuse-or-create rule again, with the job contract and proxy types and the
                // job association id.
                if (data.NextManufacturedJobData != null)
                {
                    if (_fieldNextManufacturedJobData != null && _fieldNextManufacturedJobData.OID == data.NextManufacturedJobData.OID && (int)_fieldNextManufacturedJobData.ObjectType == data.NextManufacturedJobData.ObjectType_Int)
                    {
                        _fieldNextManufacturedJobData.LoadData(data.NextManufacturedJobData);
                    }
                    else
                    {
                        _fieldNextManufacturedJobData = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData,NextManufacturedJobData>(SessionInstance,data.NextManufacturedJobData,this,AssociationId.NextManufacturedData_m_spNextManufacturedJobData,false);
                    }
                }
                else
                {
                    _fieldNextManufacturedJobData = null;
                }
#endregion                

                // Resource objects also go into the static non-server cache, the same cache
                // OnDeserialization fills.
                if (IsResourceObject) SessionInstance.ObjectCache.AddStaticNonServer(OID,this);
                // The object type and the completion hook come after all three links are set, so
                // OnLoadDataComplete sees the final field values.
                UpdateObjectType(ObjectType.NextManufacturedData);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches the current data by OID, ParentId and ServerObjectId and passes it through
        /// LoadData, with the same retry loop. For a resource object that is already loaded,
        /// LoadData returns early, so Reload leaves it unchanged.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled) Logger.DoLog("Starting NextManufacturedData.Reload()");
            
			int nAttempt = 0;
            while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nAttempt);
                    else
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData data = GetChannel().Reload(OID,ParentId,ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
				catch (Exception ex)
				{
					// Log Exception
					Logger.DoLog("NextManufacturedData.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
        }

        #endregion


        
		#region Properties



        #region NextManufacturedProdScheduleData

        /// <summary>
        /// The getter only returns the cached field and never contacts the service. Writes go to
        /// the service first and then to the field.
        /// </summary>
        [Documentation(@"Holds Production Schedule related data for the first conveyor lane.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
		
        public NextManufacturedProductionScheduleData NextManufacturedProdScheduleData
        {
            get { return _fieldNextManufacturedProdScheduleData; }
            set
            {
                // An equal current value returns with no service call. When both the current and
                // the new value are null, this check does not return, so the service is still sent
                // null.
                if (_fieldNextManufacturedProdScheduleData != null && _fieldNextManufacturedProdScheduleData.Equals(value)) return; 

                // ValidateObjectSessionInstances runs before the scope opens and before any
                // service call, so any exception it throws leaves nothing started.
                ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int nAttempt = 0;
                    while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
                            else
                            {
                                // The old child is detached from its sub-object cache and parent
                                // before the service is called. The reference check avoids
                                // detaching the very instance being assigned again.
                                if (_fieldNextManufacturedProdScheduleData != null && !ReferenceEquals(_fieldNextManufacturedProdScheduleData, value)) _fieldNextManufacturedProdScheduleData.RemoveFromSubObjectCacheAndSetParentNull();
                                if (value != null)
                                {
                                    // The order is: service updated first, then RollbackManager
                                    // records the previous field value (possibly null) under this
                                    // property id, then the field changes. That recorded value is
                                    // what IUndo.Undo later restores. The new child gets this
                                    // object as parent and joins its sub-object cache.
                                    GetChannel().set_NextManufacturedProdScheduleData(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldNextManufacturedProdScheduleData, PropertyId.NextManufacturedData_NextManufacturedProdScheduleData, this);
                                    _fieldNextManufacturedProdScheduleData = value;
                                    _fieldNextManufacturedProdScheduleData.SetParent(this,false);
                                    _fieldNextManufacturedProdScheduleData.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    // Clearing the link sends null to the service and still
                                    // records the old value, so an undo can bring the previous
                                    // child back.
                                    GetChannel().set_NextManufacturedProdScheduleData(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldNextManufacturedProdScheduleData, PropertyId.NextManufacturedData_NextManufacturedProdScheduleData, this);
                                    _fieldNextManufacturedProdScheduleData = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                        catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
						catch (Exception ex)
						{
							// Log Exception
							Logger.DoLog("NextManufacturedData:ProxyBiz.NextManufacturedProductionScheduleData NextManufacturedProdScheduleData: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
                    // Committed after the loop, whether it ended by break or by using up its
                    // attempts; a rethrown exception skips this line.
                    scope.Commit();
                }
            }
        }



        #endregion

        #region NextManufacturedProdScheduleData2

        /// <summary>
        /// Same write protocol as the first-lane property: equality shortcut, validation, detach
        /// old child, service call, rollback record, reattach. It uses the second-lane channel
        /// method and property id.
        /// </summary>
        [Documentation(@"Holds Production Schedule related data for the second conveyor lane.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
		
        public NextManufacturedProductionScheduleData NextManufacturedProdScheduleData2
        {
            get { return _fieldNextManufacturedProdScheduleData2; }
            set
            {
                if (_fieldNextManufacturedProdScheduleData2 != null && _fieldNextManufacturedProdScheduleData2.Equals(value)) return; 

                ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int nAttempt = 0;
                    while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
                            else
                            {
                                if (_fieldNextManufacturedProdScheduleData2 != null && !ReferenceEquals(_fieldNextManufacturedProdScheduleData2, value)) _fieldNextManufacturedProdScheduleData2.RemoveFromSubObjectCacheAndSetParentNull();
                                if (value != null)
                                {
                                    GetChannel().set_NextManufacturedProdScheduleData2(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldNextManufacturedProdScheduleData2, PropertyId.NextManufacturedData_NextManufacturedProdScheduleData2, this);
                                    _fieldNextManufacturedProdScheduleData2 = value;
                                    _fieldNextManufacturedProdScheduleData2.SetParent(this,false);
                                    _fieldNextManufacturedProdScheduleData2.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_NextManufacturedProdScheduleData2(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldNextManufacturedProdScheduleData2, PropertyId.NextManufacturedData_NextManufacturedProdScheduleData2, this);
                                    _fieldNextManufacturedProdScheduleData2 = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                        catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
						catch (Exception ex)
						{
							// Log Exception
							Logger.DoLog("NextManufacturedData:ProxyBiz.NextManufacturedProductionScheduleData NextManufacturedProdScheduleData2: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
                    scope.Commit();
                }
            }
        }



        #endregion

        #region NextManufacturedJobData

        /// <summary>
        /// Same write protocol for the job link, using set_NextManufacturedJobData and its own
        /// property id for rollback.
        /// </summary>
        [Documentation(@"Holds Job related data")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
		
        public NextManufacturedJobData NextManufacturedJobData
        {
            get { return _fieldNextManufacturedJobData; }
            set
            {
                if (_fieldNextManufacturedJobData != null && _fieldNextManufacturedJobData.Equals(value)) return; 

                ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int nAttempt = 0;
                    while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
                            else
                            {
                                if (_fieldNextManufacturedJobData != null && !ReferenceEquals(_fieldNextManufacturedJobData, value)) _fieldNextManufacturedJobData.RemoveFromSubObjectCacheAndSetParentNull();
                                if (value != null)
                                {
                                    GetChannel().set_NextManufacturedJobData(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldNextManufacturedJobData, PropertyId.NextManufacturedData_NextManufacturedJobData, this);
                                    _fieldNextManufacturedJobData = value;
                                    _fieldNextManufacturedJobData.SetParent(this,false);
                                    _fieldNextManufacturedJobData.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_NextManufacturedJobData(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldNextManufacturedJobData, PropertyId.NextManufacturedData_NextManufacturedJobData, this);
                                    _fieldNextManufacturedJobData = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                        catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
						catch (Exception ex)
						{
							// Log Exception
							Logger.DoLog("NextManufacturedData:ProxyBiz.NextManufacturedJobData NextManufacturedJobData: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
                    scope.Commit();
                }
            }
        }



        #endregion


        #endregion

		#region Methods to be implemented by derived class


		/// <summary>
		/// Reports to the service that this object's association changed. It sends _aid as an int
		/// together with OID, ParentId and ServerObjectId. _aid is assigned by the constructors
		/// that take an AssociationId. The retry loop is the same, but there is no transaction
		/// scope.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting NextManufacturedData.OnUpdatedAssociation()");

			int nAttempt = 0;
            while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nAttempt);
                    else
                    {
						GetChannel().AssociationChanged_Int(OID,ParentId,ServerObjectId,(int)_aid);
						SessionInstance.IsServiceAlive = true;
						return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance); }
                catch (System.Net.Sockets.SocketException sex){ ReliableChannelHelper.HandleCommunicationError(ref nAttempt,sex,SessionInstance); }
				catch (Exception ex)
				{
					// Log Exception
					Logger.DoLog("NextManufacturedData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
        }
		/// <summary>
		/// Looks up the channel from SessionManager by interface name and session on every call;
		/// nothing is kept here. Each retry attempt therefore asks for the channel again.
		/// </summary>
		private INextManufacturedData GetChannel()
		{
			return SessionManager.GetChannel<INextManufacturedData>(@"INextManufacturedData",SessionInstance);
        }
		/// <summary>
		/// Exposes the same channel that GetChannel returns, typed as object.
		/// </summary>
		object IProxy.GetProxy()
		{
            return GetChannel();
        }
        #endregion

		#region Notification processing


		/// <summary>
		/// Dispatches on the notification's association id. A link is replaced only when it is
		/// empty or still has OID 0, so a link that already has a real proxy keeps it. Unknown
		/// association ids go to OnCustomProcessCreateNotification.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			switch ((AssociationId)notificationCreate.AID_Int)
			{
				
				case AssociationId.NextManufacturedData_m_spNextManufacturedProdScheduleData:
					if (_fieldNextManufacturedProdScheduleData == null || _fieldNextManufacturedProdScheduleData.OID == 0) _fieldNextManufacturedProdScheduleData = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<NextManufacturedProductionScheduleData>(SessionInstance,notificationCreate,this);
				
					break;
				
				case AssociationId.NextManufacturedData_m_spNextManufacturedProdScheduleData2:
					if (_fieldNextManufacturedProdScheduleData2 == null || _fieldNextManufacturedProdScheduleData2.OID == 0) _fieldNextManufacturedProdScheduleData2 = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<NextManufacturedProductionScheduleData>(SessionInstance,notificationCreate,this);
				
					break;
				
				case AssociationId.NextManufacturedData_m_spNextManufacturedJobData:
					if (_fieldNextManufacturedJobData == null || _fieldNextManufacturedJobData.OID == 0) _fieldNextManufacturedJobData = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<NextManufacturedJobData>(SessionInstance,notificationCreate,this);
				
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// Checks the three links in order, and the first whose OID matches is removed. It is
		/// dropped from ServerParentNamed when that is set, the field is cleared and true is
		/// returned. Only the direct links are compared, never their descendants. With no match,
		/// the custom hook's result is returned.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldNextManufacturedProdScheduleData != null)
			{
				if (_fieldNextManufacturedProdScheduleData.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldNextManufacturedProdScheduleData);
					}
					_fieldNextManufacturedProdScheduleData = null;
					return true;
				}
			}
			if (_fieldNextManufacturedProdScheduleData2 != null)
			{
				if (_fieldNextManufacturedProdScheduleData2.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldNextManufacturedProdScheduleData2);
					}
					_fieldNextManufacturedProdScheduleData2 = null;
					return true;
				}
			}
			if (_fieldNextManufacturedJobData != null)
			{
				if (_fieldNextManufacturedJobData.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldNextManufacturedJobData);
					}
					_fieldNextManufacturedJobData = null;
					return true;
				}
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each packet in order, routed by property id, passing its version and the field
		/// by ref to SetVersionAndUpdate. NewValue is cast explicitly: null passes through, while a
		/// value of another type throws InvalidCastException and skips the remaining packets.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (var packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					
					case PropertyId.NextManufacturedData_NextManufacturedProdScheduleData:
						SetVersionAndUpdate(PropertyId.NextManufacturedData_NextManufacturedProdScheduleData,version,ref _fieldNextManufacturedProdScheduleData,(NextManufacturedProductionScheduleData)packet.NewValue);
						break;
					
					case PropertyId.NextManufacturedData_NextManufacturedProdScheduleData2:
						SetVersionAndUpdate(PropertyId.NextManufacturedData_NextManufacturedProdScheduleData2,version,ref _fieldNextManufacturedProdScheduleData2,(NextManufacturedProductionScheduleData)packet.NewValue);
						break;
					
					case PropertyId.NextManufacturedData_NextManufacturedJobData:
						SetVersionAndUpdate(PropertyId.NextManufacturedData_NextManufacturedJobData,version,ref _fieldNextManufacturedJobData,(NextManufacturedJobData)packet.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
			
        }
		#endregion

        #region object model traversal

        /// <summary>
        /// Public wrapper around InternalFindObject that adds logging. The finally block logs even
        /// when the search throws; obj is then still null, so it logs "did not find" before the
        /// exception propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
			IObject obj = null;
            if (Logger.IsDebugEnabled) Logger.DoLog(@"Starting NextManufacturedData[{1}]:FindObject({0})",nOid,OID);
            try
            {
                obj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
				// Log Exception
				Logger.DoLog("NextManufacturedData.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (obj != null) Logger.DoLog(@"NextManufacturedData[{2}].FindObject({0}) found object type: {1}",nOid,obj.GetType().Name,OID);
				else Logger.DoLog(@"NextManufacturedData[{1}].FindObject({0}) did not find Object",nOid,OID);
			}
            return obj;
        }
        /// <summary>
        /// Same wrapper pattern as FindObject, but delegating to InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
			IObject obj = null;
            if (Logger.IsDebugEnabled) Logger.DoLog(@"Starting NextManufacturedData[{1}]:FindObjectDeep({0})",nOid,OID);
            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
				// Log Exception
				Logger.DoLog("NextManufacturedData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (obj != null) Logger.DoLog(@"NextManufacturedData[{2}].FindObjectDeep({0}) found object type: {1}",nOid,obj.GetType().Name,OID);
				else Logger.DoLog(@"NextManufacturedData[{1}].FindObjectDeep({0}) did not find Object",nOid,OID);
			}
            return obj;
        }

        /// <summary>
        /// A null dictionary throws ArgumentNullException before any logging or traversal. The
        /// final log reports the dictionary's total count, which includes entries that were there
        /// before this call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
			if (dictServerObjects == null) throw new ArgumentNullException(@"dictServerObjects");
            if (Logger.IsDebugEnabled) Logger.DoLog(@"Starting NextManufacturedData[{2}]:GetChildServerObjects({0},{1})",bOnlyIncludeLoaded,nHierarchyLevel,OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);
            }
            catch (Exception ex)
            {
				// Log Exception
				Logger.DoLog("NextManufacturedData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog(@"NextManufacturedData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",bOnlyIncludeLoaded,nHierarchyLevel,OID,dictServerObjects.Count);
			}
		}


        /// <summary>
        /// Wrapper with a null check and error logging only; unlike the other wrappers it writes no
        /// start or result log.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
			if (childObjects == null) throw new ArgumentNullException(@"childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
				// Log Exception
				Logger.DoLog("NextManufacturedData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }
        /// <summary>
        /// Same wrapper pattern, with the search keyed by server object id rather than OID.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
			IObject obj = null;
            if (Logger.IsDebugEnabled) Logger.DoLog(@"Starting NextManufacturedData[{1}]:FindServerObject({0})",nServerObjectId,OID);
            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
				// Log Exception
				Logger.DoLog("NextManufacturedData.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (obj != null) Logger.DoLog(@"NextManufacturedData[{2}].FindServerObject({0}) found object type: {1}",nServerObjectId,obj.GetType().Name,OID);
				else Logger.DoLog(@"NextManufacturedData[{1}].FindServerObject({0}) did not find Object",nServerObjectId,OID);
			}
            return obj;
        }

		/// <summary>
		/// The logged result is false whenever the search threw, since bResult is set only when
		/// InternalIsReferencedInHierarchy returns.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bResult = false;
			if (Logger.IsDebugEnabled) Logger.DoLog(@"Starting NextManufacturedData[{1}]:IsReferencedInHierarchy({0})",nOid,OID);
            try
            {
                bResult = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
				// Log Exception
				Logger.DoLog("NextManufacturedData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog(@"NextManufacturedData[{2}].IsReferencedInHierarchy({0}) returning: {1}",nOid,bResult,OID);
			}
			return bResult;
		}
		/// <summary>
		/// Reads only the first UndoProperty of the operation. It swaps values: the field takes the
		/// recorded value and the previous field value is written back into undoProperty.Value.
		/// Applying the same operation again toggles back. For example, with field B and recorded
		/// A, the field becomes A and the record becomes B.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
		    UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			var obj = undoProperty.Value;
			switch (propertyId)
			{
				
				
				case PropertyId.NextManufacturedData_NextManufacturedProdScheduleData:
      				Logger.DoLog(@"Object [" + ObjectTypeName + @"] OID [" + OID + @"] PropertyId [" + propertyId + @"] Value ] [" + _fieldNextManufacturedProdScheduleData +  @"] Orig Value = [" + obj + @"].",@"Undo");
					// Same rules as the setter. The current child is detached unless it is the
					// instance being restored, and a restored non-null child gets this object as
					// parent and joins its sub-object cache.
					if (_fieldNextManufacturedProdScheduleData != null && !ReferenceEquals(_fieldNextManufacturedProdScheduleData,(NextManufacturedProductionScheduleData)obj)) _fieldNextManufacturedProdScheduleData.RemoveFromSubObjectCacheAndSetParentNull();
					object objNextManufacturedProdScheduleData = _fieldNextManufacturedProdScheduleData;
					_fieldNextManufacturedProdScheduleData = (NextManufacturedProductionScheduleData)obj;
					if (_fieldNextManufacturedProdScheduleData != null) 
					{
						_fieldNextManufacturedProdScheduleData.SetParent(this,false);
						_fieldNextManufacturedProdScheduleData.AddToServerObjectSubObjectCache(this);
					}
					obj = objNextManufacturedProdScheduleData;
					break;
				
				
				
				case PropertyId.NextManufacturedData_NextManufacturedProdScheduleData2:
      				Logger.DoLog(@"Object [" + ObjectTypeName + @"] OID [" + OID + @"] PropertyId [" + propertyId + @"] Value ] [" + _fieldNextManufacturedProdScheduleData2 +  @"] Orig Value = [" + obj + @"].",@"Undo");
					// Same swap for the second-lane link; the old value is kept in a local before
					// the field is overwritten.
					if (_fieldNextManufacturedProdScheduleData2 != null && !ReferenceEquals(_fieldNextManufacturedProdScheduleData2,(NextManufacturedProductionScheduleData)obj)) _fieldNextManufacturedProdScheduleData2.RemoveFromSubObjectCacheAndSetParentNull();
					object objNextManufacturedProdScheduleData2 = _fieldNextManufacturedProdScheduleData2;
					_fieldNextManufacturedProdScheduleData2 = (NextManufacturedProductionScheduleData)obj;
					if (_fieldNextManufacturedProdScheduleData2 != null) 
					{
						_fieldNextManufacturedProdScheduleData2.SetParent(this,false);
						_fieldNextManufacturedProdScheduleData2.AddToServerObjectSubObjectCache(this);
					}
					obj = objNextManufacturedProdScheduleData2;
					break;
				
				
				
				case PropertyId.NextManufacturedData_NextManufacturedJobData:
      				Logger.DoLog(@"Object [" + ObjectTypeName + @"] OID [" + OID + @"] PropertyId [" + propertyId + @"] Value ] [" + _fieldNextManufacturedJobData +  @"] Orig Value = [" + obj + @"].",@"Undo");
					// Same swap for the job link, with the cast to the job proxy type.
					if (_fieldNextManufacturedJobData != null && !ReferenceEquals(_fieldNextManufacturedJobData,(NextManufacturedJobData)obj)) _fieldNextManufacturedJobData.RemoveFromSubObjectCacheAndSetParentNull();
					object objNextManufacturedJobData = _fieldNextManufacturedJobData;
					_fieldNextManufacturedJobData = (NextManufacturedJobData)obj;
					if (_fieldNextManufacturedJobData != null) 
					{
						_fieldNextManufacturedJobData.SetParent(this,false);
						_fieldNextManufacturedJobData.AddToServerObjectSubObjectCache(this);
					}
					obj = objNextManufacturedJobData;
					break;
				default:
					// Unknown property ids go to OnCustomUndo, and its return value becomes the
					// new recorded value.
					obj = OnCustomUndo(propertyId,obj);
					break;
			}
		    undoProperty.Value = obj;
		}
		#endregion
		#region Internal Overridden object model traversal

		/// <summary>
		/// This object is checked first, then each link in turn: first the search inside the child,
		/// then the child's own OID. The first hit wins, and the custom hook runs last. For
		/// example, if both schedule links had OID 7, the first-lane proxy would be returned.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid) return this;
				IObject obj = null;

				if (_fieldNextManufacturedProdScheduleData != null)
				{
					obj = _fieldNextManufacturedProdScheduleData.InternalFindObject(nOid);
					if (obj != null) return obj;
					if (_fieldNextManufacturedProdScheduleData.OID == nOid) return _fieldNextManufacturedProdScheduleData;
				}

				if (_fieldNextManufacturedProdScheduleData2 != null)
				{
					obj = _fieldNextManufacturedProdScheduleData2.InternalFindObject(nOid);
					if (obj != null) return obj;
					if (_fieldNextManufacturedProdScheduleData2.OID == nOid) return _fieldNextManufacturedProdScheduleData2;
				}

				if (_fieldNextManufacturedJobData != null)
				{
					obj = _fieldNextManufacturedJobData.InternalFindObject(nOid);
					if (obj != null) return obj;
					if (_fieldNextManufacturedJobData.OID == nOid) return _fieldNextManufacturedJobData;
				}

				obj = OnInternalFindObject(nOid);
				return obj;
			}
			catch (Exception ex)
			{
				// Log Exception
				Logger.DoLog("NextManufacturedData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Same order and early returns as InternalFindObject; only the method called on each child
		/// differs.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject obj = null;
				if (OID == nOid) return this;

				if (_fieldNextManufacturedProdScheduleData != null)
				{
					obj = _fieldNextManufacturedProdScheduleData.InternalFindObjectDeep(nOid);
					if (obj != null) return obj;
					if (_fieldNextManufacturedProdScheduleData.OID == nOid) return _fieldNextManufacturedProdScheduleData;
				}

				if (_fieldNextManufacturedProdScheduleData2 != null)
				{
					obj = _fieldNextManufacturedProdScheduleData2.InternalFindObjectDeep(nOid);
					if (obj != null) return obj;
					if (_fieldNextManufacturedProdScheduleData2.OID == nOid) return _fieldNextManufacturedProdScheduleData2;
				}

				if (_fieldNextManufacturedJobData != null)
				{
					obj = _fieldNextManufacturedJobData.InternalFindObjectDeep(nOid);
					if (obj != null) return obj;
					if (_fieldNextManufacturedJobData.OID == nOid) return _fieldNextManufacturedJobData;
				}

				obj = OnInternalFindObjectDeep(nOid);
				return obj;
			}
			catch (Exception ex)
			{
				// Log Exception
				Logger.DoLog("NextManufacturedData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		/// <summary>
		/// Never compares this object's own ids. It only asks the three children in order and then
		/// the hook, and returns null when none of them finds anything.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject obj = null;

				if (_fieldNextManufacturedProdScheduleData != null)
				{
					obj = _fieldNextManufacturedProdScheduleData.InternalFindServerObject(nServerObjectId);
					if (obj != null) return obj;
				}

				if (_fieldNextManufacturedProdScheduleData2 != null)
				{
					obj = _fieldNextManufacturedProdScheduleData2.InternalFindServerObject(nServerObjectId);
					if (obj != null) return obj;
				}

				if (_fieldNextManufacturedJobData != null)
				{
					obj = _fieldNextManufacturedJobData.InternalFindServerObject(nServerObjectId);
					if (obj != null) return obj;
				}

				obj = OnInternalFindServerObject(nServerObjectId);
				return obj;
			}
			catch (Exception ex)
			{
				// Log Exception
				Logger.DoLog("NextManufacturedData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		/// <summary>
		/// The level is raised once here, and all three children and the hook get the same value.
		/// For example, a call with 0 passes 1 to each. Children that are resource objects are
		/// skipped.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;
				if (_fieldNextManufacturedProdScheduleData != null && !_fieldNextManufacturedProdScheduleData.IsResourceObject) _fieldNextManufacturedProdScheduleData.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				if (_fieldNextManufacturedProdScheduleData2 != null && !_fieldNextManufacturedProdScheduleData2.IsResourceObject) _fieldNextManufacturedProdScheduleData2.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				if (_fieldNextManufacturedJobData != null && !_fieldNextManufacturedJobData.IsResourceObject) _fieldNextManufacturedJobData.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				// Log Exception
				Logger.DoLog("NextManufacturedData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Adds this object before its children, so the list comes out in pre-order. Children that
		/// are resource objects or named objects are not descended into or added.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);
				if (_fieldNextManufacturedProdScheduleData != null && !_fieldNextManufacturedProdScheduleData.IsResourceObject && !_fieldNextManufacturedProdScheduleData.IsNamedObject) _fieldNextManufacturedProdScheduleData.InternalGetChildSubObjects(childObjects);
				if (_fieldNextManufacturedProdScheduleData2 != null && !_fieldNextManufacturedProdScheduleData2.IsResourceObject && !_fieldNextManufacturedProdScheduleData2.IsNamedObject) _fieldNextManufacturedProdScheduleData2.InternalGetChildSubObjects(childObjects);
				if (_fieldNextManufacturedJobData != null && !_fieldNextManufacturedJobData.IsResourceObject && !_fieldNextManufacturedJobData.IsNamedObject) _fieldNextManufacturedJobData.InternalGetChildSubObjects(childObjects);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				// Log Exception
				Logger.DoLog("NextManufacturedData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true when nOid matches this object, a child's own OID or anything within a
		/// child's hierarchy, checked in link order; otherwise the hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid) return true;
				if (_fieldNextManufacturedProdScheduleData != null)
				{
					if (_fieldNextManufacturedProdScheduleData.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldNextManufacturedProdScheduleData.OID == nOid) return true;
				}
				
				if (_fieldNextManufacturedProdScheduleData2 != null)
				{
					if (_fieldNextManufacturedProdScheduleData2.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldNextManufacturedProdScheduleData2.OID == nOid) return true;
				}
				
				if (_fieldNextManufacturedJobData != null)
				{
					if (_fieldNextManufacturedJobData.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldNextManufacturedJobData.OID == nOid) return true;
				}
				
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				// Log Exception
				Logger.DoLog("NextManufacturedData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region Ivars
		



        /// <summary>
        /// First-lane schedule link, null when absent. LoadData, the setter, create, update and
        /// delete notifications, and Undo all write it.
        /// </summary>
        private NextManufacturedProductionScheduleData _fieldNextManufacturedProdScheduleData;

        /// <summary>
        /// Second-lane schedule link, with the same writers and null meaning as the first-lane
        /// field.
        /// </summary>
        private NextManufacturedProductionScheduleData _fieldNextManufacturedProdScheduleData2;

        /// <summary>
        /// Job link, null when absent, changed by the same paths as the two schedule fields.
        /// </summary>
        private NextManufacturedJobData _fieldNextManufacturedJobData;


		#endregion
    }
}
