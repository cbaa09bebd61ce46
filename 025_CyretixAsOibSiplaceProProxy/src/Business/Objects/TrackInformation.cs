namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  #region Using Directives

  using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
  using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
  using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
  using System;
  using System.ComponentModel;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  using Cyretix.As.Oib.Common.Proxy.Logging;

  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
  using Cyretix.As.Oib.SiplacePro.Proxy.Types;

  using NotificationUpdate = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate;
  using NotificationUpdatePacket = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket;
  using NotificationCreateSubObject = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject;
  using TrackInformationData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrackInformation;
  using ObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

  #endregion

  /// <summary>
  /// Proxy class for the server object TrackInformation.
  /// </summary>
  [Serializable()]
  public sealed class TrackInformation : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Fields

    private bool _fieldFrozen = false;

    #endregion

    #region Properties: Properties

    #region Frozen
    [Model(true)]
    [DefaultValue(false)]
    [Documentation(@"Set to true in case it isn't allowed to manipulate a track (e.g. by the optimizer)")]
    [PropertyStereoType(PropertyType.Primitive)]
    public bool Frozen
    {
      get
      {
        return _fieldFrozen;
      }
      set
      {
        // Setting the current value again returns here, so it makes no server call and adds no
        // rollback entry.
        if (_fieldFrozen.Equals(value))
        {
          return;
        }

        // store for transaction rollback
        using (TransactionScope scope = new TransactionScope(SessionInstance))
        {
          // Try up to MaxNumberOfRetryAttempts times to set the value on the server.
          for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
          {
            try
            {
              // Check the Proxy state
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
              {
                // While the service is not known to be alive, and the session is not initializing,
                // each pass only checks the connection and then retries.
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }

              
              // The server is updated first. The old value goes to the rollback manager, and only
              // then is the field overwritten. If the call throws, neither the field nor the
              // rollback state changes.
              GetChannel().set_Frozen(OID, ParentId, ServerObjectId, value);
              // This must run before the assignment below, because it records the value being
              // replaced.
              RollbackManager.Set(_fieldFrozen, PropertyId.TrackInformation_Frozen, this);
              _fieldFrozen = value;
             
              // A successful call marks the service alive again, so the next property access skips
              // the forced alive check.
              SessionInstance.IsServiceAlive = true;
              break;
            }
            // In case of a timeout don't try to re-connect!
            catch (CommunicationException commEx)
            {
              // The loop counter is passed by reference so the helper can change how many attempts
              // are left after a communication error.
              ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
            }
            catch (Exception ex)
            {
              // Any other exception is logged and rethrown at once, without retrying. The
              // transaction scope is then disposed without a commit.
              Logger.DoLog("TrackInformation:bool Frozen: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }

          // This is reached both after success and after all attempts are used up. In the second
          // case the field keeps its old value and no exception reaches the caller.
          scope.Commit();
        }
      }
    } 
    #endregion

    #endregion
    #region Methods

    #region Constructor: TrackInformation(bool? bFrozen)

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="bFrozen">optional parameter in case it isn't intended to use the default constructor values
    /// </param>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrackInformation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public TrackInformation(bool? bFrozen)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation(bFrozen)");
      }

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        // The header has no increment. The counter changes only through the ref calls to the
        // helper methods, and a successful create leaves the loop with break.
        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
        {
          try
          {
            // Check the Proxy state
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }

            TrackInformationData trackinformationdata = new TrackInformationData();
            // When bFrozen is null, the server's default for Frozen is kept, because the data
            // object is sent without setting it.
            if(bFrozen.HasValue) {trackinformationdata.Frozen = (bool)bFrozen;}
            // The data returned by the server, including the OID it assigned, becomes the proxy
            // state through LoadData.
            LoadData(GetChannel().CreateWithInitialData(trackinformationdata));
            
            SessionInstance.IsServiceAlive = true;
            break;
          }
          // In case of a timeout don't try to Reconnect!
          catch (CommunicationException commEx)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException socketEx)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("TrackInformation(bool? bFrozen): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        // The scope commits even if every attempt failed; in that case nothing was loaded.
        scope.Commit();
      }
    }


    public TrackInformation(bool? bFrozen, Session session) : base(session)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation(bFrozen)");
      }

      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
        {
          try
          {
            // Check the Proxy state
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }

            TrackInformationData trackinformationdata = new TrackInformationData();
            // This matches the session-less constructor, but the channel and retry settings come
            // from the session given here.
            if (bFrozen.HasValue) { trackinformationdata.Frozen = (bool)bFrozen; }
            LoadData(GetChannel().CreateWithInitialData(trackinformationdata));

            SessionInstance.IsServiceAlive = true;
            break;
          }
          // In case of a timeout don't try to Reconnect!
          catch (CommunicationException commEx)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException socketEx)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("TrackInformation(bool? bFrozen, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }

        scope.Commit();
      }
    }
    
    #endregion
    #region Constructor: TrackInformation()

    /// <summary>
    /// Constructor
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrackInformation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public TrackInformation()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation()");
      }

      // No transaction scope is used here, so a successful create simply returns from the
      // constructor.
      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          // Check the Proxy state
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          LoadData(GetChannel().Create());

          // Return rather than break, because there is nothing left to do after a successful
          // create.
          SessionInstance.IsServiceAlive = true; return;
        }
        // In case of a timeout don't try to Reconnect!
        catch (CommunicationException commEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("TrackInformation(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }

    public TrackInformation(Session session): base(session)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation()");
      }

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          // Check the Proxy state
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          // A plain Create without initial data, so every field takes the server's default.
          LoadData(GetChannel().Create());

          SessionInstance.IsServiceAlive = true; return;
        }
        // In case of a timeout don't try to Reconnect!
        catch (CommunicationException commEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("TrackInformation(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }
    #endregion

    #region Constructors for Collections

    internal TrackInformation(TrackInformationData data, IObject parent, Session session) : base(session)
    {
      // The object is bound to its parent before LoadData runs, so the parent relation already
      // exists when the object is loaded and cached.
      SetParent(parent, true);
      
      LoadData(data);

      // Registration in the sub-object cache comes last, after the OID is known from the data.
      AddToServerObjectSubObjectCache(parent);
    }

    internal TrackInformation(TrackInformationData data, IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);

      LoadData(data);      
      
      // Initialize storage informations.
      _aid = aid;

      AddToServerObjectSubObjectCache(parent);
    }

    internal TrackInformation(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
      : base(session, notificationCreate)
    {
      SetParent(parent, false);

      // This path does not call LoadData, so the object type is set here explicitly.
      UpdateObjectType(ObjectType.TrackInformation);

      // A create notification may carry no update; the fields then keep their defaults.
      if (notificationCreate.NotificationUpdate != null) ProcessUpdateNotification(notificationCreate.NotificationUpdate);

      // The object is marked loaded only after the update has been applied.
      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// This builds an empty, loaded proxy for an association without contacting the server.
    /// </summary>
    internal TrackInformation(IObject parent, AssociationId aid, Session session) : base(session)
    {
      SetParent(parent, false);

      UpdateObjectType(ObjectType.TrackInformation);
      
      // Initialize storage informations.
      _aid = aid;

      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }
    #endregion


    #region Methods: Proxy Implementations

    /// <summary>
    /// Data of any other type is ignored silently and leaves the object unchanged.
    /// </summary>
    internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      TrackInformationData d = data as TrackInformationData;
      if (d != null)
      {
        LoadData(d);
      }
    }

    internal void LoadData(TrackInformationData data)
    {
      lock (LockObject)
      {
        // reject if this is a resource object
        if (IsLoaded && IsResourceObject)
          return;

        Logger.DoLog("Loading TrackInformation with OID: {0}", data.OID);

        // prevent from wrong object state when the object is loaded in managed code, because
        // internal Set methods check for the IsLoaded flag
        IsLoaded = false;

	      // check IF the oid is a transaction oid
  	    if (data.OID < 0) {
          // get previous oid
          if (SessionInstance.MapOids.ContainsKey(data.OID)) {
            data.OID = SessionInstance.MapOids[data.OID];        
          }
        }        

        // The OID must be final before the object is added to the caches below, because they are
        // keyed by OID.
        SetOid( data.OID );
                
        // Create field Frozen
        _fieldFrozen = data.Frozen;

        // add the object to the object cache
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

        // load base class       
        base.LoadData(data);

        // Only resource objects go into the static cache as well; IsResourceObject is known only
        // after the base class has loaded.
        if ( IsResourceObject )
        {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }

        UpdateObjectType(ObjectType.TrackInformation);    
        
        // The load-complete hook runs while IsLoaded is still false.
        OnLoadDataComplete(data);

        // This is set last, once every field and cache entry is in place.
        IsLoaded = true;
      }
    }
    

    /// <summary>
    /// Reloads the object from server.
    /// </summary>
    public override void Reload()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation.Reload()");
      }

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          // Check the Proxy state
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          // Reload the data from the service.
          TrackInformationData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
          // Reload goes through LoadData, so for a loaded resource object the server data is
          // discarded.
          LoadData(data);
          // Reload uses break because there is no scope to commit; the effect is the same as a
          // return.
          SessionInstance.IsServiceAlive = true; 
          break;
        }
        // In case of a timeout don't try to Reconnect!
        catch (CommunicationException commEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("TrackInformation.Reload(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }
    #endregion
    #region Methods: Association Handling

    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation.OnUpdatedAssociation()");
      }

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          // Check the Proxy state
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          // The association id is sent as its integer value.
          GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

          SessionInstance.IsServiceAlive = true; return;
        }
        // In case of a timeout don't try to Reconnect!
        catch (CommunicationException commEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("TrackInformation.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }
    #endregion

        /// <summary>
    /// Gets the channel.
    /// </summary>
    /// <returns></returns>
    private ITrackInformation GetChannel()
    {
      // The channel is looked up by name for the current session on every call; it is not stored
      // in the object.
      return SessionManager.GetChannel<ITrackInformation>("ITrackInformation", SessionInstance);
    }

    #region IProxy Members
    object IProxy.GetProxy()
    {
      return GetChannel();
    }
    #endregion

    
    #region Methods: Handling Notifications

    /// <summary>
    /// Processes the create notification.
    /// </summary>
    /// <param name="notificationCreate">The notification create.</param>
    internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
    {
      // The association id is converted from the notification's integer before the custom hook
      // runs.
      AssociationId aid = (AssociationId)notificationCreate.AID_Int;

      OnCustomProcessCreateNotification(notificationCreate);
    }

    /// <summary>
    /// Processes a DeleteSubObject notification.
    /// </summary>
    /// <param name="nDeleteSubObjectOid">
    /// The delete sub object OID.
    /// </param>
    /// <returns>
    /// true if the object was removed from its parent because one of its children deleted,
    /// false otherwise
    /// </returns>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {

      // check all children if we can find it
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
    {
      // Packets are applied in their given order, so a later packet for the same property wins
      // unless the version check rejects it.
      foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
      {
        int version = packet.Version;
        PropertyId pid = (PropertyId)packet.PropertyId_Int;

        switch (pid)
        {
          case PropertyId.TrackInformation_Frozen:
            // The packet version is passed along so the update can be checked against the version
            // already stored for Frozen.
            SetVersionAndUpdate<bool>(pid, version, ref _fieldFrozen, (bool)packet.NewValue);
            break;
          default:
            // Property ids this class does not handle are passed to the custom hook, not dropped.
            OnCustomProcessUpdateNotification(packet);
            break;
        }
      }
    }
    #endregion

    #region Methods: Searching for SubObjects

    /// <summary>
    /// Finds the Object by a given Object Identifier
    /// </summary>
    /// <param name="nOid">The oid.</param>
    /// <returns>
    /// <see cref="IObject" /> or <see langword="null" /> if no object with the given
    /// oid exists in this instance.
    /// </returns>
    public override IObject FindObject(int nOid)
    {
      IObject result = null;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation[{1}]:FindObject({0})", nOid, OID);
      }
      try
      {
        result = InternalFindObject(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        // The finally block also runs when an exception was thrown. In that case result is still
        // null, and "did not find" is logged before the exception continues.
        if (result != null)
        {
          Logger.DoLog("TrackInformation[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("TrackInformation[{1}].FindObject({0}) did not find Object", nOid, OID);
        }
      }
      return result;
    }

    /// <summary>
    /// Finds the Object by a given Object Identifier (deep search to find own oid)
    /// </summary>
    /// <param name="nOid">The oid.</param>
    /// <returns>
    /// <see cref="IObject" /> or <see langword="null" /> if no object with the given
    /// oid exists in this instance.
    /// </returns>
    public override IObject FindObjectDeep(int nOid)
    {
      IObject result = null;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation[{1}]:FindObjectDeep({0})", nOid, OID);
      }
      try
      {
        result = InternalFindObjectDeep(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (result != null)
        {
          Logger.DoLog("TrackInformation[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("TrackInformation[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }
      return result;
    }

    /// <summary>
    /// Gets all SubObjects from this instance; useful for locating
    /// an object within a hierarchy; Warning: This function returns
    /// every single element in a collection in fact it recursively
    /// asks all subobjects for their collections.
    /// </summary>
    /// <param name="childObjects">OIDs of the child objects.</param>
    public override void GetChildSubObjects(List<IObject> childObjects)
    {
      // The null check sits outside the try, so this exception is not logged as an error.
      if (childObjects == null)
        throw new ArgumentNullException("childObjects");

      try
      {
        // call package method
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    #endregion

    #region Methods: Searching for other ServerObjects

    /// <summary>
    /// Finds the Server Object by a given Object Identifier
    /// </summary>
    /// <param name="nServerObjectId">The nServerObjectId.</param>
    /// <returns>
    /// <see cref="IObject" /> or <see langword="null" /> if no object with the given
    /// oid exists in this instance.
    /// </returns>
    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject result = null;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }
      try
      {
        result = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (result != null)
        {
          Logger.DoLog("TrackInformation[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("TrackInformation[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }
      return result;
    }

    /// <summary>
    /// Gets all Child ServerObjects
    /// </summary>
    /// <param name="bOnlyIncludeLoaded">if set to <c>true</c> only loaded objects will be included  in this list.</param>
    /// <param name="nHierarchyLevel">the hierarchy level that this child server object is at.</param>
    /// <param name="dictServerObjects">The list of ServerObjects.</param>
    public override void GetChildServerObjects(
      bool bOnlyIncludeLoaded,
      int nHierarchyLevel,
      Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      // The check runs before the try, so the finally block below never sees a null dictionary
      // when it reads Count.
      if (dictServerObjects == null)
        throw new ArgumentNullException("dictServerObjects");

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      }
      try
      {
        // call package method
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        // The count is logged even when the search throws; it then shows how many entries were
        // added before the failure.
        Logger.DoLog("TrackInformation[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
                     bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }


    /// <summary>
    /// Determines whether the given object is currently referenced in the
    /// hierarchy of this object.
    /// </summary>
    /// <param name="nOid">The OID of the object.</param>
    /// <returns>
    /// true, is the given object is currently in use; false, otherwise.
    /// </returns>
    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool result = false;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting TrackInformation[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }
      try
      {
        result = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        // On an exception this still logs false, because result keeps its initial value.
        Logger.DoLog("TrackInformation[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
      }
      return result;
    }
    #endregion

    #endregion


    #region IDeserializationCallback Members

    void IDeserializationCallback.OnDeserialization(Object sender)
    {
      // The session comes from the session used for deserialization. It must be set before the
      // cache registration and the parent fix-up below.
      SetSessionInstance(Session.InitializingSessionForDeserialization);

      // Addes itself to the static non server cache if obj is a resource object. 
      if ((_session != null) && IsResourceObject)
      {
        // Only resource objects are registered again after deserialization; other objects are not
        // put back into any cache here.
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }

      // Parent links are restored last, after the session is available.
      SetParentsAfterDeserialization();
    }
    #endregion

    #region IUndo Members

    void IUndo.Undo(UndoOperation operation)
    {
      // Only the first property of the undo operation is handled.
      UndoProperty prop = operation[0];
      // The stored value is the value from before the change, recorded by RollbackManager.Set in
      // the setter.
      PropertyId id = (PropertyId)prop.Id; object value = prop.Value;
      switch (id)
      {
        case PropertyId.TrackInformation_Frozen:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "]" + 
                " PropertyId [" + id + "] Value ]" + 
                " [" + _fieldFrozen.ToString() + "]" +
                " Orig Value = [" + value + "].", "Undo");
          // The current value is kept, so after the swap value holds the value that was just
          // undone.
          object temp = _fieldFrozen;
          _fieldFrozen = (bool)value;
          value = temp;
          break;
        default:
          // Property ids this class does not handle go to the custom undo hook.
          value = OnCustomUndo(id, value);
          break;
      }
      prop.Value = value;
    }

    #endregion

    #region Methods: Protected

    /// <summary>
    /// Finds the Object by a given Object Identifier
    /// </summary>
    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        // check ourselves
        if (OID == nOid)
        {
          return this;
        }
        IObject result = null;
        result = OnInternalFindObject(nOid);
        return result;
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Finds the Object by a given Object Identifier
    /// </summary>
    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject result = null;
        // check ourselves
        if (OID == nOid)
        {
          return this;
        }
        result = OnInternalFindObjectDeep(nOid);
        return result;
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Gets all child objects
    /// </summary>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
      try
      {
        // check ourselves
        childObjects.Add(this);
        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Finds the Server Object by a given Object Identifier
    /// </summary>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      // This class derives from NonServerObjectBase, so there is no own server object id to
      // compare and only sub-objects are searched.
      try
      {
        IObject result = null;
        // call SubObjects

        result = OnInternalFindServerObject(nServerObjectId);
        return result;
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Gets all Child ServerObjects
    /// </summary>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
                                                   Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // go down in hierarchy level
        nHierarchyLevel++;

        // call SubObjects
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Is Referenced in Hierarchy
    /// </summary>
    /// <returns></returns>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        // check ourselves
        if (OID == nOid) { return true; }

        // call SubObjects       
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("TrackInformation.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    #endregion

 }
}
