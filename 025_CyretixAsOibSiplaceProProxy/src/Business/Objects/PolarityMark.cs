/*
 * Proxy for a polarity mark that lives on a remote service. Constructors, property setters, Reload
 * and association changes all call a channel fetched from the session. Each call runs in a retry
 * loop that first checks the session's liveness flag and passes communication and socket errors to
 * a shared helper. Data from the server is copied into two enum fields and the object is
 * registered in the session's object cache. Setters record the old value with the rollback manager
 * so IUndo.Undo can swap it back, and server update notifications overwrite the same fields
 * through version checks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;


using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Classes

    /// <summary>
    /// Sealed and serializable. After deserialization, the IDeserializationCallback implementation
    /// binds the instance to a session again and restores its cache entry and parent links.
    /// </summary>
    [Serializable]
    public sealed class PolarityMark : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// Starts at the enum's zero value until LoadData or an update notification runs. After
        /// that it holds whatever integer the server sent, cast with no range check.
        /// </summary>
        private ProxyBizTypes.PolarityMarkType _fieldPolarityMarkType;
        /// <summary>
        /// Initialised to Unused, matching the DefaultValue attribute on PolarityMarkSide. LoadData
        /// and PolarityMarkSide update notifications overwrite it.
        /// </summary>
        private ProxyBizTypes.PolarityMarkSide _fieldPolarityMarkSide = ProxyBizTypes.PolarityMarkSide.Unused;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Creates the mark on the server with optional initial values. No session argument is
        /// passed here, so SessionInstance is whatever the parameterless base constructor provides.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PolarityMark(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PolarityMark(Nullable<ProxyBizTypes.PolarityMarkSide> objPolarityMarkSide,Nullable<ProxyBizTypes.PolarityMarkType> objPolarityMarkType)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark((DataContractBizTypes.PolarityMarkSide)(int)objPolarityMarkSide,(DataContractBizTypes.PolarityMarkType)(int)objPolarityMarkType)");

            // All retry attempts share one transaction scope, which is committed once the loop is
            // left.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The loop header never increments nTimes. The counter moves only through the ref
                // arguments to ForceCheckAlive and HandleCommunicationError, which carry it across
                // attempts.
                for (int nTimes = 0; nTimes < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // If the session marks the service as down and is not initializing, this
                        // pass only probes liveness. The create call waits for a later pass of the
                        // loop.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                        else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark data = new global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark();
                            // Only supplied values are written, and a null argument leaves the
                            // contract field at its default. The enums travel as ints: a side
                            // passed as Unused is sent as (int)Unused.
                            if (objPolarityMarkSide.HasValue)
                                data.PolarityMarkSide_Int = (int)objPolarityMarkSide;
                            if (objPolarityMarkType.HasValue)
                                data.PolarityMarkType_Int = (int)objPolarityMarkType;

                            // The server answers with the created mark's data. LoadData applies it
                            // to the fields, the OID and the caches.
                            LoadData(GetChannel().CreateWithInitialData(data));

                            // Marks the service as reachable, so later calls skip the liveness
                            // probe.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }

                    }
                    catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown at once. It is not retried
                        // and the scope is not committed.
                        Logger.DoLog("PolarityMark(ProxyBizTypes.PolarityMarkSide? objPolarityMarkSide,ProxyBizTypes.PolarityMarkType? objPolarityMarkType): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Same create path as the session-less overload. Here the session goes to the base
        /// constructor, so the retry limit and channel come from the given session.
        /// </summary>
        public PolarityMark(Nullable<ProxyBizTypes.PolarityMarkSide> objPolarityMarkSide, Nullable<ProxyBizTypes.PolarityMarkType> objPolarityMarkType, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark((DataContractBizTypes.PolarityMarkSide)(int)objPolarityMarkSide,(DataContractBizTypes.PolarityMarkType)(int)objPolarityMarkType)");

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int nTimes = 0; nTimes < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                        else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark data = new global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark();
                            if (objPolarityMarkSide.HasValue)
                                data.PolarityMarkSide_Int = (int)objPolarityMarkSide;
                            if (objPolarityMarkType.HasValue)
                                data.PolarityMarkType_Int = (int)objPolarityMarkType;

                            LoadData(GetChannel().CreateWithInitialData(data));

                            SessionInstance.IsServiceAlive = true;
                            break;
                        }

                    }
                    catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    catch (Exception ex)
                    {
                        Logger.DoLog("PolarityMark(ProxyBizTypes.PolarityMarkSide? objPolarityMarkSide,ProxyBizTypes.PolarityMarkType? objPolarityMarkType, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Runs after a PolarityMarkType change has gone through the retry loop. It reloads the
        /// mark from the server, then registers it with the session through
        /// RequiresReloadOnRollback.
        /// </summary>
        private void OnBusinessRuleCheckSetPolarityMarkType()
        {
            this.Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }

        /// <summary>
        /// Called after the object graph is rebuilt. It binds the mark to the session set aside for
        /// deserialization, re-adds a resource object to the static non-server cache under its OID,
        /// then restores parent links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {

            this.SetSessionInstance(Session.InitializingSessionForDeserialization);

            // The null check skips the cache step when no session was bound by the call above.
            if (_session != null && this.IsResourceObject)
                _session.ObjectCache.AddStaticNonServer(this.OID, this);

            this.SetParentsAfterDeserialization();

        }
        /// <summary>
        /// Creates a mark on the server with no initial values and no transaction scope. A
        /// successful create returns from the constructor directly.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use PolarityMark(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public PolarityMark()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark()");

            // Attempt counter shared by reference with the retry helper. The while loop stops once
            // it reaches MaxNumberOfRetryAttempts.
            int nTimes=0;
            while (nTimes < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                    else
                    {

                        // Create returns the new mark's data from the server, and LoadData applies
                        // it.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }

                }
                catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (Exception ex)
                {
                    Logger.DoLog("PolarityMark(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-aware form of the parameterless constructor. The retry limit, liveness flag and
        /// channel all come from the given session.
        /// </summary>
        public PolarityMark(Session session)
            : base(session)

        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark()");

            int nTimes=0;
            while (nTimes < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                    else
                    {

                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }

                }
                catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (Exception ex)
                {
                    Logger.DoLog("PolarityMark(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data the server has already sent for a mark under parent. It is loaded at once and
        /// registered in the parent's sub-object cache. SetParent receives true here, unlike the
        /// overloads that take an association id.
        /// </summary>
        internal PolarityMark(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark data, IObject parent, Session session)
            : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            this.AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Same as the previous overload, but passes false to SetParent. It also keeps the
        /// association id, which OnUpdatedAssociation later sends to the server.
        /// </summary>
        internal PolarityMark(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            this.AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Built from a create notification instead of a data contract. LoadData never runs, so the
        /// fields keep their initial values unless the embedded update notification sets them.
        /// IsLoaded is set to true either way.
        /// </summary>
        internal PolarityMark(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.PolarityMark);
            if (notificationCreate.NotificationUpdate != null)
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);

            this.IsLoaded = true;

            this.AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Local object with only parent, object type and association id. No server call is made,
        /// the enum fields keep their initial values, and IsLoaded still reports true.
        /// </summary>
        internal PolarityMark(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.PolarityMark);
            _aid = aid;
            this.IsLoaded = true;

            this.AddToServerObjectSubObjectCache(parent);

        }

        #endregion Constructors

        /// <summary>
        /// Accepts base-typed data and loads it only when it is a polarity mark contract. Any other
        /// type, or null, is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {

            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark realData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark;
            if (realData != null) LoadData(realData);
        }

        /// <summary>
        /// Copies contract data into this proxy while holding LockObject, so concurrent loads of
        /// one instance cannot interleave.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark data)
        {
            lock (LockObject)
            {
                // A resource object that is already loaded keeps its current state. Later loads,
                // including those from Reload, return here without applying the new data.
                if (IsLoaded && IsResourceObject)
                    return;  // Detect requests to load the same object more than once

                Logger.DoLog("Loading PolarityMark with OID: {0}", data.OID);

                // IsLoaded stays false while the fields are partly written and becomes true only
                // at the end. An exception in between leaves it false.
                IsLoaded = false;
                // A negative OID is replaced when the session maps it: -5 mapped to 812 is stored
                // as 812. An unmapped negative OID is kept. The passed contract object is changed
                // as well.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // Plain casts: any integer the contract carries is stored, even one that names no
                // enum member.
                _fieldPolarityMarkSide = (ProxyBizTypes.PolarityMarkSide)data.PolarityMarkSide_Int;
                _fieldPolarityMarkType = (ProxyBizTypes.PolarityMarkType)data.PolarityMarkType_Int;

                // The mark is registered as newly created under the final OID before base.LoadData
                // runs. Resource objects are also added to the static cache afterwards.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);  // Load the base-object's data, as well
                if (IsResourceObject)
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

                UpdateObjectType(ObjectType.PolarityMark);

                // OnLoadDataComplete receives the same contract object, carrying the remapped OID.
                OnLoadDataComplete(data);
                IsLoaded = true;

            }
        }

        /// <summary>
        /// Fetches current data by OID, parent id and server object id, then loads it. There is no
        /// transaction scope. For a loaded resource object, LoadData returns early and the fetched
        /// data is not applied.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark.Reload()");

            int nTimes=0;
            // Same retry pattern as the constructors, leaving through break after a successful
            // load.
            while (nTimes < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                    else
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PolarityMark data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }

                }
                catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (Exception ex)
                {
                    Logger.DoLog("PolarityMark.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        #region Properties
        /// <summary>
        /// Side location of the polarity mark (top/bottom/left/right).  A Polarity Mark is reference point on a component that helps ensure the component will be placed at the appropriate placement angle.
        /// </summary>
        /// <remarks>
        /// Documentation for Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Types.PolarityMarkSide [DisplayName="Side" Description="Side location of the polarity mark (top/bottom/left/right).  A Polarity Mark is reference point on a component that helps ensure the component will be placed at the appropriate placement angle."]:
        ///
        /// <br/>&lt;code title="Example May-07" description="Generic example to introduce a PolarityMark." lang="C#"&gt;PolarityMark _PolarityMark = new PolarityMark();
        /// // Set PolarityMarkSide to Unused
        /// _PolarityMark.PolarityMarkSide = Unused;&lt;/code&gt;
        /// </remarks>
        [Model(true)]
        [Documentation("Side location of the polarity mark (top/bottom/left/right).  A Polarity Mark is reference point on a component that helps ensure the component will be placed at the appropriate placement angle.")]
        [DefaultValue(ProxyBizTypes.PolarityMarkSide.Unused)]
        public ProxyBizTypes.PolarityMarkSide PolarityMarkSide
        {
            get { return _fieldPolarityMarkSide; }
            set
            {
                // Assigning the current value does nothing: no server call, no rollback record and
                // no transaction.
                if (_fieldPolarityMarkSide.Equals(value)) return;
                // Each assignment gets its own transaction scope, which covers the server call and
                // the rollback record.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
	                {

                		for (int nTimes = 0; nTimes < SessionInstance.MaxNumberOfRetryAttempts; )
                		{
                    		try
                    		{
                        		if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            		ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                        		else
                        		{
									// The server is updated first. The rollback record and the
									// local field change only after this call returns, so a failed
									// call leaves both untouched.
									GetChannel().set_PolarityMarkSide_Int(OID, ParentId, ServerObjectId, (int)value);
					// Stores the old value under this property id, so IUndo.Undo can restore it
					// later.
					RollbackManager.Set(_fieldPolarityMarkSide, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PolarityMark_PolarityMarkSide, this);
					_fieldPolarityMarkSide = value;

                			SessionInstance.IsServiceAlive = true;
                            break;
                        	}

                    		}
                    		catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    		catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    		catch (Exception ex)
                    		{
                        		Logger.DoLog("PolarityMark:ProxyBizTypes.PolarityMarkSide PolarityMarkSide: Got exception!", Logger.LogLevel.ERROR, ex);
                        		throw;
                    		}
                		} // for nTimes
	                scope.Commit();
                }// using
            }
        }


        /// <summary>
        /// Assign the type of polarity mark
        /// </summary>
        /// <remarks>
        /// Documentation for Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Types.PolarityMarkType [DisplayName="Type" Description="Assign the type of polarity mark"]:
        ///
        /// <br/>&lt;code title="Example May-07" description="Generic example to introduce a PolarityMark." lang="C#"&gt;PolarityMark _PolarityMark = new PolarityMark();
        /// // Set PolarityMarkType to Rectangle
        /// _PolarityMark.PolarityMarkType = Rectangle;&lt;/code&gt;
        /// </remarks>
        [Model(true)]
        [Documentation("Assign the type of polarity mark")]
        public ProxyBizTypes.PolarityMarkType PolarityMarkType
        {
            get { return _fieldPolarityMarkType; }
            set
            {
                // An unchanged value returns early, as for the side. This also skips the reload
                // that follows a change.
                if (_fieldPolarityMarkType.Equals(value)) return;
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
	                {

                		for (int nTimes = 0; nTimes < SessionInstance.MaxNumberOfRetryAttempts; )
                		{
                    		try
                    		{
                        		if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            		ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                        		else
                        		{
									// Same order as the side setter: server call, then rollback
									// record, then the local field.
									GetChannel().set_PolarityMarkType_Int(OID, ParentId, ServerObjectId, (int)value);
					RollbackManager.Set(_fieldPolarityMarkType, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.PolarityMark_PolarityMarkType, this);
					_fieldPolarityMarkType = value;

                			SessionInstance.IsServiceAlive = true;
                            break;
                        	}

                    		}
                    		catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    		catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                    		catch (Exception ex)
                    		{
                        		Logger.DoLog("PolarityMark:ProxyBizTypes.PolarityMarkType PolarityMarkType: Got exception!", Logger.LogLevel.ERROR, ex);
                        		throw;
                    		}
                		} // for nTimes
	                scope.Commit();
                }// using
            // Reached after the scope is disposed whenever the loop ends without an exception. It
            // is skipped when an exception propagates.
            OnBusinessRuleCheckSetPolarityMarkType();}
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sends the stored association id to the server. There is no transaction scope, and the
        /// only local change is the liveness flag.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark.OnUpdatedAssociation()");

            int nTimes=0;
            while (nTimes < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nTimes);
                    else
                    {

                        // OID, ParentId and ServerObjectId identify the mark on the server.
                        // The association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

                        SessionInstance.IsServiceAlive = true;
                        break;

                    }

                }
                catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nTimes, ex, SessionInstance); }
                catch (Exception ex)
                {
                    Logger.DoLog("PolarityMark.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks up a channel from SessionManager on every call, keyed by the contract interface
        /// name and this object's session.
        /// </summary>
        private IPolarityMark GetChannel()
        {
            return SessionManager.GetChannel<IPolarityMark>("IPolarityMark", SessionInstance);

        }

        /// <summary>
        /// Returns the same typed channel as an untyped object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Processing of the create notification is handed entirely to
        /// OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The result comes entirely from the custom hook.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies packets in order. The two known property ids update their fields through
        /// SetVersionAndUpdate with the packet's version, and any other id goes to
        /// OnCustomProcessUpdateNotification.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket data in notificationUpdate.Packets)
            {
                int nVersion = data.Version;
                switch ((PropertyId)data.PropertyId_Int)
                {
                    case PropertyId.PolarityMark_PolarityMarkSide:
        				// NewValue is an object and is cast straight to the enum type.
        				SetVersionAndUpdate(PropertyId.PolarityMark_PolarityMarkSide,nVersion, ref _fieldPolarityMarkSide, (ProxyBizTypes.PolarityMarkSide)data.NewValue);
        				break;
                    case PropertyId.PolarityMark_PolarityMarkType:
        				SetVersionAndUpdate(PropertyId.PolarityMark_PolarityMarkType,nVersion, ref _fieldPolarityMarkType, (ProxyBizTypes.PolarityMarkType)data.NewValue);
        				break;
                    default:
                        OnCustomProcessUpdateNotification(data);
                        break;
                }
            }
        }

        /// <summary>
        /// Logs, then delegates to InternalFindObject. The finally block logs found or not found
        /// even when an exception is rethrown, in which case objObject is still null.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
			IObject objObject = null;
            if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting PolarityMark[{1}]:FindObject({0})", nOid,this.OID);

            try
            {
                objObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (objObject != null)
                    Logger.DoLog("PolarityMark[{2}].FindObject({0}) found object type: {1}", nOid, objObject.GetType().Name,this.OID);
                else
                    Logger.DoLog("PolarityMark[{1}].FindObject({0}) did not find Object", nOid,this.OID);
            }

            return (objObject);
        }

        /// <summary>
        /// Same logging pattern as FindObject, delegating to InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objObject = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark[{1}]:FindObjectDeep({0})", nOid,this.OID);

            try
            {
                objObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (objObject != null)
                    Logger.DoLog("PolarityMark[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objObject.GetType().Name,this.OID);
                else
                    Logger.DoLog("PolarityMark[{1}].FindObjectDeep({0}) did not find Object", nOid,this.OID);
            }

            return (objObject);
        }

        /// <summary>
        /// A null dictionary throws before any logging. The finally log reports the dictionary's
        /// total count, which includes any entries the caller added earlier.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel,this.OID);

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("PolarityMark[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Throws on a null list. Otherwise the list receives this mark followed by whatever the
        /// hook adds.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (null == childObjects) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike FindObject, the mark itself never matches here, so any result comes from the
        /// hook.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
			IObject objObject = null;
            if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting PolarityMark[{1}]:FindServerObject({0})", nServerObjectId,this.OID);

            try
            {
                objObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (objObject != null)
                    Logger.DoLog("PolarityMark[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objObject.GetType().Name,this.OID);
                else
                    Logger.DoLog("PolarityMark[{1}].FindServerObject({0}) did not find Object", nServerObjectId,this.OID);
            }

            return (objObject);
        }

        /// <summary>
        /// Returns true when nOid is this mark's OID or the hook reports it. The result is logged
        /// in finally, even when an exception is rethrown.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting PolarityMark[{1}]:IsReferencedInHierarchy({0})", nOid,this.OID);

            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("PolarityMark[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result,this.OID);
            }

            return (result);
        }

        #endregion Methods

        #region Interface Members

        /// <summary>
        /// Reads only the first entry of the undo operation. It restores that property locally,
        /// without calling the server, and writes the replaced value back into the entry. Example:
        /// the field holds A and the entry holds Unused; afterwards the field holds Unused and the
        /// entry holds A, so a second call swaps them back.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty first = operation[0];
            PropertyId propertyId = first.Id;
            object originalValueObject = first.Value;

            switch (propertyId)
            {
                case PropertyId.PolarityMark_PolarityMarkSide:
                	Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPolarityMarkSide + "] Orig Value = [" + originalValueObject + "].", "Undo");
                	// Keeps the current value so the entry can receive it after the field is
                	// restored.
                	object polaritymarksideOriginalValue = _fieldPolarityMarkSide;
                	_fieldPolarityMarkSide = (ProxyBizTypes.PolarityMarkSide)originalValueObject;
                	originalValueObject = polaritymarksideOriginalValue;
                    break;
                case PropertyId.PolarityMark_PolarityMarkType:
                	Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPolarityMarkType + "] Orig Value = [" + originalValueObject + "].", "Undo");
                	object polaritymarktypeOriginalValue = _fieldPolarityMarkType;
                	_fieldPolarityMarkType = (ProxyBizTypes.PolarityMarkType)originalValueObject;
                	originalValueObject = polaritymarktypeOriginalValue;
                    break;
                default:
                    // Unknown property ids go to OnCustomUndo, whose return value becomes the
                    // entry's new value.
                    originalValueObject = OnCustomUndo(propertyId, originalValueObject);
                    break;
            }
            first.Value = originalValueObject;
        }

        #endregion Interface Members

        #region Internal Methods

        /// <summary>
        /// Matches this mark's own OID first. Any other OID is searched through
        /// OnInternalFindObject, which may return null.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid) return (this);

                IObject fo = null;
                fo = OnInternalFindObject(nOid);
                return (fo);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Same self-check as InternalFindObject, followed by the deep hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject fo = null;

                if (OID == nOid) return (this);

                fo = OnInternalFindObjectDeep(nOid);
                return (fo);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// No self-check: server object ids are resolved only by the hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject fo = null;
                fo = OnInternalFindServerObject(nServerObjectId);
                return (fo);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level passed in is the parent's, and the hook receives it plus one, so 2
                // becomes 3. The int is passed by value, so the caller's variable is unchanged.
                nHierarchyLevel = nHierarchyLevel + 1;
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This mark is added before its children, with no duplicate check. Calling twice
                // with the same list adds it twice.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An OID match returns true without calling the hook.
                if (OID == nOid) return (true);
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("PolarityMark.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        #endregion Internal Methods
    }
    #endregion Classes

} // namespace
