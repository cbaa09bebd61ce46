/*
 * Client-side proxy for a two-value placement offset (X and Y, in millimetres) whose state is held
 * by a remote service reached through a channel from the session. Constructors either ask the
 * service to create the object, optionally with starting offsets, or wrap data and notifications
 * already received for a parent object. Data from the service goes through LoadData, which fills
 * the fields and registers the instance in the session's object cache. Property setters send a
 * change to the service first, then record the old value with the rollback manager and update the
 * local field, all inside a transaction scope. Update notifications and Undo calls write the same
 * two fields, and the finder methods match this object's OID before handing the search to custom
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

// ReSharper disable RedundantNameQualifier
// Code Extension Usage
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  ///  Placement offset for D.I.P.F placement.
  /// </summary>
  // ReSharper restore RedundantNameQualifier
  [Serializable]
  public sealed class DIPFPlacementOffset : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
  {
    #region Fields

    /// <summary>
    /// Local copies of the offsets. They are written by LoadData, by the setters after a successful
    /// service call, by update notifications and by Undo, and the getters read them with no service
    /// round trip.
    /// </summary>
    private double _fieldOffsetX = 0d;
    private double _fieldOffsetY = 0d;

    #endregion

    #region Constructors

    /// <summary>
    /// Uses the session from the parameterless base constructor. Offsets given as null are not
    /// sent, so the data object keeps its own defaults for them, and the service's response then
    /// fills the fields through LoadData.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. " +
              "Please use DIPFPlacementOffset(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public DIPFPlacementOffset(double? dOffsetX, double? dOffsetY)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset(dOffsetX,dOffsetY)");
      }

      // Commit runs after the retry loop exits; an exception rethrown from the catch-all leaves
      // the using block without reaching Commit.
      using (TransactionScope transaction = new TransactionScope(SessionInstance))
      {
        // The counter is not advanced in the loop header; only ForceCheckAlive and
        // HandleCommunicationError receive it by ref, so how many passes run depends on those
        // helpers.
        for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
        {
          try
          {
            // While the session marks the service as down and is not initializing, no request is
            // sent; the helper probes liveness and the loop starts over.
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
              continue;
            }

            // construct server object and retrieve data as defaults for the not specified variables
            Contracts.Data.Business.Objects.DIPFPlacementOffset dataNewObject = new Contracts.Data.Business.Objects.DIPFPlacementOffset();

            // Only offsets that were supplied overwrite the data object's defaults; for example,
            // (1.5, null) sends OffsetX 1.5 and leaves OffsetY at the data object's initial value.
            if (dOffsetX.HasValue)
            {
              dataNewObject.OffsetX = dOffsetX.Value;
            }
            if (dOffsetY.HasValue)
            {
              dataNewObject.OffsetY = dOffsetY.Value;
            }


            // CreateWithInitialData returns the server-side object, whose OID and offsets replace
            // the local defaults; success also marks the service as alive for later calls.
            LoadData(GetChannel().CreateWithInitialData(dataNewObject));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            // Communication and socket failures go to the helper with the attempt counter so the
            // loop can retry; any other exception is logged and rethrown, which ends construction.
            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("DIPFPlacementOffset(double? dOffsetX,double? dOffsetY): Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }

        transaction.Commit();
      }
    }

    /// <summary>
    /// Same creation sequence as the obsolete overload, but bound to an explicit session passed to
    /// the base, as needed when more than one adapter is connected.
    /// </summary>
    public DIPFPlacementOffset(double? dOffsetX, double? dOffsetY, Session session)
      : base(session)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset(dOffsetX,dOffsetY)");
      }

      using (TransactionScope transaction = new TransactionScope(SessionInstance))
      {
        for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
              continue;
            }

            // construct server object and retrieve data as defaults for the not specified variables
            Contracts.Data.Business.Objects.DIPFPlacementOffset dataNewObject = new Contracts.Data.Business.Objects.DIPFPlacementOffset();

            if (dOffsetX.HasValue)
            {
              dataNewObject.OffsetX = dOffsetX.Value;
            }
            if (dOffsetY.HasValue)
            {
              dataNewObject.OffsetY = dOffsetY.Value;
            }


            LoadData(GetChannel().CreateWithInitialData(dataNewObject));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("DIPFPlacementOffset(double? dOffsetX,double? dOffsetY, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
            throw;
          }
        }

        transaction.Commit();
      }
    }


    #endregion

    #region IDeserializationCallback Member
    // For Session during deserialisation  use , pre-created instance ...
    void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
    {
      // A deserialized instance gets no session from a constructor, so the session prepared for
      // deserialization is attached first. Resource objects are then registered again in the
      // static cache under their OID, and parent links are restored last.
      SetSessionInstance(Session.InitializingSessionForDeserialization);
      if (null != _session && IsResourceObject)
      {
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }

      SetParentsAfterDeserialization();
    }

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Asks the service for a new object with the service's own defaults. Unlike the constructors
    /// that take offsets, no transaction scope wraps the call.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. " +
              "Please use DIPFPlacementOffset(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public DIPFPlacementOffset()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset()");
      }

      for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
            continue;
          }

          // Create takes no values, so both offsets come from the object the service returns.
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("DIPFPlacementOffset(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    /// <summary>
    /// Session-bound counterpart of the parameterless constructor, creating the server object with
    /// default offsets.
    /// </summary>
    public DIPFPlacementOffset(Session session)
      : base(session)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset()");
      }

      for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
            continue;
          }

          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("DIPFPlacementOffset(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    /// <summary>
    /// Wraps data already received for a parent object, with no service call. SetParent gets true
    /// here, while the association-id overload passes false.
    /// </summary>
    internal DIPFPlacementOffset(
      Contracts.Data.Business.Objects.DIPFPlacementOffset data,
      Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent,
      Session session)
      : base(session)
    {
      SetParent(parent, true);
      LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Stores the association id after LoadData; OnUpdatedAssociation later sends this id to the
    /// service as an int.
    /// </summary>
    internal DIPFPlacementOffset(
      Contracts.Data.Business.Objects.DIPFPlacementOffset data,
      Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent,
      AssociationId aid,
      Session session)
      : base(session)
    {
      SetParent(parent, false);
      LoadData(data);
      _aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Built from a create notification that the base also receives. The object type is set
    /// explicitly because LoadData is not called here. Any attached update notification is applied
    /// to the fields before the object is marked loaded and cached under the parent.
    /// </summary>
    internal DIPFPlacementOffset(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
      : base(session, notificationCreate)
    {
      SetParent(parent, false);
      UpdateObjectType(ObjectType.DIPFPlacementOffset);

      if (null != notificationCreate.NotificationUpdate)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates an object marked as loaded without any data, so both offsets stay at their initial 0
    /// until an update notification or a reload arrives.
    /// </summary>
    internal DIPFPlacementOffset(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);
      UpdateObjectType(ObjectType.DIPFPlacementOffset);
      _aid = aid;
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Base data of a different concrete type fails the as-cast and is ignored without an error.
    /// </summary>
    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      Contracts.Data.Business.Objects.DIPFPlacementOffset dataObject =
     data as Contracts.Data.Business.Objects.DIPFPlacementOffset;

      if (null != dataObject)
        LoadData(dataObject);
    }

    /// <summary>
    /// Runs under LockObject so that field writes and cache registration are not interleaved with
    /// other callers holding the same lock. A resource object that is already loaded is never
    /// overwritten.
    /// </summary>
    internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DIPFPlacementOffset data)
    {
      lock (LockObject)
      {
        if (IsLoaded && IsResourceObject)
          return;

        Logger.DoLog("Loading DIPFPlacementOffset with OID: {0}", data.OID);

        // IsLoaded stays false until every step below has finished; an exception partway through
        // leaves it false.
        IsLoaded = false;

        // Negative OIDs are looked up in the session's MapOids. If -5 maps to 1234, both the data
        // and this object take 1234. A negative OID with no entry is kept as it is.
        if (data.OID < 0)
        {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
          {
            data.OID = SessionInstance.MapOids[data.OID];
          }
        }

        SetOid(data.OID);

        _fieldOffsetX = data.OffsetX;
        _fieldOffsetY = data.OffsetY;
        // add the instance to the session first
        // That's safe as there is a lock to cover it
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
        
        // The cache entry exists before base.LoadData and OnLoadDataComplete run, so this instance
        // is already registered under its OID while they execute.
        base.LoadData(data);

        // Resource objects also go into the static cache; together with the IsLoaded check at the
        // top, later loads of them are skipped.
        if (IsResourceObject)
        {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }

        UpdateObjectType(ObjectType.DIPFPlacementOffset);

        OnLoadDataComplete(data);

        IsLoaded = true;
      }
    }

    /// <summary>
    /// Fetches a fresh copy by OID, parent id and server object id and passes it to LoadData. For a
    /// resource object that is already loaded, LoadData returns early and the fetched data is
    /// discarded.
    /// </summary>
    public override void Reload()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset.Reload()");
      }

      for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
            continue;
          }
          var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
          LoadData(data);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("DIPFPlacementOffset.Reload(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
  }

    #endregion

    #region Properties

    /// <summary>
    /// Offset in X direction in [mm].
    /// </summary>
    [RangeValue(-10000, 10000)]
    [DefaultValue(0)]
    [Documentation("Offset in X direction in [mm].")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double OffsetX
    {
      get
      {
        return _fieldOffsetX;
      }
      set
      {
        // Setting the current value returns before any service call, so no transaction or rollback
        // entry is created. Double.Equals also treats NaN as equal to NaN.
        if (_fieldOffsetX.Equals(value))
          return;

        using (var transaction = new TransactionScope(SessionInstance))
        {
          // This loop also increments the counter in its header, in addition to whatever the
          // helpers do through the ref parameter.
          for (var nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;
               nAttempts++)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                continue;
              }

              // The service is updated first. The old value is recorded and the field changed only
              // if that call returns, so a failed call leaves the local value and the rollback log
              // untouched.
              GetChannel().OffsetX_ExSet(OID, ParentId, ServerObjectId, value);
              // Records the value being replaced, for example 0 when 2.5 is set on a fresh object,
              // so that a rollback can restore it.
              RollbackManager.Set(_fieldOffsetX, PropertyId.DIPFPlacementOffset_OffsetX, this);
              _fieldOffsetX = value;

              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("DIPFPlacementOffset:double OffsetX: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          // Commit runs after the loop exits; an exception rethrown from the catch-all skips it.
          transaction.Commit();
        }
      }
    }
    /// <summary>
    /// Offset in Y direction in [mm].
    /// </summary>
    [RangeValue(-10000, 10000)]
    [DefaultValue(0)]
    [Documentation("Offset in Y direction in [mm].")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double OffsetY
    {
      get
      {
        return _fieldOffsetY;
      }
      set
      {
        // Same sequence as the OffsetX setter, using the OffsetY service call and property id.
        if (_fieldOffsetY.Equals(value))
          return;

        using (var transaction = new TransactionScope(SessionInstance))
        {
          for (var nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;
               nAttempts++)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                continue;
              }

              GetChannel().OffsetY_ExSet(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldOffsetY, PropertyId.DIPFPlacementOffset_OffsetY, this);
              _fieldOffsetY = value;

              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("DIPFPlacementOffset:double OffsetY: Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }

          transaction.Commit();
        }
      }
    }

    #endregion




    /// <summary>
    /// Sends the current association id, converted to int, to the service. It uses the same
    /// liveness check and retry handling as the other service calls, but without a transaction
    /// scope.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset.OnUpdatedAssociation()");
      }
      for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
            continue;
          }

          GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("DIPFPlacementOffset.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    #region IProxy Member

    /// <summary>
    /// Each service call gets its channel from the session manager by contract name and session; no
    /// channel is kept in a field.
    /// </summary>
    private Contracts.Service.Business.Objects.IDIPFPlacementOffset GetChannel()
    {
      return SessionManager.GetChannel<Contracts.Service.Business.Objects.IDIPFPlacementOffset>("IDIPFPlacementOffset", SessionInstance);
    }

    /// <summary>
    /// Exposes the same channel through IProxy.
    /// </summary>
    object IProxy.GetProxy()
    {
      return GetChannel();
    }

    #endregion
    /// <summary>
    /// Create and delete notifications for sub-objects have no built-in handling here and go
    /// straight to the custom hooks.
    /// </summary>
    internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
    {
      OnCustomProcessCreateNotification(notificationCreate);
    }

    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    /// <summary>
    /// Each packet carries one property change. Its property id, version id and the matching field
    /// by ref go to SetVersionAndUpdate, which handles the write. NewValue is unboxed as double, so
    /// an OffsetX or OffsetY packet whose value is not a boxed double throws InvalidCastException.
    /// </summary>
    internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
    {
      foreach (var updatePkt in notificationUpdate.Packets)
      {
        int nVersionId = updatePkt.Version;

        switch ((PropertyId)updatePkt.PropertyId_Int)
        {
          case PropertyId.DIPFPlacementOffset_OffsetX:
            {
              SetVersionAndUpdate(PropertyId.DIPFPlacementOffset_OffsetX, nVersionId, ref _fieldOffsetX, (double)updatePkt.NewValue);
              break;
            }
          case PropertyId.DIPFPlacementOffset_OffsetY:
            {
              SetVersionAndUpdate(PropertyId.DIPFPlacementOffset_OffsetY, nVersionId, ref _fieldOffsetY, (double)updatePkt.NewValue);
              break;
            }
          // Packets for other property ids are passed to the custom hook instead of being dropped.
          default:
            {
              OnCustomProcessUpdateNotification(updatePkt);
              break;
            }
        }
      }
    }

    #region Finder and GetChildren Implementation

    /// <summary>
    /// Logs around InternalFindObject. The finally block writes the found or not-found line even
    /// when the search throws, and in that case it reports not found.
    /// </summary>
    public override IObject FindObject(int nOid)
    {
      Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject iObject = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset[{1}]:FindObject({0})", nOid, OID);
      }

      try
      {
        iObject = InternalFindObject(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.FindObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        if (null != iObject)
        {
          Logger.DoLog("DIPFPlacementOffset[{2}].FindObject({0}) found object type: {1}",
            nOid, iObject.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("DIPFPlacementOffset[{1}].FindObject({0}) did not find Object", nOid, OID);
        }
      }
      return iObject;
    }

    /// <summary>
    /// Same logging wrapper, here around InternalFindObjectDeep.
    /// </summary>
    public override IObject FindObjectDeep(int nOid)
    {
      Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject iObject = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset[{1}]:FindObjectDeep({0})", nOid, OID);
      }

      try
      {
        iObject = InternalFindObjectDeep(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        if (null != iObject)
        {
          Logger.DoLog("DIPFPlacementOffset[{2}].FindObjectDeep({0}) found object type: {1}",
             nOid, iObject.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("DIPFPlacementOffset[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }

      return iObject;
    }

    /// <summary>
    /// Throws on a null dictionary before anything is logged; the count logged in finally is
    /// written even after a failure.
    /// </summary>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset[{2}]:GetChildServerObjects({0},{1})",
          bOnlyIncludeLoaded, nHierarchyLevel, OID);
      }

      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        Logger.DoLog("DIPFPlacementOffset[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
                bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    /// <summary>
    /// Checks the list for null and delegates; this object itself is added by
    /// InternalGetChildSubObjects.
    /// </summary>
    public override void GetChildSubObjects(List<IObject> childObjects)
    {
      if (childObjects == null) throw new ArgumentNullException("childObjects");

      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }


    /// <summary>
    /// Logs around InternalFindServerObject, which never matches this object itself.
    /// </summary>
    public override IObject FindServerObject(int nServerObjectId)
    {
      Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject iObject = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }

      try
      {
        iObject = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        if (null != iObject)
        {
          Logger.DoLog("DIPFPlacementOffset[{2}].FindServerObject({0}) found object type: {1}",
            nServerObjectId, iObject.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("DIPFPlacementOffset[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }
      return iObject;
    }

    /// <summary>
    /// Returns false unless InternalIsReferencedInHierarchy reports a match; if the check throws,
    /// the finally block logs false.
    /// </summary>
    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool retValue = false;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DIPFPlacementOffset[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }

      try
      {
        retValue = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally
      {
        Logger.DoLog("DIPFPlacementOffset[{2}].IsReferencedInHierarchy({0}) returning: {1}",
         nOid, retValue, OID);
      }

      return retValue;
    }

    #endregion

    #region IUndo Implementation

    /// <summary>
    /// Only the first property of the operation is applied. The current field value and the stored
    /// value are swapped, so the operation afterwards holds the value just replaced. For example, a
    /// field of 2.5 with a stored 0 leaves the field at 0 and the operation at 2.5, and applying it
    /// again returns the field to 2.5. The field is written directly, with no service call.
    /// </summary>
    void IUndo.Undo(UndoOperation operation)
    {
      UndoProperty prop = operation[0];
      PropertyId propertyId = prop.Id;
      Object value = prop.Value;

            switch (propertyId)
      {
        case PropertyId.DIPFPlacementOffset_OffsetX:
        {
          Logger.DoLog(
            "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
            "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + value + "].", "Undo");

          Object objectX = _fieldOffsetX;
          _fieldOffsetX = (double) value;
          value = objectX;
          break;
        }
        case PropertyId.DIPFPlacementOffset_OffsetY:
        {
          Logger.DoLog(
            "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
            "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + value + "].", "Undo");

          Object objectY = _fieldOffsetY;
          _fieldOffsetY = (double) value;
          value = objectY;
          break;
        }
        default:
        {
          // Other property ids are resolved by the custom hook, and its return value is stored
          // back into the operation.
          value = OnCustomUndo(propertyId, value);
          break;
        }
      }
      prop.Value = value;
    }

    #endregion

    #region Internal Finder and GetChildren Implementation

    /// <summary>
    /// Matches this object's own OID first and otherwise lets the hook search further; null from
    /// the hook means not found.
    /// </summary>
    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        if (OID == nOid)
          return this;

        IObject iObject = null;

        iObject = OnInternalFindObject(nOid);

        return iObject;
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    /// <summary>
    /// Same self-match-then-hook order as InternalFindObject, using the deep-search hook.
    /// </summary>
    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject iObject = null;
        if (OID == nOid)
        {
          return this;
        }

        iObject = OnInternalFindObjectDeep(nOid);

        return iObject;
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    /// <summary>
    /// No self match here: the lookup is by server object id and goes only to the hook.
    /// </summary>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject iObject = null;

        iObject = OnInternalFindServerObject(nServerObjectId);

        return iObject;
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    /// <summary>
    /// The level is incremented before the hook, so the hook receives one more than the caller
    /// passed; for example, 0 becomes 1.
    /// </summary>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        nHierarchyLevel++;
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    /// <summary>
    /// Adds this object before calling the hook, so it comes ahead of anything the hook adds to the
    /// list.
    /// </summary>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
      try
      {
        childObjects.Add(this);
        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }


    /// <summary>
    /// A match on this object's own OID counts as referenced; otherwise the hook decides.
    /// </summary>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        if (OID == nOid)
          return true;

        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("DIPFPlacementOffset.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    #endregion
  }
}
