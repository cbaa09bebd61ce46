/*
 * Keeps a client-side copy of a tray feeder assignment's three offsets and its orientation, and
 * keeps that copy in step with a remote service reached through an ITrayFeederAssignment channel
 * obtained from the session. Public constructors ask the channel to create the remote object and
 * then load the data contract it returns. Internal constructors build the copy from supplied data,
 * from a create notification, or from only a parent and an association id. Each setter sends the
 * new value to the service first, then records the old value with the rollback manager and stores
 * the new one. Update notifications and undo operations change the same four fields directly, and
 * every service call runs inside the same retry loop bounded by the session's attempt limit.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.Net.Sockets;
using System.ServiceModel;
using System.Runtime.Serialization;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using DataContractBizTypes = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// TrayFeederAssignment:This object contains tray feeder to component assignments.
  /// </summary>
  [Serializable]
  public sealed class TrayFeederAssignment : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Private Fields

    /// <summary>
    /// Local copies of the four values. They change only through LoadData, a setter after its
    /// service call succeeds, an update notification, or IUndo.Undo, and the getters return them
    /// directly.
    /// </summary>
    private double _fieldOffsetX = 0d;
    private double _fieldOffsetY = 0d;
    private double _fieldOffsetZ = 0d;
    /// <summary>
    /// Starts at the same value named in the DefaultValue attribute on Orientation. LoadData
    /// overwrites it with a cast of the integer sent by the service.
    /// </summary>
    private ProxyBizTypes.Orientation90Degrees _fieldOrientation = ProxyBizTypes.Orientation90Degrees.Value0;

    #endregion

    #region Public Constructors

    /// <summary>
    /// This constructor only works when connecting to one SPI adapter.
    /// Please use TrayFeederAssignment(ProxyArch.Session session) if you are connecting to more than one adapter.
    /// </summary>
    [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayFeederAssignment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public TrayFeederAssignment(double? dOffsetX, double? dOffsetY, double? dOffsetZ, ProxyBizTypes.Orientation90Degrees? objOrientation)
    {
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment(dOffsetX,dOffsetY,dOffsetZ,(DataContractBizTypes.Orientation90Degrees)(int)objOrientation)");
      }
      // The scope encloses the whole create, including every retry. Commit sits after the loop, so
      // an exception rethrown from the general catch leaves the using block without reaching it.
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
          // The loop has no increment of its own. The counter moves only through the two helpers
          // that receive it by ref, and a successful create leaves through break.
          for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              // When the session reports the service as not alive and is not initializing, the
              // create is skipped and ForceCheckAlive runs instead. The loop then tests the
              // attempt limit again.
              if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }
              // Only the nullable arguments that hold a value are copied onto the fresh contract,
              // and a null leaves that member as the new contract starts. For example, passing
              // 1.5, null, null, Value0 sets only OffsetX and Orientation_Int.
              DataContractBizTypes.TrayFeederAssignment initialData = new DataContractBizTypes.TrayFeederAssignment();
              if (dOffsetX.HasValue)
              {
                initialData.OffsetX = dOffsetX.Value;
              }
              if (dOffsetY.HasValue)
              {
                initialData.OffsetY = dOffsetY.Value;
              }
              if (dOffsetZ.HasValue)
              {
                initialData.OffsetZ = dOffsetZ.Value;
              }
              if (objOrientation.HasValue)
              {
                // The enum travels as its integer value; LoadData casts it back.
                initialData.Orientation_Int = (int)objOrientation.Value;
              }
              // The object returned by the service is what gets loaded, not initialData, so the
              // OID and any value the service changes come from its reply.
              LoadData(GetChannel().CreateWithInitialData(initialData));
              // Reaching this line shows the channel works, so the alive flag is set before
              // leaving the loop.
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
            }
            catch (SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
            }
            catch (Exception e)
            {
              // The bare throw keeps the original exception and its stack trace after the
              // constructor's signature has been logged with it.
              Logger.DoLog("TrayFeederAssignment(double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBizTypes.Orientation90Degrees? objOrientation): Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }
          scope.Commit();
      }
    }

    /// <summary>
    /// Follows the same create-with-initial-data flow as the overload above, except that the
    /// caller's session is passed to the base constructor.
    /// </summary>
    public TrayFeederAssignment(double? dOffsetX, double? dOffsetY, double? dOffsetZ, ProxyBizTypes.Orientation90Degrees? objOrientation, Session session)
            : base(session)
    {
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment(dOffsetX,dOffsetY,dOffsetZ,(DataContractBizTypes.Orientation90Degrees)(int)objOrientation)");
      }
      using (TransactionScope scope = new TransactionScope(SessionInstance))
      {
          for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }
              DataContractBizTypes.TrayFeederAssignment initialData = new DataContractBizTypes.TrayFeederAssignment();
              if (dOffsetX.HasValue)
              {
                initialData.OffsetX = dOffsetX.Value;
              }
              if (dOffsetY.HasValue)
              {
                initialData.OffsetY = dOffsetY.Value;
              }
              if (dOffsetZ.HasValue)
              {
                initialData.OffsetZ = dOffsetZ.Value;
              }
              if (objOrientation.HasValue)
              {
                initialData.Orientation_Int = (int)objOrientation.Value;
              }
              LoadData(GetChannel().CreateWithInitialData(initialData));
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
            }
            catch (SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
            }
            catch (Exception e)
            {
              Logger.DoLog("TrayFeederAssignment(double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBizTypes.Orientation90Degrees? objOrientation, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
              throw;
            }
          }
          scope.Commit();
      }
    }

    // Deserialization callback function.
    #endregion
    #region IDeserializationCallback Implementation

    void IDeserializationCallback.OnDeserialization(Object sender)
    {
      // There is no session when we are inside a callback so we need
      // to reattach ourselves to it before loading data and updating
      // our object cache.
      SetSessionInstance(Session.InitializingSessionForDeserialization);

      // If we are a "resource" object (an object that can be pointed
      // to by other objects far down the hierarchy) then add ourselves
      // to the static cache before anything else.
      if ((_session != null) && IsResourceObject) {
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }

      // We set the parents after we add ourselves to the cache.  SetParent()
      // will look us back up again (by our OID) in the cache and make sure
      // we are hooked into the cache correctly so it needs us to be in the
      // cache to find us.
      SetParentsAfterDeserialization();
    }


    /// <summary>
    /// This constructor only works when connecting to one SPI adapter.
    /// Please use TrayFeederAssignment(ProxyArch.Session session) if you are connecting to more than one adapter.
    /// </summary>
    [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use TrayFeederAssignment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public TrayFeederAssignment()
    {
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment()");
      }
      // Unlike the overloads that take initial values, this create runs without a
      // TransactionScope.
      for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }
          // Create() takes no arguments, so every field value comes from the service's reply
          // through LoadData.
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("TrayFeederAssignment(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    /// <summary>
    /// Session-bound counterpart of the parameterless constructor. Both log the same start text, so
    /// a log line alone does not tell them apart.
    /// </summary>
    public TrayFeederAssignment(Session session)
            : base(session)
    {
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment()");
      }
      for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("TrayFeederAssignment(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    #endregion

    #region Internal Constructors

    /// <summary>
    /// Used when the data contract is already in hand, so no service call is made. This is the only
    /// constructor that passes true to SetParent. The cache step comes last, after LoadData has set
    /// the OID.
    /// </summary>
    internal TrayFeederAssignment(DataContractBizTypes.TrayFeederAssignment data, IObject parent, Session session)
      : base(session)
    {
      SetParent(parent, true);

      // Load our data into our class.
      LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Same as the constructor above, except that SetParent gets false and the association id is
    /// stored after the data has been loaded.
    /// </summary>
    internal TrayFeederAssignment(DataContractBizTypes.TrayFeederAssignment data, IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);

      // Load our data into our class.
      LoadData(data);
      _aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Built from a create notification: the object type comes from the constant, and only an
    /// attached update notification fills the fields. Without one, the offsets stay 0 and the
    /// orientation stays Value0. IsLoaded is set by hand because LoadData is never called here.
    /// </summary>
    internal TrayFeederAssignment(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
    {
      SetParent(parent, false);

      // Init our object type.
      UpdateObjectType(ObjectType.TrayFeederAssignment);

      // Process update packets.
      if (notificationCreate.NotificationUpdate != null) {
          ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }

      // We are done loading ourselves.
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    // Constructor to create a proxy object without a data contract.
    // This constructor is used from methods that return a reference
    // to the object rather than returning the full contents of the
    // object.  Using this type of constructor defers loading the
    // object until an accessor function is called that requires the
    // object be loaded.
    internal TrayFeederAssignment(IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);

      // Load our object type from our constructor rather than loading it from our data.
      UpdateObjectType(ObjectType.TrayFeederAssignment);

      // The getters read the fields directly, so until LoadData runs they return the initial
      // values: 0 for each offset and Value0 for Orientation.
      _aid = aid;
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Data of any other contract type fails the as-cast and is ignored without error, and a null
    /// argument is ignored the same way.
    /// </summary>
    internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      DataContractBizTypes.TrayFeederAssignment trayFeederAssignment = data as DataContractBizTypes.TrayFeederAssignment;
      if ( null != trayFeederAssignment )
      {
        LoadData(trayFeederAssignment);
      }
    }

    /// <summary>
    /// Runs under LockObject so two loads cannot interleave their field copies. A resource object
    /// that is already loaded returns before logging or changing anything, so later data for it is
    /// not applied.
    /// </summary>
    internal void LoadData(DataContractBizTypes.TrayFeederAssignment data)
    {
      lock (LockObject)
      {
        if (IsLoaded && IsResourceObject)
          return;

        Logger.DoLog("Loading TrayFeederAssignment with OID: {0}", data.OID);

        // IsLoaded stays false while the values are copied and becomes true only at the end. If
        // any step in between throws, it remains false.
        IsLoaded = false;

        // check to see if we got an old setting for an Oid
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
        _fieldOffsetZ = data.OffsetZ;
        // The integer is cast straight to the enum, which does not check that it names a defined
        // member.
        _fieldOrientation = (ProxyBizTypes.Orientation90Degrees)data.Orientation_Int;

        // The object is registered under its OID as newly created before base.LoadData runs. It is
        // added to the static cache as well only when it is a resource object.
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
        base.LoadData(data);

        // If we are a resource object then add ourselves to the static cache.
        if (IsResourceObject)
        {
            SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }

        UpdateObjectType(ObjectType.TrayFeederAssignment);

        // The completion hook receives the same contract, whose OID may already have been
        // rewritten by the mapping above.
        OnLoadDataComplete(data);

        IsLoaded = true;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Fetches the current state using this object's OID, parent id and server object id, then
    /// loads it through LoadData. For an already loaded resource object LoadData returns early, so
    /// the fetched values are not applied.
    /// </summary>
    public override void Reload()
    {
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment.Reload()");
      }
      for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }
          DataContractBizTypes.TrayFeederAssignment serverReturn = GetChannel().Reload(OID, ParentId, ServerObjectId);
          LoadData(serverReturn);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("TrayFeederAssignment.Reload(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The setter below does not check the RangeValue limits itself; a value such as 1500.0 is
    /// passed to the service unchanged.
    /// </summary>
    [RangeValue(-999.999, 999.999)]
    [DefaultValue(0)]
    [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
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
          // double.Equals makes an unchanged value a no-op, with no service call and no rollback
          // entry. Unlike ==, it also treats NaN as equal to NaN.
          if( value.Equals(_fieldOffsetX) )
          {
          }
          else
          {
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                  try
                  {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                      continue;
                    }

                    // The order matters: the service is updated first, and only after it succeeds
                    // is the old value handed to RollbackManager and the field changed. A failed
                    // call therefore leaves both the field and the rollback record untouched.
                    GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
                    RollbackManager.Set(_fieldOffsetX, PropertyId.TrayFeederAssignment_OffsetX, this);
                    _fieldOffsetX = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch (CommunicationException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (SocketException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (Exception e)
                  {
                    Logger.DoLog("TrayFeederAssignment:double OffsetX: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                  }
                }
                scope.Commit();
              }

        }
      }
    }
        
    /// <summary>
    /// Follows the same check, send, record and assign order as OffsetX, with its own PropertyId
    /// for the rollback record.
    /// </summary>
    [RangeValue(-999.999, 999.999)]
    [DefaultValue(0)]
    [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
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
          if( value.Equals(_fieldOffsetY) )
          {
          }
          else
          {
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                  try
                  {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                      continue;
                    }

                    GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
                    RollbackManager.Set(_fieldOffsetY, PropertyId.TrayFeederAssignment_OffsetY, this);
                    _fieldOffsetY = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch (CommunicationException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (SocketException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (Exception e)
                  {
                    Logger.DoLog("TrayFeederAssignment:double OffsetY: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                  }
                }
                scope.Commit();
              }

        }
      }
    }
        
    /// <summary>
    /// The documentation gives no unit or direction for Z, but the setter works the same way as for
    /// X and Y.
    /// </summary>
    [RangeValue(-999.999, 999.999)]
    [DefaultValue(0)]
    [Documentation("Offset Z vector relative to the parent object.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double OffsetZ
    {
      get
      {
        return _fieldOffsetZ;
      }
      set
      {
          if( value.Equals(_fieldOffsetZ) )
          {
          }
          else
          {
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                  try
                  {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                      continue;
                    }

                    GetChannel().set_OffsetZ(OID, ParentId, ServerObjectId, value);
                    RollbackManager.Set(_fieldOffsetZ, PropertyId.TrayFeederAssignment_OffsetZ, this);
                    _fieldOffsetZ = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch (CommunicationException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (SocketException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (Exception e)
                  {
                    Logger.DoLog("TrayFeederAssignment:double OffsetZ: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                  }
                }
                scope.Commit();
              }

        }
      }
    }
        
    /// <summary>
    /// Has no RangeValue attribute. Any enum value is accepted, including an integer cast to the
    /// enum that names no member.
    /// </summary>
    [DefaultValue(ProxyBizTypes.Orientation90Degrees.Value0)]
    [Documentation("Specify the default orientation of the tray.  Values can be 0, 90, 180, or 270.")]
    [Model(true)]
    public ProxyBizTypes.Orientation90Degrees Orientation
    {
      get
      {
        return _fieldOrientation;
      }
      set
      {
          if( value.Equals(_fieldOrientation) )
          {
          }
          else
          {
              using (TransactionScope scope = new TransactionScope(SessionInstance))
              {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                  try
                  {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                      ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                      continue;
                    }

                    // The channel takes the orientation as an integer, matching Orientation_Int in
                    // the data contract. The rollback record keeps the previous enum value.
                    GetChannel().set_Orientation_Int(OID, ParentId, ServerObjectId, (int)value);
                    RollbackManager.Set(_fieldOrientation, PropertyId.TrayFeederAssignment_Orientation, this);
                    _fieldOrientation = value;
                    SessionInstance.IsServiceAlive = true;
                    break;
                  }
                  catch (CommunicationException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (SocketException e)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                  }
                  catch (Exception e)
                  {
                    Logger.DoLog("TrayFeederAssignment:ProxyBizTypes.Orientation90Degrees Orientation: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                  }
                }
                scope.Commit();
              }

        }
      }
    }

    #endregion

    #region Protected Methods and Properties

    /// <summary>
    /// Reports the current association id to the service as an integer, using the same retry loop.
    /// No transaction scope is opened and no local field changes.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment.OnUpdatedAssociation()");
      }
      for(int i=0; i < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }
          GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, ((int)_aid));
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("TrayFeederAssignment.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
          throw;
        }
      }
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Asks SessionManager for the channel on every call rather than keeping it, so each retry
    /// attempt fetches the channel again.
    /// </summary>
    private ITrayFeederAssignment GetChannel()
    {
      return SessionManager.GetChannel<ITrayFeederAssignment>("ITrayFeederAssignment", SessionInstance);
    }

    #endregion

    #region Interface Implementations

    /// <summary>
    /// Used to perform custom marshalling.
    /// </summary>
    object IProxy.GetProxy()
    {
      // Hands out the service channel itself as this object's proxy.
      return GetChannel();
    }
    #endregion

    #region Internal Methods

    internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
    {
      AssociationId aid = (AssociationId)notificationCreate.AID_Int;
        OnCustomProcessCreateNotification(notificationCreate);
    }

    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    /// <summary>
    /// Each packet is dispatched on its property id. The four known properties go to
    /// SetVersionAndUpdate with the packet's version and the field passed by ref, and any other id
    /// goes to the custom hook.
    /// </summary>
    internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
    {
      foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
      {
        int nVersion = notificationUpdatePacket.Version;
        switch (((PropertyId)(notificationUpdatePacket.PropertyId_Int)))
        {
          case PropertyId.TrayFeederAssignment_OffsetX:
            // The double casts are unboxing conversions, so a boxed value that is not exactly a
            // double, such as a boxed int, throws InvalidCastException.
            SetVersionAndUpdate(PropertyId.TrayFeederAssignment_OffsetX, nVersion, ref _fieldOffsetX, (double)notificationUpdatePacket.NewValue);
            break;
          case PropertyId.TrayFeederAssignment_OffsetY:
            SetVersionAndUpdate(PropertyId.TrayFeederAssignment_OffsetY, nVersion, ref _fieldOffsetY, (double)notificationUpdatePacket.NewValue);
            break;
          case PropertyId.TrayFeederAssignment_OffsetZ:
            SetVersionAndUpdate(PropertyId.TrayFeederAssignment_OffsetZ, nVersion, ref _fieldOffsetZ, (double)notificationUpdatePacket.NewValue);
            break;
          case PropertyId.TrayFeederAssignment_Orientation:
            SetVersionAndUpdate(PropertyId.TrayFeederAssignment_Orientation, nVersion, ref _fieldOrientation, (ProxyBizTypes.Orientation90Degrees)notificationUpdatePacket.NewValue);
            break;
          default:
            OnCustomProcessUpdateNotification(notificationUpdatePacket);
            break;
        }
      }
    }

    /// <summary>
    /// Wraps InternalFindObject with logging. If the search throws, obj is still null, so the
    /// finally block logs "did not find" before the exception is rethrown.
    /// </summary>
    public override IObject FindObject(int nOid)
    {
      IObject obj = null;
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment[{1}]:FindObject({0})", nOid, OID);
      }
      try {
        obj = InternalFindObject(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.FindObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally {
        if (obj != null) {
            Logger.DoLog("TrayFeederAssignment[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
        } else {
            Logger.DoLog("TrayFeederAssignment[{1}].FindObject({0}) did not find Object", nOid, OID);
        }
      }
      return obj;
    }

    /// <summary>
    /// This is a recursive search version of FindObject that will run through the entire object hierarchy
    /// looking for the OID you pass in.  If it does not find the oid it returns null.  This is particularly
    /// useful for resource objects such as Nozzles, Feeders, Environments, etc that can be referenced
    /// by many different objects.  However this search can be very slow and should normally not be used.
    /// </summary>
    public override IObject FindObjectDeep(int nOid)
    {
      // Same logging wrapper as FindObject, around the deep search.
      IObject obj = null;
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment[{1}]:FindObjectDeep({0})", nOid, OID);
      }
      try {
        obj = InternalFindObjectDeep(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally {
        if (obj != null) {
            Logger.DoLog("TrayFeederAssignment[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
        } else {
            Logger.DoLog("TrayFeederAssignment[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }
      return obj;
    }

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      // The null check must come before the try, because the finally log reads
      // dictServerObjects.Count.
      if (dictServerObjects == null)
        throw new ArgumentNullException("dictServerObjects");

      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      }
      try {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally {
        Logger.DoLog("TrayFeederAssignment[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    /// <summary>
    /// Unlike the other wrappers, this one logs only when the search fails.
    /// </summary>
    public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
    {
      if (childObjects == null) {
          throw new ArgumentNullException("childObjects");
      }

      try {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject obj = null;
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }
      try {
        obj = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally {
        if (obj != null) {
            Logger.DoLog("TrayFeederAssignment[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
        } else {
            Logger.DoLog("TrayFeederAssignment[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }
      return obj;
    }

    public override bool IsReferencedInHierarchy(int nOid)
    {
      // If the search throws, the finally block still logs the initial false before the rethrow.
      bool bIsRefedInHierarchy = false;
      if (Logger.IsDebugEnabled) {
          Logger.DoLog("Starting TrayFeederAssignment[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }
      try {
        bIsRefedInHierarchy = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
      finally {
        Logger.DoLog("TrayFeederAssignment[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsRefedInHierarchy, OID);
      }
      return bIsRefedInHierarchy;
    }
    #endregion

    #region IUndo Implementation

    /// <summary>
    /// Only the first property in the operation is processed, and no service call is made. The
    /// field is swapped with the stored value, and the previous field value is written back into
    /// the operation, so applying the same operation again reverses the undo. Example: OffsetX is
    /// 2.0 and the stored value is 1.0; afterwards the field is 1.0 and the operation holds 2.0.
    /// </summary>
    void IUndo.Undo(UndoOperation operation)
    {
      UndoProperty undoProperty = operation[0];
      PropertyId pid = undoProperty.Id;
      object undoValue = undoProperty.Value;
      switch (pid)
      {
        case PropertyId.TrayFeederAssignment_OffsetX:
          {
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + undoValue + "].", "Undo");
          object tempValue = _fieldOffsetX;
          // The cast is an unboxing, so the stored value must be a boxed double; any other type
          // throws InvalidCastException.
          _fieldOffsetX = (double) undoValue;
          undoValue = tempValue;
          break;
          }
        case PropertyId.TrayFeederAssignment_OffsetY:
          {
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + undoValue + "].", "Undo");
          object tempValue = _fieldOffsetY;
          _fieldOffsetY = (double) undoValue;
          undoValue = tempValue;
          break;
          }
        case PropertyId.TrayFeederAssignment_OffsetZ:
          {
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOffsetZ + "] Orig Value = [" + undoValue + "].", "Undo");
          object tempValue = _fieldOffsetZ;
          _fieldOffsetZ = (double) undoValue;
          undoValue = tempValue;
          break;
          }
        case PropertyId.TrayFeederAssignment_Orientation:
          {
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldOrientation + "] Orig Value = [" + undoValue + "].", "Undo");
          object tempValue = _fieldOrientation;
          _fieldOrientation = (ProxyBizTypes.Orientation90Degrees) undoValue;
          undoValue = tempValue;
          break;
          }
        // Unknown property ids go to the custom hook, and its return value becomes the value
        // written back into the operation.
        default:
          undoValue = OnCustomUndo(pid, undoValue);
          break;
      }
      undoProperty.Value = undoValue;
    }

    #endregion

    #region Object Find, Graph and Nav methods

// **********************************
//    FindObject, FindObjectDeep, IsReferencedInHierarchy, GetChildObjects and FindServerObject methods
// **********************************


    public override IObject InternalFindObject(int nOid)
    {
      try {
        // This object's own OID matches first. Otherwise the result is whatever the hook returns.
        if (OID == nOid)
        {
          return this;
        }
        IObject obj = null;
        obj = OnInternalFindObject(nOid);
        return obj;
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override IObject InternalFindObjectDeep(int nOid)
    {
      try {
        IObject obj = null;
        // Same self-check as InternalFindObject, and only after it fails does the deep hook search
        // further.
        if (OID == nOid)
        {
          return this;
        }
        obj = OnInternalFindObjectDeep(nOid);
        return obj;
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try {
        IObject obj = null;
        // This object is never matched by its own id here; the answer comes entirely from the
        // hook.
        obj = OnInternalFindServerObject(nServerObjectId);
        return obj;
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try {
        // The level is raised before it is passed on, so the hook sees one more than this call
        // received; for example, called with 2, the hook receives 3. The int is passed by value,
        // so the caller's count is unchanged.
        nHierarchyLevel++;
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception e)
      {
       Logger.DoLog("TrayFeederAssignment.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
    {
      try {
        // This object is added before the hook runs, so it comes before anything the hook appends.
        childObjects.Add(this);
        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }

    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try {
        // Returns true at once when nOid is this object's own OID; otherwise the hook decides.
        if (OID == nOid)
        {
          return true;
        }
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("TrayFeederAssignment.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
        throw;
      }
    }
    #endregion
  }
}
