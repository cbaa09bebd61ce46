/*
 * Keeps a local cache of a position record held by a remote service, and proxies reads, writes and
 * operations on it. The record holds a handedness flag, X, Y and Z offsets and a rotation angle,
 * cached in five fields. Every remote call uses a channel from SessionManager and runs inside the
 * same retry loop. Property setters, the constructors that take values, and the three operations
 * (Rotate, Translate, Clear) also run inside a TransactionScope, which is committed only if no
 * exception escapes the loop. Getters never call the service: the cache is filled by LoadData,
 * changed by successful setters, patched by update notifications, and swapped back by Undo using
 * values recorded with RollbackManager. Search and hierarchy methods compare against this object's
 * own OID first and pass everything else to On... hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// Serializable so the cached fields travel with the object; after deserialization the
  /// IDeserializationCallback implementation reattaches the instance to the session that
  /// Session.InitializingSessionForDeserialization holds at that moment.
  /// </summary>
  [global::System.Serializable]
  public sealed class Position : global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase,
      global::System.Runtime.Serialization.IDeserializationCallback,
      global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy,
      global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo

  {

    #region Begin Manual code

    /// <summary>
    /// Degree view of Angle with no field of its own: both accessors go through Angle, so a set
    /// here costs one service call, one rollback record and one transaction, exactly like setting
    /// Angle. Setting 90 stores 90 * DEGTORAD in Angle; reading back gives RADTODEG times that
    /// cached radian value.
    /// </summary>
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Assign the angle of rotation (degrees)")]
    [global::System.ComponentModel.DefaultValue(0.0d)]
    public double AngleDegrees
    {
      get
      {
        // Reads the cached radian value through the Angle getter, so no service call is made.
        return global::Cyretix.As.Oib.SiplacePro.Proxy.Globals.RADTODEG * Angle;
      }
      set
      {
        // The equality test happens in Angle's setter after conversion, so a degree value whose
        // converted radians equal the cached angle makes no service call.
        Angle = value * global::Cyretix.As.Oib.SiplacePro.Proxy.Globals.DEGTORAD;
      }
    }

    #region Business Rule Processing


    /// <summary>
    /// Business rule checking for Rotate operation <see cref="M:Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Position.Rotate(System.Double,System.Double@)"/>
    /// </summary>
    /// <param name="dBeta">Rotation angle (rad) around z-axis</param>
    /// <param name="pdPhi">Resulting rotation angle (rad) around z-axis of right-handed-system</param>
    private void OnRotateBusinessRuleCheck(double dBeta, ref double pdPhi)
    {
      // Both arguments are accepted but only BusinessRuleReload is called; Rotate reaches this
      // only after its service call returned and its transaction was committed.
      BusinessRuleReload();
    }

    /// <summary>
    /// Business rule checking for Translate operation <see cref="M:Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Position.Translate(System.Double,System.Double,System.Double)"/>
    /// </summary>
    /// <param name="dX">3-dim vector X from Source to Target coordinate-system</param>
    /// <param name="dY">3-dim vector Y from Source to Target coordinate-system</param>
    /// <param name="dZ">3-dim vector Z from Source to Target coordinate-system</param>
    private void OnTranslateBusinessRuleCheck(double dX, double dY, double dZ)
    {
      // Reached from Translate only after the remote call and commit; if Translate threw, no
      // reload is triggered.
      BusinessRuleReload();
    }

    /// <summary>
    /// Business rule checking for Clear operation <see cref="M:Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Position.Clear"/>
    /// </summary>
    private void OnClearBusinessRuleCheck()
    {
      // Reached from Clear only after the service call and commit succeeded; an exception in Clear
      // skips it.
      BusinessRuleReload();
    }


    #endregion //Business Rule Processing


    #region IDeserializationCallback Members
    /// <summary>
    /// Handles processing after the object is deserialized.
    /// Links the object back to the Session after Deserialization
    /// </summary>
    void global::System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
    {
      // The session has to be set first because the cache registration below reads _session. The
      // session comes from a static value that is set while deserialization is in progress, not
      // from the deserialized object.
      SetSessionInstance(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

      // Only resource objects are put back into the static non-server cache, the same rule
      // LoadData applies; a null session skips registration, but parents are still set afterwards.
      if ((null != _session) &&
          (IsResourceObject))
      {
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }
      SetParentsAfterDeserialization();
    }
    #endregion IDeserializationCallback Members

    #endregion End Manual code

    /// <summary>
    /// Obsolete constructor that runs the parameterless base constructor instead of base(session),
    /// so SessionInstance is whatever that constructor provides. Apart from that it matches the
    /// session overload: it asks the service to create a position seeded with whichever of the five
    /// nullable arguments have values, then loads the returned record into this proxy.
    /// </summary>
    [global::System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use Position(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
    public Position(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness? objHandCoordSys, double? dX, double? dY, double? dZ, double? dAngle)
    {
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Position((DataContractBizTypes.Handedness)(int)objHandCoordSys,dX,dY,dZ,dAngle)");

      }

      // The transaction spans the whole retry loop. Commit is reached only when no exception
      // leaves the loop, so a rethrown error disposes the scope without committing.
      using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
      {
        // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
        int nRetryAttempts = 0;
        // Retry loop shared by every remote call in this class. The counter changes only through
        // the ref parameters of ForceCheckAlive and HandleCommunicationError, so those helpers
        // decide how many attempts are spent. The loop ends by break on success, by a thrown
        // exception, or when the counter reaches MaxNumberOfRetryAttempts.
        while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {

            // First check if service is alive
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              // While the session is neither alive nor initializing, the create call is not
              // attempted. The continue returns to the loop condition with whatever counter
              // ForceCheckAlive left, so the call happens on a later pass only if one of those
              // flags has changed.
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
              continue;
            }
            // A fresh contract object is built on every pass. Arguments without a value are not
            // assigned, leaving the contract type's own defaults in place.
            global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position newItem = new global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position();
            if (objHandCoordSys.HasValue)
            {
              // The enum travels as its integer value; LoadData casts it back the same way.
              newItem.HandCoordSys_Int = (int)objHandCoordSys.Value;
            }
            if (dX.HasValue)
            {
              newItem.X = dX.Value;
            }
            if (dY.HasValue)
            {
              newItem.Y = dY.Value;
            }
            if (dZ.HasValue)
            {
              newItem.Z = dZ.Value;
            }
            if (dAngle.HasValue)
            {
              newItem.Angle = dAngle.Value;
            }
            // The service returns the created record. LoadData copies it into the cache fields and
            // registers this proxy in the session's object cache under its possibly remapped OID.
            LoadData(GetChannel().CreateWithInitialData(newItem));
            // Set only after a successful round trip, so later calls on this session skip the
            // ForceCheckAlive branch while the flag stays true.
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (global::System.ServiceModel.CommunicationException comExcept)
          {
            // Communication failures are handed to the helper with the counter by ref, and the
            // loop goes round again; they are not rethrown here.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
          }
          catch (global::System.Net.Sockets.SocketException sockEx)
          {
            // Timed out accessing resource
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
          }
          catch (global::System.Exception exc)
          {
            // Any other exception is logged and rethrown at once without a retry, which also
            // leaves the using block without Commit.
            global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position(ProxyBizTypes.Handedness? objHandCoordSys,double? dX,double? dY,double? dZ,double? dAngle): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
            throw;
          }
        }


        trans.Commit();
      }
    }

    /// <summary>
    /// Preferred constructor: the same create-with-initial-data flow as the obsolete one, but bound
    /// through base(session), so SessionInstance, the transaction and the channel lookup all use
    /// the given session. Example: new Position(Handedness.Right, 1.5, null, null, null, s) sends a
    /// contract with HandCoordSys_Int and X set and leaves Y, Z and Angle at the contract's
    /// defaults.
    /// </summary>
    public Position(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness? objHandCoordSys, double? dX, double? dY, double? dZ, double? dAngle, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        : base(session)
    {
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Position((DataContractBizTypes.Handedness)(int)objHandCoordSys,dX,dY,dZ,dAngle)");

      }

      using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
      {
        // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
        int nRetryAttempts = 0;
        while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {

            // First check if service is alive
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
              continue;
            }
            global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position newItem = new global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position();
            if (objHandCoordSys.HasValue)
            {
              newItem.HandCoordSys_Int = (int)objHandCoordSys.Value;
            }
            if (dX.HasValue)
            {
              newItem.X = dX.Value;
            }
            if (dY.HasValue)
            {
              newItem.Y = dY.Value;
            }
            if (dZ.HasValue)
            {
              newItem.Z = dZ.Value;
            }
            if (dAngle.HasValue)
            {
              newItem.Angle = dAngle.Value;
            }
            // The same create-and-load step as in the obsolete overload; here GetChannel resolves
            // the channel for the session passed in.
            LoadData(GetChannel().CreateWithInitialData(newItem));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (global::System.ServiceModel.CommunicationException comExcept)
          {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
          }
          catch (global::System.Net.Sockets.SocketException sockEx)
          {
            // Timed out accessing resource
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
          }
          catch (global::System.Exception exc)
          {
            global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position(ProxyBizTypes.Handedness? objHandCoordSys,double? dX,double? dY,double? dZ,double? dAngle, ProxyArch.Session session): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
            throw;
          }
        }


        trans.Commit();
      }
    }

    /// <summary>
    /// Obsolete parameterless constructor that asks the service to create a position with
    /// server-side defaults and loads the result. Unlike the overloads that take values, it opens
    /// no TransactionScope, so there is nothing to commit.
    /// </summary>
    [global::System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use Position(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
    public Position()
    {
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Position()");

      }

      // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
      int nRetryAttempts = 0;
      while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {

          // First check if service is alive
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
            continue;
          }
          // Create sends no initial data, so the field values come entirely from the returned
          // record; LoadData overwrites the field initializers.
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (global::System.ServiceModel.CommunicationException comExcept)
        {
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
        }
        catch (global::System.Net.Sockets.SocketException sockEx)
        {
          // Timed out accessing resource
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
        }
        catch (global::System.Exception exc)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
          throw;
        }
      }


    }

    /// <summary>
    /// Session-bound version of the parameterless constructor, with the same retry loop and no
    /// transaction.
    /// </summary>
    public Position(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        : base(session)
    {
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Position()");

      }

      // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
      int nRetryAttempts = 0;
      while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {

          // First check if service is alive
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
            continue;
          }
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (global::System.ServiceModel.CommunicationException comExcept)
        {
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
        }
        catch (global::System.Net.Sockets.SocketException sockEx)
        {
          // Timed out accessing resource
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
        }
        catch (global::System.Exception exc)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position(ProxyArch.Session session): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
          throw;
        }
      }


    }
    /// <summary>
    /// Wraps a record already received from the service, without a remote call. The parent is set
    /// before LoadData runs, and the object is added to the parent's sub-object cache last.
    /// </summary>
    internal Position(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position data, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
    {
      // This overload passes true as the second SetParent argument; the other internal
      // constructors pass false.
      SetParent(parent, true);
      LoadData(data);

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Like the previous constructor, but also stores the association id of the parent that this
    /// position fills. _aid is assigned after LoadData and before the cache step, so it is already
    /// set when the parent's cache receives the object.
    /// </summary>
    internal Position(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position data, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        : base(session)
    {
      SetParent(parent, false);
      LoadData(data);

      _aid = aid;

      AddToServerObjectSubObjectCache(parent);

    }

    /// <summary>
    /// Builds the proxy from a create notification instead of from contract data. The base
    /// constructor receives the notification, the object type is set explicitly, and any update
    /// packets carried with the notification are applied to the fields through
    /// ProcessUpdateNotification.
    /// </summary>
    internal Position(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        : base(session, notificationCreate)
    {
      SetParent(parent, false);
      UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Position);

      // A create notification without an update part leaves every field at its initializer value:
      // Right and 0.0.
      if (notificationCreate.NotificationUpdate != null)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }
      // LoadData is not called on this path, so its OID remapping and ObjectCache registration are
      // not part of it; the flag is set directly.
      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }


    /// <summary>
    /// Creates an empty placeholder for an association of the parent. The fields keep their
    /// initializers, no data or notification is read and no service call is made, yet the object is
    /// marked loaded and cached under the parent.
    /// </summary>
    internal Position(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        : base(session)
    {
      SetParent(parent, false);
      UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Position);

      
      _aid = aid;
      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);

    }

    /// <summary>
    /// Type-checked entry for base-class callers: data of another contract type, or null, is
    /// ignored, because the as-cast yields null.
    /// </summary>
    internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position derivedClass = data as global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position;

      if (derivedClass != null)
      {
        LoadData(derivedClass);
      }
    }


    /// <summary>
    /// Copies a contract record into the cache fields and registers the proxy with the session. The
    /// whole body runs under LockObject, so two loads of the same proxy cannot interleave their
    /// field writes.
    /// </summary>
    internal void LoadData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position data)
    {
      lock (LockObject)
      {
        // A resource object is loaded only once; later calls, including those from Reload, return
        // here without touching the fields.
        if (IsLoaded && IsResourceObject)
        {
          return;
        }

        // This log call is not guarded by IsDebugEnabled, so it runs on every load; data must be
        // non-null because data.OID is read here first.
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading Position with OID: {0}", data.OID);

        // IsLoaded stays false until the last line, so if anything below throws, the proxy is left
        // marked not loaded.
        IsLoaded = false;

        // A negative OID is looked up in the session's MapOids; when found, the mapped value
        // replaces the OID both here and in the passed contract object itself. Example: data.OID
        // -4 with MapOids[-4] = 25 gives this proxy OID 25; -4 with no entry stays -4;
        // non-negative OIDs skip the map.
        if (data.OID < 0)
        {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
          {
            data.OID = (int)SessionInstance.MapOids[data.OID];
          }
        }
        SetOid(data.OID);

        // The integer is cast back to the enum without a range check, so a value with no named
        // Handedness member is stored as it is.
        _fieldHandCoordSys = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness)data.HandCoordSys_Int;
        _fieldX = data.X;
        _fieldY = data.Y;
        _fieldZ = data.Z;
        _fieldAngle = data.Angle;

        // Registered as newly created before base.LoadData runs, using the OID set just above.
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
        // base.LoadData receives the same contract object, including any OID rewrite made above.
        base.LoadData(data);

        // Resource objects also go into the static cache, the same rule OnDeserialization applies.
        if (IsResourceObject)
        {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }
        // Set after the base load, so the object type is Position whatever that load assigned.
        UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Position);

        // The completion hook runs after the fields and caches are updated but before IsLoaded
        // turns true.
        OnLoadDataComplete(data);

        // Set last, so IsLoaded becomes true only when the whole load finished without an
        // exception.
        IsLoaded = true;
      }
    }


    #region Public Wrapper Functions

    /// <summary>
    /// Reloads the object from the Server
    /// </summary>
    public override void Reload()
    {
      // Reload uses the shared retry loop but no TransactionScope; a non-communication exception
      // is logged and rethrown.
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Position.Reload()");

      }

      // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
      int nRetryAttempts = 0;
      while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {

          // First check if service is alive
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
            continue;
          }
          // The record is fetched by OID, ParentId and ServerObjectId and passed to LoadData. For
          // a loaded resource object LoadData returns early, so such an object keeps its cached
          // values after a reload.
          global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Position dataNew = GetChannel().Reload(OID, ParentId, ServerObjectId);
          LoadData(dataNew);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (global::System.ServiceModel.CommunicationException comExcept)
        {
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
        }
        catch (global::System.Net.Sockets.SocketException sockEx)
        {
          // Timed out accessing resource
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
        }
        catch (global::System.Exception exc)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.Reload(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
          throw;
        }
      }
    }



    #region Property Handling

    /// <summary>
    /// Gets or sets the HandCoordSys property.
    /// </summary>
    /// <value>HandCoordSys</value>
    /// <remarks>
    /// The coordinate system that is refered to (Right Hand or Left Hand)
    /// </remarks>

    [global::System.ComponentModel.DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness.Right)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("The coordinate system that is refered to (Right Hand or Left Hand)")]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
    public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness HandCoordSys
    {
      // Never contacts the service; the value is only as current as the last load, successful set,
      // update notification or undo.
      get
      {
        // Can get from the cached value
        return _fieldHandCoordSys;

      }
      set
      {
        // Setting the current value returns here before any transaction, service call or rollback
        // record.
        if (_fieldHandCoordSys.Equals(value))
        {
          return;
        }

        // The steps must run in this order: the service is updated first, then the old value is
        // recorded with RollbackManager, then the cache changes. If the service call throws,
        // neither the rollback record nor the field changes.
        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              // Sent as the enum's integer value, matching HandCoordSys_Int in the contract.
              GetChannel().set_HandCoordSys_Int(OID, ParentId, ServerObjectId, (int)value);
              // Records the value being replaced, under PropertyId.Position_HandCoordSys, so that
              // Undo can swap it back.
              RollbackManager.Set(_fieldHandCoordSys, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_HandCoordSys, this);
              _fieldHandCoordSys = value;


              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
            catch (global::System.Exception exc)
            {
              global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position:ProxyBizTypes.Handedness HandCoordSys: Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
              throw;
            }
          }


          trans.Commit();
        }
      }
    }
    /// <summary>
    /// Gets or sets the X property.
    /// </summary>
    /// <value>X</value>
    /// <remarks>
    /// 3-dim vector X (mm) from Source to Target coordinate-system
    /// </remarks>

    [global::System.ComponentModel.DefaultValue(0)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("3-dim vector X (mm) from Source to Target coordinate-system")]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    public double X
    {
      get
      {
        // Can get from the cached value
        return _fieldX;

      }
      set
      {
        // double.Equals is used, so NaN matches NaN and 0.0 matches -0.0. Setting X from 0.0 to
        // -0.0 returns here without a service call.
        if (_fieldX.Equals(value))
        {
          return;
        }

        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              // The value is sent exactly as given, before the cache changes.
              GetChannel().set_X(OID, ParentId, ServerObjectId, value);
              // The old X reaches RollbackManager only after the remote set succeeded.
              RollbackManager.Set(_fieldX, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_X, this);
              _fieldX = value;


              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
            catch (global::System.Exception exc)
            {
              global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position:double X: Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
              throw;
            }
          }


          trans.Commit();
        }
      }
    }
    /// <summary>
    /// Gets or sets the Y property.
    /// </summary>
    /// <value>Y</value>
    /// <remarks>
    /// 3-dim vector Y (mm) from Source to Target coordinate-system.
    /// </remarks>

    [global::System.ComponentModel.DefaultValue(0)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("3-dim vector Y (mm) from Source to Target coordinate-system.")]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    public double Y
    {
      get
      {
        // Can get from the cached value
        return _fieldY;

      }
      set
      {
        // The same no-op rule as for X: an equal double, NaN included, skips the remote call.
        if (_fieldY.Equals(value))
        {
          return;
        }

        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              // The same order as for X: remote set, then a rollback record of the old Y, then the
              // cache update.
              GetChannel().set_Y(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldY, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Y, this);
              _fieldY = value;


              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
            catch (global::System.Exception exc)
            {
              global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position:double Y: Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
              throw;
            }
          }


          trans.Commit();
        }
      }
    }
    /// <summary>
    /// Gets or sets the Z property.
    /// </summary>
    /// <value>Z</value>
    /// <remarks>
    /// 3-dim vector Z (mm) from Source to Target coordinate-system
    /// </remarks>

    [global::System.ComponentModel.DefaultValue(0)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("3-dim vector Z (mm) from Source to Target coordinate-system")]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    public double Z
    {
      get
      {
        // Can get from the cached value
        return _fieldZ;

      }
      set
      {
        // Equal values, NaN included, return without a transaction or remote call.
        if (_fieldZ.Equals(value))
        {
          return;
        }

        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              // Remote set first, then the rollback record of the old Z, then the cache; a throw
              // here leaves both untouched.
              GetChannel().set_Z(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldZ, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Z, this);
              _fieldZ = value;


              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
            catch (global::System.Exception exc)
            {
              global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position:double Z: Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
              throw;
            }
          }


          trans.Commit();
        }
      }
    }
    /// <summary>
    /// Gets or sets the Angle property.
    /// </summary>
    /// <value>Angle</value>
    /// <remarks>
    /// Rotation angle (rad) around Z-axis
    /// </remarks>

    [global::System.ComponentModel.DefaultValue(0)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Rotation angle (rad) around Z-axis")]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
    [global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
    public double Angle
    {
      get
      {
        // Can get from the cached value
        return _fieldAngle;

      }
      set
      {
        // Equality is checked on radians, and the AngleDegrees setter ends up here after its
        // conversion.
        if (_fieldAngle.Equals(value))
        {
          return;
        }

        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              // Sent in radians exactly as stored; any degree conversion has already happened in
              // AngleDegrees.
              GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldAngle, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Angle, this);
              _fieldAngle = value;


              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
            catch (global::System.Exception exc)
            {
              global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position:double Angle: Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
              throw;
            }
          }


          trans.Commit();
        }
      }
    }
    #endregion Property Handling

    #region Wrappers for methods


    /// <summary>
    /// Asks the service to rotate this position by dBeta radians and returns the resulting angle
    /// through pdPhi. The method writes none of the cached fields itself; after the commit it calls
    /// OnRotateBusinessRuleCheck, which calls BusinessRuleReload.
    /// </summary>
    public void Rotate(double dBeta, out double pdPhi)
    {
      try
      {
        // Rotation angle (rad) around z-axis
        double dBetaIn = (double)dBeta;


        // Resulting rotation angle (rad) around z-axis of right-handed-system
        double pdPhiOut = 0.0d;
        // Assigned first so the out parameter is set on every path; the value the caller finally
        // receives is copied from pdPhiOut after the loop.
        pdPhi = 0.0d;

        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              // pdPhiOut is passed by ref for the service to fill. This loop has no general catch,
              // so any other exception leaves through the outer catch, which logs it and rethrows.
              GetChannel().Rotate(OID, ParentId, ServerObjectId, dBetaIn, ref pdPhiOut);
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
          }

          // Resulting rotation angle (rad) around z-axis of right-handed-system
          pdPhi = (double)pdPhiOut;

          trans.Commit();
        }

        // Business rule checking
        OnRotateBusinessRuleCheck(dBeta, ref pdPhi);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.Rotate(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    /// <summary>
    /// Asks the service to clear this position. As with Rotate, no cached field is written here,
    /// and BusinessRuleReload runs only after the commit.
    /// </summary>
    public void Clear()
    {
      try
      {
        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              GetChannel().Clear(OID, ParentId, ServerObjectId);
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
          }
          trans.Commit();
        }

        // Business rule checking
        OnClearBusinessRuleCheck();
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.Clear(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    /// <summary>
    /// Sends the three offsets to the service as given; the local copies are double-to-double casts
    /// that leave the values unchanged, and the cached fields are not written here.
    /// </summary>
    public void Translate(double dX, double dY, double dZ)
    {
      try
      {
        // 3-dim vector X from Source to Target coordinate-system
        double dXIn = (double)dX;


        // 3-dim vector Y from Source to Target coordinate-system
        double dYIn = (double)dY;


        // 3-dim vector Z from Source to Target coordinate-system
        double dZIn = (double)dZ;


        using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trans = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
        {
          // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
          int nRetryAttempts = 0;
          while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {

              // First check if service is alive
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                continue;
              }
              GetChannel().Translate(OID, ParentId, ServerObjectId, dXIn, dYIn, dZIn);
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (global::System.ServiceModel.CommunicationException comExcept)
            {
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
            }
            catch (global::System.Net.Sockets.SocketException sockEx)
            {
              // Timed out accessing resource
              global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
            }
          }

          trans.Commit();
        }

        // Business rule checking
        OnTranslateBusinessRuleCheck(dX, dY, dZ);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.Translate(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    #endregion Wrappers for methods
    #endregion //Public Wrapper Functions



    /// <summary>
    /// Override called by the base class. It reports the current _aid to the service as an integer,
    /// using the shared retry loop but no transaction.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Position.OnUpdatedAssociation()");

      }

      // Check to see if service is alive. Will throw exception if service could not be contacted after MaxNumberOfRetries.
      int nRetryAttempts = 0;
      while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {

          // First check if service is alive
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
            continue;
          }
          GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (global::System.ServiceModel.CommunicationException comExcept)
        {
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, comExcept, SessionInstance);
        }
        catch (global::System.Net.Sockets.SocketException sockEx)
        {
          // Timed out accessing resource
          global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sockEx, SessionInstance);
        }
        catch (global::System.Exception exc)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.OnUpdatedAssociation(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
          throw;
        }
      }
    }
    /// <summary>
    /// The channel is looked up by the key IPosition and the session on every call rather than
    /// stored, so each retry pass and each property set asks SessionManager again.
    /// </summary>
    private global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPosition GetChannel()
    {
      return global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IPosition>("IPosition", SessionInstance);
    }
    /// <summary>
    /// Exposes the same channel through IProxy as a plain object.
    /// </summary>
    object global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
    {
      return GetChannel() as object;
    }

    /// <summary>
    /// The switch has only a default branch, so every association id in a create notification goes
    /// to OnCustomProcessCreateNotification; the cast of AID_Int still runs first.
    /// </summary>
    internal override void ProcessCreateNotification(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
    {
      global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId associationId = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
      switch (associationId)
      {
        default:
          OnCustomProcessCreateNotification(notificationCreate);
          break;
      }
    }

    /// <summary>
    /// No sub-objects of its own are checked; the result comes entirely from the custom hook.
    /// </summary>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    /// <summary>
    /// Applies each packet of a server update notification in list order. Known property ids update
    /// the matching cache field through SetVersionAndUpdate, which also receives the packet's
    /// version; other ids go to the custom hook. These writes make no service call and no
    /// RollbackManager record.
    /// </summary>
    internal override void ProcessUpdateNotification(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
    {

      foreach (global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
      {
        int notificationVersion = packet.Version;


        switch ((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int)
        {

          case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_HandCoordSys:
            // NewValue is an object that is unboxed here, so it must be boxed as Handedness or as
            // its underlying integer type, or the cast throws.
            SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_HandCoordSys, notificationVersion, ref _fieldHandCoordSys, (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness)packet.NewValue);
            break;

          case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_X:
            // Unboxing to double requires a boxed double: a boxed int or float throws
            // InvalidCastException rather than being converted.
            SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_X, notificationVersion, ref _fieldX, (double)packet.NewValue);
            break;

          case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Y:
            SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Y, notificationVersion, ref _fieldY, (double)packet.NewValue);
            break;

          case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Z:
            SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Z, notificationVersion, ref _fieldZ, (double)packet.NewValue);
            break;

          case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Angle:
            SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Angle, notificationVersion, ref _fieldAngle, (double)packet.NewValue);
            break;

          // Packets for property ids this class does not handle are left to the custom hook.
          default:
            OnCustomProcessUpdateNotification(packet);
            break;
        }
      }
    }

    /// <summary>
    /// Logging wrapper around InternalFindObject. The finally block logs the outcome even while an
    /// exception is being rethrown, and in that case it reports that nothing was found.
    /// </summary>
    public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
    {
      global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Starting Position[{1}]:FindObject({0})",
          nOid,
          OID);
      }

      try
      {
        foundObject = InternalFindObject(nOid);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.FindObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
            "Position[{2}].FindObject({0}) found object type: {1}",
            nOid,
            foundObject.GetType().Name,
            OID);
        }
        else
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
            "Position[{1}].FindObject({0}) did not find Object",
            nOid,
            OID);
        }
      }
      return foundObject;
    }

    /// <summary>
    /// Logging wrapper around InternalFindObjectDeep with the same finally-block reporting as
    /// FindObject.
    /// </summary>
    public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
    {
      global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Starting Position[{1}]:FindObjectDeep({0})",
          nOid,
          OID);
      }

      try
      {
        foundObject = InternalFindObjectDeep(nOid);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.FindObjectDeep(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
            "Position[{2}].FindObjectDeep({0}) found object type: {1}",
            nOid,
            foundObject.GetType().Name,
            OID);
        }
        else
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
            "Position[{1}].FindObjectDeep({0}) did not find Object",
            nOid,
            OID);
        }
      }
      return foundObject;
    }

    /// <summary>
    /// A null dictionary is rejected before logging, so the Count read in the finally block always
    /// has a dictionary to read.
    /// </summary>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
    {
      if (dictServerObjects == null)
      {
        throw new global::System.ArgumentNullException("dictServerObjects");
      }
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Starting Position[{2}]:GetChildServerObjects({0},{1})",
          bOnlyIncludeLoaded,
          nHierarchyLevel,
          OID);
      }

      try
      {
        // The level is passed unchanged here; InternalGetChildServerObjects adds one before
        // calling the hook.
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.GetChildServerObjects(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
      finally
      {
        // Runs on success and failure alike and reports the dictionary size at that moment.
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Position[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
          bOnlyIncludeLoaded,
          nHierarchyLevel,
          OID,
          dictServerObjects.Count);
      }

    }

    /// <summary>
    /// Appends to childObjects without clearing it: first this object, then whatever the hook adds.
    /// </summary>
    public override void GetChildSubObjects(global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
    {
      if (childObjects == null)
      {
        throw new global::System.ArgumentNullException("childObjects");
      }

      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.GetChildSubObjects(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    /// <summary>
    /// Logging wrapper; the lookup itself is done in InternalFindServerObject.
    /// </summary>
    public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
    {
      global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Starting Position[{1}]:FindServerObject({0})",
          nServerObjectId,
          OID);
      }

      try
      {
        foundObject = InternalFindServerObject(nServerObjectId);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.FindServerObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
      finally
      {
        if (foundObject != null)
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
            "Position[{2}].FindServerObject({0}) found object type: {1}",
            nServerObjectId,
            foundObject.GetType().Name,
            OID);
        }
        else
        {
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
            "Position[{1}].FindServerObject({0}) did not find Object",
            nServerObjectId,
            OID);
        }
      }
      return foundObject;
    }

    /// <summary>
    /// Logging wrapper; if InternalIsReferencedInHierarchy throws, the finally block still logs,
    /// reporting false.
    /// </summary>
    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool bIsReferenced = false;
      if (global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Starting Position[{1}]:IsReferencedInHierarchy({0})",
          nOid,
          OID);
      }
      try
      {
        bIsReferenced = InternalIsReferencedInHierarchy(nOid);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.IsReferencedInHierarchy(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
      finally
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
          "Position[{2}].IsReferencedInHierarchy({0}) returning: {1}",
          nOid,
          bIsReferenced,
          OID);
      }
      return bIsReferenced;
    }


    /// <summary>
    /// Undo swaps values instead of overwriting them: the cached field takes the recorded value,
    /// and the value it replaced is written back into the UndoProperty, so applying the same
    /// operation again restores the newer value. Example: X is cached as 5.0 and recorded as 2.0;
    /// after Undo, X is 2.0 and the record holds 5.0. Only the cache changes; no service call is
    /// made.
    /// </summary>
    void global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
    {
      // Only the first entry of the operation is read.
      global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
      global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyid = undoProperty.Id;
      object saveValue = undoProperty.Value;

      switch (propertyid)
      {
        case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_HandCoordSys:
          // The log line shows the current and recorded values before the swap.
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyid + "] Value ] [" + _fieldHandCoordSys + "] Orig Value = [" + saveValue + "].", "Undo");
          // The current value is boxed before being overwritten, so it can be stored back into
          // saveValue.
          object temp_HandCoordSys = _fieldHandCoordSys;
          _fieldHandCoordSys = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness)saveValue;
          saveValue = temp_HandCoordSys;
          break;
        case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_X:
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyid + "] Value ] [" + _fieldX + "] Orig Value = [" + saveValue + "].", "Undo");
          object temp_X = _fieldX;
          // saveValue must be a boxed double for this unboxing cast to succeed.
          _fieldX = (double)saveValue;
          saveValue = temp_X;
          break;
        case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Y:
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyid + "] Value ] [" + _fieldY + "] Orig Value = [" + saveValue + "].", "Undo");
          object temp_Y = _fieldY;
          _fieldY = (double)saveValue;
          saveValue = temp_Y;
          break;
        case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Z:
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyid + "] Value ] [" + _fieldZ + "] Orig Value = [" + saveValue + "].", "Undo");
          object temp_Z = _fieldZ;
          _fieldZ = (double)saveValue;
          saveValue = temp_Z;
          break;
        case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Position_Angle:
          global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyid + "] Value ] [" + _fieldAngle + "] Orig Value = [" + saveValue + "].", "Undo");
          object temp_Angle = _fieldAngle;
          _fieldAngle = (double)saveValue;
          saveValue = temp_Angle;
          break;
        // Property ids not handled here go to OnCustomUndo, whose return value becomes the stored
        // value.
        default:
          saveValue = OnCustomUndo(propertyid, saveValue);
          break;
      }
      // Writes the swapped-out value back into the operation for a later swap.
      undoProperty.Value = saveValue;
    }
    /// <summary>
    /// Matches this object's own OID first; any other OID is resolved by OnInternalFindObject, and
    /// a null from that hook is returned as it is.
    /// </summary>
    public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
    {
      try
      {
        if (nOid == OID)
        {
          return this;
        }
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
        foundObject = OnInternalFindObject(nOid);
        return foundObject;
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.InternalFindObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    /// <summary>
    /// The same self-check as InternalFindObject, followed by the deep-search hook.
    /// </summary>
    public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
        if (nOid == OID)
        {
          return this;
        }
        foundObject = OnInternalFindObjectDeep(nOid);
        return foundObject;
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.InternalFindObjectDeep(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    /// <summary>
    /// No comparison with this object's own ids is made; the server object lookup is left entirely
    /// to OnInternalFindServerObject.
    /// </summary>
    public override global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
        foundObject = OnInternalFindServerObject(nServerObjectId);
        return foundObject;
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.InternalFindServerObject(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    /// <summary>
    /// nHierarchyLevel is a value parameter, so only the hook sees the increment: a call with level
    /// 2 passes 3 on, and the caller's variable stays 2.
    /// </summary>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        nHierarchyLevel++;
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.InternalGetChildServerObjects(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    public override void InternalGetChildSubObjects(global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
    {
      try
      {
        // This object is added before its descendants, so it comes ahead of them in the list.
        childObjects.Add(this);

        OnInternalGetChildSubObjects(childObjects);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.InternalGetChildSubObjects(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        // An OID equal to this object's own counts as referenced without consulting the hook.
        if (nOid == OID)
        {
          return true;
        }
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (global::System.Exception exc)
      {
        global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Position.InternalIsReferencedInHierarchy(): Got exception!", global::Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, exc);
        throw;
      }
    }

    #region fields
    /// <summary>
    /// The initializers match the DefaultValue attributes in value. They are what the
    /// notification-based and association-based constructors keep when no record or update packet
    /// supplies a value.
    /// </summary>
    private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness _fieldHandCoordSys = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Handedness.Right;
    private double _fieldX = 0.0d;
    private double _fieldY = 0.0d;
    private double _fieldZ = 0.0d;
    private double _fieldAngle = 0.0d;
    #endregion fields
  }
}
