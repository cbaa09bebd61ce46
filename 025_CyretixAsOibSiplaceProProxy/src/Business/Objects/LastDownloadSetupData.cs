/*
 * Keeps a client-side copy of a "last download setup" record (display paths, machine ID,
 * timestamps, server ident and device data GUID) and mirrors every change to a remote service
 * through an ILastDownloadSetupData channel taken from the session. Public constructors ask the
 * service to create the record, optionally seeded with initial values. Internal constructors wrap
 * data or a create notification handed in by a parent object. LoadData copies contract data into
 * the private fields and registers the object in the session's object cache. Property setters call
 * the service before they change the local field and record an undo entry. Update notifications
 * and Undo write the fields directly, with no service call. Each remote call sits in the same
 * retry loop driven by ReliableChannelHelper.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    
#line hidden
    /// <summary>
    /// Marked serializable and implementing IDeserializationCallback, so a deserialized instance is
    /// re-attached to a session and re-cached in OnDeserialization before it is used again.
    /// </summary>
    [Serializable()]
    public sealed class LastDownloadSetupData : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {	
        /// <summary>
        /// Backing fields start at "" or 0d, matching the DefaultValue attributes on their
        /// properties, until LoadData or a notification overwrites them; LoadData copies contract
        /// values as they come, so a null string from the service can replace the "".
        /// </summary>
        private System.String _fieldLineDisplayPath = "";
        /// <summary>
        /// Holds the value compared with Double.Equals in the setter, so writing the same number,
        /// or NaN over NaN, makes no service call.
        /// </summary>
        private System.Double _fieldSetupTimeStamp = 0d;
        private System.String _fieldMachineID = "";
        /// <summary>
        /// Has no initializer, so until data is loaded it holds default(DateTime), the minimum
        /// DateTime value.
        /// </summary>
        private System.DateTime _fieldDownloadTimeStamp;
        private System.Double _fieldLineTimeStamp = 0d;
        private System.Double _fieldLatestTimeStampOfVisionBlobs = 0d;
        /// <summary>
        /// Sent to the service by the LineControlServerIdent setter and refreshed by update
        /// notifications; Undo can also restore it.
        /// </summary>
        private System.String _fieldLineControlServerIdent = "";
        /// <summary>
        /// Also reached through the StationDataGUID property, which has no field of its own and
        /// forwards to DownloadableDeviceDataGUID.
        /// </summary>
        private System.String _fieldDownloadableDeviceDataGUID = "";
        /// <summary>
        /// Source for the computed SetupDisplayPath property, which reads and writes only entries
        /// prefixed with "Setup:".
        /// </summary>
        private System.String _fieldDeviceSetupFullyTypedDisplayPath = "";

        /// <summary>
        /// Uses the base class's parameterless constructor, so SessionInstance is whatever that
        /// base supplies rather than a session passed in. Each nullable or string argument is
        /// copied into the contract object only when it is not null. A null argument leaves that
        /// member at the contract object's own default. For example, passing null for
        /// dSetupTimeStamp but 3.5 for dLineTimeStamp sends only LineTimeStamp = 3.5 among the
        /// timestamps.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadSetupData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadSetupData(System.String strLineDisplayPath, System.Nullable<System.Double> dSetupTimeStamp, System.String strMachineID, System.Nullable<System.DateTime> objDownloadTimeStamp, System.Nullable<System.Double> dLineTimeStamp, System.Nullable<System.Double> dLatestTimeStampOfVisionBlobs, System.String strLineControlServerIdent, System.String strDownloadableDeviceDataGUID, System.String strDeviceSetupFullyTypedDisplayPath)
        {
          // The entry message is built only when debug logging is on; the error log in the
          // catch-all is written at every level.
          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData(strLineDisplayPath,dSetupTimeStamp,strMachineID,objDownloadTimeStamp,dLineTimeStamp,dLatestTimeStampOfVisionBlobs,strLineControlServerIdent,strDownloadableDeviceDataGUID,strDeviceSetupFullyTypedDisplayPath)");
          }
          // The scope spans the whole create, including retries. Commit runs once the loop ends.
          // An exception rethrown from the catch-all leaves the using block without reaching
          // Commit.
          using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
          {
            // The for header has no increment. retryAttempts only moves through the ref argument
            // that ForceCheckAlive and HandleCommunicationError receive. Those helpers therefore
            // decide when MaxNumberOfRetryAttempts is reached and the loop gives up.
            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
              try
              {
                // When the session is flagged as not alive and is not still initializing, the loop
                // first asks the helper to check the connection. It then restarts the iteration
                // instead of calling the service.
                if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                {
                  // Passed retryAttempts by reference, so a failed liveness check can use up
                  // attempts, and the continue below cannot spin forever unless the helper leaves
                  // the counter alone.
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                  // Goes back to the top of the loop so the alive flag is tested again before any
                  // service call is made.
                  continue;
                }

                // Built fresh on each attempt, so a retry after a communication error sends the
                // same set of values again.
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData laststationdownload = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData();
                // Null strings are skipped here as well, so a null and an omitted value look the
                // same to the service.
                if (strLineDisplayPath != null)
                {
                laststationdownload.LineDisplayPath = strLineDisplayPath;
}
                // Nullable doubles and DateTime are unwrapped with .Value only after the null
                // test, so no InvalidOperationException can come from an unset argument.
                if (dSetupTimeStamp != null)
                {
                laststationdownload.SetupTimeStamp = dSetupTimeStamp.Value;
}
                if (strMachineID != null)
                {
                laststationdownload.MachineID = strMachineID;
}
                if (objDownloadTimeStamp != null)
                {
                laststationdownload.DownloadTimeStamp = objDownloadTimeStamp.Value;
}
                if (dLineTimeStamp != null)
                {
                laststationdownload.LineTimeStamp = dLineTimeStamp.Value;
}
                if (dLatestTimeStampOfVisionBlobs != null)
                {
                laststationdownload.LatestTimeStampOfVisionBlobs = dLatestTimeStampOfVisionBlobs.Value;
}
                if (strLineControlServerIdent != null)
                {
                laststationdownload.LineControlServerIdent = strLineControlServerIdent;
}
                if (strDownloadableDeviceDataGUID != null)
                {
                laststationdownload.DownloadableDeviceDataGUID = strDownloadableDeviceDataGUID;
}
                if (strDeviceSetupFullyTypedDisplayPath != null)
                {
                laststationdownload.DeviceSetupFullyTypedDisplayPath = strDeviceSetupFullyTypedDisplayPath;
}

                // The service creates the record and returns its data. LoadData then gives this
                // proxy its OID and field values and places it in the session's object cache. If
                // CreateWithInitialData throws, none of that happens for this attempt.
                LoadData(GetChannel().CreateWithInitialData(laststationdownload));
                // Marks the session alive only after a successful round trip, so later calls skip
                // the liveness check at the top of their loops.
                SessionInstance.IsServiceAlive = true;
                break;
              }
              catch (CommunicationException commEx)
              {
                // WCF communication failures are not rethrown here. The helper receives the
                // exception, the session and the counter by reference, and the loop tries again
                // while attempts remain.
                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
              }
              catch (SocketException sockEx)
              {
                // Socket failures take the same retry path as CommunicationException.
                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
              }
              catch (Exception ex)
              {
                // Any other exception ends the constructor at once. It is logged at error level
                // and rethrown unchanged, without a retry.
                Logger.DoLog("LastDownloadSetupData(string strLineDisplayPath,double? dSetupTimeStamp,string strMachineID,System.DateTime? objDownloadTimeStamp,double? dLineTimeStamp,double? dLatestTimeStampOfVisionBlobs,string strLineControlServerIdent,string strDownloadableDeviceDataGUID,string strDeviceSetupFullyTypedDisplayPath): Got exception!", Logger.LogLevel.Error, ex);
                throw;
              }
            }
            
            // Reached after a successful break or once retryAttempts has reached the limit; only a
            // rethrown exception skips it.
            transactionScope.Commit();
          }
        }

        /// <summary>
        /// Same flow as the obsolete constructor, but the session given here is handed to the base
        /// constructor. SessionInstance, and so the channel, retry limit and object cache, belong
        /// to that session.
        /// </summary>
        public LastDownloadSetupData(System.String strLineDisplayPath, System.Nullable<System.Double> dSetupTimeStamp, System.String strMachineID, System.Nullable<System.DateTime> objDownloadTimeStamp, System.Nullable<System.Double> dLineTimeStamp, System.Nullable<System.Double> dLatestTimeStampOfVisionBlobs, System.String strLineControlServerIdent, System.String strDownloadableDeviceDataGUID, System.String strDeviceSetupFullyTypedDisplayPath, Session session) : base(session)
        {
          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData(strLineDisplayPath,dSetupTimeStamp,strMachineID,objDownloadTimeStamp,dLineTimeStamp,dLatestTimeStampOfVisionBlobs,strLineControlServerIdent,strDownloadableDeviceDataGUID,strDeviceSetupFullyTypedDisplayPath)");
          }
          // The transaction is opened on the session passed in, so its commit is tied to that
          // session and not to any other adapter connection.
          using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
          {
            for (int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
              try
              {
                // Same liveness gate as every other remote call in this class; it does not advance
                // retryAttempts itself.
                if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                {
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                  continue;
                }

                // Rebuilt on each attempt, with the same null-skipping rules as the obsolete
                // constructor.
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData laststationdownload = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData();
                if (strLineDisplayPath != null)
                {
                laststationdownload.LineDisplayPath = strLineDisplayPath;
}
                if (dSetupTimeStamp != null)
                {
                laststationdownload.SetupTimeStamp = dSetupTimeStamp.Value;
}
                if (strMachineID != null)
                {
                laststationdownload.MachineID = strMachineID;
}
                if (objDownloadTimeStamp != null)
                {
                laststationdownload.DownloadTimeStamp = objDownloadTimeStamp.Value;
}
                if (dLineTimeStamp != null)
                {
                laststationdownload.LineTimeStamp = dLineTimeStamp.Value;
}
                if (dLatestTimeStampOfVisionBlobs != null)
                {
                laststationdownload.LatestTimeStampOfVisionBlobs = dLatestTimeStampOfVisionBlobs.Value;
}
                if (strLineControlServerIdent != null)
                {
                laststationdownload.LineControlServerIdent = strLineControlServerIdent;
}
                if (strDownloadableDeviceDataGUID != null)
                {
                laststationdownload.DownloadableDeviceDataGUID = strDownloadableDeviceDataGUID;
}
                if (strDeviceSetupFullyTypedDisplayPath != null)
                {
                laststationdownload.DeviceSetupFullyTypedDisplayPath = strDeviceSetupFullyTypedDisplayPath;
}

                // Creates the remote record and loads the returned data, including the OID the
                // service assigns.
                LoadData(GetChannel().CreateWithInitialData(laststationdownload));
                SessionInstance.IsServiceAlive = true;
                break;
              }
              catch (CommunicationException commEx)
              {
                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
              }
              catch (SocketException sockEx)
              {
                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
              }
              catch (Exception ex)
              {
                // The log text names this overload with its session parameter, so the two
                // constructors can be told apart in logs.
                Logger.DoLog("LastDownloadSetupData(string strLineDisplayPath,double? dSetupTimeStamp,string strMachineID,System.DateTime? objDownloadTimeStamp,double? dLineTimeStamp,double? dLatestTimeStampOfVisionBlobs,string strLineControlServerIdent,string strDownloadableDeviceDataGUID,string strDeviceSetupFullyTypedDisplayPath, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                throw;
              }
            }
            
            // Runs after the retry loop finishes without an exception.
            transactionScope.Commit();
          }
        }
        
        /// <summary>
        /// Maps an older argument list onto the fully typed constructor. strStationDataGUID becomes
        /// DownloadableDeviceDataGUID. A non-null strSetupDisplayPath gains the "Setup:" prefix, so
        /// "Line1/SetupA" is sent as "Setup:Line1/SetupA". A null path stays null, so
        /// DeviceSetupFullyTypedDisplayPath is not set on the contract object.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadSetupData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadSetupData(System.String strSetupDisplayPath, System.String strLineDisplayPath, System.Nullable<System.Double> dSetupTimeStamp, System.String strMachineID, System.Nullable<System.DateTime> objDownloadTimeStamp, System.Nullable<System.Double> dLineTimeStamp, System.Nullable<System.Double> dLatestTimeStampOfVisionBlobs, System.String strLineControlServerIdent, System.String strStationDataGUID) : this(strLineDisplayPath, dSetupTimeStamp, strMachineID, objDownloadTimeStamp, dLineTimeStamp, dLatestTimeStampOfVisionBlobs, strLineControlServerIdent, strStationDataGUID, (strSetupDisplayPath == null ? null : "Setup:" + strSetupDisplayPath))
        {
        }
        
        /// <summary>
        /// Same argument mapping as the overload above, with "Setup:" prepended to a non-null setup
        /// path, but forwarded to the constructor that takes an explicit session.
        /// </summary>
        public LastDownloadSetupData(System.String strSetupDisplayPath, System.String strLineDisplayPath, System.Nullable<System.Double> dSetupTimeStamp, System.String strMachineID, System.Nullable<System.DateTime> objDownloadTimeStamp, System.Nullable<System.Double> dLineTimeStamp, System.Nullable<System.Double> dLatestTimeStampOfVisionBlobs, System.String strLineControlServerIdent, System.String strStationDataGUID, Session session) : this(strLineDisplayPath, dSetupTimeStamp, strMachineID, objDownloadTimeStamp, dLineTimeStamp, dLatestTimeStampOfVisionBlobs, strLineControlServerIdent, strStationDataGUID, (strSetupDisplayPath == null ? null : "Setup:" + strSetupDisplayPath), session)
        {
        }

        /// <summary>
        /// Runs after binary deserialization. Fields arrive from the stream, but the object is not
        /// yet linked to a session, to the cache or to its parents.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Attaches the object to the session used for deserialization before anything reads
            // SessionInstance or the cache.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go into the static cache, and only when a session was actually
            // set.
            if(_session != null && IsResourceObject)
            {
                // Registers by the deserialized OID, so later lookups by that OID in the session
                // cache can return this instance.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }
        
        /// <summary>
        /// Asks the service for a new record with default values and loads the result. Unlike the
        /// constructors that take initial data, it opens no TransactionScope.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LastDownloadSetupData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LastDownloadSetupData()
        {
          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData()");
          }
          // Same retry loop as elsewhere: the counter moves only through the helper calls, and any
          // non-communication exception is logged and rethrown.
          for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                continue;
              }

              // Create takes no arguments, so every field value comes back from the service and is
              // copied in by LoadData.
              LoadData(GetChannel().Create());
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch(CommunicationException commEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
            } 
            catch(SocketException sockEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
            }
            catch(Exception ex)
            {
              Logger.DoLog("LastDownloadSetupData(): Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
        }
        
        /// <summary>
        /// Session-aware version of the parameterless constructor: the given session supplies the
        /// channel, retry limit and cache used below.
        /// </summary>
        public LastDownloadSetupData(Session session) : base(session)
        {
          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData()");
          }
          for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                continue;
              }

              // The OID and field values come only from what the service returns.
              LoadData(GetChannel().Create());
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch(CommunicationException commEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
            } 
            catch(SocketException sockEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
            }
            catch(Exception ex)
            {
              Logger.DoLog("LastDownloadSetupData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
        }

        /// <summary>
        /// Wraps data already received for a parent, with no service call. The parent is set before
        /// LoadData so the object is linked when it is cached. It is then added to the parent's
        /// sub-object cache. This is the only constructor here that passes true to SetParent.
        /// </summary>
        internal LastDownloadSetupData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData data, IObject parent, Session session) : base(session)
        {
          // Must run before LoadData and AddToServerObjectSubObjectCache, which both work with an
          // object already tied to its parent.
          SetParent(parent, true);
          LoadData(data);
          // Registered with the parent last, once OID and fields are loaded.
          AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Like the constructor above, but it also records which association of the parent this
        /// object fills. OnUpdatedAssociation later sends that association to the service.
        /// </summary>
        internal LastDownloadSetupData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData data, IObject parent, AssociationId aid, Session session) : base(session)
        {
          SetParent(parent, false);
          LoadData(data);
          // Set after LoadData, so the association id is not touched by base.LoadData in this
          // constructor.
          _aid = aid;
          AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a create notification instead of contract data. LoadData is never
        /// called, so fields keep their initial values except those changed by update packets
        /// carried in the notification.
        /// </summary>
        internal LastDownloadSetupData(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
          SetParent(parent, false);
          // Set explicitly because LoadData, which normally sets the type, is skipped on this
          // path.
          UpdateObjectType(ObjectType.LastDownloadSetupData);
          // A create notification may come without update packets; then every field stays at its
          // initial "" or 0d or default(DateTime).
          if(notificationCreate.NotificationUpdate != null)
          {
            ProcessUpdateNotification(notificationCreate.NotificationUpdate);
          }
          // Set by hand since no LoadData ran; it marks the object as usable even though only
          // notification values were applied.
          IsLoaded = true;
          AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Creates a placeholder linked to a parent under an association, with all fields at their
        /// initial values and no service call.
        /// </summary>
        internal LastDownloadSetupData(IObject parent, AssociationId aid, Session session) : base(session)
        {
          SetParent(parent, false);
          UpdateObjectType(ObjectType.LastDownloadSetupData);
          _aid = aid;
          // Marked loaded straight away, so a resource placeholder would be skipped by a later
          // LoadData for as long as IsLoaded stays true.
          IsLoaded = true;
          AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Entry point for loading from base-typed data. It loads only when the object really is
        /// this contract type.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
          // The as cast yields null for a null argument or for any other contract type.
          Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData subData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData;
          
          // A null or mismatched object is ignored quietly, with no exception and no change to the
          // fields.
          if (subData != null)
          {
            LoadData(subData);
          }
        }
        
        /// <summary>
        /// Copies contract data into this proxy and registers it in the session cache. It is called
        /// by constructors, Reload and LoadDataFromBase. The whole copy runs under LockObject, so
        /// two threads cannot interleave their field writes on this object.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData data)
        {
          // The lock also makes the IsLoaded check and the following writes one step for callers
          // that use the same LockObject.
          lock (LockObject)
          {
            // A resource object that is already loaded keeps its current values. Because of this
            // return, a Reload of such an object fetches data but does not change it.
            if (IsLoaded && IsResourceObject)
              return;

            Logger.DoLog("Loading LastDownloadSetupData with OID: {0}", data.OID);

            // Cleared while fields are being copied and set again only at the end. If any step
            // below throws, the object stays marked not loaded.
            IsLoaded = false;
            // Negative OIDs are looked up in the session's MapOids table. For example, if MapOids
            // holds -5 → 1234, an incoming OID of -5 becomes 1234. The new value is also written
            // back into the contract object itself. A negative OID with no entry is kept as is.
            if(data.OID < 0)
            {
              if(SessionInstance.MapOids.ContainsKey(data.OID))
              {
                // Assigns to data.OID, so the caller's contract object is changed too, and
                // base.LoadData below sees the mapped OID.
                data.OID = SessionInstance.MapOids[data.OID];
              }
            }

            // The OID must be set before the cache calls below, which key the object by OID.
            SetOid(data.OID);
            _fieldLineDisplayPath = data.LineDisplayPath;
            _fieldSetupTimeStamp = data.SetupTimeStamp;
            _fieldMachineID = data.MachineID;
            _fieldDownloadTimeStamp = data.DownloadTimeStamp;
            _fieldLineTimeStamp = data.LineTimeStamp;
            _fieldLatestTimeStampOfVisionBlobs = data.LatestTimeStampOfVisionBlobs;
            _fieldLineControlServerIdent = data.LineControlServerIdent;
            _fieldDownloadableDeviceDataGUID = data.DownloadableDeviceDataGUID;
            _fieldDeviceSetupFullyTypedDisplayPath = data.DeviceSetupFullyTypedDisplayPath;
            // Every loaded object is cached as newly created under its OID, before base.LoadData
            // runs.
            SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

            // base
            base.LoadData(data);
            // Resource objects are also added to the static cache, the same one OnDeserialization
            // fills.
            if(IsResourceObject)
            {
              SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Fixes the object type after base.LoadData, so the value set here is the one that
            // stays.
            UpdateObjectType(ObjectType.LastDownloadSetupData);
            // Hook that runs with the full data after all fields and caches are set, but before
            // IsLoaded turns true.
            OnLoadDataComplete(data);

            // Set last, so IsLoaded is true only after every step above has completed.
            IsLoaded = true;
          }
        }
        
        /// <summary>
        /// Fetches the current record from the service by OID, parent id and server object id, then
        /// runs it through LoadData. It uses the same retry loop but no TransactionScope.
        /// </summary>
        public override void Reload()
        {
          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData.Reload()");
          }
          for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                continue;
              }

              // All three identifiers are sent, so the service can locate this sub-object under
              // its parent and server object.
              Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
              // Subject to LoadData's early return for loaded resource objects, whose fields are
              // left unchanged.
              LoadData(data);
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch(CommunicationException commEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
            } 
            catch(SocketException sockEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
            }
            catch(Exception ex)
            {
              Logger.DoLog("LastDownloadSetupData.Reload(): Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
        }
        
        
        /// <summary>
        /// LineDisplayPath
        /// </summary>
        [RangeValue(200)]
		[DefaultValue("")]
        [Documentation("LineDisplayPath")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.String LineDisplayPath
        {
          get
          {
            return _fieldLineDisplayPath;
          }
          // Each setter follows the same order: skip if equal, call the service, record the old
          // value for rollback, then update the field. It all runs inside a TransactionScope that
          // commits after the retry loop.
          set
          {
            // Setting the current value makes no service call and records no undo entry.
            if (string.Equals(_fieldLineDisplayPath, value))
              return;
            
            // One scope covers every retry of this single property change.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              // The counter only advances through ReliableChannelHelper; success breaks out of the
              // loop.
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  // The service is told first. If it throws, the rollback entry and the local
                  // field below are not touched, so the proxy keeps its old value.
                  GetChannel().set_LineDisplayPath(OID, ParentId, ServerObjectId, value);
                  // Records the value before the change under this property's id. IUndo.Undo later
                  // swaps it back in by that same id.
                  RollbackManager.Set(_fieldLineDisplayPath, PropertyId.LastDownloadSetupData_LineDisplayPath, this);
                  // The field changes only after both the remote write and the rollback record
                  // have succeeded.
                  _fieldLineDisplayPath = value;
                  // Marks the connection alive after a successful call.
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:string LineDisplayPath: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              // Commits the scope after the loop; an exception rethrown from the catch-all leaves
              // without committing.
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// SetupTimeStamp
        /// </summary>
		[DefaultValue(0)]
        [Documentation("SetupTimeStamp")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.Double SetupTimeStamp
        {
          get
          {
            return _fieldSetupTimeStamp;
          }
          // Same service-then-rollback-then-field order as LineDisplayPath, with a double value.
          set
          {
            // Double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Writing NaN over
            // NaN, or -0.0 over 0.0, therefore returns without a service call.
            if (_fieldSetupTimeStamp.Equals(value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  // Remote write first; a failure leaves _fieldSetupTimeStamp and the undo history
                  // unchanged.
                  GetChannel().set_SetupTimeStamp(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldSetupTimeStamp, PropertyId.LastDownloadSetupData_SetupTimeStamp, this);
                  _fieldSetupTimeStamp = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:double SetupTimeStamp: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// MachineID
        /// </summary>
        [RangeValue(50)]
		[DefaultValue("")]
        [Documentation("MachineID")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.String MachineID
        {
          get
          {
            return _fieldMachineID;
          }
          // Same pattern as the other string setters. string.Equals treats two nulls as equal and
          // null and "" as different, so replacing "" with null still calls the service.
          set
          {
            if (string.Equals(_fieldMachineID, value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  // Sends the new machine ID before the rollback entry and the field are updated.
                  GetChannel().set_MachineID(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldMachineID, PropertyId.LastDownloadSetupData_MachineID, this);
                  _fieldMachineID = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:string MachineID: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// Time Stamp from current  time when last download occured.
        /// </summary>
        [DefaultValue(null)]
        [Documentation("Time Stamp from current  time when last download occured.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.DateTime DownloadTimeStamp
        {
          get
          {
            return _fieldDownloadTimeStamp;
          }
          // Same pattern, with a DateTime value.
          set
          {
            // DateTime.Equals compares ticks only and ignores Kind. A value with the same ticks
            // but a different Kind counts as equal, so no service call is made.
            if (_fieldDownloadTimeStamp.Equals(value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  // The DateTime goes to the service as given; no time zone conversion happens
                  // here.
                  GetChannel().set_DownloadTimeStamp(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldDownloadTimeStamp, PropertyId.LastDownloadSetupData_DownloadTimeStamp, this);
                  _fieldDownloadTimeStamp = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:System.DateTime DownloadTimeStamp: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// Time Stamp of line when last download occurred.
        /// </summary>
		[DefaultValue(0)]
        [Documentation("Time Stamp of line when last download occurred.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.Double LineTimeStamp
        {
          get
          {
            return _fieldLineTimeStamp;
          }
          // Same skip-if-equal and service-first order, for the line timestamp.
          set
          {
            // Uses Double.Equals, with the same NaN and signed-zero behaviour as SetupTimeStamp.
            if (_fieldLineTimeStamp.Equals(value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  GetChannel().set_LineTimeStamp(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldLineTimeStamp, PropertyId.LastDownloadSetupData_LineTimeStamp, this);
                  _fieldLineTimeStamp = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:double LineTimeStamp: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// Time Stamp
        /// </summary>
		[DefaultValue(0)]
        [Documentation("Time Stamp")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.Double LatestTimeStampOfVisionBlobs
        {
          get
          {
            return _fieldLatestTimeStampOfVisionBlobs;
          }
          // Same pattern for the vision blob timestamp, including the Double.Equals early return.
          set
          {
            if (_fieldLatestTimeStampOfVisionBlobs.Equals(value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  GetChannel().set_LatestTimeStampOfVisionBlobs(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldLatestTimeStampOfVisionBlobs, PropertyId.LastDownloadSetupData_LatestTimeStampOfVisionBlobs, this);
                  _fieldLatestTimeStampOfVisionBlobs = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:double LatestTimeStampOfVisionBlobs: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// Unique identifier of LC Server that downloaded the setup.
        /// </summary>
        [RangeValue(200)]
		[DefaultValue("")]
        [Documentation("Unique identifier of LC Server that downloaded the setup.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.String LineControlServerIdent
        {
          get
          {
            return _fieldLineControlServerIdent;
          }
          // Same string pattern: an identical value, or null over null, skips the service call and
          // the undo entry.
          set
          {
            if (string.Equals(_fieldLineControlServerIdent, value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  GetChannel().set_LineControlServerIdent(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldLineControlServerIdent, PropertyId.LastDownloadSetupData_LineControlServerIdent, this);
                  _fieldLineControlServerIdent = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:string LineControlServerIdent: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// GIUD ot the last downloaded station/printer/... data. This GUID is used to identify the data on the station interface
        /// </summary>
        [RangeValue(50)]
		[DefaultValue("")]
        [Documentation("GIUD ot the last downloaded station/printer/... data. This GUID is used to identify the data on the station interface")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.String DownloadableDeviceDataGUID
        {
          get
          {
            return _fieldDownloadableDeviceDataGUID;
          }
          // Also the write path for StationDataGUID, whose setter forwards here.
          set
          {
            if (string.Equals(_fieldDownloadableDeviceDataGUID, value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  GetChannel().set_DownloadableDeviceDataGUID(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldDownloadableDeviceDataGUID, PropertyId.LastDownloadSetupData_DownloadableDeviceDataGUID, this);
                  _fieldDownloadableDeviceDataGUID = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:string DownloadableDeviceDataGUID: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// Fully typed display path of the setup for the downloadable device (Setup: ...;PrinterSetup:...)
        /// </summary>
        [RangeValue(200)]
		[DefaultValue("")]
        [Documentation("Fully typed display path of the setup for the downloadable device (Setup: ...;PrinterSetup:...)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.String DeviceSetupFullyTypedDisplayPath
        {
          get
          {
            return _fieldDeviceSetupFullyTypedDisplayPath;
          }
          // SetupDisplayPath writes through this setter too, so those writes also reach the
          // service and leave an undo entry.
          set
          {
            if (string.Equals(_fieldDeviceSetupFullyTypedDisplayPath, value))
              return;
            
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
              for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
              {
                try
                {
                  if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                  {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    continue;
                  }

                  // Remote write first; a failure leaves the field and the rollback history as
                  // they were.
                  GetChannel().set_DeviceSetupFullyTypedDisplayPath(OID, ParentId, ServerObjectId, value);
                  RollbackManager.Set(_fieldDeviceSetupFullyTypedDisplayPath, PropertyId.LastDownloadSetupData_DeviceSetupFullyTypedDisplayPath, this);
                  _fieldDeviceSetupFullyTypedDisplayPath = value;
                  SessionInstance.IsServiceAlive = true;
                  break;
                }
                catch(CommunicationException commEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
                } 
                catch(SocketException sockEx) 
                {
                  ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
                }
                catch(Exception ex)
                {
                  Logger.DoLog("LastDownloadSetupData:string DeviceSetupFullyTypedDisplayPath: Got exception!", Logger.LogLevel.Error, ex);
                  throw;
                }
              }
            
              transactionScope.Commit();
            }
          }
        }
        
        /// <summary>
        /// Setuppath
        /// </summary>
        [Model(true)]
        public System.String SetupDisplayPath
        {
          // Derived from DeviceSetupFullyTypedDisplayPath, with no field of its own.
          get
          {
            // Returns the path only when the fully typed path starts with "Setup:". For example
            // "Setup:Line1" gives "Line1", while "PrinterSetup:P1" gives "". Replace removes every
            // occurrence of "Setup:" in the string, not only the leading one.
            if (DeviceSetupFullyTypedDisplayPath.StartsWith("Setup:"))
                return DeviceSetupFullyTypedDisplayPath.Replace("Setup:", "");
            else
                return "";
          }
          // Writing replaces the whole fully typed path with "Setup:" plus the value. For example
          // "Line1" becomes "Setup:Line1". Any other entry that path held is dropped.
          set
          {
            // A null value is ignored, so no service call is made and the fully typed path keeps
            // its current value.
            if (value != null)
            {
                // Goes through the DeviceSetupFullyTypedDisplayPath setter, so it gets that
                // setter's equality check, service call, undo entry and transaction.
                DeviceSetupFullyTypedDisplayPath = "Setup:" + value;
            }
          }
        }
        
        /// <summary>
        /// GUID of the setup that was last downloaded to this station
        /// </summary>
        [RangeValue(50)]
		[DefaultValue("")]
        [Documentation("GIUD of the last downloaded station data. This GUID is used to identify the data on the station interface")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.String StationDataGUID
        {
          // Pure alias: reads and writes pass straight to DownloadableDeviceDataGUID, so both
          // names always show the same value.
          get
          {
            return DownloadableDeviceDataGUID;
          }
          set
          {
            // Goes through the forwarded setter, so it calls the service and records an undo entry
            // under the DownloadableDeviceDataGUID property id.
            DownloadableDeviceDataGUID = value;
          }
        }
        
        /// <summary>
        /// OnUpdatedAssociation will be called from base context.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData.OnUpdatedAssociation()");
          }
          // Reports the current association id to the service, with the same retry loop but no
          // TransactionScope. No local state changes.
          for(int retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if(SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                continue;
              }

              // _aid is sent as its integer value together with the three identifiers that locate
              // this object on the service.
              GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch(CommunicationException commEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, commEx, SessionInstance);
            } 
            catch(SocketException sockEx) 
            {
              ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, sockEx, SessionInstance);
            }
            catch(Exception ex)
            {
              Logger.DoLog("LastDownloadSetupData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
        }

        /// <summary>
        /// Looks up the channel by interface name for this object's session on every call, so each
        /// remote operation uses that session's channel.
        /// </summary>
        private ILastDownloadSetupData GetChannel()
        {
          // The string key and the generic type both name ILastDownloadSetupData; the key chooses
          // the entry in the session manager.
          return Architecture.Objects.SessionManager.GetChannel<ILastDownloadSetupData>("ILastDownloadSetupData", SessionInstance);
        }
        
        /// <summary>
        /// Exposes the same channel GetChannel returns to code that only knows the IProxy
        /// interface.
        /// </summary>
        object IProxy.GetProxy()
        {
          return GetChannel();
        }
        
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
          AssociationId aid = (AssociationId)notificationCreate.AID_Int;
          // All handling of sub-object creation is left to the custom hook.
          OnCustomProcessCreateNotification(notificationCreate);
        }
        
        /// <summary>
        /// Returns whatever the custom hook reports for the deleted sub-object OID.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
          return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies changes pushed by the service to the local fields. It makes no service call,
        /// records no rollback entry and opens no transaction. Packets are handled in order, so a
        /// later packet for the same property wins, subject to SetVersionAndUpdate's version
        /// handling.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
          // A notification can carry several packets, one per changed property.
          foreach(NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
          {
            // The version travels with each packet and is handed to SetVersionAndUpdate together
            // with the property id.
            int nVersion = updatePacket.Version;
            // Known property ids update their field; unknown ids fall through to the custom hook.
            switch((PropertyId)updatePacket.PropertyId_Int)
            {
              case PropertyId.LastDownloadSetupData_LineDisplayPath:
                // NewValue is cast to the field's type. A packet whose value has another type
                // throws InvalidCastException and stops the remaining packets.
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_LineDisplayPath, nVersion, ref _fieldLineDisplayPath, (System.String)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_SetupTimeStamp:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_SetupTimeStamp, nVersion, ref _fieldSetupTimeStamp, (System.Double)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_MachineID:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_MachineID, nVersion, ref _fieldMachineID, (System.String)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_DownloadTimeStamp:
                // DownloadTimeStamp is taken from the packet's DateTimeValue and assigned
                // directly. It skips SetVersionAndUpdate, so no version is passed for this
                // property.
                _fieldDownloadTimeStamp = updatePacket.DateTimeValue;
                break;
              case PropertyId.LastDownloadSetupData_LineTimeStamp:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_LineTimeStamp, nVersion, ref _fieldLineTimeStamp, (System.Double)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_LatestTimeStampOfVisionBlobs:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_LatestTimeStampOfVisionBlobs, nVersion, ref _fieldLatestTimeStampOfVisionBlobs, (System.Double)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_LineControlServerIdent:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_LineControlServerIdent, nVersion, ref _fieldLineControlServerIdent, (System.String)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_DownloadableDeviceDataGUID:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_DownloadableDeviceDataGUID, nVersion, ref _fieldDownloadableDeviceDataGUID, (System.String)updatePacket.NewValue);
                break;
              case PropertyId.LastDownloadSetupData_DeviceSetupFullyTypedDisplayPath:
                this.SetVersionAndUpdate(PropertyId.LastDownloadSetupData_DeviceSetupFullyTypedDisplayPath, nVersion, ref _fieldDeviceSetupFullyTypedDisplayPath, (System.String)updatePacket.NewValue);
                break;
              
              // Packets for other property ids go to OnCustomProcessUpdateNotification unchanged.
              default:
                OnCustomProcessUpdateNotification(updatePacket);
                break;
            }
          }
        }

        /// <summary>
        /// Public wrapper around InternalFindObject that adds logging. It returns this object when
        /// its OID matches, or else what the hook finds.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
          IObject retVal = null;

          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData[{1}]:FindObject({0})", nOid, OID);
          }
          try
          {
            // Exceptions are logged and rethrown. The finally block still runs, and with retVal
            // still null it also logs "did not find Object".
            retVal = InternalFindObject(nOid);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
          finally
          {
            // Result logs run whenever the method exits, whether debug logging is on or not.
            if(retVal != null)
            {
              Logger.DoLog("LastDownloadSetupData[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
            }
            else
            {
              Logger.DoLog("LastDownloadSetupData[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
          }
          return retVal;
        }

        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep, with the same found and not-found logging
        /// in finally.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
          IObject retVal = null;

          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData[{1}]:FindObjectDeep({0})", nOid, OID);
          }
          try
          {
            // Checks this object's own OID first, then the deep-search hook.
            retVal = InternalFindObjectDeep(nOid);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
          finally
          {
            if(retVal != null)
            {
              Logger.DoLog("LastDownloadSetupData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
            }
            else
            {
              Logger.DoLog("LastDownloadSetupData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
          }
          return retVal;
        }
        
        /// <summary>
        /// Collects server objects below this one into dictServerObjects. It throws
        /// ArgumentNullException on a null dictionary before any logging or search.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, System.Int32> dictServerObjects)
        {
          // Checked first because the finally block reads dictServerObjects.Count and would fail
          // on null.
          if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
          }
          try
          {
            // The dictionary is filled in place; this wrapper adds nothing to it itself.
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
          finally
          {
            // Logs the dictionary's count after the search. Because the dictionary may already
            // hold entries from the caller, that count includes them.
            Logger.DoLog("LastDownloadSetupData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
          }
        }

        /// <summary>
        /// Fills childObjects with this object followed by whatever the hook adds; a null list
        /// throws ArgumentNullException.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
          if (childObjects == null) throw new ArgumentNullException("childObjects");

          try
          {
            // No logging around this call except on an exception, which is logged and rethrown.
            InternalGetChildSubObjects(childObjects);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        /// <summary>
        /// Unlike FindObject, this never matches itself. Server object lookups go entirely to the
        /// hook, since this is not a server object.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
          IObject retVal = null;

          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData[{1}]:FindServerObject({0})", nServerObjectId, OID);
          }
          try
          {
            // Any match comes from OnInternalFindServerObject; the finally block logs the found
            // type or a not-found message.
            retVal = InternalFindServerObject(nServerObjectId);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
          finally
          {
            if(retVal != null)
            {
              Logger.DoLog("LastDownloadSetupData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
            }
            else
            {
              Logger.DoLog("LastDownloadSetupData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
          }
          return retVal;
        }

        /// <summary>
        /// Reports whether nOid is this object or is referenced below it, logging the result in
        /// finally.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
          bool retVal = false;

          if (Logger.IsDebugEnabled)
          {
            Logger.DoLog("Starting LastDownloadSetupData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
          }
          try
          {
            // retVal keeps false if InternalIsReferencedInHierarchy throws, so the finally log
            // then shows false.
            retVal = InternalIsReferencedInHierarchy(nOid);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
          finally
          {
            Logger.DoLog("LastDownloadSetupData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
          }
          return retVal;
        }
        
        /// <summary>
        /// Restores one property from an undo entry and puts the value it replaced back into the
        /// entry. Applying the same operation again switches the value back. It changes only the
        /// local field, with no service call. For example, if the field holds "B" and the entry
        /// holds "A", the field becomes "A" and the entry becomes "B".
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
          // Only the first property of the operation is read; any further entries are left
          // untouched by this method.
          UndoProperty undoProperty = operation[0];
          PropertyId propertyId = undoProperty.Id;
          object propertyValue = undoProperty.Value;
          switch (propertyId)
          {
            case PropertyId.LastDownloadSetupData_LineDisplayPath:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLineDisplayPath + "] Orig Value = [" + propertyValue + "].", "Undo");
              // The current value is saved before the field is overwritten so it can be written
              // into the undo entry below.
              object tempValueLineDisplayPath = _fieldLineDisplayPath;
              _fieldLineDisplayPath = (System.String)propertyValue;
              // After the swap, propertyValue holds the value that was just replaced, ready to be
              // stored back into undoProperty.
              propertyValue = tempValueLineDisplayPath;
              break;
            case PropertyId.LastDownloadSetupData_SetupTimeStamp:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSetupTimeStamp + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueSetupTimeStamp = _fieldSetupTimeStamp;
              _fieldSetupTimeStamp = (System.Double)propertyValue;
              propertyValue = tempValueSetupTimeStamp;
              break;
            case PropertyId.LastDownloadSetupData_MachineID:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldMachineID + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueMachineID = _fieldMachineID;
              _fieldMachineID = (System.String)propertyValue;
              propertyValue = tempValueMachineID;
              break;
            case PropertyId.LastDownloadSetupData_DownloadTimeStamp:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDownloadTimeStamp + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueDownloadTimeStamp = _fieldDownloadTimeStamp;
              _fieldDownloadTimeStamp = (System.DateTime)propertyValue;
              propertyValue = tempValueDownloadTimeStamp;
              break;
            case PropertyId.LastDownloadSetupData_LineTimeStamp:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLineTimeStamp + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueLineTimeStamp = _fieldLineTimeStamp;
              _fieldLineTimeStamp = (System.Double)propertyValue;
              propertyValue = tempValueLineTimeStamp;
              break;
            case PropertyId.LastDownloadSetupData_LatestTimeStampOfVisionBlobs:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLatestTimeStampOfVisionBlobs + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueLatestTimeStampOfVisionBlobs = _fieldLatestTimeStampOfVisionBlobs;
              _fieldLatestTimeStampOfVisionBlobs = (System.Double)propertyValue;
              propertyValue = tempValueLatestTimeStampOfVisionBlobs;
              break;
            case PropertyId.LastDownloadSetupData_LineControlServerIdent:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLineControlServerIdent + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueLineControlServerIdent = _fieldLineControlServerIdent;
              _fieldLineControlServerIdent = (System.String)propertyValue;
              propertyValue = tempValueLineControlServerIdent;
              break;
            case PropertyId.LastDownloadSetupData_DownloadableDeviceDataGUID:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDownloadableDeviceDataGUID + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueDownloadableDeviceDataGUID = _fieldDownloadableDeviceDataGUID;
              _fieldDownloadableDeviceDataGUID = (System.String)propertyValue;
              propertyValue = tempValueDownloadableDeviceDataGUID;
              break;
            case PropertyId.LastDownloadSetupData_DeviceSetupFullyTypedDisplayPath:
              Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDeviceSetupFullyTypedDisplayPath + "] Orig Value = [" + propertyValue + "].", "Undo");
              object tempValueDeviceSetupFullyTypedDisplayPath = _fieldDeviceSetupFullyTypedDisplayPath;
              _fieldDeviceSetupFullyTypedDisplayPath = (System.String)propertyValue;
              propertyValue = tempValueDeviceSetupFullyTypedDisplayPath;
              break;
            // Unknown property ids are passed to OnCustomUndo, whose return value goes back into
            // the entry, just as the swapped value does in the cases above.
            default:
              propertyValue = OnCustomUndo(propertyId, propertyValue);
              break;
          }
          // Writes the replaced value into the same UndoProperty, making the entry a swap that can
          // be applied again.
          undoProperty.Value = propertyValue;
        }

        /// <summary>
        /// Matches this object by OID first; a match returns at once without asking the hook.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
          try
          {
            // An OID equal to this object's own returns this, even if the hook could also find it.
            if (OID == nOid)
            {
              return this;
            }
            IObject retVal = null;

            // With no self match, the result is whatever OnInternalFindObject returns, which may
            // be null.
            retVal = OnInternalFindObject(nOid);
            return retVal;
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        /// <summary>
        /// Same self-match-then-hook order as InternalFindObject, but it uses the deep-search hook.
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

            retVal = OnInternalFindObjectDeep(nOid);
            return retVal;
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
        
        /// <summary>
        /// Has no self check; the server object id is looked up only through the hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
          try
          {
            IObject retVal = null;
            
            // Returns the hook's result directly, null included.
            retVal = OnInternalFindServerObject(nServerObjectId);
            return retVal;
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        /// <summary>
        /// Passes the search on to the hook one hierarchy level deeper. nHierarchyLevel is a value
        /// parameter, so the caller's copy is unchanged; a call with level 2 gives the hook level
        /// 3.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, System.Int32> dictServerObjects)
        {
          try
          {
            //this is not a server object, but all its children might be!
            nHierarchyLevel++;
            
            // Children found by the hook are added to the shared dictionary the caller passed in.
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        /// <summary>
        /// Appends this object and then, through the hook, its sub-objects, so each parent comes
        /// before what the hook adds for it.
        /// </summary>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
          try
          {
            // List<T>.Add does not check for duplicates, so calling this twice with the same list
            // adds this object twice.
            childObjects.Add(this);
            
            // Runs after this object has been added, so the hook sees a list that already contains
            // it.
            OnInternalGetChildSubObjects(childObjects);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        /// <summary>
        /// True at once when nOid is this object's OID; otherwise the hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
          try
          {
            if (OID == nOid)
            {
              return true;
            }
            
            // The hook's answer is returned as is, and its exceptions are logged here and
            // rethrown.
            return OnInternalIsReferencedInHierarchy(nOid);
          }
          catch(Exception ex)
          {
            Logger.DoLog("LastDownloadSetupData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
    }
} // end namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
