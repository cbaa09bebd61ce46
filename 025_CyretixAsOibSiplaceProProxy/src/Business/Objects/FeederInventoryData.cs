/*
 * Client-side proxy for one feeder-inventory entry that holds a quantity, a feeder-type reference
 * and an alternative-use flag, and forwards every change and query to a remote service channel
 * fetched from the session on each call. Constructors either ask the service to create the entry,
 * optionally with initial values, or wrap data and notifications already received for a parent
 * object. The data-based paths fill fields through LoadData, which also registers the instance in
 * the session's object cache. Setters and service calls share one retry loop driven by the
 * session's liveness flags, and writes run inside a TransactionScope with the old value recorded
 * for rollback. Update and delete notifications, the IUndo swap and the hierarchy search methods
 * keep the cached fields and the feeder-type child link in step with the server.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Notifications = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  #region Forward Declarations

  #endregion

  #region Class FeederInventoryData
  /// <summary>
  /// Caution: This class was generated using GenerateClasses tool. Do NOT alter manually!!
  /// </summary>
  [Serializable]
  public sealed class FeederInventoryData : NonServerObjectBase
    , IDeserializationCallback, IProxy, IUndo
  {
    #region Private Variables

    /// <summary>
    /// Cached reference to the feeder type, null when the entry has none. LoadData, the setter,
    /// update and delete notifications and Undo all replace it, and it is the only child object the
    /// search and child-collection methods below walk themselves.
    /// </summary>
    private IFeederType                   _fieldFeederType;
    /// <summary>
    /// Starts at 9999, the same value as the DefaultValue attribute on Quantity, until LoadData or
    /// an update notification overwrites it.
    /// </summary>
    private int                           _fieldQuantity = 9999;
    /// <summary>
    /// Starts false, matching the DefaultValue attribute on UseAsAlternativeFeederType, until data
    /// or a notification sets it.
    /// </summary>
    private bool                          _fieldUseAsAlternativeFeederType = false;

    #endregion

    #region Constructors
    /// <summary>
    /// Asks the service to create a new entry and sends only the arguments that were given. A null
    /// quantity, null flag or null feeder type leaves that contract field at the contract object's
    /// own default. Creation and loading run inside a TransactionScope that is committed after the
    /// retry loop.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederInventoryData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public FeederInventoryData(int? nQuantity, IFeederType objFeederType, bool? bUseAsAlternativeFeederType)
    {
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData(nQuantity,objFeederType==null?0:objFeederType.OID,bUseAsAlternativeFeederType)");

      // Transaction Scope Start
      using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
      {
        // Retry loop shared by every server call in this class. If the service is marked down and
        // the session isn't initializing, ForceCheckAlive gets the counter by reference and the
        // pass is skipped. A successful call marks the service alive and leaves the loop.
        // Communication and socket errors go to HandleCommunicationError, also with the counter by
        // reference. Any other exception is logged and rethrown.
        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }

            Contracts.Data.Business.Objects.FeederInventoryData contractsFeederInventoryData = new Contracts.Data.Business.Objects.FeederInventoryData();
            
            if (nQuantity.HasValue)
            {
            contractsFeederInventoryData.Quantity = nQuantity.Value;
            }
            if (objFeederType != null)
            {
             // Only the OID is sent: a fresh contract IFeederType carrying just that identifier is
             // passed in place of the proxy object.
             contractsFeederInventoryData.FeederType = new Contracts.Data.Business.Interfaces.IFeederType { OID = objFeederType.OID };
            }
            if (bUseAsAlternativeFeederType.HasValue)
            {
            contractsFeederInventoryData.UseAsAlternativeFeederType = bUseAsAlternativeFeederType.Value;
            }

            // The server returns the full created entry, which LoadData copies into this proxy.
            // IsServiceAlive is set only after that round trip has succeeded.
            Contracts.Data.Business.Objects.FeederInventoryData data = GetChannel().CreateWithInitialData(contractsFeederInventoryData);

            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ce)
          {
            // Communication and socket failures don't end the loop by themselves. The helper
            // receives the counter by reference, so it can change how many passes remain.
            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
          }
          catch (Exception ex)
          {
              // Any other failure ends the retries at once. When it is rethrown, the using block
              // disposes the scope without reaching Commit.
              Logger.DoLog("FeederInventoryData(int? nQuantity,ProxyBizi.IFeederType objFeederType,bool? bUseAsAlternativeFeederType): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
        // Reached after a successful break, or after the counter runs past
        // MaxNumberOfRetryAttempts with no exception escaping. In the second case LoadData never
        // ran.
        transactionScope.Commit();
      }
    }

    /// <summary>
    /// Same creation flow as the overload above, but bound to the given session through the base
    /// constructor, so SessionInstance, GetChannel and the object cache all use that session.
    /// </summary>
    public FeederInventoryData(int? nQuantity, IFeederType objFeederType, bool? bUseAsAlternativeFeederType, Session session)
      : base(session)
    {
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData(nQuantity,objFeederType==null?0:objFeederType.OID,bUseAsAlternativeFeederType)");

      // Transaction Scope Start
      using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
      {
        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }
            
            Contracts.Data.Business.Objects.FeederInventoryData contractsFeederInventoryData = new Contracts.Data.Business.Objects.FeederInventoryData();
            
            if (nQuantity.HasValue)
            {
            contractsFeederInventoryData.Quantity = nQuantity.Value;
            }
            if (objFeederType != null)
            {
             contractsFeederInventoryData.FeederType = new Contracts.Data.Business.Interfaces.IFeederType { OID = objFeederType.OID };
            }
            if (bUseAsAlternativeFeederType.HasValue)
            {
            contractsFeederInventoryData.UseAsAlternativeFeederType = bUseAsAlternativeFeederType.Value;
            }

            Contracts.Data.Business.Objects.FeederInventoryData data = GetChannel().CreateWithInitialData(contractsFeederInventoryData);

            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ce)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
          }
          catch (Exception ex)
          {
              Logger.DoLog("FeederInventoryData(int? nQuantity,ProxyBizi.IFeederType objFeederType,bool? bUseAsAlternativeFeederType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
        transactionScope.Commit();
      }
    }

    /// <summary>
    /// Runs once the serialized graph is rebuilt. It attaches the instance to the session reserved
    /// for deserialization, registers it again in the static cache if it is a resource object, and
    /// restores parent links last.
    /// </summary>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      SetSessionInstance(Session.InitializingSessionForDeserialization);

      if (_session != null && IsResourceObject)
        _session.ObjectCache.AddStaticNonServer(OID, this);

      // Complete setting parents after deserialization
      SetParentsAfterDeserialization();
    }


    /// <summary>
    /// Creates a blank entry on the server with Create() and loads it. Unlike the value-taking
    /// constructors it opens no TransactionScope, and it returns from inside the loop on success.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederInventoryData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
      public FeederInventoryData()
    {
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData()");

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ce)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("FeederInventoryData(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }

    /// <summary>
    /// Session-bound form of the blank-creation constructor, with the same retry handling and no
    /// transaction.
    /// </summary>
    public FeederInventoryData(Session session)
      : base(session)
    {
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData()");

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ce)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("FeederInventoryData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }

    /// <summary>
    /// Wraps contract data already received as part of a parent. The parent link is set first, then
    /// the data is loaded, then the object is registered in the parent's server-object sub-object
    /// cache.
    /// </summary>
    internal FeederInventoryData(Contracts.Data.Business.Objects.FeederInventoryData data, IObject parent, Session session)
      : base(session)
    {
      SetParent(parent, true);
      LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Like the constructor above, but it passes false instead of true to SetParent and stores the
    /// association id that OnUpdatedAssociation later sends to the server.
    /// </summary>
    internal FeederInventoryData(Contracts.Data.Business.Objects.FeederInventoryData data, IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);
      LoadData(data);
      _aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Built from a create notification rather than from contract data, so LoadData does not run.
    /// Fields keep their initial values (Quantity 9999, flag false, no feeder type) unless the
    /// attached update notification overwrites them. IsLoaded becomes true only after that update.
    /// </summary>
    internal FeederInventoryData(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
      : base(session, notificationCreate)
    {
      SetParent(parent, false);

      UpdateObjectType(ObjectType.FeederInventoryData);
      
      if (notificationCreate.NotificationUpdate != null)
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);

      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates an empty object under a parent with an association id. Fields keep their initial
    /// values and the object is marked loaded without any server call.
    /// </summary>
    internal FeederInventoryData(IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);
      UpdateObjectType(ObjectType.FeederInventoryData);
      _aid = aid;

      IsLoaded = true;

      AddToServerObjectSubObjectCache(parent);
    }
    #endregion

    /// <summary>
    /// Type-checked entry point from the base class. Data of any other contract type is ignored
    /// without error.
    /// </summary>
    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      Contracts.Data.Business.Objects.FeederInventoryData feederInventoryData = data as Contracts.Data.Business.Objects.FeederInventoryData;
      if (feederInventoryData != null)
      {
        LoadData(feederInventoryData);
      }
    }

    /// <summary>
    /// Copies a contract object into this proxy under LockObject, so two loads of the same instance
    /// can't interleave. IsLoaded stays false for the whole copy and becomes true only at the end,
    /// after OnLoadDataComplete.
    /// </summary>
    internal void LoadData(Contracts.Data.Business.Objects.FeederInventoryData data)
    {
      lock (LockObject)
      {
        // If this object is already fully initialized and a Resource Object, there's no reason to re-load it!
        if (IsLoaded && IsResourceObject)
          return;

        Logger.DoLog("Loading FeederInventoryData with OID: {0}", data.OID);
        IsLoaded = false;

        // Negative OIDs are looked up in the session's MapOids, and a hit replaces the id in the
        // incoming data as well. Example: data.OID -7 with MapOids[-7] = 4120 loads as 4120. A
        // negative id with no mapping stays as it is.
        if (data.OID < 0)
        {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
            data.OID = SessionInstance.MapOids[data.OID];
        }

        // Set the OID. All properties initialized as resources, will call this instance's Find() method which requires OID!
        SetOid(data.OID);

		// Initialize all value types or NON-OBJECT variables.	
       _fieldQuantity = data.Quantity;
       _fieldUseAsAlternativeFeederType = data.UseAsAlternativeFeederType;

        // Since the _oid might have been changed, we must also update the Cache with the new OID->this mapping!
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

        // First Load base 
        base.LoadData(data);

        // Initialize all Object Reference properties. If they're Resource objects, they will be loaded from the Session.
        if (data.FeederType != null)
        {
          // The feeder type is obtained through the concrete class that ObjectType_Int names.
          // Matrix-tray feeder types go through GetOrCreateServer and the other four through
          // GetOrCreateStatic. A value matching none of the five leaves _fieldFeederType as it was
          // before this load.
          if (data.FeederType.ObjectType_Int == (int)ObjectType.LinearFeederType)
             _fieldFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearFeederType, Proxy.Business.Objects.LinearFeederType>(SessionInstance, (Contracts.Data.Business.Objects.LinearFeederType)(data.FeederType));
          if (data.FeederType.ObjectType_Int == (int)Proxy.Types.ObjectType.MatrixTrayFeederType)
             _fieldFeederType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.MatrixTrayFeederType, Proxy.Business.Objects.MatrixTrayFeederType>(SessionInstance, (Contracts.Data.Business.Objects.MatrixTrayFeederType)(data.FeederType));
          if (data.FeederType.ObjectType_Int == (int)Proxy.Types.ObjectType.TapeFeederType)
             _fieldFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFeederType, Proxy.Business.Objects.TapeFeederType>(SessionInstance, (Contracts.Data.Business.Objects.TapeFeederType)(data.FeederType));
          if (data.FeederType.ObjectType_Int == (int)Proxy.Types.ObjectType.TrayFeederType)
             _fieldFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TrayFeederType, Proxy.Business.Objects.TrayFeederType>(SessionInstance, (Contracts.Data.Business.Objects.TrayFeederType)(data.FeederType));
          if (data.FeederType.ObjectType_Int == (int)Proxy.Types.ObjectType.ProcessingFeederType)
             _fieldFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.ProcessingFeederType, Proxy.Business.Objects.ProcessingFeederType>(SessionInstance, (Contracts.Data.Business.Objects.ProcessingFeederType)(data.FeederType));
        }
        else
        {
          _fieldFeederType = null; // Must set it to NULL as well
        }
  
        // Resource objects are also stored in the static part of the cache; OnDeserialization
        // repeats this same registration.
        if (IsResourceObject)
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

        // Update the object type now at the end of the loading process!
        UpdateObjectType(ObjectType.FeederInventoryData);

        OnLoadDataComplete(data);

        IsLoaded = true;
      }
    }

    /// <summary>
    /// Will Reload the Object from the Server. If one or more sub-objects are missing due to Lazy-Loading, they will still remain missing after Reload().
    /// </summary>
    public override void Reload()
    {
      // Fetches the current state by OID, parent id and server object id and passes it to
      // LoadData. For a resource object that is already loaded, LoadData returns early, so the
      // fetched data is discarded.
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData.Reload()");

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          Contracts.Data.Business.Objects.FeederInventoryData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
          LoadData(data);
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ce)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("FeederInventoryData.Reload(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }   

    #region Properties
    /// <summary>
    /// Quantity
    /// </summary>
    [RangeValue(0, 9999)]
    [DefaultValue(9999)]
    [Documentation("Quantity")]
    [Model(true)]
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public int Quantity
    {
      get
      {
        return _fieldQuantity;
      }
      set
      {
        // Assigning the current value makes no server call and records no rollback entry.
        if (_fieldQuantity.Equals(value))
          return;

        // Transaction Scope Start
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
          for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }

              // The server call comes first, so if it throws, neither the rollback record nor the
              // field changes. RollbackManager.Set receives the old value before the field is
              // overwritten: changing 9999 to 200 records 9999.
              GetChannel().set_Quantity(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldQuantity, PropertyId.FeederInventoryData_Quantity, this);
              _fieldQuantity = value;        
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ce)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("FeederInventoryData:int Quantity: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          // Committed after a successful write, or after the retries run out without an escaping
          // exception.
          transactionScope.Commit();
        }
      }
    }
    /// <summary>
    /// The type of Feeder (e.g., 12mm, 3x8mm S) to which the FeederInventoryData element is associated.
    /// </summary>
    [Documentation("The type of Feeder (e.g., 12mm, 3x8mm S) to which the FeederInventoryData element is associated.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Architecture.Types.PropertyType.Reference)]
    public IFeederType FeederType
    {
      get
      {
        return _fieldFeederType;
      }
      set
      {
        // The shortcut applies only when a feeder type is already set. With the field null, even
        // assigning null goes on to call the server.
        if (_fieldFeederType != null && _fieldFeederType.Equals(value))
          return;

        // The session check on the new value runs before the transaction opens and before the old
        // feeder type is detached.
        ValidateObjectSessionInstances(value);

        // Transaction Scope Start
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
          for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }

              // The previous feeder type is detached from its parent and cache before the new one
              // is set. Reassigning the very same instance skips the detach.
              if (_fieldFeederType != null && !ReferenceEquals(_fieldFeederType, value))
                ((ObjectBase) ((object) _fieldFeederType)).RemoveFromSubObjectCacheAndSetParentNull();

              if (value != null)
              {
                // Only the OID goes to the server. Afterwards the new feeder type is linked as
                // this object's child and registered under it, mirroring the detach above.
                GetChannel().set_FeederType(OID, ParentId, ServerObjectId, value.OID);
                RollbackManager.Set(_fieldFeederType, PropertyId.FeederInventoryData_FeederType, this);
                _fieldFeederType = value;
                ((ObjectBase) ((object) _fieldFeederType)).SetParent(this, false);
                ((ObjectBase) ((object) _fieldFeederType)).AddToServerObjectSubObjectCache(this); // For add ResourcesSubObjectCache
              }
              else
              {
                // Clearing sends null to the server and records the old reference with the
                // rollback manager before the field is emptied.
                GetChannel().set_FeederType(OID, ParentId, ServerObjectId, null);
                RollbackManager.Set(_fieldFeederType, PropertyId.FeederInventoryData_FeederType, this);
                _fieldFeederType = null; 
              }
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ce)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("FeederInventoryData:ProxyBizi.IFeederType FeederType: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          transactionScope.Commit();
        }
      }
    }
    /// <summary>
    /// True if and only if the feeder type is allowed to have alternatives (in the same group) as well as to serve as alternative
    /// </summary>
    [Documentation("True if and only if the feeder type is allowed to have alternatives (in the same group) as well as to serve as alternative")]
    [DefaultValue(false)]
    [Model(true)]
    [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
    public bool UseAsAlternativeFeederType
    {
      get
      {
        return _fieldUseAsAlternativeFeederType;
      }
      set
      {
        // Same write path as Quantity: no work for an equal value, then the server call, then a
        // rollback record of the old flag, then the field.
        if (_fieldUseAsAlternativeFeederType.Equals(value))
          return;

        // Transaction Scope Start
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
          for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }

              GetChannel().set_UseAsAlternativeFeederType(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldUseAsAlternativeFeederType, PropertyId.FeederInventoryData_UseAsAlternativeFeederType, this);
              _fieldUseAsAlternativeFeederType = value;        
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ce)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
            }
            catch (Exception ex)
            {
              Logger.DoLog("FeederInventoryData:bool UseAsAlternativeFeederType: Got exception!", Logger.LogLevel.Error, ex);
              throw;
            }
          }
          transactionScope.Commit();
        }
      }
    }
    /// <summary>
    /// (no documentation provided)
    /// </summary>
    [Model(false)]
    public string FeederTypeName
    {
      get
      {
        // The name is not cached, so each read is a server round trip. If every attempt ends in a
        // handled communication error, the getter returns null.
        string returnValue = null;

        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }

            returnValue = GetChannel().get_FeederTypeName(OID, ParentId, ServerObjectId);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ce)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("FeederInventoryData:string FeederTypeName: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
        return returnValue;
      }
    }
    /// <summary>
    /// (no documentation provided)
    /// </summary>
    [Model(false)]
    public string Group
    {
      get
      {
        // Read from the server on each access, with the same retry loop. Exhausted retries leave
        // the result null.
        string returnValue = null;

        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }

            returnValue = GetChannel().get_Group(OID, ParentId, ServerObjectId);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ce)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("FeederInventoryData:string Group: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
        return returnValue;
      }
    }
    /// <summary>
    /// (no documentation provided)
    /// </summary>
    [Model(false)]
    public int Priority
    {
      get
      {
        // Read from the server on each access. Exhausted retries return 0, which looks the same as
        // a real priority of 0.
        int returnValue = 0;

        for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
              continue;
            }

            returnValue = GetChannel().get_Priority(OID, ParentId, ServerObjectId);
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException ce)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException ex)
          {
            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("FeederInventoryData:int Priority: Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
        return returnValue;
      }
    }
    #endregion

    #region Operations

    /// <summary>
    /// Asks the server to turn a group id into a name inside a TransactionScope. Communication
    /// errors are retried. Any other exception leaves the inner loop, skips Commit, and is logged
    /// and rethrown by the outer catch. Used-up retries return null.
    /// </summary>
    public string ToGroupName(int nGroupId)
    {
      try
      {
        int  nGroupIndex = nGroupId;
        string strRetVal = null;

        string strNewRetVal = null;

        // Transaction Scope Start
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
          for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                continue;
              }

              strNewRetVal = GetChannel().ToGroupName(OID, ParentId, ServerObjectId, nGroupIndex);
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException ce)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
              ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
            }
          }
          strRetVal = strNewRetVal;
          transactionScope.Commit();
        }
        return strRetVal;
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.ToGroupName(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    #endregion

    /// <summary>
    /// Sends the server the association id this object is held under, as its integer value. No
    /// transaction scope is opened here.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData.OnUpdatedAssociation()");

      for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ++i)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
            continue;
          }

          GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
          SessionInstance.IsServiceAlive = true;
          return;
        }
        catch (CommunicationException ce)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException ex)
        {
          ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("FeederInventoryData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }
    
    /// <summary>
    /// Fetched from SessionManager on every call by contract name and session, so each server call
    /// uses the channel that the session returns at that moment.
    /// </summary>
    private Contracts.Service.Business.Objects.IFeederInventoryData GetChannel()
    {
      return SessionManager.GetChannel<Contracts.Service.Business.Objects.IFeederInventoryData>("IFeederInventoryData", SessionInstance);
    }

    /// <summary>
    /// Exposes the same per-session channel through IProxy.
    /// </summary>
    object IProxy.GetProxy()
    {
      return GetChannel();
    }

    /// <summary>
    /// Create notifications are handed entirely to OnCustomProcessCreateNotification.
    /// </summary>
    internal override void ProcessCreateNotification(Notifications.NotificationCreateSubObject notificationCreate)
    {
      AssociationId association = (AssociationId) notificationCreate.AID_Int;
      
      OnCustomProcessCreateNotification(notificationCreate);
    }

    /// <summary>
    /// Returns true when the deleted OID is this entry's feeder type. In that case the reference is
    /// removed from the named server parent, if one exists, and the field is cleared. Any other OID
    /// goes to the custom hook, whose result is returned.
    /// </summary>
    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      if (_fieldFeederType != null && _fieldFeederType.OID == nDeleteSubObjectOid)
      {
        if (ServerParentNamed != null)
          ServerParentNamed.RemoveSubObject(_fieldFeederType);

        _fieldFeederType = null;
        return true;
      }
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    /// <summary>
    /// Applies packets in order, passing each packet's version with the new value to
    /// SetVersionAndUpdate. Feeder-type packets carry an integer and use the interface variant.
    /// Unknown property ids fall through to the custom hook.
    /// </summary>
    internal override void ProcessUpdateNotification(Notifications.NotificationUpdate notificationUpdate)
    {
      foreach (Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
      {
        int packetVersion = packet.Version;

        switch ((PropertyId)packet.PropertyId_Int)
        {
          case PropertyId.FeederInventoryData_Quantity: // int
          {
            SetVersionAndUpdate(PropertyId.FeederInventoryData_Quantity, packetVersion, ref _fieldQuantity, (int)packet.NewValue);
            break;
          }
          case PropertyId.FeederInventoryData_FeederType: // Proxy.Business.Interfaces.IFeederType
          {
            SetVersionAndUpdateInterface(PropertyId.FeederInventoryData_FeederType, packetVersion, ref _fieldFeederType, (int)packet.NewValue);
            break;
          }
          case PropertyId.FeederInventoryData_UseAsAlternativeFeederType: // bool
          {
            SetVersionAndUpdate(PropertyId.FeederInventoryData_UseAsAlternativeFeederType, packetVersion, ref _fieldUseAsAlternativeFeederType, (bool)packet.NewValue);
            break;
          }
          default:
          {
            this.OnCustomProcessUpdateNotification(packet);
            break;
          }
        }
      }
    }
    #region internals

    /// <summary>
    /// Wraps InternalFindObject with logging. The finally block logs the outcome even when the
    /// search throws; foundObj is then still null, so the log reports that nothing was found.
    /// </summary>
    public override IObject FindObject(int nOid)
    {
      IObject foundObj = null;
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData[{1}]:FindObject({0})", nOid, OID);
      try
      {
        foundObj = InternalFindObject(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (foundObj != null)
          Logger.DoLog("FeederInventoryData[{2}].FindObject({0}) found object type: {1}", nOid, foundObj.GetType().Name, OID);
        else
          Logger.DoLog("FeederInventoryData[{1}].FindObject({0}) did not find Object", nOid, OID);
      }

      return foundObj;
    }

    /// <summary>
    /// Same wrapper pattern as FindObject, around the deep search.
    /// </summary>
    public override Architecture.Interfaces.IObject FindObjectDeep(int nOid)
    {
      IObject foundObj = null;
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData[{1}]:FindObjectDeep({0})", nOid, OID);
      try
      {
        foundObj = InternalFindObjectDeep(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (foundObj != null)
          Logger.DoLog("FeederInventoryData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObj.GetType().Name, OID);
        else
          Logger.DoLog("FeederInventoryData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
      }

      return foundObj;
    }

    /// <summary>
    /// The dictionary is null-checked before anything else because the finally block reads its
    /// Count.
    /// </summary>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      if (dictServerObjects == null)
        throw new ArgumentNullException("dictServerObjects");

      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        Logger.DoLog("FeederInventoryData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    /// <summary>
    /// Only null-checks the list and wraps the internal collection call with error logging.
    /// </summary>
    public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
    {
      if (childObjects == null)
        throw new ArgumentNullException("childObjects");

      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    
    /// <summary>
    /// Logging wrapper around InternalFindServerObject, following the FindObject pattern.
    /// </summary>
    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject foundServerObject = null;
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData[{1}]:FindServerObject({0})", nServerObjectId, OID);
      try
      {
        foundServerObject = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (foundServerObject != null)
          Logger.DoLog("FeederInventoryData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundServerObject.GetType().Name, OID);
        else
          Logger.DoLog("FeederInventoryData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
      }

      return foundServerObject;
    }

    /// <summary>
    /// Logging wrapper that always logs the boolean result in its finally block.
    /// </summary>
    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool bIsReferenced = false;
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventoryData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      try
      {
        bIsReferenced = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        Logger.DoLog("FeederInventoryData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
      }
      
      return bIsReferenced;
    }
      #endregion

    #region Undo (IUndo) Implementation

    /// <summary>
    /// Only the first property of the operation is handled. Each case swaps the current and
    /// recorded values, so the same entry serves as its redo value.
    /// </summary>
    void IUndo.Undo(UndoOperation operation)
    {
      // Reads only operation[0]. origValue holds the value to restore, and after the switch it
      // holds the value that was replaced. The swap changes only local fields; no server call is
      // made here.
      UndoProperty prop = operation[0];
      PropertyId propId = prop.Id;
      object origValue = prop.Value;
      switch (propId)
      {
        case PropertyId.FeederInventoryData_Quantity:
        {
          Logger.DoLog(
            "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" +
            _fieldQuantity + "] Orig Value = [" + origValue + "].", "Undo");

          // Swap values
          object val = _fieldQuantity;
          // Example: field 200 and recorded value 9999 gives field 9999 and recorded value 200, so
          // applying the same operation again returns the field to 200.
          _fieldQuantity = (int)origValue;
          origValue = val;
          break;
        }
        case PropertyId.FeederInventoryData_FeederType:
        {
          Logger.DoLog(
            "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" +
            _fieldFeederType + "] Orig Value = [" + origValue + "].", "Undo");
          
          // The feeder type being replaced is detached unless it is the same instance. The
          // restored one, if not null, is linked as a child and registered again, as in the
          // setter.
          if (_fieldFeederType != null && !ReferenceEquals(_fieldFeederType, (IFeederType) origValue))
            ((Architecture.BaseClasses.ObjectBase) ((object) _fieldFeederType))
              .RemoveFromSubObjectCacheAndSetParentNull();

          // Swap values
          object val = _fieldFeederType;
          _fieldFeederType = (IFeederType)(origValue);
          if (_fieldFeederType != null)
          {
            ((ObjectBase) ((object) _fieldFeederType)).SetParent(this, false);
            ((ObjectBase) ((object) _fieldFeederType)).AddToServerObjectSubObjectCache(this);
          }
          
          origValue = val;
          break;
        }
        case PropertyId.FeederInventoryData_UseAsAlternativeFeederType:
        {
          Logger.DoLog(
            "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" +
            _fieldUseAsAlternativeFeederType.ToString() + "] Orig Value = [" + origValue + "].", "Undo");

          // Swap values
          object val = _fieldUseAsAlternativeFeederType;
          _fieldUseAsAlternativeFeederType = (bool)origValue;
          origValue = val;
          break;
        }
        default:
          {
            // Other property ids are swapped by the custom hook, which returns the value to store
            // back into the entry.
            origValue = OnCustomUndo(propId, origValue);
            break;
          }
      }
      prop.Value = origValue;
    }

    #endregion

    #region Internal Octopus Methods

    /// <summary>
    /// Search order: this object, then anything inside the feeder type, then the feeder type's own
    /// OID, then the custom hook. Example: with OID 10 and a feeder type of OID 25, a search for 25
    /// skips this object and finds the feeder type either inside the recursion or through the
    /// direct check.
    /// </summary>
    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        if (OID == nOid)
        {
          return this;
        }

        IObject foundObj = null;
        
        if (_fieldFeederType != null)
        {
          foundObj = ((InternalIObject) ((object) _fieldFeederType)).InternalFindObject(nOid);
          if (foundObj != null)
            return foundObj;
          if (_fieldFeederType.OID == nOid)
            return _fieldFeederType;
        }
        
        foundObj = OnInternalFindObject(nOid);
        return foundObj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Mirrors InternalFindObject but recurses into the feeder type with the deep variant.
    /// </summary>
    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject foundObj = null;
        if (OID == nOid)
        {
          return this;
        }

        if (_fieldFeederType != null)
        {
          foundObj = ((InternalIObject) ((object) _fieldFeederType)).InternalFindObjectDeep(nOid);
          if (foundObj != null)
            return foundObj;
          if (_fieldFeederType.OID == nOid)
            return _fieldFeederType;
        }
        
        foundObj = OnInternalFindObjectDeep(nOid);
        return foundObj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Never matches this object itself. Only the feeder type's subtree and the custom hook are
    /// searched by server object id.
    /// </summary>
    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject foundObj = null;
        
        if (_fieldFeederType != null)
        {
          foundObj = ((InternalIObject)((object)_fieldFeederType)).InternalFindServerObject(nServerObjectId);
          if (foundObj != null)
            return foundObj; 
        }

        foundObj = OnInternalFindServerObject(nServerObjectId);
        return foundObj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // The level is raised once before descending, so the feeder type and the custom hook
        // receive one more than this call got (2 becomes 3). Resource feeder types are not walked.
        ++nHierarchyLevel;
        
        if (_fieldFeederType != null && !_fieldFeederType.IsResourceObject)
        {
          ((InternalIObject) ((object) _fieldFeederType)).InternalGetChildServerObjects(bOnlyIncludeLoaded,
            nHierarchyLevel, dictServerObjects);
        }

        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
    {
      try
      {
        // This object is added before its children, so the list is in parent-first order. Resource
        // or named feeder types are left out together with their subtrees.
        childObjects.Add(this);
        
        if (_fieldFeederType != null && !_fieldFeederType.IsResourceObject && !_fieldFeederType.IsNamedObject)
        {
          ((InternalIObject) ((object) _fieldFeederType)).InternalGetChildSubObjects(childObjects);
        }

        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    
    /// <summary>
    /// True for this object's own OID and for any OID inside or equal to the feeder type. Otherwise
    /// the result is whatever the custom hook reports.
    /// </summary>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        if (OID == nOid)
        {
          return true;
        }

        if (_fieldFeederType != null)
        {
          if (((InternalIObject) ((object) _fieldFeederType)).InternalIsReferencedInHierarchy(nOid))
            return true;
          if (_fieldFeederType.OID == nOid)
            return true;
        }
        
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FeederInventoryData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    #endregion    
  }
  #endregion
}
