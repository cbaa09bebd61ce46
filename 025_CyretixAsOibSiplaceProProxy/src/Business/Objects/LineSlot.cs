/*
 * Keeps a client-side proxy of a line slot in step with a remote ILineSlot service, holding the
 * slot's devices in a ListProxy whose add, remove, clear, swap and move events are forwarded to
 * the server inside a TransactionScope. Data arrives through LoadData, from a constructor, Reload
 * or LoadDataFromBase, and later loads merge into the existing list instead of replacing it. The
 * public constructors, Reload, ContainsStationInLine, both MoveDeviceLane overloads and
 * OnUpdatedAssociation wrap their server calls in one retry loop driven by ReliableChannelHelper.
 * Notifications, undo and the find methods try the device list first and then fall back to the
 * custom hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using Cyretix.As.Oib.Common.Proxy.Logging;
  using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
  using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
  using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
  using Cyretix.As.Oib.SiplacePro.Proxy.Types;

  /// <summary>
  /// Container object to a LineDevice object. This object represents the structue of a line. 
  /// 
  /// </summary>
  [Serializable]
  public sealed partial class LineSlot : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Private Member variables

    /// <summary>
    /// Device list for this slot. It stays null until the first LoadData or an internal creation
    /// constructor runs, and LoadData treats null as the sign of a first load. Resource objects get
    /// a list with no association id and no event handlers, so changing it sends nothing to the
    /// server.
    /// </summary>
    private ListProxy<LineDevice> _fieldLineDevices;

    #endregion

    #region Business Rules

    /// <summary>
    /// Runs after the server move and the Reload in MoveDeviceLane. It calls BusinessRuleReload and
    /// hands back the proxy it was given, unchanged.
    /// </summary>
    private LineDevice OnMoveDeviceLaneBusinessRuleCheck(LineDevice proxyReturn, GenericDeviceInLine spGenericDeviceInLine, int nLaneID)
    {
      BusinessRuleReload();
      return proxyReturn;
    }

    /// <summary>
    /// Same as the GenericDeviceInLine check, for the PrinterInLine overload that calls
    /// MoveDeviceLane2 on the channel.
    /// </summary>
    private LineDevice OnMoveDeviceLane2BusinessRuleCheck(LineDevice proxyReturn, PrinterInLine spPrinterInLine, int nLaneID)
    {
      BusinessRuleReload();
      return proxyReturn;
    }

    #endregion

    #region IDeserializationCallback Members


    /// <summary>
    /// Rebinds the object to the session being deserialized before anything else uses
    /// SessionInstance. A resource object is then registered in the static cache, but only if a
    /// session was found. Parent links are restored last.
    /// </summary>
    void IDeserializationCallback.OnDeserialization(Object sender)
    {
      SetSessionInstance(Session.InitializingSessionForDeserialization);

      if (_session != null)
      {
        if (IsResourceObject)
        {
          _session.ObjectCache.AddStaticNonServer(OID, this);
        }
      }
      SetParentsAfterDeserialization();
    }

    #endregion

    #region Constructors - Obsolete

    /// <summary>
    /// This constructor is only used when working with one SPI adapter, and can not be used when more than one exist. Please use LineSlot(ProxyArch.Session session) if you are connecting to more than one.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineSlot(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public LineSlot()
    {
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot()");

      // retriesLeft is passed by ref to the ReliableChannelHelper calls, so their updates are what
      // end the loop. If the attempts run out, the constructor returns without loading any data
      // and throws nothing.
      int retriesLeft = 0;
      while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          // A call is made only when the service is known to be alive or the session is still
          // initializing; otherwise ForceCheckAlive probes the service and counts an attempt.
          if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
          {
            LoadData(GetChannel().Create());
            // A successful Create proves the service is reachable, so the alive flag is set again
            // before returning.
            SessionInstance.IsServiceAlive = true;
            return;
          }
          else
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
          }
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          // Communication and socket errors count as retryable and go back round the loop. Any
          // other exception is logged and rethrown at once.
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("LineSlot(): Got exception!", Logger.LogLevel.EXCEPTION, e);
          throw;
        }
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor for use when working with more than one SPI adapter server.
    /// </summary>
    public LineSlot(Session session) : base(session)
    {
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot(ProxyArch.Session session)");

      // Same retry loop as the obsolete constructor, but it works on the session passed in.
      // Running out of attempts leaves the object unloaded and raises no error.
      int retriesLeft = 0;
      while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
          {
            LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            return;
          }
          else
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
          }
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("LineSlot(ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, e);
          throw;
        }
      }
    }

    #endregion

    #region Constructors - From a contracts object

    /// <summary>
    /// Only to be used by 'LoadFromDataObject', as this constructor doesn't know unique_id.
    /// </summary>
    internal LineSlot(Contracts.Data.Business.Objects.LineSlot data, IObject parent, Session session) : base(session)
    {
      // The parent is set before LoadData so that ParentId is available while the data loads. The
      // object is added to the server object's sub-object cache only after loading.
      SetParent(parent, false);
      LoadData(data);

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Is only to be called from 'Create', internal is just for some dll-under-dll communication.
    /// </summary>
    internal LineSlot(Contracts.Data.Business.Objects.LineSlot data, IObject parent, AssociationId aid, Session session) : base(session)
    {
      SetParent(parent, false);
      LoadData(data);
      // The association id is stored after loading, and OnUpdatedAssociation later sends it to the
      // server as an int.
      _aid = aid;

      AddToServerObjectSubObjectCache(parent);
    }

    #endregion

    #region Constructors - From Internal Creation

    /// <summary>
    /// Is only to be called from 'Create', internal is just for some dll-under-dll communication.
    /// </summary>
    internal LineSlot(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
    {
      SetParent(parent, false);
      // Here the object type is set by hand because LoadData never runs on this path.
      UpdateObjectType(ObjectType.LineSlot);

      // The update notification is applied before the device list exists.
      // ProcessUpdateNotification only hands packets to the custom hook, so it does not touch the
      // list.
      if (notificationCreate.NotificationUpdate != null)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }

      // The list is built with the LineDevices association and wired to the five change handlers,
      // as LoadData does for non-resource objects. After this point, changes made by callers are
      // sent to the server.
      _fieldLineDevices = new ListProxy<LineDevice>(SessionInstance, this, AssociationId.LineSlot_m_spLineDevices, false, false);
      _fieldLineDevices.ListAdding += OnLineDevicesAdding;
      _fieldLineDevices.ListRemoving += OnLineDevicesRemoving;
      _fieldLineDevices.ListClearing += OnLineDevicesClearing;
      _fieldLineDevices.ListSwapping += OnLineDevicesSwapping;
      _fieldLineDevices.ListMoving += OnLineDevicesMoving;

      // The object is marked loaded before it is cached, so code that finds it in the cache sees a
      // loaded object.
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// This constructor is used when creating a new object from the Controller.
    /// </summary>
    internal LineSlot(IObject parent, AssociationId aid, Session session) : base(session)
    {
      // Builds an empty slot on the client with a wired device list and the given association id,
      // without calling the server.
      SetParent(parent, false);
      UpdateObjectType(ObjectType.LineSlot);


      _fieldLineDevices = new ListProxy<LineDevice>(SessionInstance, this, AssociationId.LineSlot_m_spLineDevices, false, false);
      _fieldLineDevices.ListAdding += OnLineDevicesAdding;
      _fieldLineDevices.ListRemoving += OnLineDevicesRemoving;
      _fieldLineDevices.ListClearing += OnLineDevicesClearing;
      _fieldLineDevices.ListSwapping += OnLineDevicesSwapping;
      _fieldLineDevices.ListMoving += OnLineDevicesMoving;

      _aid = aid;

      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    #endregion

    #region Datamanagement

    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      // Data of any other contract type is ignored without an error.
      var typedData = data as Contracts.Data.Business.Objects.LineSlot;
      if (typedData != null)
      {
        LoadData(typedData);
      }
    }

    /// <summary>
    /// Loads the LineSlot object with data from the Data (Contracts) object.
    /// </summary>
    /// <param name="data"></param>
    internal void LoadData(Contracts.Data.Business.Objects.LineSlot data)
    {
      // Loading is serialized on LockObject, so two loads cannot rebuild or sync the device list
      // at the same time.
      lock (LockObject)
      {
        Logger.DoLog("Loading LineSlot with OID: {0}", data.OID);

        // A resource object is loaded only once, and later calls return before changing anything.
        if (IsLoaded && IsResourceObject)
          return;

        // IsLoaded stays false for the whole load and becomes true again only at the end. If an
        // exception escapes, it is left false.
        IsLoaded = false;


        // A negative OID marks a client-created object. If the session has recorded a server OID
        // for it, the data is rewritten to that OID before it is used. For example, with MapOids
        // holding -3 mapped to 812, data.OID -3 becomes 812.
        if (data.OID < 0)
        {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
          {
            data.OID = SessionInstance.MapOids[data.OID];
          }
        }

        SetOid(data.OID);
        // The object is put in the cache before the devices are loaded, so the devices created
        // below can already find their parent by OID.
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

        base.LoadData(data);


        // First load: the list is built and filled in the order the contract gives. AddInternal is
        // used so that filling it does not raise the change events that call the server.
        if (_fieldLineDevices == null)
        {
          // This is the first time the object is loaded, just add the data from the Contracts object
          if (IsResourceObject)
          {
            _fieldLineDevices = new ListProxy<LineDevice>(SessionInstance, this, false, false);

          }
          else
          {
            _fieldLineDevices = new ListProxy<LineDevice>(SessionInstance, this, AssociationId.LineSlot_m_spLineDevices, false, false);
            _fieldLineDevices.ListAdding += OnLineDevicesAdding;
            _fieldLineDevices.ListRemoving += OnLineDevicesRemoving;
            _fieldLineDevices.ListClearing += OnLineDevicesClearing;
            _fieldLineDevices.ListSwapping += OnLineDevicesSwapping;
            _fieldLineDevices.ListMoving += OnLineDevicesMoving;

          }
          if (data.LineDevices != null)
          {
            foreach (Contracts.Data.Business.Objects.LineDevice contractsLineDevices in data.LineDevices)
            {
              LineDevice lineDevices = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineDevice, LineDevice>(SessionInstance, contractsLineDevices, _fieldLineDevices, AssociationId.LineSlot_m_spLineDevices, false);
              _fieldLineDevices.AddInternal(lineDevices, -1);
            }
          }
        }
        else
        {
          // Later loads keep existing device proxies where possible. Each contract position found
          // in the dictionary reuses that proxy and reloads it in place. Every other position gets
          // its proxy from GetOrCreateNonserver. For example, with three incoming devices and
          // dictionary keys 0 and 2, positions 0 and 2 are reloaded in place and position 1 is
          // fetched or created. The list of three is then handed to SyncInternal.
          if (data.LineDevices != null)
          {
            // This code updates the LineDevices list, adding new objects and updating existing objects.  Once it's that's done, it removes any unreferenced objects.
            Dictionary<int, LineDevice> dictNewIndexesLineDevices = CollectionHelper.GetNewIndexesAndObjects(_fieldLineDevices, data.LineDevices);
            // The new list is built in contract order, so SyncInternal receives the order the
            // server sent.
            var newListLineDevices = new List<LineDevice>(data.LineDevices.Count);

            int nIndexLineDevices = 0;
            foreach (Contracts.Data.Business.Objects.LineDevice contractsLineDevices in data.LineDevices)
            {
              LineDevice lineDevices;
              if (dictNewIndexesLineDevices.ContainsKey(nIndexLineDevices))
              {
                lineDevices = dictNewIndexesLineDevices[nIndexLineDevices];
                lineDevices.LoadData(contractsLineDevices);
              }
              else
              {
                lineDevices = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineDevice, LineDevice>(SessionInstance, contractsLineDevices, _fieldLineDevices, AssociationId.LineSlot_m_spLineDevices, false);
              }
              newListLineDevices.Add(lineDevices);
              nIndexLineDevices++;
            }

            // Sync the list with the new list
            _fieldLineDevices.SyncInternal(newListLineDevices);
          }
          else
          {
            // There are no LineDevices, create empty list
            _fieldLineDevices.ClearInternal();
          }
        }
        // Resource objects are also placed in the static cache, which the deserialization callback
        // does as well.
        if (IsResourceObject)
        {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }

        UpdateObjectType(ObjectType.LineSlot);
        // OnLoadDataComplete runs while the lock is still held and before IsLoaded turns true
        // again.
        OnLoadDataComplete(data);
        IsLoaded = true;
      }
    }


    /// <summary>
    /// Forces the object to reload, replacing any cached data it may already have.
    /// </summary>
    public override void Reload()
    {
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot.Reload()");

      int retriesLeft = 0;
      // The server is asked again using OID, ParentId and ServerObjectId, and the result goes
      // through LoadData, so the device list is merged rather than rebuilt. If the retries run
      // out, Reload returns with the old data still in place.
      while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
          {
            Contracts.Data.Business.Objects.LineSlot data;

            data = GetChannel().Reload(OID, ParentId, ServerObjectId);

            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            return;
          }
          else
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
          }
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("LineSlot.Reload(): Got exception!", Logger.LogLevel.EXCEPTION, e);
          throw;
        }
      }
    }

    #endregion

    #region List Event Handlers

    /// <summary>
    /// Called by the list before an add. The device must belong to this session, checked by
    /// ValidateObjectSessionInstances, and only its OID is sent. Commit runs only if the channel
    /// call returns, so an exception skips it. Every handler here returns -1.
    /// </summary>
    private int OnLineDevicesAdding(object sender, ListChangeArgs args)
    {
      int nItemIndex = -1;
      using (var txnScope = new TransactionScope(SessionInstance))
      {
        ValidateObjectSessionInstances(args.Item);

        GetChannel().LineDevicesAdd(OID, ParentId, ServerObjectId, ((LineDevice)args.Item).OID);

        txnScope.Commit();
      }
      return nItemIndex;
    }

    /// <summary>
    /// The server removes by position, so the item's index is read from LineDevices when the event
    /// fires.
    /// </summary>
    private int OnLineDevicesRemoving(object sender, ListChangeArgs args)
    {
      int nItemIndex = -1;
      using (var txnScope = new TransactionScope(SessionInstance))
      {
        GetChannel().LineDevicesRemove(OID, ParentId, ServerObjectId, LineDevices.IndexOf((LineDevice)args.Item));

        txnScope.Commit();
      }
      return nItemIndex;
    }

    private int OnLineDevicesClearing(object sender, ListChangeArgs args)
    {
      int nItemIndex = -1;
      using (var txnScope = new TransactionScope(SessionInstance))
      {
        GetChannel().LineDevicesClear(OID, ParentId, ServerObjectId);

        txnScope.Commit();
      }
      return nItemIndex;
    }

    /// <summary>
    /// Value1 and Value2 from the list event are passed straight to the server as the two
    /// positions. The move handler below does the same.
    /// </summary>
    private int OnLineDevicesSwapping(object sender, ListChangeArgs args)
    {
      int nItemIndex = -1;
      using (var txnScope = new TransactionScope(SessionInstance))
      {
        GetChannel().LineDevicesSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);

        txnScope.Commit();
      }
      return nItemIndex;
    }

    private int OnLineDevicesMoving(object sender, ListChangeArgs args)
    {
      int nItemIndex = -1;
      using (var txnScope = new TransactionScope(SessionInstance))
      {
        GetChannel().LineDevicesMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);

        txnScope.Commit();
      }
      return nItemIndex;
    }

    #endregion

    #region Associations

    /// <summary>
    /// A list of all line devices within this slot.
    /// </summary>
    [Documentation("A list of all line devices within this slot.")]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [Model(true)]
    [CollectionType("LineDevice", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
    [PropertyStereoType(PropertyType.Collection)]
    public ListProxy<LineDevice> LineDevices
    {
      get
      {
        return _fieldLineDevices;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Determines if line slot object has a StationInLine object added to it.
    /// </summary>
    [Model(false)]
    public bool ContainsStationInLine
    {
      // There is no cache, so every read calls the server. If the retries run out, the getter
      // returns false.
      get
      {
        bool result = false;

        int retriesLeft = 0;
        while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
            {
              result = GetChannel().get_ContainsStationInLine(OID, ParentId, ServerObjectId);

              SessionInstance.IsServiceAlive = true;
              break;
            }
            else
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
            }
          }
          catch (System.ServiceModel.CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
          }
          catch (Exception e)
          {
            Logger.DoLog("LineSlot:bool ContainsStationInLine: Got exception!", Logger.LogLevel.EXCEPTION, e);
            throw;
          }
        }
        return result;
      }


    }
    #endregion

    #region Methods


    public LineDevice MoveDeviceLane(GenericDeviceInLine spGenericDeviceInLine, int nLaneID)
    {
      try
      {
        // A null device is sent as a null OID, and it is left to the server to decide what that
        // means.
        int? spGenericDeviceInLine_OID = (spGenericDeviceInLine == null) ? (int?)null : spGenericDeviceInLine.OID;
        int nLaneID_ = nLaneID;

        Business.Objects.LineDevice result = null;
        Contracts.Data.Business.Objects.LineDevice data = null;

        // The server call, Reload and proxy lookup all happen inside one TransactionScope. Unlike
        // the other loops, this one has no general catch, so other exceptions leave the scope
        // uncommitted and reach the outer handler, which logs and rethrows them.
        using (var txnscope = new TransactionScope(SessionInstance))
        {
          int retriesLeft = 0;
          while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
              {
                data = GetChannel().MoveDeviceLane(OID, ParentId, ServerObjectId, spGenericDeviceInLine_OID, nLaneID_);
                SessionInstance.IsServiceAlive = true;
                break;
              }
              else
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
            }
          }

          // Reload runs even when the retries ran out and data is still null, and in that case the
          // result stays null. The returned device is looked up with this slot as parent, after
          // the slot's own list has been refreshed.
          Reload();
          if (data != null)
            result = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineDevice, Business.Objects.LineDevice>(SessionInstance, data, this, true);

          txnscope.Commit();
        }

        // The business rule check runs after the transaction has been committed.
        result = OnMoveDeviceLaneBusinessRuleCheck(result, spGenericDeviceInLine, nLaneID);

        return result;
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.MoveDeviceLane(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    public LineDevice MoveDeviceLane(PrinterInLine spPrinterInLine, int nLaneID)
    {
      try
      {
        // Same flow as the GenericDeviceInLine overload, but it calls MoveDeviceLane2 and its own
        // business rule check.
        int? spPrinterInLine_OID = (spPrinterInLine == null) ? (int?)null : spPrinterInLine.OID;
        int nLaneID_ = nLaneID;

        Business.Objects.LineDevice result = null;
        Contracts.Data.Business.Objects.LineDevice data = null;

        using (var txnscope = new TransactionScope(SessionInstance))
        {
          int retriesLeft = 0;
          while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
              {
                data = GetChannel().MoveDeviceLane2(OID, ParentId, ServerObjectId, spPrinterInLine_OID, nLaneID_);
                SessionInstance.IsServiceAlive = true;
                break;
              }
              else
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
              }
            }
            catch (System.ServiceModel.CommunicationException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
            }
          }

          Reload();
          if (data != null)
            result = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.LineDevice, Business.Objects.LineDevice>(SessionInstance, data, this, true);

          txnscope.Commit();
        }

        result = OnMoveDeviceLane2BusinessRuleCheck(result, spPrinterInLine, nLaneID);
        return result;
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.MoveDeviceLane2(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    /// <summary>
    /// Internal function used by the proxy code to notify a proxy that an association has been updated. Do not use this method, call 
    /// this method through the Association object's UpdateAssociation.
    /// 
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot.OnUpdatedAssociation()");

      int retriesLeft = 0;
      while (retriesLeft < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
          {
            // Tells the server which association now holds this object, using the _aid set at
            // creation time.
            GetChannel().AssociationChanged_Int(OID,
              ParentId, ServerObjectId, (int)_aid);

            SessionInstance.IsServiceAlive = true;
            return;
          }
          else
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesLeft);
          }
        }
        catch (System.ServiceModel.CommunicationException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException e)
        {
          ReliableChannelHelper.HandleCommunicationError(ref retriesLeft, e, SessionInstance);
        }
        catch (Exception e)
        {
          Logger.DoLog("LineSlot.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.EXCEPTION, e);
          throw;
        }
      }
    }
    #endregion

    #region Local Methods

    private ILineSlot GetChannel()
    {
      // The channel is fetched from SessionManager on each call, keyed by the "ILineSlot" name and
      // this object's session.
      return SessionManager.GetChannel<ILineSlot>("ILineSlot", SessionInstance);
    }

    object IProxy.GetProxy()
    {
      // Exposes the same service channel through the IProxy interface.
      return GetChannel();

    }

    #endregion

    #region Notification Methods

    internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
    {
      // Create notifications for the LineDevices association go to the list, and all others go to
      // the custom hook.
      var aid = (AssociationId)notificationCreate.AID_Int;
      switch (aid)
      {
        case AssociationId.LineSlot_m_spLineDevices:
          {
            _fieldLineDevices.ProcessCreateNotification(notificationCreate);
            break;
          }
        default:
          {
            OnCustomProcessCreateNotification(notificationCreate);
            break;
          }
      }
    }

    /// <summary>
    /// The device list gets the first chance to handle a deletion. The custom hook is asked only if
    /// the list did not recognize the OID.
    /// </summary>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {

      // Check if object to be deleted is in our collection
      if (_fieldLineDevices.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
        return true;

      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
    {
      // Each packet is handled on its own, and every property id goes to the custom hook.
      foreach (NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
      {
        int nVersion = notificationPacket.Version;
        var propertyId = (PropertyId)notificationPacket.PropertyId_Int;
        switch (propertyId)
        {
          default:
            {
              OnCustomProcessUpdateNotification(notificationPacket);
              break;
            }
        }
      }
    }

    #endregion

    #region Find Methods

    /// <summary>
    /// Finds an object in this object via the Oid passed in
    /// </summary>
    public override IObject FindObject(int nOid)
    {
      IObject result = null;
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot[{1}]:FindObject({0})", nOid, OID);
      try
      {
        // The finally block logs whether the search succeeded or threw. After an exception, result
        // is still null, so the log says nothing was found before the exception is rethrown.
        result = InternalFindObject(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.FindObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
      finally
      {
        if (result != null)
          Logger.DoLog("LineSlot[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
        else
          Logger.DoLog("LineSlot[{1}].FindObject({0}) did not find Object", nOid, OID);
      }
      return result;
    }

    /// <summary>
    /// Finds an object in this object (or any of it's sub objects) via the Oid passed in
    /// </summary>
    public override IObject FindObjectDeep(int nOid)
    {
      IObject result = null;
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot[{1}]:FindObjectDeep({0})", nOid, OID);
      try
      {
        result = InternalFindObjectDeep(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.FindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
      finally
      {
        if (result != null)
          Logger.DoLog("LineSlot[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
        else
          Logger.DoLog("LineSlot[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
      }
      return result;
    }

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      // The null check comes before the try, so the count logged in finally is never read from a
      // null dictionary.
      if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.GetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
      finally
      {
        Logger.DoLog("LineSlot[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    public override void GetChildSubObjects(List<IObject> childObjects)
    {
      if (childObjects == null) throw new ArgumentNullException("childObjects");
      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.GetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject result = null;
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot[{1}]:FindServerObject({0})", nServerObjectId, OID);
      try
      {
        result = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.FindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
      finally
      {
        if (result != null)
          Logger.DoLog("LineSlot[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
        else
          Logger.DoLog("LineSlot[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
      }
      return result;
    }

    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool bIsReferenced = false;
      if (Logger.IsDebugEnabled)
        Logger.DoLog("Starting LineSlot[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      try
      {
        bIsReferenced = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
      finally
      {
        Logger.DoLog("LineSlot[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
      }
      return bIsReferenced;
    }

    #endregion

    #region IUndo members


    void IUndo.Undo(UndoOperation operation)
    {
      // Only the first property of the operation is undone. The value the custom hook returns is
      // written back into that same UndoProperty.
      UndoProperty undoProp = operation[0];
      var propertyId = (PropertyId)undoProp.Id;
      object undoValue = undoProp.Value;

      switch (propertyId)
      {
        default:
          {
            undoValue = OnCustomUndo(propertyId, undoValue);
            break;
          }
      }
      undoProp.Value = undoValue;
    }
    #endregion

    #region InternalFind Methods

    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        // The search goes in a fixed order: this slot, then the devices in the list, then the list
        // object itself by its OID, and finally the custom hook.
        if (OID == nOid) { return this; }
        IObject result = null;
        if (_fieldLineDevices != null)
        {
          result = _fieldLineDevices.InternalFindObject(nOid);
          if (result != null) { return result; }

          if (_fieldLineDevices.OID == nOid) { return _fieldLineDevices; }
        }


        result = OnInternalFindObject(nOid);

        return result;
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.InternalFindObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject result = null;
        if (OID == nOid) { return this; }

        if (_fieldLineDevices != null)
        {
          result = _fieldLineDevices.InternalFindObjectDeep(nOid);
          if (result != null) { return result; }

          if (_fieldLineDevices.OID == nOid) { return _fieldLineDevices; }
        }


        result = OnInternalFindObjectDeep(nOid);

        return result;
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    /// <summary>
    /// Finds an object inside a ServerObject
    /// </summary>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject result = null;

        // This search does not compare against the slot's own id. Only the device list and the
        // custom hook are searched.
        if (_fieldLineDevices != null)
        {
          result = _fieldLineDevices.InternalFindServerObject(nServerObjectId);

          if (result != null) { return result; }
        }


        result = OnInternalFindServerObject(nServerObjectId);

        return result;
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.InternalFindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // Children are reported one level deeper than this slot. For example, called with 2, the
        // devices are passed level 3, and so is the custom hook. A device list marked as a
        // resource object is skipped.
        nHierarchyLevel = nHierarchyLevel + 1;

        if (_fieldLineDevices != null)
        {
          if (!_fieldLineDevices.IsResourceObject)
          {
            _fieldLineDevices.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
          }
        }

        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
      try
      {
        // The slot adds itself before its devices, so the output lists parents before children. A
        // list that is a resource or named object is not walked.
        childObjects.Add(this);
        if (_fieldLineDevices != null)
        {
          if ((!_fieldLineDevices.IsResourceObject) && (!_fieldLineDevices.IsNamedObject))
          {
            _fieldLineDevices.InternalGetChildSubObjects(childObjects);
          }
        }

        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }

    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        // The checks follow the same order as InternalFindObject: this slot, then the devices,
        // then the list's own OID, then the custom hook.
        if (OID == nOid) { return true; }

        if (_fieldLineDevices != null)
        {
          if (_fieldLineDevices.InternalIsReferencedInHierarchy(nOid)) { return true; }

          if (_fieldLineDevices.OID == nOid) { return true; }
        }

        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception e)
      {
        Logger.DoLog("LineSlot.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, e);
        throw;
      }
    }
    #endregion
  } // End of LineSlot

} // End of namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
