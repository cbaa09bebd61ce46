/*
 * Keeps a local copy of a remotely hosted record (display text, text type, free-form value and
 * checksum) and forwards every change to a per-session service channel. Each property setter
 * ignores an unchanged value. Otherwise, inside a transaction scope, it retries the remote call up
 * to the session's attempt limit, records the old value with the rollback manager, and only then
 * updates its field. Most constructors either ask the service to create the record or wrap data
 * handed in by a parent, and then go through LoadData, which copies the contract fields and
 * registers the object in the session's object cache. Server notifications later overwrite fields
 * through ProcessUpdateNotification, undo swaps stored values back in, and the lookup methods
 * match the own OID before deferring to overridable hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using CustomDataExtensionData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CustomDataExtension;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// A bunch of metadata that can be attached to components or other objects.
  /// </summary>
  [Serializable]
  public sealed class CustomDataExtension : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
  { 
    /// <summary>
    /// Runs once the whole serialized graph is restored. The object is rebound to the session
    /// prepared for deserialization, a resource object is put back into the session's static
    /// non-server cache under its OID, and parent links are restored last.
    /// </summary>
    void IDeserializationCallback.OnDeserialization(Object sender)
    {
      SetSessionInstance(Session.InitializingSessionForDeserialization);
      // When no session was prepared, the cache registration is skipped, but parents are still
      // restored below.
      if (this._session != null && this.IsResourceObject)
      {
        this._session.ObjectCache.AddStaticNonServer(this.OID, this);
      }

      SetParentsAfterDeserialization();
    }

    #region Fields

    /// <summary>
    /// Local copies of the remote values. Their initial values match the DefaultValue attributes of
    /// the properties below and stay until LoadData, a notification, a setter or undo replaces
    /// them.
    /// </summary>
    private string _fieldDisplayText = "";
    private CustomDataExtensionTextType _fieldDisplayTextType = CustomDataExtensionTextType.Undefined;
    private string _fieldValue = "";
    private int _fieldChecksum = 0;

    #endregion Fields
    #region Properties

    /// <summary>
    /// Text that is displayed in the graphical representation of the object
    /// </summary>
    [RangeValue(125),
    DefaultValue(""),
    Documentation("Text that is displayed in the graphical representation of the object"),
    Model(true),
    PropertyStereoType(PropertyType.Primitive)]
    public string DisplayText
    {
      get { return _fieldDisplayText; }
      set
      {
        // The static String.Equals compares nulls without throwing. Assigning the same text again
        // causes no remote call and no rollback entry.
        if(String.Equals(_fieldDisplayText, value)) return;
        // The transaction scope wraps the remote call and the rollback record. Commit runs once
        // the loop ends without an escaping exception.
        using (TransactionScope transaction = new TransactionScope(SessionInstance))
        {
          // Retry loop used by every remote call in this class. The counter is passed by ref to
          // the helper methods, so they may move it and change how many passes remain.
          for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
          {
            try
            {
              // While the session marks the service as down and is not initializing, this pass
              // only asks the helper to check the connection and sends nothing. The next pass
              // tries again.
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
              else
              {
                // The remote call goes first: if it throws, the rollback manager receives nothing
                // and the field keeps its old value.
                GetChannel().set_DisplayText(OID, ParentId, ServerObjectId, value);
                // The old value must be recorded before the next line overwrites it. Undo later
                // swaps it back in from the operation.
                RollbackManager.Set(_fieldDisplayText, PropertyId.CustomDataExtension_DisplayText, this);
                this._fieldDisplayText = value;
                // A successful call marks the service alive, so later calls skip the connection
                // check.
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (System.Exception exception)
            {
              // Any other exception is logged and rethrown. This ends the loop at once and leaves
              // the transaction scope without Commit.
              Logger.DoLog("CustomDataExtension:string DisplayText: Got exception!", Logger.LogLevel.Error, exception);
              throw;
            }
          }
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Controls the drawing of the text in the drawing engine.
    /// </summary>
    [DefaultValue(CustomDataExtensionTextType.Undefined),
    Documentation("Controls the drawing of the text in the drawing engine."),
    Model(true)]
    public CustomDataExtensionTextType DisplayTextType
    {
      get { return _fieldDisplayTextType; }
      set
      {
        // Enum comparison; setting the same text type again causes no remote call and no rollback
        // entry.
        if(_fieldDisplayTextType.Equals(value)) return;
        using (TransactionScope transaction = new TransactionScope(SessionInstance))
        {
          for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
              else
              {
                // The service takes the text type as its underlying int value, matching the
                // DisplayTextType_Int field of the contract.
                GetChannel().set_DisplayTextType_Int(OID, ParentId, ServerObjectId, (int) value);
                RollbackManager.Set(_fieldDisplayTextType, PropertyId.CustomDataExtension_DisplayTextType, this);
                this._fieldDisplayTextType = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (System.Exception exception)
            {
              Logger.DoLog("CustomDataExtension:ProxyBizTypes.CustomDataExtensionTextType DisplayTextType: Got exception!", Logger.LogLevel.Error, exception);
              throw;
            }
          }
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// The custom data itself. The data is in responsibility of the customer
    /// </summary>
    [RangeValue(1024),
    DefaultValue(""),
    Documentation("The custom data itself. The data is in responsibility of the customer"),
    Model(true),
    PropertyStereoType(PropertyType.Primitive)]
    public string Value
    {
      get { return _fieldValue; }
      set
      {
        // LoadData copies the contract's Value unchecked, so the current field may be null.
        if(String.Equals(_fieldValue, value)) return;
        using (TransactionScope transaction = new TransactionScope(SessionInstance))
        {
          for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
              else
              {
                GetChannel().set_Value(OID, ParentId, ServerObjectId, value);
                // Same order as the other setters: server first, then the old value goes to the
                // rollback manager, then the field changes.
                RollbackManager.Set(_fieldValue, PropertyId.CustomDataExtension_Value, this);
                this._fieldValue = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (System.Exception exception)
            {
              Logger.DoLog("CustomDataExtension:string Value: Got exception!", Logger.LogLevel.Error, exception);
              throw;
            }
          }
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// A checksum attribute that can be used to verify the data.
    /// </summary>
    [DefaultValue(0),
    Documentation("A checksum attribute that can be used to verify the data."),
    Model(true),
    PropertyStereoType(PropertyType.Primitive)]
    public int Checksum
    {
      get { return _fieldChecksum; }
      set
      {
        if(_fieldChecksum.Equals(value)) return;
        using (TransactionScope transaction = new TransactionScope(SessionInstance))
        {
          for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
              else
              {
                // The checksum is sent as given; nothing here computes it from the other values.
                GetChannel().set_Checksum(OID, ParentId, ServerObjectId, value);
                RollbackManager.Set(_fieldChecksum, PropertyId.CustomDataExtension_Checksum, this);
                this._fieldChecksum = value;
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (System.Exception exception)
            {
              Logger.DoLog("CustomDataExtension:int Checksum: Got exception!", Logger.LogLevel.Error, exception);
              throw;
            }
          }
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Key has no local field. Every read makes a remote call, and every write goes straight to the
    /// service without an equality check and without a rollback record.
    /// </summary>
    [Model(false)]
    public string Key
    {
      get 
      {
        // Stays null if the loop ends without a successful call, so a caller can receive null
        // instead of an exception.
        string returnValue = null;
        for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
            else
            {
              returnValue = GetChannel().get_Key(OID, ParentId, ServerObjectId);
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
          catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
          catch (System.Exception exception)
          {
            Logger.DoLog("CustomDataExtension:string Key: Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        return returnValue;
      }
      set 
      {
        using (TransactionScope transaction = new TransactionScope(SessionInstance))
        {
          for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
              else
              {
                GetChannel().set_Key(OID, ParentId, ServerObjectId, value);
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
            catch (System.Exception exception)
            {
              Logger.DoLog("CustomDataExtension:string Key: Got exception!", Logger.LogLevel.Error, exception);
              throw;
            }
          }
          transaction.Commit();
        }
      }
    }

    #endregion Properties
    #region Constructors

    /// <summary>
    /// Relies on the base class's default session. Asks the service for a new record with default
    /// values and loads the reply, without a transaction scope.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CustomDataExtension(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
    public CustomDataExtension()
    {
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension()");
      for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
          else
          {
            this.LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            // Returns instead of breaking because nothing follows the loop.
            return;
          }
        }
        catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (System.Exception exception)
        {
          Logger.DoLog("CustomDataExtension(): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CustomDataExtension(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
    public CustomDataExtension(string strDisplayText, CustomDataExtensionTextType? objDisplayTextType, string strValue, int? nChecksum)
    {
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension(strDisplayText,(DataContractBizTypes.CustomDataExtensionTextType)(int)objDisplayTextType,strValue,nChecksum)");
      using (TransactionScope transaction = new TransactionScope(SessionInstance))
      {
        for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
            else
            {
              // Only arguments that are not null are copied, so an omitted argument keeps the
              // value a new contract object starts with. For example, passing null for nChecksum
              // sends the contract's initial Checksum.
              CustomDataExtensionData data = new CustomDataExtensionData();
              if (strDisplayText != null)
              {
                data.DisplayText = strDisplayText;
              }
              if (objDisplayTextType != null)
              {
                // The nullable enum is sent as its int value.
                data.DisplayTextType_Int = (int) objDisplayTextType.Value;
              }
              if (strValue != null)
              {
                data.Value = strValue;
              }
              if (nChecksum != null)
              {
                data.Checksum = nChecksum.Value;
              }
              // The server's reply is loaded, not the local data object, so the OID and any values
              // the service fills in come from the service.
              this.LoadData(GetChannel().CreateWithInitialData(data));
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
          catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
          catch (System.Exception exception)
          {
            Logger.DoLog("CustomDataExtension(string strDisplayText,ProxyBizTypes.CustomDataExtensionTextType? objDisplayTextType,string strValue,int? nChecksum): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        transaction.Commit();
      }
    }

    /// <summary>
    /// Same steps as the obsolete four-argument constructor, but bound to the given session through
    /// the base constructor before SessionInstance is read below.
    /// </summary>
    public CustomDataExtension(string strDisplayText, CustomDataExtensionTextType? objDisplayTextType, string strValue, int? nChecksum, ProxyArch.Session session)
      : base(session)
    {
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension(strDisplayText,(DataContractBizTypes.CustomDataExtensionTextType)(int)objDisplayTextType,strValue,nChecksum)");
      using (TransactionScope transaction = new TransactionScope(SessionInstance))
      {
        for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
            else
            {
              CustomDataExtensionData data = new CustomDataExtensionData();
              if (strDisplayText != null)
              {
                data.DisplayText = strDisplayText;
              }
              if (objDisplayTextType != null)
              {
                data.DisplayTextType_Int = (int) objDisplayTextType.Value;
              }
              if (strValue != null)
              {
                data.Value = strValue;
              }
              if (nChecksum != null)
              {
                data.Checksum = nChecksum.Value;
              }
              // Loading the reply registers the new object in this session's cache inside the open
              // transaction scope.
              this.LoadData(GetChannel().CreateWithInitialData(data));
              SessionInstance.IsServiceAlive = true;
              break;
            }
          }
          catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
          catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
          catch (System.Exception exception)
          {
            Logger.DoLog("CustomDataExtension(string strDisplayText,ProxyBizTypes.CustomDataExtensionTextType? objDisplayTextType,string strValue,int? nChecksum, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
            throw;
          }
        }
        transaction.Commit();
      }
    }

    /// <summary>
    /// Session-bound form of the parameterless constructor: creates a record with default values
    /// remotely and loads the reply.
    /// </summary>
    public CustomDataExtension(ProxyArch.Session session) : base(session)
    {
      if (Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension()");
      for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
          else
          {
            this.LoadData(GetChannel().Create());
            SessionInstance.IsServiceAlive = true;
            return;
          }
        }
        catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (System.Exception exception)
        {
          Logger.DoLog("CustomDataExtension(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    /// <summary>
    /// Wraps data a parent already holds, with no remote call. The parent is set before LoadData,
    /// and the object enters the parent's sub-object cache afterwards. SetParent gets true here and
    /// false in the other internal constructors.
    /// </summary>
    internal CustomDataExtension(CustomDataExtensionData data, IObject parent, ProxyArch.Session session)
      : base(session)
    {
      SetParent(parent, true);
      this.LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    internal CustomDataExtension(CustomDataExtensionData data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Session session)
      : base(session)
    {
      SetParent(parent, false);
      this.LoadData(data);
      // The association id is stored after LoadData; OnUpdatedAssociation sends this value to the
      // service.
      this._aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Used create subobject in notifications
    /// </summary>
    /// <param name="notificationCreate">The create notification received</param>
    internal CustomDataExtension(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Session session)
      : base(session, notificationCreate)
    {
      // Built from a create notification without LoadData. Fields keep their initial values unless
      // the notification carries update packets, which are applied before the object is marked
      // loaded.
      SetParent(parent, false);
      UpdateObjectType(ProxyTypes.ObjectType.CustomDataExtension);
      if (notificationCreate.NotificationUpdate != null)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }
      this.IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates a loaded object with no data and no remote call: the fields keep their initial
    /// values and only the association id is set.
    /// </summary>
    internal CustomDataExtension(IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session)
      : base(session)
    {
      SetParent(parent, false);
      UpdateObjectType(ProxyTypes.ObjectType.CustomDataExtension);
      this._aid = aid;
      this.IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }
    #endregion Constructors
    #region Methods

    /// <summary>
    /// Base data of any other contract type is ignored and leaves the fields unchanged.
    /// </summary>
    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    { 
      CustomDataExtensionData dataCustomDataExtension = data as CustomDataExtensionData;
      if (dataCustomDataExtension != null)
      {
        LoadData(dataCustomDataExtension);
      }
    }

    internal void LoadData(CustomDataExtensionData data)
    {
      // Field writes, OID remapping and cache registration all happen under the object's lock.
      lock (LockObject)
      {
        // An already loaded resource object is not loaded again. For such an object, Reload
        // fetches data from the service but leaves the fields unchanged.
        if(this.IsLoaded && this.IsResourceObject) return;
        Logger.DoLog("Loading CustomDataExtension with OID: {0}", data.OID);
        // IsLoaded stays false while the fields are replaced and becomes true only at the end.
        this.IsLoaded = false;
        // A negative OID is replaced through the session's OID map when an entry exists. For
        // example, data.OID of -3 with a map entry -3 to 1200 becomes 1200, and the passed data
        // object is changed as well. Without an entry, the negative OID is kept.
        if (data.OID < 0)
        {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
          {
            data.OID = SessionInstance.MapOids[ data.OID ];
          }
        }
        SetOid(data.OID);
        this._fieldDisplayText = data.DisplayText;
        this._fieldDisplayTextType = (CustomDataExtensionTextType) data.DisplayTextType_Int;
        this._fieldValue = data.Value;
        this._fieldChecksum = data.Checksum;
        // Registered as newly created on every load. The static registration below applies only to
        // resource objects and comes after base.LoadData.
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
        base.LoadData(data);
        if (IsResourceObject)
        {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
        }
        this.UpdateObjectType(ProxyTypes.ObjectType.CustomDataExtension);
        // The hook runs after all fields and the object type are set, but before IsLoaded turns
        // true.
        OnLoadDataComplete(data);
        this.IsLoaded = true;
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    public override void Reload()
    {
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension.Reload()");
      for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
          else
          {
            // The record is addressed by the same OID, ParentId and ServerObjectId triple the
            // setters use. The reply then passes through LoadData with its resource-object rule.
            CustomDataExtensionData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
            LoadData(data);
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (System.Exception exception)
        {
          Logger.DoLog("CustomDataExtension.Reload(): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    /// <summary>
    /// Sends the association id held in _aid to the service; nothing local changes.
    /// </summary>
    protected override void OnUpdatedAssociation()
    {
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension.OnUpdatedAssociation()");
      for (int nCount = 0; nCount < SessionInstance.MaxNumberOfRetryAttempts; ++nCount)
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCount);
          else
          {
            // OID is passed in the first position, as in the other calls; the
            // association id is sent as an int.
            GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
            SessionInstance.IsServiceAlive = true;
            break;
          }
        }
        catch (System.ServiceModel.CommunicationException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (SocketException exception) { ReliableChannelHelper.HandleCommunicationError(ref nCount, exception, SessionInstance); }
        catch (System.Exception exception)
        {
          Logger.DoLog("CustomDataExtension.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
          throw;
        }
      }
    }

    /// <summary>
    /// The channel is fetched from the session manager by interface name on every call, so each
    /// remote operation uses the channel of this object's own session.
    /// </summary>
    private ICustomDataExtension GetChannel()
    {
      return SessionManager.GetChannel<ICustomDataExtension>("ICustomDataExtension", SessionInstance);
    }

    /// <summary>
    /// Exposes the same per-session channel through IProxy.
    /// </summary>
    object IProxy.GetProxy()
    {
      return (GetChannel());
    }

    internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
    {
      AssociationId aid = (AssociationId) notificationCreate.AID_Int;
      // Create notifications are handed to the custom hook; this type handles none itself.
      OnCustomProcessCreateNotification(notificationCreate);
    }

    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      // Delete notifications go to the custom hook, and its answer is returned as is.
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
    {
      // Packets are applied in order, so when two packets target the same property, the later one
      // wins.
      foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
      {
        var nVersion = notificationUpdatePacket.Version;
        // Ids other than the four properties below fall through to the custom hook.
        switch ((PropertyId) notificationUpdatePacket.PropertyId_Int)
        {
          case PropertyId.CustomDataExtension_DisplayText:
            // Notification values go straight into the fields via SetVersionAndUpdate with the
            // packet's version, with no remote call and no rollback entry. NewValue is unboxed or
            // cast, so it must hold the field's type or an InvalidCastException is thrown.
            SetVersionAndUpdate(PropertyId.CustomDataExtension_DisplayText, nVersion, ref this._fieldDisplayText, (string) notificationUpdatePacket.NewValue);
            break;
          case PropertyId.CustomDataExtension_DisplayTextType:
            SetVersionAndUpdate(PropertyId.CustomDataExtension_DisplayTextType, nVersion, ref this._fieldDisplayTextType, (CustomDataExtensionTextType) notificationUpdatePacket.NewValue);
            break;
          case PropertyId.CustomDataExtension_Value:
            SetVersionAndUpdate(PropertyId.CustomDataExtension_Value, nVersion, ref this._fieldValue, (string) notificationUpdatePacket.NewValue);
            break;
          case PropertyId.CustomDataExtension_Checksum:
            SetVersionAndUpdate(PropertyId.CustomDataExtension_Checksum, nVersion, ref this._fieldChecksum, (int) notificationUpdatePacket.NewValue);
            break;
          default:
            OnCustomProcessUpdateNotification(notificationUpdatePacket);
           break;
        }
      }
    }

    /// <summary>
    /// Public wrapper around InternalFindObject that adds logging. The finally block logs even when
    /// the search throws, and then reports that nothing was found.
    /// </summary>
    public override IObject FindObject(int nOid)
    {
      IObject returnValue = null;
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension[{1}]:FindObject({0})", nOid, OID);
      try
      {
        returnValue = InternalFindObject(nOid);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (returnValue != null) Logger.DoLog("CustomDataExtension[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
        else Logger.DoLog("CustomDataExtension[{1}].FindObject({0}) did not find Object", nOid, OID);
      }
      return returnValue;
    }

    /// <summary>
    /// Logging wrapper around InternalFindObjectDeep, with the same finally behaviour on failure.
    /// </summary>
    public override IObject FindObjectDeep(int nOid)
    {
      IObject returnValue = null;
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension[{1}]:FindObjectDeep({0})", nOid, OID);
      try
      {
        returnValue = InternalFindObjectDeep(nOid);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (returnValue != null) Logger.DoLog("CustomDataExtension[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
        else Logger.DoLog("CustomDataExtension[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
      }
      return returnValue;
    }

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      // The null check comes before the try block, so the finally block can safely read the count.
      // The logged count is the size of the whole dictionary, including entries the caller added
      // earlier.
      if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        Logger.DoLog("CustomDataExtension[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    public override void GetChildSubObjects(List<IObject> childObjects)
    {
      // Unlike the other wrappers, this one writes no start or result log, only the error log.
      if (childObjects == null) throw new ArgumentNullException("childObjects");
      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject returnValue = null;
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension[{1}]:FindServerObject({0})", nServerObjectId, OID);
      try
      {
        // Logging wrapper around InternalFindServerObject; a thrown exception is logged as not
        // found, then rethrown.
        returnValue = InternalFindServerObject(nServerObjectId);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        if (returnValue != null) Logger.DoLog("CustomDataExtension[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
        else Logger.DoLog("CustomDataExtension[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
      }
      return returnValue;
    }

    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool returnValue = false;
      if(Logger.IsDebugEnabled) Logger.DoLog("Starting CustomDataExtension[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      try
      {
        returnValue = InternalIsReferencedInHierarchy(nOid);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
      finally
      {
        // Runs on failure too, logging false before the exception propagates.
        Logger.DoLog("CustomDataExtension[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
      }
      return returnValue;
    }

    /// <summary>
    /// Only the first property in the operation is undone. The current value is swapped into
    /// varValue, which is stored back into the operation.
    /// </summary>
    void IUndo.Undo(UndoOperation operation)
    {
      // Reads the property at index 0 of the operation.
      UndoProperty undoProperty = operation[0];
      var nId = undoProperty.Id;
      object varValue = undoProperty.Value;
      // Undo changes only the local field and makes no remote call. For example, with the field
      // holding "B" and the stored value "A", the field becomes "A" and "B" is stored back, so
      // applying the same operation again restores "B".
      switch ((PropertyId)nId)
      {
        case PropertyId.CustomDataExtension_DisplayText:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nId + "] Value ] [" + this._fieldDisplayText + "] Orig Value = [" + varValue + "].", "Undo");
          object varDisplayText = this._fieldDisplayText;
          this._fieldDisplayText = (string)varValue;
          varValue = varDisplayText;
          break;
        case PropertyId.CustomDataExtension_DisplayTextType:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nId + "] Value ] [" + this._fieldDisplayTextType + "] Orig Value = [" + varValue + "].", "Undo");
          object varDisplayTextType = this._fieldDisplayTextType;
          this._fieldDisplayTextType = (CustomDataExtensionTextType)varValue;
          varValue = varDisplayTextType;
          break;
        case PropertyId.CustomDataExtension_Value:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nId + "] Value ] [" + this._fieldValue + "] Orig Value = [" + varValue + "].", "Undo");
          object varValue_ = this._fieldValue;
          this._fieldValue = (string)varValue;
          varValue = varValue_;
          break;
        case PropertyId.CustomDataExtension_Checksum:
          Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nId + "] Value ] [" + this._fieldChecksum + "] Orig Value = [" + varValue + "].", "Undo");
          object varChecksum = this._fieldChecksum;
          // Unboxing: the stored value must be a boxed int, and a null here throws
          // NullReferenceException.
          this._fieldChecksum = (int)varValue;
          varValue = varChecksum;
          break;
        default:
        {
          // Unknown ids go to the hook, whose return value becomes the stored value.
          varValue = OnCustomUndo((PropertyId) nId, varValue);
          break;
        }
      }
      // Writing the swapped value back is what lets the same operation be applied again in the
      // opposite direction.
      undoProperty.Value = varValue;
    }

    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        // The own OID matches before the hook is asked.
        if (this.OID == nOid) return (this);
        IObject returnValue = null;
        returnValue = OnInternalFindObject(nOid);
        return returnValue;
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject returnValue = null;
        // Same own-OID check as InternalFindObject before handing the deeper search to its hook.
        if (this.OID == nOid) return (this);
        returnValue = OnInternalFindObjectDeep(nOid);
        return returnValue;
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject returnValue = null;
        // No own-OID check here; matching a server object id is left entirely to the hook.
        returnValue = OnInternalFindServerObject(nServerObjectId);
        return returnValue;
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        // The level is raised by one before the hook sees it, so a call with 0 passes 1. The int
        // is passed by value, so the caller's variable is unchanged.
        nHierarchyLevel++;
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
      try
      {
        // This object is added first with no duplicate check, so the list holds it ahead of
        // whatever the hook adds.
        childObjects.Add(this);
        OnInternalGetChildSubObjects(childObjects);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        // A match on the own OID counts as referenced without asking the hook.
        if (this.OID == nOid) return true; ;
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (System.Exception exception)
      {
        Logger.DoLog("CustomDataExtension.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
        throw;
      }
    }

    #endregion Methods
  }
}
